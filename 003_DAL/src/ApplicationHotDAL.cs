/*
 * Reads and changes rows of the applicationhot table, and the usertable balance and moneydata rows
 * tied to them, by passing SQL and parameters to Helper.Read_All_Data and Helper.Execute_Data.
 * Callers often pass comma-separated id strings; AddInList turns each id into its own numbered
 * parameter and returns the names for an IN list, and ToParams turns the collected name/value
 * pairs into the array sent with the SQL. Status changes set applicationStatus to 2 or 3, and one
 * overload also credits usertable.mymoney in the same batch. The paged list builds one WHERE
 * clause and uses it for both a count query and a row_number page query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
    public class ApplicationHotDAL
    {

        private static string AddInList(string ids, string prefix, Dictionary<string, object> values)
        {
            List<string> names = new List<string>();
            if (!string.IsNullOrEmpty(ids))
            {
                string[] parts = ids.Split(',');
                for (int i = 0; i < parts.Length; i++)
                {
                    string paramName = prefix + i;
                    names.Add(paramName);
                    values.Add(paramName, parts[i].Trim());
                }
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// Builds a new SqlParameter for each name/value pair, in dictionary enumeration order.
        /// Callers call it again for each command rather than sharing one array, because an ADO.NET
        /// parameter can belong to only one command's collection.
        /// </summary>
        private static SqlParameter[] ToParams(Dictionary<string, object> values)
        {
            List<SqlParameter> sp = new List<SqlParameter>();
            foreach (KeyValuePair<string, object> item in values)
            {
                sp.Add(new SqlParameter(item.Key, item.Value));
            }
            return sp.ToArray();
        }

        /// <summary>
        /// Deletes every row whose id is in the comma-separated list and returns Execute_Data's
        /// result.
        /// </summary>
        public bool DeleteAppHot(string id)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string sql = "delete applicationhot where id in ("+AddInList(id, "@id", values)+")";
            return Helper.Execute_Data(sql, ToParams(values));
        }

        /// <summary>
        /// Runs the caller-supplied SQL text as given. If it returns at least one row, the first
        /// five columns of that first row are joined, trimmed and written to applicationEXP5 of the
        /// row with this id. The query must return at least five columns or the indexer throws.
        /// Nothing is written when the result is null or has no rows.
        /// </summary>
        public void ExecExistsCheck(string str, int id)
        {
            DataTable dt = Helper.Read_All_Data(str);
            if (dt != null && dt.Rows.Count > 0)
            {
                string strc = "";
                for (int i = 0; i < 5; i++)
                {
                    strc += dt.Rows[0][i].ToString();
                }
                strc = strc.Trim();
                string sql = "update applicationhot set applicationEXP5=@applicationEXP5 where id=@id";
                SqlParameter[] sp = new SqlParameter[]{
                    new SqlParameter("@applicationEXP5",strc),
                    new SqlParameter("@id",id)
                    };
                Helper.Execute_Data(sql, sp);
            }
        }

        public DataTable GetAppHotById(string id)
        {
            string sql = "select * from applicationhot where id=@id";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@id", id) };
            return Helper.Read_All_Data(sql, sp);
        }


        /// <summary>
        /// Returns all columns of every row whose id is in the comma-separated list.
        /// </summary>
        public DataTable GetAppHotByIds(string ids)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string sql = "select * from applicationhot where id in ("+AddInList(ids, "@id", values)+")";
            return Helper.Read_All_Data(sql, ToParams(values));
        }

        /// <summary>
        /// Returns a dictionary with the PageObj under "page" and the current page of rows under
        /// "dt". Returns null when the count is zero or the count query gives null.
        /// </summary>
        public Dictionary<string, Object> GetAppHotList(int pagesize, int nowpagenum, string type, string name, string searchtypeEx, string selecthottyep, DateTime A, DateTime B, string searchusername)
        {
            string wherestr = string.Empty;
            Dictionary<string, object> values = new Dictionary<string, object>();
            // Type "1", "2" or "3" filters on that applicationStatus. Any other value, including
            // null, starts a match-all clause so that later filters can always begin with "and".
            switch (type)
            {
                case null:
                default:
                    wherestr = " where 1=1 ";
                    break;
                case "1":
                    wherestr = " where applicationStatus=1";
                    break;
                case "2":
                    wherestr = " where applicationStatus=2";
                    break;
                case "3":
                    wherestr = " where applicationStatus=3";
                    break;
            }
            if (!string.IsNullOrEmpty(name))
            {
                wherestr += " and hotRem like @name ";
                values.Add("@name", "%" + name + "%");
            }
            // A searchtypeEx of "1" keeps rows with an empty applicationEXP5 and "2" keeps rows
            // with a non-empty one. Other values add no filter.
            if (!string.IsNullOrEmpty(searchtypeEx))
            {
                if (searchtypeEx == "1")
                {
                    wherestr += " and applicationEXP5 ='' ";
                }
                else if (searchtypeEx == "2")
                {
                    wherestr += " and applicationEXP5 <>'' ";
                }
            }
            if (!string.IsNullOrEmpty(searchusername))
            {
                wherestr += " and username = @searchusername";
                values.Add("@searchusername", searchusername);
            }
            // The inclusive A..B range on applicationtime and the hottype filter apply only when
            // selecthottyep is non-empty. Otherwise A and B are ignored.
            if (!string.IsNullOrEmpty(selecthottyep))
            {
                wherestr += " and applicationtime >= @A and applicationtime <= @B ";
                values.Add("@A", A);
                values.Add("@B", B);
                wherestr += " and hottype =@hottype ";
                values.Add("@hottype", selecthottyep);
            }
            string countSql = "select count(id) from applicationhot" + wherestr;

            DataTable dt = Helper.Read_All_Data(countSql, ToParams(values));
            // The total is read from the first cell of the count result and cast directly to int.
            int totalcount = dt == null ? 0 : (int)dt.Rows[0][0];
            if (dt != null && totalcount > 0)
            {
                Dictionary<string, Object> dic = new Dictionary<string, object>();
                MODEL.PageObj page = new PageObj().Get_Page_Num(pagesize, nowpagenum, totalcount);
                dic.Add("page", page);
                // Rows are numbered newest applicationtime first, and the page keeps row numbers
                // greater than start and up to end. For pagesize 20 and nowpagenum 3, that is rows
                // 41 to 60.
                string sql = "select * from (select row_number()over(order by applicationtime desc)row,* from applicationhot " + wherestr + ")tab where tab.row>@pagestart and tab.row<=@pageend";
                // New parameter objects come from ToParams because the count query's parameters
                // are already attached to another command.
                List<SqlParameter> sp = new List<SqlParameter>(ToParams(values));
                sp.Add(new SqlParameter("@pagestart",(nowpagenum-1)*pagesize));
                sp.Add(new SqlParameter("@pageend",nowpagenum*pagesize));
                dic.Add("dt", Helper.Read_All_Data(sql, sp.ToArray()));

                return dic;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Counts rows whose applicationstatus is 1 and returns the first cell of the result as an
        /// int.
        /// </summary>
        public static int GetApplicationCount()
        {
            DataTable dt = Helper.Read_All_Data(" select COUNT(id) from applicationhot where applicationstatus = 1");
            return (int)dt.Rows[0][0];
        }

        /// <summary>
        /// Returns a one-cell table holding the number of rows that match both username and
        /// applicationEXP4. Callers read the count from Rows[0][0].
        /// </summary>
        public DataTable GetApplicationCZCount(string username, string applicationEXP4)
        {
            string sql = "select COUNT(*) from applicationhot where username =@username and applicationEXP4=@applicationEXP4 ";
            SqlParameter[] sp = new SqlParameter[] { 
                new SqlParameter("@username", username),
            new SqlParameter("@applicationEXP4",applicationEXP4)
            };
            return Helper.Read_All_Data(sql, sp);
        }

        /// <summary>
        /// Counts how many of the listed ids still have applicationStatus 1.
        /// </summary>
        public DataTable GetPassNewCount(string ids)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string sql = "select count(*) from applicationhot where applicationStatus = 1 and id in (" + AddInList(ids, "@id", values) + ");";
            return Helper.Read_All_Data(sql, ToParams(values));
        }

        public DataTable GetUserCZCount(string username, string moneytype)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("@username", username);
            string sql = "select top 1 moneynum,billno from moneydata where username =@username and moneystatus =1 and moneytype in (" + AddInList(moneytype, "@moneytype", values) + ") order by inputtime desc";
            return Helper.Read_All_Data(sql, ToParams(values));
        }

        /// <summary>
        /// Inserts by column position, so the order of values must match the table's column order.
        /// Returns the new identity as a string, or an empty string when the read gives null.
        /// </summary>
        public string InsertAppHot(MODEL.Applicationhot model)
        {

            string sql = @"insert into applicationhot  values(@hotid,@hottype,@hottypename,@hotRem,@username,@myname,@myphone,@regip,
@regdatetime,@loginip,@mybankaddress,@mymoney, @applicationmoney,@applicationtime,@applicationStatus,
 @applicationEXP1,@applicationEXP2,@applicationEXP3,@applicationEXP4,@applicationEXP5,@applicationEXP6,
 @applicationEXP7,@applicationEXP8,@applicationEXP9,@applicationEXP10); select scope_identity() ";
            SqlParameter[] sp = new SqlParameter[] {
                       new SqlParameter("@hotid",model.Hotid),
                        new SqlParameter("@hottype",model.Hottype),
                         new SqlParameter("@hottypename",model.Hottypename),
                          new SqlParameter("@hotRem",model.HotRem),
                           new SqlParameter("@username",model.Username),
                            new SqlParameter("@myname",model.Myname),
           new SqlParameter("@myphone",model.Myphone),
           new SqlParameter("@regip",model.Regip),
           new SqlParameter("@regdatetime",model.Regdatetime),
              new SqlParameter("@loginip",model.Loginip),
                  new SqlParameter("@mybankaddress",model.Mybankaddress),
                     new SqlParameter("@mymoney",model.Mymoney),
         new SqlParameter("@applicationmoney",model.Applicationmoney),
           new SqlParameter("@applicationtime",model.Applicationtime),
           new SqlParameter("@applicationStatus",model.ApplicationStatus),
           new SqlParameter("@applicationEXP1",model.ApplicationEXP1),
               new SqlParameter("@applicationEXP2",model.ApplicationEXP2),
                   new SqlParameter("@applicationEXP3",model.ApplicationEXP3),
                       new SqlParameter("@applicationEXP4",model.ApplicationEXP4),
                           new SqlParameter("@applicationEXP5",model.ApplicationEXP5),
                               new SqlParameter("@applicationEXP6",model.ApplicationEXP6),
                                   new SqlParameter("@applicationEXP7",model.ApplicationEXP7),
                                       new SqlParameter("@applicationEXP8",model.ApplicationEXP8),
                                           new SqlParameter("@applicationEXP9",model.ApplicationEXP9),
                                               new SqlParameter("@applicationEXP10",model.ApplicationEXP10)
            };
            // Read_All_Data is used instead of Execute_Data so that the result of the trailing
            // select scope_identity() comes back.
            DataTable data= Helper.Read_All_Data(sql, sp);
            return data==null?"":data.Rows[0][0].ToString(); 
        }

        /// <summary>
        /// Returns true only when the user has no row whose hottype equals the id of the hottype
        /// named in the subquery literal. A null or empty result gives false.
        /// </summary>
        public bool IsExistsRegUser(string username)
        {
            string sql = "select COUNT(*) from applicationhot where username =@username and hottype = (select id from hottype where name='注册优惠')";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@username", username) };
            DataTable dt = Helper.Read_All_Data(sql, sp);
            if (dt != null && dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "0")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets applicationStatus to 3 for the listed ids, then returns their username and
        /// applicationmoney. Returns null without reading if the update reports failure.
        /// </summary>
        public DataTable PassHotNoData(string ids)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string idlist = AddInList(ids, "@id", values);
            string sql = @"update applicationhot set applicationStatus = 3 where id in (" + idlist + ")";
            if (!Helper.Execute_Data(sql, ToParams(values)))
            {
                return null;
            }
            // Reuses the same IN list text and calls ToParams a second time to get fresh parameter
            // objects for this command.
            return Helper.Read_All_Data("select username,applicationmoney from applicationhot where id in (" + idlist + ")", ToParams(values));
        }

        /// <summary>
        /// 审核优惠（通过）
        /// </summary>
        public DataTable PassHotpassData(string ids, int money)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string idlist = AddInList(ids, "@id", values);
            // Both statements are sent as one batch sharing the id parameters and @money.
            string sql = @"update applicationhot set applicationStatus =2 where id in (" + idlist + ");";

            // Adds the fixed money argument once to each user whose username appears among the
            // listed rows. It is added once per user, not once per row, and applicationmoney is
            // not used. For ids "4,7" that both belong to user u, u gains money once.
            sql += @"update usertable set mymoney = mymoney + @money where username in (select username from applicationhot where id in (" + idlist + "));";
            List<SqlParameter> sp = new List<SqlParameter>(ToParams(values));
            sp.Add(new SqlParameter("@money",money));
            if (!Helper.Execute_Data(sql,sp.ToArray()))
            {
                return null;
            }
            return Helper.Read_All_Data("select username,applicationmoney from applicationhot where id in (" + idlist + ")", ToParams(values));
        }


        /// <summary>
        /// Makes the same change to status 2 as the overload above but credits no balance.
        /// </summary>
        public DataTable PassHotpassData(string ids)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string idlist = AddInList(ids, "@id", values);
            string sql = @"update applicationhot set applicationStatus =2 where id in (" + idlist + ");";
            if (!Helper.Execute_Data(sql, ToParams(values)))
            {
                return null;
            }
            return Helper.Read_All_Data("select username,applicationmoney from applicationhot where id in (" + idlist + ")", ToParams(values));
        }

        /// <summary>
        /// Writes only ApplicationStatus, for the row with model.Id. All other model fields are
        /// ignored.
        /// </summary>
        public bool UpdateAppHot(MODEL.Applicationhot model)
        {

            string sql = @"update applicationhot set applicationStatus=@applicationStatus where id=@id";
            SqlParameter[] sp = new SqlParameter[] { 
                    new SqlParameter("@applicationStatus",model.ApplicationStatus),
                    new SqlParameter("@id",model.Id)
                };
            return Helper.Execute_Data(sql, sp);
        }

        /// <summary>
        /// Adds money to the user's mymoney. The addition happens in SQL, so it uses the stored
        /// balance, and a negative amount subtracts.
        /// </summary>
        public bool UpdateUserMoney(string username, int money)
        {
            string sql = "update usertable set mymoney = mymoney + @money where username =@username";
            SqlParameter[] sp = new SqlParameter[] { 
                new SqlParameter("@money", money),
            new SqlParameter("@username", username)
            };
            return Helper.Execute_Data(sql, sp);
        }

    }
}
