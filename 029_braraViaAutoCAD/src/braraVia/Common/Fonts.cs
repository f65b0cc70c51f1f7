using System;
using System.Drawing.Text;
using System.Linq;
using Microsoft.Win32;

namespace braraVia.Common
{
    /// <summary>
    /// Die installierten Windows-Schriften.
    /// </summary>
    public static class Fonts
    {
        /// <summary>
        /// Verzeichnis der Windows-Schriften
        /// </summary>
        public static string Path
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.Fonts); }
        }

        /// <summary>
        /// voller Pfad der Datei des Fonts (Einträge "Name (TrueType)" = "datei.ttf" unter
        /// HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts); null, wenn der Font dort nicht steht
        /// </summary>
        public static string GetFontFileName(string strFont)
        {
            using (RegistryKey oKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts"))
            {
                if (oKey == null) return null;
                foreach (string sName in oKey.GetValueNames())
                {
                    if (string.Equals(sName, strFont, StringComparison.OrdinalIgnoreCase) || sName.StartsWith(strFont + " (", StringComparison.OrdinalIgnoreCase))
                        return System.IO.Path.Combine(Path, oKey.GetValue(sName).ToString());
                }
            }
            return null;
        }

        /// <summary>
        /// prüft, ob eine Schriftfamilie des Namens installiert ist
        /// </summary>
        public static bool IsInstalled(string strFont)
        {
            using (var oFonts = new InstalledFontCollection())
                return oFonts.Families.Any(f => string.Equals(f.Name, strFont, StringComparison.OrdinalIgnoreCase));
        }
    }
}
