/*
 * Maintains the defaulturl table of PC and phone images and URLs, where rows with ifdefault = 1
 * are the current defaults. UpDefault either copies one row's PC or phone pair onto the default
 * rows or blanks that pair. AddDefault and DeDefault add and remove candidate rows.
 */
using System.Linq;
using MODEL;
using System.Data.SqlClient;
namespace DAL
{
  public  class DefualtUrlDal
    {
      public System.Data.DataTable GetAllDDefualtUrl()
      {
          string sql = @"select * from defaulturl";
          return Helper.Read_All_Data(sql);
      }

      public bool UpDefault(string type, string type1, int id)
      {
          string sql = "";
          // type is compared with the exact string "true", so any other value, including "True",
          // blanks the pair instead. Likewise, any type1 other than "pc" targets the phone
          // columns.
          if (type == "true")
          {
              if (type1 == "pc")
              {
                  // Each column is read from row @id by its own subquery. If no row has that id,
                  // both subqueries yield NULL.
                  sql = @" update defaulturl set pcimg = (select pcimg from defaulturl where id = @id),pcurl = (select pcurl from defaulturl where id = @id) where ifdefault = 1";
              }
              else
              {
                  sql = @"update defaulturl set phoneimg = (select phoneimg from defaulturl where id = @id),phoneurl = (select phoneurl from defaulturl where id = @id) where ifdefault = 1";
              }
          }
          else
          {
              if (type1 == "pc")
              {
                  sql = @" update defaulturl set pcimg = '',pcurl = '' where ifdefault = 1";
              }
              else
              {
                  sql = @"update defaulturl set phoneimg = '',phoneurl = '' where ifdefault = 1";
              }          
          }
          SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@id",id) };
          return Helper.Execute_Data(sql, sp);
      }

      public bool DeDefault(int id)
      {
          string sql = @"delete defaulturl where id=@id";
          SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@id", id) };
          return Helper.Execute_Data(sql, sp);
      }

      public bool AddDefault(MODEL.DefaultUrlInfo ui)
      {
          // New rows always get ifdefault 0, so they serve as sources for UpDefault rather than as
          // its targets.
          string sql = @"insert into defaulturl values(@pcimg,@phoneimg,@pcurl,@phoneurl,0)";
          SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@pcimg", ui.pcimg),
          new SqlParameter("@phoneimg", ui.phoneimg),
          new SqlParameter("@pcurl", ui.pcurl),
          new SqlParameter("@phoneurl", ui.phoneurl)
           };
          return Helper.Execute_Data(sql, sp);
      }
    }
}
