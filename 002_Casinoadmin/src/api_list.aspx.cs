/*
 * Page that, on every load, asks API_isFreeBll for a flag and keeps it in the public isfree field.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL;
using MODEL;

namespace Casino.admin
{
    public class api_list : System.Web.UI.Page
    {
        public bool isfree;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            API_isFreeBll api = new API_isFreeBll();
            isfree=api.GetIsFree();

        }
    }
}
