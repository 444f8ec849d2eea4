/*
 * Manages payment channel records and the banks attached to each channel through one PayInfoDal
 * kept for the object's lifetime. Reads are shaped into string arrays or model lists, and a null
 * table gives null. UpdateBanks parses a comma-separated list of "typeId|bankName!bankCode"
 * entries. It checks every entry before clearing the channel's existing banks, then inserts each
 * one, and reports success only when every insert succeeded. DataTableToList makes one extra bank
 * query per channel row to build its comma-joined bank names.
 */
using System;
using System.Collections.Generic;
using MODEL;
using DAL;
using System.Data;
using System.Data.SqlClient;

namespace BLL
{
    public class PayInfoBll
    {
        /// <summary>
        /// Created with the object and used by every method, so one PayInfoBll instance sends all
        /// its calls through the same data-layer object.
        /// </summary>
        PayInfoDal dal = new PayInfoDal();

        public string[] SelectpayName()
        {
            DataTable dt = dal.SelectpayName();
            // names stays null when the table is null, so callers get null rather than an empty
            // array.
            string[] names = null;
            if (dt != null)
            {
                names = new string[dt.Rows.Count];
                int i = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    names[i] = dr["payName"].ToString();
                    i++;
                }
            }
            return names;
        }

        public List<payinfo> SelectAll(string wherestr, SqlParameter[] spm)
        {
           
            DataTable dt = dal.SelectAll(wherestr, spm);
            return DataTableToList(dt);
        }

        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        public bool Add(payinfo pi)
        {
            return dal.Add(pi);
        }

        public bool Update(payinfo pi)
        {
            return dal.Update(pi);
        }

        public bool UpdataIsEnable(int id,int isEnable)
        {
            return dal.UpdataIsEnable(id, isEnable);
        }

        public bool UpdateBanks(int id, string payBanks)
        {
            // An empty string removes all of the channel's banks and returns the data layer's
            // result. A null string reaches Split inside the try, and the catch turns it into
            // false.
            if (payBanks == "")
            {
                return dal.DeleteBanksId(id);
            }

            try
            {
                string[] ids = payBanks.Split(',');
                if (ids.Length < 1)
                {
                    return false;
                }
                //每一项都合格后才删除原有的银行
                foreach (string item in ids)
                {
                    // Every entry must be exactly id|name!code with an integer id, for example
                    // "7|NameA!CODE-A". A single bad entry returns false before anything is
                    // deleted.
                    string[] parts = item.Split('|');
                    if (parts.Length != 2 || !int.TryParse(parts[0], out _) || parts[1].Split('!').Length != 2)
                    {
                        return false;
                    }
                }
                // The old banks are cleared only after every entry has passed the checks. If a
                // later insert fails, the old list is already gone and the method returns false.
                dal.DeleteBanksId(id);
                int updated = 0;
                for (int i = 0; i < ids.Length; i++)
                {
                    //checkbox="7|中国工商银行!ICBC-NET,5|招商银行!CMBCHINA-NET
                    string[] parts = ids[i].Split('|');
                    if (parts.Length != 2)
                    {
                        return false;
                    }
                    int typeId = Convert.ToInt32(parts[0]);
                    string[] nameAndCode = parts[1].Split('!');
                    if (nameAndCode.Length != 2)
                    {
                        return false;
                    }
                    string bankName = nameAndCode[0];
                    string bankCode = nameAndCode[1];

                    if (dal.UpdateBanks(id, typeId, bankName, bankCode))
                    {
                        updated++;
                    }
                }
                // True only when every insert reported success. Two entries with one successful
                // insert give false, even though that one bank was saved.
                if (updated == ids.Length)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised by the data layer, is turned into false.
                return false;
            }
        }

        public List<paybankinfo> GetBankInfoWhereId(int id)
        {
            DataTable dt = dal.GetBankInfoWhereId(id);
            // A null table gives null rather than an empty list.
            List<paybankinfo> list = null;
            if (dt != null)
            {
                list = new List<paybankinfo>();
                foreach (DataRow dr in dt.Rows)
                {
                    paybankinfo pi = new paybankinfo();
                    pi.id = Convert.ToInt32(dr["id"]);
                    pi.bankName = dr["bankName"].ToString();
                    pi.bankCode = dr["bankcode"].ToString();
                    pi.port = dr["port"].ToString();
                    list.Add(pi);
                }
            }
            return list;
        }
       

        public List<payinfo> DataTableToList(DataTable dt)
        {
            List<payinfo> list = null;
            if (dt != null)
            {
                list = new List<payinfo>();
                foreach (DataRow dr in dt.Rows)
                {
                    payinfo pi = new payinfo();
                    pi.id = Convert.ToInt32(dr["id"]);
                    pi.isEnable = Convert.ToInt32(dr["isEnable"]);
                    pi.payName = dr["payName"].ToString();
                    pi.notifyUrl = dr["notifyUrl"].ToString();
                    pi.payCode = dr["payCode"].ToString();
                    pi.payKey = dr["payKey"].ToString();
                    pi.payPort = dr["payPort"].ToString();
                    pi.payUrl = dr["payUrl"].ToString();
                    pi.returnUrl = dr["returnUrl"].ToString();
                    pi.singleNumber = dr["singleNumber"].ToString();
                    // One bank query runs per channel row, so listing N channels costs N+1
                    // data-layer calls.
                    DataTable dt2 = dal.GetBankinfo(pi.id);
                    string banks = "";
                    if (dt2 != null)
                    {
                        int i = 0;
                        foreach (DataRow dr2 in dt2.Rows)
                        {
                            // The first-row flag prevents a leading comma, so banks A then B
                            // become "A,B"; a channel with no banks gets "".
                            if (i == 0)
                            {
                                banks = banks + dr2["bankName"].ToString();
                            }
                            else
                            {
                                banks = banks + "," + dr2["bankName"].ToString();
                            }

                            i = 1;
                        }
                    }
                    pi.payBanks = banks;
                    list.Add(pi);
                }
            }
            return list;
        }
    }
}
