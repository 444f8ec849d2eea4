/*
 * Per-user bet totals: the three Sum values are strings, while BetCount is an int.
 */
namespace MODEL
{
    public class BetTongJi
    {
        public string SumNetAmount { get; set; }
        public string SumBetAmount { get; set; }
        public string SumValidBetAmount { get; set; }
        public int BetCount { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// 会员占成
        /// </summary>
        public string UserNameT { get; set; }
       

    }
}
