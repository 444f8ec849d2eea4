/*
 * Fetches the bulletin list from BLL.Boing.GetBulletinList and writes the NoticeContent of its
 * first entry, or "-1" when the list or that content is empty.
 */
using System.Web;
using System.Web.SessionState;
using Newtonsoft.Json.Linq;

namespace Casino.admin.ajax
{
    /// <summary>
    /// getbulletin 的摘要说明
    /// </summary>
    public class getbulletin : IHttpHandler, IRequiresSessionState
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
            BLL.AdminPub.cookie_session();
            string result = BLL.Boing.GetBulletinList();
            // Wrapping the raw text as the value of data lets JObject.Parse accept it even though
            // it is an array; a list whose first item has NoticeContent hi ends up writing hi.
            result = "{\"data\":" + result + "}";
            JObject json = JObject.Parse(result);
            if (string.IsNullOrWhiteSpace(json["data"].ToString()) || json["data"].ToString() == "[]")
            {
                context.Response.Write("-1");
                return;
            }

            string noticecontent = json["data"][0]["NoticeContent"].ToString();
            if (string.IsNullOrWhiteSpace(noticecontent))
            {
                context.Response.Write("-1");
            }
            else
            {
                context.Response.Write(noticecontent);
            }

        }


    }
}
