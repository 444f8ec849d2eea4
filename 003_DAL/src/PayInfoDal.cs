/*
 * Handles data access for payment platforms in payinfo and their bank links in payJoinbank. Each
 * link joins a platform id (payid) to a paybankinfo row and stores that platform's own code for
 * the bank. Every method builds SQL text, passes values as SqlParameters and hands both to Helper,
 * which returns a DataTable for reads and a bool for writes. Replacing a platform's bank list
 * takes two calls: DeleteBanksId clears its rows, then UpdateBanks adds one row per bank.
 */
using MODEL;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// 第三方支付平台(payinfo)及其支持的银行(payJoinbank)
    /// </summary>
    public class PayInfoDal
    {
        /// <summary>
        /// 所有支付平台名称
        /// </summary>
        public DataTable SelectpayName()
        {
            // distinct collapses platforms that share a payName into one row.
            return Helper.Read_All_Data("select distinct payName from payinfo");
        }

        /// <summary>
        /// 查询支付平台
        /// </summary>
        public DataTable SelectAll(string wherestr, SqlParameter[] spm)
        {
            // wherestr is inserted as raw SQL after where and must be non-null; an empty string
            // means no filter. Any placeholders it uses must be supplied in spm.
            string sql = "select * from payinfo ";
            if (wherestr != "")
            {
                sql = sql + " where " + wherestr;
            }
            sql += " order by id";
            return Helper.Read_All_Data(sql, spm);
        }

        /// <summary>
        /// 删除支付平台及其银行
        /// </summary>
        public bool Delete(int id)
        {
            // Both deletes run as one batch in a single command, with the bank links removed
            // before the platform row. No transaction wraps them, so if the second statement fails
            // the links stay deleted.
            string sql = " delete payJoinbank where payid=@id  delete payinfo where id=@id";
            SqlParameter[] spm = new SqlParameter[] {
            new SqlParameter("@id",id)
            };
            return Helper.Execute_Data(sql, spm);
        }

        public bool Add(payinfo pi)
        {
            // isEnable is written here on insert but is absent from Update, so enabling or
            // disabling an existing platform goes through UpdataIsEnable alone.
            string sql = "insert into payinfo(isEnable,payName,payCode,payKey,payUrl,singleNumber,returnUrl,notifyUrl,payPort) values(@isEnable,@payName,@payCode,@payKey,@payUrl,@singleNumber,@returnUrl,@notifyUrl,@payPort)";
            SqlParameter[] spm = new SqlParameter[] {
            new SqlParameter("@isEnable",pi.isEnable),
            new SqlParameter("@payName",pi.payName),
            new SqlParameter("@payCode",pi.payCode),
            new SqlParameter("@payKey",pi.payKey),
            new SqlParameter("@payUrl",pi.payUrl),
            new SqlParameter("@singleNumber",pi.singleNumber),
            new SqlParameter("@returnUrl",pi.returnUrl),
            new SqlParameter("@notifyUrl",pi.notifyUrl),
            new SqlParameter("@payPort",pi.payPort),
            };
            return Helper.Execute_Data(sql, spm);
        }

        public bool Update(payinfo pi)
        {
            string sql = "update payinfo set payName=@payName,payCode=@payCode,payKey=@payKey,payUrl=@payUrl,singleNumber=@singleNumber,returnUrl=@returnUrl,notifyUrl=@notifyUrl,payPort=@payPort where id=@id";
            SqlParameter[] spm = new SqlParameter[] {
            new SqlParameter("@id",pi.id),
            new SqlParameter("@payName",pi.payName),
            new SqlParameter("@payCode",pi.payCode),
            new SqlParameter("@payKey",pi.payKey),
            new SqlParameter("@payUrl",pi.payUrl),
            new SqlParameter("@singleNumber",pi.singleNumber),
            new SqlParameter("@returnUrl",pi.returnUrl),
            new SqlParameter("@notifyUrl",pi.notifyUrl),
            new SqlParameter("@payPort",pi.payPort),
            };
            return Helper.Execute_Data(sql, spm);
        }

        public bool UpdataIsEnable(int id, int isEnable)
        {
            string sql = "update payinfo set isEnable=@isEnable where id=@id";
            SqlParameter[] spm = new SqlParameter[] {
            new SqlParameter("@id",id),
            new SqlParameter("@isEnable",isEnable),
            };
            return Helper.Execute_Data(sql, spm);
        }

        /// <summary>
        /// 删除支付平台的所有银行
        /// </summary>
        public bool DeleteBanksId(int payid)
        {
            // Removes every bank link of the platform. Run it before re-adding the list, since
            // UpdateBanks only inserts and never checks for an existing row.
            string sql = "delete payJoinbank where payid=@payid";
            SqlParameter[] spm = new SqlParameter[] {
            new SqlParameter("@payid",payid)
            };
            return Helper.Execute_Data(sql, spm);
        }

        /// <summary>
        /// 为支付平台添加一个银行(bankid为paybankinfo的id，bankCode为该平台的银行通道编码)
        /// </summary>
        public bool UpdateBanks(int payid, int bankid, string bankName, string bankCode)
        {
            string sql = "insert into payJoinbank(payid,bankid,bankcode,port) values(@payid,@bankid,@bankcode,@bankcode)";
            SqlParameter[] spm = new SqlParameter[] {
            new SqlParameter("@payid",payid),
            new SqlParameter("@bankid",bankid),
            new SqlParameter("@bankcode",bankCode),
            };
            return Helper.Execute_Data(sql, spm);
        }

        /// <summary>
        /// 支付平台的银行(id为paybankinfo的id)
        /// </summary>
        public DataTable GetBankInfoWhereId(int payid)
        {
            // Rows come back in paybankinfo.bankSort order. b.id is the shared bank id, while
            // bankcode and port are the values stored for this platform.
            string sql = "select b.id,b.bankName,j.bankcode,j.port from payJoinbank j join paybankinfo b on b.id=j.bankid where j.payid=@payid order by b.bankSort";
            SqlParameter[] spm = new SqlParameter[] {
            new SqlParameter("@payid",payid)
            };
            return Helper.Read_All_Data(sql, spm);
        }

        /// <summary>
        /// 支付平台的银行名称
        /// </summary>
        public DataTable GetBankinfo(int payid)
        {
            // Uses the same join and ordering as GetBankInfoWhereId but returns only the bank
            // names.
            string sql = "select b.bankName from payJoinbank j join paybankinfo b on b.id=j.bankid where j.payid=@payid order by b.bankSort";
            SqlParameter[] spm = new SqlParameter[] {
            new SqlParameter("@payid",payid)
            };
            return Helper.Read_All_Data(sql, spm);
        }
    }
}
