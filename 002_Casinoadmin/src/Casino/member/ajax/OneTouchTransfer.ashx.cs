/*
 * Pulls a member's whole balance back from the game platform in one call and credits it to the
 * local account, replying in plain text. When type is "ht", the user is the request's username,
 * taken after AdminPub.cookie_session runs. Otherwise the user comes from the session, after
 * Usertable.cookie_session runs. A ConvertRecord is prefilled as an incomplete, zero-amount
 * transfer, and then BI_API.OneTouchTransfer is called. Every outcome saves that record and writes
 * a log line. Only Success true with Code "0" parses Data as the amount, credits it through
 * update_user_money and marks the record complete.
 */
using System;
using System.Web;
using System.Web.SessionState;
using BLL;
using MODEL;
using Newtonsoft.Json.Linq;

namespace Casino.member.ajax {
    /// <summary>
    /// OneTouchTransfer 的摘要说明
    /// </summary>
    public class OneTouchTransfer : IHttpHandler, IRequiresSessionState {

        public void ProcessRequest(HttpContext context) {
            context.Response.ContentType = "text/plain";
            string requestUsername = context.Request["username"];
            string type = context.Request["type"];
            string username = "";
            bool getUser = false;
            // The admin path needs both type "ht" and a non-empty username. Type "ht" without a
            // username falls to the failure reply below, and any other type uses the session user
            // instead.
            if (requestUsername != null && requestUsername != "" && type == "ht")
            {
                BLL.AdminPub.cookie_session();
                getUser = true;
                username = requestUsername;
            }
            else {
                if (type == "ht")
                {
                    context.Response.Write("转出失败");
                    // HttpResponse.End aborts the request thread, so nothing after this line runs
                    // for a rejected caller.
                    context.Response.End();
                }
                else {
                    BLL.Usertable.cookie_session();
                    if (context.Session["username"] != null)
                    {
                        getUser = true;
                        username = context.Session["username"].ToString();
                    }
                    else {
                        context.Response.Write("转出失败");
                        context.Response.End();
                    }
                }
            }
            if (getUser)
            {
                BLL.Usertable bll = new BLL.Usertable();
                MODEL.Usertable user = bll.read_userinfo(username);
                ConvertRecordBll convertbll = new ConvertRecordBll();
                ConvertRecord record = new ConvertRecord();
                record.CreateTime = System.DateTime.Now;
                record.ConvertType = "额度一键转出";
                record.UserName = user.Username;
                // Old and new balance start equal so that every failure record shows no change;
                // only the successful credit moves NewMoney.
                record.NewMoney = (float)user.Mymoney;
                record.OldMoney = (float)user.Mymoney;
                record.GameCode = "一键转出";
                // Whole seconds since the Unix epoch in UTC, as text; 90.4 seconds after the epoch
                // gives "90".
                record.OrderNumber = System.Convert.ToInt64((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
                record.IsComplete = false;
                record.ConvertText = string.Format("会员【{0}】一键转出【0】，账户增加【0】", user.Username);
                BI_API api = new BI_API();
                JObject resultob = api.OneTouchTransfer(username);
                // A null result is logged as a timeout or platform maintenance, and the record is
                // stored with its zero amounts.
                if (resultob == null)
                {
                    convertbll.AddRecord(record);
                    BLL.Log.add_log(string.Format("会员【{0}】一键转出失败，原因：超时或平台维护", username), MODEL.Log.LogType.会员真人相关);
                    context.Response.Write("超时，请重试！");
                }
                else {
                    if (!System.Convert.ToBoolean(resultob["Success"]))
                    {
                        // Among failures, Code "9997" takes its own branch, which logs and replies
                        // maintenance; any other code echoes Data back to the caller.
                        if (resultob["Code"].ToString() != "9997")
                        {
                            convertbll.AddRecord(record);
                            BLL.Log.add_log(string.Format("会员【{0}】一键转出失败，原因：未知", username), MODEL.Log.LogType.会员真人相关);
                            context.Response.Write("转入失败," + resultob["Data"].ToString());
                        }
                        else {
                            convertbll.AddRecord(record);
                            BLL.Log.add_log(string.Format("会员【{0}】一键转出失败，原因：平台维护", username), MODEL.Log.LogType.会员真人相关);
                            context.Response.Write("平台维护");
                        }
                    }
                    else {
                        // Success true is not enough: any Code other than "0" is still stored and
                        // logged as a failure.
                        if (resultob["Code"].ToString() != "0")
                        {
                            convertbll.AddRecord(record);
                            BLL.Log.add_log(string.Format("会员【{0}】一键转出失败，返回Code:{1}，Message:{2}", username, resultob["Code"], resultob["Data"]), MODEL.Log.LogType.会员真人相关);
                            context.Response.Write("转入失败");
                        }
                        else
                        {
                            string resultmoney = resultob["Data"].ToString();
                            // Data is parsed as a decimal and then narrowed to float, so "12.5"
                            // gives 12.5f. Text that is not a number makes Convert.ToDecimal throw
                            // before any local balance changes.
                            decimal resultdecimal = System.Convert.ToDecimal(resultmoney);
                            float money = (float)resultdecimal;
                            if (bll.update_user_money(username, money, MODEL.Usertable.Money_Jia_Jian.加))
                            {
                                record.IsComplete = true;
                                // The new balance is the one read at the start plus the credit,
                                // e.g. 100 + 12.5 = 112.5; the stored value is not read again.
                                record.NewMoney = user.Mymoney + money;
                                record.ConvertText = string.Format("会员【{0}】一键转出【{1}】，账户增加【{2}】", user.Username, money, money);
                                convertbll.AddRecord(record);
                                BLL.Log.add_log(string.Format("会员【{0}】一键转出成功，加款：【{1}】", username, money), MODEL.Log.LogType.会员真人相关);
                                context.Response.Write("ok");
                            }
                            else
                            {
                                // The platform call reported success but the local credit failed.
                                // The record stays incomplete, with NewMoney still equal to
                                // OldMoney, and only the text carries the amount.
                                record.ConvertText = string.Format("会员【{0}】一键转出【{1}】，账户增加【0】", user.Username, money);
                                convertbll.AddRecord(record);
                                BLL.Log.add_log(string.Format("会员【{0}】一键出处成功，但加款失败 【{1}】", username, money), MODEL.Log.LogType.会员真人相关);
                                context.Response.Write("转入成功，但扣款失败！");
                            }

                        }
                    }
                }

            }
            else {
                context.Response.End();
            }
        }

        /// <summary>
        /// False makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable {
            get {
                return false;
            }
        }
    }
}
