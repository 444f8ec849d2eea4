/*
 * Frame page whose only work is the admin session check on load, plus Tray, a holder of five
 * string amount properties with no logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL;

namespace Casino.admin
{
    public partial class top : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();
        }
    }
    /// <summary>
    /// 托盘金额数据
    /// </summary>
    public class Tray
    {
        public string igHandicap { get; set; }
        public string imlotto10059 { get; set; }
        public string GFC { get; set; }
        public string agHandicap { get; set; }
        public string sgwinHandicap { get; set; }
    }
}
