/*
 * Manages default URL entries, each holding a PC and a phone image and link plus a default flag.
 * Reading fetches a DataTable from a new DefualtUrlDal and maps it through the static
 * DataTableToList. Update, clear and add forward their arguments unchanged to a fresh
 * DefualtUrlDal.
 */
using System;
using System.Collections.Generic;
using ModelUrl = MODEL.DefaultUrlInfo;
using System.Data;

namespace BLL
{
    /// <summary>
    /// 默认URl
    /// </summary>
    public class DefaultUrlBll
    {
        /// <summary>
        /// 查询信息
        /// </summary>
        /// <returns></returns>
        public List<MODEL.DefaultUrlInfo> GetAllDDefualtUrl()
        {
            DataTable dt = new DAL.DefualtUrlDal().GetAllDDefualtUrl();
            return DataTableToList(dt);
        }
        /// <summary>
        /// 更新信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool UpDefault(string type,string type1,int id)
        {
            // Passes both type strings and the id straight through, and returns whatever the data
            // layer reports.
            return new DAL.DefualtUrlDal().UpDefault(type,type1,id);
        }
        /// <summary>
        /// 清空数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeDefault(int id)
        {
            return new DAL.DefualtUrlDal().DeDefault(id);
        }
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        public bool AddDefault(ModelUrl ui)
        {
            return new DAL.DefualtUrlDal().AddDefault(ui);
        }
        /// <summary>
        /// 类型转换
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<ModelUrl> DataTableToList(DataTable dt)
        {
            // A null table gives a null result while a table with no rows gives an empty list, so
            // callers must check for null.
            List<ModelUrl> modelList = null;
            if (dt != null)
            {
               modelList = new List<ModelUrl>();
               foreach (DataRow row in dt.Rows)
               {
                   ModelUrl m = new ModelUrl();
                   m.id = Convert.ToInt32(row["id"]);
                   // Convert.ToInt32 and Convert.ToBoolean throw on DBNull, while the ToString
                   // calls turn DBNull into an empty string.
                   m.ifdefault = Convert.ToBoolean(row["ifdefault"]);
                   m.pcimg = row["pcimg"].ToString();
                   m.phoneimg = row["phoneimg"].ToString();
                   m.pcurl = row["pcurl"].ToString();
                   m.phoneurl = row["phoneurl"].ToString();
                   modelList.Add(m);
               }
                
            }
            return modelList;
        }
        
    }
}
