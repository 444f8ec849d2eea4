using System;

namespace MODEL
{
    /// <summary>
    /// A sub-agent entry. Status false hides it from display.
    /// </summary>
    public class Subagent
    {
        /// <summary>
        /// 自增ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 添加人账户
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 状态 true启用false关闭显示
        /// </summary>
        public bool Status { get; set; }
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime Inputtime { get; set; }
    }
}
