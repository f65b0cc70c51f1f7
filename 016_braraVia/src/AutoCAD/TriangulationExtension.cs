/*
 * Builds a Delaunay triangulation of AutoCAD points with NetTopologySuite and returns each
 * triangle as a Face entity. Points keep their Z through the triangulation; when asBoundary is
 * set, triangles whose flattened centroid is not enclosed by the flattened input points are
 * dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Расширения для триангуляции полигонов
    /// </summary>
    public static class TriangulationExtension
    {
        private static Point3d ToPoint(Coordinate coord)
        {
            return new Point3d(coord.X, coord.Y, coord.Z);
        }
        private static Face ToFace(Geometry geom)
        {
            Coordinate[] cords = geom.Coordinates;
            // The fourth corner repeats the third, so each face is a triangle; the four true flags
            // make every edge visible.
            Face f = new Face(ToPoint(cords[0]), ToPoint(cords[1]), ToPoint(cords[2]), ToPoint(cords[2]), true, true, true, true);
            f.SetDatabaseDefaults();
            return f;
        }
        /// <summary>
        /// Получить объекты триангуляции в виде полигонов
        /// </summary>
        /// <param name="points"></param>
        /// <param name="asBoundary"></param>
        /// <returns></returns>
        public static IEnumerable<Face> Triangulate(this IEnumerable<Point3d> points, bool asBoundary = false)
        {
            GeometryFactory factory = new GeometryFactory();
            DelaunayTriangulationBuilder builder = new DelaunayTriangulationBuilder();
            var grp = new CoordinateList();
            // Passing false skips a point equal to the one added just before it.
            foreach (var p in points) grp.Add(new CoordinateZ(p.X, p.Y, p.Z), false);
            builder.SetSites(grp);
            var tri1 = builder.GetTriangles(factory);
            var tri = new List<Face>(tri1.Geometries.Select(g => ToFace(g)));
            if (tri.Count > 0 & asBoundary)
            {
                IEnumerable<Point3d> pts = points.Select(p => p.Flatten());
                // Iterating backwards keeps the indices of faces not yet checked valid after
                // RemoveAt.
                for (int i = tri.Count - 1; i >= 0; --i)
                {
                    if (!pts.Encloses(tri[i].GetCentroid().Flatten())) tri.RemoveAt(i);
                }
            }
            return tri;
        }
    }
}
