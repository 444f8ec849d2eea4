using System;

namespace MODEL
{
    /// <summary>
    /// One back-office login account. jurisid links it to a JurisRoleInfo row, which decides the
    /// pages it can see.
    /// </summary>
    public class AdminTable
    { 
        /// <summary>
        /// 自增ID
        /// </summary>
        public int id { get;set;}
        /// <summary>
        /// 权限角色id
        /// </summary>
        public int jurisid { get; set; }
        /// <summary>
        /// 账户名
        /// </summary>
        public string Administrator { get; set;}
        /// <summary>
        /// 账户密码
        /// </summary>
        public string Password { get; set;}
        /// <summary>
        /// 账户登录错误次数
        /// </summary>
        public int ErrorTimes { get;set;}
        /// <summary>
        /// 最后登陆错误时间
        /// </summary>
        public DateTime LastErrorDateTime { get; set;}

    }
}
