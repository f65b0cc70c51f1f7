using System;
using System.Collections.Generic;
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
    public class GrVectorCollection : List<GrVector>
    {
        #region Externals
        [DllImport("AcCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [SuppressUnmanagedCodeSecurity()]
        private static extern int acedGrVecs(
               // the result buffer holding color values and pairs of points
               IntPtr vlist,
               // optional transformation matrix; null means no transformation
               [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)]
            double[] matrix);

        #endregion

        /// <summary>
        /// The static identity matrix is not used by Draw, which passes null to acedGrVecs.
        /// </summary>
        private static Matrix3d Matrix
        {
            get
            {
                return _Matrix;
            }
        }
        /// <summary>
        /// Gibt den Multiplikator zur Ermittlung der aktuellen Größenbefehle der aktuellen Ansicht zurück
        /// </summary>
        /// <returns>Double</returns>
        private static double CurrentHeight
        {
            get
            {
                // One size unit is one fiftieth of the current view height. For example, a view
                // 500 units high gives 10.
                return Docs.CurrentEd.GetCurrentView().Height / 50 ;
            }
        }
        /// <summary>
        /// Ermittelt die Länge im Bezug 
        /// zum Verhältnis Größenbefehl der aktuellen Sichtansicht
        /// </summary>
        /// <param name="nSize">Skalierungsfaktor bezogen auf den fünfzigsten Teil der aktuellen Sichthöhe</param>
        /// <returns></returns>
        private static double GetLength(double nSize)
        {
            double nCurLen = CurrentHeight * nSize;
            // The absolute value keeps the length positive whatever the sign of nSize.
            return Math.Abs(nCurLen);
        }

        #region constructors
        public GrVectorCollection()
            : base()
        { }
        #region combinations of Pline and Constructors
        public GrVectorCollection(int nColor,
            Point3dCollection oPoints, bool isClosed = false, bool doHighlight = true) : this()
        {
            // N points give N-1 segments. With fewer than two points, nothing is added in the open
            // case.
            for (int i = 0; i < oPoints.Count - 1; i++)
                this.Add(new GrVector(nColor, oPoints[i], oPoints[i + 1], doHighlight));
            // With an empty collection, the closing segment reads oPoints[-1] and throws.
            if (isClosed)
                this.Add(new GrVector(nColor, oPoints[oPoints.Count - 1], oPoints[0], doHighlight));
        }
        public GrVectorCollection(int nColor,
            PlineSegmentCollection oSegs, bool doHighlight = true) : this()
        {
            for (int i = 0; i < oSegs.Count; i++)
                this.Add(new GrVector(nColor, oSegs[i].Start, oSegs[i].End, doHighlight));
        }
        #endregion
        #endregion
        #region methods
        /// <summary>
        /// Adds GrVectors constructing a Cross like 'x' in the specified Point in the AutoCAD viewport
        /// </summary>
        /// <param name="ptPoint">Autocad-Point: the point of insertion</param>
        /// <param name="nColor">[optional] Number between 1 and 255: default = 1</param>
        /// <param name="nLen">[optional] Length; a negative value is taken as a factor of the view height: default = 0: thus the height of viewport is taken</param>
        public void AddCross(Point3d ptPoint, int nColor = 1, double nLen = 0)
        {
            // Colour 0 is also replaced by 1 here, unlike in GrVector, which accepts 0.
            if (nColor < 1 || nColor > 255)
                nColor = 1;
            
            // The three cases are: 0 means one fiftieth of the view height, a negative value is a
            // multiple of that, and a positive value is an absolute length.
            if (nLen == 0)
                nLen = CurrentHeight ;
            else if (nLen < 0)
                nLen = GetLength(nLen * -1);
            // The lower-left arm is 95% of the length, so the cross is slightly uneven. The cross
            // arms are never highlighted.
            this.Add(new GrVector(nColor,
                    ptPoint.Polar(Math.PI * 1.25, nLen * 0.95),
                    ptPoint.Polar(Math.PI * 0.25, nLen),
                    false));
            this.Add(new GrVector(nColor,
                    ptPoint.Polar(Math.PI * 0.75, nLen * 0.95),
                    ptPoint.Polar(Math.PI * 1.75, nLen),
                    false));
        }
        /// <summary>
        /// Draws all vectors in the current Autocad viewport
        /// </summary>
        public void Draw()
        {
            if (this.Count > 0)
            {
                ResultBuffer rb = new ResultBuffer();
                foreach (GrVector oGrVector in this)
                {
                    // The color value
                    rb.Add(new TypedValue(5003, oGrVector.Highlight ? oGrVector.Color * -1 : oGrVector.Color));
                    // The two 3D points...
                    rb.Add(oGrVector.Start.ToTypedValue());
                    rb.Add(oGrVector.End.ToTypedValue());
                }
                // One native call draws all vectors. The buffer's entries repeat colour, start,
                // end for each vector, and null means no transformation.
                acedGrVecs(rb.UnmanagedObject, null);
            }
        }
        /// <summary>
        /// Draws all vectors in the current Autocad viewport.
        /// Special numerical values: -1: invert All the colors
        /// and 0 to 255: number of color
        /// </summary>
        /// <param name="nColor">Either any number from 0 to 255 or the value -1</param>
        public void Draw(int nColor)
        {
            // -1 inverts every colour. Any other value outside 0..255 leaves the colours unchanged
            // and just draws.
            if (nColor >= 0 && nColor < 256)
                this.ForEach(oVector => oVector.Color = nColor);
            else if (nColor == -1)
                this.ForEach(oVector => oVector.Invert());
            this.Draw();
        }
        #endregion
        /// <summary>
        /// global Matrix3d instance
        /// </summary>
        private static Matrix3d _Matrix = new Matrix3d(new double[]{
             1.0, 0.0, 0.0, 0.0,
             0.0, 1.0, 0.0, 0.0,
             0.0, 0.0, 1.0, 0.0,
             0.0, 0.0, 0.0, 1.0 });

    }
}
