/*
 * Switches one video game's enabled flag: the id and a numeric type come from the request, are
 * wrapped as SQL parameters and passed to VideoGameBll.UpdateEnable, with "1" or "0" written back
 * as plain text.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updateenable 的摘要说明
    /// </summary>
    public class updateenable : IHttpHandler, IRequiresSessionState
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
            int id = Convert.ToInt32(context.Request["id"]);
            int type = Convert.ToInt32(context.Request["type"]);
            // A missing id converts to 0, so this rejects requests that do not name a game.
            if (id == 0)
            {
                context.Response.Write("0");  
                return;
            }
            // Any non-zero type enables the game, e.g. type=2 gives true, while type=0 or a
            // missing type gives false.
            SqlParameter[] pm ={
                                   new SqlParameter("@id",id),
                                   new SqlParameter("@Enable",type==0?false:true)
                                   };
            BLL.VideoGameBll bll = new BLL.VideoGameBll();
            if (bll.UpdateEnable(pm))
            {
                context.Response.Write("1");  
            }
            else
            {
                context.Response.Write("0");  
            }
            
        }
    }
}
