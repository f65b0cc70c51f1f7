using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
namespace braraVia.AutoCAD
{
	public static class Faces
	{
        /// <summary>
        /// Creates triangles between Vertices
        /// </summary>
        /// <param name="points">Point3dCollection: the vertices to be considered</param>
        /// <returns>IEnumerable of Faces</returns>
        public static System.Collections.Generic.IEnumerable<Autodesk.AutoCAD.DatabaseServices.Face> CreateTriangles(this Autodesk.AutoCAD.Geometry.Point3dCollection points)
        {
            // Each point is cast to Point3d; the collection is passed through unchanged to the
            // IEnumerable overload.
            return points.Cast<Point3d>().CreateTriangles();
        }
        /// <summary>
        /// Creates Faces from list of Point3Ds
        /// </summary>
        /// <param name="points">IEnumerable<Point3d>: list of points to construct faces. Must be at least 3.</param>
        /// <returns>IEnumerable<Autodesk.AutoCAD.DatabaseServices.Face></returns>
        /// <example>Point3dCollection oPoints: any list of points with at least 3 vertices
        /// IEnumerable<Autodesk.AutoCAD.DatabaseServices.Face> faces = oPoints.CreateTriangles();</example>
        public static IEnumerable<Face> CreateTriangles(this IEnumerable<Point3d> points)
        {
            // Fewer than three points cannot form a triangle, so null comes back rather than an
            // empty sequence. Callers must check for null.
            if (points == null || points.Count() < 3)
                return null;
            // The sequence is enumerated more than once here (Count, then the append loop, then
            // the caller). If Triangulate returns a lazy query, each pass may build new Face
            // objects.
            IEnumerable<Face> faces = points.Triangulate(false);
            if (faces != null && faces.Count() > 0)
            {
                // All faces are appended inside one transaction. If any append throws, none of
                // them is committed, assuming the helper aborts on exceptions.
                TransactionHelper.Run(trans =>
                {
                    BlockTable bt = trans.GetObject(Docs.CurrentDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                    // Model space is opened ForWrite only to append. The block table itself is
                    // only read.
                    BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    foreach (Face fAttach in faces)
                    {
                        btr.AppendEntity(fAttach);
                        // The faces must be registered with the transaction after AppendEntity so
                        // they are committed with it. The returned faces are database-resident
                        // afterwards.
                        trans.AddNewlyCreatedDBObject(fAttach, true);
                    }
                });
                return faces;
            }
            return null;
        }
		/// <summary>
		///	  Berechnet den Schwerpunkt einer 3D-Fläche.
		/// </summary>
		public static Point3d GetCentroid(this Face oFace)
        {
            // This is the centre of the face's bounding box, not an area-weighted centroid.
            return Points.Center3d(oFace.GeometricExtents);
        }

        /// <summary>
        /// Gets additional Information on the mapping of a Material on a Face
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <param name="oColl">Point3dCollection: the Vertices of a Face</param>
        /// <returns></returns>
        public static MappingInfo GetMappingInfo(this Autodesk.AutoCAD.DatabaseServices.Face oFace, Point3dCollection oColl)
        {
            // This is a copy of the vertices. The closing point appended below changes only this
            // copy, not oColl.
            List<Point3d> list = oColl.ToArray().ToList();
            List<Point3d> lstPoints3d = new List<Point3d>();
            string matName = oFace.Material;
            bool hasMaterial = !string.IsNullOrEmpty(matName);
            // UV points are computed only when there is a material with a mapper. Otherwise
            // lstPoints3d stays empty.
            if (hasMaterial && oFace.MaterialMapper != null)
            {
                Matrix3d matrix = oFace.MaterialMapper.Transform;
                double scale = matrix.GetScale();
                Vector3d vector = matrix.Translation;
                CoordinateSystem3d oCS3d = matrix.CoordinateSystem3d;
                // The plane is built from the mapper transform's axes, so the vertices are
                // expressed in texture space before normalising.
                Plane plane = new Plane(oCS3d.Origin, oCS3d.Xaxis, oCS3d.Yaxis);
                Matrix3d oLocalMat = Matrix3d.WorldToPlane(plane);
                // The mapper origin is put in first so the bounding box includes it. It is removed
                // again at index 0 before normalising.
                lstPoints3d.Add(oCS3d.Origin.TransformBy(oLocalMat));
                lstPoints3d.AddRange(from Point3d ptP in list select ptP.TransformBy(oLocalMat));
                double nXMin = lstPoints3d.Min(p => p.X);
                double nYMin = lstPoints3d.Min(p => p.Y);
                // A zero width or height gives division by zero below, so the coordinates become
                // NaN or infinity. This happens when all points are collinear in the mapping
                // plane.
                double nWdt = lstPoints3d.Max(p => p.X) - nXMin;
                double nHgt = lstPoints3d.Max(p => p.Y) - nYMin;
                lstPoints3d.RemoveAt(0);
                // Each coordinate is scaled to 0..1 over the box. For example, with X from 2 to 6,
                // the value 4 maps to 0.5.
                lstPoints3d = (from Point3d ptP in lstPoints3d select new Point3d((ptP.X - nXMin) / nWdt, (ptP.Y - nYMin) / nHgt, 0)).ToList();
                // The UV list is closed by repeating its first point, so it matches the closed
                // vertex list below.
                lstPoints3d.Add(lstPoints3d[0]);
            }
            // The vertex list is closed with its first point. Both lists then have one more entry
            // than the face has distinct vertices.
            list.Add(oColl[0]);
            if (hasMaterial)
            {
                string strSource = Materials.GetSourceFile(oFace.MaterialId);
                return new MappingInfo(matName, strSource, oFace.MaterialId, list, lstPoints3d);
            }
            return new MappingInfo(string.Empty, string.Empty, list, lstPoints3d);
        }
        /// <summary>
        /// Gets additional Information on the mapping of a Material on a Face
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <returns></returns>
        public static MappingInfo GetMappingInfo(this Autodesk.AutoCAD.DatabaseServices.Face oFace)
        {
            // With the face's own centroid as the base point, the orientation is derived from the
            // face itself rather than an outside reference.
            return oFace.GetMappingInfo(oFace.GetVertices(oFace.GetCentroid()));
        }
        /// <summary>
        /// Gets additional Information on the mapping of a Material on a Face with consideration of a concrete Vertex
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <param name="oCurve">Curve: the concrete Vertex</param>
        /// <returns></returns>
        public static MappingInfo GetMappingInfo(this Autodesk.AutoCAD.DatabaseServices.Face oFace, Autodesk.AutoCAD.DatabaseServices.Curve oCurve)
        {
            return oFace.GetMappingInfo(oFace.GetVertices(oCurve));
        }
        /// <summary>
        /// Gets additional Information on the mapping of a Material on a Face with consideration of a concrete Vertex
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <param name="ptBase">Point3d: the concrete Vertex</param>
        /// <returns></returns>
        public static MappingInfo GetMappingInfo(this Autodesk.AutoCAD.DatabaseServices.Face oFace, Point3d ptBase)
        {
            return oFace.GetMappingInfo(oFace.GetVertices(ptBase));
        }

		/// <summary>
		///	  Berechnet einen Normalenvektor für eine 3D-Fläche.
		/// </summary>
		/// <param name="oFace">Die 3D-Fläche</param>
		/// <returns>Den Normalenvektor.</returns>
		/// <remarks>
		///	  Für den Normalenvektor ist die Reihenfolge der Eckpunkte wichtig.
		/// </remarks>
		public static Vector3d GetNormal(this Face oFace)
        {
            Point3d ptCenter = oFace.GetCentroid();
            Point3dCollection oVertices = oFace.GetVertices();
            // Needs at least three distinct vertices from GetVertices.
            Point3d ptA = oVertices[0];
            Point3d ptB = oVertices[1];
            Point3d ptC = oVertices[2];
            // direction vector of a line collinear to AB
            Vector3d vDirAB = ptA.GetVectorTo(ptB);
            // vector AB multiplied by scalar t
            double divider = vDirAB.X * vDirAB.X + vDirAB.Y * vDirAB.Y + vDirAB.Z * vDirAB.Z;
            // If A and B coincide, AB gives no direction, so the face plane's normal is used
            // instead.
            if (divider == 0.0d)
                return oFace.GetPlane().Normal;

            // t locates the foot of the perpendicular from C onto line AB. For A(0,0,0), B(2,0,0),
            // C(1,1,0): t = 0.5, ptProj = (1,0,0), ptTmp = (0,1,0), and the result is (1,0,0) ×
            // (0,1,0) = (0,0,1).
            double t = ((vDirAB.X) * (ptC.X - ptA.X) + (vDirAB.Y) * (ptC.Y - ptA.Y) + (vDirAB.Z) * (ptC.Z - ptA.Z)) / divider;
            Point3d ptProj = ptA + vDirAB * t;
            // ptTmp is A moved by the component of AC perpendicular to AB, so the two unit vectors
            // below are at right angles. The sign of the result follows the vertex order.
            Point3d ptTmp = ptA + ptProj.GetVectorTo(ptC);
            // Direction of the Normal
            Vector3d vecNormal1 = vDirAB * (1.0d / vDirAB.Length);
            Vector3d vecNormal2 = (ptA.GetVectorTo(ptTmp)) * (1.0d / ((ptA.GetVectorTo(ptTmp)).Length));
            return vecNormal1.CrossProduct(vecNormal2);

        }

		/// <summary>
		///	  Liest die Eckpunkte der Fläche aus.
		/// </summary>
		/// <param name="oFace">Die 3D-Fläche.</param>
		/// <returns>Die Punktsammlung der 3D-Fläche.</returns>
		/// <remarks>
		///	  Die Methode stelllt sicher,
		///	  dass keine Punkte doppelt in der Liste erscheinen.
		/// </remarks>
		public static Point3dCollection GetVertices(this Face oFace)
        {
            Point3dCollection oVertices = new Point3dCollection();
            oVertices.Add(oFace.GetVertexAt(0));

            for (short i = 1; i <= 3; i++)
            {
                Point3d oPt = oFace.GetVertexAt(i);
                // Only a point equal to the one added just before it is dropped. A triangle stored
                // with vertex 3 equal to vertex 2 yields three points.
                if (oVertices[oVertices.Count - 1].DistanceTo(oPt) > 0)
                    oVertices.Add(oPt);
            }

            return oVertices;
        }

		/// <summary>
		///	  Liest die Eckpunkte der Fläche, ändert optional die Reihenfolge.
		/// </summary>
		/// <param name="oFace">Die 3D-Fläche.</param>
		/// <param name="reverse">Merker, ob die Reihenfolge geändert werden soll.</param>
		/// <returns>Die Punktsammlung der 3D-Fläche.</returns>
		/// <remarks>siehe GetVertices(), sorgt dafür,
		///	  dass die Reihenfolge der Punkte, die GetVertexAt()
		///	  zurückliefert, geändert wird, damit die Normalenrichtung
		///	  beibehalten wird.</remarks>
		public static Point3dCollection GetVertices(this Face oFace, bool reverse)
        {
            Point3dCollection oVertices = oFace.GetVertices();

            if (reverse)
            {
                List<Point3d> oPts = Points.ToArray(oVertices).ToList();
                oVertices.Clear();
                // This reverses the cyclic order while starting at the old second point. [0,1,2,3]
                // becomes [1,0,3,2], and [0,1,2] becomes [1,0,2].
                oVertices.Add(oPts[1]);
                oVertices.Add(oPts[0]);
                for (int i = (oPts.Count - 1); i >= 2; --i)
                    oVertices.Add(oPts[i]);
            }

            return oVertices;
        }

		/// <summary>
		///	  Rückt das Ende der Punktsammlung der Face ans Ende.
		/// </summary>
		/// <param name="oFace">Die 3D-Fläche.</param>
		/// <param name="ptBase">Referenzpunkt.</param>
		/// <remarks>siehe GetVertices(Boolean)</remarks>
		public static Point3dCollection GetVertices(this Face oFace, Point3d ptBase)
        {
            // The order is reversed when the face is not counter-clockwise relative to ptBase.
            return oFace.GetVertices(!oFace.IsCounterClockwiseTo(ptBase));
        }

		/// <summary>
		///	  Rückt das Ende der Punktsammlung der Face ans Ende, wenn diese nicht gegen den Uhrzeigersinn gerichtet ist.
		/// </summary>
		/// <param name="oFace">Die 3D-Fläche.</param>
		/// <param name="oBase">Abgleichkurve.</param>
		/// <remarks>Basis ist eine polyline.</remarks>
		public static Point3dCollection GetVertices(this Face oFace, Curve oBase)
        {
            return oFace.GetVertices(!oFace.IsCounterClockwiseTo(oBase));
        }

		/// <summary>
		///	  Rückt das Ende der Punktsammlung der Face ans Ende, wenn diese nicht gegen den Uhrzeigersinn gerichtet ist.
		/// </summary>
		/// <param name="oFace">Die 3D-Fläche.</param>
		/// <param name="oBase">Abgleichkurve.</param>
		public static Point3dCollection GetVertices(this Face oFace, PlineSegmentCollection oBase)
        {
            return oFace.GetVertices(!oFace.IsCounterClockwiseTo(oBase));
        }

		/// <summary>
		///	  Prüft, ob die gegebene Face einen Punkt umfasst, der gegen den Uhrzeigersinn orientiert ist.
		/// </summary>
		/// <param name="oFace">Die 3D-Fläche.</param>
		/// <param name="ptBase">Referenzpunkt.</param>
		public static bool IsCounterClockwiseTo(this Face oFace, Point3d ptBase)
        {
            Point3d ptCenter = oFace.GetCentroid();
            Vector3d vNormal = GetNormal(oFace);
            Point3d ptA = ptCenter + vNormal;
            Point3d ptB = ptCenter - vNormal;

            double nA = ptA.DistanceTo(ptBase);
            double nB = ptB.DistanceTo(ptBase);

            // True when ptBase lies on the side opposite the normal, or at equal distance from
            // both sides.
            return (nA >= nB);
        }

		/// <summary>
		///	  Prüft, ob die gegebene Face einer Kurve umfasst, die gegen den Uhrzeigersinn orientiert ist.
		/// </summary>
		/// <param name="oFace">Die 3D-Fläche.</param>
		/// <param name="oBase">Referenzkurve.</param>
		public static bool IsCounterClockwiseTo(this Face oFace, Curve oBase)
        {
            PlineSegmentCollection oSegs = new PlineSegmentCollection(oBase);
            return oFace.IsCounterClockwiseTo(oSegs);
        }

		/// <summary>
		///	  Prüft, ob die gegebene Face einer Kurve umfasst, die gegen den Uhrzeigersinn orientiert ist.
		/// </summary>
		/// <param name="oFace">Die 3D-Fläche.</param>
		/// <param name="oBase">Referenzkurve.</param>
		public static bool IsCounterClockwiseTo(this Face oFace, PlineSegmentCollection oBase)
        {
            // True when the centroid moved one unit along the normal, flattened, is not contained
            // by the segments.
            return !oBase.Contains(Points.Flatten(oFace.GetCentroid() + oFace.GetNormal()));
        }
    }
}
