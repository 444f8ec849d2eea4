/*
 * Builds an ECharts pie-chart option comparing three money totals labelled 存款, 汇款 and 提款, with the
 * subtitle 本月, written as a JavaScript literal string. The three values come from
 * BLL.Chart.GetMoneyInOur under the keys "M1", "M2" and "M3", in that order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Text;

namespace Casino.admin.ajax
{
    /// <summary>
    /// moneyInoutporportion 的摘要说明
    /// </summary>
    public class moneyInoutporportion : IHttpHandler, IRequiresSessionState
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
            // The dictionary must hold M1, M2 and M3. A missing key throws KeyNotFoundException
            // and ends the request.
            Dictionary<string, string> datadic = new BLL.Chart().GetMoneyInOur();
            StringBuilder s = new StringBuilder();
            s.Append(" { ");
            s.Append(" title : {");
            s.Append(" text: '出入款比例',");
            s.Append(" subtext: '本月',");
            s.Append(" x:'center'");
            s.Append(" },");
            s.Append(" tooltip : {");
            s.Append(" trigger: 'item',");
            // In the ECharts formatter, {a} is the series name, {b} the slice name, {c} its value
            // and {d} its percentage of the whole.
            s.Append(" formatter: '{a} <br/>{b} : {c} ({d}%)'");
            s.Append(" },");
            s.Append(" legend: {");
            s.Append(" orient: 'vertical',");
            s.Append(" left: 'left',");
            // ECharts links legend entries to slices by name, so these three strings must match
            // the slice names below.
            s.Append(" data: ['存款','汇款','提款']");
            s.Append(" },");
            s.Append(" series : [");
            s.Append(" {");
            s.Append(" name: '出入款',");
            s.Append(" type: 'pie',");
            s.Append(" radius : '55%',");
            s.Append(" center: ['50%', '60%'],");
            s.Append(" data:[");
            // Values are inserted as raw text and so must already read as numbers. For example, M1
            // "1200.50" gives {value:1200.50, name:'存款'}.
            s.Append(" {value:" + datadic["M1"] + ", name:'存款'},");
            s.Append(" {value:" + datadic["M2"] + ", name:'汇款'},");
            s.Append(" {value:" + datadic["M3"] + ", name:'提款'}");
            s.Append(" ],");
            s.Append(" itemStyle: {");
            s.Append(" emphasis: {");
            s.Append(" shadowBlur: 10,");
            s.Append(" shadowOffsetX: 0,");
            s.Append(" shadowColor: 'rgba(0, 0, 0, 0.5)'");
            s.Append(" }");
            s.Append(" }");
            s.Append(" }");
            s.Append(" ]");
            s.Append(" }");
            context.Response.Write(s.ToString());
        }
    }
}
