/*
 * Page record with id, pagename and pageurl, plus the navigation entry it belongs to.
 */
namespace MODEL
{
    public class JurisPageInfo
    {
        public int id { get; set; }
        public string pagename { get; set; }
        public string pageurl { get; set; }

        /// <summary>
        /// 该对象与导航栏对象对应的ID
        /// </summary>
        public int naviid { get; set; }
        /// <summary>
        /// 菜单栏名称（对应JurisNaviInfo表）
        /// </summary>
        public string navitext { get; set; }
    }
}
