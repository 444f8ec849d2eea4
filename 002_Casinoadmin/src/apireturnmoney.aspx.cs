/*
 * Pays game rebates for one game type over a day range. Page_Load accepts only type ids 1 to 7,
 * sets the type's label and calls BindData. BindData loads two tables into dic: "A" holds the
 * report rows shown in rep, and "B" holds the record rows later flagged by id. Because Page_Load
 * runs before the button handler, the click works on the tables loaded for this request. It
 * credits each checked member, marks their records, writes a money entry and a log, and then
 * reloads.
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
    public partial class apireturnmoney : Page
    {

        protected string username;
        protected string start;
        protected string end;
        /// <summary>
        /// Game type 1 to 7; any other id ends the response in Page_Load.
        /// </summary>
        protected short gametypeid;
        protected string gametypeidname;
        protected BLL.Pub pub;
        protected string msg;
        protected BLL.AdminUserTable blla;
        protected BLL.GetApiData bll;

        /// <summary>
        /// Keys used: "A" for the report rows and "B" for the individual records; BindData replaces
        /// the whole dictionary.
        /// </summary>
        protected Dictionary<string, System.Data.DataTable> dic;



        protected Repeater rep;
        /// <summary>
        /// Shown only when table "A" exists; the click handler does nothing while it is hidden.
        /// </summary>
        protected HtmlTableRow sub;
        protected Button btn_reutrn;



        public apireturnmoney()
        {
            this.pub = new BLL.Pub();
            this.blla = new BLL.AdminUserTable();
            this.bll = new BLL.GetApiData();
            this.dic = new Dictionary<string, System.Data.DataTable>();

        }

        protected void btn_reutrn_Click(object sender, EventArgs e)
        {
            // sub is hidden when BindData found no "A" table, so there is nothing to pay.
            if (!this.sub.Visible)
            {
                return;
            }
            string checkbox = this.Request.Form["checkbox"];
            if (checkbox == null || checkbox == "")
            {
                return;
            }
            BLL.Usertable user = new BLL.Usertable();

            BLL.Moneydata md = new BLL.Moneydata();

            MODEL.Moneydata model = new MODEL.Moneydata();

            string[] items = checkbox.Split(',');
            foreach (string item in items)
            {
                // Each value is "name|...", and only the first part is used, lowercased.
                string[] fields = item.Split('|');
                string name = fields[0].ToLower();
                //金额按本次查询的有效投注计算，不取表单提交的值
                int fsval = 0;
                // Scans every row and compares names in lower case; if several rows match, the
                // last one decides the amount.
                foreach (System.Data.DataRow row in this.dic["A"].Rows)
                {
                    if (row["username"].ToString().ToLower() == name)
                    {
                        // The amount comes from column "C" and the game type through fslv.
                        fsval = this.pub.fslv(row["C"].ToString(), this.gametypeid);
                    }
                }

                // Members whose amount is 0 or less are skipped without a message.
                if (fsval > 0)
                {
                    user.update_user_money(name, fsval, MODEL.Usertable.Money_Jia_Jian.加);
                    // Marks this member's records for the range and game type, based on the start
                    // and end strings.
                    this.bll.UpdateFsDataStatus(this.start, this.end, name, this.gametypeid);


                    model.Moneynum = fsval;
                    // Bill number is the lowercased name plus a timestamp to the second.
                    model.Billno = name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    model.Username = name;
                    // The note is the start and end as yyyy.M.d joined by hyphens, followed by the
                    // game type number.
                    model.Beizhu = string.Format("{0}-{1}-{2}", Convert.ToDateTime(start).ToString("yyyy.M.d"), Convert.ToDateTime(end).ToString("yyyy.M.d"), this.gametypeid);
                    md.add_data(model, MODEL.Moneydata.MoneyType.游戏返水);

                    md.update_bill_status(model.Billno);

                    BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】{2}返水{3}", Session["admin"], name, gametypeidname, fsval), MODEL.Log.LogType.后台财务相关);
                    // Set once any member is paid; nothing sets a message when no one is.
                    this.msg = "返水成功！";
                    // Passes the lowercased name, which is then compared exactly against the
                    // UserName column of table "B".
                    this.ReturnFlagID(name);
                }

            }
            // Reloads so paid records drop out or change in the listing.
            this.BindData();

        }




        protected string GetAgentName(string username)
        {
            if (string.IsNullOrEmpty(username))
            {
                return null;
            }
            string[] agentInfo = this.blla.Read_AgentToUsername(username);
            if (!string.IsNullOrEmpty(agentInfo[0]) || !string.IsNullOrEmpty(agentInfo[1]) || !string.IsNullOrEmpty(agentInfo[2]))
            {
                if (username != agentInfo[0])
                {
                    // The link text joins indexes 0 and 1 with a comma; index 2 is the id in the
                    // link.
                    return string.Format("<a href=\"userlist.aspx?parentid={0}\">{1}</a>", agentInfo[2], agentInfo[0] + "," + agentInfo[1]);
                }
                return "代理";
            }
            // Unlike the other pages, no agent information gives "无代理".
            return "无代理";
        }

        private void BindData()
        {
            // Replaces dic, so ReturnFlagID and later lookups see only the newest tables.
            this.dic = this.bll.ReadFsDataListToReport(this.start, this.end, this.username, this.gametypeid);
            // rep is bound before the null check, so a null "A" binds an empty repeater.
            this.rep.DataSource = this.dic["A"];
            this.rep.DataBind();
            if (this.dic["A"] == null)
            {
                this.sub.Visible = false;
            }
            else
            {
                this.sub.Visible = true;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            string id = this.Request.QueryString["id"];
            string returnId = this.Request.Form["txtReturnId"];
            // A posted txtReturnId overrides the query id, so the type survives a postback.
            if (!string.IsNullOrEmpty(returnId))
            {
                id = returnId;
            }
            // Anything outside "1" to "7", including a missing id, ends the response without
            // output.
            if (id == "1" || id == "2" || id == "3" || id == "4" || id == "5" || id == "6" || id == "7")
            {
                this.gametypeid = Convert.ToInt16(id);
                // Only 1 to 7 get past the check above, so the default branch never runs.
                switch (this.gametypeid)
                {
                    case 1:
                        this.gametypeidname = "视讯";
                        break;

                    case 2:
                        this.gametypeidname = "彩票";
                        break;

                    case 3:
                        this.gametypeidname = "电子";
                        break;

                    case 4:
                        this.gametypeidname = "体育";
                        break;

                    case 5:
                        this.gametypeidname = "棋牌";
                        break;

                    case 6:
                        this.gametypeidname = "捕鱼";
                        break;

                    case 7:
                        this.gametypeidname = "六合彩";
                        break;

                    default:
                        this.gametypeidname = "其他";
                        break;
                }
                this.username = this.Request.Form["susername"];
                this.start = this.Request.Form["starttime"];
                this.end = this.Request.Form["endtime"];
                if (this.start == null || this.start == "" || this.end == null || this.end == "")
                {
                    // A missing bound resets both to yesterday's date.
                    this.end = this.start = DateTime.Now.AddDays(-1.0).ToString("yyyy-MM-dd");
                }
                this.BindData();
            }
            else
            {
                Response.End();
            }
        }
        /// <summary>
        /// Collects the ids of this user's rows in table "B" and passes them to
        /// UpdateGetApiDataFlag in one call.
        /// </summary>
        public void ReturnFlagID(string username)
        {
            string ids = "";
            for (int i = 0; i < this.dic["B"].Rows.Count; i++)
            {
                if (this.dic["B"].Rows[i]["UserName"].ToString() == username)
                {
                    // Produces a list with a trailing comma, for example ids 12 and 15 give
                    // "12,15,"; no match gives an empty string.
                    ids = ids + this.dic["B"].Rows[i]["id"].ToString() + ",";
                }
            }
            this.bll.UpdateGetApiDataFlag(ids);
        }
    }
}
