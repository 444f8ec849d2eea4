/*
 * Role-based permission data: roles in jurisroleinfo, pages in jurispageinfo, buttons in
 * pagebtninfo, and the role-to-page and role-to-button links in roleJoinpage and roleJoinbtn. The
 * getters take a caller-built SQL fragment plus its parameters and append the fragment to a fixed
 * select, so the fragment's placeholders must match the array. UpRolePage and UpRoleBtn replace a
 * role's links by deleting them all, then inserting the new set in one multi-row statement. Each
 * Helper call has its own connection, so the delete and the insert are not one transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public class JurisRoleInfoDal
    {
        /// <summary>
        /// where is appended straight after the table name, so it must start with the where keyword
        /// itself. spm must be non-null, though it may be empty, because Read_All_Data reads its
        /// Length.
        /// </summary>
        public DataTable GetJurisRole(string where, SqlParameter[] spm)
        {
            string strsql = " select * from jurisroleinfo ";
            if (!string.IsNullOrWhiteSpace(where))
            {
                strsql += where;
            }
            return Helper.Read_All_Data(strsql,spm);
        }
       
        /// <summary>
        /// Same contract as GetJurisRole, against the page table.
        /// </summary>
        public DataTable GetJurisPage( string where, SqlParameter[] spm)
        {
            string strsql = " select * from jurispageinfo ";
            if (!string.IsNullOrWhiteSpace(where))
            {
                strsql += where;
            }
            return Helper.Read_All_Data(strsql,spm);
        }
        /// <summary>
        /// Returns the role's page ids, or an empty array when it has none, since a null table maps
        /// to zero length.
        /// </summary>
        public int[] GetRolePage(int id)
        {
            string strsql = "select pageid from roleJoinpage where roleid = @id";

            SqlParameter[] spm = new SqlParameter[]{
                 new SqlParameter("@id", id)
            };
            DataTable dt = Helper.Read_All_Data(strsql, spm);
            int[] arr = new int[0];
            if (dt != null)
            {
                arr = new int[dt.Rows.Count];
                int i = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    arr[i] = Convert.ToInt32(dr["pageid"]);
                    i++;
                }
            }
            return arr;
        }
        /// <summary>
        /// Replaces the role's page links, deleting the old ones first. The delete's result is
        /// ignored, so a role with no links is fine. An empty array stops after the delete and
        /// returns true, leaving the role with no pages. If the insert then fails, the role is left
        /// with no links at all.
        /// </summary>
        public bool UpRolePage(int[] pages, int roleid)
        {
            string strsqldel = "delete roleJoinpage where roleid=@roleid1";
            SqlParameter[] spmdel = new SqlParameter[]
            {
                new SqlParameter("@roleid1",roleid)
            };
            Helper.Execute_Data(strsqldel, spmdel);
            if (pages.Length == 0) return true;
            // The insert gives no columns, so the table's columns must take the role id first and
            // the page id second.
            string strsql = "insert into roleJoinpage values ";
            string strvalues = "";
            SqlParameter[] spm = new SqlParameter[pages.Length + 1];
            // Every row reuses the single @roleid, named apart from the @roleid1 used by the
            // delete.
            spm[0] = new SqlParameter("@roleid", roleid);
            for (int i = 0; i < pages.Length; i++)
            {
                // Example: pages {4, 9} with roleid 2 build (@roleid,@pageid0),(@roleid,@pageid1),
                // with @pageid0 = 4 and @pageid1 = 9. SQL Server accepts at most 1000 rows in one
                // values list.
                strvalues += "(@roleid,@pageid" + i + "),";
                spm[i + 1] = new SqlParameter("@pageid" + i, pages[i]);
            }
            // Strips the trailing comma.
            strsql += strvalues.Substring(0, strvalues.Length - 1);
            return Helper.Execute_Data(strsql, spm);
        }
        /// <summary>
        /// 修改角色按钮权限
        /// </summary>
        /// <param name="btns"></param>
        /// <param name="roleid"></param>
        /// <returns></returns>
        public bool UpRoleBtn(int[] btns, int roleid)
        {
            // Same delete-then-insert replacement as UpRolePage, for button links; an empty array
            // clears them and returns true.
            string strsqldel = "delete roleJoinbtn where roleid=@roleid1";
            SqlParameter[] spmdel = new SqlParameter[]
            {
                new SqlParameter("@roleid1",roleid)
            };
            Helper.Execute_Data(strsqldel, spmdel);
            if (btns.Length == 0) return true;
            string strsql = "insert into roleJoinbtn values ";
            string strvalues = "";
            SqlParameter[] spm = new SqlParameter[btns.Length + 1];
            spm[0] = new SqlParameter("@roleid", roleid);
            for (int i = 0; i < btns.Length; i++)
            {
                strvalues += "(@roleid,@btnid" + i + "),";
                spm[i + 1] = new SqlParameter("@btnid" + i, btns[i]);
            }
            strsql += strvalues.Substring(0, strvalues.Length - 1);
            return Helper.Execute_Data(strsql, spm);
        }
        /// <summary>
        /// Unlike the two getters above, this one adds the where keyword itself, so the fragment
        /// must be the bare condition.
        /// </summary>
        public DataTable GetPageBtn(string where, SqlParameter[] spm)
        {
            string strsql = "select * from pagebtninfo";
            if (!string.IsNullOrWhiteSpace(where))
            {
                strsql += " where " + where;
            }
            return Helper.Read_All_Data(strsql, spm);
        }
        /// <summary>
        /// Null when the role has no buttons.
        /// </summary>
        public DataTable GetRoleBtn(int roleid)
        {
            string strsql = "select * from roleJoinbtn where roleid=@roleid";
            SqlParameter[] spm ={
                                   new SqlParameter("@roleid",roleid) 
                               };
            return Helper.Read_All_Data(strsql, spm);
        }
        /// <summary>
        /// 添加角色
        /// </summary>
        /// <param name="rolename"></param>
        /// <returns></returns>
        public bool AddRole(string rolename)
        {
            // One value with no column list, so rolename must be the only column the insert fills.
            string strsql = "insert into jurisroleinfo values(@rolename) ";
            SqlParameter[] spm = { new SqlParameter("@rolename", rolename) };
            return Helper.Execute_Data(strsql, spm);
        }
        /// <summary>
        /// 修改角色
        /// </summary>
        /// <param name="rolename"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool UpRole(string rolename,int id)
        {
            // False when no role has that id.
            string strsql = "update jurisroleinfo set rolename =@rolename where id=@id ";
            SqlParameter[] spm ={ 
                                   new SqlParameter("@rolename",rolename),
                                   new SqlParameter("@id",id) 
                               };
            return Helper.Execute_Data(strsql, spm);
        }
        public DataTable GetNavidata()
        {
            string strsql = "select * from navidata";
            // No parameters, so the command keeps the default timeout instead of 120 seconds.
            return Helper.Read_All_Data(strsql);
        }
    }
}
