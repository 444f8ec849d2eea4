/*
 * Handles data access for payqrcode rows, each holding a payment name, image, remark, status, sort
 * position and type. Reads come back as DataTables from Helper and writes as bools. Insert reads
 * the new identity back in the same batch. The paged list first counts the matching rows, then
 * fetches one page numbered by descending id. UpdateStatusQ and UpdateStatusT set status to 1 and
 * 0, the values the status filters in GetQRList compare against.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// 支付宝二维码数据层
    /// </summary>
    public class payQRCode
    {
        public bool Delete(int id)
        {
            string sql = "delete payqrcode where id=@id";
            SqlParameter[] sp = new SqlParameter[]
            {
                new SqlParameter("@id",id)
            };
            return Helper.Execute_Data(sql, sp);
        }

        /// <summary>
        /// 删除多个 以,分割
        /// </summary>
        public bool Delete(string ids)
        {
            // Pieces that are not integers, such as x, blanks or an empty tail after a final
            // comma, are skipped. names.Add reads sp.Count before sp.Add increases it, so each
            // placeholder matches its parameter: "3,x,7" gives @id0=3, @id1=7 and the clause in
            // (@id0,@id1).
            List<string> names = new List<string>();
            List<SqlParameter> sp = new List<SqlParameter>();
            int theid = 0;
            foreach (string id in ids.Split(','))
            {
                if (int.TryParse(id, out theid))
                {
                    names.Add("@id" + sp.Count);
                    sp.Add(new SqlParameter("@id" + sp.Count, theid));
                }
            }
            // With no valid id the method returns false without running a query; a null ids string
            // throws at Split.
            if (sp.Count == 0)
            {
                return false;
            }
            string sql = "delete payqrcode where id in (" + string.Join(",", names) + ")";
            return Helper.Execute_Data(sql, sp.ToArray());
        }

        /// <summary>
        /// 新增，返回新的id
        /// </summary>
        public string Insert(MODEL.payQRCode model)
        {
            // scope_identity returns the id created by this insert in the same scope, and it is
            // read back as the first cell of the single result row.
            string sql = "insert into payqrcode(payname,img,rem,status,sorting,type,typeName) values(@payname,@img,@rem,@status,@sorting,@type,@typeName); select scope_identity()";
            SqlParameter[] sp = new SqlParameter[] {
                new SqlParameter("@payname",model.payname),
                new SqlParameter("@img",model.img),
                new SqlParameter("@rem",model.rem),
                new SqlParameter("@status",model.status),
                new SqlParameter("@sorting",model.sorting),
                new SqlParameter("@type",model.type),
                new SqlParameter("@typeName",model.typeName)
            };
            DataTable dt = Helper.Read_All_Data(sql, sp);
            // A null table from Helper gives an empty string instead of an id.
            return dt == null ? "" : dt.Rows[0][0].ToString();
        }

        public Dictionary<string, Object> GetQRList(int pagesize, int nowpagenum, string payname)
        {
            string where = string.IsNullOrEmpty(payname) ? "" : " where payname=@payname";
            // This query only supplies the row count for the page object. The where text is reused
            // below, and @payname is always supplied even when the clause is empty.
            DataTable dt = Helper.Read_All_Data("select id from payqrcode" + where, new SqlParameter[] { new SqlParameter("@payname", payname ?? "") });
            if (dt == null)
            {
                return null;
            }
            Dictionary<string, Object> dic = new Dictionary<string, object>();
            dic.Add("page", new PageObj().Get_Page_Num(pagesize, nowpagenum, dt.Rows.Count));
            // row_number numbers the filtered rows from the highest id down, and a page keeps rows
            // above start and up to end. With pagesize 20 and page 3 that is rows 41 to 60; page 0
            // gives start -20 and end 0, so no rows.
            string strcome = "select * from (select *,row_number() over(order by id DESC) row from payqrcode" + where + ") tab where tab.row>@pagestart and tab.row<=@pageend";
            SqlParameter[] sp = new SqlParameter[]{
                new SqlParameter("@payname",payname ?? ""),
                new SqlParameter("@pagestart",(nowpagenum-1)*pagesize),
                new SqlParameter("@pageend",nowpagenum*pagesize)
            };
            dic.Add("dt", Helper.Read_All_Data(strcome, sp));
            return dic;
        }

        public DataTable GetQRList(int status)
        {
            // Rows come back ordered by the sorting column, lowest first.
            string sql = "select * from payqrcode where status=@status order by sorting";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@status", status) };
            return Helper.Read_All_Data(sql, sp);
        }

        public DataTable GetQRList(int status, string type)
        {
            string sql = "select * from payqrcode where status=@status and type=@type order by sorting";
            SqlParameter[] sp = new SqlParameter[] {
                new SqlParameter("@status", status),
                new SqlParameter("@type", type)
            };
            return Helper.Read_All_Data(sql, sp);
        }

        public bool Update(MODEL.payQRCode model)
        {
            string sql = "update payqrcode set payname=@payname,img=@img,rem=@rem,status=@status,sorting=@sorting,type=@type,typeName=@typeName where id=@id";
            SqlParameter[] sp = new SqlParameter[] {
                new SqlParameter("@payname",model.payname),
                new SqlParameter("@img",model.img),
                new SqlParameter("@rem",model.rem),
                new SqlParameter("@status",model.status),
                new SqlParameter("@sorting",model.sorting),
                new SqlParameter("@type",model.type),
                new SqlParameter("@typeName",model.typeName),
                new SqlParameter("@id",model.id)
            };
            return Helper.Execute_Data(sql, sp);
        }

        public bool UpdateStatusQ(int id)
        {
            string sql = "update payqrcode set status=1 where id=@id";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@id", id) };
            return Helper.Execute_Data(sql, sp);
        }

        public bool UpdateStatusT(int id)
        {
            string sql = "update payqrcode set status=0 where id=@id";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@id", id) };
            return Helper.Execute_Data(sql, sp);
        }
    }
}
