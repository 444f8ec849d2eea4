/*
 * Handles an admin form that changes one member's balance. It picks a same-host return address,
 * then looks up the member named in the query string. If the posted action, amount, type and note
 * all pass their checks, it adds to or takes from the balance through BLL.Usertable and writes a
 * log entry. The markup reads the results from the protected fields: msg holds the outcome text
 * and money holds the balance after any change. A failed check returns early, which leaves msg
 * empty and shows only the current balance.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class setusermoney : System.Web.UI.Page
    {
        /// <summary>
        /// Set only after the member passes the lookup. Until then, the local variable of the same
        /// name in Page_Load holds the raw query value.
        /// </summary>
        protected string username;
        protected int money;
        protected string msg;
        protected string returnUrl;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Called before any request input is read or any money is moved.
            BLL.AdminPub.cookie_session();
            string username = Request.QueryString["username"];
            // On submit the return address comes from the posted field; on first display it comes
            // from the referrer. Either way it goes through LocalReturnUrl, and with no referrer
            // it is "index.aspx".
            if (Request.Form["returnUrl"] == null)
            {
                if (System.Web.HttpContext.Current.Request.UrlReferrer == null)
                {
                    this.returnUrl = "index.aspx";
                }
                else
                {
                    this.returnUrl = LocalReturnUrl(System.Web.HttpContext.Current.Request.UrlReferrer.ToString());
                }
            }
            else
            {
                this.returnUrl = LocalReturnUrl(Request.Form["returnUrl"]);
            }
            // With no username there is nothing to load, so the page shows empty fields and no
            // message.
            if (username == "" || username == null)
            {
                return;
            }

            BLL.Usertable usertable = new BLL.Usertable();
            // Repstr runs before the lookup, so the existence check, balance reads, updates and
            // log entries all use the same cleaned name.
            username = new BLL.Pub().Repstr(username);
            // A true result from reg_existx takes the not-found branch; only false loads the
            // member.
            if (usertable.reg_existx(username))
            {
                this.msg = "帐号不存在！";
            }
            else
            {


                this.username = username;
                // Read before the post is checked, so a plain GET still shows the balance. Case 0
                // compares against this value.
                this.money = BLL.Usertable.read_money(this.username);
                string jk = Request.Form["jk"];
                string jkmoney = Request.Form["jkmoney"];
                string jktype = Request.Form["jktype"];
                string beizhu = Request.Form["beizhu"];
                // jk selects the operation: 1 records a bill and adds, 0 subtracts, and 2 adds
                // without a bill. Any other value, or a missing amount, ends the request without a
                // message.
                if (jk == "1" || jk == "0" || jk == "2")
                {
                    if (jkmoney == null || jkmoney == "")
                    {
                        return;
                    }

                }
                else
                {
                    return;
                }

                // Only these jktype values pass, and only case 1 uses the value, casting it to
                // MODEL.Moneydata.MoneyType.
                if (jktype == "4" || jktype == "5" || jktype == "6" || jktype == "1")
                {

                }
                else
                {
                    return;
                }

                if(beizhu!=null && beizhu!="")
                {
                    // Convert.ToInt16 always succeeds here because jk is limited to "0", "1" or
                    // "2" above.
                    switch (Convert.ToInt16(jk))
                    {
                        case 1:
                            {
                                //加款
                                BLL.Moneydata bll_moneydata = new BLL.Moneydata();
                                // Billno has the form name_yyyyMMddHHmmss, so two credits for the
                                // same member in the same second get the same number.
                                // Convert.ToInt32 throws on text such as "10.5" before anything is
                                // written.
                                MODEL.Moneydata md = new MODEL.Moneydata() { Beizhu = beizhu, Billno = string.Format("{0}_{1}", username, DateTime.Now.ToString("yyyyMMddHHmmss")), Moneynum = Convert.ToInt32(jkmoney), Username = username };
                                // The balance changes first, then the bill is added with its type,
                                // then its status is set by Billno, which needs the bill to exist
                                // already.
                                usertable.update_user_money(md.Username, md.Moneynum, MODEL.Usertable.Money_Jia_Jian.加);
                                bll_moneydata.add_data(md, (MODEL.Moneydata.MoneyType)Convert.ToInt16(jktype));
                                bll_moneydata.update_bill_status(md.Billno);
                                BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】加款{2}，原因：{3}", Session["admin"], md.Username, md.Moneynum, beizhu), MODEL.Log.LogType.后台财务相关);
                                this.msg = "加款成功!";
                                // Read back from storage so the page shows the stored balance, not
                                // a locally computed sum.
                                this.money = BLL.Usertable.read_money(username);
                                break;
                            }
                        case 0:
                            {
                                int amount = Convert.ToInt32(jkmoney);
                                // Compared with the balance read before the post was checked. For
                                // example, a balance of 100 and an amount of 150 give the failure
                                // message and no change.
                                if (amount <= money)
                                {
                                    //扣款
                                    usertable.update_user_money(username, amount, MODEL.Usertable.Money_Jia_Jian.减);
                                    BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】扣款{2}，原因：{3}", Session["admin"], username, amount, beizhu), MODEL.Log.LogType.后台财务相关);
                                    this.msg = "扣款成功！";
                                    this.money = BLL.Usertable.read_money(username);
                                }
                                else
                                {
                                    this.msg = "扣款失败，原因：大于现有额度！";
                                }
                                break;
                            }
                        case 2:
                            {
                                // Uses the same 加 mode as case 1 but records no bill. The amount
                                // is passed on unchanged and never compared with the balance, so a
                                // negative value reaches update_user_money as is.
                                int amount = Convert.ToInt32(jkmoney);
                                //加上负数。。。
                                usertable.update_user_money(username, amount, MODEL.Usertable.Money_Jia_Jian.加);
                                BLL.Log.add_log(string.Format("管理员【{0}】操作会员【{1}】加款{2}，原因：{3}", Session["admin"], username, amount, beizhu), MODEL.Log.LogType.后台财务相关);
                                this.msg = "加款成功!";
                                this.money = BLL.Usertable.read_money(username);
                                
                                break;
                            }
                    }
                }
                else
                {
                    this.msg = "原因不能为空！";
                }
            }
        }

        private string LocalReturnUrl(string url)
        {
            Uri target;
            if (!string.IsNullOrEmpty(url)
                && Uri.TryCreate(Request.Url, url, out target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
                && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase))
            {
                return target.AbsoluteUri;
            }
            return "index.aspx";
        }
    }
}
