/*
 * Forwards video game queries and updates to one VideoGameDal, passing the caller's where strings
 * and SqlParameter arrays through unchanged. Only GetAll does more: it turns the returned
 * DataTable into VideoGameInfo objects through DatatableToList. Every other method returns the DAL
 * result as it is.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using MODEL;

namespace BLL
{
    public class VideoGameBll
    {
          /// <summary>
          /// Created with each VideoGameBll object and shared by all its instance methods.
          /// </summary>
          private DAL.VideoGameDal dal = new DAL.VideoGameDal();

        public List<MODEL.VideoGameInfo> GetAll(string wherestr, SqlParameter[] spm)
        {
            DataTable da= dal.GetAll(wherestr, spm);
            return DatatableToList(da);
        }

        public int GetCount(string wherestr, SqlParameter[] spm)
        {
            return dal.GetCount(wherestr, spm);
        }

        public int UpdateSort(SqlParameter[] spm)
        {
            return dal.UpdateSort(spm);
        }

        public bool UpdateGame(SqlParameter[] spm)
        {
            return dal.UpdateGame(spm);
        }
        public bool UpdateEnable(SqlParameter[] spm)
        {
            return dal.UpdateEnable(spm);
        }

        /// <summary>
        /// 添加游戏
        /// </summary>
        public bool AddGame(SqlParameter[] spm)
        {
            return dal.AddGame(spm);
        }

        /// <summary>
        /// 删除游戏
        /// </summary>
        public bool DeleteGame(int id)
        {
            return dal.DeleteGame(id);
        }

        /// <summary>
        /// datatable转换为list
        /// </summary>
        public static List<VideoGameInfo> DatatableToList(DataTable dt)
        {
            // Stays null when dt is null, so GetAll can return null rather than an empty list; a
            // table with no rows gives an empty list.
            List<VideoGameInfo> list = null;

            if (dt != null)
            {
                list = new List<VideoGameInfo>();

                foreach (DataRow item in dt.Rows)
                {
                    VideoGameInfo model = new VideoGameInfo();
                    // Columns are read by name, so a missing column throws; Convert.ToInt32 and
                    // Convert.ToBoolean throw on DBNull, so these numeric and flag columns must
                    // not be NULL.
                    model.id = Convert.ToInt32(item["id"]);
                    model.platformId = Convert.ToInt32(item["platformId"]);
                    // ToString on a DBNull value gives an empty string, so the text columns can
                    // hold NULL without throwing.
                    model.chineseName = item["chineseName"].ToString();
                    model.gameName = item["gameName"].ToString();
                    model.gameType = item["gameType"].ToString();
                    model.gameId = item["gameId"].ToString();
                    model.gamePort = item["gamePort"].ToString();
                    model.gamePlayId = Convert.ToInt32(item["gamePlayId"]);
                    model.gamePlaySort = Convert.ToInt32(item["gamePlaySort"]);
                    model.Enable = Convert.ToBoolean(item["Enable"]);
                    model.ifnew = Convert.ToBoolean(item["ifnew"]);
                    model.ifhot = Convert.ToBoolean(item["ifhot"]);
                    model.newSort = Convert.ToInt32(item["newSort"]);
                    model.hotSort = Convert.ToInt32(item["hotSort"]);
                    model.allSort = Convert.ToInt32(item["allSort"]);
                    model.ifrecom = Convert.ToBoolean(item["ifrecom"]);
                    model.recomSort = Convert.ToInt32(item["recomSort"]);
                    model.onlyImg = item["onlyImg"].ToString();
                    list.Add(model);
                }
            }

            return list;
        }
    }
}
