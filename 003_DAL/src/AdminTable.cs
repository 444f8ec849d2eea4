/*
 * Handles administrator accounts in admintable: creation, deletion, role assignment, password
 * change, the login check and a failed-login counter, plus a typed read of one pending money
 * record. Failure tracking runs as a cycle: updateErrorInfo adds one to errorTimes and records the
 * time, GetErrorInfo reads both values back, and clearErrorInfo resets the count. Lookups here
 * treat a null DataTable from Helper as meaning no matching row.
 */
using MODEL;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    /// <summary>
    /// 管理员数据
    /// </summary>
    public class AdminTable
    {
        //添加管理员
        public bool addadmin(string username, string password)
        {
            string sql = "insert into admintable(administrator,password) values(@administrator,@password)";
            var p = new[] {
                new SqlParameter("@administrator",username),
                new SqlParameter("@password",password)
            };
            return Helper.Execute_Data(sql, p);
        }

        /// <summary>
        /// 记录后台管理员登录失败信息
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns></returns>
        public bool updateErrorInfo(string userName)
        {
            // The increment and the timestamp are set in one statement, so both always describe
            // the same failure.
            string sql = "update admintable set errorTimes = errorTimes+1, lastErrorDateTime = getdate() where administrator = @administrator";
            var p = new[] {
                new SqlParameter("@administrator",userName)
            };
            return Helper.Execute_Data(sql, p);
        }

        /// <summary>
        /// 清除失败记录
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns></returns>
        public bool clearErrorInfo(string userName)
        {
            // Only the count is reset; lastErrorDateTime keeps the time of the most recent
            // failure.
            string sql = "update admintable set errorTimes = 0 where administrator = @administrator";
            var p = new[] {
                new SqlParameter("@administrator",userName)
            };
            return Helper.Execute_Data(sql, p);
        }

        /// <summary>
        /// 获取登录失败信息
        /// </summary>
        /// <returns></returns>
        public MODEL.AdminTable GetErrorInfo(string userName)
        {
            string sql = "select errorTimes, lastErrorDateTime from admintable where administrator = @administrator";
            var p = new[] {
                new SqlParameter("@administrator",userName)
            };
            DataTable dt = Helper.Read_All_Data(sql, p);
            if (dt != null)
            {
                MODEL.AdminTable model = new MODEL.AdminTable();
				// A database null count becomes 0 and an empty failure time becomes the current
				// time, so an admin with no recorded failures reads as zero failures as of now.
				model.ErrorTimes = dt.Rows[0]["errorTimes"] is DBNull ? 0 : Convert.ToInt16(dt.Rows[0]["errorTimes"]);
				model.LastErrorDateTime = string.IsNullOrEmpty(dt.Rows[0]["lastErrorDateTime"].ToString()) ? DateTime.Now : Convert.ToDateTime(dt.Rows[0]["lastErrorDateTime"]);
                return model;
            }
            else
                return null;
        }

        /// <summary>
        /// 后台读取会员记录 省略其他字段
        /// </summary>
        /// <param name="readmakeid"></param>
        /// <returns></returns>
        public MODEL.Moneydata ReadMakeUserMoney(int readmakeid, short t)
        {
            // Reuses the filtered read in AdminMoneyData, so only an unprocessed record of type t,
            // or of the withdrawal group when t is 3, gets mapped. A null table gives null.
            DataTable dt = new AdminMoneyData().ReadMakeUserMoney(readmakeid, t);
            if (dt != null)
            {
                return new MODEL.Moneydata()
                {
                    Beizhu = dt.Rows[0]["beizhu"].ToString(),
                    Billno = dt.Rows[0]["billno"].ToString(),
                    Id = readmakeid,
                    Inputtime = Convert.ToDateTime(dt.Rows[0]["inputtime"]),
                    Moneytype = Convert.ToInt16(dt.Rows[0]["moneytype"]),
                    Moneystatus = Convert.ToInt16(dt.Rows[0]["moneystatus"]),
                    Moneynum = Convert.ToInt32(dt.Rows[0]["moneynum"]),
                    Username = dt.Rows[0]["username"].ToString()
                };
            }
            return null;
        }

        /// <summary>
        /// 更新管理员角色权限
        /// </summary>
        /// <param name="id">管理员ID</param>
        /// <param name="roleid">角色权限</param>
        public bool UpadminRole(int id,int roleid)
        {
            // The role is set by row id, not by administrator name.
            string sql = "update admintable set jurisid = @roleid where id = @id";
            var p = new[] {
                new SqlParameter("@roleid",roleid),
                new SqlParameter("@id", id)
            };
            return Helper.Execute_Data(sql, p);
        }

        //删除管理员
        public bool deladmin(int id)
        {
            string sql = "delete from admintable where id=@id";
            var p = new[] {
                new SqlParameter("@id",id)
            };
            return Helper.Execute_Data(sql, p);
        }

        //不存在用户
        public bool read_exists(string username)
        {
            string sql = "select id from admintable where administrator=@administrator";
            var p = new[] {
                new SqlParameter("@administrator",username)
            };
            // Returns true when no row has this name, meaning the name is still available.
            return Helper.Read_All_Data(sql, p) == null ? true : false;
        }

        //管理员登录
        public bool read_login(MODEL.AdminTable ad)
        {
            // Succeeds only when a row matches both the name and the password exactly as passed
            // in.
            string sql = "select id from admintable where administrator=@administrator and password=@password";
            var p = new[] {
                new SqlParameter("@administrator",ad.Administrator),
                new SqlParameter("@password",ad.Password)
            };
            return Helper.Read_All_Data(sql, p) == null ? false : true;
        }

        //读取管理员
        public DataTable ReadAdminList()
        {
            return Helper.Read_All_Data("select * from admintable order by id ASC");
        }

        //修改密码
        public bool UpdatePwd(string username, string password)
        {
            string sql = "update admintable set password=@password where administrator=@username";
            var p = new[] {
                new SqlParameter("@password",password),
                new SqlParameter("@username",username)
            };
            return Helper.Execute_Data(sql, p);
        }

        //读取管理员角色
        public int GetAdminRoleId(string username)
        {
            string sql = "select jurisid from admintable where administrator=@username";
            var p = new[] {
                new SqlParameter("username",username)
            };
            DataTable dt = Helper.Read_All_Data(sql, p);
            // Returns 0 when no row matches, so callers cannot tell a missing admin apart from one
            // whose role is 0.
            int roleid = 0;
            if (dt != null)
            {
                roleid = Convert.ToInt32(dt.Rows[0]["jurisid"]);
            }
            return roleid;
        }
    }
}
