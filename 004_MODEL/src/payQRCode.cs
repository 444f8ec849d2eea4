namespace MODEL
{
    /// <summary>
    /// A payment QR code or link. status is 1 when active, and type holds "1" or "2" as text.
    /// </summary>
    public class payQRCode
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 二维码名
        /// </summary>
        public string payname { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string img { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string rem { get; set; }
        /// <summary>
        /// 状态：是否启用0失效1启用
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int sorting { get; set; }
        /// <summary>
        /// 支付形式二维码还是链接1或2
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 公司入账账户查看显示
        /// </summary>
        public string typeName { get; set; }
    }
}
