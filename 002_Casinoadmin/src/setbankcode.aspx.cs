using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class setbankcode : System.Web.UI.Page
    {
        public List<MODEL.paybankinfo> li = new List<MODEL.paybankinfo>();

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            BLL.PayBankInfoBll bll = new BLL.PayBankInfoBll();
            li = bll.SelectAll("");

            
        }
    }
}
