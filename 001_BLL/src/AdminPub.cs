/*
 * Keeps admin pages behind a login. cookie_session restores Session "admin" from an encrypted
 * forms-authentication ticket in the "admin" cookie, and redirects to login.aspx when neither
 * gives a name. ticket produces that cookie value, and ticket_name reads it back, returning null
 * on any failure.
 */
using System;
using System.Web;
using System.Web.Security;

namespace BLL
{
    public class AdminPub
    {
        /// <summary>
        /// cookie验证
        /// </summary>
        public static void cookie_session()
        {
            // The cookie is consulted only when the session is empty, so an existing session value
            // always wins.
            if (HttpContext.Current.Session["admin"] == null && HttpContext.Current.Request.Cookies["admin"] != null)
            {
                HttpContext.Current.Session["admin"] = ticket_name(HttpContext.Current.Request.Cookies["admin"].Value);
            }

            // Checked again after the cookie step because ticket_name stores null for a bad or
            // expired ticket, which must still redirect.
            if (HttpContext.Current.Session["admin"] == null)
            {
                HttpContext.Current.Response.Redirect("login.aspx");
            }
        }

        /// <summary>
        /// 登录cookie: 签名加密的票据(web.config machineKey), 无效或过期时为null
        /// </summary>
        public static string ticket(string name)
        {
            // The ticket is non-persistent, and its lifetime equals the configured forms timeout
            // in minutes.
            return FormsAuthentication.Encrypt(new FormsAuthenticationTicket(name, false, (int)FormsAuthentication.Timeout.TotalMinutes));
        }

        public static string ticket_name(string value)
        {
            try
            {
                FormsAuthenticationTicket t = FormsAuthentication.Decrypt(value);
                // Decrypt throws on malformed input, which the catch below turns into null like an
                // expired ticket.
                return t == null || t.Expired ? null : t.Name;
            }
            catch (Exception)
            {
                return null;
            }
        }

        //MD5加密(三次)
        protected string MD5_3(string str)
        {
            // Each pass hashes the hex digest string produced by the previous pass.
            return MD5(MD5(MD5(str)));
        }

        private string MD5(string str)
        {
            return FormsAuthentication.HashPasswordForStoringInConfigFile(str, "md5");
        }

        //repstr
        public string Repstr(string str)
        {
            // Angle brackets, quotes and backslashes are deleted, not escaped. Newlines are
            // replaced last, so the inserted <br /> keeps its angle brackets.
            str = str.Replace("<", "");
            str = str.Replace(">", "");
            str = str.Replace("'", "");
            str = str.Replace("\"", "");
            str = str.Replace("\\", "");
            str = str.Replace("\n", "<br />");

            return str;
        }
    } 
}
