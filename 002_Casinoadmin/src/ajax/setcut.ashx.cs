/*
 * Adds or updates one cutproportion row from request values, depending on whether "type" is "add"
 * or "update". Each action is logged under the session's "admin" name. Rates arrive as percentages
 * and are stored as fractions. Any exception, including a parse failure, is written back as its
 * message.
 */
using BLL;
using Casino.Common;
using MODEL;
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// setcut 的摘要说明
    /// </summary>
    public class setcut : IHttpHandler, IRequiresSessionState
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
            try
            {
                AdminPub.cookie_session();

                // Convert treats a missing value as 0 or false. Text that does not parse throws
                // and lands in the catch below.
                int id = Convert.ToInt32(context.Request["id"]);
                int usertype = Convert.ToInt32(context.Request["usertype"]);
                int fstype = Convert.ToInt32(context.Request["fstype"]);
                bool isdefault = Convert.ToBoolean(context.Request["isdefault"]);
                string grade = context.Request["grade"];
                // Each rate is divided by 100, so fs_live "1.5" becomes 0.015.
                decimal fs_live = Convert.ToDecimal(context.Request["fs_live"]) / 100;
                decimal fs_game = Convert.ToDecimal(context.Request["fs_game"]) / 100;
                decimal fs_chess = Convert.ToDecimal(context.Request["fs_chess"]) / 100;
                decimal fs_sport = Convert.ToDecimal(context.Request["fs_sport"]) / 100;
                decimal fs_fish = Convert.ToDecimal(context.Request["fs_fish"]) / 100;
                decimal fs_lottery = Convert.ToDecimal(context.Request["fs_lottery"]) / 100;
                decimal fs_sixlottery = Convert.ToDecimal(context.Request["fs_sixlottery"]) / 100;
                string type = context.Request["type"];
                // Every scaled rate must lie between 0 and 1, which means 0 to 100 as sent. A
                // value of 150 scales to 1.5 and is rejected.
                if (fs_live > 1 || fs_live < 0 || fs_game > 1 || fs_game < 0 || fs_chess > 1 || fs_chess < 0 || fs_sport > 1 || fs_sport < 0 || fs_fish > 1 || fs_fish < 0 || fs_lottery > 1 || fs_lottery < 0 || fs_sixlottery > 1 || fs_sixlottery < 0)
                {
                    context.Response.Write("反水比例设置错误！");
                    return;
                }
                // usertype and fstype must each be 1 or 2, and grade must be non-empty.
                if (!(usertype == 2 || usertype == 1) || !(fstype == 2 || fstype == 1) || grade == "" || grade == null)
                {
                    context.Response.Write("参数错误！");
                    return;
                }
                MODEL.cutproportion cut = new MODEL.cutproportion();
                cut.id = id;
                cut.grade = grade;
                cut.Is_default = isdefault;
                cut.usertype = usertype;
                cut.fstype = fstype;
                cut.fs_chess = fs_chess;
                cut.fs_fish = fs_fish;
                cut.fs_game = fs_game;
                cut.fs_live = fs_live;
                cut.fs_lottery = fs_lottery;
                cut.fs_sixlottery = fs_sixlottery;
                cut.fs_sport = fs_sport;
                // For usertype 1 the stored fstype is forced to 1, whatever was sent.
                if (usertype == 1)
                {
                    cut.fstype = 1;
                }
                // A type other than "add" or "update" passes every check but writes nothing,
                // returning an empty response.
                if (type == "add")
                {
                    // The add branch does not check id. Its log entry is written whatever AddCut
                    // returned.
                    context.Response.Write(new CutProportionBll().AddCut(cut));
                    //添加日志
                    BLL.Log.add_log(string.Format("管理员【{0}】添加了反水比例。", context.Session["admin"]), MODEL.Log.LogType.后台操作会员);

                }
                else if (type == "update")
                {
                    // An update needs an id of at least 1.
                    if (id < 1)
                    {
                        context.Response.Write("参数错误！");
                        return;
                    }
                    // The entry is logged before UpdateCut runs, so it is recorded even if the
                    // update fails or throws.
                    BLL.Log.add_log(string.Format("管理员【{0}】修改了反水比例,id【{1}】。", context.Session["admin"], cut.id), MODEL.Log.LogType.后台操作会员);
                    context.Response.Write(new CutProportionBll().UpdateCut(cut));

                }
            }

            catch (Exception ex)
            {
                context.Response.Write(ex.Message);
                context.Response.End();
                return;
            }

        }
    }
}
