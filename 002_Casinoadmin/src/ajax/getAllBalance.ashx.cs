/*
 * Looks up the combined balance of the user named in the posted "username" field through
 * BI_API.GetBalanceAll and relays the outcome as plain text. A reply whose "code" is "10000" goes
 * back as its full JSON, code "9997" gives the maintenance text 维护, and a null reply or any other
 * code gives the retry text 重试.
 */
using BLL;
using MODEL;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// getAllBalance 的摘要说明
    /// </summary>
    public class getAllBalance : IHttpHandler, IRequiresSessionState
    {

        /// <summary>
        /// False tells ASP.NET not to reuse this instance, so each request gets a new handler.
        /// </summary>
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
            AdminPub.cookie_session();
            string username = context.Request.Form["username"];
            BLL.Usertable us = new BLL.Usertable();
            MODEL.Usertable model = us.read_userinfo(username);
            JObject jobbalance = new BI_API().GetBalanceAll(username);
            if (jobbalance != null && jobbalance["code"].ToString() == "10000")
            {
                context.Response.Write(jobbalance);
                return;
            }
            else if (jobbalance != null && jobbalance["code"].ToString() == "9997")
            {
                context.Response.Write("维护");
            }
            else
            {
                context.Response.Write("重试");
            }
        }
    }
}
