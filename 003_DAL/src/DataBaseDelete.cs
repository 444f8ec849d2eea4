/*
 * Manages data retention. The databasedelete table holds one setting per purged table
 * (applicationhot, getapidata, log, moneydata, subagent, usertable). Each ExeclDelete method
 * removes the rows of one of those tables whose date column is earlier than a cutoff the caller
 * passes. Insert seeds a settings row and Query reads it back, Update rewrites all six settings
 * for one id, and Delete empties the settings table. Each method issues one Helper call.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public  class DataBaseDelete
    {
         public bool Delete()
        {
            // With no WHERE clause, every settings row is removed; Query then returns an empty
            // table until Insert runs again.
            string sql = @"delete databasedelete ";
            return Helper.Execute_Data(sql);
        }

         /// <summary>
         /// Runs the given text as-is with no parameters, so any values must already be written
         /// into sql.
         /// </summary>
         public bool ExecDeleteSql(string sql)
         {           
             return Helper.Execute_Data(sql);
         }

         public bool ExeclDeleteApplicationhot(DateTime dt)
        {
            // The comparison is strict, so a row dated exactly at the cutoff is kept. The methods
            // below follow the same pattern, each on its own date column.
            string sql = @"delete applicationhot where regdatetime < @regdatetime";
            SqlParameter[] sp = new SqlParameter[] { 
                                                     new SqlParameter("@regdatetime", dt) };
            return Helper.Execute_Data(sql, sp);
        }

       public bool ExeclDeleteGetapidata(DateTime dt)
        {
            string sql = @"delete getapidata where BetTime < @BetTime";
            SqlParameter[] sp = new SqlParameter[] { 
                                                     new SqlParameter("@BetTime", dt) };
            return Helper.Execute_Data(sql, sp);
        }

        public bool ExeclDeletelog(DateTime dt)
        {
            string sql = @"delete log where updatetime < @updatetime";
            SqlParameter[] sp = new SqlParameter[] { 
                                                     new SqlParameter("@updatetime", dt) };
            return Helper.Execute_Data(sql, sp);
        }

        public bool ExeclDeleteMoneydata(DateTime dt)
        {
            string sql = @"delete moneydata where inputtime < @inputtime";
            SqlParameter[] sp = new SqlParameter[] { 
                                                     new SqlParameter("@inputtime", dt) };
            return Helper.Execute_Data(sql, sp);
        }

       public bool ExeclDeleteSubagent(DateTime dt)
        {
            string sql = @"delete subagent where inputtime < @inputtime";
            SqlParameter[] sp = new SqlParameter[] { 
                                                     new SqlParameter("@inputtime", dt) };
            return Helper.Execute_Data(sql, sp);
        }

         public bool ExeclDeleteUsertable(DateTime dt)
        {
            // Here the date column is lastonlinedatetime, so user rows are removed by their last
            // time online rather than by when they were inserted.
            string sql = @"delete usertable where lastonlinedatetime < @lastonlinedatetime";
            SqlParameter[] sp = new SqlParameter[] { 
                                                     new SqlParameter("@lastonlinedatetime", dt) };
            return Helper.Execute_Data(sql, sp);
        }
        public DataTable Insert()
        {
            // Both statements run in one batch. The insert writes the six settings in column
            // order, and the trailing select returns the whole table, including the new row, in
            // the same round trip.
            string sql = @"insert into databasedelete values(30,30,30,60,30,30);select * from databasedelete";
            return Helper.Read_All_Data(sql);
        }

        public DataTable Query()
        {
            string sql = @"select * from databasedelete";
            return Helper.Read_All_Data(sql);
        }
      
        public bool Update(int id,int val1, int val2, int val3,int val4, int val5, int val6)
        {
            // val1 to val6 map to the six columns in the order of the SET list, and all six are
            // written on every call.
            string sql = @"update databasedelete set  applicationhot_time=@applicationhot_time, getapidata_time=@getapidata_time, log_time=@log_time, moneydata_time=@moneydata_time, subagent_time=@subagent_time, usertable_time=@usertable_time where id=@id";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@applicationhot_time", val1),
                                                     new SqlParameter("@getapidata_time", val2), new SqlParameter("@log_time", val3), new SqlParameter("@moneydata_time", val4),
                                                     new SqlParameter("@subagent_time", val5), new SqlParameter("@usertable_time", val6),
                                                     new SqlParameter("@id", id) };
            return Helper.Execute_Data(sql, sp);
        }

    }
}
