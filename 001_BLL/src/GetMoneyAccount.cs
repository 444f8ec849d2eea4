/*
 * Handles payment-receiving accounts for a user, mainly by passing each call to a new
 * DAL.GetMoneyAccount instance. Two helpers shape input and output: GetAccountByType turns a type
 * string into the numeric id the DAL expects, and GetTypeName maps the same type codes to a
 * display pair.
 */
using System;
using MODEL;
using System.Data;
using DAL;

namespace BLL
{
    /// <summary>
    /// 收款账号
    /// </summary>
    public class GetMoneyAccount
    {

        /// <summary>
        /// 登录查询
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>

        public DataTable GetAccount(string username)
        {


            // The account rows for the username come back exactly as the DAL returns them.
            return new DAL.GetMoneyAccount().GetAccount(username);
        }

        /// <summary>
        /// 登录查询
        /// </summary>
        /// <param name="username"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public DataTable GetAccountByType(string username, string type)
        {

            int typeId = 1;
            // TryParse leaves typeId at 0 when it fails, so it is set back to 1. A null or
            // non-numeric type such as "abc" therefore queries type 1, while "2" queries type 2.
            if (!int.TryParse(type, out typeId))
            {
                typeId = 1;
            }
            return new DAL.GetMoneyAccount().GetAccountByType(username, typeId);
        }

        public string[] GetTypeName(string type)
        {
            // Returns a two-element array of code and label. Only "1", "2" and "3" are recognised;
            // null or any other value gets the type-1 pair, so "9" returns the same array as "1".
            string[] s = new string[] { "1", "支付宝" };
            if (type != null)
            {
                if (type == "1")
                {
                    s = "1,支付宝".Split(',');
                }
                else if (type == "2")
                {
                    s = "2,微信".Split(',');
                }
                else if (type == "3")
                {
                    s = "3,QQ钱包".Split(',');
                }
            }
            return s;
        }

        /// <summary>
        /// 添加新账户
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Insert(MODEL.GetMoneyAccount model)
        {


            // Returns the DAL's success flag for inserting the account.
            return new DAL.GetMoneyAccount().Insert(model);
        }

        /// <summary>
        /// 修改账户
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Update(MODEL.GetMoneyAccount model)
        {


            return new DAL.GetMoneyAccount().Update(model);
        }

        /// <summary>
        /// 删除账户
        /// </summary>
        /// <param name="username"></param>
        public void Delete(string username)//根据用户名删除账户
        {
            // This overload deletes by username and returns nothing, so the caller gets no sign of
            // whether any row was removed.
            new DAL.GetMoneyAccount().Delete(username);
        }



        /// <summary>
        /// 删除账户
        /// </summary>
        /// <param name="id"></param>
        public void Delete(int id)//根据Id删除账户
        {
            // This overload deletes a single account by its integer id, again without reporting a
            // result.
            new DAL.GetMoneyAccount().Delete(id);
        }

    }
}
