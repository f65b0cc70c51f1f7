using Teigha.DatabaseServices;
using Teigha.Geometry;
using braraVia.Analyse;
using braraVia.AutoCAD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace braraVia.SelraTix.XPlanGML
{
    /// <summary>
    /// Builds GML fragments under a temporary "container" root and returns only the first fragment
    /// as text. Each instance handles one request and is used only through the static Get methods.
    /// </summary>
    internal class GMLWriter
    {
        /// <summary>
        /// GML-Namespace
        /// </summary>
        private static System.Xml.Linq.XNamespace gml = "http://www.opengis.net/gml/3.2";

        /// <summary>
        /// Culture Info für Postkommaanzeige mit .
        /// </summary>
        private static System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// Dimensionen 
        /// </summary>
        private static XAttribute dim = new XAttribute("srsDimension", "2");

        /// <summary>
        /// Lineare Interpolation
        /// </summary>
        private static XAttribute lin = new XAttribute("interpolation", "linear");

        /// <summary>
        /// Kreisbogeninterpolation
        /// </summary>
        private static XAttribute arc = new XAttribute("interpolation", "circularArc3Points");

        /// <summary>
        /// Transaktion für Auslesen der Objekte
        /// </summary>
        private Transaction Transaction;

        /// <summary>
        /// XML-Dokument für die Zwischenspeicherung
        /// </summary>
        private XDocument Document { get; set; }

        /// <summary>
        /// Gibt es gültige Inhalte?
        /// </summary>
        private bool HasGeom
        {
            get
            {
                // True once any Add method has appended an element. An unsupported object leaves
                // the root empty.
                return Document.Root.HasElements;
            }
        }

        /// <summary>
        /// Der Geometrietyp
        /// </summary>
        private GeometryType GeometryType;

        /// <summary>
        /// Das SRS ist optional
        /// </summary>
        private XAttribute Coordsys;

        /// <summary>
        /// Die ID der Geometrie
        /// </summary>
        private string id;

        /// <summary>
        /// Einzug der Ausgabe-Zeilen
        /// </summary>
        private int numIndent;

        /// <summary>
        /// Einzuhaltender Formatcode
        /// </summary>
        private string numCode;

        /// <summary>
        /// Gml-ID Attribut
        /// </summary>
        private XAttribute GmlId
        {
            get
            {
                // Created on every access because NewGmlId changes id while nested elements are
                // built, so each element takes the id current at that moment.
                return new XAttribute(gml + "id", id);
            }
        }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="srs"></param>
        /// <param name="gmlid"></param>
        /// <param name="indent"></param>
        /// <param name="dec"></param>
        private GMLWriter(string srs, string gmlid, int indent = 2, int dec = 3)
        {
            // The container declares the gml prefix so child elements serialize as "gml:..." and
            // not with an inline default namespace. GetContent strips that declaration again.
            this.Document = new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                new XElement("container", 
                new XAttribute(XNamespace.Xmlns + "gml", gml)));

            // Without an srs, Coordsys stays null, and LINQ to XML skips null content, so no
            // srsName attribute is written.
            if (!string.IsNullOrEmpty(srs)) Coordsys = new XAttribute("srsName", srs);
            numIndent = indent;
            // Fixed-point format string. For example, dec 3 gives "F3", which turns 12.34567 into
            // "12.346".
            numCode = "F" + dec;

            // A missing or empty id gets a generated one in the form "GML_<guid>".
            if (string.IsNullOrEmpty(gmlid))
                NewGmlId();
            else
                id = gmlid;
        }

        /// <summary>
        /// CTOR Punkt
        /// </summary>
        /// <param name="point"></param>
        /// <param name="srs"></param>
        /// <param name="gmlid"></param>
        /// <param name="indent"></param>
        /// <param name="dec"></param>
        private GMLWriter(Point3d point, string srs, string gmlid, int indent, int dec) :
        this(srs, gmlid, indent, dec)
        {
            AddPoint(point, ObjectId.Null);
        }

        /// <summary>
        /// CTOR Geometrien
        /// </summary>
        /// <param name="geoms"></param>
        /// <param name="srs"></param>
        /// <param name="gmlid"></param>
        private GMLWriter(ObjectIdCollection geoms, GeometryType gtype, string srs, string gmlid, int indent, int dec) :
            this(srs, gmlid, indent, dec)
        {
            this.GeometryType = gtype;
            AddGeometries(geoms);
        }

        /// <summary>
        /// Erzeugen einer neuen GMLID
        /// </summary>
        private void NewGmlId()
        {
            id = "GML_" + Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Hinzufügen der Geometrien
        /// </summary>
        /// <param name="geoms"></param>
        private void AddGeometries(ObjectIdCollection geoms)
        {
            // An empty collection adds nothing, so Get returns null.
            if (geoms.Count > 0)
            {
                Database db = geoms[0].Database;

                braraVia.AutoCAD.TransactionHelper.RunIn(db, trans =>
                    {
                        // Stored so that GetIsland can open island curves inside the same
                        // transaction. It is cleared after RunIn returns.
                        this.Transaction = trans;

                        // A single object is dispatched by type. Text, point and block objects are
                        // checked before Curve. Any other entity type adds nothing.
                        if (geoms.Count == 1)
                        {
                            ObjectId id = geoms[0];

                            Entity ent = Transaction.GetObject(id, OpenMode.ForRead) as Entity;
                            if (ent == null)
                            {
                                throw new ArgumentException(
                                    "Objekt ist kein graphisches Zeichnungselement: " + id.Handle.Value.ToString("X"));
                            }

                            else if (ent is DBText) AddPoint(((DBText)ent).Position, id);
                            else if (ent is MText) AddPoint(((MText)ent).Location, id);
                            else if (ent is DBPoint) AddPoint(((DBPoint)ent).Position, id);
                            else if (ent is BlockReference) AddPoint(((BlockReference)ent).Position, id);
                            else if (ent is AlignedDimension) AddDimension((AlignedDimension)ent);
                            else if (ent is Curve) AddCurve((Curve)ent);
                            else return;
                        }
                        else
                        {
                            // With several objects, non-entities are dropped. Output is written
                            // only if every remaining entity is a closed curve, and then as one
                            // MultiSurface. Otherwise the result is empty.
                            List<Entity> geomList = new List<Entity>(geoms.Cast<ObjectId>().Select(o => Transaction.GetObject(o, OpenMode.ForRead) as Entity));
                            geomList.RemoveAll(e => object.ReferenceEquals(e, null));

                            if (geomList.All(e => e is Curve && ((Curve)e).Closed))
                                AddMultiPolygon(geomList.Where(e => e is Curve).Cast<Curve>());
                        }
                    });
                this.Transaction = null;
            }
        }

        /// <summary>
        /// Hinzufügen eines Punktes
        /// </summary>
        /// <param name="point"></param>
        /// <param name="geom"></param>
        private void AddPoint(Point3d point, ObjectId geom)
        {
            Document.Root.Add(
                new XElement(gml + "Point",
                    Coordsys,
                    GmlId,
                    geom != ObjectId.Null ? GetComment(geom) : null,
                    new XElement(gml + "pos",
                        dim,
                        GetPoint(point))));
        }

        /// <summary>
        /// Hinzufügen einer Kurve
        /// </summary>
        /// <param name="geom"></param>
        private void AddCurve(Curve geom)
        {
            PlineSegmentCollection coll = new PlineSegmentCollection(geom);
            // An open curve requested as a polygon is downgraded to Line for the whole writer.
            // This also changes GetLine's output to LineString with id and comment.
            if (GeometryType == GeometryType.Polygon &&! coll.Closed)
                GeometryType = GeometryType.Line;
            if (GeometryType == GeometryType.Polygon)
            {
                Document.Root.Add(GetPolygon(geom));
            }
            else
                Document.Root.Add(GetPolyline(coll));
        }

        /// <summary>
        /// Hinzufügen eines Flächenkonglomerats
        /// </summary>
        /// <param name="curves"></param>
        private void AddMultiPolygon(IEnumerable<Curve> curves)
        {
            // GmlId is evaluated before the Select runs, so the MultiSurface keeps the original id
            // while each member gets a fresh one.
            Document.Root.Add(
                new XElement(gml + "MultiSurface",
                    Coordsys,
                    GmlId,
                    curves.Select(curve => 
                    {
                        // Gives each member polygon its own id so ids in the output are unique.
                        NewGmlId();
                        return new XElement(gml + "surfaceMember",
                        GetPolygon(curve));
                    })));
        }

        /// <summary>
        /// Hinzufügen einer Bemaßung
        /// </summary>
        /// <param name="dim"></param>
        private void AddDimension(AlignedDimension dim)
        {
            PlineSegmentCollection coll = new PlineSegmentCollection(dim);
            Document.Root.Add(GetPolyline(coll));
        }

        /// <summary>
        /// Hole Kommentar
        /// </summary>
        /// <param name="geom"></param>
        /// <returns></returns>
        private XComment GetComment(ObjectId geom)
        {
            return new XComment("Zeichnungselement " + geom.Handle.Value.ToString("X"));
        }

        /// <summary>
        /// Hole Inhalt
        /// </summary>
        /// <returns></returns>
        private string GetContent()
        {
            if (HasGeom)
            {
                // Only the first root child is emitted. Root.HasElements is checked first, so
                // FirstNode is an element here.
                string content = Document.Root.FirstNode.ToString(System.Xml.Linq.SaveOptions.OmitDuplicateNamespaces);
                string indent = string.Empty.PadLeft(numIndent);
                // Removes the repeated namespace declaration so the fragment relies on the
                // enclosing document's gml prefix. The indent string is then added after every
                // CRLF that ToString inserted, and Trim drops edge whitespace.
                content = indent +
                    content
                    .Replace(" xmlns:gml=\"" + gml.NamespaceName + "\"", string.Empty)
                    .Replace("\r\n", "\r\n" + indent)
                    .Trim(); // ToString fügt Zeilenumbrüche hinzu!

                return content;
            }
            else return null;
        }

        /// <summary>
        /// Hole Element für eine Kurve
        /// </summary>
        /// <param name="coll"></param>
        /// <returns></returns>
        private XElement GetCurve(PlineSegmentCollection coll)
        {
            // Key 1 marks a run of arcs and key 0 a run of straight segments. Consecutive segments
            // of the same kind are merged into one run.
            List<KeyValuePair<int, Point3dCollection>> segments = new List<KeyValuePair<int, Point3dCollection>>();

            foreach (PlineSegment s in coll)
            {
                // Zero-length segments are skipped so they produce no duplicate positions.
                if (s.Length > 0.0)
                {
                    if (s.IsArc)
                    {
                        // A new arc run starts with its start point. Each arc then adds mid and
                        // end, giving 3 points for the first arc and 2 for each further one, which
                        // matches circularArc3Points chaining.
                        if (segments.Count == 0 || segments.Last().Key == 0)
                        {
                            segments.Add(new KeyValuePair<int, Point3dCollection>(1, new Point3dCollection()));
                            segments.Last().Value.Add(s.Start);
                        }

                        segments.Last().Value.Add(s.Mid);
                        segments.Last().Value.Add(s.End);
                    }
                    else
                    {
                        // A new line run starts with its start point. Later segments add only
                        // their end, because consecutive segments share a vertex.
                        if (segments.Count == 0 || segments.Last().Key == 1)
                        {
                            segments.Add(new KeyValuePair<int, Point3dCollection>(0, new Point3dCollection()));
                            segments.Last().Value.Add(s.Start);
                        }

                        segments.Last().Value.Add(s.End);
                    }
                }
            }

            XElement res = new XElement(gml + "Curve",
                Coordsys,
                GmlId,
                GetComment(coll.Source),
                new XElement(gml + "segments", segments.Select(s => 
                    s.Key != 0 ?
                        new XElement(gml + "ArcString", arc, GetPoints(s.Value)) :
                        new XElement(gml + "LineStringSegment", lin, GetPoints(s.Value))))
            );

            return res;
        }

        /// <summary>
        /// Hole Insel als Element
        /// </summary>
        /// <param name="geom"></param>
        /// <returns></returns>
        private XElement GetIsland(ObjectId geom)
        {
            Curve c = Transaction.GetObject(geom, OpenMode.ForRead) as Curve;
            return GetRing(new PlineSegmentCollection(c), false);
        }

        /// <summary>
        /// Hole Element für eine Linienfolge
        /// </summary>
        /// <param name="coll"></param>
        /// <returns></returns>
        private XElement GetLine(PlineSegmentCollection coll)
        {
            // A closed ring must repeat its first point. It is appended only if the last vertex
            // isn't already at the same position.
            var points = coll.GetVertices(-1.0);
            if (coll.Closed && points[points.Count - 1].DistanceTo(points[0]) > 0.0)
                points.Add(points[0]);
            
            // In Polygon mode the ring sits inside exterior/interior, so it carries no srs, id or
            // comment.
            if (GeometryType == GeometryType.Polygon)
                return new XElement(gml + "LinearRing", GetPoints(points));
            else
                return new XElement(gml + "LineString", Coordsys, GmlId, GetComment(coll.Source), GetPoints(points));
        }

        /// <summary>
        /// Hole Element für einen einzelnen Punkt
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private string GetPoint(Point3d point)
        {
            // Only X and Y are written, matching srsDimension 2. Z is dropped.
            return point.X.ToString(numCode, culture) + " " + point.Y.ToString(numCode, culture);
        }

        /// <summary>
        /// Hole Element für eine Sammlung von Punkten
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        private XElement GetPoints(Point3dCollection points)
        {
            return new XElement(
                gml + "posList",
                dim,
                new XAttribute("count", points.Count.ToString()),
                string.Join(" ", points.Cast<Point3d>().Select(p => GetPoint(p))));
        }

        /// <summary>
        /// Hole Element für ein Polygon
        /// </summary>
        /// <param name="geom"></param>
        /// <returns></returns>
        private XElement GetPolygon(Curve geom)
        {
            PlineSegmentCollection coll = new PlineSegmentCollection(geom);

            // Either the curve's own flag or the segment collection may report closure.
            if (geom.Closed || coll.Closed)
            {
                // Island curves found for the boundary are written as interior rings after the
                // exterior ring.
                IslandData islData = Islands.Get(geom);
                return new XElement(gml + "Polygon",
                    Coordsys,
                    GmlId,
                    GetComment(geom.ObjectId),
                    GetRing(coll, true),
                    islData.Islands.Cast<ObjectId>().Select(o => GetIsland(o)));
            }
            else 
                return GetPolyline(coll);
        }

        /// <summary>
        /// Hole Element für eine polyline
        /// </summary>
        /// <param name="coll"></param>
        /// <returns></returns>
        private XElement GetPolyline(PlineSegmentCollection coll)
        {
            if (coll.HasBulges)
                return GetCurve(coll);
            else
                return GetLine(coll);
        }

        /// <summary>
        /// Hole Element für einen Ring (Inner/outer)
        /// </summary>
        /// <param name="coll"></param>
        /// <param name="isOuterLoop"></param>
        /// <returns></returns>
        private XElement GetRing(PlineSegmentCollection coll, bool isOuterLoop)
        {
            // Drehrichtung erhalten
            if ((isOuterLoop && coll.Clockwise) || (!isOuterLoop && !coll.Clockwise))
                coll.Reverse();

            // Gives the ring's Curve element an id distinct from the enclosing Polygon.
            NewGmlId();
            return new XElement(gml + (isOuterLoop ? "exterior" : "interior"),
                !coll.HasBulges ?
                GetLine(coll)
                :
                new XElement(gml + "Ring",
                    new XElement(gml + "curveMember",
                    GetCurve(coll))));
        }

        /// <summary>
        /// Gibt eine GML-Repräsentation der Geometrieobjekte im XML-Format zurück
        /// </summary>
        /// <param name="geoms">Die Objekt-IDs des zu exportierenden Geometrie-Satzes</param>
        /// <param name="gtype">Geschlossene Polylinien werden bei Line als LineString, bei Polygon als LinearRing bzw. Polygon ausgegeben</param>
        /// <param name="srs">Koordinatensystem als EPSG-Code</param>
        /// <param name="gmlid">ID der Geometrie</param>
        /// <param name="indent">Einzug der Ausgabe-Zeilen</param>
        /// <param name="dec">Anzahl der Dezimalstellen</param>
        /// <returns></returns>
        public static string Get(ObjectIdCollection geoms, GeometryType gtype, string srs = null, string gmlid = null, int indent = 0, int dec = 3)
        {
            GMLWriter w = new GMLWriter(geoms, gtype, srs, gmlid, indent, dec);
            // Returns null when no supported geometry was found.
            if (w.HasGeom)
                return w.GetContent();
            else
                return null;
        }

        /// <summary>
        /// Gibt eine GML-Repräsentation des Punktes im XML-Format zurück
        /// </summary>
        /// <param name="point">Der Punkt im Modellraum (2D)</param>
        /// <param name="srs">Koordinatensystem als EPSG-Code</param>
        /// <param name="gmlid">ID der Geometrie</param>
        /// <param name="indent">Einzug der Ausgabe-Zeilen</param>
        /// <param name="dec">Anzahl der Dezimalstellen</param>
        /// <returns></returns>
        public static string Get(Point3d point, string srs = null, string gmlid = null, int indent = 0, int dec = 3)
        {
            // A point always produces an element, so no HasGeom check is needed here.
            GMLWriter w = new GMLWriter(point, srs, gmlid, indent, dec);
            return w.GetContent();
        }
    }
}
