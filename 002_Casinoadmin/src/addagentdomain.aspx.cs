/*
 * Binds a domain to an agent account. The posted username must resolve to an agent id that has no
 * domain yet, and the domain in yuming is then stored. username is cleared when the user is not an
 * agent or already has a domain.
 */
using System;

namespace Casino.admin {
    public class addagentdomain: System.Web.UI.Page {
        protected string username;
        protected string msg;

        protected void Page_Load(object sender, EventArgs e) {
            BLL.AdminPub.cookie_session();
            username = Request.Form["username"];
            if (username == "" || username == null) {
                return;
            }
            //获取id
            var userbll = new BLL.Usertable();
            // Only an id greater than zero counts as an agent; zero or less gives the "not an
            // agent" message.
            var uid = userbll.read_agentid(username);
            if (uid > 0) {
                var bll = new BLL.Agenturl();
                if (bll.read_agent_url(uid) != null) {
                    msg = username + "的代理域名已存在";
                    username = "";
                }
                else {
                    var yuming = Request.Form["yuming"];
                    // If no domain is posted, nothing is stored and msg stays null, while username
                    // is kept.
                    if (yuming != "" && yuming != null) {
                        if (!bll.AddAgenturl(uid, yuming)) {
                            msg = username + "的代理域名绑定失败";
                        }
                        else {
                            msg = username + "的代理域名已绑定";
                        }
                    }
                }
            }
            else {
                msg = username + "不是代理";
                username = "";
            }
        }
    }
}
