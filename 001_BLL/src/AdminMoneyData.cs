/*
 * Business-layer wrapper over DAL.AdminMoneyData for deposit and withdrawal records. Most methods
 * pass their arguments straight to a new DAL instance or a static DAL method and return its
 * DataTable, DataSet, dictionary or bool unchanged. Only ReadMakeUserMoney builds a
 * MODEL.Moneydata from the first returned row, and only UpdateUserMoneyBillNo changes input,
 * running the remark through Pub.Repstr before saving. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using System.Data;

namespace BLL
{
    /// <summary>
    /// 资金记录与审查
    /// </summary>
    public class AdminMoneyData
    {
        /// <summary>
        /// 获取已受理数量
        /// </summary>
        /// <returns></returns>
        public static DataTable MoneyNotMakeCount()
        {
            return DAL.AdminMoneyData.MoneyNotMakeCount();
        }

        /// <summary>
        /// 审查
        /// </summary>
        /// <param name="readmakeid"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public MODEL.Moneydata ReadMakeUserMoney(int readmakeid, int t)
        {
            // Only row 0 is read and any further rows are ignored; a null or empty table makes the
            // method return null, so callers must check for it.
            DataTable dt = new DAL.AdminMoneyData().ReadMakeUserMoney(readmakeid,t);
            if (dt != null && dt.Rows.Count > 0)
            {
                MODEL.Moneydata M = new MODEL.Moneydata();
                M.Beizhu = dt.Rows[0]["beizhu"].ToString();
                M.Billno = dt.Rows[0]["billno"].ToString();
                // Id is taken from the argument rather than the row, so the model always carries
                // the id that was asked for.
                M.Id = readmakeid;
                // These conversions throw on a DBNull column or an out-of-range value, such as a
                // moneytype above 32767 for Int16, so such a row raises an exception instead of
                // returning null.
                M.Inputtime = Convert.ToDateTime(dt.Rows[0]["inputtime"]);
                M.Moneytype = Convert.ToInt16(dt.Rows[0]["moneytype"]);
                M.Moneystatus = Convert.ToInt16(dt.Rows[0]["moneystatus"]);
                M.Moneynum = Convert.ToInt32(dt.Rows[0]["moneynum"]);
                M.Username = dt.Rows[0]["username"].ToString();
                M.Bankcode = dt.Rows[0]["bankcode"].ToString();
                return M;
            }
            else
                return null;
        }


        /// <summary>
        /// 查询会员存取款记录
        /// </summary>
        /// <param name="hkid">会员ID</param>
        /// <param name="pagesize">最大记录数</param>
        /// <param name="nowpagenum">当前页</param>
        /// <param name="username">会员登录名</param>
        /// <param name="starttime">开始时间</param>
        /// <param name="endtime">终止时间</param>
        /// <param name="t">1.已处理 0.未处理</param>
        /// <returns></returns>
        public Dictionary<string, object> ReadMoneyDataInfo(int hkid, int pagesize, int nowpagenum, string username, string starttime, string endtime, short t)
        {
            return new DAL.AdminMoneyData().ReadMoneyDataInfo(hkid, pagesize, nowpagenum, username, starttime, endtime, t);
        }
        public DataTable ReadMoneyDataReportAll(string username, string starttime, string endtime)
        {
            return new DAL.AdminMoneyData().ReadMoneyDataReportAll(username, starttime, endtime);
        }
        public static DataTable TodayMoneyData()
        {
            return DAL.AdminMoneyData.TodayMoneyData();
        }
        public bool UpdateUserMoneyBillNo(MODEL.Moneydata m)
        {
            Pub pub = new Pub();
            // The caller's object is changed in place, so after the call m.Beizhu holds the
            // rewritten remark that was saved.
            m.Beizhu = pub.Repstr(m.Beizhu);
            return new DAL.AdminMoneyData().UpdateUserMoneyBillNo(m);
        }
        public bool UpdateUserMoneyBillNoEx(string billno)
        {
            // Unlike the overload taking a model, this passes only the bill number and rewrites no
            // text.
            return new DAL.AdminMoneyData().UpdateUserMoneyBillNo(billno);
        }
        /// <summary>
        /// 调用存储过程 写入中心钱包的转换记录
        /// </summary>
        /// <param name="username">会员ID</param>
        /// <returns></returns>
        public DataSet ExecProcDrawin(string username)
        {
            return new DAL.AdminMoneyData().ExecProcDrawin(username);
        }


    }
}
