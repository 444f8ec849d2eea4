/*
 * Lists promotion types with paging and an optional search string, and lets an admin add, rename
 * or delete types. Page_Load creates the BLL, handles a posted delete, reads the page number and
 * search text, and binds the list. editButton_Click then runs on the same postback, saves one type
 * from the text boxes, and rebinds with no search filter after a successful save. Every change is
 * logged with the admin name from Session["admin"].
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class hottypelist : System.Web.UI.Page
    {
        protected string listid;
        protected MODEL.PageObj pageobj;
        /// <summary>
        /// Rows per page passed to GetHotTypeList.
        /// </summary>
        protected int pagesize = 20;
        protected string parentstr;
        /// <summary>
        /// Page number as text; Page_Load defaults it to "1" before any handler reads it.
        /// </summary>
        protected string nowpage;
        BLL.HotBLL _hotBLL;
        protected string msg = null;

        protected void editButton_Click(object sender, EventArgs e)
        {
            string hottypeId = this.txthottypeId.Text.Trim();
            string hottypeName = this.txthottypeName.Text.Trim();

            int number = 0;

            if (!String.IsNullOrEmpty(hottypeName))
            {
                MODEL.HotType model = new MODEL.HotType();
                model.Name = hottypeName;
                // A blank id and an id that parses to 0 or below both lead to an insert; a
                // non-numeric id skips saving entirely and leaves msg unset.
                bool isInt = hottypeId == "" || int.TryParse(hottypeId, out number); //ID留空同0，为新增
                string tip = "";
                string id = "";
                if (isInt)
                {
                    model.Id = number;
                    // The log records the id exactly as typed, so an insert logs an empty ID.
                    id = hottypeId;
                    if (number > 0)
                    {
                        tip = "活动类型更新";
                        if (!_hotBLL.UpdateHotType(model))
                        {
                            BLL.Log.add_log("管理员【" + Session["admin"] + "】" + tip + "，ID：" + id + "！操作失败，原因：未知", MODEL.Log.LogType.后台手动操作);
                            this.msg = "操作失败！";
                        }
                        else
                        {
                            this.msg = "操作成功！";
                            BLL.Log.add_log("管理员【" + Session["admin"] + "】" + tip + "，ID：" + id + "！操作成功", MODEL.Log.LogType.后台手动操作);
                            // Binding with "" clears any search filter so the saved type shows in
                            // the full list.
                            BindAll("");//跟新成功，刷新整个页面
                        }
                    }
                    else
                    {
                        tip = "活动类型新增";
                        if (!_hotBLL.InsertHotType(model))
                        {
                            BLL.Log.add_log("管理员【" + Session["admin"] + "】" + tip + "，ID：" + id + "！操作失败，原因：未知", MODEL.Log.LogType.后台手动操作);
                            this.msg = "操作失败！";
                        }
                        else
                        {
                            this.msg = "操作成功！";
                            BLL.Log.add_log("管理员【" + Session["admin"] + "】" + tip + "，ID：" + id + "！操作成功", MODEL.Log.LogType.后台手动操作);
                            BindAll("");//跟新成功，刷新整个页面
                        }
                    }
                }
            }
            else
            {
                this.msg = "请输入类型名称";
            }
        }

        /// <summary>
        /// Fetches one page of types and binds it to rep. The result dictionary must hold "page" (a
        /// PageObj) and "dt" (the rows). A non-numeric page value makes Convert.ToInt32 throw,
        /// which is caught, written to the response, and ends it.
        /// </summary>
        private void BindAll(string itemstr)
        {
            try
            {
                Dictionary<string, object> dic = _hotBLL.GetHotTypeList(pagesize, Convert.ToInt32(nowpage), itemstr);
                if (dic != null)
                {
                    pageobj = (dic["page"] as MODEL.PageObj);
                    rep.DataSource = dic["dt"];
                    rep.DataBind();
                    // The pager is shown only when there is more than one page; this method never
                    // hides it.
                    if (pageobj.PageLastNum > 1)
                    {
                        this.pagebox.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {

                Response.Write(ex.Message);
                Response.End();
            }

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            _hotBLL = new BLL.HotBLL();
            string checkbox = Request.Form["checkbox"]; //1 点击删除触发
            string make = Request.Form["make"];
            //检查是否选中了 checkbox 
            if (checkbox != "" && checkbox != null && make != "" && make != null)
            {
                string tip = "删除活动";
                if (make == "sc")
                {
                    //执行删除类型操作指令
                    if (!this._hotBLL.DeleteHotType(checkbox))
                    {
                        BLL.Log.add_log("管理员【" + Session["admin"] + "】" + tip + "，ID：" + checkbox + "！操作失败，原因：未知", MODEL.Log.LogType.后台手动操作);
                        this.msg = "操作失败！";
                    }
                    else
                    {
                        this.msg = "操作成功！";
                        BLL.Log.add_log("管理员【" + Session["admin"] + "】" + tip + "，ID：" + checkbox + "！操作成功", MODEL.Log.LogType.后台手动操作);
                    }
                }
            }
            // The search text comes from the posted form, so a link that only carries a page
            // number loads the list unfiltered.
            string par = Request.Form["searchstr"];
            nowpage = Request.QueryString["page"];
            if (nowpage == null || nowpage == "")
            {
                nowpage = "1";
            }
            listid = Request.QueryString["listid"];
            if (listid == null)
            {
                listid = "";
            }
            BindAll(par);
        }
    }
}
