using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.CodeDom.Compiler;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Gis.Map.Platform;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;
using braraVia.AutoCADMap.Transform;
using braraVia.SelraTix;

namespace Tests
{
  // AutoCAD Map 3D extension (007): GIS features of the Map stand-in as polylines / lists, MPolygon, Sc_Affin, from the host.
  public class BraraViaMapTests : PlugInEnv
  {
    string Host(params string[] lines) => AcadHost.Run(_dir, Path.Combine(_dir, "a.dxf") + " /ld braraVia.dll /ld OSGeo.MapGuide.dll", lines);

    // a.dxf: a parcel with a hole (0..10, hole 2..4) and a road: a line 20..30 and a half circle up to 40 (through 35,5).
    void Features(params Entity[] more)
    {
      var db = new Database(true, true);
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
        foreach (var e in new Entity[] { new MapPolygon("Parcels", "POLYGON ((0 0, 10 0, 10 10, 0 10, 0 0), (2 2, 4 2, 4 4, 2 4, 2 2))"),
          new MapLineString("Roads", "CURVESTRING (20 0 (LINESTRINGSEGMENT (30 0), CIRCULARARCSEGMENT (35 5, 40 0)))") }.Concat(more))
        { ms.AppendEntity(e); tr.AddNewlyCreatedDBObject(e, true); }
        tr.Commit();
      }
      db.SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
    }

    List<T> Saved<T>(string dxf) where T : Entity
    {
      var db = new Database(false, true);
      db.DxfIn(Path.Combine(_dir, dxf), null);
      using (var tr = db.TransactionManager.StartTransaction())
        return ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>().Select(i => tr.GetObject(i, OpenMode.ForRead)).OfType<T>().ToList();
    }

    static Polyline Square(double a, double b)
    {
      var p = new Polyline { Closed = true };
      foreach (var v in new[] { new Point2d(a, a), new Point2d(b, a), new Point2d(b, b), new Point2d(a, b) }) p.AddVertexAt(p.NumberOfVertices, v, 0, 0, 0);
      return p;
    }

    // MapGeomToPoly: the picked parcel becomes its outer ring and its hole.
    [Fact]
    public void MapGeomToPoly_DrawsRingsOfPickedFeature()
    {
      Features();
      Host("MapGeomToPoly", "C 5,5 6,6", "SAVEAS " + Path.Combine(_dir, "b.dxf"));
      Assert.Equal(new[] { 4.0, 100.0 }, Saved<Polyline>("b.dxf").Select(p => p.Area).OrderBy(a => a));
    }

    // autocadmap_fdo_getgeometries at a point, flag bit 1 = exterior rings only. Known fault: the flag was cast to short,
    // which throws on an Int32 (a flag beyond 16 bits).
    [Fact]
    public void FdoGetGeometries_ExteriorOnly_Int32Flag()
    {
      Features();
      string o = Host("(autocadmap_fdo_getgeometries (list 5 5 0) 65537)");
      Assert.Matches(@"\n\(<Entity name: [0-9a-f]+>\)\n", o);
    }

    // autocadmap_fdo_getgeometry at a point: the road's vertices with bulges (the arc, through AddSegment, bulge -1).
    [Fact]
    public void FdoGetGeometry_FeatureAsVertexList()
    {
      Features();
      string o = Host("(autocadmap_fdo_getgeometry (list 25 0 0))");
      Assert.Contains("(((10 . (20.0 0.0 0.0)) (42 . 0.0)) ((10 . (30.0 0.0 0.0)) (42 . -1.0)) ((10 . (40.0 0.0 0.0)) (42 . 0.0)))", o);
    }

    // autocadmap_fdo_getsegment: the segment of the feature at the point nearest to it (the arc).
    [Fact]
    public void FdoGetSegment_NearestSegment()
    {
      Features();
      string o = Host("(autocadmap_fdo_getsegment (list 35 4.9 0))");
      Assert.Matches(@"\n\(\(10 \. \(30\.0 0\.0 0\.0\)\) \(11 \. \(40\.0 0\.0 0\.0\)\) .*\(42 \. -1\.0\)", o);
    }

    // autocadmap_create_mpolygon: two squares become one solid MPolygon (the inner one a hole).
    [Fact]
    public void CreateMPolygon_FromCurves()
    {
      Polyline a = Square(0, 10), b = Square(2, 4);
      Features(a, b);
      string o = Host("(autocadmap_create_mpolygon (handent \"" + a.Handle + "\") (handent \"" + b.Handle + "\"))", "SAVEAS " + Path.Combine(_dir, "b.dxf"));
      Assert.Matches(@"\n<Entity name: [0-9a-f]+>\n", o);
      var m = Saved<MPolygon>("b.dxf").Single();
      Assert.Equal(("SOLID", 96.0), (m.PatternName, Math.Round(m.Area, 6)));
    }

    // Sc_Affin: the dialog reads the point files last used (3 points each), the vectors go to ADERSHEET, which moves the line
    // (x2, then +100,+200). Known fault: the dialog wanted 4 points per file.
    [Fact]
    public void ScAffin_TransformsByPointFiles()
    {
      string key = Path.Combine(ScProduct.ScProductReg, "Transformation");
      try
      {
        Features(new Line(new Point3d(5, 5, 0), new Point3d(10, 0, 0)));
        File.WriteAllText(Path.Combine(_dir, "s.txt"), "1 0 0\n2 10 0\n3 0 10\n");
        File.WriteAllText(Path.Combine(_dir, "t.txt"), "1 100 200\n2 120 200\n3 100 220\n");
        ScProduct.ScSubKeyValueSet("Transformation", "SourceCS", Path.Combine(_dir, "s.txt"));
        ScProduct.ScSubKeyValueSet("Transformation", "DestCS", Path.Combine(_dir, "t.txt"));
        AcadHost.Run(_dir, Path.Combine(_dir, "a.dxf") + " /ld braraVia.dll /ld OSGeo.MapGuide.dll /ld " + Driver(), "Sc_Affin", "SAVEAS " + Path.Combine(_dir, "b.dxf"));
        var l = Saved<Line>("b.dxf").Single();
        Assert.Equal(new[] { 110.0, 210.0, 120.0, 200.0 }, new[] { l.StartPoint.X, l.StartPoint.Y, l.EndPoint.X, l.EndPoint.Y }.Select(v => Math.Round(v, 6)));
      }
      finally { Registry.CurrentUser.DeleteSubKeyTree(key, false); }
    }

    // A plug-in for the host that accepts the modal Sc_Affin dialog once its vectors are made (cancels it after 10 s).
    string Driver()
    {
      var p = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll", Path.Combine(AcadHost.Bin, "Autodesk.AutoCAD.dll"),
        Path.Combine(AcadHost.Bin, "braraVia.dll") }, Path.Combine(_dir, "drv.dll"));
      var r = new CSharpCodeProvider().CompileAssemblyFromSource(p, @"using System.Linq; using System.Reflection; using System.Windows.Forms; using braraVia.AutoCADMap.Transform;
public class Drv : Autodesk.AutoCAD.Runtime.IExtensionApplication {
  readonly Timer t = new Timer { Interval = 100 }; int n;
  public void Initialize() {
    var running = typeof(ScAffinTransDialog).GetField(""readvectorsrunning"", BindingFlags.NonPublic | BindingFlags.Instance);
    t.Tick += (s, e) => { foreach (var f in Application.OpenForms.OfType<ScAffinTransDialog>().ToList())
      f.DialogResult = ++n > 100 ? DialogResult.Cancel : f.Reader.Vectors.Count > 0 && !(bool)running.GetValue(f) ? DialogResult.OK : DialogResult.None; };
    t.Start(); }
  public void Terminate() { } }");
      Assert.Empty(r.Errors);
      return p.OutputAssembly;
    }

    // Point files: "id x y" per line, unsigned decimals with a dot; other lines are skipped. Pairing: by id, ids only in one
    // file are dropped, as are pairs that do not move (< 0.001) and source points at a spot already used.
    [Fact]
    public void PointFile_ReadAndPair()
    {
      string s = Path.Combine(_dir, "s.txt"), t = Path.Combine(_dir, "t.txt");
      File.WriteAllText(s, "# Passpunkte\n  1 0 0\nA_1 10.5 0\n2 -1 3\n3 1,5 2\n4 7 7\n5 7 7.0005\n6 3 3\n");
      File.WriteAllText(t, "1 1 1\nA_1 11.5 1\n4 8 8\n5 9 9\n6 3 3\n7 0 0\n");
      var a = new Points(); a.Read(s);
      var b = new Points(); b.Read(t);
      Assert.Equal(new[] { "1", "A_1", "4", "5", "6" }, a.Select(p => p.Id));
      Assert.Equal(new[] { "1", "A_1", "4" }, PointFileReader.GenerateVectors(a, b).Select(v => v.Source.Id));
    }

    // Add(x, y) takes the next id that no point in the list has yet.
    [Fact]
    public void Points_AddXY_TakesAFreeId()
    {
      var p = new Points();
      p.Add("2", 0, 0);
      p.Add(1.0, 1.0);
      Assert.Equal(new[] { "2", "3" }, p.Select(x => x.Id));
    }
  }
}
