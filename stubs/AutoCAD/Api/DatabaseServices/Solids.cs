// Stand-in for the AutoCAD .NET API: Solid3d, a 3D solid kept as a polyhedron (corner points and planar faces, each a
// cycle of corner indices, counter-clockwise seen from outside). CreateBox builds one; the DXF reader reads a 3DSOLID whose
// text lines (group 1) are "v x y z" (a corner) and "f i j k ..." (a face); real ACIS data cannot be read (the solid is then empty).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Solid3d : Entity
    {
        internal List<Point3d> Pts = new List<Point3d>();
        internal List<int[]> Faces = new List<int[]>();
        internal override string ClassName => "AcDb3dSolid";
        internal override string DxfName => "3DSOLID";

        public Solid3d() { }

        /// <summary>A box centred at the origin, edges along the axes.</summary>
        public void CreateBox(double lengthAlongX, double lengthAlongY, double lengthAlongZ)
        {
            if (lengthAlongX <= 0 || lengthAlongY <= 0 || lengthAlongZ <= 0) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput);
            W();
            double x = lengthAlongX / 2, y = lengthAlongY / 2, z = lengthAlongZ / 2;
            Pts = new List<Point3d> { new Point3d(-x, -y, -z), new Point3d(x, -y, -z), new Point3d(x, y, -z), new Point3d(-x, y, -z),
                                      new Point3d(-x, -y, z), new Point3d(x, -y, z), new Point3d(x, y, z), new Point3d(-x, y, z) };
            Faces = new List<int[]> { new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } };
        }

        public override Extents3d GeometricExtents
        {
            get
            {
                if (Pts.Count == 0) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidExtents);
                var e = new Extents3d(Pts[0], Pts[0]); foreach (var p in Pts) e.AddPoint(p); return e;
            }
        }
        public override void TransformBy(Matrix3d m) { W(); Pts = Pts.Select(p => p.TransformBy(m)).ToList(); }
        public override DBObject Clone() { var c = (Solid3d)base.Clone(); c.Pts = new List<Point3d>(Pts); c.Faces = Faces.Select(f => (int[])f.Clone()).ToList(); return c; }

        internal static Solid3d FromDxf(IEnumerable<string> lines)
        {
            var s = new Solid3d();
            foreach (var l in lines)
            {
                var w = l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 4 && w[0] == "v") s.Pts.Add(new Point3d(double.Parse(w[1], CultureInfo.InvariantCulture), double.Parse(w[2], CultureInfo.InvariantCulture), double.Parse(w[3], CultureInfo.InvariantCulture)));
                else if (w.Length > 3 && w[0] == "f") s.Faces.Add(w.Skip(1).Select(int.Parse).ToArray());
            }
            if (s.Faces.Exists(f => f.Any(i => i < 0 || i >= s.Pts.Count))) s.Faces.Clear();
            return s;
        }
    }
}
