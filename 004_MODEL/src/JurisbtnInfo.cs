/*
 * Same fields as PagebtnInfo, except pageid here is a string.
 */
namespace MODEL
{
    public class JurisbtnInfo
    {
        public int id { get; set; }
        public string pageid { get; set; }
        public string btnname { get; set; }
        public bool isEnable { get; set; }
    }
}
