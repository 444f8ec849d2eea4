/*
 * Lists agents one page at a time. sjagentid, which is 0 when missing, picks the parent, and the
 * search fields, page number and date range go to UserListAgent. The returned dictionary supplies
 * the repeater rows under dt and the paging under page. The grade list loaded alongside is what
 * Handler searches to turn a cutproportion id into its grade.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Newtonsoft.Json;
using BLL;
using MODEL;

namespace Casino.admin
{
    /// <summary>
    /// 代理商层级
    /// </summary>
    public class agentlist : System.Web.UI.Page
    {
        private BLL.AdminUserTable adminUserTable = null;
        protected int pagesize = 20, sjagentid = 0;
        protected string msg, parentstr, nowpage, start, end;
        protected string sjagentname = "一级代理列表";
        protected MODEL.PageObj pageobj = null;
        protected List<Dictionary<string, Object>> cutproportionList = null;
        protected Repeater rep;
        protected HtmlGenericControl pagebox;

        protected string GetAgentName(int id)
        {
            if (id <= 0)
            {
                return null;
            }
            var n = adminUserTable.Read_AgentToUsername(id);
            if (n != null)
            {
                // The name is HTML-encoded before it goes into the link text.
                return string.Format("<br /><a href=\"userlist.aspx?parentid={0}\"><span class=\"green\">{1}</span></a>", id, HttpUtility.HtmlEncode(n));   //代理商返回URL
            }
            return null;
        }
        protected string OnLineStatus(Int16 status)
        {
            // Only 2 and 3 count as online; 1 and every other value fall through to 离线.
            switch (status)
            {
                case 1:
                    break;
                case 2:
                    return "<strong class='text-green'>在线</strong>";
                case 3:
                    return "<strong class='text-green'>在线</strong>";
                default:
                    break;
            }


            return "离线";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            adminUserTable = new BLL.AdminUserTable();

            sjagentid = Convert.ToInt32(Request["sjagentid"]);
            // The caller-supplied name is HTML-encoded because it is written into the page.
            sjagentname = string.IsNullOrWhiteSpace(Request["sjagentname"]) ? "一级代理列表" : (HttpUtility.HtmlEncode(Request["sjagentname"]) + "：下一级代理列表");
            string searchstr = Request.Form["searchstr"];
            string searchtype = Request.Form["searchtype"];
            start = Request.Form["starttime"];
            end = Request.Form["endtime"];
            nowpage = Request.QueryString["page"];
            if (nowpage == null || nowpage == "")
            {
                nowpage = "1";
            }

            // If either date is missing, both become today, so a half-filled range is dropped.
            if (start == null || start == "" || end == null || end == "")
            {
                end = start = System.DateTime.Now.ToString("yyyy-MM-dd");
            }

            try
            {
                var list = adminUserTable.UserListAgent(sjagentid, pagesize, Convert.ToInt32(nowpage), searchtype, searchstr,start, end);
                if (list != null)
                {
                    cutproportionList = BLL.AdminUserTable.UserCutproportionList();
                    pageobj = list["page"] as MODEL.PageObj;
                    rep.DataSource = list["dt"];
                    rep.DataBind();
                    // The pager is only ever switched on here, when there is more than one page;
                    // otherwise it keeps the visibility set in the markup.
                    if (pageobj.PageLastNum > 1)
                    {
                        pagebox.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
                Response.End();
            }
        }
        protected string djlist()
        {
            return string.Empty;

        }

        //总盈亏
        protected string TotalYK(object ck, object hk, object tk)
        {
            try
            {
                // Null or empty values count as 0, and anything int.Parse rejects returns 异常.
                // Example: 100, 50 and 30 give "120".
                int ckv = (ck != null ? int.Parse(string.IsNullOrEmpty(ck.ToString()) ? "0" : ck.ToString()) : 0);
                int hkv = (hk != null ? int.Parse(string.IsNullOrEmpty(hk.ToString()) ? "0" : hk.ToString()) : 0);
                int tkv = (tk != null ? int.Parse(string.IsNullOrEmpty(tk.ToString()) ? "0" : tk.ToString()) : 0);
                int yk = ckv + hkv - tkv;
                return yk.ToString();
            }
            catch (Exception)
            {
                return "异常";
            }
        }
        /// <summary>
        /// 处理占成类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string Handler(string str)
        {
            string s = string.Empty;
            // A str of "0" picks the grade of the entry whose is_default reads True; any other str
            // is matched against each entry's id text. s is overwritten on every pass and the loop
            // stops at the first non-blank grade, so no match returns an empty string. Example: an
            // entry with id 3 and grade A turns "3" into A.
            foreach (var item in cutproportionList)
            {
                if (str == "0")
                {
                    s = item.FirstOrDefault(q => q.Key == "is_default").Value.ToString()== "True"? item.FirstOrDefault(q => q.Key == "grade").Value.ToString():"";
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        break;
                    }
                }
                else
                {
                    s = item.FirstOrDefault(q => q.Key == "id").Value.ToString() == str ? item.FirstOrDefault(q => q.Key == "grade").Value.ToString() : "";
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        break;
                    }
                }
            }
            return s;
        }
    }
}
