/*
 * Computes the current calendar month, the Monday-to-Sunday week containing today, and today
 * itself as local-time ranges, then hands them to the matching DAL.Chart query and returns its
 * result unchanged. Each date-based method repeats this calculation on its own DateTime.Now
 * reading and passes the ranges in month, week, day order.
 */
using DAL;
using MODEL;
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL
{
    public class Chart
    {
        public DataTable GetInputTotal()
        {

            DateTime now = DateTime.Now; //获取当前日期
            // Formatting DayOfWeek with "d" gives its number, Sunday 0 through Saturday 6, so 1
            // minus it lands on Monday; on Wednesday (3), startWeek is now minus 2 days.
            int weeknow = Convert.ToInt32(now.DayOfWeek.ToString("d")); //星期值
            DateTime startWeek = now.AddDays(1 - weeknow);//week为周一,加6为周日
            // On Sunday (0), the subtraction gives tomorrow, so the week moves back to the Monday
            // six days earlier and Sunday stays the week's last day.
            if (startWeek > now)
            {
                startWeek = now.AddDays(-6);
            }
            DateTime endWeek = startWeek.AddDays(6);


            //本月的第一天
            DateTime firstDay = now.AddDays(-(now.Day - 1));
            //本月的最后一天
            DateTime lastDay = firstDay.AddMonths(1).AddDays(-1);



            // Each bound is formatted as a date and re-parsed with a fixed time, dropping the time
            // of day; on 15 March the month runs from 1 March 00:00:00 to 31 March 23:59:59.
            return new DAL.Chart().GetInputTotal(
                DateTime.Parse(firstDay.ToString("yyyy-MM-dd") + " 00:00:00"),
                DateTime.Parse(lastDay.ToString("yyyy-MM-dd") + " 23:59:59"),
                DateTime.Parse(startWeek.ToString("yyyy-MM-dd") + " 00:00:00"),
                DateTime.Parse(endWeek.ToString("yyyy-MM-dd") + " 23:59:59"),
                DateTime.Parse(now.ToString("yyyy-MM-dd") + " 00:00:00"),
                DateTime.Parse(now.ToString("yyyy-MM-dd") + " 23:59:59"));
        }
        /// <summary>
        /// Uses the same ranges as GetInputTotal but returns DAL.Chart's dictionary result.
        /// </summary>
        public Dictionary<string, string> GetMoneyInOur()
        {


            DateTime now = DateTime.Now; //获取当前日期
            int weeknow = Convert.ToInt32(now.DayOfWeek.ToString("d")); //星期值
            DateTime startWeek = now.AddDays(1 - weeknow);//week为周一,加6为周日
            if (startWeek > now)
            {
                startWeek = now.AddDays(-6);
            }
            DateTime endWeek = startWeek.AddDays(6);


            //本月的第一天
            DateTime firstDay = now.AddDays(-(now.Day - 1));
            //本月的最后一天
            DateTime lastDay = firstDay.AddMonths(1).AddDays(-1);


            return new DAL.Chart().GetMoneyInOur(
                DateTime.Parse(firstDay.ToString("yyyy-MM-dd") + " 00:00:00"),
                DateTime.Parse(lastDay.ToString("yyyy-MM-dd") + " 23:59:59"),
                DateTime.Parse(startWeek.ToString("yyyy-MM-dd") + " 00:00:00"),
                DateTime.Parse(endWeek.ToString("yyyy-MM-dd") + " 23:59:59"),
                DateTime.Parse(now.ToString("yyyy-MM-dd") + " 00:00:00"),
                DateTime.Parse(now.ToString("yyyy-MM-dd") + " 23:59:59"));
        }
        /// <summary>
        /// Computes no date range and just forwards to DAL.Chart.
        /// </summary>
        public DataTable GetUserOnline()
        {
            return new DAL.Chart().GetUserOnline();
        }

        public DataTable GetUserReg()
        {
            DateTime now = DateTime.Now; //获取当前日期
            int weeknow = Convert.ToInt32(now.DayOfWeek.ToString("d")); //星期值
            DateTime startWeek = now.AddDays(1 - weeknow);//week为周一,加6为周日
            if (startWeek > now)
            {
                startWeek = now.AddDays(-6);
            }
            DateTime endWeek = startWeek.AddDays(6);


            //本月的第一天
            DateTime firstDay = now.AddDays(-(now.Day - 1));
            //本月的最后一天
            DateTime lastDay = firstDay.AddMonths(1).AddDays(-1);


            // Passes the same month, week and day bounds in the same argument order as the methods
            // above.
            return new DAL.Chart().GetUserReg(
                DateTime.Parse(firstDay.ToString("yyyy-MM-dd") + " 00:00:00"),
                DateTime.Parse(lastDay.ToString("yyyy-MM-dd") + " 23:59:59"),
                DateTime.Parse(startWeek.ToString("yyyy-MM-dd") + " 00:00:00"),
                DateTime.Parse(endWeek.ToString("yyyy-MM-dd") + " 23:59:59"),
                DateTime.Parse(now.ToString("yyyy-MM-dd") + " 00:00:00"),
                DateTime.Parse(now.ToString("yyyy-MM-dd") + " 23:59:59"));
        }
    }
}
