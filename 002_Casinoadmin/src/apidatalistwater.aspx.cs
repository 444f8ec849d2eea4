/*
 * Shows a report of members' bets across platforms for a date range, with an optional member
 * filter. Page_Load reads the filters, loads every platform into apilist for the report's layout,
 * and loads the rows into li. The markup calls GetAgentName for each member.
 */
using MODEL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class apidatalistwater : Page
    {
        protected string username;
        protected string start;
        protected string end;
        protected BLL.Pub pub;
        protected BLL.AdminUserTable blla;
        public List<api_code> apilist = new List<api_code>();
        /// <summary>
        /// Never null after Page_Load; null or empty results are replaced by an empty list.
        /// </summary>
        public List<userList> li = new List<userList>();
        protected Repeater rep;


        public apidatalistwater()
        {
            this.pub = new BLL.Pub();
            this.blla = new BLL.AdminUserTable();
        }

        /// <summary>
        /// 根据传入的username查询该username的代理链接，无代理信息时返回“-”。
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        protected string GetAgentName(string username)
        {
            if (string.IsNullOrEmpty(username))
                return null;
            // Index 0 is the agent's name and index 2 the id in the link; at least three entries
            // are expected.
            string[] agentInfo = this.blla.Read_AgentToUsername(username);
            if (!string.IsNullOrEmpty(agentInfo[0]) || !string.IsNullOrEmpty(agentInfo[1])||!string.IsNullOrEmpty(agentInfo[2]))
            {
                if (username != agentInfo[0])
                {
                    return string.Format("<a href=\"userlist.aspx?parentid={0}\">{1}</a>", agentInfo[2], agentInfo[0]);
                }
                else
                {
                    return "代理";
                }
            }
            return "-";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            // Request[...] looks through the query string, form, cookies and server variables. A
            // posted susername, even an empty one, takes precedence.
            this.username = Request["susername"];
            if ((Request.Form["susername"]) != null)
            {
                this.username = Request.Form["susername"];
            }
            this.start = Request.Form["starttime"];
            this.end = Request.Form["endtime"];
            // If either bound is missing, both become today's date with no time part.
            if (this.start == null || this.start == "" || this.end == null || this.end == "")
            {
                this.end = this.start = DateTime.Now.ToString("yyyy-MM-dd");
            }
            this.apilist = BLL.Api_CodeBll.GetAllApi1();


            BLL.GetApiData bll = new BLL.GetApiData();
            this.li = bll.ReadDataListToWaterReport(this.start, this.end, this.username);
            // Both null and an empty result end up as a fresh empty list.
            if (this.li == null || this.li.Count < 1)
            {
                this.li = new List<userList>();
            }
        }
    }
}
