/*
 * Manages the single record holding the left and right side images and a show flag for an admin
 * page. On first load the page reads that record into protected strings for the markup, creating a
 * default row when none exists. On submit it takes the image paths posted from the form, replaces
 * either one with a newly uploaded file, saves all values through BLL.LeftAndRightIMG, then
 * reloads the record so the page shows what was stored. Upload messages and the save result are
 * joined into msg for display.
 */
using BLL;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class leftandrightIMG : System.Web.UI.Page
    {
        protected string set_hotId;
        protected string set_image_left;
        protected string set_image_right;
        protected string set_show;
        protected string set_rem;
        /// <summary>
        /// Created lazily by Getdata and mysumbilt_Click. Page_Load only creates it when the
        /// request is not a postback, and each request gets a new page instance.
        /// </summary>
        private BLL.LeftAndRightIMG bind_adver;
        protected string msg;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected FileUpload fileLeft;
        protected FileUpload fileright;
        protected Button mysumbilt;

        /// <summary>
        /// 获取数据
        /// </summary>
        void Getdata()
        {
            if (bind_adver == null)
            {
                bind_adver = new BLL.LeftAndRightIMG();
            }
            // A null table makes the code insert a default row and query again, so later loads
            // find data. An empty table makes Rows[0] throw, and the catch below turns that into
            // the message text.
            System.Data.DataTable dt = bind_adver.Query();
            if (dt == null)
            {
                bind_adver.Insert();
                dt = bind_adver.Query();
            }
            if (dt != null)
            {
                try
                {
                    set_show = dt.Rows[0]["status"].ToString();
                    set_image_left = dt.Rows[0]["img_left"].ToString();
                    set_image_right = dt.Rows[0]["img_right"].ToString();
                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                }
            }
        }

        protected void mysumbilt_Click(object sender, EventArgs e)
        {
            if (bind_adver == null)
            {
                bind_adver = new BLL.LeftAndRightIMG();
            }
            string image_left = string.Empty;
            string image_right = string.Empty;
            string message = string.Empty;
            // The posted image paths are the fallback values. An uploaded file replaces its side
            // with the saved path, and a failed upload keeps the posted path but adds the error
            // text.
            string show = Request.Form["show"];
            image_left = Request.Form["image_left"];
            image_right = Request.Form["image_right"];
            var result = new ResultUpload();
            if (fileLeft.HasFile)
            {
                // The fixed file names mean each upload overwrites the previous image for that
                // side.
                result = UpoladImg(this.fileLeft, "index_left.jpg");
                if (result.result)
                {
                    image_left = result.message;
                }
                else
                {
                    message += result.message;
                }
            }
            if (fileright.HasFile)

            {
                result = UpoladImg(this.fileright, "index_right.jpg");
                if (result.result)
                {
                    image_right = result.message;
                }
                else
                {
                    message += result.message;
                }

            }
            // An empty or missing show field becomes status 0. A value that is not numeric makes
            // int.Parse throw, and nothing here catches it.
            if (string.IsNullOrEmpty(show))
            {
                show = "0";
            }

            int status = int.Parse(show);

            // Update receives an empty string as its third argument. The message always ends with
            // the success or failure text, so msg below is always set after a submit.
            if (!bind_adver.Update(image_left, image_right, "", status))
            {
                message += "提交失败！";
            }
            else
            {
                message += "提交成功！";
            }
            // Reloading after the update replaces the page fields with the stored values, not the
            // posted ones.
            Getdata();
            if (!string.IsNullOrEmpty(message))
            {
                msg = message;
            }

        }
        /// <summary>
        /// Carries the upload outcome. On success message holds the web path of the saved file, and
        /// otherwise it holds the error text.
        /// </summary>
        public class ResultUpload
        {
            public string message { get; set; }
            public bool result { get; set; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();
            if (!IsPostBack)
            {
                bind_adver = new BLL.LeftAndRightIMG();
                Getdata();
            }
        }
        public ResultUpload UpoladImg(FileUpload file, string imgName)
        {
            var result = new ResultUpload()
            {
                result = false
            };
            try
            {
                string FileName = System.IO.Path.GetFileName(file.FileName);//获取文件名 带后缀
                string Extension = System.IO.Path.GetExtension(FileName);//获取扩展名 带.
                string Extensions = ".png.jpg";
                // Both strings get a trailing dot, so only whole extensions match. ".JPG" becomes
                // ".jpg.", which is found in ".png.jpg.", but ".jp" becomes ".jp.", which is not
                // found.
                if (Extension != "" && (Extensions + ".").Contains(Extension.ToLower() + "."))
                {
                    string path = AppDomain.CurrentDomain.BaseDirectory + "hot/images/";//获取根目录
                    if (!System.IO.File.Exists(path))//判断路径是否存在，不存在就创建
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                    file.SaveAs(System.IO.Path.Combine(path, imgName));

                    result.result = true;
                    // The returned path is site-relative and matches the folder used above under
                    // the application base directory.
                    result.message = "/hot/images/" + imgName;
                }
                else
                {
                    result.message = "图片格式错误必须是：" + Extensions;
                }
            }
            catch (Exception ex)
            {
                result.message = ex.Message;
            }
            return result;
        }
    }
}
