/*
 * Admin page that, on each load, deletes the agent domain record whose id is in the "del" query
 * value, if one is given, and reports the result in msg, then binds all Agenturl records to the
 * repeater.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BLL;

namespace Casino.admin
{
    /// <summary>
    /// 代理域名列表
    /// </summary>
    public class agentdomainlist : System.Web.UI.Page
    {
        protected string msg;
        protected Repeater rep;

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();

            var agenturl = new BLL.Agenturl();
            string del = Request.QueryString["del"];
            // A missing or empty del skips deletion.
            if (del != null && del != "")
            {
                // Convert.ToInt32 throws FormatException if del is not numeric.
                if (!agenturl.DelAgenturl(Convert.ToInt32(del)))
                {
                    msg = "删除失败！";
                }
                else { msg = "删除成功！"; }
            }
            //绑定代理域名列表
            rep.DataSource = agenturl.ReadAll();
            // The list is read after any deletion, so it shows the state after the delete.
            rep.DataBind();
        }
    }
}
