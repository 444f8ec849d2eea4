/*
 * Answers an admin AJAX request with one page of video game records for a platform, as JSON. It
 * calls AdminPub.cookie_session first, then reads filter values from the request and builds a SQL
 * WHERE fragment with named parameters. VideoGameBll counts the matching rows, the page index is
 * clamped to that count, and the same filter is run again to fetch the page. The result is
 * returned through a nested modeljson object serialized with JavaScriptSerializer.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using BLL;
using MODEL;
using System.Web.Script.Serialization;
using Newtonsoft.Json;


namespace Casino.admin.ajax
{
    public class videogameload : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// False makes ASP.NET use a new handler instance for each request.
        /// </summary>
        public  bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            AdminPub.cookie_session();
            //设置分页默认条数
            int pagesize = 10;
            // A missing field reaches Convert as null and becomes 0 or false, so a missing
            // pageindex is later raised to 1.
            int pageindex = Convert.ToInt32(context.Request["pageindex"]);
            int ppid = Convert.ToInt32(context.Request["pft"]);   //平台ID
            string gamename = context.Request["name"];    //游戏名
            string port = context.Request["port"];        //游戏接口
            int gameplay = Convert.ToInt32(context.Request["gameplay"]);  //游戏玩法
            bool ifhot = Convert.ToBoolean(context.Request["ifhot"]);     //是否热门
            bool ifnew = Convert.ToBoolean(context.Request["ifnew"]);     //是否最新
            bool ifrecom = Convert.ToBoolean(context.Request["ifrecom"]);    //是否推荐
            int type = Convert.ToInt32(context.Request["type"]);
            // An empty name still passes this check; only a missing name or port, or a zero
            // platform, is rejected.
            if (ppid == 0||gamename==null||port==null)
            {
                context.Response.Write("失败");
                return;
            }
            string wh="";
            string httype="";
            // A port of "0" turns the port filter off; any other value is matched as a substring.
            if (port != "0")
            {
                httype = " and gamePort like @port ";
            }
            string gplay ="";
            if (gameplay != 0)
            {
                gplay= "  and gamePlayId = @gameplay  ";
            }
            // With type 0, a non-empty name searches by name alone and ignores the flags, port and
            // play filters. An empty name filters by all three flags plus the optional port and
            // play conditions. Any other type filters by platform only.
            if (gamename != ""&&type==0)
            {
                wh = " platformId =@plat and chineseName like @name ";
            }
            else if (gamename == ""&&type==0)
            {
                wh = " platformId =@plat and ifnew =@ifnew and ifhot =@ifhot and ifrecom=@ifrecom "+httype+""+gplay+"";
            }
            else
            {
                wh = "  platformId =@plat ";
            }
            // Every parameter is supplied, even those the chosen WHERE fragment does not use.
            SqlParameter[] psq = new[] {
                new SqlParameter("@plat",ppid),
                new SqlParameter("@name","%"+gamename+"%"),
                  new SqlParameter("@ifnew",ifnew),
                    new SqlParameter("@ifhot",ifhot),
                      new SqlParameter("@ifrecom",ifrecom),
                    new SqlParameter("@port","%"+port+"%"),
                      new SqlParameter("@gameplay",gameplay)
            };
            modeljson json=new modeljson();
            JavaScriptSerializer serializer=new JavaScriptSerializer();
            VideoGameBll vdbll = new VideoGameBll();
            int count = vdbll.GetCount(wh, psq);
            if (count < 1)
            {
                json.success = 0;
            }
            else
            {
                // Rounds up: 25 rows at 10 per page gives 2 full pages plus a remainder of 5, so 3
                // pages.
                int pagecount = count%pagesize > 0 ? count/pagesize + 1 : count/pagesize;
                pageindex = pageindex < 1 ? 1 : pageindex;
                // An index beyond the last page is clamped, so 7 with 3 pages becomes 3.
                pageindex = pageindex > pagecount ? pagecount : pageindex;
                // Adds the row bounds for the page; page 3 gives @start 20 and @end 30.
                SqlParameter[] pagepsq = new[]
                    {
                        new SqlParameter("@plat", ppid),
                        new SqlParameter("@name", "%" + gamename + "%"),
                        new SqlParameter("@ifnew", ifnew),
                        new SqlParameter("@ifhot", ifhot),
                        new SqlParameter("@ifrecom", ifrecom),
                        new SqlParameter("@port", "%" + port + "%"),
                        new SqlParameter("@gameplay", gameplay),
                        new SqlParameter("@start", ((pageindex - 1) * pagesize)),
                        new SqlParameter("@end", (pageindex * pagesize))
                    };
                List<VideoGameInfo> li = vdbll.GetAll(wh, pagepsq);
                json.count = count;
                    json.pagecount = pagecount;
                    json.li = li;
                    json.pageindex = pageindex;
                    json.success = 1;
                    // An empty page still reports failure, even when the count was positive.
                    if (li == null || li.Count < 1)
                    {
                        json.success = 0;
                    }
                }
            context.Response.Write(serializer.Serialize(json));

        }


        /// <summary>
        /// Serialized shape of the response; when nothing matches, only success is set to 0.
        /// </summary>
        public class modeljson
        {
            public int count { get; set; }
            public int success { get; set; }
            public int pagecount { get; set; }
            public int pageindex { get; set; }
            public List<VideoGameInfo> li { get; set; }
        }
    }
}
