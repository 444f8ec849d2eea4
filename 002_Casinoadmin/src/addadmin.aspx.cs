/*
 * Creates an admin account from a posted username and a password entered twice, and reports the
 * outcome in msg.
 */
using System;

namespace Casino.admin {
    public class addadmin: System.Web.UI.Page {
        protected string msg;
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e) {
            BLL.AdminPub.cookie_session();
            var username = Request.Form["username"];
            var password1 = Request.Form["password1"];
            var password2 = Request.Form["password2"];
            // On a first load or with any field empty, nothing is done and msg stays null.
            if (username != null && username != "" && password1 != null && password1 != "" && password2 != null &&
                password2 != "") {
                var bll = new BLL.AdminTable();
                // A false result from read_exists is reported as the name already existing. The
                // password comparison and the insert happen only after it returns true.
                if (!bll.read_exists(username)) {
                    msg = username + "已存在！";
                }
                else if (password1 != password2) {
                    msg = "两次输入的密码不一致！";
                }
                else {
                    if (!bll.addadmin(username, password1)) {
                        msg = "添加失败！";
                    }
                    else {
                        msg = "添加成功！";
                    }
                }
            }
        }
    }
}
