// Stand-in for the MapGuide geometry API of AutoCAD Map 3D (OSGeo.MapGuide: MgGeometry and its kinds, coordinates, curve
// segments, MgAgfReaderWriter). Called members only. A geometry is read from FGF text, FDO's text form of a geometry:
//   LINESTRING (0 0, 10 0)   POLYGON ((0 0, 10 0, 10 10, 0 0), (2 2, 3 2, 3 3, 2 2))   MULTILINESTRING ((..), (..))
//   MULTIPOLYGON (((..)), ((..)))   CURVESTRING (0 0 (LINESTRINGSEGMENT (10 0), CIRCULARARCSEGMENT (15 5, 10 10)))
//   CURVEPOLYGON ((0 0 (..)), (..))   MULTICURVESTRING / MULTICURVEPOLYGON / GEOMETRYCOLLECTION (geometry, ...)   POINT (x y)
// (an optional XYZ/XYM after the type name; Z and M values are read and dropped). The stand-in's AGF bytes hold this text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace OSGeo.MapGuide
{
    public static class MgGeometryType
    {
        public const int Point = 1, LineString = 2, Polygon = 3, MultiPoint = 4, MultiLineString = 5, MultiPolygon = 6, MultiGeometry = 7,
            CurveString = 10, CurvePolygon = 11, MultiCurveString = 12, MultiCurvePolygon = 13;
    }

    public static class MgGeometryComponentType
    {
        public const int LinearRing = 1, ArcSegment = 2, LinearSegment = 3, CurveRing = 4;
    }

    public class MgCoordinate
    {
        internal MgCoordinate(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }

    public class MgCoordinateIterator
    {
        readonly IList<MgCoordinate> list; int i = -1;
        internal MgCoordinateIterator(IList<MgCoordinate> l) { list = l; }
        public bool MoveNext() => ++i < list.Count;
        public MgCoordinate GetCurrent() => list[i];
    }

    public abstract class MgGeometry
    {
        public abstract int GeometryType { get; }
        internal abstract IEnumerable<MgCoordinate> All { get; }
    }

    public class MgPoint : MgGeometry
    {
        internal MgCoordinate C;
        public override int GeometryType => MgGeometryType.Point;
        internal override IEnumerable<MgCoordinate> All => new[] { C };
    }

    public class MgLineString : MgGeometry
    {
        internal List<MgCoordinate> C;
        public override int GeometryType => MgGeometryType.LineString;
        public MgCoordinateIterator GetCoordinates() => new MgCoordinateIterator(C);
        internal override IEnumerable<MgCoordinate> All => C;
    }

    public class MgLinearRing
    {
        internal List<MgCoordinate> C;
        public MgCoordinateIterator Coordinates => new MgCoordinateIterator(C);
        public bool IsClosed() => C.Count > 2 && Same(C[0], C[C.Count - 1]);
        internal static bool Same(MgCoordinate a, MgCoordinate b) => a.X == b.X && a.Y == b.Y;
    }

    public class MgPolygon : MgGeometry
    {
        internal List<MgLinearRing> R;
        public override int GeometryType => MgGeometryType.Polygon;
        public MgLinearRing GetExteriorRing() => R[0];
        public int GetInteriorRingCount() => R.Count - 1;
        public MgLinearRing GetInteriorRing(int i) => R[i + 1];
        internal override IEnumerable<MgCoordinate> All => R.SelectMany(r => r.C);
    }

    public abstract class MgCurveSegment
    {
        internal List<MgCoordinate> C;
        public abstract int ComponentType { get; }
        public MgCoordinate StartCoordinate => C[0];
        public MgCoordinate EndCoordinate => C[C.Count - 1];
    }

    public class MgLinearSegment : MgCurveSegment
    {
        public override int ComponentType => MgGeometryComponentType.LinearSegment;
        public MgCoordinateIterator GetCoordinates() => new MgCoordinateIterator(C);
    }

    // Start, control (a point on the arc between start and end) and end coordinate.
    public class MgArcSegment : MgCurveSegment
    {
        public override int ComponentType => MgGeometryComponentType.ArcSegment;
        public MgCoordinate ControlCoordinate => C[1];
    }

    public class MgCurveRing
    {
        internal List<MgCurveSegment> S;
        public int Count => S.Count;
        public int GetCount() => S.Count;
        public MgCurveSegment GetSegment(int i) => S[i];
        public bool IsClosed() => S.Count > 0 && MgLinearRing.Same(S[0].StartCoordinate, S[S.Count - 1].EndCoordinate);
    }

    public class MgCurveString : MgGeometry
    {
        internal List<MgCurveSegment> S;
        public override int GeometryType => MgGeometryType.CurveString;
        public int Count => S.Count;
        public MgCurveSegment GetSegment(int i) => S[i];
        internal override IEnumerable<MgCoordinate> All => S.SelectMany(s => s.C);
    }

    public class MgCurvePolygon : MgGeometry
    {
        internal List<MgCurveRing> R;
        public override int GeometryType => MgGeometryType.CurvePolygon;
        public MgCurveRing GetExteriorRing() => R[0];
        public int GetInteriorRingCount() => R.Count - 1;
        public MgCurveRing GetInteriorRing(int i) => R[i + 1];
        internal override IEnumerable<MgCoordinate> All => R.SelectMany(r => r.S.SelectMany(s => s.C));
    }

    // The collections: one class per kind, as in MapGuide.
    public abstract class MgAggregate : MgGeometry
    {
        internal List<MgGeometry> G = new List<MgGeometry>();
        public int Count => G.Count;
        internal override IEnumerable<MgCoordinate> All => G.SelectMany(g => g.All);
    }
    public class MgMultiLineString : MgAggregate { public override int GeometryType => MgGeometryType.MultiLineString; public MgLineString GetLineString(int i) => (MgLineString)G[i]; }
    public class MgMultiPolygon : MgAggregate { public override int GeometryType => MgGeometryType.MultiPolygon; public MgPolygon GetPolygon(int i) => (MgPolygon)G[i]; }
    public class MgMultiCurveString : MgAggregate { public override int GeometryType => MgGeometryType.MultiCurveString; public MgCurveString GetCurveString(int i) => (MgCurveString)G[i]; }
    public class MgMultiCurvePolygon : MgAggregate { public override int GeometryType => MgGeometryType.MultiCurvePolygon; public MgCurvePolygon GetCurvePolygon(int i) => (MgCurvePolygon)G[i]; }
    /// <summary>
    /// MapGuide's MgMultiPoint gives each of its points through GetPoint(index). This stub has no
    /// such member, so callers can read only Count and not the points themselves.
    /// </summary>
    public class MgMultiPoint : MgAggregate { public override int GeometryType => MgGeometryType.MultiPoint; }
    public class MgMultiGeometry : MgAggregate { public override int GeometryType => MgGeometryType.MultiGeometry; public MgGeometry GetGeometry(int i) => G[i]; }

    public class MgByteReader
    {
        internal readonly byte[] Bytes;
        internal MgByteReader(byte[] b) { Bytes = b; }
    }

    public class MgAgfReaderWriter
    {
        /// <summary>
        /// MapGuide's reader decodes the binary AGF form of a geometry. This one turns the bytes
        /// into UTF-8 text and hands that to Fgf.Parse, so bytes in MapGuide's binary form are not
        /// understood here.
        /// </summary>
        public MgGeometry Read(MgByteReader reader) => Fgf.Parse(Encoding.UTF8.GetString(reader.Bytes));
    }

    // FGF text reader (grammar at the top of this file).
    internal sealed class Fgf
    {
        readonly List<string> t = new List<string>(); int i;

        Fgf(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s + " ")
            {
                if (char.IsWhiteSpace(c) || c == '(' || c == ')' || c == ',')
                {
                    if (sb.Length > 0) { t.Add(sb.ToString()); sb.Clear(); }
                    if (!char.IsWhiteSpace(c)) t.Add(c.ToString());
                }
                else sb.Append(c);
            }
        }

        public static MgGeometry Parse(string s)
        {
            var f = new Fgf(s);
            var g = f.Geometry();
            if (f.i != f.t.Count) throw new FormatException("FGF: text after the geometry: " + s);
            return g;
        }

        string Peek => i < t.Count ? t[i] : "";
        string Next() => i < t.Count ? t[i++] : throw new FormatException("FGF: unexpected end");
        void Expect(string s) { if (Next() != s) throw new FormatException("FGF: '" + s + "' expected at token " + i); }
        bool Skip(string s) { if (Peek != s) return false; i++; return true; }
        bool IsNumber(string s) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

        List<T> List<T>(Func<T> item)
        {
            Expect("(");
            var l = new List<T> { item() };
            while (Skip(",")) l.Add(item());
            Expect(")");
            return l;
        }

        MgCoordinate Coord()
        {
            double x = double.Parse(Next(), CultureInfo.InvariantCulture), y = double.Parse(Next(), CultureInfo.InvariantCulture);
            while (IsNumber(Peek)) i++;
            return new MgCoordinate(x, y);
        }

        MgGeometry Geometry()
        {
            string type = Next().ToUpperInvariant();
            if (Peek.StartsWith("XY", StringComparison.OrdinalIgnoreCase)) i++;
            switch (type)
            {
                case "POINT": return new MgPoint { C = List(Coord)[0] };
                case "LINESTRING": return new MgLineString { C = List(Coord) };
                case "POLYGON": return Polygon();
                case "CURVESTRING": return new MgCurveString { S = Curve() };
                case "CURVEPOLYGON": return new MgCurvePolygon { R = List(() => new MgCurveRing { S = Curve() }) };
                case "MULTIPOINT": return Multi(new MgMultiPoint(), () => new MgPoint { C = Peek == "(" ? List(Coord)[0] : Coord() });
                case "MULTILINESTRING": return Multi(new MgMultiLineString(), () => new MgLineString { C = List(Coord) });
                case "MULTIPOLYGON": return Multi(new MgMultiPolygon(), Polygon);
                case "MULTICURVESTRING": return Multi(new MgMultiCurveString(), () => new MgCurveString { S = Curve() });
                case "MULTICURVEPOLYGON": return Multi(new MgMultiCurvePolygon(), () => new MgCurvePolygon { R = List(() => new MgCurveRing { S = Curve() }) });
                case "GEOMETRYCOLLECTION": return Multi(new MgMultiGeometry(), Geometry);
            }
            throw new FormatException("FGF: unknown geometry type " + type);
        }

        MgPolygon Polygon() => new MgPolygon { R = List(() => new MgLinearRing { C = List(Coord) }) };

        MgAggregate Multi(MgAggregate m, Func<MgGeometry> item) { m.G = List(item); return m; }

        // "(x y (SEGMENT (..), ...))": a start coordinate, then segments that each go on from the end of the one before.
        List<MgCurveSegment> Curve()
        {
            Expect("(");
            var last = Coord();
            var segs = List<MgCurveSegment>(() =>
            {
                string kind = Next().ToUpperInvariant();
                var pts = new List<MgCoordinate> { last };
                pts.AddRange(List(Coord));
                last = pts[pts.Count - 1];
                if (kind == "CIRCULARARCSEGMENT" && pts.Count == 3) return new MgArcSegment { C = pts };
                if (kind == "LINESTRINGSEGMENT") return new MgLinearSegment { C = pts };
                throw new FormatException("FGF: bad segment " + kind);
            });
            Expect(")");
            return segs;
        }
    }
}
