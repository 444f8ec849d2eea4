/*
 * Keeps agent applications in the subagent table. New applications are inserted with status 0, the
 * admin list shows all of them newest first, approval sets status 1 and deletion removes rows. The
 * pending count includes only status 0 rows, so approved or deleted applications drop out of it.
 * Approval and deletion select by username, so they act on every row that username has.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    /// <summary>
    /// 代理申请
    /// </summary>
    public class AdminSubAgent
    {
        /// <summary>
        /// 无限代申请数
        /// </summary>
        /// <returns></returns>
        public static int SubAgentCount()
        {
            DataTable allnum = Helper.Read_All_Data("select count(id) from subagent where status=0");
            // Column 0 of the single result row holds the pending count.
            return (int)allnum.Rows[0][0];
        }

        /// <summary>
        /// 无线代申请列表
        /// </summary>
        /// <returns></returns>
        public DataTable ReadAgentSubData()
        {
            string sql = "select * from subagent order by id DESC";
            return Helper.Read_All_Data(sql);
        }

        /// <summary>
        /// 审核代理
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public bool UpdateAgentOk(string username)
        {
            string sql = "update subagent set status=1 where username=@username";
            var p = new[] {
                new SqlParameter("@username",username)
            };
            return Helper.Execute_Data(sql, p);
        }

        /// <summary>
        /// 代理申请(待审核)
        /// </summary>
        public bool add_subagent(MODEL.Subagent s)
        {
            // Status is fixed at 0 and the time comes from the database clock through getdate(),
            // so callers supply only the name and description.
            string sql = "insert into subagent(username,description,status,inputtime) values(@username,@description,0,getdate())";
            var p = new[] {
                new SqlParameter("@username",s.Username),
                new SqlParameter("@description",s.Description)
            };
            return Helper.Execute_Data(sql, p);
        }

        /// <summary>
        /// 删除代理
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public bool DeleteAgent(string username)
        {
            string sql = "delete from subagent where username=@username";
            var p = new[] {
                new SqlParameter("@username",username)
            };
            return Helper.Execute_Data(sql, p);
        }
    }
}
