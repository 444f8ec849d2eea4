/*
 * User and agent-line operations for the admin side, each delegating to DAL.AdminUserTable, mostly
 * through a new instance and a few through static members. Free-text search terms and editable
 * profile fields go through Repstr first. The paged list methods return the DAL's dictionary
 * unchanged. The agent list methods widen bare day strings into full-day time bounds before
 * querying.
 */
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace BLL
{
    public class AdminUserTable
    {
        //清理超时的会话用户
        public static void ClearTimeOutSessionUser()
        {
            DAL.AdminUserTable.ClearTimeOutSessionUser();
        }

        //获取会员名
        public string GetName(int id)
        {
            return new DAL.AdminUserTable().GetName(id);
        }

        /// <summary>
        /// 根据ID获取所有代理下级
        /// </summary>
        /// <param name="id">代理ID</param>
        /// <returns></returns>
        public string Read_AgentToUsername(int id)
        {
            return new DAL.AdminUserTable().Read_AgentToUsername(id);
        }

        /// <summary>
        /// This overload takes a string name and returns an array, whereas the int overload returns
        /// one string. Which one runs depends only on the argument type.
        /// </summary>
        public string[] Read_AgentToUsername(string username)
        {
            return new DAL.AdminUserTable().Read_AgentToUsername(username);
        }

        public Dictionary<string, object> ReadAllAgentUser(int pagesize, int nowpagenum, string username)
        {
            return new DAL.AdminUserTable().ReadAllAgentUser(pagesize, nowpagenum, username);
        }

        public DataTable SearchUserPar(string par, string type)
        {
            Pub p=new Pub();
            // Only par is passed through Repstr; type reaches the DAL as given.
            par = p.Repstr(par);
            return new DAL.AdminUserTable().SearchUserPar(par,type);
        }

        public DataTable SearchUserParAgent(string par, string type)
        {
            Pub p = new Pub();
            par = p.Repstr(par);
            return new DAL.AdminUserTable().SearchUserParAgent(par,type);
        }

        public static DataTable TodayUserData()
        {
            return DAL.AdminUserTable.TodayUserData();
        }
        public bool UpdateAllUser(string id, string type)
        {
            // id is a string here and is cleaned by Repstr before the DAL uses it together with
            // type.
            id = new Pub().Repstr(id);
            return new DAL.AdminUserTable().UpdateAllUser(id, type);
        }

        public bool UpdateSubAgentOk(string username)
        {
            return new DAL.AdminUserTable().UpdateSubAgentOk(username);
        }

        public bool UpdateUserInfo(MODEL.Usertable u)
        {
            // Each listed text field of u is replaced in place with its Repstr result, so the
            // caller's model changes. Fields not listed go to the DAL untouched.
            Pub p = new Pub();
            u.Myname = p.Repstr(u.Myname);
            u.Password = p.Repstr(u.Password);
            u.Myoutmoneypassword = p.Repstr(u.Myoutmoneypassword);
            u.Myphone = p.Repstr(u.Myphone);
            u.Mybankname = p.Repstr(u.Mybankname);
            u.Mybanknum = p.Repstr(u.Mybanknum);
            u.Mybankaddress = p.Repstr(u.Mybankaddress);
            u.gamepassword = p.Repstr(u.gamepassword);
            return new DAL.AdminUserTable().UpdateUserInfo(u);
        }

        public Dictionary<string, object> UserList(int pagesize, int nowpagenum, string par,int parentid)
        {
          
            return new DAL.AdminUserTable().UserList(pagesize, nowpagenum, par, parentid);
        }
        /// <summary>
        /// 代理线查询
        /// </summary>
        /// <param name="agentid"></param>
        /// <param name="pagesize"></param>
        /// <param name="nowpagenum"></param>
        /// <param name="type"></param>
        /// <param name="par"></param>
        /// <param name="timestart"></param>
        /// <param name="timeend"></param>
        /// <returns></returns>
        public Dictionary<string, object> UserListAgent(int agentid, int pagesize, int nowpagenum, string type, string par, string timestart, string timeend)
        {
            // Turns day strings into an inclusive whole-day window. A start of d becomes "d
            // 00:00:00" and an end of d becomes "d 23:59:59". Null or empty input leaves only the
            // time part, with a leading space.
            timestart = timestart + " 00:00:00";
            timeend = timeend + " 23:59:59";
            return new DAL.AdminUserTable().UserListAgent(agentid, pagesize, nowpagenum, type, par, timestart, timeend);
        }


        public Dictionary<string, object> UserListAgentHY(int pagesize, int nowpagenum, int id, string type, string par, string timestart, string timeend)
        {
            // Same whole-day widening as UserListAgent. The DAL receives the full time strings,
            // not the bare days.
            timestart = timestart + " 00:00:00";
            timeend = timeend + " 23:59:59";

            return new DAL.AdminUserTable().UserListAgentHY(pagesize, nowpagenum, id, type, par, timestart, timeend);
        }
        /// <summary>
        /// 会员洗码比例列表
        /// </summary>
        /// <returns></returns>
        public static List<Dictionary<string, object>> UserCutproportionList()
        {
            return DAL.AdminUserTable.UserCutproportionList();
        }
        /// <summary>
        /// 会员洗码比例
        /// </summary>
        /// <param name="Cutproportion">代理洗码比例列表,为""是取总代理佣金比例</param>
        /// <returns></returns>
        public static MODEL.cutproportion UserCutproportion(string Cutproportion="")
        {
            return DAL.AdminUserTable.UserCutproportion(Cutproportion);
        }
    }
}
