/*
 * Sets or clears the agent flag of the user with the numeric "id" through Usertable.UpdateAgent.
 * On success the change is logged under the "hyname" name, and the reply is 修改成功 or 修改失败.
 */
using BLL;
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// upagent 的摘要说明
    /// </summary>
    public class upagent : IHttpHandler, IRequiresSessionState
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
            AdminPub.cookie_session();
            int id = Convert.ToInt32(context.Request["id"]);
            string username = context.Request["hyname"];
            string strAgentFlag = context.Request["agentFlag"];
            // The flag defaults to true, so a missing or empty agentFlag, or any number except 0,
            // sets it. Only 0 clears it, which also switches the log wording from 更新为 to 取消.
            // int.Parse throws on text that is not a number.
            bool agentFlag = true;
            string czInfo = "更新为";
            if (!string.IsNullOrEmpty(strAgentFlag))
            {
                if (int.Parse(strAgentFlag) == 0)
                {
                    agentFlag = false;
                    czInfo = "取消";
                }
            }

            Usertable us = new Usertable();
            if (us.UpdateAgent(id, agentFlag))
            {
                // The logged name is "hyname" exactly as sent, not read from the updated row. A
                // log entry is written only when UpdateAgent succeeds.
                Log.add_log(string.Format("管理员【{0}】操作会员【{1}】{2}代理", context.Session["admin"], username, czInfo), MODEL.Log.LogType.后台操作会员);
                context.Response.Write("修改成功");
            }
            else
                context.Response.Write("修改失败");
        }
    }
}
