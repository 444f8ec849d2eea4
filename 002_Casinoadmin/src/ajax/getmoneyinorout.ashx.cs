/*
 * Builds a bar chart definition, as a JavaScript object literal, of deposits, remittances and
 * withdrawals for this month, this week and today, using the dictionary returned by
 * BLL.Chart().GetMoneyInOur. Each series marks its maximum and minimum and draws an average line,
 * and the toolbox lets the user switch between line and bar views.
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
    /// getmoneyinorout 的摘要说明
    /// </summary>
    public class getmoneyinorout : IHttpHandler, IRequiresSessionState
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
            Dictionary<string,string> datadic=new BLL.Chart().GetMoneyInOur();

            // Withdrawals combine entries 3 and 99 for each period, so those values are parsed and
            // summed; int.Parse throws if either key is missing or its text is not a whole number.
            int allmmonth = int.Parse(datadic["M3"]) + int.Parse(datadic["M99"]);
            int allwmonth = int.Parse(datadic["W3"]) + int.Parse(datadic["W99"]);
            int allnmonth = int.Parse(datadic["N3"]) + int.Parse(datadic["N99"]);

            // The subtitle carries the time, to the minute, at which this request built the chart.
            sb.Append("{title: { text: '资金存取数据汇总',subtext: '刷新时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "'},");
            sb.Append("tooltip: {trigger: 'axis'},");
            sb.Append("legend: { data: ['存款', '汇款', '提款'] },");
            sb.Append("toolbox: {show: true, feature: {");
            sb.Append("dataView: { show: true, readOnly: false },");
            sb.Append("magicType: { show: true, type: ['line', 'bar'] },");
            sb.Append("restore: { show: true },");
            sb.Append("saveAsImage: { show: true } } },");
            sb.Append("calculable: true,");
            sb.Append("xAxis: [ { type: 'category',");
            sb.Append("data: ['本月', '本周', '今日']");
            // The y-axis labels append 元 to each value.
            sb.Append(" }], yAxis: [ { type: 'value',axisLabel:{formatter: '{value} 元'}}],");
            sb.Append("series: [ {");
            sb.Append("name: '存款',");
            sb.Append("type: 'bar',");
            // Deposit and remittance values are copied into the output as raw text without
            // parsing, so the dictionary must already hold valid numeric literals or the literal
            // sent to the client will not evaluate.
            sb.Append("data: [" + datadic["M1"] + ", " + datadic["W1"] + ", " + datadic["N1"] +"],");
            sb.Append("markPoint: {");
            sb.Append("data: [");
            sb.Append("{ type: 'max', name: '最大值' },");
            sb.Append("{ type: 'min', name: '最小值' }] },");
            sb.Append("markLine: {data: [ { type: 'average', name: '平均值' }] } },");
            sb.Append("{");
            sb.Append("name: '汇款',");
            sb.Append("type: 'bar',");
            sb.Append("data: [" + datadic["M2"] + ", " + datadic["W2"] + ", " + datadic["N2"] +"],");
            sb.Append("markPoint: {");
            sb.Append("data: [");
            sb.Append("{ type: 'max', name: '最大值' },");
            sb.Append("{ type: 'min', name: '最小值' }]},");
            sb.Append(" markLine: {data: [{ type: 'average', name: '平均值' }]} },");
            sb.Append("{");
            sb.Append("name: '提款',");
            sb.Append("type: 'bar',");
            sb.Append("data: [" + allmmonth + ", " + allwmonth + ", " + allnmonth +"],");
            sb.Append("markPoint: {");
            sb.Append("data: [");
            sb.Append("{ type: 'max', name: '最大值' },");
            sb.Append("{ type: 'min', name: '最小值' }]},");
            sb.Append(" markLine: {data: [{ type: 'average', name: '平均值' }]} }");
            sb.Append("]");
            sb.Append(" }");
            
            context.Response.Write(sb.ToString());
        }
        
    }
}
