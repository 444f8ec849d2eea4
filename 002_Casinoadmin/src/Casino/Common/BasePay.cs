/*
 * Base page for payment pages. Merchant ids, keys and gateway endpoint URLs are read from
 * appSettings. It also offers a lowercase hex MD5 helper and synchronous POST and GET helpers that
 * return the response body as UTF-8 text.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web.UI;

namespace Casino.Common {
    public class BasePay: Page {
        /// <summary>
        /// Each setting is read from configuration on every access and is null when its key is
        /// absent.
        /// </summary>
        public string Key => ConfigurationManager.AppSettings["key"];
        public string merchantid => ConfigurationManager.AppSettings["merchantid"];
        public string Key1 => ConfigurationManager.AppSettings["key1"];
        public string merchantid1 => ConfigurationManager.AppSettings["merchantid1"];

        public string SubmitUrl => ConfigurationManager.AppSettings["SubmitUrl"];

        public string QueryUrl => ConfigurationManager.AppSettings["QueryUrl"];

        public string DiankaSubmitUrl => ConfigurationManager.AppSettings["DiankaSubmitUrl"];

        public string BarCodeSubmitUrl => ConfigurationManager.AppSettings["BarCodeSubmitUrl"];

        public string FastPaySubmitUrl => ConfigurationManager.AppSettings["FastPaySubmitUrl"];

        public string WxBarCodeSubmitUrl => ConfigurationManager.AppSettings["WxBarCodeSubmitUrl"];

        public string FixPaySubmitUrl => ConfigurationManager.AppSettings["FixPaySubmitUrl"];

        /// <summary>
        /// md5 加密
        /// </summary>
        /// <param name="strToEncrypt"></param>
        /// <returns></returns>
        public static string MD5(string strToEncrypt) {
            // The string is hashed as UTF-8 bytes, so non-ASCII text gives a different digest than
            // a single-byte encoding would.
            var bytValue = Encoding.UTF8.GetBytes(strToEncrypt);
            var bytHash = new MD5CryptoServiceProvider().ComputeHash(bytValue);
            var sTemp = "";
            for (var i = 0; i < bytHash.Length; i++) {
                // Each byte becomes two hex digits, with padding for small values: 0x0A gives "a"
                // and then "0a", so the result is always 32 characters.
                sTemp += bytHash[i].ToString("x").PadLeft(2, '0');
            }
            return sTemp.ToLower();
        }

        /// <summary>
        /// Posts the data as a form-urlencoded body and returns the whole response read as UTF-8.
        /// </summary>
        public string HttpPost(string url, string postdata) {
            var webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Method = "POST";
            webRequest.ContentType = "application/x-www-form-urlencoded";
            var bytes = Encoding.UTF8.GetBytes(postdata);
            // ContentLength is the UTF-8 byte count, not the character count, so multibyte
            // characters are counted correctly.
            webRequest.ContentLength = bytes.Length;
            using (Stream stream = webRequest.GetRequestStream()) {
                stream.Write(bytes, 0, bytes.Length);
                stream.Close();
            }
            // GetResponse throws WebException for failing HTTP statuses and timeouts, and nothing
            // here catches it.
            var resp = (HttpWebResponse)webRequest.GetResponse();
            var sr = resp.GetResponseStream();
            var html = "";
            using (var sr2 = new StreamReader(sr, Encoding.UTF8)) {
                html = sr2.ReadToEnd();
                sr2.Close();
                sr.Close();
            }
            return html;
        }

        public string HttpGet(string url, string data) {
            // When url already has a "?", data is appended as given, so the caller must supply the
            // leading "&": "a?x=1" plus "&y=2" gives "a?x=1&y=2".
            string fullurl = url + (url.Contains("?") ? data : "?" + data);
            var request = (HttpWebRequest)WebRequest.Create(fullurl);
            request.ContentType = "text/html; charset=utf-8";
            request.UserAgent =
                "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1;)";
            request.Credentials = CredentialCache.DefaultCredentials;
            request.Method = "GET";
            // The timeout is in milliseconds, so 500000 is 500 seconds.
            request.Timeout = 500000;
            var webResponse = (HttpWebResponse)request.GetResponse();
            var stream = webResponse.GetResponseStream();
            var html = "";
            using (var sr2 = new StreamReader(stream, Encoding.UTF8)) {
                html = sr2.ReadToEnd();
                sr2.Close();
                stream.Close();
            }
            return html;
        }
    }
}
