using System;
using System.CodeDom.Compiler;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;
using braraVia.AutoCAD;
using braraVia.SelraTix;
using braraVia.SelraTix.XPlanGML;

namespace Tests
{
  // XPlanGML extension (004 + 047): LISP functions and commands from the host on a drawing with one XPlan area (a 10x10
  // square, P1 0100010010, BP_BaugebietsTeilFlaeche "GML_1" under 5.2) and a line, on a temp copy of the shipped
  // XPlanGML.V5.2.db.
  public class BraraViaXPlanGMLTests : PlugInEnv
  {
    readonly CatalogueEnv _env = new CatalogueEnv();
    string Db => Path.Combine(_env.Dir, "DBK", "XPlanGML.V5.2.db");
    string _area, _line, _arc;

    public BraraViaXPlanGMLTests()
    {
      var db = new Database(true, true);
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var rat = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForWrite);
        foreach (var n in new[] { "SelraTix_OP", "SelraTix_NT", "SelraTix_XP", "SelraTix_XP5.2" }) { var r = new RegAppTableRecord { Name = n }; rat.Add(r); tr.AddNewlyCreatedDBObject(r, true); }
        var ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
        var p = new Polyline { Closed = true };
        foreach (var v in new[] { new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 10), new Point2d(0, 10) }) p.AddVertexAt(p.NumberOfVertices, v, 0, 0, 0);
        p.XData = new ResultBuffer(new TypedValue(1001, "SelraTix_OP"), new TypedValue(1000, CatalogueEnv.P1), new TypedValue(1001, "SelraTix_NT"), new TypedValue(1000, "0100010010"), new TypedValue(1001, "SelraTix_XP5.2"), new TypedValue(1000, "BP"));
        var l = new Line(new Point3d(20, 0, 0), new Point3d(30, 0, 0));
        var a = new Polyline { Closed = true }; // clockwise, a half circle east of 10,10 -> 10,0
        foreach (var v in new[] { new Point2d(0, 0), new Point2d(0, 10), new Point2d(10, 10), new Point2d(10, 0) }) a.AddVertexAt(a.NumberOfVertices, v, v.X == 10 && v.Y == 10 ? -1 : 0, 0, 0);
        foreach (var e in new Entity[] { p, l, a }) { ms.AppendEntity(e); tr.AddNewlyCreatedDBObject(e, true); }
        p.CreateExtensionDictionary();
        var d = (DBDictionary)tr.GetObject(p.ExtensionDictionary, OpenMode.ForWrite);
        foreach (var n in new[] { "ScXPlanGML", "Attribs", "5.2" }) { var s = new DBDictionary(); d.SetAt(n, s); tr.AddNewlyCreatedDBObject(s, true); d = s; }
        var x = new Xrecord(); d.SetAt("BP_BaugebietsTeilFlaeche", x); tr.AddNewlyCreatedDBObject(x, true);
        x.XData = new ResultBuffer(new TypedValue(1001, "SelraTix_XP"), new TypedValue(1000, "GML_1"));
        tr.Commit();
        (_area, _line, _arc) = (p.Handle.ToString(), l.Handle.ToString(), a.Handle.ToString());
      }
      db.SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
    }

    public override void Dispose() { _env.Dispose(); base.Dispose(); }

    string Host(params string[] lines) => AcadHost.Run(_dir, Path.Combine(_dir, "a.dxf") + " /ld braraVia.dll", lines);
    string HostWith(string driver, params string[] lines) => AcadHost.Run(_dir, Path.Combine(_dir, "a.dxf") + " /ld braraVia.dll /ld " + Driver(driver), lines);

    // What the host printed for each input line (the LISP results), in order.
    static string[] Results(string o) => o.Split(new[] { "\nCommand: " }, StringSplitOptions.None).Skip(1).Select(s => s.Substring(s.IndexOf('\n') + 1).Trim()).ToArray();

    DataTable Query(string sql) { braraVia.ADO.SQLite.ClearPool(); return braraVia.ADO.SQLite.Select(Db, sql, out _); }

    // A plug-in for the host whose timer runs `tick` (C#, with f = the open form of type T, n = ticks so far) every 100 ms;
    // after 30 s every open form is cancelled.
    string Driver(string tick)
    {
      var p = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll", Path.Combine(AcadHost.Bin, "Autodesk.AutoCAD.dll"),
        Path.Combine(AcadHost.Bin, "braraVia.dll") }, Path.Combine(_dir, "drv" + Guid.NewGuid().ToString("N") + ".dll"));
      var r = new CSharpCodeProvider().CompileAssemblyFromSource(p, @"using System.Linq; using System.Reflection; using System.Windows.Forms;
using braraVia.SelraTix; using braraVia.SelraTix.XPlanGML;
public class Drv : Autodesk.AutoCAD.Runtime.IExtensionApplication {
  readonly Timer t = new Timer { Interval = 100 }; int n, step;
  static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
  public void Initialize() {
    t.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (++n > 300) f.DialogResult = DialogResult.Cancel; else { " + tick + @" } };
    t.Start(); }
  public void Terminate() { } }");
      Assert.Empty(r.Errors.Cast<CompilerError>().Where(e => !e.IsWarning));
      return p.OutputAssembly;
    }

    // ScXPlanGMLRegister / ScXPlanGMLUnRegister: the load entry of braraVia.dll under HKCU.
    [Fact]
    public void Register_UnRegister()
    {
      string key = AcadApp.AcadKey + "\\Applications\\braraVia";
      try
      {
        Host("ScXPlanGMLRegister");
        using (var k = Registry.CurrentUser.OpenSubKey(key))
          Assert.EndsWith("braraVia.dll", (string)k.GetValue("LOADER"));
        Host("ScXPlanGMLUnRegister");
        Assert.Null(Registry.CurrentUser.OpenSubKey(key));
      }
      finally { Registry.CurrentUser.DeleteSubKeyTree(key, false); }
    }

    // ScXPlanExportTable: the public green (P1 0300010010) is linked to the case "Mischgebiet" by double click, the links are
    // exported as XML. Known fault: the export row was looked up by profile and plan only, so the link overwrote the case of
    // another code's row (0100010010 -> case 1).
    [Fact]
    public void ExportTable_LinksCodeAndExportsXml()
    {
      string xml = Path.Combine(_dir, "links.xml");
      HostWith(@"var d = f as braraVia.SelraTix.XPlanGML.Forms.ExportTableDialog; if (d == null) continue;
        var codes = F<ListView>(d, ""lstCodes""); var cases = F<ListView>(d, ""lstCases"");
        if (step == 0) { F<braraVia.Controls.ObjectProfilesCombobox>(d, ""cbbProfiles"").SelectProfile(""" + CatalogueEnv.P1 + @"""); step = 1; }
        else if (step == 1 && cases.Items.Count > 1 && codes.Items.Cast<ListViewItem>().Any(i => i.Text == ""0300010010"")) {
          codes.Items.Cast<ListViewItem>().First(i => i.Text == ""0300010010"").Selected = true; cases.Items[1].Selected = true;
          d.GetType().GetMethod(""OnCaseDblClicked"", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d, new object[] { null, null });
          d.Version.ExportFromExportTable(@""" + xml + @""", null); d.DialogResult = DialogResult.OK; }", "ScXPlanExportTable");
      Assert.Equal("0100010010|1 0300010010|2", string.Join(" ", Query("select SC_CODE, CASE_ID from CONV_EXPORT where SC_PROF = '" + CatalogueEnv.P1 + "' and SC_CODE in ('0100010010', '0300010010')").Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1])));
      Assert.Contains("code=\"0300010010\" text=\"\" case=\"2\" feature=\"BP_BaugebietsTeilFlaeche\" desc=\"Mischgebiet\"", File.ReadAllText(xml));
    }

    // Copying the links to another profile reports the count. Known fault: the message named the import table.
    [Fact]
    public void CopyToProfile_MessageNamesTargetProfile()
    {
      using (var b = new Boxes())
      using (var d = new braraVia.SelraTix.XPlanGML.Forms.ExportTableDialog())
      {
        typeof(braraVia.SelraTix.XPlanGML.Forms.ExportTableDialog).GetMethod("OnCopyToObjectProfileCompleted", BindingFlags.NonPublic | BindingFlags.Instance)
          .Invoke(d, new object[] { null, new System.ComponentModel.RunWorkerCompletedEventArgs(new object[] { 3, ObjectProfiles.Installed[CatalogueEnv.P2] }, null, false) });
        Assert.Equal("Zuordnungen kopieren|Ich habe 3 Zuordnungen in das Zielprofil übernommen, " + ScProduct.ScUserName + "!", b.Seen.Single());
      }
    }

    // Import of the XML links: a link of a case unknown in the version is reported and left out, a known one replaces the
    // case of the code's row in that plan (one row per code and plan) or adds a row.
    [Fact]
    public void ImportToExportTable_UpsertsKnownCasesReportsOthers()
    {
      string xml = Path.Combine(_dir, "links.xml");
      File.WriteAllText(xml, "<XPlanExportAssigns version=\"5.2\"><Assign prof=\"" + CatalogueEnv.P1 + "\" code=\"0100010010\" text=\"WA\" case=\"2\" feature=\"BP_BaugebietsTeilFlaeche\" />" +
        "<Assign prof=\"" + CatalogueEnv.P1 + "\" code=\"0300010010\" case=\"9\" feature=\"BP_GruenFlaeche\" /></XPlanExportAssigns>");
      var v = SchemaVersion.Get(5.2);
      string err = "";
      ErrorEventHandler h = (s, e) => err += e.GetException().Message;
      v.ErrorOccured += h;
      try { Assert.Equal(new[] { 1 }, v.ImportToExportTable(xml).Select(x => x.Id)); }
      finally { v.ErrorOccured -= h; }
      Assert.Contains("Fall 9 (BP_GruenFlaeche)", err);
      Assert.Equal("1|WA|2", string.Join("|", Query("select ID, SC_TEXT, CASE_ID from CONV_EXPORT where SC_CODE = '0100010010' and SC_PROF = '" + CatalogueEnv.P1 + "'").Rows[0].ItemArray));
    }

    // xplangml_import_table / ScXPlanImportTable: the dialog shows the import tables of the version; the chosen one is returned.
    [Fact]
    public void ImportTable_ReturnsChosenSchema()
    {
      string o = HostWith(@"var d = f as braraVia.SelraTix.XPlanGML.Forms.ImportTableDialog; if (d != null && F<ListView>(d, ""lstRelations"").Items.Count == 3) d.DialogResult = DialogResult.OK;",
        "(xplangml_import_table 5.2 1)");
      Assert.Equal("((\"DESC\" . \"SelraTix-Codes der Muster-Profile beim Einlesen von XPlanGML-Dateien\") (\"ID\" . 1) (\"NAME\" . \"Standard\"))", Results(o)[0]);
    }

    // An unknown version has no schema database: the import table dialog finds none, and the data folder stays as it was, so
    // the next session still works with 5.2. Known fault: reading created an empty XPlanGML.V9.9.db, the newest version from then on.
    [Fact]
    public void ImportTable_UnknownVersion_CreatesNoDatabase()
    {
      HostWith(@"if (f is braraVia.SelraTix.XPlanGML.Forms.ImportTableDialog) f.DialogResult = DialogResult.Cancel;", "(xplangml_import_table 9.9 1)");
      Assert.False(File.Exists(Path.Combine(_env.Dir, "DBK", "XPlanGML.V9.9.db")));
      Assert.StartsWith("((<Entity name: " + _area.ToLower() + ">", Results(Host("(xplangml_getobjects)"))[0]);
    }

    // ScXPlanImportCities reads "AGS;RS;Gemeinde;Ortsteil" lines (the header is skipped); xplangml_selectcity returns the city
    // chosen in the filtered list.
    [Fact]
    public void ImportCities_ThenSelectCity()
    {
      string csv = Path.Combine(_dir, "c.csv");
      File.WriteAllText(csv, "AGS;RS;Gemeinde;Ortsteil\n09162000;091620000000;München;Schwabing\n05315000;053150000000;Köln;\n");
      string o = HostWith(@"var d = f as braraVia.SelraTix.XPlanGML.City.CityItemSelectionDialog; if (d == null) continue;
        F<TextBox>(d, ""txtFilter"").Text = ""köln""; if (F<ListBox>(d, ""lstCities"").Items.Count == 1) d.DialogResult = DialogResult.OK;",
        "ScXPlanImportCities " + csv, "(xplangml_selectcity)");
      Assert.Contains("2 Gemeinden eingelesen.", o);
      Assert.Equal("((\"ags\" . \"05315000\") (\"gemeindeName\" . \"Köln\") (\"ortsteilName\" . \"\") (\"rs\" . \"053150000000\"))", Results(o)[1]);
    }

    // xplangml_getobjects: the XPlan objects of the drawing's version; a class name finds its subclasses too, unless T is
    // given. Fault mended: the T flag was passed to OfType as "exact" the wrong way round.
    [Fact]
    public void GetObjects_FiltersByClassAndSubclasses()
    {
      string hit = "((<Entity name: " + _area.ToLower() + ">";
      var r = Results(Host("(xplangml_getobjects)", "(xplangml_getobjects \"XP_Objekt\")", "(xplangml_getobjects 5.2 \"XP_Objekt\" T)", "(xplangml_getobjects 5.2 21 T)"));
      Assert.StartsWith(hit, r[0]);
      Assert.EndsWith("\"GML_1\" \"BP_BaugebietsTeilFlaeche\" 21))", r[0]);
      Assert.Equal(new[] { r[0], "nil", r[0] }, r.Skip(1).Take(3));
    }

    // xplangml_data_getcase / xplangml_data_reset: the catalogue data and the case the code is linked to in the export table.
    [Fact]
    public void DataGetCase_AndReset()
    {
      var r = Results(Host("(xplangml_data_getcase (handent \"" + _area + "\"))", "(xplangml_data_getcase \"" + CatalogueEnv.P1 + "\" \"0200020010\" 5.2)",
        "(xplangml_data_getcase \"" + CatalogueEnv.P1 + "\" \"0200020010\" 4.1)", "(xplangml_data_reset)"));
      Assert.Equal("((\"PROF\" . \"" + CatalogueEnv.P1 + "\") (\"CODE\" . \"0100010010\") (\"VALID\" . 1) (\"FLAECHE\" . 1) (\"MITSYMB\" . 0) (\"CASE_ID\" . 1))", r[0]);
      Assert.EndsWith("(\"VALID\" . 1) (\"FLAECHE\" . 2) (\"MITSYMB\" . 0) (\"CASE_ID\" . 4))", r[1]);
      Assert.Equal(new[] { "nil", "nil" }, r.Skip(2).Take(2));
    }

    // xplangml_file_info: file name, version from the namespace, plan type and plan attributes (repeated ones joined).
    [Fact]
    public void FileInfo_ReadsVersionPlanAndAttributes()
    {
      string gml = Path.Combine(_dir, "p.gml");
      File.WriteAllText(gml, "<xplan:XPlanAuszug xmlns:xplan=\"http://www.xplanung.de/xplangml/5/2\" xmlns:gml=\"http://www.opengis.net/gml/3.2\">" +
        "<gml:featureMember><xplan:BP_Plan gml:id=\"P\"><xplan:name>Muster</xplan:name><xplan:nummer>1</xplan:nummer><xplan:nummer>2</xplan:nummer><xplan:leer/></xplan:BP_Plan></gml:featureMember></xplan:XPlanAuszug>");
      File.WriteAllText(Path.Combine(_dir, "x.xml"), "<a/>");
      var r = Results(Host("(xplangml_file_info \"" + gml + "\")", "(xplangml_file_info \"" + Path.Combine(_dir, "x.xml") + "\")"));
      Assert.Equal("(\"" + gml + "\" 5.2 \"BP_Plan\" ((\"name\" . \"Muster\") (\"nummer\" . \"1; 2\")))", r[0]);
      Assert.Equal("\"Datei ist kein XPlanAuszug!\"", r[1]);
    }

    // xplangml_geom_asgml: the closed polyline with type 1 as polygon in a MultiSurface (exterior ring closed, srsName), the line as LineString,
    // a point as gml:Point; coordinates with 3 decimals; a posList's count is its number of positions. A ring with arcs is a
    // gml:Ring of a Curve (LineStringSegment / ArcString start, mid, end), the exterior made counterclockwise. A plain text
    // argument is the gml:id.
    [Fact]
    public void GeomAsGml_WritesPolygonLineAndPoint()
    {
      var r = Results(Host("(xplangml_geom_asgml (handent \"" + _area + "\") 1 \"EPSG:25832\")", "(xplangml_geom_asgml (handent \"" + _line + "\"))", "(xplangml_geom_asgml '(5.0 6.5))",
        "(xplangml_geom_asgml (handent \"" + _arc + "\") 1)", "(xplangml_geom_asgml '(5.0 6.5) \"P_1\")"));
      Assert.Matches("^\"  <gml:MultiSurface srsName=..EPSG:25832.. gml:id=..GML_[-0-9a-f]+..> *<gml:surfaceMember> *<gml:Polygon .*<gml:exterior> *<gml:LinearRing> *<gml:posList srsDimension=..2.. count=..5..>0.000 0.000 10.000 0.000 10.000 10.000 0.000 10.000 0.000 0.000</gml:posList>", r[0].Replace("\\n", ""));
      Assert.Contains("<gml:LineString gml:id=", r[1]);
      Assert.Contains("count=\\\"2\\\">20.000 0.000 30.000 0.000</gml:posList>", r[1]);
      Assert.Contains("<gml:pos srsDimension=\\\"2\\\">5.000 6.500</gml:pos>", r[2]);
      Assert.Contains("<gml:Point gml:id=\\\"P_1\\\">", r[4]);
      Assert.Matches("<gml:exterior> *<gml:Ring> *<gml:curveMember> *<gml:Curve .*<gml:segments> *<gml:LineStringSegment interpolation=..linear..> *<gml:posList [^>]*>0.000 0.000 10.000 0.000<.*" +
        "<gml:ArcString interpolation=..circularArc3Points..> *<gml:posList [^>]*>10.000 0.000 15.000 5.000 10.000 10.000<", r[3].Replace("\\n", ""));
    }

    // xplangml_geom_asgml with several curves (not as areas): one gml:MultiCurve, a curveMember with its own id per curve. Known
    // fault: only the first curve was returned.
    [Fact]
    public void GeomAsGml_SeveralCurvesAsMultiCurve()
    {
      var rs = Results(Host("(xplangml_geom_asgml (handent \"" + _line + "\") (handent \"" + _area + "\"))",
        "(xplangml_geom_fromgml (xplangml_geom_asgml (handent \"" + _line + "\") (handent \"" + _area + "\")))"));
      var r = rs[0].Replace("\\n", "");
      Assert.Matches("^\"  <gml:MultiCurve gml:id=..GML_[-0-9a-f]+..> *<gml:curveMember> *<gml:LineString gml:id=..GML_[-0-9a-f]+..> *<!--Zeichnungselement " + _line + "--> *<gml:posList [^>]*>20.000 0.000 30.000 0.000<.*" +
        "<gml:curveMember> *<gml:LineString gml:id=..GML_[-0-9a-f]+..> *<!--Zeichnungselement " + _area + "--> *<gml:posList [^>]*count=..5..>0.000 0.000 10.000 0.000 10.000 10.000 0.000 10.000 0.000 0.000<", r);
      Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(r, "gml:id=..(GML_[-0-9a-f]+)").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).Distinct().Count());
      // read back: the two members come apart again as two lines
      Assert.Equal("(2 (((10 . (20.0 0.0 0.0)) (42 . 0.0)) ((10 . (30.0 0.0 0.0)) (42 . 0.0))) (((10 . (0.0 0.0 0.0)) (42 . 0.0)) ((10 . (10.0 0.0 0.0)) (42 . 0.0)) ((10 . (10.0 10.0 0.0)) (42 . 0.0)) ((10 . (0.0 10.0 0.0)) (42 . 0.0)) ((10 . (0.0 0.0 0.0)) (42 . 0.0))))", rs[1]);
    }

    // xplangml_geom_fromgml: the type and the vertices (point, bulge) of each curve, a closed one repeating its start; a point
    // as its position; with T the geometry is drawn. Known fault checked: lines are read as GeometryType.Line, which is the
    // same value as Polyline, so their coordinates are returned.
    [Fact]
    public void GeomFromGml_ReturnsCoordinatesOrDraws()
    {
      var r = Results(Host("(xplangml_geom_fromgml \"<gml:LineString><gml:posList>0 0 10 0</gml:posList></gml:LineString>\")",
        "(xplangml_geom_fromgml \"<gml:Polygon><gml:exterior><gml:LinearRing><gml:posList>0 0 5 0 5 5 0 0</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon>\")",
        "(xplangml_geom_fromgml \"<gml:Point><gml:pos>3 4</gml:pos></gml:Point>\" T)", "(xplangml_geom_fromgml \"<gml:Foo/>\")"));
      Assert.Equal("(2 (((10 . (0.0 0.0 0.0)) (42 . 0.0)) ((10 . (10.0 0.0 0.0)) (42 . 0.0))))", r[0]);
      Assert.Equal("(1 (((10 . (0.0 0.0 0.0)) (42 . 0.0)) ((10 . (5.0 0.0 0.0)) (42 . 0.0)) ((10 . (5.0 5.0 0.0)) (42 . 0.0)) ((10 . (0.0 0.0 0.0)) (42 . 0.0))))", r[1]);
      Assert.Matches("^\\(<Entity name: [0-9a-f]+>\\)$", r[2]);
      Assert.Equal("nil", r[3]);
    }

    // GML read rules: an arc string of 5 points gives 2 arcs; curve segments that do not meet split the line into parts;
    // srsDimension 3 reads x y z; a value count that does not fit the dimension throws; a value in exponent notation is one number.
    [Fact]
    public void GmlReader_ArcsGapsDimensions()
    {
      var t = typeof(SchemaVersion).Assembly.GetType("braraVia.SelraTix.XPlanGML.GMLReader");
      Func<string, object> read = s => { try { return Activator.CreateInstance(t, s); } catch (TargetInvocationException e) { return e.InnerException; } };
      Func<object, string, object> p = (o, n) => t.GetProperty(n).GetValue(o);
      var arcs = read("<gml:Curve><gml:segments><gml:ArcString><gml:posList>0 0 1 1 2 0 3 -1 4 0</gml:posList></gml:ArcString>" +
        "<gml:LineStringSegment><gml:posList>10 0 11 0</gml:posList></gml:LineStringSegment></gml:segments></gml:Curve>");
      var parts = ((System.Collections.Generic.IEnumerable<PlineSegmentCollection>)p(arcs, "Curves")).ToList();
      Assert.Equal((true, 2), ((bool)p(arcs, "IsValid"), parts.Count));
      Assert.Equal(new[] { true, true }, parts[0].Select(s => s.IsArc));
      var pos = read("<gml:LineString><gml:posList srsDimension=\"3\">0 0 1 2 0 3</gml:posList></gml:LineString>");
      Assert.Equal(3.0, ((System.Collections.Generic.IEnumerable<PlineSegmentCollection>)p(pos, "Curves")).First().End.Z);
      Assert.IsType<Exception>(read("<gml:LineString><gml:posList srsDimension=\"3\">0 0 1 2</gml:posList></gml:LineString>"));
      var sci = ((System.Collections.Generic.IEnumerable<PlineSegmentCollection>)p(read("<gml:LineString><gml:posList>0 0 2.5E+1 1e-1</gml:posList></gml:LineString>"), "Curves")).First();
      Assert.Equal((25.0, 0.1), (sci.End.X, sci.End.Y));
    }

    // XEntities of a drawing read from file (not the active one): its XPlan objects. Known fault: the objects were selected
    // in the active drawing.
    [Fact]
    public void XEntities_OfAnotherDrawing()
    {
      var db = new Database(false, true);
      db.DxfIn(Path.Combine(_dir, "a.dxf"), null);
      Assert.Equal(new[] { "BP_BaugebietsTeilFlaeche" }, XEntities.Create(db, SchemaVersion.Get(5.2)).Select(e => e.FeatureClassName));
    }

    // XEntities of the records stored in the named objects dictionary (ScXPlanGML/Attribs/<release>/<class>/<record>): one per
    // record, which is its object. Known fault: every record's object was the release dictionary.
    [Fact]
    public void XEntities_StoredRecordsPointToTheirRecord()
    {
      var db = new Database(true, true);
      var recs = new System.Collections.Generic.List<ObjectId>();
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var d = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
        foreach (var n in new[] { "ScXPlanGML", "Attribs", "5.2", "BP_Plan" }) { var s = new DBDictionary(); d.SetAt(n, s); tr.AddNewlyCreatedDBObject(s, true); d = s; }
        foreach (var k in new[] { "A", "B" }) { var x = new Xrecord(); recs.Add(d.SetAt(k, x)); tr.AddNewlyCreatedDBObject(x, true); }
        tr.Commit();
      }
      var es = XEntities.Create(db, SchemaVersion.Get(5.2));
      Assert.Equal(recs, es.Select(e => e.ObjectId));
      Assert.Equal(recs, es.Select(e => e.Attributes));
    }

    // xplangml_schema_list: each XPlanGML.V*.db of the database folder with its version and plans. Mended: the file pattern
    // "XPlanGML.v*.db" missed the shipped "XPlanGML.V5.2.db" on a case-sensitive file system.
    [Fact]
    public void SchemaList_ListsDatabasesAndPlans()
    {
      Assert.Equal("((\"" + Db + "\" 5.2 (((\"ID\" . 1) (\"PLAN_NAME\" . \"Flächennutzungsplan\") (\"PLAN_OBJID\" . 10)) ((\"ID\" . 2) (\"PLAN_NAME\" . \"Bebauungsplan\") (\"PLAN_OBJID\" . 20)))))",
        Results(Host("(xplangml_schema_list)"))[0]);
    }

    // xplangml_import_getcase: the case of a feature type with these attribute values (the ns: prefix is dropped), with the
    // code the import table gives it; an unknown combination becomes a new case, found again on the next call.
    [Fact]
    public void ImportGetCase_FindsOrCreatesCase()
    {
      var r = Results(Host("(xplangml_import_getcase 5.2 1 \"BP_BaugebietsTeilFlaeche\" 1 ((\"xplan:besondereArtDerBaulNutzung\" . \"1400\") (\"GRZ\" . \"0.4\")))",
        "(xplangml_import_getcase 5.2 1 \"BP_BaugebietsTeilFlaeche\" 1 ((\"GRZ\" . \"0.6\")))", "(xplangml_import_getcase 5.2 1 \"BP_BaugebietsTeilFlaeche\" 1 ((\"GRZ\" . \"0.6\")))"));
      Assert.Equal("((\"CASE_DESC\" . \"Baugebietsteilfläche\") (\"CASE_ID\" . 1) (\"CODE\" . \"0100010010\") (\"ID\" . 1) (\"OBJ_NAME\" . \"BP_BaugebietsTeilFlaeche\") (\"OBJ_TOPOL\" . 1) (\"PROF\" . \"" + CatalogueEnv.P1 + "\") (\"SCHEMA_ID\" . 1) (\"SCHEMA_NAME\" . \"Standard\"))", r[0]);
      Assert.StartsWith("((\"CASE_DESC\" . \"BP_BaugebietsTeilFlaeche (GRZ=0.6)\") (\"CASE_ID\" . 6) (\"ID\" . 0)", r[1]);
      Assert.Equal(r[1], r[2]);
    }

    // The drawing's XPlan settings (ScDbGlobals/Global: XPLAN_ID, XPLAN_ART, XPLAN_VER): defaults on a new drawing (auto
    // assignment on), written and read back.
    [Fact]
    public void Settings_WriteAndReadDrawingGlobals()
    {
      var db = new Database(true, true);
      var s = braraVia.SelraTix.XPlanGML.Settings.FromDrawing(db);
      Assert.Equal((true, PlanType.BPlan, 5.2), (s.AutoAssign, s.PlanType, s.Version.Release));
      Assert.True(s.Write(db));
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
        var g = ExtDic.GetOrCreateDictionary(tr, ExtDic.GetOrCreateDictionary(tr, nod, "ScDbGlobals"), "Global");
        Assert.Equal((short)2, ExtDic.GetFirstValue(tr, g, "XPLAN_ART"));
        Assert.Equal((short)1, ExtDic.GetFirstValue(tr, g, "XPLAN_ID"));
        ExtDic.SetFirstValue(tr, g, "XPLAN_ART", (short)1);
        ExtDic.SetFirstValue(tr, g, "XPLAN_ID", (short)0);
        tr.Commit();
      }
      s = braraVia.SelraTix.XPlanGML.Settings.FromDrawing(db);
      Assert.Equal((false, PlanType.FPlan), (s.AutoAssign, s.PlanType));
    }
  }
}
