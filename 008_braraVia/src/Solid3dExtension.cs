/*
 * Reads vertices, edges and face outlines of a 3D solid from its boundary representation. Each
 * method builds its own Brep from the solid and fills a list inside a using block, so the Brep is
 * disposed before the caller sees any result. Callers therefore get ready-made lists rather than
 * sequences that stay tied to an open Brep.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Brep = Autodesk.AutoCAD.BoundaryRepresentation.Brep;
using BrepFace = Autodesk.AutoCAD.BoundaryRepresentation.Face;
using BrepEdge = Autodesk.AutoCAD.BoundaryRepresentation.Edge;
using BrepVertex = Autodesk.AutoCAD.BoundaryRepresentation.Vertex;
using BoundaryLoop = Autodesk.AutoCAD.BoundaryRepresentation.BoundaryLoop;
using LoopType = Autodesk.AutoCAD.BoundaryRepresentation.LoopType;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Geometrie eines 3D-Körpers über seine Begrenzungsdarstellung (Brep): Eckpunkte, Kanten, Flächen
    /// (autocad_solid_getvertices / _getedges / _getsurfaces).
    /// </summary>
    public static class Solid3dExtension
    {
        /// <summary>
        /// die Eckpunkte des Körpers
        /// </summary>
        public static IEnumerable<Point3d> GetVertices(this Solid3d oSolid)
        {
            // The list is filled while the Brep is open; returning the list instead of yielding
            // keeps all Brep access inside the using block.
            List<Point3d> lstPoints = new List<Point3d>();
            using (Brep oBrep = new Brep(oSolid))
                foreach (BrepVertex oVertex in oBrep.Vertices)
                    lstPoints.Add(oVertex.Point);
            return lstPoints;
        }

        /// <summary>
        /// die Kanten des Körpers als Kurven (Start- und Endpunkt)
        /// </summary>
        public static IEnumerable<Curve3d> GetEdges(this Solid3d oSolid)
        {
            // Each edge contributes the curve that the Brep reports for it, in Brep order.
            List<Curve3d> lstEdges = new List<Curve3d>();
            using (Brep oBrep = new Brep(oSolid))
                foreach (BrepEdge oEdge in oBrep.Edges)
                    lstEdges.Add(oEdge.Curve);
            return lstEdges;
        }

        /// <summary>
        /// die Flächen des Körpers, je Fläche die Eckpunkte ihres äußeren Randes
        /// </summary>
        public static IEnumerable<Point3dCollection> GetSurfaces(this Solid3d oSolid)
        {
            // Only exterior loops are collected, so holes in a face are left out. A face with
            // several exterior loops yields several entries.
            List<Point3dCollection> lstSurfaces = new List<Point3dCollection>();
            using (Brep oBrep = new Brep(oSolid))
                foreach (BrepFace oFace in oBrep.Faces)
                    foreach (BoundaryLoop oLoop in oFace.Loops)
                        if (oLoop.LoopType == LoopType.LoopExterior)
                        {
                            // Points follow the order in which the loop enumerates its vertices.
                            Point3dCollection lstPoints = new Point3dCollection();
                            foreach (BrepVertex oVertex in oLoop.Vertices)
                                lstPoints.Add(oVertex.Point);
                            // The collection is added even when the loop yields no vertices, so an
                            // empty entry can appear.
                            lstSurfaces.Add(lstPoints);
                        }
            return lstSurfaces;
        }
    }
}
