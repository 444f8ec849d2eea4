/*
 * Manages the list of banned IP entries: it deletes checked entries, edits the address of one
 * entry or clears them all, then rebinds the repeater. Page_Load runs first, handling the
 * delete-all request and binding the list on the first request. The button handlers then act on
 * the posted values.
 */
using BLL;
using MODEL;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public class baniplist : System.Web.UI.Page
    {
        BLL.Ban_ip ban_ip = new BLL.Ban_ip();
        protected string msg;
        protected HtmlForm form1;
        protected Button btn_delete;
        protected Button btn_edit;
        protected Repeater rep;

        protected void btn_delete_Click(object sender, EventArgs e)
        {

            string checkbox = Request.Form["checkedValue"];
            if (string.IsNullOrEmpty(checkbox)) return;
            string[] ids = checkbox.Split(',');
            int id = 0;
            if (ids.Length == 0) return;
            bool deleted = false;
            // Each id that parses to a positive number is deleted, but deleted keeps only the
            // result of the last attempt; for example, with "3,x,5" the message reflects the
            // deletion of 5.
            for (int i = 0; i < ids.Length; i++)
            {
                if (int.TryParse(ids[i], out id) && id > 0)
                {
                    deleted = ban_ip.delone(id);
                }
            }
            if (!deleted)
            {
                msg = "删除失败";
            }
            else
            {
                this.msg = "删除成功";
                GetList();
            }
        }

        protected void btn_edit_Click(object sender, EventArgs e)
        {
            string idText = Request.Form["id_text"], ip = Request.Form["ip_text"];
            int id;
            // Nothing happens when the address is missing or the id is not numeric.
            if (string.IsNullOrEmpty(ip) || !int.TryParse(idText, out id)) return;
            if (!ban_ip.editip(id, ip))
            {
                msg = "更新失败";
            }
            else
            {
                this.msg = "更新成功";
                GetList();
            }
        }

        private void GetList()
        {
            this.rep.DataSource = ban_ip.read_all();
            rep.DataBind();
        }
        protected void Page_Load(object sender, System.EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            // The delete-all request comes from a form field d with the value delall, not from a
            // button.
            if (Request.Form["d"] == "delall")
            {
                if (!ban_ip.delall())
                {
                    msg = "删除失败";
                }
                else
                {
                    this.msg = "删除成功";
                    GetList();
                }
            }
            if (!IsPostBack)
            {
                GetList();
            }
        }




    }
}
