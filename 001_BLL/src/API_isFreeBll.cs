/*
 * Business-layer wrapper over a single DAL.API_IsFreeDal instance that writes an integer flag and
 * reads the stored value back as a boolean.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace BLL
{
       public class API_isFreeBll
    {
           private DAL.API_IsFreeDal api = new DAL.API_IsFreeDal();
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="isfree"></param>
        /// <returns></returns>
        public bool UpdateIsFree(int isfree)
        {
            return api.UpdateIsFree(isfree);
        }

        /// <summary>
        /// 条件查询
        /// </summary>
        /// <returns></returns>
        public bool GetIsFree()
        {
            DataTable dt = api.GetIsFree();

            // Reads cell [0][0]. An empty table throws here instead of returning false.
            return Convert.ToBoolean(dt.Rows[0][0]);
        }
    }
}
