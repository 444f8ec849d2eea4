/*
 * Returns a hand-built JSON object of counters for the admin page. "hk" and "tk" come from the
 * first row of AdminMoneyData.MoneyNotMakeCount, "agent" from AdminSubAgent.SubAgentCount and
 * "hot" from ApplicationHotBLL.GetApplicationCount. Three 0/1 flags mark particular minutes of the
 * clock.
 */
using BLL;
using System;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// moneynotmakecount 的摘要说明
    /// </summary>
    public class moneynotmakecount : IHttpHandler, IRequiresSessionState
    {

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
        public void GetTime()
        {

        }
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "application/json";
            AdminPub.cookie_session();
            var dt = AdminMoneyData.MoneyNotMakeCount();
            var subagentCount = AdminSubAgent.SubAgentCount();
            var hot = ApplicationHotBLL.GetApplicationCount();
            int nowDay = 0, nowMday = 0, nowZday = 0;
            var time = DateTime.Now;
            // nowDay is 1 only during the minute 18:00. nowZday is 1 only at 18:10 on a Monday,
            // since DayOfWeek formatted with "d" is "1" for Monday. nowMday is 1 only at 18:20 on
            // the first day of the month, found by stepping back Day-1 days: on the 15th that
            // lands on the 1st, a different date, so the flag stays 0.
            if (time.ToString("HHmm") == "1800")
            {
                nowDay = 1;
            }
            if (time.ToString("HHmm") == "1810" && Convert.ToInt32(time.DayOfWeek.ToString("d")) == 1)
            {
                nowZday = 1;
            }
            if (time.ToString("HHmm") == "1820" && time.AddDays(1 - time.Day).ToString("yyyyMMdd") == time.ToString("yyyyMMdd"))
            {
                nowMday = 1;
            }
            // Values are concatenated unquoted, so every counter must render as a number for the
            // result to be valid JSON.
            string s = "{\"hk\":" + dt.Rows[0][0] + ",\"tk\":" + dt.Rows[0][1] + ",\"agent\":" + subagentCount + ",\"hot\":" + hot + ",\"nowDay\":" + nowDay + ",\"nowMday\":" + nowMday + ",\"nowZday\":" + nowZday + "}";
            context.Response.Write(s);
        }
    }
}
