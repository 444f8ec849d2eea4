/*
 * Checks DAL.PageObj page arithmetic and DAL.ModelHandler's conversion of a model list into a
 * DataTable.
 */
using Xunit;

namespace Casino.Tests
{
    public class PagingTests
    {
        [Fact]
        public void Paging_rounds_the_last_page_up_and_points_out_of_range_links_at_page_one()
        {
            // With 10 per page, page 2 of 25 rows, the last page is 25 / 10 = 2.5 rounded up to 3,
            // linking back to 1 and on to 3.
            var p = new DAL.PageObj().Get_Page_Num(10, 2, 25);
            Assert.Equal(3, p.PageLastNum);
            Assert.Equal(1, p.PageUpNum);
            Assert.Equal(3, p.PageDownNum);

            // Page 9 lies beyond the 3 pages, so both links point at page 1.
            var beyond = new DAL.PageObj().Get_Page_Num(10, 9, 25);
            Assert.Equal(1, beyond.PageUpNum);
            Assert.Equal(1, beyond.PageDownNum);

            // Exactly 10 rows make one page, not two.
            var single = new DAL.PageObj().Get_Page_Num(10, 1, 10);
            Assert.Equal(1, single.PageLastNum);
        }

        public class NullableRow { public int? N { get; set; } }

        [Fact]
        public void Model_list_with_a_nullable_property_fills_a_table()
        {
            // DataColumn cannot hold Nullable<int>, so the column is expected as int, and the
            // second row has N left null.
            var table = DAL.ModelHandler<NullableRow>.FillDataTable(new System.Collections.Generic.List<NullableRow> { new NullableRow { N = 1 }, new NullableRow() });
            Assert.Equal(typeof(int), table.Columns["N"].DataType);
            Assert.Equal(2, table.Rows.Count);
        }
    }
}
