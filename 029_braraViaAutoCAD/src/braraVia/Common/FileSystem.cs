using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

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

        /// <summary>
        /// Liest die Zeilen nStart bis nEnd (ab 1 gezählt, beide eingeschlossen) der Textdatei;
        /// nStart 0 liest ab der ersten, nEnd 0 bis zur letzten Zeile.
        /// </summary>
        public static List<string> ReadTextFile(string strFile, int nStart, int nEnd)
        {
            IEnumerable<string> lines = File.ReadLines(strFile).Skip(nStart > 1 ? nStart - 1 : 0);
            if (nEnd > 0) lines = lines.Take(nEnd - (nStart > 1 ? nStart - 1 : 0));
            return lines.ToList();
        }

        /// <summary>
        /// Schreibt die Zeilen in die Textdatei (eine vorhandene wird ersetzt); nEncoding wählt die
        /// Kodierung: 0 ANSI (Systemstandard), 1 ASCII, 2 UTF-8, 3 Unicode (UTF-16), 4 UTF-32.
        /// Liefert false, wenn die Datei nicht geschrieben werden kann.
        /// </summary>
        public static bool WriteTextFile(string strFile, int nEncoding, IEnumerable<string> lstLines)
        {
            Encoding[] arrEncodings = { Encoding.Default, Encoding.ASCII, Encoding.UTF8, Encoding.Unicode, Encoding.UTF32 };
            try
            {
                File.WriteAllLines(strFile, lstLines, arrEncodings[nEncoding]);
                return true;
            }
            catch (IOException) { return false; }
            catch (System.UnauthorizedAccessException) { return false; }
        }
    }
}
