/*
 * Admin page for the site announcement: a non-empty posted text is saved and msg reports success
 * or failure.
 */
using BLL;
using System;

namespace Casino.admin
{
    public partial class gonggao : System.Web.UI.Page
    {
        protected string txt;
        protected string msg;

        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();
            string gonggao = Request.Form["gonggao"];
            if (gonggao != null && gonggao != "")
            {
                if (!new Gonggao().UpdateGg(gonggao))
                {
                    msg = "更新失败！";
                }
                else
                {
                    msg = "更新成功！";
                }
            }
            // Read after any update, so the page shows the newly saved text.
            txt = Gonggao.read_gonggao();
        }
    }
}
