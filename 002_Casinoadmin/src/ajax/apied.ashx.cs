/*
 * Returns, as plain text, the Data member of the JSON object produced by BLL.Boing.total_balances,
 * after BLL.AdminPub.cookie_session has run.
 */
using System.Web;
using System.Web.SessionState;
using Newtonsoft.Json.Linq;

namespace Casino.admin.ajax
{
    /// <summary>
    /// apied 的摘要说明
    /// </summary>
    public class apied : IHttpHandler, IRequiresSessionState
    {

        /// <summary>
        /// False makes ASP.NET create a fresh handler instance for each request.
        /// </summary>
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
            BLL.Boing b = new BLL.Boing();
            JObject json = b.total_balances();
            string data = json["Data"].ToString();
            context.Response.Write(data);
        }


    }
}
