/*
 * Reads "start", "end" and "plat" from the request and passes them to BI_API.TransferRecode,
 * writing its result as the response. The text "0" is written when a date fails to parse or the
 * platform is empty or missing.
 */
using BLL;
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// loadtransferrecord 的摘要说明
    /// </summary>
    public class loadtransferrecord : IHttpHandler, IRequiresSessionState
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
            DateTime start = new DateTime();
            DateTime end = new DateTime();
            string plant = "";
            try
            {
                // Convert.ToDateTime returns DateTime.MinValue for a missing value rather than
                // throwing. Only text that cannot be parsed reaches the catch.
                start = Convert.ToDateTime(context.Request["start"]);
                end = Convert.ToDateTime(context.Request["end"]);
                plant = context.Request["plat"];
            }
            catch (Exception)
            {
                context.Response.Write("0"); return;
            }
            if (plant == "" || plant == null)
            {
                context.Response.Write("0");
            }
            else
            {
                context.Response.Write(BI_API.TransferRecode(plant, start, end));
            }
        }
    }
}
