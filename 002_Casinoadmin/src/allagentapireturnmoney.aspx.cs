/*
 * Lets an admin pay a calculated rebate to selected agents for a time range in one postback.
 * Page_Load runs on every request: it loads the rebate rows for the range and optional username
 * into li, and the grade rate sets with usertype=1 into li1. On postback btn_reutrn_Click runs
 * after Page_Load and relies on both lists. For each checked username it finds the row and its
 * rate set and computes the amount. It then credits the user, marks the rebate data, logs the
 * action and records a money entry, and finally reloads li for display. Comfs renders each row's
 * per-category cells and adds the row's total to sum.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using MODEL;
using BLL;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Casino.admin
{
    /// <summary>
    /// 代理商一键返水页面
    /// </summary>
    public class allagentapireturnmoney : System.Web.UI.Page
    {
        /// <summary>
        /// Query object reused by Page_Load and by the reload at the end of the click handler.
        /// </summary>
        private BLL.GetApiData bll = new BLL.GetApiData();

        protected string username;
        protected string start;
        protected string end;
        protected string msg;
        /// <summary>
        /// Running total of rendered rebate amounts, starting at 0 on each request and increased by
        /// Comfs.
        /// </summary>
        protected int sum;
        /// <summary>
        /// Rebate rows for the current range, filled in Page_Load before any click handler reads
        /// it.
        /// </summary>
        protected List<fsList> li;
        /// <summary>
        /// Grade rate sets. Never null after Page_Load, so FirstOrDefault lookups on it do not
        /// fail.
        /// </summary>
        protected List<MODEL.cutproportion> li1;
        protected void btn_reutrn_Click(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                // Checkboxes posted under the same name arrive as one comma-separated string of
                // usernames.
                string checks = Request.Form["checkbox"];
                try
                {

                    if (checks != null && checks != "")
                    {
                        BLL.Usertable ubll = new BLL.Usertable();
                        BLL.Moneydata mbll = new BLL.Moneydata();

                        MODEL.Moneydata model = new MODEL.Moneydata();

                        string[] idsarr = checks.Split(',');
                        // count includes every checked name, so names with no row, no rate set or
                        // a zero amount are tallied as failures.
                        int count = idsarr.Length;

                        int success = 0;
                        foreach (string uname in idsarr)
                        {
                            //根据反水记录找到该用户，包括该用户会员等级信息

                            fsList fs = li.FirstOrDefault(u => u.username == uname);
                            // A checked username that is no longer in li is skipped.
                            if (fs != null)
                            {
                                // A non-zero ptgradeid picks the rate set with that id; a zero one
                                // picks the set flagged as default. With no match, the user is
                                // skipped.
                                MODEL.cutproportion cf = fs.ptgradeid != 0 ? li1.FirstOrDefault(u => u.id == fs.ptgradeid) : li1.FirstOrDefault(u => u.Is_default);
                                if (cf != null)
                                {
                                    // Each category's valid amount is multiplied by its rate, the
                                    // products are summed and the result is rounded. For example
                                    // 10000 * 0.008 + 5000 * 0.01 = 80 + 50 = 130.
                                    int fsval = Convert.ToInt32(fs.zrvalisum * cf.fs_live + fs.dzvalisum * cf.fs_game + fs.tyvalisum * cf.fs_sport + fs.byvalisum * cf.fs_fish + fs.qpvalisum * cf.fs_chess + fs.cpvalisum * cf.fs_lottery + fs.lhcvalisum * cf.fs_sixlottery);

                                    // Zero or negative amounts are not paid.
                                    if (fsval > 0)
                                    {
                                        // The user is credited first; the rebate records are
                                        // marked only after the credit succeeds.
                                        if (ubll.update_user_money(uname, fsval, MODEL.Usertable.Money_Jia_Jian.加))
                                        {
                                            BLL.GetApiData abll = new BLL.GetApiData();

                                            // Marks the user's rebate data for start..end; success
                                            // is counted only when this also succeeds.
                                            if (abll.UpdateFsDataStatus1(start, end, uname))
                                            {
                                                BLL.Log.add_log(string.Format("管理员【{0}】操作代理【{1}】返水{2}", Session["admin"], uname, fsval), MODEL.Log.LogType.后台财务相关);
                                                // One model instance is reused, and each success
                                                // overwrites its fields before they are saved.
                                                model.Moneynum = fsval;
                                                // The bill number is the username plus a timestamp
                                                // to the second, and the next two calls use it to
                                                // add and then update the entry.
                                                model.Billno = uname + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                                                model.Username = uname;
                                                model.Beizhu = string.Format("{0}-{1}", start, end);
                                                mbll.add_data(model, MODEL.Moneydata.MoneyType.游戏返水);
                                                mbll.update_bill_status(model.Billno);
                                                success++;
                                            }
                                            else
                                            {
                                                // If marking fails, the credited amount is
                                                // subtracted again and the failure is logged.
                                                ubll.update_user_money(uname, fsval, MODEL.Usertable.Money_Jia_Jian.减);
                                                BLL.Log.add_log(string.Format("管理员【{0}】操作代理【{1}】返水{2},失败，修改反水记录失败", Session["admin"], uname, fsval), MODEL.Log.LogType.后台财务相关);
                                            }
                                        }
                                        else
                                        {
                                            BLL.Log.add_log(string.Format("管理员【{0}】操作代理【{1}】返水{2},失败，加钱失败", Session["admin"], uname, fsval), MODEL.Log.LogType.后台财务相关);
                                        }
                                    }
                                }
                            }
                        }
                        // Reloads the rows after paying so the table shows the updated state.
                        // Unlike Page_Load, this reload always runs the agent query, even when a
                        // username is given.
                        DataTable dt = bll.SelectfsAll(start, end, username, 0, "agent");

                        li = DTToList(dt);

                        // Names that were skipped count against success, so any skip produces the
                        // mixed message.
                        if (count == success)
                        {
                            msg = "反水成功！";
                        }
                        else
                        {
                            msg = string.Format("反水成功{0},失败{1}!", success, count - success);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Changes already made for earlier usernames stay in place when an exception
                    // stops the loop.
                    Response.Write(ex.Message);
                }
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                AdminPub.cookie_session();
                username = Request.Form["susername"];
                // A missing search name becomes empty, which later means "all agents".
                if (username == null)
                {
                    username = "";
                }
                start = Request.Form["starttime"];
                end = Request.Form["endtime"];

                // The default range runs from midnight today to the current time.
                if (start == null || start == "" || end == null || end == "")
                {
                    start = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
                    end = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }

                // With a username, the query runs only when GetAgentOrHy returns 1; otherwise dt
                // is null and li ends up empty. Without a username, all agent rows are loaded.
                DataTable dt = !string.IsNullOrWhiteSpace(username) ? new BLL.Usertable().GetAgentOrHy(username) == 1 ? bll.SelectfsAll(start, end, username, 0, "agent") : null : bll.SelectfsAll(start, end, username, 0, "agent");

                // Only rate sets with usertype=1 are loaded, and null becomes an empty list.
                li1 = new CutProportionBll().SelectAllWhere("usertype=1");
                li1 = li1 == null ? new List<MODEL.cutproportion>() : li1;

                li = DTToList(dt);
            }
            catch (Exception ee)
            {
                // Any failure here writes the message and ends the response, so the click handler
                // never runs.
                Response.Write(ee.Message);
                Response.End();
            }
        }

        /// <summary>
        /// GetAgentName
        /// </summary>
        protected string GetAgentName(string username)
        {
            if (string.IsNullOrEmpty(username))
            {
                return null;
            }

            AdminUserTable auTable = new AdminUserTable();

            string[] agentInfo = auTable.Read_AgentToUsername(username);

            if (!string.IsNullOrEmpty(agentInfo[0]) || !string.IsNullOrEmpty(agentInfo[1]) || !string.IsNullOrEmpty(agentInfo[2]))
            {
                // Same rule as the member report, except that the link text is entry 0 alone.
                return username != agentInfo[0] ? string.Format("<a href=\"userlist.aspx?parentid={0}\">{1}</a>", HttpUtility.HtmlEncode(agentInfo[2]), HttpUtility.HtmlEncode(agentInfo[0])) : "代理";
            }

            // Shown when all three entries are empty.
            return "-";
        }

        /// <summary>
        /// 反水表格式化输出
        /// </summary>
        public string Comfs(fsList ui)
        {
            // Uses the same grade selection as the click handler, so the displayed amounts match
            // what would be paid.
            MODEL.cutproportion cf = ui.ptgradeid != 0 ? li1.FirstOrDefault(u => u.id == ui.ptgradeid) : li1.FirstOrDefault(u => u.Is_default);

            if (cf == null)
            {
                // Eight placeholder cells, matching the seven category cells and the total cell.
                return "<td>无会员等级</td><td>无会员等级</td><td>无会员等级</td><td>无会员等级</td><td>无会员等级</td><td>无会员等级</td><td>无会员等级</td><td>无会员等级</td>";
            }

            // Adds this row's rounded total to sum each time the method is called.
            sum += Convert.ToInt32(ui.zrvalisum * cf.fs_live + ui.dzvalisum * cf.fs_game + ui.tyvalisum * cf.fs_sport + ui.byvalisum * cf.fs_fish + ui.qpvalisum * cf.fs_chess + ui.cpvalisum * cf.fs_lottery + ui.lhcvalisum * cf.fs_sixlottery);

            // Each cell shows the rounded amount, then the rate as a percentage with two decimals;
            // for example a rate of 0.008 shows as "0.80%".
            return "<td>" + Convert.ToInt32(ui.zrvalisum * cf.fs_live).ToString() + "/" + (cf.fs_live * 100).ToString("F2") + "%</td>" +
                "<td>" + Convert.ToInt32(ui.dzvalisum * cf.fs_game).ToString() + "/" + (cf.fs_game * 100).ToString("F2") + "%</td>" +
                "<td>" + Convert.ToInt32(ui.tyvalisum * cf.fs_sport).ToString() + "/" + (cf.fs_sport * 100).ToString("F2") + "%</td>" +
                "<td>" + Convert.ToInt32(ui.byvalisum * cf.fs_fish).ToString() + "/" + (cf.fs_fish * 100).ToString("F2") + "%</td>" +
                "<td>" + Convert.ToInt32(ui.qpvalisum * cf.fs_chess).ToString() + "/" + (cf.fs_chess * 100).ToString("F2") + "%</td>" +
                "<td>" + Convert.ToInt32(ui.cpvalisum * cf.fs_lottery).ToString() + "/" + (cf.fs_lottery * 100).ToString("F2") + "%</td>" +
                "<td>" + Convert.ToInt32(ui.lhcvalisum * cf.fs_sixlottery).ToString() + "/" + (cf.fs_sixlottery * 100).ToString("F2") + "%</td>" +

                "<td class='text-red'>" + Convert.ToInt32(ui.zrvalisum * cf.fs_live + ui.dzvalisum * cf.fs_game + ui.tyvalisum * cf.fs_sport + ui.byvalisum * cf.fs_fish + ui.qpvalisum * cf.fs_chess + ui.cpvalisum * cf.fs_lottery + ui.lhcvalisum * cf.fs_sixlottery).ToString() + "</td>";
        }

        /// <summary>
        /// A null table gives an empty list, so li is never null after this call.
        /// </summary>
        public List<fsList> DTToList(DataTable dt)
        {
            List<fsList> list = new List<fsList>();
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    fsList fs = new fsList();
                    fs.username = row["username"].ToString();
                    fs.myname = row["myname"].ToString();
                    fs.betcount = row["betcount"].ToString();
                    // Values pass through ToString before Convert.ToDecimal, so a DBNull becomes
                    // an empty string and throws a FormatException.
                    fs.zrbetsum = Convert.ToDecimal(row["zrbetsum"].ToString());
                    fs.cpbetsum = Convert.ToDecimal(row["cpbetsum"].ToString());
                    fs.bybetsum = Convert.ToDecimal(row["bybetsum"].ToString());
                    fs.dzbetsum = Convert.ToDecimal(row["dzbetsum"].ToString());
                    fs.tybetsum = Convert.ToDecimal(row["tybetsum"].ToString());
                    fs.qpbetsum = Convert.ToDecimal(row["qpbetsum"].ToString());
                    fs.lhcbetsum = Convert.ToDecimal(row["lhcbetsum"].ToString());
                    fs.zrwinsum = Convert.ToDecimal(row["zrwinsum"].ToString());
                    fs.cpwinsum = Convert.ToDecimal(row["cpwinsum"].ToString());
                    fs.bywinsum = Convert.ToDecimal(row["bywinsum"].ToString());
                    fs.dzwinsum = Convert.ToDecimal(row["dzwinsum"].ToString());
                    fs.tywinsum = Convert.ToDecimal(row["tywinsum"].ToString());
                    fs.qpwinsum = Convert.ToDecimal(row["qpwinsum"].ToString());
                    fs.lhcwinsum = Convert.ToDecimal(row["lhcwinsum"].ToString());
                    fs.zrvalisum = Convert.ToDecimal(row["zrvalisum"].ToString());
                    fs.cpvalisum = Convert.ToDecimal(row["cpvalisum"].ToString());
                    fs.byvalisum = Convert.ToDecimal(row["byvalisum"].ToString());
                    fs.dzvalisum = Convert.ToDecimal(row["dzvalisum"].ToString());
                    fs.tyvalisum = Convert.ToDecimal(row["tyvalisum"].ToString());
                    fs.qpvalisum = Convert.ToDecimal(row["qpvalisum"].ToString());
                    fs.lhcvalisum = Convert.ToDecimal(row["lhcvalisum"].ToString());
                    // A ptgradeid of 0 later selects the default rate set.
                    fs.ptgradeid = Convert.ToInt32(row["ptgradeid"].ToString());
                    list.Add(fs);
                }
            }
            return list;
        }
    }
}
