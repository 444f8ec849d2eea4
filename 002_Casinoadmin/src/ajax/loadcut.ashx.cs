/*
 * Lists cutproportion rows from CutProportionBll.SelectAllWhere as JSON, optionally filtered by
 * user type. If the query throws, the exception message is written as the response instead of
 * JSON.
 */
using BLL;
using Casino.Common;
using MODEL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// loadcut 的摘要说明
    /// </summary>
    public class loadcut : IHttpHandler, IRequiresSessionState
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
            AdminPub.cookie_session();
            string usertype = context.Request["usertype"];

            // Any value other than "0", "1" or "2", including a missing one, falls back to "0",
            // meaning no filter. This guarantees the Convert.ToInt32 below always succeeds.
            if (usertype != "0" && usertype != "1" && usertype != "2") { usertype = "0"; }
            CutProportionBll cut = new CutProportionBll();
            string wheresql = "";
            if (usertype == "0")
            {
                wheresql = "";
            }
            else
            {
                wheresql = " usertype= @usertype";
            }
            // The parameter is created in every case. With "0" it holds 0 and goes unused, because
            // the where clause is empty.
            SqlParameter[] para = { new SqlParameter("@usertype", Convert.ToInt32(usertype)) };
            #region
            try
            {
                List<MODEL.cutproportion> li = cut.SelectAllWhere(wheresql, para);
                JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
                context.Response.Write(javaScriptSerializer.Serialize(li));
            }
            catch (Exception ex)
            {
                context.Response.Write(ex.Message);
                // Response.End stops the request right after the message, so nothing else is
                // appended.
                context.Response.End();
                return;
            }
            #endregion
        }
    }
}
