using System;

namespace MODEL
{
    /// <summary>
    /// One activity log line. Types holds a LogType value stored as an Int16.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 日志内容
        /// </summary>
        public string Logcontent { get; set; }
        /// <summary>
        /// 日志时间
        /// </summary>
        public DateTime Updatetime { get; set; }
        /// <summary>
        /// 日志类型
        /// </summary>
        public Int16 Types { get; set; }

        /// <summary>
        /// 会员帐号操作 is 1 and each later member counts up by one, ending at 后台手动操作 as 9. Reordering
        /// the members changes the stored numbers.
        /// </summary>
        public enum LogType
        {
            会员帐号操作 = 1,   //会员帐号
            会员真人相关,       //真人
            会员财务相关,       //存款
            后台财务相关,       //存款
            后台操作会员,        //会员帐号
            后台真人相关,        //电游
            后台登陆退出,        //登陆退出
            系统定时任务,
            后台手动操作
        }
    }
}
