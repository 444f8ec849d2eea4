/*
 * Follows the same flow as the api sort handler, but the id and sort value go to BankSort on a new
 * BLL.PayBankInfoBll instance, and the plain-text reply is "ok" or "no".
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// banksort 的摘要说明
    /// </summary>
    public class banksort : IHttpHandler, IRequiresSessionState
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
            string sort = context.Request["sort"];
            int id = Convert.ToInt32(context.Request["id"]);
            // A missing or 0 id, or a null or empty sort, skips the call and leaves the body
            // empty; a non-numeric id already throws in Convert.ToInt32.
            if (id != 0 && sort != "" && sort != null)
            {
                BLL.PayBankInfoBll bll = new BLL.PayBankInfoBll();
                if (bll.BankSort(id, sort))
                {
                    context.Response.Write("ok");
                }
                else
                {
                    context.Response.Write("no");
                }

            }
        }


    }
}
