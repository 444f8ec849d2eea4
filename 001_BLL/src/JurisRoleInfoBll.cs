/*
 * Turns role, page, navigation and button permission rows from JurisRoleInfoDal into model lists
 * and id arrays, and forwards role and assignment writes. Each call uses a new data-layer object.
 * The readers handle a null table differently. The role, page and button lists return null. The
 * navigation list and a role's button ids return an empty collection. Callers therefore have to
 * handle both null and empty results.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using DAL;
using MODEL;

namespace BLL
{
    public class JurisRoleInfoBll
    {
        public List<JurisRoleInfo> GetJurisRole(string where, params SqlParameter[] spm)
        {
            // The where text and parameters reach the data layer unchanged. Only id and rolename
            // are copied from each row.
            DataTable dt = new JurisRoleInfoDal().GetJurisRole(where, spm);
            if (dt == null) return null;
            List<JurisRoleInfo> list = new List<JurisRoleInfo>();
            foreach (DataRow dr in dt.Rows)
            {
                JurisRoleInfo ui = new JurisRoleInfo();
                ui.id = Convert.ToInt32(dr["id"]);
                ui.rolename = dr["rolename"].ToString();
                list.Add(ui);
            }
            return list;
        }
        public List<JurisPageInfo> GetJurisPage(string where, params SqlParameter[] spm)
        {
            DataTable dt = new JurisRoleInfoDal().GetJurisPage(where, spm);
            if (dt == null) return null;
            List<JurisPageInfo> list = new List<JurisPageInfo>();
            foreach (DataRow dr in dt.Rows)
            {
                JurisPageInfo ui = new JurisPageInfo();
                ui.id = Convert.ToInt32(dr["id"]);
                ui.pagename = dr["pagename"].ToString();
                ui.pageurl = dr["pageurl"].ToString();
                // Convert.ToInt32 throws on DBNull, so every page row needs a navigation id as
                // well as an id.
                ui.naviid = Convert.ToInt32(dr["naviid"]);
                ui.navitext = dr["navitext"].ToString();

                list.Add(ui);
            }
            return list;
        }

        public int[] GetRolePage(int id)
        {
            return new JurisRoleInfoDal().GetRolePage(id);
        }

        public List<NaviData> GetNavidata()
        {
            DataTable dt = new JurisRoleInfoDal().GetNavidata();
            List<NaviData> list = new List<NaviData>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    NaviData nv = new NaviData();
                    nv.id = Convert.ToInt32(dr["id"]);
                    nv.naviname = dr["naviname"].ToString();
                    list.Add(nv);
                }
            }
            return list;
        }
        public bool UpRolePage(int[] pages,int roleid)
        {
            return new JurisRoleInfoDal().UpRolePage(pages,roleid);
        }

        public bool UpRoleBtn(int[] btns, int roleid)
        {
            return new JurisRoleInfoDal().UpRoleBtn(btns, roleid);
        }
        public List<PagebtnInfo> GetPageBtn(string where, params SqlParameter[] spm)
        {
            DataTable dt = new JurisRoleInfoDal().GetPageBtn(where, spm);
            List<PagebtnInfo> list = new List<PagebtnInfo>();
            // A null table yields null, not the empty list created just above.
            if (dt == null) { list = null; }
            else
            {
                foreach (DataRow dr in dt.Rows)
                {
                    PagebtnInfo pi = new PagebtnInfo();
                    pi.id = Convert.ToInt32(dr["id"]);
                    pi.pageid = Convert.ToInt32(dr["pageid"]);
                    // isEnable must hold a non-null value that Convert.ToBoolean accepts, such as
                    // a bit column.
                    pi.isEnable = Convert.ToBoolean(dr["isEnable"]);
                    pi.btnname = dr["btnname"].ToString();
                    list.Add(pi);
                }
            }
            return list;
        }
        public int[] GetRoleBtn(int roleid)
        {
            DataTable dt = new JurisRoleInfoDal().GetRoleBtn(roleid);
            // The empty array is the default, so a null table and a role with no buttons look the
            // same to callers.
            int[] ids = new int[0];
            if (dt != null)
            {
                // The array is sized to the row count and filled in row order. For example, rows
                // with btnid 4 and 9 give {4, 9}.
                ids = new int[dt.Rows.Count];
                int i = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    ids[i] = Convert.ToInt32(dr["btnid"]);
                    i++;
                }
            }
            return ids;
        }

        public bool AddRole(string rolename)
        {
            return new JurisRoleInfoDal().AddRole(rolename);
        }
        public bool UpRole(string rolename, int id)
        {
            return new JurisRoleInfoDal().UpRole(rolename, id);
        }
    }
}
