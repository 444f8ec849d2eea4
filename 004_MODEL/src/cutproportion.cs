namespace MODEL
{
    /// <summary>
    /// Rebate rates per agent grade, held as decimal to keep exact fractions. fstype chooses daily
    /// pay (0) or monthly pay (1). Is_default marks the fallback rates.
    /// </summary>
    public class cutproportion
    {
       /// <summary>
       /// 自增主键ID
       /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 游戏返点比例所属代理
        /// </summary>
        public string grade { get; set; }
        /// <summary>
        /// 六合彩返点比例
        /// </summary>
        public decimal fs_sixlottery { get; set; }
        /// <summary>
        /// 视讯返点比例
        /// </summary>
        public decimal fs_live { get; set; }
        /// <summary>
        /// 捕鱼返点比例
        /// </summary>
        public decimal fs_game { get; set; }
        /// <summary>
        /// 体育返点比例
        /// </summary>
        public decimal fs_sport { get; set; }
        /// <summary>
        /// 彩票返点比例
        /// </summary>
        public decimal fs_lottery { get; set; }
        /// <summary>
        /// 电子返点比例
        /// </summary>
        public decimal fs_fish { get; set; }
        /// <summary>
        /// 棋牌返点比例
        /// </summary>
        public decimal fs_chess { get; set; }
        /// <summary>
        /// 总代理类型
        /// </summary>
        public int usertype { get; set; }
        /// <summary>
        /// 代理类型0-可设置日工资，1-可设置月工资
        /// </summary>
        public int fstype { get; set; }
        /// <summary>
        /// 默认佣金比例
        /// </summary>
        public bool Is_default { get; set; }

    }
}
