namespace MODEL
{
    /// <summary>
    /// The name of a promotion category.
    /// </summary>
    public class HotType
    {
        /// <summary>
        /// 自增ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 优惠活动名称
        /// </summary>
        public string Name { get; set; }
    }
}
