/*
 * Writes payinfo rows from PayInfoBll.SelectAll as JSON, matched exactly on payName. The literal
 * request value "1" instead lists every row.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;

namespace Casino.admin.ajax
{
    /// <summary>
    /// loadpay 的摘要说明
    /// </summary>
    public class loadpay : IHttpHandler, IRequiresSessionState
    {

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            BLL.AdminPub.cookie_session();
            BLL.PayInfoBll pb = new BLL.PayInfoBll();
            List<MODEL.payinfo> payinfo = new List<MODEL.payinfo>();
            string payname = context.Request["payname"];
            string wherestr = "";
            SqlParameter[] par = null;
            // Only the exact text "1" skips the filter. Anything else, including an empty string,
            // is compared against payName through the @payName parameter.
            if (payname != "1")
            {
                wherestr = " payName = @payName";
                par = new SqlParameter[1]{
                                    new SqlParameter("@payName",payname)
                                 };
            }
            else
            {
                // An empty parameter array goes with the empty where clause, so SelectAll receives
                // no parameters at all.
                par = new SqlParameter[0];
            }
            payinfo = pb.SelectAll(wherestr, par);
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            string strjson = jss.Serialize(payinfo);
            context.Response.Write(strjson);
        }
    }
}
