/*
 * Business layer for hot activities, activity types and home-page activity entries. Almost every
 * method creates a fresh DAL.HotDAL and passes its arguments and result through unchanged, so no
 * state is shared between calls and they can be made in any order. A few methods interpret input
 * before the data layer sees it. One is a status code that chooses between updating and deleting.
 * Another is a comma-separated id list parsed one id at a time. The last is a lookup whose first
 * cell becomes a string, with "1" as the fallback.
 */
using MODEL;
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL
{
    public class HotBLL
    {
        /// <summary>
        /// 修改热门活动状态
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool UpdateHotStatus(string ids, string type)
        {
            // A null or empty ids string skips the data layer entirely, but the method still
            // returns true, as it does on every path.
            if (!string.IsNullOrEmpty(ids))
            {
                // "3" is the only code treated as delete. Any other value, for example "1", is
                // sent on as the new status for everything in ids.
                if (type != "3")
                {
                    DAL.HotDAL dal = new DAL.HotDAL();
                    // The data layer takes (type, ids), which is the reverse of this method's
                    // parameter order.
                    dal.UpdateHotStatus(type, ids);
                }
                else
                {
                    DAL.HotDAL dal = new DAL.HotDAL();
                    // ids is passed whole as one string, commas included.
                    dal.DeleteHot(ids);
                }
            }
            return true;
        }
        /// <summary>
        /// 首页活动管理
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateIndexHot(Indexhot model)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.UpdateIndexHot(model);
        }
        /// <summary>
        /// 活动排序
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public bool UpdateSort(Dictionary<int, int> dic)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.UpdateSort(dic);
        }


        /// <summary>  
        /// 活动类型添加
        /// </summary>  
        public bool InsertHotType(HotType model)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.InsertHotType(model);
        }

        public bool DeleteHotType(string id)
        {
            // Each comma-separated piece is parsed on its own, and empty or non-numeric pieces are
            // skipped without error. So "4,,x,7" makes two data-layer calls, deleting types 4 and
            // 7.
            string[] ids = id.Split(',');
            int theid = 0;
            for (int i = 0; i < ids.Length; i++)
            {
                if (!string.IsNullOrEmpty(ids[i]) && int.TryParse(ids[i], out theid))
                {
                    DAL.HotDAL dal = new DAL.HotDAL();
                    dal.DeleteHotType(theid);
                }
            }

            // True is returned even when no piece parsed, because the data-layer calls' results
            // are not examined.
            return true;
        }
        public DataTable GetHotTypeTable()
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.GetHotTypeTable();
        }
        public bool UpdateHotType(HotType model)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.UpdateHotType(model);
        }
        public DataTable GetHotById(string id)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.GetHotById(id);
        }
        /// <summary>  
        /// 首页活动添加
        /// </summary>  
        public string InsertIndexHot(Indexhot model)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.InsertIndexHot(model);
        }
        /// <summary>  
        /// 活动添加
        /// </summary>  
        public string InsertHot(Hot model)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.InsertHot(model);
        }
        /// <summary>  
        /// 活动修改
        /// </summary>  
        public bool UpdateHot(Hot model)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.UpdateHot(model);
        }
        /// <summary>
        /// Paging values and filters go to the data layer unchanged, and the data layer also
        /// decides the keys of the returned dictionary.
        /// </summary>
        public Dictionary<string, object> GetHotList(int pagesize, int nowpagenum, string type, string name)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.GetHotList(pagesize, nowpagenum, type, name);
        }
        /// <summary>
        /// 首页活动管理
        /// </summary>
        /// <returns></returns>
        public DataTable GetIndexHotShow()
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.GetIndexHotShow();
        }
        /// <summary>
        /// 首页活动管理全部
        /// </summary>
        /// <returns></returns>
        public DataTable GetIndexHotAll()
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.GetIndexHotAll();
        }
        public DataTable GetIndexHotById(string id)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.GetIndexHotById(id);
        }
        /// <summary>
        /// 活动类型
        /// </summary>
        /// <returns></returns>
        public DataTable GetHotType()
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.GetHotType();
        }

        /// <summary>
        /// 修改热门活动抽水
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public bool UpdateHotCSCount(string id, int count)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.UpdateHotCSCount(id, count);
        }


        public DataTable GetHotAll()
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.GetHotAll();
        }


        public Dictionary<string, object> GetHotTypeList(int pagesize, int nowpagenum, string name)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            return dal.GetHotTypeList(pagesize, nowpagenum, name);
        }
        public string GetApplicationHotType(string name)
        {
            DAL.HotDAL dal = new DAL.HotDAL();
            DataTable dt = dal.GetApplicationHotType(name);
            // A null table gives "1" without reading anything.
            if (dt != null)
            {
                try
                {
                    // Only the first cell of the first row is read. A first cell of 2 gives "2".
                    // With no rows the index access throws, and the catch turns that into "1".
                    return dt.Rows[0][0] == null ? "1" : dt.Rows[0][0].ToString();
                }
                catch (Exception ex)
                {
                    return "1";
                }
            }

            return "1";
        }
    }
}
