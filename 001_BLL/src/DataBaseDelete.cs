/*
 * Cleans up stored data, one table at a time, by day count. Each method makes a new
 * DAL.DataBaseDelete and forwards to it. Query, Insert and Update handle a settings row holding
 * six day counts, one per table. Each ExeclDelete method takes a day count: zero or more turns
 * into a cutoff of that many days before now, which goes to the matching DAL method, and a
 * negative count sends a plain delete statement for the whole table.
 */
using System;
using System.Data;
using DAL;

namespace BLL
{
    /// <summary>
    /// Holds no state, so its methods can be called in any order and on any instance.
    /// </summary>
    public class DataBaseDelete
    {

        public bool Delete()
        {

            return new DAL.DataBaseDelete().Delete();

        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public DataTable Query()
        {

            return new DAL.DataBaseDelete().Query();

        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="val1">applicationhot删除天数</param>
        /// <param name="val2">getapidata删除天数</param>
        /// <param name="val3">log删除天数</param>
        /// <param name="val4">moneydata删除天数</param>
        /// <param name="val5">subagent删除天数</param>
        /// <param name="val6">usertable删除天数</param>
        /// <returns></returns>
        public bool Update(int id, int val1, int val2, int val3, int val4, int val5, int val6)
        {

            return new DAL.DataBaseDelete().Update(id, val1, val2, val3, val4, val5, val6);

        }

        /// <summary>
        /// 写入数据
        /// </summary>
        /// <returns></returns>
        public DataTable Insert()
        {

            return new DAL.DataBaseDelete().Insert();

        }

        public bool ExeclDeleteApplicationhot(int time)
        {

            // For example, time 30 gives a cutoff of DateTime.Now minus 30 days, and time 0 gives
            // a cutoff of the current moment.
            if (time >= 0)
            {
                // DateTime.Now is local server time, so the cutoff follows the server clock.
                DateTime tserver = DateTime.Now.AddDays(-time);
                return new DAL.DataBaseDelete().ExeclDeleteApplicationhot(tserver);
            }
            else
            {
                // A negative count runs a statement with no WHERE clause, which removes every row
                // of applicationhot.
                return new DAL.DataBaseDelete().ExecDeleteSql("delete applicationhot");
            }

        }



        /// <summary>
        /// Applies the same day-count rule to getapidata, and a negative count clears that table
        /// completely.
        /// </summary>
        public bool ExeclDeleteGetapidata(int time)
        {
            if (time >= 0)
            {
                DateTime tserver = DateTime.Now.AddDays(-time);
                return new DAL.DataBaseDelete().ExeclDeleteGetapidata(tserver);

            }
            else
            {
                return new DAL.DataBaseDelete().ExecDeleteSql("delete getapidata");
            }

        }


        /// <summary>
        /// Applies the same rule to log, passing a cutoff for zero or more days and emptying the
        /// table for a negative count.
        /// </summary>
        public bool ExeclDeletelog(int time)
        {
            if (time >= 0)
            {
                DateTime tserver = DateTime.Now.AddDays(-time);
                return new DAL.DataBaseDelete().ExeclDeletelog(tserver);

            }
            else
            {
                return new DAL.DataBaseDelete().ExecDeleteSql("delete log");
            }


        }


        /// <summary>
        /// Applies the same rule to moneydata, so the day count from the settings row can decide
        /// what stays.
        /// </summary>
        public bool ExeclDeleteMoneydata(int time)
        {
            if (time >= 0)
            {
                DateTime tserver = DateTime.Now.AddDays(-time);
                return new DAL.DataBaseDelete().ExeclDeleteMoneydata(tserver);

            }
            else
            {
                return new DAL.DataBaseDelete().ExecDeleteSql("delete moneydata");
            }


        }


        /// <summary>
        /// Applies the same rule to subagent, and a negative count deletes all of its rows.
        /// </summary>
        public bool ExeclDeleteSubagent(int time)
        {
            if (time >= 0)
            {
                DateTime tserver = DateTime.Now.AddDays(-time);
                return new DAL.DataBaseDelete().ExeclDeleteSubagent(tserver);

            }
            else
            {
                return new DAL.DataBaseDelete().ExecDeleteSql("delete subagent");
            }


        }


        /// <summary>
        /// Applies the same rule to usertable, where a negative count empties the whole table.
        /// </summary>
        public bool ExeclDeleteUsertable(int time)
        {
            if (time >= 0)
            {
                DateTime tserver = DateTime.Now.AddDays(-time);
                return new DAL.DataBaseDelete().ExeclDeleteUsertable(tserver);

            }
            else
            {
                return new DAL.DataBaseDelete().ExecDeleteSql("delete usertable");
            }


        }


    }

}
