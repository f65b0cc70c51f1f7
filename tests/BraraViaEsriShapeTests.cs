using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using Xunit;

namespace Tests
{
  // Esri shape export (032) from the host on a.dxf (temp folder), profile P1: a WA area 0..100 x 0..50 holding an MI area
  // 10..30 with UEBERL 2 (an exclusion: its island), a polyline line 0,70-40,70, a tree at 5,5 and a Line with a line code
  // (no valid polyline: left over). The files written are read back with NetTopologySuite's reader.
  public class BraraViaEsriShapeTests : PlugInEnv
  {
    readonly CatalogueEnv _env = new CatalogueEnv();

    public override void Dispose()
    {
      _env.Dispose();
      base.Dispose();
    }

    static Polyline Rect(bool cw, double x0, double y0, double x1, double y1)
    {
      var p = new Polyline { Closed = true };
      var v = new[] { new Point2d(x0, y0), new Point2d(x1, y0), new Point2d(x1, y1), new Point2d(x0, y1) };
      foreach (var pt in cw ? Enumerable.Reverse(v) : v) p.AddVertexAt(p.NumberOfVertices, pt, 0, 0, 0);
      return p;
    }

    // The drawing with both areas drawn clockwise or both counter-clockwise; the handles of the WA and MI areas.
    string[] Drawing(bool cw)
    {
      var db = new Database(true, true);
      var pl = new Polyline();
      pl.AddVertexAt(0, new Point2d(0, 70), 0, 0, 0);
      pl.AddVertexAt(1, new Point2d(40, 70), 0, 0, 0);
      var ents = new Entity[] { Rect(cw, 0, 0, 100, 50), Rect(cw, 10, 10, 30, 30), pl, new DBPoint(new Point3d(5, 5, 0)), new Line(new Point3d(0, 60, 0), new Point3d(50, 60, 0)) };
      var codes = new[] { "0100010010", "0100010020", "0200020010", "0300020010", "0200020010" };
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var rat = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForWrite);
        foreach (var n in new[] { "SelraTix_OP", "SelraTix_NT", "UEBERL" }) { var r = new RegAppTableRecord { Name = n }; rat.Add(r); tr.AddNewlyCreatedDBObject(r, true); }
        var ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
        for (int i = 0; i < ents.Length; i++)
        {
          ents[i].XData = new ResultBuffer(new TypedValue(1001, "SelraTix_OP"), new TypedValue(1000, CatalogueEnv.P1), new TypedValue(1001, "SelraTix_NT"),
            new TypedValue(1000, codes[i]), new TypedValue(1001, "UEBERL"), new TypedValue(1000, i == 1 ? "2" : "0"));
          ms.AppendEntity(ents[i]);
          tr.AddNewlyCreatedDBObject(ents[i], true);
        }
        tr.Commit();
      }
      db.SaveAs(F("a.dxf"), DwgVersion.Current);
      return ents.Take(2).Select(e => e.Handle.ToString()).ToArray();
    }

    string F(string name) => Path.Combine(_dir, name);
    string Host(params string[] lines) => AcadHost.Run(_dir, F("a.dxf") + " /ld braraVia.dll", lines);
    Feature[] Read(string name) => Shapefile.ReadAllFeatures(F(name));
    static string Values(IFeature f, params string[] names) => string.Join("|", names.Select(n => Convert.ToString(f.Attributes[n], CultureInfo.InvariantCulture)));

    const string WA = "MULTIPOLYGON (((0 0, 0 50, 100 50, 100 0, 0 0), (10 10, 30 10, 30 30, 10 30, 10 10)))";

    // Sc2Shape: areas (net area less the island, its handle), lines, symbols next to the drawing, the rest as R12 DXF.
    [Fact]
    public void Sc2Shape_FromHost_WritesAreasLinesSymbolsAndRest()
    {
      string[] h = Drawing(false);
      Assert.Contains("- " + F("a_rest.dxf"), Host("Sc2Shape", "ALL", ""));
      Feature[] areas = Read("a_flaechen.shp");
      Assert.Equal((2, WA), (areas.Length, areas[0].Geometry.AsText()));
      Assert.Equal("0100010010|Allgemeines Wohngebiet (WA)|4600|0.46|" + h[1], Values(areas[0], "SCHLUESSEL", "TYPUS", "FLAECHEM", "FLAECHEQ", "INSEL_LIST"));
      Feature line = Read("a_linien.shp").Single(), tree = Read("a_punkte.shp").Single();
      Assert.Equal(("MULTILINESTRING ((0 70, 40 70))", "Straßenbegrenzungslinie|40"), (line.Geometry.AsText(), Values(line, "TYPUS", "LAENGE")));
      Assert.Equal(("POINT (5 5)", "0300020010|Baum zu erhalten"), (tree.Geometry.AsText(), Values(tree, "SCHLUESSEL", "TYPUS")));
      string rest = File.ReadAllText(F("a_rest.dxf"));
      Assert.Equal((true, 1), (rest.Contains("AC1009"), Regex.Matches(rest, @"\n  0\r?\nLINE\r?\n").Count));
    }

    // Esri ring order: the outline drawn clockwise stays, the island drawn clockwise is turned, so it is a hole of the area.
    [Fact]
    public void Sc2Shape_RingOrientation_OuterClockwiseIslandCounterClockwise()
    {
      Drawing(true);
      Host("Sc2Shape", "ALL", "");
      var p = (Polygon)((MultiPolygon)Read("a_flaechen.shp")[0].Geometry).Geometries.Single();
      Assert.Equal((false, true), (p.Shell.IsCCW, p.Holes.Single().IsCCW));
    }

    // selratix_nutzwert_export with the documented plain lists ("A" 1) (mended: only dotted pairs were read, so it gave nil)
    // and a LISP integer value (mended: an Int16 value was skipped).
    [Fact]
    public void NutzwertExport_FromHost_DocumentedListInput()
    {
      string[] h = Drawing(false);
      string o = Host("(selratix_nutzwert_export '((\"Gebiet\" 1) (\"Anzahl\" 2) (\"GRZ\" 3)) (list (list (handent \"" + h[0] + "\") '(\"Gebiet\" \"WA\") '(\"Anzahl\" 3) '(\"GRZ\" 0.4))))");
      Assert.Contains("\"" + F("a_nutzwerte.shp") + "\"", o);
      Feature z = Read("a_nutzwerte.shp").Single();
      Assert.Equal((WA, "WA|3|0.4"), (z.Geometry.AsText(), Values(z, "GEBIET", "ANZAHL", "GRZ")));
    }

    // Field rules: names cut to 10 characters and upper case, values found whatever their case; count 1 text 255, 3 number
    // 20.8; a zone without a value leaves its field empty (nothing carried over from the zone before).
    [Fact]
    public void NutzwertExport_FieldRules()
    {
      string[] h = Drawing(false);
      Host("(selratix_nutzwert_export '((\"Nutzungsart_Text\" 1) (\"grz\" 3)) (list (list (handent \"" + h[0] + "\") '(\"nutzungsart_text\" \"WA\") '(\"GRZ\" 0.4)) (list (handent \"" + h[1] + "\") '(\"Grz\" 0.6))))");
      using (var r = Shapefile.OpenRead(F("a_nutzwerte.shp")))
        Assert.Equal("NUTZUNGSAR Character 255.0 GRZ Numeric 20.8", string.Join(" ", r.Fields.Select(f => f.Name + " " + f.FieldType + " " + f.Length + "." + f.NumericScale)));
      Assert.Equal(new[] { "WA|0.4", "|0.6" }, Read("a_nutzwerte.shp").Select(z => Values(z, "NUTZUNGSAR", "GRZ")));
    }

    // A field given by its name only ("GRZ") is left empty and the zones after it are still read. Known fault: the level
    // stayed one too high, so the next zone's object was refused and the export gave nil.
    [Fact]
    public void NutzwertExport_FieldWithoutValue()
    {
      string[] h = Drawing(false);
      Host("(selratix_nutzwert_export '((\"Gebiet\" 1) (\"GRZ\" 3)) (list (list (handent \"" + h[0] + "\") '(\"Gebiet\" \"WA\") '(\"GRZ\")) (list (handent \"" + h[1] + "\") '(\"Gebiet\" \"MI\") '(\"GRZ\" 0.6))))");
      Assert.Equal(new[] { "WA|", "MI|0.6" }, Read("a_nutzwerte.shp").Select(z => Values(z, "GEBIET", "GRZ")));
    }

    // A shape field: Modify with a type takes it; a size alone keeps the decimals; an unchanged field is not deleted.
    // Known faults: the type was dropped, the decimals reset to 0, and Delete threw on a never changed field.
    [Fact]
    public void ShapeField_ModifyTypeKeepsDecimalsAndDelete()
    {
      var f = new braraVia.EsriShape.ShapeField();
      Assert.False(f.Delete);
      f.Delete = false;
      f.Modify(braraVia.EsriShape.ShapeFieldType.shpDouble, 12, 3);
      f.Modify(14);
      Assert.Equal((braraVia.EsriShape.ShapeFieldType.shpDouble, (short)14, (short)3), (f.Type, f.Size, f.Decimal));
    }
  }
}
