/*
 * Prepares the member balance conversion page, and only admins whose session button list contains
 * 2 may open it. It loads the open game interfaces and resolves the user, the selected interface
 * id and the return address. When reg_existx returns false, it calls
 * BLL.Boing.withdrawalWalletBalance with edzh and then reads the member's money for display.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MODEL;

namespace Casino.admin
{
    public class convertUserMoney : System.Web.UI.Page
    {

        protected string username,msg,id;
        protected int money;
        protected string returnUrl;
        public List<api_code> li = new List<api_code>();
        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            if (Session["btns"] == null || Array.IndexOf((Session["btns"] as int[]), 2) == -1)
            {
                Response.Write("您暂无权限！");
                Response.End();
                return;
            }
            li = BLL.Api_CodeBll.GetApiName("is_open=1");
            username = Request.QueryString["username"];
            id = Request.QueryString["id"];
            // On later posts the return address is taken from the posted form. On first entry it
            // is the referrer, or index.aspx when there is none.
            if (Request.Form["returnUrl"] == null)
            {
                returnUrl = HttpContext.Current.Request.UrlReferrer == null ? "index.aspx" : HttpContext.Current.Request.UrlReferrer.ToString();
            }
            else
            {
                returnUrl = Request.Form["returnUrl"];
            }
            if (string.IsNullOrEmpty(id))
            {
                id = "ag";
            }

            if (string.IsNullOrEmpty(username))
            {
                Response.End();
            }

            BLL.Usertable bll = new BLL.Usertable();

            username = new BLL.Pub().Repstr(username);
            if (!bll.reg_existx(username))
            {
                BLL.Boing.withdrawalWalletBalance(username,"edzh");
                money = BLL.Usertable.read_money(username);
            }
        }
    }
}
