/*
 * Business layer for member and agent accounts: most methods create a DAL.Usertable per call and
 * forward to it. The remaining methods turn the returned DataTables into dictionaries, arrays or
 * MODEL.Usertable objects. Login, registration, password and bank updates first pass user-entered
 * text through Pub.Repstr before it reaches the data layer. Session handling rests on
 * Session["username"]: the static cookie_session refills it from the username cookie and
 * exists_session_user redirects when it is missing, so cookie_session must run first for a
 * returning visitor to stay logged in. When a single account is read, only the first row is used
 * and a null table stands for "not found".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using MODEL;
using DAL;
using System.Web;

namespace BLL
{
    /// <summary>
    /// Keeps no fields; every call is independent, so instances can be created per request.
    /// </summary>
    public class Usertable
    {
        /// <summary>
        /// 当用户重登陆系统的时候，为其重新设置下session变量值。
        /// </summary>
        public static void cookie_session()
        {
            // Acts only when the session has lost the user but the browser still sends the
            // username cookie, so an existing session value is never overwritten.
            if (HttpContext.Current.Session["username"] == null && HttpContext.Current.Request.Cookies["username"] != null) //如果没登陆，而且还存在cookie.
            {
                // The cookie value goes through AdminPub.ticket_name, and that result becomes the
                // session username that exists_session_user checks.
                HttpContext.Current.Session["username"] = AdminPub.ticket_name(HttpContext.Current.Request.Cookies["username"].Value);
            }
        }

        /// <summary>
        /// 更新代理商信息
        /// </summary>
        public bool UpdateAgent(int id, bool is_agent)
        {
            // Sets or clears the agent flag for the account with this id and returns the data
            // layer's result as is.
            return new DAL.Usertable().UpdateAgent(id, is_agent);
        }

        /// <summary>
        /// 获取等级
        /// </summary>
        public string ShowGrade(int id, bool agent)
        {
            // The agent flag is passed along with the id, and the grade text comes back from the
            // data layer unchanged.
            return new DAL.Usertable().ShowGrade(id, agent);
        }

        /// <summary>
        /// 判断session是否存在
        /// </summary>
        public void exists_session_user(bool isMobile = false)
        {
            // Only the presence of the session value is checked, not its content.
            if (HttpContext.Current.Session["username"] == null)//如果没登陆
            {
                string url = "/index.aspx";
                if (isMobile)
                {
                    // With isMobile set, the target becomes "/m/index.aspx".
                    url = "/m" + url;
                }
                // The single-argument Response.Redirect ends the current response, so page code
                // after this call does not run for a visitor without a session.
                HttpContext.Current.Response.Redirect(url);
                return;
            }
        }


        /// <summary>
        /// 获取所有代理商信息
        /// </summary>
        public DataTable GatAllAgentUser()
        {
            // Returns the data layer's table of agent accounts unchanged.
            return new DAL.Usertable().GatAllAgentUser();
        }

        /// <summary>
        /// 账号类型
        /// </summary>
        public bool is_agent(string username)
        {
            return new DAL.Usertable().is_agent(username);
        }

        /// <summary>
        /// 账号类型
        /// </summary>
        public bool is_agent_toid(string id)
        {
            try
            {
                // Convert.ToInt32 throws on text that is not a number; the catch turns that, and
                // any failure inside the data layer, into false, so a bad id reads as "not an
                // agent".
                return new DAL.Usertable().is_agent_toid(Convert.ToInt32(id));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 登陆验证，如果登陆正确，则返回账号对应的代理id
        /// </summary>
        public DataTable login(string username, string password)
        {
            Pub p = new Pub();
            // Both credentials are passed through Repstr before the query, and the table the data
            // layer returns for the match is handed back untouched.
            username = p.Repstr(username);
            password = p.Repstr(password);
            return new DAL.Usertable().login(username, password);
        }

        /// <summary>
        /// 记录登陆日志
        /// </summary>
        public bool login_update(string username, string address, string ip, bool isMobile = false)
        {
            // isMobile is passed through to the data layer unchanged together with the address and
            // IP.
            return new DAL.Usertable().login_update(username, address, ip, isMobile);
        }

        /// <summary>
        /// 退出登陆更新数据库
        /// </summary>
        public bool loginout_update(string username)
        {
            return new DAL.Usertable().loginout_update(username);
        }

        /// <summary>
        /// 读取某代理下团队的数量
        /// </summary>
        public Dictionary<string, int> read_agentDesc(int id)
        {
            // The data layer returns two tables, each read as one row of three counts. The first
            // supplies hyzs, zxhy and xzhy, and the second supplies zck, zhk and ztk. Both tables
            // and their first rows must exist, since list[0], list[1] and Rows[0] are indexed
            // without checks.
            List<DataTable> list = new DAL.Usertable().read_agentDesc(id);
            // Each cell goes through Convert.ToInt32, so a count stored as 12 comes back as the
            // integer 12 under its key.
            return new Dictionary<string, int>()
            {
                {"hyzs",Convert.ToInt32(list[0].Rows[0][0])},
                {"zxhy",Convert.ToInt32(list[0].Rows[0][1])},
                {"xzhy",Convert.ToInt32(list[0].Rows[0][2])},
                {"zck",Convert.ToInt32(list[1].Rows[0][0])},
                {"zhk",Convert.ToInt32(list[1].Rows[0][1])},
                {"ztk",Convert.ToInt32(list[1].Rows[0][2])},

            };
        }

        /// <summary>
        /// 获取代理商的id
        /// </summary>
        public int read_agentid(string username)
        {
            return new DAL.Usertable().read_agentid(username);
        }

        /// <summary>
        /// 读取某账号的余额
        /// </summary>
        public static int read_money(string username)
        {
            // Static, like the data-layer method it calls, so it can be used without an instance;
            // the balance is returned as a whole number.
            return DAL.Usertable.read_money(username);
        }

        /// <summary>
        /// 读取大玩家的余额
        /// </summary>
        public static int read_money(int id)
        {
            // Overload that looks the balance up by account id instead of by username.
            return DAL.Usertable.read_money(id);
        }

        /// <summary>
        /// 读取某账号所在的代理商余额
        /// </summary>
        public static int readAgentBalance(int id)
        {
            // Static lookup by account id; the number comes back from the data layer unchanged.
            return DAL.Usertable.readAgentBalance(id);
        }

        /// <summary>
        /// 读取某账号游戏密码
        /// </summary>
        public bool read_qk_pwd(string username, string inputpwd)
        {
            // Only the entered password is passed through Repstr; the username goes to the data
            // layer as given, and the bool result reports the outcome of the comparison.
            return new DAL.Usertable().read_qk_pwd(username, new Pub().Repstr(inputpwd));
        }

        /// <summary>
        /// 获取用户基本信息
        /// </summary>
        public DataTable getUserInfo(string username)
        {
            // The username travels as the @username parameter instead of being placed in the SQL
            // text.
            SqlParameter[] param = new SqlParameter[]
            {
                new SqlParameter("@username",username)
            };
            // Selects the name, bank and wallet-address columns of the user and returns whatever
            // Helper.Read_All_Data yields for that query.
            return Helper.Read_All_Data("select myname,mybankname,mybanknum,mybankaddress,usdt_address,gb_wallet_address,ok_wallet_address,cgp_wallet_address,jd_wallet_address,kd_wallet_address,cb_wallet_address,mp_wallet_address,nineeight_wallet_address,bb_wallet_address from usertable where username=@username", param);
        }
        /// <summary>
        /// 读取用户的银行信息
        /// </summary>
        public Dictionary<string, string> read_user_bank(string username)
        {
            DataTable table = new DAL.Usertable().read_user_bank(username);
            // A null table means no data; a non-null table is read at Rows[0] without a row-count
            // check.
            if (table != null)
            {
                // Exposes a subset of the columns, and the wallet keys are camel-cased, e.g.
                // usdt_address becomes usdtAddress and gb_wallet_address becomes gbWalletAddress.
                return new Dictionary<string, string>()
            {
                {"mybankname",table.Rows[0]["mybankname"].ToString()},
                {"myname",table.Rows[0]["myname"].ToString()},
                {"mybanknum",table.Rows[0]["mybanknum"].ToString()},
                {"mybankaddress",table.Rows[0]["mybankaddress"].ToString()},
                {"usdtAddress",table.Rows[0]["usdt_address"].ToString()},
                {"gbWalletAddress",table.Rows[0]["gb_wallet_address"].ToString()},
                {"okWalletAddress",table.Rows[0]["ok_wallet_address"].ToString()},
                {"cgpWalletAddress",table.Rows[0]["cgp_wallet_address"].ToString()},
                {"kdWalletAddress",table.Rows[0]["kd_wallet_address"].ToString()},
                {"bbWalletAddress",table.Rows[0]["bb_wallet_address"].ToString()}
            };
            }
            // Callers must handle null when the data layer returns no table.
            return null;
        }

        /// <summary>
        /// 读取用户启用的游戏接口是否可用
        /// </summary>
        public bool read_user_isapi(string username, string par)
        {
            DataTable table = new DAL.Usertable().read_user_isapi(username);
            if (table == null)
            {
                // When no table comes back, every interface counts as enabled; the switch below is
                // reached only when there is row data.
                return true;
            }
            // Starts false, so an unrecognised par that falls into the default branch reports the
            // interface as disabled.
            bool enabled = false;
            // par selects which is_ flag column of the first row decides the result; for example,
            // par "mg" reads is_mg.
            switch (par)
            {
                case "bbin":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_bbin"]);
                    break;
                case "ag":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_ag"]);
                    break;
                case "og":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_og"]);
                    break;
                case "ab":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_ab"]);
                    break;
                case "eb":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_eb"]);
                    break;
                case "bg":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_bg"]);
                    break;
                case "gd":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_gd"]);
                    break;
                case "mg":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_mg"]);
                    break;
                case "pt":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_pt"]);
                    break;
                case "im":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_im"]);
                    break;
                case "qp":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_ag"]);
                    break;
                case "ss":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_ag"]);
                    break;
                case "ibc":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_ag"]);
                    break;
                case "ky":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_ag"]);
                    break;
                case "sa":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_ag"]);
                    break;
                case "sb":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_ag"]);
                    break;
                case "yc":
                    enabled = Convert.ToBoolean(table.Rows[0]["is_ag"]);
                    break;
                default:
                    break;
            }
            return enabled;
        }

        /// <summary>
        /// 读取用户密码、取款密码
        /// </summary>
        public string[] read_user_pwd(string username)
        {
            DataTable table = new DAL.Usertable().read_user_pwd(username);
            if (table == null)
            {
                // Null signals that no table was returned for this username.
                return null;
            }
            // Two-element array: index 0 holds the login password and index 1 the withdrawal
            // password, both as stored text.
            return new string[] { table.Rows[0]["password"].ToString(), table.Rows[0]["myoutmoneypassword"].ToString() };
        }

        /// <summary>
        /// 读取用户信息
        /// </summary>
        public MODEL.Usertable read_userinfo(string username)
        {
            // Stays null when no table is returned, which is how callers learn the username was
            // not found.
            MODEL.Usertable m = null;
            DataTable table = new DAL.Usertable().read_userinfo(username);
            if (table != null)
            {
                // Maps the first row column by column: Convert.ToInt32, ToInt16, ToBoolean and
                // ToDateTime give the numeric, flag and date types, and text columns go through
                // ToString. This mapping also fills ig_tray, addagent, walletType, ags, the is_
                // game fields and the wallet addresses, which read_userinfo_id and
                // read_userinfo_where do not set.
                m = new MODEL.Usertable()
                {
                    Id = Convert.ToInt32(table.Rows[0]["id"]),
                    Is_agent = Convert.ToBoolean(table.Rows[0]["is_agent"]),
                    Agentid = Convert.ToInt32(table.Rows[0]["agentid"]),
                    Is_stop = Convert.ToBoolean(table.Rows[0]["is_stop"]),
                    Lastonlinedatetime = Convert.ToDateTime(table.Rows[0]["lastonlinedatetime"]),
                    Loginaddress = table.Rows[0]["loginaddress"].ToString(),
                    Logincount = Convert.ToInt32(table.Rows[0]["logincount"]),
                    Logindatetime = Convert.ToDateTime(table.Rows[0]["logindatetime"]),
                    Loginip = table.Rows[0]["loginip"].ToString(),
                    Mybankaddress = table.Rows[0]["mybankaddress"].ToString(),
                    Mybankname = table.Rows[0]["mybankname"].ToString(),
                    Mybanknum = table.Rows[0]["mybanknum"].ToString(),
                    Mymoney = Convert.ToInt32(table.Rows[0]["mymoney"]),
                    Myname = table.Rows[0]["myname"].ToString(),
                    Myoutmoneypassword = table.Rows[0]["myoutmoneypassword"].ToString(),
                    Myphone = table.Rows[0]["myphone"].ToString(),
                    Online = Convert.ToInt16(table.Rows[0]["online"]),
                    Password = table.Rows[0]["password"].ToString(),
                    Regaddress = table.Rows[0]["regaddress"].ToString(),
                    Regdatetime = Convert.ToDateTime(table.Rows[0]["regdatetime"]),
                    Regip = table.Rows[0]["regip"].ToString(),
                    Username = table.Rows[0]["username"].ToString(),
                    ptgradeid = Convert.ToInt32(table.Rows[0]["ptgradeid"]),
                    agentgradeid = Convert.ToInt32(table.Rows[0]["agentgradeid"]),
                    gamepassword = table.Rows[0]["gamepassword"].ToString(),
                    agentset = table.Rows[0]["agentset"].ToString(),
                    ig_tray = table.Rows[0]["ig_tray"].ToString(),
                    addagent = Convert.ToBoolean(table.Rows[0]["addagent"]),
                    walletType = Convert.ToInt32(table.Rows[0]["wallettype"]),
                    ags = Convert.ToInt32(table.Rows[0]["ags"]),
                    is_allbets = Convert.ToInt32(table.Rows[0]["is_allbets"]),
                    is_cq9s = Convert.ToInt32(table.Rows[0]["is_cq9s"]),
                    is_ags = Convert.ToInt32(table.Rows[0]["is_ags"]),
                    is_pgs = Convert.ToInt32(table.Rows[0]["is_pgs"]),
                    usdtAddress = table.Rows[0]["usdt_address"].ToString(),
                    cgpWalletAddress = table.Rows[0]["cgp_wallet_address"].ToString(),
                    gbWalletAddress = table.Rows[0]["gb_wallet_address"].ToString(),
                    okWalletAddress = table.Rows[0]["ok_wallet_address"].ToString(),
                    bbWalletAddress = table.Rows[0]["bb_wallet_address"].ToString()
                };
            }
            return m;
        }
        /// <summary>
        /// 读取用户信息
        /// </summary>
        public List<MODEL.Usertable> read_userinfo_where(string where)
        {
            MODEL.Usertable m = null;
            // newlist stays null for a null table, while a table with no rows gives an empty list,
            // so callers can tell the two cases apart.
            List<MODEL.Usertable> newlist = null;
            // The condition text is handed to the data layer unchanged.
            DataTable table = new DAL.Usertable().read_userinfo_where(where);
            if (table != null)
            {
                newlist = new List<MODEL.Usertable>();
                // Builds one model per row in table order, with the same core fields as
                // read_userinfo_id.
                foreach (DataRow item in table.Rows)
                {
                    m = new MODEL.Usertable()
                    {
                        Id = Convert.ToInt32(item["id"]),
                        Is_agent = Convert.ToBoolean(item["is_agent"]),
                        Agentid = Convert.ToInt32(item["agentid"]),
                        Is_stop = Convert.ToBoolean(item["is_stop"]),
                        Lastonlinedatetime = Convert.ToDateTime(item["lastonlinedatetime"]),
                        Loginaddress = item["loginaddress"].ToString(),
                        Logincount = Convert.ToInt32(item["logincount"]),
                        Logindatetime = Convert.ToDateTime(item["logindatetime"]),
                        Loginip = item["loginip"].ToString(),
                        Mybankaddress = item["mybankaddress"].ToString(),
                        Mybankname = item["mybankname"].ToString(),
                        Mybanknum = item["mybanknum"].ToString(),
                        Mymoney = Convert.ToInt32(item["mymoney"]),
                        Myname = item["myname"].ToString(),
                        Myoutmoneypassword = item["myoutmoneypassword"].ToString(),
                        Myphone = item["myphone"].ToString(),
                        Online = Convert.ToInt16(item["online"]),
                        Password = item["password"].ToString(),
                        Regaddress = item["regaddress"].ToString(),
                        Regdatetime = Convert.ToDateTime(item["regdatetime"]),
                        Regip = item["regip"].ToString(),
                        Username = item["username"].ToString(),
                        ptgradeid = Convert.ToInt32(item["ptgradeid"]),
                        agentgradeid = Convert.ToInt32(item["agentgradeid"]),
                        gamepassword = item["gamepassword"].ToString(),
                        agentset = item["agentset"].ToString(),
                    };
                    newlist.Add(m);
                }

            }
            return newlist;
        }

        /// <summary>
        /// 读取用户信息
        /// </summary>
        public MODEL.Usertable read_userinfo_id(int id)
        {
            // Same null-for-not-found rule as read_userinfo, keyed by id instead of username.
            MODEL.Usertable m = null;
            DataTable table = new DAL.Usertable().read_userinfo_id(id);
            if (table != null)
            {
                m = new MODEL.Usertable()
                {
                    Id = Convert.ToInt32(table.Rows[0]["id"]),
                    Is_agent = Convert.ToBoolean(table.Rows[0]["is_agent"]),
                    Agentid = Convert.ToInt32(table.Rows[0]["agentid"]),
                    Is_stop = Convert.ToBoolean(table.Rows[0]["is_stop"]),
                    Lastonlinedatetime = Convert.ToDateTime(table.Rows[0]["lastonlinedatetime"]),
                    Loginaddress = table.Rows[0]["loginaddress"].ToString(),
                    Logincount = Convert.ToInt32(table.Rows[0]["logincount"]),
                    Logindatetime = Convert.ToDateTime(table.Rows[0]["logindatetime"]),
                    Loginip = table.Rows[0]["loginip"].ToString(),
                    Mybankaddress = table.Rows[0]["mybankaddress"].ToString(),
                    Mybankname = table.Rows[0]["mybankname"].ToString(),
                    Mybanknum = table.Rows[0]["mybanknum"].ToString(),
                    Mymoney = Convert.ToInt32(table.Rows[0]["mymoney"]),
                    Myname = table.Rows[0]["myname"].ToString(),
                    Myoutmoneypassword = table.Rows[0]["myoutmoneypassword"].ToString(),
                    Myphone = table.Rows[0]["myphone"].ToString(),
                    Online = Convert.ToInt16(table.Rows[0]["online"]),
                    Password = table.Rows[0]["password"].ToString(),
                    Regaddress = table.Rows[0]["regaddress"].ToString(),
                    Regdatetime = Convert.ToDateTime(table.Rows[0]["regdatetime"]),
                    Regip = table.Rows[0]["regip"].ToString(),
                    Username = table.Rows[0]["username"].ToString(),
                    ptgradeid = Convert.ToInt32(table.Rows[0]["ptgradeid"]),
                    agentgradeid = Convert.ToInt32(table.Rows[0]["agentgradeid"]),
                    gamepassword = table.Rows[0]["gamepassword"].ToString(),
                    agentset = table.Rows[0]["agentset"].ToString(),
                };
            }
            return m;
        }

        /// <summary>
        /// 判断用户的 注册账号是否已经存在
        /// </summary>
        /// <param name="username">指定的注册账号</param>
        public bool reg_existx(string username)
        {
            // The username is passed through Repstr before the existence check, as regster does
            // before storing it, so the lookup compares the same form of the name.
            return new DAL.Usertable().reg_existx(new Pub().Repstr(username));
        }

        /// <summary>
        /// 通过id判断用户是否存在
        /// </summary>
        public bool reg_existx(int id)
        {
            // Overload that checks by numeric id, so no Repstr step is applied.
            return new DAL.Usertable().reg_existx(id);
        }

        /// <summary>
        /// 注册会员
        /// </summary>
        /// <param name="m">会员注册实体类</param>
        public bool regster(MODEL.Usertable m)
        {
            Pub p = new Pub();
            // Every user-typed text field is passed through Repstr before being stored.
            m.Myname = p.Repstr(m.Myname);
            m.Myoutmoneypassword = p.Repstr(m.Myoutmoneypassword);
            m.Myphone = p.Repstr(m.Myphone);
            m.Password = p.Repstr(m.Password);
            // Registration time and IP are set here from the server clock and Pub.GetIP,
            // overwriting whatever the caller put in the model.
            m.Regdatetime = DateTime.Now;
            m.Regip = Pub.GetIP();
            m.Username = p.Repstr(m.Username);
            // The data layer answers with a table whose first cell holds the outcome.
            DataTable table = new DAL.Usertable().regster(m);
            if (table == null)
            {
                return false;
            }
            // A null Rows collection and an empty table both count as failure.
            if (table.Rows == null)
            {
                return false;
            }
            else if (table.Rows.Count > 0)
            {
                // Succeeds only when the first cell reads exactly "1"; any other value, such as
                // "0", returns false.
                return table.Rows[0][0].ToString() == "1";
            }
            return false;
        }

        /// <summary>
        /// 更新用户的银行卡信息
        /// </summary>
        public bool update_bank(string username, string mybankname, string mybanknum, string mybankaddress)
        {
            Pub p = new Pub();
            // The three bank fields are cleaned with Repstr, while the username is passed on as
            // given.
            mybankname = p.Repstr(mybankname);
            mybanknum = p.Repstr(mybanknum);
            mybankaddress = p.Repstr(mybankaddress);
            return new DAL.Usertable().update_bank(username, mybankname, mybanknum, mybankaddress);
        }

        /// <summary>
        /// 更新用户使用的游戏接口信息
        /// </summary>
        public bool update_isapi_status(string username, string par)
        {
            // Both values are forwarded unchanged, and the data layer's result is returned as is.
            return new DAL.Usertable().update_isapi_status(username, par);
        }

        /// <summary>
        /// 更新在线时间
        /// </summary>
        public static bool update_online_time(string username, bool isMobile = false)
        {
            // Static so it can be called without an instance; isMobile is forwarded unchanged.
            return DAL.Usertable.update_online_time(username, isMobile);
        }

        /// <summary>
        /// 根据老密码更新用户的登陆密码
        /// </summary>
        public bool update_pwd(string username, string password, string myoutmoneypassword)
        {
            Pub p = new Pub();
            // Both new passwords are cleaned with Repstr before the update, and the bool result
            // tells whether the data layer applied it.
            return new DAL.Usertable().update_pwd(username, p.Repstr(password), p.Repstr(myoutmoneypassword));
        }

        /// <summary>
        /// 会员余额修改
        /// </summary>
        public bool update_user_money(string username, float money, MODEL.Usertable.Money_Jia_Jian jj)
        {
            // This overload takes the amount as a float and the account by username; jj is passed
            // through to the data layer with it.
            return new DAL.Usertable().update_user_money(username, money, jj);
        }

        /// <summary>
        /// 会员余额修改
        /// </summary>
        public bool update_user_money(int id, int money, MODEL.Usertable.Money_Jia_Jian jj)
        {
            // Same operation keyed by account id with a whole-number amount.
            return new DAL.Usertable().update_user_money(id, money, jj);
        }

        /// <summary>
        /// 代理商余额修改
        /// </summary>
        public bool updateAgentBalance(int id, int money, MODEL.Usertable.Money_Jia_Jian jj)
        {
            // Changes the agent balance by id with a whole-number amount, forwarding jj unchanged.
            return new DAL.Usertable().updateAgentBalance(id, money, jj);
        }

        /// <summary>
        /// 修改会员代理ID(谨慎使用)
        /// </summary>
        public bool UpdateMyAgentID(string username, int agentid)
        {
            // Reassigns the account to another agentid with no checks at this level.
            return new DAL.Usertable().UpdateMyAgentID(username, agentid);
        }

        /// <summary>
        /// 会员额度进出AGS
        /// </summary>
        public bool update_user_ags(int id, string changeType, int changeValue)
        {
            // changeType and changeValue are forwarded unchanged to the data layer, which applies
            // the change to the account with this id.
            return new DAL.Usertable().update_user_ags(id, changeType, changeValue);
        }

        /// <summary>
        /// 判断是否一级代理商
        /// </summary>
        public bool OneAgent(int agentid)
        {
            // Returns the data layer's answer for this agent id without further logic.
            return new DAL.Usertable().OneAgent(agentid);
        }

        /// <summary>
        /// 获取用户是代理还是会员
        /// </summary>
        public int GetAgentOrHy(string username)
        {
            DataTable dt = new DAL.Usertable().GetAgentOrHy(username);
            if (dt == null)
            {
                // 0 is returned when no table comes back, so callers get 0 for an unknown
                // username.
                return 0;
            }
            // Otherwise the first cell of the first row is converted to int, and its meaning is
            // decided by the data layer's query.
            return Convert.ToInt32(dt.Rows[0][0]);
        }
    }
}
