/*
 * Reads and changes member and agent accounts in usertable, often joining in totals from
 * moneydata, getapidata and cutproportion, by building SQL Server command text with SqlParameters
 * and passing it to Helper.Read_All_Data or Helper.Execute_Data. The paged lists first count
 * matching rows, then return a dictionary whose "page" entry is the PageObj from Get_Page_Num and
 * whose "dt" entry holds only the rows numbered by row_number() inside that page. The search and
 * list methods turn a short type or par code into a where clause. Bulk account actions take a
 * comma-separated id list. No state is kept between calls.
 */
using MODEL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
	public class AdminUserTable
	{
		/// <summary>
		/// Sets online back to 1 for accounts with online of 2 or more whose lastonlinedatetime is
		/// over one minute old by the application server clock. Example: run at 10:05:00, an
		/// account last seen at 10:03:30 is reset, one seen at 10:04:30 is left alone.
		/// </summary>
		public static void ClearTimeOutSessionUser()
		{
			string cmdText = "update usertable set online=1 where online>=2 and lastonlinedatetime<@time";
			Helper.Execute_Data(cmdText, new SqlParameter[1]
			{
				new SqlParameter("@time", DateTime.Now.AddMinutes(-1.0))
			});
		}

		public string GetName(int id)
		{
			string cmdText = "select username from usertable where id = @id";
			SqlParameter[] parameter = new SqlParameter[1]
			{
				new SqlParameter("@id", id)
			};
			// Reads the first row directly, so the id is expected to exist.
			return Helper.Read_All_Data(cmdText, parameter).Rows[0]["username"].ToString();
		}

		public string Read_AgentToUsername(int id)
		{
			string cmdText = "select username,myname from usertable where id=@id";
			SqlParameter[] parameter = new SqlParameter[1]
			{
				new SqlParameter("@id", id)
			};
			// A null table from the helper is treated as no match and gives null.
			DataTable dataTable = Helper.Read_All_Data(cmdText, parameter);
			if (dataTable != null)
			{
				return dataTable.Rows[0]["username"].ToString();
			}
			return null;
		}

		/// <summary>
		/// Returns {username, myname, id} of the agent whose id equals the agentid of the named
		/// account. Without such a row it falls back: an account that is itself an agent gets
		/// {username, "", ""}, any other case three empty strings.
		/// </summary>
		public string[] Read_AgentToUsername(string username)
		{
			// top 1 keeps the subquery to a single agentid even if the username appears on several
			// rows.
			string cmdText = "select username,myname,id from usertable where id=(select top 1 agentid from usertable where username=@username)";
			SqlParameter[] parameter = new SqlParameter[1]
			{
				new SqlParameter("@username", username)
			};
			DataTable dataTable = Helper.Read_All_Data(cmdText, parameter);
			if (dataTable != null)
			{
				return new string[3]
				{
					dataTable.Rows[0]["username"].ToString(),
					dataTable.Rows[0]["myname"].ToString(),
					dataTable.Rows[0]["id"].ToString()
				};
			}
			// Reached only when the agent lookup gave a null table.
			cmdText = "select is_agent from usertable where username=@username";
			parameter = new SqlParameter[1]
			{
				new SqlParameter("@username", username)
			};
			dataTable = Helper.Read_All_Data(cmdText, parameter);
			if (dataTable == null)
			{
				return new string[3]
				{
					"",
					"",
					""
				};
			}
			// Matches only when the first column converts to the text "True", as a boolean true
			// does with ToString.
			if (dataTable.Rows[0][0].ToString() != "True")
			{
				return new string[3]
				{
					"",
					"",
					""
				};
			}
			return new string[3]
			{
				username,
				"",
				""
			};
		}

		/// <summary>
		/// A non-empty username returns just that agent with a null "page" entry, or null when it
		/// is not an agent. Otherwise all agents are paged, newest registration first, and null is
		/// returned when there are none.
		/// </summary>
		public Dictionary<string, object> ReadAllAgentUser(int pagesize, int nowpagenum, string username)
		{
			Dictionary<string, object> result = null;
			if (username != null && username != "")
			{
				SqlParameter[] parameter = new SqlParameter[1]
				{
					new SqlParameter("@username", username)
				};
				DataTable dataTable = Helper.Read_All_Data("select id,username as un,myname from usertable where is_agent=1 and username=@username", parameter);
				if (dataTable != null)
				{
					result = new Dictionary<string, object>
					{
						{
							"dt",
							dataTable
						},
						{
							"page",
							null
						}
					};
				}
			}
			else
			{
				DataTable countTable = Helper.Read_All_Data("select count(id) from usertable where is_agent=1", new SqlParameter[0]);
				int count = Convert.ToInt32(countTable.Rows[0][0]);
				if (count <= 0)
				{
					return null;
				}
				// The page object is built from the caller's size and number and the total agent
				// count.
				MODEL.PageObj pageObj = new PageObj().Get_Page_Num(pagesize, nowpagenum, count);
				result = new Dictionary<string, object>
				{
					{
						"page",
						pageObj
					}
				};
				// Rows are numbered from 1, so page 3 of size 20 gives pagestart 40 and pageend
				// 60, selecting rows 41 through 60.
				string cmdText = "select * from (select id,username as un,myname,row_number() over(order by regdatetime DESC) row from usertable where is_agent=1) tab where tab.row>@pagestart and tab.row<=@pageend";
				SqlParameter[] parameter = new SqlParameter[2]
				{
					new SqlParameter("@pagestart", (nowpagenum - 1) * pagesize),
					new SqlParameter("@pageend", nowpagenum * pagesize)
				};
				result.Add("dt", Helper.Read_All_Data(cmdText, parameter));
			}
			return result;
		}

		/// <summary>
		/// type null searches username; the codes zh, xm, sj, ip and dq search username, myname,
		/// myphone, the two ip columns or the two address columns. Any other non-null code falls
		/// back to a username search without the two money columns.
		/// </summary>
		public DataTable SearchUserPar(string par, string type)
		{
			string where;
			string cmdText;
			if (type == null)
			{
				where = "username like @par";
				// ZCZ sums moneynum of the account's moneytype 1 or 2 records with moneystatus 1,
				// or 0 when there are none. ZHCZ is the moneynum of the latest such record by
				// inputtime; isnull sits inside the top 1 subquery, so an account with no record
				// gets NULL there. The search text is wrapped as "%" + par + "%", so "ab" matches
				// "xabc".
				cmdText = "select *,(select isnull(sum(moneynum),0) from moneydata where username = tab.username  and moneytype in(1,2) and moneystatus=1)'ZCZ',(select top 1 isnull(moneynum, 0) from moneydata where username = tab.username and moneytype in (1, 2) and moneystatus = 1 order by inputtime desc)'ZHCZ'  from usertable tab where " + where + " order by regdatetime DESC";
				SqlParameter[] parameter = new SqlParameter[1]
				{
					new SqlParameter("@par", "%" + par + "%")
				};
				return Helper.Read_All_Data(cmdText, parameter);
			}
			if (type == "zh")
			{
				where = "username like @par";
			}
			else if (type == "xm")
			{
				where = "myname like @par";
			}
			else if (type == "sj")
			{
				where = "myphone like @par";
			}
			else if (type == "ip")
			{
				where = "regip like @par or loginip like @par";
			}
			else if (type == "dq")
			{
				where = "regaddress like @par or loginaddress like @par";
			}
			else
			{
				where = "username like @par";
				// Unrecognised codes return here with plain usertable columns only.
				cmdText = "select * from usertable where " + where + " order by regdatetime DESC";
				SqlParameter[] parameter = new SqlParameter[1]
				{
					new SqlParameter("@par", "%" + par + "%")
				};
				return Helper.Read_All_Data(cmdText, parameter);
			}
			// The codes zh, xm, sj, ip and dq reach this query with the where clause chosen above
			// and the same two money columns.
			cmdText = "select *,(select isnull(sum(moneynum),0) from moneydata where username =tab.username  and moneytype in(1,2) and moneystatus=1)'ZCZ',(select top 1 isnull(moneynum,0) from moneydata where username = tab.username and moneytype in(1,2) and moneystatus=1 order by inputtime desc)'ZHCZ' from usertable tab where " + where + " order by regdatetime DESC";
			return Helper.Read_All_Data(cmdText, new SqlParameter[1]
			{
				new SqlParameter("@par", "%" + par + "%")
			});
		}

		/// <summary>
		/// Pages members with a preset filter in par. A positive parentid limits the list to
		/// accounts whose agentid is that parent. The result is null when
		/// nothing matches.
		/// </summary>
		public Dictionary<string, object> UserList(int pagesize, int nowpagenum, string par, int parentid)
		{
			// Only parentid, an int, is joined into the text; a par value outside the listed codes
			// adds no extra filter.
			string where;
			if (parentid > 0)
			{
				if (par == "zxhy")
				{
					where = " where online>=2 and agentid=" + parentid;
				}
				else if (par == "dlhy")
				{
					where = " where is_agent=1 and agentid=" + parentid;
				}
				else if (par == "fdlhy")
				{
					where = " where is_agent=0 and agentid=" + parentid;
				}
				else if (par == "hyhy")
				{
					// "hyhy" means the account has a completed moneytype 1 or 2 record in the last
					// 10 days.
					where = " where  username in (select username from moneydata where moneytype  in(1,2) and moneystatus=1  and inputtime>=dateadd(dd,-10,GETDATE())) and agentid=" + parentid;
				}
				else if (par == "tyhy")
				{
					where = " where is_stop=1 and agentid=" + parentid;
				}
				else
				{
					where = " where agentid=" + parentid;
				}
			}
			else
			{
				// Same codes without the agentid limit; an unknown par lists every account.
				if (par == "zxhy")
				{
					where = " where online>=2";
				}
				else if (par == "dlhy")
				{
					where = " where is_agent=1";
				}
				else if (par == "fdlhy")
				{
					where = " where is_agent=0";
				}
				else if (par == "hyhy")
				{
					where = " where username in (select username from moneydata where  moneytype in(1,2) and moneystatus=1  and inputtime>=dateadd(dd,-10,GETDATE()))";
				}
				else if (par == "tyhy")
				{
					where = " where is_stop=1";
				}
				else
				{
					where = "";
				}
			}
			// The row count decides the page object and whether anything is returned.
			string cmdText = "select count(id) from usertable" + where;
			DataTable dataTable = Helper.Read_All_Data(cmdText, new SqlParameter[0]);
			int count = (int)dataTable.Rows[0][0];
			if (dataTable != null && count > 0)
			{
				Dictionary<string, object> result = new Dictionary<string, object>();
				MODEL.PageObj pageObj = new PageObj().Get_Page_Num(pagesize, nowpagenum, count);
				result.Add("page", pageObj);
				// Orders by online descending and then newest registration, with ZCZ and ZHCZ
				// computed per row as in SearchUserPar. The page bounds are joined into the text
				// as integers: page 2 of size 10 selects rows 11 through 20.
				string pageCmdText = "select *,(select isnull(sum(moneynum),0) from moneydata where username = tab.username and moneytype in(1,2) and moneystatus=1)'ZCZ',(select top 1 isnull(moneynum,0) from moneydata where username = tab.username and moneytype in(1,2) and moneystatus=1 order by inputtime desc)'ZHCZ' from (select *,row_number() over(order by online DESC,regdatetime DESC) row from usertable" + where + ") tab where tab.row>" + (nowpagenum - 1) * pagesize + " and tab.row<=" + nowpagenum * pagesize;
				result.Add("dt", Helper.Read_All_Data(pageCmdText, new SqlParameter[0]));
				return result;
			}
			return null;
		}

		/// <summary>
		/// Uses the same type codes as SearchUserPar but only over agents (is_agent = 1) and
		/// without money columns. The ip and dq pairs are in parentheses because AND binds tighter
		/// than OR; without them a match on the second column would bypass is_agent = 1.
		/// </summary>
		public DataTable SearchUserParAgent(string par, string type)
		{
			string where;
			string cmdText;
			if (type == null)
			{
				where = "username like @par";
				cmdText = "select * from usertable where is_agent= 1 and " + where + " order by regdatetime DESC";
				SqlParameter[] parameter = new SqlParameter[1]
				{
					new SqlParameter("@par", "%" + par + "%")
				};
				return Helper.Read_All_Data(cmdText, parameter);
			}
			if (type == "zh")
			{
				where = "username like @par";
			}
			else if (type == "xm")
			{
				where = "myname like @par";
			}
			else if (type == "sj")
			{
				where = "myphone like @par";
			}
			else if (type == "ip")
			{
				where = "(regip like @par or loginip like @par)";
			}
			else if (type == "dq")
			{
				where = "(regaddress like @par or loginaddress like @par)";
			}
			else
			{
				where = "username like @par";
				// Unrecognised codes fall back to a username search among agents.
				cmdText = "select * from usertable where is_agent= 1 and " + where + " order by regdatetime DESC";
				SqlParameter[] parameter = new SqlParameter[1]
				{
					new SqlParameter("@par", "%" + par + "%")
				};
				return Helper.Read_All_Data(cmdText, parameter);
			}
			cmdText = "select * from usertable where is_agent= 1 and " + where + " order by regdatetime DESC";
			return Helper.Read_All_Data(cmdText, new SqlParameter[1]
			{
				new SqlParameter("@par", "%" + par + "%")
			});
		}

		/// <summary>
		/// Returns one row with three unnamed columns read by position: all accounts, accounts
		/// registered after midnight today by the server's local date, and accounts with online of
		/// 2 or more.
		/// </summary>
		public static DataTable TodayUserData()
		{
			string cmdText = "select COUNT(id),COUNT(case when regdatetime>@time then id end),COUNT(case when online>=2 then id end) from usertable";
			SqlParameter[] parameter = new SqlParameter[1]
			{
				new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd 00:00:00"))
			};
			return Helper.Read_All_Data(cmdText, parameter);
		}

		private static string BuildIdParameters(string id, List<SqlParameter> parameters)
		{
			List<string> names = new List<string>();
			string[] ids = (id ?? "").Split(',');
			for (int i = 0; i < ids.Length; i++)
			{
				if (string.IsNullOrWhiteSpace(ids[i]))
				{
					continue;
				}
				string name = "@p" + i;
				names.Add(name);
				parameters.Add(new SqlParameter(name, ids[i].Trim()));
			}
			return string.Join(",", names);
		}

		/// <summary>
		/// A null or unlisted type clears is_stop. ty sets is_stop, qxdl clears is_agent, sczh
		/// deletes the rows, and sdl runs update_add_agent_id once per id. lh sets is_stop and
		/// is_blacklist, sets online to 0 and copies regip and loginip into ban_ip. lhqx clears
		/// both flags and deletes ban_ip rows matching those ips.
		/// </summary>
		public bool UpdateAllUser(string id, string type)
		{
			List<SqlParameter> idParameters = new List<SqlParameter>();
			// All variants except sdl share these @pN parameters, so the statements differ only in
			// text.
			string idList = BuildIdParameters(id, idParameters);
			string cmdText = "update usertable set is_stop=0 where id in(" + idList + ")";
			if (type != null)
			{
				switch (type)
				{
				case "ty":
					cmdText = "update usertable set is_stop=1 where id in(" + idList + ")";
					break;
				case "sdl":
				{
					bool result = true;
					// Each split piece is passed to the procedure as it is, without trimming or
					// skipping blanks.
					cmdText = "exec update_add_agent_id @id";
					// A blank id makes no call and returns true.
					if (!string.IsNullOrWhiteSpace(id))
					{
						if (id.IndexOf(",") > -1)
						{
							string[] ids = id.Split(',');
							// Every id is tried even after a failure; one failed call makes the
							// whole result false.
							for (int i = 0; i < ids.Length; i++)
							{
								if (!Helper.Execute_Data(cmdText, new SqlParameter[1]
								{
									new SqlParameter("@id", ids[i])
								}))
								{
									result = false;
								}
							}
						}
						else
						{
							result = Helper.Execute_Data(cmdText, new SqlParameter[1]
							{
								new SqlParameter("@id", id)
							});
						}
					}
					return result;
				}
				case "qxdl":
					cmdText = "update usertable set is_agent=0 where id in(" + idList + ")";
					break;
				case "sczh":
					cmdText = "delete from usertable where id in(" + idList + ")";
					break;
				case "lh":
					// The ban_ip inserts read the same rows after the update, which changes only
					// flags, so their ips are still present.
					cmdText = "update usertable set is_stop=1,is_blacklist=1,online=0 where id in(" + idList + ");insert into ban_ip(ip) select regip from usertable where id in(" + idList + ");insert into ban_ip(ip) select loginip from usertable where id in(" + idList + ")";
					break;
				case "lhqx":
					cmdText = "update usertable set is_stop=0,is_blacklist=0 where id in(" + idList + ");delete ban_ip where ip in (select regip from usertable where id in(" + idList + "));delete ban_ip where ip in (select loginip from usertable where id in(" + idList + "))";
					break;
				}
			}
			return Helper.Execute_Data(cmdText, idParameters.ToArray());
		}

		public bool UpdateSubAgentOk(string username)
		{
			string cmdText = "update usertable set is_agent=1 where username=@username";
			SqlParameter[] parameter = new SqlParameter[1]
			{
				new SqlParameter("@username", username)
			};
			return Helper.Execute_Data(cmdText, parameter);
		}

		/// <summary>
		/// Overwrites fifteen columns of the row matched by username with the model's values.
		/// Parameters are bound by name, so their order in the array need not follow the SQL text.
		/// </summary>
		public bool UpdateUserInfo(MODEL.Usertable u)
		{
			string cmdText = "update usertable set addagent=@addagent, ig_tray=@ig_tray, myname=@myname,password=@password,myoutmoneypassword=@myoutmoneypassword,myphone=@myphone,mybankname=@mybankname,mybanknum=@mybanknum,mybankaddress=@mybankaddress,usdt_address=@usdtAddress,gb_wallet_address=@gbWalletAddress,cgp_wallet_address=@cgpWalletAddress,ok_wallet_address=@okWalletAddress,ptgradeid=@ptgradeid,agentgradeid=@agentgradeid where username=@username";
			SqlParameter[] parameter = new SqlParameter[16]
			{
				new SqlParameter("@addagent", u.addagent),
				new SqlParameter("@ig_tray", u.ig_tray),
				new SqlParameter("@myname", u.Myname),
				new SqlParameter("@password", u.Password),
				new SqlParameter("@myoutmoneypassword", u.Myoutmoneypassword),
				new SqlParameter("@myphone", u.Myphone),
				new SqlParameter("@mybankname", u.Mybankname),
				new SqlParameter("@mybanknum", u.Mybanknum),
				new SqlParameter("@mybankaddress", u.Mybankaddress),
				new SqlParameter("@usdtAddress", u.usdtAddress),
				new SqlParameter("@gbWalletAddress", u.gbWalletAddress),
				new SqlParameter("@okWalletAddress", u.okWalletAddress),
				new SqlParameter("@cgpWalletAddress", u.cgpWalletAddress),
				new SqlParameter("@username", u.Username),
				new SqlParameter("@agentgradeid", u.agentgradeid),
				new SqlParameter("@ptgradeid", u.ptgradeid)
			};
			return Helper.Execute_Data(cmdText, parameter);
		}

		/// <summary>
		/// Pages the agents whose agentid is the given agent, filtered by type and par, ordered by
		/// online and then latest login, each with totals over their descendants for the timestart
		/// to timeend window.
		/// </summary>
		public Dictionary<string, object> UserListAgent(int agentid, int pagesize, int nowpagenum, string type, string par, string timestart, string timeend)
		{
			string where;
			if (type == "zh")
			{
				where = "username like @par";
			}
			else if (type == "xm")
			{
				where = "myname like @par";
			}
			else if (type == "sj")
			{
				where = "myphone like @par";
			}
			else if (type == "ip")
			{
				where = "(regip like @par or loginip like @par)";
			}
			else if (type == "dq")
			{
				where = "(regaddress like @par or loginaddress like @par)";
			}
			else
			{
				where = "1=@par";
			}
			// With no type the filter becomes 1=@par with par "1", which is always true.
			if (string.IsNullOrEmpty(type))
			{
				par = "1";
			}
			// An empty par also turns the filter into the always-true form, even for a known type.
			// For a known type with text, par is bound without added % signs, so the caller
			// supplies any wildcards.
			if (string.IsNullOrEmpty(par))
			{
				where = "1=@par";
				par = "1";
			}
			string cmdText = "select count(id) from usertable where is_agent = 1 and agentid=@agentid  and " + where;
			SqlParameter[] parameter = new SqlParameter[2]
			{
				new SqlParameter("@par", par),
				new SqlParameter("@agentid", agentid)
			};
			DataTable dataTable = Helper.Read_All_Data(cmdText, parameter);
			int count = (int)dataTable.Rows[0][0];
			if (dataTable != null && count > 0)
			{
				// Descendants of a row tab are accounts whose agentid is tab.id or whose agentset
				// contains ",id,"; with agentset ",3,17," id 17 matches but 7 does not. ZDL counts
				// descendant agents and ZHY all descendants. ZTZ, ZYXTZ and ZSY sum BetAmount,
				// ValidBetAmount and NetAmount from getapidata. ZYH, ZHB, ZFS, ZCK, ZHK and ZTK
				// sum completed moneydata of types 5, 7, 4, 1, 2 and 3. Both time bounds are
				// converted with style 120 and compared inclusively with BETWEEN; ZLS has no
				// isnull, so it is NULL when nothing matches.
				string totalColumns = ",isnull((select Count(*) from usertable where is_agent = 1 and(agentid = tab.id or agentset like'%,' + convert(nvarchar(50), tab.id) + ',%')),0) as 'ZDL',isnull((select Count(*) from usertable where agentid = tab.id or agentset like'%,' + convert(nvarchar(50), tab.id) + ',%'),0) as 'ZHY',isnull((select Sum(BetAmount) from getapidata where BetTime BETWEEN convert(varchar(20), @timestart, 120) AND convert(varchar(20), @timeend, 120) and UserName in (select username from usertable where agentid = tab.id or agentset like'%,' + convert(nvarchar(50), tab.id) + ',%')),0) as 'ZTZ', isnull((select Sum(ValidBetAmount) from getapidata where BetTime BETWEEN convert(varchar(20), @timestart, 120) AND convert(varchar(20), @timeend, 120) and UserName in (select username from usertable where agentid = tab.id or agentset like'%,' + convert(nvarchar(50), tab.id) + ',%')),0) as 'ZYXTZ',  isnull((select Sum(NetAmount) from getapidata where BetTime BETWEEN convert(varchar(20), @timestart, 120) AND convert(varchar(20), @timeend, 120) and UserName in (select username from usertable where agentid = tab.id or agentset like'%,' + convert(nvarchar(50), tab.id) + ',%')),0) as 'ZSY',isnull((select sum(moneynum) from moneydata where moneytype = 5 and moneystatus = 1 and inputtime BETWEEN convert(varchar(20), @timestart, 120) AND convert(varchar(20), @timeend, 120)and username in (select username from usertable where agentid = tab.id or agentset like'%,' + convert(nvarchar(50), tab.id) + ',%')),0)  as 'ZYH',isnull((select sum(moneynum) from moneydata where moneytype = 7 and moneystatus = 1 and inputtime BETWEEN convert(varchar(20), @timestart, 120) AND convert(varchar(20), @timeend, 120)and username in (select username from usertable where agentid = tab.id or agentset like'%,' + convert(nvarchar(50), tab.id) + ',%')),0)  as 'ZHB', isnull((select sum(moneynum) from moneydata where moneytype = 4 and moneystatus = 1 and inputtime BETWEEN convert(varchar(20), @timestart, 120) AND convert(varchar(20), @timeend, 120)and username in (select username from usertable where agentid = tab.id or agentset like'%,' + convert(nvarchar(50), tab.id) + ',%')),0)  as 'ZFS', isnull((select sum(moneynum) from moneydata where moneytype =1  and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@timestart,120) AND convert(varchar(20),@timeend,120) and username in (select username from usertable where agentid =tab.id or agentset like'%,'+ convert(nvarchar(50),tab.id) +',%')),0)  as 'ZCK',   isnull((select sum(moneynum) from moneydata where moneytype =2 and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@timestart,120) AND convert(varchar(20),@timeend,120)and username in (select username from usertable where agentid =tab.id or agentset like'%,'+ convert(nvarchar(50),tab.id) +',%')),0)  as 'ZHK',   isnull((select sum(moneynum) from moneydata where moneytype =3 and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@timestart,120) AND convert(varchar(20),@timeend,120) and username in (select username from usertable where agentid =tab.id or agentset like'%,'+ convert(nvarchar(50),tab.id) +',%')),0)  as 'ZTK',   (select sum(moneynum) from moneydata where moneytype in (1,2,3)  and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@timestart,120) AND convert(varchar(20),@timeend,120) and username in (select username from usertable where agentid =tab.id or agentset like'%,'+ convert(nvarchar(50),tab.id) +',%'))  as 'ZLS'";
				Dictionary<string, object> result = new Dictionary<string, object>();
				MODEL.PageObj pageObj = new PageObj().Get_Page_Num(pagesize, nowpagenum, count);
				result.Add("page", pageObj);
				string pageCmdText = "select *" + totalColumns + " from (select *,row_number() over(order by online DESC,logindatetime DESC) row from usertable where is_agent = 1  and agentid=@agentid and " + where + ") tab where tab.row>" + (nowpagenum - 1) * pagesize + " and tab.row<=" + nowpagenum * pagesize;
				// The page query also needs the two time parameters, which the count query did
				// not.
				parameter = new SqlParameter[4]
				{
					new SqlParameter("@par", par),
					new SqlParameter("@timestart", timestart),
					new SqlParameter("@timeend", timeend),
					new SqlParameter("@agentid", agentid)
				};
				result.Add("dt", Helper.Read_All_Data(pageCmdText, parameter));
				return result;
			}
			return null;
		}

		/// <summary>
		/// Pages every account under the given id, directly by agentid or deeper through agentset,
		/// using the same type and par rules as UserListAgent. Rows are ordered by latest login and
		/// then online, each with its own ZCK, ZHK, ZTK and ZLS sums for the time window.
		/// </summary>
		public Dictionary<string, object> UserListAgentHY(int pagesize, int nowpagenum, int id, string type, string par, string timestart, string timeend)
		{
			string where;
			if (type == "zh")
			{
				where = "username like @par";
			}
			else if (type == "xm")
			{
				where = "myname like @par";
			}
			else if (type == "sj")
			{
				where = "myphone like @par";
			}
			else if (type == "ip")
			{
				where = "(regip like @par or loginip like @par)";
			}
			else if (type == "dq")
			{
				where = "(regaddress like @par or loginaddress like @par)";
			}
			else
			{
				where = "1=@par";
			}
			if (string.IsNullOrEmpty(type))
			{
				par = "1";
			}
			if (string.IsNullOrEmpty(par))
			{
				where = "1=@par";
				par = "1";
			}
			// @id is converted to nvarchar so it can be spliced into the ",id," pattern matched
			// against agentset.
			string cmdText = "select count(id) from usertable where (agentid = @id or agentset like'%,'+ convert(nvarchar(50),@id) +',%')  and " + where;
			SqlParameter[] parameter = new SqlParameter[2]
			{
				new SqlParameter("@id", id),
				new SqlParameter("@par", par)
			};
			DataTable dataTable = Helper.Read_All_Data(cmdText, parameter);
			int count = (int)dataTable.Rows[0][0];
			if (dataTable != null && count > 0)
			{
				string totalColumns = " ,isnull((select sum(moneynum) from moneydata where moneytype =1  and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@timestart,120) AND convert(varchar(20),@timeend,120) and username  =tab.username),0)  as 'ZCK',   isnull((select sum(moneynum) from moneydata where moneytype =2 and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@timestart,120) AND convert(varchar(20),@timeend,120)and username  =tab.username),0)  as 'ZHK',   isnull((select sum(moneynum) from moneydata where moneytype =3  and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@timestart,120) AND convert(varchar(20),@timeend,120) and username =tab.username),0)  as 'ZTK',   isnull((select sum(moneynum) from moneydata where moneytype in (1,2,3)  and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@timestart,120) AND convert(varchar(20),@timeend,120) and username =tab.username),0)  as 'ZLS'";
				Dictionary<string, object> result = new Dictionary<string, object>();
				MODEL.PageObj pageObj = new PageObj().Get_Page_Num(pagesize, nowpagenum, count);
				result.Add("page", pageObj);
				string pageCmdText = "select *" + totalColumns + " from (select *,row_number() over(order by logindatetime DESC,online DESC) row from usertable where (agentid = @id or agentset like'%,'+ convert(nvarchar(50),@id) +',%') and " + where + ") tab where tab.row>" + (nowpagenum - 1) * pagesize + " and tab.row<=" + nowpagenum * pagesize;
				parameter = new SqlParameter[4]
				{
					new SqlParameter("@id", id),
					new SqlParameter("@par", par),
					new SqlParameter("@timestart", timestart),
					new SqlParameter("@timeend", timeend)
				};
				result.Add("dt", Helper.Read_All_Data(pageCmdText, parameter));
				return result;
			}
			return null;
		}

		/// <summary>
		/// Returns every cutproportion row with usertype 2 as string dictionaries through DataList.
		/// </summary>
		public static List<Dictionary<string, object>> UserCutproportionList()
		{
			string cmdText = "SELECT * FROM cutproportion WHERE usertype=2";
			return DataList(Helper.Read_All_Data(cmdText, new SqlParameter[0]));
		}

		public static cutproportion UserCutproportion(string Cutproportion)
		{
			string cmdText = "SELECT * FROM cutproportion WHERE usertype=2";
			// A non-blank argument selects that id; blank or null selects the row marked
			// is_default. @id is supplied either way, even when the text does not use it.
			cmdText = ((!string.IsNullOrWhiteSpace(Cutproportion)) ? (cmdText + " AND id=@id") : (cmdText + " AND is_default=1"));
			return ModelHandler<cutproportion>.FillModel(Helper.Read_All_Data(cmdText, new SqlParameter[1]
			{
				new SqlParameter("@id", Cutproportion)
			}));
		}

		/// <summary>
		/// Each row becomes a dictionary from column name to the value's ToString text, so DBNull
		/// becomes an empty string. A null table gives an empty list.
		/// </summary>
		public static List<Dictionary<string, object>> DataList(DataTable dataTable)
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			if (dataTable == null)
			{
				return list;
			}
			foreach (DataRow row in dataTable.Rows)
			{
				Dictionary<string, object> rowValues = new Dictionary<string, object>();
				foreach (DataColumn column in dataTable.Columns)
				{
					rowValues.Add(column.ColumnName, row[column].ToString());
				}
				list.Add(rowValues);
			}
			return list;
		}

		/// <summary>
		/// Merges every row into one dictionary keyed by column name. Dictionary.Add throws on a
		/// repeated key, so the table should hold at most one row. A null table gives an empty
		/// dictionary.
		/// </summary>
		public static Dictionary<string, object> DataModel(DataTable dataTable)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			if (dataTable == null)
			{
				return result;
			}
			foreach (DataRow row in dataTable.Rows)
			{
				foreach (DataColumn column in dataTable.Columns)
				{
					result.Add(column.ColumnName, row[column].ToString());
				}
			}
			return result;
		}
	}
}
