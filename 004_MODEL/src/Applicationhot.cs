using System;

namespace MODEL
{
    /// <summary>
    /// One claim on a promotion. Hotid points at the Hot row, and Hottype is 1 for deposit offers,
    /// 2 for loss offers and 3 for other offers.
    /// </summary>
    public class Applicationhot
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 对应活动ID
        /// </summary>
        public int Hotid { get; set; }
        /// <summary>
        /// 活动类型：1.存款优惠  2.亏损优惠 3.其他优惠
        /// </summary>
        public int Hottype { get; set; }
        /// <summary>
        /// 活动名称
        /// </summary>
        public string Hottypename { get; set; }
        /// <summary>
        /// 活动备注
        /// </summary>
        public string HotRem { get; set; }
        /// <summary>
        /// 申请账户名满足领取条件
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 申请者真实姓名
        /// </summary>
        public string Myname { get; set; }
        /// <summary>
        /// 申请者电话
        /// </summary>
        public string Myphone { get; set; }
        /// <summary>
        /// 注册IP
        /// </summary>
        public string Regip { get; set; }
        /// <summary>
        /// 注册时间
        /// </summary>
        public DateTime Regdatetime { get; set; }
        /// <summary>
        /// 最后一次登陆的IP
        /// </summary>
        public string Loginip { get; set; }
        /// <summary>
        /// 申请者省市
        /// </summary>
        public string Mybankaddress { get; set; }
        /// <summary>
        /// 申请的彩金冻结的钱
        /// </summary>
        public int Mymoney { get; set; }
        /// <summary>
        /// 领取额度
        /// </summary>
        public int Applicationmoney { get; set; }
        /// <summary>
        /// 申请时间
        /// </summary>
        public DateTime Applicationtime { get; set; }
        /// <summary>
        /// 状态：0.申请中 1.已经处理 2.拒绝处理
        /// </summary>
        public int ApplicationStatus { get; set; }
        /// <summary>
        /// 活动累计存款
        /// </summary>
        public string ApplicationEXP1 { get; set; }
        /// <summary>
        /// 活动累计取款
        /// </summary>
        public string ApplicationEXP2 { get; set; }
        /// <summary>
        /// 活动累计打码量
        /// </summary>
        public string ApplicationEXP3 { get; set; }
        /// <summary>
        /// 活动累计投注
        /// </summary>
        public string ApplicationEXP4 { get; set; }
        /// <summary>
        /// 活动累计输赢A-B
        /// </summary>
        public string ApplicationEXP5 { get; set; }
        /// <summary>
        /// 活动A累计存款
        /// </summary>
        public int ApplicationEXP6 { get; set; }
        /// <summary>
        /// 活动A累计取款
        /// </summary>
        public int ApplicationEXP7 { get; set; }
        /// <summary>
        /// 活动A累计输赢
        /// </summary>
        public int ApplicationEXP8 { get; set; }
        /// <summary>
        /// 活动A累计打码量
        /// </summary>
        public int ApplicationEXP9 { get; set; }
        /// <summary>
        /// 活动A最后一次领取时间
        /// </summary>
        public DateTime ApplicationEXP10 { get; set; }

    }
}
