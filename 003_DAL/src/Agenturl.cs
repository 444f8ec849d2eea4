/*
 * Stores and looks up the URLs tied to agent accounts in the agenturl table, including a reverse
 * lookup from a request domain to its agentid and a listing joined with each owner's usertable
 * details.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
	public class Agenturl
	{
		public bool AddAgenturl(int agentid, string url)
		{
			SqlParameter[] parameter = new SqlParameter[2]
			{
				new SqlParameter("@agentid", agentid),
				new SqlParameter("@url", url)
			};
			return Helper.Execute_Data("insert into agenturl(agentid,url) values(@agentid,@url)", parameter);
		}

		public bool DelAgenturl(int id)
		{
			SqlParameter[] parameter = new SqlParameter[1]
			{
				new SqlParameter("@id", id)
			};
			return Helper.Execute_Data("delete from agenturl where id=@id", parameter);
		}

		/// <summary>
		/// Returns the url of the first row for the agentid, or null when the table is null or that
		/// url is empty.
		/// </summary>
		public string read_agent_url(int id)
		{
			string cmdText = "select url from agenturl where agentid=@id";
			SqlParameter[] parameter = new SqlParameter[1]
			{
				new SqlParameter("@id", id)
			};
			DataTable dataTable = Helper.Read_All_Data(cmdText, parameter);
			if (dataTable != null)
			{
				string url = dataTable.Rows[0]["url"].ToString();
				if (url != null && url != "")
				{
					return url;
				}
				return null;
			}
			return null;
		}

		/// <summary>
		/// Needs at least two entries: the first is compared as the www form and the second as the
		/// bare domain. It returns the agentid of the first matching row, or 0 when the helper
		/// gives a null table.
		/// </summary>
		public int Read_AgentUrlToAgentId(List<string> domain)
		{
			string cmdText = "select agentid from agenturl where url=@wwwdomain or url=@domain";
			SqlParameter[] parameter = new SqlParameter[2]
			{
				new SqlParameter("@wwwdomain", domain[0]),
				new SqlParameter("@domain", domain[1])
			};
			DataTable dataTable = Helper.Read_All_Data(cmdText, parameter);
			if (dataTable != null)
			{
				return (int)dataTable.Rows[0]["agentid"];
			}
			return 0;
		}

		public DataTable ReadAll()
		{
			// The inner join leaves out URLs whose agentid has no usertable row.
			return Helper.Read_All_Data("select agenturl.*,usertable.username,usertable.myname,usertable.is_agent from agenturl,usertable where usertable.id=agenturl.agentid", new SqlParameter[0]);
		}
	}
}
