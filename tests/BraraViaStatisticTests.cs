using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using braraVia.Analyse;
using Microsoft.CSharp;
using Xunit;

namespace Tests
{
  // The statistic palette (009 ScStatisticExtension, Statistic, StatisticPalette, StatisticSettings, StatisticOverview; 045's
  // data classes; ScStatisticObj(Def)). a.dxf: A closed 10x10 WA, B MI island in A, C line, D tree (point), E WA without
  // profile (old version), F WA of the unknown profile XYZ, G circle as WA, H W of profile P2.
  public class BraraViaStatisticTests : PlugInEnv
  {
    readonly CatalogueEnv _env = new CatalogueEnv();
    readonly string _home = Environment.GetEnvironmentVariable("HOME");

    public BraraViaStatisticTests()
    {
      // HOME (the host's HKCU: the settings, the load entry) is the test folder.
      Environment.SetEnvironmentVariable("HOME", _dir);
      var db = new Database(true, true);
      using (var tr = db.TransactionManager.StartTransaction())
      {
        Add(db, tr, Pl(true, 0, 0, 10, 0, 10, 10, 0, 10), CatalogueEnv.P1, WA);
        Add(db, tr, Pl(true, 2, 2, 4, 2, 4, 4, 2, 4), CatalogueEnv.P1, "0100010020");
        Add(db, tr, Pl(false, 0, 20, 10, 20), CatalogueEnv.P1, "0200020010");
        Add(db, tr, new DBPoint(new Point3d(50, 50, 0)), CatalogueEnv.P1, "0300020010");
        Add(db, tr, Pl(true, 20, 0, 30, 0, 30, 10, 20, 10), null, WA);
        Add(db, tr, Pl(true, 40, 0, 50, 0, 50, 10, 40, 10), "XYZ", WA);
        Add(db, tr, new Circle(new Point3d(60, 60, 0), Vector3d.ZAxis, 1), CatalogueEnv.P1, WA);
        Add(db, tr, Pl(true, 70, 0, 80, 0, 80, 10, 70, 10), CatalogueEnv.P2, WA);
        var lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
        var ly = new LayerTableRecord { Name = "NEU" }; lt.Add(ly); tr.AddNewlyCreatedDBObject(ly, true);
        tr.Commit();
      }
      db.SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
    }

    const string WA = "0100010010";

    internal static Polyline Pl(bool closed, params double[] xy)
    {
      var p = new Polyline { Closed = closed };
      for (int i = 0; i < xy.Length; i += 2) p.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
      return p;
    }

    // Appends the entity with SelraTix_OP (profile, unless null) and SelraTix_NT (code) XData; its handle.
    internal static string Add(Database db, Transaction tr, Entity e, string prof, string code)
    {
      var rat = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForWrite);
      foreach (var n in new[] { "SelraTix_OP", "SelraTix_NT" })
        if (!rat.Has(n)) { var r = new RegAppTableRecord { Name = n }; rat.Add(r); tr.AddNewlyCreatedDBObject(r, true); }
      ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(e);
      tr.AddNewlyCreatedDBObject(e, true);
      e.XData = prof == null ? new ResultBuffer(new TypedValue(1001, "SelraTix_NT"), new TypedValue(1000, code))
        : new ResultBuffer(new TypedValue(1001, "SelraTix_OP"), new TypedValue(1000, prof), new TypedValue(1001, "SelraTix_NT"), new TypedValue(1000, code));
      return e.Handle.ToString();
    }

    public override void Dispose()
    {
      Environment.SetEnvironmentVariable("HOME", _home);
      _env.Dispose();
      base.Dispose();
    }

    // Runs the host on a.dxf with braraVia and a driver plug-in: its timer answers the settings dialog (islands and polygon
    // check on, OK) and message boxes (No); DRVOV prints the overview's status and rows, DRVTXT / DRVDB click its export
    // buttons, DRVSEL selects every row of the details tab, DRVPAL prints the palette's state.
    string Host(params string[] lines)
    {
      var p = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll", Path.Combine(AcadHost.Bin, "Autodesk.AutoCAD.dll"),
        Path.Combine(AcadHost.Bin, "braraVia.dll") }, Path.Combine(_dir, "drv.dll"));
      var r = new CSharpCodeProvider().CompileAssemblyFromSource(p, @"using System; using System.Linq; using System.Reflection; using System.Windows.Forms;
using Cmd = Autodesk.AutoCAD.Runtime.CommandMethodAttribute; using P = braraVia.Forms.StatisticPalette;
public class Drv : Autodesk.AutoCAD.Runtime.IExtensionApplication {
  const BindingFlags F = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
  readonly Timer t = new Timer { Interval = 100 };
  static object V(object o, string n) { return (o as Type ?? o.GetType()).GetField(n, F).GetValue(o is Type ? null : o); }
  static object O { get { return V(typeof(P), ""_OverView""); } }
  public void Initialize() {
    t.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
      if (f is braraVia.Forms.StatisticSettings) { ((CheckBox)V(f, ""chbIslands"")).Checked = ((CheckBox)V(f, ""chbPolygon"")).Checked = true; ((Button)V(f, ""pbAccept"")).PerformClick(); f.DialogResult = DialogResult.OK; }
      else { Console.WriteLine(""box "" + V(f, ""msgbox_text"")); f.DialogResult = DialogResult.No; } };
    t.Start(); }
  public void Terminate() { }
  static void Click(string b) { O.GetType().GetMethod(b, F).Invoke(O, new object[2]); }
  [Cmd(""DRVOV"")] public static void Ov() { Console.WriteLine(((ToolStripStatusLabel)V(O, ""txtInfo"")).Text + "" / islands "" + braraVia.Analyse.Islands.ReadIslands + "", errors "" + braraVia.Analyse.Statistic.ReadErrors);
    foreach (ListViewItem i in ((ListView)V(O, ""lstOverview"")).Items) Console.WriteLine(""row "" + i.ImageKey + "" "" + string.Join(""|"", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text))); }
  [Cmd(""DRVTXT"")] public static void Txt() { Click(""pbText_Click""); }
  [Cmd(""DRVDB"")] public static void Db() { Click(""pbdBase_Click""); }
  [Cmd(""DRVSEL"")] public static void Sel() { ((Autodesk.AutoCAD.Windows.PaletteSet)V(typeof(P), ""_Palette"")).Activate(1);
    foreach (ListViewItem i in ((ListView)V(V(typeof(P), ""_Details""), ""lstObjectList"")).Items) i.Selected = true; }
  [Cmd(""DRVPAL"")] public static void Pal() { Console.WriteLine(""palette "" + P.Visible + "" "" + P.Active); } }");
      Assert.DoesNotContain(r.Errors.Cast<CompilerError>(), e => !e.IsWarning);
      return AcadHost.Run(_dir, Path.Combine(_dir, "a.dxf") + " /ld braraVia.dll /ld " + p.OutputAssembly, lines);
    }

    // ScStatistic: the settings dialog comes first (its choices are stored), then the overview has one row per profile
    // and code with the count; an unknown profile and an object without profile show as unknown.
    [Fact]
    public void ScStatistic_FromHost_SettingsThenOverviewCountsPerProfileAndCode()
    {
      string o = Host("ScStatistic", "DRVOV");
      Assert.Contains("DRVOV8 SelraTix-Objekte; 7 Objektdefinitionen / islands True, errors True\n" +
        "row Polygon 0100010010|Bebauungsplan (Muster)|Allgemeines Wohngebiet (WA)|2\nrow Polygon 0100010020|Bebauungsplan (Muster)|Mischgebiet (MI)|1\n" +
        "row Polyline 0200020010|Bebauungsplan (Muster)|Straßenbegrenzungslinie|1\nrow Point 0300020010|Bebauungsplan (Muster)|Baum zu erhalten|1\n" +
        "row Polygon 0100010010|Flächennutzungsplan (Muster)|Wohnbaufläche (W)|1\n" +
        "row Unknown 0100010010|Unbekanntes Objektprofil XYZ|*** Unbekannter Schlüssel 0100010010 ***|1\n" +
        "row Unknown 0100010010|*** Objekt aus alter SelraTix-Version ***|*** Unbekannter Schlüssel 0100010010 ***|1\n", o);
    }

    // Overview export to text: <drawing>.txt beside the drawing, a tab-separated row per definition.
    [Fact]
    public void Overview_ExportText_WritesTabbedRows()
    {
      string o = Host("ScStatistic", "DRVTXT");
      Assert.Contains("box Ich habe die Übersicht in die Datei " + Path.Combine(_dir, "a.txt") + " exportiert", o);
      string[] t = File.ReadAllLines(Path.Combine(_dir, "a.txt"));
      Assert.Equal(new[] { "Quellprofil\tCode\tTyp\tAnzahl\tBeschreibung", "Bebauungsplan (Muster)\t0100010010\tFläche\t2\tAllgemeines Wohngebiet (WA)" }, t.Skip(5).Take(2));
      Assert.Equal("Unbekanntes Objektprofil XYZ\t0100010010\t\t1\t*** Unbekannter Schlüssel 0100010010 ***", t[11]);
    }

    // A definition without a code (SelraTix_NT without a text) is exported with an empty code. Known fault: reading the
    // null code broke the text export off, and the user was told write rights were missing.
    [Fact]
    public void Overview_ExportText_DefinitionWithoutCode()
    {
      var db = new Database(false, true);
      db.DxfIn(Path.Combine(_dir, "a.dxf"), null);
      using (var tr = db.TransactionManager.StartTransaction())
      {
        Add(db, tr, Pl(true, 90, 0, 95, 0, 95, 5, 90, 5), CatalogueEnv.P1, WA);
        var e = (Entity)tr.GetObject(((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>().Last(), OpenMode.ForWrite);
        e.XData = new ResultBuffer(new TypedValue(1001, "SelraTix_NT"), new TypedValue(1070, (short)1));
        tr.Commit();
      }
      db.SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
      string o = Host("ScStatistic", "DRVTXT");
      Assert.Contains("box Ich habe die Übersicht in die Datei " + Path.Combine(_dir, "a.txt") + " exportiert", o);
      Assert.Contains(File.ReadAllLines(Path.Combine(_dir, "a.txt")), l => l.EndsWith("\t\t\t1\t*** Objekt ohne Schlüssel ***"));
    }

    // Known fault (StatisticOverview ~503): the "dBase" button passed the drawing's path as the SQLite file, which the
    // export deletes first. Now it writes <drawing>_stat_ov.sqlite beside the drawing and the drawing stays.
    [Fact]
    public void Overview_ExportDatabase_KeepsTheDrawing()
    {
      string o = Host("ScStatistic", "DRVDB");
      string db = Path.Combine(_dir, "a_stat_ov.sqlite");
      Assert.Contains("box Ich habe die Übersicht in die Datei " + db + " exportiert", o);
      Assert.StartsWith("  0\nSECTION", File.ReadAllText(Path.Combine(_dir, "a.dxf")).Replace("\r", ""));
      string err;
      Assert.Equal(8L, braraVia.ADO.SQLite.ExecuteScalar(db, "SELECT COUNT(*) FROM Summary", out err));
    }

    // ScStatisticChangeLayer: the layer dialog (the host reads its answer from the next line) gives the layer that the
    // rows selected on the details tab are moved to.
    [Fact]
    public void ScStatisticChangeLayer_MovesSelectedObjects()
    {
      Host("ScStatistic", "DRVSEL", "ScStatisticChangeLayer", "NEU", "SAVEAS " + Path.Combine(_dir, "b.dxf"));
      var db = new Database(false, true);
      db.DxfIn(Path.Combine(_dir, "b.dxf"), null);
      using (var tr = db.TransactionManager.StartTransaction())
        Assert.Equal(Enumerable.Repeat("NEU", 8), ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>()
          .Select(id => ((Entity)tr.GetObject(id, OpenMode.ForRead)).Layer));
    }

    // ScStatisticClose: the palette goes and its statistics with it; a QUIT afterwards (the document still tells the
    // palette about each command) ends without an error.
    [Fact]
    public void ScStatisticClose_ClosesThePalette()
    {
      string o = Host("ScStatistic", "DRVPAL", "ScStatisticClose", "DRVPAL");
      Assert.Contains("palette True True\n", o);
      Assert.Contains("palette False False\n", o);
      Assert.DoesNotContain("error", o);
    }

    // ScStatisticRegister / selratix_statistic_register write the plug-in's load entry (HKCU of the host: HOME is the test
    // folder), ScStatisticUnRegister / selratix_statistic_unregister remove it.
    [Fact]
    public void Register_UnRegister_LoadEntry()
    {
      string key = Path.Combine(_dir, ".mono/registry/CurrentUser/software/autodesk/autocad/r18.0/acad-8001:409/applications/braravia/values.xml");
      Host("ScStatisticRegister");
      Assert.Contains("braraVia.dll</value>", File.ReadAllText(key));
      Host("(selratix_statistic_unregister)");
      Assert.False(File.Exists(key));
      Host("(selratix_statistic_register)");
      Assert.True(File.Exists(key));
      Host("ScStatisticUnRegister");
      Assert.False(File.Exists(key));
    }

    // Counting and checking rules on a drawing analysed in this process: a definition counts its objects and goes at the
    // last Remove; the geometry is checked against the definition's topology and for size, closure and polygon errors.
    [Fact]
    public void Statistic_CountsAndChecks()
    {
      Document doc = Application.DocumentManager.Add(null);
      bool errors = Statistic.ReadErrors;
      string[] h = new string[6];
      try
      {
        using (var tr = doc.Database.TransactionManager.StartTransaction())
        {
          h[0] = Add(doc.Database, tr, Pl(false, 0, 0, 10, 0, 10, 10), CatalogueEnv.P1, WA);            // open area
          h[1] = Add(doc.Database, tr, Pl(true, 20, 0, 20.5, 0, 20.5, 0.5), CatalogueEnv.P1, WA);       // area < 1 m²
          h[2] = Add(doc.Database, tr, Pl(true, 30, 0, 40, 10, 40, 0, 30, 10), CatalogueEnv.P1, WA);    // bow tie
          h[3] = Add(doc.Database, tr, Pl(false, 0, 20, 0.5, 20), CatalogueEnv.P1, "0200020010");      // line < 1 m
          h[4] = Add(doc.Database, tr, new DBPoint(new Point3d(5, 5, 0)), CatalogueEnv.P1, "0200020010"); // point for a line
          h[5] = Add(doc.Database, tr, Pl(true, 50, 0, 60, 0), CatalogueEnv.P1, WA);                     // 2 vertices
          tr.Commit();
        }
        Statistic.ReadErrors = true;
        var st = new Statistic(doc);
        Func<string, ScStatisticObj> obj = x => st.Objects.Single(s => s.Geometry.Handle == x);
        Assert.Equal("0.00", obj(h[5]).TextArea);
        Assert.Equal(new[] { "open", "small", "small errors", "short", "topology", "2 vertices small" }, h.Select(obj).Select(s => string.Join(" ",
          new[] { s.IsOpenPolygon ? "open" : null, s.IsTwoVertexPolygon ? "2 vertices" : null, s.IsTooSmall ? "small" : null, s.IsTooShort ? "short" : null,
            s.HasPolygonErrors ? "errors" : null, s.ValidTopology ? null : "topology" }.Where(x => x != null))));
        Assert.Equal("1 Fehler", obj(h[2]).TextValidPolygon);
        Assert.Equal(new[] { 4, 2 }, st.UsedDefinitions.Select(d => d.Count));
        st.Remove(obj(h[3]).Geometry.ObjectId);
        st.Remove(obj(h[4]).Geometry.ObjectId);
        Assert.Equal(new[] { WA }, st.UsedDefinitions.Select(d => d.Code));
      }
      finally { Statistic.ReadErrors = errors; doc.CloseAndDiscard(); }
    }
  }
}
