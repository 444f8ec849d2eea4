/*
 * Builds a horizontal bar chart definition, as a JavaScript object literal, comparing income,
 * expense and profit for this month, this week and today. All figures come from the dictionary
 * returned by BLL.Chart().GetMoneyInOur, whose keys combine a period prefix M, W or N with a
 * number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Text;

namespace Casino.admin.ajax
{
    /// <summary>
    /// getmoneyReport 的摘要说明
    /// </summary>
    public class getmoneyReport : IHttpHandler, IRequiresSessionState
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
            StringBuilder sb = new StringBuilder();
            Dictionary<string, string> datadic = new BLL.Chart().GetMoneyInOur();
            // Income for a period is entries 1 plus 2, and expense is entries 3 plus 99. For
            // example, M1=1000, M2=500, M3=800 and M99=200 give income 1500, expense 1000 and
            // profit 500. int.Parse throws if a key is absent or its text is not a whole number,
            // so a decimal value stops the request.
            int m = int.Parse(datadic["M1"]) + int.Parse(datadic["M2"]);
            int w = int.Parse(datadic["W1"]) + int.Parse(datadic["W2"]);
            int n = int.Parse(datadic["N1"]) + int.Parse(datadic["N2"]);

            int allmmonth = int.Parse(datadic["M3"]) + int.Parse(datadic["M99"]);
            int allwmonth = int.Parse(datadic["W3"]) + int.Parse(datadic["W99"]);
            int allnmonth = int.Parse(datadic["N3"]) + int.Parse(datadic["N99"]);
            int mProfit = m - allmmonth;
            int wProfit = w - allwmonth;
            int nProfit = n - allnmonth;

            sb.Append("{title: { text: '盈亏报表统计',subtext: '刷新时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "'},");
            sb.Append(" tooltip : {");
            sb.Append("  trigger: 'axis',");
            sb.Append(" axisPointer : {    ");
            sb.Append("    type : 'shadow' ");
            sb.Append("  }");
            sb.Append(" },");
            sb.Append("legend: {");
            sb.Append("    data:['利润', '总支出', '总收入']");
            sb.Append("  },");
            sb.Append(" grid: {");
            sb.Append(" left: '3%',");
            sb.Append("   right: '4%',");
            sb.Append(" bottom: '3%',");
            sb.Append("  containLabel: true");
            sb.Append("  },");
            sb.Append(" xAxis : [");
            sb.Append("  {");
            sb.Append("     type : 'value'");
            sb.Append(" }");
            sb.Append("  ],");
            sb.Append(" yAxis : [");
            sb.Append("   {");
            sb.Append("    type : 'category',");
            sb.Append("      axisTick : {show: false},");
            sb.Append("   data : ['本月','本周','今天']");
            sb.Append("  }");
            sb.Append(" ],");
            // Profit is its own unstacked series, labelled inside the bar. Income and expense
            // share the stack 总量, so together they form one bar per period split around zero.
            sb.Append(" series : [");
            sb.Append("   {");
            sb.Append("    name:'利润',");
            sb.Append("    type:'bar',");
            sb.Append("    label: {");
            sb.Append("  normal: {");
            sb.Append("      show: true,");
            sb.Append("     position: 'inside'");
            sb.Append("  }");
            sb.Append("  },");
            sb.Append("  data:[" + mProfit + ", " + wProfit + ", " + nProfit + "]");
            sb.Append("  },");
            sb.Append("  {");
            sb.Append("  name:'总收入',");
            sb.Append(" type:'bar',");
            sb.Append("  stack: '总量',");
            sb.Append("  label: {");
            sb.Append("  normal: {");
            sb.Append("        show: true");
            sb.Append("    }");
            sb.Append(" },");
            sb.Append(" data:[" + m + ", " + w + ", " + n + "]");
            sb.Append(" },");
            sb.Append("  {");
            sb.Append("   name:'总支出',");
            sb.Append("   type:'bar',");
            sb.Append("  stack: '总量',");
            sb.Append("   label: {");
            sb.Append("  normal: {");
            sb.Append("   show: true,");
            sb.Append("  position: 'left'");
            sb.Append("  }");
            sb.Append(" },");
            // Expense is negated so its bar extends left of zero. With the example above, the
            // month's expense bar is drawn at -1000 while the profit bar shows 500.
            sb.Append("  data:[" + (-allmmonth) + ", " + (-allwmonth) + ", " +(-allnmonth) + "]");
            sb.Append(" }");
            sb.Append("]");
            sb.Append("} ");
            context.Response.Write(sb.ToString());
        }
    }
}
