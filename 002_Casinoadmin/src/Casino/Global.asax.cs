/*
 * Runs the site's background jobs and a request filter for the whole application. At startup it
 * reads settings and starts four repeating timers. Two timers pull game records from BLL.Boing and
 * store them through Insert. The other two check every minute whether the configured time has come
 * and then pay rebates to members and agents. The rebate amount is valid bet sums times the rates
 * of the matching cutproportion scheme. Each rebate credits the balance, marks the records and
 * writes a money entry. Every request's form and query values go through SqlFilter2, and a match
 * redirects to p404.html.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Security;
using Casino.admin;
using BLL;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Configuration;

namespace Casino
{
    /// <summary>
    /// One instance's fields are shared by the timer callbacks started in Application_Start, which
    /// run on thread-pool threads and not inside a request.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// Value of the "waterStatus" setting, read once at startup; both rebate timers act only
        /// while it contains "on".
        /// </summary>
        private string returnWaterStatus = "";
        /// <summary>
        /// Time of day for rebates as "HH:mm", taken from the "returnWaterTime" setting; both
        /// rebate timers compare only its hour and minute.
        /// </summary>
        private string returnWaterTime = "";
        protected void Application_Start(object sender, EventArgs e)
        {
            returnWaterStatus = System.Configuration.ConfigurationManager.AppSettings["waterStatus"];
            returnWaterTime = System.Configuration.ConfigurationManager.AppSettings["returnWaterTime"];

            // "timer" is in seconds, so "120" gives 120000 ms; when it is missing or empty the
            // default is 300000 ms (5 minutes). A non-numeric value makes double.Parse throw
            // during startup.
            string timer = System.Configuration.ConfigurationManager.AppSettings["timer"];
            double timerInterval = 300000;
            if (!string.IsNullOrEmpty(timer))
            {
                timerInterval = double.Parse(timer) * 1000;
            }
            // AutoReset true makes the timer fire every interval instead of once; Elapsed runs on
            // a pool thread, so a slow dataCollection can overlap the next tick.
            System.Timers.Timer aTimer = new System.Timers.Timer(timerInterval);
            aTimer.Elapsed += myTimer_Elapsed;
            aTimer.Enabled = true;
            aTimer.AutoReset = true;

            // Same seconds-to-milliseconds rule and 5-minute default as "timer", but this one
            // drives the six-hour history pull.
            string historyTimer = System.Configuration.ConfigurationManager.AppSettings["historyTimer"];
            double historyTimerInterval = 300000;
            if (!string.IsNullOrEmpty(historyTimer))
            {
                historyTimerInterval = double.Parse(historyTimer) * 1000;
            }
            System.Timers.Timer myHistoryTimer = new System.Timers.Timer(historyTimerInterval);
            myHistoryTimer.Elapsed += myHistoryTimer_Elapsed;
            myHistoryTimer.Enabled = true;
            myHistoryTimer.AutoReset = true;


            // The two rebate timers tick every 60 seconds, so their handlers can see the
            // configured hour and minute. The handlers do the actual time check.
            double returnWaterInterval = 60000;
            System.Timers.Timer returnWaterTimer = new System.Timers.Timer(returnWaterInterval);
            returnWaterTimer.Elapsed += returnWaterTimer_Elapsed;
            returnWaterTimer.Enabled = true;
            returnWaterTimer.AutoReset = true;

            double agentReturnWaterInterval = 60000;
            System.Timers.Timer agent_returnWaterTimer = new System.Timers.Timer(agentReturnWaterInterval);
            agent_returnWaterTimer.Elapsed += agent_returnWaterTimer_Elapsed;
            agent_returnWaterTimer.Enabled = true;
            agent_returnWaterTimer.AutoReset = true;
        }

        /// <summary>
        /// Runs the agent rebate when the current hour and minute equal returnWaterTime. For
        /// example, "03:30" matches any tick from 03:30:00 to 03:30:59. If a setting is absent, the
        /// null field makes Contains or Split throw, and the catch only logs it.
        /// </summary>
        private void agent_returnWaterTimer_Elapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (returnWaterStatus.Contains("on"))
                {
                    string[] sArray = returnWaterTime.Split(':');
                    int hour = int.Parse(sArray[0]);
                    int minute = int.Parse(sArray[1]);
                    if (DateTime.Now.Hour == hour && DateTime.Now.Minute == minute)
                    {
                        BLL.Log.add_log(string.Format("定时代理自动返水，执行时间{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), MODEL.Log.LogType.系统定时任务);
                        agentReturnWaterCollection();
                    }
                }
            }
            catch (Exception ex)
            {
                BLL.Log.add_log(string.Format("获取代理返水记录发生异常{0}", ex), MODEL.Log.LogType.系统定时任务);
            }
        }

        /// <summary>
        /// Pays rebates to agents for a window running from midnight 30 days ago to the end of
        /// today. The summed rows come from SelectfsAll with the "agent" type. Each agent is
        /// matched to a rebate scheme, and the rounded amount is credited; a zero or negative total
        /// is skipped.
        /// </summary>
        private void agentReturnWaterCollection()
        {
            string beginTime = DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd 00:00:00");
            string endTime = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");

            DataTable dt = null;
            GetApiData dal = new GetApiData();
            dt = dal.SelectfsAll(beginTime, endTime, "", 0, "agent");

            // Only schemes with usertype=1 are loaded, for both agents and members; a null result
            // becomes an empty list so the lookups below find nothing instead of throwing.
            List<MODEL.cutproportion> cutList = new BLL.CutProportionBll().SelectAllWhere("usertype=1");
            cutList = cutList == null ? new List<MODEL.cutproportion>() : cutList;

            List<fsList> list = DTToList(dt);
            // The names are joined with commas and split again, and each name is looked up in list
            // with FirstOrDefault, which returns the first row with that name.
            string usernames = "";
            foreach (fsList fs in list)
            {
                usernames += fs.username + ",";
            }

            if (!string.IsNullOrEmpty(usernames))
            {
                usernames = usernames.TrimEnd(',');

                BLL.Usertable bllus = new BLL.Usertable();

                BLL.Moneydata md = new BLL.Moneydata();
                // One Moneydata object is reused for every agent; every field used below is
                // overwritten before each add_data call.
                MODEL.Moneydata udmd = new MODEL.Moneydata();
                string[] strArr = usernames.Split(',');

                foreach (var li in strArr)
                {
                    var ui = list.FirstOrDefault(u => u.username == li);
                    if (ui != null)
                    {
                        // A ptgradeid of 0 means the scheme flagged Is_default; otherwise the
                        // scheme whose id equals ptgradeid. Without a matching scheme the agent is
                        // skipped.
                        var ptCut = ui.ptgradeid != 0 ? cutList.FirstOrDefault(u => u.id == ui.ptgradeid) : cutList.FirstOrDefault(u => u.Is_default);  //默认平台返水方案
                        if (ptCut != null)
                        {
                            // Each category's valid bet sum is multiplied by its own rate. For
                            // example, 1000 live at 0.008 plus 500 game at 0.01 gives 13.
                            // Convert.ToInt32 rounds to the nearest integer, and an exact .5 goes
                            // to the even neighbour.
                            int returnMoney = Convert.ToInt32(
                            (ui.zrvalisum * ptCut.fs_live) +
                            (ui.dzvalisum * ptCut.fs_game) +
                            (ui.tyvalisum * ptCut.fs_sport) +
                            (ui.byvalisum * ptCut.fs_fish) +
                            (ui.qpvalisum * ptCut.fs_chess) +
                            (ui.cpvalisum * ptCut.fs_lottery) +
                            (ui.lhcvalisum * ptCut.fs_sixlottery));
                            if (returnMoney > 0)
                            {
                                // The balance is credited first. The records in the window are
                                // then marked through UpdateFsDataStatus1, and only after that are
                                // the log and money entry written.
                                if (bllus.update_user_money(li, returnMoney, MODEL.Usertable.Money_Jia_Jian.加))
                                {
                                    BLL.GetApiData apiData = new BLL.GetApiData();
                                    if (apiData.UpdateFsDataStatus1(beginTime, endTime, li))
                                    {
                                        BLL.Log.add_log(string.Format("系统自动返水操作代理【{0}】返水{1}", li, returnMoney), MODEL.Log.LogType.系统定时任务);
                                        udmd.Moneynum = returnMoney;
                                        // The bill number is the agent name plus a timestamp to
                                        // the second, for example "name_20240101033000", and the
                                        // same value is passed to update_bill_status.
                                        udmd.Billno = li + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                                        udmd.Username = li;
                                        udmd.Beizhu = string.Format("{0}-{1}", beginTime, endTime);
                                        md.add_data(udmd, MODEL.Moneydata.MoneyType.游戏返水);
                                        md.update_bill_status(udmd.Billno);
                                    }
                                    else
                                    {
                                        // If marking the records fails, the same amount is
                                        // subtracted again so the credit is undone; the result of
                                        // that subtraction is not checked.
                                        bllus.update_user_money(li, returnMoney, MODEL.Usertable.Money_Jia_Jian.减);
                                        BLL.Log.add_log(string.Format("系统自动返水操作代理【{0}】返水{1},失败，修改反水记录失败", li, returnMoney), MODEL.Log.LogType.系统定时任务);
                                    }
                                }
                                else
                                {
                                    BLL.Log.add_log(string.Format("系统自动返水操作代理【{0}】返水{1},失败，加钱失败", li, returnMoney), MODEL.Log.LogType.系统定时任务);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fires every "timer" interval and pulls the latest records; any exception from
        /// dataCollection or Insert is logged here, so the timer keeps running.
        /// </summary>
        private void myTimer_Elapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                BLL.Log.add_log(string.Format("获取全部平台游戏记录开始时间{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), MODEL.Log.LogType.系统定时任务);
                dataCollection();
            }
            catch (Exception ex)
            {
                BLL.Log.add_log(string.Format("获取全部平台游戏记录发生异常{0}", ex), MODEL.Log.LogType.系统定时任务);
            }
        }

        /// <summary>
        /// Fires every "historyTimer" interval; exceptions are logged the same way as in
        /// myTimer_Elapsed.
        /// </summary>
        private void myHistoryTimer_Elapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                BLL.Log.add_log(string.Format("获取全部平台游戏历史记录开始时间{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), MODEL.Log.LogType.系统定时任务);
                historyDataCollection();
            }
            catch (Exception ex)
            {
                BLL.Log.add_log(string.Format("获取全部平台游戏历史记录发生异常{0}", ex), MODEL.Log.LogType.系统定时任务);
            }
        }

        /// <summary>
        /// Asks getRecordAll in mode 1 with no time range. A Code of "-1" or an empty Data array
        /// stores nothing. If the Code key is absent, ToString on null throws, and myTimer_Elapsed
        /// logs it.
        /// </summary>
        private void dataCollection()
        {
            JObject result = BLL.Boing.getRecordAll(1, "", "", "1", "2000");
            if (result != null)
            {
                if (result["Code"].ToString() != "-1")
                {
                    JArray jlist = JArray.Parse(result["Data"].ToString());
                    if (jlist.Count > 0)
                    {
                        BLL.Log.add_log(string.Format("成功获取全部平台游戏记录，共计{0}条", jlist.Count), MODEL.Log.LogType.系统定时任务);
                        Insert(jlist);
                    }
                }
            }

        }

        /// <summary>
        /// Asks getRecordAll in mode 2 for the six hours up to now, with the times in
        /// "yyyy-MM-ddTHH:mm:ss" form. Runs that overlap return the same orders again, and every
        /// record is passed to Insert.
        /// </summary>
        private void historyDataCollection()
        {
            DateTime currentTime = DateTime.Now;
            DateTime pastTime = currentTime.AddHours(-6);

            string endTimeStr = currentTime.ToString("yyyy-MM-ddTHH:mm:ss");
            string begainTimeStr = pastTime.ToString("yyyy-MM-ddTHH:mm:ss");

            JObject result = BLL.Boing.getRecordAll(2, begainTimeStr, endTimeStr, "1", "2000");
            if (result != null)
            {
                if (result["Code"].ToString() != "-1")
                {
                    JArray jlist = JArray.Parse(result["Data"].ToString());
                    if (jlist.Count > 0)
                    {
                        BLL.Log.add_log(string.Format("成功获取全部平台历史游戏记录，共计{0}条", jlist.Count), MODEL.Log.LogType.系统定时任务);
                        Insert(jlist);
                    }
                }
            }
        }

        //采集数据插入数据库
        protected void Insert(JArray jlist)
        {
            List<MODEL.GetApiData> datalist = new List<MODEL.GetApiData>();
            try
            {
                foreach (var item in jlist)
                {
                    try
                    {
                        string Billno = ((item["gameOrderId"]).ToString());
                        string playerName = ((item["playerId"]).ToString());
                        string platType = ((item["platType"]).ToString());
                        string gameType = ((item["gameType"]).ToString());
                        string betAmount = ((item["betAmount"]).ToString());
                        string validAmount = ((item["validAmount"]).ToString());
                        string settleAmount = ((item["settledAmount"]).ToString());
                        string gameName = ((item["gameName"]).ToString());
                        string betTime = (item["betTime"]).ToString();
                        string status = (item["status"]).ToString();
                        string betContent = (item["betContent"]).ToString();

                        // The numeric gameType goes into both Game and ReGameType, and the text
                        // gameName goes into GameType. The player id serves as both PlayerName and
                        // UserName, and ReFlag is always true.
                        datalist.Add(new MODEL.GetApiData()
                        {
                            BillNo = Billno,
                            PlayerName = playerName,
                            PlatformType = platType,
                            GameType = gameName,
                            BetAmount = float.Parse(betAmount),
                            ValidBetAmount = float.Parse(validAmount),
                            NetAmount = float.Parse(settleAmount),
                            Game = short.Parse(gameType),
                            ReGameType = short.Parse(gameType),
                            BetContent = betContent,
                            BetTime = DateTime.Parse(betTime),
                            UserName = playerName,
                            ReFlag = true,
                            status = int.Parse(status)
                        });
                    }
                    catch (Exception ex)
                    {
                        BLL.Log.add_log(string.Format("解析游戏记录{0}失败：{1}", item["gameOrderId"], ex.Message), MODEL.Log.LogType.系统定时任务);
                    }
                }
                // Rows are stored one at a time; if AddData throws, the rows after it are not
                // stored, and the outer catch logs the message.
                foreach (var api in datalist)
                {
                    BLL.GetApiData.AddData(api, MODEL.GetApiData.GameBigName.所有游戏);
                }
            }
            catch (Exception ex)
            {
                BLL.Log.add_log("插入数据到表时失败：" + ex.Message, MODEL.Log.LogType.系统定时任务);
            }

        }

        /// <summary>
        /// Member version of agent_returnWaterTimer_Elapsed, with the same "on" check, the same
        /// hour and minute match, and the same logging of exceptions.
        /// </summary>
        private void returnWaterTimer_Elapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (returnWaterStatus.Contains("on"))
                {
                    string[] sArray = returnWaterTime.Split(':');
                    int hour = int.Parse(sArray[0]);
                    int minute = int.Parse(sArray[1]);
                    if (DateTime.Now.Hour == hour && DateTime.Now.Minute == minute)
                    {
                        BLL.Log.add_log(string.Format("定时会员自动返水，执行时间{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), MODEL.Log.LogType.系统定时任务);
                        returnWaterCollection();
                    }
                }
            }
            catch (Exception ex)
            {
                BLL.Log.add_log(string.Format("获取返水记录发生异常{0}", ex), MODEL.Log.LogType.系统定时任务);
            }
        }

        /// <summary>
        /// Same flow as agentReturnWaterCollection: a 30-day window, a scheme lookup by ptgradeid
        /// or the default, a credit, then marking the records. Here the member rows come from
        /// SelectfsAll with "hy", and the note joins the two times with 至.
        /// </summary>
        private void returnWaterCollection()
        {
            string beginTime = DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd 00:00:00");
            string endTime = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");

            DataTable dt = null;
            GetApiData dal = new GetApiData();

            //会员返水计算
            dt = dal.SelectfsAll(beginTime, endTime, "", 0, "hy");

            List<MODEL.cutproportion> cutList = new BLL.CutProportionBll().SelectAllWhere("usertype = 1");
            cutList = cutList == null ? new List<MODEL.cutproportion>() : cutList;

            List<fsList> list = DTToList(dt);
            string usernames = "";
            foreach (fsList fs in list)
            {
                usernames += fs.username + ",";
            }

            if (!string.IsNullOrEmpty(usernames))
            {
                usernames = usernames.TrimEnd(',');

                BLL.Usertable bllus = new BLL.Usertable();

                BLL.Moneydata md = new BLL.Moneydata();
                MODEL.Moneydata udmd = new MODEL.Moneydata();
                string[] strArr = usernames.Split(',');

                foreach (var lower in strArr)
                {
                    var ui = list.FirstOrDefault(u => u.username == lower);
                    if (ui != null)
                    {
                        var ptCut = ui.ptgradeid != 0 ? cutList.FirstOrDefault(u => u.id == ui.ptgradeid) : cutList.FirstOrDefault(u => u.Is_default);  //默认平台返水方案
                        if (ptCut != null)
                        {
                            int returnMoney = Convert.ToInt32(
                            (ui.zrvalisum * ptCut.fs_live) +
                            (ui.dzvalisum * ptCut.fs_game) +
                            (ui.tyvalisum * ptCut.fs_sport) +
                            (ui.byvalisum * ptCut.fs_fish) +
                            (ui.qpvalisum * ptCut.fs_chess) +
                            (ui.cpvalisum * ptCut.fs_lottery) +
                            (ui.lhcvalisum * ptCut.fs_sixlottery));
                            if (returnMoney > 0)
                            {
                                // A failed credit is only logged. A credit that succeeds but fails
                                // to mark the records is undone with a subtraction of the same
                                // amount.
                                if (bllus.update_user_money(lower, returnMoney, MODEL.Usertable.Money_Jia_Jian.加))
                                {
                                    BLL.GetApiData apiData = new BLL.GetApiData();
                                    if (apiData.UpdateFsDataStatus1(beginTime, endTime, lower))
                                    {
                                        BLL.Log.add_log(string.Format("系统自动返水操作会员【{0}】返水{1}", lower, returnMoney), MODEL.Log.LogType.系统定时任务);
                                        udmd.Moneynum = returnMoney;
                                        udmd.Billno = lower + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                                        udmd.Username = lower;
                                        udmd.Beizhu = string.Format("{0}至{1}", beginTime, endTime);
                                        md.add_data(udmd, MODEL.Moneydata.MoneyType.游戏返水);
                                        md.update_bill_status(udmd.Billno);
                                    }
                                    else
                                    {
                                        bllus.update_user_money(lower, returnMoney, MODEL.Usertable.Money_Jia_Jian.减);
                                        BLL.Log.add_log(string.Format("系统自动返水操作会员【{0}】返水{1},失败，修改反水记录失败", lower, returnMoney), MODEL.Log.LogType.系统定时任务);
                                    }
                                }
                                else
                                {
                                    BLL.Log.add_log(string.Format("系统自动返水操作会员【{0}】返水{1},失败，加钱失败", lower, returnMoney), MODEL.Log.LogType.系统定时任务);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies each row of SelectfsAll into an fsList, and a null table gives an empty list.
        /// Every column is required. A DBNull value becomes "", which Convert.ToDecimal or
        /// Convert.ToInt32 rejects, and the exception reaches the timer handler's catch.
        /// </summary>
        public List<fsList> DTToList(DataTable dt)
        {
            List<fsList> list = new List<fsList>();
            
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    fsList fs = new fsList();
                    fs.username = row["username"].ToString();
                    fs.myname = row["myname"].ToString();
                    fs.betcount = row["betcount"].ToString();
                    fs.zrbetsum = Convert.ToDecimal(row["zrbetsum"].ToString());
                    fs.cpbetsum = Convert.ToDecimal(row["cpbetsum"].ToString());
                    fs.bybetsum = Convert.ToDecimal(row["bybetsum"].ToString());
                    fs.dzbetsum = Convert.ToDecimal(row["dzbetsum"].ToString());
                    fs.tybetsum = Convert.ToDecimal(row["tybetsum"].ToString());
                    fs.qpbetsum = Convert.ToDecimal(row["qpbetsum"].ToString());
                    fs.lhcbetsum = Convert.ToDecimal(row["lhcbetsum"].ToString());
                    fs.zrwinsum = Convert.ToDecimal(row["zrwinsum"].ToString());
                    fs.cpwinsum = Convert.ToDecimal(row["cpwinsum"].ToString());
                    fs.bywinsum = Convert.ToDecimal(row["bywinsum"].ToString());
                    fs.dzwinsum = Convert.ToDecimal(row["dzwinsum"].ToString());
                    fs.tywinsum = Convert.ToDecimal(row["tywinsum"].ToString());
                    fs.qpwinsum = Convert.ToDecimal(row["qpwinsum"].ToString());
                    fs.lhcwinsum = Convert.ToDecimal(row["lhcwinsum"].ToString());
                    fs.zrvalisum = Convert.ToDecimal(row["zrvalisum"].ToString());
                    fs.cpvalisum = Convert.ToDecimal(row["cpvalisum"].ToString());
                    fs.byvalisum = Convert.ToDecimal(row["byvalisum"].ToString());
                    fs.dzvalisum = Convert.ToDecimal(row["dzvalisum"].ToString());
                    fs.tyvalisum = Convert.ToDecimal(row["tyvalisum"].ToString());
                    fs.qpvalisum = Convert.ToDecimal(row["qpvalisum"].ToString());
                    fs.lhcvalisum = Convert.ToDecimal(row["lhcvalisum"].ToString());
                    fs.ptgradeid = Convert.ToInt32(row["ptgradeid"].ToString());
                    list.Add(fs);
                }
            }
            return list;
        }


        protected void Session_Start(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Checks every posted form value except __VIEWSTATE, then every query string value. The
        /// first value that matches ends the request through goErr.
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            foreach (string ts in Context.Request.Form)
            {
                if (ts == "__VIEWSTATE")
                {

                }
                else
                {
                    goErr(Context.Request.Form[ts].ToString());
                }
            }

            foreach (string tsr in Context.Request.QueryString)
            {
                goErr(Context.Request.QueryString[tsr].ToString());
            }
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs when the application shuts down; the thread is blocked for 60 seconds before the
        /// request is sent.
        /// </summary>
        protected void Application_End(object sender, EventArgs e)
        {
            Thread.Sleep(60 * 1000);//延时1分钟
            string url = "www.abc.com";
            // A synchronous GET is sent to url and the response stream is opened; nothing here
            // reads its content.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            HttpWebResponse myResponse = (HttpWebResponse)request.GetResponse();
            Stream myStream = myResponse.GetResponseStream();
        }


        /// <summary>
        /// 防止恶意提交
        /// </summary>
        private void goErr(string tm)
        {
            // The redirect to p404.html happens only when SqlFilter2 finds a listed keyword;
            // otherwise the request goes on as normal.
            if (SqlFilter2(tm))
            {
                Response.Redirect("p404.html");
                Response.End();
            }
        }
        /// <summary>
        /// 防止SQL注入
        /// </summary>
        public static bool SqlFilter2(string InText)
        {
            // Each listed word is tested on its own against the lowercased input.
            string word = "and|exec|insert|select|delete|update|chr|mid|master|or|truncate|char|declare|join";
            // A null value counts as clean.
            if (InText == null)
                return false;
            foreach (string i in word.Split('|'))
            {
                // The pattern matches a word starting at a word boundary and followed by a space,
                // or preceded by a space and ending at a boundary. So "1 and 2" matches, while
                // "android" and "order" do not.
                if (System.Text.RegularExpressions.Regex.IsMatch(InText.ToLower(), "\\b" + i + " | " + i + "\\b"))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
