using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using braraVia.AutoCAD;
namespace braraVia.AutoCAD
{
	public static class GrDraw
	{

		#region Draw Methods
		/// <summary>
		///	  Ich zeichne eine Linie von einem Punkt zu einem anderen.
		/// </summary>
		public static void Line(Point3d ptPoint1, Point3d ptPoint2, int nColor = 7, bool doHighlight = true)
        {
            // Colour 7 and highlighting are the defaults. The line is drawn once and not stored.
            new GrVector(nColor, ptPoint1, ptPoint2, doHighlight).Draw();
        }

		/// <summary>
		///	  Ich zeichne ein Segment einer Plinie, vorzugsweise dort, wo ein Fehler gefunden wurde.
		///	  Im Prinziep greift diese Methode auf die Linie-Methode zurück.
		/// </summary>
		public static void Line(PlineSegment oSeg, int nColor = 7, bool doHighlight = true)
        {
            Line(oSeg.Start, oSeg.End, nColor, doHighlight);
        }

		/// <summary>
		///	  Ich nehme einen Punktsammlung und verbinde die Punkte in der Sammlung
		///	  miteinander und zeichne eine Polyliniebeginnend beim ersten Punkt der
		///	  Punktsammlung.
		/// </summary>
		public static GrVectorCollection Polyline(Point3dCollection oPoints, bool isClosed = false, int nColor = 7, bool doHighlight = true)
        {
            GrVectorCollection oVectors = new GrVectorCollection(nColor, oPoints, isClosed, doHighlight);
            oVectors.Draw();
            return oVectors;
        }

		/// <summary>
		///	  Ich nehme eine Plinie und zeichne sie.
		/// </summary>
		public static GrVectorCollection Polyline(PlineSegmentCollection oSegs, int nColor = 1, bool doHighlight = true)
        {
            GrVectorCollection oVectors = new GrVectorCollection(nColor, oSegs, doHighlight);
            oVectors.Draw();
            return oVectors;
        }

		/// <summary>
		///	  Ich nehme eine Curve und zeichne sie.
		/// </summary>
		public static GrVectorCollection Polyline(Autodesk.AutoCAD.DatabaseServices.Curve oPoly, int nColor = 1, bool doHighlight = true)
        {
            GrVectorCollection oVectors = new GrVectorCollection(nColor, Pline.GetPoints(oPoly, 0d), oPoly.Closed, doHighlight);
            oVectors.Draw();
            return oVectors;
        }

		/// <summary>
		///	  Zeichnet ein Fadenkreuz mit Mittelpunkt im angegebenen Punkt.
		/// </summary>
		/// <param name="ptPoint">Mittelpunkt des Fadenkreuzes.</param>
		/// <param name="nColor">Bildschirmfarbe des Fadenkreuzes.</param>
		/// <param name="nSize">Größer des Fadenkreuzes. Bei negativen Werten die absolute Größe.</param>
		public static void ShowCross(Point2d ptPoint, int nColor = 1, double nSize = 1)
        {
            // The 2D point is placed at Z = 0.
            ShowCross(Points.To3d(ptPoint, 0d), nColor, nSize);
        }

		/// <summary>
		///	  Zeichnet ein Fadenkreuz mit Mittelpunkt im angegebenen Punkt.
		/// </summary>
		/// <param name="ptPoint">Mittelpunkt des Fadenkreuzes.</param>
		/// <param name="nColor">Bildschirmfarbe des Fadenkreuzes.</param>
		/// <param name="nSize">Größer des Fadenkreuzes. Bei negativen Werten die absolute Größe.</param>
		public static void ShowCross(Point3d ptPoint, int nColor = 1, double nSize = 1)
        {
            GrVectorCollection colVectors = new GrVectorCollection();
            // The size is negated on purpose. A positive nSize becomes a multiple of one fiftieth
            // of the view height, a negative one becomes an absolute length, and 0 gives one
            // fiftieth.
            colVectors.AddCross(ptPoint, nColor, nSize * -1.0);
            colVectors.Draw();
        }
        #endregion
    }
}
namespace braraVia.AutoCAD
{
	public class GrVector
	{
		private int _Color;
		/// <summary>
		///	  Farbindex des Vektors.
		/// </summary>
		public int Color
		{
			get
			{
				return _Color;
			}
			set
			{
				// Values outside 0..255 are ignored, so an out-of-range colour passed to the
				// constructor leaves the colour at 0.
				if (value >= 0 & value <= 255)
					_Color = value;
			}
		}

		private bool _Highlight;
		/// <summary>
		///	  Soll der Vektor farblich highlighted werden?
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

		[DllImport("acad.exe", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, 
		EntryPoint = "acedGrDraw")]
		[global::System.Security.SuppressUnmanagedCodeSecurity()]
		private static extern int acedGrDraw([MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] double[] ptStart, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] double[] ptEnd, int nColor, int nHighlight);

		private Point3d _Start;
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

		private Point3d _End;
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

		/// <summary>
		///	  Default Konstruktor. 
		/// </summary>
		private GrVector()
		{
		}

		public GrVector(int nColor, Point3d pStart, Point3d pEnd, bool doHighlight = true)
		{
			Color = nColor;
			_Highlight = doHighlight;
			_Start = pStart;
			_End = pEnd;
		}

		/// <summary>
		///	  Invertiert die Farbe. Damit kann der Vektor remotely in Editiermodus versetzt werden.
		/// </summary>
		public void Invert()
		{
			// This writes the field directly, bypassing the 0..255 check. A second call restores
			// the original colour.
			_Color *= -1;
		}

		/// <summary>
		///	  Zeichnet den Vektor.
		/// </summary>
		public void Draw()
		{
			acedGrDraw(this.Start.ToArray(), this.End.ToArray(), this.Color, this.Highlight ? 1 : 0);
		}

		/// <summary>
		///	  Zeichnet den Vektor mit neuen Eigenschaften.
		/// </summary>
		/// <param name="nColor">Bildschirmfarbe des Vektors.</param>
		/// <param name="doHighlight">Merker, ob der Vektor als Highlight beginnt.</param>
		public void Draw(int nColor, bool doHighlight = true)
		{
			Color = nColor;
			_Highlight = doHighlight;
			acedGrDraw(Start.ToArray(), End.ToArray(), Color, _Highlight ? 1 : 0);
		}
	}
}
