/*
 * Business-layer wrapper over the site settings table: every method creates a new DAL.SystemSeting
 * and forwards to it, and GetEntity turns the first row of the table from GetModel into a
 * MODEL.Systemseting. Text columns are copied as strings and rate and amount columns are parsed as
 * decimal, with an empty value turned into a default. Switch, limit and count columns are parsed
 * as int, and flag columns go through Convert.ToBoolean. No state is kept between calls, so the
 * methods can be used in any order.
 */
using System;
using MODEL;
using DAL;
using System.Data;

namespace BLL
{
    /// <summary>
    /// Has no fields; each call builds its own data-access object, so instances can be created per
    /// use.
    /// </summary>
    public class SystemSeting
    {
        /// <summary>
        /// 根据ID删除一条数据
        /// </summary>
        /// <param name="id">id</param>
        public bool Delete(int id)
        {
           // Passes the id straight to the data layer and returns its success flag unchanged;
           // nothing here checks that the row exists first.
           return new DAL.SystemSeting().Delete(id);  
        }
        /// <summary>
        /// 系统设置配置实体
        /// </summary>
        public MODEL.Systemseting GetEntity()
        {
            // The model is created before the query, so a null table still yields a non-null
            // object whose members keep their default values.
            MODEL.Systemseting model = new Systemseting() ;
            DataTable dt = new DAL.SystemSeting().GetModel();

            // Only a null table is tested; the code then reads Rows[0] directly, so it needs the
            // table to hold at least one row and uses only the first.
            if (dt != null)
            {
                model.id = int.Parse(dt.Rows[0]["id"].ToString());
                model.webname = dt.Rows[0]["webname"].ToString();
                model.title = dt.Rows[0]["title"].ToString();
                model.keywords = dt.Rows[0]["keywords"].ToString();
                model.description = dt.Rows[0]["description"].ToString();
                model.kf_link = dt.Rows[0]["kf_link"].ToString();
                model.kf_phone = dt.Rows[0]["kf_phone"].ToString();
                model.web_url =dt.Rows[0]["web_url"].ToString();
                model.at = dt.Rows[0]["at"].ToString();
                // An empty string maps to 0; otherwise decimal.Parse reads the text with the
                // current culture, so "0.015" becomes 0.015m. The same rule is repeated for the
                // other fs_lv levels, hk_lv, hongbao1 to hongbao4 and the two percentage columns.
                model.fs_lv1 = dt.Rows[0]["fs_lv1"].ToString()==""?0:decimal.Parse(dt.Rows[0]["fs_lv1"].ToString());
                model.fs_lv2 = dt.Rows[0]["fs_lv2"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["fs_lv2"].ToString());
                model.fs_lv3 = dt.Rows[0]["fs_lv3"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["fs_lv3"].ToString());
                model.fs_lv4 = dt.Rows[0]["fs_lv4"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["fs_lv4"].ToString());
                model.fs_lv5 = dt.Rows[0]["fs_lv5"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["fs_lv5"].ToString());
                model.fs_lv6 = dt.Rows[0]["fs_lv6"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["fs_lv6"].ToString());
                model.fs_lv7 = dt.Rows[0]["fs_lv7"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["fs_lv7"].ToString());
                model.hk_lv = dt.Rows[0]["hk_lv"].ToString()==""?0:decimal.Parse(dt.Rows[0]["hk_lv"].ToString());
                // Same empty-to-0 rule with the test written the other way round, and the value is
                // parsed as an int rather than a decimal.
                model.hongbaodatanum = dt.Rows[0]["hongbaodatanum"].ToString() != "" ? int.Parse(dt.Rows[0]["hongbaodatanum"].ToString()) : 0;
                model.hongbao1 = dt.Rows[0]["hongbao1"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["hongbao1"].ToString());
                model.hongbao2 = dt.Rows[0]["hongbao2"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["hongbao2"].ToString());
                model.hongbao3 = dt.Rows[0]["hongbao3"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["hongbao3"].ToString());
                model.hongbao4 = dt.Rows[0]["hongbao4"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["hongbao4"].ToString());
                model.yk_percentage = dt.Rows[0]["yk_percentage"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["yk_percentage"].ToString());
                model.ls_percentage = dt.Rows[0]["ls_percentage"].ToString() == "" ? 0 : decimal.Parse(dt.Rows[0]["ls_percentage"].ToString());

                // These switch, limit and count columns are read with int.Parse on the cell's
                // string form, so a stored "1" gives 1, while text that is not a whole number
                // makes int.Parse throw and ends GetEntity with an exception.
                model.bbin = dt.Rows[0]["bbin"] != null ? int.Parse(dt.Rows[0]["bbin"].ToString()) : 0;
                model.ag = dt.Rows[0]["ag"] != null ? int.Parse(dt.Rows[0]["ag"].ToString()) : 0;
                model.og = dt.Rows[0]["og"] != null ? int.Parse(dt.Rows[0]["og"].ToString()) : 0;
                model.ab = dt.Rows[0]["ab"] != null ? int.Parse(dt.Rows[0]["ab"].ToString()) : 0;
                model.bg = dt.Rows[0]["bg"] != null ? int.Parse(dt.Rows[0]["bg"].ToString()) : 0;
                model.ebet = dt.Rows[0]["ebet"] != null ? int.Parse(dt.Rows[0]["ebet"].ToString()) : 0;
                model.mg = dt.Rows[0]["mg"] != null ? int.Parse(dt.Rows[0]["mg"].ToString()) : 0;
                model.pt = dt.Rows[0]["pt"] != null ? int.Parse(dt.Rows[0]["pt"].ToString()) : 0;
                model.im = dt.Rows[0]["im"] != null ? int.Parse(dt.Rows[0]["im"].ToString()) : 0;
                model.qp = dt.Rows[0]["qp"] != null ? int.Parse(dt.Rows[0]["qp"].ToString()) : 0;
                model.minmoney = dt.Rows[0]["minmoney"] != null ? int.Parse(dt.Rows[0]["minmoney"].ToString()) : 0;
                model.maxmoney = dt.Rows[0]["maxmoney"] != null ? int.Parse(dt.Rows[0]["maxmoney"].ToString()) : 0;
                model.hkcount = dt.Rows[0]["hkcount"] != null ? int.Parse(dt.Rows[0]["hkcount"].ToString()) : 0;
                model.kf_qq = dt.Rows[0]["kf_qq"].ToString();
                model.kf_wx = dt.Rows[0]["kf_wx"].ToString();
                model.down_android = dt.Rows[0]["down_android"].ToString();
                // isOpenRed is turned into a string first, so Convert.ToBoolean(string) accepts
                // only "True" or "False" in any case. The three flags below pass the raw cell
                // instead and let Convert handle a stored boolean directly.
                model.isOpenRed = Convert.ToBoolean(dt.Rows[0]["isOpenRed"].ToString());
                model.down_ios = dt.Rows[0]["down_ios"].ToString();
                model.system_repair = Convert.ToBoolean(dt.Rows[0]["system_repair"]);
                model.system_zdfs = Convert.ToBoolean(dt.Rows[0]["system_zdfs"]);
                model.enable_https = Convert.ToBoolean(dt.Rows[0]["enable_https"]);
                model.system_repairtent = dt.Rows[0]["system_repairtent"] == null ? "" : dt.Rows[0]["system_repairtent"].ToString();
                // hongbao5 uses Convert.ToInt32 on the raw cell rather than int.Parse on its text,
                // so a numeric cell is converted without going through a string.
                model.hongbao5 = dt.Rows[0]["hongbao5"] != null ? Convert.ToInt32(dt.Rows[0]["hongbao5"]) : 0;
                // Unlike the other decimal columns, an empty exchange rate defaults to 1 rather
                // than 0, so an unset rate reads as 1:1 instead of zero. The withdrawal rate below
                // follows the same rule.
                model.usdt_exchange_rate = dt.Rows[0]["usdt_exchange_rate"].ToString() == "" ? 1 : decimal.Parse(dt.Rows[0]["usdt_exchange_rate"].ToString());
                // 新增usdt提款汇率字段
                model.w_usdt_exchange_rate = dt.Rows[0]["w_usdt_exchange_rate"].ToString() == ""? 1 : decimal.Parse(dt.Rows[0]["w_usdt_exchange_rate"].ToString());
                
            }
            // Returns the filled model, or the default-valued one when the data layer gave no
            // table.
            return model;
        }
        /// <summary>
        /// 读取配置信息
        /// </summary>
        public DataTable GetModel()
        {
          // Returns the same raw table that GetEntity parses, for callers that read the columns
          // themselves.
          return  new DAL.SystemSeting().GetModel();
        }
        /// <summary>
        /// 插入[1表示成功，0表示失败]
        /// </summary>
        /// <param name="model">系统设置配置实体</param>
        public string Insert(Systemseting model)
        {
           // Returns the data layer's string result unchanged, so callers compare it with "1" or
           // "0" as text.
           return new DAL.SystemSeting().Insert(model);
        }
        /// <summary>
        /// 更新系统配置信息
        /// </summary>
        /// <param name="model">系统设置配置实体</param>
        public bool Update(Systemseting model)
        {
            // Forwards the whole model; which columns are written is decided in the data layer.
            return new DAL.SystemSeting().Update(model);
        }
    }
}
