/*
 * Gathers dashboard figures for three time windows, a month, a week and a day, each passed in by
 * the caller as a start and an end DateTime. One method runs a stored procedure, one sums
 * moneydata amounts per money type into a fixed set of keys, one counts registrations in each
 * window, and one counts online users by the leading part of their login address. The methods
 * share no state, and each call queries the database afresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
    public class Chart
    {

        /// <summary>
        /// Logs the six bounds, then runs proc_get_gameTZ with the bounds embedded as quoted text,
        /// passing 60 as the second argument to Helper.GetDataTable; any exception is logged with
        /// its message and turned into a null result.
        /// </summary>
        public DataTable GetInputTotal(DateTime monthstart, DateTime monthend, DateTime weekstart, DateTime weekend, DateTime daystart, DateTime dayend)
        {
            try
            {
                Log.add_log("锁1："+monthstart + "|" + monthend + "|"+weekstart + "|"+weekend + "|"+daystart + "|"+dayend , MODEL.Log.LogType.后台手动操作);
                // Each DateTime becomes text through its default ToString, which follows the
                // current culture, so the procedure receives dates in whatever format that culture
                // produces.
                string sql = "exec proc_get_gameTZ '" + monthstart + "','" + monthend + "','" + weekstart + "','" + weekend + "','" + daystart + "','" + dayend + "' ";
                return Helper.GetDataTable(sql, 60);
            }
            catch(Exception ex)
            {
                Log.add_log("锁2："+ex.Message, MODEL.Log.LogType.后台手动操作);
                return null;
            }
        }

        /// <summary>
        /// Returns twelve string entries keyed by a prefix, M for the month bounds, W for the week
        /// or N for the day, plus money type 1, 2, 3 or 99. Each entry holds that type's summed
        /// moneynum for rows with moneystatus 1 inside the window.
        /// </summary>
        public Dictionary<string, string> GetMoneyInOur(DateTime monthstart, DateTime monthend, DateTime weekstart, DateTime weekend, DateTime daystart, DateTime dayend)
        {
            Dictionary<string, string> _mydic = new Dictionary<string, string>();
            // Style 120 turns each bound into yyyy-mm-dd hh:mi:ss text, dropping fractional
            // seconds, and BETWEEN includes both ends.
            string str1M = "select moneytype,sum(moneynum) as moneynum from moneydata where moneytype in (1,2,3,99) and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@monthstart,120) AND convert(varchar(20),@monthend,120) group by moneytype;";
            SqlParameter[] spAVM = new SqlParameter[]{
                    new SqlParameter("@monthstart",monthstart),
                    new SqlParameter("@monthend",monthend)
            };
            DataTable dtM = Helper.Read_All_Data(str1M, spAVM);

            string str1W = "select moneytype,sum(moneynum) as moneynum from moneydata where moneytype in (1,2,3,99) and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@weekstart,120) AND convert(varchar(20),@weekend,120) group by moneytype;";
            SqlParameter[] spAVW = new SqlParameter[]{
                    new SqlParameter("@weekstart",weekstart),
                    new SqlParameter("@weekend",weekend)
            };
            DataTable dtW = Helper.Read_All_Data(str1W, spAVW);

            string str1N = "select moneytype,sum(moneynum) as moneynum from moneydata where moneytype in (1,2,3,99) and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@daystart,120) AND convert(varchar(20),@dayend,120) group by moneytype;";
            SqlParameter[] spAVN = new SqlParameter[]{
                    new SqlParameter("@daystart",daystart),
                    new SqlParameter("@dayend",dayend)
            };
            DataTable dtN = Helper.Read_All_Data(str1N, spAVN);


            // Every key starts at "0", so a type with no rows in a window still reports zero
            // instead of being missing.
            _mydic.Add("M1", "0");
            _mydic.Add("M2", "0");
            _mydic.Add("M3", "0");
            _mydic.Add("M99", "0");
            _mydic.Add("W1", "0");
            _mydic.Add("W2", "0");
            _mydic.Add("W3", "0");
            _mydic.Add("W99", "0");
            _mydic.Add("N1", "0");
            _mydic.Add("N2", "0");
            _mydic.Add("N3", "0");
            _mydic.Add("N99", "0");
            if (dtM != null)
            {
                for (int i = 0; i < dtM.Rows.Count; i++)
                {
                    // The IN filter limits moneytype to 1, 2, 3 or 99, so each key built here is
                    // one of the preset ones; for example, a month row with moneytype 2 and sum
                    // 150.00 sets M2 to "150.00".
                    if (_mydic["M" + dtM.Rows[i]["moneytype"].ToString()] != null)
                    {
                        _mydic["M" + dtM.Rows[i]["moneytype"].ToString()] = dtM.Rows[i]["moneynum"]==null?"0":dtM.Rows[i]["moneynum"].ToString();
                    }
                }
            }
            if (dtW != null)
            {
                for (int i = 0; i < dtW.Rows.Count; i++)
                {
                    if (_mydic["W" + dtW.Rows[i]["moneytype"].ToString()] != null)
                    {
                        _mydic["W" + dtW.Rows[i]["moneytype"].ToString()] = dtW.Rows[i]["moneynum"] == null ? "0" : dtW.Rows[i]["moneynum"].ToString();
                    }
                }
            }
            if (dtN != null)
            {
                for (int i = 0; i < dtN.Rows.Count; i++)
                {
                    if (_mydic["N" + dtN.Rows[i]["moneytype"].ToString()] != null)
                    {
                        _mydic["N" + dtN.Rows[i]["moneytype"].ToString()] = dtN.Rows[i]["moneynum"] == null ? "0" : dtN.Rows[i]["moneynum"].ToString();
                    }
                }
            }


            return _mydic;
        }

        public DataTable GetUserOnline()
        {
            // Counts users whose online value is at least 2, grouped by the full loginaddress. The
            // label shown is the text before the first occurrence of the marker character, or
            // empty when the character is absent, because charindex then returns 0.
            return Helper.Read_All_Data("select replace(left(loginaddress,charindex('省',loginaddress,1)),'省','') as loginaddress,COUNT(loginaddress) as count from usertable where online >=2 group by loginaddress");
        }

        /// <summary>
        /// Returns one row with columns month, week and day, each counting usertable rows whose
        /// regdatetime falls in that window, both ends included.
        /// </summary>
        public DataTable GetUserReg(DateTime monthstart, DateTime monthend, DateTime weekstart, DateTime weekend, DateTime daystart, DateTime dayend)
        {

            string sql = @"select (select COUNT(*) from usertable where  regdatetime BETWEEN convert(varchar(20),@monthstart,120) AND convert(varchar(20),@monthend,120) ) as month,(select COUNT(*) from usertable where  regdatetime BETWEEN convert(varchar(20),@weekstart,120) AND convert(varchar(20),@weekend,120))  as week,(select COUNT(*) from usertable where  regdatetime BETWEEN convert(varchar(20),@daystart,120) AND convert(varchar(20),@dayend,120))  as day";

            SqlParameter[] sp = new SqlParameter[] { 
                          new SqlParameter("@monthstart",monthstart),
                          new SqlParameter("@monthend",monthend),
                          new SqlParameter("@weekstart",weekstart),
                          new SqlParameter("@weekend",weekend),
                          new SqlParameter("@daystart",daystart),
                          new SqlParameter("@dayend",dayend)
            };
            return Helper.Read_All_Data(sql, sp);
        }
    }
}
