/*
 * Reads, inserts and updates rows of the lowercutproportion table, which holds one set of fs_
 * values per username. Each method builds SQL text and passes it, with its parameters, to Helper.
 */
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class lowercutproportionDal
    {
        /// <summary>
        /// 根据条件返回数据
        /// </summary>
        public DataTable GetAllWhere(string where, SqlParameter[] spm)
        {
            // The where text is appended verbatim after the keyword, so any parameters it names
            // must be supplied in spm. A null, empty or whitespace where returns the whole table.
            string sql = "select * from lowercutproportion ";
            if (!string.IsNullOrWhiteSpace(where))
            {
                sql += " where " + where;
            }
            return Helper.Read_All_Data(sql, spm);
        }

        /// <summary>
		/// 增加
		/// </summary>
		public bool AddCut(MODEL.lowercutproportion ui)
        {
            // All nine columns, fs_type included, are written from the model's properties in one
            // insert.
            string sql = "insert into lowercutproportion(fs_live,fs_game,fs_fish,fs_sport,fs_chess,fs_lottery,fs_sixlottery,fs_type,username) values(@fs_live,@fs_game,@fs_fish,@fs_sport,@fs_chess,@fs_lottery,@fs_sixlottery,@fs_type,@username) ";
            SqlParameter[] can = { new SqlParameter("@fs_live", ui.fs_live), new SqlParameter("@fs_game", ui.fs_game), new SqlParameter("@fs_fish", ui.fs_fish),
                                     new SqlParameter("@fs_sport", ui.fs_sport),new SqlParameter("@fs_chess", ui.fs_chess),
                                     new SqlParameter("@fs_lottery", ui.fs_lottery),
                                     new SqlParameter("@fs_sixlottery", ui.fs_sixlottery),
                                     new SqlParameter("@fs_type", ui.fs_type),
                                     new SqlParameter("@username", ui.username)
                                 };
            return Helper.Execute_Data(sql, can);
        }

        /// <summary>
        /// 修改
        /// </summary>
        public bool UpCut(MODEL.lowercutproportion ui)
        {
            // Rows are matched by username, so every row with that username receives the same
            // seven values. fs_type is not in the set list and stays unchanged.
            string sql = "update lowercutproportion set fs_live=@fs_live,fs_game=@fs_game,fs_fish=@fs_fish,fs_sport=@fs_sport, fs_chess=@fs_chess,fs_lottery=@fs_lottery,fs_sixlottery=@fs_sixlottery where username= @username ";
            SqlParameter[] can = { new SqlParameter("@fs_live", ui.fs_live), new SqlParameter("@fs_game", ui.fs_game), new SqlParameter("@fs_fish", ui.fs_fish),
                                     new SqlParameter("@fs_sport", ui.fs_sport),new SqlParameter("@fs_chess", ui.fs_chess),
                                     new SqlParameter("@fs_lottery", ui.fs_lottery),
                                     new SqlParameter("@fs_sixlottery", ui.fs_sixlottery),
                                     new SqlParameter("@fs_type", ui.fs_type),
                                     new SqlParameter("@username", ui.username)
                                 };
            return Helper.Execute_Data(sql, can);
        }
    }
}
