/*
 * Shows a paged, filterable list of log entries. The filters come from the request: user name, log
 * type, page number and a date range. The type dropdown is built as an HTML string with the
 * current choice preselected. BLL.Log.ReadAll returns the rows and the paging object, and these
 * feed the repeater and the pager.
 */
using MODEL;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class logdata : System.Web.UI.Page
    {
        protected PageObj pageobj;
        protected string page;
        protected string type;
        protected string objtype;
        protected string username;
        protected string start;
        protected string end;
        protected int pagesize = 20;
        protected Repeater rep;
        protected System.Web.UI.HtmlControls.HtmlGenericControl pagebox;
        /// <summary>
        /// Returns the selected attribute only when both values are equal. For example, with type
        /// "3" only the option whose value is "3" gets it.
        /// </summary>
        private string Selected(string a, string b)
        {
            return a != b ? "" : " selected=\"selected\"";
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            username = Request["username"];
            type = Request["type"];
            // A missing type becomes "0", which selects all log types.
            if (type == null || type == "")
            {
                type = "0";
            }
            objtype = "<select name=\"type\"  class=\"form-control\">";
            objtype += string.Format("<option value=\"0\"{0}>全部</option>", Selected("0", type));
            objtype += string.Format("<option value=\"1\"{0}>会员帐号操作</option>", Selected("1", type));
            objtype += string.Format("<option value=\"2\"{0}>会员真人相关</option>", Selected("2", type));
            objtype += string.Format("<option value=\"3\"{0}>会员财务相关</option>", Selected("3", type));
            objtype += string.Format("<option value=\"4\"{0}>后台财务相关</option>", Selected("4", type));
            objtype += string.Format("<option value=\"5\"{0}>后台操作会员</option>", Selected("5", type));
            objtype += string.Format("<option value=\"6\"{0}>后台真人相关</option>", Selected("6", type));
            objtype += string.Format("<option value=\"7\"{0}>后台登陆退出</option>", Selected("7", type));
            objtype += "</select>";

            // A value that is not numeric would make the Convert.ToInt32 call below throw.
            page = Request.QueryString["page"];
            if (page == null || page == "")
            {
                page = "1";
            }
            start = Request["starttime"];
            end = Request["endtime"];
            // If either bound is missing, both become today's date, so a lone start date is
            // ignored.
            if (start == null || start == "" || end == null || end == "")
            {
                end = start = DateTime.Now.ToString("yyyy-MM-dd");
            }
            Dictionary<string, object> dic = new BLL.Log().ReadAll(pagesize, Convert.ToInt32(page), username, Convert.ToInt32(type), start, end);
            if (dic != null)
            {
                // The dictionary is read by the keys "page" and "dt". The pager box is made
                // visible only when there is more than one page, and otherwise it keeps its markup
                // setting.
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
