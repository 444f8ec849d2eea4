/*
 * Maintains the ban_ip table of IP strings: instance methods add a row, edit or delete one row by
 * id, or clear the whole table, each returning Helper.Execute_Data's result.
 */
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
    public class Ban_ip
    {
        public bool addip(string ip)
        {
            SqlParameter[] sp = new SqlParameter[]
            {
                new SqlParameter("@ip",ip)
            };
            return Helper.Execute_Data("insert into ban_ip(ip) values(@ip)",sp);
        }

        /// <summary>
        /// Removes every row, since the statement has no filter.
        /// </summary>
        public bool delall()
        {
            return Helper.Execute_Data("delete from ban_ip");
        }

        public bool delone(int id)
        {
            SqlParameter[] sp = new SqlParameter[]
            {
                new SqlParameter("@id",id)
            };
            return Helper.Execute_Data("delete from ban_ip where id=@id",sp);
        }

        public bool editip(int id,string ip)
        {
            SqlParameter[] sp = new SqlParameter[]
            {
                new SqlParameter("@ip",ip),
                new SqlParameter("@id",id)
            };
            return Helper.Execute_Data("update ban_ip set ip=@ip where id=@id",sp);
        }

        /// <summary>
        /// Static, unlike the other methods, so callers need no instance; rows come back with the
        /// highest id first.
        /// </summary>
        public static DataTable read_data()
        {
            return Helper.Read_All_Data("select * from ban_ip order by id DESC");
        }

    }
}
