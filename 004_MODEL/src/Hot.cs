using System;

namespace MODEL
{
    /// <summary>
    /// One promotion. Status is the text "0" when the promotion is withdrawn and "1" when it is
    /// open, not a number. CSId picks the type of claim condition.
    /// </summary>
    public class Hot
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 对应类型排序
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 类型名
        /// </summary>
        public string TypeName { get; set; }
        /// <summary>
        /// 移动端图片
        /// </summary>
        public string Mobileimg { get; set; }
        /// <summary>
        /// 移动端活动详情
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// P端图片
        /// </summary>
        public string Pcimg { get; set; }
        /// <summary>
        /// P端活动详情
        /// </summary>
        public string Pc { get; set; }
        /// <summary>
        /// 申请状态：0撤下，1开放
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 活动标题名字
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 活动时间
        /// </summary>
        public string Hottime { get; set; }
        /// <summary>
        /// 直冲彩金额
        /// </summary>
        public int ZCmoney { get; set; }
        /// <summary>
        /// 领取条件类型ID
        /// </summary>
        public int CSId { get; set; }
    }
}
