/*
 * Manages the return-money rows attached to one promotion, whose id comes from the fatherid query
 * value. Page_Load creates both BLL objects on every request, handles a posted delete, then binds
 * the list. editButton_Click saves one row from the text boxes and rebinds. BindAll also shows the
 * promotion title as plain text and writes the current row count back to the promotion through
 * UpdateHotCSCount.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using BLL;
using MODEL;
using System.Text.RegularExpressions;

namespace Casino.admin
{
    public partial class hotreturnSet : System.Web.UI.Page
    {
        protected string msg;
        protected string name;
        /// <summary>
        /// Read from the query string on every request in Page_Load, which runs before
        /// editButton_Click, so the handler can rely on it.
        /// </summary>
        protected string fatherid;
        /// <summary>
        /// blla serves the return-money rows and bllb the promotion record; both are replaced on
        /// each request.
        /// </summary>
        protected BLL.HotReturnMoney blla = null;
        protected BLL.HotBLL bllb = null;

        protected void editButton_Click(object sender, EventArgs e)
        {
            string hotsetId = this.txthotsetId.Text.Trim();
            string stort = this.txtstort.Text.Trim();
            string min = this.txtmin.Text.Trim();
            string max = this.txtmax.Text.Trim();
            string money = this.txtmoney.Text.Trim();

            int idNum = 0;

            int stortNum = 0;
            int minNum = 0;
            int maxNum = 0;
            int moneyNum = 0;
            int fatheridNum = 0;

            // Blank or non-numeric text boxes become 0, so a blank id means insert.
            int.TryParse(hotsetId, out idNum);
            int.TryParse(stort, out stortNum);
            int.TryParse(min, out minNum);
            int.TryParse(max, out maxNum);
            int.TryParse(money, out moneyNum);
            int.TryParse(fatherid, out fatheridNum);

            MODEL.HotReturnMoney model = new MODEL.HotReturnMoney()
            {
                id = idNum,
                stort = stortNum,
                min = minNum,
                max = maxNum,
                money = moneyNum,
                fatherid = fatheridNum,
                exp1 = 0,
                exp2 = "",
                exp3 = ""
            };
            // fatherid must parse to a positive number; without it the row would belong to no
            // promotion and only an error message is set.
            if (model.fatherid > 0)
            {
                if (model.id <= 0)
                {
                    if (!String.IsNullOrEmpty(blla.Insert(model)))
                    {
                        msg = "新增成功！";
                    }
                    else
                    {
                        msg = "新增失败！";
                    }
                }
                else
                {
                    if (blla.Update(model))
                    {
                        msg = "更新成功！";
                    }
                    else
                    {
                        msg = "更新失败！";
                    }
                }

                // Rebinding after a save refreshes the list and, through BindAll, the stored row
                // count.
                BindAll(fatherid);
            }
            else
            {
                msg = "页面已失效请重新打开";
            }
        }

        /// <summary>
        /// Reads the promotion title for the header, binds the rows for itemstr to rep, and stores
        /// their count on the promotion. Any exception writes its message and ends the response.
        /// </summary>
        private void BindAll(string itemstr)
        {
            try
            {
                DataTable dt1 = bllb.GetHotById(itemstr);
                if (dt1 != null)
                {
                    name = dt1.Rows[0]["title"] == null ? "" : dt1.Rows[0]["title"].ToString().Trim();
                    if (!string.IsNullOrEmpty(name))
                    {
                        name = ReplaceHtmlTag(name, 0);
                    }
                }
                DataTable dt = blla.GetHotSetMoneyById(itemstr);
                if (dt != null)
                {
                    this.rep.DataSource = dt;
                    this.rep.DataBind();
                    int cs = dt.Rows.Count;
                    // A row count is never negative, so the count is written on every bind,
                    // including 0 when the last row is gone.
                    if (cs > -1)
                    {
                        bllb.UpdateHotCSCount(itemstr, cs);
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
            AdminPub.cookie_session();

            blla = new BLL.HotReturnMoney();
            bllb = new HotBLL();

            fatherid = Request.QueryString["fatherid"];//活动ID
            // A delete is handled only when both checkbox and make are posted non-empty and make
            // equals "sc"; the checkbox value is passed to DeleteHotType as posted.
            string checkbox = Request.Form["checkbox"]; //1 点击删除触发
            string make = Request.Form["make"];
            //检查是否选中了 checkbox 
            if (checkbox != "" && checkbox != null && make != "" && make != null)
            {
                string tip = "删除活动存送设置";
                if (make == "sc")
                {
                    //执行删除类型操作指令
                    if (!this.blla.DeleteHotType(checkbox))
                    {
                        // Both outcomes are logged with the admin from Session["admin"] and the
                        // posted ids.
                        BLL.Log.add_log("管理员【" + Session["admin"] + "】" + tip + "，ID：" + checkbox + "！操作失败，原因：未知", MODEL.Log.LogType.后台手动操作);
                        msg = "操作失败！";
                    }
                    else
                    {
                        msg = "操作成功！";
                        BLL.Log.add_log("管理员【" + Session["admin"] + "】" + tip + "，ID：" + checkbox + "！操作成功", MODEL.Log.LogType.后台手动操作);
                    }
                }
            }
          
            // Without fatherid the response ends here with no list output.
            if (String.IsNullOrEmpty(fatherid))
            {
                Response.End();
            }
            BindAll(fatherid);
        }

        /// <summary>
        /// Removes tags and entities like hotedit.ReplaceHtmlTag; a positive length truncates the
        /// result.
        /// </summary>
        public static string ReplaceHtmlTag(string html, int length = 0)
        {
            string strText = System.Text.RegularExpressions.Regex.Replace(html, "<[^>]+>", "");
            strText = System.Text.RegularExpressions.Regex.Replace(strText, "&[^;]+;", "");

            if (length > 0 && strText.Length > length)
                return strText.Substring(0, length);

            return strText;
        }
    }
}
