/*
 * Handles an admin request that passes a numeric id to BLL.Api_CodeBll.ShamDelete and answers in
 * plain text: "ok" when that call returns true, "no" otherwise.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// apidelete 的摘要说明
    /// </summary>
    public class apidelete : IHttpHandler, IRequiresSessionState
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
            // A missing id converts to 0 and is answered "no" without calling ShamDelete;
            // non-numeric text makes Convert.ToInt32 throw.
            int id = Convert.ToInt32(context.Request["id"]);
            if (id != 0)
            {
                if (BLL.Api_CodeBll.ShamDelete(id))
                {
                    context.Response.Write("ok");
                }
                else
                {
                    context.Response.Write("no");
                }

            }
            else {
                context.Response.Write("no");
            }

        }


    }
}
