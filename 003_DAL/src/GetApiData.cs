/*
 * Reads and writes per-bet records in the getapidata table through the shared Helper, with SQL for
 * recording settled bets, paged listings, totals and report summaries. AddData either inserts or
 * updates a row keyed by user name, bill number and game, and the UpdateData overloads later
 * change settlement amounts by bill number and game. The ReadMgLastData, ReadOGLastData and
 * ReadQpLastData methods return the newest stored bill number for a fixed game and platform
 * filter. Most queries take day strings and widen them to " 00:00:00" through " 23:59:59", so a
 * range covers whole days. The methods keep no shared state; they set reflag=1 on rows to mark
 * them once counted.
 */
using MODEL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    /// <summary>
    /// 玩家获取API打数据
    /// </summary>
    public class GetApiData
    {
        /// <summary>
        /// 投注金额统计
        /// </summary>
        public static  DataTable GetBetTongji(string username, string pfc, DateTime begin, DateTime end)
        {
            // Wraps the platform filter in wildcards so LIKE matches it anywhere in PlatformType;
            // an empty filter becomes "%%", which matches any non-null platform. This must happen
            // before the parameters are built, because they copy the current value of pfc.
            pfc = "%" + pfc + "%";           
            // Begin is inclusive and end is exclusive (BetTime>=@begin and BetTime<@end), so
            // back-to-back ranges never count a bet twice. The username filter together with GROUP
            // BY UserName gives at most one row.
            string sqlstr = "select  Sum(BetAmount)'SumBetAmount' , Count(*)'Count' ,Sum(NetAmount)'SumNetAmount',Sum(ValidBetAmount)'SumValidBetAmount',UserName from getapidata where UserName=@username and  PlatformType like @pfc and BetTime<@end and BetTime>=@begin  group by UserName ";
            SqlParameter[] parm = new SqlParameter[] {
           new SqlParameter("@username",username),
           new SqlParameter("@pfc",pfc),
          new SqlParameter("@begin",begin),
                  new SqlParameter("@end",end)

            };
            // With no user name, the query drops the user filter and still groups by UserName, so
            // the table holds one summary row per user instead of one row. The parameter array is
            // rebuilt without @username to match the new text.
            if (username ==""|| username == null)
            {
                sqlstr = "select   Sum(BetAmount)'SumBetAmount' , Count(*)'Count' ,Sum(NetAmount)'SumNetAmount',Sum(ValidBetAmount)'SumValidBetAmount',UserName from getapidata where PlatformType like @pfc and BetTime<@end and BetTime>=@begin  group by UserName ";
                parm = new SqlParameter[] {
           new SqlParameter("@pfc",pfc),
          new SqlParameter("@begin",begin),
                  new SqlParameter("@end",end)

            };
            }
            // Columns come back named SumBetAmount, Count, SumNetAmount, SumValidBetAmount and
            // UserName, so callers read them by these aliases.
            return Helper.Read_All_Data(sqlstr, parm);
        }
        /// <summary>
        /// Looks up the myname column in usertable for a login name; when the lookup yields a null
        /// table, the name passed in is returned unchanged.
        /// </summary>
        public static string GetusernameT(string username)
        {
            string sql = "select myname from usertable where username=@username";
            SqlParameter[] sparry = new SqlParameter[] {
                new SqlParameter("@username",username)
            };
            DataTable dt = Helper.Read_All_Data(sql,sparry);
            if (dt == null)
            {
                return username;
            }
            else
            {
                // Takes the first row's first column, so if several usertable rows share the name,
                // the first one returned wins.
                return dt.Rows[0][0].ToString();
            }
        }
        /// <summary>
        /// 根据传递的用户名，平台，开始结束时间查询记录数
        /// </summary>
        /// <returns></returns>
        public static int GetAdminDataCount(string username, string pfc, DateTime begin, DateTime end)
        {
            // The {0} placeholder receives the optional filters built below through string.Format;
            // the counting window is inclusive at begin and exclusive at end.
            string sql = "select Count(*) from getapidata where BetTime>=@begin and BetTime<@end {0}";

            // exptrn collects only fixed SQL fragments that reference parameters, so user input
            // never enters the query text itself.
            string exptrn = string.Empty;

            // A null, empty or whitespace-only user name adds no filter, so the count covers every
            // user. For example, username " " and pfc "AB" give " AND PlatformType = @pfc".
            if (!string.IsNullOrWhiteSpace(username))
            {
                exptrn += " AND username = @username";
            }
            // Unlike GetBetTongji and GetDataCount, the platform here is compared with = and not
            // LIKE, so it must match the whole stored PlatformType.
            if (!string.IsNullOrWhiteSpace(pfc))
            {
                exptrn += " AND PlatformType = @pfc";
            }

            // All four parameters are always sent, even when exptrn does not reference @username
            // or @pfc; a null user name is turned into "" before it is bound.
            SqlParameter[] parm =
            {
                new SqlParameter("@username",username == null? "":username),
                new SqlParameter("@pfc",pfc),
                new SqlParameter("@begin",begin),
                new SqlParameter("@end",end)
            };

            // COUNT(*) without GROUP BY yields exactly one row, so the total is read from
            // Rows[0][0] and converted to int.
            return Convert.ToInt32(Helper.Read_All_Data(string.Format(sql, exptrn), parm).Rows[0][0]);
        }
        /// <summary>
        /// 根据传递的用户名，平台，开始结束时间分页查询数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAdminAPIData(string username,string pfc,DateTime begin,DateTime end,int pageindex,int pagesize)
        {
            // The page bounds are computed in C# and concatenated as integers. For example,
            // pageindex 3 and pagesize 20 give "between 41 and 60" on the ROW_NUMBER column TT,
            // which ranks rows by BetTime descending.
            string sqlstr = "select * from( select * ,ROW_NUMBER() over(order by BetTime desc)TT from getapidata where BetTime<@end and BetTime>=@begin " +
                " {0})TTT WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1)
            + " and " + ((pageindex ) * pagesize) +" order by(BetTime) desc ";

			// The filters are built the same way as in GetAdminDataCount and replace {0} inside
			// the inner query, so they apply before the rows are numbered and the page numbers
			// stay dense.
			string exptrn = string.Empty;
			if (!string.IsNullOrWhiteSpace(username))
			{
				exptrn += " AND username = @username";
			}
			if (!string.IsNullOrWhiteSpace(pfc))
			{
				exptrn +=" AND PlatformType = @pfc";
			}

			// As in the count query, every parameter is bound even when it is not referenced, and
			// a null user name is replaced by "".
			SqlParameter[] parm =
            {
                new SqlParameter("@username",username == null? "":username),
				new SqlParameter("@pfc",pfc),
				new SqlParameter("@begin",begin),
                new SqlParameter("@end",end)
            };
            // The outer ORDER BY BetTime desc is still needed: filtering on TT does not by itself
            // fix the order in which the page's rows come back.
            return Helper.Read_All_Data(string.Format(sqlstr, exptrn), parm);
        }
        /// <summary>
        /// 根据传递的用户名，平台，时间查询记录数
        /// </summary>
        /// <returns></returns>
        public static int GetDataCount(string username, string pfc, DateTime begin, DateTime end)
        {
            string sqlstr = "select Count(*) from getapidata where UserName=@username and  PlatformType like @pfc and BetTime<@end and BetTime>=@begin";
            // The pattern is wrapped after the SQL text is built but before the parameter is
            // created; the parameter takes the wrapped value, so "%pfc%" is what reaches LIKE.
            pfc = "%" + pfc + "%";
            SqlParameter[] parm =
            {
                new SqlParameter("@username",username),
                new SqlParameter("@pfc",pfc),
                new SqlParameter("@begin",begin),
                new SqlParameter("@end",end)
            };
            // The single COUNT(*) cell is returned as an int, and an empty match gives 0.
            return Convert.ToInt32(Helper.Read_All_Data(sqlstr, parm).Rows[0][0]);
        }
        /// <summary>
        /// 根据传递的用户名，平台，时间查询数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllData(string username, string pfc, DateTime begin,DateTime end,int pageindex,int pagesize)
        {
            // Rows are numbered by ID ascending, but the outer query sorts the chosen page by id
            // descending. For example, pageindex 1 and pagesize 10 select the ten lowest IDs and
            // list them from highest to lowest.
            string sqlstr = "select * from( select * ,ROW_NUMBER() over(order by ID)TT from getapidata where UserName=@username and  PlatformType like @pfc and BetTime<@end and BetTime>=@begin " +
                " )TTT WHERE TTT.TT between " + ((pageindex - 1) *pagesize +1)
            + " and " + ((pageindex) * pagesize)+" order by(id) desc ";
            // The same wildcard wrap as in GetDataCount, so both methods match the same platform
            // values and their count and pages agree.
            pfc = "%" + pfc+ "%";
            SqlParameter[] parm =
            {
                new SqlParameter("@username",username),
                new SqlParameter("@pfc",pfc),
                new SqlParameter("@begin",begin),
                new SqlParameter("@end",end)
            };
            return Helper.Read_All_Data(sqlstr, parm);
        }
        /// <summary>
        /// 添加玩家游戏记录
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public static bool AddData(MODEL.GetApiData m,MODEL.GetApiData.GameBigName t)
        {
            // A null BetContent becomes an empty string, so the insert always binds a string value
            // for that column.
            if (m.BetContent == null)
            {
                m.BetContent = "";
            }
            // Existence is decided by the triple UserName, BillNo and Game, so the same bill
            // number may be stored once for each user and game pair.
            string sqlstr = "select count(*) from getapidata where UserName=@UserName and BillNo =@BillNo and Game =@Game";
            SqlParameter[] parm =
            { 
                    new SqlParameter("@UserName",m.UserName),
                    new SqlParameter("@BillNo",m.BillNo),
                    new SqlParameter("@Game",m.Game),
                  
            };
            // The COUNT(*) result is read from the single returned row; 0 means the bet is new,
            // and any positive count sends it to the update branch.
            int count = Convert.ToInt32(Helper.Read_All_Data(sqlstr, parm).Rows[0][0]);
            bool result = false;
            // New bets get every column, including BetTime, PlatformType, GameType and ReGameType.
            // reflag is not in the column list, so its value on insert is left to the table.
            if (count == 0)
            {
                sqlstr = " insert into getapidata(BillNo,PlayerName,NetAmount,BetTime,GameType," +
                    "BetAmount,ValidBetAmount,PlatformType,UserName,Game,ReGameType,BetContent,status)" +
                    " values(@BillNo,@PlayerName,@NetAmount,@BetTime,@GameType,@BetAmount,@ValidBetAmount,@PlatformType," +
                    "@UserName,@Game,@ReGameType,@BetContent,@status)";

                parm =
                new SqlParameter[]
                {
                    new SqlParameter("@BillNo",m.BillNo),
                    new SqlParameter("@PlayerName",m.PlayerName),
                    new SqlParameter("@NetAmount",m.NetAmount),
                    new SqlParameter("@BetTime",m.BetTime),
                    new SqlParameter("@GameType",m.GameType),
                    new SqlParameter("@BetAmount",m.BetAmount),
                    new SqlParameter("@ValidBetAmount",m.ValidBetAmount),
                    new SqlParameter("@PlatformType",m.PlatformType),
                    new SqlParameter("@UserName",m.UserName),
                    new SqlParameter("@Game",m.Game),
                      new SqlParameter("@ReGameType",m.ReGameType),
                    new SqlParameter("@BetContent",m.BetContent),
                      new SqlParameter("@status",m.status),
                };
               
                // Execute_Data's boolean becomes the method's result for the insert path.
                result = Helper.Execute_Data(sqlstr, parm);
            }
            else
            {
                // The update changes only the result fields (NetAmount, ValidBetAmount, status)
                // of the row the existence check found.
                sqlstr = "update getapidata set NetAmount = @NetAmount,ValidBetAmount = @ValidBetAmount,status = @status where UserName = @UserName and BillNo = @BillNo and Game = @Game";
                // The update uses the same three-column key as the existence check, so it changes
                // the row counted above.
                result = Helper.Execute_Data(sqlstr,
                  new SqlParameter[]
                  {
                    new SqlParameter("@NetAmount",m.NetAmount),
                    new SqlParameter("@ValidBetAmount",m.ValidBetAmount),
                    new SqlParameter("@status",m.status),
                    new SqlParameter("@UserName",m.UserName),
                    new SqlParameter("@BillNo",m.BillNo),
                    new SqlParameter("@Game",m.Game),
                  });
            }
            // The result reports whether the chosen insert or update succeeded. The check and the
            // write run as two separate statements.
            return result;
        }
       
        /// <summary>
        /// 检测是订单是否存在
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static string ReadBillNoIsExists(string billno, MODEL.GetApiData.GameBigName t)
        {
            // Looks up by bill number and game only, without the user name. The enum value is cast
            // to short so the parameter matches the stored Game code.
            string sqlstr = "select NetAmount from getapidata where BillNo=@billno and Game=@game";
            SqlParameter[] parm =
            {
                new SqlParameter("@billno",billno),
                new SqlParameter("@game", (short)t)
            };
            DataTable data = Helper.Read_All_Data(sqlstr, parm);
            // A null table gives the string "no"; otherwise the first row's NetAmount is returned
            // as text, so callers can tell a missing bill from a stored amount.
            return data == null ? "no" : data.Rows[0]["NetAmount"].ToString();
        }
        /// <summary>
        /// 读取所有代理当天下线会员游戏信息
        /// </summary>
        /// <param name="pagesize">当前页码数据量</param>
        /// <param name="nowpagenum">当前页码</param>
        /// <returns></returns>
        public Dictionary<string, object> ReadDataList_Admin(int pagesize, int nowpagenum, string starttime, string endtime, string username,short gametype)
        {
            // Day strings are widened to a whole-day span, because BETWEEN includes both ends: "
            // 00:00:00" starts the first day and " 23:59:59" ends the last.
            string time1 = starttime + " 00:00:00";
            string time2 = endtime + " 23:59:59";
            DataTable dt = new DataTable();

            // A null or empty user name lists every user's bets for the game; otherwise the count
            // and page queries also filter by a.username.
            if (username == null || username == "")
            {

                SqlParameter[] parm =
                {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@game",gametype)
            };

                // The comma join keeps only bets whose username exists in usertable, so the count
                // and the page rows come from the same joined set.
                dt = Helper.Read_All_Data("select count(a.id) from getapidata as a,usertable as b where a.username=b.username and bettime between @start and @end and game=@game", parm);
            }

            else
            {


                SqlParameter[] parm =
                {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@game",gametype),
                   new SqlParameter("@username",username)
                };
                dt = Helper.Read_All_Data("select count(a.id) from getapidata as a,usertable as b where a.username=b.username and bettime between @start and @end and game=@game and a.username=@username", parm);
            }

            // COUNT always returns one row here, so Rows[0][0] holds the total that drives the
            // paging.
            int rcount = Convert.ToInt32(dt.Rows[0][0]);
            // No matching bets gives null and not an empty dictionary, so callers must check for
            // null before reading "page" or "dt".
            if (rcount <= 0)
            {
                return null;
            }
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The page metadata is built from page size, current page and total rows by
            // PageObj.Get_Page_Num and stored under the "page" key.
            MODEL.PageObj p = new PageObj().Get_Page_Num(pagesize, nowpagenum, rcount);
            dic.Add("page", p);
            if (username == null || username == "")
            {
                // The page window runs from (nowpagenum-1)*pagesize, exclusive, to
                // nowpagenum*pagesize, inclusive. For example, page 3 of size 20 gives row > 40
                // and row <= 60, that is rows 41 to 60.
                SqlParameter[] parm =
                {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@game",gametype),
                   new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
                   new SqlParameter("@pageend",nowpagenum*pagesize),
                
            };
                // The inner query adds myname from usertable and numbers rows by bettime
                // descending, so page 1 holds the newest bets.
                dt = Helper.Read_All_Data(@"select * from (select a.*,b.myname,row_number() over(order by bettime DESC) row from getapidata as a,usertable as b where a.username=b.username and bettime between @start and @end and game=@game) tab where tab.row>@pagestart and tab.row<=@pageend", parm);
            }
            else
            {
                SqlParameter[] parm =
                {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@game",gametype),
                   new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
                   new SqlParameter("@pageend",nowpagenum*pagesize),
                   new SqlParameter("@username",username)
            };
                dt = Helper.Read_All_Data(@"select * from (select a.*,b.myname,row_number() over(order by bettime DESC) row from getapidata as a,usertable as b where a.username=b.username and bettime between @start and @end and game=@game and a.username=@username) tab where tab.row>@pagestart and tab.row<=@pageend", parm);
            }

            // The dictionary holds "page" with the PageObj and "dt" with the rows for the
            // requested page.
            dic.Add("dt", dt);
            return dic;
        }

        /// <summary>
        /// 读取代理下线会员每日游戏汇总信息
        /// </summary>
        /// <param name="pagesize">页码数据量</param>
        /// <param name="nowpagenum">当前页码</param>
        /// <param name="timestart">查询开始日期</param>
        /// <param name="timeend">查询结束日期</param>
        /// <param name="username">代理用户名</param>
        /// <param name="user">查询会员用户名，为空查询全部下线</param>
        /// <returns></returns>
        public Dictionary<string, object> ReadDataList_AgentUser(int pagesize, int nowpagenum, string timestart, string timeend, string username, string user, short t)
        {
            string time1 = timestart + " 00:00:00";
            string time2 = timeend + " 23:59:59";
            DataTable dt = new DataTable();
            string sql = string.Empty;
            // An empty user means the whole downline of the agent in username; otherwise only
            // user's own rows are read, and username is not used.
            if (string.IsNullOrEmpty(user))
            {
                // t == 0 applies no Game filter, so bets of every game are included; any other
                // value filters Game=@game.
                if (t == 0)
                {
                    //代理查下线
                    sql = "select id from getapidata where username in (select username from usertable where agentid = (select top 1 id from usertable where username=@username) and agentid <> 0 ) and bettime between @start and @end";
                    // The downline is the usertable rows whose agentid equals the agent's id;
                    // agentid <> 0 keeps out users that have no agent.
                    SqlParameter[] parm = new SqlParameter[]{
                           new SqlParameter("@username",username),
                        new SqlParameter("@start",time1),
                        new SqlParameter("@end",time2),
                      };
                    // The total is taken by fetching every matching id and counting the rows, not
                    // with COUNT.
                    dt = Helper.Read_All_Data(sql, parm);
                    // A null table gives a null result for the whole call, so the page and total
                    // queries run only when the id query returns a table.
                    if (dt != null)
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        // dt.Rows.Count is the total number of matching bets and sets the page
                        // count.
                        MODEL.PageObj p = new PageObj().Get_Page_Num(pagesize, nowpagenum, dt.Rows.Count);
                        dic.Add("page", p);
                        // Returns only UserName, BetAmount, NetAmount, GameType, BetTime, Game and
                        // the row number, with the same half-open page window as the other paged
                        // readers.
                        sql = @"select * from (select UserName,BetAmount,NetAmount,GameType,BetTime,Game,row_number() over(order by bettime DESC) row from getapidata where username in (select username from usertable where agentid in(select id from usertable where username=@username) and agentid <> 0 ) and bettime between @start and @end) tab where tab.row>@pagestart and tab.row<=@pageend";
                        parm = new SqlParameter[]{

                           new SqlParameter("@username",username),
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                      new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
                   new SqlParameter("@pageend", nowpagenum*pagesize)
                      };
                        dic.Add("dt", Helper.Read_All_Data(sql, parm));
                        // The "dttotal" row holds two unnamed columns, the sum of ValidBetAmount
                        // and the sum of netamount, over the whole range and not just the page.
                        sql = "select sum(ValidBetAmount),sum(netamount)  from getapidata where username in (select username from usertable where agentid in(select id from usertable where username=@username) and agentid <> 0 ) and bettime between @start and @end";
                        parm = new SqlParameter[]{
                           new SqlParameter("@username",username),
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2)
                      };
                        dic.Add("dttotal", Helper.Read_All_Data(sql, parm));
                        return dic;
                    }
                    else return null;
                }
                else
                {
                    //代理查下线
                    sql = "select id from getapidata where username in (select username from usertable where agentid = (select top 1 id from usertable where username=@username) and agentid <> 0 ) and Game=@game and bettime between @start and @end";
                    // The same three steps as the t == 0 branch, with @game bound to t in each
                    // query so the count, the page and the totals cover the same game.
                    SqlParameter[] parm = new SqlParameter[]{
                           new SqlParameter("@username",username),
                        new SqlParameter("@game", t),
                        new SqlParameter("@start",time1),
                        new SqlParameter("@end",time2),
                      };
                    dt = Helper.Read_All_Data(sql, parm);
                    if (dt != null)
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        MODEL.PageObj p = new PageObj().Get_Page_Num(pagesize, nowpagenum, dt.Rows.Count);
                        dic.Add("page", p);
                        // The game filter sits inside the numbered subquery, so row numbers count
                        // only this game's bets and page bounds line up with the count.
                        sql = @"select * from (select UserName,BetAmount,NetAmount,GameType,BetTime,Game,row_number() over(order by bettime DESC) row from getapidata where username in (select username from usertable where agentid in(select id from usertable where username=@username) and agentid <> 0 ) and game=@game and bettime between @start and @end) tab where tab.row>@pagestart and tab.row<=@pageend";
                        parm = new SqlParameter[]{
                           new SqlParameter("@username",username),
                           new SqlParameter("@game", t),
                           new SqlParameter("@start",time1),
                           new SqlParameter("@end",time2),
                      new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
                   new SqlParameter("@pageend", nowpagenum*pagesize),
                      };
                        dic.Add("dt", Helper.Read_All_Data(sql, parm));
                        // The totals carry the same game filter as the page query, so they sum
                        // exactly the rows the pages cover.
                        sql = "select sum(ValidBetAmount),sum(netamount)  from getapidata where username in (select username from usertable where agentid in(select id from usertable where username=@username) and agentid <> 0 ) and Game=@game and bettime between @start and @end";
                        parm = new SqlParameter[]{
                           new SqlParameter("@username",username),
                           new SqlParameter("@game", t),
                           new SqlParameter("@start",time1),
                           new SqlParameter("@end",time2)
                      };
                        dic.Add("dttotal", Helper.Read_All_Data(sql, parm));
                        return dic;
                    }
                    else return null;
                }

            }
            else
            {
                // With a user given, every query filters on that user's own username, bound from
                // user.
                if (t == 0)
                {
                    //代理查下线和下线的下线
                    sql = "select id from getapidata where username=@username and bettime between @start and @end ";
                    // The parameter is still named @username but carries user.
                    SqlParameter[] parm = new SqlParameter[]{
                           new SqlParameter("@username",user),
                        new SqlParameter("@start",time1),
                        new SqlParameter("@end",time2),
                      };
                    dt = Helper.Read_All_Data(sql, parm);
                    if (dt != null)
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();

                        MODEL.PageObj p = new PageObj().Get_Page_Num(pagesize, nowpagenum, dt.Rows.Count);
                        dic.Add("page", p);
                        // The page query takes the same columns as the downline branch, so callers
                        // can read both shapes the same way.
                        sql = @"select * from (select UserName,BetAmount,NetAmount,GameType,BetTime,Game,row_number() over(order by bettime DESC) row from getapidata where username=@username and bettime between @start and @end) tab where tab.row>@pagestart and tab.row<=@pageend";
                        parm = new SqlParameter[]{

                           new SqlParameter("@username",user),
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                      new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
                   new SqlParameter("@pageend", nowpagenum*pagesize)
                      };
                        dic.Add("dt", Helper.Read_All_Data(sql, parm));
                        // These totals sum ValidBetAmount and netamount for this user over the
                        // whole range.
                        sql = "select sum(ValidBetAmount),sum(netamount)  from getapidata where username=@username and bettime between @start and @end";
                        parm = new SqlParameter[]{
                           new SqlParameter("@username",user),
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2)
                      };
                        dic.Add("dttotal", Helper.Read_All_Data(sql, parm));
                        return dic;
                    }
                    else return null;
                }
                else
                {
                    //代理查下线和下线的下线
                    sql = "select id from getapidata where username=@user and Game=@game and bettime between @start and @end";
                    // This branch names its parameter @user; the SQL text uses the same name, so
                    // the two must change together.
                    SqlParameter[] parm = new SqlParameter[]{
                           new SqlParameter("@user",user),
                        new SqlParameter("@game", t),
                        new SqlParameter("@start",time1),
                        new SqlParameter("@end",time2),
                      };
                    dt = Helper.Read_All_Data(sql, parm);
                    if (dt != null)
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();


                        MODEL.PageObj p = new PageObj().Get_Page_Num(pagesize, nowpagenum, dt.Rows.Count);
                        dic.Add("page", p);
                        // The game, user and date filters all sit inside the numbered subquery, so
                        // the page numbering matches the count.
                        sql = @"select * from (select UserName,BetAmount,NetAmount,GameType,BetTime,Game,row_number() over(order by bettime DESC) row from getapidata where username=@user and game=@game and bettime between @start and @end) tab where tab.row>@pagestart and tab.row<=@pageend";
                        parm = new SqlParameter[]{
                           new SqlParameter("@user",user),
                           new SqlParameter("@game", t),
                           new SqlParameter("@start",time1),
                           new SqlParameter("@end",time2),
                      new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
                   new SqlParameter("@pageend", nowpagenum*pagesize),
                      };
                        dic.Add("dt", Helper.Read_All_Data(sql, parm));
                        // The totals use the same filters as the count, giving one row with two
                        // sums.
                        sql = "select sum(ValidBetAmount),sum(netamount)  from getapidata where username=@user and Game=@game and bettime between @start and @end";
                        parm = new SqlParameter[]{
                           new SqlParameter("@user",user),
                           new SqlParameter("@game", t),
                           new SqlParameter("@start",time1),
                           new SqlParameter("@end",time2)
                      };
                        dic.Add("dttotal", Helper.Read_All_Data(sql, parm));
                        return dic;
                    }
                    else return null;
                }



            }
        }

        /// <summary>
        /// 读取当前会员的游戏记录
        /// </summary>
        /// <param name="pagesize"></param>
        /// <param name="nowpagenum"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <param name="username"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public Dictionary<string, object> ReadDataList_User(int pagesize, int nowpagenum, string time1, string time2, string username, short t)
        {
            // Suffixed names keep the raw day strings apart from the padded bounds that are sent
            // to SQL.
            string time1S = time1 + " 00:00:00";
            string time2S = time2 + " 23:59:59";
            // The game filter is always applied here; there is no case where t == 0 means all
            // games.
            string sql = "select id from getapidata where username=@username and Game=@game and bettime between @start and @end";
            SqlParameter[] parm =
            {
                 new SqlParameter("@username",username),
                new SqlParameter("@game",t),
                new SqlParameter("@start",time1S),
                new SqlParameter("@end",time2S),
            };
            // As in ReadDataList_AgentUser, the total is the row count of this id list.
            DataTable dt = Helper.Read_All_Data(sql, parm);
            if (dt != null)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                // The page object is built from that row count before the page query runs.
                MODEL.PageObj p = new PageObj().Get_Page_Num(pagesize, nowpagenum, dt.Rows.Count);
                dic.Add("page", p);


                // This page also includes BillNo and BetContent, which the agent listings leave
                // out.
                sql = @"select * from (select BetAmount,NetAmount,GameType,BetTime,BillNo,BetContent,row_number() over(order by bettime DESC) row from getapidata where username=@username and game=@game and bettime between @start and @end) tab where tab.row>@pagestart and tab.row<=@pageend";
                parm = new SqlParameter[]{
                new SqlParameter("@username",username),
                new SqlParameter("@game", t),
                new SqlParameter("@start",time1S),
                new SqlParameter("@end",time2S),
                new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
                new SqlParameter("@pageend", nowpagenum*pagesize)
            };
                dic.Add("dt", Helper.Read_All_Data(sql, parm));

                // Unlike the agent listings, "dttotal" sums betamount, not ValidBetAmount,
                // together with netamount.
                sql = "select sum(betamount),sum(netamount)  from getapidata where username=@username and Game=@game and bettime between @start and @end";
                parm = new SqlParameter[]{
                new SqlParameter("@username",username),
                new SqlParameter("@game",t),
                new SqlParameter("@start",time1S),
                new SqlParameter("@end",time2S)
            };
                dic.Add("dttotal", Helper.Read_All_Data(sql, parm));
                return dic;

            }
            else return null;

        }
        /// <summary>
        /// Reads a single day by passing the same day string as start and end, so the range becomes
        /// that day's 00:00:00 to 23:59:59.
        /// </summary>
        public Dictionary<string, object> ReadDataList_User(int pagesize, int nowpagenum, string time, string username, short t)
        {
            return ReadDataList_User(pagesize, nowpagenum, time, time, username, t);
        }
        /// <summary>
        /// 读取所有游戏汇总信息
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="username"></param>
        /// <param name="gametype"></param>
        /// <returns></returns>
        public DataTable ReadDataListToReport(string starttime, string endtime, string username, short gametype)
        {
            string time1 = starttime + " 00:00:00";
            string time2 = endtime + " 23:59:59";

            DataTable dt = new DataTable();

            // A null or empty user name gives every user's summary; otherwise only that user is
            // grouped.
            if (username == null || username == "")
            {
                SqlParameter[] parm =
            {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@game",gametype)
            };


                // isnull turns empty sums into 0. The columns are A (bet total), B (net total), C
                // (valid bet total) and E (row count), and rows are sorted by A descending. The
                // join keeps only users present in usertable.
                dt = Helper.Read_All_Data(@"select a.username,b.myname,isnull(sum(betamount),0)as A,isnull(sum(netamount),0)as B,isnull(sum(ValidBetAmount),0)as C,count(a.id)as E from getapidata as a,usertable as b where a.username=b.username and bettime between @start and @end and game=@game group by a.username,b.myname order by A DESC", parm);
            }

            else
            {
                SqlParameter[] parm =
                {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@game",gametype),
                   new SqlParameter("@username",username)
                };
                dt = Helper.Read_All_Data(@"select a.username,b.myname,isnull(sum(betamount),0)as A,isnull(sum(netamount),0)as B,isnull(sum(ValidBetAmount),0)as C,count(a.id)as E from getapidata as a,usertable as b where a.username=b.username and bettime between @start and @end and game=@game and a.username=@username group by a.username,b.myname order by A DESC", parm);
            }

            // The table is returned as Helper produced it, with no check for null or empty.
            return dt;
        }
        /// <summary>
        /// 按平台汇总会员输赢
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="username">为空查询全部会员</param>
        /// <returns></returns>
        public List<userList> ReadDataListToWaterReport(string starttime, string endtime, string username)
        {
            string time1 = starttime + " 00:00:00";
            string time2 = endtime + " 23:59:59";
            List<userList> list = new List<userList>();
            // The left join keeps every api_code row with ifexist=1 and is_open=1, even when the
            // player has no bets there. Such rows get summ 0, and the queried name fills the
            // username column through ISNULL. Bets are matched on PlayerName, not UserName, and
            // the subquery alias is spelled usernmae.
            string sqlnet = "select api_name,api_mainname,api_reserve,ISNULL(usernmae,@username)as 'username',ISNULL(Sumamount,0)as'summ' from (select api_name,api_mainname,api_reserve  from  api_code where ifexist=1  and is_open=1)a left join (select Max(PlayerName) as'usernmae', PlatformType, Sum(NetAmount) as'Sumamount' from getapidata where PlayerName = @username and  BetTime BETWEEN convert(varchar(20),@start, 120) AND convert(varchar(20), @end, 120) group by(PlatformType))b on b.PlatformType = a.api_name order by(a.api_reserve) asc";
            // With a user name there is exactly one userList entry; otherwise one is built per
            // distinct player.
            if (!string.IsNullOrEmpty(username))
            {
                SqlParameter[] parm =
                {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@username",username)
                };
                DataTable dt = Helper.Read_All_Data(sqlnet, parm);
                if (dt != null)
                {
                    // Each result row becomes a UserNetList holding platform codes, player name
                    // and the summed net amount as a double; the rows come sorted by api_reserve.
                    List<UserNetList> netlist = new List<UserNetList>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        UserNetList n = new UserNetList();
                        n.api_mainname = dr["api_mainname"].ToString();
                        n.api_name = dr["api_name"].ToString();
                        n.username = dr["username"].ToString();
                        n.summ = Convert.ToDouble(dr["summ"]);
                        netlist.Add(n);
                    }
                    userList u = new userList();
                    u.UserNetList1 = netlist;
                    list.Add(u);
                }
                else
                {
                    // A null table here makes the whole result null, not an empty list.
                    list = null;
                }
            }
            else
            {
                // Lists each distinct PlayerName with bets in the range; the per-platform query
                // then runs once for each of them.
                string sql = "select PlayerName from getapidata where BetTime BETWEEN convert(varchar(20),@start,120) AND convert(varchar(20),@end,120) group by PlayerName";
                SqlParameter[] parm =
                {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2)
                };
                DataTable dtuser = Helper.Read_All_Data(sql, parm);
                if (dtuser != null)
                {
                    // One database round trip is made per player.
                    foreach (DataRow player in dtuser.Rows)
                    {
                        // The parameters are rebuilt for each player, so the shared sqlnet text is
                        // reused with that player's name.
                        parm = new SqlParameter[]{
                           new SqlParameter("@start",time1),
                           new SqlParameter("@end",time2),
                           new SqlParameter("@username",player["PlayerName"])
                        };
                        // A null table for one player skips that player only; the loop goes on
                        // with the others.
                        DataTable dt = Helper.Read_All_Data(sqlnet, parm);
                        if (dt != null)
                        {
                            List<UserNetList> netlist = new List<UserNetList>();
                            userList u = new userList();
                            foreach (DataRow dr in dt.Rows)
                            {
                                UserNetList n = new UserNetList();
                                n.api_mainname = dr["api_mainname"].ToString();
                                n.api_name = dr["api_name"].ToString();
                                n.username = dr["username"].ToString();
                                n.summ = Convert.ToDouble(dr["summ"]);
                                netlist.Add(n);
                                // This assignment repeats on every row but always sets the same
                                // list, so the userList ends up holding all of this player's rows.
                                u.UserNetList1 = netlist;
                            }
                            list.Add(u);
                        }
                    }
                }
                else
                {
                    // A null player list makes the result null, matching the single-user branch.
                    list = null;
                }
            }
            return list;
        }
        /// <summary>
        /// 游戏反水
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="username"></param>
        /// <param name="gametype"></param>
        /// <returns></returns>
        public Dictionary<string, DataTable> ReadFsDataListToReport(string starttime, string endtime, string username, short gametype)
        {
            string time1 = starttime + " 00:00:00";
            string time2 = endtime + " 23:59:59";

            DataTable dt = new DataTable();
            DataTable dt1 = new DataTable();
            Dictionary<string, DataTable> dicto = new Dictionary<string, DataTable>();
            string sql = "";
            // sql1 lists row ids and flags instead of sums; its parameter is named @ReGameType, so
            // it needs its own parameter array.
            string sql1 = " select id,ReGameType,ReFlag,UserName from getapidata where bettime between @start and @end and reflag=0 and ReGameType=@ReGameType ";
            if (username == null || username == "")
            {
                // Filters on ReGameType and not Game, and keeps only reflag=0 rows, so rows
                // already flagged drop out of the sums.
                sql = "select a.username,b.myname,sum(betamount)as A,sum(netamount)as B,sum(ValidBetAmount)as C,count(a.id)as E from getapidata as a,usertable as b where a.username=b.username and bettime between @start and @end and ReGameType=@game and reflag=0 group by a.username,b.myname order by A DESC";
                SqlParameter[] parm =
            {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@game",gametype)
            };
                dt = Helper.Read_All_Data(sql, parm);
                // The parameter array is rebuilt for sql1 because that query uses @ReGameType
                // instead of @game.
                parm = new SqlParameter[]{
                    new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                    new SqlParameter("@ReGameType", gametype)
                 };
                dt1 = Helper.Read_All_Data(sql1, parm);
            }

            else
            {

                // The same aggregation as above, narrowed to one user.
                sql = " select a.username,b.myname,sum(betamount)as A,sum(netamount)as B,sum(ValidBetAmount)as C,count(a.id)as E from getapidata as a,usertable as b where a.username=b.username and bettime between @start and @end" +
                    " and ReGameType=@game and a.username=@username and reflag=0 group by a.username,b.myname order by A DESC";
                SqlParameter[] parm =
          {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@game",gametype),
                   new SqlParameter("@username",username)
            };
                dt = Helper.Read_All_Data(sql, parm);
                // The user filter is appended to sql1 so that "B" lists only the rows behind this
                // user's sums.
                sql1 += " and username=@username";
                parm = new SqlParameter[]
                {
                     new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                    new SqlParameter("@ReGameType", gametype),
                   new SqlParameter("@username",username)
                };
                dt1 = Helper.Read_All_Data(sql1, parm);
            }
            // The key "A" holds the sums and "B" holds the row list, in this fixed naming.
            dicto.Add("A", dt);
            dicto.Add("B", dt1);
            return dicto;
        }
        /// <summary>
        /// Chooses one of four stored procedures by username, agentid and type, and returns its
        /// result. starttime and endtime must not be null, since their Length is read.
        /// </summary>
        public DataTable SelectfsAll(string starttime, string endtime, string username, int agentid = 0, string type = "hy")
        {
            string sql = "";
            string time1 = starttime + " 00:00:00";
            string time2 = endtime + " 23:59:59";

            // A string longer than 10 characters is taken to carry its own time and is used as
            // given; a bare day string is widened to the whole day.
            if (starttime.Length > 10)
            {
                time1 = starttime;
            }
            if (endtime.Length > 10)
            {
                time2 = endtime;
            }
            SqlParameter[] parm;
            // The checks run in order. An empty user, agentid 0 and type "hy" together select
            // ptviewproc2 with the date range only.
            if (username == "" && agentid == 0 && type == "hy")
            {
                sql = "exec ptviewproc2 @start,@end";
                parm = new SqlParameter[]{
                 new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                              };
            }
            else if (agentid != 0 && type == "hy")
            {
                // Any non-zero agentid with type "hy" goes to ptviewproc3, whatever the user name.
                sql = "exec ptviewproc3 @start,@end,@agentid";
                parm = new SqlParameter[]{
                 new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@agentid",agentid)
                              };
            }
            else if (username == "" && type == "agent")
            {
                // Type "agent" with an empty user name runs agentptviewproc2 over the date range.
                sql = "exec agentptviewproc2 @start,@end";
                parm = new SqlParameter[]{
              new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                              };
            }
            else if (username != "" && type == "agent")
            {
                // Type "agent" with a user name runs ptviewproc1 for that user.
                sql = "exec ptviewproc1 @start,@end,@username";
                parm = new SqlParameter[]{
              new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@username",username)
                              };
            }
            else
            {
                // Everything else also runs ptviewproc1. For example, type "hy", agentid 0 and
                // username "x" reach it, and so does a null username, since null is neither equal
                // to "" nor caught earlier.
                sql = "exec ptviewproc1 @start,@end,@username";
                parm = new SqlParameter[]{
              new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@username",username)
                              };
            }

            // The procedure's first result set comes back as a DataTable.
            return Helper.Read_All_Data(sql, parm);

        }
        /// <summary>
        /// Like ReadFsDataListToReport, but across every ReGameType: "A" groups by user and
        /// ReGameType and "B" lists the unflagged rows.
        /// </summary>
        public Dictionary<string, DataTable> ReadFsDataListToReportOne(string starttime, string endtime, string username)
        {
            string time1 = starttime + " 00:00:00";
            string time2 = endtime + " 23:59:59";
            Dictionary<string, DataTable> dic = new Dictionary<string, DataTable>();
            DataTable dt = new DataTable();
            DataTable dt1 = new DataTable();
            // The CASE gives a display label for ReGameType codes 1 to 6 and '无' for any other
            // value. The statement is finished below with the WHERE and GROUP BY clauses chosen by
            // branch.
            string sql = "  select ReGameType,case when ReGameType = 1 then '视讯' when ReGameType = 2 then '彩票' when ReGameType = 3 then '电子' when ReGameType = 4 then '体育' when ReGameType = 5 then '棋牌' when ReGameType = 6 then '捕鱼' " +
                "   else '无' end as ReGameTypeName,a.username,b.myname,sum(betamount)as A,sum(netamount)as B,sum(ValidBetAmount)as C,count(a.id)as E from getapidata as a,usertable as b ";
            // The base row list covers all unflagged rows in the range; a user filter may be
            // appended below.
            string sql1 = " select id,ReGameType,ReFlag,UserName from getapidata where bettime between @start and @end and reflag=0 ";
            if (username == null || username == "")
            {
                // Grouping adds ReGameType, so a user with bets in three categories gets three
                // rows.
                sql += "where a.username=b.username  and bettime between @start and @end  and reflag=0 group by a.username,b.myname,ReGameType order by A DESC;";
                SqlParameter[] parm =
            {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
            };


                dt = Helper.Read_All_Data(sql, parm);
                parm =new SqlParameter[]{
                    new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                 };
                dt1 = Helper.Read_All_Data(sql1, parm);
            }

            else
            {


                // The same completion, with an extra a.username filter for the single-user case.
                sql += "where a.username=b.username  and bettime between @start and @end and a.username=@username and reflag=0 group by a.username,b.myname,ReGameType order by A DESC;";
                SqlParameter[] parm =
                {
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@username",username)
                };
                dt = Helper.Read_All_Data(sql, parm);
                // The user filter is appended to the row list so that "B" matches "A".
                sql1 += " and username=@username";
                parm = new SqlParameter[]{
                    new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
                   new SqlParameter("@username",username)
                 };
                dt1 = Helper.Read_All_Data(sql1, parm);
            }
            // The keys are "A" for the summary and "B" for the row list, the same as in
            // ReadFsDataListToReport.
            dic.Add("A", dt);
            dic.Add("B", dt1);
            return dic;
        }


        /// <summary>
        /// Returns the bill number of the newest row for a fixed game and platform code, or "0"
        /// when there is none.
        /// </summary>
        public static string ReadMgLastData()
        {
            string returndata = "0";
            // order by id DESC with top 1 picks the row inserted last, not the one with the latest
            // BetTime.
            DataTable dt = Helper.Read_All_Data("select top 1 billno from getapidata where game=3 and platformtype='MG' order by id DESC", new SqlParameter[] { });
            // The value is read only when exactly one row comes back, so a null or empty table
            // keeps the default.
            if (dt != null && dt.Rows.Count == 1)
            {
                returndata = dt.Rows[0]["billno"].ToString();
            }
            return returndata;
        }
        /// <summary>
        /// The same pattern with a different fixed filter; the default here is "" rather than "0".
        /// </summary>
        public static string ReadOGLastData()
        {
            string returndata = "";
            DataTable dt = Helper.Read_All_Data("select top 1 billno from getapidata where game=8 and platformtype='OG' order by id DESC", new SqlParameter[] { });
            if (dt != null && dt.Rows.Count == 1)
            {
                returndata = dt.Rows[0]["billno"].ToString();
            }
            return returndata;
        }
        /// <summary>
        /// The same pattern again, with its own fixed filter and a default of "".
        /// </summary>
        public static string ReadQpLastData()
        {
            string returndata = "";
            DataTable dt = Helper.Read_All_Data("select top 1 billno from getapidata where game=5 and platformtype='QP' order by id DESC", new SqlParameter[] { });
            if (dt != null && dt.Rows.Count == 1)
            {
                returndata = dt.Rows[0]["billno"].ToString();
            }
            return returndata;
        }
        /// <summary>
        /// 更新表
        /// </summary>
        public static bool UpdateData(string billno, float netamount, float validbetamount, MODEL.GetApiData.GameBigName t)
        {

            // Only NetAmount and ValidBetAmount change; status is left as it is, unlike the update
            // path in AddData.
            string sql = "update getapidata set NetAmount=@netamount,ValidBetAmount=@validbetamount where BillNo=@billno and Game=@game";
            SqlParameter[] parm =
            {
                new SqlParameter("@netamount",netamount),
                new SqlParameter("@validbetamount",validbetamount),
                new SqlParameter("@billno",billno),
                new SqlParameter("@game", (short)t)
            };

            return Helper.Execute_Data(sql, parm);
        }
        /// <summary>
        /// Does the same as the overload above and also stores final_score in BetContent.
        /// </summary>
        public static bool UpdateData(string billno, float netamount, float validbetamount, string final_score,MODEL.GetApiData.GameBigName t)
        {

            // The order of the parameters does not matter to SqlClient, because they are bound by
            // name.
            string sql = "update getapidata set NetAmount=@netamount,ValidBetAmount=@validbetamount,BetContent=@final_score where BillNo=@billno and Game=@game";
            SqlParameter[] parm =
            {
                new SqlParameter("@netamount",netamount),
                            new SqlParameter("@final_score",final_score),
                new SqlParameter("@validbetamount",validbetamount),
                new SqlParameter("@billno",billno),
                new SqlParameter("@game", (short)t)
            };

            return Helper.Execute_Data(sql, parm);
        }
        /// <summary>
        /// 游戏反水状态
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="username"></param>
        /// <param name="gametype"></param>
        /// <returns></returns>
        public DataTable UpdateFsDataStatus(string starttime, string endtime, string username, short gametype)
        {
            string time1 = starttime + " 00:00:00";
            string time2 = endtime + " 23:59:59";
            SqlParameter[] parm = new SqlParameter[]{
               new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
               new SqlParameter("@game",gametype),
               new SqlParameter("@username",username)
            };
            // The reflag=0 condition makes a second run change nothing; the UPDATE is sent through
            // Read_All_Data and its table is returned.
            return Helper.Read_All_Data(@"update getapidata set reflag=1 where username=@username and bettime between @start and @end and ReGameType=@game and reflag=0", parm);
        }
        /// <summary>
        /// Flags a user's unflagged rows in every ReGameType; the start and end strings may be day
        /// strings or full timestamps.
        /// </summary>
        public bool UpdateFsDataStatus1(string starttime, string endtime, string username)
        {
            string time1 = starttime;
            string time2 = endtime;
            // Only strings of 10 characters or fewer are widened, so a full timestamp is used as
            // given, matching the rule in SelectfsAll.
            if (starttime.Length <= 10)
            {
                time1 = starttime + " 00:00:00";
            }
            if (endtime.Length <= 10)
            {
                time2 = endtime + " 23:59:59";
            }
            SqlParameter[] parm = new SqlParameter[]{
               new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2),
               new SqlParameter("@username",username)
            };
            // No ReGameType filter here, so one call flags every category in the range.
            return Helper.Execute_Data(@"update getapidata set reflag=1 where username=@username and bettime between @start and @end  and reflag=0", parm);

        }
        /// <summary>
        /// 更新游戏领取标记
        /// </summary>
        /// <param name="id"></param>
        public void UpdateGetApiDataFlag(string id)
        {
            // A null string is treated as empty, and empty pieces are dropped. For example, "5,
            // 9,,12" splits into "5", " 9" and "12".
            string[] ids = (id ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> names = new List<string>();
            List<SqlParameter> parm = new List<SqlParameter>();
            for (int i = 0; i < ids.Length; i++)
            {
                // Each id gets its own parameter (@id0, @id1, ...), so the IN list is built only
                // from parameter names.
                names.Add("@id" + i);
                parm.Add(new SqlParameter("@id" + i, ids[i].Trim()));
            }
            // For "5, 9,,12" the text becomes "id in (@id0,@id1,@id2)", with the trimmed values 5,
            // 9 and 12 bound to them.
            string sql = "update getapidata set reflag = 1  where id in (" + string.Join(",", names) + ")";
            // The result of Execute_Data is discarded, so callers cannot tell whether any row
            // changed.
            Helper.Execute_Data(sql, parm.ToArray());

        }

		/// <summary>
		/// 获取代理反水信息
		/// </summary>
		/// <returns></returns>
		public DataSet GetAgentfs(string name,string start,string end)
		{
			// The dates are widened in place, since the batch below compares them with BETWEEN.
			start = start + " 00:00:00";
			end = end + " 23:59:59";
			// The batch reads the agent's id and agentgradeid. A grade of 0 selects the default
			// usertype 2 row; any other grade selects the row with that id. If no user matches,
			// @gradeid stays NULL, the IF test is not true, and the else branch matches no row.
			string sql = @"declare @gradeid int declare @id int"
+" select @id = id, @gradeid = agentgradeid from usertable where username = @username"
+"	if (@gradeid = 0)"
+"	select* from cutproportion where usertype = 2"
+"   and is_default = 0"
+" else"
+"	select* from cutproportion where usertype = 2"
+"   and id = @gradeid"
+"	select* from getapidata where bettime between @start and @end and  UserName in (select username from usertable where agentid = @id)";
				// The parameter names must match the variables used in the batch text; @gradeid
				// and @id are declared inside the batch itself.
				SqlParameter[] parm = new SqlParameter[] {
			new SqlParameter("@username",name),
				   new SqlParameter("@start",start),
				   new SqlParameter("@end",end)
				};
			// Helper.Query is used here, not Read_All_Data, so each SELECT that runs comes back as
			// a separate table.
			return Helper.Query(sql, parm);
		}


		/// <summary>
		/// 通过日期范围获取代理会员流水、盈亏
		/// <para>查询getapidata</para>
		/// </summary>
		/// <param name="username">会员名</param>
		/// <param name="starttime"></param>
		/// <param name="endtime"></param>
		/// <returns></returns>
		public DataTable GetValiWin(string username, string starttime, string endtime)
        {
            string time1 = starttime + " 00:00:00";
            string time2 = endtime + " 23:59:59";
            // Each value is converted to decimal(16,3) before summing, and isnull gives 0 when
            // nothing matches. An aggregate without GROUP BY always returns exactly one row.
            string sql = "select isnull(sum(convert(decimal(16,3),ValidBetAmount)),0),isnull(SUM(convert(decimal(16,3),NetAmount)),0) from getapidata" +
                " where   BetTime>=@start and BetTime<= @end and UserName = @username";
            SqlParameter[] parm = new SqlParameter[] {
                   new SqlParameter("@username",username),
                   new SqlParameter("@start",time1),
                   new SqlParameter("@end",time2)
                };
            // The two unnamed columns are read by position: 0 holds the valid bet total and 1 the
            // net total.
            return Helper.Read_All_Data(sql,parm);
        }
    }
}
