/*
 * Loads, adds, changes and deletes rebate-proportion rows by handing each call to a new
 * DAL.CutProportionDal, and turns query results into MODEL.cutproportion objects. No state is kept
 * between calls. TableToList is static and is the only place rows become objects, so
 * SelectAllWhere's result depends on its column rules. GetApiData's agent rebate methods read
 * their per-category rates through SelectAllWhere.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MODEL;

namespace BLL
{
    /// <summary>
    /// 切换成数
    /// </summary>
    public class CutProportionBll
    {
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="wherestr"></param>
        /// <param name="spm"></param>
        /// <returns></returns>
        public List<MODEL.cutproportion> SelectAllWhere(string wherestr, params SqlParameter[] spm)
        {
            // wherestr goes to the DAL as a filter fragment alongside spm. Callers in GetApiData
            // pass text such as " id = 5" or " is_default=1 and usertype=2" with an empty
            // parameter array.
            DataTable dt = new DAL.CutProportionDal().SelectAllWhere(wherestr, spm);
            return TableToList(dt);
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        public bool AddCut(MODEL.cutproportion ui)
        {
            return new DAL.CutProportionDal().AddCut(ui);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        public bool UpdateCut(MODEL.cutproportion ui)
        {
            return new DAL.CutProportionDal().UpdateCut(ui);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        public bool DeleteCut(int ui)
        {
            return new DAL.CutProportionDal().DeleteCut(ui);
        }

        /// <summary>
        /// 切换成数转换
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<MODEL.cutproportion> TableToList(DataTable dt)
        {
            List<MODEL.cutproportion> list = new List<MODEL.cutproportion>();
            // A null table gives null, not an empty list, so callers must check for null;
            // GetAgentfs checks both null and Count == 0.
            if (dt == null)
            {
                return null;
            }
            foreach (DataRow row in dt.Rows)
            {
                MODEL.cutproportion m = new MODEL.cutproportion();
                // id, usertype, fstype and Is_default are converted with no blank check, so those
                // columns must hold values for every row.
                m.id = Convert.ToInt32(row["id"]);
                m.usertype = Convert.ToInt32(row["usertype"]);
                m.fstype = Convert.ToInt32(row["fstype"]);
                m.Is_default = Convert.ToBoolean(row["Is_default"]);
                m.grade = row["grade"].ToString();
                // Blank text becomes 0M. A DBNull value's ToString is empty, so a NULL rate reads
                // as zero, while text such as "0.008" parses to 0.008M. decimal.Parse follows the
                // current culture's number format.
                m.fs_chess = row["fs_chess"].ToString() == "" ? 0M : decimal.Parse(row["fs_chess"].ToString());
                m.fs_fish = row["fs_fish"].ToString() == "" ? 0M : decimal.Parse(row["fs_fish"].ToString());
                m.fs_game = row["fs_game"].ToString() == "" ? 0M : decimal.Parse(row["fs_game"].ToString());
                m.fs_live = row["fs_live"].ToString() == "" ? 0M : decimal.Parse(row["fs_live"].ToString());
                m.fs_lottery = row["fs_lottery"].ToString() == "" ? 0M : decimal.Parse(row["fs_lottery"].ToString());
                m.fs_sixlottery = row["fs_sixlottery"].ToString() == "" ? 0M : decimal.Parse(row["fs_sixlottery"].ToString());
                m.fs_sport = row["fs_sport"].ToString() == "" ? 0M : decimal.Parse(row["fs_sport"].ToString());
                list.Add(m);
            }
            return list;
        }

    }
}
