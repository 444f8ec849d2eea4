/*
 * Exercises the member, money, conversion-record, game-platform and video-game admin pages. Each
 * page is either run inside the site's domain through InProcessSite or requested over HTTP through
 * Site, and the tests check both the reply and what was written to the database. TestData seeds
 * uniquely named members and platforms and runs parameterised SQL through the site's own DAL, so
 * each test owns its rows in a database the tests share. Static helpers such as AddRecords and
 * Import are handed to InProcessSite.Call so they can use site types directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// Members, platforms and rows made for one test (unique names). Database work runs in the site's domain, which
    /// reads the site's web.config (the runner's own domain has no connection string).
    /// </summary>
    static class TestData
    {
        /// <summary>
        /// Takes the first 10 of the 32 hex digits of a fresh Guid in N form, so Unique("pf") gives
        /// a 12-character name. The random tail keeps rows of separate tests and runs from
        /// colliding in the shared database.
        /// </summary>
        public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// Inserts a usertable row whose username and myname are both name, with password pw, empty
        /// myphone and myoutmoneypassword, and mymoney set to money. It then reads the id back by
        /// username, which relies on the name being unique, as Unique makes it.
        /// </summary>
        public static int Member(string name, int money)
        {
            Execute("insert into usertable (username, password, myname, myphone, myoutmoneypassword, mymoney) values (@u, N'pw', @u, N'', N'', @m)", "@u", name, "@m", money);
            return Convert.ToInt32(Scalar("select id from usertable where username=@u", "@u", name));
        }

        /// <summary>
        /// Inserts an open api_code row (is_open 1, api_money 0, ifhot and ifnew 0, ifexist 1) with
        /// the name in api_name, api_title and api_mainname. reserve goes into api_reserve, the
        /// value the sort handler reorders. The Id is then read back by name.
        /// </summary>
        public static int Platform(string name, int reserve)
        {
            Execute("insert into api_code (api_name, api_title, api_money, is_open, api_createtime, api_updatetime, api_reserve, ifhot, ifnew, ifexist, api_mainname) " +
                "values (@n, @n, 0, 1, GETDATE(), GETDATE(), @r, 0, 0, 1, @n)", "@n", name, "@r", reserve);
            return Convert.ToInt32(Scalar("select Id from api_code where api_name=@n", "@n", name));
        }

        /// <summary>First column of the first row of a query with parameters given as name, value, name, value...</summary>
        public static object Scalar(string sql, params object[] p) => InProcessSite.Call(ScalarIn, new object[] { sql, p });
        /// <summary>
        /// Scalar and Execute pack the SQL and its parameter list into one object array, so
        /// InProcessSite.Call can pass a single argument to ScalarIn or ExecuteIn, which unpack it
        /// inside the site's domain.
        /// </summary>
        public static void Execute(string sql, params object[] p) => InProcessSite.Call(ExecuteIn, new object[] { sql, p });
        /// <summary>
        /// Reads the balance through the site's BLL.Usertable.read_money instead of raw SQL.
        /// </summary>
        public static int Money(string name) => InProcessSite.Call(BLL.Usertable.read_money, name);

        /// <summary>
        /// Rows[0] assumes at least one row, so an empty result fails here instead of giving null.
        /// A NULL column comes back as DBNull.
        /// </summary>
        static object ScalarIn(object[] a) => DAL.Helper.Read_All_Data((string)a[0], Parameters((object[])a[1])).Rows[0][0];
        static bool ExecuteIn(object[] a) => DAL.Helper.Execute_Data((string)a[0], Parameters((object[])a[1]));
        static SqlParameter[] Parameters(object[] p) => Enumerable.Range(0, p.Length / 2).Select(i => new SqlParameter((string)p[2 * i], p[2 * i + 1])).ToArray();

        public static Dictionary<string, string> Form(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            // Pairs entries the same way as Parameters: a lone trailing key is ignored, and a
            // repeated key keeps its last value.
            for (int i = 0; i + 1 < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        // A postback of a server form: the hidden fields of the page as first served, plus the given fields.
        public static Dictionary<string, string> Postback(string html, Dictionary<string, string> form)
        {
            // The pattern needs type="hidden" to come before name, and only matches names starting
            // with two underscores. Each value is HTML-decoded so it is posted back as the page
            // holds it, overwriting any same-named entry in form, which is changed in place and
            // returned.
            foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__\\w+)\"[^>]*value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(m.Groups[2].Value);
            return form;
        }

        /// <summary>
        /// Local dates in yyyy-MM-dd. Together Today and Tomorrow give the one-day window the
        /// report and listing queries use, so rows written during the test fall inside it.
        /// </summary>
        public static string Today => DateTime.Now.ToString("yyyy-MM-dd");
        public static string Tomorrow => DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
    }

    public class MembersGamesTests
    {
        /// <summary>
        /// Takes edituserinfo through one accepted save and one refused save, then checks the
        /// updateuser flag handler, the displayed ags value and the balance read by getbimoney.
        /// </summary>
        [Fact]
        public void Member_profile_saves_the_posted_fields_flips_a_platform_flag_and_reads_the_balance()
        {
            string name = TestData.Unique("pf");
            int id = TestData.Member(name, 75);
            var form = TestData.Form("myname", "张三", "password", "pw2", "myoutmoneypassword", "8888", "myphone", "13800000000",
                "mybankname", "工行", "mybanknum", "6222", "mybankaddress", "", "usdtAddress", "", "gbWalletAddress", "", "grate1", "1", "grate2", "2",
                "raddagent", "true", "names", "IG1", "namel", "", "nameg", "", "agHandicap", "W", "sgwinHandicap", "");

            Assert.Contains("修改成功！", InProcessSite.Run("/admin/edituserinfo.aspx", "username=" + name, form));
            // Joins the saved columns with | so one query checks them all: myname, mybankname,
            // ptgradeid (1, from grate1), addagent (1, from raddagent true) and the ig_tray JSON.
            string saved = (string)TestData.Scalar("select myname + '|' + mybankname + '|' + CAST(ptgradeid AS nvarchar) + '|' + CAST(addagent AS nvarchar) + '|' + ig_tray from usertable where id=@id", "@id", id);
            Assert.StartsWith("张三|工行|1|1|", saved);
            // ig_tray takes igHandicap from the names field; agHandicap is expected empty although
            // the form posts W for it.
            Assert.Contains("\"igHandicap\":\"IG1\"", saved);
            Assert.Contains("\"agHandicap\":\"\"", saved);

            // Renaming while clearing myphone must not report success, and the stored name must
            // stay the one from the first save.
            form["myname"] = "李四";
            form["myphone"] = "";
            Assert.DoesNotContain("修改成功！", InProcessSite.Run("/admin/edituserinfo.aspx", "username=" + name, form));
            Assert.Equal("张三", TestData.Scalar("select myname from usertable where id=@id", "@id", id));

            // Posting changeValue 0 for is_pgs is expected to store 1, so the handler writes the
            // opposite of the posted value.
            Assert.Equal("ok", Site.Post("/admin/ajax/updateuser.ashx", TestData.Form("id", id.ToString(), "changeType", "is_pgs", "changeValue", "0")).Body);
            Assert.Equal(1, Convert.ToInt32(TestData.Scalar("select is_pgs from usertable where id=@id", "@id", id)));
            TestData.Execute("update usertable set ags=1 where id=@id", "@id", id);
            Assert.Contains("id=\"f_ags\">1<", InProcessSite.Run("/admin/edituserinfo.aspx", "username=" + name));
            // With queryType money the handler's body is just the balance: 75, as seeded by
            // Member.
            Assert.Equal("75", Site.Post("/admin/ajax/getbimoney.ashx", TestData.Form("queryType", "money", "name", name)).Body);
        }

        [Fact]
        public void Member_money_is_added_and_deducted_by_the_pages_and_the_handler()
        {
            string name = TestData.Unique("mm");
            int id = TestData.Member(name, 0);
            // jk 1 adds and jk 0 deducts jkmoney with jktype 5; beizhu is the reason, which must
            // not be empty.
            string Jiajian(string jk, string money, string beizhu) => InProcessSite.Run("/admin/jiajianmoney.aspx", "",
                TestData.Form("username", name, "jk", jk, "jkmoney", money, "jktype", "5", "beizhu", beizhu));

            // Trace: +100 then -30 leaves 70. The -500 is refused as more than the balance, and
            // +100 with an empty reason is refused too, so the checks below expect 70.
            Assert.Contains("加款成功!", Jiajian("1", "100", "活动"));
            Assert.Contains("扣款成功！", Jiajian("0", "30", "扣回"));
            Assert.Contains("扣款失败，原因：大于现有额度！", Jiajian("0", "500", "扣回"));
            Assert.Contains("原因不能为空！", Jiajian("1", "100", ""));
            Assert.Equal(70, TestData.Money(name));
            // The moneydata ledger sums to the balance (100 - 30 = 70), so the deduction is stored
            // as a negative amount.
            Assert.Equal(70, Convert.ToInt32(TestData.Scalar("select SUM(moneynum) from moneydata where username=@u", "@u", name)));

            // setusermoney with jk 2 is expected to add: 70 + 5 = 75.
            Assert.Contains("加款成功!", InProcessSite.Run("/admin/setusermoney.aspx", "username=" + name,
                TestData.Form("jk", "2", "jkmoney", "5", "jktype", "6", "beizhu", "补")));
            Assert.Equal(75, TestData.Money(name));

            // type true adds and false deducts upmoney; the reply body is the bare message.
            string Update(string type, string money) => InProcessSite.Run("/admin/ajax/updatemoney.ashx", "",
                TestData.Form("id", id.ToString(), "name", name, "upmoney", money, "jjtype", "6", "type", type, "yuany", "调整"));
            // 76 is one more than the 75 balance, so it is refused; 75 - 25 = 50 and 50 + 10 = 60
            // follow.
            Assert.Equal("扣款失败，扣款金额大于会员余额！", Update("false", "76"));
            Assert.Equal("扣款成功，扣款25", Update("false", "25"));
            Assert.Equal(50, TestData.Money(name));
            Assert.Equal("加款成功，加款10", Update("true", "10"));
            Assert.Equal(60, TestData.Money(name));

            // Only checks that the count reply carries an hk key.
            Assert.Contains("\"hk\":", Site.Get("/admin/ajax/moneynotmakecount.ashx").Body);

            // a withdrawal of type 101 counts in the report as it sums
            TestData.Execute("insert into moneydata(username,moneynum,moneytype,billno,moneystatus) values(@u,30,101,N'',1)", "@u", name);
            // Runs ReadMoneyDataReportAll in the site's domain over the today-to-tomorrow window;
            // tkcs in its first row must be 1 for the single inserted row.
            Assert.Equal("1", InProcessSite.Call(u => new BLL.AdminMoneyData().ReadMoneyDataReportAll(u, TestData.Today, TestData.Tomorrow).Rows[0]["tkcs"].ToString(), name));
        }

        [Fact]
        public void Conversion_records_of_a_member_are_listed_for_the_period()
        {
            // AddRecords writes two records with order numbers name + A and name + B. The page,
            // filtered by member and today's window, must show both and a total of 2.
            string name = TestData.Unique("cr");
            InProcessSite.Call(AddRecords, name);

            string html = InProcessSite.Run("/admin/convertrecord.aspx", "", TestData.Form("susername", name, "starttime", TestData.Today, "endtime", TestData.Tomorrow));
            Assert.Contains(name + "A", html);
            Assert.Contains(name + "B", html);
            Assert.Contains("共 2 条", html);
        }

        [Fact]
        public void Game_platforms_are_listed_sorted_edited_opened_and_deleted()
        {
            // The new platforms get api_reserve values above the current maximum, top + 1000 and
            // top + 1001. That makes them last and adjacent whatever the table already holds.
            int top = Convert.ToInt32(TestData.Scalar("select MAX(api_reserve) from api_code"));
            string a = TestData.Unique("PA"), b = TestData.Unique("PB");
            int ida = TestData.Platform(a, top + 1000), idb = TestData.Platform(b, top + 1001);
            // column is pasted into the SQL text, so only plain column names are passed.
            Func<int, string, object> read = (id, column) => TestData.Scalar("select " + column + " from api_code where Id=@id", "@id", id);

            Assert.Contains(a, Site.Get("/admin/ajax/loadapi.ashx").Body);
            // With a new, empty CookieContainer the request gets a 302 instead of the list.
            Assert.Equal(302, Site.Get("/admin/ajax/loadapi.ashx?type=recode", new System.Net.CookieContainer()).Status);
            // down on ida swaps reserves with its neighbour idb: ida goes from top + 1000 to top +
            // 1001 and idb the other way.
            Assert.Equal("ok", Site.Post("/admin/ajax/apisort.ashx", TestData.Form("id", ida.ToString(), "sort", "down")).Body);
            Assert.Equal(top + 1001, Convert.ToInt32(read(ida, "api_reserve")));
            Assert.Equal(top + 1000, Convert.ToInt32(read(idb, "api_reserve")));
            Assert.Equal("ok", Site.Post("/admin/ajax/apisort.ashx", TestData.Form("id", ida.ToString(), "sort", "down")).Body);   // already last
            // After the second down on the last platform, its reserve is unchanged.
            Assert.Equal(top + 1001, Convert.ToInt32(read(ida, "api_reserve")));

            // type 2 closes the platform that Platform created open. type 1 saves the edit fields,
            // and an empty title is answered no.
            Assert.Equal("ok", Site.Post("/admin/ajax/updateopen.ashx", TestData.Form("type", "2", "id", ida.ToString())).Body);
            Assert.False(Convert.ToBoolean(read(ida, "is_open")));
            Assert.Equal("ok", Site.Post("/admin/ajax/updateopen.ashx", TestData.Form("type", "1", "id", ida.ToString(), "plat", a,
                "title", "新标题", "mainname", "m", "plattype", "1", "gameLang", "zh", "ifhot", "1", "ifnew", "0")).Body);
            Assert.Equal("新标题", read(ida, "api_title"));
            Assert.True(Convert.ToBoolean(read(ida, "ifhot")));
            Assert.Equal("no", Site.Post("/admin/ajax/updateopen.ashx", TestData.Form("type", "1", "id", ida.ToString(), "plat", a, "title", "")).Body);

            // After deleting idb, its name no longer appears in the list.
            Assert.Equal("ok", Site.Post("/admin/ajax/apidelete.ashx", TestData.Form("id", idb.ToString())).Body);
            Assert.DoesNotContain(b, Site.Get("/admin/ajax/loadapi.ashx").Body);

            // The current flag is read first and posted back as 1 or 0, and the handler is
            // expected to store its opposite. The check therefore holds from either starting
            // state.
            bool free = Convert.ToBoolean(TestData.Scalar("select isFree from api_isfree"));
            Assert.Equal("ok", Site.Post("/admin/ajax/updateisfee.ashx", TestData.Form("isfree", free ? "1" : "0")).Body);
            Assert.Equal(!free, Convert.ToBoolean(TestData.Scalar("select isFree from api_isfree")));
            // The platform list page is expected to reference loadapi.ashx.
            Assert.Contains("loadapi.ashx", InProcessSite.Run("/admin/api_list.aspx"));
        }

        [Fact]
        public void Video_games_imported_from_sheet_rows_are_listed_edited_sorted_disabled_and_deleted()
        {
            // The platform gets reserve 0. Game names share the unique prefix g, so rows can be
            // found again by gameName.
            int pid = TestData.Platform(TestData.Unique("PV"), 0);
            string g = TestData.Unique("g");
            var rows = new[] { new object[] { pid, "游戏1", g + "1", "slot", "1001", "h5", 3 }, new object[] { pid, "游戏2", g + "2", "slot", "1002", "h5", 3 } };

            Assert.Equal("全部导入成功，共2条数据！", InProcessSite.Call(Import, rows));
            var more = rows.Concat(new[] { new object[] { pid, "游戏3", g + "3", "fish", "1003", "h5", 6 } }).ToArray();
            // The second import repeats the first two rows and adds one: 1 imported, 0 failed, 2
            // counted as duplicates.
            Assert.Equal("导入成功【1】条,失败【0】条,重复【2】条。！", InProcessSite.Call(Import, more));
            // This row's gamePlayId is 99 and its reply is not checked. The listing still counts
            // 3, so it adds nothing to that count.
            InProcessSite.Call(Import, new[] { new object[] { pid, "x", g + "x", "slot", "1", "h5", 99 } });

            // pft selects the platform, with type 1, empty name, port 0 and pageindex 1; count
            // covers all three games.
            string list = Site.Post("/admin/ajax/videogameload.ashx", TestData.Form("pft", pid.ToString(), "type", "1", "name", "", "port", "0", "pageindex", "1")).Body;
            Assert.Contains("\"count\":3", list);
            int id = Convert.ToInt32(TestData.Scalar("select id from videogamedata where gameName=@g", "@g", g + "1"));

            // The full edit answers 1 and the one without cookies 302. The sort post with hotsort
            // 0 answers -1 and changes nothing, so allSort keeps 8 from the accepted post. type 0
            // sets Enable to 0, which gives 改名|8|0.
            Assert.Equal("1", Site.Post("/admin/ajax/updatevideo.ashx", TestData.Form("id", id.ToString(), "platformId", pid.ToString(), "gameplayId", "3",
                "name", "改名", "gameName", g + "1", "gameType", "slot", "gameId", "1001", "gameport", "h5", "ifhot", "true", "ifnew", "false", "recom", "false", "onlyImg", "")).Body);
            Assert.Equal(302, Site.Post("/admin/ajax/updatevideo.ashx", TestData.Form("id", id.ToString(), "platformId", pid.ToString(), "name", "匿名"), new System.Net.CookieContainer()).Status);
            Assert.Equal("1", Site.Post("/admin/ajax/updatevideosort.ashx", TestData.Form("id", id.ToString(), "hotsort", "5", "newsort", "6", "gameplaysort", "7", "allsort", "8", "recomsort", "9")).Body);
            Assert.Equal("-1", Site.Post("/admin/ajax/updatevideosort.ashx", TestData.Form("id", id.ToString(), "hotsort", "0", "newsort", "6", "gameplaysort", "7", "allsort", "8", "recomsort", "9")).Body);
            Assert.Equal("1", Site.Post("/admin/ajax/updateenable.ashx", TestData.Form("id", id.ToString(), "type", "0")).Body);
            Assert.Equal("改名|8|0", TestData.Scalar("select chineseName + '|' + CAST(allSort AS nvarchar) + '|' + CAST(Enable AS nvarchar) from videogamedata where id=@id", "@id", id));

            // Deleting one game leaves a count of 2 for the platform.
            Assert.Equal("1", Site.Post("/admin/ajax/deletegame.ashx", TestData.Form("id", id.ToString())).Body);
            Assert.Contains("\"count\":2", Site.Post("/admin/ajax/videogameload.ashx", TestData.Form("pft", pid.ToString(), "type", "1", "name", "", "port", "0")).Body);
        }

        // Runs in the site's domain: two conversion records of the member.
        static bool AddRecords(string name)
        {
            // Both records are the same completed ag conversion of 10 for the member; only the
            // order numbers differ, and those are what the page test looks for.
            foreach (var order in new[] { name + "A", name + "B" })
                new BLL.ConvertRecordBll().AddRecord(new MODEL.ConvertRecord
                {
                    UserName = name, CreateTime = DateTime.Now, ConvertType = "额度转入", ConvertMoney = 10, OldMoney = 10, NewMoney = 0,
                    ConvertText = "t", OrderNumber = order, GameCode = "ag", IsComplete = true,
                });
            return true;
        }

        // Runs in the site's domain: hands sheet rows (platformId, chineseName, gameName, gameType, gameId, gamePort,
        // gamePlayId; then ifnew, ifhot, ifrecom, onlyImg) to uploadexcel as its Excel read would, and returns its reply.
        static string Import(object[][] rows)
        {
            var dt = new DataTable();
            // Values are placed by position, so column names do not matter: seven from each row,
            // then the four appended values shared by every row.
            for (int i = 0; i < 11; i++) dt.Columns.Add("c" + i);
            foreach (var r in rows) dt.Rows.Add(r.Concat(new object[] { "false", "true", "false", "" }).ToArray());
            // Loads the handler type by name from the Casino assembly; throwOnError true makes a
            // missing type fail here instead of giving null.
            var type = Type.GetType("Casino.admin.ajax.uploadexcel, Casino", true);
            var handler = Activator.CreateInstance(type);
            // InsetData is invoked directly, so the handler's public fields li1, playli, conn and
            // fileUrl1 are set on the instance beforehand.
            type.GetField("li1").SetValue(handler, BLL.Api_CodeBll.GetApiStr(""));
            type.GetField("playli").SetValue(handler, new BLL.GamePlayTypeBll().GetAll());
            // Mono has no OleDb: a connection object stands for the one the read opened (no constructor, no finalizer),
            // and closing it at the end (DeleteFile) throws NotImplementedException after the reply is written.
            var conn = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(System.Data.OleDb.OleDbConnection));
            GC.SuppressFinalize(conn);
            type.GetField("conn").SetValue(handler, conn);
            // GetTempFileName creates a real empty file; it is removed only in the catch below.
            string file = Path.GetTempFileName();
            type.GetField("fileUrl1").SetValue(handler, file);
            var output = new StringWriter();
            // The response writes into output, so the handler's reply can be read back as text.
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/admin/ajax/uploadexcel.ashx", ""), new HttpResponse(output));
            // Reflection wraps any exception in TargetInvocationException. Only an inner
            // NotImplementedException is swallowed; any other fails the test.
            try { type.GetMethod("InsetData").Invoke(handler, new object[] { dt, context }); }
            catch (TargetInvocationException e) when (e.InnerException is NotImplementedException) { File.Delete(file); }
            // Flush moves the buffered response text into output before it is read.
            context.Response.Flush();
            return output.ToString();
        }
    }
}
