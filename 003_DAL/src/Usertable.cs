/*
 * Reads and writes rows of usertable, plus cutproportion and moneydata, by sending one SQL
 * statement or T-SQL batch per method to the Helper class, with values passed as SqlParameter
 * objects. Reads return a DataTable or a single value, and a null table from Helper is taken as no
 * matching row, which the bool and int methods turn into false, true or 0. The online column links
 * several methods: login_update and update_online_time write 3 for desktop or 2 for mobile,
 * loginout_update writes 1, and read_agentDesc counts 2 and above as online. Balance changes are
 * applied as arithmetic inside the UPDATE rather than by reading a value and writing it back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace DAL
{
    /// <summary>
    /// 获取注册表users数据
    /// 初始化数据表的dal
    /// </summary>
    public class Usertable
    {
        #region 返水等级
        /// <summary>
        /// 显示返水等级
        /// </summary>
        /// <param name="id">用户ID</param>
        /// <param name="grade">等级判断 真:实时反水查询 假:会员反水查询</param>
        public string ShowGrade(int id, bool grade)
        {
            string sql = "";
            // A nonzero id looks up that exact row, and id 0 falls back to the row flagged
            // is_default. In both branches grade false reads usertype 1 and grade true reads
            // usertype 2, so ShowGrade(0, true) selects the default grade where usertype = 2.
            if (id != 0) {
                sql = !grade ? "select grade from cutproportion where id=@id and usertype=1" : "select grade from cutproportion where id=@id and usertype=2";
            } else {
                sql = !grade ? "select grade from cutproportion where is_default = 1 and usertype = 1" : "select grade from cutproportion where is_default = 1 and usertype = 2";
            }
            
            // @id is sent even with the default queries, which do not reference it, so the
            // parameter is simply unused there.
            SqlParameter[] spm = new SqlParameter[] {
                new SqlParameter("@id",id),
            };
            DataTable dt = Helper.Read_All_Data(sql, spm);
            // A null table means no matching row and yields the fixed message; otherwise the first
            // row's grade is returned as text and any further rows are ignored.
            if (dt == null)
            {
                return "无默认反水等级";
            } else {
                return dt.Rows[0][0].ToString();
            }
        }
        #endregion

        /// <summary>
        /// 修改代理状态
        /// </summary>
        public bool UpdateAgent(int id, bool is_agent)
        {
            // is_agent goes in as a bool, which SqlClient sends as a bit (true becomes 1), the
            // value that GatAllAgentUser and the is_agent checks filter on.
            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@id",id),
                new SqlParameter("@is_agent",is_agent),
            };
            string sql = "update usertable set is_agent=@is_agent where id = @id";
            return Helper.Execute_Data(sql, spms);
        }

        /// <summary>
        /// 获取所有代理用户
        /// </summary>
        public DataTable GatAllAgentUser()
        {
            // Only id, username and myname are read, and only for rows whose is_agent is 1.
            return Helper.Read_All_Data("select id,username,myname from usertable where is_agent = 1");
        }
        #region 代理
        /// <summary>
        /// 验证是否是代理 1真 0假
        /// </summary>
        public bool is_agent(string username)
        {
            SqlParameter[] spm = new SqlParameter[]
            {
                new SqlParameter("@username", username),
            };
            // Existence test: the query yields a row only when the user exists and is an agent, so
            // a non-null table means true, and an unknown user and a non-agent both give false.
            return Helper.Read_All_Data("select is_agent from usertable where username=@username and is_agent=1", spm) != null ? true : false;
        }

        /// <summary>
        /// 验证是否是代理 1真 0假
        /// </summary>
        public bool is_agent_toid(int id)
        {
            SqlParameter[] spm = new SqlParameter[]
            {
                new SqlParameter("@id", id),
            };
            // Same test keyed by id instead of username.
            return Helper.Read_All_Data("select id from usertable where is_agent=1 and id=@id", spm) != null ? true : false;
        }
        #endregion

        #region 用户登录用到的方法
        /// <summary>
        /// 判断用户账号密码(加密后的)
        /// </summary>
        /// <param name="username">账号</param>
        /// <param name="password">密码(加密后的)</param>
        public DataTable login(string username, string password)
        {
            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@username",username),
                new SqlParameter("@password",password),
            };
            // The password is compared exactly against the stored value, so the caller must encode
            // the input the same way first; a row whose is_stop is not 0 is not returned even when
            // the password matches.
            return Helper.Read_All_Data("select username from usertable where username=@username and password=@password and is_stop=0", spms);
        }

        /// <summary>
        /// 登录后往数据库users里更新一下默认的信息
        /// </summary>
        /// <param name="username"> 账号</param>
        /// <param name="address">用户地址</param>
        /// <param name="ip">用户IP</param>
        public bool login_update(string username, string address, string ip, bool isMobile = false)
        {
            // One timestamp feeds both logindatetime and lastonlinedatetime, so the two start out
            // equal.
            DateTime now = DateTime.Now;
            // online becomes 3 for a desktop login and 2 for a mobile one; both pass the online>=2
            // test in read_agentDesc, while loginout_update sets 1.
            short par = 3;
            if (isMobile)
            {
                par = 2;
            }
            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@username",username),
                new SqlParameter("@loginaddress",address),
                new SqlParameter("@loginip",ip),
                new SqlParameter("@thistime",now),
                new SqlParameter("@par",par)
            };

            // logincount is incremented inside the statement, so the server adds 1 to the stored
            // value without a separate read.
            string sql = "update usertable set loginaddress=@loginaddress,loginip=@loginip,logindatetime=@thistime,lastonlinedatetime=@thistime,online=@par,logincount=logincount+1 where username=@username";
            return Helper.Execute_Data(sql, spms);
        }

        /// <summary>
        /// 退出时更新用户数据
        /// </summary>
        /// <param name="username">用户账号</param>
        public bool loginout_update(string username)
        {
            DateTime now = DateTime.Now;
            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@username",username),
                new SqlParameter("@thistime",now),
            };
            // Only the last-online time and online change. The value 1 falls below
            // read_agentDesc's online>=2 test, but update_online_time's condition only skips
            // online 0, so a later refresh can set the row back to 2 or 3.
            return Helper.Execute_Data("update usertable set lastonlinedatetime=@thistime,online=1 where username=@username", spms);
        }
        #endregion

        #region 代理推广
        /// <summary>
        /// 代理的好友推广
        /// </summary>
        /// <param name="id">当前代理的ID</param>
        /// <returns>返回由两个table构成的List</returns>
        public List<DataTable> read_agentDesc(int id)
        {
            // The list receives two entries in fixed order: index 0 holds the member counts and
            // index 1 holds the money sums.
            List<DataTable> list = new System.Collections.Generic.List<DataTable>();
            //返回总人数，在线人数和今天注册人数
            string time = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
            // Today's midnight is passed as a string, and regdatetime and inputtime are compared
            // against it with >, so a row stamped exactly at midnight is not counted.
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@id",id),
                new SqlParameter("@time",time),
            };
            // One pass over the agent's direct members gives three counts: all members, members
            // with online>=2, and members registered after midnight. count skips the NULL that a
            // case without else yields, so members with online 3, 1 and 2, one of them registered
            // today, give 3, 2 and 1.
            list.Add(Helper.Read_All_Data("select count(id),count(case when online>=2 then id end),count(case when regdatetime>@time then id end) from usertable where agentid=@id", spms));
            //返回首存，首取，抢红 今天的
            spms = new SqlParameter[] {
                new SqlParameter("@time",time),
                new SqlParameter("@id",id),
            };
            // A fresh parameter array is built above because a SqlParameter that already belongs
            // to one command's collection cannot be added to another. The query sums moneynum for
            // moneytype 1, 2 and 3 over status-1 rows of the agent's members since midnight, and
            // isnull turns an empty sum into 0: rows (1,100), (1,50) and (3,20) give 150, 0 and
            // 20.
            list.Add(Helper.Read_All_Data("select isnull(sum(case when moneytype=1 then moneynum else 0 end),0),isnull(sum(case when moneytype=2 then moneynum else 0 end),0),isnull(sum(case when moneytype=3 then moneynum else 0 end),0) from moneydata where username in(select username from usertable where agentid=@id) and inputtime>@time and moneystatus=1",spms));
            return list;
        }

        /// <summary>
        /// 读取代理的id
        /// </summary>
        /// <param name="username">用户账号</param>
        public int read_agentid(string username)
        {
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@username",username),
            };
            DataTable dt = Helper.Read_All_Data("select id from usertable where username=@username and is_agent=1", spms);
            // The id comes back only when the user is an agent; an unknown user and a non-agent
            // both give 0, so callers cannot tell them apart.
            return dt != null ? Convert.ToInt32(dt.Rows[0]["id"]) : 0;
        }
        #endregion

        #region 余额
        /// <summary>
        /// 根据用户名获取余额
        /// </summary>
        public static int read_money(string username)
        {
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@username",username),
            };
            DataTable dt = Helper.Read_All_Data("select mymoney from usertable where username=@username", spms);
            // If mymoney holds a fraction, Convert.ToInt32 rounds to the nearest whole number,
            // with halves going to the even neighbour (10.5 gives 10, 11.5 gives 12). A missing
            // user returns 0, the same as an empty balance.
            return dt != null ? Convert.ToInt32(dt.Rows[0]["mymoney"]) : 0;
        }

        /// <summary>
        /// 根据用户ID获取余额
        /// </summary>
        public static int read_money(int id)
        {
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@id",id),
            };
            DataTable dt = Helper.Read_All_Data("select mymoney from usertable where id=@id", spms);
            // Same read keyed by id, with the same rounding and the same 0 for a missing row.
            return dt != null ? Convert.ToInt32(dt.Rows[0]["mymoney"]) : 0;
        }

        /// <summary>
        /// 根据用户ID获取代理余额
        /// </summary>
        public static int readAgentBalance(int id)
        {
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@id",id),
            };
            // ISNULL maps a NULL agent_balance to 0, which keeps Convert.ToInt32 from failing on
            // DBNull.
            DataTable dt = Helper.Read_All_Data("select ISNULL(agent_balance, 0) agent_balance from usertable where id=@id", spms);
            return dt != null ? Convert.ToInt32(dt.Rows[0]["agent_balance"]) : 0;
        }
        #endregion
        #region 取款密码
        /// <summary>
        /// 验证取款密码。
        /// </summary>
        /// <param name="username">用户账号</param>
        /// <param name="inputpwd">输入的取款密码（加密后的）</param>
        public bool read_qk_pwd(string username, string inputpwd)
        {
            string sql = "select id from usertable where username=@username and myoutmoneypassword=@inputpwd";
            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@username",username),
                new SqlParameter("@inputpwd",inputpwd),
            };
            // True only when one row matches both the username and the stored withdrawal password
            // exactly.
            return Helper.Read_All_Data(sql, spms) != null ? true : false;
        }
        #endregion

        #region 用户银行信息
        /// <summary>
        /// 读取用户的银行信息
        /// </summary>
        /// <param name="username">用户账号</param>
        public DataTable read_user_bank(string username)
        {
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@username",username),
            };
            // One row carries the name, the three bank fields and the wallet address columns;
            // update_bank rewrites only the bank fields.
            return Helper.Read_All_Data("select myname,mybankname,mybanknum,mybankaddress,usdt_address,gb_wallet_address,cgp_wallet_address,ok_wallet_address,jd_wallet_address,kd_wallet_address,cb_wallet_address,mp_wallet_address,nineeight_wallet_address,bb_wallet_address from usertable where username=@username", spms);
        }
        #endregion

        #region 用户API 2017-07-15
        /// <summary>
        /// 读取用户的API 状态
        /// 1时代表有权限
        /// 0代表无权限
        /// </summary>
        /// <param name="username">用户账号</param>
        public DataTable read_user_isapi(string username)
        {
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@username",username),
            };
            // One row of is_* flag columns; update_isapi_status sets some of these to 1 by short
            // code.
            return Helper.Read_All_Data("select is_ag,is_bbin,is_mg,is_pt,is_qp,is_og,is_ab,is_eb,is_gd,is_bg,is_im,is_ibc,is_ss from usertable where username=@username", spms);
        }
        #endregion

        #region 用户密码 用于验证用户记住密码
        /// <summary>
        /// 读取用户密码 和 取款密码
        /// </summary>
        /// <param name="username">用户账号</param>
        public DataTable read_user_pwd(string username)
        {
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@username",username),
            };
            // Both stored password columns come back exactly as kept in the table, for the caller
            // to compare.
            return Helper.Read_All_Data("select password,myoutmoneypassword from usertable where username=@username", spms);
        }
        #endregion

        #region 读取用户所有信息
        /// <summary>
        /// 根据用户账号读取用户所有信息
        /// </summary>
        /// <param name="username">用户账号</param>
        public DataTable read_userinfo(string username)
        {
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@username",username),
            };
            // select * returns every column, so callers that read by column name depend on the
            // table's current columns.
            return Helper.Read_All_Data("select * from usertable where username=@username", spms);
        }

        /// <summary>
        /// 根据用户的ID读取用户所有信息
        /// </summary>
        /// <param name="id">用户的ID</param>
        public DataTable read_userinfo_id(int id)
        {
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@id",id),
            };
            return Helper.Read_All_Data("select * from usertable where id=@id", spms);
        }

        public DataTable read_userinfo_where(string where)
        {
            // The argument is appended verbatim as the whole condition after where, with no
            // parameters, so it must be a complete SQL predicate.
            return Helper.Read_All_Data("select * from usertable where " + where);
        }
        #endregion
        #region 验证和查询注册模块用到的方法
        /// <summary>
        /// 验证是否已经存在用户名
        /// </summary>
        /// <param name="username">账号</param>
        /// <returns>True：没有注册 False：已经存在了该账号</returns>
        public bool reg_existx(string username)
        {
            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@username",username),
            };
            // The result is inverted: a found row gives false, and true means the username is
            // still free.
            return Helper.Read_All_Data("select id from usertable where username=@username", spms) != null ? false : true;
        }

        /// <summary>
        /// 验证ID是否存在
        /// </summary>
        /// <param name="id">账号</param>
        /// <returns>True：没有注册 False：已经存在了该账号</returns>
        public bool reg_existx(int id)
        {
            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@id",id),
            };
            // Same inverted check by id: true when no row has that id.
            return Helper.Read_All_Data("select id from usertable where id=@id", spms) != null ? false : true;
        }
        #endregion

        #region 查询所需要的DATATABLE 用于绑定LIST
        /// <summary>
        /// 注册会员
        /// </summary>
        /// <param name="m">MODEL.Usertable</param>
        /// <returns>注册结果表</returns>
        public System.Data.DataTable regster(MODEL.Usertable m)
        {
            // The batch runs in one named transaction. It checks the username count and inserts
            // only when it is zero. It adds @@ERROR after the insert and 1 in the catch block,
            // then rolls back and selects 0 if any error was counted, or commits and selects 1
            // otherwise.
            StringBuilder stb = new StringBuilder();
            stb.Append(" BEGIN TRAN Tran_Money  ");
            stb.Append(" DECLARE @tran_error int; ");
            stb.Append(" SET @tran_error = 0; ");
            stb.Append(" BEGIN TRY ");
            stb.Append(" IF (select COUNT(*) from  usertable where username =@username) > 0 ");
            stb.Append(" BEGIN ");
            stb.Append(" SELECT 0");
            stb.Append("  END ");
            stb.Append("  ELSE ");
            stb.Append("  BEGIN ");
            // The registration values also fill the login columns: loginaddress and loginip repeat
            // the registration address and ip, and logindatetime and lastonlinedatetime repeat
            // regdatetime, so one @address, @ip and @nowtime each serve several columns.
            stb.Append(" insert into usertable(username,password,myname,myphone,myoutmoneypassword,regaddress,regip,regdatetime,loginaddress,loginip,logindatetime,lastonlinedatetime,agentid)  ");
            stb.Append("  values(@username,@password,@myname,@myphone,@myoutmoneypassword,@address,@ip,@nowtime,@address,@ip,@nowtime,@nowtime,@agentid) ");
            // @@ERROR holds the error number of the statement just run, 0 on success, and is reset
            // by the next statement, so it has to be read right after the insert.
            stb.Append("  SET @tran_error = @tran_error + @@ERROR;\t\t ");
            stb.Append("  END ");
            stb.Append(" END TRY ");
            stb.Append(" BEGIN CATCH ");
            // An error raised in the try block lands here; its number and message are only
            // printed, and the counter is raised so the rollback branch runs.
            stb.Append(" PRINT '出现异常，错误编号：' + convert(varchar,error_number()) + ',错误消息：' + error_message() ");
            stb.Append(" SET @tran_error = @tran_error + 1 ");
            stb.Append(" END CATCH ");
            stb.Append(" IF(@tran_error > 0) ");
            stb.Append(" BEGIN ");
            stb.Append("  ROLLBACK TRAN; ");
            stb.Append("  SELECT 0; ");
            stb.Append(" END ");
            stb.Append(" ELSE ");
            stb.Append(" BEGIN ");
            stb.Append("   COMMIT TRAN; ");
            stb.Append("   SELECT 1; ");
            stb.Append(" END ");
            string sql = stb.ToString();
            // Each model property maps to one parameter; m.Regaddress, m.Regip and m.Regdatetime
            // also end up in the login columns.
            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@username",m.Username),
                new SqlParameter("@password",m.Password),
                new SqlParameter("@myname",m.Myname),
                new SqlParameter("@myphone",m.Myphone),
                new SqlParameter("@myoutmoneypassword",m.Myoutmoneypassword),
                new SqlParameter("@address",m.Regaddress),
                new SqlParameter("@ip",m.Regip),
                new SqlParameter("@nowtime",m.Regdatetime),
                new SqlParameter("@agentid",m.Agentid)
            };

            //返回的表中 0 代表 账号名重复或失败
            //           1 代表 成功
            return Helper.Read_All_Data(sql, spms);
        }
        #endregion
        #region 更新用户银行信息
        /// <summary>
        /// 更新用户的银行信息
        /// </summary>
        /// <param name="username">用户账号</param>
        /// <param name="mybankname">开户行</param>
        /// <param name="mybanknum">银行卡号</param>
        /// <param name="mybankaddress">开户地址</param>
        /// <returns>判断是否更新成功</returns>
        public bool update_bank(string username, string mybankname, string mybanknum, string mybankaddress)
        {
            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@mybankname",mybankname),
                new SqlParameter("@mybanknum",mybanknum),
                new SqlParameter("@mybankaddress",mybankaddress),
                new SqlParameter("@username",username),
            };

            // Only the three bank fields change, and the wallet address columns that
            // read_user_bank returns stay as they are.
            return Helper.Execute_Data("update usertable set mybankname=@mybankname,mybanknum=@mybanknum,mybankaddress=@mybankaddress where username=@username", spms);
        }
        #endregion
        #region 更新用户API信息 2017-07-15
        /// <summary>
        /// 更新用户的API信息[改后状态为启用]
        /// </summary>
        public bool update_isapi_status(string username, string par)
        {
            // A column name cannot be a SQL parameter, so the short code selects a fixed column
            // name from this switch and only the username is parameterized. For example, par "mg"
            // builds update usertable set is_mg=1 where username=@username.
            string sql = "update usertable set ";
            switch (par)
            {
                case "ag":
                    sql += "is_ag";
                    break;
                case "bbin":
                    sql += "is_bbin";
                    break;
                case "mg":
                    sql += "is_mg";
                    break;
                case "pt":
                    sql += "is_pt";
                    break;
                case "qp":
                    sql += "is_qp";
                    break;
                case "ab":
                    sql += "is_ab";
                    break;
                case "og":
                    sql += "is_og";
                    break;
                case "eb":
                    sql += "is_eb";
                    break;
                case "gd":
                    sql += "is_gd";
                    break;
                case "bg":
                    sql += "is_bg";
                    break;
                case "im":
                    sql += "is_im";
                    break;
                default:
                    break;
            }
            sql += "=1 where username=@username";
            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@username",username),
            };
            return Helper.Execute_Data(sql, spms);
        }

        public bool update_user_ags(int id, string changeType, int changeValue)
        {
            // As in update_isapi_status, changeType picks the column from a fixed list, while the
            // value and id stay parameters, so any integer including 0 can be written. ("is_pgs",
            // 1) builds update usertable set is_pgs = @changeValue where id = @id with
            // @changeValue 1.
            string sql = "update usertable ";

            if (changeType == "ags") {
                sql += " set ags = @changeValue";
            } else if (changeType == "is_allbets") {
                sql += " set is_allbets = @changeValue";
            } else if (changeType == "is_cq9s") {
                sql += " set is_cq9s = @changeValue";
            } else if (changeType == "is_ags") {
                sql += " set is_ags = @changeValue";
            } else if (changeType == "is_pgs") {
                sql += " set is_pgs = @changeValue";
            }
            
            sql += " where id = @id";

            SqlParameter[] spms = new SqlParameter[]
            {
                new SqlParameter("@changeValue",changeValue),
                new SqlParameter("@id",id),
            };
            return Helper.Execute_Data(sql, spms);
        }
        #endregion
        #region 检测是否在线，不定时更新上线时间
        /// <summary>
        /// 检测是否在线，不定时更新上线时间
        /// </summary>
        /// <param name="username">用户账号</param>
        /// <param name="isMobile">是否移动端</param>
        public static bool update_online_time(string username, bool isMobile = false)
        {
            // Uses the same codes as login_update, 3 for desktop and 2 for mobile, so each refresh
            // also records the current device type.
            short par = 3;
            if (isMobile)
            {
                par = 2;
            }
            SqlParameter[] spms = new SqlParameter[]{
                new SqlParameter("@lastonlinedatetime",DateTime.Now),
                new SqlParameter("@username",username),
                new SqlParameter("@par",par)
            };
            // Only rows with is_stop 0 and an online other than 0 are touched. The exists subquery
            // checks the same user, so a user whose online is 0 keeps 0 and is not marked online
            // by this refresh.
            return Helper.Execute_Data("update usertable set lastonlinedatetime=@lastonlinedatetime,online=@par where username=@username and is_stop=0 and exists(select id from usertable where username=@username and online<>0)", spms);
        }
        #endregion
        #region 修改用户信息
        /// <summary>
        /// 修改用户的登陆密码，取款密码
        /// </summary>
        /// <param name="username">用户账号</param>
        /// <param name="password">用户登陆密码</param>
        /// <param name="myoutmoneypassword">用户取款密码</param>
        public bool update_pwd(string username, string password, string myoutmoneypassword)
        {

            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@password",password),
                new SqlParameter("@myoutmoneypassword",myoutmoneypassword),
                new SqlParameter("@username",username),
            };

            // Both columns are overwritten together, so a caller changing only one must pass the
            // current value of the other, for example as read by read_user_pwd.
            return Helper.Execute_Data("update usertable set password=@password,myoutmoneypassword=@myoutmoneypassword where username=@username", spms);
        }

        /// <summary>
        /// 修改用户余额
        /// </summary>
        /// <param name="username">用户账号</param>
        /// <param name="money">用户余额</param>
        public bool update_user_money(string username, float money, MODEL.Usertable.Money_Jia_Jian jj)
        {
            // The sign is written into the SQL text, so the server applies the change to the
            // stored balance in a single statement. With jj 减, money 30 and a balance of 100, it
            // builds mymoney=mymoney-@money and leaves 70.
            string sql = "update usertable set mymoney=mymoney";

            switch (jj)
            {
                case MODEL.Usertable.Money_Jia_Jian.减:
                    sql += "-";
                    break;
                case MODEL.Usertable.Money_Jia_Jian.加:
                    sql += "+";
                    break;
                default:
                    break;
            }
            sql += "@money where username=@username";

            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@money",money),
                new SqlParameter("@username",username),
            };
            return Helper.Execute_Data(sql, spms);
        }


        /// <summary>
        /// 修改用户余额
        /// </summary>
        /// <param name="id">用户id</param>
        /// <param name="money">用户余额</param>
        public bool update_user_money(int id, int money, MODEL.Usertable.Money_Jia_Jian jj)
        {
            // Same relative update keyed by id, taking a whole-number amount.
            string sql = "update usertable set mymoney=mymoney";

            switch (jj)
            {
                case MODEL.Usertable.Money_Jia_Jian.减:
                    sql += "-";
                    break;
                case MODEL.Usertable.Money_Jia_Jian.加:
                    sql += "+";
                    break;
                default:
                    break;
            }
            sql += "@money where id=@id";

            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@money",money),
                new SqlParameter("@id",id),
            };
            return Helper.Execute_Data(sql, spms);
        }

        /// <summary>
        /// 修改代理余额
        /// </summary>
        public bool updateAgentBalance(int id, int money, MODEL.Usertable.Money_Jia_Jian jj)
        {
            // Same pattern on agent_balance. In SQL, arithmetic on a NULL agent_balance gives
            // NULL, which readAgentBalance reports as 0.
            string sql = "update usertable set agent_balance=agent_balance";

            switch (jj)
            {
                case MODEL.Usertable.Money_Jia_Jian.减:
                    sql += "-";
                    break;
                case MODEL.Usertable.Money_Jia_Jian.加:
                    sql += "+";
                    break;
                default:
                    break;
            }
            sql += "@money where id=@id";

            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@money",money),
                new SqlParameter("@id",id),
            };
            return Helper.Execute_Data(sql, spms);
        }

        /// <summary>
        /// 修改用户代理
        /// </summary>
        /// <param name="username">被修改的账号</param>
        /// <param name="agentid">新的代理</param>
        public bool UpdateMyAgentID(string username, int agentid)
        {
            string sql = "exec  update_update_agent @agentid,@username";
            // A nonzero agentid goes to the update_update_agent procedure with the agent id first.
            // agentid 0 instead runs an inline update that sets agentid to 0 and clears agentset,
            // then selects the changed row so the batch still returns a table.
            if (agentid == 0) {
                sql = "update usertable set agentid =@agentid ,agentset = NULL where username = @username; select id, username, agentid, agentset from usertable where username = @username";
            }
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@username",username),
                new SqlParameter("@agentid",agentid),
            };
            // Success is judged by whether a table comes back, not by a count of updated rows.
            return Helper.Read_All_Data(sql, spms) != null ? true : false;
        }
        /// <summary>
        /// 判断代理是否没有返水设定。
        /// </summary>
        /// <param name="agentid">代理ID</param>
        public bool OneAgent(int agentid)
        {
            string sql = "select agentset from usertable where id = @id";
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@id",agentid),
            };
            DataTable dt = Helper.Read_All_Data(sql, spms);
            // DBNull's ToString gives an empty string, so a NULL agentset counts as no setting,
            // just like blank text; an unknown agent id returns false.
            return dt != null ? string.IsNullOrWhiteSpace(dt.Rows[0][0].ToString()) : false;
        }
        #endregion

        #region 获取代理或者会员
        /// <summary>
        /// 获取代理或者会员
        /// </summary>
        /// <param name="username">用户账号</param>
        /// <returns>1 代理 0会员</returns>
        public DataTable GetAgentOrHy(string username)
        {
            // The raw is_agent column is returned, not a bool, and the caller reads the value
            // itself.
            string sql = " select is_agent from usertable where username =@username ";
            SqlParameter[] spms = new SqlParameter[] {
                new SqlParameter("@username",username),
            };
            return Helper.Read_All_Data(sql, spms);
        }
        #endregion
    }
}
