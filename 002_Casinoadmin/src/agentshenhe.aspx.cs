/*
 * Handles sub-agent review for the admin panel: after the session check, a non-empty "ok" query
 * value approves that agent and a non-empty "del" value deletes it, then the repeater is bound to
 * the sub-agent list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL;

namespace Casino.admin
{
    /// <summary>
    /// 代理审核
    /// </summary>
    public class agentshenhe : System.Web.UI.Page
    {
        protected string msg;
        protected Repeater rep;

        /// <summary>
        /// Page_Load
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();

            AdminSubAgent asa = new AdminSubAgent();

            string ok = Request.QueryString["ok"];

            if (ok != null && ok != "")
            {
                // The subagent status is updated only if the usertable update succeeds, so msg
                // names the step that failed.
                if (!new AdminUserTable().UpdateSubAgentOk(ok))
                {
                    msg = "usertable.is_agent更新失败";
                }
                else if (!asa.UpdateAgentOk(ok))
                {
                    msg = "subagent.status表更新失败！";
                }
                else
                {
                    msg = "审核成功！";
                }
            }

            // Runs even after an approval, so when both values are given msg ends up holding the
            // delete result.
            string del = Request.QueryString["del"];
            if (del != null && del != "")
            {
                if (!asa.DeleteAgent(del))
                {
                    msg = "删除失败！";
                }
                else
                {
                    msg = "删除成功！";
                }
            }

            // Bound last so the list shows any change made above.
            rep.DataSource = asa.ReadAgentSubData();
            rep.DataBind();
        }
    }
}
