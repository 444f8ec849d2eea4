namespace MODEL
{
    /// <summary>
    /// One IP address that is blocked from registering. The text is stored as it was entered.
    /// </summary>
    public class Ban_ip
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 禁止注册IP
        /// </summary>
        public string Ip { get; set; }
    }
}
