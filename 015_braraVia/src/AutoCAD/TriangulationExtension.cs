using System.Collections.Generic;
using System.Linq;

using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.AutoCAD {
	public static class TriangulationExtension {
		private static Point3d ToPoint(Coordinate coord) {
			return new Point3d(coord.X, coord.Y, coord.Z);
		}

		private static Face ToFace(IGeometry geom) {
			Coordinate[] coords = geom.Coordinates;
			// The third coordinate is passed twice, so the four-corner Face collapses to a
			// triangle; the four true flags make every edge visible.
			Face ret = new Face(ToPoint(coords[0]), ToPoint(coords[1]), ToPoint(coords[2]), ToPoint(coords[2]), true, true, true, true);
			ret.SetDatabaseDefaults();
			return ret;
		}

		/// <summary>
		/// Продукує трикутники, які оточують задану множину точок. Можливо створення трикутників, які заповнюють область, обмежену цими точками.
		/// </summary>
		/// <param name="points">Вхідний набір точок.</param>
		/// <param name="asBoundary">Ознака, що задана множина точок є межею, і трикутники, центр яких лежить поза нею, відкидаються.</param>
		/// <returns>Перелік граней трикутників, що оточують або описують вхідну точку.</returns>
		public static IEnumerable<Face> Triangulate(this IEnumerable<Point3d> points, bool asBoundary = false) {
			IGeometryFactory factory = new GeometryFactory();

			DelaunayTriangulationBuilder builder = new DelaunayTriangulationBuilder();
			CoordinateList coords = new CoordinateList();
			foreach(Point3d item in points)
				coords.Add(new Coordinate(item.X, item.Y, item.Z), false);
			builder.SetSites(coords);
			IGeometryCollection triangles = builder.GetTriangles(factory);

			// The faces are built eagerly so the boundary pass can remove items by index.
			List<Face> result = new List<Face>(triangles.Geometries.Select(g => ToFace(g)));
			if(result.Count > 0 && asBoundary) {
				// The outline and each centroid are flattened, so the inside test works in plan
				// and ignores elevation.
				IEnumerable<Point3d> projectedPoints = points.Select(p => Points.Flatten(p));
				// Walking backwards keeps the indices of faces not yet tested valid while RemoveAt
				// shifts later items down.
				for(int i = result.Count - 1; i >= 0; i--) {
					if(!projectedPoints.Encloses(Faces.GetCentroid(result[i]).Flatten()))
						result.RemoveAt(i);
				}
			}
			return result;
		}
	}
}
