using DAL;

namespace BLL
{
    /// <summary>
    /// 公告
    /// </summary>
    public class Gonggao
    {
        /// <summary>
        /// 查询修改公告
        /// </summary>
        /// <returns></returns>
        public static string read_gonggao()
        {



            // Only ggcontent in the first row is read, so a null or empty table throws here.
            return DAL.Gonggao.read_data().Rows[0]["ggcontent"].ToString();
        }

        /// <summary>
        /// 修改公告
        /// </summary>
        /// <returns></returns>
        public bool UpdateGg(string txt)
        {
            // The text goes through Pub.Repstr before it is stored.
            return new DAL.Gonggao().UpdateGg(new Pub().Repstr(txt));
        }
    }
}
