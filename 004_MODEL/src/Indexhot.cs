namespace MODEL
{
    /// <summary>
    /// Home page banner. Show is 1 when the banner is listed and 2 when it is taken down.
    /// </summary>
    public class Indexhot
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string Image { get; set; }
        /// <summary>
        /// 1上架 2下架 
        /// </summary>
        public int Show { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Rem { get; set; }
    }
}
