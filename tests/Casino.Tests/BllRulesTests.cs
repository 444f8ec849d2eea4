/*
 * Checks two BLL rules by running BLL code inside the site's application domain through
 * InProcessSite.Call. The first is that the login URL's parameter, decoded with the configured
 * secret key, gives back the exact login query. The second is that two QR codes made one after the
 * other are written to different files. Each helper handed to Call captures nothing and returns a
 * string array.
 */
using System.Configuration;
using System.Web;
using Xunit;

namespace Casino.Tests
{
    public class BllRulesTests
    {
        [Fact]
        public void Login_request_parameter_is_des_encrypted_with_the_configured_secret_key()
        {
            string[] r = InProcessSite.Call(LoginUrl);
            // The order follows LoginUrl's array: key, API base, sn, then the login reply's Data.
            string key = r[0], apiUrl = r[1], sn = r[2], url = r[3];

            Assert.StartsWith(apiUrl + "/Api/Login?parameter=", url);
            // Takes the text after "parameter=" (10 characters), drops the trailing "&sn=" part
            // and URL-decodes it. For example, "parameter=ab%2B&sn=X" with sn X gives "ab+".
            string parameter = HttpUtility.UrlDecode(url.Substring(url.IndexOf("parameter=") + 10).Replace("&sn=" + sn, ""));
            Assert.NotEqual("", parameter);
            Assert.Equal("platformCode=AG&userName=玩家01&userPassWord=pw&devices=0", BLL.Des.Decode(parameter, key));
        }

        [Fact]
        public void Two_qr_codes_made_together_get_their_own_files()
        {
            var files = InProcessSite.Call(TwoQr);
            Assert.NotEqual(files[0], files[1]);
        }

        static string[] TwoQr()
        {
            HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("", "", System.IO.TextWriter.Null));
            string dir = HttpContext.Current.Server.MapPath("/makecodeimages");
            System.IO.Directory.CreateDirectory(dir);
            try
            {
                var m = new BLL.MakeCodeImage();
                return new[] { m.GetQRCodeBmp("http://a.example/"), m.GetQRCodeBmp("http://b.example/") };
            }
            finally
            {
                // The context is cleared and the folder is removed, so later calls in the same
                // domain start without them.
                HttpContext.Current = null;
                System.IO.Directory.Delete(dir, true);
            }
        }

        // runs in the site's domain, with the site's settings
        static string[] LoginUrl()
        {
            var s = ConfigurationManager.AppSettings;
            string[] settings = { s["secretKey"], s["ApiUrl"], s["sn"] };
            return new[] { settings[0], settings[1], settings[2], BLL.Boing.B_Login("AG", "玩家01", 0, "pw")["Data"].ToString() };
        }
    }
}
