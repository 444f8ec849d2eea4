/*
 * Reads and updates member money records in the moneydata table for the back office: pending
 * counts, single pending records, paged review lists, per-member report totals, today's totals,
 * status updates and a fee stored procedure. Every query goes through Helper, with values passed
 * as SqlParameter objects, and results come back as a DataTable, DataSet, dictionary or bool. Type
 * 3 together with types 99 to 110 is handled as one withdrawal group throughout. moneystatus 0
 * marks an unprocessed record, and status 1, the value the bill number update sets, is the only
 * status the report and today's totals count.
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
    /// 会员现金--增加，取款，人工出入款
    /// </summary>
    public class AdminMoneyData
    {
        /// <summary>
        /// 未处理总数 存款/提款
        /// </summary>
        /// <returns></returns>
        public static DataTable MoneyNotMakeCount()
        {
            // Returns one row with two unnamed columns that callers read by index: first the
            // number of pending type 2 records, then the number of pending records in the
            // withdrawal group. count skips the nulls the case expressions yield for other types.
            string sql = @"select count(case when moneytype=2 then id end),count(case when (moneytype=3 or moneytype=99 or moneytype=100 or moneytype=101 or moneytype=102 or moneytype=103 or moneytype=104 or moneytype=105 or moneytype=106 or moneytype=107 or moneytype=108 or moneytype=109 or moneytype=110) then id end) from moneydata where moneystatus=0";

            return Helper.Read_All_Data(sql);
        }

        /// <summary>
        /// 后台读取会员未处理的存取款
        /// </summary>
        /// <param name="readmakeid"></param>
        /// <returns></returns>
        public DataTable ReadMakeUserMoney(int readmakeid,int t)
        {
            List<SqlParameter> pList = new List<SqlParameter>() {
                new SqlParameter("@id",readmakeid)
            };
            // A record comes back only while it is still unprocessed, so an id that has already
            // been handled yields no row.
            string sql = "select * from moneydata where id=@id and moneystatus=0 ";
            // A t of 3 widens the match to the whole withdrawal group, while any other t must
            // equal the stored type exactly; for example, t=2 against a type 3 record finds
            // nothing.
            if (t == 3)
            {
                //只读取提款
                sql += " and moneytype in(3,99,100,101,102,103,104,105,106,107,108,109,110) ";
            }
            else
            {
                sql += " and moneytype = @moneytype";
                pList.Add(new SqlParameter("@moneytype", t));
            }
    
            return Helper.Read_All_Data(sql, pList.ToArray());
        }

        /// <summary>
        /// 后台读取会员存款取款信息  存款/提款审核 分页
        /// </summary>
        /// <param name="hkid">审核存款会员 id</param>
        /// <returns></returns>
        public Dictionary<string, object> ReadMoneyDataInfo(int hkid
             , int pagesize, int nowpagenum, string username, string starttime, string endtime, short t)
        {
            // Dates arrive as day strings, and padding them to the start and end of the day makes
            // the between range include the whole end day.
            string starttimeStr = starttime + " 00:00:00";
            string endtimeStr = endtime + " 23:59:59";

            // A positive hkid with t 2 looks up that single type 2 record directly, skipping the
            // date, username and status filters, and pairs it with a fixed one-page paging object.
            if (hkid > 0 && t == 2)
            {
                // 查询存款记录
                var pageobj = new PageObj().Get_Page_Num(1, 1, 1);
                string sqlHk = @"select * from (select a.*,b.myname,row_number() over(order by a.inputtime DESC) row from moneydata as a,usertable as b
where a.username=b.username and a.moneytype=2 and a.id=@id) tab";
                var hkParams = new[] {
                     new SqlParameter("@id",hkid)
                };
                DataTable dt_hk = Helper.Read_All_Data(sqlHk, hkParams);
                if (dt_hk != null)
                {
                    var hkDic = new Dictionary<string, object>() {
                            {"page",pageobj }
                        };
                    hkDic.Add("dt", dt_hk);
                    return hkDic;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                List<SqlParameter> pCList = new List<SqlParameter>();
                pCList.Add(new SqlParameter("@start", starttimeStr));
                pCList.Add(new SqlParameter("@end", endtimeStr));
                // The count query must carry the same filters as the page query below; otherwise
                // the paging built from allnum would not match the rows returned.
                string sqlCount = @"select count(a.id) from moneydata as a,usertable as b
where a.username=b.username and inputtime between @start and @end ";
                if (!string.IsNullOrEmpty(username))
                {
                    sqlCount += " and a.username=@username ";
                    pCList.Add(new SqlParameter("@username", username));
                }

                if (t == 3)
                {
                    //只读取提款
                    sqlCount += " and moneytype in(3,99,100,101,102,103,104,105,106,107,108,109,110) ";
                }
                else
                {
                    sqlCount += " and moneytype = @moneytype";
                    pCList.Add(new SqlParameter("@moneytype", t));
                }

                var pC = pCList.ToArray();
                DataTable dtcount = Helper.Read_All_Data(sqlCount, pC);
                int allnum = Convert.ToInt32(dtcount.Rows[0][0]);
                //有数据
                if (allnum > 0)
                {
                    // Paging info is computed from the total before the rows are fetched, and the
                    // returned dictionary always holds the keys page and dt.
                    var pageobj = new PageObj().Get_Page_Num(pagesize, nowpagenum, allnum);
                    var reDic = new Dictionary<string, object>() {
                            {"page",pageobj }
                        };

                    DataTable dt;
                    List<SqlParameter> pList = new List<SqlParameter>();
                    pList.Add(new SqlParameter("@start", starttimeStr));
                    pList.Add(new SqlParameter("@end", endtimeStr));
                    // row_number starts at 1, so rows in the range (start, end] form the page:
                    // pagesize 20 and page 3 give 40 and 60, which selects rows 41 to 60, newest
                    // first.
                    pList.Add(new SqlParameter("@pagestart", (nowpagenum - 1) * pagesize));
                    pList.Add(new SqlParameter("@pageend", (nowpagenum * pagesize)));
                    string sql = @"select * from(select a.*,b.myname,row_number() over(order by a.inputtime DESC) row from moneydata as a,usertable as b 
where a.username = b.username and a.inputtime between @start and @end ";
                    if (!string.IsNullOrEmpty(username))
                    {
                        sql += " and a.username=@username ";
                        pList.Add(new SqlParameter("@username", username));
                    }

                    if (t == 3)
                    {
                        //只读取提款
                        sql += " and a.moneytype in(3,99,100,101,102,103,104,105,106,107,108,109,110) ";
                    }
                    else
                    {
                        sql += " and a.moneytype = @moneytype ";
                        pList.Add(new SqlParameter("@moneytype", t));
                    }

                    // The filters sit inside the subquery, ahead of this outer condition, so
                    // row_number numbers only the filtered rows.
                    sql += ") tab where tab.row > @pagestart and tab.row <= @pageend";
                    var p = pList.ToArray();

                    dt = Helper.Read_All_Data(sql, p);

                    reDic.Add("dt", dt);
                    return reDic;
                }
                else
                {
                    // When nothing matches, the method returns null rather than an empty
                    // dictionary, so callers must check for it.
                    return null;
                }
            }

        }

        /// <summary>
        /// 后台会员存款取款统计表 
        /// </summary>
        /// <param name="username"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public DataTable ReadMoneyDataReportAll(string username, string starttime, string endtime)
        {
            string starttimeStr = starttime + " 00:00:00";
            string endtimeStr = endtime + " 23:59:59";
            // Sums and counts per member, one column per type, over status 1 records in the date
            // range; the withdrawal group is folded into ztk and tkcs, and isnull turns a null sum
            // into 0.
            string sql = @"select a.username,b.myname,b.is_agent,
isnull(sum(case when moneytype=1 then moneynum else 0 end),0)as zck,
isnull(sum(case when moneytype=2 then moneynum else 0 end),0)as zhk,
isnull(sum(case when (moneytype=3 or moneytype=99 or moneytype=100 or moneytype=101 or moneytype=102 or moneytype=103 or moneytype=104 or moneytype=105 or moneytype=106 or moneytype=107 or moneytype=108 or moneytype=109 or moneytype=110) then moneynum else 0 end),0)as ztk,
isnull(sum(case when moneytype=4 then moneynum else 0 end),0)as zfs,
isnull(sum(case when moneytype=5 then moneynum else 0 end),0)as zyh,
isnull(sum(case when moneytype=7 then moneynum else 0 end),0)as zhb,
count(case when moneytype=1 then a.id end)as ckcs,
count(case when moneytype=2 then a.id end)as hkcs,
count(case when (moneytype=3 or moneytype=99 or moneytype=100 or moneytype=101 or moneytype=102 or moneytype=103 or moneytype=104 or moneytype=105 or moneytype=106 or moneytype=107 or moneytype=108 or moneytype=109 or moneytype=110) then a.id end)as tkcs,
count(case when moneytype=7 then a.id end)as hbcs
from moneydata as a,usertable as b
where moneystatus=1 and a.username=b.username and a.inputtime between @start and @end";
            // The group by clause is kept separate so that the optional username condition can be
            // added to the where clause before it.
            string sqlgroup = " group by a.username,b.myname,b.is_agent";
            if (!string.IsNullOrEmpty(username))
            {
                sql += " and a.username=@username";
                sql += sqlgroup;
                var p = new[] {
                    new SqlParameter("@start",starttimeStr),
                    new SqlParameter("@end",endtimeStr),
                    new SqlParameter("@username",username)
                };
                return Helper.Read_All_Data(sql, p);
            }
            else
            {
                sql += sqlgroup;

                var p = new[] {
                    new SqlParameter("@start",starttimeStr),
                    new SqlParameter("@end",endtimeStr)
                };
                return Helper.Read_All_Data(sql, p);
            }
        }

        /// <summary>
        /// 首页今天入款/出款
        /// </summary>
        /// <returns></returns>
        public static DataTable TodayMoneyData()
        {
            // Returns one row of five unnamed columns for status 1 records since midnight: the
            // counts of type 1, type 2 and the withdrawal group, then the combined amount of types
            // 1 and 2, then the withdrawal group's amount.
            string sql = @"select count(case when moneytype=1 then id end),
count(case when moneytype=2 then id end),
count(case when (moneytype=3 or moneytype=99 or moneytype=100 or moneytype=101 or moneytype=102 or moneytype=103  or moneytype=104 or moneytype=105 or moneytype=106 or moneytype=107 or moneytype=108 or moneytype=109 or moneytype=110) then id end),
isnull(sum(case when moneytype=1 or moneytype=2 then moneynum else 0 end),0),
isnull(sum(case when (moneytype=3 or moneytype=99 or moneytype=100 or moneytype=101 or moneytype=102 or moneytype=103 or moneytype=104 or moneytype=105 or moneytype=106 or moneytype=107 or moneytype=108 or moneytype=109 or moneytype=110) then moneynum else 0 end),0)
from moneydata
where moneystatus=1 and inputtime>=@today";
            // Midnight is taken from the clock of the machine running this code, not from the
            // database's clock, so a time zone difference between them shifts the window.
            var p = new[] {
                new SqlParameter("@today",System.DateTime.Now.ToString("yyyy-MM-dd 00:00:00"))
            };
            return Helper.Read_All_Data(sql, p);
        }

        /// <summary>
        /// 修改会员现金入款 出款
        /// </summary>
        /// <param name="m">id 单号 备注 User 类型</param>
        /// <returns></returns>
        public bool UpdateUserMoneyBillNo(MODEL.Moneydata m)
        {
            // Amount, status and remark are written together. Because both id and moneytype must
            // match, a model whose type differs from the stored record changes no row.
            string sql = "update moneydata set Moneynum=@Moneynum, moneystatus=@moneystatus,beizhu=@beizhu where id=@id and moneytype=@moneytype";
            var p = new[] {
                new SqlParameter("@id",m.Id),
                new SqlParameter("@beizhu",m.Beizhu),
                new SqlParameter("@moneystatus",m.Moneystatus),
                new SqlParameter("@moneytype",m.Moneytype),
                new SqlParameter("@Moneynum",m.Moneynum)
            };
            return Helper.Execute_Data(sql, p);
        }

        /// <summary>
        /// 修改审核 存款/提款
        /// </summary>
        /// <param name="billno">单号</param>
        /// <returns></returns>
        public bool UpdateUserMoneyBillNo(string billno)
        {
            // Sets status 1 on every record that shares this bill number, whatever its type or
            // current status.
            string sql = "update moneydata set moneystatus=1 where billno=@billno";
            var p = new[] {
                 new SqlParameter("@billno",billno)
            };
            return Helper.Execute_Data(sql, p);
        }

        /// <summary>
        /// 计算提款手续费 计算金额 执行存储过程
        /// </summary>
        /// <param name="username">用户名</param>
        /// <returns></returns>
        public DataSet ExecProcDrawin(string username)
        {
            // Runs the drawing_fee stored procedure for one member and hands back a DataSet rather
            // than the single DataTable the other reads return.
            string sql = @"exec drawing_fee @username";
            var paramss = new[] {
                new SqlParameter("@username",username)
            };
            return Helper.Query(sql, paramss);
        }
    }
}
