/*
 * Builds an HTML report with one block per agent on the requested page. Each block has a heading
 * with the agent's account and name, a table of that agent's members with their totals over a date
 * range, a summary row and a commission line. Page_Load reads the dates, the page number and an
 * optional search name, then fetches a page of agents from AdminUserTable.ReadAllAgentUser. For
 * each agent row it asks Moneydata.UserAgentReadMoneyReport for member rows and adds them into
 * per-agent totals. All markup is appended to htmlstr, and GetAgentName fills each member's
 * agent/superior cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using MODEL;
using BLL;

namespace Casino.admin
{
    /// <summary>
    /// 代理报表
    /// </summary>
    public class agentreport : System.Web.UI.Page
    {
        /// <summary>
        /// Paging data taken from the "page" entry of the result dictionary; it stays null when no
        /// result is returned.
        /// </summary>
        protected PageObj pageobj;
        protected string page;
        protected string start;
        protected string end;

        /// <summary>
        /// Counts agents per page, not members: each agent block lists all of its members.
        /// </summary>
        protected int pagesize = 10;

        /// <summary>
        /// Collects every agent heading and table in order; it stays empty when the agent query
        /// returns null.
        /// </summary>
        protected string htmlstr = "";

        /// <summary>
        /// Shared by every GetAgentName call made while the member rows are rendered.
        /// </summary>
        protected AdminUserTable blla = new AdminUserTable();

        /// <summary>
        /// Page_Load only ever sets this to visible, and only when there is more than one page.
        /// </summary>
        protected HtmlGenericControl pagebox;

        /// <summary>
        /// GetAgentName
        /// </summary>
        protected string GetAgentName(string username)
        {
            // An empty username gives null, so the agent/superior cell renders blank.
            if (string.IsNullOrEmpty(username))
            {
                return null;
            }

            // Three entries of the returned array are read; any non-empty one counts as having
            // agent data.
            string[] agentInfo = blla.Read_AgentToUsername(username);

            if (!string.IsNullOrEmpty(agentInfo[0]) || !string.IsNullOrEmpty(agentInfo[1]) || !string.IsNullOrEmpty(agentInfo[2]))
            {
                // If the member is not entry 0 itself, the cell links to userlist.aspx filtered by
                // entry 2, showing "entry0,entry1" HTML-encoded. If the member is entry 0, it is
                // the agent itself and gets the plain label.
                return username != agentInfo[0] ? string.Format("<a href=\"userlist.aspx?parentid={0}\">{1}</a>", HttpUtility.HtmlEncode(agentInfo[2]), HttpUtility.HtmlEncode(agentInfo[0] + "," + agentInfo[1])) : "代理";
            }

            // Reached only when all three entries are empty.
            return "无代理";
        }

        /// <summary>
        /// Page_Load
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check runs before any request value is read.
            AdminPub.cookie_session();

            start = Request["starttime"];
            end = Request["endtime"];
            // The page number comes only from the query string, while the dates may come from any
            // request collection.
            page = Request.QueryString["page"];

            string susername = Request["susername"];

            if (page == null || page == "")
            {
                page = "1";
            }

            // If either date is missing, both are reset to today's yyyy-MM-dd, so a half-filled
            // range is discarded rather than partly used.
            if (start == null || start == "" || end == null || end == "")
            {
                start = end = DateTime.Now.ToString("yyyy-MM-dd");
            }

            // A second AdminUserTable instance, separate from blla, used only for the agent page
            // query.
            AdminUserTable auTable = new AdminUserTable();

            Pub p = new Pub();

            // The page text goes through Convert.ToInt32, so a non-numeric page value throws here.
            Dictionary<string, object> dic = auTable.ReadAllAgentUser(pagesize, Convert.ToInt32(page), susername);

            if (dic != null)
            {
                BLL.Moneydata myMoney = new BLL.Moneydata();

               // The result dictionary must hold the agent rows under "dt".
               DataTable dt = dic["dt"] as DataTable;


               // Eleven running totals keyed by the agent's row index i. Each is created at zero
               // before that agent's members are summed, and is read back for the summary and
               // commission rows.
               Dictionary<int, int> dicckcs = new Dictionary<int, int>();
                Dictionary<int, int> dichkcs = new Dictionary<int, int>();
                Dictionary<int, int> dictkcs = new Dictionary<int, int>();
                Dictionary<int, int> dichbcs = new Dictionary<int, int>();
                Dictionary<int, int> dicckhz = new Dictionary<int, int>();
                Dictionary<int, int> dichkhz = new Dictionary<int, int>();
                Dictionary<int, int> dictkhz = new Dictionary<int, int>();
                Dictionary<int, int> dicfshz = new Dictionary<int, int>();
                Dictionary<int, int> dicyhhz = new Dictionary<int, int>();
                Dictionary<int, int> dichbhz = new Dictionary<int, int>();
                Dictionary<int, int> dicykhz = new Dictionary<int, int>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dicckcs.Add(i, 0);
                    dichkcs.Add(i, 0);
                    dictkcs.Add(i, 0);
                    dichbcs.Add(i, 0);
                    dicckhz.Add(i, 0);
                    dichkhz.Add(i, 0);
                    dictkhz.Add(i, 0);
                    dicfshz.Add(i, 0);
                    dicyhhz.Add(i, 0);
                    dichbhz.Add(i, 0);
                    dicykhz.Add(i, 0);
                    // Text from the database is HTML-encoded before it goes into the markup.
                    htmlstr += string.Format("<div class=\"btn-group\"><span class=\"btn btn-default\">代理帐号</span><span class=\"btn btn-default\">{0}</span><span class=\"btn btn-default\">姓名</span><span class=\"btn btn-default\">{1}</span></div>", HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["un"])), HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["myname"])));
                    htmlstr += "<br /><table class=\"box\">";

                    htmlstr += "<tr><td><strong>会员</strong></td><td><strong>姓名</strong></td><td><strong>代理/上级</strong></td><td><strong>存款次数</strong></td><td><strong>汇款次数</strong></td><td><strong>提款次数</strong></td><td><strong>抢红包次数</strong></td><td><strong>总存款</strong></td><td><strong>总汇款</strong></td><td><strong>总提款</strong></td><td><strong>盈利情况(只计：存、汇、取)</strong></td><td><strong>总返水</strong></td><td><strong>总优惠</strong></td><td><strong>总红包</strong></td><td><strong>时间范围</strong></td></tr>";

                    // Member rows for this agent id over start..end. If null, the table has only
                    // its header, and the summary row and commission show zeros.
                    DataTable members = myMoney.UserAgentReadMoneyReport(Convert.ToInt32(dt.Rows[i]["id"]), start, end);
                    if (members != null)
                    {
                        for (int i1 = 0; i1 < members.Rows.Count; i1++)
                        {
                            // Each column goes through Convert.ToInt32, so fractional amounts are
                            // rounded to whole numbers before they are summed.
                            dicckcs[i] += Convert.ToInt32(members.Rows[i1]["ckcs"]);
                            dichkcs[i] += Convert.ToInt32(members.Rows[i1]["hkcs"]);
                            dictkcs[i] += Convert.ToInt32(members.Rows[i1]["tkcs"]);
                            dichbcs[i] += Convert.ToInt32(members.Rows[i1]["hbcs"]);
                            dicckhz[i] += Convert.ToInt32(members.Rows[i1]["zck"]);
                            dichkhz[i] += Convert.ToInt32(members.Rows[i1]["zhk"]);
                            dictkhz[i] += Convert.ToInt32(members.Rows[i1]["ztk"]);
                            dicfshz[i] += Convert.ToInt32(members.Rows[i1]["zfs"]);
                            dicyhhz[i] += Convert.ToInt32(members.Rows[i1]["zyh"]);
                            dichbhz[i] += Convert.ToInt32(members.Rows[i1]["zhb"]);
                            // Per-member profit counts only zck + zhk - ztk; for example 1000 +
                            // 500 - 300 = 1200. It is added to dicykhz and shown formatted by
                            // zmaths2.
                            int ckhtk = Convert.ToInt32(members.Rows[i1]["zck"]) + Convert.ToInt32(members.Rows[i1]["zhk"]) - Convert.ToInt32(members.Rows[i1]["ztk"]);
                            dicykhz[i] += ckhtk;
                            // Name fields are HTML-encoded; GetAgentName's result is inserted as
                            // is because it returns a link. The numeric columns are written
                            // unchanged.
                            htmlstr += string.Format("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td><td>{5}</td><td>{6}</td><td>{7}</td><td>{8}</td><td>{9}</td><td>{10}</td><td>{11}</td><td>{12}</td><td>{13}</td><td>{14}-{15}</td></tr>",
                                HttpUtility.HtmlEncode(Convert.ToString(members.Rows[i1]["username"])), HttpUtility.HtmlEncode(Convert.ToString(members.Rows[i1]["myname"])), GetAgentName(members.Rows[i1]["username"].ToString()), members.Rows[i1]["ckcs"], members.Rows[i1]["hkcs"], members.Rows[i1]["tkcs"], members.Rows[i1]["hbcs"], members.Rows[i1]["zck"],
                                members.Rows[i1]["zhk"], members.Rows[i1]["ztk"], p.zmaths2(ckhtk.ToString()), members.Rows[i1]["zfs"], members.Rows[i1]["zyh"], members.Rows[i1]["zhb"], HttpUtility.HtmlEncode(start), HttpUtility.HtmlEncode(end));
                        }
                    }

                    // Summary row built from the totals for agent i, with the same column order as
                    // the header.
                    htmlstr += string.Format("<tr><td><strong class=\"green\">汇总数据</strong></td><td></td><td></td><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td><strong class=\"orange\">{4}</strong></td><td><strong class=\"orange\">{5}</strong></td><td><strong class=\"orange\">{6}</strong></td><td><strong class=\"orange\">{7}</strong></td><td>{8}</td><td>{9}</td><td>{10}</td><td>{11}-{12}</td></tr>",
                      dicckcs[i], dichkcs[i], dictkcs[i], dichbcs[i], dicckhz[i], dichkhz[i], dictkhz[i], p.zmaths2(dicykhz[i].ToString()), dicfshz[i], dicyhhz[i], dichbhz[i], HttpUtility.HtmlEncode(start), HttpUtility.HtmlEncode(end));

                    string yjstr = "佣金：";

                    // Commission base: zck + zhk - ztk - zfs - zyh - zhb totals. For example 30000
                    // + 0 - 5000 - 1000 - 0 - 0 = 24000.
                    int yongjin = dicckhz[i] + dichkhz[i] - dictkhz[i] - dicfshz[i] - dicyhhz[i] - dichbhz[i];

                    // A negative base is shown as its absolute value after the "负" prefix, and no
                    // rate is applied.
                    if (yongjin < 0)
                    {
                        yjstr += "负" + (0 - yongjin).ToString();
                    }
                    else if (yongjin == 0)
                    {
                        yjstr += "0";
                    }
                    else if (yongjin > 0 && yongjin <= 20000)
                    {
                        // Each tier's rate applies to the whole base, not just the part above the
                        // lower bound. Upper bounds are inclusive: 20000 gives 20000 * 0.3 = 6000.
                        yjstr += Convert.ToInt32(yongjin * 0.3).ToString();
                    }
                    else if (yongjin > 20000 && yongjin <= 50000)
                    {
                        // The example base of 24000 falls here: 24000 * 0.35 = 8400.
                        yjstr += Convert.ToInt32(yongjin * 0.35).ToString();
                    }
                    else if (yongjin > 50000 && yongjin <= 150000)
                    {
                        yjstr += Convert.ToInt32(yongjin * 0.4).ToString();
                    }
                    else if (yongjin > 150000 && yongjin <= 500000)
                    {
                        yjstr += Convert.ToInt32(yongjin * 0.45).ToString();
                    }
                    else if (yongjin > 500000)
                    {
                        yjstr += Convert.ToInt32(yongjin * 0.5).ToString();
                    }
                    // colspan 15 matches the fifteen header columns.
                    htmlstr += string.Format("<tr><td colspan=\"15\"><strong>{0}</strong></td></tr>", yjstr);
                    htmlstr += "</table>";
                }

                if (dic["page"] != null)
                {
                    pageobj = dic["page"] as PageObj;

                    // PageLastNum above 1 means more than one page exists, so the pager is shown.
                    if (pageobj.PageLastNum > 1)
                    {
                        pagebox.Visible = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Agent
    /// </summary>
    public class AgentReport
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string username { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string agentname { get; set; }

        /// <summary>
        /// 加盟金额
        /// </summary>
        public string money { get; set; }

        /// <summary>
        /// 有效成员金额限制
        /// </summary>
        public string valimoney { get; set; }

        /// <summary>
        /// 加盟时间
        /// </summary>
        public string time { get; set; }

        /// <summary>
        /// 上级代理ID
        /// </summary>
        public int sjagentid { get; set; }
    }
}
