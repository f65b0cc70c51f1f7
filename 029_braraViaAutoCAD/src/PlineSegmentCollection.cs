/*
 * Turns AutoCAD curves (lightweight, 2D and 3D polylines, circles, lines, arcs, ellipses,
 * splines), aligned dimensions and point lists into an ordered chain of PlineSegment items, then
 * offers geometry queries, edits and interactive picking on that chain. Constructors go through
 * the type-dispatching Read methods, which record source type, object id and layer in private
 * fields. Old-style polylines are read inside a transaction as zero-length vertex placeholders
 * that FinalizeOldPoly then joins into segments. Properties such as Closed, Area, vertices and
 * self-intersections are recomputed from the current segments on every access. Segment Id values
 * drive IndexOf, neighbour tests and section extraction, so several edits call ReIndex. The
 * interactive members draw transient graphics, hook the editor point monitor and restore OSMODE
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Convert = braraVia.Common.Convert;
using braraVia.SelraTix;
using braraVia.Common;
using braraVia.Forms;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// List order is chain order: each segment normally starts where the previous one ends, and the
	/// chain counts as closed only when the last end exactly meets the first start.
	/// </summary>
	public class PlineSegmentCollection : List<PlineSegment>
	{
		/// <summary>
		/// Set by whichever Read overload or point-list constructor built the chain. It stays None
		/// for the default constructor, for aligned dimensions, for curve types Read does not
		/// handle, and for an ObjectId that does not open as a Curve.
		/// </summary>
		private PlineSegmentSourceType _BornBy;
		/// <summary>
		/// Object id of the entity the chain was read from; ObjectId.Null for point lists and
		/// densified copies.
		/// </summary>
		private ObjectId _Source;
		/// <summary>
		/// Layer of the source entity, or the empty string when no entity was read.
		/// </summary>
		private string _Layer;
		/// <summary>
		/// DXF class names that Applicable accepts. They match the eight curve types Read
		/// dispatches on, and a new array is built on every access.
		/// </summary>
		private static string[] Classes
		{
			get
			{
				return new string[]
				{
					"AcDbPolyline",
					"AcDb2dPolyline",
					"AcDb3dPolyline",
					"AcDbCircle",
					"AcDbLine",
					"AcDbArc",
					"AcDbEllipse",
					"AcDbSpline"
				};
			}
		}
		// Wenn Divide liefert auch den letzten Punkt mit dem gleichen Wert wie den ersten,
		// anderenfalls der letzte Punkt != erster. Eine Schleife hat dann ende = start
		private static Point3dCollection Divide(Curve oCurve, int nNumParts)
		{
			// Samples the curve at equal distance steps, then refines each chord whose midpoint
			// strays too far from the curve by inserting curve points, and finally thins out
			// points that lie almost on the chord of their neighbours. Only Read(Ellipse) and
			// Read(Spline) call it, with nNumParts 4 or the spline's control or fit point count.
			CleanupSettings oCleanup;
			double nTolerance, nCrvTolerance, nCurvelen, nParamlen, p;
			Point3dCollection rasterPoints, lstTemp;
			Point3d ptP1, ptP2, ptMid, ptAct, ptQ1, ptQ2, ptQMid, ptQAct;
			bool bInserted;
			List<Point3d> LstP, LstQ;
			// Wir holen uns Einstellungen für Segmentsplitting
			// und die Toleranz von gleich aussehendn Punkten
			oCleanup = CleanupSettings.FromDwg;
			// A deviation of zero or less turns off the final thinning pass; the chord tolerance
			// is a fraction of each chord's length and is used in the refinement test.
			nTolerance = oCleanup.TolaranceDeviation;
			nCrvTolerance = oCleanup.ToleranceChordToSpline;
			// Nun berechnen wir die Punkte nach gewünschter Teilung.
			nCurvelen = oCurve.GetDistanceAtParameter(oCurve.EndParam);
			// The step is the curve length times 0.1 / nNumParts; for a length of 100 and
			// nNumParts 4 that gives 2.5, so the loop below samples distances 0, 2.5, …, 97.5 (40
			// points) before the end point is appended.
			nParamlen = nCurvelen * (0.1 / nNumParts);
			p = 0;
			rasterPoints = new Point3dCollection();
			// The do-while always adds the start point, even for a curve of zero length. A closed
			// curve gets its StartPoint appended instead of EndPoint, so the raster ends where it
			// began.
			do
			{
				rasterPoints.Add(oCurve.GetPointAtDist(p));
				p += nParamlen;
			} while (p < nCurvelen);
			// Endpunkt addieren
			if (oCurve.Closed) rasterPoints.Add(oCurve.StartPoint);
			else rasterPoints.Add(oCurve.EndPoint);
			// Gittergeometrie bearbeiten.
			lstTemp = new Point3dCollection();
			// Each consecutive raster pair is handled on its own. Pairs at zero distance add
			// nothing to lstTemp.
			for (int i = 0; i < rasterPoints.Count - 1; i++)
			{
				ptP1 = rasterPoints[i];
				ptP2 = rasterPoints[i + 1];
				nParamlen = ptP1.DistanceTo(ptP2);
				if (nParamlen > 0)
				{
					ptMid = Points.Mid(ptP1, ptP2);
					ptAct = oCurve.GetClosestPointTo(ptMid, false);
					// Example: with a chord of 2.5 and ToleranceChordToSpline 0.01, the pair is
					// refined when the chord midpoint lies 0.025 or more from its closest point on
					// the curve.
					if (ptMid.DistanceTo(ptAct) >= nParamlen * nCrvTolerance)
					{
						bInserted = true;
						LstP = new List<Point3d>();
						LstQ = new List<Point3d>();
						LstP.Add(ptP1);
						LstP.Add(ptP2);
						// Each pass checks every sub-chord in LstP and inserts the curve point
						// closest to each midpoint that is too far off. Passes repeat until one
						// inserts nothing. LstQ only collects chord starts and inserted points,
						// never ptP2.
						while (bInserted)
						{
							LstQ.Clear();
							bInserted = false;
							for (int j = 0; j < LstP.Count - 1; j++)
							{
								ptQ1 = LstP[j];
								ptQ2 = LstP[j + 1];
								nParamlen = ptQ1.DistanceTo(ptQ2);
								if (nParamlen > 0)
								{
									ptQMid = Points.Mid(ptQ1, ptQ2);
									ptQAct = oCurve.GetClosestPointTo(ptQMid, false);
									if (ptQMid.DistanceTo(ptQAct) >= nParamlen * nCrvTolerance)
									{
										LstQ.Add(ptQ1);
										LstQ.Add(ptQAct);
										bInserted = true;
									}
									else
									{
										LstQ.Add(ptQ1);
									}
								}
							}
							// LstP is rebuilt from LstQ without consecutive exact duplicates, and
							// ptP2 is appended again because LstQ never contains it.
							LstP.Clear();
							LstP.Add(LstQ[0]);
							foreach (Point3d p1 in LstQ)
							{
								if (p1.DistanceTo(LstP[LstP.Count - 1]) > 0) LstP.Add(p1);
							}
							LstP.Add(ptP2);
						}
						// The refined run, including ptP2, goes to lstTemp. The next pair's ptP1
						// repeats ptP2, and the duplicate pass below removes that copy. An
						// unrefined pair only contributes ptP1, so its end reaches lstTemp only as
						// the next pair's start.
						LstP.ForEach(ptPoint => lstTemp.Add(ptPoint));
					}
					else
						lstTemp.Add(ptP1);
				}
			} // for i
			// The raster is rebuilt from lstTemp, dropping points that repeat the previous one
			// exactly.
			rasterPoints.Clear();
			rasterPoints.Add(lstTemp[0]);
			for (int i = 1; i < lstTemp.Count; i++)
				if (rasterPoints[rasterPoints.Count - 1].DistanceTo(lstTemp[i]) > 0)
					rasterPoints.Add(lstTemp[i]);
			// For an open curve the true end point reaches lstTemp only when the last pair was
			// refined, so it is added here whenever the last kept point differs from it.
			if (!oCurve.Closed && rasterPoints[rasterPoints.Count - 1].DistanceTo(oCurve.EndPoint) > 0) rasterPoints.Add(oCurve.EndPoint);
			// Wenn die Bögen viel zu klein geworden sind, kann dieser auch wieder entfernt werden.
			if (nTolerance > 0)
			{
				// A middle point is removed when it lies closer than TolaranceDeviation to the
				// midpoint of its two neighbours. Example: for (0,0), (1,0.001), (2,0) and a
				// tolerance of 0.01, the midpoint (1,0) is 0.001 away, so (1,0.001) is dropped.
				if (oCurve.Closed)
				{
					// On a closed curve the indices wrap: the last point is tested with the first
					// two points as neighbours, and the second-to-last point with the first point
					// as its far neighbour. After a removal, id-- retests the same position
					// against its new neighbour.
					for (int id = 0; id < rasterPoints.Count; id++)
					{
						int idp = id + 1;
						int idpp = id + 2;
						if (id == rasterPoints.Count - 1)
						{
							idp = 0;
							idpp = 1;
						}
						else if (id == rasterPoints.Count - 2)
							idpp = 0;
						if (Points.Mid(rasterPoints[id], rasterPoints[idpp]).DistanceTo(rasterPoints[idp]) < nTolerance)
						{
							rasterPoints.RemoveAt(idp);
							id--;
						}
					}
				}
				else
				{
					// On an open curve the first and last points are never removed, because only
					// positions 1 to Count-2 can be the middle of a triple.
					for (int id = 0; id < rasterPoints.Count - 2; id++)
					{
						if (Points.Mid(rasterPoints[id], rasterPoints[id + 2]).DistanceTo(rasterPoints[id + 1]) < nTolerance)
						{
							rasterPoints.RemoveAt(id + 1);
							id--;
						}
					}
				} // if closed
			} // if tolerance
			return rasterPoints;
		}
		private void Read(Curve oCurve)
		{
			// Dispatches on the runtime type. An unmatched curve type adds no segments and leaves
			// _BornBy, _Source and _Layer as they were.
			if (oCurve is Polyline) Read(oCurve as Polyline);
			else if (oCurve is Polyline2d) Read(oCurve as Polyline2d);
			else if (oCurve is Polyline3d) Read(oCurve as Polyline3d);
			else if (oCurve is Circle) Read(oCurve as Circle);
			else if (oCurve is Line) Read(oCurve as Line);
			else if (oCurve is Arc) Read(oCurve as Arc);
			else if (oCurve is Ellipse) Read(oCurve as Ellipse);
			else if (oCurve is Spline) Read(oCurve as Spline);
		}
		private void FinalizeOldPoly(Curve oCurve)
		{
			// The old-style polyline readers add one zero-length placeholder per vertex. Here each
			// placeholder's end is set to the next placeholder's start, so vertices A, B, C become
			// segments A-B and B-C.
			for (int i = 0; i < LastIndex; i++)
			{
				var oSeg = this[i];
				oSeg.SetPoints(oSeg.Start, this[i + 1].Start);
			}
			// The entity's Closed flag decides the outcome, not the chain's. When closed, the last
			// placeholder runs back to the first vertex; when open, it has no successor and is
			// removed, which leaves the Ids still numbered 0 to Count-1.
			if (oCurve.Closed)
			{
				PlineSegment oSeg = this[LastIndex];
				oSeg.SetPoints(oSeg.Start, this[0].Start);
			}
			else RemoveAt(LastIndex);
		}
		private void Read(Arc oArc)
		{
			// An arc becomes a single segment, with its bulge computed from the arc by
			// ArcBulge.GetBulge.
			_BornBy = PlineSegmentSourceType.FromArc;
			_Source = oArc.ObjectId;
			_Layer = oArc.Layer;
			Add(new PlineSegment(oArc.StartPoint, oArc.EndPoint, ArcBulge.GetBulge(oArc), 0));
		}
		private void Read(Ellipse oEllipse)
		{
			_BornBy = PlineSegmentSourceType.FromEllipse;
			_Source = oEllipse.ObjectId;
			_Layer = oEllipse.Layer;
			// A closed ellipse drops its final sampled point and gets an explicit closing segment
			// back to the first one. Every segment's bulge is fitted to the ellipse between its
			// two sample points.
			Point3dCollection lstPoints = Divide(oEllipse, 4);
			if (oEllipse.Closed) lstPoints.RemoveAt(lstPoints.Count - 1);
			for (int i = 0; i < lstPoints.Count - 1; i++) Add(new PlineSegment(lstPoints[i], lstPoints[i + 1], ArcBulge.GetBulge(lstPoints[i], lstPoints[i + 1], oEllipse), i));
			if (oEllipse.Closed) Add(new PlineSegment(lstPoints[lstPoints.Count - 1], lstPoints[0], ArcBulge.GetBulge(lstPoints[lstPoints.Count - 1], lstPoints[0], oEllipse), lstPoints.Count));
		}
		private void Read(Spline oSpline)
		{
			_BornBy = PlineSegmentSourceType.FromSpline;
			_Source = oSpline.ObjectId;
			_Layer = oSpline.Layer;
			// The sampling count comes from the control points, or from the fit points when there
			// are no control points. All spline segments are straight, with bulge 0, and a closed
			// spline gets a closing segment from the last sample back to the first.
			int nProbe = oSpline.NumControlPoints;
			if (nProbe == 0) nProbe = oSpline.NumFitPoints;
			Point3dCollection lstPoints = Divide(oSpline, nProbe);
			for (int i = 0; i < lstPoints.Count - 1; i++) Add(new PlineSegment(lstPoints[i], lstPoints[i + 1], 0, i));
			if (oSpline.Closed) Add(new PlineSegment(lstPoints[lstPoints.Count - 1], lstPoints[0], 0, lstPoints.Count));
		}
		private void Read(Line oLine)
		{
			_BornBy = PlineSegmentSourceType.FromLine;
			_Source = oLine.ObjectId;
			_Layer = oLine.Layer;
			// A line becomes a single straight segment, built with the two-point PlineSegment
			// constructor.
			Add(new PlineSegment(oLine.StartPoint, oLine.EndPoint));
		}
		private void Read(Polyline2d oPoly)
		{
			_BornBy = PlineSegmentSourceType.From2dPolyline;
			_Source = oPoly.ObjectId;
			_Layer = oPoly.Layer;
			// Each vertex position takes the polyline's Elevation as its Z value, so every segment
			// lies in one horizontal plane.
			Poly2dType nType = oPoly.PolyType;
			double nElevation = oPoly.Elevation;
			int id = 0;
			// Enumerating the polyline may yield either ObjectIds, which are opened through the
			// transaction, or vertex objects. Each kept vertex becomes a zero-length placeholder
			// that carries its bulge, and FinalizeOldPoly joins the placeholders at the end of the
			// handler.
			TransactionHandler oHandler = new TransactionHandler(_tr =>
			{
				if (nType == Poly2dType.SimplePoly)
				{
					foreach (object o in oPoly)
					{
						Vertex2d oVertex;
						if (o is ObjectId) oVertex = _tr.GetObject((ObjectId)o, OpenMode.ForRead) as Vertex2d; else oVertex = o as Vertex2d;
						Point3d ptVertex = new Point3d(oVertex.Position.X, oVertex.Position.Y, nElevation);
						// nullte laenge
						Add(new PlineSegment(ptVertex, ptVertex, oVertex.Bulge, id));
						oVertex.Dispose();
						id++;
					}
				}
				else if (nType == Poly2dType.FitCurvePoly)
				{
					// For fit-curve polylines only control and simple vertices are kept, so the
					// generated curve-fit vertices do not become segments.
					foreach (object o in oPoly)
					{
						Vertex2d oVertex;
						if (o is ObjectId) oVertex = _tr.GetObject((ObjectId)o, OpenMode.ForRead) as Vertex2d; else oVertex = o as Vertex2d;
						Point3d ptVertex = new Point3d(oVertex.Position.X, oVertex.Position.Y, nElevation);
						if (oVertex.VertexType == Vertex2dType.SplineControlVertex || oVertex.VertexType == Vertex2dType.SimpleVertex)
						{
							Add(new PlineSegment(ptVertex, ptVertex, oVertex.Bulge, id));
							id++;
						}
						oVertex.Dispose();
					}
				}
				else if (nType == Poly2dType.CubicSplinePoly || nType == Poly2dType.QuadSplinePoly)
				{
					// i counts every enumerated vertex from 1. Only spline fit and control
					// vertices are kept, and a vertex at exactly the position of the previous
					// placeholder only replaces that placeholder's bulge, so coincident vertices
					// do not produce extra zero-length segments.
					int i = 0;
					try
					{
						foreach (object o in oPoly)
						{
							i++;
							Vertex2d oVertex;
							if (o is ObjectId) oVertex = _tr.GetObject((ObjectId)o, OpenMode.ForRead) as Vertex2d; else oVertex = o as Vertex2d;
							Point3d ptVertex = new Point3d(oVertex.Position.X, oVertex.Position.Y, nElevation);
							double d = oVertex.Bulge;
							if (oVertex.VertexType == Vertex2dType.SplineFitVertex || oVertex.VertexType == Vertex2dType.SplineControlVertex)
							{
								int n = Count;
								if (n > 0)
								{
									PlineSegment oSegment = this[n - 1];
									if (oSegment.Start.DistanceTo(ptVertex) == 0)
									{
										oSegment.Bulge = d;
										this[n - 1] = oSegment;
									}
									else
									{
										Add(new PlineSegment(ptVertex, ptVertex, d, id));
										id++;
									}
								}
								else
								{
									Add(new PlineSegment(ptVertex, ptVertex, d, id));
									id++;
								}
							}
							oVertex.Dispose();
						}
					}
					catch (Exception ex)
					{
						string s = "Fehler bei Subentity " + i.ToString() + "\n" + ex.Message;
					}
				}
				// Runs inside the transaction, after all placeholders are added, so the segments
				// exist before their ends are joined.
				FinalizeOldPoly(oPoly);
			});
			// Any exception from the transaction is caught here, and the collection keeps whatever
			// segments were added before it was thrown.
			try
			{
				TransactionHelper.RunIn(oPoly.Database, oHandler);
			}
			catch (Exception ex)
			{
				string s = ex.Message;
			};
		}
		private void Read(Polyline3d oPoly)
		{
			// Works like the 2D reader, but 3D vertices carry no bulge, so every segment is
			// straight.
			_BornBy = PlineSegmentSourceType.From3dPolyline;
			_Source = oPoly.ObjectId;
			_Layer = oPoly.Layer;
			var nType = oPoly.PolyType;
			int id = 0;
			TransactionHandler oHandler = null;
			try
			{
				oHandler = new TransactionHandler(_tr =>
				{
					// A simple 3D polyline keeps every vertex. Other types keep only FitVertex
					// vertices, which skips the spline control frame.
					if (nType == Poly3dType.SimplePoly)
					{
						foreach (object o in oPoly)
						{
							PolylineVertex3d oVertex;
							if (o is ObjectId) oVertex = _tr.GetObject((ObjectId)o, OpenMode.ForRead) as PolylineVertex3d; else oVertex = o as PolylineVertex3d;
							Add(new PlineSegment(oVertex.Position, oVertex.Position, 0, id));
							oVertex.Dispose();
							id++;
						}
					}
					else
					{
						foreach (object o in oPoly)
						{
							PolylineVertex3d oVertex;
							if (o is ObjectId) oVertex = _tr.GetObject((ObjectId)o, OpenMode.ForRead) as PolylineVertex3d; else oVertex = o as PolylineVertex3d;
							if (oVertex.VertexType == Vertex3dType.FitVertex)
							{
								Add(new PlineSegment(oVertex.Position, oVertex.Position, 0, id));
								id++;
							}
						}
					}
					FinalizeOldPoly(oPoly);
				});
				TransactionHelper.RunIn(oPoly.Database, oHandler);
			}
			catch (Exception ex)
			{
				string s = ex.Message;
			};
		}
		private void Read(Circle oCircle)
		{
			_BornBy = PlineSegmentSourceType.FromCircle;
			_Source = oCircle.ObjectId;
			_Layer = oCircle.Layer;
			// Four quarter arcs run counterclockwise from the rightmost point through the top,
			// left and bottom and back.
			double rad = oCircle.Radius;
			Point3d ptCenter = oCircle.Center;
			Point3d ptRight = Points.Polar(ptCenter, 0, rad);
			Point3d ptUpper = Points.Polar(ptCenter, Math.PI / 2, rad);
			Point3d ptLeft = Points.Polar(ptCenter, Math.PI, rad);
			Point3d ptLower = Points.Polar(ptCenter, 3 * Math.PI / 2, rad);
			// A bulge is the tangent of a quarter of the included angle; for 90° that is
			// tan(22.5°) = √2 − 1 ≈ 0.4142. The last arc ends at the very ptRight value the first
			// one starts at, so Closed reports true.
			double bulge = Math.Sqrt(2.0) - 1;
			Add(new PlineSegment(ptRight, ptUpper, bulge, 0));
			Add(new PlineSegment(ptUpper, ptLeft, bulge, 1));
			Add(new PlineSegment(ptLeft, ptLower, bulge, 2));
			Add(new PlineSegment(ptLower, ptRight, bulge, 3));
		}
		private void Read(Polyline oPoly)
		{
			Point3d ptP, ptQ;
			double nBulge;
			int nMax;
			_BornBy = PlineSegmentSourceType.FromPolyline;
			_Source = oPoly.ObjectId;
			_Layer = oPoly.Layer;
			// nMax is the last vertex index. Segment i runs from vertex i to vertex i+1 with the
			// bulge stored at vertex i.
			nMax = oPoly.NumberOfVertices - 1;
			for (int i = 0; i <= nMax - 1; i++)
			{
				ptP = oPoly.GetPoint3dAt(i);
				ptQ = oPoly.GetPoint3dAt(i + 1);
				nBulge = oPoly.GetBulgeAt(i);
				Add(new PlineSegment(ptP, ptQ, nBulge, i));
			}
			// A closed polyline adds the segment from its last vertex back to vertex 0, using the
			// last vertex's bulge. Its Id is Count, which equals nMax; for 4 vertices the Ids
			// become 0, 1, 2 and 3.
			if (oPoly.Closed)
			{
				ptP = oPoly.GetPoint3dAt(nMax);
				ptQ = oPoly.GetPoint3dAt(0);
				nBulge = oPoly.GetBulgeAt(nMax);
				Add(new PlineSegment(ptP, ptQ, nBulge, Count));
			}
		}
		#region Öffentlich
		// Constructor
		public PlineSegmentCollection()
		{
			// Every other constructor chains here first, so the properties and fields start out
			// empty, and BornBy starts as None, before any reading happens.
			Id = 0;
			Key = "";
			_Layer = "";
			Name = "";
			Tag = null;
			_BornBy = PlineSegmentSourceType.None;
			_Source = ObjectId.Null;
		}
		public PlineSegmentCollection(Circle oCircle) : this()
		{
			_Source = oCircle.ObjectId;
			Read(oCircle);
		}
		public PlineSegmentCollection(Polyline2d oPoly) : this()
		{
			_Source = oPoly.ObjectId;
			Read(oPoly);
		}
		public PlineSegmentCollection(Polyline3d oPoly) : this()
		{
			_Source = oPoly.ObjectId;
			Read(oPoly);
		}
		public PlineSegmentCollection(Polyline oPoly) : this()
		{
			_Source = oPoly.ObjectId;
			Read(oPoly);
		}
		/// <summary>
		/// The id is opened in a transaction on its own database. If it does not open as a Curve,
		/// the collection stays empty and BornBy is None, while Source still keeps the id.
		/// </summary>
		public PlineSegmentCollection(ObjectId nObj) : this()
		{
			_Source = nObj;
			Database db = nObj.Database;
			TransactionHandler oHandler = null;
			if (oHandler == null) oHandler = new TransactionHandler(_tr =>
														{
															Curve oCurve = _tr.GetObject(nObj, OpenMode.ForRead) as Curve;
															if (oCurve != null)
																Read(oCurve);
															else _BornBy = PlineSegmentSourceType.None;
														});
			TransactionHelper.RunIn(db, oHandler);
		}
		/// <summary>
		/// Eine Bemaßung als Strecke von der ersten zur zweiten Hilfslinie.
		/// </summary>
		public PlineSegmentCollection(AlignedDimension oDim) : this()
		{
			// The chain is one straight segment between the two extension line points. BornBy
			// stays None.
			_Source = oDim.ObjectId;
			_Layer = oDim.Layer;
			Add(new PlineSegment(oDim.XLine1Point, oDim.XLine2Point));
		}
		public PlineSegmentCollection(Curve oCurve) : this()
		{
			// Unsupported curve types give an empty chain with BornBy None and a Null Source.
			Read(oCurve);
		}
		public PlineSegmentCollection(Point2dCollection lstPoints) : this()
		{
			// Consecutive points become straight segments numbered from 0, and a single point
			// becomes one zero-length segment. If the last point equals the first, Closed will
			// report true.
			_BornBy = PlineSegmentSourceType.FromPointList;
			if (lstPoints.Count >= 2)
			{
				for (int i = 0; i < lstPoints.Count - 1; i++) Add(new PlineSegment(lstPoints[i], lstPoints[i + 1], 0, i));
			}
			else if (lstPoints.Count == 1)
				Add(new PlineSegment(lstPoints[0], lstPoints[0], 0, 0));
		}
		public PlineSegmentCollection(Point3dCollection lstPoints) : this()
		{
			_BornBy = PlineSegmentSourceType.FromPointList;
			if (lstPoints.Count >= 2)
			{
				for (int i = 0; i < lstPoints.Count - 1; i++) Add(new PlineSegment(lstPoints[i], lstPoints[i + 1], 0.0, i));
			}
			else if (lstPoints.Count == 1)
				Add(new PlineSegment(lstPoints[0], lstPoints[0], 0, 0));
		}
		public PlineSegmentCollection(IList<Point3d> lstPoints) : this()
		{
			_BornBy = PlineSegmentSourceType.FromPointList;
			int nCount = lstPoints.Count;
			if (nCount >= 2)
			{
				for (int i = 0; i < nCount - 1; i++) Add(new PlineSegment(lstPoints[i], lstPoints[i + 1], 0.0, i));
			}
			else if (nCount == 1)
				Add(new PlineSegment(lstPoints[0], lstPoints[0], 0, 0));
		}
		public PlineSegmentCollection(PlineSegmentCollection lstOld, double reaAngDist) : this()
		{
			// The angle is given in degrees. Zero falls back to the drawing's AngleOfArcSegments
			// setting and then to 5°, which is converted to about 0.0873 rad.
			if (reaAngDist == 0)
				reaAngDist = SelraTix.CleanupSettings.FromDwg.AngleOfArcSegments;
			if (reaAngDist == 0)
				reaAngDist = 5;
			reaAngDist = reaAngDist / 180 * Math.PI;
			// Each non-zero segment is replaced by the pieces from GetSegments(angle), and
			// zero-length segments are dropped. Source, layer and BornBy are not copied from
			// lstOld.
			foreach (PlineSegment item in lstOld)
			{
				if (!item.IsZeroLength)
				{
					List<PlineSegment> lstNew = item.GetSegments(reaAngDist);
					lstNew.ForEach(oNew => Add(oNew));
				}
			}
		}
		// Eigenschaften
		public double Area
		{
			get
			{
				// Uses the shoelace sum with the term Start.Y·End.X − Start.X·End.Y, which comes
				// out positive for clockwise chains. Zero-length segments add nothing.
				double nArea = 0;
				double nOuterrings = 0;
				foreach (PlineSegment seg in this)
				{
					if (!seg.IsZeroLength)
					{
						nArea = nArea + seg.Start.Y * seg.End.X - seg.Start.X * seg.End.Y;
						if (seg.IsArc) nOuterrings += seg.Area;
					}
				}
				// An open chain adds the term for the implied closing edge from the last end back
				// to the first start.
				if (!Closed) nArea = nArea + Last.End.Y * First.Start.X - Last.End.X * First.Start.Y;
				// Example: the square (0,0), (1,0), (1,1), (0,1) run counterclockwise sums to −2,
				// giving an area of 1. Arc areas are added when the sum is negative or zero and
				// subtracted when it is positive.
				nArea = Math.Abs(nArea) * 0.5 + (nArea > 0 ? -nOuterrings : nOuterrings);
				return Math.Abs(nArea);
			}
		}
		public PlineSegmentSourceType BornBy
		{
			get
			{
				return _BornBy;
			}
		}
		public Point3d Centroid
		{
			get
			{
				// The centroid is derived from the segment midpoints through Points.Mid, not from
				// the enclosed area.
				if (Empty) return new Point3d();
				else return Points.Mid(MidPoints);
			}
		}
		public double ChordLength
		{
			get
			{
				if (Empty) return 0; else
					return this.Sum(oSeg => oSeg.ChordLength);
			}
		}
		public bool Clockwise
		{
			get
			{
				if (Count > 1)
				{
					// A closed chain with arcs also samples the arc midpoints (mode −0.5), so the
					// bulges influence the orientation; otherwise only segment starts are used
					// (mode −1).
					Point3dCollection lstPoints = GetVertices(Closed && HasBulges ? -0.500 : -1.000);
					double nFlaeche = 0;
					for (int i = 0; i < lstPoints.Count - 1; i++) nFlaeche = nFlaeche + (lstPoints[i].Y * lstPoints[i + 1].X - lstPoints[i].X * lstPoints[i + 1].Y);
					nFlaeche = nFlaeche + lstPoints[lstPoints.Count - 1].Y * lstPoints[0].X - lstPoints[lstPoints.Count - 1].X * lstPoints[0].Y;
					// This uses the same sign convention as Area, so a positive sum means
					// clockwise. The counterclockwise unit square sums to −2 and gives false.
					return nFlaeche > 0;
				}
				else return false;
			}
			set
			{
				// The setter only reverses when the orientation differs, which goes through
				// Reverse and renumbers the segments.
				if (value != Clockwise) Reverse();
			}
		}
		public bool Closed
		{
			get
			{
				// The ends must match exactly, not within a tolerance, and a single segment never
				// counts as closed.
				return Count >= 2 && First.Start.DistanceTo(Last.End) == 0;
			}
			set
			{
				if (value)
				{
					// Closing adds a straight segment with Id Count from the last end back to the
					// first start.
					if (!Closed) Add(new PlineSegment(Last.End, First.Start, 0, Count));
				}
				else
				{
					while (Closed) RemoveAt(LastIndex);
				}
			}
		}
		public Point3dCollection DoubledPoints
		{
			get
			{
				// A point that occurs n times is reported n − 1 times. GetVertices(0) leaves out
				// the closing point of a closed chain, so the return to the start is not counted
				// as a duplicate.
				Point3dCollection points = new Point3dCollection();
				Point3dCollection duplicatePoints = new Point3dCollection();
				foreach (Point3d pt in GetVertices(0))
				{
					if (duplicatePoints.Contains(pt)) points.Add(pt);
					else duplicatePoints.Add(pt);
				}
				return points;
			}
		}
		public Point3dCollection DoubledPointsDistinct
		{
			get
			{
				// Like DoubledPoints, but each repeated point is listed once however often it
				// recurs.
				Point3dCollection points = new Point3dCollection();
				Point3dCollection duplicatePoints = new Point3dCollection();
				foreach (Point3d pt in GetVertices(0))
				{
					if (duplicatePoints.Contains(pt))
					{
						if (!points.Contains(pt)) points.Add(pt);
					}
					else duplicatePoints.Add(pt);
				}
				return points;
			}
		}
		public double Elevation
		{
			get
			{
				// The elevation is read from the first start point only; the setter flattens every
				// segment through Flatten.
				return Count > 0 ? this[0].Start.Z : 0;
			}
			set
			{
				ForEach(oSeg => oSeg.Flatten(value));
			}
		}
		public bool Empty
		{
			get
			{
				return Count == 0;
			}
		}
		public Point3d End
		{
			get
			{
				return Empty ? new Point3d() : Last.End;
			}
		}
		public Extents3d Extents
		{
			get
			{
				// The result is the union of all segment extents; an empty chain returns a default
				// Extents3d.
				if (Empty) return new Extents3d(); else
				{
					Extents3d oExt = new Extents3d();
					ForEach(oSeg => oExt.AddExtents(oSeg.Extents));
					return oExt;
				}
			}
		}
		public PlineSegment First
		{
			get
			{
				return Empty ? null : this[0];
			}
		}
		public PlineErrorData GeometricErrors
		{
			get
			{
				// This computes DoubledPoints and SelfIntersects in full on every access, and so
				// do all the count and Has properties built on them.
				return new PlineErrorData(DoubledPoints, SelfIntersects);
			}
		}
		public bool HasBulges
		{
			get
			{
				return this.Any(oSeg => oSeg.IsArc);
			}
		}
		public bool HasDoubledPoints
		{
			get
			{
				return DoubledPoints.Count > 0;
			}
		}
		public bool HasGeometricErrors
		{
			get
			{
				return NumberOfErrors > 0;
			}
		}
		public bool HasSelfIntersects
		{
			get
			{
				return SelfIntersects.Count > 0;
			}
		}
		public bool HasZeroSegments
		{
			get
			{
				return this.Any(oSeg => oSeg.IsZeroLength);
			}
		}

		public int Id { get; set; }
		public bool IsNeighbour(PlineSegment oFirst, PlineSegment oSecond)
		{
			// Neighbourhood is decided by Id, so it depends on Ids matching list positions as
			// ReIndex sets them. A closed chain also counts its first and last segments as
			// neighbours.
			if (Closed)
				return oFirst.Id == oSecond.Id - 1 || oFirst.Id == oSecond.Id + 1 || (oFirst.Id == 0 && oSecond.Id == Count - 1) || (oSecond.Id == 0 && oFirst.Id == Count - 1);
			else
				return oFirst.Id == oSecond.Id - 1 || oFirst.Id == oSecond.Id + 1;
		}
		public string Key { get; set; }
		public PlineSegment Last
		{
			get
			{
				return Empty ? null : this[LastIndex];
			}
		}
		public int LastIndex
		{
			get
			{
				return Empty ? -1 : Count - 1;
			}
		}
		public bool LastPointOnFirst
		{
			get
			{
				if (Count < 2) return false;
				// This compares the last segment's start, not its end, with the first start.
				return this[LastIndex].Start.Equals(this[0].Start);
			}
		}
		public double Length
		{
			get
			{
				if (Empty) return 0; else
					return this.Sum(oSeg => oSeg.Length);
			}
		}
		public Point3dCollection MidPoints
		{
			get
			{
				Point3dCollection lstPoints = new Point3dCollection();
				ForEach(oSeg => lstPoints.Add(oSeg.Mid));
				return lstPoints;
			}
		}
		public string Name { get; set; }
		public int NumberOfDoubledPoints
		{
			get
			{
				return DoubledPoints.Count;
			}
		}
		public int NumberOfErrors
		{
			get
			{
				return NumberOfSelfIntersectings + NumberOfDoubledPoints;
			}
		}
		public int NumberOfSelfIntersectings
		{
			get
			{
				return SelfIntersects.Count;
			}
		}
		public int NumberOfVertices
		{
			get
			{
				// An open chain of 3 segments has 4 vertices, while a closed chain repeats no
				// point and has as many vertices as segments.
				if (Empty) return 0; else if (Closed) return Count; else return Count + 1;
			}
		}
		public int NumberOfZeroSegments
		{
			get
			{
				return this.Count(oSeg => oSeg.IsZeroLength);
			}
		}
		public Point3dCollection SelfIntersects
		{
			get
			{
				Point3dCollection lstIntersects = new Point3dCollection();
				bool closed = Closed;
				bool isNeighbour = false;
				int nCount = Count;
				int nLastIndex = nCount - 1;
				if (nCount > 1)
				{
					// Tests every pair i < j and skips zero-length segments. Neighbourhood here
					// uses list positions, not Ids.
					for (int i = 0; i <= nCount - 2; i++)
					{
						PlineSegment oSeg1 = this[i];
						if (oSeg1.IsZeroLength) continue;
						for (int j = i + 1; j <= nCount - 1; j++)
						{
							PlineSegment oSeg2 = this[j];
							if (oSeg2.IsZeroLength) continue;
							if (closed)
								isNeighbour = i == j - 1 || i == j + 1 || (i == 0 && j == nLastIndex) || (j == 0 && i == nLastIndex);
							else
								isNeighbour = i == j - 1 || i == j + 1;
							Point3d[] pts = oSeg1.IntersectWith(oSeg2);
							if (pts != null)
							{
								foreach (Point3d pt in pts)
								{
									bool wasAdded = false;
									// For neighbours the shared joint is not reported: the point
									// equal to oSeg1.End, and for the wrap pair of a closed chain
									// the point where oSeg1.Start meets oSeg2.End.
									if (isNeighbour) wasAdded = !oSeg1.End.Equals(pt) && (!(oSeg1.Start.Equals(pt) && oSeg2.End.Equals(pt)) || !(i == 0 && j == nLastIndex));
									else wasAdded = !(pt.Equals(oSeg1.Start) || pt.Equals(oSeg1.End)) || (!pt.Equals(oSeg2.End) && !pt.Equals(oSeg2.Start));
									if (wasAdded) lstIntersects.Add(pt);
								}
							}
						}
					}
				}
				return lstIntersects;
			}
		}
		public ObjectId Source
		{
			get
			{
				return _Source;
			}
		}
		public Point3d Start
		{
			get
			{
				return Empty ? new Point3d() : First.Start;
			}
		}
		public object Tag { get; set; }
		public Point3dCollection Vertices
		{
			get
			{
				// The points are the segment starts, plus the final end when the chain is open.
				Point3dCollection lstPoints = new Point3dCollection();
				if (!Empty)
				{
					ForEach(oSeg => lstPoints.Add(oSeg.Start));
					if (!Closed) lstPoints.Add(Last.End);
				}
				return lstPoints;
			}
		}
		public Point3dCollection VerticesAndMids
		{
			get
			{
				Point3dCollection lstPoints = new Point3dCollection();
				if (!Empty)
				{
					// Each segment contributes its start followed by its Mid, so arcs are
					// represented by a point on the curve as well.
					ForEach(oSeg =>
					{
						lstPoints.Add(oSeg.Start);
						lstPoints.Add(oSeg.Mid);
					});
					if (!Closed) lstPoints.Add(Last.End);
				}
				return lstPoints;
			}
		}
		public void AddRange(Point3dCollection lstPoints)
		{
			int i = 0;
			// If the chain already has segments and its end lies more than 0.001 from the first
			// new point, a connecting straight segment is added first. The new segments get
			// whatever Id the two-point constructor assigns, because ReIndex is not called.
			if (!Empty)
			{
				if (End.DistanceTo(lstPoints[i]) > 0.001)
				{
					Add(new PlineSegment(End, lstPoints[i]));
				}
			}
			for (; i < lstPoints.Count - 1; i++)
			{
				Add(new PlineSegment(lstPoints[i], lstPoints[i + 1]));
			}
		}
		/// <summary>
		/// true, wenn ein Segment nicht am Ende seines Vorgängers beginnt (Abstand über 0.001, wie
		/// bei AddRange(Point3dCollection)).
		/// </summary>
		public bool HasGaps
		{
			get
			{
				// Only consecutive pairs are checked; the joint from the last segment back to the
				// first is not.
				for (int i = 0; i < LastIndex; i++)
					if (this[i].End.DistanceTo(this[i + 1].Start) > 0.001) return true;
				return false;
			}
		}
		/// <summary>
		/// Teilt die Kette an jeder Lücke (siehe HasGaps) in zusammenhängende Ketten, in der
		/// Reihenfolge der Segmente; jede Teilkette ist neu indiziert.
		/// </summary>
		public List<PlineSegmentCollection> SplitAtGaps()
		{
			var lstParts = new List<PlineSegmentCollection>();
			PlineSegmentCollection oPart = null;
			for (int i = 0; i < Count; i++)
			{
				// For i = 0, oPart is null and the short-circuit keeps this[i − 1] from being
				// evaluated.
				if (oPart == null || this[i - 1].End.DistanceTo(this[i].Start) > 0.001)
				{
					oPart = new PlineSegmentCollection();
					lstParts.Add(oPart);
				}
				oPart.Add(this[i]);
			}
			// The parts hold the same segment objects as this collection, so ReIndex on a part
			// also renumbers those segments here.
			lstParts.ForEach(oColl => oColl.ReIndex());
			return lstParts;
		}
		public static bool Applicable(ObjectId nObj)
		{
			// Only the class name is checked; the object is not opened.
			return Classes.Contains(nObj.ObjectClass.Name);
		}
		/// <summary>
		/// The vertices as AsResultBuffer gives them (one nested list of group 10, the point, and
		/// group 42, the bulge, per vertex), as a typed value list; empty for an empty collection.
		/// </summary>
		public TypedValueCollection AsList()
		{
			ResultBuffer rb = AsResultBuffer();
			// AsResultBuffer returns null for an empty chain, and that case is mapped to an empty
			// collection here.
			return rb == null ? new TypedValueCollection() : new TypedValueCollection(rb);
		}
		/// <summary>
		/// The vertices as polyline bulge vertices: each segment's start with its bulge; an open
		/// chain adds its end point with bulge 0.
		/// </summary>
		public BulgeVertexCollection AsVertices()
		{
			BulgeVertexCollection lstVertices = new BulgeVertexCollection();
			foreach (PlineSegment oSeg in this) lstVertices.Add(oSeg.AsVertex());
			if (!Empty && !Closed) lstVertices.Add(new BulgeVertex(Points.To2d(Last.End), 0.0));
			return lstVertices;
		}
		public ResultBuffer AsResultBuffer()
		{
			// Stays null for an empty chain, so callers must check for null.
			ResultBuffer resultBuffer = null;
			if (!Empty)
			{
				resultBuffer = new ResultBuffer();
				foreach (PlineSegment oSeg in this)
				{
					resultBuffer.BeginList();
					resultBuffer.Add(new TypedValue((int)DxfCode.XCoordinate, oSeg.Start));
					resultBuffer.Add(new TypedValue(42, oSeg.Bulge));
					resultBuffer.EndList();
				}
				// A closed chain does not repeat its first vertex; an open one appends its end
				// with bulge 0.
				if (!Closed)
				{
					resultBuffer.BeginList();
					resultBuffer.Add(new TypedValue((int)DxfCode.XCoordinate, Last.End));
					resultBuffer.Add(new TypedValue(42, 0.0));
					resultBuffer.EndList();
				}
			}
			return resultBuffer;
		}
		public void CleanDoubles()
		{
			// Alle Segmente löschen, die Doppelgänger sind
			if (!Empty)
			{
				// Removes segments whose start and end coincide, then renumbers the rest from 0.
				RemoveAll(oSeg => oSeg.IsZeroLength);
				ReIndex();
			}
		}
		public void CleanDoublesByTolerance()
		{
			CleanDoublesByTolerance(CleanupSettings.FromDwg.ToleranceDoubled);
		}
		public void CleanDoublesByTolerance(double nTolerance)
		{
			// Alle Segmente löschen, die Doppelgänger sind
			if (!Empty)
			{
				// Unerwünschte Nebeneffekte nach dem enfernen der Segmente kompensieren
				Point3d ptEnd = Last.End;
				// closed is true when the chain was open before removal. Segments whose chord is
				// shorter than the tolerance are removed.
				var closed = !Closed;
				RemoveAll(oSeg => oSeg.ChordLength < nTolerance);
				// Es ist möglich, einen Endpunkt nach Löschung von Doppelfänger zu verschieben. 
				// Weil das bei geschlossenen Polygonen kein Problem ist,
				// betrifft diese Anpassung nur offene Polylines.
				if (closed && !Empty && End.DistanceTo(ptEnd) > 0) Last.End = ptEnd;
				ReIndex();
			}
		}
		public void Close()
		{
			if (!Closed) Closed = true;
		}

		/// <summary>
		/// Den am nächsten liegenden Punkt zu einem übergebenen Punkt holen.
		/// </summary>
		public Point3d ClosestPointTo(Point3d ptPoint)
		{
			// <prm name="ptPoint">Referenzpunkt</prm>
			if (!Empty)
			{
				// Checks every segment's curve in turn; with the strict comparison the first of
				// several equally close segments wins. An empty chain returns the input point
				// unchanged.
				Point3d ptRes = this[0].Curve3d.GetClosestPointTo(ptPoint).Point;
				double n1, n2;
				n1 = ptRes.DistanceTo(ptPoint);
				for (int oSegItem = 1; oSegItem < Count; oSegItem++)
				{
					PointOnCurve3d pt = this[oSegItem].Curve3d.GetClosestPointTo(ptPoint);
					n2 = pt.Point.DistanceTo(ptPoint);
					if (n2 < n1)
					{
						ptRes = pt.Point;
						n1 = ptRes.DistanceTo(ptPoint);
					}
				}
				return ptRes;
			}
			else return ptPoint;
		}

		/// <summary>
		/// Das am nächst liegende Segment zu einem übergebenen Punkt holen.
		/// </summary>
		public PointOnSegment3d ClosestSegmentTo(Point3d ptPoint)
		{
			// <prm name="ptPoint">Referenzpunkt</prm>
			if (!Empty)
			{
				// Collects the closest point on every segment and sorts them by distance to
				// ptPoint. List.Sort is not stable, so which of two equally close segments comes
				// first is not fixed. An empty chain returns the default value.
				int CompareResult(PointOnSegment3d oSeg1, PointOnSegment3d oSeg2)
				{
					double n1, n2;
					Point3d pt = oSeg1.Curve.Point;
					n1 = pt.DistanceTo(ptPoint);
					pt = oSeg2.Curve.Point;
					n2 = pt.DistanceTo(ptPoint);
					return n1.CompareTo(n2);
				}
				var lstRes = new List<PointOnSegment3d>();
				void FillResult(PlineSegment oSegItem)
				{
					var pt = oSegItem.Curve3d.GetClosestPointTo(ptPoint);
					lstRes.Add(new PointOnSegment3d(pt, oSegItem));
				}
				ForEach(FillResult);
				lstRes.Sort(CompareResult);
				PointOnSegment3d oRes = lstRes[0];
				return oRes;
			}
			else return default(PointOnSegment3d);
		}
		public bool Contains(Point3d ptPoint)
		{
			// <prm name="ptPoint">Prüfpunkt</prm>
			bool blnContained;
			// At least three segments are required. A point lying on any segment counts as
			// contained.
			if (Count > 2)
			{
				if (this.Any(oSeg => oSeg.IsOn(ptPoint))) return true;
				blnContained = false;
				// Diese Methode zählt die Anzahl der Schnittpunkte eines Strahls vom Testpunkt
				// nach links bis hinter die Ausdehnung des Polygonzugs. Bei ungerader Anzahl
				// liegt der Punkt im Polygon.
				LineSegment3d ScLineE3d = new LineSegment3d(ptPoint, new Point3d(Extents.MinPoint.X - 1, ptPoint.Y, ptPoint.Z));
				// Nur alle Segmente anschauen, die die Y-Koordinate schneiden
				IEnumerable<PlineSegment> lstSegments = MeetsOrdinate(ptPoint.Y);
				if (lstSegments != null && lstSegments.Count() > 0)
				{
					Point3dCollection pts = new Point3dCollection();
					foreach (PlineSegment oSeg in lstSegments)
					{
						Point3d[] ptsS = oSeg.IntersectWith(ScLineE3d);
						if (ptsS != null)
						{
							if (ptsS.Length > 0)
							{
								foreach (Point3d ptP in ptsS)
								{
									// A crossing at a segment end counts only if the other end
									// lies above the ray. A vertex with one neighbour above and
									// one below counts once; with both above it counts twice, and
									// with both below not at all, so the parity is kept.
									if (!(ptP.IsEqualTo(oSeg.Start) && oSeg.End.Y <= ptPoint.Y || ptP.IsEqualTo(oSeg.End) && oSeg.Start.Y <= ptPoint.Y)) pts.Add(ptP);
								}
							}
						}
					}
					// An odd crossing count means inside. A ray through a vertex counts only for
					// the segment whose other end lies above the ray.
					blnContained = !Convert.IsEven(pts.Count);
				}
				return blnContained;
			}
			else return false;
		}
		public bool Contains(PlineSegmentCollection oOtherSegs)
		{
			// <prm name="oPointSegmentCollest">Die Polyline, die einzuschließen ist</prm>
			if (Empty || oOtherSegs.Empty) return false; else
			{
				bool bRes = true;
				var lstPoints = oOtherSegs.GetVertices(-0.500);
				// When Area and Length match exactly, the chains are compared by vertex sets, with
				// arc midpoints included. Otherwise every vertex of the other chain must lie
				// inside or on this one.
				if (Area == oOtherSegs.Area && Length == oOtherSegs.Length)
				{
					var ptPoints = GetVertices(-0.500);
					foreach (Point3d oPoint in ptPoints)
					{
						if (!lstPoints.Contains(oPoint))
						{
							bRes = false;
							break;
						}
					}
				}
				else
				{
					foreach (Point3d oPoint in lstPoints)
					{
						if (!Contains(oPoint))
						{
							bRes = false;
							break;
						}
					}
				}
				return bRes;
			}
		}
		public Polyline Create()
		{
			Polyline _polyline = new Polyline();
			Plane PL = Angle.WCS;
			int t;
			PlineSegment x;
			// Each segment contributes its start, projected to 2D on the Angle.WCS plane, together
			// with its bulge and zero widths.
			for (t = 0; t < Count; t++)
			{
				x = this[t];
				_polyline.AddVertexAt(t, x.Start.Convert2d(PL), x.Bulge, 0, 0);
			}
			// A closed chain sets the polyline's Closed flag instead of repeating the first
			// vertex; an open chain appends its last end with bulge 0.
			if (Closed) _polyline.Closed = true;
			else
			{
				x = this[LastIndex];
				_polyline.AddVertexAt(t, x.End.Convert2d(PL), 0, 0, 0);
			}
			// Z is carried only through Elevation, which is taken from the first start point.
			_polyline.Elevation = Elevation;
			return _polyline;
		}
		public ObjectId Draw(Transaction _tr)
		{
			ObjectId nID = ObjectId.Null;
			if (!Empty && _tr != null)
			{
				// The polyline goes into model space of the current document's database and is
				// appended only when it has more than one vertex. Otherwise the method returns
				// ObjectId.Null.
				var oTab = _tr.GetObject(Docs.CurrentDb.BlockTableId, OpenMode.ForRead) as BlockTable;
				var oSpace = _tr.GetObject(oTab[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
				Polyline oRes = Create();
				if (oRes != null)
				{
					if (oRes.NumberOfVertices > 1)
					{
						oSpace.AppendEntity(oRes);
						_tr.AddNewlyCreatedDBObject(oRes, true);
						nID = oRes.ObjectId;
						oRes.Dispose();
						oRes = null;
					}
				}
				oSpace.DowngradeOpen();
				oSpace.Dispose();
				oSpace = null;
				oTab.Dispose();
				oTab = null;
			}
			return nID;
		}
		public ObjectId Draw()
		{
			// Locks the current document for the write and releases the lock in finally, even if
			// the transaction throws.
			var lDocLock = Docs.CurrentDoc.LockDocument();
			try
			{
				ObjectId nId = ObjectId.Null;
				TransactionHandler oHandler = null;
				if (oHandler == null) oHandler = new TransactionHandler(_tr =>
															 {
																 nId = Draw(_tr);
															 });
				TransactionHelper.Run(oHandler);
				return nId;
			}
			finally
			{
				if (lDocLock != null) lDocLock.Dispose();
			}
		}

		/// <summary>
		/// Das im Polygonzug folgende Segment holen.
		/// </summary>
		public PlineSegment FindNext(PlineSegment oSeg)
		{
			// <prm name="oSeg">das Segment</prm>
			if (!Empty)
			{
				// The position is found through IndexOf, which matches by Id. The last segment of
				// an open chain has no successor; in a closed chain it wraps to the first.
				int i = IndexOf(oSeg);
				if (i == LastIndex && !Closed) return null;
				else if (i == LastIndex) return this[0];
				else return this[i + 1];
			}
			else return null;
		}

		/// <summary>
		/// Das im Polygonzug vorhergehende Segment holen.
		/// </summary>
		public PlineSegment FindPrev(PlineSegment oSeg)
		{
			// <prm name="oSeg">das Segment</prm>
			if (!Empty)
			{
				// The first segment of an open chain has no predecessor; in a closed chain it
				// wraps to the last.
				var i = IndexOf(oSeg);
				if (i == 0 && !Closed) return null;
				else if (i == 0) return Last;
				else return this[i - 1];
			}
			else return null;
		}
		public PlineSegmentCollection GetSegments(Point3d ptStart, Point3d ptEnde, object oDir = null)
		{
			PlineSegmentCollection res;
			// A closed chain can be cut two ways between the points. lstLoop1 runs forward from
			// the start point to the end point, and lstLoop2 takes the other way round.
			if (Closed)
			{
				PointOnSegment3d oStart1 = ClosestSegmentTo(ptStart);
				PointOnSegment3d oEnd1 = ClosestSegmentTo(ptEnde);
				var lstLoop1 = new PlineSegmentCollection();
				var lstLoop2 = new PlineSegmentCollection();
				int maxid = Last.Id;
				// When both points fall on the same segment, lstLoop1 is just the piece between
				// them, and lstLoop2 runs from the end point around the whole rest of the loop
				// back to the start point.
				if (oStart1.Segment.Id == oEnd1.Segment.Id)
				{
					var mustChange = oStart1.Parameter > oEnd1.Parameter;
					if (mustChange) {
						var oHelper = oStart1;
						oStart1 = oEnd1;
						oEnd1 = oHelper;
					}
					if (mustChange) lstLoop1.Add(new PlineSegment(oEnd1.Curve.Point, oStart1.Curve.Point, oStart1.Segment, 0)); else lstLoop1.Add(new PlineSegment(oStart1.Curve.Point, oEnd1.Curve.Point, oStart1.Segment, 0));
					PlineSegment oContinue1 = oEnd1.Segment;
					lstLoop2.Add(new PlineSegment(oEnd1.Parameter > oContinue1.Id ? oEnd1.Curve.Point : oContinue1.Start, oContinue1.End, oContinue1, 0));
					do
					{
						oContinue1 = FindNext(oContinue1);
						if (oContinue1.Id != oStart1.Segment.Id) lstLoop2.Add(oContinue1.Clone());
					} while (oContinue1.Id != oStart1.Segment.Id);
					oContinue1 = oStart1.Segment;
					if (oStart1.Parameter > oContinue1.Id)
						lstLoop2.Add(new PlineSegment(oContinue1.Start, oStart1.Curve.Point, oContinue1, 0));
					if (mustChange) lstLoop2.ReIndex(); else lstLoop2.Reverse();
				}
				else
				{
					PlineSegment oContinue1 = oStart1.Segment;
					// Whether the first piece is cut at the point or taken from the segment start
					// depends on the point's Parameter compared with the segment Id. Whole
					// segments in between are cloned by walking FindNext.
					lstLoop1.Add(new PlineSegment(oStart1.Parameter > oContinue1.Id ? oStart1.Curve.Point : oContinue1.Start, oContinue1.End, oContinue1, 0));
					do
					{
						oContinue1 = FindNext(oContinue1);
						if (oContinue1.Id != oEnd1.Segment.Id) lstLoop1.Add(oContinue1.Clone());
					} while (oContinue1.Id != oEnd1.Segment.Id);
					oContinue1 = oEnd1.Segment;
					if (oEnd1.Parameter > oContinue1.Id)
						lstLoop1.Add(new PlineSegment(oContinue1.Start, oEnd1.Curve.Point, oContinue1, 0));

					lstLoop1.ReIndex();
					lstLoop2.Add(new PlineSegment(oEnd1.Parameter > oContinue1.Id ? oEnd1.Curve.Point : oContinue1.Start, oContinue1.End, oContinue1, 0));
					do
					{
						oContinue1 = FindNext(oContinue1);
						if (oContinue1.Id != oStart1.Segment.Id) lstLoop2.Add(oContinue1.Clone());
					} while (oContinue1.Id != oStart1.Segment.Id);
					oContinue1 = oStart1.Segment;
					if (oStart1.Parameter > oContinue1.Id)
						lstLoop2.Add(new PlineSegment(oContinue1.Start, oStart1.Curve.Point, oContinue1, 0));
					// lstLoop2 is built forward from the end point, and reversing it makes it run
					// from the start point as well.
					lstLoop2.Reverse();
				}
				// oDir −1 picks lstLoop2 and 1 picks lstLoop1. A Point3d picks the side closer to
				// that point, and anything else asks the user.
				if (oDir is int && (int)oDir == -1) res = lstLoop2;
				else if (oDir is int && (int)oDir == 1) res = lstLoop1;
				else if (oDir is Point3d)
				{
					Point3d ptPoint = (Point3d)oDir;
					// Die Seite nehmen, die näher am übergebenen Punkt liegt
					if (lstLoop2.ClosestPointTo(ptPoint).DistanceTo(ptPoint)
						< lstLoop1.ClosestPointTo(ptPoint).DistanceTo(ptPoint)) res = lstLoop2; else res = lstLoop1;
				}
				else
				{
					// Den Anwender die Seite wählen lassen
					res = null;
					Editor oEditor = Docs.CurrentEd;
					double nQview = oEditor.GetCurrentView().Height;
					double nTmsize = 60;
					object oOldOSnap = Application.GetSystemVariable("OSMODE");
					Application.SetSystemVariable("OSMODE", 0);
					var IntegerValues = View.GetViewportNumbers();
					TransientDrawingMode dm = TransientDrawingMode.DirectShortTerm;
					TransientManager oTManager = TransientManager.CurrentTransientManager;
					PointMonitorEventHandler oPointMonitor = null;
					int nCol1 = 10;
					int nCol2 = 8;
					Polyline lpolyA = lstLoop1.Create();
					Polyline lpolyB = lstLoop2.Create();
					lpolyA.ColorIndex = nCol1;
					lpolyB.ColorIndex = nCol1;
					// The preview width is the view height divided by 60, and the point monitor
					// recomputes it when the view height changes, so the highlight keeps the same
					// screen size.
					lpolyA.ConstantWidth = nQview / nTmsize;
					lpolyB.ConstantWidth = nQview / nTmsize;
					try
					{
						oTManager.AddTransient(lpolyA, dm, 128, IntegerValues);
						oTManager.AddTransient(lpolyB, dm, 128, IntegerValues);
						void ptMonitor(object oSender, PointMonitorEventArgs e)
						{
							bool wasUpdated = false;
							double n = oEditor.GetCurrentView().Height;
							if (n != nQview)
							{
								lpolyA.ConstantWidth = n / nTmsize;
								lpolyB.ConstantWidth = n / nTmsize;
								nQview = n;
								wasUpdated = true;
							}
							Point3d ptP;
							if (e.Context.PointComputed) ptP = e.Context.ComputedPoint; else ptP = e.Context.RawPoint;
							Point3d pt1 = lpolyA.GetClosestPointTo(ptP, false);
							Point3d pt2 = lpolyB.GetClosestPointTo(ptP, false);
							// The side nearer the cursor gets colour 10 and the other colour 8,
							// and transients are redrawn only when something changed.
							if (pt1.DistanceTo(ptP) < pt2.DistanceTo(ptP))
							{
								if (lpolyA.ColorIndex != nCol1) { lpolyA.ColorIndex = nCol1; wasUpdated = true; }
								if (lpolyB.ColorIndex == nCol1) { lpolyB.ColorIndex = nCol2; wasUpdated = true; }
							}
							else
							{
								if (lpolyA.ColorIndex == nCol1) { lpolyA.ColorIndex = nCol2; wasUpdated = true; }
								if (lpolyB.ColorIndex != nCol1) { lpolyB.ColorIndex = nCol1; wasUpdated = true; }
							}
							if (wasUpdated)
							{
								oTManager.UpdateTransient(lpolyA, IntegerValues);
								oTManager.UpdateTransient(lpolyB, IntegerValues);
							}
							e.AppendToolTipText("Wählen Sie die gewünschte Seite.\nIhre aktuelle Auswahl wird rot hervorgehoben.");
						}
						oPointMonitor = ptMonitor;
						oEditor.PointMonitor += oPointMonitor;
						var oOptions = new PromptPointOptions("\nWählen Sie die gewünschte Seite des Abschnitts: ");
						oOptions.AllowNone = true;
						PromptPointResult oRes = oEditor.GetPoint(oOptions);
						if (oRes.Status == PromptStatus.OK || oRes.Status == PromptStatus.None)
						{
							// OK or Enter picks the side in colour 10. If the cursor never moved,
							// both sides still have colour 10 and lstLoop2 is returned. A cancel
							// leaves res null.
							if (lpolyB.ColorIndex == nCol1) res = lstLoop2; else res = lstLoop1;
						}
					}
					catch (Autodesk.AutoCAD.Runtime.Exception ex)
					{
						string msg = ex.Message;
					}
					finally
					{
						// The finally block unhooks the monitor, removes and disposes both
						// previews and restores the saved OSMODE, even if the prompt failed.
						oEditor.PointMonitor -= oPointMonitor;
						oTManager.EraseTransient(lpolyA, IntegerValues);
						oTManager.EraseTransient(lpolyB, IntegerValues);
						lpolyA.Dispose();
						lpolyB.Dispose();
						lpolyA = null;
						lpolyB = null;
						Application.SetSystemVariable("OSMODE", oOldOSnap);
					}
				}
			}
			else
			{
				res = new PlineSegmentCollection();
				PointOnSegment3d oStart1 = ClosestSegmentTo(ptStart);
				PointOnSegment3d oEnd1 = ClosestSegmentTo(ptEnde);
				// The points are ordered by Parameter so the walk goes forward. Middle segments
				// are cloned by list index, which relies on Ids matching positions.
				bool mustChange = oStart1.Parameter > oEnd1.Parameter;
				if (mustChange)
				{
					PointOnSegment3d oHelper = oStart1;
					oStart1 = oEnd1;
					oEnd1 = oHelper;
				}
				if (oStart1.Segment.Id == oEnd1.Segment.Id)
					res.Add(new PlineSegment(oStart1.Curve.Point, oEnd1.Curve.Point, oStart1.Segment, 0));
				else
				{
					PlineSegment oContinue = oStart1.Segment;
					res.Add(new PlineSegment(oStart1.Parameter > oContinue.Id ? oStart1.Curve.Point : oContinue.Start, oContinue.End, oContinue, 0));
					for (int oId = oContinue.Id + 1; oId < oEnd1.Segment.Id; oId++) res.Add(this[oId].Clone());
					oContinue = oEnd1.Segment;
					if (oEnd1.Parameter > oContinue.Id)
						res.Add(new PlineSegment(oContinue.Start, oEnd1.Curve.Point, oContinue, 0));
				}
				// If the points were swapped, Reverse flips and renumbers the result so it still
				// begins near ptStart; otherwise it is only renumbered.
				if (mustChange) res.Reverse(); else res.ReIndex();
			}
			return res;
		}

		/// <summary>
		/// Defensiv kopieren
		/// </summary>
		public PlineSegmentCollection GetSegments(double nAngDif = 0)
		{
			// The copy splits arcs by angle and drops zero-length segments, so it is not an exact
			// clone.
			return new PlineSegmentCollection(this, nAngDif);
		}

		/// <summary>
		/// Alle Punkte des Polygonzugs liste holen. Bei geschlossenen Polygonzügen wird der letzte
		/// Punkt auch angegeben.
		/// </summary>
		public Point3dCollection GetVertices(double nAngle = 0)
		{
			// <param name="nAngle">Die Bogenstrecken (Kreissegmente) zerlegen</param>
			// <param name="nAngle">-1 nur Start</param>
			// <param name="nAngle">0  Start</param>
			// <param name="nAngle">positiv (oder -0,500) = zerlegen mit Bogenlänge</param>
			var lstPoints = new Point3dCollection();
			// Modes are matched by exact value: −1 gives starts of non-zero segments, −0.5 adds
			// arc midpoints, positive angles densify, and any other value, for example −0.75,
			// gives plain starts.
			if (nAngle == -1.000)
			{
				foreach (PlineSegment oSeg in this)
				{
					var oPlineSegItem = oSeg;
					if (!oPlineSegItem.IsZeroLength) lstPoints.Add(oPlineSegItem.Start);
				}
				// The open end is added only when it differs from both the first and the last
				// collected point.
				if (!Closed && Last.End.DistanceTo(lstPoints[0]) > 0 && Last.End.DistanceTo(lstPoints[lstPoints.Count - 1]) > 0) lstPoints.Add(Last.End);
			}
			else if (nAngle == -0.500)
			{
				foreach (PlineSegment oSeg in this)
				{
					var oPlineSegItem = oSeg;
					if (!oPlineSegItem.IsZeroLength)
					{
						lstPoints.Add(oPlineSegItem.Start);
						if (oPlineSegItem.IsArc) lstPoints.Add(oPlineSegItem.Mid);
					}
				}
				if (Count > 1 && !Closed && Last.End.DistanceTo(lstPoints[0]) > 0 && Last.End.DistanceTo(lstPoints[lstPoints.Count - 1]) > 0) lstPoints.Add(Last.End);
			}
			else
			{
				if (nAngle > 0)
				{
					// A densified, cleaned copy is built, and its plain vertices are returned.
					PlineSegmentCollection oCloned = new PlineSegmentCollection(this, nAngle);
					oCloned.CleanDoubles();
					return oCloned.GetVertices();
				}
				else
				{
					foreach (PlineSegment oSeg in this)
					{
						var oSegItem = oSeg;
						lstPoints.Add(oSegItem.Start);
					}
					// In this mode a closed chain does not repeat its start point at the end.
					if (!Empty && !Closed) lstPoints.Add(Last.End);
				}
			}
			return lstPoints;
		}
		public int IndexOf(PlineSegment oSeg)
		{
			// Matches by Id, not by reference. After ReIndex this is the list position; duplicate
			// Ids return the first match.
			return FindIndex(delegate (PlineSegment oListSeg)
			{
				return oListSeg.Id == oSeg.Id;
			});
		}

		/// <summary>
		/// Alle Schnittpunkte zu einem Polygon liefern
		/// </summary>
		public Point3dCollection IntersectWith(PlineSegmentCollection oOtherSegs)
		{
			Point3dCollection lstIntersects = new Point3dCollection();
			foreach (PlineSegment oSeg1 in this)
			{
				foreach (PlineSegment oSeg2 in oOtherSegs)
				{
					Point3d[] oPoints = oSeg1.IntersectWith(oSeg2);
					if (oPoints != null && oPoints.Length > 0)
					{
						// Points are collected over every segment pair and kept only once each.
						foreach (Point3d pt in oPoints) if (!lstIntersects.Contains(pt)) lstIntersects.Add(pt);
					}
				}
			}
			return lstIntersects;
		}
		public bool IsIntersecting(PlineSegmentCollection oOtherSegs)
		{
			// Builds the full intersection list even though one point would be enough.
			return IntersectWith(oOtherSegs).Count > 0;
		}
		public IEnumerable<PlineSegment> MeetsOrdinate(double nY)
		{
			// The query is deferred, so it runs again on each enumeration and sees the current
			// segments.
			return
				from PlineSegment oSeg in this
				where oSeg.MeetsOrdinate(nY)
				select oSeg;
		} // MeetsOrdinate
		public void Move(Vector3d oVector)
		{
			if (Count > 0) ForEach(oSeg => oSeg.Move(oVector));
		}

		/// <summary>
		/// Alle Segmente neu durchnumerieren.
		/// </summary>
		public void ReIndex()
		{
			int id = 0;
			// Ids become 0 to Count − 1 in list order. IndexOf, IsNeighbour, FindNext and
			// GetSegments depend on that.
			ForEach(oSeg => oSeg.SetIndex(id++));
		}

		/// <summary>
		/// Eine existierende Liste mit neuen Daten vorbelegen
		/// </summary>
		public void ReplaceWith(IEnumerable<PlineSegment> lstSegments)
		{
			// <param name="lstSegments">Die vorzubelegenden Segmente</param>
			Clear();
			// A null argument leaves the chain empty. Otherwise the given segment objects
			// themselves are added and renumbered.
			if (lstSegments != null)
			{
				AddRange(lstSegments);
				ReIndex();
			}
		}

		/// <summary>
		/// Den Polygonzug umdrehen. Auch alle Segmente in sich werden umgedreht.
		/// Danach wird ReIndex aufgerufen.
		/// </summary>
		public new void Reverse()
		{
			// Marked new, so calling Reverse through a List<PlineSegment> reference only reverses
			// the order, without flipping the segments or renumbering them.
			base.Reverse();
			ForEach(oSeg => oSeg.Reverse());
			ReIndex();
		}
		public bool SameAs(PlineSegmentCollection oOtherSegs)
		{
			// Gedacht, um über die aktuelle Plinesegment Liste zu überprüfen ob diese
			// im Ganzen gleich zur übergebenen Plinesegment Liste ist
			// Dabei können z.B. die Punkte anders stehen aber das Polygon sonst identisch sein.
			if (Area == oOtherSegs.Area && Length == oOtherSegs.Length)
			{
				Point3dCollection lstPoints1 = VerticesAndMids;
				Point3dCollection lstPoints2 = oOtherSegs.VerticesAndMids;
				bool bRes = true;
				foreach (Point3d oPoint in lstPoints1)
				{
					if (!lstPoints2.Contains(oPoint))
					{
						bRes = false;
						break;
					}
				}
				return bRes;
			}
			else return false;
		}

		/// <summary>
		/// Auswahl einer Polylinie aus einer Liste.
		/// </summary>
		public static PlineSegmentCollection SelectOnScreen(IEnumerable<PlineSegmentCollection> lstPlines, string sPrompt = "")
		{
			// <param name="lstPlines">Polylinien, die zur Wahl angeboten werden</param>
			// <param name="sPrompt">Aufforderungstext</param>
			if (lstPlines == null || lstPlines.Count() == 0) return null; else if (lstPlines.Count() == 1) return lstPlines.First(); else
			{
				PlineSegmentCollection oRes = null;
				var oDatabase = Docs.CurrentDb;
				Polyline oCurrent;
				{
					oCurrent = null;
					string sName = "";
					var nTransparent = new Transparency((byte)255);
					var oTM = TransientManager.CurrentTransientManager;
					TransientDrawingMode nMode = TransientDrawingMode.DirectTopmost;
					IntegerCollection oViews = View.GetViewportNumbers();
					double nOldsize = View.CurrentSize();
					double nMeasure = 60.000;
					object oOldOSnap = Application.GetSystemVariable("OSMODE");
					Application.SetSystemVariable("OSMODE", 0);
					if (sPrompt == null || sPrompt == "") sPrompt = "\nWählen Sie eine Polylinie: ";
					var lstPoly = new Dictionary<Polyline, PlineSegmentCollection>();
					foreach (PlineSegmentCollection item in lstPlines)
					{
						// Each candidate is drawn as a transient polyline in colour 1 and keyed in
						// the dictionary by that polyline object.
						Polyline oPoly = item.Create();
						if (oPoly != null)
						{
							oPoly.ColorIndex = 1;
							oPoly.ConstantWidth = 0;
							oPoly.LineWeight = LineWeight.LnWt000;
							oPoly.LinetypeId = SymbolUtilityServices.GetLinetypeContinuousId(oDatabase);
							oPoly.Transparency = nTransparent;
							lstPoly.Add(oPoly, item);
							oTM.AddTransient(oPoly, nMode, 128, oViews);
						}
					}
					var lstItems = lstPoly.ToList();
					Point3d ptPoint = Point3d.Origin;
					Comparison<KeyValuePair<Polyline, PlineSegmentCollection>> funCompare = delegate (KeyValuePair<Polyline, PlineSegmentCollection> a, KeyValuePair<Polyline, PlineSegmentCollection> b)
					{
						Point3d pt = a.Key.GetClosestPointTo(ptPoint, false);
						double d = pt.DistanceTo(ptPoint);
						return d.CompareTo(b.Key.GetClosestPointTo(ptPoint, false).DistanceTo(ptPoint));
					};
					PointMonitorEventHandler oPointMonitor = (sender, e) =>
					{
						ptPoint = e.Context.PointComputed ? e.Context.ComputedPoint : e.Context.RawPoint;
						// On every cursor move the candidates are sorted by distance. Only the
						// nearest is widened, to the view size divided by 60, and the chain's Name
						// is shown as a tooltip when set.
						lstItems.Sort(funCompare);
						Polyline oPoly = lstItems[0].Key;
						if (oCurrent == null || oCurrent != oPoly)
						{
							if (oCurrent != null)
							{
								oCurrent.ConstantWidth = 0;
								oTM.UpdateTransient(oCurrent, oViews);
							}
							{
								nOldsize = View.CurrentSize();
								oPoly.ConstantWidth = nOldsize / nMeasure;
								oTM.UpdateTransient(oPoly, oViews);
								sName = lstPoly[oPoly].Name;
								if (sName != null && sName != "") e.AppendToolTipText(sName);
								oCurrent = oPoly;
							}
						}
						else if (oCurrent != null)
						{
							double nNewsize = View.CurrentSize();
							if (nNewsize != nOldsize)
							{
								oCurrent.ConstantWidth = nNewsize / nMeasure;
								oTM.UpdateTransient(oCurrent, oViews);
								nOldsize = nNewsize;
							}
							if (sName != null && sName != "") e.AppendToolTipText(sName);
						}
						oPoly = null;
					};
					Docs.CurrentEd.PointMonitor += oPointMonitor;
					try
					{
						PromptPointResult oRes1 = Docs.CurrentEd.GetPoint(sPrompt);
						if (oRes1.Status == PromptStatus.OK || oRes1.Status == PromptStatus.None)
						{
							// OK or Enter returns the chain currently highlighted; a cancel, or no
							// highlight yet, gives null.
							if (oCurrent != null) oRes = lstPoly[oCurrent];
						}
					}
					catch (Autodesk.AutoCAD.Runtime.Exception ex)
					{
						string msg = ex.Message;
					}
					finally
					{
						// All preview polylines are erased and disposed, even when the prompt
						// throws.
						oCurrent = null;
						lstPoly.Clear();
						foreach (var item in lstItems)
						{
							oTM.EraseTransient(item.Key, oViews);
							item.Key.Dispose();
						}
						lstItems.Clear();
					}
					Docs.CurrentEd.PointMonitor -= oPointMonitor;
					Application.SetSystemVariable("OSMODE", oOldOSnap);
					lstPoly.Clear();
				}
				return oRes;
			}
		}

		/// <summary>
		/// Einen Teilbereich eines Plineseqmentcollection auswählen.
		/// return: ein neues Plinesegmentcollection
		/// </summary>
		public PlineSegmentCollection SelectSection()
		{
			// Candidate vertices skip zero-length segments; each is marked by a square symbol in
			// colour 6.
			var lstPoints = GetVertices(-1);
			PlineSegmentCollection lstNewSegments = null;
			Point3d ptStart = default(Point3d);
			Point3d ptEnde = default(Point3d);
			bool wasSelected = false;
			var database = Docs.CurrentDb;
			var ed = Docs.CurrentDoc.Editor;
			var nSquare = Symbols.GetOrCreateSquare(null);
			var nTriangle = Symbols.GetOrCreateTriangle(null);
			var nOldSize = ed.GetCurrentView().Height;
			var nMeasure = 80.0;
			int nColor = 6;
			// magenta
			var useDialog = true;
			var oValue = ScProduct.ScSubKeyValueGet("DrawLeadPolygon", "PlineFollowUseDialog");
			// Use of the cursor dialog is read from a stored setting and counts only when it is an
			// int equal to 1.
			if (oValue != null && oValue.GetType() == typeof(int)) useDialog = Convert.ToInt(oValue) == 1;
			oValue = ScProduct.ScSubKeyValueGet("DrawLeadPolygon", "PlineFollowSelectPoints");
			// A stored value of 1 makes both prompts start in closest-point mode; any other value
			// starts them in vertex mode.
			var bUseRealPointsStd = oValue != null && (int)oValue == 1;
			bool bUseRealPoints = ! bUseRealPointsStd;
			// Hold the Osnap-Setting of CAD to reactivate it
			var oOsmode = Application.GetSystemVariable("OSMODE");
			int nOsmode = System.Convert.ToInt32(oOsmode);
			// Symbols are scaled to the view height divided by 80, and the point monitor rescales
			// them when the view height changes.
			var matScale = new Scale3d(nOldSize / nMeasure);
			var lstSymbols = new List<BlockReference>();
			Line oLine = null;
			var oViews = View.GetViewportNumbers();
			TransientDrawingMode nMode = TransientDrawingMode.DirectShortTerm;
			TransientManager oTrMan = TransientManager.CurrentTransientManager;
			PointMonitorEventHandler evtPointMonitor = null;
			string strToolTip = "Wählen Sie den Anfangspunkt der Verfolgung.";
			TransactionHelper.RunIn(database, _tr =>
			{
				try
				{
					try
					{
						foreach (Point3d ptPoint in lstPoints)
						{
							var oRef = new BlockReference(ptPoint,nSquare);
							oRef.ScaleFactors = matScale;
							oRef.ColorIndex = nColor;
							oTrMan.AddTransient(oRef, nMode, 128, oViews);
							lstSymbols.Add(oRef);
						}
						// Ein Line, die über die Zeichenfläche fährt (und gezeichnet wird)
						oLine = new Line(Point3d.Origin, Point3d.Origin);
						oLine.ColorIndex = nColor;
						oLine.Linetype = "Continuous";
						oLine.LineWeight = LineWeight.LnWt000;
						oTrMan.AddTransient(oLine, TransientDrawingMode.Contrast, 128, oViews);
						ScPlineFollowMethod oDlg = null;
						if (useDialog) oDlg = ScPlineFollowMethod.ShowCursorMenu(bUseRealPoints, nOsmode);
						evtPointMonitor = (oSender, e) =>
													{
														if (useDialog && oDlg != null)
														{
															oDlg.Move(false);
															bUseRealPoints = oDlg.GetRealPoint;
														}
														try
														{
															double n = ed.GetCurrentView().Height;
															if (n != nOldSize)
															{
																matScale = new Scale3d(n / nMeasure);
																foreach (BlockReference item in lstSymbols)
																{
																	item.ScaleFactors = matScale;
																	oTrMan.UpdateTransient(item, oViews);
																}
																nOldSize = n;
															}
															if (oLine != null && ! oLine.IsDisposed)
															{
																Point3d pt;
																Point3d ptEnd;
																// In vertex mode the rubber-band line runs to the
																// nearest remaining vertex. Otherwise it runs to the
																// nearest point on the chain, using the snapped
																// point when one was computed.
																if (bUseRealPoints)
																{
																	pt = e.Context.RawPoint;
																	ptEnd = lstSymbols[0].Position;
																	foreach (Point3d pt2 in lstPoints)
																		if (pt2.DistanceTo(pt) < ptEnd.DistanceTo(pt)) ptEnd = pt2;
																}
																else
																{
																	pt = e.Context.RawPoint;
																	if (e.Context.PointComputed)
																		ptEnd = ClosestPointTo(e.Context.ComputedPoint);
																	else ptEnd = ClosestPointTo(pt);
																}
																oLine.StartPoint = pt;
																oLine.EndPoint = ptEnd;
																oTrMan.UpdateTransient(oLine, oViews);
															}
															string s = "";
															// A line break is added before the hint unless the
															// existing tooltip is empty or already ends with a
															// newline.
															if (e.Context.ToolTipText != null && e.Context.ToolTipText != "" && e.Context.ToolTipText.Substring(e.Context.ToolTipText.Length - 1) != "\n") s = "\r\n";
															e.AppendToolTipText(s + strToolTip);
															return;
														}
														catch (Autodesk.AutoCAD.Runtime.Exception ex)
														{
															string msg = ex.Message;
															return;
														}
													};
						ed.PointMonitor += evtPointMonitor;
						var oOptions = new PromptPointOptions("\nAnfangspunkt der Verfolgung [Außerhalb/Stützpunkte]: ", "Außerhalb Stützpunkte");
						PromptPointResult oRes = null;
						bool bOk = true;
						while (bOk)
						{
							// Object snap is turned off in vertex mode. Otherwise the dialog's
							// setting or the saved OSMODE is used.
							if(bUseRealPoints)
								Application.SetSystemVariable("OSMODE", 0);
							else
								Application.SetSystemVariable("OSMODE", useDialog && oDlg != null ? oDlg.Osmode : nOsmode);
							oRes = ed.GetPoint(oOptions);
							if (oRes.Status == PromptStatus.OK)
							{
								if (bUseRealPoints)
								{
									ptStart = lstPoints[0];
									// The nearest vertex becomes the start. Its symbol and every
									// vertex at that position are removed, so the end pick cannot
									// land on the start vertex.
									foreach (Point3d pt in lstPoints) if (pt.DistanceTo(oRes.Value) < ptStart.DistanceTo(oRes.Value)) ptStart = pt;
									foreach (BlockReference oSymbol in lstSymbols.Cast<BlockReference>().Where(oRef => oRef.Position.DistanceTo(ptStart) == 0).ToList())
									{
										var oRefItem = oSymbol;
										lstSymbols.Remove(oRefItem);
										oTrMan.EraseTransient(oRefItem, oViews);
										oRefItem.Dispose();
									}
									foreach (Point3d ptFound in lstPoints.Cast<Point3d>().Where(ptPoint => ptPoint.DistanceTo(ptStart) == 0).ToList())
									{
										lstPoints.Remove(ptFound);
									}
									bOk = false;
								}
								else
								{
									try
									{
										ptStart = ClosestPointTo(oRes.Value);
										bOk = false;
									}
									catch (Exception ex)
									{
										string sMeldung = ex.Message;
										bOk = true;
									}
								}
							}
							else if (oRes.Status == PromptStatus.Keyword)
							{
								// bestimmt welche Seite geklickt wurde
								bUseRealPoints = oRes.StringResult == "Außerhalb" ? false : true;
								if (useDialog && oDlg != null) oDlg.GetRealPoint = bUseRealPoints;
							}
							else
							{
								bOk = false;
							}
						}
						if (oRes != null && oRes.Status == PromptStatus.OK)
						{
							// endpoint symbol
							BlockReference oRef = new BlockReference(ptStart,nTriangle);
							oRef.ScaleFactors = matScale;
							oRef.ColorIndex = 3;
							oTrMan.AddTransient(oRef, nMode, 128, oViews);
							lstSymbols.Add(oRef);
							// Before the end prompt the mode is reset to the stored default, and
							// the start is marked by a triangle in colour 3.
							bUseRealPoints = ! bUseRealPointsStd;
							if (useDialog && oDlg != null) oDlg.GetRealPoint = bUseRealPoints;
							// arbeitet solange bis ein gueltiger Punkt angeklickt wurde
							bOk = true;
							strToolTip = "Wählen Sie den Endpunkt der Verfolgung.";
							oOptions.SetMessageAndKeywords("\nEndpunkt der Verfolgung [Außerhalb/Stützpunkte]: ", "Außerhalb Stützpunkte");
							while (bOk)
							{
								if (bUseRealPoints)
									Application.SetSystemVariable("OSMODE", 0);
								else
									Application.SetSystemVariable("OSMODE", useDialog && oDlg != null ? oDlg.Osmode : nOsmode);
								oRes = ed.GetPoint(oOptions);
								if (oRes.Status == PromptStatus.OK)
								{
									if (useDialog && oDlg != null) bUseRealPoints = oDlg.GetRealPoint;
									if (bUseRealPoints)
									{
										ptEnde = lstPoints[0];
										foreach (Point3d pt in lstPoints) if (pt.DistanceTo(oRes.Value) < ptEnde.DistanceTo(oRes.Value)) ptEnde = pt;
										bOk = false;
									}
									else
									{
										try
										{
											ptEnde = ClosestPointTo(oRes.Value);
											bOk = false;
										}
										catch (Exception ex)
										{
											string sMeldung = ex.Message;
											bOk = true;
										}
									}
									// An end point equal to the start is rejected with a message,
									// and the loop prompts again.
									if (ptEnde.DistanceTo(ptStart) > 0)
									{
										// endpoint symbol
										oRef = new BlockReference(ptEnde,nTriangle);
										oRef.ScaleFactors = matScale;
										oRef.ColorIndex = 140;
										oTrMan.AddTransient(oRef, nMode, 128, oViews);
										lstSymbols.Add(oRef);
										bOk = false;
									}
									else MsgBox.ShowError("Anfangs- und Endpunkt der Verfolgung dürfen nicht identisch sein, " + ScProduct.ScUserName + "!\nBitte wählen Sie einen anderen Endpunkt der Verfolgung!", "");
								}
								else if (oRes.Status == PromptStatus.Keyword)
								{
									// bestimmt welche Seite geklickt wurde
									bUseRealPoints = oRes.StringResult == "Außerhalb" ? false : true;
									// When the dialog is shown, its current state overrides the
									// typed keyword.
									if (useDialog && oDlg != null) bUseRealPoints = oDlg.GetRealPoint;
								}
								else
								{
									bOk = false;
								}
							}
						}
						if (oRes == null)
							wasSelected = false;
						else
							wasSelected = oRes.Status == PromptStatus.OK;
						if (useDialog && oDlg != null)
						{
							// cleanup cursored menu
							oDlg.Close();
							oDlg.Dispose();
						}
					}
					catch (Autodesk.AutoCAD.Runtime.Exception ex)
					{
						string msg = ex.Message;
					}
				}
				finally
				{
					if (evtPointMonitor != null) ed.PointMonitor -= evtPointMonitor;
					// Symbols are first shrunk and hidden, then erased and disposed. The
					// rubber-band line is removed as well.
					foreach (BlockReference oSymbol in lstSymbols)
					{
						oSymbol.ScaleFactors = new Scale3d(1e-05);
						oSymbol.Visible = false;
						oTrMan.UpdateTransient(oSymbol, oViews);
					}
					foreach (BlockReference oSymbol in lstSymbols)
					{
						oTrMan.EraseTransient(oSymbol, oViews);
						oSymbol.Dispose();
					}
					lstSymbols.Clear();
					if (oLine != null)
					{
						oTrMan.EraseTransient(oLine, oViews);
						oLine.Dispose();
					}
				}
				Application.SetSystemVariable("OSMODE", oOsmode);
				if (wasSelected)
				{
					// GetSegments is called without a direction, so for a closed chain the user
					// also picks the side.
					lstNewSegments = GetSegments(ptStart, ptEnde);
				}
			});
			return lstNewSegments;
		}
		#endregion
	}
}
