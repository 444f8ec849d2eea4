/*
 * Wraps the static Boing gateway so callers get JObject results for balance lookups, credit
 * transfers, logins, registration, trial logins and record queries, each method forwarding its
 * arguments and adding fixed values. The only logic here builds query time windows. Bet and record
 * lookups turn offsets from DateTime.Now, or a configured start/end pair, into strings via
 * Boing.ConvertDateTimeInt. The transfer-record lookup widens its end date to the day's last
 * second. The two static fields hold the configured pair, shared by betrecord and getRecordAll.
 */
using DAL;
using MODEL;
using Newtonsoft.Json.Linq;
using System;

namespace BLL
{
    public class BI_API : ApiPub
    {
        /// <summary>
        /// Read from AppSettings when the class is initialised and shared by every instance;
        /// betrecord and getRecordAll parse it only when their type is "1".
        /// </summary>
        private static string Starttime = System.Configuration.ConfigurationManager.AppSettings["starttime"];
        /// <summary>
        /// Paired with Starttime: Endtime minus Starttime must lie between zero and 24 hours, or
        /// the configured pair is ignored.
        /// </summary>
        private static string Endtime = System.Configuration.ConfigurationManager.AppSettings["endtime"];
        /// <summary>
        /// 获取金额
        /// </summary>
        /// <param name="walletType">上下分钱包类型</param>
        /// <param name="game">哪个厅</param>
        /// <param name="username">用户名</param>
        /// <returns></returns>
        public JObject balance(int walletType, string game, string username)
        {
            // walletType, game and username reach Boing unchanged.
            return Boing.B_Balance(walletType, game, username);
        }
        public JObject refreshQuota()
        {
            return Boing.refreshQuota();
        }
        public JObject GetBalanceAll(string userName)
        {
            return Boing.GetBalanceAll(userName);
        }
        /// <summary>
        /// 获取游戏记录
        /// </summary>
        /// <param name="game">哪个厅</param>
        /// <param name="type">查询那种类型 0半小时内订单 1二十三小时内的订单</param>
        /// <returns></returns>
        public JObject betrecordNew(string game, string type, string page = "0")
        {
            // The default window runs from 30 minutes before now to 3 minutes after now, both
            // converted by ConvertDateTimeInt.
            string start = Boing.ConvertDateTimeInt(DateTime.Now.AddMinutes(-30));
            string end = Boing.ConvertDateTimeInt(DateTime.Now.AddMinutes(3));
            // Any type other than "1", including null, keeps the 30-minute window; "1" moves the
            // start to 23 hours back while the end stays 3 minutes ahead.
            if (type == "1")
            {
                start = Boing.ConvertDateTimeInt(DateTime.Now.AddHours(-23));
                end = Boing.ConvertDateTimeInt(DateTime.Now.AddMinutes(3));
            }
            
            // The caller's page is forwarded, while the fourth argument is an empty string and the
            // last is fixed at "50".
            return Boing.B_betRecord(game, start, end, "", page, "50");
        }

        public JObject betrecord(string game, string type = "0")
        {
            // The default for every type except "1" runs from two hours back to three minutes
            // ahead.
            string start = Boing.ConvertDateTimeInt(DateTime.Now.AddHours(-2));
            string end = Boing.ConvertDateTimeInt(DateTime.Now.AddMinutes(3));
            if (type == "1")
            {
                try
                {
                    // A malformed configured value makes the conversion throw; the catch below
                    // then restores the default two-hour window.
                    DateTime dt1 = Convert.ToDateTime(Starttime);
                    DateTime dt2 = Convert.ToDateTime(Endtime);
                    TimeSpan ts = dt2.Subtract(dt1);
                    start = Boing.ConvertDateTimeInt(dt1);
                    end = Boing.ConvertDateTimeInt(dt2);
                    // Example: a starttime of 08:00 and an endtime of 20:00 give 12 hours and are
                    // used as they are. An endtime before the starttime gives a negative span, and
                    // a 30-hour gap exceeds 24; both fall back to the two-hour window.
                    if (ts.TotalHours > 24 || ts.TotalHours < 0)
                    {
                        start = Boing.ConvertDateTimeInt(DateTime.Now.AddHours(-2));
                        end = Boing.ConvertDateTimeInt(DateTime.Now.AddMinutes(3));
                    }
                }
                catch (Exception)
                {
                    start = Boing.ConvertDateTimeInt(DateTime.Now.AddHours(-2));
                    end = Boing.ConvertDateTimeInt(DateTime.Now.AddMinutes(3));
                }
            }
            // Unlike betrecordNew, the page sent here is always "0".
            return Boing.B_betRecord(game, start, end, "", "0", "50");
        }

        /// <summary>
        /// Builds its window by the same rules as betrecord, then sends it to Boing.getRecordAll.
        /// </summary>
        public JObject getRecordAll(string game, string type = "0")
        {
            string start = Boing.ConvertDateTimeInt(DateTime.Now.AddHours(-2));
            string end = Boing.ConvertDateTimeInt(DateTime.Now.AddMinutes(3));
            if (type == "1")
            {
                try
                {
                    DateTime dt1 = Convert.ToDateTime(Starttime);
                    DateTime dt2 = Convert.ToDateTime(Endtime);
                    TimeSpan ts = dt2.Subtract(dt1);
                    start = Boing.ConvertDateTimeInt(dt1);
                    end = Boing.ConvertDateTimeInt(dt2);
                    if (ts.TotalHours > 24 || ts.TotalHours < 0)
                    {
                        start = Boing.ConvertDateTimeInt(DateTime.Now.AddHours(-2));
                        end = Boing.ConvertDateTimeInt(DateTime.Now.AddMinutes(3));
                    }
                }
                catch (Exception)
                {
                    start = Boing.ConvertDateTimeInt(DateTime.Now.AddHours(-2));
                    end = Boing.ConvertDateTimeInt(DateTime.Now.AddMinutes(3));
                }
            }

            return Boing.getRecordAll(1, start, end, "1", "2000");
        }
        /// <summary>
        /// 转入分
        /// </summary>
        /// <param name="walletType">上下分钱包类型</param>
        /// <param name="game">哪个厅</param>
        /// <param name="username">用户名</param>
        /// <param name="money">转入金额</param>
        /// <param name="billno">订单号</param>
        /// <returns></returns>
        public JObject ConvertIn(int walletType, string game, string username, float money, string billno)
        {
            // Forwards walletType, game, username and money with a fixed final string, the same
            // one used by every transfer, login and registration call in this class.
            return Boing.B_TransferIn(walletType, game, username, money, "CHANGE_ME_PASSWORD");
        }
        /// <summary>
        /// 一键回收
        /// </summary>
        /// <param name="username">用户名</param>
        /// <returns></returns>
        public JObject OneTouchTransfer(string username)
        {
            // Recovers a user's balances in one call keyed only by username.
            return Boing.B_OneTouchTransfer(username, "CHANGE_ME_PASSWORD");
        }
        /// <summary>
        /// 转出分
        /// </summary>
        /// <param name="walletType">上下分钱包类型</param>
        /// <param name="game">哪个厅</param>
        /// <param name="username">用户名</param>
        /// <param name="money">转出金额</param>
        /// <param name="billno">订单号</param>
        /// <returns></returns>
        public JObject ConvertOut(int walletType, string game, string username, float money, string billno)
        {
            // Mirror of ConvertIn, going to B_TransferOut.
            return Boing.B_TransferOut(walletType, game, username, money, "CHANGE_ME_PASSWORD");
        }
        /// <summary>
        /// 游戏登入
        /// </summary>
        /// <param name="game">哪个厅</param>
        /// <param name="username">用户名</param>
        /// <param name="isMobile">是否手机登入</param>
        /// <returns></returns>
        public JObject login(string game, string username, int isMobile = 0)
        {
            // isMobile defaults to 0 when the caller omits it.
            return Boing.B_Login(game, username, isMobile, "CHANGE_ME_PASSWORD");
        }


        #region AG捕鱼登入
        /// <summary>
        /// AG捕鱼登入
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="is_mobile">是否手机登入</param>
        /// <returns></returns>
        public JObject loginBuyu(string username, int is_mobile = 0)
        {
            // Makes the same call as loginToDianzi with game fixed to "AG" and gamecode fixed to
            // "6"; loginDianzi differs only in sending "8".
            return Boing.B_Login_other("AG", username, "6", is_mobile, "CHANGE_ME_PASSWORD");
        }
        #endregion
        #region AG电子登录
        /// <summary>
        /// AG电子登入
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="is_mobile">是否手机登入</param>
        /// <returns></returns>
        public JObject loginDianzi(string username, int is_mobile = 0)
        {
            return Boing.B_Login_other("AG", username, "8", is_mobile, "CHANGE_ME_PASSWORD");
        }
        #endregion
        #region 登入到第三方
        /// <summary>
        /// 登入到第三方
        /// </summary>
        /// <param name="game">哪个厅</param>
        /// <param name="username">用户名</param>
        /// <param name="gamecode">游戏代码</param>
        /// <param name="is_mobile">是否手机登入</param>
        /// <returns></returns>
        public JObject loginToDianzi(string game, string username, string gamecode, int is_mobile = 0)
        {
            return Boing.B_Login_other(game, username, gamecode, is_mobile, "CHANGE_ME_PASSWORD");
        }
        #endregion
        /// <summary>
        /// 注册用户
        /// </summary>
        /// <param name="game">哪个厅</param>
        /// <param name="username">用户名</param>
        /// <returns></returns>
        public JObject register(string game, string username)
        {
            return Boing.B_Register(game, username, "CHANGE_ME_PASSWORD");
        }
        /// <summary>
        /// 试玩登录
        /// </summary>
        /// <returns></returns>
        public JObject Trylogin(string username)
        {
            // Always targets "AG" with the mobile flag 0.
            return Boing.B_TryLogin("AG", username, 0, "CHANGE_ME_PASSWORD");
        }
        /// <summary>
        /// 试玩登入注册
        /// </summary>
        /// <param name="username">用户名</param>
        /// <returns></returns>
        public JObject Tryregister(string username)
        {
            // Makes the identical B_TryLogin call as Trylogin; no separate registration call is
            // made.
            return Boing.B_TryLogin("AG", username, 0, "CHANGE_ME_PASSWORD");
        }

        /// <summary>
        /// 游戏记录
        /// </summary>
        /// <param name="pfc">专用参数</param>
        /// <param name="starttime">订单时间秒数</param>
        /// <param name="endtime">当前时间秒数类型</param>
        /// <param name="gametype">游戏种类</param>
        /// <param name="type">查询那种类型 0六小时内订单 1六十小时内的订单</param>
        /// <returns></returns>
        public JObject betrecord(string pfc, string starttime, string endtime, string gametype, string type)
        {
            // Unlike the other record queries, this overload works from a raw timestamp, not from
            // ConvertDateTimeInt.
            long nowDate = Boing.GetTimeStamp();
            // Taking the timestamp as seconds, 21600 is 6 hours; for example, a nowDate of 1000000
            // gives a start of 978400 and an end of 1000000.
            string start = (nowDate - 21600).ToString();
            string end = nowDate.ToString();
            if (type=="1")
            {
                // 216000 seconds is 60 hours, so type "1" makes the window ten times wider, while
                // the end stays at now with no three-minute margin.
                start = (nowDate - 216000).ToString();
            }
            // Sends pfc in the game position, with the same empty fourth argument, page "0" and
            // "50" as the other overload.
            return Boing.B_betRecord(pfc, start, end, "", "0", "50");
        }
        /// <summary>
        /// 额度转换记录
        /// </summary>
        /// <param name="plat">专用参数</param>
        /// <param name="start">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <returns></returns>
        public static JObject TransferRecode(string plat, DateTime start, DateTime end)
        {
            // Adds 23:59:59 to end, so an end date at midnight becomes the last second of that day
            // and the whole day is included; an end that already carries a time of day is pushed
            // into the next day.
            DateTime endD = end.AddHours(23);
            endD = endD.AddMinutes(59);
            end = endD.AddSeconds(59);
            // start is passed on unchanged; being static, this method needs no instance.
            return Boing.B_CreditChangeRecordList(plat, start, end);
        }
    }
}
