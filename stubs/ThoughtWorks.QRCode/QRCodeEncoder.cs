// Stand-in for ThoughtWorks.QRCode.Codec.QRCodeEncoder: the members BLL.MakeCodeImage uses, with the
// encoding handed to QRCoder and the modules drawn onto a System.Drawing.Bitmap.
using System.Drawing;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE { ALPHA_NUMERIC, NUMERIC, BYTE }

        public enum ERROR_CORRECTION { L, M, Q, H }

        public ENCODE_MODE QRCodeEncodeMode { get; set; } = ENCODE_MODE.BYTE;

        /// <summary>Pixels per module.</summary>
        public int QRCodeScale { get; set; } = 4;

        /// <summary>0 lets the encoder choose the smallest version that holds the content.</summary>
        public int QRCodeVersion { get; set; } = 7;

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; } = ERROR_CORRECTION.M;

        public Bitmap Encode(string content)
        {
            var ecc = (QRCodeGenerator.ECCLevel)(int)QRCodeErrorCorrect; // L, M, Q, H in the same order
            using (var gen = new QRCodeGenerator())
            using (var data = gen.CreateQrCode(content, ecc, QRCodeEncodeMode == ENCODE_MODE.BYTE, false,
                QRCodeGenerator.EciMode.Default, QRCodeVersion > 0 ? QRCodeVersion : -1))
            {
                int scale = QRCodeScale > 0 ? QRCodeScale : 1;
                int size = data.ModuleMatrix.Count;
                var bmp = new Bitmap(size * scale, size * scale);
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    for (int y = 0; y < size; y++)
                        for (int x = 0; x < size; x++)
                            if (data.ModuleMatrix[y][x])
                                g.FillRectangle(Brushes.Black, x * scale, y * scale, scale, scale);
                }
                return bmp;
            }
        }
    }
}
