/*
 * Business wrapper around DAL.HotReturnMoney, which holds per-activity settings keyed by a parent
 * activity id (fatherid). Each method builds a new data-layer object and forwards to it, so calls
 * share no state. Only two methods add logic. The comma-list delete loops over parsed ids.
 * GetMoney turns two strings into integers and reads a single integer back from the first cell of
 * the result.
 */
using System;
using System.Data;

namespace BLL
{
    /// <summary>
    /// 热门活动打码量设置
    /// </summary>
    public class HotReturnMoney
    {
        /// <summary>    
        /// 添加一条数据    
        /// </summary>    
        /// <param name="model"></param>
        /// <returns></returns>    
        public string Insert(MODEL.HotReturnMoney model)
        {
            return new DAL.HotReturnMoney().Insert(model);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Update(MODEL.HotReturnMoney model)
        {
            return new DAL.HotReturnMoney().Update(model);
        }
        /// <summary>
        /// 热门活动设置排序
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateStort(MODEL.HotReturnMoney model)
        {
            return new DAL.HotReturnMoney().UpdateStort(model);
        }
        /// <summary>  
        /// 删除  热门活动打码设置
        /// </summary>  
        /// <param name="id"></param>  
        /// <returns></returns>  
        public bool Delete(int id)
        {
            return new DAL.HotReturnMoney().Delete(id);
        }
        /// <summary>  
        /// 删除  热门活动打码设置根据活动ID 进行批量删除
        /// </summary>  
        /// <param name="fatherid"></param>  
        /// <returns></returns>  
        public bool DeleteBacth(int fatherid)
        {
            return new DAL.HotReturnMoney().DeleteBacth(fatherid);
        }

        public bool DeleteHotType(string id)
        {
            // Pieces that are empty or not integers are skipped. So "3,a,5" deletes rows 3 and 5
            // through the single-row Delete, one data-layer call each. True is returned whatever
            // those calls report.
            string[] ids = id.Split(',');
            int theid = 0;
            for (int i = 0; i < ids.Length; i++)
            {
                if (!string.IsNullOrEmpty(ids[i]) && int.TryParse(ids[i], out theid))
                {
                    new DAL.HotReturnMoney().Delete(theid);
                }
            }

            return true;
        }
        public DataTable GetHotSetMoneyById(string fatherid)
        {
            DAL.HotReturnMoney dal = new DAL.HotReturnMoney();
            return dal.GetHotSetMoneyById(fatherid);
        }

        /// <summary>
        /// 根据gameType和fatherID查询对应的金额
        /// </summary>
        /// <param name="fatherid_str">热门活动ID</param>
        /// <param name="money_str">游戏ID</param>
        /// <returns></returns>
        public int GetMoney(string fatherid_str, string money_str)
        {
            int taskMoney = 0;
            int money = 0;
            int fatherid = 0;
            // A string that does not parse leaves its value at 0, so "abc" in either argument
            // queries with 0 instead of failing.
            int.TryParse(fatherid_str, out fatherid);
            int.TryParse(money_str, out money);

            DAL.HotReturnMoney dal = new DAL.HotReturnMoney();
            DataTable dt = dal.GetMoney(fatherid, money);
            if (dt != null)
            {
                // Only the first cell is read, and it is trimmed before int.Parse, so " 150 "
                // becomes 150. A null table leaves the result at 0.
                taskMoney = dt.Rows[0][0] != null ? int.Parse(dt.Rows[0][0].ToString().Trim()) : 0;
            }

            return taskMoney;
        }
    }
}
