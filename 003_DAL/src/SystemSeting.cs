/*
 * Reads and writes the settings row of systemseting. Insert and Update both build their SQL from
 * the Columns list and bind values from Parameters, so the two must name the same columns. Update
 * adds @id as one extra parameter for its where clause.
 */
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// 系统设置(单行表 systemseting)
    /// </summary>
    public class SystemSeting
    {
        private const string Columns = "webname,title,keywords,description,kf_link,kf_phone,kf_qq,kf_wx,at,down_android,down_ios,web_url,system_repairtent," +
            "fs_lv1,fs_lv2,fs_lv3,fs_lv4,fs_lv5,fs_lv6,fs_lv7,hk_lv,hongbaodatanum,hongbao1,hongbao2,hongbao3,hongbao4,hongbao5,yk_percentage,ls_percentage," +
            "bbin,ag,og,ab,bg,ebet,mg,pt,im,qp,minmoney,maxmoney,hkcount,isOpenRed,system_repair,system_zdfs,enable_https,usdt_exchange_rate,w_usdt_exchange_rate";

        /// <summary>
        /// 读取配置信息(无数据时为null)
        /// </summary>
        public DataTable GetModel()
        {
            return Helper.Read_All_Data("select top 1 * from systemseting");
        }

        /// <summary>
        /// 插入[1表示成功，0表示失败]
        /// </summary>
        public string Insert(MODEL.Systemseting m)
        {
            // Prefixing every comma turns the list into placeholders: webname,title,... becomes
            // @webname,@title,..., and the @ written before the string covers the first name.
            string sql = "insert into systemseting(" + Columns + ") values(@" + Columns.Replace(",", ",@") + ")";
            return Helper.Execute_Data(sql, Parameters(m)) ? "1" : "0";
        }

        /// <summary>
        /// 更新系统配置信息
        /// </summary>
        public bool Update(MODEL.Systemseting m)
        {
            string sql = "update systemseting set ";
            // This produces webname=@webname,title=@title,... with one trailing comma, which
            // TrimEnd removes before the where clause is added.
            foreach (string c in Columns.Split(','))
            {
                sql += c + "=@" + c + ",";
            }
            sql = sql.TrimEnd(',') + " where id=@id";
            SqlParameter[] sp = Parameters(m);
            // Array.Resize copies the settings parameters into an array one slot longer, and the
            // last slot receives @id, so the other parameters keep their positions.
            System.Array.Resize(ref sp, sp.Length + 1);
            sp[sp.Length - 1] = new SqlParameter("@id", m.id);
            return Helper.Execute_Data(sql, sp);
        }

        public bool Delete(int id)
        {
            string sql = "delete systemseting where id=@id";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@id", id) };
            return Helper.Execute_Data(sql, sp);
        }

        /// <summary>
        /// Each call builds new SqlParameter objects. A SqlParameter already held by one command's
        /// parameter collection cannot be added to another.
        /// </summary>
        private static SqlParameter[] Parameters(MODEL.Systemseting m)
        {
            return new SqlParameter[] {
                new SqlParameter("@webname",m.webname),
                new SqlParameter("@title",m.title),
                new SqlParameter("@keywords",m.keywords),
                new SqlParameter("@description",m.description),
                new SqlParameter("@kf_link",m.kf_link),
                new SqlParameter("@kf_phone",m.kf_phone),
                new SqlParameter("@kf_qq",m.kf_qq),
                new SqlParameter("@kf_wx",m.kf_wx),
                new SqlParameter("@at",m.at),
                new SqlParameter("@down_android",m.down_android),
                new SqlParameter("@down_ios",m.down_ios),
                new SqlParameter("@web_url",m.web_url),
                new SqlParameter("@system_repairtent",m.system_repairtent),
                new SqlParameter("@fs_lv1",m.fs_lv1),
                new SqlParameter("@fs_lv2",m.fs_lv2),
                new SqlParameter("@fs_lv3",m.fs_lv3),
                new SqlParameter("@fs_lv4",m.fs_lv4),
                new SqlParameter("@fs_lv5",m.fs_lv5),
                new SqlParameter("@fs_lv6",m.fs_lv6),
                new SqlParameter("@fs_lv7",m.fs_lv7),
                new SqlParameter("@hk_lv",m.hk_lv),
                new SqlParameter("@hongbaodatanum",m.hongbaodatanum),
                new SqlParameter("@hongbao1",m.hongbao1),
                new SqlParameter("@hongbao2",m.hongbao2),
                new SqlParameter("@hongbao3",m.hongbao3),
                new SqlParameter("@hongbao4",m.hongbao4),
                new SqlParameter("@hongbao5",m.hongbao5),
                new SqlParameter("@yk_percentage",m.yk_percentage),
                new SqlParameter("@ls_percentage",m.ls_percentage),
                new SqlParameter("@bbin",m.bbin),
                new SqlParameter("@ag",m.ag),
                new SqlParameter("@og",m.og),
                new SqlParameter("@ab",m.ab),
                new SqlParameter("@bg",m.bg),
                new SqlParameter("@ebet",m.ebet),
                new SqlParameter("@mg",m.mg),
                new SqlParameter("@pt",m.pt),
                new SqlParameter("@im",m.im),
                new SqlParameter("@qp",m.qp),
                new SqlParameter("@minmoney",m.minmoney),
                new SqlParameter("@maxmoney",m.maxmoney),
                new SqlParameter("@hkcount",m.hkcount),
                new SqlParameter("@isOpenRed",m.isOpenRed),
                new SqlParameter("@system_repair",m.system_repair),
                new SqlParameter("@system_zdfs",m.system_zdfs),
                new SqlParameter("@enable_https",m.enable_https),
                new SqlParameter("@usdt_exchange_rate",m.usdt_exchange_rate),
                new SqlParameter("@w_usdt_exchange_rate",m.w_usdt_exchange_rate)
            };
        }
    }
}
