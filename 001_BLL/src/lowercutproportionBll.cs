/*
 * Reads and writes lowercutproportion records through lowercutproportionDal, creating a new data
 * object for each call. GetAllWhere passes a filter and its parameters down and converts the
 * returned table row by row into lowercutproportion objects.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using DAL;
using MODEL;
using System.Data;

namespace BLL
{
    public class lowercutproportionBll
    {
        public List<lowercutproportion> GetAllWhere(string where, params SqlParameter[] spm)
        {
            DataTable dt = new lowercutproportionDal().GetAllWhere(where, spm);
            return TableToList(dt);
        }

        public bool AddCut(lowercutproportion ui)
        {
            return new lowercutproportionDal().AddCut(ui);
        }

        public bool UpCut(lowercutproportion ui)
        {
            return new lowercutproportionDal().UpCut(ui);
        }

        public List<lowercutproportion> TableToList(DataTable dt)
        {
            List<lowercutproportion> list = new List<lowercutproportion>();
            // A null table gives null rather than the empty list just created, so callers must
            // handle both null and an empty result.
            if (dt == null) return null;
            foreach (DataRow dr in dt.Rows)
            {
                lowercutproportion pi = new lowercutproportion();
                pi.id = Convert.ToInt32(dr["id"]);
                pi.fs_type = Convert.ToInt32(dr["fs_type"]);
                // is_open goes through Convert.ToBoolean, so a bit value of 1 becomes true and 0
                // becomes false; the fs_ columns become decimals, and a DBNull in any of them
                // throws.
                pi.is_open = Convert.ToBoolean(dr["is_open"]);
                pi.fs_live = Convert.ToDecimal(dr["fs_live"]);
                pi.fs_game = Convert.ToDecimal(dr["fs_game"]);
                pi.fs_fish = Convert.ToDecimal(dr["fs_fish"]);
                pi.fs_sport = Convert.ToDecimal(dr["fs_sport"]);
                pi.fs_chess = Convert.ToDecimal(dr["fs_chess"]);
                pi.fs_lottery = Convert.ToDecimal(dr["fs_lottery"]);
                pi.fs_sixlottery = Convert.ToDecimal(dr["fs_sixlottery"]);
                pi.username = dr["username"].ToString();
                list.Add(pi);
            }
            return list;
        }
    }
}
