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

        /// <summary>
        /// Speichert ein verkleinertes Bild der Bilddatei (höchstens nEdge x nEdge Pixel, Seitenverhältnis
        /// bleibt) als PNG unter strThumbFile bzw. ohne Angabe als "&lt;Datei&gt;_thumb.png" daneben.
        /// Liefert den Namen des Vorschaubildes, null, wenn die Datei kein lesbares Bild ist.
        /// </summary>
        public static string CreateThumbnail(string strFile, int nEdge = 100, string strThumbFile = null)
        {
            if (strThumbFile == null) strThumbFile = System.IO.Path.ChangeExtension(strFile, null) + "_thumb.png";
            try
            {
                using (Image oImage = Image.FromFile(strFile))
                using (Image oThumb = ScaleProportionally(oImage, nEdge, nEdge))
                    oThumb.Save(strThumbFile, System.Drawing.Imaging.ImageFormat.Png);
                return strThumbFile;
            }
            catch (System.IO.FileNotFoundException) { return null; }
            catch (OutOfMemoryException) { return null; }
            catch (ArgumentException) { return null; }
        }
    }
}
