/*
 * Static log writing and a paged log query, both forwarded unchanged to DAL.Log. add_log needs no
 * instance, while ReadAll does.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BLL
{
    public class Log
    {
        public static bool add_log(string str, MODEL.Log.LogType t)
        {
            return DAL.Log.add_log(str, t);
        }
        public Dictionary<string, object> ReadAll(int pagesize, int nowpagenum, string username, int type, string starttime, string endtime)
        {
            DAL.Log dal = new DAL.Log();
            return dal.ReadAll(pagesize, nowpagenum, username, type, starttime, endtime);
        }
    }
}
