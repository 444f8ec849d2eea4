/*
 * Writes the integer balance that BLL.Usertable.read_money returns for the user given in the name
 * request value.
 */
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// getbimoney 的摘要说明
    /// </summary>
    public class getbimoney : IHttpHandler, IRequiresSessionState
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
            string querytype = context.Request["queryType"];
            string usertel = context.Request["name"];
            // When queryType equals "xtye" nothing is written and the body stays empty; any other
            // or missing queryType performs the lookup.
            if (querytype != "xtye")
            {

                int usermoney = BLL.Usertable.read_money(usertel);
                context.Response.Write(usermoney);
            }
        }



    }
}
