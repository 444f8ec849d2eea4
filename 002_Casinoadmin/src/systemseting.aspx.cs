/*
 * Shows and saves the site-wide settings record. On first display Page_Load loads the entity from
 * BLL.SystemSeting into model. On submit, submit_Click builds a new Systemseting entirely from
 * posted fields and rejects it if any checked rate or red-packet value is negative. It then turns
 * percentage entries into fractions and updates the row or inserts a new one, depending on the
 * posted id. Both paths reload model afterwards so the page shows what is stored. resultDouble
 * reverses the conversion for display.
 */
using MODEL;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class systemseting : System.Web.UI.Page
    {
        /// <summary>
        /// On a postback Page_Load leaves this null, and submit_Click fills it before the page
        /// renders.
        /// </summary>
        protected Systemseting model;
        /// <summary>
        /// Created anew in each handler, so no instance lasts from one request to the next.
        /// </summary>
        private BLL.SystemSeting systemSeting;
        /// <summary>
        /// Stays null unless submit_Click sets a result text.
        /// </summary>
        protected string msg = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            if (!IsPostBack)
            {
                systemSeting = new BLL.SystemSeting();
                model = systemSeting.GetEntity();
            }
        }

        /// <summary>
        /// Reverses the division by 100 done on save and keeps one decimal place: 0.015 becomes
        /// "1.5", and 0.00001 becomes "0.0". Zero or negative values leave result empty, which
        /// turns into "0" below.
        /// </summary>
        public string resultDouble(decimal val)
        {
            string result = "";
            if (val > 0M)
            {
                result = (val * 100M).ToString("0.0");
            }
            if (string.IsNullOrEmpty(result))
            {
                result = "0";
            }
            return result;
        }

        /// <summary>
        /// Runs after Page_Load on the same postback, so model is always set by this method before
        /// rendering.
        /// </summary>
        protected void submit_Click(object sender, EventArgs e)
        {

            systemSeting = new BLL.SystemSeting();
            // A missing field becomes "", 0 or false, so the model carries a value for every
            // property, not only the ones the form posts. Text that decimal.Parse or int.Parse
            // cannot read throws before anything is saved. Flags are true for any value except
            // "0". The repair flag reads "repair", enable_https reads "enable_http", and the
            // platform switches read fields prefixed "tbtn_".
            Systemseting setmodel = new Systemseting()
            {
                webname = Request.Form["webname"] == null ? "" : Request.Form["webname"],
                title = Request.Form["title"] == null ? "" : Request.Form["title"],
                keywords = Request.Form["keywords"] == null ? "" : Request.Form["keywords"],
                description = Request.Form["description"] == null ? "" : Request.Form["description"],
                kf_link = Request.Form["kf_link"] == null ? "" : Request.Form["kf_link"],
                kf_phone = Request.Form["kf_phone"] == null ? "" : Request.Form["kf_phone"],
                kf_qq = Request.Form["kf_qq"] == null ? "" : Request.Form["kf_qq"],
                kf_wx = Request.Form["kf_wx"] == null ? "" : Request.Form["kf_wx"],
                down_android = Request.Form["down_android"] == null ? "" : Request.Form["down_android"],
                down_ios = Request.Form["down_ios"] == null ? "" : Request.Form["down_ios"],
                //分享图
                at = Request.Form["at"] == null ? "" : Request.Form["at"],
                fs_lv1 = Request.Form["fs_lv1"] == null ? 0.000M : decimal.Parse(Request.Form["fs_lv1"]),
                fs_lv2 = Request.Form["fs_lv2"] == null ? 0.000M : decimal.Parse(Request.Form["fs_lv2"]),
                fs_lv3 = Request.Form["fs_lv3"] == null ? 0.000M : decimal.Parse(Request.Form["fs_lv3"]),
                fs_lv4 = Request.Form["fs_lv4"] == null ? 0.000M : decimal.Parse(Request.Form["fs_lv4"]),
                fs_lv5 = Request.Form["fs_lv5"] == null ? 0.000M : decimal.Parse(Request.Form["fs_lv5"]),
                fs_lv6 = Request.Form["fs_lv6"] == null ? 0.000M : decimal.Parse(Request.Form["fs_lv6"]),
                fs_lv7 = Request.Form["fs_lv7"] == null ? 0.000M : decimal.Parse(Request.Form["fs_lv7"]),
                hk_lv = Request.Form["hk_lv"] == null ? 0.000M : decimal.Parse(Request.Form["hk_lv"]),
                hongbaodatanum = Request.Form["hongbaodatanum"] == null ? 0 : int.Parse(Request.Form["hongbaodatanum"]),
                hongbao1 = Request.Form["hongbao1"] == null ? 0.000M : decimal.Parse(Request.Form["hongbao1"]),
                hongbao2 = Request.Form["hongbao2"] == null ? 0.000M : decimal.Parse(Request.Form["hongbao2"]),
                hongbao3 = Request.Form["hongbao3"] == null ? 0.000M : decimal.Parse(Request.Form["hongbao3"]),
                hongbao4 = Request.Form["hongbao4"] == null ? 0.000M : decimal.Parse(Request.Form["hongbao4"]),
                yk_percentage = Request.Form["yk_percentage"] == null ? 0.000M : decimal.Parse(Request.Form["yk_percentage"]),
                ls_percentage = Request.Form["ls_percentage"] == null ? 0.000M : decimal.Parse(Request.Form["ls_percentage"]),
                bbin = Request.Form["tbtn_bbin"] == null ? 0 : int.Parse(Request.Form["tbtn_bbin"]),
                ag = Request.Form["tbtn_ag"] == null ? 0 : int.Parse(Request.Form["tbtn_ag"]),
                og = Request.Form["tbtn_og"] == null ? 0 : int.Parse(Request.Form["tbtn_og"]),
                ab = Request.Form["tbtn_ab"] == null ? 0 : int.Parse(Request.Form["tbtn_ab"]),
                bg = Request.Form["tbtn_bg"] == null ? 0 : int.Parse(Request.Form["tbtn_bg"]),
                ebet = Request.Form["tbtn_ebet"] == null ? 0 : int.Parse(Request.Form["tbtn_ebet"]),
                mg = Request.Form["tbtn_mg"] == null ? 0 : int.Parse(Request.Form["tbtn_mg"]),
                pt = Request.Form["tbtn_pt"] == null ? 0 : int.Parse(Request.Form["tbtn_pt"]),
                im = Request.Form["tbtn_im"] == null ? 0 : int.Parse(Request.Form["tbtn_im"]),
                qp = Request.Form["tbtn_qp"] == null ? 0 : int.Parse(Request.Form["tbtn_qp"]),

                isOpenRed = Request.Form["isOpenRed"] == null ? false : (Request.Form["isOpenRed"] == "0" ? false : true),

                minmoney = Request.Form["minmoney"] == null ? 0 : int.Parse(Request.Form["minmoney"]),
                maxmoney = Request.Form["maxmoney"] == null ? 0 : int.Parse(Request.Form["maxmoney"]),
                hkcount = Request.Form["hkcount"] == null ? 0 : int.Parse(Request.Form["hkcount"]),
                system_repair = Request.Form["repair"] == null ? false : (Request.Form["repair"] == "0" ? false : true),
                system_zdfs = Request.Form["system_zdfs"] == null ? false : (Request.Form["system_zdfs"] == "0" ? false : true),
                enable_https = Request.Form["enable_http"] == null ? false : (Request.Form["enable_http"] == "0" ? false : true),
                system_repairtent = Request.Form["repairtent"] == null ? "" : Request.Form["repairtent"],
                hongbao5 = Request.Form["hongbao5"] == null ? 0 : Convert.ToInt32(Request.Form["hongbao5"]),
                web_url = Request.Form["web_url"] == null ? "" : Request.Form["web_url"],
                usdt_exchange_rate = Request.Form["usdt_exchange_rate"] == null ? 0 : decimal.Parse(Request.Form["usdt_exchange_rate"]),
                w_usdt_exchange_rate = Request.Form["w_usdt_exchange_rate"] == null ? 0 : decimal.Parse(Request.Form["w_usdt_exchange_rate"])
            };
            // Only these fields are checked for negatives. minmoney, maxmoney, hkcount, hongbao5,
            // the platform switches and the exchange rates pass through as posted.
            if (setmodel.fs_lv1 >= 0 && setmodel.fs_lv2 >= 0
                && setmodel.fs_lv3 >= 0
                && setmodel.fs_lv4 >= 0
                && setmodel.fs_lv5 >= 0
                && setmodel.fs_lv6 >= 0
                && setmodel.fs_lv7 >= 0
                && setmodel.hk_lv >= 0
                && setmodel.hongbaodatanum >= 0
                && setmodel.hongbao1 >= 0
                && setmodel.hongbao2 >= 0
                && setmodel.hongbao3 >= 0
                && setmodel.hongbao4 >= 0
                && setmodel.yk_percentage >= 0
                && setmodel.ls_percentage >= 0)
            {
                //百分比计算
                setmodel.fs_lv1 = setmodel.fs_lv1 / 100;
                // The form takes percentages and stores fractions, so an entry of 1.5 is saved as
                // 0.015, which resultDouble shows again as "1.5". The hongbao values and the
                // exchange rates are stored as entered.
                setmodel.fs_lv2 = setmodel.fs_lv2 / 100;
                setmodel.fs_lv3 = setmodel.fs_lv3 / 100;
                setmodel.fs_lv4 = setmodel.fs_lv4 / 100;
                setmodel.fs_lv5 = setmodel.fs_lv5 / 100;
                setmodel.fs_lv6 = setmodel.fs_lv6 / 100;
                setmodel.fs_lv7 = setmodel.fs_lv7 / 100;
                setmodel.hk_lv = setmodel.hk_lv / 100;
                setmodel.yk_percentage = setmodel.yk_percentage / 100;
                setmodel.ls_percentage = setmodel.ls_percentage / 100;

                // The posted id chooses between update and insert; a missing id or 0 means a new
                // row.
                setmodel.id = Request.Form["id"] == null ? 0 : int.Parse(Request.Form["id"]);
                // Any positive id goes to Update. Whether a row with that id exists is left to
                // BLL.SystemSeting.
                if (setmodel.id > 0)
                {
                    //更新
                    if (systemSeting.Update(setmodel))
                    {
                        msg = "更新成功";
                    }
                    else 
                    {
                        msg = "更新失败";
                    }
                    // Logged whether the update succeeded or failed.
                    BLL.Log.add_log(string.Format("管理员【{0}】更新系统设置数据", Session["admin"]), MODEL.Log.LogType.后台手动操作);
                }
                else
                {
                    //新增
                    var newId = systemSeting.Insert(setmodel);
                    // Insert returns text, and null, empty or "0" count as failure.
                    if (string.IsNullOrEmpty(newId) || newId == "0")
                    {
                        msg = "更新失败";
                    }
                    else 
                    {
                        msg = "更新成功";
                    }
                    // As with the update, the log entry is written whatever the insert result.
                    BLL.Log.add_log(string.Format("管理员【{0}】新增系统设置数据", Session["admin"]), MODEL.Log.LogType.后台手动操作);
                }

                // Reloaded from storage instead of reusing setmodel, so the page shows the values
                // as stored, as fractions.
                this.model = systemSeting.GetEntity();
            } 
            else
            {
                // Nothing is saved, and the reload makes the page show the stored values rather
                // than what was entered.
                msg = "填写的参数有负数,请重新填写";
                this.model = systemSeting.GetEntity();
            }

        }
    }
}
