using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using braraVia.AutoCAD;
using System.Runtime.InteropServices;

namespace braraVia.AutoCAD
{
	public class GrVectorCollection : List<GrVector>
	{
		[DllImport("acad.exe", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, 
		EntryPoint = "acedGrVecs")]
		[global::System.Security.SuppressUnmanagedCodeSecurity()]
		private static extern int acedGrVecs(IntPtr vlist, [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] double[] matrix);

		private static Matrix3d Matrix
		{
			get
			{
				return _Matrix;
			}
		}
		private static double CurrentHeight
		{
			get
			{
				// This is one fiftieth of the current view height. For a view 100 units high it
				// gives 2.
				return Docs.CurrentEd.GetCurrentView().Height / 50;
			}
		}
		/// <summary>
		///	  Diese Funktion dient zur effizienten Berechnung der relativen Länge zur Bildschirmgröße des Benutzers in AutoCAD
		/// </summary>
		/// <param name="nSize">Skalierung für Berechnung</param>
		/// <returns>Double-Wert für Updatelänge</returns>
		private static double GetLength(double nSize)
		{
			return Math.Abs(CurrentHeight * nSize);
		}

		public GrVectorCollection() : base()
		{
		}

		public GrVectorCollection(int nColor, Point3dCollection oPoints, bool isClosed = false, bool doHighlight = true)
		{
			// Consecutive points are joined, so n points give n-1 vectors. A closed polyline adds
			// one more vector from the last point back to the first.
			for (int nPoint = 0; nPoint <= oPoints.Count - 2; nPoint++)
				Add(new GrVector(nColor, oPoints[nPoint], oPoints[nPoint + 1], doHighlight));

			if (isClosed)
				Add(new GrVector(nColor, oPoints[(oPoints.Count - 1)], oPoints[0], doHighlight));
		}

		public GrVectorCollection(int nColor, PlineSegmentCollection oSegs, bool doHighlight = true)
		{
			for (int nSeg = 0; nSeg <= oSegs.Count - 1; nSeg++)
				Add(new GrVector(nColor, oSegs[nSeg].Start, oSegs[nSeg].End, doHighlight));
		}

		/// <summary>
		///	  Fügt dem GrVectorCollection zwei Vektoren hinzu, die ein Fadenkeuz bilden.
		/// </summary>
		/// <param name="ptPoint">Mittelpunkt des Fadenkreuzes.</param>
		/// <param name="nColor">Bildschirmfarbe der Vektoren.</param>
		/// <param name="nLen">Länge einer Fadenkreuzhälfte. 
		///	  Positive Werte sind die absolute Länge.
		///	  Negative Werte sind ein Vielfaches eines Fünfzigstels
		///	  der Höhe des aktuellen Ansichtsfensters.
		///	  0 bedeutet ein Fünfzigstel der Höhe des aktuellen Ansichtsfensters.
		/// </param>
		public void AddCross(Point3d ptPoint, int nColor = 1, double nLen = 0)
		{
			double nAngSw = Math.PI * 5.0 / 4.0;
			double nAngNe = Math.PI / 4.0;
			double nAngNw = Math.PI * 3.0 / 4.0;
			double nAngSe = Math.PI * 7.0 / 4.0;

			// Colours outside 1..255, including 0, fall back to 1.
			if (nColor < 1 | nColor > 255)
				nColor = 1;

			if (nLen == 0)
				nLen = CurrentHeight;
			else if (nLen < 0)
				nLen = GetLength(nLen * -1);

			// The south-west and north-west arms are 95 % of the full length, which makes the
			// cross slightly asymmetric.
			Point3d ptSw = Points.Polar(ptPoint, nAngSw, nLen * 0.95);
			Point3d ptNe = Points.Polar(ptPoint, nAngNe, nLen);
			Point3d ptNw = Points.Polar(ptPoint, nAngNw, nLen * 0.95);
			Point3d ptSe = Points.Polar(ptPoint, nAngSe, nLen);

			Add(new GrVector(nColor, ptSw, ptNe, false));
			Add(new GrVector(nColor, ptNw, ptSe, false));
		}

		/// <summary>
		///	  Zeichnet die Vektoren der GrVectorCollection-Sammlung.
		/// </summary>
		/// <remarks>Bei einer leeren Sammlung geschieht nichts.</remarks>
		public void Draw()
		{
			if (Count > 0)
			{
				ResultBuffer oBuff = new ResultBuffer();

				foreach (GrVector oVector in this)
				{
					// Each vector is written as colour code 5003 followed by its start and end
					// points. A highlighted vector is passed with a negated colour.
					oBuff.Add(new TypedValue(5003, (oVector.Highlight ? oVector.Color * -1 : oVector.Color)));
					oBuff.Add(oVector.Start.ToTypedValue());
					oBuff.Add(oVector.End.ToTypedValue());
				}

				// Passing null as the matrix means no transformation is applied.
				acedGrVecs((IntPtr)oBuff.UnmanagedObject, null);
			}
		}

		/// <summary>
		///	  Zeichnet die Vektoren der GrVectorCollection-Sammlung.
		/// </summary>
		/// <param name="nColor">Der Bildschirmfarbwert. Werte von 0 bis 255 setzen die Farbe aller Vektoren,
		///	  -1 invertiert die Farben der Vektoren.</param>
		/// <remarks>siehe GrDraw-Doku</remarks>
		public void Draw(int nColor)
		{
			// Colours 0..255 overwrite every vector's colour, and -1 inverts them. Any other value
			// keeps the current colours.
			if (nColor >= 0 & nColor < 256)
				ForEach((GrVector oVector) => oVector.Color = nColor);
			else if (nColor == -1)
				ForEach((GrVector oVector) => oVector.Invert());

			Draw();
		}

		private static Matrix3d _Matrix = new Matrix3d(new double[] {1, 0, 0, 0, 
		0, 1, 0, 0, 
		0, 0, 1, 0, 
		0, 0, 0, 1});
	}
}
