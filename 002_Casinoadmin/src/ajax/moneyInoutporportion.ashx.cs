using System.Linq;
using System.Web;
using System.Text;

namespace Casino.admin.ajax
{
    /// <summary>
    /// moneyInoutporportion 的摘要说明
    /// </summary>
    public class moneyInoutporportion : IHttpHandler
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
            StringBuilder s = new StringBuilder();
            s.Append(" { ");
            s.Append(" title : {");
            s.Append(" text: '某站点用户访问来源',");
            s.Append(" subtext: '纯属虚构',");
            s.Append(" x:'center'");
            s.Append(" },");
            s.Append(" tooltip : {");
            s.Append(" trigger: 'item',");
            s.Append(" formatter: '{a} <br/>{b} : {c} ({d}%)'");
            s.Append(" },");
            s.Append(" legend: {");
            s.Append(" orient: 'vertical',");
            s.Append(" left: 'left',");
            s.Append(" data: ['直接访问','邮件营销','联盟广告','视频广告','搜索引擎']");
            s.Append(" },");
            s.Append(" series : [");
            s.Append(" {");
            s.Append(" name: '访问来源',");
            s.Append(" type: 'pie',");
            s.Append(" radius : '55%',");
            s.Append(" center: ['50%', '60%'],");
            s.Append(" data:[");
            s.Append(" {value:335, name:'直接访问'},");
            s.Append(" {value:310, name:'邮件营销'},");
            s.Append(" {value:234, name:'联盟广告'},");
            s.Append(" {value:135, name:'视频广告'},");
            s.Append(" {value:1548, name:'搜索引擎'}");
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
            context.Response.Write("Hello World");
        }
    }
}
