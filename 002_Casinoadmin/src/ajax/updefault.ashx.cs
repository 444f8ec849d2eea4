/*
 * Passes the type, type1 and id request values unchanged to DefaultUrlBll.UpDefault and writes its
 * result as the plain-text response, with no checks made here.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updefault 的摘要说明
    /// </summary>
    public class updefault : IHttpHandler, IRequiresSessionState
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
            string type = context.Request["type"];
            string type1 = context.Request["type1"];
            // A missing id converts to 0, and non-numeric text throws FormatException before
            // UpDefault is called.
            int id = Convert.ToInt32(context.Request["id"]);
            BLL.DefaultUrlBll bll = new BLL.DefaultUrlBll();
            context.Response.Write(bll.UpDefault(type,type1, id));
            
        }
    }
}
