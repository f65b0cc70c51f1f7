namespace braraVia.Common
{
    /// <summary>
    /// Bilddatei (z.B. eine Textur): vollständiger Pfad und Name ohne Endung.
    /// </summary>
    public class ImageData
    {
        public ImageData(string strFile)
        {
            File = strFile;
        }

        /// <summary>
        /// keine Bilddatei (leerer Pfad)
        /// </summary>
        public static readonly ImageData Empty = new ImageData(string.Empty);

        /// <summary>
        /// vollständiger Pfad der Bilddatei
        /// </summary>
        public string File { get; }

        /// <summary>
        /// Dateiname ohne Verzeichnis und Endung (z.B. als Materialname)
        /// </summary>
        public string Filename => System.IO.Path.GetFileNameWithoutExtension(File);
    }
}
