/*
 * Lists admin accounts together with the available roles. It deletes an account named by the del
 * query value and changes an account's role from the posted adminid and roleid. Both changes run
 * before the repeater is bound, so the list shown already reflects them.
 */
using System;

namespace Casino.admin {
    public class adminlist: System.Web.UI.Page {
        public string msg;
        protected System.Web.UI.WebControls.Repeater rep;
        public System.Collections.Generic.List<MODEL.JurisRoleInfo> roleli;

        protected void Page_Load(object sender, EventArgs e) {
            BLL.AdminPub.cookie_session();
            var bll = new BLL.AdminTable();
            // 角色列表
            roleli = new BLL.JurisRoleInfoBll().GetJurisRole("", new System.Data.SqlClient.SqlParameter[0]);
            var del = Request.QueryString["del"];
            if (del != null && del != "") {
                // Only the session account "admin" may delete. Because of short-circuit
                // evaluation, deladmin is never called for other accounts. A non-numeric del makes
                // Convert.ToInt32 throw.
                if (Session["admin"].ToString() != "admin" || !bll.deladmin(Convert.ToInt32(del))) {
                    msg = "删除失败！";
                }
                else {
                    msg = "删除成功！";
                }
            }
            var roleid = Request.Form["roleid"];
            if (roleid != null && roleid != "") {
                // A non-numeric or missing adminid makes Convert.ToInt32 throw; a missing adminid
                // converts to 0.
                if (!bll.UpadminRole(Convert.ToInt32(Request.Form["adminid"]), Convert.ToInt32(roleid))) {
                    msg = "修改失败！";
                }
                else {
                    msg = "修改成功！";
                }
            }
            rep.DataSource = bll.ReadAdminList();
            rep.DataBind();
        }

        /// <summary>
        /// Returns a delete link with a confirm prompt for the row's adminid when the viewer is
        /// "admin", and "无" otherwise.
        /// </summary>
        protected string Vid(int adminid) {
            if (Session["admin"].ToString() != "admin") {
                return "无";
            }
            return string.Format("<a class=\"btn btn-danger btn-xs\" href=\"adminlist.aspx?del={0}\" " +
                                 "onclick=\"return confirm('确定要删除吗？')\">删除账号</a>", adminid);
        }
    }
}
