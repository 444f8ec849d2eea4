/*
 * Saves the settings of one payment channel: every field comes from the request, all must be
 * present and non-empty, and they are copied into a payinfo model that PayInfoBll.Update persists.
 * The reply is plain text "1" when the update succeeds and "0" when validation or the update
 * fails.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updatepay 的摘要说明
    /// </summary>
    public class updatepay : IHttpHandler, IRequiresSessionState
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
            string name = context.Request["name"];
            string code = context.Request["code"];
            string key = context.Request["key"];
            string payurl = context.Request["payurl"];
            string order = context.Request["order"];
            string tbUrl = context.Request["tburl"];
            string ybUrl = context.Request["yburl"];
            string port = context.Request["port"];
            // An id below 1, including a missing id that converts to 0, or any null or empty
            // string field rejects the request before the business layer is reached.
            if (id < 1 || name == ""||name==null || payurl == "" ||payurl==null|| code == "" || code==null || key == "" ||key==null || payurl == ""||payurl==null||order==""||order==null||tbUrl==""||tbUrl==null||ybUrl==""||ybUrl==null||port==""||port==null)
            {
               context.Response.Write("0");
               return;
            }
            else
            {
                BLL.PayInfoBll bll = new BLL.PayInfoBll();
                MODEL.payinfo model = new MODEL.payinfo();
                model.id = id;
                model.payName = name;
                model.payCode = code;
                model.payKey = key;
                model.payUrl = payurl;
                // The request keys and model fields differ in name: order is stored as
                // singleNumber, tburl as returnUrl and yburl as notifyUrl.
                model.singleNumber = order;
                model.returnUrl = tbUrl;
                model.notifyUrl = ybUrl;
                model.payPort = port;
                if (bll.Update(model))
                {
                    context.Response.Write("1");
                }
                else
                {
                    context.Response.Write("0");
                    return;
                }

            }
        }
    }
}
