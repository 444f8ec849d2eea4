/*
 * Encodes a string as a QR code image, saves it as a PNG in the site's makecodeimages folder and
 * returns the site-relative path, which pages can use directly as an image source.
 */
using ThoughtWorks.QRCode.Codec;
using System.Drawing;
using System;
using System.Drawing.Imaging;
using System.Web;

namespace BLL
{
    /// <summary>
    /// 二维码生成
    /// </summary>
    public class MakeCodeImage
    {
        /// <summary>
        /// 二维码生成保存 调用方法
        /// </summary>
        /// <param name="link">URL</param>
        /// <returns></returns>
        public string GetQRCodeBmp(string link)
        {
            QRCodeEncoder encoder = new QRCodeEncoder();
            encoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE; //编码方式(注意：BYTE能支持中文，ALPHA_NUMERIC扫描出来的都是数字)
            encoder.QRCodeScale = 8;//大小(值越大生成的二维码图片像素越高)
            encoder.QRCodeVersion = 0;//版本(注意：设置为0主要是防止编码的字符串太长时发生错误)
            encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;//错误效验、错误更正(有4个等级)
            Bitmap bmp = encoder.Encode(link);
            // The second-level timestamp plus a 32-character GUID gives each file a distinct name,
            // so calls in the same second do not overwrite each other.
            string filename = "/makecodeimages/" + DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N") + ".png";
            // MapPath relies on HttpContext.Current, so this only works inside a web request, and
            // the target folder must already exist for Save to succeed.
            bmp.Save(HttpContext.Current.Server.MapPath(filename), ImageFormat.Png);
            bmp.Dispose();

            return filename;
        }

    }
}
