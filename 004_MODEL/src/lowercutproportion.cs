namespace MODEL
{
    /// <summary>
    /// Rebate rates set for one lower-level agent. fs_type uses the same 0 for daily and 1 for
    /// monthly as cutproportion.fstype.
    /// </summary>
    public class lowercutproportion
    {
        /// <summary>
        /// 自增主键ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 视讯返点比例
        /// </summary>
        public decimal fs_live { get; set; }
        /// <summary>
        /// 捕鱼返点比例
        /// </summary>
        public decimal fs_game { get; set; }
        /// <summary>
        /// 电子返点比例
        /// </summary>
        public decimal fs_fish { get; set; }
        /// <summary>
        /// 体育返点比例
        /// </summary>
        public decimal fs_sport { get; set; }
        /// <summary>
        /// 棋牌返点比例
        /// </summary>
        public decimal fs_chess { get; set; }
        /// <summary>
        /// 彩票游戏
        /// </summary>
        public decimal fs_lottery { get; set; }
        /// <summary>
        /// 六合彩游戏返点比例
        /// </summary>
        public decimal fs_sixlottery { get; set; }
        /// <summary>
        /// 所属代理
        /// </summary>
        public string username { get; set; }
        /// <summary>
        /// 佣金所属种类0-可设置日工资，1-可设置月工资
        /// </summary>
        public int fs_type { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool is_open { get; set; }
    }
}
