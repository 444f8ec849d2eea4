/*
 * Handles money-change records for users: writing entries, running return and refund operations,
 * and reading reports, counts and sums. Every call goes through a new DAL.Moneydata. Where this
 * layer adds logic it prepares inputs or shapes outputs. It stamps the money type onto the record
 * and widens date strings to whole-day ranges. It strips characters from time strings with
 * Pub.Repstr. It reads single cells back as numbers, falling back to zero or a configured value.
 * GetUserHKCount combines today's database count with an application setting to give a remaining
 * allowance.
 */
using MODEL;
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL
{
    public class Moneydata
    {
        public bool add_data(MODEL.Moneydata m, MODEL.Moneydata.MoneyType t)
        {
            // Whatever Moneytype the caller set on the model is overwritten by t, stored as a
            // short, before the insert.
            m.Moneytype = Convert.ToInt16(t);
            return new DAL.Moneydata().add_data(m);
        }

        /// <summary>
        /// 回退SQL
        /// </summary>
        /// <param name="username"></param>
        /// <param name="money"></param>
        /// <param name="orderNumber"></param>
        public void ExecPayReturnSQL(string username, int money, string orderNumber,MODEL.Moneydata.MoneyType moneyType,int song,MODEL.Moneydata.MoneyType songtype,string songOrderNumber,string beizhu)
        {
             new DAL.Moneydata().ExecPayReturnSQL(username, money, orderNumber, moneyType,song,songtype,songOrderNumber, beizhu);
        }

        /// <summary>
        /// 查询一级代理帐变报表
        /// </summary>
        /// <param name="user">代理账号</param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="usernametype"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public DataTable GetAgentUserReport(string user, string starttime, string endtime, string usernametype, string username)
        {
            return new DAL.Moneydata().GetAgentUserReport(user, starttime, endtime, usernametype, username);
        }

        public int GetUserHKCount(string username)
        {
            int rtn = 0;
            // Today's window runs from midnight to 23:59:59 of the server's local date and is
            // passed as text.
            string start = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
            string end = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");

            DataTable dt = new DAL.Moneydata().GetUserHKCount(username,start,end);

            // The daily limit comes from the "hkcount" setting. Get_AppSetting returns "" on
            // failure, so a missing or non-numeric setting parses to 0.
            string agentSetCount = Pub.Get_AppSetting("hkcount");
            int counts = 0;
            int.TryParse(agentSetCount, out counts);
            if (dt != null)
            {
                int.TryParse(dt.Rows[0][0].ToString(), out rtn);

                // The result is the limit minus today's count. A limit of 3 with 1 record today
                // gives 2. The result goes negative when today's records exceed the limit.
                return counts - rtn;
            }
            else
            {
                // With no table, the full limit is returned as the remaining count.
                return counts;
            }
        }


        public int GetUserMoneyDataSuesss(string time1, string time2, short type, string username)
        {
            // Both times pass through Repstr before the query, which removes angle brackets,
            // quotes and backslashes. A non-numeric result string becomes 0.
            string rtn = new DAL.Moneydata().GetUserMoneyDataSuesss(new Pub().Repstr(time1),new Pub().Repstr(time2),type, username);
            int sum = 0;

            int.TryParse(rtn, out sum);
            return sum;
        }

        //帐变的笔数
        public int GetUserMoneyDataNum(string time1, string time2, string username)
        {
            string rtn = new DAL.Moneydata().GetUserMoneyDataNum(new Pub().Repstr(time1), new Pub().Repstr(time2), username);
            int sum = 0;

            int.TryParse(rtn, out sum);
            return sum;
        }

        public bool read_billno_exists(string billno)
        {
            return new DAL.Moneydata().read_billno_exists(billno);
        }

        public List<int>ReadToUserMoneyInData(string username)
        {
            List<int> countAndMoney = new List<int>();
            DataTable dt = new DAL.Moneydata().ReadToUserMoneyInData(username);
            // These are unboxing casts, so q_count and z_money must come back as int columns; a
            // bigint or decimal value throws InvalidCastException. Entry 0 is the count and entry
            // 1 the money.
            countAndMoney.Add((int)dt.Rows[0]["q_count"]);
            countAndMoney.Add((int)dt.Rows[0]["z_money"]);
            return countAndMoney;

        }

        /// <summary>
        /// 返还事务
        /// </summary>
        /// <param name="username">交易用户名</param>
        /// <param name="money">交易金额</param>
        /// <param name="billno">交易单号</param>
        /// <param name="beizhu">帐变描述</param>
        public void ReturnMoneyTran(string username,int money,string billno,string beizhu)
        {
            new DAL.Moneydata().ReturnMoneyTran( username,  money,  billno, beizhu);
        }

        public bool update_bill_status(string billno)
        {
            return new DAL.Moneydata().update_bill_status(billno);
        }
        public int Get_bill(string billno)
        {
            return new DAL.Moneydata().Get_bill(billno);
        }

        public bool update_bill_statusFail(string billno)
        {
            return new DAL.Moneydata().update_bill_statusFail(billno);
        }

        /// <summary>
        /// 查询会员逐笔统计报表
        /// </summary>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Dictionary<string, object> user_read_moneydata(int pagesize, int nowpagenum, string time1, string time2, short type, string username)
        {
            DAL.Moneydata dal = new DAL.Moneydata();
            Pub pub = new Pub();
            return dal.user_read_moneydata(pagesize, nowpagenum, pub.Repstr(time1),pub.Repstr(time2), type, username);
        }
        /// <summary>
        /// Single-time overload: only one time string is cleaned and passed on, together with the
        /// same paging values and filters.
        /// </summary>
        public Dictionary<string, object> user_read_moneydata(int pagesize, int nowpagenum, string time,short type, string username)
        {
            DAL.Moneydata dal = new DAL.Moneydata();
            Pub pub = new Pub();
            return dal.user_read_moneydata(pagesize, nowpagenum, pub.Repstr(time), type, username);
        }

        /// <summary>
        /// 代理会员帐变报表报表
        /// </summary>
        /// <param name="agentid"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public DataTable UserAgentReadMoneyReport(int agentid, string starttime, string endtime)
        {
            return new DAL.Moneydata().UserAgentReadMoneyReport(agentid, starttime, endtime);
        }

        public string GetZFS1(string username,string start,string end)
        {
            // start and end must be date-only strings. The appended times turn them into a
            // full-day range from the first second of start to the last second of end.
            start += " 00:00:00";
            end += " 23:59:59";
            DataTable dt=new DAL.Moneydata().GetZFS1(username,start,end);
            if (dt != null)
            {
                // Only the first cell of the first row is returned. A null table gives "0".
                return dt.Rows[0][0].ToString();
            }
            else
            {
                return "0";
            }
        }


        public MODEL.Moneydata GetLastFand(string username)
        {
            DataTable dt = new DAL.Moneydata().GetLastFand(username);

            // An empty model is returned even when no table comes back, so Beizhu keeps its
            // default instead of the result being null.
            MODEL.Moneydata model = new MODEL.Moneydata();
            if (dt != null)
            {
                model.Beizhu = dt.Rows[0]["beizhu"].ToString();
            }
            return model;
        }
        /// <summary>
        /// 获取某会员某日的余额总账
        /// </summary>
        /// <returns></returns>
        public string GetTotalMon(string name, string start, string end)
        {
            // As in GetZFS1, the dates are widened to whole days before the query.
            start += " 00:00:00";
            end += " 23:59:59";
            return new DAL.Moneydata().GetTotalMon(name,start,end);
        }
    }
}
