/*
 * Every platform call goes through Request, which fills a key=value template with the arguments,
 * DES-encodes it with the configured secretKey, URL-encodes the result and sends it as a GET to
 * {ApiUrl}/Api/{name} with the sn merchant number appended. The public methods differ only in the
 * endpoint name, the template and the values they pass, and they return the response body
 * unchanged. A failed request does not throw to the caller. Instead it comes back as a small JSON
 * object with code -1, so both outcomes are JSON text.
 */
using BLL;
using MODEL;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace BiService
{
    /// <summary>
    /// 游戏平台接口：GET {apiUrl}/Api/名称?parameter=DES(参数)&amp;sn=商户号，返回平台的原始JSON
    /// </summary>
    public class BoingService
    {
        /// <summary>
        /// The settings are read once per application domain, when the class is first used; a
        /// missing key leaves the field null.
        /// </summary>
        public static string sn = ConfigurationManager.AppSettings["sn"];
        public static string apiUrl = ConfigurationManager.AppSettings["ApiUrl"];
        private static string desKey = ConfigurationManager.AppSettings["secretKey"];
        /// <summary>
        /// Milliseconds, used both for the wait on GetResponse and for each read of the response
        /// stream.
        /// </summary>
        private static int timeout = 12000;

        public static string Encode(string decryptString, string encryptKey)
        {
            return Des.Encode(decryptString, encryptKey);
        }

        /// <summary>
        /// 时间转Unix时间戳(秒)
        /// </summary>
        public static long ConvertToUnixOfTime(DateTime time)
        {
            // ToUniversalTime treats Local and Unspecified values as local time, and the cast
            // drops fractional seconds, so 1970-01-01 00:01:40.9 UTC gives 100.
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// 请求平台接口，失败时返回错误JSON(code=-1)
        /// </summary>
        private static string Request(string name, string format, params object[] args)
        {
            // Values are placed into the pairs unescaped before encryption, so they must not
            // contain & or =. Only the whole encrypted blob is URL-encoded, and sn is appended as
            // it is.
            string url = string.Format("{0}/Api/{1}?parameter={2}&sn={3}", apiUrl, name,
                HttpUtility.UrlEncode(Encode(string.Format(format, args), desKey)), sn);
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                // GetResponse throws a WebException for error status codes as well as for
                // timeouts, so any non-success reply ends in the catch below and the platform's
                // own body is not returned.
                using (WebResponse wr = request.GetResponse())
                using (StreamReader sr = new StreamReader(wr.GetResponseStream(), Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                // Both code and Code are set to -1, and the exception message goes into both
                // message and data, so a caller reading either key spelling sees the failure.
                JObject err = new JObject();
                err["code"] = -1;
                err["Code"] = -1;
                err["message"] = e.Message;
                err["data"] = e.Message;
                return err.ToString(Formatting.None);
            }
        }

        public static string Register(string platformCode, string userName, string userPassWord, int userType)
        {
            return Request("Register", "platformCode={0}&userName={1}&userPassWord={2}&userType={3}", platformCode, userName, userPassWord, userType);
        }

        public static string GetUserBalance(int walletType, string platformCode, string userName)
        {
            return Request("GetBalance", "walletType={0}&platformCode={1}&userName={2}", walletType, platformCode, userName);
        }

        public static string GetBalanceAll(string userName)
        {
            return Request("GetBalanceAll", "userName={0}", userName);
        }

        public static string PlatformBalance(string userName)
        {
            return Request("PlatformBalance", "userName={0}", userName);
        }

        public static string BusinessBalance()
        {
            return Request("BusinessBalance", "timeStamp={0}", ConvertToUnixOfTime(DateTime.Now));
        }

        public static string Transfer(int walletType, string platformCode, string userName, string userPassWord, string type, float credit, string orderNo)
        {
            // credit is a float formatted by string.Format with the thread's current culture, so
            // its text (for example 12.5) follows that culture's decimal separator and float
            // precision.
            return Request("Transfer", "walletType={0}&platformCode={1}&userName={2}&userPassWord={3}&type={4}&credit={5}&orderNo={6}",
                walletType, platformCode, userName, userPassWord, type, credit, orderNo);
        }

        public static string OneTouchTransfer(string userName, string userPassWord)
        {
            return Request("OneTouchTransfer", "userName={0}&userPassWord={1}", userName, userPassWord);
        }

        public static string walletTransfer(string userName, string type, int amount, string orderNo)
        {
            return Request("WalletTransfer", "userName={0}&type={1}&amount={2}&orderNo={3}", userName, type, amount, orderNo);
        }

        public static string refreshQuota()
        {
            return Request("RefreshQuota", "timeStamp={0}", ConvertToUnixOfTime(DateTime.Now));
        }

        public static string getRechargeConfig(string currency)
        {
            return Request("GetRechargeConfig", "currency={0}", currency);
        }

        public static string merchantRecharge(MerchantRecharge m)
        {
            return Request("MerchantRecharge", "currency={0}&balance={1}&platType={2}&coinNetwork={3}", m.currency, m.balance, m.platType, m.coinNetwork);
        }

        public static string GetLoginURL(string platformCode, string userName, string userPassWord, string gameType, string gameName, string gameId, int userType, int isMobile, int isFree, int money)
        {
            return Request("GetLoginURL", "platformCode={0}&userName={1}&userPassWord={2}&gameType={3}&gameName={4}&gameId={5}&userType={6}&isMobile={7}&isFree={8}&money={9}",
                platformCode, userName, userPassWord, gameType, gameName, gameId, userType, isMobile, isFree, money);
        }

        /// <summary>
        /// startTime and endTime are passed through as strings, unlike GetMerchantReport below,
        /// which converts DateTime values to Unix seconds and uses capitalised parameter names.
        /// </summary>
        public static string GetMerchantReportAll(int syncType, string startTime, string endTime, int pageIndex, int pageSize)
        {
            return Request("GetMerchantReportAll", "syncType={0}&startTime={1}&endTime={2}&pageIndex={3}&pageSize={4}", syncType, startTime, endTime, pageIndex, pageSize);
        }

        public static string GetMerchantReport(string platformCode, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            return Request("GetMerchantReport", "platformCode={0}&StartTime={1}&EndTime={2}&PageIndex={3}&PageSize={4}",
                platformCode, ConvertToUnixOfTime(start), ConvertToUnixOfTime(end), pageIndex, pageSize);
        }
    }
}
