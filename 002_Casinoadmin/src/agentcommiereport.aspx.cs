/*
 * Builds a per-agent report for the posted date range, with each missing end defaulting to today.
 * Every user with is_agent=1 gets a row holding its amount from GetAgentfs1. A second pass then
 * sets valimoney to that amount minus the amounts of agents whose sjagentid points at it, and the
 * finished rows go into uli.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using BLL;
using MODEL;
using Newtonsoft.Json;

namespace Casino.admin
{
    public class agentcommiereport : System.Web.UI.Page
    {
        protected BLL.AdminUserTable blla;
        protected string start, end;
        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();

            blla = new BLL.AdminUserTable();
            start = Request.Form["starttime"];
            end = Request.Form["endtime"];
            if (string.IsNullOrWhiteSpace(start))
            {
                start = DateTime.Now.ToString("yyyy-MM-dd");
            }
            if (string.IsNullOrWhiteSpace(end))
            {
                end = DateTime.Now.ToString("yyyy-MM-dd");
            }

            // The null fallback makes an empty lookup produce an empty report instead of failing
            // in the loop.
            var users = new BLL.Usertable().read_userinfo_where(" is_agent=1") ?? new List<MODEL.Usertable>();
            var list = new List<AgentReport>();
            foreach (var user in users)
            {
                var model = new AgentReport
                {
                    id = user.Id,
                    username = user.Username,
                    agentname = GetAgentName(user.Username),
                    money = new BLL.GetApiData().GetAgentfs1(user.Username, start, end),
                    valimoney = "0",
                    sjagentid = user.Agentid,
                    time = start + " 00:00:00至" + end + " 23:59:59"
                };
                list.Add(model);
            }
            // This pass runs only after every row has its money, because each row subtracts the
            // values of its direct children. Example: agent 5 has 100 and its children have 30 and
            // 20, so agent 5 gets 50; an agent with no children keeps its full amount.
            foreach (var item in list)
            {
                item.valimoney = (Convert.ToDouble(item.money) - list.Where(u => u.sjagentid == item.id).Sum(u => Convert.ToDouble(u.money))).ToString();
                uli.Add(item);
            }
        }
        protected string GetAgentName(string username)
        {
            if (string.IsNullOrEmpty(username))
            {
                return null;
            }
            string[] agentInfo = blla.Read_AgentToUsername(username);
            // A name is shown when the first two entries are not both empty or the third is set.
            // The account whose name equals the first entry gets 一级代理, any other gets a link
            // filtered by the third entry, and everything else gets "-".
            if (!(string.IsNullOrEmpty(agentInfo[0]) && string.IsNullOrEmpty(agentInfo[1])) || !string.IsNullOrEmpty(agentInfo[2]))
            {
                return username != agentInfo[0] ? string.Format("<a href=\"userlist.aspx?parentid={0}\">{1}</a>", agentInfo[2], agentInfo[0]) : "一级代理";
            }
            return "-";
        }

        public List<AgentReport> uli = new List<AgentReport>();
    }
}
