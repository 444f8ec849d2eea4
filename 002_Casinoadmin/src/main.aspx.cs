/*
 * Admin page code-behind whose only work is calling AdminPub.cookie_session on each load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class main : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // No IsPostBack check guards this, so it also runs on every postback.
            BLL.AdminPub.cookie_session();
        }
    }
}
