/*
 * End-to-end tests of the admin pages and AJAX handlers. Each test seeds uniquely named data,
 * drives a page either over HTTP through Site or inside the site's application domain through
 * InProcessSite, and then checks both the rendered HTML and the database rows behind it. PageForm
 * scrapes a page's postable fields so that a test can post them back with a few values changed.
 * Names and addresses carry random suffixes from PageForm.Id or Random, so each run finds its own
 * rows in a shared database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The fields a page's form posts back (hidden state, text inputs, textareas), read from its HTML.</summary>
    static class PageForm
    {
        /// <summary>
        /// Collects name/value pairs from text and hidden inputs and from textareas. Checkboxes,
        /// radios, submits and selects are left out, so a caller adds a button's name itself to say
        /// which server button was clicked. An input with no type attribute counts as text, and a
        /// later field with the same name overwrites an earlier one.
        /// </summary>
        public static Dictionary<string, string> Of(string html)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input\\b[^>]*>", RegexOptions.IgnoreCase))
            {
                // An input without a name attribute is skipped; its value is HTML-decoded, so
                // value="a&amp;b" posts a&b.
                string name = Attr(m.Value, "name"), type = Attr(m.Value, "type") ?? "text";
                if (name != null && (type == "text" || type == "hidden"))
                    form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
            }
            // Needs name= inside the opening tag and takes the text up to the first closing tag;
            // Singleline lets the content span lines. Unlike the input scan, this pattern is
            // case-sensitive.
            foreach (Match m in Regex.Matches(html, "<textarea\\b[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            return form;
        }

        static string Attr(string tag, string name)
        {
            // The leading \s stops a search for name from matching inside an attribute such as
            // data-name. Only double-quoted values are seen, and a missing attribute gives null.
            var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>Fields of the page at path with some of them set, as a click on a server button posts them.</summary>
        public static Dictionary<string, string> Get(string path, params string[] set)
        {
            // Loads the page fresh so that the posted hidden state is what the server just issued.
            // set is read as name, value pairs and must have an even length: Get(p, "hk_lv", "-1",
            // "submit", "保存") overrides hk_lv and adds the submit button.
            var form = Of(Site.Get(path).Body);
            for (int i = 0; i < set.Length; i += 2) form[set[i]] = set[i + 1];
            return form;
        }

        /// <summary>
        /// Builds a form from scratch with no page state, for handlers and pages that read only the
        /// named fields.
        /// </summary>
        public static Dictionary<string, string> F(params string[] kv)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) form[kv[i]] = kv[i + 1];
            return form;
        }

        /// <summary>
        /// Eight hex characters of a new GUID keep names short while making a repeat between runs
        /// unlikely.
        /// </summary>
        public static string Id() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Runs SQL directly through the DAL helper from the test process.
        /// </summary>
        public static DataTable Rows(string sql, params SqlParameter[] par) => DAL.Helper.Read_All_Data(sql, par);
    }

    public class AdminSiteTests
    {
        static Dictionary<string, string> F(params string[] kv) => PageForm.F(kv);

        [Fact]
        public void Addadmin_adds_an_account_that_signs_in_once_both_passwords_agree()
        {
            // The three posts must run in this order: the mismatched pair adds nothing, the
            // matching pair adds the account, and the same name again must be reported as taken.
            string name = "adm" + PageForm.Id();
            Assert.Contains("两次输入的密码不一致！", Site.Post("/admin/addadmin.aspx", F("username", name, "password1", "pw1", "password2", "pw2")).Body);
            Assert.Contains("添加成功！", Site.Post("/admin/addadmin.aspx", F("username", name, "password1", "pw1", "password2", "pw1")).Body);
            Assert.Contains(name + "已存在！", Site.Post("/admin/addadmin.aspx", F("username", name, "password1", "pw1", "password2", "pw1")).Body);
            // Signs in through the BLL rather than the page, which proves the stored password is
            // the one posted.
            Assert.True(new BLL.AdminTable().read_login(new MODEL.AdminTable { Administrator = name, Password = "pw1" }));
        }

        [Fact]
        public void Adminlist_lists_sets_the_role_of_and_deletes_an_account()
        {
            string name = "adm" + PageForm.Id();
            Assert.True(new BLL.AdminTable().addadmin(name, "pw"));
            // The numeric id is what the list page's post and delete link take.
            int id = (int)PageForm.Rows("select id from admintable where administrator=@n", new SqlParameter("@n", name)).Rows[0][0];
            Assert.Contains("<td>" + name + "</td>", InProcessSite.Run("/admin/adminlist.aspx"));

            // An empty filter returns every role; any existing role serves for the check.
            int role = new BLL.JurisRoleInfoBll().GetJurisRole("").First().id;
            // Posting adminid and roleid sets the role; GetAdminRoleId then confirms the change
            // reached the table.
            Assert.Contains("修改成功！", InProcessSite.Run("/admin/adminlist.aspx", "", F("adminid", id.ToString(), "roleid", role.ToString())));
            Assert.Equal(role, new BLL.AdminTable().GetAdminRoleId(name));

            string other = "adm" + PageForm.Id();   // an account with the same role may not delete it
            Assert.True(new BLL.AdminTable().addadmin(other, "pw"));
            int otherId = (int)PageForm.Rows("select id from admintable where administrator=@n", new SqlParameter("@n", other)).Rows[0][0];
            Assert.True(new BLL.AdminTable().UpadminRole(otherId, role));
            // The extra argument names the account the request is made as; only the existence
            // check that follows decides whether the delete was refused.
            InProcessSite.Run("/admin/adminlist.aspx", "del=" + id, null, other);
            Assert.False(new BLL.AdminTable().read_exists(name));   // true: the name is free

            // Made as the default signed-in admin, this delete is expected to succeed and drop the
            // row from the re-rendered list.
            string page = InProcessSite.Run("/admin/adminlist.aspx", "del=" + id);
            Assert.Contains("删除成功！", page);
            Assert.DoesNotContain("<td>" + name + "</td>", page);
        }

        [Fact]
        public void Adminupdatepwd_changes_the_signed_in_admins_password_only_with_the_old_one()
        {
            string name = "adm" + PageForm.Id();
            Assert.True(new BLL.AdminTable().addadmin(name, "old1"));
            // Cookies signed in as the new account, so the change applies to that account only.
            var me = Site.Admin(name);

            // A wrong old password must leave the stored password untouched; the later login
            // checks show that only the second post changed it.
            Assert.Contains("您输入的旧密码错误！", Site.Post("/admin/adminupdatepwd.aspx", F("oldpassword", "nope", "password1", "new1", "password2", "new1"), me).Body);
            Assert.Contains("修改成功！", Site.Post("/admin/adminupdatepwd.aspx", F("oldpassword", "old1", "password1", "new1", "password2", "new1"), me).Body);
            Assert.True(new BLL.AdminTable().read_login(new MODEL.AdminTable { Administrator = name, Password = "new1" }));
            Assert.False(new BLL.AdminTable().read_login(new MODEL.AdminTable { Administrator = name, Password = "old1" }));
        }

        [Fact]
        public void Jurisoperrate_adds_renames_a_role_and_grants_it_the_ticked_pages_only()
        {
            string role = "role" + PageForm.Id();
            // id 0 asks the page for a new role; the second save below, carrying the real id,
            // renames that role instead of adding another.
            Assert.Contains("保存成功！", InProcessSite.Run("/admin/jurisoperrate.aspx", "", F("id", "0", "rolename", role, "saverole", "保存角色")));
            int id = new BLL.JurisRoleInfoBll().GetJurisRole(" where rolename=@n", new SqlParameter("@n", role)).Single().id;
            Assert.Contains("保存成功！", InProcessSite.Run("/admin/jurisoperrate.aspx", "", F("id", id.ToString(), "rolename", role + "x", "saverole", "保存角色")));
            Assert.Contains("<td>" + role + "x</td>", InProcessSite.Run("/admin/jurisoperrate.aspx"));

            var pages = new BLL.JurisRoleInfoBll().GetJurisPage("");
            // Uses the adminlist page and the first button the table returns as the grant to test.
            int adminlist = pages.Single(p => p.pageurl == "adminlist.aspx").id, btn = new BLL.JurisRoleInfoBll().GetPageBtn("").First().id;
            // The roleid query selects the role whose rights are posted; the ticked boxes arrive
            // as pageid and btnid.
            Assert.Contains("保存成功！", InProcessSite.Run("/admin/jurisoperrate.aspx", "roleid=" + id, F("pageid", adminlist.ToString(), "btnid", btn.ToString(), "saveright", "保存权限")));
            string shown = InProcessSite.Run("/admin/jurisoperrate.aspx", "roleid=" + id);
            Assert.Contains("name=\"pageid\" value=\"" + adminlist + "\" checked", shown);
            Assert.Contains("name=\"btnid\" value=\"" + btn + "\" checked", shown);
            // Runs in the site's domain with the role id as argument; an empty page array clears
            // every page grant of the role.
            Assert.True(InProcessSite.Call(r => new BLL.JurisRoleInfoBll().UpRolePage(new int[0], r), id));
            Assert.DoesNotContain("name=\"pageid\" value=\"" + adminlist + "\" checked", InProcessSite.Run("/admin/jurisoperrate.aspx", "roleid=" + id));
            // Grants adminlist alone again for the sign-in check below; the page id and role id
            // travel together in one int[] argument.
            Assert.True(InProcessSite.Call(r => new BLL.JurisRoleInfoBll().UpRolePage(new[] { ((int[])r)[0] }, ((int[])r)[1]), new[] { adminlist, id }));

            // an account given the role opens the granted page and is refused the others
            string name = "adm" + PageForm.Id();
            Assert.True(new BLL.AdminTable().addadmin(name, "pw"));
            int adminId = (int)PageForm.Rows("select id from admintable where administrator=@n", new SqlParameter("@n", name)).Rows[0][0];
            // Assigns the new role as the default admin, before the page is opened as the new
            // account.
            Assert.Contains("修改成功！", InProcessSite.Run("/admin/adminlist.aspx", "", F("adminid", adminId.ToString(), "roleid", id.ToString())));
            Assert.Contains("<td>" + name + "</td>", InProcessSite.Run("/admin/adminlist.aspx", "", null, name));
            // logdata was never granted to this role, so it must be refused.
            Assert.Contains("您无权限访问。", InProcessSite.Run("/admin/logdata.aspx", "", null, name));
        }

        [Fact]
        public void Logdata_filters_the_log_by_text_and_type()
        {
            // The mark ties both log entries to this run, so the filters below see no rows from
            // other runs.
            string mark = "mark" + PageForm.Id();
            BLL.Log.add_log(mark + " member", MODEL.Log.LogType.后台操作会员);
            BLL.Log.add_log(mark + " money", MODEL.Log.LogType.后台财务相关);

            string both = InProcessSite.Run("/admin/logdata.aspx", "username=" + mark);
            Assert.Contains(mark + " member", both);
            Assert.Contains(mark + " money", both);
            // Filtering by type=5 must keep the first entry and drop the second; without a type
            // both appear.
            string members = InProcessSite.Run("/admin/logdata.aspx", "type=5&username=" + mark);
            Assert.Contains(mark + " member", members);
            Assert.DoesNotContain(mark + " money", members);
        }

        [Fact]
        public void Systemseting_saves_the_settings_and_says_so_and_refuses_negative_rates()
        {
            string name = "site" + PageForm.Id();
            // hk_lv set to -1 must be refused with the negative-value message.
            var negative = Site.Post("/admin/systemseting.aspx", PageForm.Get("/admin/systemseting.aspx", "hk_lv", "-1", "submit", "保存")).Body;
            Assert.Contains("填写的参数有负数,请重新填写", negative);

            // the first save may insert the settings row; the second one updates it
            Site.Post("/admin/systemseting.aspx", PageForm.Get("/admin/systemseting.aspx", "webname", "first", "submit", "保存"));
            // The page takes fs_lv1 as a percentage: 1.5 posted is stored as 0.015 and shown back
            // as 1.5, as the next asserts check.
            var saved = Site.Post("/admin/systemseting.aspx", PageForm.Get("/admin/systemseting.aspx", "webname", name, "fs_lv1", "1.5", "submit", "保存")).Body;
            Assert.Contains("更新成功", saved);
            var model = new BLL.SystemSeting().GetEntity();
            Assert.Equal(name, model.webname);
            Assert.Equal(0.015M, model.fs_lv1);
            Assert.Equal("1.5", PageForm.Get("/admin/systemseting.aspx")["fs_lv1"]);

            // A new empty CookieContainer carries no sign-in, so the post must be redirected (302)
            // and webname must keep the saved value.
            var anonymous = Site.Post("/admin/systemseting.aspx", PageForm.Get("/admin/systemseting.aspx", "webname", "anon" + name, "submit", "保存"), new CookieContainer());
            Assert.Equal(302, anonymous.Status);
            Assert.Equal(name, new BLL.SystemSeting().GetEntity().webname);
        }

        [Fact]
        public void Gonggao_saves_the_notice_and_keeps_it_when_the_field_is_empty()
        {
            string text = "notice " + PageForm.Id();
            // HTML is saved first; the plain-text post then replaces it, and the final equality
            // shows the stored notice is exactly that text.
            Assert.Contains("更新成功！", Site.Post("/admin/gonggao.aspx", F("gonggao", "<p>" + text + " <b>html</b></p>")).Body);
            var saved = Site.Post("/admin/gonggao.aspx", F("gonggao", text)).Body;
            Assert.Contains("更新成功！", saved);
            Assert.Contains(text, saved);
            // An empty field must not report an update and must leave the previous notice in
            // place.
            var empty = Site.Post("/admin/gonggao.aspx", F("gonggao", "")).Body;
            Assert.DoesNotContain("更新", empty);
            Assert.Equal(text, BLL.Gonggao.read_gonggao());
        }

        [Fact]
        public void Banned_ips_are_added_edited_and_deleted()
        {
            var r = new Random();
            // Random 10.x addresses with distinct second octets keep the three entries apart from
            // each other and from other runs.
            string ip1 = "10.1." + r.Next(256) + "." + r.Next(256), ip2 = "10.2." + r.Next(256) + "." + r.Next(256), ip3 = "10.3." + r.Next(256) + "." + r.Next(256);
            Assert.Contains("添加成功", InProcessSite.Run("/admin/addbanip.aspx", "", F("ip", ip1)));
            Assert.Contains("添加成功", InProcessSite.Run("/admin/addbanip.aspx", "", F("ip", ip2)));
            Assert.DoesNotContain("添加成功", InProcessSite.Run("/admin/addbanip.aspx", "", F("ip", "")));
            // Looks up a row by exact address; Single throws if that address is missing or listed
            // twice.
            Func<string, string> idOf = ip => new BLL.Ban_ip().read_all().Rows.Cast<DataRow>().Single(x => x["ip"].ToString() == ip)["id"].ToString();

            var list = Site.Get("/admin/baniplist.aspx").Body;
            Assert.Contains("<td>" + ip1 + "</td>", list);
            Assert.Contains("<td>" + ip2 + "</td>", list);

            string id1 = idOf(ip1);
            // Posts the edit with the page's own hidden state; ip1's row then holds ip3, which the
            // list check below confirms.
            Assert.Contains("更新成功", Site.Post("/admin/baniplist.aspx", PageForm.Get("/admin/baniplist.aspx", "id_text", id1, "ip_text", ip3, "btn_edit", "修改")).Body);
            // checkedValue carries the ids of the ticked rows; here only ip2's row is deleted.
            var deleted = Site.Post("/admin/baniplist.aspx", PageForm.Get("/admin/baniplist.aspx", "checkedValue", idOf(ip2), "btn_delete", "删除选中")).Body;
            Assert.Contains("删除成功", deleted);
            var ips = new BLL.Ban_ip().read_all().Rows.Cast<DataRow>().Select(x => x["ip"].ToString()).ToList();
            Assert.Contains(ip3, ips);
            Assert.DoesNotContain(ip1, ips);
            Assert.DoesNotContain(ip2, ips);

            Site.Get("/admin/baniplist.aspx?d=delall");   // a link does not empty the list
            Assert.Contains(ip3, new BLL.Ban_ip().read_all().Rows.Cast<DataRow>().Select(x => x["ip"].ToString()));

            // blacklisting two members bans the addresses of both
            int m1 = TestData.Member(TestData.Unique("bl"), 0), m2 = TestData.Member(TestData.Unique("bl"), 0);
            string ipA = "10.4." + r.Next(256) + "." + r.Next(256), ipB = "10.5." + r.Next(256) + "." + r.Next(256);
            // Both regip and loginip are set, so the ban is expected whichever of the two
            // addresses the blacklist reads.
            TestData.Execute("update usertable set regip=@a, loginip=@a where id=@i", "@a", ipA, "@i", m1);
            TestData.Execute("update usertable set regip=@a, loginip=@a where id=@i", "@a", ipB, "@i", m2);
            // The member ids travel as a comma-separated list, for example "12,13".
            Assert.True(InProcessSite.Call(s => new BLL.AdminUserTable().UpdateAllUser(s, "lh"), m1 + "," + m2));
            var banned = new BLL.Ban_ip().read_all().Rows.Cast<DataRow>().Select(x => x["ip"].ToString()).ToList();
            Assert.Contains(ipA, banned);
            Assert.Contains(ipB, banned);

            Assert.False(InProcessSite.Call(BannedWith, "27.0.0.1"));   // a part of the visitor's address 127.0.0.1
        }

        // Whether a request from 127.0.0.1 counts as banned while the list holds entry.
        static bool BannedWith(string entry)
        {
            var bll = new BLL.Ban_ip();
            bll.addip(entry);
            var saved = System.Web.HttpContext.Current;
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.Hosting.SimpleWorkerRequest("", "", System.IO.TextWriter.Null));
            try { return BLL.Ban_ip.IsBanip(); }
            finally
            {
                System.Web.HttpContext.Current = saved;
                foreach (DataRow row in bll.read_all().Rows)
                    if (row["ip"].ToString() == entry) bll.delone(Convert.ToInt32(row["id"]));
            }
        }

        [Fact]
        public void Deletedatabase_saves_the_days_kept_and_purges_a_table()
        {
            // val5 is the number of days kept; the purge must save 400 into subagent_time and echo
            // it in the field.
            var purge = Site.Post("/admin/deletedatabase.aspx", PageForm.Get("/admin/deletedatabase.aspx", "val5", "400", "btn_val5", "清理")).Body;
            Assert.Contains("数据清理成功", purge);
            Assert.Contains("value=\"400\"", purge);
            Assert.Equal(400, Convert.ToInt32(new BLL.DataBaseDelete().Query().Rows[0]["subagent_time"]));

            var stale = PageForm.Get("/admin/deletedatabase.aspx", "btn_val5", "清理");
            // Without the hidden id the page must refuse the post as stale; an empty val5 gets the
            // same refusal, and the stored 400 stays.
            stale.Remove("id");
            Assert.Contains("页面信息失效，请刷新后重试", Site.Post("/admin/deletedatabase.aspx", stale).Body);
            var empty = Site.Post("/admin/deletedatabase.aspx", PageForm.Get("/admin/deletedatabase.aspx", "val5", "", "btn_val5", "清理"));
            Assert.Contains("页面信息失效，请刷新后重试", empty.Body);
            Assert.Equal(400, Convert.ToInt32(new BLL.DataBaseDelete().Query().Rows[0]["subagent_time"]));
        }

        [Fact]
        public void Default_urls_are_added_made_the_default_and_deleted()
        {
            string pc = "http://pc" + PageForm.Id() + ".example";
            Assert.Contains("添加成功", InProcessSite.Run("/admin/defaulturledit.aspx", "", F("pcurl", pc, "pcimg", "/p.png", "phoneurl", "http://m.example", "phoneimg", "/m.png")));
            string json = Site.Get("/admin/ajax/loadurl.ashx").Body;
            // Reads the new row's id from the JSON by matching its fields in order; an empty group
            // means the row was not listed.
            string id = Regex.Match(json, "\"id\":(\\d+),\"pcimg\":\"/p.png\",\"phoneimg\":\"/m.png\",\"pcurl\":\"" + Regex.Escape(pc)).Groups[1].Value;
            Assert.NotEqual("", id);

            // Makes the new row the default for pc; the query then expects the single default row
            // to hold its URL.
            Assert.Equal("True", Site.Post("/admin/ajax/updefault.ashx", F("type", "true", "type1", "pc", "id", id)).Body);
            Assert.Equal(pc, PageForm.Rows("select pcurl from defaulturl where ifdefault=1").Rows[0][0].ToString());

            // Deleting id 1 must be refused with the error text, while the new row's id deletes
            // and drops out of the list.
            Assert.Equal("操作有误", Site.Post("/admin/ajax/dedefault.ashx", F("id", "1")).Body);
            Assert.Equal("ok", Site.Post("/admin/ajax/dedefault.ashx", F("id", id)).Body);
            Assert.DoesNotContain("\"id\":" + id + ",", Site.Get("/admin/ajax/loadurl.ashx").Body);
        }

        [Fact]
        public void Clearonlineuser_takes_members_idle_for_a_minute_offline()
        {
            string idle = "idle" + PageForm.Id(), active = "busy" + PageForm.Id();
            // Both rows start with online=3; the idle one was last seen ten minutes ago and the
            // busy one now.
            foreach (var (name, ago) in new[] { (idle, -10), (active, 0) })
                Assert.True(DAL.Helper.Execute_Data("insert into usertable(username,online,lastonlinedatetime) values(@u,3,@t)",
                    new SqlParameter("@u", name), new SqlParameter("@t", DateTime.Now.AddMinutes(ago))));

            Assert.Equal(200, Site.Get("/admin/ajax/clearonlineuser.ashx").Status);
            Func<string, int> online = u => Convert.ToInt32(PageForm.Rows("select online from usertable where username=@u", new SqlParameter("@u", u)).Rows[0][0]);
            // The handler must set the idle member to 1 and leave the active one at 3.
            Assert.Equal(1, online(idle));
            Assert.Equal(3, online(active));
        }
    }
}
