using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Extension wrapper for Autodesk.AutoCAD.DatabaseServices.Face objects
    /// </summary>
    public static class Faces
    {
        #region public Methods
        /// <summary>
        /// Gets the centroid of the face
        /// </summary>
        /// <param name="oFace">Autodesk.AutoCAD.DatabaseServices.Face instance</param>
        /// <returns>Autodesk.AutoCAD.Geometry.Point3d</returns>
        public static Point3d GetCentroid(this Autodesk.AutoCAD.DatabaseServices.Face oFace)
        {
            // The centroid is the centre of the bounding box, not the area centroid. For a
            // triangle with corners (0,0), (4,0) and (0,4) it gives (2,2), not (4/3,4/3).
            return oFace.GeometricExtents.Center3d();
        }
        /// <summary>
        /// Gets the normal vector of a face
        /// </summary>
        /// <param name="oFace">Autodesk.AutoCAD.DatabaseServices.Face instance</param>
        /// <returns>Vector3d</returns>
        /// <example>Vector3d vNormal = oFace.GetNormal();</example>
        public static Vector3d GetNormal(this Autodesk.AutoCAD.DatabaseServices.Face oFace)
        {
            Point3d ptCentroid = GetCentroid(oFace);
            Point3dCollection lstPoints = oFace.GetVertices();
            Point3d pt1 = lstPoints[0];
            Point3d pt2 = lstPoints[1];
            Point3d pt3 = lstPoints[2];
            // The lines from here to the check at 148 project pt3 onto line pt1→pt2. t is the
            // squared length of that edge. If t is 0, the first two vertices coincide and the face
            // plane is used instead.
            Vector3d vecP = pt1.GetVectorTo(pt2);
            double t = vecP.X * vecP.X + vecP.Y * vecP.Y + vecP.Z * vecP.Z;
            if (t != 0)
            {
                // t2 is the projection parameter. For example, with pt1 (0,0,0), pt2 (2,0,0) and
                // pt3 (1,1,0): t = 4, t2 = 2/4 = 0.5, and ptPerp = (1,0,0).
                double t2 = (vecP.X * (pt3.X - pt1.X) + vecP.Y * (pt3.Y - pt1.Y) + vecP.Z * (pt3.Z - pt1.Z)) / t;
                Point3d ptPerp = pt1 + vecP * t2;
                // pt4 is pt1 shifted by the component of pt3 perpendicular to the first edge. The
                // two unit vectors below are therefore orthogonal, and their cross product is a
                // unit normal.
                Point3d pt4 = pt1 + ptPerp.GetVectorTo(pt3);
                // The first unit vector follows the first edge, whose length is non-zero here.
                Vector3d vec1 = vecP * (1.0 / vecP.Length);
                Vector3d vec2 = pt1.GetVectorTo(pt4) * (1.0 / pt1.GetVectorTo(pt4).Length);
                // The normal's direction follows vertex order pt1, pt2, pt3. Reversing the vertex
                // order flips it.
                Vector3d vecNormalPt = vec1.CrossProduct(vec2);
                return vecNormalPt;
            }
            return oFace.GetPlane().Normal;
        }
        /// <summary>
        /// Gets the vertices from a face
        /// </summary>
        /// <param name="oFace">Autodesk.AutoCAD.DatabaseServices.Face instance</param>
        /// <returns>Point3dCollection</returns>
        /// <example>Point3dCollection oColl = oFace.GetVertices();</example>
        public static Point3dCollection GetVertices(this Autodesk.AutoCAD.DatabaseServices.Face oFace)
        {
            Point3dCollection lstPoints = new Point3dCollection();
            // The vertices are collected without duplicates, so a triangle stored as four corners
            // (third equal to fourth) yields three points.
            long cnt = 0;
            List<Point3d> lstPoints3d = new List<Point3d>();
            Point3d ptPoint = oFace.GetVertexAt(0);
            lstPoints3d.Add(ptPoint);
            for (short i = 1; i < 4; i++)
            {
                cnt = 0;
                ptPoint = oFace.GetVertexAt(i);
                foreach (Point3d ptVert in lstPoints3d)
                {
                    // Only exact equality counts as a duplicate. Points that differ by rounding
                    // noise are all kept.
                    if (ptVert.DistanceTo(ptPoint) > 0)
                        cnt++;
                }
                // A vertex is added only if it differs from every point kept so far.
                if (cnt == lstPoints3d.Count)
                    lstPoints3d.Add(oFace.GetVertexAt(i));
            }
            lstPoints3d.ForEach(p => lstPoints.Add(p));
            return lstPoints;
        }
        /// <summary>
        /// Gets the Vertices of a Face
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <param name="reverse">Boolean: true, if the ordering of vertices shall be reversed</param>
        /// <returns>Point3dCollection</returns>
        public static Point3dCollection GetVertices(this Autodesk.AutoCAD.DatabaseServices.Face oFace, bool reverse)
        {
            Point3dCollection allVerts = oFace.GetVertices();
            if (reverse)
            {
                //Reverse the Points.
                List<Point3d> ptl = allVerts.ToArray().ToList();
                allVerts.Clear();
                // The reversal keeps vertex 1 and vertex 0 at the front, swapped, and then appends
                // the rest backwards. For example, 0,1,2,3 becomes 1,0,3,2. This is a reversed
                // cycle starting at a different vertex.
                allVerts.Add(ptl[1]);
                allVerts.Add(ptl[0]);
                for (int i = ptl.Count - 1; i > 1; i--)
                    allVerts.Add(ptl[i]);
            }
            return allVerts;
        }
        /// <summary>
        /// Gets the Vertices of a Face with consideration of a Point as base
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <param name="ptBase">Point3d: the concrete Point</param>
        /// <returns>Point3dCollection</returns>
        public static Point3dCollection GetVertices(this Autodesk.AutoCAD.DatabaseServices.Face oFace, Point3d ptBase)
        {
            // The order is reversed when the face is not counter-clockwise as seen from the base
            // point.
            return oFace.GetVertices(!oFace.IsCounterClockwiseTo(ptBase));
        }
        /// <summary>
        /// Gets the Vertices of a Face with consideration of a concrete Vertex
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <param name="oBase">Curve: the concrete Vertex</param>
        /// <returns>Point3dCollection</returns>
        public static Point3dCollection GetVertices(this Autodesk.AutoCAD.DatabaseServices.Face oFace, Curve oBase)
        {
            return oFace.GetVertices(!oFace.IsCounterClockwiseTo(oBase));
        }
        /// <summary>
        /// Gets the Vertices of a Face with consideration of a concrete Vertex
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <param name="oBase">PlineSegmentCollection: an Extension of SegmentCollection with several method for Vertices</param>
        /// <returns>Point3dCollection</returns>
        public static Point3dCollection GetVertices(this Autodesk.AutoCAD.DatabaseServices.Face oFace, PlineSegmentCollection oBase)
        {
            return oFace.GetVertices(!oFace.IsCounterClockwiseTo(oBase));
        }
        /// <summary>
        /// Gets a Boolean Information whether a Vertex of Face is counter clockwise to a given Vertex
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <param name="ptBase">Point3d: the concrete Vertex</param>
        /// <returns></returns>
        public static bool IsCounterClockwiseTo(this Autodesk.AutoCAD.DatabaseServices.Face oFace, Point3d ptBase)
        {
            Point3d ptCentroid = oFace.GetCentroid();
            Vector3d vecNormal = oFace.GetNormal();
            Point3d ptTop = ptCentroid + vecNormal;
            Point3d ptBottom = ptCentroid - vecNormal;
            double distTop = ptTop.DistanceTo(ptBase);
            double distBottom = ptBottom.DistanceTo(ptBase);
            // The base point lies on the side the normal points away from, or it is equidistant.
            // Exactly equal distances (for example, a point in the face plane) count as
            // counter-clockwise.
            return distTop >= distBottom;
        }
        /// <summary>
        /// Gets a Boolean Information whether a Vertex of Face is counter clockwise to a given Vertex
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <param name="oBase">Curve: the concrete Vertex</param>
        /// <returns></returns>
        public static bool IsCounterClockwiseTo(this Autodesk.AutoCAD.DatabaseServices.Face oFace, Curve oBase)
        {
            PlineSegmentCollection oSegs = new PlineSegmentCollection(oBase);
            return oFace.IsCounterClockwiseTo(oSegs);
        }
        /// <summary>
        /// Gets a Boolean Information whether a Vertex of Face is counter clockwise to a given Vertex
        /// </summary>
        /// <param name="oFace">Face: the Face to be considered</param>
        /// <param name="oBase">PlineSegmentCollection: an Extension of SegmentCollection with several method for Vertices</param>
        /// <returns></returns>
        public static bool IsCounterClockwiseTo(this Autodesk.AutoCAD.DatabaseServices.Face oFace, PlineSegmentCollection oBase)
        {
            Point3d ptCentroid = oFace.GetCentroid();
            Vector3d vecNormal = oFace.GetNormal();
            Point3d ptTop = (ptCentroid + vecNormal);
            // The tip of the normal is flattened to 2D and tested against the segment outline.
            // Inside the outline means not counter-clockwise.
            return !oBase.Contains(ptTop.Flatten());
        }
        #endregion
    }
}
