/*
 * Reads and sets the isFree column of the api_isfree table; the update has no WHERE clause, so it
 * writes the given value into every row.
 */
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
   public class API_IsFreeDal
    {
       public bool UpdateIsFree(int isfree)
       {
           string sql = "update api_isfree set isFree=@isfree ";
           SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@isfree",isfree)};
          return Helper.Execute_Data(sql, sp);
       }
       public DataTable GetIsFree()
       {
           string sql = "select isFree from api_isfree ";
         return Helper.Read_All_Data(sql);
       }
    }
}
