using System;
using System.IO;
using System.Web;
using Xunit;

namespace Casino.Tests
{
    public class BllRulesTests
    {
        const string Key = "Tk7#pQ2z";

        [Fact]
        public void Login_request_parameter_is_des_encrypted_with_the_configured_secret_key()
        {
            // Boing reads its settings once from the application's config, so it runs in its own domain with one.
            string config = Path.Combine(Path.GetTempPath(), "bll-rules-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"ApiUrl\" value=\"http://127.0.0.1:18080\"/><add key=\"sn\" value=\"SN1\"/>" +
                "<add key=\"secretKey\" value=\"" + Key + "\"/></appSettings></configuration>");
            var domain = AppDomain.CreateDomain("bll-rules", null, new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(typeof(BLL.Boing).Assembly.Location),
                ConfigurationFile = config
            });
            try
            {
                domain.DoCallBack(BuildLoginUrl);
                string url = (string)domain.GetData("url");

                Assert.StartsWith("http://127.0.0.1:18080/Api/Login?parameter=", url);
                Assert.EndsWith("&sn=SN1", url);
                string parameter = HttpUtility.UrlDecode(url.Substring(url.IndexOf("parameter=") + 10).Replace("&sn=SN1", ""));
                Assert.NotEqual("", parameter);
                Assert.Equal("platformCode=AG&userName=玩家01&userPassWord=pw&devices=0", BLL.Des.Decode(parameter, Key));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        static void BuildLoginUrl()
        {
            AppDomain.CurrentDomain.SetData("url", BLL.Boing.B_Login("AG", "玩家01", 0, "pw")["Data"].ToString());
        }
    }
}
