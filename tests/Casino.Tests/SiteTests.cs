/*
 * End-to-end tests drive the web application through Site and InProcessSite, checking that the
 * login page draws a captcha and refuses a wrong one, that the seeded admin's password is accepted
 * by the business layer, and that admin pages open without a given container but redirect a fresh
 * or forged one. They also check that every menu link in left.aspx names an existing page that
 * renders, and that a query string shaped like SQL injection redirects to a page that loads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    public class SiteTests
    {
        [Fact]
        public void Login_draws_a_captcha_and_refuses_a_wrong_one()
        {
            // The captcha fetch and the login post share this container, so both requests run in
            // one session.
            var session = new CookieContainer();
            var image = Site.Get("/member/ajax/vaildatacode.ashx", session);
            Assert.Equal(200, image.Status);
            // Bytes 0xFF 0xD8 are the JPEG start-of-image marker; the length check rules out an
            // empty or tiny reply.
            Assert.True(image.Data.Length > 100 && image.Data[0] == 0xFF && image.Data[1] == 0xD8, "a JPEG image");

            var reply = Site.Post("/admin/login.aspx", new Dictionary<string, string>
            {
                ["username"] = "admin", ["password"] = "admin888", ["vccode"] = "wrong", ["gcode"] = ""
            }, session);
            // A wrong captcha still answers 200 with the error text in the body rather than
            // redirecting.
            Assert.Equal(200, reply.Status);
            Assert.Contains("验证码错误！", reply.Body);
        }

        [Fact]
        public void Seeded_admin_signs_in_with_its_password_only()
        {
            var bll = new BLL.AdminTable();
            // Calls the business layer directly with no HTTP; a password that differs by one
            // character must fail.
            Assert.True(bll.read_login(new MODEL.AdminTable { Administrator = "admin", Password = "admin888" }));
            Assert.False(bll.read_login(new MODEL.AdminTable { Administrator = "admin", Password = "admin889" }));
        }

        [Fact]
        public void Root_sends_the_admin_home_and_the_home_opens_with_the_admin_cookie()
        {
            Assert.EndsWith("/admin/Home1.aspx", Site.Get("/index.aspx").Location);

            var home = Site.Get("/admin/Home1.aspx");
            Assert.Equal(200, home.Status);
            Assert.Contains("left.aspx", home.Body);
            var left = Site.Get("/admin/left.aspx");
            Assert.Equal(200, left.Status);
            Assert.Contains("adminlist.aspx", left.Body);

            // A new empty container sends no cookies, so the page must redirect to login.
            var anonymous = Site.Get("/admin/left.aspx", new CookieContainer());
            Assert.Equal(302, anonymous.Status);
            Assert.EndsWith("/admin/login.aspx", anonymous.Location);
            // A hand-made cookie named admin is also refused, so the gate checks more than the
            // cookie's presence.
            var forged = new CookieContainer();
            forged.Add(new System.Uri(Site.BaseUrl), new Cookie("admin", "admin", "/"));
            Assert.EndsWith("/admin/login.aspx", Site.Get("/admin/left.aspx", forged).Location);
        }

        [Fact]
        public void Menu_links_pages_that_exist_and_open()
        {
            string admin = Path.Combine(InProcessSite.WebRoot, "admin");
            // Group 1 is the attribute, group 2 the page file, and group 3 an optional query
            // string that the fetch below reuses.
            var entries = Regex.Matches(File.ReadAllText(Path.Combine(admin, "left.aspx")), "(href|formaction|action)=\"([^\"]+\\.aspx)(\\?[^\"]*)?\"").Cast<Match>().ToList();
            var links = entries.Select(m => m.Groups[2].Value).Distinct().ToList();
            Assert.True(links.Count > 50);
            Assert.DoesNotContain(links, l => l.StartsWith("agentflow") || l == "agentuserinoutinfo.aspx");   // reached from agentlist with an agent
            // Comparing with an empty array makes a failure print the missing pages.
            Assert.Equal(new string[0], links.Where(l => !File.Exists(Path.Combine(admin, l))).ToArray());
            // in the session that login gives, each link opens a page with a body; the form's entries take the member name typed into it
            var blank = entries.Where(m => m.Groups[1].Value == "href")
                .Where(m => { var page = InProcessSite.Send("/admin/" + m.Groups[2].Value, m.Groups[3].Value.TrimStart('?')); return page.Status != 200 || page.Body.Length == 0; })
                .Select(m => m.Value);
            // Only href entries are fetched; any that fail or return an empty body are reported by
            // their full matched text.
            Assert.Equal(new string[0], blank.ToArray());
        }

        [Fact]
        public void Sql_keyword_filter_lands_on_a_page_that_exists()
        {
            foreach (var path in new[] { "/index.aspx", "/admin/main.aspx", "/admin/ajax/loadapi.ashx", "/member/ajax/vaildatacode.ashx" })
            {
                // The query decodes to 1 or 1=1; pages and handlers alike must answer with a
                // redirect.
                var reply = Site.Get(path + "?q=1%20or%201=1");
                Assert.Equal(302, reply.Status);
                // Location may be relative, so it is resolved against the requested URL before its
                // path is fetched.
                Assert.Equal(200, Site.Get(new System.Uri(new System.Uri(Site.BaseUrl + path), reply.Location).AbsolutePath).Status);
            }
            Assert.Equal(200, Site.Get("/admin/ajax/loadapi.ashx?q=" + System.Uri.EscapeDataString("free for all")).Status);   // words that merely end in a keyword
        }
    }
}
