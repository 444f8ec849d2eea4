/*
 * Moves an amount between a member's local balance and a game platform's wallet in either
 * direction, answering in plain text. The user is the posted username when type is "ht", else the
 * session user, and some game codes switch to a variant when the user's matching flag is 1. An
 * optional "to" field replaces direction and amount with the whole local or whole platform
 * balance. Transfers in run under a static lock, re-read the stored balance, call ConvertIn and
 * then deduct locally. Transfers out call ConvertOut and then credit locally. Each outcome after
 * validation saves a ConvertRecord and writes a log line.
 */
using BLL;
///
/// 钱包转账
///
using MODEL;
using Newtonsoft.Json.Linq;
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.member.ajax
{
    /// <summary>
    /// convertmoney 的摘要说明
    /// </summary>
    public class convertmoney : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// False makes ASP.NET build a new handler per request, so only the static lock below is
        /// shared between requests.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Static, so one lock object is shared by every request in the application domain. It
        /// serializes the balance check, the ConvertIn call and the local deduction, so two
        /// concurrent transfers in cannot both pass the check against the same balance.
        /// </summary>
        private static readonly object In = new object();
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            // Runs for every caller, the admin path included, before the type field is looked at.
            BLL.Usertable.cookie_session();
            string amount = context.Request.Form["moneydata"];
            string gameCode = context.Request.Form["apitype"];
            string inout = context.Request.Form["inout"];
            string to = context.Request.Form["to"];
            string type = context.Request.Form["type"];
            string requestUsername = context.Request.Form["username"];
            string username = "";
            #region 判斷session是否有超時
            // The admin path takes the posted username and has no session check here. A missing
            // username leaves it null, and the request ends at the check below.
            if (type == "ht")
            {
                BLL.AdminPub.cookie_session();
                username = requestUsername;
            }
            else
            {
                if (context.Session["username"] == null)
                {
                    // Response.End already aborts the thread; the return only makes the exit
                    // explicit.
                    context.Response.End();
                    return;
                }
                username = context.Session["username"].ToString();
            }
            #endregion

            if (username != "" && username != null)
            {
                BLL.Usertable dal = new BLL.Usertable();
                MODEL.Usertable user = dal.read_userinfo(username);
                // An unknown user, either null or with Id below 1, ends the response with no text.
                if (user == null || user.Id < 1)
                {
                    context.Response.End();
                    return;
                }

                // When a flag is 1 the code gains an "s" suffix, e.g. "ag" becomes "ags". Codes
                // without a matching flag pass through unchanged.
                if (user.is_allbets == 1 && gameCode == "allbet")
                {
                    gameCode = "allbets";
                }
                if (user.is_cq9s == 1 && gameCode == "cq9")
                {
                    gameCode = "cq9s";
                }
                if (user.is_ags == 1 && gameCode == "ag")
                {
                    gameCode = "ags";
                }
                if (user.is_pgs == 1 && gameCode == "pg")
                {
                    gameCode = "pgs";
                }
                #region 判斷一键轉入/一键轉出來處理
                // A non-empty "to" replaces the posted direction and amount. "in" moves the whole
                // local balance (Mymoney 250 gives amount "250"), and "out" asks the platform for
                // its balance first. Any other value keeps the posted fields.
                if (to != null && to != "")
                {
                    if (to == "in")
                    {
                        inout = "in";
                        amount = user.Mymoney.ToString();
                    }
                    else
                    {
                        if (to == "out")
                        {
                            BI_API api = new BI_API();
                            JObject json = api.balance(user.walletType, gameCode, user.Username);
                            if (json != null && Convert.ToBoolean(json["Success"]))
                            {
                                inout = "out";
                                // The platform's Data becomes the amount text, which is parsed as
                                // a float below.
                                amount = json["Data"].ToString();
                            }
                            else
                            {
                                // A null reply or any code other than "9997" asks for a retry, and
                                // "9997" reports maintenance. Neither branch returns, so
                                // processing goes on with inout and moneydata as posted.
                                if (json == null || json["Code"].ToString() != "9997")
                                {
                                    context.Response.Write("重试");
                                }
                                else
                                {

                                    context.Response.Write("维护");
                                }
                            }
                        }
                    }
                }

                #endregion
                // Only the exact strings "in" and "out" go on; anything else, null included, ends
                // the response silently.
                if (inout != "in" && inout != "out")
                {
                    context.Response.End();
                    return;
                }
                float cash = 0f;
                try
                {
                    // float.Parse follows the server's current culture. A null or non-numeric
                    // amount throws and is caught below.
                    cash = float.Parse(amount);
                }
                catch
                {
                    // cash is still 0 here because the parse failed, so the logged amount is
                    // always 0; Response.End then aborts the request.
                    BLL.Log.add_log(string.Format("会员【{0}】转换{1}失败，原因：输入的金额不是数字", username, cash), MODEL.Log.LogType.会员真人相关);
                    context.Response.End();
                }
                // Negative amounts end the request, while zero is allowed through to the platform
                // call.
                if (cash < 0)
                {
                    context.Response.End();
                    return;
                }
                ConvertRecordBll convertrecordbll = new ConvertRecordBll();
                ConvertRecord record = new ConvertRecord();
                record.UserName = user.Username;
                record.CreateTime = System.DateTime.Now;
                record.ConvertMoney = cash;
                record.OldMoney = (float)user.Mymoney;
                record.NewMoney = (float)user.Mymoney;
                record.IsComplete = false;
                // A GUID in "N" format: 32 hex digits with no hyphens.
                record.OrderNumber = System.Guid.NewGuid().ToString("N");
                record.GameCode = gameCode;
                if (inout == "in")
                {
                    record.ConvertType = "额度转入";
                    record.ConvertText = string.Format("会员【{0}】转入【{1}】，账户扣除【{2}】", user.Username, gameCode, cash);
                    // A null game code skips the whole transfer, so no record, log or reply is
                    // written.
                    if (gameCode != null)
                    {
                        lock (In)
                        {
                            BI_API api2 = new BI_API();
                            JObject result = api2.register(gameCode, username);
                            BI_API api3 = new BI_API();
                            // The balance is read again inside the lock instead of using the
                            // Mymoney read earlier. The check therefore sees any change made by a
                            // transfer that has just released the lock; e.g. cash 100 against a
                            // stored 80 is refused.
                            double myBalC = Convert.ToDouble(BLL.Usertable.read_money(username));

                            if (cash <= myBalC)
                            {
                                // The last argument is the local time formatted as yyyyMMddHHmmss,
                                // a 14-digit string.
                                JObject converResult = api3.ConvertIn(user.walletType, gameCode, username, cash, System.DateTime.Now.ToString("yyyyMMddHHmmss"));
                                // A null reply is logged as a timeout or maintenance, and the
                                // record is stored with no balance change.
                                if (converResult == null)
                                {
                                    convertrecordbll.AddRecord(record);
                                    BLL.Log.add_log(string.Format("会员【{0}】转入{1}失败，原因：超时或平台维护", username, cash), MODEL.Log.LogType.会员真人相关);
                                    context.Response.Write("超时，请重试！");
                                }
                                else
                                {
                                    if (!Convert.ToBoolean(converResult["Success"]))
                                    {
                                        // Code "9997" takes the branch that replies with the game
                                        // code plus the maintenance text. Other failure codes echo
                                        // Data to the caller.
                                        if (converResult["Code"].ToString() != "9997")
                                        {
                                            convertrecordbll.AddRecord(record);
                                            BLL.Log.add_log(string.Format("会员【{0}】转入{1}失败，原因：未知", username, cash), MODEL.Log.LogType.会员真人相关);
                                            context.Response.Write("转入失败," + converResult["Data"].ToString());
                                        }
                                        else
                                        {
                                            convertrecordbll.AddRecord(record);
                                            BLL.Log.add_log(string.Format("会员【{0}】转入{1}失败，原因：平台维护", username, cash), MODEL.Log.LogType.会员真人相关);
                                            context.Response.Write(gameCode + "平台维护");
                                        }
                                    }
                                    else
                                    {
                                        // Success true with any Code other than "0" is still a
                                        // failure; this log line reads Message rather than Data.
                                        if (converResult["Code"].ToString() != "0")
                                        {
                                            convertrecordbll.AddRecord(record);
                                            BLL.Log.add_log(string.Format("会员【{0}】转入{1}至{2}失败，返回Code:{3}，Message:{4}", username, cash, gameCode, converResult["Code"], converResult["Message"]), MODEL.Log.LogType.会员真人相关);
                                            context.Response.Write("转入失败");
                                        }
                                        else
                                        {
                                            // The local deduction happens only after the platform
                                            // accepted the transfer. If it fails, the record stays
                                            // incomplete and the reply reports a successful
                                            // transfer with a failed deduction.
                                            if (dal.update_user_money(username, cash, MODEL.Usertable.Money_Jia_Jian.减))
                                            {
                                                // Computed from the balance read at the start, not
                                                // from the value read inside the lock: Mymoney 500
                                                // and cash 100 give 400.
                                                record.NewMoney = user.Mymoney - cash;
                                                record.IsComplete = true;
                                                convertrecordbll.AddRecord(record);
                                                BLL.Log.add_log(string.Format("会员【{0}】转入{2}至{1}成功", username, gameCode, cash), MODEL.Log.LogType.会员真人相关);
                                                context.Response.Write("ok");
                                            }
                                            else
                                            {
                                                convertrecordbll.AddRecord(record);
                                                BLL.Log.add_log(string.Format("会员【{0}】转入{2}至{1}成功，但扣款失败", username, gameCode, cash), MODEL.Log.LogType.会员真人相关);
                                                context.Response.Write("转入成功，但扣款失败！");
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                convertrecordbll.AddRecord(record);
                                BLL.Log.add_log(string.Format("会员【{0}】转入{1}失败，原因：转入额度大于现有额度", username, cash), MODEL.Log.LogType.会员真人相关);
                                context.Response.Write("转入失败！");
                            }
                        }
                    }
                }
                else
                {
                    if (inout == "out")
                    {
                        record.ConvertType = "额度转出";
                        record.ConvertText = string.Format("会员【{0}】转出【{1}】，账户添加【{2}】", user.Username, gameCode, cash);
                        // Stays null when gameCode is null, which then takes the timeout branch
                        // below.
                        JObject result = null;
                        if (gameCode != null)
                        {
                            BI_API api = new BI_API();
                            result = api.ConvertOut(user.walletType, gameCode, username, cash, System.DateTime.Now.ToString("yyyyMMddHHmmss"));
                        }
                        if (result == null)
                        {
                            convertrecordbll.AddRecord(record);
                            BLL.Log.add_log(string.Format("会员【{0}】转出{1}失败，原因：超时或平台维护", username, cash), MODEL.Log.LogType.会员真人相关);
                            context.Response.Write("超时，请重试！");
                        }
                        else
                        {
                            if (!Convert.ToBoolean(result["Success"]))
                            {
                                // Same branching as the transfer in: "9997" replies maintenance,
                                // other failure codes echo Data, and each stores an incomplete
                                // record.
                                if (result["Code"].ToString() != "9997")
                                {
                                    convertrecordbll.AddRecord(record);
                                    BLL.Log.add_log(string.Format("会员【{0}】转出{1}失败，原因：有可能转出额度大于平台现有额度", username, cash), MODEL.Log.LogType.会员真人相关);
                                    context.Response.Write("转出失败," + result["Data"].ToString());
                                }
                                else
                                {
                                    convertrecordbll.AddRecord(record);
                                    BLL.Log.add_log(string.Format("会员【{0}】转出{1}失败，原因：平台维护", username, cash), MODEL.Log.LogType.会员真人相关);
                                    context.Response.Write(gameCode + "平台维护");
                                }
                            }
                            else
                            {
                                // A success flag with a Code other than "0" is still stored and
                                // logged as a failure.
                                if (result["Code"].ToString() != "0")
                                {
                                    convertrecordbll.AddRecord(record);
                                    BLL.Log.add_log(string.Format("会员【{0}】转出{1}至{2}失败，返回Code:{3}，Message:{4}", username, cash, gameCode, result["Code"], result["Message"]), MODEL.Log.LogType.会员真人相关);
                                    context.Response.Write("转出失败");
                                }
                                else
                                {
                                    dal = new BLL.Usertable();
                                    // The local credit follows the platform's success. If it
                                    // fails, the record stays incomplete and the reply says the
                                    // credit failed.
                                    if (dal.update_user_money(username, cash, MODEL.Usertable.Money_Jia_Jian.加))
                                    {
                                        // The balance read at the start plus cash: Mymoney 500 and
                                        // cash 100 give 600.
                                        record.NewMoney = user.Mymoney + cash;
                                        record.IsComplete = true;
                                        convertrecordbll.AddRecord(record);
                                        BLL.Log.add_log(string.Format("会员【{0}】转出{2}至{1}成功", username, gameCode, cash), MODEL.Log.LogType.会员真人相关);
                                        context.Response.Write("ok");
                                    }
                                    else
                                    {
                                        convertrecordbll.AddRecord(record);
                                        BLL.Log.add_log(string.Format("会员【{0}】转出{2}至{1}成功，但加款失败", username, gameCode, cash), MODEL.Log.LogType.会员真人相关);
                                        context.Response.Write("转出成功，但加款失败！");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                context.Response.End();
            }

        }


    }
}
