/*
 * Page that runs the admin session check and, when pcurl is posted, saves a default URL record
 * built from four form fields, setting msg to the result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public class defaulturledit : System.Web.UI.Page
    {
        protected string msg;

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            string pcurl = Request.Form["pcurl"];
            // When no pcurl field was posted, as on a plain GET, nothing is saved and msg stays
            // null.
            if (pcurl != null)
            {
                MODEL.DefaultUrlInfo ui = new MODEL.DefaultUrlInfo { pcurl = pcurl, pcimg = Request.Form["pcimg"], phoneurl = Request.Form["phoneurl"], phoneimg = Request.Form["phoneimg"] };
                // AddDefault's boolean selects the success or failure message.
                msg = new BLL.DefaultUrlBll().AddDefault(ui) ? "添加成功" : "添加失败";
            }
        }
    }
}
