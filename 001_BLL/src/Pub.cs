/*
 * Shared helpers for the business layer. They read one column from the system settings row,
 * compute rebate amounts from a per-game rate setting, read the client address, redirect between
 * desktop and mobile pages, and format amounts as text or HTML. The request helpers read
 * HttpContext.Current, so they work only while a web request is being handled. The numeric
 * formatters parse with Convert.ToSingle and round to two places. When parsing fails they return
 * the exception message instead of a number.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using Newtonsoft.Json;
using MODEL;
using System.Text.RegularExpressions;


namespace BLL
{
    public class Pub
    {
        public int fslv(string amount,short gametype)
        {
            // The rate key is "fs_lv" followed by the game type, so type 2 reads "fs_lv2". An
            // amount of "100" with rate 0.5 gives 50. The int cast truncates toward zero, so 99.9
            // becomes 99.
            float fslv=System.Convert.ToSingle(Get_AppSetting("fs_lv"+gametype.ToString()));
            return (int)(System.Convert.ToSingle(amount) * fslv);
        }

        public int fslv(string amount, string gametype)
        {
            // A null or empty game type returns 0 without reading any setting.
            if (!string.IsNullOrEmpty(gametype))
            {
                float fslv = System.Convert.ToSingle(Get_AppSetting("fs_lv" + gametype));
                return (int)(System.Convert.ToSingle(amount) * fslv);
            }
            return 0;
         
        }

        public static string Get_AppSetting(string keyname)
        {
            try
            {
                SystemSeting rl = new SystemSeting();
                // Every call reloads the settings table and reads the column named keyname from
                // its first row. An unknown column or any other failure returns "".
                DataTable dt = rl.GetModel();
                string value = "";

                if (dt != null)
                {
                    value = dt.Rows[0][keyname].ToString();
                }
                return value;
            }
            catch (Exception err)
            {
                return "";
            }
        }

        /// <summary>
        /// 移动端用语获取访问ip
        /// </summary>
        /// <returns></returns>
        public static string GetIP()
        {
            string ip = "";

            // If the forwarded-for header is present, its first comma-separated entry with spaces
            // removed is used, so "a, b" gives "a". Otherwise the request's remote address is
            // used.
            if (HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] == null || HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] == string.Empty)
                ip = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            else
            {
               string[] ips =  HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Replace(" ", "").Split(',');

               if (ips.Length>0)
                   ip = ips[0];
            }
            return ip;
        }


        public static void GoToOS(bool isMoblie = false)
        {
            string httpStr = string.Format("http://{0}/", HttpContext.Current.Request.Url.Authority);
            //排除本地调试
            if (httpStr.IndexOf("localhost") > -1 || httpStr.IndexOf("127.0.0.1") > -1) { return; }
            string ua = HttpContext.Current.Request.UserAgent;
            // Response.End stops the request here, so a request without a user agent never reaches
            // the redirect checks.
            if (ua == null || ua == "")
            {  //如果空
                HttpContext.Current.Response.End();
            }
            // mth is the mobile site's path segment. A desktop page opened by a matching agent is
            // sent to host + "m", and the original path and query are added only for
            // index.aspx?id= links.
            string mth = "m";
            string uri = HttpContext.Current.Request.Url.PathAndQuery;
            Regex re = new Regex("iPad|iPhone|iPod|Android|ios|Nokia|MeeGo");
            if (isMoblie == false)
            {
                //判断手机
                if (re.IsMatch(ua))
                {
                    //判断参数
                    string murl = httpStr + mth;
                    if (uri.IndexOf("/index.aspx?id=") >= 0)
                        murl += uri;
                    //直接跳转网址
                    HttpContext.Current.Response.Redirect(murl);
                }
            }
            else
            {
                // On the mobile side, a non-matching agent is sent back to the host root. An
                // /m/index.aspx?id= path is kept with "/m/" removed, so "/m/index.aspx?id=5"
                // becomes "index.aspx?id=5" after the trailing slash.
                if (!re.IsMatch(ua))
                {
                    //判断参数
                    string pcurl = httpStr;
                    if (uri.IndexOf("/" + mth + "/index.aspx?id=") >= 0)
                        pcurl += uri.Replace("/" + mth + "/", "");
                    HttpContext.Current.Response.Redirect(pcurl);
                }
            }
        }

        public static string is_index()
        {
            // Only the exact path "/index.aspx" gives "s"; every other path, including "/", gives
            // "n".
            if (HttpContext.Current.Request.Url.AbsolutePath != "/index.aspx")
            {
                return "n";
            }
            else
            {
                return "s";
            }
        }

        ///<summary>
        ///四舍五入保留两位
        ///</summary>
        public string maths(string str)
        {
            try
            {
                // Math.Round defaults to round-half-to-even, and the value is parsed as a float
                // first. For example, "3.14159" gives 3.14.
                double amount = Math.Round(Convert.ToSingle(str), 2);
                return amount.ToString();
            }
            catch (Exception ee)
            {
                return ee.Message;
            }
        }

        public string Repstr(string str)
        {
            // Removes angle brackets, both quote kinds and backslashes, then turns newlines into
            // HTML line breaks, so "a'b" plus a newline becomes "ab<br />". A null string throws.
            str = str.Replace("<", "");
            str = str.Replace(">", "");
            str = str.Replace("'", "");
            str = str.Replace("\"", "");
            str = str.Replace("\\", "");
            str = str.Replace("\n", "<br />");
            return str;
        }
        /// <summary>
        /// (仅用于已结算中奖论金额)
        ///四舍五入保留两位且金额大于等于0赢;小于输
        ///</summary>
        public string zmaths1(string str)
        {
            try
            {
                double amount = Math.Round(Convert.ToSingle(str), 2);
                // Negatives are shown as "输" followed by the absolute value, so -12.5 gives
                // "输12.5". Zero gives "0", and positives get the "赢" prefix, so 8.5 gives "赢8.5".
                if (amount<0)
                {
                    return "输" + (0d - amount).ToString();
                }
                else
                {
                    return amount <= 0 ? "0" : "赢" + amount.ToString();
                    
                }
                
            }
            catch (Exception ee)
            {
                return ee.Message;
            }
        }

        /// <summary>
        /// (仅用于已结算代理网站返点统计)
        ///四舍五入保留两位且金额大于等于0赢蓝色;小于输红色
        ///</summary>
        public string zmaths2(string str)
        {
            try
            {
                double amount = Math.Round(Convert.ToSingle(str), 2);
                if (amount >= 0)
                {
                    // Zero gives a plain "0". Positive amounts are wrapped in blue strong tags and
                    // negatives in red, with the minus sign kept.
                    return amount <= 0 ? "0" : "<strong style='color:blue'>" + amount.ToString() + "</strong>";
                }
                else
                {
                    return "<strong style='color:red'>" + amount.ToString() + "</strong>";
                }
            }
            catch (Exception ee)
            {
                return ee.Message;
            }
        }
    }
}
