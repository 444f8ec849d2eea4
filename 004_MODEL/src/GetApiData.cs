using System;

namespace MODEL
{
    /// <summary>
    /// Wager record fetched from a platform. Its fields mirror AdminApiData but use short in place
    /// of Int16, which is the same type.
    /// </summary>
    public class GetApiData
    {
        public GetApiData()
        {
        }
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
        public short Game { get; set; }
        /// <summary>
        /// CQ注单区分电子游艺和捕鱼游戏 
        /// </summary>
        public short ReGameType { get; set; }
        /// <summary>
        /// 注单详细信息 
        /// </summary>
        public string BetContent { get; set; }
        /// <summary>
        /// 是否派彩  0：待派彩 1：赢 2：输 3:赢一半 4.输一半 5退回本金 其他 综合盘游戏结果
        /// </summary>
        public int status { get; set; }



        /// <summary>
        /// Main game platform codes. AG is 1, BBIN is 2, and the values count up to IM at 21. TTG
        /// restarts the count at 99, so MW is 100 and so on up to MT at 114.
        /// </summary>
        public enum GameBigName
        {
            AG = 1,
            BBIN,
            MG,
            PT,
            QP,
            AB,
            EB,
            OG,
            IBC,
            SA,
            SS,
            SB,
            YC,
            GD,
            BG,
            PP,
            CQ,
            KY,
            VR,
            EG,
            IM,

            //游戏对接
            TTG = 99,
            MW,
            PNG,
            SW,
            BS,
            HC,
            CG,
            IG,
            DT,
            DG,
            LB,
            PG,
            GT,
            GG,
            UG,
            MT,
            所有游戏,
        }
    }
}
