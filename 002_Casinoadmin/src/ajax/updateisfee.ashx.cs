/*
 * Flips a single free flag: the client sends the current isfree value and
 * API_isFreeBll.UpdateIsFree receives the opposite, with "ok" or "no" as the reply.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updateisfee 的摘要说明
    /// </summary>
    public class updateisfee : IHttpHandler, IRequiresSessionState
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
            int isfree = Convert.ToInt32(context.Request["isfree"]);
            // Only 1 maps to 0, while 0, a missing value or any other number maps to 1.
            isfree = isfree == 1 ? 0 : 1;

            BLL.API_isFreeBll bll = new BLL.API_isFreeBll();
            if (bll.UpdateIsFree(isfree))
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
