/*
 * Master page that checks page-level permissions before any content page under it runs. It calls
 * cookie_session, then compares the request path with the page list saved in session at login. A
 * path that matches a listed page whose id is not among the permitted ids ends the response with a
 * refusal message. Paths that match no listed page are not checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MODEL;

namespace Casino.admin {
    public class AdminUI: System.Web.UI.MasterPage {
        protected System.Web.UI.WebControls.ContentPlaceHolder head;
        protected System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder;

        protected void Page_Load(object sender, EventArgs e) {
            BLL.AdminPub.cookie_session();
            //登录时已保存页面权限，如果改了权限要重新登录
            var pageli = Session["pageli"] as List<JurisPageInfo>;
            // With no page list in session, the response ends with an empty body.
            if (pageli == null) {
                Response.End();
                return;
            }
            var pageids = Session["pageids"] as int[];
            var path = Request.Path;
            if (path.IndexOf("moneylist.aspx") != -1) {
                // For moneylist.aspx, up to five characters of the query count as part of the page
                // key, so "?type=1" gives "moneylist.aspx?type".
                path += Request.Url.Query.Substring(0, Math.Min(5, Request.Url.Query.Length));
            }
            if (pageli.Count(u => "/admin/" + u.pageurl == path) > 0) {
                var pid = pageli.Where(u => "/admin/" + u.pageurl == path).FirstOrDefault().id;
                //没权限
                if (!pageids.Contains(pid)) {
                    Response.Write("您无权限访问。");
                    Response.End();
                    return;
                }
            }
        }
    }
}
