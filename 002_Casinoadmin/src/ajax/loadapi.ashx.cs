/*
 * Returns every API code record to an admin page's AJAX call as a JSON array, after
 * AdminPub.cookie_session runs, and sends an empty body when there are none.
 */
using BLL;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// loadapi 的摘要说明
    /// </summary>
    public class loadapi : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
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
            AdminPub.cookie_session();
            List<MODEL.api_code> apilist = Api_CodeBll.GetAllApi();
            // A null list and an empty list both produce an empty body, so the page has to treat
            // "" as meaning no data.
            if (apilist != null && apilist.Count > 0)
            {
                JavaScriptSerializer jss = new JavaScriptSerializer();
                string strjson = jss.Serialize(apilist);
                context.Response.Write(strjson);
            }
            else
            {
                context.Response.Write("");
                return;
            }
        }
    }
}
