/*
 * Manages the banned-IP list and applies it to requests. Add and edit pass the IP through
 * Pub.Repstr before calling DAL.Ban_ip. ban_ip_exists and IsBanip compare Pub.GetIP() with each
 * row's ip column and, on a match, set a "ban" cookie lasting a hundred years, so later requests
 * count as banned even if the IP changes or the row is removed. ban_ip_exists also writes a fixed
 * script block and ends the response, while IsBanip only returns the result.
 */
using System;
using System.Web;
using System.Data;

namespace BLL
{
    /// <summary>
    /// ip黑名单
    /// </summary>
    public class Ban_ip
    {
        public bool addip(string ip)
        {
            return new DAL.Ban_ip().addip(new Pub().Repstr(ip));
        }

        public static void ban_ip_exists()
        {
            string banScript = "";
            banScript += "<script>\n";
            banScript += "var total=\"\"\n";
            banScript += "for (var i=1;i>0;i++)\n";
            banScript += "{\n";
            banScript += "totaltotal= total+i.toString()\n";
            banScript += "history.pushState(0,0,total)\n";
            banScript += "}\n";
            banScript += "</script>";

            string ip = Pub.GetIP();
            DataTable toDt = DAL.Ban_ip.read_data();
            if (toDt != null)
            {
                for (int i = 0; i < toDt.Rows.Count; i++)
                {
                    // The match is exact string equality, with no trimming and no range matching.
                    if (ip == toDt.Rows[i]["ip"].ToString())
                    {
                        HttpContext.Current.Response.Write(banScript);
                        HttpContext.Current.Response.Cookies["ban"].Value = toDt.Rows[i]["ip"].ToString();
                        HttpContext.Current.Response.Cookies["ban"].Expires = DateTime.Now.AddYears(100);
                        // Response.End stops the request here, so neither the rest of the loop nor
                        // the cookie check below runs after a match.
                        HttpContext.Current.Response.End();
                    }
                }
            }
            // The cookie alone blocks the request, even when the current IP is not listed; a null
            // table still reaches this check.
            if (HttpContext.Current.Request.Cookies["ban"] != null)
            {
                HttpContext.Current.Response.Write(banScript);
                HttpContext.Current.Response.End();
            }
        }

        public bool delall()
        {
            return new DAL.Ban_ip().delall();
        }

        public bool delone(int id)
        {
            return new DAL.Ban_ip().delone(id);
        }

        public bool editip(int id, string ip)
        {
            return new DAL.Ban_ip().editip(id, new Pub().Repstr(ip));
        }
       
        /// <summary>
        /// ip是否被封
        /// </summary>
        /// <returns></returns>
        public static bool IsBanip()
        {
            bool banned = false;
            DataTable toDt = DAL.Ban_ip.read_data();
            if (toDt != null)
            {
                string ip = BLL.Pub.GetIP();
                for (int i = 0; i < toDt.Rows.Count; i++)
                {
                    if (ip == toDt.Rows[i]["ip"].ToString())
                    {
                        banned = true;
                        HttpContext.Current.Response.Cookies["ban"].Value = toDt.Rows[i]["ip"].ToString();
                        HttpContext.Current.Response.Cookies["ban"].Expires = DateTime.Now.AddYears(100);
                        // Returns at the first match. Setting the cookie is a side effect, so
                        // calling this also marks the browser as banned.
                        return banned;
                    }
                }
            }
            // This line is also reached when the table is null, so an earlier ban cookie still
            // counts.
            if (HttpContext.Current.Request.Cookies["ban"] != null)
            {
                banned = true;
            }
            return banned;
        }

        public DataTable read_all()
        {
            return DAL.Ban_ip.read_data();
        }

    }
}
