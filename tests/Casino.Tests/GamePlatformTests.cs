/*
 * Drives the site end to end. Member and back-office handlers move money between a member's wallet
 * and the game platforms, and bets are placed through the game API's /Test routes. Collection
 * pages, Global's timer handlers and BLL calls then read those bets back. Requests go either over
 * HTTP through Site or into the site's own application domain through InProcessSite, which gives
 * pages an admin session. Helpers passed to InProcessSite.Call capture nothing and take their
 * input as a single argument.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    public class GamePlatformTests
    {
        /// <summary>
        /// Base address of the game platform API whose /Test routes place bets and set the bulletin
        /// for these tests.
        /// </summary>
        const string GameApi = "http://127.0.0.1:18080";

        /// <summary>
        /// Posts a back-office transfer (type=ht) for the named member and returns the reply body;
        /// inout "in" moves money into the platform and "out" moves it back. Because this member
        /// hides System.Convert inside the class, other lines spell System.Convert out.
        /// </summary>
        static string Convert(string name, string inout, string money, string platform = "ag") => Site.Post("/member/ajax/convertmoney.ashx",
            TestData.Form("type", "ht", "username", name, "apitype", platform, "inout", inout, "moneydata", money)).Body;

        // A tester's bet on the game platform's stand-in.
        static void Bet(string name, string order, int amount, int winLoss, string platform = "ag")
        {
            // Each bet must be accepted with code 10000. The report test relies on winLoss being
            // the member's result, for example a bet of 100 with 50 won.
            using (var wc = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                Assert.Contains("\"code\":10000", wc.DownloadString(GameApi + "/Test/PlaceBet?platformCode=" + platform + "&userName=" + name +
                    "&gameOrderId=" + order + "&betAmount=" + amount + "&winLoss=" + winLoss + "&gameType=3"));
        }

        [Fact]
        public void Wallet_moves_into_a_platform_and_back_and_balances_follow()
        {
            string name = TestData.Unique("wt");
            TestData.Member(name, 500);
            // The admin transfer page shows the starting wallet of 500.
            Assert.Contains("500", InProcessSite.Run("/admin/convertUserMoney.aspx", "username=" + name));
            var forged = new CookieContainer();   // a member cookie that no login gave
            forged.Add(new Uri(Site.BaseUrl), new Cookie("username", name, "/"));
            // A bare username cookie gets an empty reply, and the wallet of 300 after the next 200
            // shows the 5 never moved.
            Assert.Equal("", Site.Post("/member/ajax/convertmoney.ashx", TestData.Form("apitype", "ag", "inout", "in", "moneydata", "5"), forged).Body);

            Assert.Equal("ok", Convert(name, "in", "200"));
            Assert.Equal(300, TestData.Money(name));
            // 301 is more than the 300 left in the wallet, so the handler refuses it with its
            // failure text.
            Assert.Equal("转入失败！", Convert(name, "in", "301"));
            Assert.Equal("", Convert(name, "in", "-50"));   // a negative amount is no transfer
            // Both the single-platform and the all-platforms balance handlers report the 200 now
            // on AG.
            Assert.Contains("\"Data\": 200", Site.Post("/admin/ajax/ref_ed.ashx", TestData.Form("platformCode", "ag", "username", name)).Body);
            Assert.Contains("\"AG\": 200", Site.Post("/admin/ajax/getAllBalance.ashx", TestData.Form("username", name)).Body);
            Assert.Equal("ok", Site.Post("/admin/ajax/updateopen.ashx", TestData.Form("type", "3")).Body);
            // AG's stored amount can be above 200 because other tests' members also move money
            // into AG.
            Assert.True(System.Convert.ToDecimal(TestData.Scalar("select api_money from api_code where api_name='AG'")) >= 200);

            // 50 of the 200 comes back: 300 + 50 = 350.
            Assert.Equal("ok", Convert(name, "out", "50"));
            Assert.Equal(350, TestData.Money(name));
            // The one-touch transfer pulls the remaining 150 back, so the wallet is whole again at
            // 500.
            Assert.Equal("ok", Site.Post("/member/ajax/OneTouchTransfer.ashx", TestData.Form("type", "ht", "username", name)).Body);
            Assert.Equal(500, TestData.Money(name));
            var anonymous = new CookieContainer();   // the back-office transfers want an admin
            // Without the admin cookie, both handlers redirect with 302 and the wallet stays at
            // 500.
            Assert.Equal(302, Site.Post("/member/ajax/convertmoney.ashx", TestData.Form("type", "ht", "username", name, "apitype", "ag", "inout", "in", "moneydata", "20"), anonymous).Status);
            Assert.Equal(302, Site.Post("/member/ajax/OneTouchTransfer.ashx", TestData.Form("type", "ht", "username", name), anonymous).Status);
            Assert.Equal(500, TestData.Money(name));
            // Three completed records: in 200, out 50 and the one-touch return. The refused,
            // negative and redirected requests add none.
            Assert.Equal(3, System.Convert.ToInt32(TestData.Scalar("select COUNT(*) from converrecord where UserName=@u and IsComplete=1", "@u", name)));
            // The admin handler moves 10 in: 500 - 10 = 490.
            Assert.Equal("ok", Site.Post("/admin/ajax/convertmoney.ashx", TestData.Form("username", name, "apitype", "ag", "inout", "in", "moneydata", "10")).Body);
            Assert.Equal(490, TestData.Money(name));
            // into a platform the member has not joined yet: the handler registers it there first
            Assert.Equal("ok", Site.Post("/admin/ajax/convertmoney.ashx", TestData.Form("username", name, "apitype", "mg", "inout", "in", "moneydata", "40")).Body);
            // 490 - 40 = 450, after the member is registered on mg.
            Assert.Equal(450, TestData.Money(name));
        }

        [Fact]
        public void Platform_transfer_records_and_bulletin_come_from_the_platform()
        {
            string name = TestData.Unique("tr");
            TestData.Member(name, 100);
            Assert.Equal("ok", Convert(name, "in", "60"));
            // searched with the dates as the page pre-fills them: today, and the same format for yesterday
            string page = InProcessSite.Run("/admin/bitransferrecord.aspx");
            // Reads the value the page pre-fills into the input with this id and puts day in place
            // of today's date, so yesterday keeps the page's own format.
            Func<string, string, string> prefilled = (id, day) => Uri.EscapeDataString(Regex.Match(page, "id=\"" + id + "\" value=\"([^\"]*)\"").Groups[1].Value.Replace(TestData.Today, day));
            Func<string, string> search = day => Site.Get("/admin/ajax/loadtransferrecord.ashx?plat=ag&start=" + prefilled("start", day) + "&end=" + prefilled("end", day)).Body;
            // Today's search lists the member's transfer of 60; yesterday's search must not.
            Assert.Matches("\"userName\": \"" + name + "\"[^}]*\"amount\": 60", search(TestData.Today));
            Assert.DoesNotContain(name, search(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")));
            string range = "&start=" + TestData.Today + "&end=" + TestData.Tomorrow;
            // A search with an empty plat answers "0".
            Assert.Equal("0", Site.Get("/admin/ajax/loadtransferrecord.ashx?plat=" + range).Body);

            string notice = TestData.Unique("公告");
            using (var wc = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                wc.DownloadString(GameApi + "/Test/Bulletin?content=" + Uri.EscapeDataString(notice));
            // A unique text set on the platform comes back unchanged, so the handler must have
            // read it from the platform.
            Assert.Equal(notice, Site.Get("/admin/ajax/getbulletin.ashx").Body);
            // The page refers to the handler searched above.
            Assert.Contains("loadtransferrecord.ashx", page);
        }

        [Fact]
        public void Bet_records_collected_by_period_are_listed_totalled_and_summed_per_platform()
        {
            string name = TestData.Unique("br");
            TestData.Member(name, 1000);
            Assert.Equal("ok", Convert(name, "in", "500"));
            // The first member bets 100 and wins 50, then bets 40 and loses 40.
            Bet(name, name + "1", 100, 50);
            Bet(name, name + "2", 40, -40);
            // another member's bet on another platform under the same order id
            string other = TestData.Unique("br");
            TestData.Member(other, 100);
            Assert.Equal("ok", Convert(other, "in", "100", "bbin"));
            Bet(other, name + "1", 60, -30, "bbin");

            string page = InProcessSite.Run("/admin/betRecordCollect.aspx");
            var form = TestData.Postback(page, new Dictionary<string, string>());
            // The collect button's field, found by its name suffix, is set so the postback runs as
            // that button's click.
            form[Regex.Match(page, "name=\"([^\"]*btn_collect)\"").Groups[1].Value] = "获取游戏记录";
            // The window spans an hour on each side of now, so it covers the bets just placed.
            form["starttime"] = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
            form["endtime"] = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss");
            Assert.Contains("成功采集到", InProcessSite.Run("/admin/betRecordCollect.aspx", "", form));
            Assert.Contains("成功采集到", InProcessSite.Run("/admin/betRecordCollect.aspx", "", form));   // collected again: each row keeps its own result
            // After two collections, the other member's row still holds its own -30, although its
            // order id also carries a result of 50 on AG.
            Assert.Equal(-30, System.Convert.ToInt32(TestData.Scalar("select NetAmount from getapidata where UserName=@u", "@u", other)));

            // One AG period for the first member, from today through tomorrow.
            var period = TestData.Form("pageId", "AG", "susername", name, "starttime", TestData.Today, "endtime", TestData.Tomorrow);
            string list = InProcessSite.Run("/admin/apidatalist.aspx", "", period);
            Assert.Contains(name + "1", list);
            Assert.Contains(name + "2", list);
            // The list counts exactly the member's two AG bets.
            Assert.Contains("共 2 条", list);
            string report = InProcessSite.Run("/admin/apidatalistreport.aspx", "", period);
            // Report row: 2 bets, 100 + 40 = 140 bet, 140 again, and a result of 50 - 40 = 10.
            Assert.Matches("<td>2</td><td>140</td>\\s*<td>140</td><td>10</td>", report);
            string water = InProcessSite.Run("/admin/apidatalistwater.aspx", "", period);
            // The member's water row ends in the same net 10, after any zero cells.
            Assert.Matches(name + "</td><td>[^<]*</td>\\s*(<td>0</td>)*<td>10</td>", water);
        }

        [Fact]
        public void Timers_store_the_platform_bets_in_getapidata()
        {
            string name = TestData.Unique("tm");
            TestData.Member(name, 300);
            Assert.Equal("ok", Convert(name, "in", "300"));
            Bet(name, name + "1", 80, 20);

            // Runs the regular timer's handler in the site's domain; it stores the first bet as
            // today's only AG row for this member.
            InProcessSite.Call(RunTimers, "myTimer_Elapsed");
            Assert.Equal(1, InProcessSite.Call(Collected, name));
            Bet(name, name + "2", 30, -30);
            // The history timer's handler then picks up the second bet.
            InProcessSite.Call(RunTimers, "myHistoryTimer_Elapsed");
            Assert.Equal(2, InProcessSite.Call(Collected, name));

            // a record that does not parse is skipped and the rest of the batch is stored
            string good = "{\"gameOrderId\":\"" + name + "3\",\"playerId\":\"" + name + "\",\"platType\":\"AG\",\"gameType\":\"3\",\"betAmount\":\"10\",\"validAmount\":\"10\","
                + "\"settledAmount\":\"5\",\"gameName\":\"AG\",\"betTime\":\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\",\"status\":\"1\",\"betContent\":\"\"}";
            // bad differs from good only by its order id and a gameType that is not a number.
            string bad = good.Replace(name + "3", name + "4").Replace("\"gameType\":\"3\"", "\"gameType\":\"slot\"");
            InProcessSite.Call(InsertRecords, "[" + bad + "," + good + "]");
            // Three rows in all: the two bets collected by the timers plus good, with bad left
            // out.
            Assert.Equal(3, InProcessSite.Call(Collected, name));
        }

        static bool InsertRecords(string json)
        {
            // throwOnError true makes a missing Casino.Global fail the test at once instead of
            // returning null.
            var type = Type.GetType("Casino.Global, Casino", true);
            // Calls Global's non-public Insert on a new instance, with the parsed array as one
            // batch of platform records.
            type.GetMethod("Insert", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(type), new object[] { Newtonsoft.Json.Linq.JArray.Parse(json) });
            return true;
        }

        [Fact]
        public void Merchant_report_and_period_pull_read_the_platforms_bets()
        {
            string name = TestData.Unique("mr");
            TestData.Member(name, 100);
            Assert.Equal("ok", Convert(name, "in", "100"));
            using (var wc = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                Assert.Contains("\"code\":10000", wc.DownloadString(GameApi + "/Test/PlaceBet?platformCode=ag&userName=" + name +
                    "&gameOrderId=" + name + "1&betAmount=10&winLoss=5&gameName=" + Uri.EscapeDataString("Dragon's Tiger")));
            Assert.Contains(name + "1", InProcessSite.Call(MerchantReport, "AG"));
            // Both ends of the range travel in one string joined by '|', because Call passes a
            // single argument.
            string pulled = InProcessSite.Call(Pulled, DateTime.Now.AddHours(-1).ToString("yyyy-MM-ddTHH:mm:ss") + "|" + DateTime.Now.AddHours(1).ToString("yyyy-MM-ddTHH:mm:ss"));
            // The reply is "Array|" followed by the record list only when getRecordAll's Data is a
            // JSON array.
            Assert.StartsWith("Array|", pulled);   // the merged record list, a game name with an apostrophe included
            Assert.Contains("Dragon's Tiger", pulled);
        }

        static string MerchantReport(string platform) => BLL.Boing.GetMerchantReport(platform,
            BLL.Boing.ConvertDateTimeInt(DateTime.Now.AddDays(-1)), BLL.Boing.ConvertDateTimeInt(DateTime.Now.AddDays(1)), 1, "2000");

        static string Pulled(string range)
        {
            var t = range.Split('|');
            // Asks getRecordAll for records between the two times and keeps only its Data token.
            var data = BLL.Boing.getRecordAll(2, t[0], t[1], "1", "2000")["Data"];
            // The token's JSON type and its text come back as one string.
            return data.Type + "|" + data;
        }

        /// <summary>
        /// Counts the member's AG rows stored for the span from today to tomorrow.
        /// </summary>
        static int Collected(string name) => BLL.GetApiData.GetAdminDataCount(name, "AG", DateTime.Today, DateTime.Today.AddDays(1));

        // Runs in the site's domain: what Application_Start's timer calls on each tick.
        static bool RunTimers(string handler)
        {
            var type = Type.GetType("Casino.Global, Casino", true);
            // The handler is invoked on a new Global with a null sender and null event arguments.
            type.GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(type), new object[] { null, null });
            return true;
        }

        [Fact]
        public void Merchant_balances_quota_channels_and_recharge()
        {
            // apied.ashx answers with a JSON object.
            Assert.StartsWith("{", Site.Get("/admin/ajax/apied.ashx").Body);
            Assert.Contains("TRC20", Site.Post("/admin/ajax/getRechargeConfig.ashx", TestData.Form("currency", "CNY")).Body);
            // An empty currency answers "0", and an unknown currency answers with the handler's
            // maintenance text.
            Assert.Equal("0", Site.Post("/admin/ajax/getRechargeConfig.ashx", TestData.Form("currency", "")).Body);
            Assert.Equal("维护", Site.Post("/admin/ajax/getRechargeConfig.ashx", TestData.Form("currency", "XXX")).Body);

            // Reads the recharged total from refreshQuota's reply.
            decimal Recharged() => decimal.Parse(Regex.Match(Site.Get("/admin/ajax/refreshQuota.ashx").Body, "\"recharged\": ([0-9.]+)").Groups[1].Value);
            decimal before = Recharged();
            string order = Site.Post("/admin/ajax/merchantRecharge.ashx", TestData.Form("balance", "1000", "platType", "USDT", "currency", "CNY", "coinNetwork", "TRC20")).Body;
            Assert.Contains("\"orderNo\"", order);
            // A recharge of 1000 raises the recharged total by exactly 1000.
            Assert.Equal(before + 1000, Recharged());
            // A recharge with an empty balance is refused with "0".
            Assert.Equal("0", Site.Post("/admin/ajax/merchantRecharge.ashx", TestData.Form("balance", "", "platType", "USDT", "currency", "CNY", "coinNetwork", "TRC20")).Body);
        }
    }
}
