using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.Win32;
using Xunit;
using braraVia;
using braraVia.SelraTix;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Tests
{
  // ScFunctions, FNCORE's pieces (008 ScFunctions.cs, .9, .10 + the functions moved from 034): the plug-in's start, survey,
  // OS/files/clipboard, polyline errors, database and logging commands, drawing utilities, manager and DB server, from the host.
  public class BraraViaScFunctionsTests : PlugInEnv
  {
    string Host(params string[] lines) => AcadHost.Run(_dir, Path.Combine(_dir, "a.dxf") + " /ld braraVia.dll", lines);

    // a.dxf with what fill puts into model space (and the database); returns the handles fill names.
    string[] Dxf(Func<Database, Transaction, BlockTableRecord, string[]> fill)
    {
      var db = new Database(true, true);
      string[] h;
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var ms = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
        h = fill(db, tr, ms);
        tr.Commit();
      }
      db.SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
      return h;
    }

    static string Add(Transaction tr, BlockTableRecord ms, Entity e) { ms.AppendEntity(e); tr.AddNewlyCreatedDBObject(e, true); return e.Handle.ToString(); }

    static Polyline Pline(bool closed, params double[] xy)
    {
      var p = new Polyline { Closed = closed };
      for (int i = 0; i < xy.Length; i += 2) p.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
      return p;
    }

    string Q(string f) => "\"" + Path.Combine(_dir, f) + "\"";

    // The plug-in's start: the host loads braraVia.dll, Initialize prints the load message and the installed profile count.
    [Fact]
    public void Initialize_PrintsProfileCount()
    {
      using (new CatalogueEnv())
        Assert.Contains("SelraTix-Funktionsbibliothek wird geladen...\nIch überprüfe die Datenbanken...\nEs stehen 2 Objektprofile zur Verfügung...", AcadHost.Run(_dir, "/ld braraVia.dll"));
    }

    // autocad_survey_getcrs/_getsrs: the drawing's coordinate system (Map's ADE_PROJECTION) and its srsName from CRS.db;
    // selratix_survey_exportpointstosqlite writes one object with its points.
    [Fact]
    public void Survey_CrsAndPointExport()
    {
      Dxf((db, tr, ms) =>
      {
        var r = new RegAppTableRecord { Name = "ADE_PROJECTION" };
        ((RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForWrite)).Add(r);
        tr.AddNewlyCreatedDBObject(r, true);
        tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite).XData = new ResultBuffer(new TypedValue(1001, "ADE_PROJECTION"), new TypedValue(1000, "UTM83-32"));
        return null;
      });
      using (var env = new CatalogueEnv())
      {
        string crs = Path.Combine(env.Dir, "DBK", "CRS.db"), e;
        braraVia.ADO.SQLite.Create(crs);
        braraVia.ADO.SQLite.Execute(crs, "create table qry_crs (desc text, code text, srs text); insert into qry_crs values ('UTM Zone 32', 'UTM83-32', 'srsName=\"EPSG:25832\"')", out e);
        string o = Host("(autocad_survey_getcrs)", "(autocad_survey_getsrs)",
          "(selratix_survey_exportpointstosqlite " + Q("p.sqlite") + " '(((\"ONR\" . 1) (\"OTYPE\" . \"LWPOLYLINE\") (\"LAYER\" . \"0\") (\"CURVECLOSED\" . 0) (\"POINTS\" (0 1.0 2.0 0.0) (1 3.0 4.5 0.0)))))",
          "(selratix_survey_exportpointstodbf " + Q("k.dbf") + " '(((\"NR\" . \"P1\") (\"X\" . 10.5)) ((\"NR\" . \"P2\") (\"X\" . 11.0))))");
        Assert.Contains("(autocad_survey_getcrs)\n(\"UTM83-32\")\n", o);
        Assert.Contains("(autocad_survey_getsrs)\n\"srsName=\\\"EPSG:25832\\\"\"\n", o);
        var t = braraVia.ADO.SQLite.Select(Path.Combine(_dir, "p.sqlite"), "select X, Y, OTYPE from qry_All order by IDX", out e);
        Assert.Equal("1 2 LWPOLYLINE|3 4.5 LWPOLYLINE", string.Join("|", t.Rows.Cast<System.Data.DataRow>().Select(w => string.Join(" ", w.ItemArray))));
        Assert.Equal("P1 10.5|P2 11", string.Join("|", braraVia.ADO.dBase.Select(Path.Combine(_dir, "k.dbf")).Select(r => r["NR"] + " " + r["X"])));
      }
    }

    // windows_writetextfile / _readtextfile (a range of lines), the clipboard, windows_thumbnail and windows_newguid.
    [Fact]
    public void Windows_FilesAndClipboard()
    {
      Dxf((db, tr, ms) => null);
      using (var b = new System.Drawing.Bitmap(40, 20)) b.Save(Path.Combine(_dir, "i.png"));
      string o = Host("(windows_writetextfile " + Q("t.txt") + " 2 '(\"eins\" \"zwei\" \"drei\"))", "(windows_readtextfile " + Q("t.txt") + " 2 3)",
        "(clipboard_text_set \"Grün\")", "(clipboard_text_get)", "(windows_thumbnail " + Q("i.png") + " 20)", "(windows_newguid)");
      Assert.Contains("\nT\n", o);
      Assert.Contains("(\"zwei\" \"drei\")", o);
      Assert.Contains("(clipboard_text_get)\n\"Grün\"", o);
      using (var img = System.Drawing.Image.FromFile(Path.Combine(_dir, "i_thumb.png"))) Assert.Equal(new System.Drawing.Size(20, 10), img.Size);
      Assert.Matches("\\(windows_newguid\\)\n\"[0-9a-f]{8}-[0-9a-f-]{27}\"", o);
    }

    // Argument rules: a wrong argument list gives nil without doing anything; a write mode outside 0-4 counts as 0.
    [Fact]
    public void ArgumentRules_WrongArgumentsGiveNil()
    {
      Dxf((db, tr, ms) => null);
      string o = Host("(windows_newguid 1)", "(windows_readtextfile " + Q("t.txt") + " 1.5)", "(windows_writetextfile " + Q("t.txt") + " 9 \"x\")",
        "(windows_writetextfile " + Q("u.txt") + " 0)", "(selratix_dbserver_open 1)", "(selratix_manager_waitproject 1)", "(selratix_manager_wait 1)", "(autocad_survey_getcrs 1)");
      Assert.Equal("nil nil T nil nil nil nil nil", string.Join(" ", o.Split('\n').Where(l => l == "nil" || l == "T")));
      Assert.Equal("x", File.ReadAllText(Path.Combine(_dir, "t.txt")).Trim());
      Assert.False(File.Exists(Path.Combine(_dir, "u.txt")));
    }

    // ScShowPolylineErrors marks a self-intersecting polyline (known fault of 034's copy: it never called Pline.ShowErrors) and
    // rejects a line; ScShowNoPolylineErrors and ScRemoveMarker take the markers away again.
    [Fact]
    public void PolylineErrors_ShowAndRemove()
    {
      string[] h = Dxf((db, tr, ms) => new[] { Add(tr, ms, Pline(true, 0, 0, 10, 10, 10, 0, 0, 10)), Add(tr, ms, new Line(Point3d.Origin, new Point3d(5, 5, 0))) });
      string o = Host("ScShowPolylineErrors", h[1], "", "ScShowPolylineErrors", h[0], "ScShowNoPolylineErrors", "ScShowPolylineErrors", h[0], "ScRemoveMarker");
      Assert.Contains(h[1] + "\n\nIn dieser Auswahl sind nur Polylinien zulässig!\n", o);
      Assert.Equal(2, o.Split(new[] { "Diese Polylinie überschneidet sich an einer Stelle mit sich selbst" }, StringSplitOptions.None).Length - 1);
      Assert.Equal(2, o.Split(new[] { "Ich entferne die Fehlermarkierungen aus der Zeichnung" }, StringSplitOptions.None).Length - 1);
    }

    // selratix_dbserver_open / _close start and end the DB server (stand-in); the manager is not running here.
    [Fact]
    public void DbServerAndManager()
    {
      Dxf((db, tr, ms) => null);
      // Mono's CreateObject loads every DLL of the plug-in's folder while it looks for the ProgId; SCManager.CAD.dll's start
      // then reads the SC data folder (selratix.xml), which SCDialogsEnv gives it
      string o;
      using (new SCDialogsEnv())
        o = Host("(selratix_dbserver_open)", "(selratix_dbserver_close)", "(selratix_manager_isactive)");
      Assert.Matches(@"\(selratix_dbserver_open\)\n(.*\n)*?T\n", o); // after the messages of SCManager.CAD's start
      Assert.Contains("(selratix_dbserver_close)\nT\n", o);
      Assert.Contains("(selratix_manager_isactive)\nnil", o);
    }

    // ScDbUseDotNet (a keyword or 0-2; the moved 034 command), ScDbProtocol and ScLispProtocol: each call toggles, the message
    // names the new state.
    [Fact]
    public void DbAccessAndProtocols()
    {
      Dxf((db, tr, ms) => null);
      try
      {
        string o = Host("ScDbUseDotNet", "Net", "ScDbProtocol", "ScDbProtocol", "ScLispProtocol", "ScLispProtocol");
        Assert.Contains("[Lisp/Activex/Net] <Lisp: Net\nIch habe die Funktionalität für den DB-Zugriff umgeschalten.", o);
        Assert.Equal(DBServerType.DbfDotNet, DBServer.UseDotNetForQuery);
        Assert.Matches("Datenbankzugriff eingeschalten(.|\n)*Datenbankzugriff ausgeschalten(.|\n)*Lisp-Funktionen eingeschalten(.|\n)*Lisp-Funktionen ausgeschalten", o);
      }
      finally
      {
        using (var k = Registry.CurrentUser.OpenSubKey(Path.Combine(ScProduct.ScProductReg, "Planzeichenkatalog"), true))
          foreach (string v in new[] { "UseDortNetForQuery", "DbProtocol", "LispProtocol" }) k?.DeleteValue(v, false);
      }
    }

    // ScObjImportPreviews (an object with GFK/PREVIEWS/<profile>/<code>.DWG gets its preview), ScDbVacuum, ScDbReindex (ends with
    // an info box) and ScObjExportToExcel (choose a profile: its object list in the Excel stand-in), in-process for the dialogs.
    [Fact]
    public void Catalogue_PreviewsVacuumReindexExcel()
    {
      using (var env = new CatalogueEnv())
      {
        Document doc = Application.DocumentManager.Add(null);
        try
        {
          File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(env.Dir, "GFK", "PREVIEWS", CatalogueEnv.P1)).FullName, "0300020010.DWG"), "");
          ScFunctions.CmdScObjImportPreviews();
          Assert.Equal("0300020010", ObjectManager.FieldGet(CatalogueEnv.P1, "0300020010", "PREVIEW"));
          ScFunctions.CmdScDbVacuum();
          using (var b = new Boxes(other: f => f.DialogResult = DialogResult.OK))
          {
            ScFunctions.CmdScDbReindex();
            Assert.Contains(b.Seen, m => m.StartsWith("Datenreorganisation|Ich habe die Reorganisation der Datenbanken abgeschlossen"));
            ScFunctions.CmdScObjExportToExcel();
          }
          Form xl = System.Windows.Forms.Application.OpenForms.Cast<Form>().Single(f => f.Text.StartsWith("Microsoft Excel - scobjectlist"));
          File.Delete(Path.Combine(Path.GetTempPath(), xl.Text.Substring(18)));
          var grid = (DataGridView)xl.Controls.OfType<TabControl>().First().TabPages[0].Controls[0];
          try { Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => "Baum zu erhalten".Equals(r.Cells[1].Value)); }
          finally { xl.Dispose(); }
        }
        finally { doc.CloseAndDiscard(); }
      }
    }
    // AcThemeShowColors writes the light theme's colours (<install>/Themes/LightTheme.xbel) as an HTML page into the temp folder
    // (opening it in the browser fails under Mono: no document opener); the context menu shows, is visible, closes.
    [Fact]
    public void HostUi_ThemeColorsAndContextMenu()
    {
      Dxf((db, tr, ms) => null);
      File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(_dir, "Themes")).FullName, "LightTheme.xbel"), "<Theme><Color name=\"Text\"><hex value=\"#00FF00\"/></Color></Theme>");
      string html = Path.Combine(Path.GetTempPath(), "Light.html");
      using (var k = Registry.LocalMachine.CreateSubKey(braraVia.AutoCAD.AcadApp.AcadKey)) k.SetValue("Location", _dir);
      try
      {
        File.Delete(html);
        string o = Host("AcThemeShowColors", "(selratix_contextmenu_show \"Kopieren\" \"\" \"Einfügen\")", "(selratix_contextmenu_isvisible)", "(selratix_contextmenu_close)", "(selratix_contextmenu_isvisible)");
        Assert.Contains("<td>Text</td><td>255 (100%)</td><td>65280</td><td>0,255,0</td><td>#00FF00</td>", File.ReadAllText(html));
        Assert.Equal("T T T nil", string.Join(" ", o.Split('\n').Where(l => l == "nil" || l == "T")));
      }
      finally
      {
        File.Delete(html);
        using (var k = Registry.LocalMachine.OpenSubKey(braraVia.AutoCAD.AcadApp.AcadKey, true)) k.DeleteValue("Location");
      }
    }

    // ScExplorerData / ScExplorerPrg start explorer.exe on the data / program folder (the stand-in lists the folder).
    [Fact]
    public void Explorer_ShowsDataFolder()
    {
      Dxf((db, tr, ms) => null);
      using (var env = new CatalogueEnv())
        Assert.Matches("explorer: " + env.Dir + "/?\n  DBK/\n", Host("ScExplorerData"));
    }

    // Drawing utilities: a scale added to the scale list, dictionaries made once (a second call gives the same one), a block's
    // references, the draw order table of the current space, a layer's transparency (an unknown layer: nil).
    [Fact]
    public void DrawingUtilities()
    {
      string h = Dxf((db, tr, ms) =>
      {
        var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
        var b = new BlockTableRecord { Name = "BAUM" };
        bt.Add(b);
        tr.AddNewlyCreatedDBObject(b, true);
        Add(tr, b, new Circle(Point3d.Origin, Vector3d.ZAxis, 1));
        return new[] { Add(tr, ms, new BlockReference(new Point3d(5, 5, 0), b.ObjectId)) };
      })[0];
      string o = Host("(autocad_scalelist_set \"1:333\" 1 333)", "(autocad_scalelist_get)", "(autocad_dict_getorcreate \"BV\" \"SUB\")", "(autocad_dict_getorcreate \"BV\" \"SUB\")",
        "(autocad_blocks_selectreferences \"BAUM\" T nil)", "(autocad_blocks_getsortentstable)", "(autocad_layer_transparency \"0\" 50)", "(autocad_layer_transparency \"X\" 50)");
      Assert.Contains("(\"1:333\" 1.0 333.0)", o);
      var r = o.Split('\n').Where(l => l.StartsWith("<Entity name: ") || l.StartsWith("(<Entity name: ")).ToArray();
      Assert.Equal(4, r.Length);
      Assert.Equal(r[0], r[1]);
      Assert.Equal("(<Entity name: " + h.ToLower() + ">)", r[2]);
      Assert.EndsWith("\nT\nCommand: (autocad_layer_transparency \"X\" 50)\nnil", o.Substring(0, o.LastIndexOf("\nCommand: QUIT")));
      // A block name with T and no filter also gives the references; a transparency above 100 is refused with nil.
      o = Host("(autocad_blocks_selectreferences \"BAUM\" T)", "(autocad_layer_transparency \"0\" 150)");
      Assert.Contains("(autocad_blocks_selectreferences \"BAUM\" T)\n(<Entity name: " + h.ToLower() + ">)\n", o);
      Assert.Contains("(autocad_layer_transparency \"0\" 150)\nnil\n", o);
    }

    // ScObjCompare opens the object compare window on the installed profiles.
    [Fact]
    public void ObjCompare_OpensWindow()
    {
      using (new CatalogueEnv())
      {
        ScFunctions.CmdScObjCompare();
        System.Windows.Forms.Application.DoEvents();
        var forms = System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList();
        Form f = forms.Single(x => x.GetType().Name == "ScObjCompare");
        int n = ((ListView)f.Controls.Find("lvObjects", true)[0]).Items.Count;
        foreach (Form x in forms.Where(x => x.GetType().Name == "ScObjCompare" || x.GetType().Name == "ScWaitScreen")) x.Dispose();
        Assert.Equal(11, n);
      }
    }
  }
}
