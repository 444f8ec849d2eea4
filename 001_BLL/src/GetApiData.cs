/*
 * Holds the business-layer entry points for bet records, bet statistics and rebate reports, mostly
 * by forwarding to DAL.GetApiData. The list methods turn the DAL's DataTable rows into MODEL
 * objects and return an empty list when there is no table. The methods taking DateTime ranges move
 * the end one day later before querying, so that count and page queries use the same bounds.
 * GetAgentfs and GetAgentfs1 combine three sources: the user record from Usertable, per-category
 * valid-bet and win sums from SelectfsAll, and rate rows from CutProportionBll or
 * lowercutproportionBll. From these they compute an agent's rebate amount as a string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UserT = BLL.Usertable;
using System.Data.SqlClient;

namespace BLL
{

    /// <summary>
    /// 游戏记录
    /// </summary>
    public class GetApiData
    {
        /// <summary>
        /// 获取投注统计
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static List<MODEL.BetTongJi> GetBetTongji(string userName, string pfc, DateTime begin, DateTime end)
        {
            // The end bound is pushed forward by one day before the DAL call. Every DateTime-range
            // method here does the same, so statistics, counts and pages cover matching ranges.
            end = end.AddDays(1);
            List<MODEL.BetTongJi> list = new List<MODEL.BetTongJi>();
            DataTable dt = DAL.GetApiData.GetBetTongji(userName,pfc, begin, end);
            if (dt == null)
            {
                return list;
            }
            foreach (DataRow row in dt.Rows)
            {
                MODEL.BetTongJi m = new MODEL.BetTongJi();
                m.SumNetAmount = row["SumNetAmount"].ToString();
                m.SumBetAmount = row["SumBetAmount"].ToString();
                m.SumValidBetAmount = row["SumValidBetAmount"].ToString();
                m.BetCount = Convert.ToInt32(row["Count"]);
                m.UserName = row["UserName"].ToString();
                // The UserNameT value is looked up with a separate DAL call for each row, so a
                // result of n rows makes n extra lookups.
                m.UserNameT = DAL.GetApiData.GetusernameT(row["UserName"].ToString());
                list.Add(m);
            }
            return list;
        }

        #region 注单管理

        /// <summary>
        /// 总条数
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public static int GetAdminDataCount(string username, string pfc, DateTime begin, DateTime end)
        {
            end = end.AddDays(1);
            // This count must receive the same username, pfc and shifted range as
            // GetAllAdminAPIData, or the page count would not match the rows returned.
            return DAL.GetApiData.GetAdminDataCount(username,pfc, begin, end);
        }

        /// <summary>
        /// 查询APi信息
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public static List<MODEL.AdminApiData> GetAllAdminAPIData(string userName, string pfc, DateTime begin, DateTime end, int pageindex, int pagesize)
        {
            end = end.AddDays(1);
            List<MODEL.AdminApiData> list = new List<MODEL.AdminApiData>();
            DataTable dt = DAL.GetApiData.GetAdminAPIData(userName,pfc, begin, end, pageindex, pagesize);
            if (dt == null)
            {
                return list;
            }
            foreach (DataRow row in dt.Rows)
            {
                MODEL.AdminApiData m = new MODEL.AdminApiData();
                // Every column here is converted without a null check. The amount columns become
                // float, so very large or fine-grained amounts lose precision compared with
                // decimal.
                m.Id = Convert.ToInt32(row["Id"]);
                m.BillNo = row["BillNo"].ToString();
                m.PlayerName = row["PlayerName"].ToString();
                m.NetAmount = Convert.ToSingle(row["NetAmount"]);
                m.BetAmount = Convert.ToSingle(row["BetAmount"]);
                m.ValidBetAmount = Convert.ToSingle(row["ValidBetAmount"]);
                m.BetTime = Convert.ToDateTime(row["BetTime"]);
                m.GameType = row["GameType"].ToString();
                m.PlatformType = row["PlatformType"].ToString();
                m.UserName = row["UserName"].ToString();
                m.ReFlag = Convert.ToBoolean(row["ReFlag"]);
                m.BetContent = row["BetContent"].ToString();
                // Only this admin view adds UserNameT, with one DAL lookup for each row.
                // GetAllData leaves it unset.
                m.UserNameT = DAL.GetApiData.GetusernameT(m.UserName);
                m.Status = Convert.ToInt32(row["status"]);
                list.Add(m);
            }
            return list;
        }

        #endregion



        #region 游戏记录

        /// <summary>
        /// 总条数
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public static int GetDataCount(string username, string pfc, DateTime begin, DateTime end)
        {
            end = end.AddDays(1);
            // This count pairs with GetAllData for paging and uses the same one-day shift of the
            // end date.
            return DAL.GetApiData.GetDataCount(username,pfc, begin, end);
        }   

        /// <summary>
        /// 查询APi信息
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public static List<MODEL.GetApiData> GetAllData(string userName, string pfc, DateTime begin, DateTime end, int pageindex, int pagesize)
        {
            end = end.AddDays(1);
            List<MODEL.GetApiData> list = new List<MODEL.GetApiData>();
            DataTable dt = DAL.GetApiData.GetAllData(userName,pfc, begin, end, pageindex, pagesize);
            if (dt == null)
            {
                return list;
            }
            foreach (DataRow row in dt.Rows)
            {
                // The row mapping is the same as DtToLi's. A column change must be made in both
                // places, and in GetAllAdminAPIData as well.
                MODEL.GetApiData m = new MODEL.GetApiData();
                m.Id = Convert.ToInt32(row["Id"]);
                m.BillNo = row["BillNo"].ToString();
                m.PlayerName = row["PlayerName"].ToString();
                m.NetAmount = Convert.ToSingle(row["NetAmount"]);
                m.BetAmount = Convert.ToSingle(row["BetAmount"]);
                m.ValidBetAmount = Convert.ToSingle(row["ValidBetAmount"]);
                m.BetTime = Convert.ToDateTime(row["BetTime"]);
                m.GameType = row["GameType"].ToString();
                m.PlatformType = row["PlatformType"].ToString();
                m.UserName = row["UserName"].ToString();
                m.ReFlag = Convert.ToBoolean(row["ReFlag"]);
                m.BetContent = row["BetContent"].ToString();
                list.Add(m);
            }
            return list;
        }

        /// <summary>
        /// 添加订单
        /// </summary>
        /// <param name="m"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static bool AddData(MODEL.GetApiData m, MODEL.GetApiData.GameBigName t)
        {
            // The GameBigName value t is passed through so the DAL can choose which game category
            // the bet record belongs to. The same applies to ReadBillNoIsExists and UpdateData.
            return DAL.GetApiData.AddData(m, t);
        }
        /// <summary>
        /// 查询订单是否重复
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string ReadBillNoIsExists(string billno, MODEL.GetApiData.GameBigName t)
        {
            // The result is whatever string the DAL gives for a bill number under category t. It
            // is passed to the caller unchanged.
            return DAL.GetApiData.ReadBillNoIsExists(billno, t);
        }

        /// <summary>
        /// 生成报表
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="username"></param>
        /// <param name="gametype"></param>
        /// <returns></returns>
        public DataTable ReadDataListToReport(string starttime, string endtime, string username, short gametype)
        {
            // starttime and endtime are strings passed as they are, with no one-day shift, unlike
            // the DateTime-range methods above.
            return new DAL.GetApiData().ReadDataListToReport(starttime, endtime, username, gametype);
        }


        public List<MODEL.userList> ReadDataListToWaterReport(string starttime, string endtime, string username)
        {
            // Returns the DAL's list of MODEL.userList for the rebate report over the given string
            // range and username.
            return new DAL.GetApiData().ReadDataListToWaterReport(starttime, endtime, username);
        }
        /// <summary>
        /// 生成福利报表
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="username"></param>
        /// <param name="gametype"></param>
        /// <returns></returns>
        public Dictionary<string, DataTable> ReadFsDataListToReport(string starttime, string endtime, string username, short gametype)
        {
            // Returns a dictionary of tables keyed by string, exactly as the DAL builds it, for
            // the chosen gametype.
            return new DAL.GetApiData().ReadFsDataListToReport(starttime, endtime, username, gametype);
        }

        /// <summary>
        /// agentid defaults to 0 and type to "hy". GetAgentfs calls this with an empty username and
        /// the agent's own Id, so the rows it sums are per-category sums tied to that agent.
        /// </summary>
        public DataTable SelectfsAll(string starttime, string endtime, string username, int agentid = 0, string type = "hy")
        {
            return new DAL.GetApiData().SelectfsAll(starttime, endtime, username, agentid, type);
        }

        /// <summary>
        /// 生成福利报表
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public Dictionary<string, DataTable> ReadFsDataListToReportOne(string starttime, string endtime, string username)
        {
            // This is the same kind of report as ReadFsDataListToReport, but it takes no gametype
            // filter.
            return new DAL.GetApiData().ReadFsDataListToReportOne(starttime, endtime, username);
        }

        /// <summary>
        /// 取最后一次电投获奖时间
        /// </summary>
        /// <returns></returns>
        public static string ReadMgLastData()
        {
            // The DAL returns the latest time as a string. ReadOGLastData and ReadQpLastData do
            // the same for their own categories.
            return DAL.GetApiData.ReadMgLastData();
        }

        /// <summary>
        /// 取最后一次OG获奖时间
        /// </summary>
        /// <returns></returns>
        public static string ReadOGLastData()
        {
            return DAL.GetApiData.ReadOGLastData();
        }

         

        /// <summary>
        /// 取最后一次棋牌获奖时间
        /// </summary>
        /// <returns></returns>
        public static string ReadQpLastData()
        {
            return DAL.GetApiData.ReadQpLastData();
        }
        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static bool UpdateData(string billno, float netamount, float validbetamount, MODEL.GetApiData.GameBigName t)
        {
            // This overload updates only the net amount and the valid bet amount. The overload
            // below also takes final_score.
            return DAL.GetApiData.UpdateData(billno, netamount, validbetamount, t);
        }

        /// <summary>
        /// D电游修改数据
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static bool UpdateData(string billno, float netamount, float validbetamount, string final_score, MODEL.GetApiData.GameBigName t)
        {
            // This overload also stores final_score, a string, together with the amounts for the
            // bill number under category t.
            return DAL.GetApiData.UpdateData(billno, netamount, validbetamount, final_score, t);
        }

        /// <summary>
        /// 福彩修改派奖状态
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable UpdateFsDataStatus(string starttime, string endtime, string username, short gametype)
        {
            // This call returns the DAL's DataTable, while UpdateFsDataStatus1 below returns only
            // a success flag and takes no gametype.
            return new DAL.GetApiData().UpdateFsDataStatus(starttime, endtime, username, gametype);
        }

        /// <summary>
        /// 福彩修改派奖状态
        /// </summary>
        /// <returns></returns>
        public bool UpdateFsDataStatus1(string starttime, string endtime, string username)
        {
            return new DAL.GetApiData().UpdateFsDataStatus1(starttime, endtime, username);
        }

        /// <summary>
        /// 查询代理福彩
        /// </summary>
        /// <param name="name"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public string GetAgentfs(string name, string start, string end)
        {
            // A user that cannot be found, or that is not a top-level agent, skips the calculation
            // and leaves the result as "0".
            MODEL.Usertable user = new UserT().read_userinfo(name);
            string amount = "0";
            // Top-level means an agent with Agentid 0 and a blank agentset. Only such agents are
            // rated from cutproportion here; GetAgentfs1 also handles the other agents.
            if (user != null && user.Is_agent && user.Agentid == 0 && string.IsNullOrWhiteSpace(user.agentset))
            {
                // start and end are passed as given, with no one-day shift, and an empty username
                // leaves the agent id as the filter.
                DataTable dt = new GetApiData().SelectfsAll(start, end, "", user.Id);
                if (dt == null)
                {
                    return "0";
                }
                // agentgradeid picks the rate row directly. When it is 0, the default row for
                // usertype 2 is used instead, for example " is_default=1 and usertype=2".
                string where = string.Format(" id = {0}", user.agentgradeid);
                if (user.agentgradeid == 0)
                {
                    where = " is_default=1 and usertype=2";
                }
                List<MODEL.cutproportion> fs = new CutProportionBll().SelectAllWhere(where, new SqlParameter[] { });
                if (fs == null || fs.Count == 0)
                {
                    return "0";
                }
                // Only the first matching rate row is used if the filter matches more than one.
                var m = fs[0];
                decimal zrlive = 0;
                decimal zrgame = 0;
                decimal zrfish = 0;
                decimal zrchess = 0;
                decimal zrsport = 0;
                decimal zrlottery = 0;
                decimal zrsixlottery = 0;

                decimal zrwinlive = 0;
                decimal zrwingame = 0;
                decimal zrwinfish = 0;
                decimal zrwinchess = 0;
                decimal zrwinsport = 0;
                // The loop adds up seven valid-bet sums and five win sums over all rows. Lottery
                // and six-lottery have no win sum column here.
                foreach (DataRow row in dt.Rows)
                {
                    zrlive += Convert.ToDecimal(row["zrvalisum"]);
                    zrgame += Convert.ToDecimal(row["dzvalisum"]);
                    zrfish += Convert.ToDecimal(row["byvalisum"]);
                    zrchess += Convert.ToDecimal(row["qpvalisum"]);
                    zrlottery += Convert.ToDecimal(row["cpvalisum"]);
                    zrsixlottery += Convert.ToDecimal(row["lhcvalisum"]);
                    zrsport += Convert.ToDecimal(row["tyvalisum"]);

                    zrwinlive += Convert.ToDecimal(row["zrwinsum"]);
                    zrwingame += Convert.ToDecimal(row["dzwinsum"]);
                    zrwinfish += Convert.ToDecimal(row["bywinsum"]);
                    zrwinchess += Convert.ToDecimal(row["qpwinsum"]);
                    zrwinsport += Convert.ToDecimal(row["tywinsum"]);
                }
                // With fstype 1 the rebate is each rate times that category's valid-bet total. For
                // example, fs_live 0.01 with a live total of 10000 plus fs_game 0.005 with a game
                // total of 4000 gives 100 + 20 = 120. Any other fstype uses the win totals
                // instead. In that case the two lottery categories use their valid-bet totals
                // multiplied by -1, so fs_lottery 0.02 with a lottery total of 500 adds -10.
                if (m.fstype == 1)
                {
                    //总有效投注
                    amount = (m.fs_live * zrlive + m.fs_game * zrgame + m.fs_fish * zrfish + m.fs_chess * zrchess + m.fs_sport * zrsport + m.fs_lottery * zrlottery + m.fs_sixlottery * zrsixlottery).ToString();
                }
                else
                {
                    //总输赢
                    amount = (m.fs_live * zrwinlive + m.fs_game * zrwingame + m.fs_fish * zrwinfish + m.fs_chess * zrwinchess + m.fs_sport * zrwinsport + m.fs_lottery * zrlottery * -1 + m.fs_sixlottery * zrsixlottery * -1).ToString();

                }

            }



            // The amount is returned as decimal text in the current culture's format, or "0" for
            // every early exit.
            return amount;
        }


        /// <summary>
        /// Works like GetAgentfs but also covers agents that are not top-level. Those take their
        /// rates from the lowercutproportion row matching their username, and its field is named
        /// fs_type rather than fstype.
        /// </summary>
        public string GetAgentfs1(string name, string start, string end)
        {
            MODEL.Usertable user = new UserT().read_userinfo(name);
            string amount = "0";
            if (user != null && user.Is_agent)
            {
                DataTable dt = new GetApiData().SelectfsAll(start, end, "", user.Id);
                if (dt == null)
                {
                    return "0";
                }
                string where = string.Format(" id = {0}", user.agentgradeid);
                if (user.agentgradeid == 0)
                {
                    where = " is_default=1 and usertype=2";
                }
                List<MODEL.cutproportion> fs = null;
                List<MODEL.lowercutproportion> fs1 = null;
                // Both rate holders start as empty objects, so the branch not taken still has a
                // non-null object; only m or m1 is read, depending on the agent check repeated
                // below.
                MODEL.cutproportion m = new MODEL.cutproportion();
                MODEL.lowercutproportion m1 = new MODEL.lowercutproportion();
                // This condition must match the one at the calculation step, so that the rate
                // object filled here is the one used there.
                if (user.Is_agent && user.Agentid == 0 && string.IsNullOrWhiteSpace(user.agentset))
                {
                    fs = new CutProportionBll().SelectAllWhere(where, new SqlParameter[] { });
                    if (fs == null || fs.Count == 0)
                    {
                        return "0";
                    }
                    m = fs[0];
                }
                else
                {
                    // The username goes in as a SqlParameter, unlike the cutproportion filter,
                    // which is built by string formatting from a numeric id.
                    fs1 = new lowercutproportionBll().GetAllWhere(" username=@username", new SqlParameter[] { new SqlParameter("@username", user.Username) });
                    if (fs1 == null)
                    {
                        return "0";
                    }
                    m1 = fs1[0];
                }
                decimal zrlive = 0;
                decimal zrgame = 0;
                decimal zrfish = 0;
                decimal zrchess = 0;
                decimal zrsport = 0;
                decimal zrlottery = 0;
                decimal zrsixlottery = 0;

                decimal zrwinlive = 0;
                decimal zrwingame = 0;
                decimal zrwinfish = 0;
                decimal zrwinchess = 0;
                decimal zrwinsport = 0;
                foreach (DataRow row in dt.Rows)
                {
                    zrlive += Convert.ToDecimal(row["zrvalisum"]);
                    zrgame += Convert.ToDecimal(row["dzvalisum"]);
                    zrfish += Convert.ToDecimal(row["byvalisum"]);
                    zrchess += Convert.ToDecimal(row["qpvalisum"]);
                    zrlottery += Convert.ToDecimal(row["cpvalisum"]);
                    zrsixlottery += Convert.ToDecimal(row["lhcvalisum"]);
                    zrsport += Convert.ToDecimal(row["tyvalisum"]);

                    zrwinlive += Convert.ToDecimal(row["zrwinsum"]);
                    zrwingame += Convert.ToDecimal(row["dzwinsum"]);
                    zrwinfish += Convert.ToDecimal(row["bywinsum"]);
                    zrwinchess += Convert.ToDecimal(row["qpwinsum"]);
                    zrwinsport += Convert.ToDecimal(row["tywinsum"]);
                }
                // This repeats the top-level test from above to choose between m with fstype and
                // m1 with fs_type. The formulas are the same as in GetAgentfs.
                if (user.Is_agent && user.Agentid == 0 && string.IsNullOrWhiteSpace(user.agentset))
                {
                    if (m.fstype == 1)
                    {
                        //总有效投注
                        amount = (m.fs_live * zrlive + m.fs_game * zrgame + m.fs_fish * zrfish + m.fs_chess * zrchess + m.fs_sport * zrsport + m.fs_lottery * zrlottery + m.fs_sixlottery * zrsixlottery).ToString();
                    }
                    else
                    {
                        //总输赢
                        amount = (m.fs_live * zrwinlive + m.fs_game * zrwingame + m.fs_fish * zrwinfish + m.fs_chess * zrwinchess + m.fs_sport * zrwinsport + m.fs_lottery * zrlottery * -1 + m.fs_sixlottery * zrsixlottery * -1).ToString();

                    }
                }
                else
                {
                    if (m1.fs_type == 1)
                    {
                        //总有效投注
                        amount = (m1.fs_live * zrlive + m1.fs_game * zrgame + m1.fs_fish * zrfish + m1.fs_chess * zrchess + m1.fs_sport * zrsport + m1.fs_lottery * zrlottery + m1.fs_sixlottery * zrsixlottery).ToString();
                    }
                    else
                    {
                        //总输赢
                        amount = (m1.fs_live * zrwinlive + m1.fs_game * zrwingame + m1.fs_fish * zrwinfish + m1.fs_chess * zrwinchess + m1.fs_sport * zrwinsport + m1.fs_lottery * zrlottery * -1 + m1.fs_sixlottery * zrsixlottery * -1).ToString();

                    }

                }

            }
            return amount;
        }


        /// <summary>
        /// DataTable转list
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<MODEL.GetApiData> DtToLi(DataTable dt)
        {
            // Unlike the other mappers, this one does not check for null, so dt must be a table.
            List<MODEL.GetApiData> list = new List<MODEL.GetApiData>();
            foreach (DataRow row in dt.Rows)
            {
                MODEL.GetApiData m = new MODEL.GetApiData();
                m.Id = Convert.ToInt32(row["Id"]);
                m.BillNo = row["BillNo"].ToString();
                m.PlayerName = row["PlayerName"].ToString();
                m.NetAmount = Convert.ToSingle(row["NetAmount"]);
                m.BetAmount = Convert.ToSingle(row["BetAmount"]);
                m.ValidBetAmount = Convert.ToSingle(row["ValidBetAmount"]);
                m.BetTime = Convert.ToDateTime(row["BetTime"]);
                m.GameType = row["GameType"].ToString();
                m.PlatformType = row["PlatformType"].ToString();
                m.UserName = row["UserName"].ToString();
                m.ReFlag = Convert.ToBoolean(row["ReFlag"]);
                m.BetContent = row["BetContent"].ToString();
                list.Add(m);
            }
            return list;
        }

        #endregion


        /// <summary>
        /// 修改注单返水
        /// </summary>
        /// <param name="id"></param>
        public void UpdateGetApiDataFlag(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                // When the text contains a comma after its first character, the last character is
                // cut off, so "3,5,8," becomes "3,5,8" before it reaches the DAL. A single id with
                // no comma, such as "12", passes unchanged.
                string ids = (id.IndexOf(",") > 0) ? id.Substring(0, id.Length - 1) : id;
                new DAL.GetApiData().UpdateGetApiDataFlag(ids);
            }
        }

        /// <summary>
        /// 报表查询
        /// </summary>
        /// <param name="username"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public string GetValiWin(string username, string starttime, string endtime)
        {
            DataTable dt = new DAL.GetApiData().GetValiWin(username, starttime, endtime);
            string valiWin = "0,0";
            if (dt != null)
            {
                // Returns the first and second columns of the first row joined by a comma, so 2500
                // and -300 give "2500,-300". A null table gives "0,0".
                valiWin = dt.Rows[0][0].ToString() + "," + dt.Rows[0][1].ToString();
            }
            return valiWin;
        }

    }
}
