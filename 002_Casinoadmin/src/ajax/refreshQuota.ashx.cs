/*
 * Asks BI_API.refreshQuota for fresh quota data and relays the JSON reply when its statusCode is
 * "01", otherwise the maintenance text; unlike the sibling handlers, no content type is set here.
 */
using BLL;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// refreshQuota 的摘要说明
    /// </summary>
    public class refreshQuota : IHttpHandler, IRequiresSessionState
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
            // The session check runs before the external API call, as in the other admin handlers.
            BLL.AdminPub.cookie_session();
            JObject result = new BI_API().refreshQuota();
            if (result != null && result["statusCode"].ToString() == "01")
            {
                context.Response.Write(result);
            }
            else
            {
                context.Response.Write("维护");
            }
        }
    }
}
