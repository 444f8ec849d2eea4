/*
 * Works out the navigation numbers for a paged list from a row count, a page size and the current
 * page.
 */
namespace DAL
{
    /// <summary>
    /// 分页用数据访问层
    /// </summary>
    public class PageObj
    {
        /// <summary>
        /// 根据条数获取分页数据
        /// </summary>
        /// <param name="pagesize">每页数</param>
        /// <param name="nowpagenum">当前页码数</param>
        /// <param name="listcountnum">条数</param>
        /// <returns></returns>
        public MODEL.PageObj Get_Page_Num(int pagesize, int nowpagenum, int listcountnum)
        {
            MODEL.PageObj p = new MODEL.PageObj() { ListCountNum = listcountnum, PageIndexNum = 1 };
            if (p.ListCountNum > pagesize)
            {
                // Rounds up: 25 rows at 10 a page give 25/10 = 2, and the remainder 5 adds one,
                // for 3 pages. A page size of 0 with rows present throws DivideByZeroException.
                p.PageLastNum = p.ListCountNum / pagesize;
                if (p.ListCountNum % pagesize > 0)
                {
                    p.PageLastNum++;
                }
                // The previous page is 1 for the first page or for any page out of range.
                if (nowpagenum <= 1 || nowpagenum > p.PageLastNum)
                {
                    p.PageUpNum = 1;
                }
                else
                {
                    p.PageUpNum = nowpagenum - 1;
                }
                // The next page falls back to 1 on or past the last page, so page 3 of 3 points to
                // page 1.
                if (nowpagenum >= p.PageLastNum || nowpagenum < 1)
                {

                    p.PageDownNum = 1;
                }
                else
                {
                    p.PageDownNum = nowpagenum + 1;
                }
            }
            else
            {
                p.PageDownNum = 1;
                p.PageLastNum = 1;
                p.PageUpNum = 1;
            }
            return p;
        }
    }
}
