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
            string key = r[0], apiUrl = r[1], sn = r[2], url = r[3];

            Assert.StartsWith(apiUrl + "/Api/Login?parameter=", url);
            string parameter = HttpUtility.UrlDecode(url.Substring(url.IndexOf("parameter=") + 10).Replace("&sn=" + sn, ""));
            Assert.NotEqual("", parameter);
            Assert.Equal("platformCode=AG&userName=玩家01&userPassWord=pw&devices=0", BLL.Des.Decode(parameter, key));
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
