/*
 * Shows one page of bet records for the filters. The filters are a member name, a platform id and
 * a day range, and each page holds up to 20 rows. Page_Load first gets the total count, then works
 * out the number of pages and clamps the requested page into range before it fetches that page.
 * li1 holds the open platforms, for the page to choose from.
 */
using MODEL;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class apidatalist : Page
    {
        /// <summary>
        /// Filled only by the page markup; this code never assigns it.
        /// </summary>
        protected PageObj pageobj;
        protected BLL.AdminUserTable blla;
        /// <summary>
        /// Read from the page query value; it defaults to "AG" when the value is absent.
        /// </summary>
        protected string page;
        /// <summary>
        /// Platform id used as the filter. A posted pageId overrides the query value, and the
        /// default is "1".
        /// </summary>
        protected string id;
        protected string username;
        protected string start;
        protected string end;
        public string usern;
        protected int pagesize;
        /// <summary>
        /// 1-based page number, clamped to between 1 and pagecount when possible.
        /// </summary>
        public int pageindex;
        public int pagecount;
        public int count;
        protected string msg;
        public List<AdminApiData> li = new List<AdminApiData>();
        public List<api_code> li1 = new List<api_code>();
        protected Repeater rep;
        protected HtmlGenericControl pagebox;

        public apidatalist()
        {
            this.blla = new BLL.AdminUserTable();
            // Fixed page size, used both for the page count and for the fetch.
            this.pagesize = 20;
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
            if (!string.IsNullOrEmpty(agentInfo[0]) || !string.IsNullOrEmpty(agentInfo[1]) || !string.IsNullOrEmpty(agentInfo[2]))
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

        /// <summary>
        /// Rounds to two decimals through a float; for example "3.14159" becomes "3.14". Text that
        /// cannot be converted returns the exception message in place of a number.
        /// </summary>
        protected string maths(string str)
        {
            try
            {
                return Math.Round(Convert.ToSingle(str), 2).ToString();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            // Only platforms with is_open=1 are loaded.
            this.li1 = BLL.Api_CodeBll.GetApiStr("is_open=1");
            this.id = Request.QueryString["id"];
            string pageId = this.Request.Form["pageId"];
            if (!string.IsNullOrEmpty(pageId))
            {
                this.id = pageId;
            }
            if (string.IsNullOrEmpty(this.id))
            {
                this.id = "1";
            }
            this.page = this.Request.QueryString["page"];
            // A missing page value converts to 0 and is then raised to 1 below.
            this.pageindex = Convert.ToInt32(this.Request.QueryString["page"]);
            if (this.page == null || this.page == "")
            {
                this.page = "AG";
            }
            this.username = Request["susername"];
            this.start = Request["starttime"];
            this.end = Request["endtime"];
            // A missing bound resets both to today; the date-only strings give midnight, so start
            // and end become the same moment.
            if (this.start == null || this.start == "" || this.end == null || this.end == "")
            {
                this.end = this.start = DateTime.Now.ToString("yyyy-MM-dd");
            }
            DateTime dtStart = Convert.ToDateTime(this.start);
            DateTime dtEnd = Convert.ToDateTime(this.end);

            this.count = BLL.GetApiData.GetAdminDataCount(this.username, this.id, dtStart, dtEnd);
            // Ceiling division: 45 rows give 45 % 20 = 5, which is above 0, so 45 / 20 + 1 = 3
            // pages.
            this.pagecount = this.count % this.pagesize > 0 ? this.count / this.pagesize + 1 : this.count / this.pagesize;
            // Values below 1 become 1 and values past the last page become pagecount, so page 5 of
            // 3 becomes 3. With no rows pagecount is 0, and a requested 0 still becomes 1 because
            // the first test wins.
            this.pageindex = this.pageindex < 1 ? 1 : this.pageindex > this.pagecount ? this.pagecount : this.pageindex;
            this.li = BLL.GetApiData.GetAllAdminAPIData(this.username, this.id, dtStart, dtEnd, this.pageindex, this.pagesize);
        }
    }
}
