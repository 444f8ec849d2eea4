/*
 * Admin endpoint for game-platform records (api_code), with the action chosen by type. Type 2 with
 * an id flips the platform's is_open flag, and type 1 with an id overwrites its names, platform
 * type, language and hot/new flags. Type 3 pulls all platform balances from Boing.total_balances
 * and writes them to every record. Each path that completes answers "ok" (type 3 may answer a
 * retry or error text instead); any other outcome falls through to "no".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updateopen 的摘要说明
    /// </summary>
    public class updateopen : IHttpHandler, IRequiresSessionState
    {

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(System.Web.HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            BLL.AdminPub.cookie_session();
            int id = Convert.ToInt32(context.Request["id"]);
             string title = context.Request["title"];
            string mainname = context.Request["mainname"];
            string name = context.Request["name"];
            string plat = context.Request["plat"];
            string plattype = context.Request["plattype"];
            string gameLang = context.Request["gameLang"];
            int type = Convert.ToInt32(context.Request["type"]);
            int ifhot = Convert.ToInt32(context.Request["ifhot"]);
            int ifnew = Convert.ToInt32(context.Request["ifnew"]);
            /*判断是否单更新平台*/
            if (id != 0 && type == 2)
            {
                // Only the first record the query returns is used.
                List<MODEL.api_code> lists = BLL.Api_CodeBll.GetApiStr("Id=" + id.ToString());
                MODEL.api_code model = lists[0];
                if (model != null && model.Id > 0)
                {
                    // Toggle: an open platform is closed and a closed one is opened, with the
                    // update time stamped on each change.
                    model.is_open = model.is_open ? false : true;
                    model.api_updatetime = DateTime.Now;
                    if (BLL.Api_CodeBll.UpdateApi(model))
                    {
                        context.Response.Write("ok");
                        return;
                    }
                }   
            }
            else if(id!=0 && type==1)
            {
                // title must be non-empty, and plat and plattype must be present; mainname and
                // gameLang may be null and are stored as given.
                if (title != null && title != "" && plattype != null && plat != null)
                {
                    List<MODEL.api_code> lists = BLL.Api_CodeBll.GetApiStr(" Id=" + id.ToString());
                    MODEL.api_code model = lists[0];

                    if (model != null && model.Id > 0)
                    {
                        model.api_name = plat;
                        model.api_title = title;
                        model.api_mainname = mainname;
                        model.plattype = plattype;
                        model.game_lang = gameLang;
                        model.api_updatetime = DateTime.Now;
                        // Only the value 1 sets ifhot or ifnew; any other number, including a
                        // missing field read as 0, clears it.
                        model.ifhot = ifhot == 1 ? true : false;
                        model.ifnew = ifnew == 1 ? true : false;
                        if (BLL.Api_CodeBll.UpdateApi(model))
                        {
                            context.Response.Write("ok");
                            return;
                        }
                    }  
                }
            }
            /*刷新平台*/
            else if (type == 3)
            {
                List<MODEL.api_code> li = BLL.Api_CodeBll.GetAllApi();
                if (li != null && li.Count>0)
                {
                    JObject jsonBalance = new BLL.Boing().total_balances();
                    // A null reply, or a Success that is not true, answers with a retry message,
                    // and nothing is saved.
                    if (jsonBalance == null || !Convert.ToBoolean(jsonBalance["Success"]))
                    {
                        context.Response.Write("重试");
                        return;
                    }
                    dynamic datas = jsonBalance["Data"];
                    // Iterating the Data object yields its properties. Each property name is a
                    // platform name and its value is that platform's balance, copied into the
                    // api_code whose api_name matches. Platforms absent from Data keep their
                    // previous api_money.
                    foreach (JToken obj in datas)
                    {
                        JProperty prop = obj as JProperty;
                        foreach (MODEL.api_code model in li)
                        {
                            if (model.api_name == prop.Name)
                            {
                                model.api_money = Convert.ToDecimal(prop.Value);
                                break;
                            }
                        }
                    }
                    // Every record is saved, matched or not, and "ok" needs all saves to succeed:
                    // 8 records with 7 saved answer the error text instead.
                    int count = li.Count; int success = 0;
                    foreach(MODEL.api_code model in li)
                    {
                        model.api_updatetime = DateTime.Now;
                        if (BLL.Api_CodeBll.UpdateApi(model))
                        {
                            ++success;
                        }
                    }
                    if (count == success)
                    {
                        context.Response.Write("ok");
                        return;
                    }
                    context.Response.Write("异常");
                    return;
                }           
            }
            // Also reached when a lookup finds no usable record, an update fails, or type 3 finds
            // no platforms.
            context.Response.Write("no");          
        }
    }
}
