/*
 * Forwards a merchant recharge request to Boing.merchantRecharge. It first runs
 * AdminPub.cookie_session, then reads balance, platType, currency and coinNetwork from the request
 * and builds a MerchantRecharge model from them. It writes "0" when an input is empty and echoes
 * the JSON reply when its statusCode is "01". Any other result writes the maintenance text.
 */
using BLL;
using MODEL;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// merchantRecharge 的摘要说明
    /// </summary>
    public class merchantRecharge : IHttpHandler, IRequiresSessionState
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
            string balance = context.Request["balance"];
            string platType = context.Request["platType"];
            string currency = context.Request["currency"];
            string coinNetwork = context.Request["coinNetwork"];
            // Only empty strings stop the request here, and platType is not part of this test.
            if (balance == "" || currency == "" || coinNetwork == "")
            {
                context.Response.Write("0");
            }
            else
            {
                // double.Parse throws a FormatException on non-numeric text, so such a balance
                // ends the request with an exception rather than a reply.
                double _balance = double.Parse(balance);
                MerchantRecharge model = new MerchantRecharge
                {
                    balance = _balance,
                    platType = platType,
                    currency = currency,
                    coinNetwork=coinNetwork
                };
                JObject result = Boing.merchantRecharge(model);
                if (result != null && result["statusCode"].ToString() == "01")
                {
                    // The whole JObject is written, so the client receives its JSON text,
                    // statusCode included.
                    context.Response.Write(result);
                }
                else
                {
                    context.Response.Write("维护");
                }
            }
        }
    }
}
