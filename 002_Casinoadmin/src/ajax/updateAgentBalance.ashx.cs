/*
 * Adds to or deducts from an agent's balance for an admin whose session pageids include 17. After
 * checking the inputs and the account, it builds a money record with a timestamped bill number. It
 * then changes the balance, adds the record and marks its bill status, and writes one finance log
 * entry. For a credit with jjtype 1 it also grants a bonus based on the hk_lv app setting and
 * records that bonus as a separate promotion entry. Every reply is a plain text message.
 */
using BLL;
using MODEL;
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updateAgentBalance 的摘要说明
    /// </summary>
    public class updateAgentBalance : IHttpHandler, IRequiresSessionState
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
            context.Response.ContentType = "text/plain";
            AdminPub.cookie_session();
            if (context.Session["pageids"] != null && Array.IndexOf(context.Session["pageids"] as int[], 17) != -1)
            {
                // Convert.ToInt32 turns a missing value into 0, which the range check below
                // rejects, and Convert.ToBoolean turns a missing type into false, which means a
                // deduction.
                int id = Convert.ToInt32(context.Request["id"]);
                int upmoney = Convert.ToInt32(context.Request["upmoney"]);
                int jjtype = Convert.ToInt32(context.Request["jjtype"]);
                bool type = Convert.ToBoolean(context.Request["type"]);
                string yuany = context.Request["yuany"];
                string uname = context.Request["name"];
                int zsMoney = 0;
                // Accepted input is an id of at least 1, an amount from 1 to 9999999, a jjtype of
                // at least 1 and a non-empty reason text.
                if (id < 1 || upmoney < 1 || upmoney > 9999999 || jjtype < 1 || yuany == null || yuany == "")
                {
                    context.Response.Write("操作失败，网络错误。");
                }
                else
                {
                    BLL.Usertable ob = new BLL.Usertable();
                    BLL.Moneydata obdata = new BLL.Moneydata();
                    #region 判断会员是否存在
                    // A true result from reg_existx ends the request with the not-found message.
                    if (ob.reg_existx(id) == true)
                    {
                        context.Response.Write("该会员不存在！");
                        return;
                    }
                    #endregion
                    MODEL.Moneydata model = new MODEL.Moneydata()
                    {
                        Beizhu = yuany
                    };
                    // The balance read here is used only to refuse deductions that are larger than
                    // it.
                    int Balance = BLL.Usertable.readAgentBalance(id);
                    MODEL.Usertable.Money_Jia_Jian action_type = MODEL.Usertable.Money_Jia_Jian.减;

                    if (type == true)//增加
                    {
                        action_type = MODEL.Usertable.Money_Jia_Jian.加;
                        if (jjtype == 1)
                        {
                            // The bonus is hk_lv times the amount, rounded by Convert.ToInt32;
                            // with hk_lv "0.02" and upmoney 1000 it gives 20.
                            zsMoney = System.Convert.ToInt32(System.Convert.ToSingle(Pub.Get_AppSetting("hk_lv")) * upmoney);
                        }
                        model.Moneynum = upmoney;
                    }
                    else
                    {
                        if (Balance < upmoney)
                        {
                            context.Response.Write("扣款失败，扣款金额大于会员余额！");
                            return;
                        }
                        // The record stores a deduction as a negative amount, while
                        // updateAgentBalance still receives the positive amount together with the
                        // 减 action.
                        model.Moneynum = -upmoney;//扣款为整数
                    }


                    // The bill number is the name plus the time to the millisecond. A second
                    // submission that gets the same number finds an existing bill and is refused
                    // below.
                    model.Billno = string.Format("{0}_{1}", uname, System.DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                    model.Username = uname;
                    if (obdata.Get_bill(model.Billno) == 0)
                    {
                        // The balance gets the amount plus the bonus in one call, while this
                        // record holds only the amount; the bonus is recorded separately below,
                        // and for a deduction zsMoney is still 0.
                        ob.updateAgentBalance(id, upmoney + zsMoney, action_type);
                        // jjtype is cast straight to the MoneyType enum value with the same
                        // number.
                        obdata.add_data(model, (MODEL.Moneydata.MoneyType)System.Convert.ToInt16(jjtype));//插入会员记录表
                        obdata.update_bill_status(model.Billno);//更改会员记录状态

                        // The log text starts as the deduction wording, is replaced for a credit,
                        // and is replaced again when a bonus applies.
                        string czlog = string.Format("管理员【{0}】操作代理【{1}】扣款{2}，原因：{3}", context.Session["admin"], model.Username, model.Moneynum, yuany);
                        string sMessage = string.Format("扣款成功，扣款{0}", upmoney);
                        if (type == true)
                        {
                            czlog = string.Format("管理员【{0}】操作代理【{1}】加款{2}，原因：{3}", context.Session["admin"], model.Username, model.Moneynum, yuany);
                            sMessage = string.Format("加款成功，加款{0}", upmoney);
                        }
                        // zsMoney is only set on the credit path, so this branch never runs for a
                        // deduction.
                        if (jjtype == 1 && zsMoney > 0)
                        {
                            czlog = string.Format("管理员【{0}】操作代理加款【转账/扫码】申请通过，金额：{1}，赠送：{2}", context.Session["admin"], upmoney, zsMoney);
                            MODEL.Moneydata datazs = new MODEL.Moneydata();
                            datazs.Username = uname;
                            datazs.Moneynum = zsMoney;
                            datazs.Inputtime = System.DateTime.Now;
                            // The bonus bill number takes a fresh timestamp and a "_song" marker,
                            // and Get_bill is not checked for it.
                            datazs.Billno = uname + "_song" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            datazs.Beizhu = "转账入款-赠送彩金";
                            datazs.Moneystatus = 1;
                            new BLL.Moneydata().add_data(datazs, MODEL.Moneydata.MoneyType.优惠活动);
                            new BLL.Moneydata().update_bill_status(datazs.Billno);
                            sMessage = string.Format("加款成功，加款{0}，赠送彩金{1}", upmoney, zsMoney);
                        }
                        BLL.Log.add_log(czlog, MODEL.Log.LogType.后台财务相关);
                        context.Response.Write(sMessage);
                    }
                    else
                    {
                        context.Response.Write("操作失败，网络延迟导致该单号重复提交，请查看财务记录是否完成！");
                    }
                }
            }
            else
            {
                // Requests without page 17 permission are still written to the finance log,
                // together with the admin's session name.
                BLL.Log.add_log(string.Format("管理员【{0}】未权限下操作了会员额度加减失败，属于非法操作", context.Session["admin"]), MODEL.Log.LogType.后台财务相关);
                context.Response.Write("您暂无权限。");
            }
        }
    }
}
