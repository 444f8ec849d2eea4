/*
 * Forwards agent deletion, approval, listing and counting straight to DAL.AdminSubAgent, creating
 * a new DAL object for each call except the static count. Usernames reach the DAL as given.
 */
using System.Web;
using System.Data.SqlClient;
using System.Data;

namespace BLL
{
    /// <summary>
    /// 代理相关
    /// </summary>
    public class AdminSubAgent
    {
        public bool DeleteAgent( string username)
        {
            return new DAL.AdminSubAgent().DeleteAgent(username);
        }

        public DataTable ReadAgentSubData()
        {
            return new DAL.AdminSubAgent().ReadAgentSubData();
        }

        public static int SubAgentCount()
        {
            return DAL.AdminSubAgent.SubAgentCount();
        }

        public bool UpdateAgentOk( string username)
        {
            return new DAL.AdminSubAgent().UpdateAgentOk(username);
        }
    }
}
