/*
 * Saves a video game's five sort positions (game play, new, hot, all and recommended). It
 * validates them and passes them with the id to VideoGameBll.UpdateSort, and that method's result
 * is written straight back as the response.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updatevideosort 的摘要说明
    /// </summary>
    public class updatevideosort : IHttpHandler, IRequiresSessionState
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
            BLL.VideoGameBll bll = new BLL.VideoGameBll();
            int hotsort = Convert.ToInt32(context.Request["hotsort"]);
            int id = Convert.ToInt32(context.Request["id"]);
            int newsort = Convert.ToInt32(context.Request["newsort"]);
            int gameplaysort = Convert.ToInt32(context.Request["gameplaysort"]);
            int allsort = Convert.ToInt32(context.Request["allsort"]);
            int recomsort = Convert.ToInt32(context.Request["recomsort"]);

            // Every sort value must lie in 1 to 999 and id must be at least 1. For example,
            // hotsort=1000, or any missing value converting to 0, makes the handler answer "-1"
            // without calling UpdateSort.
            if (id < 1 || newsort < 1 || newsort > 999 || hotsort < 1 || hotsort > 999 || gameplaysort < 1 || gameplaysort > 999 || allsort < 1 || allsort > 999 || recomsort < 1 || recomsort > 999)
            {
                context.Response.Write("-1");
                return;
            }

            SqlParameter[] pm ={new SqlParameter("@id",id),
                                new SqlParameter("@gameplaysort",gameplaysort),
                                new SqlParameter("@newsort",newsort),
                                new SqlParameter("@hotsort",hotsort),
                                new SqlParameter("@allsort",allsort),
                                new SqlParameter("@recomsort",recomsort)};
            // On valid input the reply is whatever UpdateSort returns, unlike the fixed "-1" used
            // for bad input.
            context.Response.Write(bll.UpdateSort(pm));
        }
    }
}
