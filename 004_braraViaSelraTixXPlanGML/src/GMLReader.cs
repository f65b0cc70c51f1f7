/*
 * Reads one GML 3.2 geometry element, given as an XElement or as a text fragment, and turns it
 * into AutoCAD data: a Point3d for points, or a list of PlineSegmentCollection objects for lines
 * and surfaces. Each public constructor stores the element and calls the parameterless
 * ReadGeometry, which records srsName and gml:id and dispatches on the element's local name. The
 * line and polygon readers pass elements to the recursive ReadGeometry(XElement). That method
 * descends through container elements until ParsePoints and ReadCoords turn pos and posList text
 * into points. Results are exposed through properties that are set during construction.
 */
using Autodesk.AutoCAD.Geometry;
using braraVia.AutoCAD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace braraVia.SelraTix.XPlanGML
{
   /// <summary>
   /// Turns one GML geometry element into a point or into lists of segment collections. Only Point,
   /// LineString, Curve, MultiCurve, Envelope, Polygon and MultiSurface at the top level set a type; anything
   /// else leaves IsValid false.
   /// </summary>
   internal class GMLReader
   {
      private const string url = "http://www.opengis.net/gml/3.2";
      private static XmlReaderSettings Settings;
      private static System.Globalization.NumberStyles NumberStyle = System.Globalization.NumberStyles.Number;
      /// <summary>
      /// The invariant culture makes '.' the decimal separator whatever the machine's locale is,
      /// which matches GML coordinate text.
      /// </summary>
      private static System.Globalization.CultureInfo Culture = System.Globalization.CultureInfo.InvariantCulture;

      private List<PlineSegmentCollection> curves;
      public XElement XmlGeometry { get; private set; }
      public GeometryType GeometryType { get; private set; }
      public string SrsName { get; private set; }
      public string GmlId { get; private set; }
      public bool IsValid { get; private set; }
      public Point3d Position { get; private set; }
      public IEnumerable<PlineSegmentCollection> Curves { get { return curves; } }

      static GMLReader()
      {
         NameTable nt = new NameTable();
         XmlNamespaceManager nsmgr = new XmlNamespaceManager(nt);
         nsmgr.AddNamespace("gml", GMLReader.url);

         Settings = new XmlReaderSettings();
         Settings.NameTable = nsmgr.NameTable;
      }
      private GMLReader()
      {
         // This runs before any reading, so Curves is an empty list rather than null for points
         // and for unrecognised elements.
         curves = new List<PlineSegmentCollection>();
      }
      public GMLReader(XElement xml) : this()
      {
         XmlGeometry = xml;
         ReadGeometry();
      }
      public GMLReader(string xml) : this()
      {
         // Wraps the fragment in an element that declares the gml prefix, so a fragment that uses
         // gml: without its own declaration still parses; the geometry is the wrapper's first
         // child element.
         xml = string.Format("<position xmlns:gml=\"{0}\">{1}</position>", url, xml);

         using (var sr = new System.IO.StringReader(xml))
         {
            using (var reader = XmlReader.Create(sr, Settings))
            {
               XElement doc = XElement.Parse(xml);
               // If the fragment has no child element, XmlGeometry stays null, nothing is read and
               // IsValid stays false.
               if (null != doc && !string.IsNullOrEmpty(doc.Name.LocalName) && doc.HasElements)
               {
                  XmlGeometry = doc.Elements().First();
                  ReadGeometry();
               }
            }
         }
      }

      private int GetDimension(XElement pos)
      {
         var dim = pos.Attribute("srsDimension");
         // Only the exact value "3" gives three dimensions; a missing attribute or any other value
         // is treated as 2D.
         if (null != dim && dim.Value == "3") return 3;
         return 2;
      }
      private Point3dCollection ParsePoints(XElement curveSegment)
      {
         Point3dCollection pc = new Point3dCollection();

         // bereite Wert für Koordinatenliste auf und schreibe sie in Koordinatenarray (double[])
         foreach (var pos in curveSegment.Elements().Where(i => i.Name.LocalName == "pos" || i.Name.LocalName == "posList" || i.Name.LocalName == "lowerCorner" || i.Name.LocalName == "upperCorner"))
         {
            int dim = GetDimension(pos);
            var coords = ReadCoords(pos.Value);
            
            // Guards the stepping loop below: for example, five values with dimension 2 throw
            // instead of leaving half a point.
            if (coords.Length % dim > 0 ) throw new Exception($"Die Dimension {dim} passt nicht zur angegebenen Zahl der Koordinatenwerte: {XmlGeometry.ToString()}");

            // Points from every matching child are appended in document order, so an Envelope
            // gives its lowerCorner and then its upperCorner. Example: posList "1 2 3 4" with dim
            // 2 steps i = 0 and 2 and yields (1,2,0) and (3,4,0); 2D points get z = 0.
            int i = 0;
            do
            {
               if (dim == 2) pc.Add(new Point3d(coords[i], coords[i + 1], 0));
               else pc.Add(new Point3d(coords[i], coords[i + 1], coords[i + 2]));
               i += dim;
            } while (i <= coords.Length - dim);
         }
         return pc;
      }
      /// <summary>
      /// Builds segments recursively: Polygon goes to its exterior ring, Ring and MultiCurve to each curveMember,
      /// Curve to each segment, and the leaves give points or arcs. Unknown names give an empty
      /// collection.
      /// </summary>
      private PlineSegmentCollection ReadGeometry(XElement curveSegment)
      {
         PlineSegmentCollection collection = new PlineSegmentCollection();

         switch (curveSegment.Name.LocalName)
         {
            case "Polygon":
            {
               // Only the exterior ring is read; its first child (LinearRing or Ring) is parsed
               // and the result is marked closed.
               var exterior = curveSegment.Element(curveSegment.Name.Namespace + "exterior");
               if (null != exterior)
               {
                  var polygon = ReadGeometry(exterior.Elements().First());
                  polygon.Closed = true;
                  collection.AddRange(polygon);
               }
               break;
            }
            case "Ring":
            case "MultiCurve":
            {
               var curveList = curveSegment.Elements(curveSegment.Name.Namespace + "curveMember");
               foreach (var curveMember in curveList)
               {
                  var curve = curveMember;
                  var coll = ReadGeometry(curve.Elements().First());
                  collection.AddRange(coll);
               }
               // A Ring is marked closed, while a MultiCurve's members are simply concatenated
               // into one open collection.
               collection.Closed = curveSegment.Name.LocalName == "Ring";
               break;
            }
            case "Curve":
            {
               var segs = curveSegment.Element(curveSegment.Name.Namespace + "segments").Elements();
               foreach (var seg in segs)
               {
                  var curve = seg;
                  collection.AddRange(ReadGeometry(curve));
               }
               break;
            }
            //stellt eine äußere Begrenzung einer Hüllbox dar
            case "Envelope":
            case "LinearRing":
            case "LineString":
            case "LineStringSegment":
            {
               collection.AddRange(ParsePoints(curveSegment));
               break;
            }
            case "ArcString":
            {
               var vertices = ParsePoints(curveSegment);
               // Each arc uses three points and shares its end point with the start of the next
               // arc, so n points give (n-1)/2 arcs. For example, 5 points give arcs over points
               // 0-1-2 and 2-3-4, with the middle point passed as the third argument. A trailing
               // surplus point is dropped by the integer division.
               int segments = (vertices.Count - 1) / 2;

               for (int i = 0; i < segments; i++)
               {
                  PlineSegment seg = new PlineSegment(vertices[i * 2], vertices[i * 2 + 2], vertices[i * 2 + 1], 0);
                  collection.Add(seg);
               }
               break;
            }
            default:
               break;
         }
         return collection;
      }
      private double[] ReadCoords(string value)
      {
         // Pulls every signed decimal number from the text regardless of separators. Exponent
         // notation is matched as part of the number, so "1e5" gives the single number 100000.
         var matches = Regex.Matches(value, "((\\-)?(\\d)+(\\.\\d*)?([eE][+\\-]?\\d+)?)", RegexOptions.Multiline);
         return matches
                  .OfType<Match>()
                  .Where(m => m.Success)
                  .Select(m => double.Parse(m.Value, NumberStyle | System.Globalization.NumberStyles.AllowExponent, Culture))
                  .ToArray();
      }
      private void ReadGeometry()
      {
         // überprüft SRS-Angabe
         var srs = XmlGeometry.Attribute("srsName");
         if (null != srs) SrsName = srs.Value;

         // ermittelt Identifier
         var id = XmlGeometry.Attribute(XmlGeometry.Name.Namespace + "id");
         // The id is looked up in the element's own namespace, so gml:id is found but an
         // unprefixed id attribute is not.
         if (null != id) GmlId = id.Value;

         // wertet den Geometrietyp aus
         switch (XmlGeometry.Name.LocalName)
         {
            case "Point":
               ReadPoint();
               break;
            // These four tags are all read as lines and Polygon and MultiSurface as surfaces; any
            // other tag leaves GeometryType at its default and IsValid false.
            case "LineString":
            case "Curve":
            case "MultiCurve":
            case "Envelope":
               ReadLine();
               break;
            case "Polygon":
            case "MultiSurface":
               ReadPolygon();
               break;
            default: break;
         }
      }
      private void ReadPoint()
      {
         GeometryType = GeometryType.Point;
         // Searches all descendants, so a pos nested at any depth is found, but only the first one
         // counts.
         var pos = XmlGeometry.Descendants(XmlGeometry.Name.Namespace + "pos").FirstOrDefault();
         if (null != pos)
         {
            var coords = ReadCoords(pos.Value);
            // Two values give a 2D point with z = 0, and three or more use the first three; fewer
            // leave IsValid false even though GeometryType is already set to Point.
            if (coords.Length == 2)
            {
               Position = new Point3d(coords[0], coords[1], 0);
               IsValid = true;
            }
            else if (coords.Length >= 3)
            {
               Position = new Point3d(coords[0], coords[1], coords[2]);
               IsValid = true;
            }
         }
      }
      private void ReadLine()
      {
         GeometryType = GeometryType.Line;
         var coll = ReadGeometry(XmlGeometry);

         // When the collection reports gaps, it is stored as the pieces that SplitAtGaps returns,
         // so a single geometry can yield several entries in Curves.
         if (coll.HasGaps) curves.AddRange(coll.SplitAtGaps()); // final gap splitting
         else curves.Add(coll);
         // Validity checks only whether the last stored collection has segments.
         IsValid = curves.Count > 0 && curves.Last().Count > 0;
      }
      private void ReadPolygon()
      {
         GeometryType = GeometryType.Polygon;
         if (XmlGeometry.Name.LocalName == "MultiSurface")
         {
            var surfaces = XmlGeometry.Element(XmlGeometry.Name.Namespace + "surfaceMembers");
            // wenn kein Multipolygon verwendet wird
            if (null == surfaces) surfaces = XmlGeometry;

            foreach (var surface in surfaces.Elements())
            {
               // A surfaceMember wrapper is skipped in favour of its first child, while other
               // children are passed on directly; each surface adds exactly one collection.
               if (surface.Name.LocalName == "surfaceMember") curves.Add(ReadGeometry(surface.Elements().First()));
               else curves.Add(ReadGeometry(surface));
            }
         }
         else curves.Add(ReadGeometry(XmlGeometry));
         IsValid = curves.Count > 0 && curves.Last().Count > 0;
      }
   }
}
