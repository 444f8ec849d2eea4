/*
 * Page that runs the admin cookie session check and loads cut-proportion rows into li; if the
 * query throws, the exception message is written out and the response is ended.
 */
using MODEL;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public class cutproportion : System.Web.UI.Page
    {
        public List<MODEL.cutproportion> li = new List<MODEL.cutproportion>();
        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            BLL.CutProportionBll bll = new BLL.CutProportionBll();
            // An empty where string is passed with an empty parameter array, so no filter
            // condition is supplied.
            string where = "";
            try { li = bll.SelectAllWhere(where, new System.Data.SqlClient.SqlParameter[0]); }
            catch (Exception ex)//抛异常，接受信息
            {
                Response.Write(ex.Message);
                // Ending the response here stops the page from rendering after the error text.
                Response.End();
            }
        }
    }
}
