/*
 * Lets an admin set how many days of data to keep for each of six tables and purge those tables,
 * either by that rule or completely. On every request, Page_Load calls AdminPub.cookie_session()
 * and then LoadSettings(), which fills id and val1 to val6 from the single settings row. Each
 * button handler first calls Update(), which saves the posted day values. It then calls
 * ExecDataDelete() with a type code and a column prefix. ExecDataDelete() re-reads the settings,
 * calls the matching DataBaseDelete purge, reloads the fields and returns the text put in msg. A
 * log entry follows. Update() runs before the purge so that the purge uses the day counts just
 * posted.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MODEL;
using BLL;
using System.Data.SqlClient;
using System.Data;
using Newtonsoft.Json.Linq;


namespace Casino.admin
{
    public partial class deletedatabase : System.Web.UI.Page
    {

        /// <summary>
        /// Filled by LoadSettings() and written into the page; the form posts id and val1 to val6
        /// back, and Update() reads them.
        /// </summary>
        protected string id;
        protected string val1;
        protected string val2;
        protected string val3;
        protected string val4;
        protected string val5;
        protected string val6;

        /// <summary>
        /// Status text rendered after an action: either the result from ExecDataDelete() or a
        /// prompt to refresh when Update() returns 0.
        /// </summary>
        protected string msg;

        /// <summary>
        /// LoadSettings() and Update() both replace this instance, so a handler always works on one
        /// made during the current request.
        /// </summary>
        BLL.DataBaseDelete dataBaseDelete = null;

        /// <summary>
        /// Saves the posted settings, then purges every table by its stored day count through the
        /// "all" branch, which calls ExecAllT().
        /// </summary>
        protected void AllDalete_Click(object sender, EventArgs e)
        {
            // Update() returns 0 when the posted id is missing or not above 0, or a posted day value
            // is empty or not a number. Nothing is then saved or purged.
            if (Update() > 0)
            {
                msg = ExecDataDelete("all", "");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作清理全部数据", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        /// <summary>
        /// The per-table handlers below share this shape. A "vN" type purges by the stored days, a
        /// "vNall" type purges the whole table, and the second argument is the prefix
        /// ExecDataDelete() adds "_time" to when it reads the day column.
        /// </summary>
        protected void btn_val1_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v1", "applicationhot");
                // The logged day count is the raw posted text of val1, not the value read back
                // from the database.
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作按规则删除" + Request.Form["val1"].ToString() + "天，活动申请表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        /// <summary>
        /// Update() still runs before the full purge, so any edited day values on the form are
        /// saved as well.
        /// </summary>
        protected void btn_val1All_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v1all", "applicationhot");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作清理，活动申请表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        protected void btn_val2_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v2", "getapidata");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作按规则删除" + Request.Form["val2"].ToString() + "天，投注记录表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        protected void btn_val2All_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v2all", "getapidata");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作清理，投注记录表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        protected void btn_val3_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v3", "log");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作按规则删除" + Request.Form["val3"].ToString() + "天，日志记录表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        protected void btn_val3All_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v3all", "log");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作清理，日志记录表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        protected void btn_val4_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v4", "moneydata");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作按规则删除" + Request.Form["val4"].ToString() + "天，财务记录表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        protected void btn_val4All_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v4all", "moneydata");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作清理，财务记录表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        protected void btn_val5_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v5", "subagent");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作按规则删除" + Request.Form["val5"].ToString() + "天，代理申请表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        protected void btn_val5All_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v5all", "subagent");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作清理，代理申请表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        protected void btn_val6_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v6", "usertable");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作按规则删除" + Request.Form["val6"].ToString() + "天，会员信息表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        protected void btn_val6All_Click(object sender, EventArgs e)
        {
            if (Update() > 0)
            {
                msg = ExecDataDelete("v6all", "usertable");
                BLL.Log.add_log("管理员【" + Session["admin"] + "】操作清理，会员信息表", MODEL.Log.LogType.后台手动操作);
            }
            else
            {
                msg = "页面信息失效，请刷新后重试";
            }
        }
        /// <summary>
        /// Reads the six day columns from the first row of dt and runs every table's purge with
        /// them. When dt is null, no purge runs but the success text is still returned.
        /// </summary>
        public string ExecAllT(DataTable dt)
        {
            int v1 = 365; int v2 = 365; int v3 = 365; int v4 = 365; int v5 = 365; int v6 = 365;
            string msg = "";
            if (dt != null)
            {
                v1 = (dt.Rows[0]["applicationhot_time"] == null) ? 365 : int.Parse(dt.Rows[0]["applicationhot_time"].ToString());  //活动申请表
                v2 = (dt.Rows[0]["getapidata_time"] == null) ? 365 : int.Parse(dt.Rows[0]["getapidata_time"].ToString());  //投注记录表
                v3 = (dt.Rows[0]["log_time"] == null) ? 365 : int.Parse(dt.Rows[0]["log_time"].ToString());  //日志记录表
                v4 = (dt.Rows[0]["moneydata_time"] == null) ? 365 : int.Parse(dt.Rows[0]["moneydata_time"].ToString());  //财务记录表
                v5 = (dt.Rows[0]["subagent_time"] == null) ? 365 : int.Parse(dt.Rows[0]["subagent_time"].ToString());  //代理申请表
                v6 = (dt.Rows[0]["usertable_time"] == null) ? 365 : int.Parse(dt.Rows[0]["usertable_time"].ToString());  //会员信息表
                // The purges run in this fixed order, one table after another, with no check of
                // any result between them.
                dataBaseDelete.ExeclDeleteApplicationhot(v1);  //活动申请表
                dataBaseDelete.ExeclDeleteGetapidata(v2);  //投注记录表 
                dataBaseDelete.ExeclDeletelog(v3);  //日志记录表
                dataBaseDelete.ExeclDeleteMoneydata(v4);  //财务记录表
                dataBaseDelete.ExeclDeleteSubagent(v5);  //代理申请表
                dataBaseDelete.ExeclDeleteUsertable(v6);  //会员信息表
            }

            // The local msg is not assigned after its declaration, so this always returns the
            // success text.
            if (string.IsNullOrEmpty(msg))
            {
                msg = "执行全部按条件清理数据成功。";
            }
            return msg;
        }
        //数据清理
        public string ExecDataDelete(string type, string name)
        {
            // Re-reads the settings so the day counts come from the row Update() has just written
            // rather than from the form.
            DataTable dt = dataBaseDelete.Query();
            if (dt != null)
            {
                string msg = "数据清理成功";
                int v = 365;
                // For a single-table type, the day count is read from name + "_time". For example,
                // name "log" reads log_time. For "all", v stays 365 and is unused, because
                // ExecAllT() reads each column itself.
                if (type != "all")
                {
                    v = (dt.Rows[0][name + "_time"] == null) ? 365 : int.Parse(dt.Rows[0][name + "_time"].ToString());
                }
                switch (type)
                {
                    case "v1":  //指定清理活动申请表
                        dataBaseDelete.ExeclDeleteApplicationhot(v);
                        break;
                    case "v2":  //指定清理投注记录表
                        dataBaseDelete.ExeclDeleteGetapidata(v);
                        break;
                    case "v3":  //指定清理日志记录表
                        dataBaseDelete.ExeclDeletelog(v);
                        break;
                    case "v4":  //指定清理财务记录表
                        dataBaseDelete.ExeclDeleteMoneydata(v);
                        break;
                    case "v5":  //指定清理代理申请表
                        dataBaseDelete.ExeclDeleteSubagent(v);
                        break;
                    case "v6":  //指定清理会员信息表
                        dataBaseDelete.ExeclDeleteUsertable(v);
                        break;

                    // The "all" variants pass -1 to the same purge methods in place of a day
                    // count.
                    case "v1all":  //指定清理全部活动申请表
                        dataBaseDelete.ExeclDeleteApplicationhot(-1);
                        break;
                    case "v2all":  //指定清理全部投注记录表
                        dataBaseDelete.ExeclDeleteGetapidata(-1);
                        break;
                    case "v3all":  //指定清理全部日志记录表
                        dataBaseDelete.ExeclDeletelog(-1);
                        break;
                    case "v4all":  //指定清理全部财务记录表
                        dataBaseDelete.ExeclDeleteMoneydata(-1);
                        break;
                    case "v5all":  //指定清理全部代理申请表
                        dataBaseDelete.ExeclDeleteSubagent(-1);
                        break;
                    case "v6all":  //指定清理全部会员信息表
                        dataBaseDelete.ExeclDeleteUsertable(-1);
                        break;
                    case "all":   //清理全部
                        msg = ExecAllT(dt);
                        break;

                    // An unknown type code purges nothing and returns an empty message.
                    default:
                        msg = "";
                        break;
                }
                // Reloads the page fields so the re-rendered form shows the stored settings; this
                // also replaces dataBaseDelete.
                LoadSettings();
                return msg;
            }
            // Reached only when the settings query returns null, in which case no purge ran.
            return "与数据库通信失败，未查询到";
        }

        /// <summary>
        /// Creates a fresh DataBaseDelete and reads the settings. A null result triggers Insert(),
        /// whose table is used instead. A result with zero rows leaves id and val1 to val6
        /// unassigned.
        /// </summary>
        private void LoadSettings()
        {
            dataBaseDelete = new DataBaseDelete();
            DataTable dt = dataBaseDelete.Query();
            if (dt == null)
            {
                dt = dataBaseDelete.Insert();
            }
            else if (dt.Rows.Count == 0)
            {
                dt = null;
            }
            if (dt != null)
            {
                id = dt.Rows[0]["id"].ToString();
                val1 = dt.Rows[0]["applicationhot_time"].ToString();
                val2 = dt.Rows[0]["getapidata_time"].ToString();
                val3 = dt.Rows[0]["log_time"].ToString();
                val4 = dt.Rows[0]["moneydata_time"].ToString();
                val5 = dt.Rows[0]["subagent_time"].ToString();
                val6 = dt.Rows[0]["usertable_time"].ToString();
            }
        }

        /// <summary>
        /// In the page lifecycle, Load runs before postback button events, so the fields and
        /// dataBaseDelete are already set when a handler calls Update().
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();
            LoadSettings();
        }
        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void res_ttn_Click(object sender, EventArgs e)
        {
            // Removes the stored settings. The following LoadSettings() inserts a fresh row if the
            // query then returns null.
            new DataBaseDelete().Delete();
            LoadSettings();   
        }

        /// <summary>
        /// 更新清理设置，成功返回记录ID，失败返回0
        /// </summary>
        /// <returns></returns>
        public int Update()
        {
            // A missing id yields 0, and the method returns 0 before touching any day field.
            int id = Request.Form["id"] != null ? int.Parse(Request.Form["id"]) : 0;

            if (id <= 0) { return 0; } //不成功=0
            // All six fields are validated before any is parsed, so one bad value leaves every
            // setting unchanged. A field that is absent passes this check and is saved as 0.
            foreach (string key in new string[] { "val1", "val2", "val3", "val4", "val5", "val6" })
            {
                int days;
                if (Request.Form[key] != null && !int.TryParse(Request.Form[key], out days)) { return 0; } //天数为空或不是数字，不成功=0
            }
            int v1 = Request.Form["val1"] != null ? int.Parse(Request.Form["val1"]) : 0; //活动申请表
            int v2 = Request.Form["val2"] != null ? int.Parse(Request.Form["val2"]) : 0; //投注记录表 
            int v3 = Request.Form["val3"] != null ? int.Parse(Request.Form["val3"]) : 0; //日志记录表
            int v4 = Request.Form["val4"] != null ? int.Parse(Request.Form["val4"]) : 0; //财务记录表
            int v5 = Request.Form["val5"] != null ? int.Parse(Request.Form["val5"]) : 0; //代理申请表
            int v6 = Request.Form["val6"] != null ? int.Parse(Request.Form["val6"]) : 0; //会员信息表
            dataBaseDelete = new DataBaseDelete();
            // Writes the six day counts, in table order, to the settings row identified by the
            // posted id.
            dataBaseDelete.Update(id, v1, v2, v3, v4, v5, v6);
            BLL.Log.add_log("管理员【" + Session["admin"] + "】更新数据清理,活动申请表:" + v1 + "，投注记录表:" + v2 + "，日志记录表:" + v3 + "，资金流水表:" + v4 + "，代理申请表:" + v5 + "，会员信息表:" + v6, MODEL.Log.LogType.后台手动操作);
            // The returned id is known to be above 0 here, which is what the handlers' > 0 check
            // relies on.
            return id;
        }
    }
}
