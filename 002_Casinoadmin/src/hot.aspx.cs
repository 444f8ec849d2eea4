/*
 * Admin list of promotional events. Page_Load first handles any posted action. Make "px" applies a
 * new sort order from sportID. Otherwise, checked ids plus one of the codes qy, ty or sc set the
 * events' status to 1, 2 or 3, and the result is logged. It then always fetches one page of
 * events, filtered by the posted search fields. It rewrites each row's pc column to "a" or "b",
 * binds the rows to rep, and shows the pager when there is more than one page. Any error while
 * listing writes the exception message and ends the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using System.Data;
using System.Text.RegularExpressions;

namespace Casino.admin
{
    public partial class hot : System.Web.UI.Page
    {

        protected string listid;//选中的ID
        protected MODEL.PageObj pageobj;//按钮状态
        protected int pagesize;//分页行数
        protected string parentstr;//显示级别
        protected string nowpage;//当前页
        protected string msg;//操作信息
        private HotBLL hotBLL;

        /// <summary>
        /// Each page of the list shows 20 rows.
        /// </summary>
        public hot()
        {
            pagesize = 20;
        }

        //获取上级的名字
        protected string GetAgentName(int id)
        {
            if (id <= 0)
            {
                return null;
            }
            string name = "";
            if (name != null)
            {
                return "<br /><a href=\"userlist.aspx?parentid=" + id + "\"><span class=\"green\">" + name + "</span></a>";
            }
            return null;
        }
        /// <summary>
        /// Maps 2 to a mobile label, 3 to a computer label and any other value to offline.
        /// </summary>
        protected string OnLineStatus(Int16 status)
        {
            switch (status)
            {
                case 2:
                    return "<strong class='text-green'>手机</strong>";
                case 3:
                    return "<strong class='text-green'>电脑</strong>";
                default:
                    return "离线";
            }
        }

        //页面加载事件
        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();
            hotBLL = new HotBLL();
            string ischk = Request.Form["checkbox"];//获取选中的内容
            string make = Request.Form["make"];//获取操作（确定/停用/删除）
            string sportID = Request.Form["sportID"];//获取移动后的方案ID
            // Stays 2 when make matches none of the codes below, in which case the action name in
            // the log is empty.
            string status = "2";
            if (make == "px")//判断是否移动方案
            {
                if (!string.IsNullOrEmpty(sportID))
                {
                    // sportID holds id,sort pairs joined by '^'. For example, "5,1^9,2" gives
                    // {5→1, 9→2}. Items without exactly one comma are skipped, and a part that
                    // fails to parse becomes 0.
                    List<string> lstr_item = (sportID.Split('^')).ToList();
                    Dictionary<int, int> dic = new Dictionary<int, int>();
                    int id = 0;
                    int sort = 0;
                    foreach (var item in lstr_item)
                    {
                        id = 0;
                        sort = 0;
                        if (!string.IsNullOrEmpty(item))
                        {
                            if (item.Split(',').Length == 2)
                            {
                                int.TryParse(item.Split(',')[0], out id);
                                int.TryParse(item.Split(',')[1], out sort);
                                dic.Add(id, sort);
                            }
                        }
                    }
                    if (dic.Count > 0)
                    {
                        hotBLL.UpdateSort(dic);
                    }
                }
            }
            else
            {
                if (ischk != "" && ischk != null && make != "" && make != null)//判断是否选中记录并且有操作方法
                {
                    string actionName = "";
                    switch (make)
                    {
                        case "qy":
                            actionName = "启用活动";
                            status = "1";
                            break;
                        case "ty":
                            actionName = "停用活动";
                            status = "2";
                            break;
                        case "sc":
                            actionName = "删除活动";
                            status = "3";
                            break;
                    }

                    // ischk, the posted checkbox value, is passed unchanged to UpdateHotStatus()
                    // and written into the log.
                    if (!hotBLL.UpdateHotStatus(ischk, status))
                    {
                        BLL.Log.add_log("管理员【" + Session["admin"] + "】" + actionName + "，ID：" + ischk + "！操作失败，原因：未知", MODEL.Log.LogType.后台手动操作);
                        msg = "操作失败！";
                    }
                    else
                    {
                        msg = "操作成功！";
                        BLL.Log.add_log("管理员【" + Session["admin"] + "】" + actionName + "，ID：" + ischk + "！操作成功", MODEL.Log.LogType.后台手动操作);
                    }
                }
            }
            //查询使用
            string searchstr = Request.Form["searchstr"];//搜索关键词
            string searchtype = Request.Form["searchtype"];//搜索类型
            // A missing page number defaults to 1. A non-numeric one makes Convert.ToInt32 throw
            // inside the try, and the catch below reports it.
            nowpage = Request.QueryString["page"];//获取当前页数
            if (nowpage == null || nowpage == "")
            {
                nowpage = "1";
            }
            listid = Request.QueryString["listid"];//获取选中的ID
            if (listid == null)
            {
                listid = "";
            }
            try
            {
                Dictionary<string, object> dic = hotBLL.GetHotList(pagesize, Convert.ToInt32(nowpage), searchtype, searchstr);
                if (dic != null)
                {
                    if (dic["dt"] is DataTable)
                    {
                        for (int m = 0; m < (dic["dt"] as DataTable).Rows.Count; m++)
                        {
                            if (!string.IsNullOrEmpty((dic["dt"] as DataTable).Rows[m]["pc"].ToString()))
                            {
                                string pc = (dic["dt"] as DataTable).Rows[m]["pc"].ToString().Trim();
                                // pc becomes "a" when its second character is 'a' or it contains
                                // "hotApplication" after position 0, and "b" otherwise. For
                                // example, "xa" becomes "a" and "xyz" becomes "b". Empty values
                                // are left unchanged.
                                if (pc[1].Equals('a') || pc.IndexOf("hotApplication") > 0)
                                {
                                    (dic["dt"] as DataTable).Rows[m]["pc"] = "a";

                                }
                                else
                                {
                                    (dic["dt"] as DataTable).Rows[m]["pc"] = "b";
                                }
                            }
                        }
                    }
                    pageobj = dic["page"] as MODEL.PageObj;
                    rep.DataSource = dic["dt"];
                    rep.DataBind();//数据源绑定到控件上面
                    // pagebox is only ever switched on here; with a single page it keeps the
                    // visibility set in the markup.
                    if (pageobj.PageLastNum > 1)//判断当前是否只有一页
                    {
                        pagebox.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The request stops after the message, so nothing is bound.
                Response.Write(ex.Message);
                Response.End();
            }
        }


        /// <summary>
        /// Removes tags and then entities from the value's text; null or empty input gives an empty
        /// string. For example, "&lt;b&gt;A&amp;amp;B&lt;/b&gt;" becomes "A&amp;amp;B" after the
        /// first pass and "AB" after the second.
        /// </summary>
        protected static string ReplaceHtmlTag(object html)
        {
            string strHtml = string.Empty;
            if (html != null && !string.IsNullOrEmpty(html.ToString()))
            {
                strHtml = Regex.Replace(html.ToString(), "<[^>]+>", "");
                strHtml = Regex.Replace(strHtml, "&[^;]+;", "");
            }
            return strHtml;
        }
    }
}
