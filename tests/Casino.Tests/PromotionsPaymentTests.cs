/*
 * Exercises the promotion (hot) pages, the home popup and side banner images, member applications
 * for promotions, receiving bank accounts, and the payment bank and channel pages. Most requests
 * go over HTTP through Site with forms from PageForm.Get or F, while some pages run in process
 * through InProcessSite. File uploads are built here as multipart bodies whose files all hold the
 * Png bytes. Each test names its rows with a PageForm.Id suffix, then checks the database through
 * BLL classes or SQL and the uploaded files under Images.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    public class PromotionsPaymentTests
    {
        /// <summary>
        /// Shorthand for PageForm.F, used for posts that need no page state.
        /// </summary>
        static Dictionary<string, string> F(params string[] kv) => PageForm.F(kv);

        /// <summary>
        /// The body of every uploaded file; the side banner test compares the saved file with these
        /// bytes.
        /// </summary>
        static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

        /// <summary>POST the fields and one PNG per named file input as multipart/form-data.</summary>
        static Site.Reply Upload(string path, Dictionary<string, string> form, params string[] fileInputs) => UploadAs(".png", path, form, fileInputs);

        /// <summary>As Upload, the files named with the extension ext.</summary>
        static Site.Reply UploadAs(string ext, string path, Dictionary<string, string> form, params string[] fileInputs)
        {
            // Each part is written as the boundary line, a Content-Disposition header, a blank
            // line, then the value and CRLF. A final boundary ending in -- closes the body, and
            // the boundary carries a fresh PageForm.Id.
            string b = "----casino" + PageForm.Id();
            var ms = new MemoryStream();
            // Writes each string as UTF-8, so Chinese field values such as the submit labels reach
            // the page as UTF-8 bytes.
            Action<string> w = s => { var d = Encoding.UTF8.GetBytes(s); ms.Write(d, 0, d.Length); };
            foreach (var kv in form)
                w("--" + b + "\r\nContent-Disposition: form-data; name=\"" + kv.Key + "\"\r\n\r\n" + kv.Value + "\r\n");
            foreach (var f in fileInputs)
            {
                // The file name is the input name plus ext, for example filemobile.png. With ext
                // empty the name has no extension. The content type is image/png whatever ext is,
                // so tests vary only the name.
                w("--" + b + "\r\nContent-Disposition: form-data; name=\"" + f + "\"; filename=\"" + f + ext + "\"\r\nContent-Type: image/png\r\n\r\n");
                ms.Write(Png, 0, Png.Length);
                w("\r\n");
            }
            w("--" + b + "--\r\n");
            // The content type carries the boundary so the site can split the parts.
            return Site.Send("POST", path, ms.ToArray(), "multipart/form-data; boundary=" + b);
        }

        /// <summary>
        /// The folder under the site's web root where saved promotion images are looked for.
        /// </summary>
        static string Images => Path.Combine(InProcessSite.WebRoot, "hot", "images");

        /// <summary>
        /// Inserts a type 1 promotion straight through HotBLL with empty images and wraps title in
        /// h3. The default pc is the text SetHot must restore.
        /// </summary>
        static int NewHot(string typeName, string title, string pc = "<div class=\"hotcontent\">text</div>")
        {
            var id = new BLL.HotBLL().InsertHot(new MODEL.Hot
            {
                Type = 1, TypeName = typeName, Mobileimg = "", Pcimg = "", Pc = pc, Title = "<h3>" + title + "</h3>", Hottime = "<h6>活动时间：today</h6>"
            });
            // InsertHot returns the new id as a string.
            return int.Parse(id);
        }

        /// <summary>
        /// The ?. turns a null table into a null row, which the delete check relies on.
        /// </summary>
        static DataRow Hot(int id) => new BLL.HotBLL().GetHotById(id.ToString())?.Rows[0];

        [Fact]
        public void Hot_lists_disables_orders_and_deletes_promotions()
        {
            string type = "T" + PageForm.Id();
            int a = NewHot(type, "first " + type), b = NewHot(type, "second " + type);
            string list = InProcessSite.Run("/admin/hot.aspx", "", F("searchstr", type));
            Assert.Contains("first " + type, list);
            Assert.Contains("second " + type, list);

            // make ty on the checked ids a,b sets both to status 2.
            Assert.Contains("操作成功！", InProcessSite.Run("/admin/hot.aspx", "", F("checkbox", a + "," + b, "make", "ty")));
            Assert.Equal("2", Hot(a)["status"].ToString());
            Assert.Equal("2", Hot(b)["status"].ToString());

            // sportID lists id,value pairs joined by ^: a gets mobile 7 and b gets 3.
            InProcessSite.Run("/admin/hot.aspx", "", F("make", "px", "sportID", a + ",7^" + b + ",3"));
            Assert.Equal("7", Hot(a)["mobile"].ToString());
            Assert.Equal("3", Hot(b)["mobile"].ToString());

            // make sc deletes only the checked a; b must survive.
            Assert.Contains("操作成功！", InProcessSite.Run("/admin/hot.aspx", "", F("checkbox", a.ToString(), "make", "sc")));
            Assert.Null(Hot(a));
            Assert.NotNull(Hot(b));
        }

        [Fact]
        public void Hotedit_adds_a_promotion_with_its_images_and_wants_a_type()
        {
            string type = "HT" + PageForm.Id();
            Assert.True(new BLL.HotBLL().InsertHotType(new MODEL.HotType { Name = type }));
            // Finds the new type's id by its unique name; Single fails if the name matches none or
            // several.
            string typeId = new BLL.HotBLL().GetHotTypeTable().Rows.Cast<DataRow>().Single(r => r["name"].ToString() == type)["id"].ToString();

            // A missing typeName is refused with the page's message.
            var empty = Upload("/admin/hotedit.aspx", PageForm.Get("/admin/hotedit.aspx", "type", typeId, "typeName", "", "btn_submit", "提交"));
            Assert.Contains("类型名称不能为空！", empty.Body);
            // A post with an empty CookieContainer is answered 302 and, as the count of 0 checks,
            // saves no row.
            var anonymous = Site.Post("/admin/hotedit.aspx", PageForm.Get("/admin/hotedit.aspx", "type", typeId, "typeName", "anon" + type, "btn_submit", "提交"), new System.Net.CookieContainer());
            Assert.Equal(302, anonymous.Status);
            Assert.Equal(0, Convert.ToInt32(PageForm.Rows("select count(*) from hot where typeName=@n", new SqlParameter("@n", "anon" + type)).Rows[0][0]));

            var form = PageForm.Get("/admin/hotedit.aspx", "type", typeId, "typeName", type, "title", "title " + type, "hottime", "all year",
                "pc", "<p>body <b>" + type + "</b></p>", "hotbtnvalues", "0", "hotZCmoney", "8", "btn_submit", "提交");
            // Both file inputs are uploaded; the page reports success and echoes the new row's id
            // in a hotId field.
            var saved = Upload("/admin/hotedit.aspx", form, "filemobile", "filepc").Body;
            Assert.Contains("提交成功！", saved);
            int id = int.Parse(PageForm.Of(saved)["hotId"]);
            var row = Hot(id);
            Assert.Equal(type, row["typeName"].ToString());
            Assert.Equal("<h3>title " + type + "</h3>", row["title"].ToString());
            // hotZCmoney 8 is stored as ZCmoney.
            Assert.Equal(8, Convert.ToInt32(row["ZCmoney"]));
            Assert.Contains("<p>body <b>" + type + "</b></p>", row["pc"].ToString());
            foreach (var col in new[] { "mobileimg", "pcimg" })
            {
                string url = row[col].ToString();
                Assert.StartsWith("http://127.0.0.1:8080/hot/images/hot", url);
                // The file name is the URL's last segment: a URL ending in /abc.png gives abc.png,
                // which must exist in Images.
                Assert.True(File.Exists(Path.Combine(Images, url.Substring(url.LastIndexOf('/') + 1))), url);
            }

            // with the apply button, the new promotion's link carries its own id
            var applying = Upload("/admin/hotedit.aspx", PageForm.Get("/admin/hotedit.aspx", "type", typeId, "typeName", type, "title", "t", "hottime", "x",
                "pc", "apply", "hotbtnvalues", "1", "btn_submit", "提交")).Body;
            int id2 = int.Parse(PageForm.Of(applying)["hotId"]);
            // The apply link uses the id of the row just created, so the page fills it in after
            // the insert.
            Assert.Contains("data-id=\"" + id2 + "\"", Hot(id2)["pc"].ToString());
        }

        [Fact]
        public void Hottypelist_adds_renames_and_deletes_types_and_wants_a_name()
        {
            string name = "HT" + PageForm.Id();
            // An empty name is refused with the prompt; id 0 adds a new type.
            Assert.Contains("请输入类型名称", Site.Post("/admin/hottypelist.aspx", PageForm.Get("/admin/hottypelist.aspx", "txthottypeId", "0", "txthottypeName", "", "editButton", "保存")).Body);
            var added = Site.Post("/admin/hottypelist.aspx", PageForm.Get("/admin/hottypelist.aspx", "txthottypeId", "0", "txthottypeName", name, "editButton", "保存")).Body;
            Assert.Contains("操作成功！", added);
            string id = new BLL.HotBLL().GetHotTypeTable().Rows.Cast<DataRow>().Single(r => r["name"].ToString() == name)["id"].ToString();

            // Posting an existing id renames it, and the list shows the new name.
            Assert.Contains("<td>" + name + "x</td>", Site.Post("/admin/hottypelist.aspx", PageForm.Get("/admin/hottypelist.aspx", "txthottypeId", id, "txthottypeName", name + "x", "editButton", "保存")).Body);
            Assert.Contains("操作成功！", Site.Post("/admin/hottypelist.aspx", F("checkbox", id, "make", "sc")).Body);
            // GetHotTypeTable may give null once no rows are left, so an empty array stands in
            // before searching for the id.
            Assert.DoesNotContain(new BLL.HotBLL().GetHotTypeTable()?.Rows.Cast<DataRow>() ?? new DataRow[0], r => r["id"].ToString() == id);

            // An empty id also adds a type, as the name + e check shows.
            Assert.Contains("操作成功！", Site.Post("/admin/hottypelist.aspx", PageForm.Get("/admin/hottypelist.aspx", "txthottypeId", "", "txthottypeName", name + "e", "editButton", "保存")).Body);
            Assert.Contains(new BLL.HotBLL().GetHotTypeTable().Rows.Cast<DataRow>(), r => r["name"].ToString() == name + "e");
        }

        [Fact]
        public void HotreturnSet_adds_deposit_bonus_tiers_and_counts_them_on_the_promotion()
        {
            string type = "T" + PageForm.Id();
            int hot = NewHot(type, "bonus " + type);
            string path = "/admin/hotreturnSet.aspx?fatherid=" + hot;
            Assert.Contains("bonus " + type, Site.Get(path).Body);
            // Adds two tiers: 100 to 999 paying 10, and 1000 to 9999 paying 150.
            Assert.Contains("新增成功！", Site.Post(path, PageForm.Get(path, "txthotsetId", "0", "txtstort", "1", "txtmin", "100", "txtmax", "999", "txtmoney", "10", "editButton", "保存")).Body);
            var page = Site.Post(path, PageForm.Get(path, "txthotsetId", "0", "txtstort", "2", "txtmin", "1000", "txtmax", "9999", "txtmoney", "150", "editButton", "保存")).Body;
            Assert.Contains("<td>1000</td><td>9999</td><td>150</td>", page);
            // 5000 falls in the second tier, so GetMoney returns 150.
            Assert.Equal(150, new BLL.HotReturnMoney().GetMoney(hot.ToString(), "5000"));
            // CSId on the promotion is expected to equal the number of tiers, 2.
            Assert.Equal(2, Convert.ToInt32(Hot(hot)["CSId"]));
        }

        [Fact]
        public void SetHot_adds_and_removes_the_apply_link_of_a_promotion()
        {
            int hot = NewHot("T" + PageForm.Id(), "apply");
            // type b adds the apply link to pc and answers 1.
            Assert.Equal("1", Site.Post("/admin/ajax/setHot.ashx", F("id", hot.ToString(), "type", "b")).Body);
            Assert.Contains("<a class='hotApplication' data-id='" + hot + "'>申请活动</a>", Hot(hot)["pc"].ToString());
            Assert.Equal("1", Site.Post("/admin/ajax/setHot.ashx", F("id", hot.ToString(), "type", "a")).Body);
            // type a removes it, leaving exactly the pc NewHot stored.
            Assert.Equal("<div class=\"hotcontent\">text</div>", Hot(hot)["pc"].ToString());
            // A second removal, with no link left, answers 2.
            Assert.Equal("2", Site.Post("/admin/ajax/setHot.ashx", F("id", hot.ToString(), "type", "a")).Body);
        }

        [Fact]
        public void Indexhot_saves_the_home_popup_image_and_text()
        {
            string rem = "popup " + PageForm.Id();
            // A .gif file is refused with the mobile image upload failure message.
            Assert.Contains("手机页面图片上传失败！", UploadAs(".gif", "/admin/indexhot.aspx", PageForm.Get("/admin/indexhot.aspx", "mysumbilt", "提交"), "filemobile").Body);
            var page = Upload("/admin/indexhot.aspx", PageForm.Get("/admin/indexhot.aspx", "show", "1", "set_rem", rem, "mysumbilt", "提交"), "filemobile").Body;
            Assert.Contains("提交成功！", page);
            Assert.Contains(rem, page);
            string url = PageForm.Of(page)["image"];
            // The saved popup image's URL is expected to begin with hoti under hot/images, and the
            // file must exist there.
            Assert.StartsWith("http://127.0.0.1:8080/hot/images/hoti", url);
            Assert.True(File.Exists(Path.Combine(Images, url.Substring(url.LastIndexOf('/') + 1))), url);
            // The page reloaded with a GET shows the saved URL.
            Assert.Contains(url, Site.Get("/admin/indexhot.aspx").Body);

            // An upper-case .PNG is accepted, so the extension check ignores case; a name with no
            // extension is refused.
            Assert.Contains("提交成功！", UploadAs(".PNG", "/admin/indexhot.aspx", PageForm.Get("/admin/indexhot.aspx", "mysumbilt", "提交"), "filemobile").Body);
            Assert.Contains("手机页面图片上传失败！", UploadAs("", "/admin/indexhot.aspx", PageForm.Get("/admin/indexhot.aspx", "mysumbilt", "提交"), "filemobile").Body);
            Assert.Equal(302, Site.Post("/admin/indexhot.aspx", PageForm.Get("/admin/indexhot.aspx", "set_rem", "anon" + rem, "mysumbilt", "提交"), new System.Net.CookieContainer()).Status);
            // The post without cookies was answered 302, and its text never shows up on the page.
            Assert.DoesNotContain("anon" + rem, Site.Get("/admin/indexhot.aspx").Body);
        }

        [Fact]
        public void LeftandrightIMG_saves_the_side_banners()
        {
            // Deleting the file first means the later byte comparison proves this post wrote it.
            File.Delete(Path.Combine(Images, "index_left.jpg"));
            var page = Upload("/admin/leftandrightIMG.aspx", PageForm.Get("/admin/leftandrightIMG.aspx", "show", "1", "image_right", "/r.png", "mysumbilt", "提交"), "fileLeft").Body;
            Assert.Contains("提交成功！", page);
            var row = new BLL.LeftAndRightIMG().Query().Rows[0];
            // The left image is stored under the fixed name index_left.jpg although it was posted
            // as a .png.
            Assert.Equal("/hot/images/index_left.jpg", row["img_left"].ToString());
            // img_right is taken as posted from the text field.
            Assert.Equal("/r.png", row["img_right"].ToString());
            Assert.Equal(1, Convert.ToInt32(row["status"]));
            Assert.Equal(Png, File.ReadAllBytes(Path.Combine(Images, "index_left.jpg")));

            Assert.Equal(302, Site.Post("/admin/leftandrightIMG.aspx", PageForm.Get("/admin/leftandrightIMG.aspx", "image_right", "/anon.png", "mysumbilt", "提交"), new System.Net.CookieContainer()).Status);
            // The 302 post without cookies leaves img_right as /r.png.
            Assert.Equal("/r.png", new BLL.LeftAndRightIMG().Query().Rows[0]["img_right"].ToString());
        }

        [Fact]
        public void ApplicationHot_lists_passes_and_refuses_a_members_applications()
        {
            string user = "u" + PageForm.Id();
            TestData.Member(user, 0);
            // Status 1 marks pending applications and status 2 a passed one; all are for 20 under
            // hot type 77.
            foreach (var (rem, status) in new[] { ("wants " + user, 1), ("paid " + user, 2), ("more " + user, 1), ("last " + user, 1) })
                new BLL.ApplicationHotBLL().InsertAppHot(new MODEL.Applicationhot
                {
                    Hotid = 1, Hottype = 77, Hottypename = "deposit", HotRem = rem, Username = user, Myname = "", Myphone = "", Regip = "",
                    Regdatetime = DateTime.Now, Loginip = "", Mybankaddress = "", Applicationmoney = 20, Applicationtime = DateTime.Now,
                    ApplicationStatus = status, ApplicationEXP1 = "", ApplicationEXP2 = "", ApplicationEXP3 = "", ApplicationEXP4 = "",
                    ApplicationEXP5 = "", ApplicationEXP10 = DateTime.Now
                });
            var search = F("searchusername", user, "searchstr", "", "searchtype", "1", "selecthottyep", "77", "timeA", DateTime.Now.ToString("yyyy-MM-dd"),
                "timeB", DateTime.Now.ToString("yyyy-MM-dd"), "pagehidden", "1");
            // searchtype 1 lists only pending applications, so the paid one is missing; searchtype
            // 0 includes it.
            string pending = InProcessSite.Run("/admin/applicationHot.aspx", "", search);
            Assert.Contains("wants " + user, pending);
            Assert.DoesNotContain("paid " + user, pending);
            search["searchtype"] = "0";
            Assert.Contains("paid " + user, InProcessSite.Run("/admin/applicationHot.aspx", "", search));
            // With no hot type chosen (null), GetAppHotList still returns a table.
            Assert.True(InProcessSite.Call(u => new BLL.ApplicationHotBLL().GetAppHotList(50, 1, "1", "", "", null, DateTime.Today, DateTime.Now, u) != null, user));   // no hot type chosen

            Func<string, int> id = rem => Convert.ToInt32(TestData.Scalar("select id from applicationhot where hotRem=@r", "@r", rem + " " + user));
            // Copies the search fields and adds the ids to audit, passtype pass or no, the money
            // and rem.
            Func<string, string, string, string> audit = (ids, passtype, money) => InProcessSite.Run("/admin/applicationHot.aspx", "",
                new Dictionary<string, string>(search) { ["ids"] = ids, ["passtype"] = passtype, ["money"] = money, ["rem"] = "ok" });
            // An empty money passes the applied amount of 20.
            Assert.Contains("审核成功！", audit(id("wants").ToString(), "pass", ""));        // the amount applied for
            Assert.Contains("审核成功！", audit(id("more").ToString(), "pass", "50"));
            Assert.Contains("审核成功！", audit(id("last").ToString(), "no", ""));
            // The balance is 20 + 50 = 70; the refused application adds nothing.
            Assert.Equal(70, TestData.Money(user));
            // Passed applications end at status 2 and the refused one at 3.
            Assert.Equal("2,2,3", string.Join(",", new[] { "wants", "more", "last" }.Select(r => TestData.Scalar("select applicationStatus from applicationhot where id=@i", "@i", id(r)))));
            // Each audit writes a type 5 moneydata row: the passes 20 and 50 with status 1, and
            // the refused 20 with status 2.
            Assert.Equal("20:1,50:1,20:2", string.Join(",", PageForm.Rows("select moneynum, moneystatus from moneydata where username=@u and moneytype=5 order by id", new SqlParameter("@u", user))
                .Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1])));
        }

        [Fact]
        public void BankSet_adds_disables_and_deletes_receiving_accounts_and_wants_a_bank()
        {
            string bank = "B" + PageForm.Id();
            Func<string, string, Dictionary<string, string>> edit = (id, name) => PageForm.Get("/admin/bankSet.aspx", "txtbanktypeid", id, "txtbanktype", name,
                "txtbankid", "6222000011112222", "txtgetpren", "Zhang", "txtbankexinfo", "Main St", "bankstatus", "1", "editButton", "保存");
            // An empty bank name is refused with the prompt.
            Assert.Contains("请输入开户银行", Site.Post("/admin/bankSet.aspx", edit("0", "")).Body);
            Assert.Contains("操作成功！", Site.Post("/admin/bankSet.aspx", edit("0", bank)).Body);
            // Posting the same account twice stores two rows, as the count of 2 below expects.
            Assert.Contains("操作成功！", Site.Post("/admin/bankSet.aspx", edit("0", bank)).Body);

            var rows = PageForm.Rows("select id, status from bankinfo where banktype=@b", new SqlParameter("@b", bank)).Rows;
            Assert.Equal(2, rows.Count);
            string list = Site.Post("/admin/bankSet.aspx", F("searchstr", bank)).Body;
            // The list filtered by bank shows both rows with the account number.
            Assert.Equal(2, Regex.Matches(list, "<td>" + bank + "</td><td>6222000011112222</td>").Count);

            string a = rows[0]["id"].ToString(), b = rows[1]["id"].ToString();
            // make ty sets a to status 0 and make sc deletes b, leaving one disabled row.
            Assert.Contains("操作成功！", Site.Post("/admin/bankSet.aspx", F("checkbox", a, "make", "ty")).Body);
            Assert.Contains("操作成功！", Site.Post("/admin/bankSet.aspx", F("checkbox", b, "make", "sc")).Body);
            var left = PageForm.Rows("select id, status from bankinfo where banktype=@b", new SqlParameter("@b", bank)).Rows;
            Assert.Equal(1, left.Count);
            Assert.Equal(0, Convert.ToInt32(left[0]["status"]));
        }

        [Fact]
        public void Setbankcode_adds_edits_sorts_and_deletes_payment_banks()
        {
            string bank = "PB" + PageForm.Id();
            foreach (var code in new[] { "C1", "C2" })
                Assert.Contains("添加成功", InProcessSite.Run("/admin/setbankcode.aspx", "", F("addbank", "新增银行", "bankname", bank + code, "bankcode", code, "bankimg", "/b.png", "banktype", "1")));
            // Collects each table row that begins with a numeric cell.
            var rows = Regex.Matches(InProcessSite.Run("/admin/setbankcode.aspx"), "<tr><td>\\d+</td>.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).ToList();
            Assert.Contains(rows, r => r.Contains("<td>" + bank + "C1</td>"));
            // The first row has no move-up link and the last no move-down link.
            Assert.DoesNotContain("上移", rows.First());
            Assert.DoesNotContain("下移", rows.Last());

            // Finds this test's banks by name prefix with LIKE, in the order SelectAll returns.
            Func<List<MODEL.paybankinfo>> mine = () => new BLL.PayBankInfoBll().SelectAll("bankName like @n", new SqlParameter("@n", bank + "%"));
            string json = Site.Post("/admin/ajax/loadbank.ashx", F("bankname", bank)).Body;
            Assert.Equal(2, Regex.Matches(json, "\"bankName\":\"" + bank).Count);
            var before = mine();
            int c2 = before.Single(x => x.bankCode == "C2").id;
            Assert.Equal("ok", Site.Post("/admin/ajax/banksort.ashx", F("id", c2.ToString(), "sort", "up")).Body);
            // Moving C2 up puts it before C1.
            Assert.Equal(new[] { "C2", "C1" }, mine().Select(x => x.bankCode).ToArray());
            int first = Convert.ToInt32(TestData.Scalar("select top 1 id from paybankinfo order by bankSort"));
            object sort = TestData.Scalar("select bankSort from paybankinfo where id=@i", "@i", first);
            // Moving the overall first bank by bankSort up still answers ok and leaves its
            // bankSort unchanged.
            Assert.Equal("ok", Site.Post("/admin/ajax/banksort.ashx", F("id", first.ToString(), "sort", "up")).Body);   // already first
            Assert.Equal(sort, TestData.Scalar("select bankSort from paybankinfo where id=@i", "@i", first));

            // An empty bankname answers 0.
            Assert.Equal("0", Site.Post("/admin/ajax/updatebankinfo.ashx", F("id", c2.ToString(), "bankname", "", "bankcode", "C2", "bankimg", "", "banktype", "1", "isenable", "1")).Body);
            Assert.Equal("1", Site.Post("/admin/ajax/updatebankinfo.ashx", F("id", c2.ToString(), "bankname", bank + "C2x", "bankcode", "C2X", "bankimg", "", "banktype", "2", "isenable", "0")).Body);
            // The post without cookies is answered 302, and the edited row keeps the values of the
            // accepted post.
            Assert.Equal(302, Site.Post("/admin/ajax/updatebankinfo.ashx", F("id", c2.ToString(), "bankname", "x", "bankcode", "X", "bankimg", "", "banktype", "1", "isenable", "1"), new System.Net.CookieContainer()).Status);
            var edited = mine().Single(x => x.id == c2);
            Assert.Equal(new object[] { bank + "C2x", "C2X", 2, 0 }, new object[] { edited.bankName, edited.bankCode, edited.bankType, edited.isEnable });

            Assert.Equal("1", Site.Post("/admin/ajax/deletebankinfo.ashx", F("id", c2.ToString())).Body);
            // Deleting C2 leaves only C1 of this test's banks.
            Assert.Equal(new[] { "C1" }, mine().Select(x => x.bankCode).ToArray());
        }

        [Fact]
        public void Setbankcode_adds_edits_enables_links_banks_to_and_deletes_payment_channels()
        {
            string pay = "P" + PageForm.Id();
            var fields = F("name", pay, "code", "M1", "key", "K1", "payurl", "http://pay.example/go", "order", "N", "tburl", "http://r.example", "yburl", "http://n.example", "port", "1");
            var add = new Dictionary<string, string>(fields) { ["addpay"] = "新增通道" };
            Assert.Contains("添加成功", InProcessSite.Run("/admin/setbankcode.aspx", "", add));
            string json = Site.Post("/admin/ajax/loadpay.ashx", F("payname", pay)).Body;
            // Takes the id from the loadpay JSON, which must list id, isEnable 1 and payName in
            // that order. An empty match means the channel was not found.
            string id = Regex.Match(json, "\"id\":(\\d+),\"isEnable\":1,\"payName\":\"" + pay + "\"").Groups[1].Value;
            Assert.NotEqual("", id);

            fields["id"] = id;
            fields["key"] = "";
            // An empty key answers 0; with K2 the update answers 1.
            Assert.Equal("0", Site.Post("/admin/ajax/updatepay.ashx", fields).Body);
            fields["key"] = "K2";
            Assert.Equal("1", Site.Post("/admin/ajax/updatepay.ashx", fields).Body);
            Assert.Equal("1", Site.Post("/admin/ajax/upisenable.ashx", F("id", id, "isEnable", "0")).Body);
            var anonymous = new System.Net.CookieContainer();
            // Both posts without cookies are answered 302 and leave key K2 and isEnable 0, as the
            // next check shows.
            Assert.Equal(302, Site.Post("/admin/ajax/updatepay.ashx", new Dictionary<string, string>(fields) { ["key"] = "K3" }, anonymous).Status);
            Assert.Equal(302, Site.Post("/admin/ajax/upisenable.ashx", F("id", id, "isEnable", "1"), anonymous).Status);
            Assert.Contains("\"isEnable\":0,\"payName\":\"" + pay + "\",\"payCode\":\"M1\",\"payKey\":\"K2\"", Site.Post("/admin/ajax/loadpay.ashx", F("payname", pay)).Body);

            string bank = "PB" + PageForm.Id();
            new BLL.PayBankInfoBll().Add(new MODEL.paybankinfo { bankName = bank, bankCode = "X", bankImg = "", bankType = 1 });
            int bankId = new BLL.PayBankInfoBll().SelectAll("bankName=@n", new SqlParameter("@n", bank)).Single().id;
            // banks holds bank id, name and code in the form id|name!code; here ICBC-NET becomes
            // the channel's code for that bank.
            Assert.Equal("1", Site.Post("/admin/ajax/updatebanks.ashx", F("id", id, "banks", bankId + "|" + bank + "!ICBC-NET")).Body);
            Assert.Contains("\"bankCode\":\"ICBC-NET\"", Site.Post("/admin/ajax/loadbankinfoid.ashx", F("id", id)).Body);
            Assert.Contains("\"payBanks\":\"" + bank + "\"", Site.Post("/admin/ajax/loadpay.ashx", F("payname", pay)).Body);
            // A code containing | is answered 0 and the stored code stays ICBC-NET.
            Assert.Equal("0", Site.Post("/admin/ajax/updatebanks.ashx", F("id", id, "banks", bankId + "|" + bank + "!NEW|CODE")).Body);
            Assert.Contains("\"bankCode\":\"ICBC-NET\"", Site.Post("/admin/ajax/loadbankinfoid.ashx", F("id", id)).Body);

            Assert.Equal("1", Site.Post("/admin/ajax/deletepay.ashx", F("id", id)).Body);
            // After deletion, loadpay no longer lists the channel.
            Assert.DoesNotContain(pay, Site.Post("/admin/ajax/loadpay.ashx", F("payname", pay)).Body);
        }
    }
}
