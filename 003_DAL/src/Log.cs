/*
 * Writes entries to the log table and reads them back one page at a time, filtered by a time
 * window, an optional text match and an optional type. ReadAll runs two queries with the same
 * filters. A count query decides whether any page exists and feeds the page object. A row_number
 * query then cuts out the requested page, newest first. Every statement goes through Helper, with
 * values passed as SqlParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class Log
    {
        /// <summary>
        /// Stores the message text with the enum's integer value in the types column; the bool
        /// result comes straight from Helper.Execute_Data.
        /// </summary>
        public static bool add_log(string str,MODEL.Log.LogType t) {
            SqlParameter[] can = { new SqlParameter("@logcontent", str), new SqlParameter("@types", (int)t) };
            return Helper.Execute_Data("insert into log(logcontent,types) values(@logcontent,@types)", can);
        }

        /// <summary>
        /// Returns null when nothing matches. Otherwise it returns a dictionary holding "page", the
        /// PageObj built from the total, and "dt", the rows of the requested page. A type of 0
        /// means no type filter, and a null or empty username means no text filter.
        /// </summary>
        public Dictionary<string, Object> ReadAll(int pagesize, int nowpagenum, string username, int type, string starttime, string endtime) {
            // The day strings get whole-day times appended, so the between covers both end days
            // inclusively, from the first second of starttime to the last second of endtime.
            string w1 = starttime + " 00:00:00";
            string w2 = endtime + " 23:59:59";
            DataTable dtt;
            // Four count queries cover the combinations of the two optional filters. Each must
            // keep the same conditions as its page query below, or the total and the page would
            // disagree.
            if (username != null && username != "")
            {
                if (type != 0)
                {
                    // The username is matched anywhere inside logcontent, because it is wrapped in
                    // % wildcards for like.
                    string sql_zshu = "select count(id) from log where updatetime between @start and @end and logcontent like @username and types=@type";
                    SqlParameter[] can_zshu = { new SqlParameter("@start", w1),
                        new SqlParameter("@end", w2), new SqlParameter("@username", "%" + username + "%"), new SqlParameter("@type", type)
                                            };
                    dtt = Helper.Read_All_Data(sql_zshu, can_zshu);
                }
                else
                {
                    string sql_zshu = "select count(id) from log where updatetime between @start and @end and logcontent like @username ";
                    SqlParameter[] can_zshu = { new SqlParameter("@start", w1),
                        new SqlParameter("@end", w2), new SqlParameter("@username", "%" + username + "%")
                                            };
                    dtt = Helper.Read_All_Data(sql_zshu, can_zshu);
                }
            }
            else
            {
                if (type != 0)
                {
                    string sql_zshu = "select count(id) from log where updatetime between @start and @end and types=@type";
                    SqlParameter[] can_zshu = { new SqlParameter("@start", w1),
                        new SqlParameter("@end", w2), new SqlParameter("@type", type)
                                            };
                    dtt = Helper.Read_All_Data(sql_zshu, can_zshu);
                }
                else
                {
                    string sql_zshu = "select count(id) from log where updatetime between @start and @end ";
                    SqlParameter[] can_zshu = { new SqlParameter("@start", w1),
                        new SqlParameter("@end", w2)
                                            };
                    dtt = Helper.Read_All_Data(sql_zshu, can_zshu);
                }
            }
            // The total is the single cell of the first row; zero matches end the call before any
            // page is computed.
            int zshu = Convert.ToInt32(dtt.Rows[0][0]);
            if (zshu <= 0) return null;
            Dictionary<string, Object> result = new Dictionary<string, object>();

            MODEL.PageObj po = new PageObj().Get_Page_Num(pagesize, nowpagenum, zshu);
            result.Add("page", po);

            DataTable dt;
            //根据账号查询
            if (username != null && username != "")
            {
                if (type != 0)
                {
                    // row_number numbers the filtered rows newest first, and the outer where keeps
                    // rows after (nowpagenum-1)*pagesize up to nowpagenum*pagesize. With pagesize
                    // 10 and nowpagenum 3, that is rows 21 to 30. The result also carries the
                    // extra row column.
                    string sql = "select * from (select *,row_number() over(order by updatetime DESC) row from log where updatetime between @start and @end and types=@type and logcontent like @username) tab where tab.row>@pagestart and tab.row<=@pageend";
                    SqlParameter[] can = { new SqlParameter("@start", w1),
                        new SqlParameter("@end", w2),new SqlParameter("@type", type), new SqlParameter("@username", "%" + username + "%"),
                        new SqlParameter("@pagestart", (nowpagenum-1)*pagesize), new SqlParameter("@pageend", nowpagenum*pagesize)};
                    dt = Helper.Read_All_Data(sql, can);
                }
                else
                {
                    string sql = "select * from (select *,row_number() over(order by updatetime DESC) row from log where updatetime between @start and @end  and logcontent like @username) tab where tab.row>@pagestart and tab.row<=@pageend";
                    SqlParameter[] can = { new SqlParameter("@start", w1),
                        new SqlParameter("@end", w2), new SqlParameter("@username", "%" + username + "%"),
                        new SqlParameter("@pagestart", (nowpagenum-1)*pagesize), new SqlParameter("@pageend", nowpagenum*pagesize)};
                    dt = Helper.Read_All_Data(sql, can);
                }
            }

            else
            {
                if (type != 0)
                {
                    string sql = "select * from (select *,row_number() over(order by updatetime DESC) row from log where updatetime between @start and @end and types=@type) tab where tab.row>@pagestart and tab.row<=@pageend";
                    SqlParameter[] can = { new SqlParameter("@start", w1),
                        new SqlParameter("@end", w2), new SqlParameter("@type", type),
                        new SqlParameter("@pagestart", (nowpagenum-1)*pagesize), new SqlParameter("@pageend", nowpagenum*pagesize)};
                    dt = Helper.Read_All_Data(sql, can);
                }
                else
                {
                    // With neither optional filter, only the time window applies. A page past the
                    // end gives an empty table, not null, because the null return depends only on
                    // the total.
                    string sql = "select * from (select *,row_number() over(order by updatetime DESC) row from log where updatetime between @start and @end) tab where tab.row>@pagestart and tab.row<=@pageend";
                    SqlParameter[] can = { new SqlParameter("@start", w1),
                        new SqlParameter("@end", w2),  
                        new SqlParameter("@pagestart", (nowpagenum-1)*pagesize), new SqlParameter("@pageend", nowpagenum*pagesize)};
                    dt = Helper.Read_All_Data(sql, can);
                }
            }
            
            result.Add("dt", dt);
            return result;
        }
    }
}
