using System.Linq;
using MODEL;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
   public class PayBankInfoDal
    {
        /// <summary>
        /// 获取平台信息
        /// </summary>
        /// <param name="payName"></param>
        /// <returns></returns>
        public paybankinfo PayInfo(string payName)
        {
            string sql = "SELECT * from V_GetPayBankeList WHERE payName=@payName AND isEnable=1";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@payName",payName)
            };
            DataTable dt = Helper.Read_All_Data(sql, spm);
            if (dt == null)
                return null;
            else
                return ModelHandler<paybankinfo>.FillModel(dt);
        }
        /// <summary>
        /// 查询所有银行
        /// </summary>
        /// <param name="wherestr"></param>
        /// <param name="spm"></param>
        /// <returns></returns>
        public DataTable SelectAll(string wherestr, SqlParameter[] spm)
        {
            string sql = "select * from paybankinfo  ";
            // wherestr is pasted into the SQL as written, so callers must build it from fixed text
            // and pass any values through spm. A null wherestr is not equal to "" and would add an
            // empty where clause.
            if (wherestr != "")
            {
                sql = sql + " where " + wherestr;
            }
            sql += " order by bankSort";
            return Helper.Read_All_Data(sql, spm);
        }
        /// <summary>
        /// 删除银行
        /// </summary>
        /// <param name="id">银行编号</param>
        /// <returns></returns>
        public bool Delete(int id)
        {
            // Link rows in payJoinbank are deleted before the bank row, so none are left pointing
            // at a missing bank. Both deletes run in one batch with no transaction around them.
            string sql = " " +
                " delete payJoinbank where bankid = @id  " +
                " delete paybankinfo where id=@id";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@id",id)
            };
            return Helper.Execute_Data(sql, spm);
        }
        /// <summary>
        /// 修改银行信息
        /// </summary>
        /// <param name="pi">实体类</param>
        /// <returns></returns>
        public bool Update(paybankinfo pi)
        {
            string sql = "update paybankinfo set bankName=@bankName,bankCode=@bankCode,bankImg=@bankImg,isEnable=@isEnable,bankType=@bankType where id=@id";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@id",pi.id),
            new SqlParameter("@bankName",pi.bankName),
            new SqlParameter("@bankCode",pi.bankCode),
            new SqlParameter("@bankImg",pi.bankImg),
            new SqlParameter("@isEnable",pi.isEnable),
            new SqlParameter("@bankType",pi.bankType),
            };
            return Helper.Execute_Data(sql, spm);
        }
        /// <summary>
        /// 添加银行
        /// </summary>
        /// <param name="pi">实体</param>
        /// <returns></returns>
        public bool Add(paybankinfo pi)
        {
            // The insert has no column list, so the values must stay in the table's column order.
            // The new bank takes sort value max plus one, or 1 when the table is empty. It is
            // always stored as enabled (the 1).
            string sql = "insert into paybankinfo values(0,@bankName,@bankCode,(select isnull(MAX(bankSort),0)+1 from paybankinfo),1,@bankImg,@bankType)";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@bankName",pi.bankName),
            new SqlParameter("@bankCode",pi.bankCode),
            new SqlParameter("@bankImg",pi.bankImg),
            new SqlParameter("@bankType",pi.bankType),
            };
            return Helper.Execute_Data(sql, spm);
        }
        /// <summary>
        /// 修改是否启用银行
        /// </summary>
        /// <param name="id">银行编号</param>
        /// <param name="isEnable">要修改的数</param>
        /// <returns></returns>
        public bool UpdataIsEnable(int id, int isEnable)
        {
            string sql = "update  paybankinfo set isEnable=@isEnable where id=@id";
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@id",id),
            new SqlParameter("@isEnable",isEnable),
            };
            return Helper.Execute_Data(sql, spm);
        }
        /// <summary>
        /// 修改支付银行排序
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public bool BankSort(int id, string sort)
        {
            string sql = "";
            // Swaps sort values with the nearest bank above (up) or below (down). Any other value
            // returns false without running anything.
            if (sort == "up")
            {
                // @a holds the neighbour's old sort value before the first update changes it. If
                // there is no neighbour, @a is NULL and this bank keeps its sort value.
                string saveNeighbourSort = "DECLARE @a int SET @a=(select top 1 bankSort from paybankinfo where bankSort<(select bankSort from paybankinfo where id=@id)  order by bankSort desc)  ";
                string moveNeighbour = "  update paybankinfo set bankSort = (select bankSort from paybankinfo where id=@id) where bankSort =( select top 1 bankSort from paybankinfo where bankSort<(select bankSort from paybankinfo where id=@id) order by bankSort desc ) ";
                string moveBank = "  update paybankinfo set bankSort = isnull(@a, bankSort) where id = @id ";
                sql = saveNeighbourSort + moveNeighbour + moveBank;
            }
            else
                if (sort == "down")
                {
                    string saveNeighbourSort = "DECLARE @a int SET @a=(select top 1 bankSort from paybankinfo where bankSort>(select bankSort from paybankinfo where id=@id)  order by bankSort asc)  ";
                    string moveNeighbour = "  update paybankinfo set bankSort = (select bankSort from paybankinfo where id=@id) where bankSort =( select top 1 bankSort from paybankinfo where bankSort>(select bankSort from paybankinfo where id=@id) order by bankSort asc ) ";
                    string moveBank = "  update paybankinfo set bankSort = isnull(@a, bankSort) where id = @id ";
                    sql = saveNeighbourSort + moveNeighbour + moveBank;
                }
                else
                    return false;
            SqlParameter[] spm = new SqlParameter[] { 
            new SqlParameter("@id",id)
            };
            return Helper.Execute_Data(sql, spm);
        }
    }
}
