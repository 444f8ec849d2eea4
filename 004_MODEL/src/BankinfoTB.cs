namespace MODEL
{
    /// <summary>
    /// One bank entry. Status is an int flag for enabled rather than a bool, so any nonzero value
    /// needs an agreed meaning.
    /// </summary>
    public class BankinfoTB
    {
        /// <summary>
        /// 自增ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 银行类型簡碼
        /// </summary>
        public string Banktype { get; set; }
        /// <summary>
        /// 银行ID编码
        /// </summary>
        public string Bankid { get; set; }
        /// <summary>
        /// 银行的名称
        /// </summary>
        public string Bankinfo { get; set; }
        /// <summary>
        /// 预留不用
        /// </summary>
        public string BankExinfo { get; set; }
        /// <summary>
        /// 是否开启
        /// </summary>
        public int Status { get; set; }
    }
}
