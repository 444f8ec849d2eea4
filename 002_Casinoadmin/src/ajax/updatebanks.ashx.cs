/*
 * Admin AJAX endpoint that saves a bank list for one pay-info record, answering plain text "1"
 * when PayInfoBll.UpdateBanks reports success and "0" otherwise.
 */
using System;
using System.Web;
using System.Web.SessionState;


namespace Casino.admin.ajax
{
    /// <summary>
    /// updatebanks 的摘要说明
    /// </summary>
    public class updatebanks : IHttpHandler,IRequiresSessionState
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
            // Convert.ToInt32 turns a missing id into 0, which passes the negative check below; a
            // non-numeric id throws.
            int id = Convert.ToInt32(context.Request["id"]);
            string banks = context.Request["banks"];
            if (id < 0)
            {
                context.Response.Write("0");
                return;
            }

            // Only a missing banks value is refused; an empty string is passed on.
            if (banks==null)
            {
                context.Response.Write("0");
                return;
            }

            BLL.PayInfoBll bll = new BLL.PayInfoBll();
            if (bll.UpdateBanks(id,banks))
            {
                context.Response.Write("1");
            }
            else
            {
                context.Response.Write("0");
            }
            
        }
    }
}
