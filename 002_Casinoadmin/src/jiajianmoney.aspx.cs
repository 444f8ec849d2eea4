/*
 * Lets an admin add to or deduct from a member's balance. A posted username is first cleaned by
 * Pub.Repstr and checked with reg_existx. For a known account it calls
 * Boing.withdrawalWalletBalance and then reads the balance into money, so a request with only a
 * username just shows the balance. With valid jk, jkmoney, jktype and beizhu fields it then adds
 * with a bill record (jk "1"), adds with no bill (jk "2"), or deducts with a bill (jk "0") if the
 * amount does not exceed the balance. Every change is logged and the balance is read again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Casino.admin
{
    public partial class jiajianmoney : System.Web.UI.Page
    {
        protected string username;
        /// <summary>
        /// Balance shown on the page; it is also the limit for deductions.
        /// </summary>
        protected int money;
        protected string msg;
        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            string username_ = Request.Form["username"];
            // No username means no lookup at all, so the first GET shows an empty form.
            if (username_ == null || username_ == "")
            {
                return;
            }
            else
            {
                BLL.Usertable usertable = new BLL.Usertable();
                BLL.Pub pub = new BLL.Pub();
                username_ = pub.Repstr(username_);
                // A true result from reg_existx is what leads to the account-not-found message
                // here.
                if (usertable.reg_existx(username_)) //账号不存在
                {
                    this.msg = "帐号不存在！";
                }
                else
                {
                    this.username = username_;
                    #region  第二步：将体育钱包的余额转入中心钱包后才能进行线下扣卡操作
                    BLL.Boing.withdrawalWalletBalance(username, "jkkk");//查看一次沙巴余额，并存入本平台
                    #endregion

                    // Read after the wallet call so the deduction check below compares against the
                    // balance after that call.
                    this.money = BLL.Usertable.read_money(username);
                    string jk = Request.Form["jk"];
                    string jkmoney = Request.Form["jkmoney"];
                    string jktype = Request.Form["jktype"];
                    string beizhu = Request.Form["beizhu"];
                    // Any field outside the accepted values ends the request quietly with the
                    // balance already loaded; only jktype 1, 4, 5 and 6 reach the MoneyType cast
                    // below.
                    if ((jk != "1" && jk != "0" && jk != "2") || jkmoney == null || jkmoney == "" || (jktype != "4" && jktype != "5" && jktype != "6" && jktype != "1"))
                    {
                        return;
                    }
                    if (beizhu == null || beizhu == "")
                    {
                        this.msg = "原因不能为空！";
                        return;
                    }
                    // jk "0" has no case of its own and falls to default, the deduction.
                    switch (System.Convert.ToInt16(jk))
                    {
                        case 1:  //加款
                            BLL.Moneydata addMoneyBll = new BLL.Moneydata();
                            MODEL.Moneydata addRecord = new MODEL.Moneydata();
                            addRecord.Beizhu = beizhu;
                            // The bill number is the username, "_" and a 14-digit 24-hour
                            // timestamp, so two operations on the same user within one second
                            // share a Billno.
                            addRecord.Billno = string.Format("{0}_{1}", username, DateTime.Now.ToString("yyyyMMddHHmmss"));
                            // Convert.ToInt32 throws on a non-integer amount; nothing here catches
                            // it.
                            addRecord.Moneynum = System.Convert.ToInt32(jkmoney);
                            addRecord.Username = username;
                            usertable.update_user_money(addRecord.Username, addRecord.Moneynum, MODEL.Usertable.Money_Jia_Jian.加);  //加款操作
                            // The bill is added and then its status updated by Billno, so it
                            // relies on that Billno matching the record just added.
                            addMoneyBll.add_data(addRecord, (MODEL.Moneydata.MoneyType)System.Convert.ToInt16(jktype));
                            addMoneyBll.update_bill_status(addRecord.Billno);
                            BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】加款{2}，原因：{3}", Session["admin"], addRecord.Username, addRecord.Moneynum, beizhu), MODEL.Log.LogType.后台财务相关);
                            this.msg = "加款成功!";
                            this.money = BLL.Usertable.read_money(username);
                            break;
                        case 2: //加款，不记录账单
                            // Changes the balance and writes the log only; no Moneydata record is
                            // created.
                            int money_2 = System.Convert.ToInt32(jkmoney);
                            usertable.update_user_money(username, money_2, MODEL.Usertable.Money_Jia_Jian.加);
                            BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】加款{2}，原因：{3}", Session["admin"], username, money_2, beizhu), MODEL.Log.LogType.后台财务相关);
                            this.msg = "加款成功!";
                            this.money = BLL.Usertable.read_money(username);
                            break;
                        default:  //扣款
                            int money_t = System.Convert.ToInt32(jkmoney);

                            // Example: with a balance of 500, deducting 500 is allowed and leaves
                            // 0, while 600 is refused.
                            if (money_t <= money) //账户余额够扣
                            {
                                BLL.Moneydata deductMoneyBll = new BLL.Moneydata();
                                MODEL.Moneydata deductRecord = new MODEL.Moneydata();
                                deductRecord.Beizhu = beizhu;
                                deductRecord.Billno = string.Format("{0}_{1}", username, DateTime.Now.ToString("yyyyMMddHHmmss"));
                                // The bill stores the amount as a negative number, while
                                // update_user_money gets the positive amount together with 减.
                                deductRecord.Moneynum = -System.Convert.ToInt32(jkmoney);
                                deductRecord.Username = username;
                                usertable.update_user_money(username, money_t, MODEL.Usertable.Money_Jia_Jian.减);  //扣款操作
                                deductMoneyBll.add_data(deductRecord, (MODEL.Moneydata.MoneyType)System.Convert.ToInt16(jktype));
                                deductMoneyBll.update_bill_status(deductRecord.Billno);
                                BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】扣款{2}，原因：{3}", Session["admin"], username, money_t, beizhu), MODEL.Log.LogType.后台财务相关);
                                this.msg = "扣款成功！";
                                this.money = BLL.Usertable.read_money(username);
                            }
                            else
                            {
                                this.msg =  "扣款失败，原因：大于现有额度！"; //不能负分
                            }
                            break;
                    }
                }
            }
        }
    }
}
