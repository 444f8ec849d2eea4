/*
 * Passes the posted IP text to Ban_ip.addip and reports the result in msg; only a missing or empty
 * value is skipped.
 */
using System;

namespace Casino.admin {
    public class addbanip: System.Web.UI.Page {
        protected string msg;

        protected void Page_Load(object sender, EventArgs e) {
            BLL.AdminPub.cookie_session();
            var ip = Request.Form["ip"];
            if (ip != null && ip != "") {
                var bll = new BLL.Ban_ip();
                if (!bll.addip(ip)) {
                    msg = "添加失败";
                }
                else {
                    msg = "添加成功";
                }
            }
        }
    }
}
