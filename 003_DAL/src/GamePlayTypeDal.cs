/*
 * Returns every row of the gameplaytypedata table as a DataTable, with no filter.
 */
using System.Linq;
using MODEL;
using System.Data.SqlClient;
namespace DAL
{
    public class GamePlayTypeDal
    {
        public System.Data.DataTable GetAll()
        {
            string sql = @"select * from gameplaytypedata ";
            return Helper.Read_All_Data(sql);
        }
    }
}
