/*
 * Every icon property returns one shared 16x16 bitmap, built on first access and then frozen, so
 * all WPF windows that bind these icons get the same image object.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Symbole (16x16) der WPF-Fenster (z.B. SysVarDbManager). Die Bilder selbst liegen nicht vor:
    /// jedes Symbol ist ein leerer (transparenter) Platzhalter.
    /// </summary>
    public static class ScImages
    {
        /// <summary>
        /// Cache for the shared bitmap; null until Blank is first read.
        /// </summary>
        private static ImageSource _Blank;

        private static ImageSource Blank
        {
            get
            {
                if (_Blank == null)
                {
                    // 16x16 pixels at 96 dpi in Bgra32 with 4 bytes per pixel: stride 16*4 = 64
                    // bytes per row, buffer 16*16*4 = 1024 bytes.
                    _Blank = BitmapSource.Create(16, 16, 96, 96, PixelFormats.Bgra32, null, new byte[16 * 16 * 4], 16 * 4);
                    // Freezing makes the image read-only, so every property can share it and it
                    // can be used from threads other than the one that created it.
                    _Blank.Freeze();
                }
                return _Blank;
            }
        }

        public static ImageSource AsciiTxt { get { return Blank; } }
        public static ImageSource BulletListDefault { get { return Blank; } }
        public static ImageSource BulletListItem { get { return Blank; } }
        public static ImageSource Command { get { return Blank; } }
        public static ImageSource ConvertToTable { get { return Blank; } }
        public static ImageSource Hint { get { return Blank; } }
        public static ImageSource Paragraph { get { return Blank; } }
        public static ImageSource Properties { get { return Blank; } }
        public static ImageSource Table { get { return Blank; } }
        public static ImageSource TableCell { get { return Blank; } }
        public static ImageSource TableHeadCell { get { return Blank; } }
        public static ImageSource TableRow { get { return Blank; } }
        public static ImageSource UpdateFields { get { return Blank; } }
        public static ImageSource WriteModifiedProperties { get { return Blank; } }
        public static ImageSource ZoomPrevious { get { return Blank; } }
    }
}
