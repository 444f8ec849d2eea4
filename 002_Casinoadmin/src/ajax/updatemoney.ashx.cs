/*
 * Credits or debits a member's balance from the admin panel and records it as a finance entry. The
 * session must hold an int array under pageids that contains 17; otherwise the attempt is logged
 * and refused. After validating the form it picks add or subtract, adds an optional bonus on
 * credits and builds a bill number from the member name and a millisecond timestamp. Only when
 * that number is unused does it change the balance, store and settle the finance record, log the
 * action and write a readable message back.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updatemoney 的摘要说明
    /// </summary>
    public class updatemoney : IHttpHandler, IRequiresSessionState
    {

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(System.Web.HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            BLL.AdminPub.cookie_session();
            if (context.Session["pageids"] != null)
            {
                int[] ids = context.Session["pageids"] as int[];
                if (Array.IndexOf(ids, 17) != -1)
                {

                    int id = Convert.ToInt32(context.Request["id"]);
                    int money = Convert.ToInt32(context.Request["upmoney"]);
                    int jjtype = Convert.ToInt32(context.Request["jjtype"]);
                    // Convert.ToBoolean accepts "true" or "false" in any case, and a missing value
                    // yields false, so the request becomes a debit.
                    bool type = Convert.ToBoolean(context.Request["type"]);
                    string yuany = context.Request["yuany"];
                    string name = context.Request["name"];
                    // Bonus added on top of a credit; it stays 0 for debits and for any jjtype
                    // other than 1.
                    int hklv = 0;
                    if (id >= 1 && money >= 1 && money <= 9999999 && jjtype >= 1 && yuany != null && yuany != "")
                    {
                        BLL.Usertable bll = new BLL.Usertable();
                        BLL.Moneydata moneydata = new BLL.Moneydata();
                        // A true result from reg_existx is treated as the member being absent.
                        if (bll.reg_existx(id))
                        {
                            context.Response.Write("该会员不存在！");
                            return;
                        }

                        MODEL.Moneydata model = new MODEL.Moneydata();
                        model.Beizhu = yuany;
                        int balance = BLL.Usertable.read_money(id);
                        MODEL.Usertable.Money_Jia_Jian jj = MODEL.Usertable.Money_Jia_Jian.减;
                        if (type)
                        {

                            jj = MODEL.Usertable.Money_Jia_Jian.加;
                            if (jjtype == 1)
                            {
                                // The bonus is the configured hk_lv rate times the amount, rounded
                                // to an int: a rate of 0.02 and money 1000 give hklv 20.
                                hklv = Convert.ToInt32(Convert.ToSingle(BLL.Pub.Get_AppSetting("hk_lv")) * money);
                            }
                         
                            model.Moneynum = money;
                        }
                        else
                        {
                            // A debit may not exceed the balance read above: balance 500 and money
                            // 800 are refused before anything is written.
                            if (balance < money)
                            {
                                context.Response.Write("扣款失败，扣款金额大于会员余额！");
                                return;
                            }
                            model.Moneynum = -money;

                        }
                        // The bill number is the name, an underscore and yyyyMMddHHmmssfff, so two
                        // requests for the same name collide only within the same millisecond;
                        // Get_bill returning 0 means the number is unused.
                        model.Billno = string.Format("{0}_{1}", name, DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                        model.Username = name;
                        if (moneydata.Get_bill(model.Billno) == 0)
                        {
                            // The balance moves by money plus the bonus, while the main record
                            // keeps only money, negated for a debit: with money 1000 and hklv 20
                            // the member gains 1020. jjtype is cast straight into MoneyType.
                            bll.update_user_money(id,money+hklv, jj);
                            moneydata.add_data(model, (MODEL.Moneydata.MoneyType)Convert.ToInt16(jjtype));
                            moneydata.update_bill_status(model.Billno);
                            // For a debit Moneynum is negative, so the logged amount carries the
                            // minus sign.
                            string log = string.Format("管理员【{0}】操作会员【{1}】扣款{2}，原因：{3}", context.Session["admin"], model.Username, model.Moneynum, yuany);
                            string msg = string.Format("扣款成功，扣款{0}",money);
                            if (type)
                            {
                                log = string.Format("管理员【{0}】操作会员【{1}】加款{2}，原因：{3}", context.Session["admin"], model.Username, model.Moneynum, yuany);
                                msg = string.Format("加款成功，加款{0}",money);
                            }

                            // When a bonus applies, the log line is replaced by a
                            // transfer-approval text, and a second, already settled record of type
                            // 优惠活动 with a _song bill number holds the bonus.
                            if (jjtype == 1 && hklv > 0)
                            {
                                 log = string.Format("管理员【{0}】操作会员加款【转账/扫码】申请通过，金额：{1}，赠送：{2}", context.Session["admin"], money,hklv);
                                 BLL.Moneydata bll2 = new BLL.Moneydata();
                                 /* 加款赠送保存财务记录 */
                                 MODEL.Moneydata mdata2 = new MODEL.Moneydata();
                                 mdata2.Username = name;
                                 mdata2.Moneynum = hklv;
                                 mdata2.Inputtime = DateTime.Now;
                                 mdata2.Billno = mdata2.Username + "_song" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                                 mdata2.Beizhu = "转账入款-赠送彩金";
                                 mdata2.Moneystatus = 1;
                                 bll2.add_data(mdata2, MODEL.Moneydata.MoneyType.优惠活动);
                                 bll2.update_bill_status(mdata2.Billno);
                                 msg = string.Format("加款成功，加款{0}，赠送彩金{1}",money,hklv);
                            }
                            BLL.Log.add_log(log,MODEL.Log.LogType.后台财务相关);
                            context.Response.Write(msg);
                        }
                        else
                        {
                            context.Response.Write("操作失败，网络延迟导致该单号重复提交，请查看财务记录是否完成！");
                        }
                    }
                    else
                    {
                        // Reached when the id, the amount range 1 to 9999999, jjtype or the reason
                        // text fails validation.
                        context.Response.Write("操作失败，网络错误。");
                    }

                }
                else
                {
                    BLL.Log.add_log(string.Format("管理员【{0}】未权限下操作了会员额度加减失败，属于非法操作",context.Session["admin"]),MODEL.Log.LogType.后台财务相关);
                    context.Response.Write("您暂无权限。");
                }
            }
            else
            {
                 BLL.Log.add_log(string.Format("管理员【{0}】未权限下操作了会员额度加减失败，属于非法操作", context.Session["admin"]), MODEL.Log.LogType.后台财务相关);
                context.Response.Write("您暂无权限。");
            }
            
            
        }
    }
}
