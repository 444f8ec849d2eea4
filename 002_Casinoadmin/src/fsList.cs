/*
 * Plain data holder for one member's rebate figures: username and display name, a bet count, and
 * per-category bet totals, rebate amounts and turnover for seven game categories, plus a grade id.
 * It has no behaviour of its own.
 */
using BLL;
using MODEL;

namespace Casino.admin
{
    public class fsList
    {
        public string username { get; set; }

        public string myname { get; set; }

        /// <summary>
        /// Held as a string, unlike the decimal sums below.
        /// </summary>
        public string betcount { get; set; }
        public decimal zrbetsum { get; set; }//真人下注
        public decimal cpbetsum { get; set; }//彩票下注
        public decimal dzbetsum { get; set; }//电竞下注
        public decimal tybetsum { get; set; }//体育下注
        public decimal qpbetsum { get; set; }//棋牌下注
        public decimal bybetsum { get; set; }//捕鱼下注
        public decimal lhcbetsum { get; set; }//六合彩下注


        public decimal zrwinsum { get; set; } //真人返水
        public decimal cpwinsum { get; set; } //彩票返水
        public decimal dzwinsum { get; set; } //电竞返水
        public decimal tywinsum { get; set; } //体育返水
        public decimal qpwinsum { get; set; } //棋牌返水
        public decimal bywinsum { get; set; } //捕鱼返水
        public decimal lhcwinsum { get; set; } //六合彩返水

        public decimal zrvalisum { get; set; } //真人流水
        public decimal cpvalisum { get; set; } //彩票流水
        public decimal dzvalisum { get; set; } //电竞流水
        public decimal tyvalisum { get; set; } //体育流水
        public decimal qpvalisum { get; set; } //棋牌流水
        public decimal byvalisum { get; set; } //捕鱼 流水
        public decimal lhcvalisum { get; set; } //六合彩流水

        public int ptgradeid { get; set; }
    }
}
