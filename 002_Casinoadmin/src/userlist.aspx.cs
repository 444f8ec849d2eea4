/*
 * Shows one page of members in the admin list. After the session check, it reads the filter text
 * par, the parent id and the page number from the request, asks AdminUserTable.UserList for that
 * page, and binds the returned rows to the repeater.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using MODEL;

namespace Casino.admin
{
    /// <summary>
    /// 会员列表（代理下的会员）
    /// </summary>
    public class userlist : System.Web.UI.Page
    {
        protected PageObj pageobj;
        protected int pagesize = 20;
        protected string nowpage, par, parentid;
        protected Repeater rep;
        protected HtmlGenericControl pagebox;

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            par = Request["par"] ?? "";
            parentid = Request["parentid"] ?? "";
            nowpage = Request.QueryString["page"];
            if (nowpage == null || nowpage == "")
            {
                nowpage = "1";
            }
            // An empty parentid becomes 0; a non-numeric page or parentid makes Convert.ToInt32
            // throw a FormatException.
            Dictionary<string, object> dic = new BLL.AdminUserTable().UserList(pagesize, Convert.ToInt32(nowpage), par, Convert.ToInt32(parentid == "" ? "0" : parentid));
            if (dic != null)
            {
                pageobj = dic["page"] as PageObj;
                rep.DataSource = dic["dt"];
                rep.DataBind();
                if (pageobj.PageLastNum > 1)
                {
                    pagebox.Visible = true;
                }
            }
        }
    }
}
