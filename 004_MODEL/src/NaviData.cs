/*
 * Navigation entry: an integer id and its naviname.
 */
namespace MODEL
{
    public class NaviData
    {
        public int id { get; set; }
        public string naviname { get; set; }
    }
}
