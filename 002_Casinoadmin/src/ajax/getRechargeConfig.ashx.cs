/*
 * Looks up the recharge configuration for the requested currency through
 * BLL.Boing.getRechargeConfig and writes it back only when its statusCode is "01"; any other
 * result gives a maintenance message.
 */
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// getRechargeConfig 的摘要说明
    /// </summary>
    public class getRechargeConfig : IHttpHandler, IRequiresSessionState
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

            string currency = context.Request["currency"];
            // Only an empty string is answered here with "0"; any other value goes on to the
            // lookup.
            if (currency == "")
            {
                context.Response.Write("0");
                return;
            }
           var json = BLL.Boing.getRechargeConfig(currency);
            if (json != null && json["statusCode"].ToString() == "01")
            {
                context.Response.Write(json);
            }
            else
            {
                context.Response.Write("维护");
            }
        }

    }
}
