namespace MODEL
{
    /// <summary>
    /// One switch per platform, keyed by property name. Adding a platform means adding a property
    /// here, because nothing iterates a list of platforms.
    /// </summary>
    public class Api_Code_IsOpen
    {
        /// <summary>
        /// 游戏平台AG是否允许开启
        /// </summary>
        public bool AG { get; set; }
        /// <summary>
        /// 游戏平台BB是否允许开启
        /// </summary>
        public bool BB { get; set; }
        /// <summary>
        /// 游戏平台HC是否允许开启
        /// </summary>
        public bool HC { get; set; }
        /// <summary>
        /// 游戏平台AB是否允许开启
        /// </summary>
        public bool AB { get; set; }
        /// <summary>
        /// 游戏平台MG是否允许开启
        /// </summary>
        public bool MG { get; set; }
        /// <summary>
        /// 游戏平台PT是否允许开启
        /// </summary>
        public bool PT { get; set; }
        /// <summary>
        /// 游戏平台IBC是否允许开启
        /// </summary>
        public bool IBC { get; set; }
        /// <summary>
        /// 游戏平台TTG是否允许开启
        /// </summary>
        public bool TTG { get; set; }
        /// <summary>
        /// 游戏平台OG是否允许开启
        /// </summary>
        public bool OG { get; set; }
        /// <summary>
        /// 游戏平台CG是否允许开启
        /// </summary>
        public bool CG { get; set; }
        /// <summary>
        /// 游戏平台YC是否允许开启
        /// </summary>
        public bool YC { get; set; }
        /// <summary>
        /// 游戏平台EG是否允许开启
        /// </summary>
        public bool EG { get; set; }
        /// <summary>
        /// 游戏平台IG是否允许开启
        /// </summary>
        public bool IG { get; set; }
        /// <summary>
        /// 游戏平台BG是否允许开启
        /// </summary>
        public bool BG { get; set; }
        /// <summary>
        /// 游戏平台SA是否允许开启
        /// </summary>
        public bool SA { get; set; }
        /// <summary>
        /// 游戏平台DT是否允许开启
        /// </summary>
        public bool DT { get; set; }
        /// <summary>
        /// 游戏平台SS是否允许开启
        /// </summary>
        public bool SS { get; set; }
        /// <summary>
        /// 游戏平台BS是否允许开启
        /// </summary>
        public bool BS { get; set; }
        /// <summary>
        /// 游戏平台PNG是否允许开启
        /// </summary>
        public bool PNG { get; set; }
        /// <summary>
        /// 游戏平台MW是否允许开启
        /// </summary>
        public bool MW { get; set; }
        /// <summary>
        /// 游戏平台SW是否允许开启
        /// </summary>
        public bool SW { get; set; }
        /// <summary>
        /// 游戏平台SunBet是否允许开启
        /// </summary>
        public bool SunBet { get; set; }
        /// <summary>
        /// 游戏平台VR是否允许开启
        /// </summary>
        public bool VR { get; set; }
        /// <summary>
        /// 游戏平台PP是否允许开启
        /// </summary>
        public bool PP { get; set; }
        /// <summary>
        /// 游戏平台CQ9是否允许开启
        /// </summary>
        public bool CQ9 { get; set; }
        /// <summary>
        /// 游戏平台OPUS是否允许开启
        /// </summary>
        public bool OPUS { get; set; }
        /// <summary>
        /// 游戏平台EBET是否允许开启
        /// </summary>
        public bool EBET { get; set; }
        /// <summary>
        /// 游戏平台DG是否允许开启
        /// </summary>
        public bool DG { get; set; }
        /// <summary>
        /// 游戏平台LB是否允许开启
        /// </summary>
        public bool LB { get; set; }
        /// <summary>
        /// 游戏平台PG是否允许开启
        /// </summary>
        public bool PG { get; set; }
        /// <summary>
        /// 游戏平台KY是否允许开启
        /// </summary>
        public bool KY { get; set; }
        /// <summary>
        /// 游戏平台NB是否允许开启
        /// </summary>
        public bool NB { get; set; }
        /// <summary>
        /// 游戏平台GT是否允许开启
        /// </summary>
        public bool GT { get; set; }
        /// <summary>
        /// 游戏平台GG是否允许开启
        /// </summary>
        public bool GG { get; set; }
        /// <summary>
        /// 游戏平台UG是否允许开启
        /// </summary>
        public bool UG { get; set; }
        /// <summary>
        /// 游戏平台MT是否允许开启
        /// </summary>
        public bool MT { get; set; }
        /// <summary>
        /// 游戏平台IM是否允许开启
        /// </summary>
        public bool IM { get; set; }
    }
}
