/*
 * Stores the returnmoney rows, each a profit/loss range (ProfitLossStart to ProfitLossEnd) with
 * its Rofit and Loss values. Rows are grouped into schemes by Type and ordered within a scheme by
 * Sorting. The class also reads per-member betting totals for a time range from getapidata.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// 返点（代理）档次：同一Type为一个方案，Sorting为方案内的档次排序
    /// </summary>
    public class ReturnMoneyDAL
    {
        public bool Insert(MODEL.ReturnMoney m)
        {
            string sql = "insert into returnmoney(ProfitLossStart,ProfitLossEnd,Rofit,Loss,Type,Sorting) values(@ProfitLossStart,@ProfitLossEnd,@Rofit,@Loss,@Type,@Sorting)";
            SqlParameter[] sp = new SqlParameter[] {
                new SqlParameter("@ProfitLossStart",m.ProfitLossStart),
                new SqlParameter("@ProfitLossEnd",m.ProfitLossEnd),
                new SqlParameter("@Rofit",m.Rofit),
                new SqlParameter("@Loss",m.Loss),
                new SqlParameter("@Type",m.Type),
                new SqlParameter("@Sorting",m.Sorting)
            };
            return Helper.Execute_Data(sql, sp);
        }

        public bool Update(MODEL.ReturnMoney m)
        {
            string sql = "update returnmoney set ProfitLossStart=@ProfitLossStart,ProfitLossEnd=@ProfitLossEnd,Rofit=@Rofit,Loss=@Loss,Type=@Type,Sorting=@Sorting where Id=@Id";
            SqlParameter[] sp = new SqlParameter[] {
                new SqlParameter("@ProfitLossStart",m.ProfitLossStart),
                new SqlParameter("@ProfitLossEnd",m.ProfitLossEnd),
                new SqlParameter("@Rofit",m.Rofit),
                new SqlParameter("@Loss",m.Loss),
                new SqlParameter("@Type",m.Type),
                new SqlParameter("@Sorting",m.Sorting),
                new SqlParameter("@Id",m.Id)
            };
            return Helper.Execute_Data(sql, sp);
        }

        public bool Delete(int id)
        {
            string sql = "delete returnmoney where Id=@Id";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@Id", id) };
            return Helper.Execute_Data(sql, sp);
        }

        public DataTable GetAll()
        {
            // Sorting by Type then Sorting keeps each scheme's rows together and in their Sorting
            // order.
            return Helper.Read_All_Data("select * from returnmoney order by Type,Sorting");
        }

        public DataTable GetAllByType(int type)
        {
            string sql = "select * from returnmoney where Type=@Type order by Sorting";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@Type", type) };
            return Helper.Read_All_Data(sql, sp);
        }

        /// <summary>
        /// 返点报表：会员在时间段内的投注、有效投注、输赢合计，有效投注不少于min_e；username、type(平台)为空时不筛选
        /// </summary>
        public DataTable GetUserInfoYK(string username, DateTime start, DateTime end, int min_e, string type)
        {
            // between includes both ends, so a bet placed exactly at end is counted. Count is the
            // number of getapidata rows per member, and isnull turns an all-null sum into 0.
            string sql = "select UserName,count(*) as 'Count',isnull(sum(BetAmount),0) as 'SumBetAmount',isnull(sum(ValidBetAmount),0) as 'SumValidBetAmount',isnull(sum(NetAmount),0) as 'SumNetAmount' from getapidata where BetTime between @start and @end";
            if (!string.IsNullOrEmpty(username))
            {
                sql += " and UserName=@username";
            }
            if (!string.IsNullOrEmpty(type))
            {
                sql += " and PlatformType=@type";
            }
            // having filters on each member's summed valid bet amount. With min_e = 100, a member
            // with valid bets of 60 and 50 (110) is kept, while one totalling 90 is dropped.
            sql += " group by UserName having isnull(sum(ValidBetAmount),0)>=@min_e order by UserName";
            // Both optional parameters are always added, with null turned into an empty string.
            // SQL Server accepts a supplied parameter the statement does not reference, so this
            // list need not follow the two if branches.
            SqlParameter[] sp = new SqlParameter[] {
                new SqlParameter("@start",start),
                new SqlParameter("@end",end),
                new SqlParameter("@min_e",min_e),
                new SqlParameter("@username",username ?? ""),
                new SqlParameter("@type",type ?? "")
            };
            return Helper.Read_All_Data(sql, sp);
        }
    }
}
