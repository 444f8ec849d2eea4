/*
 * Admin page that moves a member to another agent and builds the agent drop-down. Page_Load checks
 * the session and creates the two BLL objects that GetAllAgent needs, then reads username from the
 * query string. When reg_existx returns false and the posted make value parses as an int, it
 * stores that value as the member's agent ID and logs the change. It then loads the member, looks
 * up the current agent name, and calls GetAllAgent. GetAllAgent fills typeStr with option tags for
 * every agent except the current one.
 */
using System;
using System.Data;
using BLL;
using MODEL;
using System.Web.UI;
using System.Text;

namespace Casino.admin
{
    public partial class updateuseragent : System.Web.UI.Page
    {
        protected string username;
        protected string agentname;
        protected string typeStr;
        protected string msg;
        /// <summary>
        /// Both BLL fields are created in Page_Load, so GetAllAgent must be called only after that.
        /// </summary>
        private BLL.AdminUserTable adminUserTable;
        private BLL.Usertable usertable;
        public void GetAllAgent()
        {

            DataTable dtTemp = usertable.GatAllAgentUser();
            StringBuilder builder = new StringBuilder();
            // The value-0 option is always emitted first, giving a way to clear the agent.
            builder.Append("<option value=\"0\">清空代理</option>");
            if (dtTemp != null)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    // With no current agent, every row is listed. Otherwise the row whose
                    // "username,myname" pair equals agentname is skipped; for example, agentname
                    // "a1,Bob" hides the row with username a1 and myname Bob.
                    if (string.IsNullOrEmpty(agentname))
                    {
                        builder.Append("<option value=\"" + dtTemp.Rows[i]["id"] + "\">" + dtTemp.Rows[i]["myname"] + "</option>");
                    }
                    else if (!agentname.Equals(dtTemp.Rows[i]["username"]?.ToString() + "," + dtTemp.Rows[i]["myname"]?.ToString()))
                    {
                        builder.Append("<option value=\"" + dtTemp.Rows[i]["id"] + "\">" + dtTemp.Rows[i]["myname"] + "</option>");
                    }
                }
            }
            typeStr = builder.ToString();
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();
            this.adminUserTable = new BLL.AdminUserTable();
            this.usertable = new BLL.Usertable();
            // This local hides the username field; the field is set later from the loaded user
            // record.
            string username = Request.QueryString["username"];
            string makeId = Request.Form["make"];
            string finalTxt = Request.Form["txtagentname"];
            int agentId = 0;
            // A missing or empty username stops the page with a message and no update.
            if (username == "" || username == null)
            {
                this.msg = "帐号不存在！";
                return;
            }
            BLL.Pub pub_Bll = new BLL.Pub();
            username = pub_Bll.Repstr(username);
            if (!this.usertable.reg_existx(username))
            {
                if(!string.IsNullOrEmpty(makeId))
                {
                    // make=0 is also stored, which matches the clear-agent option.
                    if(int.TryParse(makeId, out agentId))
                    {
                        this.usertable.UpdateMyAgentID(username, agentId);
                        this.msg = "更新代理成功！";
                        // The "from" value in the log is the posted txtagentname text, not a
                        // looked-up ID.
                        BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】从代理ID：{2}更新到代理ID:{3}", Session["admin"], username, finalTxt, agentId), MODEL.Log.LogType.后台操作会员);
                    }
                }

                MODEL.Usertable userModel = this.usertable.read_userinfo(username);
                this.username = userModel.Username;
                if (userModel != null)
                {
                    // This name is what GetAllAgent compares against to leave the current agent
                    // out.
                    this.agentname = adminUserTable.Read_AgentToUsername(userModel.Agentid);
                }
                GetAllAgent();
            }
        }
    }
}
