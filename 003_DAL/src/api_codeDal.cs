/*
 * Lists and edits rows of api_code, where ifexist=1 marks live rows and api_reserve sets the
 * display order. Static methods pass SQL to Helper. Listing methods sort by api_reserve or
 * api_Name, and AddApi places a new row after the current highest api_reserve. ShamDelete hides a
 * row by clearing ifexist, and apisort swaps api_reserve with the nearest live neighbour to move a
 * row one place up or down.
 */
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class Api_CodeDal
    {
        /// <summary>
        /// 获取所有api
        /// </summary>
        public static DataTable GetAllApi()
        {
            string sql = "select * from api_code  where ifexist=1  order by(api_reserve) asc";
            
            return Helper.Read_All_Data(sql);
        }

        /// <summary>
        /// Same as GetAllApi, but keeps only rows with is_open=1.
        /// </summary>
        public static DataTable GetAllApi1()
        {
            string sql = "select * from api_code  where ifexist=1 and is_open=1 order by(api_reserve) asc";

            return Helper.Read_All_Data(sql);
        }

        /// <summary>
        /// Returns true only when Read_All_Data gives null for this api_name. Any non-null table,
        /// even an empty one, returns false.
        /// </summary>
        public static bool SelectPlat(string plat)
        {
            SqlParameter[] sp = new SqlParameter[]
            {
              new SqlParameter("@api_name",plat)
            };
            return Helper.Read_All_Data("select * from api_code  where api_name=@api_name",sp) == null ? true : false;
        }

        /// <summary>
        /// Appends an api_reserve ordering to the caller's SQL text and runs it. The text must be a
        /// complete select with no order by of its own.
        /// </summary>
        public static DataTable GetApiStr(string str)
        {
           

            str = str + " order by(api_reserve) asc";

            return Helper.Read_All_Data(str);
        }

        /// <summary>
        /// Same as GetApiStr, but orders by api_Name.
        /// </summary>
        public static DataTable GetApiNameStr(string str)
        {


            str = str + " order by(api_Name) asc";

            return Helper.Read_All_Data(str);
        }

        /// <summary>
        /// Rewrites every listed column for the row with info.Id. ifexist and api_createtime are
        /// not in the set list and keep their values.
        /// </summary>
        public static bool UpdateApi(MODEL.api_code info)
        {
            string sql = "update api_code set api_name=@api_name,ifhot=@ifhot,ifnew=@ifnew , api_title=@api_title , api_money=@api_money , api_updatetime=@api_updatetime , is_open=@is_open , api_reserve=@api_reserve,plattype=@plattype,api_mainname=@api_mainname,game_lang=@game_lang where Id=@Id";


            SqlParameter[] sp = new SqlParameter[]
             {
                     new SqlParameter("@api_name",info.api_name),
                     new SqlParameter("@api_title",info.api_title),
                     new SqlParameter("@api_money",info.api_money),
                     new SqlParameter("@api_updatetime",info.api_updatetime),
                     new SqlParameter("@is_open",info.is_open),
                     new SqlParameter("@api_reserve",info.api_reserve),
                     new SqlParameter("@Id",info.Id),
                      new SqlParameter("@plattype",info.plattype),
                       new SqlParameter("@ifhot",info.ifhot),
                        new SqlParameter("@ifnew",info.ifnew),
                         new SqlParameter("@api_mainname",info.api_mainname),
                          new SqlParameter("@game_lang",info.game_lang)
             };

            return Helper.Execute_Data(sql, sp);

        }

        public static bool AddApi(MODEL.api_code info)
        {

            // The fourth value is fixed at 0 and the eleventh at 1. api_reserve becomes one more
            // than the current highest, so the new row sorts last; if the table is empty, that
            // subquery yields null.
            string sql = @"insert into api_code values(@api_name,@api_title,@api_money,0,@api_createtime,@api_updatetime,(select top 1 api_reserve+1 from  api_code order by(api_reserve) desc),@plattype,@ifhot,@ifnew,1,@api_mainname,@game_lang)";



            SqlParameter[] sp = new SqlParameter[]
             {new SqlParameter("@api_name",info.api_name),
                     new SqlParameter("@api_title",info.api_title),
                     new SqlParameter("@api_money",info.api_money),
                     new SqlParameter("@api_createtime",info.api_createtime),
                    new SqlParameter("@api_updatetime",info.api_updatetime),
                     new SqlParameter("@plattype",info.plattype),


                       new SqlParameter("@ifhot",info.ifhot),
                        new SqlParameter("@ifnew",info.ifnew),
                         new SqlParameter("@api_mainname",info.api_mainname),
                          new SqlParameter("@game_lang",info.game_lang)
             };

            return Helper.Execute_Data(sql, sp);
        }

        /// <summary>
        /// 伪删除游戏
        /// </summary>
        /// <param name="id">游戏id</param>
        public static bool ShamDelete(int id)
        {
            // Sets ifexist to 0 so the listing queries skip the row, which stays in the table.
            var sql = "update api_code set ifexist=0 where id=@id";
            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@id", id) };

            return Helper.Execute_Data(sql, sp);
        }

        /// <summary>
        /// Moves a row one place by swapping api_reserve with the nearest live neighbour: the next
        /// lower value for "up" and the next higher for "down". Any other sort value returns false
        /// without touching the database.
        /// </summary>
        public static bool apisort(int id,string sort)
        {
            string sql = "";
            if (sort == "up")
            {
                // @a stores the neighbour's api_reserve before the neighbour is overwritten,
                // because the last update still needs it. Example: a neighbour at 3 and this row
                // at 5, moving up. Then @a=3, the neighbour becomes 5, and this row becomes 3.
                string saveNeighbourSort = "DECLARE @a int SET @a=(select top 1 api_reserve from api_code where api_reserve<(select api_reserve from api_code where id=@id) and ifexist=1 order by api_reserve desc)  ";
                string moveNeighbour = "  update api_code set api_reserve = (select api_reserve from api_code where id=@id) where api_reserve =( select top 1 api_reserve from api_code where api_reserve<(select api_reserve from api_code where id=@id) and ifexist=1 order by api_reserve desc ) ";
                // isnull keeps the row's own value when there is no neighbour, so moving the first
                // row up or the last row down leaves it in place.
                string moveApi = "  update api_code set api_reserve = isnull(@a, api_reserve) where id = @id ";
                sql = saveNeighbourSort + moveNeighbour + moveApi;
            }
            else if(sort == "down")
            {
                string saveNeighbourSort = "DECLARE @a int SET @a=(select top 1 api_reserve from api_code where api_reserve>(select api_reserve from api_code where id=@id) and ifexist=1 order by api_reserve asc)  ";
                string moveNeighbour = "  update api_code set api_reserve = (select api_reserve from api_code where id=@id) where api_reserve =( select top 1 api_reserve from api_code where api_reserve>(select api_reserve from api_code where id=@id) and ifexist=1 order by api_reserve asc ) ";
                string moveApi = "  update api_code set api_reserve = isnull(@a, api_reserve) where id = @id ";
                sql = saveNeighbourSort + moveNeighbour + moveApi;
            }
            else
            {
                return false;
            }


            SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@id", id)};

            return Helper.Execute_Data(sql, sp);
        }
    }
}
