using System;

namespace MODEL
{
    /// <summary>
    /// One money movement. Moneynum is a whole-number int, while usdtAmount is a decimal.
    /// </summary>
    public class Moneydata
    {
        public enum MoneyType
        {
            线上存款=1,
            线上汇款,
            线上取款,
            游戏返水,
            优惠活动,
            其它情况,
            /// <summary>
            /// 抢红包 takes the value 7 in the count that starts at 线上存款 as 1.
            /// </summary>
            抢红包
        }
        /// <summary>
        /// 自增主键
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 账户名
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 存款的金额
        /// </summary>
        public int Moneynum { get; set; }
        /// <summary>
        /// 存款类型： 1：线上存款 2：线上汇款 3：线上取款 4：游戏返水 5：优惠活动 6: 其它情况
        /// </summary>
        public Int16 Moneytype { get; set; }
        /// <summary>
        /// 账单的多虑烈子号规律：存取币简称+yymmdd+类型（1为存款2为取款）+两位随机数
        /// </summary>
        public string Billno { get; set; }
        /// <summary>
        /// (1:成功 2失败 3处理中0未处理)
        /// </summary>
        public Int16 Moneystatus { get; set; }
        /// <summary>
        /// 账单申请时间
        /// </summary>
        public DateTime Inputtime { get; set; }
        /// <summary>
        /// 账单备注 转账失败的原因
        /// </summary>
        public string Beizhu { get; set; }
        /// <summary>
        /// 第三方usdt存款金额
        /// </summary>
        public decimal usdtAmount { get; set; }
        /// <summary>
        /// 线上存款支付平台编号
        /// </summary>
        public int Payid { get; set; }
        /// <summary>
        /// 银行编码
        /// </summary>
        public string Bankcode { get; set; }
        /// <summary>
        /// 账户银行编码
        /// </summary>
        public string PayBankCode { get; set; }
        /// <summary>
        /// 账户银行IP
        /// </summary>
        public string Ip { get; set; }
        /// <summary>
        /// 账户银行名字
        /// </summary>
        public string PayBankName { get; set; }
    }
}
