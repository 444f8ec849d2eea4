/*
 * Copies data between ADO.NET tables and objects of type T by matching column names to public
 * property names through reflection. The FillModel overloads and FillModelList turn a DataSet,
 * DataTable or DataRow into objects, skipping DBNull cells so those properties keep their
 * defaults. FillDataSet and FillDataTable go the other way: CreateData builds a table schema from
 * T's properties, then one row is written per object. Empty or null input gives null, or
 * default(T) for the single-object overloads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace DAL
{
    /// <summary>
    /// 数据表填充实体类
    /// </summary>
    public class ModelHandler<T> where T : new()
    {
        #region Model[]
        /// <summary>
        /// 从datatable里面取出数据，封装为Model集合
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public static List<T> FillModel(DataSet ds)
        {
            // Only the first table is read; a null set or a first table with no rows gives null
            // rather than an empty list.
            if (ds == null || ds.Tables[0] == null || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return FillModelList(ds.Tables[0]);
        }
        /// <summary>
        /// 从datatable里面取出数据，封装为Model集合
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="index">要取的DataTable的下标</param>
        /// <returns></returns>
        public static List<T> FillModel(DataSet ds, int index)
        {
            // A table index beyond the set's count returns null instead of throwing; with two
            // tables, index 2 gives null.
            if (ds == null || ds.Tables.Count <= index || ds.Tables[index].Rows.Count == 0)
            {
                return null;
            }
            return FillModelList(ds.Tables[index]);
        }
        /// <summary>
        /// 从datatable里面取出数据，封装为Model集合
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> FillModelList(DataTable dt)
        {
            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }
            List<T> modelList = new List<T>();

            // The property list is read once per call and reused for every row.
            PropertyInfo[] propertys = new T().GetType().GetProperties();
            foreach (DataRow dr in dt.Rows)
            {
                T model = new T();
                foreach (PropertyInfo pi in propertys)
                {
                    // Columns with no matching property and properties with no matching column are
                    // both skipped.
                    if (dt.Columns.Contains(pi.Name) && dr[pi.Name] != DBNull.Value)
                    {
                        // The cell value is assigned without conversion, so its runtime type must
                        // fit the property type or reflection throws.
                        pi.SetValue(model, dr[pi.Name], null);
                    }
                }
                modelList.Add(model);
            }
            return modelList;
        }
        /// <summary>
        /// 从datatable里面取出数据，封装为Model
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static T FillModel(DataTable dt)
        {
            if (dt == null || dt.Rows.Count == 0)
            {
                return default(T);
            }
            T model = new T();
            PropertyInfo[] propertys = model.GetType().GetProperties();
            // Every row writes into the same instance. For a table of several rows, a later row's
            // non-null values replace those of earlier rows, and the result holds the last
            // non-null value per column.
            foreach (DataRow dr in dt.Rows)
            {
                foreach (PropertyInfo pi in propertys)
                {
                    if (dt.Columns.Contains(pi.Name) && dr[pi.Name] != DBNull.Value)
                    {
                        pi.SetValue(model, dr[pi.Name], null);
                    }
                }
            }
            return model;
        }
        #endregion
        /// <summary>
        /// 从DataRow里面 取出数据，封装为Model
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static T FillModel(DataRow dr)
        {
            if (dr == null)
            {
                return default(T);
            }
            T model = new T();
            // Here the loop runs over the row's columns and looks each property up by name,
            // ignoring case, so a column named id can fill a property Id.
            for (int i = 0; i < dr.Table.Columns.Count; i++)
            {
                PropertyInfo propertyInfo = model.GetType().GetProperty(dr.Table.Columns[i].ColumnName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                if (propertyInfo != null && dr[i] != DBNull.Value)
                    propertyInfo.SetValue(model, dr[i], null);
            }
            return model;
        }
        /// <summary>
        /// 将实体类列表填充为DataSet
        /// </summary>
        public static DataSet FillDataSet(List<T> modelList)
        {
            if (modelList == null || modelList.Count == 0)
            {
                return null;
            }
            else
            {
                // The returned set holds exactly one table, named after T.
                DataSet ds = new DataSet();
                ds.Tables.Add(FillDataTable(modelList));
                return ds;
            }
        }
        /// <summary>
        /// 将实体类列表填充为DataTable
        /// </summary>
        public static DataTable FillDataTable(List<T> modelList)
        {
            if (modelList == null || modelList.Count == 0)
            {
                return null;
            }
            // The schema is built from T's property types; a nullable property gives a column of
            // its underlying type, because DataColumn does not accept Nullable<>.
            DataTable dt = CreateData(modelList[0]);
            // 将每个实体对象的各属性值写入DataTable的新行
            foreach (T model in modelList)
            {
                DataRow dataRow = dt.NewRow();
                // Properties are read from typeof(T), not from each item's runtime type, so extra
                // properties on derived objects are not written.
                PropertyInfo[] propertyInfo = typeof(T).GetProperties();//得到此数据类型或类类型的所有属性 
                foreach (PropertyInfo pi in propertyInfo)
                {
                    // A null property value is stored as DBNull.Value; the column set comes from
                    // typeof(T), so all rows share one schema.
                    dataRow[pi.Name] = pi.GetValue(model, null) ?? DBNull.Value;
                }
                dt.Rows.Add(dataRow);
            }
            return dt;
        }

        /// <summary>
        /// 根据实体类得到表结构
        /// </summary>
        /// <param name="model">实体类</param>
        /// <returns>表结构</returns>
        private static DataTable CreateData(T model)
        {
            // Each public property of T becomes one column with the same name, and the table takes
            // T's type name.
            DataTable dataTable = new DataTable(typeof(T).Name);
            PropertyInfo[] propertys = typeof(T).GetProperties();
            foreach (PropertyInfo pi in propertys)
            {
                dataTable.Columns.Add(new DataColumn(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType));
            }
            return dataTable;
        }
    }
}
