/*
 * Wraps the payment bank data layer. Most methods forward their arguments to the one
 * PayBankInfoDal held by each instance and return its result unchanged. SelectAll also turns the
 * returned DataTable into paybankinfo objects through the static DataTableToList.
 */
using System;
using System.Collections.Generic;
using MODEL;
using DAL;
using System.Data;
using System.Data.SqlClient;

namespace BLL
{
    public class PayBankInfoBll
    {
        PayBankInfoDal dal = new PayBankInfoDal();


        public paybankinfo PayInfo(string payName)
        {
            return dal.PayInfo(payName);
        }

        /// <summary>
        /// wherestr is handed to the data layer as given, and spm supplies any SqlParameter values
        /// that clause uses.
        /// </summary>
        public List<paybankinfo> SelectAll(string wherestr, params SqlParameter[] spm)
        {
            DataTable dt = dal.SelectAll(wherestr, spm);
            return DataTableToList(dt);
        }

        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        public bool Add(paybankinfo pi)
        {
            return dal.Add(pi);
        }

        public bool Update(paybankinfo pi)
        {
            return dal.Update(pi);
        }

        public bool UpdataIsEnable(int id, int isEnable)
        {
            return dal.UpdataIsEnable(id, isEnable);
        }

        public bool BankSort(int id, string sort)
        {
            return dal.BankSort(id, sort);
        }

        /// <summary>
        /// Returns null for a null table but an empty list for a table with no rows. Each row is
        /// mapped column by column, and a DBNull in any of the integer columns makes
        /// Convert.ToInt32 throw, so those columns must hold values.
        /// </summary>
        public static List<paybankinfo> DataTableToList(DataTable dt)
        {
            List<paybankinfo> list = null;
            if (dt != null)
            {
                list = new List<paybankinfo>();
                foreach (DataRow dr in dt.Rows)
                {
                    paybankinfo pi = new paybankinfo();
                    pi.id = Convert.ToInt32(dr["id"]);
                    pi.isEnable = Convert.ToInt32(dr["isEnable"]);
                    pi.bankSort = Convert.ToInt32(dr["bankSort"]);
                    pi.payid = Convert.ToInt32(dr["payid"]);
                    pi.bankName = dr["bankName"].ToString();
                    pi.bankImg = dr["bankImg"].ToString();
                    pi.bankCode = dr["bankCode"].ToString();
                    pi.bankType = Convert.ToInt32(dr["bankType"]);
                    list.Add(pi);
                }
            }
            return list;
        }
    }
}
