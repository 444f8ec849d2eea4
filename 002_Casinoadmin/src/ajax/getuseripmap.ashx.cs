/*
 * Builds a chart option for a map of China showing online users per region, written as an
 * ECharts-style JavaScript literal string. Rows from BLL.Chart.GetUserOnline carry a
 * "loginaddress" name and a "count". Each count is added to its entry in a fixed table of 34
 * region names, and every table entry is emitted as a data point. The text uses single-quoted
 * strings and unquoted keys, so the output is a script literal rather than strict JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;

namespace Casino.admin.ajax
{
    /// <summary>
    /// getuseripmap 的摘要说明
    /// </summary>
    public class getuseripmap : IHttpHandler, System.Web.SessionState.IRequiresSessionState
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
            Random rnd = new Random();
            //                  0    1    2    3    4    5    6    7    8    9    10   11   12   13   14   15   16   17   18   19   20   21   22    23   24   25   26   27    28   29   30   31  32   33
            string[] provincearr = "北京,天津,上海,重庆,河北,河南,云南,辽宁,黑龙江,湖南,安徽,山东,新疆,江苏,浙江,江西,湖北,广西,甘肃,山西,内蒙古,陕西,吉林,福建,贵州,广东,青海,西藏,四川,宁夏,海南,台湾,香港,澳门".Split(',');
            // Seeding every name with 0 makes each region appear in the series even when it has no
            // users online.
            Dictionary<string, int> provincelist = new Dictionary<string, int>();
            foreach (var item in provincearr)
            {
                provincelist.Add(item, 0);
            }
            var userList = new BLL.Chart().GetUserOnline();
            string province = "";
            int count = 0;
            int max = 0;
            if (userList != null)
            {
                // The visualMap upper bound is the number of result rows, not the largest count.
                // For example, 12 rows give "max: 12" whatever the counts are.
                max = userList.Rows.Count;
                for (int i = 0; i < userList.Rows.Count; i++)
                {
                    // The name is trimmed and must equal a table entry exactly. A row "广东 " with
                    // count 5 adds 5 to 广东, while names outside the table are dropped.
                    province = userList.Rows[i]["loginaddress"] == null ? "" : userList.Rows[i]["loginaddress"].ToString().Trim();
                    // int.Parse throws on a count that is not whole-number text, which ends the
                    // request with an error.
                    count = userList.Rows[i]["count"] != null ? int.Parse(userList.Rows[i]["count"].ToString()) : 0;
                    if (provincearr.Contains(province))
                    {
                        provincelist[province] += count;
                    }
                }
            }
            StringBuilder echartstr = new StringBuilder();
            echartstr.Append(" {  backgroundColor: '#fff ',title:");
            echartstr.Append("{ text: '在线用户分布',subtext: '刷新时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "',left: 'center'},");
            echartstr.Append(" tooltip:{trigger: 'item'},");
            echartstr.Append("legend:{orient: 'vertical',left: 'left',data: ['在线人数']},");
            echartstr.Append("visualMap:{");
            echartstr.Append(" min: 0,");
            echartstr.Append(" max: " + max.ToString() + ",");
            echartstr.Append(" left: 'left',");
            echartstr.Append(" top: 'bottom',");
            echartstr.Append(" text: ['高', '低'], inRange: { color: ['#e0ffff', '#006edd'] },");
            echartstr.Append(" calculable: true");
            echartstr.Append(" },");
            echartstr.Append(" toolbox:{ show: true,orient: 'vertical', left: 'right', top: 'center', feature:");
            echartstr.Append(" {");
            echartstr.Append(" dataView: { readOnly: false },");
            echartstr.Append(" restore: { }, saveAsImage: { } } },");
            echartstr.Append(" series: [");
            echartstr.Append("{ name: '在线人数',type: 'map', mapType: 'china', roam: false,label:{ normal:{  show: true},emphasis:{show: true}},");
            echartstr.Append("data: [");
            StringBuilder mapstr = new StringBuilder();
            foreach (var item in provincelist)
            {
                // Every entry ends with a comma, so the array closes with a trailing comma before
                // "]", which JavaScript array literals accept.
                mapstr.Append("{ name: '" + item.Key + "', value: " + item.Value + " },");
            }
            echartstr.Append(mapstr); echartstr.Append("]}]}");
            context.Response.Write(echartstr);
        }
    }
}
