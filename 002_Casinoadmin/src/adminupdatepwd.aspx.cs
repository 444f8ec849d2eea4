/*
 * Changes the logged-in admin's password. The name comes from session, and the old password must
 * pass read_login first.
 */
using System;

namespace Casino.admin {
    public class adminupdatepwd: System.Web.UI.Page {
        protected string msg;
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e) {
            BLL.AdminPub.cookie_session();
            var oldpwd = Request.Form["oldpassword"];
            var newpwd1 = Request.Form["password1"];
            var newpwd2 = Request.Form["password2"];
            if (oldpwd == null || oldpwd == "" || newpwd1 == null || newpwd1 == "" || newpwd2 == null ||
                newpwd2 == "") {
                return;
            }
            // The mismatch check runs before any database call, so a typo costs no lookup.
            if (newpwd1 != newpwd2) {
                msg = "两次输入的密码不一致！";
                return;
            }
            var bll = new BLL.AdminTable();
            MODEL.AdminTable model = new MODEL.AdminTable {
                Administrator = Session["admin"].ToString(),
                Password = oldpwd,
            };
            // read_login checks the session name with the old password. When it fails, the update
            // is never attempted.
            if (!bll.read_login(model)) {
                msg = "您输入的旧密码错误！";
            }
            else {
                // The update is keyed by the session name, so only the current admin's password
                // changes.
                if (!bll.UpdatePwd(model.Administrator, newpwd1)) {
                    msg = "修改失败！";
                }
                else {
                    msg = "修改成功！";
                }
            }
        }
    }
}
