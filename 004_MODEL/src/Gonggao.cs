namespace MODEL
{
    /// <summary>
    /// Notice text. The Id is a short, so its values stop at 32767.
    /// </summary>
    public class Gonggao
    {
        /// <summary>
        /// 自增ID
        /// </summary>
        public short Id { get; set; }
        /// <summary>
        /// 公告S公告
        /// </summary>
        public string Ggcontent { get; set; }
    }
}
