/*
 * Pays game rebates for many members at once and shows a table of each member's rebate per game
 * category. Page_Load reads the posted filters and loads each member's valid-bet totals into li
 * and the rebate grades into li1. The markup calls Comfs for each row, which renders the cells and
 * adds to sum. ASP.NET runs Page_Load before the button handler, so btn_reutrn_Click can use li
 * and li1 to credit each checked member. It then marks that member's records, writes a money entry
 * and a log, and reloads the list.
 */
using BLL;
using MODEL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

namespace Casino.admin
{
    public partial class allapireturnmoney : System.Web.UI.Page
    {

        /// <summary>
        /// Member filter from the posted susername field; Page_Load turns a missing value into an
        /// empty string.
        /// </summary>
        protected string username;
        /// <summary>
        /// Range start as a string; it is passed straight to the queries and into the money entry's
        /// note.
        /// </summary>
        protected string start;
        protected string end;
        protected string msg;
        /// <summary>
        /// Running total of all rendered rebates; each call to Comfs adds to it, and a new page
        /// instance starts it at zero.
        /// </summary>
        protected int sum;
        BLL.GetApiData bll = new BLL.GetApiData();
        /// <summary>
        /// Per-member totals for the current filters, built by DTToList; the button handler looks
        /// members up here.
        /// </summary>
        protected List<fsList> li;
        /// <summary>
        /// Rebate grades with usertype=1; Page_Load replaces null with an empty list so lookups
        /// return null instead of throwing.
        /// </summary>
        protected List<MODEL.cutproportion> li1;
        protected void btn_reutrn_Click(object sender, EventArgs e)
        {
            // On a postback Page_Load has already filled li and li1 with this request's filters.
            if (this.IsPostBack)
            {
                // Checkboxes that share a name arrive as one comma-joined value, one username per
                // checked row.
                string checks = this.Request.Form["checkbox"];
                try
                {
                    if (checks != null && checks != "")
                    {

                        BLL.Usertable user = new BLL.Usertable();

                        BLL.Moneydata md = new BLL.Moneydata();

                        MODEL.Moneydata model = new MODEL.Moneydata();

                        string[] names = checks.Split(',');
                        // The count includes names that are missing from li or that end up not
                        // credited, so they are reported as failures.
                        int length = names.Length;
                        int count = 0;
                        foreach (string name in names)
                        {
                            // A name not in li, for example because the filters changed, is
                            // skipped silently.
                            fsList fd = li.FirstOrDefault(u => u.username == name);
                            if (fd != null)
                            {
                                // A ptgradeid of 0 means the member uses the grade marked
                                // Is_default; any other value must match a grade id exactly.
                                MODEL.cutproportion cu = fd.ptgradeid != 0 ? li1.FirstOrDefault(u => u.id == fd.ptgradeid) : li1.FirstOrDefault(u => u.Is_default == true);

                                if (cu != null)
                                {
                                    // Each category's valid bets times that category's rate,
                                    // summed and rounded to an int (halves go to the even number).
                                    // For example 1000 live at 0.008 plus 500 slot at 0.01 gives 8
                                    // + 5 = 13.
                                    int mon = Convert.ToInt32(fd.zrvalisum * cu.fs_live + fd.dzvalisum * cu.fs_game + fd.tyvalisum * cu.fs_sport + fd.byvalisum * cu.fs_fish + fd.qpvalisum * cu.fs_chess + fd.cpvalisum * cu.fs_lottery + fd.lhcvalisum * cu.fs_sixlottery);
                                    // Zero or negative totals are neither credited nor counted.
                                    if (mon > 0)
                                    {
                                        if (user.update_user_money(name, mon, MODEL.Usertable.Money_Jia_Jian.加))
                                        {
                                            BLL.GetApiData gad = new BLL.GetApiData();
                                            
                                            // Marks this member's records in the range; if that
                                            // fails, the credit is reversed below so money and
                                            // record status stay in step.
                                            if (gad.UpdateFsDataStatus1(start, end, name))
                                            {
                                                // The log comes before the money entry is written.
                                                BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】返水{2}", Session["admin"], name, mon), MODEL.Log.LogType.后台财务相关);
                                                model.Moneynum = mon;
                                                // Bill number is the username plus a timestamp to
                                                // the second, for example alice_ followed by
                                                // fourteen digits.
                                                model.Billno = name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                                                model.Username = name;
                                                // The note stores the range as "start至end".
                                                model.Beizhu = string.Format("{0}至{1}", start, end);
                                                md.add_data(model, MODEL.Moneydata.MoneyType.游戏返水);

                                                // Sets the status of the entry just added, found by
                                                // its bill number.
                                                md.update_bill_status(model.Billno);

                                                count++;
                                            }
                                            else
                                            {
                                                // Takes back the amount credited above, because the
                                                // records could not be marked.
                                                user.update_user_money(name, mon, MODEL.Usertable.Money_Jia_Jian.减);
                                                BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】返水{2},失败，修改反水记录失败", Session["admin"], name, mon), MODEL.Log.LogType.后台财务相关);
                                            }
                                        }
                                        else
                                        {
                                            BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】返水{2},失败，加钱失败", Session["admin"], name, mon), MODEL.Log.LogType.后台财务相关);
                                        }
                                    }
                                }
                            }
                        }

                        // Reloads with the same filters so paid members show their new state; this
                        // query skips the GetAgentOrHy check that Page_Load makes.
                        DataTable dtA = bll.SelectfsAll(start, end, username, 0, "hy");
                        li = DTToList(dtA);
                        // All checked names credited gives a single success message; otherwise,
                        // for example 5 checked and 3 credited, it reports 3 succeeded and 2
                        // failed.
                        if (length == count)
                        {
                            msg = "反水成功！";
                        }
                        else
                        {
                            msg = string.Format("反水成功{0},失败{1}!", count, length - count);
                        }
                    }
                }
                catch (Exception eepr)
                {
                    // The error text is written to the response, and msg is left unset.
                    HttpContext.Current.Response.Write(eepr.Message);
                }
            }
        }



        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断后台是否已经登录
            BLL.AdminPub.cookie_session();

            //获取会员用户名
            username = this.Request.Form["susername"];
            // An empty string keeps the filter valid for SelectfsAll and IsNullOrWhiteSpace below.
            if (username == null)
            {
                username = "";
            }
            start = Request.Form["starttime"];
            end = Request.Form["endtime"];
            // If either bound is missing, both are reset, to midnight today through the current
            // time.
            if (start == null || start == "" || end == null || end == "")
            {
                start = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
                end = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }


            DataTable dt = null;
            // A blank filter lists all members.
            if (string.IsNullOrWhiteSpace(username))
            {
                dt = bll.SelectfsAll(start, end, username, 0, "hy");
            }
            else
            {
                BLL.Usertable t_user = new BLL.Usertable();
                // The query runs only when GetAgentOrHy returns 0; for any other value dt stays
                // null and the list is empty.
                int hy_num = t_user.GetAgentOrHy(username);
                if (hy_num == 0)
                {
                    dt = bll.SelectfsAll(start, end, username, 0, "hy");
                }
            }

            li1 = new BLL.CutProportionBll().SelectAllWhere("usertype=1", new SqlParameter[0]);

            li1 = li1 == null ? new List<MODEL.cutproportion>() : li1;

            // A null dt gives an empty list, not null.
            li = DTToList(dt);
        }

        /// <summary>
        /// 根据传入的username查询该username的代理链接，无代理信息时返回“-”。
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        protected string GetAgentName(string username)
        {
            // An empty name gives null, which renders as nothing.
            if (string.IsNullOrEmpty(username))
                return null;
            BLL.AdminUserTable blla = new BLL.AdminUserTable();
            string[] agentInfo =blla.Read_AgentToUsername(username);
            // Expects at least three entries: index 0 is the agent's name and index 2 is the id
            // used in the link. If all three are empty the result is "-".
            if (!string.IsNullOrEmpty(agentInfo[0]) || !string.IsNullOrEmpty(agentInfo[1])||!string.IsNullOrEmpty(agentInfo[2]))
            {
                // If the name is the agent itself, the label "代理" is shown instead of a link.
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
        /// 根据会员返水等级，计算会员返水
        /// </summary>
        /// <returns></returns>
        public string Comfs(fsList ui)
        {
            // Picks the grade the same way the button handler does, so the amounts shown match the
            // amounts paid.
            MODEL.cutproportion cu = ui.ptgradeid != 0 ? li1.FirstOrDefault(u => u.id == ui.ptgradeid) : li1.FirstOrDefault(u => u.Is_default == true);
            if (cu == null)
            {
                // Eight cells, for seven categories plus the total, so the table keeps its column
                // count when no grade matches.
                return "<td>无会员等级</td><td>无会员等级</td><td>无会员等级</td><td>无会员等级</td><td>无会员等级</td><td>无会员等级</td><td>无会员等级</td><td>无会员等级</td>";
            }
            else
            {
                // Adds this row's rounded total to the page total.
                sum += Convert.ToInt32(ui.zrvalisum * cu.fs_live + ui.dzvalisum * cu.fs_game + ui.tyvalisum * cu.fs_sport + ui.byvalisum * cu.fs_fish + ui.qpvalisum * cu.fs_chess + ui.cpvalisum * cu.fs_lottery + ui.lhcvalisum * cu.fs_sixlottery);
                // Each category cell shows "amount/rate%". For example 1000 live bets at 0.008
                // gives "8/0.80%". The last cell repeats the rounded total.
                return "<td>" + Convert.ToInt32(ui.zrvalisum * cu.fs_live).ToString() + "/" + (cu.fs_live * 100).ToString("F2") + "%</td>" + "<td>" + Convert.ToInt32(ui.dzvalisum * cu.fs_game).ToString() + "/" + (cu.fs_game * 100).ToString("F2") + "%</td>"
                         + "<td>" + Convert.ToInt32(ui.tyvalisum * cu.fs_sport).ToString() + "/" + (cu.fs_sport * 100).ToString("F2") + "%</td>" + "<td>" + Convert.ToInt32(ui.byvalisum * cu.fs_fish).ToString() + "/" + (cu.fs_fish * 100).ToString("F2") + "%</td>"
                         + "<td>" + Convert.ToInt32(ui.qpvalisum * cu.fs_chess).ToString() + "/" + (cu.fs_chess * 100).ToString("F2") + "%</td>" + "<td>" + Convert.ToInt32(ui.cpvalisum * cu.fs_lottery).ToString() + "/" + (cu.fs_lottery * 100).ToString("F2") + "%</td>"
                         + "<td>" + Convert.ToInt32(ui.lhcvalisum * cu.fs_sixlottery).ToString() + "/" + (cu.fs_sixlottery * 100).ToString("F2") + "%</td>"
                         + "<td class='text-red'>" + Convert.ToInt32(ui.zrvalisum * cu.fs_live + ui.dzvalisum * cu.fs_game + ui.tyvalisum * cu.fs_sport + ui.byvalisum * cu.fs_fish + ui.qpvalisum * cu.fs_chess + ui.cpvalisum * cu.fs_lottery + ui.lhcvalisum * cu.fs_sixlottery).ToString() + "</td>";
            }
        }
        /// <summary>
        /// DataTables转List
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<fsList> DTToList(DataTable dt)
        {
            // A local list, so the li field changes only where the caller assigns the result.
            List<fsList> li = new List<fsList>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    fsList Fs = new fsList();
                    // A DBNull column turns into an empty string here; the numeric conversions
                    // below throw FormatException on it.
                    Fs.username = dr["username"].ToString();
                    Fs.myname = dr["myname"].ToString();

                    Fs.betcount = dr["betcount"].ToString();
                    Fs.zrbetsum = Convert.ToDecimal(dr["zrbetsum"].ToString());
                    Fs.cpbetsum = Convert.ToDecimal(dr["cpbetsum"].ToString());
                    Fs.bybetsum = Convert.ToDecimal(dr["bybetsum"].ToString());
                    Fs.dzbetsum = Convert.ToDecimal(dr["dzbetsum"].ToString());
                    Fs.tybetsum = Convert.ToDecimal(dr["tybetsum"].ToString());
                    Fs.qpbetsum = Convert.ToDecimal(dr["qpbetsum"].ToString());
                    Fs.lhcbetsum = Convert.ToDecimal(dr["lhcbetsum"].ToString());

                    Fs.zrwinsum = Convert.ToDecimal(dr["zrwinsum"].ToString());
                    Fs.cpwinsum = Convert.ToDecimal(dr["cpwinsum"].ToString());
                    Fs.bywinsum = Convert.ToDecimal(dr["bywinsum"].ToString());
                    // Only this column goes through ChangeDataToD, which accepts exponent notation
                    // and yields 0 on unparsable text.
                    Fs.dzwinsum = ChangeDataToD(dr["dzwinsum"].ToString());
                    Fs.tywinsum = Convert.ToDecimal(dr["tywinsum"].ToString());
                    Fs.qpwinsum = Convert.ToDecimal(dr["qpwinsum"].ToString());
                    Fs.lhcwinsum = Convert.ToDecimal(dr["lhcwinsum"].ToString());

                    Fs.zrvalisum = Convert.ToDecimal(dr["zrvalisum"].ToString());
                    Fs.cpvalisum = Convert.ToDecimal(dr["cpvalisum"].ToString());
                    Fs.byvalisum = Convert.ToDecimal(dr["byvalisum"].ToString());
                    Fs.dzvalisum = Convert.ToDecimal(dr["dzvalisum"].ToString());
                    Fs.tyvalisum = Convert.ToDecimal(dr["tyvalisum"].ToString());
                    Fs.qpvalisum = Convert.ToDecimal(dr["qpvalisum"].ToString());
                    Fs.lhcvalisum = Convert.ToDecimal(dr["lhcvalisum"].ToString());
                    // 0 here selects the default grade in Comfs and in the button handler.
                    Fs.ptgradeid = Convert.ToInt32(dr["ptgradeid"].ToString());
                    li.Add(Fs);
                }
            }
            return li;
        }
        /// <summary>
        /// 转换科学计算法数据到decimal
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        private decimal ChangeDataToD(string strData)
        {
            decimal D_temp = 0.0M;
            // Only an upper-case "E" is treated as exponent form; for example "1.5E-05" parses to
            // 0.000015.
            if (strData.Contains("E"))
            {
                D_temp = decimal.Parse(strData, System.Globalization.NumberStyles.Float);
            }
            else
            {
                // If TryParse fails, D_temp ends as 0.
                decimal.TryParse(strData, out D_temp);
            }
            return D_temp;
        }
    }
}
