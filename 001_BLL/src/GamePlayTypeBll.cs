/*
 * Reads every game play type through a data-access object kept on the instance, and maps each
 * row's id and name into a GamePlayTypeInfo.
 */
using System;
using System.Collections.Generic;
using MODEL;
using System.Data;

namespace BLL
{
    /// <summary>
    /// 游戏玩法类型
    /// </summary>
    public class GamePlayTypeBll
    {
        DAL.GamePlayTypeDal dal = new DAL.GamePlayTypeDal();

        /// <summary>
        /// 获取玩法类型
        /// </summary>
        /// <returns></returns>
        public List<GamePlayTypeInfo> GetAll()
        {
            DataTable dt = dal.GetAll();
            // Stays null when the data layer returns no table, and becomes an empty list when the
            // table has no rows.
            List<GamePlayTypeInfo> models = null;
            if (dt != null)
            {
                models = new List<GamePlayTypeInfo>();
                foreach (DataRow row in dt.Rows)
                {
                    GamePlayTypeInfo m = new GamePlayTypeInfo();
                    m.id = Convert.ToInt32(row["id"]);
                    m.gamePlayName = row["gamePlayName"].ToString();
                    models.Add(m);
                }

            }
            return models;
        }
    }
}
