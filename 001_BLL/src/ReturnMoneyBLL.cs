/*
 * Forwards rebate-setting inserts, updates, deletes and lookups to ReturnMoneyDAL, using one new
 * data-layer object per call. Only the rebate report adds work here. It widens date-only start and
 * end strings to a whole-day range and parses them to DateTime before querying.
 */
using System;
using System.Data;
using DAL;
using MODEL;

namespace BLL
{
    /// <summary>
    /// 返点（代理）BLL
    /// </summary>
    public class ReturnMoneyBLL
    {
        /// <summary>  
        /// 增加一个对象实体  
        /// </summary>  
        public bool Insert(ReturnMoney m)
        {
            ReturnMoneyDAL dal = new ReturnMoneyDAL();
            return dal.Insert(m);
        }

        public bool Update(ReturnMoney m)
        {
            ReturnMoneyDAL dal = new ReturnMoneyDAL();
            return dal.Update(m);
        }

        public bool Delete(int id)
        {
            ReturnMoneyDAL dal = new ReturnMoneyDAL();
            return dal.Delete(id);
        }

        /// <summary>
        /// 读取所有的返点设置信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetAll()
        {
            ReturnMoneyDAL dal = new ReturnMoneyDAL();
            return dal.GetAll();
        }

        public DataTable GetAllByType(int type)
        {
            ReturnMoneyDAL dal = new ReturnMoneyDAL();
            return dal.GetAllByType(type);
        }
        /// <summary>
        /// 返点报表
        /// </summary>
        /// <param name="username"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="min_e"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public DataTable GetUserInfoYK(string username,string start,string end,int min_e,string type)
        {
            start += " 00:00:00";
            end += " 23:59:59";
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read. An input that already carries a time ends up with two time parts and fails
            // here.
            return  new ReturnMoneyDAL().GetUserInfoYK(username, DateTime.Parse(start), DateTime.Parse(end), min_e, type);
        }
    }
}
