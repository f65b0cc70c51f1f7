using System.IO;

namespace braraVia.Common
{
    /// <summary>
    /// Hilfen für Datei- und Verzeichnisnamen.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// Hängt das Verzeichnistrennzeichen (unter Windows der Backslash) an, wenn der Pfad noch
        /// nicht mit einem Trennzeichen endet, so dass Dateinamen direkt angehängt werden können.
        /// </summary>
        public static string EndWithBackslash(string strPath)
        {
            if (strPath.EndsWith("\\") || strPath.EndsWith("/")) return strPath;
            return strPath + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// wie <see cref="EndWithBackslash"/>
        /// </summary>
        public static string AddBackSlash(string strPath)
        {
            return EndWithBackslash(strPath);
        }

        /// <summary>
        /// Ersetzt die Endung des Dateinamens durch strNewEnding (inkl. Punkt oder Zusatz),
        /// z.B. "x/a.dwg" mit "_PolygonErrors.err" zu "x/a_PolygonErrors.err".
        /// </summary>
        public static string FileNameReplaceExtension(this string strFile, string strNewEnding)
        {
            return Path.ChangeExtension(strFile, null) + strNewEnding;
        }
    }
}
