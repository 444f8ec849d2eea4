/*
 * Returns bank records from PayBankInfoBll.SelectAll as JSON, filtered by a partial match on the
 * "bankname" request value. When that value is empty or missing, the where clause stays empty and
 * no filter is applied.
 */
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;

namespace Casino.admin.ajax
{
    /// <summary>
    /// loadbank 的摘要说明
    /// </summary>
    public class loadbank : IHttpHandler, IRequiresSessionState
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
            string strBankname = context.Request["bankname"];
            string wherestr = "";
            if (strBankname != "" && strBankname != null)
            {
                // Percent signs on both sides make LIKE match any name that contains the value.
                // The value is passed as a parameter rather than spliced into the SQL text.
                wherestr = " bankName like @bankName";
            }
            BLL.PayBankInfoBll bb = new BLL.PayBankInfoBll();
            // The parameter is built even when no filter is used. A null name concatenates to
            // "%%".
            SqlParameter[] par = { 
                                    new SqlParameter("@bankName","%" + strBankname+"%")
                                 };
            var payinfo = bb.SelectAll(wherestr, par);
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            string strjson = jss.Serialize(payinfo);
            context.Response.Write(strjson);
        }
    }
}
