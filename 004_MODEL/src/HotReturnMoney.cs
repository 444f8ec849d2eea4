namespace MODEL
{
    /// <summary>
    /// One tier of a loss-based offer. A loss between min and max earns money, and stort sets the
    /// order of the tiers.
    /// </summary>
    public class HotReturnMoney
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 对应优惠类适排序
        /// </summary>
        public int fatherid { get; set; }
        /// <summary>
        /// 第几个梯度显示第几个档次，优惠档次排序
        /// </summary>
        public int stort { get; set; }
        /// <summary>
        /// 当前档次首日优惠最小亏损额度
        /// </summary>
        public int min { get; set; }
        /// <summary>
        /// 当前档次首日优惠最大亏损额度
        /// </summary>
        public int max { get; set; }
        /// <summary>
        /// 优惠的钱数
        /// </summary>
        public int money { get; set; }
        /// <summary>
        /// 保留体验金状态
        /// </summary>
        public int exp1 { get; set; }
        /// <summary>
        /// 体验金条件A返回优惠名额
        /// </summary>
        public string exp2 { get; set; }
        /// <summary>
        /// 体验金条件B返回优惠名额
        /// </summary>
        public string exp3 { get; set; }
    }
}
