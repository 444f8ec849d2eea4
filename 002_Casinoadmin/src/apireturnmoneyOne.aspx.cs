/*
 * Lists game rebate totals for a period and lets an admin pay out selected ones by user and game
 * type. Page_Load reads the posted user name and date range, and GetList fills the shared dic from
 * the rebate report. Table "A" feeds the repeater and the amount check, and table "B" holds the
 * record ids to flag. Click handlers run after Page_Load, so dic is already loaded when
 * btnOneReturn_Click re-checks each posted amount, credits the user, writes a money record and a
 * log entry, flags the rows and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace Casino.admin
{
    public class apireturnmoneyOne : System.Web.UI.Page
    {
        protected string username;
        protected string start;
        protected string end;
        protected BLL.Pub pub = new BLL.Pub();
        protected string msg;
        protected BLL.GetApiData bll = new BLL.GetApiData();
        protected BLL.AdminUserTable blla = new BLL.AdminUserTable();
        protected Dictionary<string, DataTable> dic = new Dictionary<string, DataTable>();
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Repeater rep;
        protected System.Web.UI.HtmlControls.HtmlTableRow sub;
        protected Button btnOneReturn;

        protected void btnOneReturn_Click(object sender, EventArgs e)
        {
            // The submit row is visible only when table "A" came back non-null, so nothing is paid
            // out while the list is empty.
            if (!sub.Visible)
            {
                return;
            }
            string checkbox = Request.Form["checkbox"];
            if (checkbox != null && checkbox != "")
            {
                BLL.Usertable bllUser = new BLL.Usertable();
                BLL.Moneydata bllm = new BLL.Moneydata();
                MODEL.Moneydata modelm = new MODEL.Moneydata();

                string[] cbox = checkbox.Split(',');
                foreach (var item in cbox)
                {
                    // Each checked value has the form user|amount|type, and the values are joined
                    // by commas; a non-numeric amount or type makes the conversions throw.
                    string[] Returncheckbox = item.Split('|'); //用户,金额,类型
                    string _username = Returncheckbox[0].ToLower();
                    int moneyd = Convert.ToInt32(Returncheckbox[1]);
                    short type = Convert.ToInt16(Returncheckbox[2]);
                    // The posted amount is paid only if it is positive and equals the amount
                    // recomputed from the loaded list, so an edited or stale figure is skipped
                    // silently. FsMoney returns 0 when no row matches, which also fails this test.
                    if (moneyd > 0 && moneyd == FsMoney(_username, type))
                    {
                        bllUser.update_user_money(_username, moneyd, MODEL.Usertable.Money_Jia_Jian.加);
                        bll.UpdateFsDataStatus(start, end, _username, type);

                        modelm.Moneynum = moneyd;
                        // The bill number joins the user, the type and a timestamp to the second;
                        // for example, user abc with type 3 gives abc_3_ followed by
                        // yyyyMMddHHmmss.
                        modelm.Billno = _username + "_" + type + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                        modelm.Username = _username;
                        string _start = Convert.ToDateTime(start).ToString("yyyy.M.d");
                        string _end = Convert.ToDateTime(end).ToString("yyyy.M.d");
                        modelm.Beizhu = string.Format("{0}-{1}", _start, _end);
                        bllm.add_data(modelm, MODEL.Moneydata.MoneyType.游戏返水);
                        bllm.update_bill_status(modelm.Billno);
                        BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】{2}返水{3}", Session["admin"], _username,
                            (MODEL.GetApiData.GameBigName) type, moneyd), MODEL.Log.LogType.后台财务相关);
                        msg = "返水成功！";
                        ReturnFlagID(_username, type.ToString());
                    }
                }
                // The list is reloaded once after the loop, so the rows and the submit row reflect
                // the items just paid.
                GetList(); //刷新列表
            }

        }
        /// <summary>
        /// Builds the agent column. An empty name gives null, and 无代理 is returned when all three
        /// looked-up fields are empty. 代理 is returned when the first field equals the user itself;
        /// otherwise the result is a link to userlist.aspx by the third field, labelled with the
        /// first two fields joined by a comma.
        /// </summary>
        protected string GetAgentName(string username)
        {
            if (string.IsNullOrEmpty(username))
                return null; //数据为空｜nul 

            //读取的值
            string[] agentInfo = blla.Read_AgentToUsername(username);
            if (!(string.IsNullOrEmpty(agentInfo[0])
                  && string.IsNullOrEmpty(agentInfo[1])
                  && string.IsNullOrEmpty(agentInfo[2])))
            {
                if (username != agentInfo[0])
                    return string.Format("<a href=\"userlist.aspx?parentid={0}\">{1}</a>", agentInfo[2],agentInfo[0] + "," + agentInfo[1]);
                else
                    return "代理";
            }
            return "无代理";
        }
        private void GetList()
        {
            dic = bll.ReadFsDataListToReportOne(start, end,username);
            rep.DataSource = dic["A"];
            rep.DataBind();
            if (dic["A"] == null)
                sub.Visible = false;
            else
                sub.Visible = true;
        }
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //防止代理退出，但是还可以操作
            BLL.AdminPub.cookie_session();
            username = Request.Form["susername"];
            start = Request.Form["starttime"];
            end = Request.Form["endtime"];

            // If either date is missing, both ends fall back to yesterday as yyyy-MM-dd, so the
            // default report covers one day.
            if (start == null || start == "" || end == null || end == "")
            {
                this.end = this.start = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
            }
            GetList();
        }

        //按列表同样的算法核对返水金额
        private int FsMoney(string username, short type)
        {
            // Scans table "A" for the row whose lower-cased user name and game type match. The
            // amount comes from pub.fslv applied to column C and the type, the same calculation
            // the list uses.
            for (int i = 0; i < dic["A"].Rows.Count; i++)
            {
                DataRow row = dic["A"].Rows[i];
                if (row["username"].ToString().ToLower() == username && row["ReGameType"].ToString() == type.ToString())
                {
                    return pub.fslv(row["C"].ToString(), row["ReGameType"].ToString());
                }
            }
            return 0;
        }

        public void ReturnFlagID(string username, string gameType)
        {
            // Collects the ids of matching table "B" rows into a comma-terminated string; for
            // example, ids 12 and 15 give "12,15,". The user name comparison here is
            // case-sensitive, and an empty string is still passed on when nothing matches.
            string ids = "";
            for (int i = 0; i < dic["B"].Rows.Count; i++)
            {
                if (dic["B"].Rows[i]["UserName"].ToString() == username && dic["B"].Rows[i]["ReGameType"].ToString() == gameType)
                {
                    ids += dic["B"].Rows[i]["id"].ToString() + ",";
                }
            }
            bll.UpdateGetApiDataFlag(ids);
        }

    }
}
