/*
 * Base for outbound HTTP API clients, built on Boing. It sends GET or form-encoded POST requests
 * with HttpWebRequest and reads UTF-8 responses. Request_url parses the body into a JObject
 * through StringToJson. Every failure, whether from the network or from parsing, comes back as
 * null rather than an exception, so callers must null-check. Timeouts come from two protected
 * fields set in the constructor, which subclasses can change before issuing requests.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BLL
{
    public class ApiPub:Boing
    {
        protected int timeout;
        protected int convertTimeout;
        public ApiPub()
        {
            // Values are in milliseconds. 12000 is 12 seconds, and 3*1000*20 is 60000, one minute,
            // which is used only when Request_url is called with isConvert true.
            timeout = 12000;
            convertTimeout = 3*1000 * 20;
        }

        /// <summary>
        /// 判断当前API是否是BI
        /// </summary>
        /// <returns></returns>
        public bool isBi()
        {
            return true;
        }


        public string MD5(string str, bool isLower = false)
        {
            // FormsAuthentication yields the MD5 digest as uppercase hex, so isLower is needed to
            // get the lowercase form.
            str = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(str, "md5");
            if (isLower)
            {
                str = str.ToLower();
            }
            return str;
        }

        public string Request_Get_url(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "get";
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                WebResponse wr = request.GetResponse();
                var responseStreamReader = new StreamReader(wr.GetResponseStream(), System.Text.Encoding.UTF8);
                string result = responseStreamReader.ReadToEnd();
                responseStreamReader.Close();
                wr.Close();
                return result;

            }
            catch (System.Exception)
            {
                // Any failure, including a timeout or a non-success HTTP status, returns null
                // instead of throwing.
                return null;
            }
         
        }

        /// <summary>
        /// 统一的请求地址方法
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="isConvert">是否需要新的超时时间</param>
        /// <returns></returns>
        public JObject Request_url(string url, string data, bool isConvert = false)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "post";
                if (!isConvert)
                {
                    request.Timeout = timeout;
                    request.ReadWriteTimeout = timeout;
                }
                else
                {
                    request.Timeout = convertTimeout;
                    request.ReadWriteTimeout = convertTimeout;
                }

                // ASCIIEncoding turns any non-ASCII character into '?', so data must already be
                // URL-encoded ASCII for its content to arrive intact.
                byte[] b = new ASCIIEncoding().GetBytes(data);
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = b.Length;
                Stream s = request.GetRequestStream();
                s.Write(b, 0, b.Length);
                s.Close();
                HttpWebResponse wr = (HttpWebResponse)request.GetResponse();
                var responseStreamReader = new StreamReader(wr.GetResponseStream(), System.Text.Encoding.UTF8);
                string result = responseStreamReader.ReadToEnd();
                responseStreamReader.Close();
                wr.Close();
                return StringToJson(result);
            }
            catch (Exception)
            {
                return null;
            }

        }

        #region 工具类
        public JObject StringToJson(string str)
        {
            // Null or empty text gives null. So does text that is not a JSON object, because
            // JObject.Parse throws for arrays and invalid input.
            if (str == null || str == "")
            {
                return null;
            }
            try
            {
                return JObject.Parse(str);
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        #endregion

        
    }
}
