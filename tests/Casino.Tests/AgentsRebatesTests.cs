/*
 * Tests agent management, agent reports, rebate grades, rebate payouts and the admin dashboard.
 * Seed data is written inside the site's application domain through In, which hands a lambda and
 * its argument array to InProcessSite.Call, so DAL and BLL calls use the site's own database. Reg
 * registers members, Agent flags one as an agent, Bet inserts a settled game record and Money adds
 * and settles a money bill. Tests then render pages with InProcessSite.Run or Site and read
 * numbers back out of the HTML with Row, Field and Today_; most expected totals are traced from
 * the amounts each test seeds.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Agents, agent reports, rebate grades, rebates and the dashboard (admin pages and handlers).</summary>
    public class AgentsRebatesTests
    {
        // Bets of the report and rebate pages lie 40 days back, out of the 30 days the rebate timers pay.
        static readonly string D = DateTime.Today.AddDays(-40).ToString("yyyy-MM-dd");
        /// <summary>
        /// Today's date in the yyyy-MM-dd form that the report pages and queries take.
        /// </summary>
        static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");

        // Database work runs in the site's application domain (its web.config names the database); the lambdas
        // passed there capture nothing and take their values from the argument array.
        static T In<T>(Func<object[], T> f, params object[] a) => InProcessSite.Call(f, a);

        /// <summary>
        /// Registers through DAL.Usertable.regster with a fixed password and returns the new id.
        /// The values reach the lambda only through the array: a[0] is the name, a[1] the agent id
        /// (0 means no parent agent) and a[2] the address.
        /// </summary>
        static int Reg(string name, int agentid = 0, string address = "") => In(a =>
        {
            new DAL.Usertable().regster(new MODEL.Usertable
            {
                Username = (string)a[0], Password = "pw", Myname = (string)a[0], Myphone = "", Myoutmoneypassword = "", Regaddress = (string)a[2],
                Regip = "127.0.0.1", Regdatetime = DateTime.Now, Agentid = (int)a[1],
            });
            // The id is read back by username, so names must be unique; every caller builds them
            // with TestData.Unique.
            return Convert.ToInt32(DAL.Helper.Read_All_Data("select id from usertable where username=@u", new SqlParameter("@u", a[0])).Rows[0][0]);
        }, name, agentid, address);

        static int Agent(string name)
        {
            // Registers the account as a plain member first, then sets is_agent directly in the
            // table.
            int id = Reg(name);
            TestData.Execute("update usertable set is_agent=1 where id=@id", "@id", id);
            return id;
        }

        static void Bet(string user, short reGameType, float bet, float valid, float net, string day, string platform = "AG")
        {
            // Each record gets a new BillNo, so two bets with identical amounts stay two rows.
            // BetTime is noon of day. The arguments are boxed into the array, so the casts inside
            // must match the declared short, float and string types.
            Assert.True(In(a => DAL.GetApiData.AddData(new MODEL.GetApiData
            {
                BillNo = Guid.NewGuid().ToString("N"), PlayerName = (string)a[0], UserName = (string)a[0], BetAmount = (float)a[2], ValidBetAmount = (float)a[3],
                NetAmount = (float)a[4], BetTime = DateTime.Parse((string)a[5] + " 12:00:00"), GameType = "test", PlatformType = (string)a[6], Game = 1,
                ReGameType = (short)a[1], status = 1,
            }, MODEL.GetApiData.GameBigName.AG), user, reGameType, bet, valid, net, day, platform));
        }

        static void Money(string user, int amount, MODEL.Moneydata.MoneyType type) => In(a =>
        {
            // The bill number starts with the user name and adds a GUID, so repeated deposits stay
            // distinct.
            var m = new MODEL.Moneydata { Username = (string)a[0], Moneynum = (int)a[1], Billno = (string)a[0] + Guid.NewGuid().ToString("N"), Beizhu = "" };
            var bll = new BLL.Moneydata();
            bll.add_data(m, (MODEL.Moneydata.MoneyType)a[2]);
            // Settles the bill just added, so the amount counts as completed money in reports and
            // balances.
            return bll.update_bill_status(m.Billno);
        }, user, amount, type);

        static bool IsAgent(string user) => Convert.ToBoolean(TestData.Scalar("select is_agent from usertable where username=@u", "@u", user));

        // The posted name of a server button (inside the master page it carries the content placeholder's prefix).
        static string Button(string html, string id) => Regex.Match(html, "name=\"([^\"]*" + id + ")\"").Groups[1].Value;

        /// <summary>
        /// Returns the first table row that contains cell. Each side of the match is limited by
        /// (?:(?!&lt;/tr&gt;).)*, so it cannot run past its own row's &lt;/tr&gt; into a
        /// neighbouring row. When the cell is absent it returns an empty string, which makes the
        /// following Contains checks fail.
        /// </summary>
        static string Row(string html, string cell) => Regex.Match(html, "<tr>(?:(?!</tr>).)*" + Regex.Escape(cell) + "(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Value;

        // ---- agents ----

        [Fact]
        public void Agent_list_shows_the_agent_with_its_members_bets()
        {
            string a = TestData.Unique("al"), m = TestData.Unique("am");
            int aid = Agent(a);
            Reg(m, aid);
            // The row's sums come from these two bets: 300+100=400 bet, 250+90=340 valid and
            // -50+20=-30 net.
            Bet(m, 1, 300, 250, -50, Today);
            Bet(m, 3, 100, 90, 20, Today);

            string body = InProcessSite.Run("/admin/agentlist.aspx", "", new Dictionary<string, string>
            { ["searchtype"] = "zh", ["searchstr"] = a, ["starttime"] = Today, ["endtime"] = Today });

            string row = Row(body, "<td>" + a + "</td>");
            Assert.Contains("<td>400</td><td>340</td><td>-30</td>", row);   // bets, valid bets, net of its members

            // a search by login IP lists agents only, not a member who shares the address
            TestData.Execute("update usertable set loginip=@ip where username in (@a, @m)", "@ip", a, "@a", a, "@m", m);
            body = InProcessSite.Run("/admin/agentlist.aspx", "", new Dictionary<string, string>
            { ["searchtype"] = "ip", ["searchstr"] = a, ["starttime"] = Today, ["endtime"] = Today });
            Assert.Contains("<td>" + a + "</td>", body);
            Assert.DoesNotContain("<td>" + m + "</td>", body);
        }

        [Fact]
        public void Agent_list_pages_sub_agents_and_a_search_without_match_lists_none()
        {
            string a = TestData.Unique("ap");
            int aid = Agent(a);
            // Each of the 21 accounts is registered under the agent and then flagged as an agent
            // itself, giving enough sub-agents for a second page.
            for (int i = 0; i < 21; i++)
                TestData.Execute("update usertable set is_agent=1 where id=@id", "@id", Reg(a + "s" + i, aid));
            string q = "sjagentid=" + aid + "&page=2";
            string page2 = InProcessSite.Run("/admin/agentlist.aspx", q);
            Assert.Contains(" 2/2", page2);
            // Reposts the search with page 2's own hidden state; a name that matches nobody must
            // still render (200) and must list no sub-agent.
            var search = InProcessSite.Send("/admin/agentlist.aspx", q, TestData.Postback(page2, new Dictionary<string, string> { ["searchtype"] = "zh", ["searchstr"] = "none" + a }));
            Assert.Equal(200, search.Status);
            Assert.DoesNotContain(a + "s", search.Body);

            // a member with an agent's login IP is no agent
            string n = TestData.Unique("ipm");
            Reg(n);
            Assert.False(In(x => new BLL.AdminUserTable().SearchUserParAgent("127.0.0.1", "ip").Rows.Cast<System.Data.DataRow>().Any(r => r["username"].ToString() == (string)x[0]), n));

            // the parent agent's name is shown as text
            TestData.Execute("update usertable set username=@n where id=@id", "@n", "<i>" + a + "</i>", "@id", aid);
            string named = InProcessSite.Run("/admin/agentlist.aspx", "sjagentid=" + aid);
            Assert.Contains("&lt;i&gt;" + a, named);
            Assert.DoesNotContain("<i>" + a, named);
        }

        [Fact]
        public void Member_list_shows_the_members_under_an_agent_by_filter()
        {
            string a = TestData.Unique("ul");
            int aid = Agent(a);
            Reg(a + "m", aid);
            TestData.Execute("update usertable set is_agent=1 where id=@id", "@id", Reg(a + "g", aid));
            string all = InProcessSite.Run("/admin/userlist.aspx", "parentid=" + aid);
            Assert.Contains("<td>" + a + "m</td>", all);
            Assert.Contains("<td>" + a + "g</td>", all);
            // par=fdlhy is expected to keep the plain member and drop the sub-agent, while with no
            // par both appear.
            string members = InProcessSite.Run("/admin/userlist.aspx", "parentid=" + aid + "&par=fdlhy");
            Assert.Contains("<td>" + a + "m</td>", members);
            Assert.DoesNotContain("<td>" + a + "g</td>", members);

            // active members: those who deposited lately, under this agent only
            string other = TestData.Unique("un");
            Reg(other);
            Money(other, 100, MODEL.Moneydata.MoneyType.线上存款);
            Money(a + "m", 100, MODEL.Moneydata.MoneyType.线上存款);
            // par=hyhy must list the member under this agent who deposited, but not the
            // deposit-making member with no agent.
            string active = InProcessSite.Run("/admin/userlist.aspx", "parentid=" + aid + "&par=hyhy");
            Assert.Contains("<td>" + a + "m</td>", active);
            Assert.DoesNotContain("<td>" + other + "</td>", active);
        }

        [Fact]
        public void Agent_application_is_approved_or_deleted()
        {
            string x = TestData.Unique("sx"), y = TestData.Unique("sy");
            Reg(x); Reg(y);
            // Two pending applications (status 0): one is approved and one is deleted below.
            TestData.Execute("insert into subagent(username,description,status) values(@u,'apply',0)", "@u", x);
            TestData.Execute("insert into subagent(username,description,status) values(@u,'apply',0)", "@u", y);

            // ok= takes the username and must both report success and set is_agent.
            Assert.Contains("审核成功！", InProcessSite.Run("/admin/agentshenhe.aspx", "ok=" + x));
            Assert.True(IsAgent(x));

            // del= must remove y's application while x's stays listed.
            string body = InProcessSite.Run("/admin/agentshenhe.aspx", "del=" + y);
            Assert.Contains("删除成功！", body);
            Assert.DoesNotContain("<td>" + y + "</td>", body);
            Assert.Contains("<td>" + x + "</td>", body);
        }

        [Fact]
        public void Upagent_sets_and_unsets_an_agent()
        {
            string x = TestData.Unique("ua");
            int id = Reg(x);
            // agentFlag 1 sets is_agent and 0 clears it; both calls return the same success text.
            Assert.Equal("修改成功", InProcessSite.Run("/admin/ajax/upagent.ashx", "", new Dictionary<string, string> { ["id"] = id.ToString(), ["hyname"] = x, ["agentFlag"] = "1" }));
            Assert.True(IsAgent(x));
            Assert.Equal("修改成功", InProcessSite.Run("/admin/ajax/upagent.ashx", "", new Dictionary<string, string> { ["id"] = id.ToString(), ["hyname"] = x, ["agentFlag"] = "0" }));
            Assert.False(IsAgent(x));
        }

        [Fact]
        public void Member_is_moved_under_an_agent()
        {
            string a = TestData.Unique("ma"), m = TestData.Unique("mm");
            int aid = Agent(a);
            Reg(m);

            // make carries the agent's id and the text field stays empty. The stored result joins
            // agentid and agentset: for agent id 42 it reads "42|,42,".
            string body = InProcessSite.Run("/admin/updateuseragent.aspx", "username=" + m, new Dictionary<string, string> { ["make"] = aid.ToString(), ["txtagentname"] = "" });
            Assert.Contains("更新代理成功！", body);
            Assert.Equal(aid + "|," + aid + ",", TestData.Scalar("select convert(nvarchar(20),agentid)+'|'+agentset from usertable where username=@u", "@u", m));
            Assert.Contains("帐号不存在！", InProcessSite.Run("/admin/updateuseragent.aspx", "username="));
            // Setting the agent id to 0 detaches the member again.
            Assert.True(In(x => new BLL.Usertable().UpdateMyAgentID((string)x[0], 0), m));
            Assert.Equal("0", TestData.Scalar("select convert(nvarchar(20),agentid) from usertable where username=@u", "@u", m));
        }

        [Fact]
        public void Agent_balance_is_added_and_an_overdraft_refused()
        {
            string a = TestData.Unique("ab");
            int aid = Agent(a);
            var form = new Dictionary<string, string> { ["id"] = aid.ToString(), ["upmoney"] = "200", ["jjtype"] = "2", ["type"] = "true", ["yuany"] = "test", ["name"] = a };
            // type "true" adds 200 to the agent's balance.
            Assert.Equal("加款成功，加款200", InProcessSite.Run("/admin/ajax/updateAgentBalance.ashx", "", form));
            Assert.Equal(200, Convert.ToInt32(TestData.Scalar("select agent_balance from usertable where id=@id", "@id", aid)));

            form["type"] = "false"; form["upmoney"] = "500";
            // Taking 500 from a balance of 200 must be refused; taking 50 with an empty reason
            // must fail as well, and the balance stays 200.
            Assert.Equal("扣款失败，扣款金额大于会员余额！", InProcessSite.Run("/admin/ajax/updateAgentBalance.ashx", "", form));
            form["upmoney"] = "50"; form["yuany"] = "";
            Assert.Equal("操作失败，网络错误。", InProcessSite.Run("/admin/ajax/updateAgentBalance.ashx", "", form));
            Assert.Equal(200, Convert.ToInt32(TestData.Scalar("select agent_balance from usertable where id=@id", "@id", aid)));
        }

        [Fact]
        public void Agent_domain_is_bound_only_to_an_agent()
        {
            string a = TestData.Unique("da"), m = TestData.Unique("dm"), url = a + ".example.com";
            Agent(a); Reg(m);
            // The first binding succeeds; a second domain for the same agent must be refused as
            // existing, and a member who is not an agent must be refused.
            Assert.Contains(a + "的代理域名已绑定", InProcessSite.Run("/admin/addagentdomain.aspx", "", new Dictionary<string, string> { ["username"] = a, ["yuming"] = url }));
            Assert.Contains(a + "的代理域名已存在", InProcessSite.Run("/admin/addagentdomain.aspx", "", new Dictionary<string, string> { ["username"] = a, ["yuming"] = "x" + url }));
            Assert.Contains(m + "不是代理", InProcessSite.Run("/admin/addagentdomain.aspx", "", new Dictionary<string, string> { ["username"] = m, ["yuming"] = url }));
            // The stored URL is still the first one, so neither refused post overwrote it.
            Assert.Equal(url, TestData.Scalar("select url from agenturl where agentid=(select id from usertable where username=@u)", "@u", a));
        }

        [Fact]
        public void Agent_domain_list_shows_and_deletes_a_domain()
        {
            string a = TestData.Unique("dl"), url = a + ".example.com";
            int aid = Agent(a);
            // Inserts the domain directly so the list page has a row to show and delete.
            TestData.Execute("insert into agenturl(agentid,url) values(@a,@u)", "@a", aid, "@u", url);
            Assert.Contains("<td>" + url + "</td>", InProcessSite.Run("/admin/agentdomainlist.aspx"));
            int id = Convert.ToInt32(TestData.Scalar("select id from agenturl where url=@u", "@u", url));

            string body = InProcessSite.Run("/admin/agentdomainlist.aspx", "del=" + id);
            Assert.Contains("删除成功！", body);
            Assert.DoesNotContain(url, body);
        }

        // ---- agent reports ----

        [Fact]
        public void Agent_report_sums_members_money_and_the_commission_tier()
        {
            string a = TestData.Unique("ra"), m = TestData.Unique("rm");
            Reg(m, Agent(a));
            Money(m, 1000, MODEL.Moneydata.MoneyType.线上存款);
            Money(m, 300, MODEL.Moneydata.MoneyType.线上取款);

            // The report is keyed by the agent's name and today's range, matching when Money
            // settled the bills.
            string body = InProcessSite.Run("/admin/agentreport.aspx", "", new Dictionary<string, string> { ["susername"] = a, ["starttime"] = Today, ["endtime"] = Today });
            Assert.Contains("<td>" + m + "</td>", body);
            Assert.Contains("佣金：210", body);   // (1000 - 300) x 30%
            Assert.Contains("汇总数据</strong></td><td></td><td></td><td>1</td><td>0</td><td>1</td><td>0</td>", body);   // under the count headings
        }

        [Fact]
        public void Agent_commission_report_applies_the_agent_grade_to_members_valid_bets()
        {
            string a = TestData.Unique("ca"), m = TestData.Unique("cm");
            Reg(m, Agent(a));
            // Bets dated D, 40 days back, so the rebate timers never pay them and the grade alone
            // decides the figure; 10000 valid at 1% gives 100.
            Bet(m, 1, 12000, 10000, 0, D);

            string body = InProcessSite.Run("/admin/agentcommiereport.aspx", "", new Dictionary<string, string> { ["starttime"] = D, ["endtime"] = D });
            Assert.Matches("<td>100(\\.0+)?</td><td>100</td>", Row(body, "<td>" + a + "</td>"));   // default agent grade: live 1%
        }

        [Fact]
        public void Agent_flow_report_totals_the_bets_of_direct_members()
        {
            string a = TestData.Unique("fa"), m = TestData.Unique("fm");
            int aid = Agent(a);
            Reg(m, aid);
            Bet(m, 1, 100, 80, 10, D);
            // Two bets of the member give 2 bets, 100+200=300 bet, 10-40=-30 net and 80+150=230
            // valid.
            Bet(m, 3, 200, 150, -40, D);

            string body = InProcessSite.Run("/admin/agentflowreport.aspx", "id=" + a + "&agent=" + aid + "&ts=" + D + "&te=" + D);
            Assert.Contains("<td>" + m + "</td><td>" + m + "</td><td>2</td><td>300</td><td>-30</td><td>230</td>", body);
            Assert.Contains("<td id=\"yxtzzje\">230</td>", body);

            string big = TestData.Unique("fm");
            Reg(big, aid);
            // 8388608 and 8388609 are each exact as a float, but their sum 16777217 is 2^24+1,
            // which a float cannot hold, so the exact total expected requires a wider type than
            // float for the sum.
            Bet(big, 1, 8388608, 8388608, 0, D);
            Bet(big, 1, 8388609, 8388609, 0, D);
            body = InProcessSite.Run("/admin/agentflowreport.aspx", "id=" + a + "&agent=" + aid + "&ts=" + D + "&te=" + D);
            Assert.Contains("<td>" + big + "</td><td>" + big + "</td><td>2</td><td>16777217</td>", body);
            // The member's list for game type 1 over day D must come back non-null.
            Assert.True(In(x => new DAL.GetApiData().ReadDataList_User(10, 1, (string)x[0], (string)x[0], (string)x[1], (short)1) != null, D, m));   // the member's live bets
        }

        [Fact]
        public void Agent_profit_report_sums_deposits_and_withdrawals_of_members()
        {
            string a = TestData.Unique("pa"), m = TestData.Unique("pm");
            int aid = Agent(a);
            Reg(m, aid);
            // Deposits 1000 plus remittance 200 minus withdrawal 300 gives the net of 900 expected
            // below.
            Money(m, 1000, MODEL.Moneydata.MoneyType.线上存款);
            Money(m, 200, MODEL.Moneydata.MoneyType.线上汇款);
            Money(m, 300, MODEL.Moneydata.MoneyType.线上取款);

            string body = InProcessSite.Run("/admin/agentflowpofitreport.aspx", "id=" + aid + "&ts=" + Today + "&te=" + Today);
            Assert.Contains("<td id=\"zck\">1000</td><td id=\"zhk\">200</td><td id=\"ztk\">300</td>", body);
            Assert.Contains("<td id=\"zyk\">900</td>", body);
        }

        [Fact]
        public void Agent_members_page_lists_each_member_with_its_deposits()
        {
            string a = TestData.Unique("ia"), m = TestData.Unique("im");
            int aid = Agent(a);
            Reg(m, aid);
            // One deposit of 400 gives the row 400 in, 0, 0 and 400 total.
            Money(m, 400, MODEL.Moneydata.MoneyType.线上存款);

            string row = Row(InProcessSite.Run("/admin/agentuserinoutinfo.aspx", "id=" + aid + "&ts=" + Today + "&te=" + Today), "<td>" + m + "</td>");
            Assert.Contains("<td>400</td><td>0</td><td>0</td><td>400</td>", row);
        }

        // ---- rebate grades ----

        [Fact]
        public void Rebate_grade_is_added_read_and_deleted_and_an_empty_grade_refused()
        {
            string g = TestData.Unique("g");
            // Rates are posted as percentages; getagentfs returns them as fractions, 1.5 as 0.0150
            // and 2 as 0.0200.
            var form = new Dictionary<string, string>
            {
                ["id"] = "0", ["usertype"] = "2", ["fstype"] = "1", ["isdefault"] = "false", ["grade"] = g, ["fs_live"] = "1.5", ["fs_game"] = "2",
                ["fs_chess"] = "0", ["fs_sport"] = "0", ["fs_fish"] = "0", ["fs_lottery"] = "0", ["fs_sixlottery"] = "0", ["type"] = "add",
            };
            // usertype 2 makes the grade appear under usertype=2 and not under usertype=1.
            Assert.Equal("True", InProcessSite.Run("/admin/ajax/setcut.ashx", "", form));
            int id = Convert.ToInt32(TestData.Scalar("select id from cutproportion where grade=@g", "@g", g));
            Assert.Contains("\"grade\":\"" + g + "\"", InProcessSite.Run("/admin/ajax/loadcut.ashx", "usertype=2"));
            Assert.DoesNotContain(g, InProcessSite.Run("/admin/ajax/loadcut.ashx", "usertype=1"));
            Assert.Equal("1,0.0150,0.0200,0.0000,0.0000,0.0000,0.0000,0.0000", InProcessSite.Run("/admin/ajax/getagentfs.ashx", "username=x&type=" + id));
            Assert.Contains("<td>" + g + "</td>", InProcessSite.Run("/admin/cutproportion.aspx"));

            // The same form with an empty grade must be refused with the parameter error.
            form["grade"] = "";
            Assert.Equal("参数错误！", InProcessSite.Run("/admin/ajax/setcut.ashx", "", form));

            // After the delete, the grade must not appear even under usertype=0.
            Assert.Equal("True", InProcessSite.Run("/admin/ajax/cutdelete.ashx", "id=" + id));
            Assert.DoesNotContain(g, InProcessSite.Run("/admin/ajax/loadcut.ashx", "usertype=0"));
        }

        [Fact]
        public void Profit_loss_tier_is_added_listed_and_deleted()
        {
            // A random start value makes the tier's row unique to this run.
            int start = new Random().Next(100000, 999999);
            var page = Site.Get("/admin/returnmongy.aspx?typeid=1");
            Assert.Equal(200, page.Status);
            // Posts through the page's own hidden state; retrun_id empty asks for a new tier.
            var reply = Site.Post("/admin/returnmongy.aspx?typeid=1", TestData.Postback(page.Body, new Dictionary<string, string>
            {
                ["retrun_id"] = "", ["retrun_type"] = "1", ["sorting"] = "3", ["profitlossstart"] = start.ToString(), ["profitlossend"] = (start + 1000).ToString(),
                ["rofit"] = "5", ["loss"] = "x", ["submit"] = "提交",
            }));
            Assert.Contains("提交成功", reply.Body);
            string row = Row(reply.Body, "<td>" + start + "</td>");
            Assert.Contains("<td>" + start + "</td><td>" + (start + 1000) + "</td><td>5</td><td>0</td><td>1</td>", row);   // loss "x" is taken as 0

            int id = Convert.ToInt32(TestData.Scalar("select Id from returnmoney where ProfitLossStart=@s", "@s", start));
            // delId removes the tier by its id, and the re-rendered list must drop its row.
            Assert.DoesNotContain("<td>" + start + "</td>", Site.Get("/admin/returnmongy.aspx?typeid=1&delId=" + id).Body);
        }

        // ---- rebates ----

        [Fact]
        public void Member_rebate_in_one_click_pays_the_default_grade_on_valid_bets()
        {
            string m = TestData.Unique("rb");
            Reg(m);
            // Bets of types 1 and 3 dated D; the one-click rebate pays on their valid amounts.
            Bet(m, 1, 12000, 10000, -500, D);
            Bet(m, 3, 1000, 500, 100, D);

            var form = new Dictionary<string, string> { ["susername"] = m, ["starttime"] = D, ["endtime"] = D };
            string list = InProcessSite.Run("/admin/allapireturnmoney.aspx", "", form);
            Assert.Contains("<td class='text-red'>85</td>", Row(list, "value=\"" + m + "\""));   // 10000 x 0.8% + 500 x 1%

            // Ticks the member and adds the button's posted name, which Button reads from the page
            // because the master page prefixes it.
            form["checkbox"] = m; form[Button(list, "btn_reutrn")] = "一键返水";
            Assert.Contains("反水成功！", InProcessSite.Run("/admin/allapireturnmoney.aspx", "", TestData.Postback(list, form)));
            Assert.Equal(85, TestData.Money(m));
            // After paying, no bet of the member may still carry ReFlag=0, and one bill of
            // moneytype 4 holds the 85 paid.
            Assert.Equal(0, Convert.ToInt32(TestData.Scalar("select count(*) from getapidata where UserName=@u and ReFlag=0", "@u", m)));
            Assert.Equal(85, Convert.ToInt32(TestData.Scalar("select moneynum from moneydata where username=@u and moneytype=4", "@u", m)));
        }

        [Fact]
        public void Agent_rebate_in_one_click_pays_the_agents_own_bets()
        {
            string a = TestData.Unique("rg"), m = TestData.Unique("rh");
            Agent(a);
            // The agent and the member each bet 5000 valid; only the agent appears on this page,
            // paid at 0.8% for 40.
            Bet(a, 1, 6000, 5000, 0, D);
            Reg(m);
            Bet(m, 1, 6000, 5000, 0, D);

            var form = new Dictionary<string, string> { ["susername"] = "", ["starttime"] = D, ["endtime"] = D };
            string list = InProcessSite.Run("/admin/allagentapireturnmoney.aspx", "", form);
            Assert.Contains("<td class='text-red'>40</td>", Row(list, "value=\"" + a + "\""));

            form["checkbox"] = a; form[Button(list, "btn_reutrn")] = "一键返水";
            string paid = InProcessSite.Run("/admin/allagentapireturnmoney.aspx", "", TestData.Postback(list, form));
            Assert.Contains("反水成功！", paid);
            Assert.DoesNotContain("value=\"" + m + "\"", paid);   // the list after paying holds agents only
            Assert.Equal(40, TestData.Money(a));
            // The agent's single bet must now carry ReFlag=1.
            Assert.Equal(1, Convert.ToInt32(TestData.Scalar("select count(*) from getapidata where UserName=@u and ReFlag=1", "@u", a)));
        }

        [Fact]
        public void Member_rebate_by_game_type_pays_the_rate_of_that_type()
        {
            string m = TestData.Unique("ro");
            Reg(m);
            // Sets the rates for types 6 and 5 so the payouts below are known: 2500 x 2% = 50 and
            // 1000 x 1% = 10; type 2 is left unpaid.
            TestData.Execute("update systemseting set fs_lv6=0.02, fs_lv5=0.01");
            Bet(m, 6, 3000, 2500, 0, D);
            Bet(m, 5, 1000, 1000, 0, D);
            Bet(m, 2, 1000, 1000, 0, D);

            var form = new Dictionary<string, string> { ["susername"] = m, ["starttime"] = D, ["endtime"] = D };
            // Posts the search through the page's own hidden state; each listed checkbox value
            // joins name, amount and game type.
            string list = Site.Post("/admin/apireturnmoneyOne.aspx", TestData.Postback(Site.Get("/admin/apireturnmoneyOne.aspx").Body, new Dictionary<string, string>(form))).Body;
            string box = m + "|50|6";   // fish: 2500 x 2%
            Assert.Contains("value=\"" + box + "\"", list);

            // A checkbox whose amount differs from the listed one must pay nothing, so the balance
            // stays 0.
            var altered = new Dictionary<string, string>(form) { ["checkbox"] = m + "|5000|6", ["btnOneReturn"] = "返水" };
            Site.Post("/admin/apireturnmoneyOne.aspx", TestData.Postback(list, altered));
            Assert.Equal(0, TestData.Money(m));

            // Two boxes separated by a comma pay 50+10=60 as two settled bills, and only the type
            // 2 bet keeps ReFlag=0.
            form["checkbox"] = box + "," + m + "|10|5"; form["btnOneReturn"] = "返水";
            Assert.Contains("返水成功！", Site.Post("/admin/apireturnmoneyOne.aspx", TestData.Postback(list, form)).Body);
            Assert.Equal(60, TestData.Money(m));
            Assert.Equal(2, Convert.ToInt32(TestData.Scalar("select count(*) from moneydata where username=@u and moneytype=4 and moneystatus=1", "@u", m)));
            Assert.Equal(1, Convert.ToInt32(TestData.Scalar("select count(*) from getapidata where UserName=@u and ReFlag=0", "@u", m)));   // lottery bet not paid

            string g = TestData.Unique("rt");
            Reg(g);
            // Type 4 at 1%: 2000 valid pays 20.
            TestData.Execute("update systemseting set fs_lv4=0.01");
            Bet(g, 4, 3000, 2000, 0, D);
            var gform = new Dictionary<string, string> { ["txtReturnId"] = "4", ["susername"] = g, ["starttime"] = D, ["endtime"] = D };
            string glist = InProcessSite.Run("/admin/apireturnmoney.aspx", "id=4", TestData.Postback(InProcessSite.Run("/admin/apireturnmoney.aspx", "id=4"), new Dictionary<string, string>(gform)));
            Assert.Contains("value=\"" + g + "|20\"", glist);   // sport: 2000 x 1%
            // The box claims 5000, yet only the computed 20 is expected to be paid.
            gform["checkbox"] = g + "|5000"; gform[Button(glist, "btn_reutrn")] = "返水";
            Assert.Contains("返水成功！", InProcessSite.Run("/admin/apireturnmoney.aspx", "id=4", TestData.Postback(glist, gform)));
            Assert.Equal(20, TestData.Money(g));
        }

        [Fact]
        public void Rebate_timers_pay_members_and_agents_at_the_set_time()
        {
            string m = TestData.Unique("tm"), a = TestData.Unique("ta");
            Reg(m); Agent(a);
            // Bets dated today lie within the timers' 30-day window.
            Bet(m, 1, 6000, 5000, 0, Today);
            Bet(a, 3, 2000, 1000, 0, Today);

            // the work of the two timers' Elapsed handlers once the clock reaches returnWaterTime
            In(a =>
            {
                // Creates Casino.Global by reflection and invokes each named private method on one
                // instance; a missing method name would fail with a null reference.
                var global = Type.GetType("Casino.Global, Casino", true);
                object app = Activator.CreateInstance(global);
                // The argument array holds the two method names, so each element is read as a
                // string.
                foreach (string work in a)
                    global.GetMethod(work, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(app, null);
                return 0;
            }, "returnWaterCollection", "agentReturnWaterCollection");

            Assert.Equal(40, TestData.Money(m));   // 5000 x 0.8%
            Assert.Equal(10, TestData.Money(a));   // 1000 x 1%
            Assert.Equal(40, Convert.ToInt32(TestData.Scalar("select moneynum from moneydata where username=@u and moneytype=4", "@u", m)));
        }

        // ---- dashboard ----

        static int Field(string html, string label) => int.Parse(Regex.Match(html, label + "</button></div><input class='form-control' type='text' +value='(-?\\d+)'").Groups[1].Value);

        // the last value (today) of a chart series
        static int Today_(string chart, string series) => int.Parse(Regex.Match(chart, "name: *'" + series + "'[^\\]]*data: *\\[[^\\]]*?(-?\\d+) *\\]").Groups[1].Value);

        /// <summary>
        /// Fetches an admin AJAX handler by name and returns its body.
        /// </summary>
        static string Get(string handler) => Site.Get("/admin/ajax/" + handler + ".ashx").Body;

        [Fact]
        public void Dashboard_counts_todays_members_and_deposits()
        {
            var main = Site.Get("/admin/main.aspx");
            Assert.Equal(200, main.Status);
            Assert.Contains("load(\"easytongji\"", main.Body);

            // Snapshots every figure before seeding, so the checks compare differences rather than
            // absolute totals.
            string tongji = Get("easytongji"), inout = Get("getmoneyinorout"), report = Get("getmoneyReport"), reg = Get("getnewuserchart");
            string m = TestData.Unique("dm");
            Reg(m);
            Money(m, 500, MODEL.Moneydata.MoneyType.线上存款);

            string after = Get("easytongji");
            // Checks use >=, because other tests may add members or deposits in between.
            Assert.True(Field(after, "今日新增会员数") >= Field(tongji, "今日新增会员数") + 1);
            Assert.True(Field(after, "今日存款笔数") >= Field(tongji, "今日存款笔数") + 1);
            Assert.True(Field(after, "今日总收入") >= Field(tongji, "今日总收入") + 500);
            Assert.True(Today_(Get("getmoneyinorout"), "存款") >= Today_(inout, "存款") + 500);
            Assert.True(Today_(Get("getmoneyReport"), "总收入") >= Today_(report, "总收入") + 500);
            Assert.True(Today_(Get("getnewuserchart"), "注册人数") >= Today_(reg, "注册人数") + 1);
        }

        [Fact]
        public void Dashboard_charts_follow_todays_bets_and_online_members()
        {
            string m = TestData.Unique("cb");
            // The address starts with a region name, which the map is expected to count under
            // '澳门'; online=2 marks the member as online.
            Reg(m, 0, "澳门省" + m);
            TestData.Execute("update usertable set online=2 where username=@u", "@u", m);
            int map = int.Parse(Regex.Match(Get("getuseripmap"), "name: '澳门', value: (\\d+)").Groups[1].Value);
            Assert.True(map >= 1);

            int im = Today_(Get("getInputTotal"), "IM");
            // The bet on platform IM must raise today's IM input by at least 777.
            Bet(m, 3, 777, 777, 0, Today, "IM");
            Assert.True(Today_(Get("getInputTotal"), "IM") >= im + 777);

            Money(m, 300, MODEL.Moneydata.MoneyType.线上存款);
            // Reads this month's money figures through the BLL inside the site, so the pie can be
            // compared with them: M1 for deposits and M3 for withdrawals.
            var month = In(a => new BLL.Chart().GetMoneyInOur());
            string pie = Get("moneyInoutporportion");
            Assert.Contains("{value:" + month["M1"] + ", name:'存款'}", pie);
            Assert.Contains("{value:" + month["M3"] + ", name:'提款'}", pie);
            // type 2 is expected to return today and the date seven days back, separated by a
            // comma.
            Assert.Equal(Today + "," + DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd"), Site.Post("/admin/ajax/getTime.ashx", new Dictionary<string, string> { ["type"] = "2" }).Body);
        }
    }
}
