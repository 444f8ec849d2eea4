/*
 * Data access for the bankinfo table: inserting, reading, updating and deleting account rows, a
 * status flag set to 1 or 0, and a paged listing that can be filtered by banktype. Every method
 * builds parameterised SQL and hands it to Helper, which returns a bool for writes or a DataTable
 * for reads. The paged listing runs two queries, one to count matching rows and one to fetch the
 * requested page, and packs both results into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
    /// <summary>
    /// 银行账户数据层
    /// </summary>
    public class Bankinfo
    {
        public bool Delete(int id)
        {
            // "delete bankinfo" is T-SQL shorthand for "delete from bankinfo".
            string sql = "delete bankinfo where id=@id";
            SqlParameter[] sp = new SqlParameter[]
            {
                new SqlParameter("@id",id)
            };
            return Helper.Execute_Data(sql, sp);
        }

        /// <summary>
        /// Returns a dictionary whose "page" entry is the page object built from the total row
        /// count and whose "dt" entry holds that page's rows, newest id first; returns null when
        /// the count query gives no table. A null or empty bank means no banktype filter.
        /// </summary>
        public Dictionary<string, Object> GetbankList(int pagesize, int nowpagenum, string bank)
        {
            // Only ids are fetched, because the row count alone feeds the page calculation.
            string sql = "select id from bankinfo";
            DataTable dt = null;
            if (!string.IsNullOrEmpty(bank))
            {
                sql = "select id from bankinfo where banktype=@banktype";
                SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@banktype", bank) };
                dt = Helper.Read_All_Data(sql, sp);
            }
            else
            {
                dt = Helper.Read_All_Data(sql);
            }


            if (dt != null)
            {
                string strcome = "";
                DataTable dt2 = null;
                Dictionary<string, Object> dic = new Dictionary<string, object>();
                MODEL.PageObj page = new PageObj().Get_Page_Num(pagesize, nowpagenum, dt.Rows.Count);
                dic.Add("page", page);
                if (!string.IsNullOrEmpty(bank))
                {
                    // Row numbers start at 1 in descending id order, and the window keeps rows
                    // after (nowpagenum-1)*pagesize up to nowpagenum*pagesize; for pagesize 10 and
                    // nowpagenum 3 that is rows 21 through 30. The banktype filter matches the
                    // count query, so the page and the total stay in step.
                    strcome = "select * from (select *,row_number() over(order by id DESC) row from bankinfo where banktype=@banktype) tab where tab.row>@pagestart and tab.row<=@pageend";
                    SqlParameter[] sp = new SqlParameter[]{
                        new SqlParameter("@banktype",bank),
                        new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
                        new SqlParameter("@pageend",nowpagenum*pagesize)
                    };
                    dt2 = Helper.Read_All_Data(strcome, sp);
                }
                else
                {
                    strcome = "select * from (select *,row_number() over(order by id DESC) row from bankinfo) tab where tab.row>@pagestart and tab.row<=@pageend";
                    SqlParameter[] sp = new SqlParameter[]{
            
                        new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
                        new SqlParameter("@pageend",nowpagenum*pagesize)
                    };
                    dt2 = Helper.Read_All_Data(strcome, sp);
                }
                dic.Add("dt", dt2);
                return dic;
            }
            else
            {
                return null;
            }
        }


        public bool Insert(MODEL.BankinfoTB model)
        {

            // No column list is given, so the five values must line up with the table's column
            // order; the last column is always written as 1.
            string sql = "insert into bankinfo values(@banktype,@bankid,@bankinfo,@bankExinfo,1)";
            SqlParameter[] sp = new SqlParameter[] { 
                      new SqlParameter("@banktype",model.Banktype),
                      new SqlParameter("@bankid",model.Bankid),
                      new SqlParameter("@bankinfo",model.Bankinfo),
                      new SqlParameter("@bankExinfo",model.BankExinfo)
                      
            };

            return Helper.Execute_Data(sql, sp);
        }

        public DataTable QueryByID(int id)
        {
            string sql = "select * from bankinfo where id=@id";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@id", id) };
            return Helper.Read_All_Data(sql, sp);
        }

        public DataTable QueryByStatus(int  status)
        {
            string sql = "select * from bankinfo where status=@status";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@status", status) };
            return Helper.Read_All_Data(sql, sp);
        }

        /// <summary>
        /// Overwrites banktype, bankid, bankinfo, bankExinfo and status of the row whose id is
        /// model.Id.
        /// </summary>
        public bool Update(MODEL.BankinfoTB model)
        {

            string sql = "update bankinfo set banktype=@banktype,bankid=@bankid,bankinfo=@bankinfo,bankExinfo=@bankExinfo,status=@status where id=@id";
            SqlParameter[] sp = new SqlParameter[] { 
                      new SqlParameter("@banktype",model.Banktype),
                      new SqlParameter("@bankid",model.Bankid),
                      new SqlParameter("@bankinfo",model.Bankinfo),
                      new SqlParameter("@bankExinfo",model.BankExinfo),
                      new SqlParameter("@status",model.Status),
                      new SqlParameter("@id",model.Id)
            };

            return Helper.Execute_Data(sql, sp);
        }


        /// <summary>
        /// Sets status to 1 for one row; UpdateStatusT sets it to 0, and QueryByStatus reads rows
        /// back by either value.
        /// </summary>
        public bool UpdateStatusQ(int id)
        {

            string sql = "update bankinfo set status=1 where id=@id";
            SqlParameter[] sp = new SqlParameter[] { 
                      new SqlParameter("@id",id)
            };

            return Helper.Execute_Data(sql, sp);
        }

        public bool UpdateStatusT(int id)
        {

            string sql = "update bankinfo set status=0 where id=@id";
            SqlParameter[] sp = new SqlParameter[] { 
                      new SqlParameter("@id",id)
            };

            return Helper.Execute_Data(sql, sp);
        }
    }
}
