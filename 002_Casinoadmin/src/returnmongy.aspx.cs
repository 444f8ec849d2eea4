/*
 * Admin page that lists, deletes, adds and edits return-money rows, filtered by a numeric type.
 * Page_Load checks the session first. It deletes the row named by delId when that value is an
 * integer, then binds the rep repeater through GetRepData for types 0 and 1. submit_Click turns
 * the posted fields into a ReturnMoney model and updates or inserts it, then rebinds. WebForms
 * runs Page_Load before the click handler, so typeid is already set when submit_Click calls
 * GetRepData.
 */
using MODEL;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class returnmongy : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the result text for the page; it is set only after an update or insert.
        /// </summary>
        protected string msg = null;
        /// <summary>
        /// Type filter read from the request; GetRepData parses it to choose which rows to bind.
        /// </summary>
        protected string typeid = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            //获取要修改的有效投注累积额度
            typeid = Request["typeid"];
            //删除方法
            string delid = Request["delId"];
            int delIdInt = 0;
            // A delete runs only when delId parses as an int. For example, delId=7 deletes row 7
            // and logs it; a missing or non-numeric delId skips the delete.
            if (int.TryParse(delid, out delIdInt))
            {
                BLL.ReturnMoneyBLL moneyBll = new BLL.ReturnMoneyBLL();
                moneyBll.Delete(delIdInt);
                BLL.Log.add_log(string.Format("管理员【{0}】操作返利设置，删除了ID{1}", Session["admin"],delIdInt), MODEL.Log.LogType.后台手动操作);
            }
            if (string.IsNullOrEmpty(typeid))
            {
                typeid = "0";
            }
            // Only types 0 and 1 are bound on load; any other typeid leaves the repeater empty
            // until a submit rebinds it.
            if (typeid == "0" || typeid == "1")
            {
                GetRepData();
            }
            
        }

        protected void submit_Click(object sender, EventArgs e)
        {
            // A missing field becomes "0", and the TryParse checks below replace non-numeric text
            // with "0" as well. The int.Parse calls in the initializer therefore always get
            // digits; for example, loss="abc" ends up as Loss=0.
            string sorting = Request.Form["sorting"] == null ? "0" : Request.Form["sorting"];
            string prostart = Request.Form["profitlossstart"] == null ? "0" : Request.Form["profitlossstart"];
            string proend = Request.Form["profitlossend"] == null ? "0" : Request.Form["profitlossend"];
            string profit = Request.Form["rofit"] == null ? "0" : Request.Form["rofit"];
            string loss = Request.Form["loss"] == null ? "0" : Request.Form["loss"];
            string id = Request.Form["retrun_id"] == null ? "0" : Request.Form["retrun_id"];
            string types = Request.Form["retrun_type"] == null ? "0" : Request.Form["retrun_type"];
            int temp = 0;
            if (!int.TryParse(sorting, out temp))
            {
                sorting = "0";
            }
            if (!int.TryParse(prostart, out temp))
            {
                prostart = "0";
            }
            if (!int.TryParse(proend, out temp))
            {
                proend = "0";
            }
            if (!int.TryParse(profit, out temp))
            {
                profit = "0";
            }
            if (!int.TryParse(loss, out temp))
            {
                loss = "0";
            }
            if (!int.TryParse(id, out temp))
            {
                id = "0";
            }
            if (!int.TryParse(types, out temp))
            {
                types = "0";
            }
            ReturnMoney model = new ReturnMoney()
            {
                Sorting = int.Parse(sorting),
                ProfitLossStart = int.Parse(prostart),
                ProfitLossEnd = int.Parse(proend),
                Rofit = int.Parse(profit),
                Loss = int.Parse(loss),
                Id = int.Parse(id),
                Type = int.Parse(types)
            };
            // A positive retrun_id edits that existing row; 0 (missing or unparseable) or a
            // negative value inserts a new row.
            if (model.Id > 0)
            {
                BLL.ReturnMoneyBLL moneyBll = new BLL.ReturnMoneyBLL();
                moneyBll.Update(model);
                BLL.Log.add_log(string.Format("管理员【{0}】操作返利设置，更新了ID{1}的参数值，成功", Session["admin"],model.Id), MODEL.Log.LogType.后台手动操作);
                msg = "提交成功";
                // Rebinding after the change makes the grid show the new values in the same
                // response.
                GetRepData();
            }
            else
            {
                BLL.ReturnMoneyBLL moneyBll = new BLL.ReturnMoneyBLL();
                moneyBll.Insert(model);
                BLL.Log.add_log(string.Format("管理员【{0}】操作返利设置，新增了一列参数，成功", Session["admin"]), MODEL.Log.LogType.后台手动操作);
                msg = "提交成功";
                GetRepData();
            }
        }

        #region 获取数据
        /// <summary>
        /// 填充页面数据
        /// </summary>
        private void GetRepData()
        {
            BLL.ReturnMoneyBLL moneyBll = new BLL.ReturnMoneyBLL();
            // Binds every row whose type matches the parsed typeid.
            rep.DataSource = moneyBll.GetAllByType(int.Parse(typeid));
            rep.DataBind();
        }
        #endregion
    }
}
