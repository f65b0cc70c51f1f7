using System;
using System.IO;
using System.Linq;
using Xunit;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using braraVia.AutoCAD;

namespace Tests
{
  // braraVia.Common basics that jobs rest on.
  public class BraraViaBasicsTests : IDisposable
  {
    readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bvbas-" + Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    // Plot parameter files: the 60-byte header, then zlib data (78 9C, deflate, Adler-32) through Common.ZLIB.
    [Fact]
    public void PlotParam_ZlibRoundTrip_ChecksumChecked()
    {
      string src = Path.Combine(_dir, "a.txt"), pc3 = Path.Combine(_dir, "a.pc3");
      File.WriteAllText(src, "{\n meta{\n  user_defined=TRUE\n }\n}\n");
      Assert.True(Plot.CompressPlotParam(src, pc3));
      byte[] b = File.ReadAllBytes(pc3);
      Assert.Equal(new byte[] { 0x78, 0x9C }, b.Skip(60).Take(2));
      Assert.Equal(File.ReadAllText(src), Plot.DecompressPlotParam(pc3));
      b[b.Length - 1] ^= 1;
      File.WriteAllBytes(pc3, b);
      Assert.Null(Plot.DecompressPlotParam(pc3));
    }

    // The last segment of a closed 2d polyline ends at the first vertex.
    [Fact]
    public void PlineSegment_ClosedPolyline2d_LastSegmentEndsAtFirstVertex()
    {
      var db = new Database(true, true);
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var pts = new Point3dCollection { new Point3d(1, 1, 0), new Point3d(11, 1, 0), new Point3d(11, 11, 0), new Point3d(1, 11, 0) };
        var p = new Polyline2d(Poly2dType.SimplePoly, pts, 0, true, 0, 0, null);
        ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(p);
        tr.AddNewlyCreatedDBObject(p, true);
        var s = new PlineSegment(p, 3);
        Assert.Equal(new Point3d(1, 11, 0), s.Start);
        Assert.Equal(new Point3d(1, 1, 0), s.End);
      }
    }

    // Segments without a common point do not intersect (IntersectWith gives null for them).
    [Fact]
    public void PlineSegment_IsIntersecting_ParallelAndCrossing()
    {
      var a = new PlineSegment(new Point3d(0, 0, 0), new Point3d(10, 0, 0));
      Assert.False(a.IsIntersecting(new PlineSegment(new Point3d(0, 5, 0), new Point3d(10, 5, 0))));
      Assert.True(a.IsIntersecting(new PlineSegment(new Point3d(5, -5, 0), new Point3d(5, 5, 0))));
    }

    // Flat LISP arguments read from nStart on, after leading arguments of another type.
    [Fact]
    public void TypedValues_FlatArgumentsReadFromStart()
    {
      var args = new[] { new TypedValue((int)LispDataType.Text, "f.txt"), new TypedValue((int)LispDataType.Int16, (short)1),
        new TypedValue((int)LispDataType.Text, "a"), new TypedValue((int)LispDataType.Text, "b") };
      Assert.Equal(new[] { "a", "b" }, args.GetStrings(2));
      var nums = new[] { new TypedValue((int)LispDataType.Text, "x"), new TypedValue((int)LispDataType.Double, 1.5), new TypedValue((int)LispDataType.Int16, (short)2) };
      Assert.Equal(new[] { 1.5, 2.0 }, nums.GetDoubles(1));
      var pts = new[] { new TypedValue((int)LispDataType.Text, "x"), new TypedValue((int)LispDataType.Point3d, new Point3d(1, 2, 3)) };
      Assert.Equal(new[] { new Point3d(1, 2, 3) }, pts.GetPoints(1));
    }

    // An entry with empty text in the layer filter file does not drop the other definitions.
    [Fact]
    public void LayerFilterFile_EmptyEntryKeepsOthers()
    {
      string f = Path.Combine(_dir, "sc_layerfilter.xml");
      File.WriteAllText(f, "<ScLayerFilterDefinitionFile><ScLayerFilterDefinition><ScLayerFilterColumn name=\"a\"></ScLayerFilterColumn>"
        + "<ScLayerFilterColumn name=\"b\">NAME==\\\"A*\\\"</ScLayerFilterColumn></ScLayerFilterDefinition></ScLayerFilterDefinitionFile>");
      var d = LayerFilterDefinitons.FromFile(f);
      Assert.NotNull(d);
      Assert.Equal("NAME==\"A*\"", d.Items[1].Filter);
    }
  }
}
