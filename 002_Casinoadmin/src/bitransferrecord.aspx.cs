/*
 * Page that runs the admin cookie session check, then loads every API code record from Api_CodeBll
 * into the public li list.
 */
using BLL;
using MODEL;
using System;
using System.Collections.Generic;

namespace Casino.admin
{
    public class bitransferrecord : System.Web.UI.Page
    {
        protected string msg;
        protected System.Web.UI.WebControls.Repeater rep;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            li = Api_CodeBll.GetAllApi();
            // A null result is replaced with an empty list, so li is never null once the load
            // finishes.
            if (li == null)
            {
                li = new List<api_code>();
            }
        }
        public List<api_code> li = new List<api_code>();
    }
}
