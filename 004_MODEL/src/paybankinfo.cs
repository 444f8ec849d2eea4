namespace MODEL
{
    /// <summary>
    /// A bank or channel offered by a payment provider. payid links it to payinfo. isEnable is 1
    /// for open and 0 for closed.
    /// </summary>
    public class paybankinfo
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 第三方表ID
        /// </summary>
        public int payid { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int bankSort { get; set; }
        /// <summary>
        /// 是否开启（1:开启，0:关闭）
        /// </summary>
        public int isEnable { get; set; }
        /// <summary>
        /// 第三方银行名称
        /// </summary>
        public string bankName { get; set; }
        /// <summary>
        /// 第三方银行图片
        /// </summary>
        public string bankImg { get; set; }
        /// <summary>
        /// 第三方银行编码
        /// </summary>
        public string bankCode { get; set; }
        /// <summary>
        /// 存款类型 1是微信2是支付宝
        /// </summary>
        public int bankType { get; set; }
        /// <summary>
        /// 第三方银行通道
        /// </summary>
        public string port { get; set; }
    }
}
