/*
 * Stores money tiers in hotreturnmoney. Each row belongs to a parent through fatherid, pays a
 * money amount for values between its min and max, and has stort as its sort position. Rows are
 * read per parent in descending stort, written one at a time, and removed singly or per parent.
 * GetMoney picks the tier whose range contains a given value. All calls go through Helper on
 * separate connections.
 */
using MODEL;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public class HotReturnMoney
    {
        #region 查询
        //红人查询
        public DataTable GetHotSetMoneyById(string fatherid)
        {
            // Higher stort values come first; null when the parent has no tiers.
            string strsql = " select * from hotreturnmoney where fatherid=@fatherid order by stort desc ";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@fatherid",fatherid),
            };
            return Helper.Read_All_Data(strsql, parr);
        }
        #endregion

        #region 添加
        public string Insert(MODEL.HotReturnMoney model)
        {
            // Fills every column except id; the result is the new id as text, or an empty string
            // if no row came back.
            string strsql = "	insert into hotreturnmoney(fatherid,stort,min,max,money,exp1,exp2,exp3) "+
            "  values(@fatherid,@stort,@min,@max,@money,@exp1,@exp2,@exp3); select scope_identity()";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@fatherid",model.fatherid),
                new SqlParameter("@stort",model.stort),
                new SqlParameter("@min",model.min),
                new SqlParameter("@max",model.max),
                new SqlParameter("@money",model.money),
                new SqlParameter("@exp1",model.exp1),
                new SqlParameter("@exp2",model.exp2),
                new SqlParameter("@exp3",model.exp3),
            };
            DataTable dt = Helper.Read_All_Data(strsql, parr);
                // The new id is read with scope_identity() in the same batch as the insert.
                return dt == null ? "" : dt.Rows[0][0].ToString();
        }
        #endregion

        #region 修改
        /// <summary>
        /// fatherid is not in the set list, so a tier cannot be moved to another parent here; false
        /// when the id matches nothing.
        /// </summary>
        public bool Update(MODEL.HotReturnMoney model)
        {
            string strsql = " update hotreturnmoney set stort=@stort,min=@min,max=@max,money=@money,exp1=@exp1,exp2=@exp2,exp3=@exp3 "
            + "where id=@id ";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@stort",model.stort),
                new SqlParameter("@min",model.min),
                new SqlParameter("@max",model.max),
                new SqlParameter("@money",model.money),
                new SqlParameter("@exp1",model.exp1),
                new SqlParameter("@exp2",model.exp2),
                new SqlParameter("@exp3",model.exp3),
                new SqlParameter("@id",model.id)
            };
            return Helper.Execute_Data(strsql, parr);
        }

        //修改 stort
        public bool UpdateStort(MODEL.HotReturnMoney model)
        {
            // Changes only the sort position, which GetHotSetMoneyById orders by.
            string strsql = " update hotreturnmoney set stort=@stort where id=@id ";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@stort",model.stort),
                new SqlParameter("@id",model.id)
            };
            return Helper.Execute_Data(strsql, parr);
        }
        #endregion

        #region 删除
        /// <summary>
        /// Returns false when no row has that id.
        /// </summary>
        public bool Delete(int id)
        {
            string strsql = " delete hotreturnmoney where id=@id ";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@id",id)
            };
            return Helper.Execute_Data(strsql, parr);
        }

        /// <summary>
        /// Removes every tier of one parent at once; false when it had none.
        /// </summary>
        public bool DeleteBacth(int fatherid )
        {
            string strsql = " delete hotreturnmoney where fatherid=@fatherid ";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@fatherid",fatherid)
            };
            return Helper.Execute_Data(strsql, parr);
        }
        #endregion

        #region 查询任务金额
        public DataTable GetMoney(int fatherid,int money)
        {
            // between is inclusive at both ends: with tiers 0–100 paying 5 and 101–500 paying 20,
            // a money of 100 gives 5 and 150 gives 20. No order by chooses among overlapping
            // ranges. A value in no range gives null.
            string strsql = "select top 1 money from hotreturnmoney where @money between min and max and fatherid=@fatherid ";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@fatherid",fatherid),
                new SqlParameter("@money",money),
            };
            return Helper.Read_All_Data(strsql, parr);

        }
        #endregion
    }
}
