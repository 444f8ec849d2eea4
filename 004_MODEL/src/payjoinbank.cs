namespace MODEL
{
    /// <summary>
    /// Links a payment provider to a bank. bankcode is an int copy kept to make joins easier.
    /// </summary>
    public class payjoinbank
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 支付表ID 
        /// </summary>
        public int payid { get; set; }
        /// <summary>
        /// 支付银行表ID 
        /// </summary>
        public int bankid { get; set; }
        /// <summary>
        /// 主要是id值对应的bankcode  方便查建立的联表
        /// </summary>
        public int bankcode { get; set; }

        /// <summary>
        /// 第三方银行通道
        /// </summary>
        public string port { get; set; }
    }
}
