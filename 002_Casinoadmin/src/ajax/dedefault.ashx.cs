/*
 * Deletes a default URL record chosen by the id request value and writes "ok" on success or a
 * failure message otherwise.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// dedefault 的摘要说明
    /// </summary>
    public class dedefault : IHttpHandler, IRequiresSessionState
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
            // Ids of 1 or less are refused, so record 1 is never deleted here; a missing id
            // converts to 0 and is refused too.
            if (id <= 1)
            {
                context.Response.Write("操作有误");
                return;
            }
            BLL.DefaultUrlBll bll = new BLL.DefaultUrlBll();
            if (bll.DeDefault(id))
            {
                context.Response.Write("ok");
                return;
            }

            context.Response.Write("删除失败");


        }
    }
}
