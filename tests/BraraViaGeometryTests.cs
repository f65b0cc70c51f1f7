using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using braraVia.AutoCAD;
using Xunit;

namespace Tests
{
  // The rules the braraVia parts rest on: bulge arcs, polyline area/direction, error checks, point helpers.
  public class BraraViaGeometryTests
  {
    // closed/open lightweight polyline from (x, y, bulge) triples
    static Polyline Pl(bool closed, params double[] xyb)
    {
      var p = new Polyline();
      for (int i = 0; i < xyb.Length / 3; i++) p.AddVertexAt(i, new Point2d(xyb[3 * i], xyb[3 * i + 1]), xyb[3 * i + 2], 0, 0);
      p.Closed = closed;
      return p;
    }
    static Point3d P(double x, double y) => new Point3d(x, y, 0);
    static void Near(Point3d e, Point3d a) => Assert.True(e.DistanceTo(a) < 1e-9, e + " != " + a);

    [Fact]
    public void BulgeSegmentGivesItsArc()
    {
      // bulge 1 on a chord of 10: half circle right of the chord (positive = counterclockwise)
      var s = new PlineSegment(P(0, 0), P(10, 0), 1.0);
      Assert.Equal(5, s.Radius, 9);
      Assert.Equal(5 * Math.PI, s.Length, 9);
      Assert.Equal(12.5 * Math.PI, s.Area, 9);
      Near(P(5, -5), s.Mid);
      Near(P(5, 0), s.Center);
      var f = new PlineSegment(P(0, 0), P(10, 0), 0.5);
      Near(P(5, 3.75), f.Center);
      Assert.Equal(0.5, ArcBulge.GetBulge(f.Start, f.Mid, f.End), 9);
      Assert.Equal(0.5, ArcBulge.GetBulge(f.Arc3d), 9);
      f.Reverse();
      Assert.Equal(-0.5, ArcBulge.GetBulge(f.Start, f.Mid, f.End), 9);
      // a moved start stays on the circle: the quarter from 270° to 360°
      s.Start = P(5, -5);
      Assert.Equal(Math.Sqrt(2) - 1, s.Bulge, 9);
      Near(P(5, 0), s.Center);
      // the clockwise quarter from 90° to 0° around the origin
      Assert.Equal(1 - Math.Sqrt(2), ArcBulge.GetBulge(P(0, 1), P(1, 0), P(0, 0), true), 9);
    }

    // An arc whose normal points down (a mirrored arc) runs clockwise seen from above, so its segment bulges the same way.
    // Known fault: an Arc's bulge was always positive, so the segment bent to the other side.
    [Fact]
    public void MirroredArcGivesAClockwiseSegment()
    {
      var a = new Arc(P(0, 0), -Vector3d.ZAxis, 10, 0, Math.PI / 2);
      Assert.Equal(1 - Math.Sqrt(2), ArcBulge.GetBulge(a), 9);
      Near(P(-10 / Math.Sqrt(2), 10 / Math.Sqrt(2)), new PlineSegmentCollection(a)[0].Mid);
    }

    [Fact]
    public void ArcPolylineAreaAndDirection()
    {
      // 10 x 10 square whose right side is a half circle bulging outwards, both ways round
      var ccw = Pl(true, 0, 0, 0, 10, 0, 1, 10, 10, 0, 0, 10, 0);
      var cw = Pl(true, 0, 0, 0, 0, 10, 0, 10, 10, -1, 10, 0, 0);
      foreach (var p in new[] { ccw, cw })
      {
        var segs = new PlineSegmentCollection(p);
        Assert.Equal(100 + 12.5 * Math.PI, segs.Area, 9);
        Assert.Equal(30 + 5 * Math.PI, segs.Length, 9);
      }
      Assert.False(Pline.IsClockwise(ccw));
      Assert.True(Pline.IsClockwise(cw));
      // a polygon exterior is kept counterclockwise, an interior clockwise
      var g = new PlineGeometry(new PlineSegmentCollection(cw)) { Topology = PlineGeometryType.Polygon };
      Assert.False(g.Segments.Clockwise);
      g.Type = PlineGeometryRingType.Interior;
      Assert.True(g.Segments.Clockwise);
      Assert.Equal(100 + 12.5 * Math.PI, g.Segments.Area, 9);
      // a ring given with its exterior is a hole: closed and clockwise
      var hole = new PlineGeometry(new PlineSegmentCollection(Pl(false, 2, 2, 0, 4, 2, 0, 4, 4, 0, 2, 4, 0)), g);
      Assert.Equal(PlineGeometryRingType.Interior, hole.Type);
      Assert.True(hole.Segments.Closed);
      Assert.True(hole.Segments.Clockwise);
    }

    [Fact]
    public void ErrorChecksFindCrossingsAndDoubledVertices()
    {
      var bow = Pline.GetErrors(Pl(true, 0, 0, 0, 10, 10, 0, 10, 0, 0, 0, 10, 0));
      Near(P(5, 5), bow.ListOfSelfIntersectionPoints.Cast<Point3d>().Single());
      Assert.Equal(0, bow.DoubledPoints);
      // a repeated vertex, and a figure eight touching itself in a vertex: doubled points, no crossing
      foreach (var p in new[] { Pl(true, 0, 0, 0, 10, 0, 0, 10, 0, 0, 10, 10, 0, 0, 10, 0),
                                Pl(true, 0, 0, 0, 10, 0, 0, 5, 5, 0, 10, 10, 0, 0, 10, 0, 5, 5, 0) })
      {
        var e = Pline.GetErrors(p);
        Assert.Equal(1, e.DoubledPoints);
        Assert.Equal(0, e.IntersectionPoints);
      }
      Assert.False(Pline.GetErrors(Pl(true, 0, 0, 0, 10, 0, 1, 10, 10, 0, 0, 10, 0)).HasErrors);
    }

    [Fact]
    public void ErrorMarkersFollowThePolyline()
    {
      var dm = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
      var doc = dm.Add("");
      Autodesk.AutoCAD.ApplicationServices.Document other = null;
      try
      {
        var db = doc.Database;
        var pl = Pl(false, 0, 0, 0, 10, 0, 0, 10, 10, 0, 0, 10, 0);
        using (var tr = db.TransactionManager.StartTransaction())
        {
          var ms = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
          ms.AppendEntity(pl);
          tr.AddNewlyCreatedDBObject(pl, true);
          tr.Commit();
        }
        string tag = pl.Handle.Value.ToString("X");
        Assert.False(Pline.GetErrors(pl, true).HasErrors);
        Assert.Empty(TransientMarkers.GetMarkers(doc, tag));
        // a new last vertex makes the polyline cross its first side: the marker follows the change
        using (var tr = db.TransactionManager.StartTransaction())
        {
          ((Polyline)tr.GetObject(pl.ObjectId, OpenMode.ForWrite)).AddVertexAt(4, new Point2d(5, -5), 0, 0, 0);
          tr.Commit();
        }
        Assert.Single(TransientMarkers.GetMarkers(doc, tag));
        // with another drawing active, the markers are found and removed for this one
        other = dm.Add("");
        Assert.Single(TransientMarkers.GetMarkers(doc));
        PlineErrorMarkerCollection.Remove(pl);
        Assert.Empty(TransientMarkers.GetMarkers(doc, tag));
        // once removed, later edits of the polyline no longer reach the marker
        using (var tr = db.TransactionManager.StartTransaction())
        {
          ((Polyline)tr.GetObject(pl.ObjectId, OpenMode.ForWrite)).AddVertexAt(5, new Point2d(0, -5), 0, 0, 0);
          tr.Commit();
        }
        Assert.Empty(TransientMarkers.GetMarkers(doc, tag));
      }
      finally
      {
        if (other != null) other.CloseAndDiscard();
        doc.CloseAndDiscard();
      }
    }

    // An open line ring given no parent stays an open line.
    [Fact]
    public void LineRingWithoutParentStaysOpen()
    {
      var g = new PlineGeometry(new PlineSegmentCollection(Pl(false, 0, 0, 0, 10, 0, 0, 10, 10, 0, 0, 10, 0)));
      g.Parent = null;
      Assert.Equal(PlineGeometryType.Line, g.Topology);
      Assert.False(g.Segments.Closed);
    }

    [Fact]
    public void ContainsCountsEachCrossingOnce()
    {
      var arc = Pl(true, 0, 0, 0, 10, 0, 1, 10, 10, 0, 0, 10, 0);
      Assert.True(Pline.Contains(arc, P(14, 5)));
      Assert.True(Pline.Contains(arc, P(0, 5)));
      Assert.False(Pline.Contains(arc, P(16, 5)));
      // the ray through a corner of a diamond, and past its tip
      var dia = Pl(true, 5, 0, 0, 10, 5, 0, 5, 10, 0, 0, 5, 0);
      Assert.True(Pline.Contains(dia, P(7, 5)));
      Assert.False(Pline.Contains(dia, P(9, 10)));
    }

    [Fact]
    public void SectionBetweenTwoPicksFollowsTheChain()
    {
      var segs = new PlineSegmentCollection(Pl(false, 0, 0, 0, 10, 0, 0, 10, 10, 0));
      var part = segs.GetSegments(P(10, 5), P(5, 0));
      Assert.Equal(2, part.Count);
      Near(P(10, 5), part.Start);
      Near(P(5, 0), part.End);
      Assert.Equal(10, part.Length, 9);
    }

    [Fact]
    public void PointHelpers()
    {
      var tri = new Point3dCollection(new[] { P(0, 0), P(1, 0), P(0, 1) });
      Assert.True(Points.Contains(tri, P(0.2, 0.2)));
      Assert.False(Points.Contains(tri, P(0.8, 0.8)));
      Assert.False(tri.Encloses(P(0.8, 0.8)));
      Assert.False(Points.IsClockwise(tri));
      Near(P(2 / 3.0, 1 / 3.0), new[] { P(0, 0), P(2, 0), P(0, 1) }.Centroid());
      Near(P(1, 1), P(0, 0).Polar(Math.PI / 4, Math.Sqrt(2)));
      Assert.Equal(Angle.Grd2Rad(20), Angle.Delta(Angle.Grd2Rad(350), Angle.Grd2Rad(10)), 9);
    }

    [Fact]
    public void FaceNormalFollowsTheVertexOrder()
    {
      // obtuse and right angle at the first vertex, both counterclockwise seen from +Z
      foreach (var c in new[] { P(-1, 1), P(0, 1) })
      {
        var n = new Face(P(0, 0), P(1, 0), c, c, true, true, true, true).GetNormal();
        Assert.True(n.GetNormal().IsEqualTo(Vector3d.ZAxis), n.ToString());
      }
    }

    [Fact]
    public void TriangulationKeepsHeightsAndTheOutline()
    {
      var l = new[] { new Point3d(0, 0, 1), new Point3d(10, 0, 2), new Point3d(10, 5, 3), new Point3d(5, 5, 4), new Point3d(5, 10, 5), new Point3d(0, 10, 6) };
      Assert.Equal(5, l.Triangulate().Count());
      var inner = l.Triangulate(true).ToList();
      Assert.Equal(4, inner.Count);
      Assert.All(inner, f => Assert.Contains(l, p => p.IsEqualTo(f.GetVertexAt(0))));
    }
  }
}
