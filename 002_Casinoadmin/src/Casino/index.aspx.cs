/*
 * Sends visitors to /admin/Home1.aspx. After that the code reads an agent id from the query string
 * or from the domain's agent URL. A valid id is kept in a one-year "agentid" cookie. It then loads
 * the first hot-list row for the page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MODEL;
using BLL;
using System.Data;

namespace Casino
{
    public partial class index : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from the first hot-list row; stays empty when the table is null or has no rows.
        /// </summary>
        protected string indexhotimg;
        protected string indexhotrem;
        public index()
        {
            this.indexhotimg = string.Empty;
            this.indexhotrem = string.Empty;

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Redirect("/admin/Home1.aspx");


            string weburl = HttpContext.Current.Request.Url.ToString();
            bool isAdmin = weburl.Contains("admin");
            if (isAdmin == true) {
                Response.Redirect("admin/login.aspx");
            }
            //查询会员是否登录到此
            BLL.Usertable.cookie_session();
            string ids = Request.QueryString["id"];
            // An id in the query string redirects to registration whether or not it belongs to an
            // agent; only a confirmed agent id is also written to the cookie.
            if (ids != ""&& ids != null)//代理Id不为Null则继续返回代理Id
            {
                bool agent = new BLL.Usertable().is_agent_toid(ids);
                if (agent)
                {
                    Response.Cookies["agentid"].Value = ids;
                    Response.Cookies["agentid"].Expires = System.DateTime.Now.AddYears(1);
                }
                Response.Redirect("/reg.aspx?id=" + ids);
            }
            else//没有找到获取当前域名代理Id
            {
                // An existing agentid cookie is never replaced here; otherwise the host and port
                // are mapped to an agent, and 0 means none, so no cookie is set.
                if (Request.Cookies["agentid"] == null)
                {
                    string domain = Request.Url.Authority;
                    int agentid = new BLL.Agenturl().Read_AgentUrlToAgentId(domain);
                    if (agentid != 0)
                    {
                        Response.Cookies["agentid"].Value = agentid.ToString();
                        Response.Cookies["agentid"].Expires = System.DateTime.Now.AddYears(1);
                    }
                }
            }

            DataTable tablehotlist = new HotBLL().GetIndexHotShow();
            if (tablehotlist != null && tablehotlist.Rows.Count > 0)
            {
                this.indexhotimg = tablehotlist.Rows[0]["image"].ToString();
                this.indexhotrem = tablehotlist.Rows[0]["rem"].ToString();
            }
        }


    }


}
