/*
 * Reads and writes the moneydata ledger table, and joins it to usertable for per-user and
 * per-agent reports. Most methods bind SqlParameters and hand the SQL to Helper, which runs it.
 * The bool-returning writes pass back Helper.Execute_Data's result, and the reads pass back its
 * DataTable. ExecPayReturnSQL and ReturnMoneyTran each send one T-SQL batch that looks for a
 * duplicate under update and hold locks. That batch then either records a status-2 row, or records
 * a status-1 row and raises mymoney, and commits or rolls back as one transaction.
 * GetAgentUserReport alone builds its SQL by concatenation, and it passes every value through
 * EscapeSqlLiteral.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using MODEL;

namespace DAL
{
    public class Moneydata
    {
        /// <summary>
        /// Inserts one ledger row from the model. A null Beizhu on the passed model is first
        /// replaced with an empty string, so the caller's object is changed.
        /// </summary>
        public bool add_data(MODEL.Moneydata m)
        {
            if(m.Beizhu==null)
            {
                m.Beizhu = "";
            }
            string sql = "insert into moneydata(username,moneynum,moneytype,billno,beizhu) values(@username,@moneynum,@moneytype,@billno,@beizhu)";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",m.Username),
            new SqlParameter("@moneynum",m.Moneynum),
            new SqlParameter("@moneytype",m.Moneytype),
            new SqlParameter("@billno",m.Billno),
            new SqlParameter("@beizhu",m.Beizhu)
            };
            return Helper.Execute_Data(sql, spm);
        }

        /// <summary>
        /// Credits a payment: the batch records the bill and adds money to mymoney, unless the bill
        /// number already has a row. With a positive song it also records and credits a bonus under
        /// songOrderNumber. Example: money 100 and song 20 on a new bill give two status-1 rows and
        /// raise mymoney by 120. On a repeated bill the batch adds one status-2 row and mymoney is
        /// unchanged.
        /// </summary>
        public void ExecPayReturnSQL(string username, int money, string orderNumber, MODEL.Moneydata.MoneyType moneyType,
            int song, MODEL.Moneydata.MoneyType songtype, string songOrderNumber,string beizhu)
        {
            // Enum values are sent as their underlying int, the form in which the other queries
            // here compare moneytype.
            int moneyInt = (int)moneyType;

            int songInt=(int)songtype;
            
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" BEGIN TRAN Tran_Money  "); //开启事务
            // @tran_error collects the @@ERROR of each statement, and any non-zero total leads to
            // the rollback branch at the end.
            strSql.Append(" DECLARE @tran_error int; "); //错误变量
            strSql.Append(" SET @tran_error = 0; "); //初始为0，不报错
            strSql.Append(" BEGIN TRY  ");

            // This duplicate check counts rows of any status for the bill number, so an earlier
            // failed or pending row also sends the order down the duplicate branch. Its locks are
            // held to the end of the transaction, so a second callback for the same bill waits
            // here and then takes the duplicate branch.
            strSql.Append(" IF (select COUNT(*) from  moneydata with (updlock, holdlock) where billno = @billno) > 0  ");
            strSql.Append(" BEGIN ");

            strSql.Append(" INSERT INTO moneydata(username,moneynum,moneytype,billno,inputtime,beizhu,moneystatus) ");
            // The duplicate row keeps the amount but has status 2 and a remark prefixed with a
            // fixed note. No balance update follows it, so the bill is logged a second time
            // without a second credit.
            strSql.Append(" VALUES(@username,@money,@moneytype,@billno,GETDATE(),'已处理的异常：' + @beizhu,2); ");
            // @@ERROR must be read straight after the statement it checks, because the next
            // statement resets it.
            strSql.Append(" SET @tran_error = @tran_error + @@ERROR; "); //累加是否有错执行语句。

            strSql.Append(" END ");
            strSql.Append(" ELSE ");
            strSql.Append(" BEGIN ");

            strSql.Append(" INSERT INTO moneydata(username,moneynum,moneytype,billno,inputtime,beizhu,moneystatus) ");
            strSql.Append(" VALUES(@username,@money,@moneytype,@billno,GETDATE(),@beizhu,1); ");
            strSql.Append(" SET @tran_error = @tran_error + @@ERROR; "); //累加是否有错执行语句。

            // The ledger row and the balance change sit in one transaction, so a failure in either
            // one leaves neither in place.
            strSql.Append(" UPDATE usertable SET mymoney = mymoney + @money WHERE username = @username; ");
            strSql.Append(" SET @tran_error = @tran_error + @@ERROR; ");

            // The bonus SQL is appended only when song is positive. @song and @songtype are still
            // bound either way, and are simply unused otherwise.
            if(song>0)
            {
                strSql.Append(" INSERT INTO moneydata(username,moneynum,moneytype,billno,inputtime,beizhu,moneystatus) ");
                // The bonus row carries its own bill number, @songbillno, so the duplicate check
                // on @billno does not look at it.
                strSql.Append(" VALUES(@username,@song,@songtype,@songbillno,GETDATE(),'转账入款-赠送彩金',1); ");
                strSql.Append(" SET @tran_error = @tran_error + @@ERROR; "); //累加是否有错执行语句。

                strSql.Append(" UPDATE usertable SET mymoney = mymoney + @song WHERE username = @username; ");
                strSql.Append(" SET @tran_error = @tran_error + @@ERROR;		");
            }

            strSql.Append(" END ");

            strSql.Append(" END TRY ");
            // Errors raised inside TRY jump here, and adding 1 forces the rollback branch even
            // though no @@ERROR value was captured for them.
            strSql.Append(" BEGIN CATCH ");
            strSql.Append(" PRINT '出现异常，错误编号：' + convert(varchar,error_number()) + ',错误消息：' + error_message() ");
            strSql.Append(" SET @tran_error = @tran_error + 1 ");
            strSql.Append(" END CATCH ");

            //判断，如果@tran_error > 0 回滚，否则就提交
            strSql.Append(" IF(@tran_error > 0) ");
            strSql.Append(" BEGIN ");
            strSql.Append(" ROLLBACK TRAN; ");
            // RAISERROR runs after ROLLBACK, so the error is reported with no transaction left
            // open.
            strSql.Append(" RAISERROR('转账失败，取消交易!', 16, 1); ");
            strSql.Append(" END ");
            strSql.Append(" ELSE ");
            strSql.Append(" BEGIN ");
            strSql.Append(" COMMIT TRAN; ");
            strSql.Append(" PRINT '转账成功!'; ");
            strSql.Append(" END ");

            // Null strings are bound as empty strings, because SqlClient sends no value at all for
            // a parameter whose Value is null.
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",username ?? ""),
            new SqlParameter("@money",money),
            new SqlParameter("@moneytype",moneyInt),
            new SqlParameter("@billno",orderNumber ?? ""),
            new SqlParameter("@beizhu",beizhu ?? ""),
            new SqlParameter("@song",song),
            new SqlParameter("@songtype",songInt),
            new SqlParameter("@songbillno",songOrderNumber ?? "")
            };
            // The batch handles duplicates itself, so the caller gets no result and cannot tell a
            // credit from a skipped duplicate. A failed batch is rolled back and raises an error,
            // which reaches the caller as an exception.
            Helper.Execute_Data(strSql.ToString(), spm);
        }

        /// <summary>
        /// Turns any string into a T-SQL expression with no quotes in it. Encoding.Unicode gives
        /// the UTF-16LE bytes, BitConverter writes them as hex pairs joined by dashes, and the
        /// dashes are removed. CAST of that binary literal to nvarchar then reads the same text
        /// back. Example: "ab" becomes bytes 61 00 62 00, so the result is CAST(0x61006200 AS
        /// nvarchar(max)). Null is treated as an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(value ?? "");
            return "CAST(0x" + BitConverter.ToString(bytes).Replace("-", "") + " AS nvarchar(max))";
        }

        public System.Data.DataTable GetAgentUserReport(string user, string starttime, string endtime, string usernametype, string username)
        {
            // The day strings get start and end times so the range covers both whole days. CONVERT
            // style 120 parses that yyyy-mm-dd hh:mi:ss form.
            string safeStart = EscapeSqlLiteral(starttime + " 00:00:00");
            string safeEnd = EscapeSqlLiteral(endtime + " 23:59:59");
            string safeUser = EscapeSqlLiteral(user);
            string safeUsername = EscapeSqlLiteral(username);

            // Three report shapes: an empty username lists every user under the agent. A
            // usernametype other than "0" filters on usertable.myname, and "0" filters on
            // usertable.username.
            if (string.IsNullOrEmpty(username))
            {
                // The WHERE test on u.agentid drops bets with no matching usertable row, so the
                // left join acts as an inner join. If user matches no row, the subquery gives NULL
                // and no rows come back.
                string sql = " select count(*) as tcount,isnull(sum(betamount),0)as sum_betamount,isnull(sum(netamount),0)as sum_netamount,isnull(sum(ValidBetAmount),0)as sum_ValidBetAmount, t.username, u.myname as usert from getapidata t left join  usertable u on u.username = t.UserName where u.agentid = (select id from usertable where username=" + safeUser + ") and u.agentid <> 0   and BetTime BETWEEN CONVERT(datetime," + safeStart + ",120) AND CONVERT(datetime," + safeEnd + ",120) GROUP BY t.username,u.myname";
                return Helper.GetDataTable(sql, 120);
            }
            else if (usernametype != "0")
            {
                string sql = "select count(*) as tcount,isnull(sum(betamount),0)as sum_betamount,isnull(sum(netamount),0)as sum_netamount,isnull(sum(ValidBetAmount),0)as sum_ValidBetAmount, t.username, u.myname as usert  from getapidata t  left join  usertable u on  u.username = t.UserName  where u.agentid = (select id from usertable where username=" + safeUser + ") and u.agentid <> 0   and u.myname=" + safeUsername + " and BetTime BETWEEN CONVERT(datetime," + safeStart + ",120) AND CONVERT(datetime," + safeEnd + ",120)  GROUP BY t.username,u.myname,u.username";
                return Helper.GetDataTable(sql, 120);
            }
            else
            {
                string sql = " select count(*) as tcount,isnull(sum(betamount),0)as sum_betamount,isnull(sum(netamount),0)as sum_netamount,isnull(sum(ValidBetAmount),0)as sum_ValidBetAmount, t.username , u.myname as usert from getapidata t left join  usertable u on  u.username = t.UserName where u.agentid = (select id from usertable where username=" + safeUser + ") and u.agentid <> 0   and u.username=" + safeUsername + " and BetTime BETWEEN CONVERT(datetime," + safeStart + ",120) AND CONVERT(datetime," + safeEnd + ",120)  GROUP BY t.username,u.myname,u.username";
                return Helper.GetDataTable(sql, 120);
            }
        }

        public System.Data.DataTable GetUserHKCount(string username, string time1, string time2)
        {
            // Counts only status-1 rows of moneytype 3 for the user in the given range. The bounds
            // are used as passed, with no times appended.
            string sql = "select count(*) from moneydata where moneystatus= 1 and  moneytype =3 and username=@username and inputtime BETWEEN convert(varchar(20),@start,120) AND convert(varchar(20),@end,120) ";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",username),
            new SqlParameter("@start",time1),
            new SqlParameter("@end",time2)
            };
            return Helper.Read_All_Data(sql, spm);
        }
        /// <summary>
        /// Sums status-1 amounts of one moneytype over whole days. SUM over no matching rows yields
        /// one row holding NULL, and its ToString gives an empty string. "0" comes back only when
        /// Read_All_Data returns null.
        /// </summary>
        public string GetUserMoneyDataSuesss(string time1, string time2, short type, string username)
        {
            string t = time1 + " 00:00:00";
            string et = time2 + " 23:59:59";
            string sql = "select sum(moneynum) from moneydata where username=@username and moneytype=@moneytype and inputtime between @start and @end and moneystatus = 1";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",username),
            new SqlParameter("@moneytype",type),
            new SqlParameter("@start",t),
            new SqlParameter("@end",et)
            };
            System.Data.DataTable dt = Helper.Read_All_Data(sql, spm);
            return dt != null ? dt.Rows[0][0].ToString() : "0";
        }

        public string GetUserMoneyDataNum(string time1, string time2, string username)
        {
            // Unlike the method above, this sums status-0 rows of every moneytype, and it uses the
            // bounds as given with no times added.
            string sql = "select sum(moneynum) from moneydata where username=@username  and inputtime between @start and @end and moneystatus =0";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",username),
            new SqlParameter("@start",time1),
            new SqlParameter("@end",time2)
            };
            System.Data.DataTable dt = Helper.Read_All_Data(sql, spm);
            return dt != null ? dt.Rows[0][0].ToString() : "0";
        }

        /// <summary>
        /// 查询订单号是否存在
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public bool read_billno_exists(string billno)
        {
            // Looks only for status-1 rows, so a bill that has only rows of other statuses is not
            // found here.
            string sql = "select id from moneydata where billno=@billno and moneystatus=1";
            SqlParameter[] spm = new SqlParameter[] {
            new SqlParameter("@billno",billno)
            };
            // Returns false when Read_All_Data gives back a table, and true when it returns null.
            return Helper.Read_All_Data(sql, spm) != null ? false : true;
        }
        public System.Data.DataTable ReadToUserMoneyInData(string username)
        {
            // The window is today by the server's local clock, from midnight to 23:59:59.
            string now = DateTime.Now.ToString("yyyy-MM-dd");
            string time1 = now + " 00:00:00";
            string time2 = now + " 23:59:59";
            // An aggregate with no GROUP BY returns exactly one row. q_count counts moneytype 7
            // rows, and z_money sums moneytype 1 and 2, with isnull giving 0 when there are none.
            string sql = "select count(case when moneytype=7 then id end)as q_count,isnull(sum(case when moneytype=1 or moneytype=2 then moneynum end),0)as z_money from moneydata where inputtime between @start and @end and moneystatus=1 and username=@username";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",username),
            new SqlParameter("@start",time1),
            new SqlParameter("@end",time2)
            };
            return Helper.Read_All_Data(sql, spm);
        }


        /// <summary>
        /// Follows the transaction pattern of ExecPayReturnSQL for moneytype 5, but it tests for a
        /// duplicate on the user and remark text, not on the bill number. If that user already has
        /// a type-5 row with the same beizhu, a status-2 row with the prefixed remark is added and
        /// the balance is left alone.
        /// </summary>
        public void ReturnMoneyTran(string username, int money, string billno, string beizhu)
        {
            string remark = "重复提交：" + beizhu;
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" BEGIN TRAN Tran_Money  "); //开启事务
            strSql.Append(" DECLARE @tran_error int;"); //错误变量
            strSql.Append(" SET @tran_error = 0;");
            strSql.Append(" BEGIN TRY ");
            strSql.Append(" if (select COUNT(*) from  moneydata with (updlock, holdlock) where moneytype = 5 and beizhu = @beizhu and username =@username) > 0 ");
            strSql.Append(" BEGIN");
            strSql.Append(" insert into moneydata(username,moneynum,moneytype,billno,inputtime,beizhu,moneystatus)");
            strSql.Append(" values(@username,@money,5,@billno,GETDATE(),@remark,2)");
            strSql.Append(" SET @tran_error = @tran_error + @@ERROR; ");
            strSql.Append(" END");
            strSql.Append(" ELSE");
            strSql.Append(" BEGIN");
            strSql.Append(" insert into moneydata(username,moneynum,moneytype,billno,inputtime,beizhu,moneystatus)");
            strSql.Append(" values(@username,@money,5,@billno,GETDATE(),@beizhu,1)");
            strSql.Append(" SET @tran_error = @tran_error + @@ERROR;");  //累加是否有错执行语句。
            strSql.Append(" UPDATE usertable SET mymoney = mymoney + @money WHERE username = @username;");
            strSql.Append(" SET @tran_error = @tran_error + @@ERROR;			");
            strSql.Append(" END ");
            strSql.Append(" END TRY ");
            strSql.Append(" BEGIN CATCH ");
            strSql.Append(" PRINT '出现异常，错误编号：' + convert(varchar,error_number()) + ',错误消息：' + error_message() ");
            strSql.Append(" SET @tran_error = @tran_error + 1 ");
            strSql.Append(" END CATCH ");

            //判断，如果@tran_error > 0 回滚，否则就提交
            strSql.Append(" IF(@tran_error > 0) ");
            strSql.Append(" BEGIN ");
            strSql.Append(" ROLLBACK TRAN; ");
            strSql.Append(" RAISERROR('转账失败，取消交易!', 16, 1); ");
            strSql.Append(" END ");
            strSql.Append(" ELSE ");
            strSql.Append(" BEGIN ");
            strSql.Append(" COMMIT TRAN; ");
            strSql.Append(" PRINT '转账成功!'; ");
            strSql.Append(" END ");

            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",username ?? ""),
            new SqlParameter("@money",money),
            new SqlParameter("@billno",billno ?? ""),
            new SqlParameter("@beizhu",beizhu ?? ""),
            new SqlParameter("@remark",remark)
            };
            Helper.Execute_Data(strSql.ToString(), spm);
        }

        /// <summary>
        /// 改变订单状态
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public bool update_bill_status(string billno)
        {
            // If the bill already has a status-1 row, its status-0 rows are marked 2. Otherwise
            // every row of the bill is set to 1. Only statuses change here, never mymoney.
            string sql = " if (select COUNT(*) from moneydata where billno=@billno AND  moneystatus = 1 ) > 0 " +
                           " BEGIN " +
                           " update moneydata set moneystatus=2 where billno=@billno and moneystatus=0 " +
                           " END " +
                           " ELSE  " +
                           " BEGIN " +
                           " update moneydata set moneystatus=1 where billno=@billno " +
                           " END ";


            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@billno",billno)
            };
            return Helper.Execute_Data(sql, spm);
        }

        public int Get_bill(string billno)
        {
            // Counts rows of every status for the bill.
            string sql = "select Count(*) from moneydata where billno=@billno ";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@billno",billno)
            };
            return Convert.ToInt32(Helper.Read_All_Data(sql, spm).Rows[0][0]);
        }

        public bool update_bill_statusFail(string billno)
        {
            // Marks every row of the bill as status 2, whatever its current status.
            string sql = "update moneydata set moneystatus=2 where billno=@billno";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@billno",billno)
            };
            return Helper.Execute_Data(sql, spm);
        }

        public Dictionary<string, object> user_read_moneydata(int pagesize, int nowpagenum, string time1, string time2, short type, string username)
        {

            string t = time1 + " 00:00:00";
            string et = time2 + " 23:59:59";
            // This first query fetches ids only so that their count can feed the page calculation.
            // The second query returns the page itself.
            string sql = "select id from moneydata where username=@username and moneytype=@moneytype and inputtime between @start and @end";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",username),
            new SqlParameter("@moneytype",type),
            new SqlParameter("@start",t),
            new SqlParameter("@end",et)
            };
            System.Data.DataTable dt = Helper.Read_All_Data(sql, spm);
            // When Read_All_Data returns null, the whole result is null, with no page object.
            if (dt != null)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                // Built from the row count: above one page the page numbers come from a
                // rounding-up division, and otherwise they are all 1.
                MODEL.PageObj p = new PageObj().Get_Page_Num(pagesize, nowpagenum, dt.Rows.Count);
                d.Add("page", p);
                // Rows are numbered newest first, and the page takes rows after @pagestart up to
                // and including @pageend. Example: pagesize 10 and page 3 give rows 21 to 30.
                string dsql = "select * from (select *,row_number() over(order by inputtime DESC) row from moneydata where username=@username and moneytype=@moneytype and inputtime between @start and @end) tab where tab.row>@pagestart and tab.row<=@pageend";
                spm = new SqlParameter[] { 
            new SqlParameter("@username",username),
            new SqlParameter("@moneytype",type),
            new SqlParameter("@start",t),
            new SqlParameter("@end",et),
            new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
            new SqlParameter("@pageend",nowpagenum*pagesize)
            };
                d.Add("dt", Helper.Read_All_Data(dsql, spm));
                return d;
            }
            else
                return null;
        }
        /// <summary>
        /// Single-day form: it passes the same day as start and end, so the range runs from that
        /// day's midnight to 23:59:59.
        /// </summary>
        public Dictionary<string, object> user_read_moneydata(int pagesize, int nowpagenum, string time, short type, string username)
        {
            return user_read_moneydata(pagesize, nowpagenum, time, time, type, username);
        }

        public System.Data.DataTable UserAgentReadMoneyReport(int agentid, string starttime, string endtime)
        {
            string t = starttime + " 00:00:00";
            string et = endtime + " 23:59:59";
            // Gives per-type counts and sums of status-1 rows for every user whose agentid is the
            // agent, or whose agentset holds the id between commas. For example, agentid 7 matches
            // an agentset of ",3,7,". Users with no rows in the range do not appear.
            string sql = "select a.username,b.myname,count(case when moneytype=7 then a.id end)as hbcs,count(case when moneytype=1 then a.id end)as ckcs,count(case when moneytype=2 then a.id end)as hkcs,count(case when moneytype=3 then a.id end)as tkcs,isnull(sum(case when moneytype=7 then moneynum else 0 end),0)as zhb,isnull(sum(case when moneytype=1 then moneynum else 0 end),0)as zck,isnull(sum(case when moneytype=2 then moneynum else 0 end),0)as zhk,isnull(sum(case when moneytype=3 then moneynum else 0 end),0)as ztk,isnull(sum(case when moneytype=4 then moneynum else 0 end),0)as zfs,isnull(sum(case when moneytype=5 then moneynum else 0 end),0)as zyh from moneydata as a,usertable as b where moneystatus=1 and a.username=b.username and inputtime between @start and @end and a.username in(select c.username from usertable as c where (agentid=@agentid or  agentset like'%,'+ convert(nvarchar(50),@agentid) +',%') ) group by a.username,b.myname";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@agentid",agentid),
            new SqlParameter("@start",t),
            new SqlParameter("@end",et),
            };
            return Helper.Read_All_Data(sql, spm);
        }


        public System.Data.DataTable GetZFS1(string username, string start, string end)
        {
            // Totals moneytype 4 amounts of every status for the users under the agent named by
            // username. Users match by agentid or by the comma-wrapped id in agentset, and ISNULL
            // turns an empty set into 0.
            string sql = "select ISNULL(sum(moneynum),0) from moneydata where moneytype=4 and inputtime >=@start and inputtime<=@end and username in (select username from usertable where agentid = (select id from usertable where username=@username) or agentset like '%,'+ convert(nvarchar(50),(select id from usertable where username=@username)) +',%') ";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",username),
            new SqlParameter("@start",start),
            new SqlParameter("@end",end)
            };
            return Helper.Read_All_Data(sql, spm);
        }
        public System.Data.DataTable GetLastFand(string username)
        {
            // Returns the user's newest status-1 moneytype-4 row whose remark contains the fixed
            // text, taken as top 1 ordered by inputtime descending.
            string sql = "select top 1 * from moneydata where  beizhu like '%代理返点%' and moneystatus=1 and username=@username  and moneytype = 4 order by inputtime desc";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",username)
            };
            return Helper.Read_All_Data(sql, spm);
        }
        
        /// <summary>
        /// Returns the status-1 sum for moneytypes 1 and 2, a comma, then the status-1 sum for
        /// moneytype 3, for example "500,200". Each part is "0" when its table is null.
        /// </summary>
        public string GetTotalMon(string name, string start, string end)
        {
            string sql1 = "select isnull(SUM(moneynum),0) from moneydata where username=@username and inputtime >=@start and inputtime<=@end  and moneytype in (1,2) and moneystatus=1";
            string sql2 = "select isnull(SUM(moneynum),0) from moneydata where username=@username and inputtime >=@start and inputtime<=@end  and moneytype = 3 and moneystatus=1";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@username",name),
            new SqlParameter("@start",start),
            new SqlParameter("@end",end)
            };
            DataTable dt1 = Helper.Read_All_Data(sql1, spm);
            spm = new SqlParameter[] { 
            new SqlParameter("@username",name),
            new SqlParameter("@start",start),new SqlParameter("@end",end)
            };
            DataTable dt2 = Helper.Read_All_Data(sql2, spm);
            return (dt1 == null ? "0," : dt1.Rows[0][0].ToString() + ",") + (dt2 == null ? "0" : dt2.Rows[0][0].ToString());
        }
    }
}
