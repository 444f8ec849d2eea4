/*
 * Shows one agent's profit report. The page needs an id and takes its date range from the posted
 * form, or else from ts/te. Page_Load loads that agent's bet summaries into li, binds the money
 * report to rep, totals its columns and builds profitText from the yk_percentage setting. Handler
 * renders table cells from li, either for one username or, when the name is empty, as totals with
 * rebate amounts. The empty-name call also leaves its results in sum and sum1, which GetLSYJ
 * reads, so Handler must run before GetLSYJ.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Newtonsoft.Json;
using MODEL;

namespace Casino.admin
{
    public class agentflowpofitreport : System.Web.UI.Page
    {
        private BLL.AdminUserTable adminUserTable = null;
        protected string msg, start, end, agentidname, id;
        protected List<fsList> li = null;
        /// <summary>
        /// Page_Load fills these counters from the report table, and zyk_one holds zck + zhk - ztk.
        /// </summary>
        protected int ckcs = 0, hkcs = 0, tkcs = 0, hbcs = 0, zck = 0, zhk = 0, ztk = 0, zfs = 0, zyh = 0, zhb = 0, zyk_one = 0;
        protected string profit = "0";
        protected string profitText;
        /// <summary>
        /// sum holds the total rebate amount and sum1 the total of the winsum fields from the last
        /// empty-name Handler call; both stay 0 until that call.
        /// </summary>
        protected decimal sum, sum1;
        protected Repeater rep;
        protected List<Dictionary<string, Object>> cutproportionList = null;

        protected string GetAgentName(int id)
        {
            // Ids of zero or below, including an id that failed to parse, give null without a
            // lookup.
            if (id <= 0)
            {
                return null;
            }
            return adminUserTable.Read_AgentToUsername(id);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            adminUserTable = new BLL.AdminUserTable();

            id = Request["id"];//用户ID
            // Without an id the response ends here and nothing below runs.
            if (string.IsNullOrEmpty(id))
            {
                Response.End();
            }
            start = Request.Form["starttime"];
            end = Request.Form["endtime"];
            // Both form dates must be present; otherwise both come from the ts and te query
            // values, which may themselves be null.
            if (string.IsNullOrEmpty(start) || start == "" || end == null || end == "")
            {
                start = Request["ts"];
                end = Request["te"];
            }

            int agent = 0;
            int.TryParse(id, out agent);
            agentidname = GetAgentName(agent);

            try
            {
                //获取当前代理商下所有注单
                DataTable fs = new BLL.GetApiData().SelectfsAll(start, end, "", Convert.ToInt32(id), "hy");
                // li is set here, before the repeater binds, because Handler reads it on every
                // call.
                li = new allapireturnmoney().DTToList(fs);
                //获取入款 出款 返水
                DataTable dt = new BLL.Moneydata().UserAgentReadMoneyReport(agent, start, end);
                rep.DataSource = dt;
                rep.DataBind();

                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each column must hold integer text. DBNull counts as 0, while a decimal
                        // or non-numeric value makes int.Parse throw, and the catch below then
                        // writes the message and ends the response.
                        ckcs += (dt.Rows[i]["ckcs"] != DBNull.Value ? int.Parse(dt.Rows[i]["ckcs"].ToString()) : 0);
                        hkcs += (dt.Rows[i]["hkcs"] != DBNull.Value ? int.Parse(dt.Rows[i]["hkcs"].ToString()) : 0);
                        tkcs += (dt.Rows[i]["tkcs"] != DBNull.Value ? int.Parse(dt.Rows[i]["tkcs"].ToString()) : 0);
                        hbcs += (dt.Rows[i]["hbcs"] != DBNull.Value ? int.Parse(dt.Rows[i]["hbcs"].ToString()) : 0);
                        zck += (dt.Rows[i]["zck"] != DBNull.Value ? int.Parse(dt.Rows[i]["zck"].ToString()) : 0);
                        zhk += (dt.Rows[i]["zhk"] != DBNull.Value ? int.Parse(dt.Rows[i]["zhk"].ToString()) : 0);
                        ztk += (dt.Rows[i]["ztk"] != DBNull.Value ? int.Parse(dt.Rows[i]["ztk"].ToString()) : 0);
                        zfs += (dt.Rows[i]["zfs"] != DBNull.Value ? int.Parse(dt.Rows[i]["zfs"].ToString()) : 0);
                        zyh += (dt.Rows[i]["zyh"] != DBNull.Value ? int.Parse(dt.Rows[i]["zyh"].ToString()) : 0);
                        zhb += (dt.Rows[i]["zhb"] != DBNull.Value ? int.Parse(dt.Rows[i]["zhb"].ToString()) : 0);
                    }

                    zyk_one = (zck + zhk - ztk);//总盈亏
                    decimal prvalue1 = 0;
                    decimal.TryParse(BLL.Pub.Get_AppSetting("yk_percentage"), out prvalue1);//公司盈亏比例

                    // Example: zck 1000, zhk 200 and ztk 300 give 900. With yk_percentage 0.15 the
                    // product 135 goes through Convert.ToInt32, which rounds halves to even, and
                    // profitText reads (存款1000+汇款200-提款300)×15.0%=盈利 135. A missing or unparsable
                    // setting leaves the rate at 0, so the profit is 0.
                    profit = (Convert.ToInt32(zyk_one * prvalue1)).ToString();
                    profitText = "<strong class=\"text-fuchsia\">(存款" + zck
                        + "+汇款" + zhk
                        + "-提款" + ztk
                        + ")×" + (prvalue1 * 100).ToString("0.0")
                        + "%=盈利 " + profit
                        + "</strong>";
                }
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
                Response.End();
            }
        }
        //总盈亏
        protected string TotalYK(object ck, object hk, object tk)
        {
            try
            {
                // Null or empty values count as 0, and anything int.Parse rejects returns 异常
                // instead of a number. Example: ck "100", hk null and tk "30" return "70".
                int ckv = (ck != null ? int.Parse(string.IsNullOrEmpty(ck.ToString()) ? "0" : ck.ToString()) : 0);
                int hkv = (hk != null ? int.Parse(string.IsNullOrEmpty(hk.ToString()) ? "0" : hk.ToString()) : 0);
                int tkv = (tk != null ? int.Parse(string.IsNullOrEmpty(tk.ToString()) ? "0" : tk.ToString()) : 0);
                int yk = ckv + hkv - tkv;
                return yk.ToString();
            }
            catch (Exception)
            {
                return "异常";
            }
        }
        /// <summary>
        /// 根据占成类型返回统计标题
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        public string DcGet(int cid = 0)
        {
            // A cid of 0 is sent as an empty string. A null result, or any fstype other than 1,
            // gives the 总盈亏 title.
            MODEL.cutproportion model = BLL.AdminUserTable.UserCutproportion(cid == 0 ? "" : cid.ToString());//获取占成数据
            if (model == null)
            {
                return "总盈亏";
            }
            else
            {
                if (model.fstype == 1)
                {
                    return "总有效投注";
                }
                else
                    return "总盈亏";
            }
        }

        public string GetLSYJ()
        {
            // sum is whatever the last empty-name Handler call left. Its absolute value is
            // returned as text and stored in Session["num"] as an int; Convert.ToInt32 rounds
            // halves to even, so 12.5 becomes 12.
            var msb = sum < 0 ? sum * -1 : sum;
            Session["num"] = Convert.ToInt32(Convert.ToDouble(msb.ToString()));
            return msb.ToString();
        }

        public bool OneAgent(string id)
        {
            return new BLL.Usertable().OneAgent(Convert.ToInt32(id));
        }

        /// <summary>
        /// 处理注单数据
        /// </summary>
        /// <returns></returns>
        public string Handler(string str, int cid = 0)
        {
            // These sixteen zero cells are returned unchanged when a username has no rows in li.
            string ot = @"<td>0</td><td>0</td><td>0</td><td>0</td><td>0</td><td>0</td><td>0</td><td style=""color:red"">0</td><td>0</td><td>0</td><td>0</td><td>0</td><td>0</td><td>0</td><td>0</td><td style=""color:red"">0</td>";
            if (!string.IsNullOrWhiteSpace(str))
            {
                // When several rows share the username, each pass overwrites ot, so the last row
                // decides the output. The first eight cells are the valisum fields and their
                // total; the next eight are the winsum fields and their total.
                var kli = li.Where(a => a.username == str);
                foreach (var item in kli)
                {
                    ot = string.Format(@"<td>{0}</td>
                        <td>{1}</td>
                        <td>{2}</td>
                        <td>{3}</td>
                        <td>{4}</td>
                        <td>{5}</td>
                        <td>{6}</td>
                        <td style='color:red'>{7}</td>",
                        item.zrvalisum,
                        item.dzvalisum,
                        item.tyvalisum,
                        item.byvalisum,
                        item.qpvalisum,
                        item.cpvalisum,
                        item.lhcvalisum,
                        item.zrvalisum + item.dzvalisum + item.tyvalisum + item.byvalisum + item.qpvalisum + item.cpvalisum + item.lhcvalisum);
                    ot += string.Format(@"<td>{0}</td>
                        <td>{1}</td>
                        <td>{2}</td>
                        <td>{3}</td>
                        <td>{4}</td>
                        <td>{5}</td>
                        <td>{6}</td>
                        <td style='color:red'>{7}</td>",
                       item.zrwinsum,
                       item.dzwinsum,
                       item.tywinsum,
                       item.bywinsum,
                       item.qpwinsum,
                       item.cpwinsum,
                       item.lhcwinsum,
                       item.zrwinsum + item.dzwinsum + item.tywinsum + item.bywinsum + item.qpwinsum + item.cpwinsum + item.lhcwinsum);
                }
            }
            else
            {
                // Over every row of li, the *tje totals collect the winsum fields and the *z
                // totals collect the valisum fields. The rebate bases below depend on that
                // pairing.
                decimal zrtje = 0, dztje = 0, tytje = 0, qptje = 0, cptje = 0, lhctje = 0, bytje = 0;//总投注
                decimal zrz = 0, dzz = 0, tyz = 0, qpz = 0, cpz = 0, lhcz = 0, byz = 0;//总输赢

                foreach (var item in li)
                {
                    zrtje += item.zrwinsum;
                    dztje += item.dzwinsum;
                    tytje += item.tywinsum;
                    qptje += item.qpwinsum;
                    cptje += item.cpwinsum;
                    lhctje += item.lhcwinsum;
                    bytje += item.bywinsum;

                    zrz += item.zrvalisum;
                    dzz += item.dzvalisum;
                    tyz += item.tyvalisum;
                    qpz += item.qpvalisum;
                    cpz += item.cpvalisum;
                    lhcz += item.lhcvalisum;
                    byz += item.byvalisum;
                }
            

                //循环层级
                MODEL.Usertable agentcut = new BLL.Usertable().read_userinfo_id(cid);
                // An account with Agentid 0 and no agentset takes its rates from the grade table
                // through agentgradeid, where 0 is passed as an empty string. Every other account
                // uses its own lowercutproportion row, looked up by username.
                if (agentcut.Agentid == 0 && string.IsNullOrWhiteSpace(agentcut.agentset))
                {
                    //老占成
                    MODEL.cutproportion model = BLL.AdminUserTable.UserCutproportion((agentcut.agentgradeid == 0 ? "" : agentcut.agentgradeid.ToString()));//获取占成数据
                    if (model == null)
                    {
                        // With no rate row every rate is 0, so every rebate cell and sum come out
                        // 0.
                        model = new MODEL.cutproportion() { fstype = 2, fs_game = 0, fs_chess = 0, fs_fish = 0, fs_live = 0, fs_lottery = 0, fs_sixlottery = 0, fs_sport = 0 };
                    }
                    // With fstype 2 the base is the winsum total, except for fs_lottery and
                    // fs_sixlottery, which use the negated valisum total; any other fstype uses
                    // the valisum totals throughout. Example: with fstype 2, zrtje 1000 and
                    // fs_live 0.01 give zrfs 10, and cpz -500 with fs_lottery 0.02 gives cpfs 10.
                    decimal zrfs = (model.fstype == 2 ? zrtje : zrz) * model.fs_live;
                    decimal dzfs = (model.fstype == 2 ? dztje : dzz) * model.fs_game;
                    decimal tyfs = (model.fstype == 2 ? tytje : tyz) * model.fs_sport;
                    decimal qpfs = (model.fstype == 2 ? qptje : qpz) * model.fs_chess;
                    decimal cpfs = (model.fstype == 2 ? cpz * -1 : cpz) * model.fs_lottery;
                    decimal lhcfs = (model.fstype == 2 ? lhcz * -1 : lhcz) * model.fs_sixlottery;
                    decimal byfs = (model.fstype == 2 ? bytje : byz) * model.fs_fish;
                    // A zero decimal product can keep a scale such as 0.00; replacing it with the
                    // literal 0 makes it print as plain 0.
                    zrfs = zrfs == 0 ? 0 : zrfs;
                    dzfs = dzfs == 0 ? 0 : dzfs;
                    tyfs = tyfs == 0 ? 0 : tyfs;
                    qpfs = qpfs == 0 ? 0 : qpfs;
                    cpfs = cpfs == 0 ? 0 : cpfs;
                    lhcfs = lhcfs == 0 ? 0 : lhcfs;
                    byfs = byfs == 0 ? 0 : byfs;

                    sum = zrfs + dzfs + tyfs + byfs + qpfs + cpfs + lhcfs;
                    sum1 = zrtje + dztje + tytje + bytje + qptje + cptje + lhctje;
                    // Each rebate cell shows amount/rate, with the rate as a percentage to two
                    // places, e.g. 10.00/1.00%, and the red cell is sum.
                    string mn = string.Format(@"<td>{0}/{1}%</td>
                        <td>{2}/{3}%</td>
                        <td>{4}/{5}%</td>
                        <td>{6}/{7}%</td>
                        <td>{8}/{9}%</td>
                        <td>{10}/{11}%</td>
                        <td>{12}/{13}%</td>
                        <td style='color:red'>{14}</td>",
                        zrfs, (model.fs_live * 100).ToString("F2"),
                        dzfs.ToString("F2"), (model.fs_game * 100).ToString("F2"),
                        tyfs.ToString("F2"), (model.fs_sport * 100).ToString("F2"),
                        byfs.ToString("F2"), (model.fs_fish * 100).ToString("F2"),
                        qpfs.ToString("F2"), (model.fs_chess * 100).ToString("F2"),
                        cpfs.ToString("F2"), (model.fs_lottery * 100).ToString("F2"),
                        lhcfs.ToString("F2"), (model.fs_sixlottery * 100).ToString("F2"),
                        sum);
                    // The sixteen total cells come first. The rebate cells then fill either the
                    // first or the second group of eight columns: fstype 1 puts them first with
                    // the blank colspan cell after, and any other fstype puts the blank cell
                    // first.
                    ot = string.Format(@"<td>{0}</td>
                        <td>{1}</td>
                        <td>{2}</td>
                        <td>{3}</td>
                        <td>{4}</td>
                        <td>{5}</td>
                        <td>{6}</td>
                        <td style='color:red'>{7}</td>
                        <td>{8}</td>
                        <td>{9}</td>
                        <td>{10}</td>
                        <td>{11}</td>
                        <td>{12}</td>
                        <td>{13}</td>
                        <td>{14}</td>
                        
                        <td style='color:red'>{15}</td>@",
                        zrz, dzz, tyz, byz, qpz, cpz, lhcz,
                        zrz + dzz + tyz + byz + qpz + cpz + lhcz,
                        zrtje, dztje, tytje, bytje, qptje, cptje, lhctje,
                        zrtje + dztje + tytje + bytje + qptje + cptje + lhctje) + (model.fstype == 1 ? mn + "<td colspan=\"8\"></td>" : "<td colspan=\"8\"></td>" + mn);
                }
                else
                {
                    //低层级占成
                    var uc = new BLL.lowercutproportionBll().GetAllWhere(" username=@username", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@username", agentcut.Username) });
                    MODEL.lowercutproportion model = null;
                    if (uc != null)
                    {
                        model = uc[0];
                    }
                    if (model == null)
                    {
                        model = new lowercutproportion() { fs_type = 2, fs_game = 0, fs_chess = 0, fs_fish = 0, fs_live = 0, fs_lottery = 0, fs_sixlottery = 0, fs_sport = 0 };
                    }
                    // The same base and rate rules as the upper branch apply here, keyed on
                    // fs_type from the lowercutproportion row.
                    decimal zrfs = (model.fs_type == 2 ? zrtje : zrz) * model.fs_live;
                    decimal dzfs = (model.fs_type == 2 ? dztje : dzz) * model.fs_game;
                    decimal tyfs = (model.fs_type == 2 ? tytje : tyz) * model.fs_sport;
                    decimal qpfs = (model.fs_type == 2 ? qptje : qpz) * model.fs_chess;
                    decimal cpfs = (model.fs_type == 2 ? cpz * -1 : cpz) * model.fs_lottery;
                    decimal lhcfs = (model.fs_type == 2 ? lhcz * -1 : lhcz) * model.fs_sixlottery;
                    decimal byfs = (model.fs_type == 2 ? bytje : byz) * model.fs_fish;
                    zrfs = zrfs == 0 ? 0 : zrfs;
                    dzfs = dzfs == 0 ? 0 : dzfs;
                    tyfs = tyfs == 0 ? 0 : tyfs;
                    qpfs = qpfs == 0 ? 0 : qpfs;
                    cpfs = cpfs == 0 ? 0 : cpfs;
                    lhcfs = lhcfs == 0 ? 0 : lhcfs;
                    byfs = byfs == 0 ? 0 : byfs;

                    sum = zrfs + dzfs + tyfs + byfs + qpfs + cpfs + lhcfs;
                    sum1 = zrtje + dztje + tytje + bytje + qptje + cptje + lhctje;

                    string mn = string.Format(@"<td>{0}/{1}%</td>
                        <td>{2}/{3}%</td>
                        <td>{4}/{5}%</td>
                        <td>{6}/{7}%</td>
                        <td>{8}/{9}%</td>
                        <td>{10}/{11}%</td>
                        <td>{12}/{13}%</td>
                        <td style='color:red'>{14}</td>",
                       zrfs, (model.fs_live * 100).ToString("F2"),
                       dzfs.ToString("F2"), (model.fs_game * 100).ToString("F2"),
                       tyfs.ToString("F2"), (model.fs_sport * 100).ToString("F2"),
                       byfs.ToString("F2"), (model.fs_fish * 100).ToString("F2"),
                       qpfs.ToString("F2"), (model.fs_chess * 100).ToString("F2"),
                       cpfs.ToString("F2"), (model.fs_lottery * 100).ToString("F2"),
                       lhcfs.ToString("F2"), (model.fs_sixlottery * 100).ToString("F2"),
                       sum);
                    // The layout matches the upper branch, with the rebate cells placed according
                    // to fs_type.
                    ot = string.Format(@"<td>{0}</td>
                        <td>{1}</td>
                        <td>{2}</td>
                        <td>{3}</td>
                        <td>{4}</td>
                        <td>{5}</td>
                        <td>{6}</td>
                        <td style='color:red'>{7}</td>
                        <td>{8}</td>
                        <td>{9}</td>
                        <td>{10}</td>
                        <td>{11}</td>
                        <td>{12}</td>
                        <td>{13}</td>
                        <td>{14}</td>
                        <td style='color:red'>{15}</td>@",
                       zrz, dzz, tyz, byz, qpz, cpz, lhcz,
                       zrz + dzz + tyz + byz + qpz + cpz + lhcz,
                       zrtje, dztje, tytje, bytje, qptje, cptje, lhctje,
                       zrtje + dztje + tytje + bytje + qptje + cptje + lhctje) + (model.fs_type == 1 ? mn + "<td colspan=\"8\"></td>" : "<td colspan=\"8\"></td>" + mn);
                }
            }
            return ot;
        }
    }
}
