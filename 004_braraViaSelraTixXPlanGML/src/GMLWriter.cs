using Autodesk.AutoCAD;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using braraVia.AutoCAD;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace braraVia.SelraTix.XPlanGML
{
   /// <summary>
   /// Writes drawing entities or a point as a GML fragment. Elements are built under a container
   /// root that only carries the gml namespace.
   /// </summary>
   internal class GMLWriter
   {
      #region member
      static CultureInfo culture = CultureInfo.InvariantCulture;
      static XNamespace gml = "http://www.opengis.net/gml/3.2";
      /// <summary>
      /// These attribute objects are shared; LINQ to XML copies an attribute that already has a
      /// parent, so reusing them in many elements works.
      /// </summary>
      static XAttribute dim = new XAttribute("srsDimension", "2");
      static XAttribute lin = new XAttribute("interpolation", "linear");
      static XAttribute arc = new XAttribute("interpolation", "circularArc3Points");

      Transaction Transaction;
      GeometryType GeometryType;
      XAttribute Coordsys;
      XDocument Document { get; set; }
      bool HasGeom { get { return Document.Root.HasElements; } }
      string id;
      /// <summary>
      /// Builds a new attribute each time from the current id, so calling NewGmlId changes the id
      /// of every element built after it.
      /// </summary>
      XAttribute GmlId { get { return new XAttribute(gml + "id", id); } }

      int numIndent;
      string numCode;
      #endregion

      #region constructors
      private GMLWriter(string srs, string gmlid, int indent = 2, int dec = 3)
      {
         Document = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), new XElement("container", new XAttribute(XNamespace.Xmlns + "gml", gml)));

         if (!string.IsNullOrEmpty(srs)) Coordsys = new XAttribute("srsName", srs);
         numIndent = indent;
         // A standard .NET fixed-point format; with dec = 3, 12.5 is written as "12.500".
         numCode = "F" + dec;

         if (string.IsNullOrEmpty(gmlid)) NewGmlId();
         else id = gmlid;
      }
      private GMLWriter(Point3d point, string srs, string gmlid, int indent, int dec) : this( srs, gmlid, indent, dec)
      {
         AddPoint(point, ObjectId.Null);
      }
      private GMLWriter(ObjectIdCollection geoms, GeometryType gtype, string srs, string gmlid, int indent, int dec) : this (srs, gmlid, indent, dec)
      {
         GeometryType = gtype;
         AddGeometries(geoms);
      }
      #endregion

      #region methods
      private void NewGmlId()
      {
         id = "GML_" + System.Guid.NewGuid().ToString();
      }

      /// <summary>
      /// Fügt mehrere Geometrien zum XML hinzu
      /// </summary>
      /// <param name="geoms"></param>
      private void AddGeometries(ObjectIdCollection geoms)
      {
         if (geoms.Count > 0)
         {
            var db = geoms[0].Database;
            // The transaction is kept in a field during the callback, because islands are opened
            // through it while polygons are built; it is cleared afterwards.
            TransactionHelper.RunIn(db, delegate (Transaction trans) {
               Transaction = trans;
               var list = geoms.OfType<ObjectId>()
                 .Select(o => trans.GetObject(o, OpenMode.ForRead) as Entity)
                 .Where(e => !object.ReferenceEquals(e, null));

               // reduziere Liste auf geschlossene Curven, wenn der Geometrietyp MultiPolygon ist
               if (GeometryType == GeometryType.Polygon && list.Any(e => e is Curve c && c.Closed))
               {
                  AddMultiPolygon(list.Where(e => e is Curve c && c.Closed)
                        .Cast<Curve>());
               }
               // sonst Liste aufbereiten; mehrere Kurven werden wie die Flächen zu einer Multi-Geometrie
               else
               {
                  var curves = list.Where(e => e is Curve).Cast<Curve>().ToList();
                  if (curves.Count > 1) AddMultiCurve(curves);
                  else curves.ForEach(e => AddCurve(e));
               }
            });
            Transaction = null;
         }
      }
      /// <summary>
      /// Fügt einen Punkt zum XML hinzu
      /// </summary>
      /// <param name="point"></param>
      /// <param name="geom"></param>
      private void AddPoint(Point3d point, ObjectId geom)
      {
         Document.Root.Add(new XElement(gml + "Point",
                                        Coordsys,
                                        GmlId,
                                        geom == ObjectId.Null ? null : GetComment(geom),
                                        new XElement(gml + "pos",
                                                     dim,
                                                     GetPoint(point))
                                                     ));
      }
      /// <summary>
      /// Fügt einen Kurve zum XML hinzu
      /// </summary>
      /// <param name="geom"></param>
      private void AddCurve(Curve geom)
      {
         var coll = new PlineSegmentCollection(geom);
         // One open curve switches the writer to line mode for good, so every curve written after
         // it is also written as a line.
         if (GeometryType == GeometryType.Polygon && !coll.Closed) GeometryType = GeometryType.Line;

         if (GeometryType == GeometryType.Polygon)
         {
            Document.Root.Add(GetPolygon(geom));
         }
         else Document.Root.Add(GetPolyline(coll));
      }
      /// <summary>
      /// Fügt einen Multipolygon hinzu
      /// </summary>
      /// <param name="curves"></param>
      private void AddMultiPolygon(IEnumerable<Curve> curves)
      {
         Document.Root.Add(new XElement(gml + "MultiSurface",
                                        Coordsys,
                                        GmlId,
                                        curves.Select(curve =>
                                        {
                                           // Each member gets a fresh id before its polygon is
                                           // built. The MultiSurface's own id attribute is taken
                                           // from the id current before that.
                                           NewGmlId();
                                           return new XElement(gml + "surfaceMember", GetPolygon(curve));
                                       })
                                       ));
      }
      /// <summary>
      /// Fügt mehrere Kurven als MultiCurve hinzu
      /// </summary>
      /// <param name="curves"></param>
      private void AddMultiCurve(IEnumerable<Curve> curves)
      {
         // As with one open curve, the members are written in line mode; each gets a fresh id
         // like the members of a MultiSurface.
         GeometryType = GeometryType.Line;
         Document.Root.Add(new XElement(gml + "MultiCurve",
                                        Coordsys,
                                        GmlId,
                                        curves.Select(curve =>
                                        {
                                           NewGmlId();
                                           return new XElement(gml + "curveMember", GetPolyline(new PlineSegmentCollection(curve)));
                                       })
                                       ));
      }
      /// <summary>
      /// Fügt einen Vermassungselement als Punkt von-nach zum XML hinzu
      /// </summary>
      /// <param name="dim"></param>
      private void AddDimension(AlignedDimension dim)
      {
         var coll = new PlineSegmentCollection(dim);
         Document.Root.Add(GetPolyline(coll));
      }
      /// <summary>
      /// Gibt einen XML-Kommentar mit ObjectId-Handle des Elements zurück
      /// </summary>
      /// <param name="geom"></param>
      /// <returns></returns>
      private System.Xml.Linq.XComment GetComment(ObjectId geom)
      {
         // The drawing handle is written in hexadecimal.
         return new XComment("Zeichnungselement " + geom.Handle.Value.ToString("X"));
      }
      /// <summary>
      /// Gibt den aktuellen XML-Inhalt ohne Header zurück
      /// </summary>
      /// <returns></returns>
      private string GetContent()
      {
         // The root holds one geometry: several curves are added as one MultiSurface or
         // MultiCurve.
         if (HasGeom)
         {
            var ret = Document.Root.FirstNode.ToString(SaveOptions.OmitDuplicateNamespaces);
            var indent = string.Empty.PadLeft(numIndent);
            // Removes the repeated namespace declaration and indents every line, e.g. indent 2
            // puts two spaces before each line.
            ret = indent + ret.Replace(" xmlns:gml=\"" + gml.NamespaceName + "\"", string.Empty).Replace("\r\n", "\r\n" + indent).Trim();
            return ret;
         }
         else return null;
      }
      /// <summary>
      /// Gibt eine Kurve (gml:Curve) zurück
      /// </summary>
      /// <param name="coll"></param>
      /// <returns></returns>
      private XElement GetCurve(PlineSegmentCollection coll)
      {
         // Groups consecutive segments by kind (1 = arc, 0 = straight). A new group starts with
         // its start point, and later segments add only their mid and end points. Zero-length
         // segments are skipped.
         var segs = new List<KeyValuePair<int, Point3dCollection>>();
         foreach (var seg in coll)
         {
            if (seg.Length > 0)
            {
               if (seg.IsArc)
               {
                  if (segs.Count == 0 || segs.Last().Key == 0)
                  {
                     segs.Add(new KeyValuePair<int, Point3dCollection>(1, new Point3dCollection()));
                     segs.Last().Value.Add(seg.Start);
                  }
                  segs.Last().Value.Add(seg.Mid);
                  segs.Last().Value.Add(seg.End);
               }
               else
               {
                  if (segs.Count == 0 || segs.Last().Key == 1)
                  {
                     segs.Add(new KeyValuePair<int, Point3dCollection>(0, new Point3dCollection()));
                     segs.Last().Value.Add(seg.Start);
                  }
                  segs.Last().Value.Add(seg.End);
               }
            }
         }
         var curve = new XElement(gml + "Curve", Coordsys, GmlId, GetComment(coll.Source), new XElement(gml + "segments", segs.Select(g => g.Key != 0 ? new XElement(gml + "ArcString", arc, GetPoints(g.Value)) : new XElement(gml + "LineStringSegment", lin, GetPoints(g.Value)))));
         return curve;
      }
      /// <summary>
      /// Gibt einen inneren Ring (gml:interior) zurück
      /// </summary>
      /// <param name="geom"></param>
      /// <returns></returns>
      private XElement GetIsland(ObjectId geom)
      {
         var curve = Transaction.GetObject(geom, OpenMode.ForRead) as Curve;
         return GetRing(new PlineSegmentCollection(curve), false);
      }
      /// <summary>
      /// Gibt eine Linie (gml:LineString) zurück
      /// </summary>
      /// <param name="coll"></param>
      /// <returns></returns>
      private XElement GetLine(PlineSegmentCollection coll)
      {
         var vertices = coll.GetVertices();

         // A closed ring must repeat its first point at the end, which GML requires, unless the
         // last point already equals it.
         if (coll.Closed && vertices[vertices.Count - 1].DistanceTo(vertices[0]) > 0)
            vertices.Add(vertices[0]);
         // In polygon mode the ring carries no id, srs or comment of its own, because these sit on
         // the enclosing Polygon.
         if (GeometryType == GeometryType.Polygon) return new XElement(gml + "LinearRing", GetPoints(vertices));
         else return new XElement(gml + "LineString", Coordsys, GmlId, GetComment(coll.Source), GetPoints(vertices));
      }
      /// <summary>
      /// Gibt einen einzelnen formatierten Punkt (x,y) zurück
      /// </summary>
      /// <param name="point"></param>
      /// <returns></returns>
      private string GetPoint(Point3d point)
      {
         // Only X and Y are written, matching srsDimension 2; Z is dropped.
         return point.X.ToString(numCode, culture) + " " + point.Y.ToString(numCode, culture);
      }
      /// <summary>
      /// Gibt die Eckpunkte (gml:posList) der Einzelgeometrie zurück
      /// </summary>
      /// <param name="points"></param>
      /// <returns></returns>
      private XElement GetPoints(Point3dCollection points)
      {
         // The count holds the number of positions, e.g. 4 points give count 4.
         return new XElement(gml + "posList", dim, new XAttribute("count", points.Count.ToString()), string.Join(" ", points.Cast<Point3d>().Select(p => GetPoint(p))));
      }
      /// <summary>
      /// Gibt eine Fläche (Polygon) zurück
      /// </summary>
      /// <param name="geom"></param>
      /// <returns></returns>
      private XElement GetPolygon(Curve geom)
      {
         var coll = new PlineSegmentCollection(geom);

         // The curve may be closed geometrically even when its Closed flag is not set, and the
         // other way round.
         if ((geom.Closed || coll.Closed))
         {
            var islands = Analyse.Islands.Get(geom);
            return new XElement(gml + "Polygon",
                                        Coordsys,
                                        GmlId,
                                        GetComment(geom.ObjectId),
                                        // äußerer Ring
                                        GetRing(coll, true),
                                        // gibt jede innere Fläche zurück
                                        islands.Islands.Cast<ObjectId>().Select(o => GetIsland(o))
                            );
         }
         else return GetPolyline(coll);
      }
      /// <summary>
      /// Gibt eine Linie (entwerder gml:Curve oder gml:LineString zurück)
      /// </summary>
      /// <param name="coll"></param>
      /// <returns></returns>
      private XElement GetPolyline(PlineSegmentCollection coll)
      {
         if (!coll.HasBulges) return GetLine(coll);
         else return GetCurve(coll);
      }
      /// <summary>
      /// Gibt einen äußeren (gml:exterior) oder inneren (gml:interior) Ring zurück
      /// </summary>
      /// <param name="coll"></param>
      /// <param name="isOuterLoop"></param>
      /// <returns></returns>
      private XElement GetRing(PlineSegmentCollection coll, bool isOuterLoop)
      {
         // The outer ring is made counterclockwise and inner rings clockwise. This reverses the
         // collection that was passed in.
         if (isOuterLoop && coll.Clockwise || !isOuterLoop && !coll.Clockwise) coll.Reverse();
         // A new id is made before the ring, so a curved ring gets its own id apart from the
         // polygon's.
         NewGmlId();
         return new XElement(gml + (isOuterLoop ? "exterior" : "interior"), coll.HasBulges ? new XElement(gml + "Ring", new XElement(gml + "curveMember", GetCurve(coll))) : GetLine(coll));
      }
      #endregion


      public static string Get(ObjectIdCollection geoms, GeometryType gtype, string srs = null, string gmlid = null, int indent = 0, int dec = 3)
      {
         var gmlwriter = new GMLWriter(geoms, gtype, srs, gmlid, indent, dec);
         // Returns null when no geometry was written, e.g. for an empty selection or no curves in
         // it.
         if (gmlwriter.HasGeom) return gmlwriter.GetContent();
         return null;
      }
      public static string Get(Point3d point, string srs = null, string gmlid = null, int indent = 0, int dec = 3)
      {
         var gmlwriter = new GMLWriter(point, srs, gmlid, indent, dec);
         return gmlwriter.GetContent();
      }
   }
}
