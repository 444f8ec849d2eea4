namespace MODEL
{
    /// <summary>
    /// Site addresses and images. ifdefault marks the row that is currently in use.
    /// </summary>
    public class DefaultUrlInfo
    {
        /// <summary>
        /// 自增ID 
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// pc端图片
        /// </summary>
        public string pcimg { get; set; }
        /// <summary>
        /// 移动段图片路径地址
        /// </summary>
        public string phoneimg { get; set; }
        /// <summary>
        /// pc端站点地址 可以修改
        /// </summary>
        public string pcurl { get; set; }
        /// <summary>
        /// 移动站点地址
        /// </summary>
        public string phoneurl { get; set; }
        /// <summary>
        /// 是否正在使用
        /// </summary>
        public bool ifdefault { get; set; }
    }
}
