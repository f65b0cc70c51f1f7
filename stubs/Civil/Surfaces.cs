// Stand-in for the Civil 3D managed API (AeccDbMgd, Autodesk.Civil.DatabaseServices): surfaces as triangle networks.
// A surface is an entity of the AutoCAD stand-in's database (model space) holding its vertices and triangles; everything
// is computed from those triangles: elevation at a point (NaN off the surface), 2D/3D area, triangles, cut and fill.
// A TIN surface is made with TinSurface.Create(db, name) and AddVertices (Delaunay triangulation of the points); a TIN
// volume surface with TinVolumeSurface.Create(name, baseId, comparisonId): its triangles are the overlay of both surfaces,
// its elevations comparison minus base (taken once, when it is made). Volumes: above the datum (0) is fill, below is cut,
// net = fill - cut. DXF out/in keep the surfaces (the AutoCAD stand-in lists their classes in the CLASSES section).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Civil.DatabaseServices
{
    public abstract class Surface : Autodesk.AutoCAD.DatabaseServices.Entity
    {
        internal string name = "";
        internal List<Point3d> pts = new List<Point3d>();
        internal List<int> tri = new List<int>();

        public string Name { get => name; set { W(); name = value; } }

        internal IEnumerable<Point3d[]> Triangles
        {
            get { for (int i = 0; i + 2 < tri.Count; i += 3) yield return new[] { pts[tri[i]], pts[tri[i + 1]], pts[tri[i + 2]] }; }
        }

        public double FindElevationAtXY(double x, double y)
        {
            foreach (var t in Triangles) if (Tin.Inside(t, x, y)) return Tin.PlaneZ(t, x, y);
            return double.NaN;
        }

        // The polygon's first and last point are the same; its Z values are not used.
        public SurfaceVolumeInfo GetBoundedVolumes(Point3dCollection polygon) => GetBoundedVolumes(polygon, 0.0);
        public SurfaceVolumeInfo GetBoundedVolumes(Point3dCollection polygon, double datumElevation)
        {
            var ring = polygon.Cast<Point3d>().ToList();
            if (ring.Count > 1 && ring[0].X == ring[ring.Count - 1].X && ring[0].Y == ring[ring.Count - 1].Y) ring.RemoveAt(ring.Count - 1);
            var ears = Tin.Ears(ring);
            return Tin.Volumes(Triangles.SelectMany(t => ears.Select(e => Tin.Clip(t.ToList(), e))), datumElevation);
        }

        internal TerrainSurfaceProperties Terrain() => new TerrainSurfaceProperties
        {
            SurfaceArea2D = Triangles.Sum(t => Math.Abs(Tin.Area(t))),
            SurfaceArea3D = Triangles.Sum(t => (t[1] - t[0]).CrossProduct(t[2] - t[0]).Length / 2)
        };
        internal VolumeSurfaceProperties Volume()
        {
            var v = Tin.Volumes(Triangles.Select(t => t.ToList()), 0);
            return new VolumeSurfaceProperties { UnadjustedCutVolume = v.Cut, UnadjustedFillVolume = v.Fill, UnadjustedNetVolume = v.Net };
        }

        public override Extents3d GeometricExtents => pts.Count == 0 ? base.GeometricExtents
            : new Extents3d(new Point3d(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Min(p => p.Z)), new Point3d(pts.Max(p => p.X), pts.Max(p => p.Y), pts.Max(p => p.Z)));

        // DXF: 1 name, 90 number of vertices, 10 each vertex, 91 number of triangles, 92 their vertex indices (three each).
        public override void DxfOutFields(DxfFiler filer)
        {
            filer.WriteString(DxfCode.Text, name);
            filer.WriteInt32(DxfCode.Int32, pts.Count);
            foreach (var p in pts) filer.WritePoint3d(DxfCode.XCoordinate, p);
            filer.WriteInt32((DxfCode)91, tri.Count / 3);
            foreach (var i in tri) filer.WriteInt32((DxfCode)92, i);
        }
        public override void DxfInFields(DxfFiler filer)
        {
            for (ResultBuffer rb; (rb = filer.ReadResBuf()) != null;)
            {
                var v = rb.AsArray()[0];
                if (v.TypeCode == 1) name = (string)v.Value;
                else if (v.TypeCode == 10) pts.Add((Point3d)v.Value);
                else if (v.TypeCode == 92) tri.Add((int)v.Value);
            }
        }

        // Adds a new surface to the model space of the database.
        internal static ObjectId Add(Database db, Surface s)
        {
            using (var t = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)t.GetObject(db.BlockTableId, OpenMode.ForRead);
                var ms = (BlockTableRecord)t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                s.SetDatabaseDefaults(db);
                var id = ms.AppendEntity(s);
                t.AddNewlyCreatedDBObject(s, true);
                t.Commit();
                return id;
            }
        }
    }

    public sealed class TinSurface : Surface
    {
        public static ObjectId Create(Database database, string surfaceName) => Add(database, new TinSurface { name = surfaceName });

        // Adds the points (a point on the XY place of a vertex replaces it) and triangulates the surface again.
        public void AddVertices(Point3dCollection points)
        {
            W();
            foreach (Point3d p in points)
            {
                int i = pts.FindIndex(q => q.X == p.X && q.Y == p.Y);
                if (i >= 0) pts[i] = p; else pts.Add(p);
            }
            tri = Tin.Delaunay(pts);
        }

        public TerrainSurfaceProperties GetTerrainProperties() => Terrain();
        public TinSurfaceTriangleCollection GetTriangles(bool includeInvisibleTriangles) =>
            new TinSurfaceTriangleCollection(Triangles.Select(t => new TinSurfaceTriangle(t)).ToList());
    }

    public sealed class GridSurface : Surface
    {
        public TerrainSurfaceProperties GetTerrainProperties() => Terrain();
    }

    public sealed class TinVolumeSurface : Surface
    {
        public static ObjectId Create(string surfaceName, ObjectId baseSurfaceId, ObjectId comparisonSurfaceId)
        {
            var db = baseSurfaceId.Database;
            var v = new TinVolumeSurface { name = surfaceName };
            using (var t = db.TransactionManager.StartOpenCloseTransaction())
                Tin.Overlay((Surface)t.GetObject(baseSurfaceId, OpenMode.ForRead), (Surface)t.GetObject(comparisonSurfaceId, OpenMode.ForRead), v.pts, v.tri);
            return Add(db, v);
        }

        public VolumeSurfaceProperties GetVolumeProperties() => Volume();
    }

    public sealed class GridVolumeSurface : Surface
    {
        public VolumeSurfaceProperties GetVolumeProperties() => Volume();
    }

    public class TerrainSurfaceProperties
    {
        public double SurfaceArea2D { get; internal set; }
        public double SurfaceArea3D { get; internal set; }
    }

    public sealed class VolumeSurfaceProperties
    {
        public double UnadjustedCutVolume { get; internal set; }
        public double UnadjustedFillVolume { get; internal set; }
        public double UnadjustedNetVolume { get; internal set; }
    }

    public struct SurfaceVolumeInfo
    {
        internal SurfaceVolumeInfo(double cut, double fill) { Cut = cut; Fill = fill; }
        public double Cut { get; }
        public double Fill { get; }
        public double Net => Fill - Cut;
    }

    public sealed class TinSurfaceVertex
    {
        internal TinSurfaceVertex(Point3d p) { Location = p; }
        public Point3d Location { get; }
    }

    public sealed class TinSurfaceTriangle
    {
        internal TinSurfaceTriangle(Point3d[] t) { Vertex1 = new TinSurfaceVertex(t[0]); Vertex2 = new TinSurfaceVertex(t[1]); Vertex3 = new TinSurfaceVertex(t[2]); }
        public TinSurfaceVertex Vertex1 { get; }
        public TinSurfaceVertex Vertex2 { get; }
        public TinSurfaceVertex Vertex3 { get; }
    }

    public sealed class TinSurfaceTriangleCollection : System.Collections.ObjectModel.ReadOnlyCollection<TinSurfaceTriangle>
    {
        internal TinSurfaceTriangleCollection(IList<TinSurfaceTriangle> list) : base(list) { }
    }
}
