using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Casino.Tests
{
    /// <summary>
    /// HTTP to the site started by scripts/start.sh (http://127.0.0.1:8080). Redirects are not followed: the reply
    /// gives the status and the Location. Without a cookie container each call sends the login cookie
    /// of `admin` (what AdminPub.cookie_session accepts) in a new session; pass one container to several calls to keep a
    /// session (ASP.NET_SessionId), e.g. the captcha then the login form.
    /// </summary>
    public static class Site
    {
        public const string BaseUrl = "http://127.0.0.1:8080";

        public sealed class Reply
        {
            public int Status;
            /// <summary>The Location header of a redirect, or null.</summary>
            public string Location;
            public string ContentType;
            public byte[] Data;
            public string Body => Encoding.UTF8.GetString(Data);
            public override string ToString() => Status + " " + Location + "\n" + Body;
        }

        /// <summary>A cookie container holding the login cookie that login.aspx gives the administrator `name`.</summary>
        public static CookieContainer Admin(string name = "admin")
        {
            var c = new CookieContainer();
            c.Add(new Uri(BaseUrl), new Cookie("admin", InProcessSite.Call(BLL.AdminPub.ticket, name), "/"));
            return c;
        }

        /// <summary>GET path (e.g. "/admin/main.aspx?x=1").</summary>
        public static Reply Get(string path, CookieContainer cookies = null)
            => Send("GET", path, null, null, cookies);

        /// <summary>POST a form (application/x-www-form-urlencoded, UTF-8).</summary>
        public static Reply Post(string path, IDictionary<string, string> form, CookieContainer cookies = null)
        {
            string body = string.Join("&", form.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value ?? "")));
            return Send("POST", path, Encoding.UTF8.GetBytes(body), "application/x-www-form-urlencoded", cookies);
        }

        /// <summary>Any request with a raw body (e.g. multipart/form-data built by the caller).</summary>
        public static Reply Send(string method, string path, byte[] body, string contentType, CookieContainer cookies = null)
        {
            var req = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
            req.Method = method;
            req.AllowAutoRedirect = false;
            req.CookieContainer = cookies ?? Admin();
            req.Timeout = 120000;
            if (body != null)
            {
                req.ContentType = contentType;
                req.ContentLength = body.Length;
                using (var s = req.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            HttpWebResponse resp;
            try { resp = (HttpWebResponse)req.GetResponse(); }
            catch (WebException e) when (e.Response != null) { resp = (HttpWebResponse)e.Response; }
            using (resp)
            using (var ms = new MemoryStream())
            {
                resp.GetResponseStream().CopyTo(ms);
                return new Reply
                {
                    Status = (int)resp.StatusCode,
                    Location = resp.Headers["Location"],
                    ContentType = resp.ContentType,
                    Data = ms.ToArray()
                };
            }
        }
    }
}
