/*
 * Saves admin roles and each role's page and button rights, then loads the data the page shows.
 * The saves run before the reads, so changes made in the same request appear, and the outcome text
 * is left in msg.
 */
using BLL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Data.SqlClient;
using MODEL;
using System.Security.Cryptography;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using System.Web.Script.Serialization;
using System.Timers;
using Newtonsoft.Json.Linq;

namespace Casino.admin
{
    public partial class jurisoperrate : System.Web.UI.Page
    {
        public List<MODEL.JurisPageInfo> pageli;
        public List<MODEL.JurisRoleInfo> roleli;
        public List<MODEL.PagebtnInfo> btnli;
        public int roleid;
        public int[] rolepages = new int[0], rolebtns = new int[0];
        protected string msg;

        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();

            BLL.JurisRoleInfoBll bll = new BLL.JurisRoleInfoBll();
            string rolename = Request.Form["rolename"];
            if (Request.Form["saverole"] != null && !string.IsNullOrEmpty(rolename))
            {
                int id = Convert.ToInt32(Request.Form["id"]);
                // An id of 0 adds a role; any other id renames that role. A missing id converts to
                // 0.
                msg = (id == 0 ? bll.AddRole(rolename) : bll.UpRole(rolename, id)) ? "保存成功！" : "保存失败！";
            }
            // Taken from the form or the query string. A missing value gives 0, which skips both
            // the rights save and the rights load.
            roleid = Convert.ToInt32(Request["roleid"]);
            if (Request.Form["saveright"] != null && roleid > 0)
            {
                // Input like "3,,7" gives {3, 7}; a non-numeric entry makes int.Parse throw.
                int[] pages = (Request.Form["pageid"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
                int[] btns = (Request.Form["btnid"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
                // An empty button list is allowed. UpRoleBtn runs only when UpRolePage succeeds,
                // since && short-circuits.
                if (pages.Length == 0)
                    msg = "请选择页面！";
                else
                    msg = bll.UpRolePage(pages, roleid) && bll.UpRoleBtn(btns, roleid) ? "保存成功！" : "保存失败！";
            }
            if (roleid > 0)
            {
                rolepages = bll.GetRolePage(roleid);
                rolebtns = bll.GetRoleBtn(roleid);
            }

            pageli = new BLL.JurisRoleInfoBll().GetJurisPage("");
            roleli = new BLL.JurisRoleInfoBll().GetJurisRole("");
            btnli = new BLL.JurisRoleInfoBll().GetPageBtn("");


        }
    }
}
