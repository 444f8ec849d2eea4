/*
 * Asks BI_API.balance for the balance of the posted "username" on the posted "platformCode", with
 * the first argument fixed at 1, and writes the outcome. Status "01" is relayed as JSON and status
 * "9997" gives 维护. Any other reply is written unchanged, so the caller sees the platform's own
 * object rather than a fixed retry text.
 */
using BLL;
using Casino.Common;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// ref_ed 的摘要说明
    /// </summary>
    public class ref_ed : IHttpHandler, IRequiresSessionState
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
            AdminPub.cookie_session();
            string platformCode = context.Request.Form["platformCode"];
            string username = context.Request.Form["username"];
            Usertable us = new Usertable();
            MODEL.Usertable model = us.read_userinfo(username);
            JObject jobbalance = new BI_API().balance(1, platformCode, username);
            // The status arrives as text and is compared exactly, so "1" does not match "01".
            if (jobbalance != null && jobbalance["statusCode"].ToString() == "01")
            {
                context.Response.Write(jobbalance);
            }
            else if (jobbalance != null && jobbalance["statusCode"].ToString() == "9997")
            {
                context.Response.Write("维护");
            }
            else
            {
                context.Response.Write(jobbalance);
            }
        }
    }
}
