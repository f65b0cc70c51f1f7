using System;

namespace braraVia.Common
{
    /// <summary>
    /// Angaben zum Betriebssystem und zum laufenden Prozess.
    /// </summary>
    public static class OS
    {
        /// <summary>
        /// true, wenn der Prozess (AutoCAD) als 64-Bit-Prozess läuft.
        /// </summary>
        public static bool Is64Bit => Environment.Is64BitProcess;

        /// <summary>
        /// true auf einem 64-Bit-Betriebssystem.
        /// </summary>
        public static bool Is64BitOS => Environment.Is64BitOperatingSystem;

        /// <summary>
        /// Programmverzeichnis der 32-Bit-Programme ("Program Files (x86)").
        /// </summary>
        public static string ProgramFilesx86 => Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
    }
}
