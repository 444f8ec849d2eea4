/*
 * Manages the leftandrightIMG table as one record holding a left image, a right image, a remark
 * and a status. Insert adds a blank record with status 0, Update rewrites it, Delete clears the
 * whole table and Query reads it back, or null when the table is empty.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public class LeftAndRightIMG
    {
        //新增
        public bool Insert()
        {
            return Helper.Execute_Data(" insert into leftandrightIMG values('','','',0)");
        }

        //删除
        public bool Delete()
        {
            return Helper.Execute_Data(" delete leftandrightIMG");
        }

        //查询
        public DataTable Query()
        {
            return Helper.Read_All_Data(" select * from leftandrightIMG");
        }

        //更新
        public bool Update(string img_left, string img_right ,string rem,int status)
        {
            // No where clause: every row is rewritten, and with no row present it returns false,
            // so Insert must have run first.
            string strsql = " update leftandrightIMG set img_left=@img_left,img_right=@img_right,rem=@rem,status=@status";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@img_left",img_left),
                new SqlParameter("@img_right",img_right),
                new SqlParameter("@rem",rem),
                new SqlParameter("@status",status)
            };
            return Helper.Execute_Data(strsql, parr);
        }
    }
}
