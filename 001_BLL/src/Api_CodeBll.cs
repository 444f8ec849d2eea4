/*
 * Reads and maintains api_code platform entries. DAL queries return DataTables, which TableToList
 * or TableApiNameToList turn into MODEL.api_code lists, while add, update, sort and soft-delete
 * calls pass straight through and return the DAL's bool. GetApiStr and GetApiName build their SQL
 * here, always limited to ifexist=1 rows, and append an optional caller-supplied condition. No
 * state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Data;

namespace BLL
{
    /// <summary>
    /// 接口平台
    /// </summary>
    public class Api_CodeBll
    {
        /// <summary>
        /// 正常API
        /// </summary>
        /// <returns></returns>
        public static List<MODEL.api_code> GetAllApi()
        {
            DataTable dt = DAL.Api_CodeDal.GetAllApi();
            // Unlike GetApiStr, this does no null check, so TableToList receives whatever table
            // the DAL returns.
            return TableToList(dt);
        }

        /// <summary>
        /// 投注API
        /// </summary>
        /// <returns></returns>
        public static List<MODEL.api_code> GetAllApi1()
        {
            DataTable dt = DAL.Api_CodeDal.GetAllApi1();
            return TableToList(dt);
        }
        /// <summary>
        /// 判断平台判断是否存在
        /// </summary>
        /// <param name="plat"></param>
        /// <returns></returns>
        public static bool SelectPlat(string plat)
        {
            return DAL.Api_CodeDal.SelectPlat(plat);
        }

        /// <summary>
        /// 根据条件筛选平台
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public static List<MODEL.api_code> GetApiStr(string where)
        {
            // A non-empty condition is joined with " and ". For example, where "is_open=1" gives
            // "select * from api_code where ifexist=1  and is_open=1".
            if (where != "")
                where = " and " + where;
            string sql = "select * from api_code where ifexist=1 ";
            DataTable dt = DAL.Api_CodeDal.GetApiStr(sql + where);
            // A null table yields null, while an empty table yields an empty list.
            if (dt == null)
                return null;
            return TableToList(dt);
        }

        /// <summary>
        /// 获取api名称
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public static List<MODEL.api_code> GetApiName(string where)
        {
            if (where != "")
                where = " and " + where;
            // DISTINCT returns one row per api_Name and api_mainname pair with only those two
            // columns, which is why TableApiNameToList is used instead of TableToList.
            string sql = "select DISTINCT api_Name,api_mainname from api_code where ifexist=1 ";
            DataTable dt = DAL.Api_CodeDal.GetApiNameStr(sql + where);
            if (dt == null)
                return null;
            return TableApiNameToList(dt);
        }

        /// <summary>
        /// datatable转list
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<MODEL.api_code> TableToList(DataTable dt)
        {
            // Every column read below must exist in dt or the indexer throws. Rows are converted
            // one to one, in table order.
            List<MODEL.api_code> infoList = new List<MODEL.api_code>();
            foreach (DataRow dr in dt.Rows)
            {
                MODEL.api_code info = new MODEL.api_code();
                info.Id = Convert.ToInt32(dr["Id"]);
                info.api_name = dr["api_name"].ToString();
                info.api_title = dr["api_title"].ToString();
                // api_money is parsed from its string form, so the result depends on the current
                // culture's decimal format.
                info.api_money = Convert.ToDecimal(dr["api_money"].ToString());
                info.is_open = Convert.ToBoolean(dr["is_open"]);
                info.api_createtime = Convert.ToDateTime(dr["api_createtime"]);
                info.api_updatetime = Convert.ToDateTime(dr["api_updatetime"]);
                // DBNull.ToString() is empty, so a NULL or empty api_reserve becomes 0 and Convert
                // runs only on a real value. For example, NULL gives 0 and "5" gives 5.
                int sort = string.IsNullOrEmpty(dr["api_reserve"].ToString()) ? 0 : Convert.ToInt32(dr["api_reserve"]);
                info.api_reserve = sort;
                info.plattype = dr["plattype"].ToString();
                info.ifhot = Convert.ToBoolean(dr["ifhot"]);
                info.ifnew = Convert.ToBoolean(dr["ifnew"]);
                info.api_mainname = dr["api_mainname"].ToString();
                info.game_lang = dr["game_lang"].ToString();
                infoList.Add(info);
            }
            return infoList;
        }

        /// <summary>
        /// datatable转list
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<MODEL.api_code> TableApiNameToList(DataTable dt)
        {
            List<MODEL.api_code> infoList = new List<MODEL.api_code>();
            foreach (DataRow dr in dt.Rows)
            {
                MODEL.api_code info = new MODEL.api_code();
                // Only the two name fields are filled; every other property keeps its default.
                info.api_name = dr["api_name"].ToString();
                info.api_mainname = dr["api_mainname"].ToString();
                infoList.Add(info);
            }
            return infoList;
        }


        /// <summary>
        /// 新增api
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static bool AddApi(MODEL.api_code info)
        {
            return DAL.Api_CodeDal.AddApi(info);
        }


        /// <summary>
        /// 修改api
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static bool UpdateApi(MODEL.api_code info)
        {
            return DAL.Api_CodeDal.UpdateApi(info);
        }


        /// <summary>
        /// 删除api，伪删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool ShamDelete(int id)
        {
            // The summary describes this as a soft delete; the call forwards only the id.
            return DAL.Api_CodeDal.ShamDelete(id);

        }




        /// <summary>
        /// api设置
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static bool apisort(int id, string sort)
        {
            // sort is passed on as a string, and the DAL does any conversion.
            return DAL.Api_CodeDal.apisort(id, sort);
        }

    }
}
