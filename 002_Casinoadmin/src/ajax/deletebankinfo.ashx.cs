/*
 * Deletes a pay-bank record by id through BLL.PayBankInfoBll.Delete and answers with the digit "1"
 * on success, or "0" on failure or a bad id.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// deletebankinfo 的摘要说明
    /// </summary>
    public class deletebankinfo : IHttpHandler, IRequiresSessionState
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
            int id = Convert.ToInt32(context.Request["id"]);
            // Any id below 1 is refused, so both a missing id (which converts to 0) and a negative
            // one return "0" without calling Delete.
            if (id < 1)
            {
                context.Response.Write("0");
            }
            else
            {
                BLL.PayBankInfoBll bll = new BLL.PayBankInfoBll();
                if (bll.Delete(id))
                {
                    context.Response.Write("1");
                }
                else { context.Response.Write("0"); }
            }
        }
    }
}
