/*
 * Wraps the Boing game API for the business layer: account registration, balances, fund transfers,
 * login URLs, bet-record paging and merchant recharge. Most operations first copy sn and ApiUrl
 * from configuration into BoingService's static fields through SetParameter or SetBetParameter.
 * They then call a BoingService method and turn its JSON reply, through ParseObject, into an
 * object with Success, Code, statusCode and Data. Other calls build the request URL here: a plain
 * query string goes through Des.Encode or BoingService.Encode with desKey, is URL-encoded as the
 * parameter value, and is followed by the merchant sn in clear. The record-paging methods hold one
 * shared lock while they fetch and merge pages, and the helpers at the bottom convert between
 * local DateTime values and the Unix-second numbers used in requests.
 */
using BiService;
using MODEL;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace BLL
{
    /// <summary>
    /// BoingAPI接口
    /// </summary>
    public class Boing
    {
        private static void Main(string[] args)
        {
            
        }


        /// <summary>
        /// 从配置文件中加载
        /// </summary>
        private static string ApiUrl = ConfigurationManager.AppSettings["ApiUrl"];
        private static string sn = ConfigurationManager.AppSettings["sn"];
        private static string secretKey = ConfigurationManager.AppSettings["secretKey"];

        private static string urlRecord = "/v1/user/record";
        /// <summary>
        /// Copies ApiUrl. Static field initializers run in textual order, so this line and desKey
        /// must stay below the configuration reads; moved above them, they would capture null.
        /// </summary>
        private static string ApiBetUrl = ApiUrl;

        private static string desKey = secretKey;

        /// <summary>
        /// Shared by getRecordAll and B_betRecord, so only one of their paging loops runs at a time
        /// across threads; no other method here takes it.
        /// </summary>
        private static object thisLock = new object();

        /// <summary>
        /// 设置参数
        /// </summary>
        public static void SetParameter()
        {
            // Each BoingService-backed wrapper below calls this first so the service's static sn
            // and apiUrl hold the configured values; being static, the assignment is seen by every
            // caller in the process.
            BoingService.sn = sn;
            BoingService.apiUrl = ApiUrl;
        }
        /// <summary>
        ///设置参数
        /// </summary>
        public static void SetBetParameter()
        {
            // Sets only sn and leaves BoingService.apiUrl at whatever was last assigned to it.
            BoingService.sn = sn;
        }
        /// <summary>
        /// 获取商户投注记录
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页数</param>
        /// <returns></returns>
        public static string GetMerchantReport(string platformCode, string startTime, string endTime, int pageIndex = 1, string pageSize = "50")
        {
            string urlRecordPost = string.Format("{0}/v1/user/record", ApiBetUrl);
            // The plain query carries the filters, page and current Unix seconds. It is passed
            // through Des.Encode with desKey and URL-encoded so the output travels intact as one
            // query value, and sn is appended unencoded.
            string paramRecordStr = string.Format("{0}?parameter={1}&sn={2}", urlRecordPost,
                HttpUtility.UrlEncode(Des.Encode(string.Format("platformCode={0}&StartTime={1}&EndTime={2}&TimeStamp ={3}&PageIndex={4}&PageSize ={5}",
                platformCode, startTime, endTime, ConvertDateTimeInt(), pageIndex, pageSize), desKey)), sn);
            // startTime must be Unix seconds as text. double.Parse throws FormatException
            // otherwise, and this method has no catch, so the error reaches the caller.
            DateTime logTime = ConvertIntDateTime(double.Parse(startTime));
            // The log entry records the full request URL and page; its third argument is the start
            // time formatted with hyphens in place of colons.
            LogHelper.ServiceWriteLog(paramRecordStr + string.Format("  页面:{0}", pageIndex), platformCode, logTime.ToString("yyyy-MM-dd HH-mm-ss"));
            // Must run before the BoingService call below so that BoingService.sn is set.
            SetBetParameter();
            DateTime sDateTime = ConvertIntDateTime(double.Parse(startTime));
            DateTime eDateTime = ConvertIntDateTime(double.Parse(endTime));
            BoingService.GetMerchantReport(platformCode, sDateTime, eDateTime, pageIndex, Convert.ToInt32(pageSize));
            // Returns the raw body of the GET request; callers parse it with StringToJson.
            return UtilsHelper.HttpGet(paramRecordStr);
        }

        /// <summary>
        /// 获取商户投注记录
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页数</param>
        /// <returns></returns>
        public static JObject getRecordAll(int syncType, string startTime, string endTime,string pageIndex,string pageSize)
        {
            // Starts as a failure envelope (Success false, Code -1, zero counts, empty Data.list),
            // so the early return and the catch path hand back the same shape.
            JObject retJson = new JObject();
            retJson["Success"] = false;
            retJson["Code"] = -1;
            retJson["TotalCount"] = 0;
            retJson["PageCount"] = 0;
            retJson["Data"] = new JObject();
            retJson["Data"]["list"] = new JObject();
            retJson["message"] = "";


            try
            {
                lock (thisLock)
                {
                    // pageIndex and pageSize arrive as strings. An int.Parse failure throws inside
                    // the try and becomes a failure envelope carrying the exception message.
                    string result = GetMerchantReportAll(syncType, startTime, endTime, int.Parse(pageIndex), pageSize);
                    JObject json = StringToJson(result);
                    // 10000 is the success code, as in ParseObject. Any other code returns the
                    // failure envelope with the service's message copied in.
                    if (int.Parse(json["code"].ToString()) == 10000)
                    {
                        List<JToken> retList = json["data"]["list"].ToList();
                        int totalCount = int.Parse(json["data"]["total"].ToString());
                        int syscPageSize = int.Parse(pageSize);
                        // Ceiling division. With total 120 and pageSize 50, 120 % 50 = 20, so 120
                        // / 50 + 1 = 3 pages; a total of 100 gives exactly 2. A pageSize of 0
                        // throws DivideByZeroException, which the catch below handles.
                        int totalPage = (totalCount % syscPageSize == 0) ? totalCount / syscPageSize : (totalCount / syscPageSize) + 1;
                        // i + 1 fetches pages 2 through totalPage and appends each page's list to
                        // the first; with 3 pages, i takes 1 and 2. With totalCount 0 or a single
                        // page, the loop does not run.
                        for (int i = 1; i < totalPage; i++)
                        {
                            result = GetMerchantReportAll(syncType, startTime, endTime, i + 1, pageSize);
                            json = StringToJson(result);
                            retList.AddRange(json["data"]["list"].ToList());
                        }

                        // The merged tokens are serialised and wrapped as {data:[...]}, which
                        // Json.NET parses despite the unquoted name. If parsing fails,
                        // StringToJson hands back the last page's json, so Data would hold that
                        // page's data instead.
                        string listJson=  ObjectToJson(retList);
                        listJson  = "{data:" + listJson + "}";
                         json = StringToJson(listJson, json);

		                // The success envelope reports the service's total and the computed page
		                // count, and Data becomes the merged array.
		                retJson["Success"] = true;
                        retJson["Code"] =0;
                        retJson["TotalCount"] = totalCount;
                        retJson["PageCount"] = totalPage;
                        retJson["Data"] = json["data"];

                        LogHelper.ServiceWriteLog(startTime, endTime, "Log");
                        LogHelper.ServiceWriteLog(retJson.ToString(), endTime, "Log");
                        Console.WriteLine(retJson.ToString());
                    }
                    else
                    {
                        retJson["message"] = json["message"];
                        return retJson;
                    }

                }
            }
            catch (Exception e)
            {
                // Any exception here (bad numbers, a missing key, or null json from an empty
                // reply) ends as Success false with the exception text, which is also logged.
                retJson["Success"] = false;
                retJson["message"] = e.Message;
                LogHelper.ServiceWriteLog(e.Message, endTime, "Log");
                return retJson;
            }

            return retJson;
        }


        /// <summary>
        /// 获取商户投注记录
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页数</param>
        /// <returns></returns>
        public static string GetMerchantReportAll(int syncType, string startTime, string endTime, int pageIndex = 1, string pageSize = "50")
        {
            return BoingService.GetMerchantReportAll(syncType, startTime, endTime, pageIndex, Convert.ToInt32(pageSize));
        }


        /// <summary>
        /// 对象转换为Json字符串(Newtonsoft.Json)
        /// </summary>
        /// <param name="o">要转换的对象</param>
        /// <returns>Json字符串</returns>
        public static string ObjectToJson(object o, bool isformatting = false)
        {
            //创建Json序列化设置
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Null members are left out of the output rather than written as null.
            settings.NullValueHandling = NullValueHandling.Ignore; //空值处理：忽略
            //设置Json日期字符串格式
            settings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
            string strJson = JsonConvert.SerializeObject(o, isformatting ? Formatting.Indented : Formatting.None, settings);
            // Json.NET escapes line breaks inside string values, so only the layout newlines from
            // Formatting.Indented are removed here. Indentation spaces remain, and the result
            // stays on one line.
            return strJson.Replace("\r", "").Replace("\n", "");
        }
		
        /// <summary>
        /// 商户投注记录已弃用
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="platformCode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="timeStamp"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static JObject B_betRecord(
             string platformCode = "AG",
             string startTime = "demo123",
             string endTime = "a123456",
             string timeStamp = "",
             string pageIndex = "0",
             string pageSize = "50")
        {
            // Same failure-first envelope as getRecordAll, but with Data.Records in place of
            // Data.list.
            JObject retJson = new JObject();
            retJson["Success"] = false;
            retJson["Code"] = -1;
            retJson["TotalCount"] = 0;
            retJson["PageCount"] = 0;
            retJson["Data"] = new JObject();
            retJson["Data"]["Records"] = new JObject();

            // Parsed before the try, so a non-numeric startTime or endTime throws FormatException
            // straight to the caller instead of producing the failure envelope.
            DateTime sDateTime = ConvertIntDateTime(double.Parse(startTime));
            DateTime eDateTime = ConvertIntDateTime(double.Parse(endTime));

            try
            {
                lock (thisLock)
                {
                    // This reply is read with data as an array and TotalCount at the top level,
                    // unlike the data.list and data.total shape used in getRecordAll.
                    string result = GetMerchantReport(platformCode, startTime, endTime, int.Parse(pageIndex), pageSize);

                    JObject json = StringToJson(result);

                    List<JToken> retList = json["data"].ToList();
                    int totalCount = int.Parse(json["TotalCount"].ToString());
                    // Ceiling division by 50. For example, TotalCount 101 gives 101 % 50 = 1, so
                    // 101 / 50 + 1 = 3 pages.
                    int totalPage = (totalCount % 50 == 0) ? totalCount / 50 : (totalCount / 50) + 1;
                    // Pages 2 through totalPage are fetched in order and appended after the first
                    // page's records.
                    for (int i = 2; i <= totalPage; i++)
                    {

                        result = GetMerchantReport(platformCode, startTime, endTime, i, pageSize);
                        json = StringToJson(result);
                        retList.AddRange(json["data"].ToList());
                    }

                    // Same {data:...} wrapping as getRecordAll. If parsing fails, the last page's
                    // json is used as the fallback.
                    string listJson=  ObjectToJson(retList);
                    listJson = "{data:" + listJson + "}";
                    json = StringToJson(listJson, json);
                    retJson["Success"] = true;
                    retJson["Code"] = 0;
                    retJson["TotalCount"] = totalCount;
                    retJson["PageCount"] = totalPage;
                    retJson["Data"] = json["data"];
                    LogHelper.ServiceWriteLog(sDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "===" + eDateTime.ToString("yyyy-MM-dd HH:mm:ss"), platformCode, sDateTime.ToString("yyyy-MM-dd HH-mm-ss"));

                    LogHelper.ServiceWriteLog(retJson.ToString(), platformCode, sDateTime.ToString("yyyy-MM-dd HH-mm-ss"));
                    Console.WriteLine(retJson.ToString());
                }
            }
            catch (Exception e) {
                // Only Success is reset. The exception is logged under platformCode and the start
                // time, and the envelope is returned with Code still -1 from initialisation.
                retJson["Success"] = false;
                LogHelper.ServiceWriteLog(e.Message, platformCode, sDateTime.ToString("yyyy-MM-dd HH-mm-ss"));

                return retJson;
            }
            
            return retJson;
        }

        /// <summary>
        /// 封装返回游戏记录数据-已弃用
        /// </summary>
        /// <param name="platformCode"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private static JObject toGameData(string platformCode = "AG", JToken data = null)
        {
            JObject json = new JObject();
            // Only AG data is mapped; null data or any other platform returns an empty object.
            if (data != null && platformCode == "AG")
            {
                // Each element must be a JObject, or the cast throws InvalidCastException. Every
                // pass writes the same keys of the one result object.
                foreach (JObject token in data)
                {
                    json["BillNo"] = token["betOrderNo"];
                    json["GameType"] = token["gameCode"];
                    json["BetAmount"] = token["betAmount"];
                    json["BetTime"] = token["transactionTime"];
                    json["NetAmount"] = token["netPnl"];
                    json["ValidBetAmount"] = token["validBetAmount"];
                    json["PlatformType"] = token["platformType"];
                    json["PlayerName"] = token["username"];
                    json["TableCode"] = token["tableCode"];
                }
            }
            return json;
        }

        /// <summary>
        /// 注册用户
        /// </summary>
        /// <returns></returns>
        public static JObject B_Register(string platformCode = "AG",
        string userName = "demo123",
        string userPassWord = "a123456")
        {
            // Configures BoingService first. The reply goes through ParseObject, which yields null
            // when the reply is unreadable or lacks a numeric code.
            SetParameter();
            string data = BoingService.Register(platformCode, userName, userPassWord, 3);
            return ParseObject("Register", data);
        }

        /// <summary>
        /// 获取余额(全部)
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns></returns>
        public static JObject GetBalanceAll(string userName)
        {
            // Parses directly with JObject.Parse, so an empty or malformed reply throws rather
            // than returning null as StringToJson would.
            return JObject.Parse(BoingService.GetBalanceAll(userName));
        }

        

        /// <summary>
        /// 获取余额
        /// </summary>
        /// <param name="platformCode">平台编码</param>
        /// <param name="userName">用户名</param>
        /// <returns></returns>
        public static JObject B_Balance(int walletType,
        string platformCode = "AG",
        string userName = "demo123")
        {
            SetParameter();
            // walletType is passed through unchanged, and the reply is normalised by ParseObject
            // like the other wrappers.
            string data = BoingService.GetUserBalance(walletType, platformCode, userName);
            return ParseObject("Balance", data);
        }

        /// <summary>
        /// 查询其它所有游戏平台余额
        /// </summary>
        /// <param name="name">用户名</param>
        /// <returns></returns>
        public static JObject BI_PlatformBalance(string name)
        {
            SetParameter();
            // Like GetBalanceAll, this parses with JObject.Parse, so a bad reply throws instead of
            // yielding null.
            return JObject.Parse(BoingService.PlatformBalance(name));
        }

        /// <summary>
        /// 额度变化记录列表
        /// </summary>
        /// <param name="platformCode">平台编码</param>
        /// <param name="start">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <returns></returns>
        public static JObject B_CreditChangeRecordList(string platformCode, DateTime start, DateTime end)
        {
            // Unlike the BoingService-backed calls, this builds the request here against ApiUrl.
            // It sends start and end as Unix seconds from ConvertDateTimeInt(DateTime), plus the
            // current timestamp.
            string urlCreditChangeRecord = string.Format("{0}/Api/CreditChangeRecordList", ApiUrl);

            string paramCreditChange = string.Format("{0}?parameter={1}&sn={2}", urlCreditChangeRecord, HttpUtility.UrlEncode(Des.Encode(string.Format("platformCode={0}&StartTime={1}&EndTime={2}&TimeStamp ={3}",
                platformCode, ConvertDateTimeInt(start), ConvertDateTimeInt(end), ConvertDateTimeInt()), desKey)), sn);


            string result = UtilsHelper.HttpGet(paramCreditChange);
            // Returns null for an empty reply or one that is not a JSON object.
            return StringToJson(result);
        }

        /// <summary>
        /// 余额
        /// </summary>
        public JObject total_balances()
        {
            // This is an instance method, unlike its neighbours, so it needs a Boing instance;
            // otherwise it follows the same SetParameter, call and ParseObject sequence.
            SetParameter();
            string data = BoingService.BusinessBalance();
            return ParseObject("BusinessBalance", data);
        }



        /// <summary>
        /// 获取用户登录网址
        /// </summary>
        /// <param name="GameType">游戏类型（1：视讯（AG/OG/MG） 2：电子（AG/MG） 5：捕鱼（AG）3：体育（AG） 6：彩票（AG） 7：棋牌（AG） 9：香港彩（BB））</param>
        /// <param name="isMobile">是否移动端登录 如果为1，则为移动端</param>
        /// <param name="platformCode">平台编码</param>
        /// <param name="userName">用户名</param>
        /// <param name="userPassWord">密码</param>
        /// <returns></returns>
        public static JObject B_Login1(string GameType,
            string gameName,
            string gameId,
            int isFree,
            int money,
        string platformCode = "AG",
        string userName = "demo123",
        int isMobile = 0,
        string userPassWord = "a123456")
        {
            string urlLoginPost = string.Format("{0}/Api/Login", ApiUrl);
            // The default payload carries platform, credentials, timestamp, device flag and game
            // selection, encoded with BoingService.Encode under desKey.
            string paramLoginStr = string.Format("{0}?parameter={1}&sn={2}", urlLoginPost,
                HttpUtility.UrlEncode(BoingService.Encode(string.Format("platformCode={0}&userName={1}&userPassWord={2}&TimeStamp={3}&devices={4}&gameId={5}&gameName={6}&GameType={7}",
                platformCode, userName, userPassWord, ConvertDateTimeInt(), isMobile,
                gameId, gameName, GameType), desKey)), sn);

            // The try-play marker in platformCode swaps the payload for a fixed AG account
            // password and userType=4. It also forces isFree to 0, so the else branch below
            // returns this URL.
            if (platformCode == "ag/tryplay.aspx")
            {
                 isFree = 0;
                 paramLoginStr = string.Format("{0}?parameter={1}&sn={2}", urlLoginPost,
                    HttpUtility.UrlEncode(BoingService.Encode(string.Format("platformCode=AG&userName={0}&userPassWord=a123456&TimeStamp={1}&devices={2}&gameId={3}&gameName={4}&GameType={5}&userType=4",
                    userName, ConvertDateTimeInt(), isMobile,
                    gameId, gameName, GameType), desKey)), sn);
            }

            // With isFree 1, the login goes through BoingService.GetLoginURL instead, passing
            // money and isFree, and that reply is mapped to the envelope; the URL built above is
            // not returned.
            if (isFree == 1)
            {
				SetParameter();
                string data = BoingService.GetLoginURL(platformCode, userName, userPassWord, GameType, gameName, gameId, 3, isMobile,isFree,money);
                if (paramLoginStr != "")
                {
                    JObject json = StringToJson(data);
                    JObject retJson = new JObject();
                    // statusCode "01" counts as success, and Data takes the reply's message. If
                    // statusCode is missing, ToString throws NullReferenceException, which is not
                    // caught here.
                    if (json != null && json["statusCode"].ToString() == "01")
                    {
                        retJson["Success"] = true;
                        retJson["Code"] = 0;
                        retJson["Data"] = json["message"];
                        Console.WriteLine(retJson.ToString());
                    }
                    else if (json != null)
                    {
                        // Other status codes are copied into Code as text while Success stays
                        // true, so callers must check Code rather than Success.
                        retJson["Success"] = true;
                        retJson["Code"] = json["statusCode"].ToString();
                        retJson["Data"] = "";
                        Console.WriteLine(retJson.ToString());
                    }
                    else
                    {
                        // A reply that is empty or not a JSON object gives Code 1 with empty Data.
                        retJson["Success"] = true;
                        retJson["Code"] = 1;
                        retJson["Data"] = "";
                        Console.WriteLine(retJson.ToString());
                    }

                    return retJson;
                }
            }else
            {
                if (paramLoginStr != "")
                {
                    // No request is sent on this path; the encoded login URL itself is returned in
                    // Data for the caller to open.
                    JObject retJson = new JObject();
                    retJson["Success"] = true;
                    retJson["Code"] = 0;
                    retJson["Data"] = paramLoginStr;
                    Console.WriteLine(retJson.ToString());
                    return retJson;
                }


                
            }
            return null;
            

            
        }



        public static JObject B_Login(string platformCode = "AG",
        string userName = "demo123",
        int isMobile = 0,
        string userPassWord = "a123456")
        {
            string urlLoginPost = string.Format("{0}/Api/Login", ApiUrl);
            // Builds a login URL without timestamp or game fields and returns it in Data; nothing
            // is sent from here.
            string paramLoginStr = string.Format("{0}?parameter={1}&sn={2}", urlLoginPost,
                HttpUtility.UrlEncode(BoingService.Encode(string.Format("platformCode={0}&userName={1}&userPassWord={2}&devices={3}",
                platformCode, userName, userPassWord, isMobile), desKey)), sn);

            if (paramLoginStr != null)
            {
                JObject retJson = new JObject();
                retJson["Success"] = true;
                retJson["Code"] = 0;
                retJson["Data"] = paramLoginStr;
                Console.WriteLine(retJson.ToString());
                return retJson;
            }
            return null;
        }

        public static JObject B_TryLogin(string platformCode = "AG",
        string userName = "demo123",
        int isMobile = 0,
        string userPassWord = "a123456")
        {
            string urlLoginPost = string.Format("{0}/Api/Login", ApiUrl);
            // Adds userType=4 to the payload, the same marker the try-play branch of B_Login1
            // uses.
            string paramLoginStr = string.Format("{0}?parameter={1}&sn={2}", urlLoginPost,
                HttpUtility.UrlEncode(BoingService.Encode(string.Format("platformCode={0}&userName={1}&userPassWord={2}&userType=4",
                platformCode, userName, userPassWord), desKey)), sn);

            if (paramLoginStr != null)
            {
                JObject retJson = new JObject();
                retJson["Success"] = true;
                retJson["Code"] = 0;
                retJson["Data"] = paramLoginStr;
                Console.WriteLine(retJson.ToString());
                return retJson;
            }
            return null;
        }




        public static JObject B_Login_other(string platformCode = "AG",
        string userName = "demo123",
        string GameType = "6",
        int isMobile = 0,
        string userPassWord = "a123456")
        {
            string urlLoginPost = string.Format("{0}/Api/Login", ApiUrl);
            // Same URL-only flow as B_Login, adding gameType taken from the GameType argument.
            string paramLoginStr = string.Format("{0}?parameter={1}&sn={2}", urlLoginPost,
                HttpUtility.UrlEncode(BoingService.Encode(string.Format("platformCode={0}&userName={1}&gameType={2}&userPassWord={3}&devices={4}",
                platformCode, userName, GameType, userPassWord, isMobile), desKey)), sn);

            if (paramLoginStr != null)
            {
                JObject retJson = new JObject();
                retJson["Success"] = true;
                retJson["Code"] = 0;
                retJson["Data"] = paramLoginStr;
                Console.WriteLine(retJson.ToString());
                return retJson;
            }
            return null;
        }



        public static JObject B_Login_BBother( string userName = "demo123",string GameType = "6",int isMobile = 0,
       string userPassWord = "a123456")
        {
            // The platform is fixed to BB. The payload's gameType is the literal game, and the
            // GameType argument is sent as gameName.
            string platformCode = "BB";
            string urlLoginPost = string.Format("{0}/Api/Login", ApiUrl);
            string  paramLoginStr = string.Format("{0}?parameter={1}&sn={2}", urlLoginPost,
                HttpUtility.UrlEncode(BoingService.Encode(string.Format("platformCode={0}&userName={1}&gameType=game&gameName={2}&devices={3}&userPassWord={4}",
                platformCode, userName, GameType, isMobile, userPassWord), desKey)), sn);

            if (paramLoginStr != null)
            {
                JObject retJson = new JObject();
                retJson["Success"] = true;
                retJson["Code"] = 0;
                retJson["Data"] = paramLoginStr;
                Console.WriteLine(retJson.ToString());
                return retJson;
            }
            return null;


        }


        /// <summary>
        /// 获取游戏公告
        /// </summary>
        /// <returns></returns>
        public static string GetBulletinList()
        {
            // Only sn is sent, with no encoded parameter, and the raw body is returned unparsed.
            string urlBulletinList = string.Format("{0}/Api/GetBulletinList?sn={1}", ApiUrl, sn);
            return UtilsHelper.HttpGet(urlBulletinList);
        }

        /// <summary>
        /// 踢下线
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pwd"></param>
        /// <param name="pfc"></param>
        /// <returns></returns>
        public static JObject LoginOut(string name, string pwd, string pfc)
        {
            string urlLoginOut = string.Format("{0}/Api/LoginOut", ApiUrl);
            // Encoded with Des.Encode, like the record query, rather than BoingService.Encode as
            // the login URLs are. The result is null for an empty or non-object reply.
            string paramLoginOut = string.Format("{0}?parameter={1}&sn={2}", urlLoginOut,
                HttpUtility.UrlEncode(Des.Encode(string.Format("platformCode={0}&userName={1}&userPassWord={2}&timeStamp ={3}",
                pfc, name, pwd, ConvertDateTimeInt()), desKey)), sn);
            string result = UtilsHelper.HttpGet(paramLoginOut);
            return StringToJson(result);
        }

        /// <summary>
        /// 转账转入
        /// </summary>
        /// <param name="platformCode">平台编码</param>
        /// <param name="userName">用户名</param>
        /// <param name="credit">转账转入金额</param>
        /// <param name="userPassWord">密码</param>
        /// <returns></returns>
        public static JObject B_TransferIn(int walletType, string platformCode = "AG",
            string userName = "demo123",
            float credit = 0.0f,
        string userPassWord = "a123456")
        {
            SetParameter();
            // The direction is the literal IN. The last argument is
            // BoingService.ConvertToUnixOfTime of the current time, as text.
            string data = BoingService.Transfer(walletType, platformCode, userName, userPassWord, "IN", credit, BoingService.ConvertToUnixOfTime(DateTime.Now).ToString());
            return ParseObject("TransferIn", data);
        }

        /// <summary>
        /// 转账转出
        /// </summary>
        /// <param name="platformCode">平台编码</param>
        /// <param name="userName">用户名</param>
        /// <param name="credit">转账转出金额</param>
        /// <param name="userPassWord">密码</param>
        /// <returns></returns>
        public static JObject B_TransferOut(int walletType, string platformCode = "AG",
            string userName = "demo123",
            float credit = 0.0f,
        string userPassWord = "a123456")
        {
            SetParameter();

            // Identical to B_TransferIn except that the direction is the literal OUT.
            string data = BoingService.Transfer(walletType, platformCode, userName, userPassWord, "OUT", credit, BoingService.ConvertToUnixOfTime(DateTime.Now).ToString());
            return ParseObject("TransferOut", data);
        }

        /// <summary>
        /// 一键转账
        /// </summary>
        /// <param name="userName">用户名字</param>
        /// <param name="userPassWord">密码</param>
        /// <returns></returns>
        public static JObject B_OneTouchTransfer(string userName, string userPassWord = "a123456")
        {
            SetParameter();
            // Configures BoingService, then normalises the reply through ParseObject; a null
            // result means the reply could not be read.
            string data = BoingService.OneTouchTransfer(userName, userPassWord);
            return ParseObject("OneTouchTransfer", data);
        }

        /// <summary>
        /// 解析Boing返回数据 {"success": "Y","errorCode": "0000","errorMsg": "successful.","data": null,"consumingTime": 4}
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static JObject ParseObject(string funName, string retData)
        {
            // The defaults describe failure: Success false, Code -1, statusCode "00". Only a reply
            // whose code is 10000 switches them to true, 0 and "01".
            JObject jsRet = new JObject();
            jsRet["Success"] = false;
            jsRet["Code"] = -1;

            jsRet["statusCode"] = "00";

            var js = StringToJson(retData);

            try
            {
                // A null js (from an empty or invalid reply), a missing code or a non-numeric code
                // throws here. The catch turns that into a null result, so callers get null rather
                // than an envelope.
                if (int.Parse(js["code"].ToString()) == 10000)
                {
                    jsRet["Code"] = 0;
                    jsRet["Success"] = true;
                    jsRet["statusCode"] = "01";
                }

            }
            catch (Exception)
            {
                jsRet = null;
            }


            // For a readable reply with any code other than 10000, the failure envelope is
            // returned, but it still carries the reply's data under Data.
            if (jsRet == null)
            {
                return null;
            }
            else { jsRet["Data"] = js["data"]; }
            return jsRet;
        }

        /// <summary>
        /// String转成Json
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static JObject StringToJson(string str, JObject j = null)
        {
            // Null or empty input returns null before parsing. Input that is not a JSON object
            // returns j, which defaults to null, so callers can supply a fallback as the paging
            // methods do.
            if (str == null || str == "") return null;
            try
            {
                return JObject.Parse(str);
            }
            catch (Exception)
            {
                return j;
            }
        }

        /// <summary>
        /// 请求Boing地址
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string Request_Get_url(string url)
        {
            // Timeout bounds the wait for the response (12 s), and ReadWriteTimeout bounds reading
            // the body (60 s).
            int _requestTimeout = 12000;
            int _readwriteTimeout = 60000;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "get";
                request.Timeout = _requestTimeout;
                request.ReadWriteTimeout = _readwriteTimeout;
                // GetResponse raises WebException for timeouts and for non-success HTTP status
                // codes, and the catch below turns those into null.
                WebResponse wr = request.GetResponse();
                StreamReader sr = new StreamReader(wr.GetResponseStream(), Encoding.UTF8);
                string result = sr.ReadToEnd();
                sr.Close();
                wr.Close();
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static long GetTimeStamp()
        {
            // UTC seconds since the epoch. Convert.ToInt64 rounds the fraction to the nearest
            // whole second (ties to even) instead of truncating. The result is used as the
            // transfer order number.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToInt64(ts.TotalSeconds);
        }

        public static int ConvertDateTimeInt()
        {
            DateTime d1 = DateTime.Now;
            // The epoch is shifted into local time so that subtracting it from local DateTime.Now
            // gives Unix seconds. For example, at UTC+8 the epoch becomes 08:00 local on its day,
            // and 08:01:40 local that day yields 100; the int cast drops the fraction.
            DateTime d2 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return (int)(d1 - d2).TotalSeconds;
        }

        /// <summary>
        /// 将本地日期时间转换为int整型
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string ConvertDateTimeInt(DateTime time)
        {
            DateTime d2 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Same local-epoch subtraction for a given local time, returned as text.
            // Convert.ToInt64 rounds to the nearest second instead of truncating.
            return Convert.ToInt64((time - d2).TotalSeconds).ToString();
        }

        /// <summary>
        /// 将 int 转换成日期类型
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static DateTime ConvertIntDateTime(Double d)
        {

            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Inverse of ConvertDateTimeInt. For example, 3600 gives one hour after the local-time
            // epoch, which is 09:00 local at UTC+8. Callers pass doubles parsed from request
            // strings.
            return startTime.AddSeconds(d);
        }
        /// <summary>
        /// 提现钱包余额
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="type">jkkk,edzh</param>
        /// <returns></returns>
        public static string withdrawalWalletBalance(string userName, string type)
        {
            string strErr = "{\"statusCode\":{0},\"message\":\"{1}\",\"data\":\"{2}\"}";

            Usertable bllUser = new Usertable();

            decimal balance = 0;

            if (balance > 0)
            {
                var appuser = bllUser.read_userinfo(userName);
                if (appuser != null)
                {
                    float newMoney = appuser.Mymoney + float.Parse(balance.ToString("0.00"));
                    ConvertRecordBll crb = new ConvertRecordBll();
                    ConvertRecord crm = new ConvertRecord();
                    crm.UserName = appuser.Username;
                    crm.CreateTime = DateTime.Now;
                    crm.OldMoney = (float)appuser.Mymoney;
                    crm.NewMoney = newMoney;
                    crm.IsComplete = false;
                    crm.OrderNumber = GetTimeStamp().ToString();
                    crm.GameCode = "";
                    crm.ConvertMoney = float.Parse(balance.ToString("0.00"));
                    string ct = "";
                    if (type == "jkkk")
                    {
                        ct = "加款扣款转出";
                    }
                    else if (type == "edzh")
                    {
                        ct = "额度转换转出";
                    }
                    crm.ConvertType = ct;
                    crm.ConvertText = string.Format("系统转出【{0}】用户【{1}】，账户添加【{2}】",
                        appuser.Username, balance, balance);
                    //提现Boing余额
                    string ret = BoingService.walletTransfer(userName, "out", (int)balance, crm.OrderNumber);
                    JObject jsRet = Boing.StringToJson(ret);
                    if (((JValue)jsRet["statusCode"]).Value.ToString() != "01")
                    {
                        return ret;

                    }

                    var isOkAdd = bllUser.update_user_money(userName, float.Parse(balance.ToString("0.00")), MODEL.Usertable.Money_Jia_Jian.加);
                    if (isOkAdd)
                    {
                        crm.NewMoney = appuser.Mymoney + float.Parse(balance.ToString("0.00"));
                        crm.IsComplete = true;
                        crb.AddRecord(crm);
                        strErr = string.Format("系统转出【{0}】用户【{1}】至本地钱包成功",
                            userName, balance);
                        Log.add_log(strErr, MODEL.Log.LogType.后台财务相关);
                    }
                    else
                    {
                        crb.AddRecord(crm);
                        strErr = string.Format("系统转出【{0}】用户【{1}】至本地钱包成功，但加款失败",
                            userName, balance);
                        Log.add_log(strErr, MODEL.Log.LogType.后台财务相关);
                    }
                }
            }
            return strErr;
        }

        /// <summary>
        /// 获取定额数据
        /// </summary>
        /// <returns>定额数据</returns>
        public static JObject refreshQuota()
        {
            SetParameter();

            // Configures BoingService, then normalises the quota reply through ParseObject.
            var jsonRet = BoingService.refreshQuota();
            return ParseObject("quotaData", jsonRet);
        }
        
        /// <summary>
        /// 获取转账支付渠道
        /// </summary>
        /// <param name="currency">货币类型（人民币-CNY; 泰铢-THB; 菲律宾比索-PHP;越南盾-VND;马来西亚币-MYR）</param>
        /// <returns>转账支付渠道数据</returns>
        public static JObject getRechargeConfig(string currency)
        {
            SetParameter();
            // The currency code is passed through unchanged, and a null result means the reply was
            // empty, not JSON, or lacked a numeric code.
            var jsonRet = BoingService.getRechargeConfig(currency);

            return ParseObject("rechargeConfig", jsonRet);
        }
        /// <summary>
        /// 商户线下转账
        /// </summary>
        /// <param name="merchantRecharge">线下转账信息</param>
        /// <returns>线下转账结果</returns>
        public static JObject merchantRecharge(MerchantRecharge merchantRecharge)
        {
            SetParameter();
            // The recharge details object is handed to BoingService as is, and its reply is
            // normalised the same way as the other wrappers.
            var jsonRet = BoingService.merchantRecharge(merchantRecharge);
            return ParseObject("merchantRecharge", jsonRet);
        }
    }
}
