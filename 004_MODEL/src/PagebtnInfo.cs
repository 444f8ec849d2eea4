/*
 * Button entry for a page, found by integer pageid, with an isEnable flag.
 */
namespace MODEL
{
    public class PagebtnInfo
    {  
        public int id { get; set; }
        public int pageid { get; set; }
        public string btnname { get; set; }
        public bool isEnable { get; set; }
    }
}
