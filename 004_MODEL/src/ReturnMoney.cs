using System;

namespace MODEL
{
    /// <summary>
    /// One rebate tier. Rows that share the same Type form one plan, and Sorting orders the tiers
    /// within that plan.
    /// </summary>
    public class ReturnMoney
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// KY盈利方返水范围左边 （盈利-左=金额）
        /// </summary>
        public int ProfitLossStart { get; set; }
        /// <summary>
        /// KY盈利方返水范围右边（盈利右=范围）
        /// </summary>
        public int ProfitLossEnd { get; set; }
        /// <summary>
        /// KY盈利方返返水比（返水比例）
        /// </summary>
        public int Rofit { get; set; }
        /// <summary>
        /// KY亏损方返水比例（返水比例）
        /// </summary>
        public int Loss { get; set; }
        /// <summary>
        /// 返水方案储存，相同Type为一个返水方案
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 在方案里决定返水档次排序
        /// </summary>
        public int Sorting { get; set; }
    }
}
