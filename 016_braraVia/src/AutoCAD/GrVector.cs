using System.Linq;

using System.Runtime.InteropServices;
using System.Security;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// This is one temporary line drawn through the native acedGrDraw call.
    /// </summary>
    public class GrVector
    {
        #region Private members
        private int _Color;
        private bool _Highlight;
        private Point3d _Start;
        private Point3d _End;
        #endregion
        #region Externals
        [DllImport("AcCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [SuppressUnmanagedCodeSecurity()]
        private static extern int acedGrDraw(
           // 3 element array (3d point)
           [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)]
            double[] ptStart,
           // 3 element array (3d point)
           [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)]
            double[] ptEnd,
            // Color table number (0-255 inclusive)
            int nColor,
            // Highlight (0 = normal, anything else is highlight)
            int nHighlight);
        #endregion
        #region Properties
        /// <summary>
        /// the color of the vector
        /// </summary>
        public int Color
        {
            get
            {
                return _Color;
            }
            set
            {
                // Values outside 0..255 are ignored, and the previous colour is kept. Only Invert
                // can make the colour negative.
                if (value >= 0 && value <= 255)
                    _Color = value;
            }
        }
        /// <summary>
        /// Highlight the vector
        /// </summary>
        public bool Highlight
        {
            get
            {
                return _Highlight;
            }
            set
            {
                _Highlight = value;
            }
        }
        /// <summary>
        /// the start point
        /// </summary>
        public Point3d Start
        {
            get
            {
                return _Start;
            }
            set
            {
                _Start = value;
            }
        }
        /// <summary>
        /// the end point
        /// </summary>
        public Point3d End
        {
            get
            {
                return _End;
            }
            set
            {
                _End = value;
            }
        }
        #endregion
        private GrVector() { }
        public GrVector(int nColor, Point3d pStart, Point3d pEnd, bool doHighlight = true)
        {
            this.Color = nColor;
            // The backing field is set directly. Highlight has no validation, so this is the same
            // as using the property.
            this._Highlight = doHighlight;
            this.Start = pStart;
            this.End = pEnd;
        }
        /// <summary>
        /// Inverts the color value
        /// </summary>
        public void Invert()
        {
            // Invert bypasses the 0..255 setter to store a negative value. Calling it twice
            // restores the original.
            this._Color = this._Color * -1;
        }
        /// <summary>
        /// Draws the vector in the current Autocad viewport
        /// </summary>
        public void Draw()
        {
            // The point arrays must hold exactly three doubles, matching SizeConst = 3. Highlight
            // is passed as 1 or 0.
            acedGrDraw(this._Start.ToArray(), this._End.ToArray(), this._Color, this._Highlight ? 1 : 0);
        }
        /// <summary>
        /// Draws the vector with the given color in the current Autocad viewport
        /// </summary>
        /// <param name="nColor">[optional] Zahl zwischen 0 und 255: default = 7</param>
        /// <param name="doHighlight">[optional] Hervorhebung des Vektors: default = true</param>
        public void Draw(int nColor, bool doHighlight = true)
        {
            // An out-of-range nColor is ignored by the setter, so the previous colour is drawn.
            this.Color = nColor;
            this._Highlight = doHighlight;
            this.Draw();
        }
    }
}
