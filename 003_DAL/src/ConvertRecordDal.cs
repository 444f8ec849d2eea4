/*
 * Stores and reads conversion records in the converrecord table through Helper. AddRecord inserts
 * one record, GetDataCount counts records in a date range, and GetAllData returns one page of
 * them. The count and page methods use the same filter: a half-open range (CreateTime >= begin and
 * < end), limited to one UserName unless the name is an empty string. A caller can therefore pair
 * the two methods to work out a page count.
 */
using System;
using System.Linq;
using MODEL;
using System.Data.SqlClient;
namespace DAL
{
    public class ConvertRecordDal
    {
        public bool AddRecord(MODEL.ConvertRecord ui)
        {
            // The insert lists no columns, so the VALUES order must match the table's column
            // order. The parameters bind by name, so their order in the array does not matter.
            // @Isp carries ui.IsComplete.
            string sql = @"insert into converrecord values(@UserName,@CreateTime,@ConvertType,@ConvertMoney,@OldMoney,@NewMoney,@ConvertText,@Isp,@OrderNumber,@GameCode)";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@UserName", ui.UserName),
                                                    new SqlParameter("@CreateTime", ui.CreateTime),
                                                    new SqlParameter("@ConvertType", ui.ConvertType),
                                                    new SqlParameter("@ConvertMoney", ui.ConvertMoney),
                                                    new SqlParameter("@OldMoney", ui.OldMoney),
                                                    new SqlParameter("@NewMoney", ui.NewMoney),
                                                    new SqlParameter("@ConvertText", ui.ConvertText),
                                                    new SqlParameter("@Isp", ui.IsComplete),
                                                    new SqlParameter("@OrderNumber", ui.OrderNumber),
                                                    new SqlParameter("@GameCode", ui.GameCode) };
            return Helper.Execute_Data(sql, sp);
        }
        /// <summary>
        /// 用户记录
        /// </summary>
        /// <returns></returns>
        public int GetDataCount(string username, DateTime begin, DateTime end)
        {
            string sql = @"select COUNT(*) from converrecord where UserName=@username and CreateTime>=@begin and CreateTime<@end";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@username", username)
                                                ,new SqlParameter("@begin",begin)
                                                ,new SqlParameter("@end",end)};
            // An empty username drops the UserName filter and counts every user's records in the
            // range. The parameter array is rebuilt so it carries only @begin and @end.
            if (username == "")
            {
                sql = @"select COUNT(*) from converrecord where  CreateTime>=@begin and CreateTime<@end";
                sp = new SqlParameter[] {new SqlParameter("@begin",begin)
                                                ,new SqlParameter("@end",end)};
            }
            // COUNT(*) without GROUP BY always yields one row, so cell [0][0] holds the count.
            return Convert.ToInt32(Helper.Read_All_Data(sql, sp).Rows[0][0]);
        }

        public System.Data.DataTable GetAllData(string username, DateTime begin, DateTime end, int pageindex, int pagesize)
        {
            // ROW_NUMBER numbers the matching rows by Id descending, and the page bounds are
            // spliced into the text. For example, pageindex 3 with pagesize 10 keeps rows 21
            // through 30, and pageindex 1 keeps rows 1 through pagesize. The outer ORDER BY keeps
            // the page in newest-Id-first order.
            string sql = @"select * from( select * ,ROW_NUMBER() over(order by Id desc)TT from converrecord where UserName=@username and CreateTime<@end and CreateTime>=@begin )TTT WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1).ToString() + @" and " + (pageindex * pagesize).ToString() + @" order by(Id) desc";
            SqlParameter[] sp = new SqlParameter[] {new SqlParameter("@username", username),
                                                new SqlParameter("@begin", begin) ,
                                                new SqlParameter("@end", end)};
            if (username == "")
            {
                // This uses the same paging as above, over every user's records in the range.
                sql = @"select * from( select * ,ROW_NUMBER() over(order by Id desc)TT from converrecord where CreateTime<@end and CreateTime>=@begin )TTT WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1).ToString() + @" and " + (pageindex * pagesize).ToString() + @" order by(Id) desc ";
                sp = new SqlParameter[] {new SqlParameter("@username", username),
                                                new SqlParameter("@begin", begin) ,
                                                new SqlParameter("@end", end)};
            }
            return Helper.Read_All_Data(sql, sp);
        }
    }
}
