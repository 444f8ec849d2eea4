/*
 * Pages, counts, edits, inserts and deletes rows of videogamedata through the Helper class. GetAll
 * and GetCount take the same filter text and parameter array, so a caller can fetch one page and
 * the total for one filter. The filter is pasted into the SQL text, and its values travel in spm.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class VideoGameDal
    {
        #region 获取游戏列表
        /// <summary>
        /// 获取游戏列表
        /// </summary>
        /// <param name="wherestr">筛选条件</param>
        /// <param name="spm">参数</param>
        public DataTable GetAll(string wherestr, SqlParameter[] spm)
        {
            // An empty filter adds no where clause. ROW_NUMBER numbers the matches from 1 in id
            // order, and spm must also carry @start and @end: @start 20 and @end 40 return rows 21
            // to 40.
            if (wherestr!="")
            {
                wherestr = "where " + wherestr;
            }
            string sql = "select * from(select *,num=ROW_NUMBER() over (order by id) from videogamedata " + wherestr + ") as t where t.num>@start and t.num<=@end"; 
            return Helper.Read_All_Data(sql, spm);
        }
        /// <summary>
        /// 获取游戏数量
        /// </summary>
        /// <param name="wherestr">筛选条件</param>
        /// <param name="spm">参数</param>
        public int GetCount(string wherestr, SqlParameter[] spm)
        {
            // Builds the same where clause as GetAll so the count matches its filter; a conversion
            // error reaches the caller through the rethrow.
            if (wherestr != "")
            {
                wherestr = " where " + wherestr;
            }
            string sql = " select Count(*) from videogamedata ";
            sql += wherestr;
            DataTable dt = Helper.Read_All_Data(sql,spm);
            int total = 0;
            if (dt!=null)
            {
                try
                {
                    total = Convert.ToInt32(dt.Rows[0][0]);
                }
                catch (Exception)
                {
                    total = 0;
                    throw;
                }
            }
            return total;
        }

        /// <summary>
        /// 修改游戏排序
        /// </summary>
        /// <param name="spm">参数</param>
        public int UpdateSort(SqlParameter[] spm)
        {
            // The procedure's return code is captured in @RC and selected, so it arrives as the
            // single cell read here; spm must hold all six named parameters.
            string sql = " DECLARE @RC int exec  @RC = update_sort @id,@gameplaysort,@newsort,@hotsort,@allsort,@recomsort select  @RC";
            return Convert.ToInt32(Helper.Read_All_Data(sql, spm).Rows[0][0]);
        }
        #endregion 获取游戏列表

        #region 修改游戏信息
        /// <summary>
        /// 修改游戏信息
        /// </summary>
        /// <param name="spm">修改游戏需要的参数</param>
        public bool UpdateGame(SqlParameter[] spm)
        {

           // All eleven game columns are overwritten, so spm must supply each of them plus @id,
           // using current values for the unchanged ones.
           string sql = "update videogamedata set platformId=@platformId,chineseName=@chineseName,gameName=@gameName,gameType=@gameType,gameId=@gameId,gamePort=@gamePort,gamePlayId=@gamePlayId,ifnew=@ifnew,ifhot=@ifhot,ifrecom=@ifrecom,onlyImg=@onlyImg  where id=@id";
            return Helper.Execute_Data(sql, spm);
        }
        /// <summary>
        /// 修改游戏状态
        /// </summary>
        public bool UpdateEnable(SqlParameter[] spm)
        {

            // Enable is bracketed in the SQL text, and only that one column changes.
            string sql = "update videogamedata set[Enable] = @Enable where id = @id";
            return Helper.Execute_Data(sql, spm);
        }
        #endregion 修改游戏信息

        #region 添加游戏
        public bool AddGame(SqlParameter[] spm)
        {
            // No column list is given, so the values must follow the table's column order; '999'
            // and 1 fill the positions that are not taken from spm.
            string sql = "insert into videogamedata values(@platformId,@chineseName,@gameName,@gameType,@gameId,@gamePort,@gamePlayId,'999',@ifnew,'999',@ifhot,'999','999',1,@ifrecom,'999',@onlyImg)";
            return Helper.Execute_Data(sql, spm);
        }
        #endregion 添加游戏

        #region 删除游戏
        /// <summary>
        /// 删除游戏
        /// </summary>
        /// <param name="id">游戏id</param>
        /// <returns>True成功 False失败</returns>
        public bool DeleteGame(int id)
        {
            string sql = "delete videogamedata where id=@id";
            SqlParameter[] spm ={new SqlParameter("@id", id)};
            return Helper.Execute_Data(sql, spm);
        }
        #endregion 删除游戏
    }
}
