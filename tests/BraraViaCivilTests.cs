using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.DatabaseServices;
using Xunit;

namespace Tests
{
  // Civil 3D extension (010) from the host, on s.dxf made through the Civil stand-in. Handles: {0} Pyramide (over 0..10 x 0..10,
  // apex (5 5 6)), {1} Planum (z = x - 4), {2} Null (z = 0), {3} Menge (Planum to Null: fill 80 where x < 4, cut 180),
  // {4} {5} polylines 0..4 x 0..10 (fill 80) and 4..10 x 0..5 (cut 5 * 18 = 90).
  public class BraraViaCivilTests : PlugInEnv
  {
    readonly object[] _h;

    public BraraViaCivilTests()
    {
      var db = new Database(true, true);
      var ids = new List<ObjectId>();
      using (var tr = db.TransactionManager.StartTransaction())
      {
        void Tin(string n, double z0, double z1, params Point3d[] more)
        {
          ids.Add(TinSurface.Create(db, n));
          var c = new[] { new Point3d(0, 0, z0), new Point3d(10, 0, z1), new Point3d(10, 10, z1), new Point3d(0, 10, z0) };
          ((TinSurface)tr.GetObject(ids.Last(), OpenMode.ForWrite)).AddVertices(new Point3dCollection(c.Concat(more).ToArray()));
        }
        Tin("Pyramide", 0, 0, new Point3d(5, 5, 6));
        Tin("Planum", -4, 6);
        Tin("Null", 0, 0);
        ids.Add(TinVolumeSurface.Create("Menge", ids[1], ids[2]));
        var ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
        foreach (var r in new[] { new[] { 0.0, 4, 10 }, new[] { 4.0, 10, 5 } })
        {
          var pl = new Polyline();
          foreach (var p in new[] { new Point2d(r[0], 0), new Point2d(r[1], 0), new Point2d(r[1], r[2]), new Point2d(r[0], r[2]) }) pl.AddVertexAt(pl.NumberOfVertices, p, 0, 0, 0);
          pl.Closed = true;
          ids.Add(ms.AppendEntity(pl));
          tr.AddNewlyCreatedDBObject(pl, true);
        }
        tr.Commit();
      }
      _h = ids.Select(i => (object)i.Handle.Value.ToString("x")).ToArray();
      db.SaveAs(Path.Combine(_dir, "s.dxf"), DwgVersion.Current);
    }

    string Host(params string[] lines) => AcadHost.Run(_dir, Path.Combine(_dir, "s.dxf") + " /ld braraVia.dll", lines.Select(l => string.Format(l, _h)).ToArray());

    // 3D area: four faces of 10 * sqrt(5² + 6²) / 2. Elevation, several points: known fault, GetValues did not skip the surface.
    [Theory]
    [InlineData("(autocad_civil_getsurfaces)", "((\"Pyramide\" . <Entity name: {0}>) (\"Planum\" . <Entity name: {1}>) (\"Null\" . <Entity name: {2}>) (\"Menge\" . <Entity name: {3}>))")]
    [InlineData("(autocad_civil_getarea2d (handent \"{0}\"))", "100.0")]
    [InlineData("(autocad_civil_getarea3d (handent \"{0}\"))", "156.205")]
    [InlineData("(autocad_civil_getelevation (handent \"{0}\") (2.5 5))", "3.0")]
    [InlineData("(autocad_civil_getelevation (handent \"{0}\") (5 5 0) (5 7.5 0))", "(6.0 3.0)")]
    [InlineData("(autocad_civil_gettriangles (handent \"{0}\"))", "(((0.0 0.0 0.0) (10.0 0.0 0.0) (5.0 5.0 6.0)) ((10.0 0.0 0.0) (10.0 10.0 0.0) (5.0 5.0 6.0)) ((10.0 10.0 0.0) (0.0 10.0 0.0) (5.0 5.0 6.0)) ((0.0 10.0 0.0) (0.0 0.0 0.0) (5.0 5.0 6.0)))")]
    [InlineData("(autocad_civil_getvolumes (handent \"{3}\"))", "((\"CutVolume\" . 180.0) (\"FillVolume\" . 80.0) (\"NetVolume\" . -100.0))")]
    public void Lisp_OnSurfaces(string call, string result) => Assert.Contains(string.Format(call + "\n" + result + "\n", _h), Host(call));

    // Known fault: the totals were computed and never shown.
    [Fact]
    public void ScCivilVolume_ShowsTotals() => Assert.Contains("\nAbtrag: 90.000, Auftrag: 80.000, Netto: -10.000", Host("ScCivilVolume", "{3}", "{4}", "{5}", ""));

    // Known fault: the volume surface picked again at the polyline prompt (the options still allow it) aborted the command.
    [Fact]
    public void ScCivilVolume_SkipsTheSurfacePickedAsPolyline() =>
      Assert.Contains("\nAbtrag: 90.000, Auftrag: 80.000, Netto: -10.000", Host("ScCivilVolume", "{3}", "{3}", "{4}", "{5}", ""));
  }
}
