/*
 * Records of balance conversions flow through a data-access object shared by one instance. Adding
 * a record is passed straight through. Counting and paging both take a user name and a date range,
 * and move the end of the range one day later before querying. The page of rows comes back as a
 * DataTable and is copied column by column into ConvertRecord objects.
 */
using System;
using System.Collections.Generic;
using MODEL;
using System.Data;
using System.Data.SqlClient;

namespace BLL 
{
    /// <summary>
    /// 额度转换记录
    /// </summary>
    public class ConvertRecordBll
    {
        /// <summary>
        /// Created with each ConvertRecordBll, so all calls on one instance share the same
        /// data-access object.
        /// </summary>
        private DAL.ConvertRecordDal dal = new DAL.ConvertRecordDal();
        /// <summary>
        /// 添加转账记录
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        public bool AddRecord(MODEL.ConvertRecord ui)
        {
            return dal.AddRecord(ui);
        }
        public bool SelectRecord(MODEL.ConvertRecord ui)
        {
            return true;
        }
        /// <summary>
        /// 总条数
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public int GetDataCount(string username, DateTime begin, DateTime end)
        {
            // Shifts the upper bound one day later, the same shift GetAllData applies, so the
            // count and the listed pages cover the same range.
            end = end.AddDays(1);
            return dal.GetDataCount(username, begin, end);
        }
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public List<ConvertRecord> GetAllData(string userName, DateTime begin, DateTime end, int pageindex, int pagesize)
        {
            end = end.AddDays(1);
            List<ConvertRecord> list = new List<ConvertRecord>();
            DataTable dt = dal.GetAllData(userName, begin, end, pageindex, pagesize);
            if (dt == null)
            {
                // A missing table gives an empty list, never null, so callers can loop over the
                // result directly.
                return list;
            }
            foreach (DataRow row in dt.Rows)
            {
                ConvertRecord m = new ConvertRecord();
                // Convert.ToInt32, ToDateTime, ToSingle and ToBoolean throw on a DBNull cell,
                // while ToString on DBNull yields an empty string, so these columns must be
                // non-null.
                m.Id = Convert.ToInt32(row["Id"]);
                m.UserName = row["UserName"].ToString();
                m.CreateTime = Convert.ToDateTime(row["CreateTime"]);
                m.ConvertMoney = Convert.ToSingle(row["ConvertMoney"]);
                m.OldMoney = Convert.ToSingle(row["OldMoney"]);
                m.NewMoney = Convert.ToSingle(row["NewMoney"]);
                m.IsComplete = Convert.ToBoolean(row["IsComplete"]);
                // ConvertType and ConvertText are read from the columns named CovertType and
                // CovertText, as the names stand.
                m.ConvertType = row["CovertType"].ToString();
                m.ConvertText = row["CovertText"].ToString();
                m.OrderNumber = row["OrderNumber"].ToString();
                m.GameCode = row["GameCode"].ToString();
                list.Add(m);
            }
            return list;
        }


    }
}
