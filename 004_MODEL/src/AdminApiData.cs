using System;

namespace MODEL
{
    /// <summary>
    /// One wager row as stored for the admin side. The money fields are float, so sums of many rows
    /// can drift by small fractions.
    /// </summary>
    public class AdminApiData
    {


        /// <summary>
        /// 自增主键
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 注单唯一码 
        /// </summary>
        public string BillNo { get; set; }
        /// <summary>
        /// 下注账户
        /// </summary>
        public string PlayerName { get; set; }
        /// <summary>
        /// 玩家输赢金额 
        /// </summary>
        public float NetAmount { get; set; }
        /// <summary>
        /// 下注时间 
        /// </summary>
        public DateTime BetTime { get; set; }
        /// <summary>
        /// 游戏类型 
        /// </summary>
        public string GameType { get; set; }
        /// <summary>
        /// 投注金额 
        /// </summary>
        public float BetAmount { get; set; }
        /// <summary>
        /// 有效金额 
        /// </summary>
        public float ValidBetAmount { get; set; }
        /// <summary>
        /// 平台类型 
        /// </summary>
        public string PlatformType { get; set; }
        /// <summary>
        /// 自身账户名称 
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 厅主备注 再开关先保留 
        /// </summary>
        public bool ReFlag { get; set; }
        /// <summary>
        /// 对应游戏前台配置表游戏 账单编号 
        /// </summary>
        public Int16 Game { get; set; }
        /// <summary>
        /// CQ注单区分电子游艺和捕鱼游戏 
        /// </summary>
        public Int16 ReGameType { get; set; }
        /// <summary>
        /// 注单详细信息 
        /// </summary>
        public string BetContent { get; set; }
        /// <summary>
        /// 代理名称 
        /// </summary>
        public string UserNameT { get; set; }


        /// <summary>
        /// 是否派出  0：待派彩 1：赢 2：输 3:赢一半 4.输一半 5退回本金 其他 综合盘游戏结果
        /// </summary>
        public int Status { get; set; }  //是否派出  0：待派彩 1：赢 2：输 3:赢一半 4.输一半 5退回本金 其他 综合盘游戏结果


    }
}
