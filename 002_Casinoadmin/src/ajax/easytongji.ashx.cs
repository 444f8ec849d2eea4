/*
 * Builds the dashboard summary panel as an HTML fragment, with one disabled, styled input group
 * per figure, each carrying an icon and a Chinese label. The groups are concatenated into one
 * string and written out. Member figures come from the first row of
 * BLL.AdminUserTable.TodayUserData, and money figures from the first row of
 * BLL.AdminMoneyData.TodayMoneyData.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// easytongji 的摘要说明
    /// </summary>
    public class easytongji : IHttpHandler, IRequiresSessionState
    {

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            BLL.AdminPub.cookie_session();
            // Both tables are read by column position, not by name. dtuser columns 0, 1 and 2 fill
            // total members, new members today and members online now. dtmoney columns 0 to 4 fill
            // today's deposit, remittance and withdrawal counts, then total income and total
            // expense. An empty table makes Rows[0] throw.
            System.Data.DataTable dtuser = BLL.AdminUserTable.TodayUserData();
            System.Data.DataTable dtmoney = BLL.AdminMoneyData.TodayMoneyData();
            string strhtml = "";
            strhtml += string.Format("<div class='input-group margin'><div class='input-group-btn'><button type='button' class='btn btn-default'><i class='fa fa-users'></i>&nbsp;总会员数</button></div><input class='form-control' type='text'  value='{0}' disabled=''></div>", dtuser.Rows[0][0]);
            strhtml += string.Format("<div class='input-group margin'><div class='input-group-btn'><button type='button' class='btn btn-default'><i class='fa fa-user-plus'></i>&nbsp;今日新增会员数</button></div><input class='form-control' type='text' value='{0}' disabled=''></div>", dtuser.Rows[0][1]);
            strhtml += string.Format("<div class='input-group margin'><div class='input-group-btn'><button type='button' class='btn btn-default'><i class='fa fa-paypal'></i>&nbsp;今日存款笔数</button></div><input class='form-control' type='text' value='{0}' disabled=''></div>", dtmoney.Rows[0][0]);
            strhtml += string.Format("<div class='input-group margin'><div class='input-group-btn'><button type='button' class='btn btn-default'><i class='fa fa-paypal'></i>&nbsp;今日汇款笔数</button></div><input class='form-control' type='text' value='{0}' disabled=''></div>", dtmoney.Rows[0][1]);
            strhtml += string.Format("<div class='input-group margin'><div class='input-group-btn'><button type='button' class='btn btn-default'><i class='fa fa-mail-forward'></i>&nbsp;今日提款笔数</button></div><input class='form-control' type='text' value='{0}' disabled=''></div>", dtmoney.Rows[0][2]);
            // Income and expense are converted to int so the result line can be computed from them
            // and shown as whole numbers.
            int btbetweensum = Convert.ToInt32(dtmoney.Rows[0][3]);
            int btbetweenwin = Convert.ToInt32(dtmoney.Rows[0][4]);
            strhtml += string.Format("<div class='input-group margin'><div class='input-group-btn'><button type='button' class='btn btn-default'><i class='fa fa-rmb'></i>&nbsp;今日总收入</button></div><input class='form-control' type='text' value='{0}' disabled=''></div>", btbetweensum);
            strhtml += string.Format("<div class='input-group margin'><div class='input-group-btn'><button type='button' class='btn btn-default'><i class='fa fa-mail-reply-all'></i>&nbsp;今日总支出</button></div><input class='form-control' type='text' value='{0}' disabled=''></div>", btbetweenwin);
            // Income minus expense chooses the wording. For example, 5000 income and 7000 expense
            // give -2000, shown as 亏损2000 with the sign dropped; a positive result is shown with
            // 盈利, and 0 shows 无亏盈.
            int jiesun = btbetweensum - btbetweenwin;
            string jieshuntext = "";
            if (jiesun > 0)
            {
                jieshuntext = "盈利" + jiesun.ToString();
            }
            else if (jiesun < 0)
            {
                jieshuntext = "亏损" + (-jiesun).ToString();
            }
            else if (jiesun == 0)
            {
                jieshuntext = "无亏盈";
            }
            strhtml += string.Format("<div class='input-group margin'><div class='input-group-btn'><button type='button' class='btn btn-default'><i class='fa fa-pie-chart'></i>&nbsp;今日战绩</button></div><input class='form-control' type='text' value='{0}' disabled=''></div>", jieshuntext);
            // The online count is written last, after the result line, although it comes from
            // dtuser.
            strhtml += string.Format("<div class='input-group margin'><div class='input-group-btn'><button type='button' class='btn btn-default'><i class='fa fa-gamepad'></i>&nbsp;当前在线人数</button></div><input class='form-control' type='text' value='{0}' disabled=''></div>", dtuser.Rows[0][2]);
            context.Response.Write(strhtml);
        }
    }
}
