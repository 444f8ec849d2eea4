namespace MODEL
{
    /// <summary>
    /// Settings for one payment provider. payKey holds its secret key, so this row should not be
    /// sent out to pages.
    /// </summary>
    public class payinfo
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 是否开启（1:开启，0:关闭）
        /// </summary>
        public int isEnable { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string payName { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        public string payCode { get; set; }
        /// <summary>
        /// 秘钥
        /// </summary>
        public string payKey { get; set; }
        /// <summary>
        /// 自定义域名URL链接
        /// </summary>
        public string payUrl { get; set; }
        /// <summary>
        /// 商户号
        /// </summary>
        public string singleNumber { get; set; }
        /// <summary>
        /// 同步回调地址	
        /// </summary>
        public string returnUrl { get; set; }
        /// <summary>
        /// 异步回调地址
        /// </summary>
        public string notifyUrl { get; set; }
        /// <summary>
        /// 支付通道
        /// </summary>
        public string payPort { get; set; }
        /// <summary>
        /// 支持的支付银行	
        /// </summary>
        public string payBanks { get; set; }
    }
}
