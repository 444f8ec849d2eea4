using BLL;
using System;
using System.Collections.Generic;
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

        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();

            pageli = new BLL.JurisRoleInfoBll().GetJurisPage("");
            roleli = new BLL.JurisRoleInfoBll().GetJurisRole("");
            btnli = new BLL.JurisRoleInfoBll().GetPageBtn("");


        }
    }
}
