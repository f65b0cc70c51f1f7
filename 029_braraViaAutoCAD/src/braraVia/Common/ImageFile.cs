using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace braraVia.Common
{
    /// <summary>
    /// Bildhilfen.
    /// </summary>
    public static class ImageFile
    {
        /// <summary>
        /// Eigene Bitmap-Instanz eines Ressourcen-Symbols.
        /// </summary>
        public static Image RessourceImage(Icon oIcon)
        {
            return oIcon.ToBitmap();
        }

        /// <summary>
        /// Verkleinert bzw. vergrößert das Bild in eine neue Bitmap, die höchstens nWidth x nHeight
        /// groß ist; das Seitenverhältnis bleibt erhalten.
        /// </summary>
        public static Image ScaleProportionally(Image oImage, int nWidth, int nHeight)
        {
            double dblScale = Math.Min((double)nWidth / oImage.Width, (double)nHeight / oImage.Height);
            int w = Math.Max(1, (int)Math.Round(oImage.Width * dblScale));
            int h = Math.Max(1, (int)Math.Round(oImage.Height * dblScale));
            Bitmap oResult = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(oResult))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(oImage, 0, 0, w, h);
            }
            return oResult;
        }
    }
}
