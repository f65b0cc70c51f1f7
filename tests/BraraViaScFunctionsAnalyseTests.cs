using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.Win32;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Tests
{
  // ScFunctions 008 .5/.6 from the host: quantity analysis, plug-in registration, host and UI state, view_*.
  public class BraraViaScFunctionsAnalyseTests : PlugInEnv
  {
    const string AcadKey = @"Software\Autodesk\AutoCAD\R18.0\ACAD-8001:409";

    string[] Host(string args, params string[] lines) =>
      AcadHost.Run(_dir, args, lines).Split(new[] { "Command: " }, StringSplitOptions.None).Skip(1).Select(c => c.TrimEnd('\n').Split('\n').Last()).ToArray();

    static Polyline Square(double a, double b)
    {
      var p = new Polyline { Closed = true };
      foreach (var v in new[] { new Point2d(a, a), new Point2d(b, a), new Point2d(b, b), new Point2d(a, b) }) p.AddVertexAt(p.NumberOfVertices, v, 0, 0, 0);
      return p;
    }

    // a.dxf: a WA area 0..10, a line and a tree of profile P1 (SelraTix_OP / SelraTix_NT XData); their handles.
    string[] Drawing()
    {
      var db = new Database(true, true);
      var ents = new Entity[] { Square(0, 10), new Line(new Point3d(20, 0, 0), new Point3d(30, 0, 0)), new DBPoint(new Point3d(50, 50, 0)) };
      var codes = new[] { "0100010010", "0200020010", "0300020010" };
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var rat = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForWrite);
        foreach (var n in new[] { "SelraTix_OP", "SelraTix_NT" }) { var r = new RegAppTableRecord { Name = n }; rat.Add(r); tr.AddNewlyCreatedDBObject(r, true); }
        var ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
        for (int i = 0; i < ents.Length; i++)
        {
          ents[i].XData = new ResultBuffer(new TypedValue(1001, "SelraTix_OP"), new TypedValue(1000, CatalogueEnv.P1), new TypedValue(1001, "SelraTix_NT"), new TypedValue(1000, codes[i]));
          ms.AppendEntity(ents[i]);
          tr.AddNewlyCreatedDBObject(ents[i], true);
        }
        tr.Commit();
      }
      db.SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
      return ents.Select(e => e.Handle.ToString()).ToArray();
    }

    // Quantity analysis: area, a report of the drawing (renamed to the second value, where 034's copy took the first; the
    // line is no valid polyline), topology filter (6 = lines and points); a rename to a number and three island arguments give nil.
    [Fact]
    public void ScAnalyse_FromHost_ReportsAndFiltersTheDrawing()
    {
      using (new CatalogueEnv())
      {
        string[] h = Drawing();
        string[] r = Host(Path.Combine(_dir, "a.dxf") + " /ld braraVia.dll", "(selratix_scanalyse_area (handent \"" + h[0] + "\"))",
          "(setq r (selratix_scanalyse_report_analyse))", "(selratix_scanalyse_report_name r \"Plan\")", "(selratix_scanalyse_report_name r 5)",
          "(selratix_scanalyse_report_invalidobjects r)", "(selratix_scanalyse_filterfortopology 6)", "(selratix_scanalyse_report_islands 1 2 3)",
          $"(selratix_scanalyse_filterfortopology (<Entity name: {h[0]}> <Entity name: {h[1]}>) 2)");
        Assert.Equal(new[] { "100.0", "\"Plan\"", "nil", $"(<Entity name: {h[1]}>)", $"(<Entity name: {h[1]}> <Entity name: {h[2]}>)", "nil",
          $"(<Entity name: {h[1]}>)" }, r.Take(8).Where((s, i) => i != 1));
      }
    }

    // ScIslandSettings: the dialog's values (here: draw offset polylines) go into the drawing's global settings on OK.
    [Fact]
    public void ScIslandSettings_StoresDialogValuesInDrawing()
    {
      var doc = AcApp.DocumentManager.Add(null);
      var t = new Timer { Interval = 100 };
      t.Tick += (s, e) =>
      {
        var f = Application.OpenForms.OfType<braraVia.Analyse.IslandSettingsDialog>().FirstOrDefault();
        if (f == null) return;
        t.Stop();
        ((CheckBox)f.Controls.Find("chbDrawOffset", true)[0]).Checked = true;
        f.DialogResult = DialogResult.OK;
      };
      try
      {
        t.Start();
        braraVia.ScFunctions.CmdScIslandSettings();
        Assert.Equal(1, braraVia.SelraTix.GlobalSettingUtils.Read(doc.Database, new[] { "ISL_CREATE_OFFSET" })["ISL_CREATE_OFFSET"]);
      }
      finally { t.Dispose(); doc.CloseAndDiscard(); }
    }

    // Registration: ScDllRegister writes the load entry (HKCU, here the host's own ~/.mono in the temp folder), so the
    // next start loads the plug-in; selratix_dll_unregister removes it, and the start after that does not.
    [Fact]
    public void DllRegister_FromHost_LoadsAtStartUntilUnregistered()
    {
      string home = Environment.GetEnvironmentVariable("HOME");
      Environment.SetEnvironmentVariable("HOME", _dir);
      try
      {
        Host("/ld braraVia.dll", "ScDllRegister");
        Assert.Equal("nil", Host("", "(selratix_dll_unregister)")[0]);
        Assert.Equal("; error: no function definition: SELRATIX_DLL_UNREGISTER", Host("", "(selratix_dll_unregister)")[0]);
      }
      finally { Environment.SetEnvironmentVariable("HOME", home); }
    }

    // Host and UI state: status text (two arguments: nil), balloon (printed by the stand-in's tray), the light theme's
    // colours from <install>/Themes (HKLM <product key> Location), transaction state, window to top (no window: nothing to do).
    [Fact]
    public void HostState_FromHost_StatusBalloonThemeAndTransaction()
    {
      Directory.CreateDirectory(Path.Combine(_dir, "Themes"));
      File.WriteAllText(Path.Combine(_dir, "Themes", "LightTheme.xbel"), "<Theme><Color name=\"Text\"><hex value=\"#00FF00\"/></Color></Theme>");
      using (var k = Registry.LocalMachine.CreateSubKey(AcadKey)) k.SetValue("Location", _dir);
      try
      {
        string o = AcadHost.Run(_dir, "/ld braraVia.dll", "(autocad_showballoon \"Titel\" \"Text\" \"http://x.example/\" \"Warning\")");
        Assert.Contains("\n[Warning] Titel: Text <http://x.example/>\n", o);
        Assert.Equal(new[] { "T", "nil", "-16711936", "((\"Text\" . -16711936))", "nil", "T", "((\"Text\" . -16711936))" }, Host("/ld braraVia.dll", "(autocad_statustext \"Hallo\")",
          "(autocad_statustext 1 2)", "(autocad_theme_getcolor \"Text\")", "(autocad_theme_getcolors)", "(autocad_transactionstarted)", "(autocad_windowtotop)",
          "(autocad_theme_getcolors \"Text\" \"X\")").Take(7));
      }
      finally { using (var k = Registry.LocalMachine.OpenSubKey(AcadKey, true)) k.DeleteValue("Location"); }
    }

    // view_*: a point outside the view becomes visible after view_ensurevisible, so do the points of a list; a text is no point.
    [Fact]
    public void View_FromHost_EnsureVisibleBringsPointIntoView()
    {
      Assert.Equal(new[] { "((-75.0 -50.0) (75.0 50.0))", "nil", "nil", "T", "nil" }, Host("/ld braraVia.dll", "(view_extents)",
        "(view_pointisvisible (500 500))", "(view_ensurevisible (500 500 0))", "(view_pointisvisible (500 500))", "(view_pointisvisible \"x\")").Take(5));
      Assert.Equal(new[] { "nil", "T", "T" }, Host("/ld braraVia.dll", "(view_ensurevisible ((-900 -900 0) (-800 -800 0)))",
        "(view_pointisvisible (-900 -900))", "(view_pointisvisible (-800 -800))").Take(3));
    }
  }
}
