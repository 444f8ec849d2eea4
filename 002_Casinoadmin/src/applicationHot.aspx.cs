/*
 * Lists promotion applications with search filters and paging, and applies a bulk review posted
 * from the page. Page_Load works only on a non-postback request. It fills the type options through
 * SetTypeName, reads the filters and date range, and applies any posted review. It then echoes the
 * filters back into fields for the form and binds one page of results. GetAgentName renders the
 * agent column for each row.
 */
using BLL;
using MODEL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public class applicationHot : System.Web.UI.Page
    {
        #region 参数

        protected string listid;
        protected PageObj pageobj;
        protected int pagesize = 20; //每页显示条数
        protected string parentstr; //层级
        protected string nowpage; //当前页数
        protected string typeStr;
        ApplicationHotBLL applicationHotBLL = null;
        protected AdminUserTable bllt=new AdminUserTable();
        protected string returnOne, returnTwo, timeA, timeB, stringA, stringB, msg;
        protected Repeater rep;
        protected HtmlGenericControl pagebox;

        #endregion 参数

        protected string GetAgentName(string username)
        {
            if (string.IsNullOrEmpty(username))
                return null; //数据为空｜nul 

            //读取的值
            string[] agentInfo = bllt.Read_AgentToUsername(username);
            if (!(string.IsNullOrEmpty(agentInfo[0])
                  && string.IsNullOrEmpty(agentInfo[1])
                  && string.IsNullOrEmpty(agentInfo[2])))
            {
                if (username != agentInfo[0])
                    return string.Format("<a href=\"userlist.aspx?parentid={0}\">{1}</a>", agentInfo[2], agentInfo[0] + "," + agentInfo[1]);
                else
                    return "代理";
            }
            return "无代理";
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // On a postback the method returns at once, so the session check, the review and the
            // list binding run only when IsPostBack is false.
            if (!IsPostBack)
            {
                this.SetTypeName();
            }
            else
            {
                return;
            }
            //防止代理退出，但是还可以操作
            BLL.AdminPub.cookie_session();
            applicationHotBLL = new ApplicationHotBLL();
            //接参
            string searchusername/*用户名*/ = Request.Form["searchusername"],
                searchstr/*单号*/ = Request.Form["searchstr"],
                searchtype/*游戏大厅*/ = Request.Form["searchtype"],
                selecthottyep/*申请优惠*/ = Request.Form["selecthottyep"];
            timeA = Request.Form["timeA"];
            timeB = Request.Form["timeB"];
            DateTime S_Today, E_Today;
            S_Today = System.DateTime.Now.AddDays(-1);
            E_Today = System.DateTime.Now;
            // With no start date the range begins at today's midnight. A given start is widened to
            // 00:00:00 and a given end to 23:59:59, and with no end the range stops at the current
            // time. A failed TryParse leaves the value at DateTime.MinValue.
            if (string.IsNullOrEmpty(timeA))
            {
                System.DateTime.TryParse(System.DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00", out S_Today);
            }
            else
            {
                timeA = timeA.Trim() + " 00:00:00";
                System.DateTime.TryParse(timeA, out S_Today);
            }
            if (!string.IsNullOrEmpty(timeB))
            {
                timeB = timeB.Trim() + " 23:59:59";
                System.DateTime.TryParse(timeB, out E_Today);
            }
            // Both selectors default to "1" when they are not posted.
            if (string.IsNullOrEmpty(searchtype))
            {
                searchtype = "1";
            }
            if (string.IsNullOrEmpty(selecthottyep))
            {
                selecthottyep = "1";
            }

            nowpage = Request.Form["pagehidden"];
            if (nowpage == null || nowpage == "")
            {
                nowpage = "1";
            }
            listid = Request.QueryString["listid"];
            if (listid == null)
            {
                listid = "";
            }
            try
            {
                string ids = Request.Form["ids"];
                if (!string.IsNullOrEmpty(ids))
                {
                    string money = Request.Form["money"], rem = Request.Form["rem"], passtype = Request.Form["passtype"];
                    // The && binds before ?:, so the two-argument PassHotAllData is used only for
                    // a pass with no amount. Every other case uses the four-argument form: an
                    // empty amount is sent as 0, and a non-numeric one throws into the catch
                    // below.
                    bool ok = passtype == "pass" && string.IsNullOrEmpty(money) ? applicationHotBLL.PassHotAllData(ids, rem)
                        : applicationHotBLL.PassHotAllData(passtype, ids, string.IsNullOrEmpty(money) ? 0 : Convert.ToInt32(money), rem);
                    msg = ok ? "审核成功！" : "审核失败！";
                }
                // The posted times are replaced by date-only strings of the parsed range, so the
                // form shows the dates again without the added time parts.
                timeA = S_Today.ToString("yyyy-MM-dd");
                timeB = E_Today.ToString("yyyy-MM-dd");
                returnOne = searchtype;
                returnTwo = selecthottyep;
                stringA = searchusername;
                stringB = searchstr;
                /*返回参数*/
                Dictionary<string, object> dic = applicationHotBLL.GetAppHotList(pagesize, Convert.ToInt32(nowpage),
                    searchtype, searchstr, "", selecthottyep, S_Today, E_Today, searchusername);
                // The result carries the pager under "page" and the rows under "dt"; the pager box
                // is shown only when there is more than one page.
                if (dic != null)
                {
                    pageobj = dic["page"] as PageObj;
                    rep.DataSource = dic["dt"];
                    rep.DataBind();
                    if (pageobj.PageLastNum > 1)
                    {
                        pagebox.Visible = true;
                    }
                }
            }
            catch (Exception ex)//抛异常，接受信息
            {
                // Any failure, including a non-numeric page number, writes the exception message
                // as the whole response and ends it.
                Response.Write(ex.Message);
                Response.End();
            }

        }

        /// <summary>
        /// Builds option elements from the type and typeName columns for the type selector; a null
        /// table leaves typeStr empty.
        /// </summary>
        public void SetTypeName()
        {
            DataTable dt = new HotBLL().GetHotType();
            StringBuilder sb = new StringBuilder();
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sb.Append("<option value=\"" + dt.Rows[i]["type"] + "\">" + dt.Rows[i]["typeName"] + "</option>");
                }
                typeStr = sb.ToString();
            }
            else
            {
                typeStr = "";
            }
        }
    }
}
