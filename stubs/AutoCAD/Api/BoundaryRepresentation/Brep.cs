// Stand-in for the AutoCAD boundary representation API (AcDbMgdBrep): the topology of a stand-in Solid3d (a polyhedron):
// its corners (Vertices), straight edges (Edges, each once) and planar faces (Faces, one exterior loop each).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.BoundaryRepresentation
{
    public enum LoopType { LoopUnclassified = 0, LoopExterior = 1, LoopInterior = 2, LoopWinding = 3 }

    public class Vertex
    {
        internal Vertex(Point3d p) { Point = p; }
        public Point3d Point { get; }
    }

    public class Edge
    {
        internal Edge(Vertex a, Vertex b) { Vertex1 = a; Vertex2 = b; }
        public Vertex Vertex1 { get; }
        public Vertex Vertex2 { get; }
        public Curve3d Curve => new LineSegment3d(Vertex1.Point, Vertex2.Point);
    }

    public class BoundaryLoop
    {
        internal BoundaryLoop(IEnumerable<Vertex> v) { Vertices = v.ToList(); }
        /// <summary>
        /// Every loop reports LoopExterior in this stub, while AutoCAD reports LoopInterior for a
        /// hole in a face.
        /// </summary>
        public LoopType LoopType => LoopType.LoopExterior;
        public IEnumerable<Vertex> Vertices { get; }
    }

    public class Face
    {
        internal Face(BoundaryLoop l) { Loops = new[] { l }; }
        public IEnumerable<BoundaryLoop> Loops { get; }
    }

    public class Brep : IDisposable
    {
        readonly List<Vertex> vs;
        readonly List<Edge> es = new List<Edge>();
        readonly List<Face> fs = new List<Face>();

        public Brep(Entity entity)
        {
            var s = entity as Solid3d ?? throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.WrongObjectType);
            vs = s.Pts.Select(p => new Vertex(p)).ToList();
            var seen = new HashSet<long>();
            foreach (var f in s.Faces)
            {
                fs.Add(new Face(new BoundaryLoop(f.Select(i => vs[i]))));
                for (int k = 0; k < f.Length; k++)
                {
                    int a = f[k], b = f[(k + 1) % f.Length];
                    if (seen.Add((long)Math.Min(a, b) << 32 | (uint)Math.Max(a, b))) es.Add(new Edge(vs[a], vs[b]));
                }
            }
        }

        public IEnumerable<Vertex> Vertices => vs;
        public IEnumerable<Edge> Edges => es;
        public IEnumerable<Face> Faces => fs;
        public void Dispose() { }
    }
}
