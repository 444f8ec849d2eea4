/*
 * Maintains bank account records. It lists them with paging and search, deletes or switches the
 * status of checked accounts, and adds or updates one account from the edit form. Page_Load
 * creates the shared Bankinfo instance, runs any bulk action and binds the list; editButton_Click
 * runs afterwards and relies on that instance. Each add, update, status change and deletion writes
 * a finance log entry with the admin name from the session, on success and on failure.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL;
using MODEL;

namespace Casino.admin
{
    public class bankSet : System.Web.UI.Page
    {

        #region 参数

        protected string listid;
        protected PageObj pageobj;
        protected int pagesize = 20; //每页显示条数
        protected string parentstr; //层级
        protected string nowpage; //当前页数
        /// <summary>
        /// Created in Page_Load, so it stays null until then; all other methods expect it to be
        /// set.
        /// </summary>
        Bankinfo bankinfo = null;
        protected string msg;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected TextBox txtbanktypeid;
        protected TextBox txtbanktype;
        protected TextBox txtbankid;
        protected TextBox txtgetpren;
        protected TextBox txtbankexinfo;
        protected Button editButton;
        protected Repeater rep;
        protected System.Web.UI.HtmlControls.HtmlGenericControl pagebox;

        #endregion 参数


        /// <summary>
        /// Fields are checked in the order bank, card number, payee, branch; the first empty one
        /// sets the message and stops without saving.
        /// </summary>
        protected void editButton_Click(object sender, EventArgs e)
        {
            string id = txtbanktypeid.Text.Trim();
            BankinfoTB model = new BankinfoTB()
            {
                Banktype = txtbanktype.Text.Trim(),
                Bankid = txtbankid.Text.Trim(),
                Bankinfo = txtgetpren.Text.Trim(),
                BankExinfo = txtbankexinfo.Text.Trim()
            };

            if (string.IsNullOrEmpty(model.Banktype))
            {
                msg = "请输入开户银行";
                return;
            }
            if (string.IsNullOrEmpty(model.Bankid))
            {
                msg = "请输入银行卡号";
                return;
            }
            if (string.IsNullOrEmpty(model.Bankinfo))
            {
                msg = "请输入收款人";
                return;
            }
            if (string.IsNullOrEmpty(model.BankExinfo))
            {
                msg = "请输入支行信息";
                return;
            }

            // Status is 1 unless the posted bankstatus is exactly "0", so a missing field also
            // gives 1.
            if (Request.Form["bankstatus"] != "0")
            {
                model.Status = 1;
            }
            else
            {
                model.Status = 0;
            }

            string log_caption = ""; //日志记录
            string log_info = "";
            int sid = 0;
            // A non-numeric hidden id stops the method silently. Zero or below means insert and a
            // positive id means update; for example, id 0 adds a new account and id 7 edits
            // account 7.
            if (!int.TryParse(id, out sid))
            {
                return;
            }
            model.Id = sid; //Edit必须有Id
            log_info = id;
            if (sid > 0)
            {
                log_caption = "银行帐号更新";
                if (bankinfo.Update(model) == false)
                {
                    BLL.Log.add_log(string.Format("管理员【{0}】{1}，ID：{2}！操作失败，原因：未知", Session["admin"],
                        log_caption, log_info), MODEL.Log.LogType.后台财务相关);
                    msg = "操作失败！";
                }
                else
                {
                    msg = "操作成功！";
                    BLL.Log.add_log(string.Format("管理员【{0}】{1}，ID：{2}！操作成功", Session["admin"],
                        log_caption, log_info), MODEL.Log.LogType.后台财务相关);
                    // After a successful save the list reloads with no search text, on the page
                    // number read in Page_Load.
                    GetList("");
                }
            }
            else
            {
                log_caption = "银行帐号新增";
                if (bankinfo.Insert(model) == false)
                {
                    BLL.Log.add_log(string.Format("管理员【{0}】{1}，ID：{2}！操作失败，原因：未知", Session["admin"],
                        log_caption, log_info), MODEL.Log.LogType.后台财务相关);
                    msg = "操作失败！";
                }
                else
                {
                    msg = "操作成功！";
                    BLL.Log.add_log(string.Format("管理员【{0}】{1}，ID：{2}！操作成功", Session["admin"], log_caption,
                            log_info),
                        MODEL.Log.LogType.后台财务相关);
                    GetList("");
                }
            }

        }

        private void GetList(string searchstr)
        {
            try
            {
                // The result carries the pager under "page" and the rows under "dt"; the pager box
                // appears only when there is more than one page.
                Dictionary<string, object> dic = bankinfo.GetbankList(pagesize, Convert.ToInt32(nowpage), searchstr);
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
                else
                {
                    // A null result binds an empty source, so no old rows remain on the page.
                    rep.DataSource = null;
                    rep.DataBind();
                }
            }
            catch (Exception ex)//抛异常，接受信息
            {
                // Errors replace the response with the exception message and end it.
                Response.Write(ex.Message);
                Response.End();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            bankinfo = new Bankinfo();
            string checkbox = Request.Form["checkbox"],
                make = Request.Form["make"],
                searchstr = Request.Form["searchstr"];
            // A bulk action needs both the checked ids and a make code. The code sc deletes, qy
            // enables with the caption 启用, and any other code is passed to UpdateStatus with the
            // caption 停用. The whole comma list goes to the business layer as one string.
            if (checkbox != "" && checkbox != null && make != "" && make != null)
            {
                string log_caption = "删除银行帐号";
                if (make != "sc")
                {
                    log_caption = "停用";
                    if (make == "qy")
                    {
                        log_caption = "启用";
                    }
                    if (bankinfo.UpdateStatus(checkbox, make) == false)
                    {
                        BLL.Log.add_log(string.Format("管理员【{0}】{1}，ID：{2}！操作失败，原因：未知", Session["admin"],
                            log_caption, checkbox), MODEL.Log.LogType.后台财务相关);
                        msg = "操作失败！";
                    }
                    else
                    {
                        msg = "操作成功！";
                        BLL.Log.add_log(string.Format("管理员【{0}】{1}，ID：{2}！操作成功", Session["admin"],
                            log_caption, checkbox), MODEL.Log.LogType.后台财务相关);
                    }
                }
                else
                {
                    if (bankinfo.Delete(checkbox) == false)
                    {
                        BLL.Log.add_log(string.Format("管理员【{0}】{1}，ID：{2}！操作失败，原因：未知", Session["admin"],
                            log_caption, checkbox), MODEL.Log.LogType.后台财务相关);
                        msg = "操作失败！";
                    }
                    else
                    {
                        msg = "操作成功！";
                        BLL.Log.add_log(string.Format("管理员【{0}】{1}，ID：{2}！操作成功", Session["admin"],
                            log_caption, checkbox), MODEL.Log.LogType.后台财务相关);
                    }
                }
            }
            // The page number comes from the query string and defaults to 1.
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

            // The list is always rebound with the posted search text, including after a bulk
            // action and before any button handler runs.
            GetList(searchstr);
        }
    }
}
