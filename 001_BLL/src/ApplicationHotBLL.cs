/*
 * Handles promotion applications. Simple CRUD and lookups forward to ApplicationHotDAL, while the
 * PassHotAllData overloads turn each approved or rejected application into a money record. For
 * each row the DAL returns, a bill number is generated, BLL.Moneydata.add_data writes a promotion
 * record, and that record's status is then set by the same bill number, so the add must come
 * first. GetUserCZCount and GetPassNewCount combine DAL results into simple answers.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using DAL;
using MODEL;
using System.Data.SqlClient;

namespace BLL
{
    /// <summary>
    /// 活动申请
    /// </summary>
   public class ApplicationHotBLL
    {
       /// <summary>
       /// 根据申请人验证是否已申请
       /// </summary>
       /// <returns></returns>
       public  bool IsExistsRegUser(string username)
       {
           return new ApplicationHotDAL().IsExistsRegUser(username);
       }

       /// <summary>
       /// 新增活动申请
       /// </summary>
       /// <param name="model"></param>
       /// <returns></returns>
       public string InsertAppHot(Applicationhot model)
       {

           return new ApplicationHotDAL().InsertAppHot(model);
       }

       /// <summary>
       /// 修改活动申请
       /// </summary>
       /// <param name="model"></param>
       /// <returns></returns>
       public bool UpdateAppHot(Applicationhot model)
       {
           return new ApplicationHotDAL().UpdateAppHot(model);
       }

       public bool UpdateAppHot(string str, string type)
       {

           return new ApplicationHotDAL().UpdateAppHot(new Applicationhot());
       }
       /// <summary>
       /// 通过申请
       /// </summary>
       /// <param name="ids"></param>
       /// <param name="rem"></param>
       /// <returns></returns>
       public bool PassHotAllData(string ids, string rem)
       {
           DataTable dt = new DataTable();
           string billNo = "";
           Random ro = new Random();

           MODEL.Moneydata m = new MODEL.Moneydata();
           // Rows are read by position: column 0 is the user name and column 1 is the amount.
           dt = new ApplicationHotDAL().PassHotpassData(ids);
           string beizhu = "活动申请审核通过。" + rem;
           // A null table gives false. An empty table gives true with nothing written.
           if (dt == null)
           {
               return false;
           }

           for (int i = 0; i < dt.Rows.Count; i++)
           {
               // The bill number is "hot", a 14-digit timestamp down to the second, and a random
               // number from 10000 to 99998. Rows handled in the same second differ only by that
               // random part.
               billNo = "hot" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ro.Next(10000, 99999).ToString();
               m = new MODEL.Moneydata()
               {
                   Username = dt.Rows[i][0].ToString(),
                   Moneynum = int.Parse(dt.Rows[i][1].ToString()),
                   Billno = billNo,
                   Beizhu = beizhu,
               };
               // Order matters. The record is added, its status is updated by the same bill
               // number, and then the user's balance is raised by Moneynum.
               new BLL.Moneydata().add_data(m, MODEL.Moneydata.MoneyType.优惠活动);            //新增活动账变记录
               new BLL.Moneydata().update_bill_status(billNo);           //更新账变表
               new ApplicationHotDAL().UpdateUserMoney(m.Username, m.Moneynum);  //账变后更新会员额度表
           }
           return true;
       }

       /// <summary>
       /// 通过或拒绝审核
       /// </summary>
       /// <param name="type"></param>
       /// <param name="ids"></param>
       /// <param name="money"></param>
       /// <param name="rem"></param>
       /// <returns></returns>
       public bool PassHotAllData(string type, string ids, int money, string rem)
       {
           DataTable dt = new DataTable();
           string billNo = "";
           Random ro = new Random();

           MODEL.Moneydata m = new MODEL.Moneydata();
           string beizhu = "";
           int amount = 0;
           bool isPass = false;
           // Any type other than "pass" is treated as a rejection.
           if (type != "pass")
           {
               dt = new ApplicationHotDAL().PassHotNoData(ids);
               beizhu = "活动申请被拒绝。" + rem;
               isPass = false;
           }

           else
           {
               // On approval the DAL also receives money, and every user is credited that same
               // amount whatever the row's column 1 holds.
               dt = new ApplicationHotDAL().PassHotpassData(ids, money);
               beizhu = "活动申请审核通过。" + rem;
               isPass = true;
           }


           if (dt == null)
           {
               return false;
           }

           for (int i = 0; i < dt.Rows.Count; i++)
           {
               billNo = "hot" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ro.Next(10000, 99999).ToString();
               m = new MODEL.Moneydata();
               m.Username = dt.Rows[i][0].ToString();

               if (isPass)
                   m.Moneynum = money;
               else
               {
                   // On rejection the row's own amount is used, and a non-numeric value is
                   // recorded as 0.
                   if (int.TryParse(dt.Rows[i][1].ToString(), out amount) == false)
                       m.Moneynum = 0;
                   else
                       m.Moneynum = amount;
               }
             
               m.Billno = billNo;
               m.Beizhu = beizhu;
               new BLL.Moneydata().add_data(m, MODEL.Moneydata.MoneyType.优惠活动);            //新增活动账变记录
               // Rejected records are marked failed and approved ones updated. Unlike the
               // two-argument overload, no balance update is made here.
               if (!isPass)
                   new Moneydata().update_bill_statusFail(billNo);//更新账变表
               else
                   new Moneydata().update_bill_status(billNo);           //更新账变表
           }
           return true;
       }


       public bool DeleteAppHot(string id)
       {
           return new ApplicationHotDAL().DeleteAppHot(id);
       }

       public DataTable GetAppHotById(string id)
       {
           return new ApplicationHotDAL().GetAppHotById(id);
       }

       public DataTable GetAppHotByIds(string ids)
       {
           return new ApplicationHotDAL().GetAppHotByIds(ids);
       }

       public Dictionary<string, object> GetAppHotList(int pagesize, int nowpagenum, string type, string name, string searchtypeEx, string selecthottyep, DateTime A, DateTime B, string searchusername)
       {
           return new ApplicationHotDAL().GetAppHotList(pagesize, nowpagenum, type, name, searchtypeEx, selecthottyep, A, B, searchusername);
       }

       /// <summary>
       /// 执行存储过程,自动结算所有记录
       /// </summary>
       /// <param name="str"></param>
       /// <param name="id"></param>
       public void ExecExistsCheck(string str, int id)
       {
            new ApplicationHotDAL().ExecExistsCheck(str, id);
       }

        /// <summary>
        /// 获取已受理活动数量
        /// </summary>
        /// <returns></returns>
       public static int GetApplicationCount()
       {
           return DAL.ApplicationHotDAL.GetApplicationCount();
       }

       public List<string> GetUserCZCount(string username, string moneytype)
       {
           // Each slot defaults to "0" when nothing is found: [0] amount, [1] bill number, [2]
           // count.
           List<string> lis = new List<string>() { "0", "0", "0" };//当前存款金额，订单号，当前存款次数
           DataTable dt = new ApplicationHotDAL().GetUserCZCount(username, moneytype);
           if (dt != null && dt.Rows.Count > 0)
           {
               lis[0] = dt.Rows[0]["moneynum"].ToString();//当前存款金额
               lis[1] = dt.Rows[0]["billno"].ToString();//订单号
               // The count query is keyed on the bill number from the first row, so it runs only
               // when a deposit row was found.
               DataTable dt2 = new ApplicationHotDAL().GetApplicationCZCount(username, dt.Rows[0]["billno"].ToString());
               if (dt2 != null && dt2.Rows.Count > 0)
               {
                   lis[2] = dt2.Rows[0][0].ToString();//当前存款次数
               }
           }
           return lis;
       }

       public bool GetPassNewCount( string ids)
       {
           DataTable dt = new ApplicationHotDAL().GetPassNewCount(ids);
           try
           {
               if (dt != null)
               {
                   // True only when the DAL's count equals the number of comma-separated ids, so
                   // ids "3,7,9" need "3". An empty table makes Rows[0] throw, and the catch turns
                   // that into false.
                   if (ids.Split(',').Length.ToString() ==  dt.Rows[0][0].ToString() )
                   {
                       return true;
                   }
               }
           }
           catch (Exception)
           {
               return false;
           }
           return false;
       }
    }
}
