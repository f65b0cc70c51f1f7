using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.Win32;
using Xunit;
using braraVia.Analyse;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix;
using SQLite = braraVia.ADO.SQLite;

namespace Tests
{
  // Analyse (017): net area of a SelraTix polygon less its islands, the quantity report, the summary / overlap / urban
  // measure exports; 036's Buildings, Filter. The drawing plan.dxf (temp folder): outline O "WA" 100x50 (INSEL_KENN set
  // to 1 in the test's catalogue copy) holding islands I1 400 (UEBERL 0) with I2 25 nested in it, I3 200 (UEBERL 2:
  // exclusion), I4 100 (no UEBERL); a line code as polyline and as Line, a tree point, an unknown code.
  public class BraraViaAnalyseTests : IDisposable
  {
    readonly CatalogueEnv _env = new CatalogueEnv();
    readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bvana-" + Guid.NewGuid().ToString("N"))).FullName;
    readonly Document _doc;
    readonly ObjectId O, I1, I2, I3, I4, Tree;

    public BraraViaAnalyseTests()
    {
      SQLite.Execute(Path.Combine(_env.Dir, "DBK", "SCObjects.db"), "update OBJEKTE set INSEL_KENN='1' where CODE_NR='0100010010'", out _);
      ObjectProfiles.Activate(CatalogueEnv.P1);
      Document d = Application.DocumentManager.Add(null);
      d.Database.DxfOut(Path.Combine(_dir, "plan.dxf"), 8, DwgVersion.AC1009);
      d.CloseAndDiscard();
      _doc = Application.DocumentManager.Open(Path.Combine(_dir, "plan.dxf"));
      O = Add(Rect(0, 0, 100, 50), "SelraTix_OP", CatalogueEnv.P1, "SelraTix_NT", "0100010010");
      I1 = Add(Rect(10, 10, 30, 30), "SelraTix_NT", "0200010010", "UEBERL", "0");
      I2 = Add(Rect(15, 15, 20, 20), "SelraTix_NT", "0100010020", "UEBERL", "0");
      I3 = Add(Rect(50, 10, 70, 20), "SelraTix_NT", "0300010010", "UEBERL", "2");
      I4 = Add(Rect(80, 10, 90, 20), "SelraTix_NT", "0100010020");
      Polyline pl = new Polyline();
      pl.AddVertexAt(0, new Point2d(0, 70), 0, 0, 0);
      pl.AddVertexAt(1, new Point2d(40, 70), 0, 0, 0);
      Add(pl, "SelraTix_NT", "0200020010");
      Add(new Line(new Point3d(0, 60, 0), new Point3d(50, 60, 0)), "SelraTix_NT", "0200020010");
      Tree = Add(new DBPoint(new Point3d(5, 5, 0)), "SelraTix_NT", "0300020010");
      Add(Rect(200, 0, 210, 10), "SelraTix_NT", "0999999999");
    }

    public void Dispose()
    {
      _doc.CloseAndDiscard();
      _env.Dispose();
      Directory.Delete(_dir, true);
    }

    static Polyline Rect(double x0, double y0, double x1, double y1)
    {
      Polyline p = new Polyline { Closed = true };
      foreach (var v in new[] { new Point2d(x0, y0), new Point2d(x1, y0), new Point2d(x1, y1), new Point2d(x0, y1) }) p.AddVertexAt(p.NumberOfVertices, v, 0, 0, 0);
      return p;
    }

    ObjectId Add(Entity e, params string[] appValue) => BraraViaScObjTests.Add(_doc, e, appValue);

    T In<T>(Func<Transaction, T> f)
    {
      T r = default(T);
      TransactionHelper.RunIn(_doc.Database, tr => r = f(tr));
      return r;
    }

    // The job: 5000 less I1 (400, I2 nested in it is dropped) and I3 (200, also an exclusion) by window, offset outline and
    // fence; I4 without UEBERL is no island of an INSEL_KENN 1 outline. The drawing's own settings (none: offset) give the same.
    [Fact]
    public void Islands_NetArea_LessIslandsByEachMethod()
    {
      foreach (IslandSettingsType m in Enum.GetValues(typeof(IslandSettingsType)))
      {
        IslandData d = In(tr => Islands.Get((Curve)tr.GetObject(O, OpenMode.ForRead), new IslandSettings { Method = m }));
        Assert.Equal((4400d, 2, 1, true), (d.Area, d.Islands.Count, d.Exclude.Count, d.ValidData));
        Assert.Equal(new[] { I1, I3 }, d.Islands.Cast<ObjectId>().OrderBy(i => i.Handle.Value));
      }
      Assert.Equal(4400d, In(tr => Islands.GetArea((Curve)tr.GetObject(O, OpenMode.ForRead))));
    }

    // Fence: an island candidate crossing the outline (95..105 x 20..30) is no island. Known fault: the outline's own
    // points were tested instead of the candidate's, so every fence hit was taken and its area subtracted.
    [Fact]
    public void Islands_Fence_CrossingObjectIsNoIsland()
    {
      Add(Rect(95, 20, 105, 30), "SelraTix_NT", "0200010010", "UEBERL", "0");
      IslandData d = In(tr => Islands.Get((Curve)tr.GetObject(O, OpenMode.ForRead), new IslandSettings { Method = IslandSettingsType.UsingFence }));
      Assert.Equal((4400d, 2), (d.Area, d.Islands.Count));
    }

    // Mended rule: GetOvlType gave 0 (plain island) for a missing, empty or longer UEBERL text; -1 (default island) is meant.
    [Fact]
    public void Islands_OverlayType_UnsetIsDefaultIsland()
    {
      ObjectId bad = Add(Rect(1, 1, 2, 2), "UEBERL", "12");
      Assert.Equal(new[] { -1, -1, 0, 2 }, In(tr => new[] { I4, bad, I1, I3 }.Select(i => ScObj.GetOvlType((Entity)tr.GetObject(i, OpenMode.ForRead))).ToArray()));
      Assert.Equal(-1, In(tr => Islands.IsIslandOf(CatalogueEnv.P1, "0100010010", 5000, 1, (Curve)tr.GetObject(I4, OpenMode.ForRead))));
    }

    // The island on/off setting: the user's ScAnalysis value ScStatisticAnalyseIslands.
    [Fact]
    public void Islands_ReadIslandsSetting_StoredPerUser()
    {
      string key = Path.Combine(ScProduct.ScProductReg, "ScAnalysis");
      bool had = Registry.CurrentUser.OpenSubKey(key) != null;
      try
      {
        Islands.ReadIslands = false;
        Assert.Equal((0, false), (Islands.ReadIslandsGet(), Islands.ReadIslands));
        Assert.Equal(1, Islands.ReadIslandsSet(true));
        Assert.Equal((1, true), (Islands.ReadIslandsGet(), Islands.ReadIslands));
      }
      finally { if (!had) Registry.CurrentUser.DeleteSubKeyTree(key, false); }
    }

    // The island settings dialog edits the settings it is given: method, and the arc angle typed with a dot.
    [Fact]
    public void IslandSettingsDialog_EditsGivenSettings()
    {
      var s = new IslandSettings();
      using (new Boxes(other: f =>
      {
        ((ComboBox)f.Controls.Find("cbbMethod", true)[0]).SelectedItem = IslandSettingsType.UsingFence;
        Control edt = f.Controls.Find("edtArcSeg", true)[0], ok = f.Controls.Find("pbAccept", true)[0];
        edt.Focus();
        edt.Text = "7.5";
        ok.Focus();
        ((Button)ok).PerformClick();
      }))
        Assert.Equal(DialogResult.OK, new IslandSettingsDialog(s).ShowDialog());
      Assert.Equal((IslandSettingsType.UsingFence, 7.5, 0.05), (s.Method, s.AngleForSegmentation, s.Offset));
    }

    // OK with one box unreadable ("x" as offset, a valid angle) does not close the dialog. Known fault: only both boxes
    // unreadable kept it open.
    [Fact]
    public void IslandSettingsDialog_OkRefusedWhileOneBoxUnreadable()
    {
      var s = new IslandSettings();
      int ticks = 0;
      using (new Boxes(other: f =>
      {
        if (ticks++ > 0) { f.DialogResult = DialogResult.Cancel; return; }
        Control num = f.Controls.Find("edtNumber", true)[0], arc = f.Controls.Find("edtArcSeg", true)[0], ok = f.Controls.Find("pbAccept", true)[0];
        num.Focus();
        num.Text = "x";
        arc.Focus();
        arc.Text = "7.5";
        f.Controls.Find("cbbMethod", true)[0].Focus();
        ok.Focus();
        ((Button)ok).PerformClick();
      }))
        Assert.Equal(DialogResult.Cancel, new IslandSettingsDialog(s).ShowDialog());
    }

    // The quantity report of model space: valid and invalid objects by kind, net areas (here I4 counts: an unset overlay
    // subtracts from islands), map data rows, island markers (the polygon and a marked copy of each island, renumbered on
    // a second run) and the invalid objects written as DXF.
    [Fact]
    public void QuantityReport_AnalysesModelSpace()
    {
      QuantityReport rep = QuantityReports.GetOrCreate(_doc);
      rep.Analyse();
      Assert.Equal((7, 2, 5, 1, 1), (rep.ValidObjects.Count, rep.InvalidObjects.Count, rep.ValidPolygons.Count, rep.ValidPolylines.Count, rep.ValidSymbols.Count));
      QuantityReportGeometry o = rep.GetObject(O);
      Assert.Equal((5000d, 4300d, 3), (o.AreaByGeometry, o.AreaByIslands, o.Islands.Count));
      Assert.Equal(new[] { "SCNT_FLAECHEN", "SCNT_MARKIERUNGEN", "SCNT_SYMBOLE" }, rep.ValidObjects.AsMapData().Select(r => r.Table).Distinct().OrderBy(t => t));
      rep.GetIslands();
      Assert.Equal(3, rep.GetIslands().Count);
      Assert.Equal(4, _doc.Editor.SelectAll(new Autodesk.AutoCAD.EditorInput.SelectionFilter(new[] { new TypedValue(-3), new TypedValue(1001, "AcMap_E615D161-C9D7-11d3-839F-0060B0FB6B57") })).Value.Count);
      Assert.Equal(Path.Combine(_dir, "invalid.dxf"), rep.WriteDXF(Path.Combine(_dir, "invalid.dwg")));
      var db = new Database(false, true);
      db.DxfIn(Path.Combine(_dir, "invalid.dxf"), null);
      using (Transaction tr = db.TransactionManager.StartTransaction())
        Assert.Equal(2, ((BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForRead)).Cast<ObjectId>().Count());
    }

    // (selratix_scanalyse_report_validpolygons): a record per polygon, the outline's ISL listing its islands.
    // Known fault: the islands (ObjectIds, no IEnumerable<object>) came back as ("ISL" . nil).
    [Fact]
    public void QuantityReport_Lisp_ValidPolygonsListTheOutlinesIslands()
    {
      QuantityReports.GetOrCreate(_doc).Analyse();
      var tv = ((ResultBuffer)braraVia.ScFunctions.LispScAnalyseReportValidPolygons(null)).AsArray();
      int isl = Array.FindLastIndex(tv, Array.FindIndex(tv, v => O.Equals(v.Value)), v => "ISL".Equals(v.Value));
      Assert.Equal(new[] { I1, I3, I4 }, tv.Skip(isl + 1).TakeWhile(v => v.Value is ObjectId).Select(v => (ObjectId)v.Value).OrderBy(i => i.Handle.Value));
    }

    static DataRecord Rec(params object[] kv)
    {
      var r = new DataRecord();
      for (int i = 0; i < kv.Length; i += 2) r.Add((string)kv[i], kv[i + 1]);
      return r;
    }

    string Handle(ObjectId id) => id.Handle.Value.ToString("X");

    // The summary export <dwg>_stat_ov.sqlite (ScReportSummary): table Summary, a row per SelraTix object sorted by code, each
    // counting one entity (NUMBOFENT). Known fault: NUMBOFENT was 0 in every row.
    [Fact]
    public void Export_ReportSummary_SummaryTable()
    {
      string f = Export.ReportSummaryDatabase(null, (ObjectId[])null);
      Assert.Equal(Path.Combine(Projects.GetDrawingDataDir(Docs.CurrentFile), "plan_stat_ov.sqlite"), f);
      Assert.Equal("0100010010 Allgemeines Wohngebiet (WA) 1|0999999999 Unbekanntes Objekt: 0999999999 0|9|9",
        SQLite.ExecuteScalar(f, "select (select SC_ID||' '||SC_NAME||' '||TOPOL from Summary order by ID limit 1)||'|'||(select SC_ID||' '||SC_NAME||' '||TOPOL from Summary order by ID desc limit 1)||'|'||count(*)||'|'||sum(NUMBOFENT) from Summary", out _));
    }

    // The overlap table <dwg>_ovl.sqlite (OVL): both parents' codes, profile ids and names (mended: the name was looked up
    // by the code), types; a rest area (no parents) is stored negative.
    [Fact]
    public void Export_OverlapTable_NamesBothParents()
    {
      string f = Export.ExportOverlapTable(new DataRecords { Rec("OV", "A1", "O1", Handle(O), "O2", Handle(I1), "AREA", -400.0), Rec("OV", "A2", "O1", "", "O2", "", "AREA", 12.5) });
      Assert.Equal(Path.Combine(Projects.GetDrawingDataDir(Docs.CurrentFile), "plan_ovl.sqlite"), f);
      Assert.Equal("400.0 0200010010 Bebauungsplan (Muster) Straßenverkehrsfläche|-12.5",
        SQLite.ExecuteScalar(f, "select group_concat(AREA||ifnull(' '||CODE_NR_P2||' '||PROFILE_P1||' '||TYPUS_P2,''),'|') from OVL", out _));
      Assert.True(Export.ExportOverlapTableDelete() && !File.Exists(f));
    }

    // The urban measure table <dwg>_nutzwert.sqlite (UrbanMeasurement): a text column per key of the records.
    [Fact]
    public void Export_UrbanMeasurementTable()
    {
      string f = Export.UrbanMeasurementDatabase(null, new DataRecords { Rec("GEBIET", "WA", "GRZ", 0.4), Rec("GEBIET", "MI", "GRZ", 0.6) });
      Assert.Equal(Path.Combine(Projects.GetDrawingDataDir(Docs.CurrentFile), "plan_nutzwert.sqlite"), f);
      Assert.Equal("WA 0.4|MI 0.6", SQLite.ExecuteScalar(f, "select group_concat(GEBIET||' '||GRZ,'|') from UrbanMeasurement", out _));
    }

    // Buildings: closed polylines and points (outline in SC_KOOR) with a code and a type (LISP data TYPUS, through the
    // Visual LISP stand-in); the pick takes the building nearest to the point (inside its outline: less 0.1).
    [Fact]
    public void Buildings_LookupAndSelectNearest()
    {
      ObjectId house = Add(Rect(300, 0, 310, 10), "SelraTix_NT", "0100010010"), shed = Add(new DBPoint(new Point3d(320, 5, 0)), "SelraTix_NT", "0300020010");
      Add(Rect(330, 0, 340, 10), "SelraTix_NT", "0100010010");
      EED.RegApp(_doc, "SC_KOOR");
      var rb = new ResultBuffer(new TypedValue(1001, "SC_KOOR"));
      foreach (var p in new[] { new Point3d(315, 0, 0), new Point3d(325, 0, 0), new Point3d(325, 10, 0) }) rb.Add(new TypedValue(1011, p));
      TransactionHelper.RunIn(_doc.Database, tr => tr.GetObject(shed, OpenMode.ForWrite).XData = rb);
      Assert.Equal(("Wohnhaus", "Garage"), (Buildings.BuildingTypeSet(Handle(house), "Wohnhaus"), Buildings.BuildingTypeSet(Handle(shed), "Garage")));
      Assert.Equal(new[] { house, shed }, Buildings.ExistingBuildings.Cast<ObjectId>());
      var read = typeof(Application).Assembly.GetType("Autodesk.AutoCAD.ApplicationServices.Host").GetField("ReadLine");
      object old = read.GetValue(null);
      read.SetValue(null, (Func<string>)(() => "322,5"));
      try { Assert.Equal(shed, Buildings.SelectOnScreen()); }
      finally { read.SetValue(null, old); }
    }
    // The file browser: the open dialog starts in the given folder with the USR folder and the folders of the drawing's
    // project (the one whose drawing folder holds it) as shortcuts; cancelled, it gives null.
    [Fact]
    public void FileBrowser_OffersProjectFoldersAsShortcuts()
    {
      using (var c = new System.Data.SQLite.SQLiteConnection("Data Source=" + Path.Combine(_env.Dir, "DBK", "SCProjekte.db")))
      using (var cmd = new System.Data.SQLite.SQLiteCommand("insert into PROJEKTE (NAME,Z_PFAD,R_PFAD,S_PFAD,T_PFAD,K_PFAD,M_PFAD) values ('Plan',@z,'/r','/s','/t','/k','/m')", c))
      {
        c.Open();
        cmd.Parameters.AddWithValue("@z", _dir + "/");
        cmd.ExecuteNonQuery();
      }
      FileDialog dlg = null;
      string[] places = null;
      using (new Boxes(other: f =>
      {
        dlg = (FileDialog)f.GetType().GetField("owner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f);
        places = dlg.CustomPlaces.Cast<FileDialogCustomPlace>().Select(p => p.Path).ToArray();
        f.DialogResult = DialogResult.Cancel;
      }))
        Assert.Null(FileBrowser.Open("Plan", Path.Combine(_dir, "*.dxf"), "DXF|*.dxf"));
      Assert.Equal((_dir, "Plan"), (dlg.InitialDirectory, dlg.Title));
      Assert.Equal(new[] { ScProduct.GetDir("USR"), "/m", "/k", "/t", "/s", "/r", _dir + "/" }, places);
    }
  }
}
