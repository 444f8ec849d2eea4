/*
 * Keeps a single announcement text in the row of gonggao whose id is 1: read_data fetches it and
 * UpdateGg overwrites it.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public class Gonggao
    {
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <returns></returns>
        public static DataTable read_data()
        {
          // Null when row 1 is missing, since Read_All_Data gives null for an empty result.
          return  Helper.Read_All_Data("select ggcontent from gonggao where id=1");
        }

        /// <summary>
        /// 修改公告
        /// </summary>
        /// <param name="txt"></param>
        /// <returns></returns>
        public bool UpdateGg(string txt)
        {
            SqlParameter[] pars = new SqlParameter[] { 
                new SqlParameter("@txt",txt)
            };

            // Only updates; if row 1 does not exist nothing is created and false is returned.
            return Helper.Execute_Data("update gonggao set ggcontent=@txt where id=1",pars);
        }
    }
}
