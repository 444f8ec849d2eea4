using System;

namespace MODEL
{
    /// <summary>
    /// One wallet transfer. NewMoney minus OldMoney is the amount moved, for example 100 minus 80
    /// gives 20. IsComplete false means the transfer did not finish.
    /// </summary>
    public class ConvertRecord
    {
        /// <summary>
        /// 转帐记录表  自增ID
        /// </summary>
        public int Id { get; set; }
        public string UserName { get; set; }
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 转帐类型
        /// </summary>
        public string ConvertType { get; set; }
        public bool IsComplete { get; set; }
        public float ConvertMoney { get; set; }
        /// <summary>
        /// 转帐之前的余额
        /// </summary>
        public float OldMoney { get; set; }
        /// <summary>
        /// 转帐后的余额
        /// </summary>
        public float NewMoney { get; set; }
        /// <summary>
        /// 转帐备注
        /// </summary>
        public string ConvertText { get; set; }
        /// <summary>
        /// 转帐平台会被独作为注单编号使之
        /// </summary>
        public string OrderNumber { get; set; }
        /// <summary>
        /// 屯账中关联的api_mainname 游戏平台的主要名字简写
        /// </summary>
        public string GameCode { get; set; }



    }
}
