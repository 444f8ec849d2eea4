/*
 * Edits the single index promotion image record and its show flag and remark. On first load,
 * Page_Load calls GetHotById with an empty id, which reads the first row of GetIndexHotAll. On
 * submit, mysumbilt_Click uploads an optional image, or keeps the posted image URL, and then
 * inserts or updates through HotBLL. Afterwards it reloads by the saved id so the form shows the
 * stored values. ResultUpload, declared here, is also used by the hotedit page through a using
 * alias.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Configuration;

namespace Casino.admin
{
    public partial class indexhot : System.Web.UI.Page
    {
        protected string set_hotId;
        protected string set_image;
        protected string set_show;
        protected string set_rem;
        BLL.HotBLL _hotBLL;
        protected string msg = null;

        /// <summary>
        /// An empty hotId reads every record and takes the first row; otherwise it reads the row
        /// with that id. Only null is checked, so an empty table raises an exception, and its text
        /// goes to msg.
        /// </summary>
        private void GetHotById(string hotId)
        {
            if (_hotBLL == null)
            {
                _hotBLL = new BLL.HotBLL();
            }
            DataTable dt;
            if (!String.IsNullOrEmpty(hotId))
            {
                dt = _hotBLL.GetIndexHotById(hotId);
            }
            else
            {
                dt = _hotBLL.GetIndexHotAll();
            }

            if (dt != null)
            {
                try
                {
                    this.set_show = dt.Rows[0]["show"].ToString();
                    this.set_image = dt.Rows[0]["image"].ToString();
                    this.set_hotId = dt.Rows[0]["id"].ToString();
                    this.set_rem = dt.Rows[0]["rem"].ToString();

                }
                catch (Exception ex)
                {
                   this.msg = ex.Message;
                }
            }
        }

        /// <summary>
        /// Result of UpoladImg: result is true on success, and message holds either the public URL
        /// of the saved file or the error text.
        /// </summary>
        public class ResultUpload
        {
            public string message { get; set; }
            public Boolean result { get; set; }
        }

        /// <summary>
        /// Same flow as hotedit.UpoladImg, but only .png and .jpg pass the check; for example
        /// ".jpeg" looks for ".jpeg." in ".png.jpg." and is rejected.
        /// </summary>
        public ResultUpload UpoladImg(FileUpload file, string type)
        {
            string http = Request.Url.ToString();
            string yuming1 = string.Format("http://{0}", Request.Url.Authority);
            if (http.Contains("https"))
            {
                yuming1 = string.Format("https://{0}", Request.Url.Authority);
            }
            ResultUpload result = new ResultUpload();
            result.result = false;
            string mingzi = string.Empty;
            try
            {

                string fileName = System.IO.Path.GetFileName(file.FileName);
                string laxing = System.IO.Path.GetExtension(fileName);
                string leixingknimg = @".png.jpg";
                Random susiji = new Random();
                mingzi = "hot" + type + DateTime.Now.ToString("yyyyMMddhhmmss") + susiji.Next(100, 999) + laxing;
                string physicalPath = "";
                if (laxing != "" && (leixingknimg + ".").Contains(laxing.ToLower() + "."))
                {
                    string path1 = AppDomain.CurrentDomain.BaseDirectory + "hot/images/";
                    string path2 = ConfigurationManager.AppSettings["Gpath"];
                    physicalPath = Path.Combine(path2, "hot/images/");
              
                    //判断文件夹是否存在
                    if (!File.Exists(path1))
                    {
                        Directory.CreateDirectory(path1);
                    }
                    //判断文件夹是否存在
                    if (!File.Exists(physicalPath))
                    {
                        Directory.CreateDirectory(physicalPath);
                    }
                    file.SaveAs(Path.Combine(path1, mingzi));
                    file.SaveAs(Path.Combine(physicalPath, mingzi));
                    result.result = true;
                    result.message = yuming1 + "/hot/images/" + mingzi;
                }
                else
                {
                    result.message = "图片格式错误必须是：" + leixingknimg;
                }

            }
            catch (Exception ex)
            {
                result.message = ex.Message;
            }
            return result;
        }
        protected void mysumbilt_Click(object sender, EventArgs e)
        {
            if (_hotBLL == null)
            {
                _hotBLL = new BLL.HotBLL();
            }
            string img = string.Empty;
            string msg = string.Empty;
            string show = Request.Form["show"];
            string image = Request.Form["image"];
            string hotId = Request.Form["hotId"];
            string rem= Request.Form["set_rem"];


            #region 
            // Upload failure is reported but does not stop the save; the posted image value is
            // used instead.
            ResultUpload result = new ResultUpload();
            if (filemobile.HasFile)
            {
                result = UpoladImg(filemobile, "i");
                if (!result.result)
                {
                    msg += "手机页面图片上传失败！";
                }
                else
                {
                    img = result.message;
                }
            }
            #endregion
            MODEL.Indexhot model = new MODEL.Indexhot();
            if (!String.IsNullOrEmpty(img))
            {
                model.Image = img;
            }
            else
            {
                model.Image = image;
            }
            // A missing show value defaults to 1; a non-numeric value makes int.Parse throw,
            // uncaught here.
            if (String.IsNullOrEmpty(show))
            {
                show = "1";
            }
            model.Show = int.Parse(show);
            model.Rem = rem;
            bool isSubmitState = false;
            string savedHotId = "";
            int hotKey = -1;
            // TryParse sets hotKey to 0 when hotId is missing or non-numeric, overwriting the -1,
            // so that case becomes an insert.
            int.TryParse(hotId, out hotKey);
            model.Id = hotKey;
            // Any non-zero id, including a negative one, is treated as an update.
            if (model.Id != 0)
            {
                savedHotId = model.Id.ToString();
                isSubmitState = _hotBLL.UpdateIndexHot(model);
            }
            else
            {
                savedHotId = _hotBLL.InsertIndexHot(model);
                if (!String.IsNullOrEmpty(savedHotId))
                {
                    isSubmitState = true;
                }
            }
            //新增返回主键判断，原本无法对相同的进行修改和获取
            if (!isSubmitState)
            {
                msg += "提交失败！";
            }
            else
            {
                msg += "提交成功！";
            }
            GetHotById(savedHotId);
            {
                // Either the failure or the success text is always appended above, so msg is
                // always set here.
                if (!String.IsNullOrEmpty(msg))
                {
                    this.msg = msg;
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            if (!IsPostBack)
            {
                _hotBLL = new BLL.HotBLL();
                GetHotById(""); //查询最后一张图片
            }
        }
    }
}
