/*
 * Data access for three tables: hot, whose rows carry a status and a mobile column used as the
 * sort key; indexhot, for the front-page entry; and hottype, for the type names. All work is
 * delegated to Helper, so each call runs on its own connection, and reads return null when nothing
 * matches. The two paged lists first count the matching rows, build a PageObj from that count,
 * then fetch one window numbered by row_number. Id lists for deletes and status changes become one
 * parameter per id through IdList.
 */
using MODEL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace DAL
{
    public class HotDAL
    {
        #region 得到所有红人类型
        /// <summary>
        /// Lists each distinct pair of type and typeName in hot, whatever the row's status.
        /// </summary>
        public DataTable GetHotType()
        {
            string strsql = "select  type,typeName from hot group by type,typeName";
            SqlParameter[] parr = new SqlParameter[] { 
                new SqlParameter("@status", 1)
            };
            return Helper.Read_All_Data(strsql, parr);
        }
        #endregion

        #region 查询所有红人管理项
        public DataTable GetHotAll()
        {
            // Only rows with status 1, ordered by the mobile column that UpdateSort writes.
            return Helper.Read_All_Data("select * from hot where status=1 order by mobile");
        }

        #endregion

        #region 查询所有红人管理项 ---类型和页码------分页查询 
        /// <summary>
        /// Returns a dictionary with "page", the PageObj, and "dt", the rows of the requested page;
        /// returns null when no row matches the filter.
        /// </summary>
        public Dictionary<string, object> GetHotList(int pagesize, int nowpagenum, string type ,string name)
        {
            string where=string.Empty;
            // Type "1" or "2" filters by that status; any other value, null included, leaves
            // status unfiltered.
            switch (type)
            {
                case "1":where=" where status=1";break;
                case "2":where=" where status=2";break;
                    
            }
            // The name filter is a substring match on typeName, joined with where or and depending
            // on whether a status filter came first. @name is always bound, as an empty string
            // when null, so both queries carry it whether or not the text uses it.
            if (!string.IsNullOrEmpty(name))
            {
                where += (where.Length == 0 ? " where" : " and") + " typeName like '%' + @name + '%' ";
            }
            string sql = "select count(id) from hot"+where;
            DataTable dta = Helper.Read_All_Data(sql, new SqlParameter("@name", name ?? string.Empty));
            // A count query always yields exactly one row, so dta is non-null here and the cast
            // reads SQL Server's int result.
            int count = (int)dta.Rows[0][0];
            if (dta != null && count > 0)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                MODEL.PageObj page = new PageObj().Get_Page_Num(pagesize, nowpagenum, count);
                dic.Add("page", page);
                // Rows are numbered by mobile, and the window keeps numbers above (page-1)*size up
                // to page*size: with pagesize 10 and nowpagenum 3 that is rows 21 to 30. A page
                // past the end leaves "dt" null while "page" is still set.
                string sql1 = "select * from (select row_number()over(order by mobile)row,* from hot" + where + ")tab where tab.row>@pagestart and tab.row<=@pageend";
                SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@pagestart",((nowpagenum-1)*pagesize)),
                 new SqlParameter("@pageend",(nowpagenum*pagesize)),
                 new SqlParameter("@name", name ?? string.Empty)};
                dic.Add("dt", Helper.Read_All_Data(sql1, parr));
                return dic;
            }
            return null;
            #endregion
        }

        #region 根据ID查询
        public DataTable GetHotById(string id)
        {
            string strsql = "select * from hot where id=@id";
            SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@id", id)
            };

            return Helper.Read_All_Data(strsql, parr);
        }
        #endregion

        #region 添加
        public string InsertHot(MODEL.Hot model)
        {
            // The insert lists no columns, so the values must follow the table's column order;
            // mobile and CSId start at "0" and status at 1 whatever the model holds.
            string strsql = "insert into hot values(@type,@typeName,@mobileimg,@mobile,@pcimg,@pc,1,@title,@hottime,@ZCmoney,@CSId); select scope_identity()";
            SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@type",model.Type),
                new SqlParameter("@typeName",model.TypeName),
                new SqlParameter("@mobileimg",model.Mobileimg),
                new SqlParameter("@mobile","0"),
                new SqlParameter("@pcimg",model.Pcimg),
                new SqlParameter("@pc",model.Pc),
                 new SqlParameter("@title",model.Title),
                  new SqlParameter("@hottime",model.Hottime),
                  new SqlParameter("@ZCmoney",model.ZCmoney),
                  new SqlParameter("@CSId","0")
            };
            // The new id is read with scope_identity() in the same batch as the insert, so a
            // concurrent insert cannot change it.
            DataTable dt = Helper.Read_All_Data(strsql, parr);

            // Returns the new id as text, such as "42", or an empty string if no row came back.
            return dt == null ? "": dt.Rows[0][0].ToString();
        }
        #endregion

        #region 修改
        /// <summary>
        /// Leaves mobile, status and CSId untouched; here those are changed by UpdateSort,
        /// UpdateHotStatus and UpdateHotCSCount.
        /// </summary>
        public bool UpdateHot(MODEL.Hot model)
        {
            string strsql = "update hot set type=@type,typeName=@typeName,mobileimg=@mobileimg,pcimg=@pcimg,pc=@pc,"
                + "title=@title,hottime=@hottime,ZCmoney=@ZCmoney where id= @id";
            SqlParameter[] parr = new SqlParameter[]{
                 new SqlParameter("@type",model.Type),
                new SqlParameter("@typeName",model.TypeName),
                new SqlParameter("@mobileimg",model.Mobileimg),
                new SqlParameter("@pcimg",model.Pcimg),
                new SqlParameter("@pc",model.Pc),
                 new SqlParameter("@title",model.Title),
                  new SqlParameter("@hottime",model.Hottime),
                  new SqlParameter("@ZCmoney",model.ZCmoney),
                new SqlParameter("@id",model.Id)
            };
            return Helper.Execute_Data(strsql, parr);
        }

        /// <summary>
        /// Stores the given count in the CSId column of one row; false if the id matches nothing.
        /// </summary>
        public bool UpdateHotCSCount(string id,int count)
        {
            string strsql = "update hot set CSId=@CSId where id= @id";
            SqlParameter[] parr = new SqlParameter[]{
                 new SqlParameter("@CSId",count),
                new SqlParameter("@id",id)
            };
            return Helper.Execute_Data(strsql, parr);
        }
        #endregion

        #region 排序

        /// <summary>
        /// Maps each id (key) to its new mobile sort value (value) and sends all updates as one
        /// batch on one connection. Both are ints, so the inlined values are plain numbers.
        /// Example: {5: 2, 8: 1} runs two updates, setting row 5 to '2' and row 8 to '1'. The
        /// result is true if any of them touched a row.
        /// </summary>
        public bool UpdateSort(Dictionary<int, int> dic)
        {
            //创建的执行sql
            StringBuilder sb = new StringBuilder();
            foreach (var item in dic)
            {
                sb.Append("update hot set mobile = '"+item.Value+"' where id= '" + item.Key + "' ");
            }
            return Helper.Execute_Data(sb.ToString());
        }
        #endregion
        #region 删除红人
        public bool DeleteHot(string id)
        {
            List<SqlParameter> parr = new List<SqlParameter>();
            // id is a comma-separated list, expanded into @id0, @id1 and so on.
            string strsql = "delete hot where id in (" + IdList(id, parr) + ")";
            return Helper.Execute_Data(strsql, parr.ToArray());
        }

        /// <summary>
        /// type is written as the new status of every listed row; 1 and 2 are the values GetHotList
        /// filters on.
        /// </summary>
        public bool UpdateHotStatus(string type,string id)
        {
            List<SqlParameter> parr = new List<SqlParameter>{
                new SqlParameter("@status",type)
            };
            string strsql = "update hot set status = @status where id in (" + IdList(id, parr) + ")";
            return Helper.Execute_Data(strsql,parr.ToArray());
        }

        private static string IdList(string id, List<SqlParameter> parr)
        {
            string[] ids = (id ?? string.Empty).Split(',');
            string names = string.Empty;
            for (int i = 0; i < ids.Length; i++)
            {
                names += (i > 0 ? "," : "") + "@id" + i;
                parr.Add(new SqlParameter("@id" + i, ids[i].Trim().Trim('\'')));
            }
            return names;
        }
        #endregion

        //////////////////////////////////////////////////
        #region 首页红人管理
        #region 查询
        //首页查询判断
        public DataTable GetIndexHotShow()
        {
            // With no order by, if several rows have show = 1 the database picks which one comes
            // back.
            return Helper.Read_All_Data("select top 1 * from indexhot where show = 1");
        }

        public DataTable GetIndexHotById(string id)
        {
            string strsql = "select * from indexhot where id=@id";
            SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@id",id)
            };
            return Helper.Read_All_Data(strsql, parr);
        }
        public DataTable GetIndexHotAll()
        {
            return Helper.Read_All_Data("select * from dbo.indexhot");
        }
        #endregion
        #region 添加
        /// <summary>
        /// Returns the new id the same way as InsertHot: by scope_identity() after the insert.
        /// </summary>
        public string InsertIndexHot(MODEL.Indexhot model)
        {
            // Also relies on indexhot's column order for image, show and rem; returns the new id
            // as text, or an empty string.
            string strsql = "insert into indexhot values(@image,@show,@rem); select scope_identity()";
            SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@image",model.Image),
                  new SqlParameter("@show",model.Show),
                  new SqlParameter("@rem",model.Rem)
            };
           DataTable dt= Helper.Read_All_Data(strsql, parr);
           return dt == null ? "" : dt.Rows[0][0].ToString();
        }
        #endregion
        #region 修改
        public bool UpdateIndexHot(MODEL.Indexhot model)
        {
            string strsql = "update indexhot set image=@image,show=@show,rem=@rem  where id= @id";
            SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@image",model.Image),
                  new SqlParameter("@show",model.Show),
                   new SqlParameter("@rem",model.Rem),
                new SqlParameter("@id",model.Id)
            };
            return Helper.Execute_Data(strsql, parr);
        }
        #endregion
        #endregion


        //////////
        #region 红人类型
        #region 查询
        public DataTable GetHotTypeTable()
        {
            return Helper.Read_All_Data("select id,name from dbo.hottype");
        }

        /// <summary>
        /// Looks up a type's id by its exact name; null means no such name exists.
        /// </summary>
        public DataTable GetApplicationHotType(string name)
        {
            string strsql = "select id from hottype where name =@name ";
            SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@name",name),
            };
            return Helper.Read_All_Data(strsql, parr);
        }

        #region 查询红人类型列表 分页
        /// <summary>
        /// Same scheme as GetHotList, with only a name filter and rows numbered by id: returns
        /// "page" and "dt", or null when no type matches.
        /// </summary>
        public Dictionary<string, object> GetHotTypeList(int pagesize, int nowpagenum, string name)
        {
            string where=string.Empty;
            // Substring match on name; @name is bound as an empty string when null, so the
            // parameter is always present.
            if (!string.IsNullOrEmpty(name))
            {
                where = " where name like '%' + @name + '%' ";
            }
            string sql = "select count(id) from hottype" + where;
            DataTable dta = Helper.Read_All_Data(sql, new SqlParameter("@name", name ?? string.Empty));
            // The count query always returns one row, so dta is non-null here.
            int count = (int)dta.Rows[0][0];
            if (dta != null && count > 0)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                MODEL.PageObj page = new PageObj().Get_Page_Num(pagesize, nowpagenum, count);
                dic.Add("page", page);
                string sql1 = "select * from (select row_number()over(order by id)row,* from hottype " + where + ")tab where tab.row>@pagestart and tab.row<=@pageend";
                SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@pagestart",((nowpagenum-1)*pagesize)),
                 new SqlParameter("@pageend",(nowpagenum*pagesize)),
                 new SqlParameter("@name", name ?? string.Empty)};
                dic.Add("dt", Helper.Read_All_Data(sql1, parr));
                return dic;
            }
            return null;
            #endregion
        }

        #endregion
        #region 添加
        public bool InsertHotType(MODEL.HotType model)
        {

            // No column list, so name must be the only value the insert has to supply.
            string strsql = "insert into hottype values(@name) ";
            SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@name",model.Name)
            };
            return Helper.Execute_Data(strsql, parr);
        }
        #endregion
        #region 修改
        public bool UpdateHotType(MODEL.HotType model)
        {
            string strsql = "update hottype set name=@name where id=@id ";
            SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@name",model.Name),
                new SqlParameter("@id",model.Id)  
            };
            return Helper.Execute_Data(strsql, parr);
        }
        #endregion
        #region 删除
        /// <summary>
        /// The affected-row count is discarded, so an unknown id passes silently.
        /// </summary>
        public void DeleteHotType(int id)
        {
            string strsql = "delete hottype where id =@id ";
            SqlParameter[] parr = new SqlParameter[]{
                new SqlParameter("@id",id)  
            };
            Helper.Execute_Data(strsql, parr);
        }
        #endregion
        #endregion
    }
}
