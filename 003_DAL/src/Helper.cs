/*
 * Central ADO.NET gateway that the data classes here call with SQL text and SqlParameter objects.
 * Each method opens a fresh SqlConnection from one connection string read once at type load and
 * disposes it before returning, so no connection or transaction carries between calls. Writes go
 * through Execute_Data, which reduces the result to a bool. Reads come back as a DataTable from
 * Read_All_Data, null when empty, or as a DataSet from Query, which uses PrepareCommand to turn
 * null values into DBNull.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace DAL
{
   public class Helper
    {
       private static string connstr;
       static Helper()
       {
           // A missing "connstr" entry makes this throw inside the static constructor, which
           // surfaces as a TypeInitializationException on the first use of any Helper member.
           connstr = ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
       }

        #region 增 删 改
       /// <summary>
       /// True means at least one row was affected; for a batch of several statements
       /// ExecuteNonQuery sums the counts, so one matching statement is enough. Database errors
       /// propagate to the caller.
       /// </summary>
       public static Boolean Execute_Data(string sql, params SqlParameter[] par)
       {
           using (var conn = new SqlConnection(connstr))
           {
               conn.Open();
               SqlCommand com = new SqlCommand(sql, conn);

               if ( par.Length > 0)
                   com.Parameters.AddRange(par);

               return com.ExecuteNonQuery() > 0 ? true : false;
           }

       }

      #endregion
       #region 执行有参数的增删改
       public static DataTable GetDataTable(string SQLString, int commTime)//commTime执行超时时间以秒为单位
       {
           using (SqlConnection connection = new SqlConnection(connstr))
           {
               DataTable dt = new DataTable();
               try
               {
                   connection.Open();
                   SqlDataAdapter adapter = new SqlDataAdapter();
                   adapter.SelectCommand = new SqlCommand(SQLString, connection) { CommandTimeout = commTime };
                   adapter.Fill(dt);
               }
               catch (SqlException ex)
               {
                   // Only the message survives; the SqlException's type and error number do not
                   // reach callers. Other exception types pass through unchanged.
                   throw new Exception(ex.Message);
               }
               return dt;
           }
       }
       #endregion

       #region 查
       /// <summary>
       /// 查询所有
       /// </summary>
       /// <param name="sql"></param>
       /// <returns></returns>
       public static DataTable Read_All_Data(string sql,params SqlParameter[] par )
       {
           using (var conn = new SqlConnection(connstr))
           {
               conn.Open();
               SqlCommand com = new SqlCommand(sql, conn);
               if (par.Length > 0)
               {
                   com.Parameters.AddRange(par);
                   // The 120-second timeout is set only when parameters are given; parameterless
                   // reads keep SqlCommand's default of 30 seconds.
                   com.CommandTimeout = 2 * 60;
               }

               SqlDataReader dr = com.ExecuteReader();


               DataTable dt = new DataTable();
               dt.Load(dr);
               dr.Close();
               dr.Dispose();
               // An empty result returns null, not an empty table, so callers must check for null
               // before touching Rows.
               if (dt.Rows.Count > 0 && dt != null)
               {
                   return dt;
               }
               return null;
           }
       }
        #endregion

       #region 查询
       /// <summary>
       /// 查询
       /// </summary>
       /// <param name="SQLString"></param>
       /// <param name="cmdParms"></param>
       /// <returns></returns>
       public static DataSet Query(string SQLString, params SqlParameter[] cmdParms)
       {
           using (SqlConnection connection = new SqlConnection(connstr))
           {
               SqlCommand cmd = new SqlCommand();
               PrepareCommand(cmd, connection, null, SQLString, cmdParms);
               using (SqlDataAdapter da = new SqlDataAdapter(cmd))
               {
                   da.SelectCommand.CommandTimeout = 360;//将超时时间设长一点
                   DataSet ds = new DataSet();
                   try
                   {
                       da.Fill(ds, "ds");
                       // Clearing detaches the SqlParameter objects from this command, because a
                       // parameter can belong to only one collection and the same array may be
                       // reused in another call.
                       cmd.Parameters.Clear();
                   }
                   catch (System.Data.SqlClient.SqlException)
                   {
                       // A SqlException becomes a null DataSet, so callers see a failed query only
                       // as a null return.
                       ds = null;

                   }
                   return ds;
               }
           }
       }
       #endregion

       #region 私有方法区
        /// <summary>
        /// Opens the connection if needed, attaches the optional transaction and copies the
        /// parameters. An input parameter with a null Value gets DBNull.Value, since ADO.NET treats
        /// a null Value as a parameter never supplied.
        /// </summary>
        private static void PrepareCommand(SqlCommand cmd, SqlConnection conn, SqlTransaction trans, string cmdText, SqlParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            if (trans != null)
                cmd.Transaction = trans;
            cmd.CommandType = CommandType.Text;
            if (cmdParms != null)
            {
                foreach (SqlParameter parm in cmdParms)
                {
                    if ((parm.Direction == ParameterDirection.InputOutput || parm.Direction == ParameterDirection.Input) &&
                        (parm.Value == null))
                    {
                        parm.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parm);
                }
            }
        }
        #endregion
    }
}
