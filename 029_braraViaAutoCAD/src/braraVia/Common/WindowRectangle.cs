using System.Runtime.InteropServices;

namespace braraVia.Common
{
    /// <summary>
    /// Fensterrechteck in Bildschirmkoordinaten (Win32 RECT), wie es Windows.GetWindowPosition liefert.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WindowRectangle
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        /// <summary>
        /// Breite und Höhe des Fensters
        /// </summary>
        public int[] Size
        {
            get { return new[] { Right - Left, Bottom - Top }; }
        }
    }
}
