/*
 * Lists the members of one agent, chosen by the "id" request value, in a Repeater bound to rows
 * from AdminUserTable.UserListAgentHY. The rows are filtered by a search type and text and a date
 * range. Page_Load first builds the agent's display link in agentidname, then binds a page of rows
 * and shows the pager when more than one page exists. OnLineStatus and TotalYK are per-row helpers
 * for the page markup. Errors from the listing call are written as the response body and the
 * response ends.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BLL;
using MODEL;

namespace Casino.admin
{
    /// <summary>
    /// 代理会员数据
    /// </summary>
    public class agentuserinoutinfo : System.Web.UI.Page
    {
        protected PageObj pageobj;

        /// <summary>
        /// Raised to 100000 when all=yes, so nearly every row fits on a single page.
        /// </summary>
        protected int pagesize = 20;

        protected string parentstr, nowpage, start, end,id;
        protected string msg,all,agentidname;

        /// <summary>
        /// Created in Page_Load, so GetAgentName only works after Page_Load has set it.
        /// </summary>
        private AdminUserTable adminUserTable = null;
        protected Repeater rep;

        protected HtmlGenericControl pagebox;

        /// <summary>
        /// GetAgentName
        /// </summary>
        protected string GetAgentName(int id)
        {
            // A non-positive id, including the 0 left by a failed parse, gives null and no link.
            if (id <= 0)
            {
                return null;
            }

            string agentName = adminUserTable.Read_AgentToUsername(id);

            if (agentName != null)
            {
                // The link uses the numeric id as is and HTML-encodes the name.
                return string.Format("<a href=\"userlist.aspx?parentid={0}\">{1}</a>", id, HttpUtility.HtmlEncode(agentName));
            }

            return null;
        }

        protected string OnLineStatus(short status)
        {
            // Statuses 2 and 3 both show as online; every other value falls through to offline.
            switch (status)
            {
                case 2:
                    return "<strong class='text-green'>在线</strong>";
                case 3:
                    return "<strong class='text-green'>在线</strong>";
            }

            return "离线";
        }

        /// <summary>
        /// Page_Load
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();

            adminUserTable = new AdminUserTable();

            id = Request["id"];

            if (string.IsNullOrEmpty(id))
            {
                // Without an id the response ends, so no listing is produced.
                Response.End();
            }

            all = Request["all"];

            if (all == "yes")
            {
                pagesize = 100000;
            }

            string searchstr = Request.Form["searchstr"];
            string searchtype = Request.Form["searchtype"];

            // The dates come only from the posted form, which is the search submission.
            start = Request.Form["starttime"];
            end = Request.Form["endtime"];

            nowpage = Request.QueryString["page"];

            if (nowpage == null || nowpage == "")
            {
                nowpage = "1";
            }

            // If either posted date is missing, both fall back to ts/te, which may still be null
            // and are passed on unchanged.
            if (start == null || start == "" || end == null || end == "")
            {
                start = Request["ts"];
                end = Request["te"];
            }

            int agentId = 0;

            // TryParse leaves agentId at 0 for non-numeric input.
            int.TryParse(id, out agentId);

            agentidname = GetAgentName(agentId);

            try
            {
                // The page number conversion sits inside the try, so a bad value reaches the catch
                // and its message is written out.
                Dictionary<string, object> dic = adminUserTable.UserListAgentHY(pagesize, Convert.ToInt32(nowpage), agentId, searchtype, searchstr, start, end);

                if (dic != null)
                {
                    pageobj = dic["page"] as PageObj;

                    rep.DataSource = dic["dt"];
                    rep.DataBind();

                    if (pageobj.PageLastNum > 1)
                    {
                        pagebox.Visible = true;
                    }
                }
            }
            catch (Exception eee)
            {
                Response.Write(eee.Message);
                Response.End();
            }
        }

        /// <summary>
        /// TotalYK
        /// </summary>
        protected string TotalYK(object ck, object hk, object tk)
        {
            try
            {
                // A null or empty value counts as 0, and any other text must parse as an int.
                // "12.5", for example, throws and produces the "异常" label.
                int ckTotal = ck != null ? int.Parse(string.IsNullOrEmpty(ck.ToString()) ? "0" : ck.ToString()) : 0;
                int hkTotal = hk != null ? int.Parse(string.IsNullOrEmpty(hk.ToString()) ? "0" : hk.ToString()) : 0;
                int tkTotal = tk != null ? int.Parse(string.IsNullOrEmpty(tk.ToString()) ? "0" : tk.ToString()) : 0;

                // For example ck 1000, hk 200, tk 500 gives 1000 + 200 - 500 = 700.
                return ((ckTotal + hkTotal) - tkTotal).ToString();
            }
            catch (Exception)
            {
                return "异常";
            }
        }
    }
}
