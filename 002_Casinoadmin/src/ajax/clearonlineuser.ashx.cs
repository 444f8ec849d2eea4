/*
 * Calls BLL.AdminUserTable.ClearTimeOutSessionUser after BLL.AdminPub.cookie_session and sends
 * back an empty plain-text body, so the caller gets no status whether or not anything was cleared.
 */
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// clearonlineuser 的摘要说明
    /// </summary>
    public class clearonlineuser : IHttpHandler, IRequiresSessionState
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
            BLL.AdminUserTable.ClearTimeOutSessionUser();

        }


    }
}
