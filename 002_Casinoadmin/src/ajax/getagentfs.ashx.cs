/*
 * Returns a user's rebate settings as eight comma-separated values in the fixed order type, live,
 * game, fish, sport, chess, lottery, six-lottery. With only a username it reads the
 * lowercutproportion row for that user; with a type as well it reads a CutProportion row of
 * usertype 2, the default row when type is "0" and the row whose id equals type otherwise. A
 * missing username yields "0" and a null lookup result yields "-1".
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// getagentfs 的摘要说明
    /// </summary>
    public class getagentfs : IHttpHandler, IRequiresSessionState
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
            string username = context.Request["username"];
            string type = context.Request["type"];
            // Blank or whitespace usernames skip both lookups, and the type value is then never
            // read.
            if (!string.IsNullOrWhiteSpace(username))
            {
                string strresult = "";
                if (string.IsNullOrWhiteSpace(type))
                {
                    // The username is bound as a SQL parameter rather than spliced into the filter
                    // text.
                    var lowertable = new BLL.lowercutproportionBll().GetAllWhere(" username = @username", new System.Data.SqlClient.SqlParameter("@username", username));
                    if (lowertable != null)
                    {
                        // Only the first returned row is used; a row with type 1, live 0.8 and
                        // every other rate 0.5 would give 1,0.8,0.5,0.5,0.5,0.5,0.5,0.5.
                        strresult = lowertable[0].fs_type.ToString() + ","
                                                   + lowertable[0].fs_live.ToString() + ","
                                                   + lowertable[0].fs_game.ToString() + ","
                                                   + lowertable[0].fs_fish.ToString() + ","
                                                   + lowertable[0].fs_sport.ToString() + ","
                                                   + lowertable[0].fs_chess.ToString() + ","
                                                   + lowertable[0].fs_lottery.ToString() + ","
                                                   + lowertable[0].fs_sixlottery.ToString();
                        context.Response.Write(strresult);
                    }
                    else
                    {
                        context.Response.Write("-1");
                    }

                }
                else
                {
                    string tjsql = " is_default=1 and usertype=2 ";
                    // Type "0" keeps the default-row filter; for type "5" the filter becomes
                    // id=@id with @id bound to 5.
                    if (type != "0")
                    {
                        tjsql = " id=@id and usertype=2 ";
                    }
                    // The @id parameter is bound in both cases, even when the default filter text
                    // does not reference it.
                    var cutbll = new BLL.CutProportionBll().SelectAllWhere(tjsql, new System.Data.SqlClient.SqlParameter("@id", Convert.ToInt32(type)));
                    if (cutbll != null)
                    {
                        strresult = cutbll[0].fstype.ToString() + ","
                                                   + cutbll[0].fs_live.ToString() + ","
                                                   + cutbll[0].fs_game.ToString() + ","
                                                   + cutbll[0].fs_fish.ToString() + ","
                                                   + cutbll[0].fs_sport.ToString() + ","
                                                   + cutbll[0].fs_chess.ToString() + ","
                                                   + cutbll[0].fs_lottery.ToString() + ","
                                                   + cutbll[0].fs_sixlottery.ToString();
                        context.Response.Write(strresult);
                    }
                    else
                    {
                        context.Response.Write("-1");
                    }
                }

            }
            else
            {
                context.Response.Write("0");
            }


        }


    }
}
