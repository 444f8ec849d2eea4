/*
 * Makes a five-digit numeric code, stores it in the session under "ValidateCode" and returns it
 * drawn as a noisy JPEG. CreateValidateCode picks the digits and CreateValidateGraphic renders
 * them. The session is written before the image is built, so the stored value always matches the
 * picture served.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;

namespace Casino.member.ajax {
    /// <summary>
    /// vaildatacode 的摘要说明
    /// </summary>
    public class vaildatacode : IHttpHandler, IRequiresSessionState {

        public bool IsReusable {
            get {
                return false;
            }
        }


        /// <summary>
        /// Seeds a Random from four cryptographic bytes and derives one seed per digit, spaced
        /// 10000 apart. From each seed it draws a number with at least length+1 digits, then keeps
        /// one digit from a random position in that number.
        /// </summary>
        public string CreateValidateCode(int length) {
            int[] randMembers = new int[length];
            int[] validateNums = new int[length];
            string validateNumberStr = "";

            byte[] seedBytes = new byte[4];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider()) {
                rng.GetBytes(seedBytes);
            }
            System.Random rand = new System.Random(BitConverter.ToInt32(seedBytes, 0));
            // The upper bound leaves room for the increments. With length 5 the base stays below
            // Int32.MaxValue - 50000, so five additions of 10000 cannot overflow.
            int seekSeek = rand.Next(0, Int32.MaxValue - length * 10000);
            int[] seeks = new int[length];
            for (int i = 0; i < length; i++) {
                seekSeek += 10000;
                seeks[i] = seekSeek;
            }
            for (int i = 0; i < length; i++) {
                rand = new System.Random(seeks[i]);
                // 10 to the power of length; for 5 that is 100000, so every drawn number has at
                // least six digits.
                int minValue = (int)Math.Pow(10.0, (double)length);
                randMembers[i] = rand.Next(minValue, Int32.MaxValue);
            }

            for (int i = 0; i < length; i++) {
                string numStr = randMembers[i].ToString();
                int numLength = numStr.Length;
                Random rand2 = new Random();
                // The upper bound of Next is exclusive, so the position ranges from 0 to numLength
                // - 2.
                int numPosition = rand2.Next(0, numLength - 1);
                validateNums[i] = Int32.Parse(numStr.Substring(numPosition, 1));
            }
            for (int i = 0; i < length; i++) {
                validateNumberStr += validateNums[i].ToString();
            }

            return validateNumberStr;
        }

        /// <summary>
        /// The canvas is 12 pixels wide per character and 22 high, so five digits give 60 by 22.
        /// The finally block disposes the Graphics and the Bitmap even if drawing fails.
        /// </summary>
        public byte[] CreateValidateGraphic(string validateCode) {
            Bitmap image = new Bitmap((int)Math.Ceiling((validateCode.Length * 12.0)), 22);
            Graphics g = Graphics.FromImage(image);
            MemoryStream ms;
            byte[] arrayImg;
            try {

                Random random = new Random();
                g.Clear(Color.White);
                for (int i = 0; i < 25; i++) {
                    int x1 = random.Next(image.Width);
                    int x2 = random.Next(image.Width);
                    int y1 = random.Next(image.Height);
                    int y2 = random.Next(image.Height);
                    using (Pen pen = new Pen(Color.Silver)) { g.DrawLine(pen, x1, y1, x2, y2); }
                }
                Font font = new System.Drawing.Font("Arial", 12, (FontStyle.Bold | FontStyle.Italic));
                LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, image.Width, image.Height),
                Color.Blue, Color.DarkRed, 1.2f, true);
                g.DrawString(validateCode, font, brush, 3, 2);
                font.Dispose();
                brush.Dispose();

                // 100 random pixels in random colours are set after the text, so they overlay it.
                for (int i = 0; i < 100; i++) {
                    int x = random.Next(image.Width);
                    int y = random.Next(image.Height);
                    image.SetPixel(x, y, Color.FromArgb(random.Next()));
                }

                using (Pen pen = new Pen(Color.Silver)) { g.DrawRectangle(pen, 0, 0, image.Width - 1, image.Height - 1); }
                ms = new System.IO.MemoryStream();
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                arrayImg = ms.ToArray();
            } finally {
                g.Dispose();
                image.Dispose();
            }
            return arrayImg;
        }
        public void ProcessRequest(HttpContext context) {
            context.Response.ContentType = "application/octet-stream";
            string checkCode = CreateValidateCode(5);
            context.Session["ValidateCode"] = checkCode;
            byte[] arrayImg = CreateValidateGraphic(checkCode);
            // ClearContent drops anything already buffered, so only the JPEG bytes are sent, with
            // the content type reset to image/jpeg.
            context.Response.ClearContent();
            context.Response.ContentType = "image/jpeg";
            context.Response.BinaryWrite(arrayImg);
        }
    }
}
