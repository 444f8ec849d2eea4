/*
 * Returns two dates joined by a comma, today first and then a start date picked by the posted
 * "type" field, both in yyyy-MM-dd form from the server's local clock.
 */
using System;
using System.Web;

namespace Casino.admin.ajax
{
    /// <summary>
    /// getTime1 的摘要说明
    /// </summary>
    public class getTime : IHttpHandler
    {

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            // Type "1" goes back 3 days, "2" goes back 7 and "3" goes back 30. For example, type
            // "2" makes the second date seven days before the first. Type "0", a missing field and
            // any other value all give today twice.
            string type = context.Request.Form["type"];
            if (type == "1")
            {
                context.Response.Write(DateTime.Now.ToString("yyyy-MM-dd") + "," + DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd"));
            }
            else if (type == "2")
            {
                context.Response.Write(DateTime.Now.ToString("yyyy-MM-dd") + "," + DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd"));
            }
            else if (type == "3")
            {
                context.Response.Write(DateTime.Now.ToString("yyyy-MM-dd") + "," + DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd"));
            }
            else if (type == "0")
            {
                context.Response.Write(DateTime.Now.ToString("yyyy-MM-dd") + "," + DateTime.Now.ToString("yyyy-MM-dd"));
            }
            else
            {
                context.Response.Write(DateTime.Now.ToString("yyyy-MM-dd") + "," + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
    }
}
