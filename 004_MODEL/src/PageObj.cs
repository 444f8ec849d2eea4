/*
 * Integer holder for paging: index, up, down and last page numbers, plus list count.
 */
namespace MODEL
{
    public class PageObj
    {
        public int PageIndexNum { get; set; }
        public int PageUpNum { get; set; }
        public int PageDownNum { get; set; }
        public int PageLastNum { get; set; }
        public int ListCountNum { get; set; }
    }
}
