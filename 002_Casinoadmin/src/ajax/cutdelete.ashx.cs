/*
 * Deletes one rebate proportion record chosen by the numeric id request value, logging the acting
 * admin from session first, and writes back the delete result or, on any exception, the exception
 * message.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// CutDelete 的摘要说明
    /// </summary>
    public class cutdelete : IHttpHandler, IRequiresSessionState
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
            try
            {
                // A missing id converts to 0 and is refused by the next check; text that is not a
                // number throws and lands in the catch.
                int id = Convert.ToInt32(context.Request["id"]);

                if (id < 1)
                {
                    context.Response.Write("操作失败");
                    return;
                }
                // The log entry is written before the delete, so it exists even when DeleteCut
                // fails.
                BLL.Log.add_log($"管理员【{context.Session["admin"]}】删除了反水比例,id【{id}】。", MODEL.Log.LogType.后台操作会员);

                BLL.CutProportionBll bll = new BLL.CutProportionBll();

                context.Response.Write(bll.DeleteCut(id));

            }
            catch (Exception ex)
            {
                context.Response.Write(ex.Message);
                context.Response.End();
            }
        }
    }
}
