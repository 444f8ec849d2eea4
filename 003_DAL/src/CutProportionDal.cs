/*
 * Reads and maintains rows of the cutproportion table, each holding a grade, seven fs_ rates, a
 * usertype, an fstype and a default flag. SelectAllWhere lets the caller supply the filter text
 * and its parameters. When AddCut or UpdateCut receives a row flagged default, it first clears
 * is_default on every row of that usertype and then writes the row, so the written row ends as the
 * default of its usertype. The clear and the write are two separate Helper calls.
 */
using System.Linq;
using MODEL;
using System.Data.SqlClient;
namespace DAL
{
   public class CutProportionDal
   {
       /// <summary>
       /// wherestr is appended after WHERE as raw SQL text, so any placeholders it uses must appear
       /// in spm. An empty string returns the whole table.
       /// </summary>
       public System.Data.DataTable SelectAllWhere(string wherestr, SqlParameter[] spm)
       {
           string sql = @"select * from cutproportion  ";
           if (wherestr != "")
           {
               sql += @" where " + wherestr;
           }
           return Helper.Read_All_Data(sql, spm);
       }
       public bool AddCut(MODEL.cutproportion ui1)
       {
           // The clear must come before the insert; run afterwards, it would also reset the new
           // row's flag.
           if (ui1.Is_default)
           {
               string sqls = @"update cutproportion set is_default=0 where usertype =@usertype  ";
               SqlParameter[] sps = new SqlParameter[] { new SqlParameter("@usertype", ui1.usertype) };
               Helper.Execute_Data(sqls, sps);
           }
           // There is no column list, so the VALUES order (grade, the seven rates, usertype,
           // fstype, isdefault) must follow the table's columns. The parameter array is in a
           // different order, but binding is by name.
           string sql = @"insert into cutproportion values(@grade,@fs_sixlottery,@fs_live,@fs_game,@fs_lottery,@fs_fish,@fs_chess,@fs_sport,@usertype,@fstype,@isdefault)";
           SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@usertype", ui1.usertype),
           new SqlParameter("@grade", ui1.grade),
                                         new SqlParameter("@fs_sixlottery", ui1.fs_sixlottery),
                                          new SqlParameter("@fs_live", ui1.fs_live),
                                           new SqlParameter("@fs_game", ui1.fs_game),
                                            new SqlParameter("@fs_lottery", ui1.fs_lottery),
                                             new SqlParameter("@fs_fish", ui1.fs_fish),
                                              new SqlParameter("@fs_chess", ui1.fs_chess),
                                               new SqlParameter("@fs_sport", ui1.fs_sport),
                                                 new SqlParameter("@fstype", ui1.fstype),
                                                  new SqlParameter("@isdefault", ui1.Is_default)
           };
           return Helper.Execute_Data(sql, sp);
       }
       public bool UpdateCut(MODEL.cutproportion ui1)
       {
           // The clear uses the incoming usertype. If the update moves the row to another
           // usertype, the defaults of that new usertype are the ones reset.
           if (ui1.Is_default)
           {
               string sqls = @"update cutproportion set is_default=0 where usertype =@usertype  ";
               SqlParameter[] sps = new SqlParameter[] { new SqlParameter("@usertype", ui1.usertype) };
               Helper.Execute_Data(sqls, sps);
           }
           // Every column except id is overwritten from ui1, so the caller must pass a fully
           // populated object, not only the changed fields.
           string sql = @"update cutproportion set usertype=@usertype, grade = @grade ,fs_sixlottery=@fs_sixlottery,fs_live=@fs_live,fs_game=@fs_game,fs_lottery=@fs_lottery,fs_fish=@fs_fish,fs_chess=@fs_chess,fs_sport=@fs_sport,fstype=@fstype,Is_default=@isdefault where id=@id";
           SqlParameter[] sp = new SqlParameter[] { 
                                         new SqlParameter("@usertype", ui1.usertype), 
                                         new SqlParameter("@grade", ui1.grade),
                                         new SqlParameter("@fs_sixlottery", ui1.fs_sixlottery),
                                          new SqlParameter("@fs_live", ui1.fs_live),
                                           new SqlParameter("@fs_game", ui1.fs_game),
                                            new SqlParameter("@fs_lottery", ui1.fs_lottery),
                                             new SqlParameter("@fs_fish", ui1.fs_fish),
                                              new SqlParameter("@fs_chess", ui1.fs_chess),
                                               new SqlParameter("@fs_sport", ui1.fs_sport),
                                                new SqlParameter("@fstype", ui1.fstype),
                                                new SqlParameter("@isdefault", ui1.Is_default),
                                                new SqlParameter("@id", ui1.id)
           };
           return Helper.Execute_Data(sql, sp);
       }
       public bool DeleteCut(int id)
       {
           // T-SQL accepts DELETE without FROM; an id that matches no row deletes nothing.
           string sql = @"delete cutproportion where id = @id";
           SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@id", id) };
           return Helper.Execute_Data(sql, sp);
       }
   }
}
