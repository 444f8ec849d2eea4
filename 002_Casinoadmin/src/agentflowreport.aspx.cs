/*
 * Shows one account's betting report. id selects the rows from GetAgentUserReport, agent only
 * supplies the linked agent name, and the dates come from the posted form or else from ts/te.
 * Page_Load binds the table to rep, sums four columns into the page fields and builds profitText
 * from the ls_percentage setting.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Casino.admin
{
    public class agentflowreport : System.Web.UI.Page
    {
        private BLL.AdminUserTable adminUserTable = null;
        protected string msg, start, end, agentidname, id, agent;
        protected double xzcs = 0;
        protected double tzzje = 0;
        protected double syzje = 0;
        protected double yxtzzje = 0;
        protected decimal profit = 0;
        protected string profitText;
        protected Repeater rep;

        protected string GetAgentName(int id)
        {
            if (id <= 0)
            {
                return null;
            }
            var n = adminUserTable.Read_AgentToUsername(id);
            if (n != null)
            {
                return string.Format("<a href=\"userlist.aspx?parentid={0}\">{1}</a>", id, n);   //代理商返回URL
            }
            return null;
        }
        protected string maths(string str)
        {
            try
            {
                return Math.Round(Convert.ToDouble(str), 2).ToString();
            }
            catch (Exception)
            {
                return "0";
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            adminUserTable = new BLL.AdminUserTable();

            id = Request["id"];
            agent = Request["agent"];
            if (string.IsNullOrEmpty(id))
            {
                // Without an id the response ends here and nothing below runs.
                Response.End();
            }
            start = Request.Form["starttime"];
            end = Request.Form["endtime"];
            if (string.IsNullOrEmpty(start) || start == "" || end == null || end == "")
            {
                start = Request["ts"];
                end = Request["te"];
            }

            int agentid = 0;
            int.TryParse(agent, out agentid);
            agentidname = GetAgentName(agentid);

            try
            {
                DataTable dt = new BLL.Moneydata().GetAgentUserReport(id, start, end,string.Empty, string.Empty);
                rep.DataSource = dt;
                rep.DataBind();
                double xzc = 0;
                double tzz = 0;
                double syz = 0;
                double yxtz = 0;
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each cell is rounded to two places before it is added, so the totals are
                        // sums of rounded values.
                        xzc += double.Parse(maths(dt.Rows[i]["tcount"].ToString()));
                        tzz += double.Parse(maths(dt.Rows[i]["sum_betamount"].ToString()));
                        syz += double.Parse(maths(dt.Rows[i]["sum_netamount"].ToString()));
                        yxtz += double.Parse(maths(dt.Rows[i]["sum_ValidBetAmount"].ToString()));
                    }
                    decimal prvalue1 = 0;
                    decimal.TryParse(BLL.Pub.Get_AppSetting("ls_percentage"), out prvalue1);//洗码佣金比例
                    // Example: yxtz 5000 and ls_percentage 0.008 give 40.000, shown as
                    // （有效投注5000.0）×0.8%=盈利 40.000. A missing setting gives 0.
                    this.profit = decimal.Parse(yxtz.ToString()) * prvalue1;
                    profitText = "<strong class=\"text-fuchsia\">盈利计算公式：（有效投注<span>" + yxtz.ToString("0.0")
                        + "</span>）×" + (prvalue1 * 100).ToString("0.0")
                        + "%=盈利 " + this.profit
                        + "</strong>";
                }
                // These are copied outside the null check, so a null table leaves all four totals
                // at 0.
                xzcs = xzc;
                tzzje = tzz;
                syzje = syz;
                yxtzzje = yxtz;
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
                Response.End();
            }
        }
    }
}
