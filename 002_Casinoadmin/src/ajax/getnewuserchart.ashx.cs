/*
 * Builds a line-chart option object for new registrations this month, this week and today from the
 * first row of BLL.Chart.GetUserReg and writes it as text. The output is a JavaScript object
 * literal with unquoted keys and single-quoted strings, not strict JSON, so the client has to
 * evaluate it rather than parse it as JSON.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Data;
using System.Text;

namespace Casino.admin.ajax
{
    /// <summary>
    /// getnewuserchart 的摘要说明
    /// </summary>
    public class getnewuserchart : IHttpHandler, IRequiresSessionState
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

            DataTable dt = new BLL.Chart().GetUserReg();
            int monthuser=0;
            int weekuser=0;
            int dayuser=0;
            // Counts stay 0 when the table is null, and cell text that is not an integer also
            // leaves the count at 0 through TryParse.
            if (dt != null)
            {
                int.TryParse(dt.Rows[0]["month"] == null ? "0" : dt.Rows[0]["month"].ToString(), out monthuser);
                int.TryParse(dt.Rows[0]["week"] == null ? "0" : dt.Rows[0]["week"].ToString(), out weekuser);
                int.TryParse(dt.Rows[0]["day"] == null ? "0" : dt.Rows[0]["day"].ToString(), out dayuser);
            }
         
            StringBuilder sb = new StringBuilder();
            // The subtitle carries the server's local time at minute precision.
            sb.Append("{title:{ text: '注册会员统计',subtext: '刷新时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "'},");
            sb.Append(" tooltip: {trigger: 'axis' },legend:{data: ['注册人数']},");
            sb.Append("toolbox:{show: true,feature:{");
            sb.Append("");
            sb.Append("magicType: { show: true, type: ['line', 'bar'] },");
            sb.Append(" restore: { show: true, },");
            sb.Append("saveAsImage: { show: true }}},");
            sb.Append("xAxis: {type: 'category',boundaryGap: false,data: ['本月', '本周', '今天']},");
            // For small totals the y-axis gets a splitNumber of the integer third of the total: 6,
            // 4 and 2 sum to 12 and give 4, and totals of 0 to 2 give 0; totals above 15 leave the
            // split to the chart's default.
            if ((monthuser +weekuser + dayuser) <= 15 )
            {
                int allsum = (monthuser + weekuser + dayuser)/3;
                sb.Append("yAxis:{type: 'value',axisLabel:{formatter: '{value} 人'},splitNumber:" + allsum + "},");
            }
            else
            {
                sb.Append("yAxis:{type: 'value',axisLabel:{formatter: '{value} 人'}},");
            }
             
            sb.Append("series: [{name: '注册人数',type: 'line',");
            sb.Append("data: [" + monthuser + ", " + weekuser + ", " + dayuser + "],");
            sb.Append(" markPoint:{");
            sb.Append("data: [");
            sb.Append("{ type: 'max', name: '最大值' },");
            sb.Append("{ type: 'min', name: '最小值' }]},");
            sb.Append("markLine: { data: [{ type: 'average', name: '平均值' }]}}]}");

            context.Response.Write(sb.ToString());
        }
        
    }
}
