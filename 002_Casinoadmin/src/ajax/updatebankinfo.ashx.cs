/*
 * Accepts an AJAX post of one bank entry's fields, validates them, copies them into a paybankinfo
 * model and hands it to PayBankInfoBll.Update, answering with plain text "1" on success and "0"
 * otherwise. Session state is available through IRequiresSessionState, and because IsReusable is
 * false, ASP.NET uses a new instance for each request.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updatebankinfo 的摘要说明
    /// </summary>
    public class updatebankinfo : IHttpHandler, IRequiresSessionState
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
            // Convert.ToInt32 turns a missing value into 0 and throws FormatException on
            // non-numeric text, so a missing banktype becomes 0 and fails the banktype<1 test.
            int id = Convert.ToInt32(context.Request["id"]);
            string bankname = context.Request["bankname"];
            string bankcode = context.Request["bankcode"];
            string bankimg = context.Request["bankimg"];
            int banktype = Convert.ToInt32(context.Request["banktype"]);
            int isenable = Convert.ToInt32(context.Request["isenable"]);
            if (isenable > 1 || bankname == "" || bankcode == "" || bankname == null || bankcode == null || banktype<1)
            {
                context.Response.Write("0");
                return;
            }
            BLL.PayBankInfoBll bll = new BLL.PayBankInfoBll();
            MODEL.paybankinfo model = new MODEL.paybankinfo();
            model.id = id;
            model.bankCode = bankcode;
            model.bankImg = bankimg;
            model.bankName = bankname;
            model.isEnable = isenable;
            model.bankType = banktype;
            if (bll.Update(model))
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
