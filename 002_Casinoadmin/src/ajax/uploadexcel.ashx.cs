/*
 * Imports a game list from an uploaded Excel workbook into the video-game table. ProcessRequest
 * loads all play types and platforms, and GetExcel saves the upload under a time-based name.
 * GetExcelDatatable then opens it through the ACE OLE DB provider and reads the first sheet.
 * InsetData checks every row before inserting any, skips duplicates and reports counts. The fields
 * carry state between these steps within one request, and DeleteFile relies on conn and fileUrl1
 * having been set by them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Casino.admin.ajax
{
    /// <summary>
    /// uploadexcel 的摘要说明
    /// </summary>
    public class uploadexcel : IHttpHandler, IRequiresSessionState
    {

        /// <summary>
        /// Platforms loaded per request; InsetData checks each row's platform id against their Id.
        /// </summary>
        public List<MODEL.api_code> li1 = new List<MODEL.api_code>();
        public List<MODEL.GamePlayTypeInfo> playli = new List<MODEL.GamePlayTypeInfo>();  
        public string fileUrl1;
        public OleDbConnection conn;
        public HttpPostedFile fulImport;
        /// <summary>
        /// Returning false gives each request a fresh handler, so these public fields are not
        /// shared between requests.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            BLL.AdminPub.cookie_session();
            try
            {
                // The form field must be named file; a missing file leaves null and is answered
                // below.
                fulImport = context.Request.Files["file"];
            }
            catch (Exception ex)
            {

                context.Response.Write("网络错误。"+ex.Message);
                return;
            }
            try
            {
                //------------获取当前所有游戏玩法
                playli = new BLL.GamePlayTypeBll().GetAll();
                if (fulImport == null)
                {
                    context.Response.Write("网络错误。"); 
                    return;
                }
                li1 = BLL.Api_CodeBll.GetApiStr("");
                // GetExcel writes its own message and returns null on any refusal, so the import
                // stops here without another reply.
                string filePath = GetExcel(context);
                if (filePath != null)
                {
                    GetExcelDatatable(filePath, context);
                }
            }
            catch (Exception ex)
            {
                context.Response.Write(ex.Message); 
            }
            
            
        }
        /// <summary>
        /// 将Excel文件上传到服务器上
        /// </summary>
        public string GetExcel(HttpContext context)
        {
            string filePath = "";
            try
            {
                string filename = fulImport.FileName;                  //客户端文件路径
                string name = Path.GetFileNameWithoutExtension(fulImport.FileName); //文件名（不包含扩展名）
                // The extension is the text after the last dot and is compared case-sensitively,
                // so only lowercase xls or xlsx pass; a name with no dot yields the whole file
                // name.
                string extension = filename.Substring(filename.LastIndexOf(".") + 1);
                if (name == "" || name == null)
                {
                    context.Response.Write("请先选择Excel文件！");//xls 格式 
                    return null;
                }
                else if (extension != "xls" && extension != "xlsx")
                {
                    context.Response.Write("您上传的不是Excel文件！");
                    return null;
                }
                var NowDay = DateTime.Now.Date.ToString("yyyyMMdd"); //获取当前日期
                string NowTime = DateTime.Now.ToShortTimeString().Replace(":", "");//获取当前时间
                // The name is the date, the short time without colons and the current millisecond,
                // e.g. yyyyMMdd then 1405 then 37, and the saved file always ends in .xls whatever
                // was uploaded.
                string excelName = NowDay + NowTime + DateTime.Now.Millisecond.ToString() + ".xls";//文件名保存为当前系统时间防止重复

                // Saved in the excel folder one level above this handler's path; fileUrl1 keeps
                // the path for DeleteFile.
                filePath = context.Server.MapPath(@"..\excel") + "\\" + excelName; //获取文件路径
                fulImport.SaveAs(filePath);//保存到文件夹
                this.fileUrl1 = filePath;
                return filePath;
            }
            catch
            {
                context.Response.Write("数据上传失败，请重新导入");
                return null;
            }
        }

        /// <summary>
        /// 将excel文件读取到datatable中
        /// </summary>
        /// <param name="fileUrl">文件路径</param>
        public void GetExcelDatatable(string fileUrl, HttpContext context)
        {
            DataTable dt = null;
            // HDR=Yes makes the first sheet row the column headers, so data starts on the second
            // row; IMEX=1 reads mixed-type columns as text.
            conn = new OleDbConnection(string.Format(@"Provider=Microsoft.Ace.OleDb.12.0;Data Source={0} ;Extended Properties='Excel 12.0; HDR=Yes; IMEX=1'", fileUrl));
            if (conn.State == ConnectionState.Broken || conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            //读取表名
            DataTable sheetsname = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            //读取第一个SHEET（读取多个SHEET则用FOR循环）
            //读取SHEET的名字
            string TABLE_NAME = sheetsname.Rows[0][2].ToString().Trim();
            //取得SHEET
            string strCom = "select * from [" + TABLE_NAME.Replace("]", "]]") + "]";
            // The first row of the table schema gives the sheet name (column 2 is TABLE_NAME), and
            // only that sheet is imported; a ] in the name is doubled so the bracketed name stays
            // valid.
            OleDbDataAdapter adapter = new OleDbDataAdapter(strCom, conn);
            //执行数据填充
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            dt = ds.Tables[0];
            //数据插入数据库
            InsetData(dt,context);
        }
        /// <summary>
        /// 数据插入数据库
        /// </summary>
        /// <param name="dt">数据源</param>
        public void InsetData(DataTable dt,HttpContext context)
        {
            int succesCount = 0;//插入成功的条数
            int rowNumber = 0;
            int platformId = 0; int gamePlayId = 0;
            string chineseName = ""; string gameName = ""; string gameType = ""; string gameId = ""; string gamePort="";
            bool ifnew=false; bool ifhot=false; bool ifrecom=false; string onlyImg="";

            BLL.VideoGameBll bll = new BLL.VideoGameBll();
            //数据插入数据库
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    // Pass one only validates. Every row must parse in a fixed column order
                    // (platform id, Chinese name, game name, type, game id, port, play id, three
                    // booleans, image), and a bad row aborts the whole import before any insert,
                    // naming its 1-based data row.
                    rowNumber++;
                    platformId = Convert.ToInt32(dr[0].ToString().Trim());
                    chineseName = dr[1].ToString().Trim();
                    gameName = dr[2].ToString().Trim();
                    gameType = dr[3].ToString().Trim();
                    gameId = dr[4].ToString().Trim();
                    gamePort = dr[5].ToString().Trim();
                    gamePlayId = Convert.ToInt32(dr[6].ToString().Trim());
                    // A platform or play id of 0, or one not found in li1 or playli, rejects the
                    // row: platform 5 with no api_code whose Id is 5 stops the import at that row.
                    if (platformId == 0 || li1.Count(u => u.Id == platformId) < 1 || gamePlayId == 0 || playli.Count(u => u.id == gamePlayId) < 1)
                    {
                        DeleteFile();
                        context.Response.Write(string.Format("上传失败，游戏对应平台或玩法不正确，位于第 {0} 行",rowNumber));
                        return;
                    }
                    // Convert.ToBoolean takes only true or false text here; 1, 0 or an empty cell
                    // throws and lands in the catch below.
                    ifnew = Convert.ToBoolean(dr[7].ToString().Trim());
                    ifhot = Convert.ToBoolean(dr[8].ToString().Trim());
                    ifrecom = Convert.ToBoolean(dr[9].ToString().Trim());
                    onlyImg = dr[10].ToString().Trim();

                }
                catch (Exception ex)
                {
                    DeleteFile();
                    context.Response.Write(string.Format(" {0} 上传失败，上传内容格式不正确，位于第 {1} 行", ex.Message,rowNumber));
                    return;
                }
               
            } 
            // Pass two re-reads the validated rows and inserts them.
            int repet = 0;
            foreach (DataRow dr in dt.Rows)
            {
                platformId = Convert.ToInt32(dr[0].ToString().Trim());
                chineseName = dr[1].ToString().Trim();
                gameName = dr[2].ToString().Trim();
                gameType = dr[3].ToString().Trim();
                gameId = dr[4].ToString().Trim();
                gamePort = dr[5].ToString().Trim();
                gamePlayId = Convert.ToInt32(dr[6].ToString().Trim());
                ifnew = Convert.ToBoolean(dr[7].ToString().Trim());
                ifhot = Convert.ToBoolean(dr[8].ToString().Trim());
                ifrecom = Convert.ToBoolean(dr[9].ToString().Trim());
                onlyImg = dr[10].ToString().Trim();

                //sql：插入一条数据节点（包含游戏平台，游戏玩法，游戏名，中文名，类型，游戏平台原ID，游戏原端口）
               SqlParameter[] pm ={new SqlParameter("@platformId",platformId),
                                    new SqlParameter("@gamePlayId",gamePlayId),
                                    new SqlParameter("@chineseName",chineseName),
                                    new SqlParameter("@gameName",gameName),
                                    new SqlParameter("@gameType",gameType),
                                    new SqlParameter("@gameId",gameId),
                                    new SqlParameter("@gamePort",gamePort),
                                    new SqlParameter("@ifnew",ifnew),
                                    new SqlParameter("@ifhot",ifhot),
                                    new SqlParameter("@ifrecom",ifrecom),
                                new SqlParameter("@onlyImg",onlyImg)
                                   };
               // A row is a duplicate when a game with the same platform, game name, type and game
               // id already exists; it is counted and skipped.
               if (bll.GetCount(" platformId = @platformId and gameName = @gameName and gameType=@gameType and gameId=@gameId ", pm) > 0)
               {
                   ++repet;
                   continue;
               }
               SqlParameter[] addPm ={new SqlParameter("@platformId",platformId),
                                    new SqlParameter("@gamePlayId",gamePlayId),
                                    new SqlParameter("@chineseName",chineseName),
                                    new SqlParameter("@gameName",gameName),
                                    new SqlParameter("@gameType",gameType),
                                    new SqlParameter("@gameId",gameId),
                                    new SqlParameter("@gamePort",gamePort),
                                    new SqlParameter("@ifnew",ifnew),
                                    new SqlParameter("@ifhot",ifhot),
                                    new SqlParameter("@ifrecom",ifrecom),
                                new SqlParameter("@onlyImg",onlyImg)
                                   };
               if (bll.AddGame(addPm))
               {
                   ++succesCount;
               }
            }
            
            // The all-success wording needs every row inserted, so any duplicate leads to the
            // counted summary instead.
            if (succesCount == dt.Rows.Count)
            {
                context.Response.Write(string.Format("全部导入成功，共{0}条数据！", succesCount));
            }
            else
            {
                // Failures are rows neither inserted nor duplicates: 10 rows with 7 inserted and 2
                // repeats give 1 failure.
                context.Response.Write(string.Format("导入成功【{0}】条,失败【{1}】条,重复【{2}】条。！",succesCount,(dt.Rows.Count-succesCount-repet),repet));
            }
            DeleteFile();
        }
        /// <summary>
        ///  删除excel文档
        /// </summary>
        public void DeleteFile()
        {
            // Closes the connection first, then removes the saved upload; conn and fileUrl1 must
            // already be set by the earlier steps.
            conn.Close();
            File.Delete(fileUrl1);
        }

    }
}
