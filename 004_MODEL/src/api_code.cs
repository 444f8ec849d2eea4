using System;

namespace MODEL
{
    /// <summary>
    /// One game platform row. api_mainname is the short name that ConvertRecord.GameCode refers to.
    /// </summary>
    public class api_code
    {
        /// <summary>
        /// 游戏平台对应ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 游戏平台名称简码
        /// </summary>
        public string api_name { get; set; }
        /// <summary>
        /// 游戏平台是中文名称
        /// </summary>
        public string api_title { get; set; }
        /// <summary>
        /// 游戏平台分成比例
        /// </summary>
        public decimal api_money { get; set; }
        /// <summary>
        /// 游戏平台是否开启状态
        /// </summary>
        public bool is_open { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime api_createtime { get; set; }
        /// <summary>
        /// 变更时间
        /// </summary>
        public DateTime api_updatetime { get; set; }
        /// <summary>
        /// 预留暂时无效
        /// </summary>
        public int api_reserve { get; set; }


        /// <summary>
        /// The fields from here on have no inline notes. ifhot and ifnew are independent flags, so
        /// one platform can be both hot and new.
        /// </summary>
        public string plattype { get; set; }


        public bool ifhot { get; set; }
        public bool ifnew { get; set; }
        public bool ifexist { get; set; }
        public string api_mainname { get; set; }

        public string game_lang { get; set; }

    }
}
