/*
 * Manages agent domain bindings through DAL.Agenturl. URLs are stored without an http scheme, and
 * an agent id can be looked up by domain.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace BLL
{
    public class Agenturl
    {
        public bool AddAgenturl(int agentid,string url)
        {
            url = new Pub().Repstr(url);
            url = url.Replace("http://", "");
            url = url.Replace("HTTP://", "");
            return new DAL.Agenturl().AddAgenturl(agentid, url);
        }

        public bool DelAgenturl(int id)
        {
            return new DAL.Agenturl().DelAgenturl(id);
        }

        public string read_agent_url(int id)
        {
            return new DAL.Agenturl().read_agent_url(id);
        }

        /// <summary>
        /// 根据传入域名返回会算代理
        /// </summary>
        /// <param name="thisdomain"></param>
        /// <returns></returns>
        public int Read_AgentUrlToAgentId(string thisdomain)
        {
            // The DAL takes a list, so the single domain is wrapped in a one-element list.
            List<string> data = new List<string>();
            data.Add(thisdomain);
            return new DAL.Agenturl().Read_AgentUrlToAgentId(data);
        }

        public System.Data.DataTable ReadAll()
        {
            return new DAL.Agenturl().ReadAll();
        }
    }
}
