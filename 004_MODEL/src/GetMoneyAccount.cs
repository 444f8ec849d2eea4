namespace MODEL
{
    /// <summary>
    /// A withdrawal account belonging to one user. exp1 to exp5 are spare text columns.
    /// </summary>
    public class GetMoneyAccount
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 账户名 
        /// </summary>
        public string username { get; set; }
        /// <summary>
        /// 种类
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// 类型名
        /// </summary>
        public string typeName { get; set; }
        /// <summary>
        /// 账号
        /// </summary>
        public string account { get; set; }
        public string exp1 { get; set; }
        public string exp2 { get; set; }
        public string exp3 { get; set; }
        public string exp4 { get; set; }
        public string exp5 { get; set; }
    }
}
