/*
 * Returns chart settings for bet volume per game platform as a JavaScript object literal with
 * unquoted keys and single-quoted strings, so the client must evaluate it rather than parse it as
 * JSON. BLL.Chart().GetInputTotal supplies rows tagged by a type column. The first row for each of
 * M, W and N becomes one of the three x-axis points, labelled this month, this week and today.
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
    /// getInputTotal 的摘要说明
    /// </summary>
    public class getInputTotal : IHttpHandler, IRequiresSessionState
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
           
            DataTable dt = new BLL.Chart().GetInputTotal();
            int m = 0;
            int w = 0;
            int n = 0;
            // Each Select must match at least one row, because only index 0 of each result is
            // read; a missing type makes that lookup throw.
            DataRow[] dr_m = dt.Select("type='M'");
            DataRow[] dr_w = dt.Select("type='W'");
            DataRow[] dr_n = dt.Select("type='N'");
            if (dt != null)
            {

                // The order of legend_data must match the table's column order. Series i reads
                // column i, so the 11 names pair with columns 0 to 10, and the last one is the
                // total.
                string[] legend_data = { "AG", "BBIN", "MG", "PT", "棋牌", "欧博", "EBet", "OG", "BG", "IM", "投注总量" };
                sb.Append("{");
                sb.Append("title: {");
                sb.Append(" text: '投注总量',subtext: '刷新时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "'");
                sb.Append("},");
                sb.Append("tooltip : {");
                sb.Append(" trigger: 'axis',");
                sb.Append(" axisPointer: {");
                sb.Append("  type: 'cross',");
                sb.Append(" label: {");
                sb.Append(" backgroundColor: '#6a7985'");
                sb.Append(" }");
                sb.Append(" }");
                sb.Append("},");
                sb.Append("legend: {");
                sb.Append("  data:['AG','BBIN','MG','PT','棋牌','欧博','EBet','OG','BG','IM','投注总量']");
                sb.Append("},");
                sb.Append("toolbox: {");
                sb.Append("  feature: {");
                sb.Append(" saveAsImage: {}");
                sb.Append(" }");
                sb.Append("},");
                sb.Append("grid: {");
                sb.Append(" left: '3%',");
                sb.Append(" right: '4%',");
                sb.Append(" bottom: '3%',");
                sb.Append("containLabel: true");
                sb.Append("},");
                sb.Append("xAxis : [");
                sb.Append("  {");
                sb.Append("  type : 'category',");
                sb.Append("  boundaryGap : false,");
                sb.Append(" data : ['本月','本周','今天']");
                sb.Append(" }");
                sb.Append("],");
                sb.Append("yAxis : [");
                sb.Append("  {");
                sb.Append("  type : 'value'");
                sb.Append(" }");
                sb.Append("],");
                sb.Append("series : [");

                for (int i = 0; i < 11; i++)
                {
                    sb.Append("  {");
                    sb.Append("  name:'" + legend_data[i] + "',");
                    sb.Append("  type:'line',");
                    // All series share the stack 总量, so each area is drawn on top of the ones
                    // before it.
                    sb.Append(" stack: '总量',");
                    sb.Append(" areaStyle: {normal: {}},");
                    // int.TryParse leaves 0 when a cell is not a whole number, so a value such as
                    // 12.5, or an empty cell, plots as 0.
                    int.TryParse(dr_m[0][i].ToString(), out m);
                    int.TryParse(dr_w[0][i].ToString(), out w);
                    int.TryParse(dr_n[0][i].ToString(), out n);
                    sb.Append(" data:[" + m + "," + w + "," + n + "]");
                    sb.Append("  },");
                }

                sb.Append("]");
                sb.Append("}");
            }

            context.Response.Write(sb.ToString());
        }
        
    }
}
