/*
 * Moves a member's credit between the local wallet and an external game platform on an admin's
 * behalf, with the form field inout choosing the direction. "in" sends credit to the platform and
 * then subtracts it locally; "out" pulls it back and then adds it locally. BLL.BI_API makes the
 * platform calls and returns a JObject, and a null result is treated as a timeout or maintenance.
 * Every outcome is logged through BLL.Log with the admin id from session, and the reply is "ok" or
 * a Chinese error message.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Casino;
using MODEL;
using BLL;
using Newtonsoft.Json.Linq;


namespace Casino.admin.ajax
{
    /// <summary>
    /// convertmoney 的摘要说明
    /// </summary>
    public class convertmoney : IHttpHandler, IRequiresSessionState
    {

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            BLL.AdminPub.cookie_session();
            string moneydata = context.Request.Form["moneydata"];
            string apitype = context.Request.Form["apitype"];
            string inout = context.Request.Form["inout"];
            string username = context.Request.Form["username"];
            // The session must hold "admin" and all four form fields must be present and
            // non-empty; otherwise the request ends with nothing written.
            if (context.Session["admin"] != null && moneydata != null && moneydata != "" && apitype != null && apitype != "" && inout != null && inout != "" && username != null && username != "")
            {
                string adminuserid = context.Session["admin"].ToString();
                // Response.End throws ThreadAbortException, so any inout other than "in" or "out"
                // stops the request here without a log entry.
                if (inout != "in" && inout != "out")
                {
                    context.Response.End();
                }
                float downorup = 0;
                try
                {
                    // float.Parse follows the current culture. A parse failure is logged and ends
                    // the request; 0 passes the checks below, and only negative amounts are
                    // refused.
                    downorup = float.Parse(moneydata);
                }
                catch
                {
                    BLL.Log.add_log(string.Format("管理员【{0}】转换会员【{1}】额度{2}失败，原因：输入的金额不是数字", adminuserid, username, downorup), MODEL.Log.LogType.后台操作会员);
                    context.Response.End();
                }
                if (downorup < 0)
                {
                    context.Response.End();
                    return;
                }
                if (inout == "in")
                {
                    BLL.Usertable botbll = new BLL.Usertable();
                    bool res = true;
                    // A member with no platform account for apitype is registered first. The
                    // register reply is not examined, so res stays true and control goes on to the
                    // transfer.
                    if (!botbll.read_user_isapi(username, apitype))
                    {
                        JObject json = null;
                        if (apitype != null)
                        {
                            json = new BLL.BI_API().register(apitype, username);
                            res = true;

                        }                                       
                    }
                    if (!res)
                    {
                        return;
                    }
                    // The amount is rounded for the balance check, so 100.4 is compared as 100 and
                    // 100.6 as 101; the deduction further down uses the unrounded value.
                    if (Convert.ToInt32(downorup) <= BLL.Usertable.read_money(username))
                    {
                        // The member's walletType is passed to the platform together with the
                        // current local time as a 14-digit string.
                        int usertype = botbll.read_userinfo(username).walletType;
                        JObject json = null;
                        if (apitype != null)
                        {
                             BLL.BI_API bi = new BLL.BI_API();
                            json = bi.ConvertIn(usertype, apitype, username, downorup, DateTime.Now.ToString("yyyyMMddHHmmss"));

                        }
                        if (json != null)
                        {
                            // The platform transfer happens before the local balance changes. If
                            // update_user_money then fails, only the log entry and the reply
                            // record that the two sides differ.
                            if (Convert.ToBoolean(json["Success"]))
                            {
                                bool st = botbll.update_user_money(username, downorup, MODEL.Usertable.Money_Jia_Jian.减);
                                if (!st)
                                {
                                    BLL.Log.add_log(string.Format("管理员【{0}】转入会员【{1}】额度{2}至{3}成功，但扣款失败", adminuserid, username, downorup, apitype), MODEL.Log.LogType.后台操作会员);
                                    context.Response.Write("转入成功，但扣款失败！");
                                    return;
                                }
                                BLL.Log.add_log(string.Format("管理员【{0}】转入会员【{1}】额度{2}至{3}成功", adminuserid, username, downorup, apitype), MODEL.Log.LogType.后台操作会员);
                                context.Response.Write("ok");


                            }
                            else
                            {
                                // The platform's json["Data"] is written into the log as the
                                // failure reason.
                                BLL.Log.add_log(string.Format("管理员【{0}】转入会员【{1}】额度{2}失败，原因：{3}", adminuserid, username, downorup, json["Data"]), MODEL.Log.LogType.后台操作会员);
                                context.Response.Write("转入失败！");
                            }


                        }
                        else
                        {
                            BLL.Log.add_log(string.Format("管理员【{0}】转入会员【{1}】额度{2}失败，原因：超时或平台维护", adminuserid, username, downorup), MODEL.Log.LogType.后台操作会员);
                            context.Response.Write("超时，请重试！");
                        }
                    }
                    else
                    {
                        BLL.Log.add_log(string.Format("管理员【{0}】转入会员【{1}】额度{2}失败，原因：转入额度大于现有额度", adminuserid, username, downorup), MODEL.Log.LogType.后台操作会员);
                        context.Response.Write("转入失败！");
                    }
                }
                else if (inout == "out")
                {
                    JObject json = null;
                    BLL.Usertable botbll = new BLL.Usertable();
                    // This branch makes no local balance check; a shortfall on the platform side
                    // shows up only as Success false, logged below as the likely cause.
                    int usertype = botbll.read_userinfo(username).walletType;
                    if (apitype != null)
                    {
                        BLL.BI_API bi = new BLL.BI_API();
                        json = bi.ConvertOut(usertype, apitype, username, downorup, DateTime.Now.ToString("yyyyMMddHHmmss"));

                    }
                    if (json != null)
                    {
                        if (Convert.ToBoolean(json["Success"]))
                        {
                            // Local credit is added only after the platform confirms, and a failed
                            // update gets its own log entry and message.
                            bool st = botbll.update_user_money(username, downorup, MODEL.Usertable.Money_Jia_Jian.加);
                            if (!st)
                            {
                                BLL.Log.add_log(string.Format("管理员【{0}】转出会员【{1}】额度{2}至{3}成功，但加款失败", adminuserid, username, downorup, apitype), MODEL.Log.LogType.后台操作会员);
                                context.Response.Write("转入成功，但加款失败！");
                                return;
                            }
                            BLL.Log.add_log(string.Format("管理员【{0}】转出会员【{1}】额度{2}至{3}成功", adminuserid, username, downorup, apitype), MODEL.Log.LogType.后台操作会员);
                            context.Response.Write("ok");

                        }
                        else
                        {
                            BLL.Log.add_log(string.Format("管理员【{0}】转出会员【{1}】额度{2}失败，原因：有可能转出额度大于平台现有额度", adminuserid, username, downorup), MODEL.Log.LogType.后台操作会员);
                            context.Response.Write("转出失败！");
                        }
                    }
                    else
                    {
                        BLL.Log.add_log(string.Format("管理员【{0}】转出会员【{1}】额度{2}失败，原因：超时或平台维护", adminuserid, username, downorup), MODEL.Log.LogType.后台操作会员);
                        context.Response.Write("超时，请重试！");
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
