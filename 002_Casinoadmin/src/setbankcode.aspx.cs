/*
 * Admin page that adds either a payment bank or a payment channel from posted form fields, then
 * loads the bank list into li for rendering. The submit fields addbank and addpay pick which
 * record is added. Both checks run on every post, so msg keeps the result of whichever add ran
 * last.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class setbankcode : System.Web.UI.Page
    {
        public List<MODEL.paybankinfo> li = new List<MODEL.paybankinfo>();
        protected string msg;

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            BLL.PayBankInfoBll bll = new BLL.PayBankInfoBll();
            if (Request.Form["addbank"] != null)
            {
                // Convert.ToInt32 turns a missing banktype into 0.
                MODEL.paybankinfo bank = new MODEL.paybankinfo { bankName = Request.Form["bankname"], bankCode = Request.Form["bankcode"], bankImg = Request.Form["bankimg"], bankType = Convert.ToInt32(Request.Form["banktype"]) };
                msg = bll.Add(bank) ? "添加成功" : "添加失败";
            }
            if (Request.Form["addpay"] != null)
            {
                // New channels are always stored enabled, with isEnable = 1.
                MODEL.payinfo pay = new MODEL.payinfo { isEnable = 1, payName = Request.Form["name"], payCode = Request.Form["code"], payKey = Request.Form["key"], payUrl = Request.Form["payurl"], singleNumber = Request.Form["order"], returnUrl = Request.Form["tburl"], notifyUrl = Request.Form["yburl"], payPort = Request.Form["port"] };
                msg = new BLL.PayInfoBll().Add(pay) ? "添加成功" : "添加失败";
            }
            // The list is loaded after any add, so a new bank shows up in the same response.
            li = bll.SelectAll("");

            
        }
    }
}
