using System.Windows;
using System.Windows.Media;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Farben der WPF-Fenster (z.B. SysVarDbManager).
    /// </summary>
    public static class ScColors
    {
        /// <summary>
        /// Hintergrund der Listen- und Textfelder: die Windows-Farbe der Steuerelemente
        /// </summary>
        public static Brush ControlBackground
        {
            get { return SystemColors.ControlBrush; }
        }
    }
}
