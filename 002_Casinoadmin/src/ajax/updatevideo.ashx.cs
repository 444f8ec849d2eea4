/*
 * Updates one video game record: numeric ids, display strings and three flags are read from the
 * request, packed into named SQL parameters and passed to VideoGameBll.UpdateGame. Only the three
 * ids are checked here, and the string fields go through as received. The reply is "1" or "0" as
 * plain text.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updatevideo 的摘要说明
    /// </summary>
    public class updatevideo : IHttpHandler, IRequiresSessionState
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
            int platformId = Convert.ToInt32(context.Request["platformId"]);
            int gameplayId = Convert.ToInt32(context.Request["gameplayId"]);
            string name = context.Request["name"];
            string gameName = context.Request["gameName"];
            string gameType = context.Request["gameType"];
            string gameId = context.Request["gameId"];
            string gameport = context.Request["gameport"];
            // Convert.ToBoolean returns false for a missing value, accepts "true" or "false" in
            // any case, and throws FormatException for other text such as "1".
            bool ifhot = Convert.ToBoolean(context.Request["ifhot"]);
            bool ifnew = Convert.ToBoolean(context.Request["ifnew"]);
            bool recom = Convert.ToBoolean(context.Request["recom"]);

            string onlyImg = context.Request["onlyImg"];

            // Each of id, platformId and gameplayId must be non-zero, and a missing one converts
            // to 0 and is rejected.
            if ((platformId == 0 || gameplayId == 0) ||id==0)
            {
                context.Response.Write("0");
                return;
            }

            // The request keys map onto differently named parameters: name becomes @chineseName,
            // gameplayId becomes @gamePlayId, gameport becomes @gamePort and recom becomes
            // @ifrecom.
            SqlParameter[] param ={
                                     new SqlParameter("@platformId",platformId),
                                     new SqlParameter("@id",id),
                                     new SqlParameter("@gamePlayId",gameplayId),
                                     new SqlParameter("@chineseName",name),
                                     new SqlParameter("@gameName",gameName),
                                     new SqlParameter("@gameType",gameType),
                                     new SqlParameter("@gameId",gameId),
                                     new SqlParameter("@gamePort",gameport),
                                     new SqlParameter("@ifnew",ifnew),
                                     new SqlParameter("@ifhot",ifhot),
                                     new SqlParameter("@ifrecom",recom),
                                     new SqlParameter("@onlyImg",onlyImg)
                                 };
            BLL.VideoGameBll bll = new BLL.VideoGameBll();
            if (bll.UpdateGame(param))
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
