/*
 * Looks up one bank-info entry by the numeric "id" request value through
 * PayInfoBll.GetBankInfoWhereId and writes it as JSON.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// loadbankinfoid 的摘要说明
    /// </summary>
    public class loadbankinfoid : IHttpHandler, IRequiresSessionState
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
            // Convert.ToInt32 turns a missing value into 0, which the check below answers with the
            // empty object "{}". Text that is not a number throws FormatException instead.
            int id = Convert.ToInt32(context.Request["id"]);
            if (id < 1)
            {
                context.Response.Write("{}");
                return;
            }
            BLL.PayInfoBll pb = new BLL.PayInfoBll();
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            string result = jss.Serialize(pb.GetBankInfoWhereId(id));
            context.Response.Write(result);
        }
    }
}
