/*
 * Sets whether one payment channel is enabled by passing id and isEnable to
 * PayInfoBll.UpdataIsEnable, replying "1" on success and "0" on rejection or failure.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// upisenable 的摘要说明
    /// </summary>
    public class upisenable : IHttpHandler, IRequiresSessionState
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
            // The request key here is isEnable with a capital E, and a missing key converts to 0.
            int isenable = Convert.ToInt32(context.Request["isEnable"]);
            // id must be at least 1 and isenable no greater than 1.
            if (id < 1 || isenable > 1)
            {
                context.Response.Write("0");
                return;
            }
            BLL.PayInfoBll bll = new BLL.PayInfoBll();
            if (bll.UpdataIsEnable(id,isenable))
            {
                context.Response.Write("1");
                return;
            }
            else
            {
                context.Response.Write("0");
                return;
            }
             
            
        }
    }
}
