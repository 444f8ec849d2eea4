/*
 * Backs an admin form that creates or edits one promotion record. Page_Load either loads an
 * existing record by the hotid query value or clears the form fields. btn_submit_Click reads the
 * posted fields, uploads optional mobile and PC images, builds a MODEL.Hot, and inserts or updates
 * it through HotBLL. The stored pc, title and hottime values are HTML wrapped around the typed
 * text, and GetHotById strips that wrapping again so the form shows the plain text. The protected
 * set_* strings, typeStr, isCS/isZCS and msg carry what each handler leaves for rendering.
 */
using BLL;
using MODEL;
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Configuration;
using System.IO;
using ResultUpload = Casino.admin.indexhot.ResultUpload;

namespace Casino.admin
{
    public partial class hotedit : System.Web.UI.Page
    {
        protected string set_hotId;
        protected string set_type;
        protected string set_typeName;
        protected string set_mobileImg;
        protected string set_mobile;
        protected string set_pcImg;
        protected string set_pc;
        /// <summary>
        /// Holds the option tags that SetTypeName builds, one per promotion type.
        /// </summary>
        protected string typeStr;
        protected string set_hotBtn;
        protected string set_title;
        protected string set_hottime;
        protected string ZCmoney;
        protected string CSId;
        /// <summary>
        /// isZCS and isCS hold a style attribute that hides one of two sections; GetHotById sets
        /// exactly one of them per load.
        /// </summary>
        protected string isZCS;
        protected string isCS;
        protected string msg = null;
        /// <summary>
        /// The apply-link anchor that sits before the content div in the stored pc HTML, or empty
        /// when the record has no link; the constructor resets it on every request.
        /// </summary>
        protected string hotappStr;
        /// <summary>
        /// Created lazily by each method because on a postback Page_Load does not create it before
        /// the click handler runs.
        /// </summary>
        BLL.HotBLL _hotBLL;
        public hotedit()
        {
            hotappStr = "";
        }
        protected void btn_submit_Click(object sender, EventArgs e)
        {
            if (_hotBLL == null)
            {
                _hotBLL = new BLL.HotBLL();
            }
            string hotId = Request.Form["hotId"];
            string type = Request.Form["type"];
            string typeName = Request.Form["typeName"];
            string mobileImg = Request.Form["mobileImg"];
            string pcImg = Request.Form["pcImg"];
            string ZCmoney = Request.Form["hotZCmoney"];
            int number = 0;
            MODEL.Hot model = new MODEL.Hot();
            // -1 marks a new record; a posted hotId that parses as an integer turns the save into
            // an update.
            model.Id = -1;
            if (int.TryParse(hotId, out number))
            {
                model.Id = int.Parse(hotId);
            }
            // Only the value "1" adds the apply link; a missing field counts as "" and removes it.
            string hotbtnvalues = Request.Form["hotbtnvalues"] == null ? "" : Request.Form["hotbtnvalues"];
            if (hotbtnvalues != "1")
            {
                hotappStr = "";
            }
            else
            {
                // On a postback nothing has set hotappStr since the constructor, so the link is
                // built here with the current Id; for a new record that gives data-id="-1", which
                // is patched after insert.
                if (String.IsNullOrEmpty(hotappStr))
                {
                    hotappStr = "<a class=\"hotApplication\" data-id=\"" + model.Id.ToString() + "\">申请活动</a>";
                }
            }

            // The stored pc shape is link + <div class="hotcontent"> + text + </div>; GetHotById
            // cuts by these exact markers, so changing this wrapper breaks reloading.
            string pc = hotappStr + "<div class=\"hotcontent\">" + Request.Form["pc"] + "</div>";
            string title = "<h3>" + Request.Form["title"] + "</h3>";
            // The label prefix added here is removed again in GetHotById when the form is
            // refilled.
            string hottime = "<h6>活动时间：" + Request.Form["hottime"] + "</h6>";
            // A local that hides the msg field; it is copied into this.msg only at the end of the
            // success branch.
            string msg = string.Empty;
            if (!String.IsNullOrEmpty(type) && !String.IsNullOrEmpty(typeName))
            {
                ResultUpload resultMobile = new ResultUpload();
                ResultUpload resultPc = new ResultUpload();

                #region 

                // Without a new file, mobileImg keeps the posted value, so an edit that uploads
                // nothing keeps the existing image URL.
                if (filemobile.HasFile)
                {
                    resultMobile = UpoladImg(filemobile, "m");
                    if (!resultMobile.result)
                    {
                        msg += "手机页面图片上传失败！";
                    }
                    else
                    {
                        // On success the upload result's message is the public URL of the saved
                        // file.
                        mobileImg = resultMobile.message;
                    }
                }

                if (filepc.HasFile)
                {
                    resultPc = UpoladImg(filepc, "p");
                    if (!resultPc.result)
                    {
                        msg += "手机页面图片上传失败！";
                    }
                    else
                    {
                        pcImg = resultPc.message;
                    }
                }

                #endregion
                // int.Parse throws a FormatException if type is not numeric; nothing in this
                // handler catches it.
                model.Type = int.Parse(type);
                model.TypeName = typeName;
                model.Mobileimg = mobileImg;
                model.Mobile = "";
                model.Pcimg = pcImg;
                model.Pc = pc;
                model.Title = title;
                model.Hottime = hottime;

                // An empty or non-numeric hotZCmoney is saved as 0.
                int zc = 0;
                int.TryParse(ZCmoney, out zc);
                model.ZCmoney = zc;
                bool isSubmitState = false;
                string savedHotId = "";
                if (model.Id != -1)
                {
                    savedHotId = model.Id.ToString();
                    isSubmitState = _hotBLL.UpdateHot(model);
                }
                else
                {
                    // InsertHot returns the new key as text; an empty string counts as a failed
                    // insert.
                    savedHotId = _hotBLL.InsertHot(model);
                    if (!String.IsNullOrEmpty(savedHotId))
                    {
                        isSubmitState = true;
                        if (hotappStr != "")
                        {
                            //新增时申请链接的id要插入后才有
                            model.Id = int.Parse(savedHotId);
                            // Example: inserting with the link enabled returns "57", so
                            // data-id="-1" becomes data-id="57" and the record is saved a second
                            // time with the real id.
                            model.Pc = model.Pc.Replace("data-id=\"-1\"", "data-id=\"" + savedHotId + "\"");
                            isSubmitState = _hotBLL.UpdateHot(model);
                        }
                    }
                }
                if (!isSubmitState)
                {
                    msg += "提交失败！";
                }
                else
                {
                    msg += "提交成功！";
                }
                //新增返回主键判断，原本无法对相同的进行修改和获取
                GetHotById(savedHotId); //最好重新绑定
                this.msg = msg;
            }
            else
            {
                this.msg = "类型名称不能为空！";
                // Only an edit has a record to reload; a new form stays empty after this error.
                if (!String.IsNullOrEmpty(hotId))
                {
                    GetHotById(hotId);
                }
            }
        }

        /// <summary>
        /// Fills the set_* fields from the first row for hotId and undoes the HTML wrapping done in
        /// btn_submit_Click. Any exception, including an empty table at Rows[0], ends up as the
        /// text in msg.
        /// </summary>
        private void GetHotById(string hotId)
        {
            if (_hotBLL == null)
            {
                _hotBLL = new BLL.HotBLL();
            }
            // Runs before the lookup so the type options exist even if reading the row throws.
            SetTypeName();
            DataTable dt = _hotBLL.GetHotById(hotId);
            try
            {
                if (dt != null)
                {
                    this.set_type = dt.Rows[0]["type"].ToString();
                    this.set_hotId = dt.Rows[0]["id"].ToString();
                    this.set_typeName = dt.Rows[0]["typeName"].ToString();
                    this.set_mobileImg = dt.Rows[0]["mobileImg"].ToString();
                    this.set_mobile = dt.Rows[0]["mobile"].ToString();
                    this.set_pcImg = dt.Rows[0]["pcImg"].ToString();
                    this.set_pc = dt.Rows[0]["pc"].ToString(); this.set_pc = this.set_pc.Trim();
                    // Compares the record's type with the id that GetApplicationHotType returns
                    // for that type name; a match hides the isCS section, anything else hides the
                    // isZCS section.
                    if (this.set_type == new BLL.HotBLL().GetApplicationHotType("注册优惠"))
                    {
                        isCS = "style=\"display:none\"";
                    }
                    else
                    {
                        isZCS = "style=\"display:none\"";
                    }
                    this.ZCmoney = dt.Rows[0]["ZCmoney"].ToString();
                    this.CSId = dt.Rows[0]["CSId"].ToString();
                    // > 0 is enough here because the link text always follows the opening anchor
                    // tag, so it can never sit at index 0.
                    if (this.set_pc.IndexOf("申请活动</a>") > 0)
                    {
                        // + 8 covers the 4 characters of the link text plus the 4 of "</a>", so
                        // hotappStr keeps the whole anchor, which later submits reuse.
                        hotappStr = this.set_pc.Substring(0, this.set_pc.IndexOf("申请活动") + 8);
                        this.set_hotBtn = "1";
                    }
                    else
                    {
                        this.set_hotBtn = "0";
                    }
                    // + 12 skips "hotcontent" (10 characters) plus the closing quote and ">" of
                    // the div tag, so the text starts right after <div class="hotcontent">.
                    this.set_pc = this.set_pc.Substring(this.set_pc.IndexOf("hotcontent") + 12);
                    // Drops the last 6 characters, the "</div>" closing tag; this relies on the
                    // Trim above having removed any trailing whitespace.
                    this.set_pc = this.set_pc.Substring(0, this.set_pc.Length - 6);
                    this.set_title = dt.Rows[0]["title"] == null ? "" : dt.Rows[0]["title"].ToString().Trim();
                    this.set_hottime = dt.Rows[0]["hottime"] == null ? "" : dt.Rows[0]["hottime"].ToString().Trim();
                    // Strips the <h3> and <h6> wrappers added on save; a length of 0 means no
                    // truncation.
                    this.set_title = ReplaceHtmlTag(this.set_title, 0);
                    this.set_hottime = ReplaceHtmlTag(this.set_hottime, 0);
                    this.set_hottime = this.set_hottime.Replace("活动时间：", "");
                }
            }
            catch (Exception ex)
            {
                this.msg = ex.Message;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, including postbacks, before any form handling.
            AdminPub.cookie_session();
            if (!IsPostBack)
            {
                _hotBLL = new BLL.HotBLL();
                string hotId = Request.QueryString["hotid"];
                if (!String.IsNullOrEmpty(hotId))
                {
                    GetHotById(hotId);
                }
                else
                {
                    // A new record: empty type options are still needed for the select, and every
                    // form field starts blank.
                    SetTypeName();
                    set_hotId = "";
                    set_typeName = "";
                    set_mobileImg = "";
                    set_mobile = "";
                    set_pcImg = "";
                    set_pc = "";
                    set_type = "";
                    set_hotBtn = "";
                    hotappStr = "0";
                    ZCmoney = "0";
                    CSId = "0";
                }
            }
        }

        /// <summary>
        /// Removes every &lt;...&gt; tag and then every &amp;...; entity, then truncates only when
        /// length is positive and shorter than the text. Example:
        /// "&lt;h3&gt;Big&amp;nbsp;Sale&lt;/h3&gt;" becomes "BigSale".
        /// </summary>
        public static string ReplaceHtmlTag(string html, int length = 0)
        {
            string strText = System.Text.RegularExpressions.Regex.Replace(html, "<[^>]+>", "");
            strText = System.Text.RegularExpressions.Regex.Replace(strText, "&[^;]+;", "");

            if (length > 0 && strText.Length > length)
                return strText.Substring(0, length);

            return strText;
        }

        /// <summary>
        /// Builds one option per row of GetHotTypeTable, using the id column as the value and name
        /// as the text; typeStr is empty when the table is null.
        /// </summary>
        public void SetTypeName()
        {
            if (_hotBLL == null)
            {
                _hotBLL = new BLL.HotBLL();
            }
            DataTable dt = _hotBLL.GetHotTypeTable();
            StringBuilder sb = new StringBuilder();
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sb.Append("<option value=\"" + dt.Rows[i]["id"] + "\">" + dt.Rows[i]["name"] + "</option>");
                }
            }
            typeStr = sb.ToString();
        }

        /// <summary>
        /// Saves an uploaded image under hot/images/ in both the application folder and the folder
        /// in the Gpath setting, and returns the public URL in message. On a rejected type or an
        /// exception, result stays false and message carries the reason.
        /// </summary>
        public ResultUpload UpoladImg(FileUpload file, string type)
        {
            string http = Request.Url.ToString();
            string yuming1 = string.Format("http://{0}", Request.Url.Authority);
            // The scheme is picked by whether the full request URL contains "https" anywhere.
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
                string leixingknimg = @".bmp.dib.rle.emf.gif.jpg.jpeg.jpe.jif.pcx.dcx.pic.png.tga.tif.tiff.xif.wmf.jfif";
                Random susiji = new Random();
                // Example: type "m" gives "hotm" + a 12-hour timestamp + a random number from 100
                // to 998 (the upper bound of Next is exclusive) + the original extension.
                mingzi = "hot" + type + DateTime.Now.ToString("yyyyMMddhhmmss") + susiji.Next(100, 999) + laxing;
                string physicalPath = "";
                // Appending "." to both sides makes only whole extensions match: ".jpg" looks for
                // ".jpg." and is accepted, while ".jp" looks for ".jp." and is rejected.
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
                    if (!File.Exists(physicalPath))
                    {
                        Directory.CreateDirectory(physicalPath);
                    }
                    // The same upload is written twice, so both folders hold an identical file
                    // under the same name.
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

        /// <summary>
        /// Returns true only if System.Drawing can load the file at path as an image, and false on
        /// any exception.
        /// </summary>
        public bool IsImage(string path)
        {
            try
            {
                System.Drawing.Image bmp = System.Drawing.Image.FromFile(path);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Accepts a posted file only if its content type contains "image/", it has at least 50
        /// bytes, and it decodes to an image with a positive width × height.
        /// </summary>
        protected bool isValidImage(HttpPostedFile postedFile)
        {
            string sMimeType = postedFile.ContentType.ToLower();
            // "image/bmp"  "image/gif" "image/jpeg"  "image/png"
            if (sMimeType.IndexOf("image/") < 0)
                return false;

            if (postedFile.ContentLength < 50)
                return false;

            try
            {
                System.Drawing.Image imgPostedFile = System.Drawing.Image.FromStream(postedFile.InputStream);
                if ((imgPostedFile.Width * imgPostedFile.Height) < 1)
                {
                    return false;
                }

                imgPostedFile.Dispose();
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }
    }
}
