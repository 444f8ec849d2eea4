using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Casino.admin
{
    public partial class jiajianmoney : System.Web.UI.Page
    {
        protected string username;
        protected int money;
        protected string msg;
        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            string username_ = Request.Form["username"];
            if (username_ == null || username_ == "")
            {
                return;
            }
            else
            {
                BLL.Usertable ek = new BLL.Usertable();
                BLL.Pub bll = new BLL.Pub();
                username_ = bll.Repstr(username_);
                if (ek.reg_existx(username_)) //账号不存在
                {
                    this.msg = "帐号不存在！";
                }
                else
                {
                    this.username = username_;
                    #region  第二步：将体育钱包的余额转入中心钱包后才能进行线下扣卡操作
                    BLL.Boing.withdrawalWalletBalance(username, "jkkk");//查看一次沙巴余额，并存入本平台
                    #endregion

                    this.money = BLL.Usertable.read_money(username);
                    string jk = Request.Form["jk"];
                    string jkmoney = Request.Form["jkmoney"];
                    string jktype = Request.Form["jktype"];
                    string beizhu = Request.Form["beizhu"];
                    if ((jk != "1" && jk != "0" && jk != "2") || jkmoney == null || jkmoney == "" || (jktype != "4" && jktype != "5" && jktype != "6" && jktype != "1"))
                    {
                        return;
                    }
                    if (beizhu == null || beizhu == "")
                    {
                        this.msg = "原因不能为空！";
                        return;
                    }
                    switch (System.Convert.ToInt16(jk))
                    {
                        case 1:  //加款
                            BLL.Moneydata bc = new BLL.Moneydata();
                            MODEL.Moneydata qw = new MODEL.Moneydata();
                            qw.Beizhu = beizhu;
                            qw.Billno = string.Format("{0}_{1}", username, DateTime.Now.ToString("yyyyMMddHHmmss"));
                            qw.Moneynum = System.Convert.ToInt32(jkmoney);
                            qw.Username = username;
                            ek.update_user_money(qw.Username, qw.Moneynum, MODEL.Usertable.Money_Jia_Jian.加);  //加款操作
                            bc.add_data(qw, (MODEL.Moneydata.MoneyType)System.Convert.ToInt16(jktype));
                            bc.update_bill_status(qw.Billno);
                            BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】加款{2}，原因：{3}", Session["admin"], qw.Username, qw.Moneynum, beizhu), MODEL.Log.LogType.后台财务相关);
                            this.msg = "加款成功!";
                            this.money = BLL.Usertable.read_money(username);
                            break;
                        case 2: //加款，不记录账单
                            int money_2 = System.Convert.ToInt32(jkmoney);
                            ek.update_user_money(username, money_2, MODEL.Usertable.Money_Jia_Jian.加);
                            BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】加款{2}，原因：{3}", Session["admin"], username, money_2, beizhu), MODEL.Log.LogType.后台财务相关);
                            this.msg = "加款成功!";
                            this.money = BLL.Usertable.read_money(username);
                            break;
                        default:  //扣款
                            int money_t = System.Convert.ToInt32(jkmoney);

                            if (money_t <= money) //账户余额够扣
                            {
                                BLL.Moneydata kc = new BLL.Moneydata();
                                MODEL.Moneydata kq = new MODEL.Moneydata();
                                kq.Beizhu = beizhu;
                                kq.Billno = string.Format("{0}_{1}", username, DateTime.Now.ToString("yyyyMMddHHmmss"));
                                kq.Moneynum = -System.Convert.ToInt32(jkmoney);
                                kq.Username = username;
                                ek.update_user_money(username, money_t, MODEL.Usertable.Money_Jia_Jian.减);  //扣款操作
                                kc.add_data(kq, (MODEL.Moneydata.MoneyType)System.Convert.ToInt16(jktype));
                                kc.update_bill_status(kq.Billno);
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
