/*
 * Reads and writes rows of the getmoneyaccount table, each tying a username to an account of a
 * numbered type. Every method builds one parameterized statement and hands it to Helper, which
 * opens a separate connection per call, so no two calls here share a transaction. Writes report
 * success as at least one affected row. Reads return null rather than an empty table when nothing
 * matches.
 */
using MODEL;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
   public class GetMoneyAccount
    {
        #region 添加
        /// <summary>
        /// Fills every column except id, which the database assigns; false means the insert
        /// affected no row, while database errors propagate as exceptions.
        /// </summary>
        public bool Insert(MODEL.GetMoneyAccount model)
        {
            string strsql = " insert into getmoneyaccount(username,type,typeName,account,exp1,exp2,exp3,exp4,exp5) "
                            + " values(@username,@type,@typeName,@account,@exp1,@exp2,@exp3,@exp4,@exp5) ";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@username",model.username),
                new SqlParameter("@type",model.type),
                new SqlParameter("@typeName",model.typeName),
                new SqlParameter("@account",model.account),
                new SqlParameter("@exp1",model.exp1),
                new SqlParameter("@exp2",model.exp2),
                new SqlParameter("@exp3",model.exp3),
                new SqlParameter("@exp4",model.exp4),
                new SqlParameter("@exp5",model.exp5)
            };
            return Helper.Execute_Data(strsql, parr);
        }
        #endregion

        #region 修改
        /// <summary>
        /// Overwrites all nine columns of the row whose id is model.id, username included; an id
        /// that matches no row gives false rather than an error.
        /// </summary>
        public bool Update(MODEL.GetMoneyAccount model)
        {
            string strsql = " update getmoneyaccount set username=@username,type=@type,typeName=@typeName,account=@account,"
                            + "exp1=@exp1,exp2=@exp2,exp3=@exp3,exp4=@exp4,exp5=@exp5 where id=@id ";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@username",model.username),
                new SqlParameter("@type",model.type),
                new SqlParameter("@typeName",model.typeName),
                new SqlParameter("@account",model.account),
                new SqlParameter("@exp1",model.exp1),
                new SqlParameter("@exp2",model.exp2),
                new SqlParameter("@exp3",model.exp3),
                new SqlParameter("@exp4",model.exp4),
                new SqlParameter("@exp5",model.exp5),
                new SqlParameter("@id",model.id)
            };
            return Helper.Execute_Data(strsql, parr);
        }
        #endregion

        #region 删除
        /// <summary>
        /// The affected-row count is discarded, so deleting an id that does not exist passes
        /// silently.
        /// </summary>
        public void Delete(int id)
        {
            string strsql = " delete getmoneyaccount where id=@id ";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@id",id)
            };
             Helper.Execute_Data(strsql, parr);
        }
        /// <summary>
        /// Removes every account row of the user, not just one, and also ignores how many rows
        /// went.
        /// </summary>
        public void Delete(string username)
        {
            string strsql = " delete getmoneyaccount where username=@username ";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@username",username)  
            };
            Helper.Execute_Data(strsql, parr);
        }
        #endregion


        #region 更改类型 并判定类型是否已经存在
        /// <summary>
        /// Returns all of the user's accounts, or null when there are none.
        /// </summary>
        public DataTable GetAccount(string username)
        {
            string sql = "  select * from getmoneyaccount where username=@username ";
            SqlParameter[] pars = new SqlParameter[]{
                new SqlParameter("@username",username)
            };
            return Helper.Read_All_Data(sql, pars);
        }

        /// <summary>
        /// A null return, not an empty table, means the user has no account of that type; a user
        /// with several rows of one type gets them all.
        /// </summary>
        public DataTable GetAccountByType(string username, int type)
        {
            string sql = "  select * from getmoneyaccount where username=@username and type=@type";
            SqlParameter[] pars = new SqlParameter[]{
                new SqlParameter("@username",username),
                new SqlParameter("@type",type)
            };
            return Helper.Read_All_Data(sql, pars);
        }

        #endregion
    }
}
