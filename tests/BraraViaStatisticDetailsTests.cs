using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.CSharp;
using Xunit;

namespace Tests
{
  // The details tab of the statistic palette (009 Forms/StatisticDetails), from the host: ScStatistic opens the palette on a
  // drawing of P1 objects, a driver plug-in's command DRV runs the tab's menu handlers on selected rows (its message boxes
  // are answered Yes, other modal forms by the test) and prints the rows.
  // A: closed square 10x10, WA (area); B: open polyline, MI (area); C: hidden line 0200020010; D: circle, a tree (point);
  // E: closed 0.5x0.5 square of an unknown code; F: bow tie, public green (area).
  public class BraraViaStatisticDetailsTests : PlugInEnv
  {
    readonly CatalogueEnv _env = new CatalogueEnv();
    readonly string _home = Environment.GetEnvironmentVariable("HOME");
    readonly string[] H = new string[6];

    public BraraViaStatisticDetailsTests()
    {
      // HOME (the host's HKCU and Mono's file dialog folder) is the test folder.
      Directory.CreateDirectory(Path.Combine(_dir, "Desktop"));
      Environment.SetEnvironmentVariable("HOME", _dir);
      var db = new Database(true, true);
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
        var ly = new LayerTableRecord { Name = "NEU" }; lt.Add(ly); tr.AddNewlyCreatedDBObject(ly, true);
        Entity[] e = { Pl(true, 0, 0, 10, 0, 10, 10, 0, 10), Pl(false, 20, 0, 30, 0, 30, 10), Pl(false, 0, 20, 10, 20), new Circle(new Point3d(50, 50, 0), Vector3d.ZAxis, 1),
          Pl(true, 40, 0, 40.5, 0, 40.5, 0.5, 40, 0.5), Pl(true, 60, 0, 70, 10, 70, 0, 60, 10) };
        string[] codes = { "0100010010", "0100010020", "0200020010", "0300020010", "9999999999", "0300010010" };
        e[2].Visible = false;
        for (int i = 0; i < e.Length; i++) H[i] = BraraViaStatisticTests.Add(db, tr, e[i], CatalogueEnv.P1, codes[i]);
        tr.Commit();
      }
      db.SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
    }

    static Polyline Pl(bool closed, params double[] xy) => BraraViaStatisticTests.Pl(closed, xy);

    public override void Dispose()
    {
      Environment.SetEnvironmentVariable("HOME", _home);
      _env.Dispose();
      base.Dispose();
    }

    // Runs ScStatistic (the settings dialog answered OK), then per step DRV (C# on the details tab, shown first: D the tab, L
    // its list, Sel(handles) selects rows, Do(method) calls a private method, Rows(col) prints "rows handle=text ..." of
    // column col) or, for a step ">line", that input line; message boxes are printed ("box ...") and answered Yes, other
    // modal forms go to `modal` (f = the form). Saves the drawing as b.dxf and returns what the host printed.
    string Host(string modal, params string[] steps)
    {
      var p = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Drawing.dll", "System.Windows.Forms.dll", Path.Combine(AcadHost.Bin, "Autodesk.AutoCAD.dll"),
        Path.Combine(AcadHost.Bin, "braraVia.dll") }, Path.Combine(_dir, "drv.dll"));
      var code = steps.Where(s => !s.StartsWith(">")).ToArray();
      var r = new CSharpCodeProvider().CompileAssemblyFromSource(p, @"using System; using System.Linq; using System.Reflection; using System.Windows.Forms;
public class Drv : Autodesk.AutoCAD.Runtime.IExtensionApplication {
  const BindingFlags F = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
  readonly Timer t = new Timer { Interval = 100 }; static int n;
  static object D { get { return typeof(braraVia.Forms.StatisticPalette).GetField(""_Details"", F).GetValue(null); } }
  static T G<T>(object o, string name) { return (T)o.GetType().GetField(name, F).GetValue(o); }
  static ListView L { get { return G<ListView>(D, ""lstObjectList""); } }
  static void Do(string m, params object[] a) { var i = D.GetType().GetMethod(m, F); i.Invoke(D, a.Length > 0 ? a : new object[i.GetParameters().Length]); }
  static void Sel(params string[] h) { foreach (ListViewItem i in L.Items) i.Selected = h.Contains(i.SubItems[1].Text); }
  static void Rows(int c) { Console.WriteLine(""rows"" + string.Concat(L.Items.Cast<ListViewItem>().Select(i => "" "" + i.SubItems[1].Text + ""="" + i.SubItems[c].Text))); }
  public void Initialize() {
    t.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
      if (f.GetType().Name == ""MessageBoxForm"") { Console.WriteLine(""box "" + G<string>(f, ""msgbox_text"")); f.DialogResult = DialogResult.Yes; }
      else if (f is braraVia.Forms.StatisticSettings) f.DialogResult = DialogResult.OK; else { " + modal + @" } };
    t.Start(); }
  public void Terminate() { }
  [Autodesk.AutoCAD.Runtime.CommandMethod(""DRV"")] public static void Go() {
    if (n == 0) { ((Autodesk.AutoCAD.Windows.PaletteSet)typeof(braraVia.Forms.StatisticPalette).GetField(""_Palette"", F).GetValue(null)).Activate(1); Application.DoEvents(); }
    switch (n++) { " + string.Concat(code.Select((s, i) => "case " + i + ": " + s + " break; ")) + @"} } }");
      Assert.Empty(r.Errors.Cast<CompilerError>().Where(e => !e.IsWarning));
      return AcadHost.Run(_dir, Path.Combine(_dir, "a.dxf") + " /ld braraVia.dll /ld " + p.OutputAssembly,
        new[] { "ScStatistic" }.Concat(steps.Select(s => s.StartsWith(">") ? s.Substring(1) : "DRV")).Concat(new[] { "SAVEAS " + Path.Combine(_dir, "b.dxf") }).ToArray());
    }

    const string OK = "f.DialogResult = DialogResult.OK;";

    // The drawing the host saved after the steps.
    T Saved<T>(Func<Transaction, Func<int, Entity>, T> read)
    {
      var db = new Database(false, true);
      db.DxfIn(Path.Combine(_dir, "b.dxf"), null);
      using (var tr = db.TransactionManager.StartTransaction())
        return read(tr, i => db.TryGetObjectId(new Handle(Convert.ToInt64(H[i], 16)), out ObjectId id) ? (Entity)tr.GetObject(id, OpenMode.ForRead) : null);
    }

    static string Xd(Entity e, string app) => e.GetXDataForApplication(app)?.AsArray()[1].Value.ToString();

    // The filters keep the rows their rule names (open area, invalid data, wrong topology, area under 1 m²); the filter menu
    // counts them in the selected branch, and "all" brings every row back.
    [Fact]
    public void Filters_ShowMatchingRows()
    {
      string o = Host("", @"Do(""mnuViewFilter_DropDownOpening""); foreach (var m in new[] { ""None"", ""Data"", ""Topol"", ""Open"", ""SmallArea"", ""InvalidPolygon"" })
        Console.Write(m + G<ToolStripMenuItem>(D, ""mnuViewFilter"" + m).ShortcutKeyDisplayString + "" "");
        foreach (var m in new[] { ""Open"", ""Data"", ""Topol"", ""SmallArea"", ""None"" }) { Do(""mnuViewFilter"" + m + ""_Click""); Rows(0); }");
      Assert.Contains("None(6) Data(1) Topol(1) Open(1) SmallArea(1) InvalidPolygon(0) ", o);
      Assert.Contains($"rows {H[1]}=0100010020\nrows {H[4]}=9999999999\nrows {H[3]}=0300020010\nrows {H[5]}=0300010010\nrows {H[0]}=", o);
    }

    // Change layer: the menu posts ScStatisticChangeLayer, whose layer dialog (the host's CLASSICLAYER) is answered NEU; the
    // selected rows and entities move to NEU.
    [Fact]
    public void ChangeLayer_MovesSelectedToChosenLayer()
    {
      string o = Host(OK, $"Sel(\"{H[0]}\", \"{H[1]}\"); Do(\"mnuModLayer_Click\");", ">NEU", "Rows(11);");
      Assert.Contains($"rows {H[0]}=NEU {H[1]}=NEU {H[2]}=0 ", o);
      Assert.Equal("NEU NEU 0", Saved((tr, e) => e(0).Layer + " " + e(1).Layer + " " + e(2).Layer));
    }

    // Make visible: the hidden line is shown again.
    [Fact]
    public void MakeVisible_ShowsHiddenObject()
    {
      Assert.Contains($" {H[2]}=ja ", Host(OK, $"Sel(\"{H[2]}\"); Do(\"mnuModVisible_Click\"); Rows(14);"));
      Assert.True(Saved((tr, e) => e(2).Visible));
    }

    // Close polylines: the open area becomes a closed polygon (now "Fläche" with its area).
    [Fact]
    public void ClosePolylines_OpenAreaBecomesPolygon()
    {
      string o = Host(OK, $"Sel(\"{H[1]}\"); Do(\"mnuModClose_Click\"); Rows(2); Rows(7);");
      Assert.Contains($" {H[1]}=Fläche ", o);
      Assert.Contains($" {H[1]}=50.00 ", o);
      Assert.True(Saved((tr, e) => ((Polyline)e(1)).Closed));
    }

    // Delete: asked first, then the entity leaves the drawing, the list and the count.
    [Fact]
    public void Delete_ErasesAfterConfirmation()
    {
      string o = Host(OK, $"Sel(\"{H[4]}\"); Do(\"mnuModDel_Click\"); Rows(0); Console.WriteLine(G<ToolStripStatusLabel>(D, \"txtInfo\").Text);");
      Assert.Contains("box Wollen Sie wirklich die gewählten SelraTix-Objekte aus der Zeichnung löschen?", o);
      Assert.DoesNotContain(H[4] + "=", o);
      Assert.Contains("5 SelraTix-Objekte gefunden; 5 ausgefiltert", o);
      Assert.Null(Saved((tr, e) => e(4)));
    }

    // Assign code: the code chosen in the object dialog (WA) is written to the selected object. The dialog fills its tree
    // after it is shown, so the timer waits for the node.
    [Fact]
    public void AssignCode_WritesChosenCode()
    {
      string o = Host(@"var tv = f.Controls.OfType<braraVia.Controls.ScObjSelector>().Single().ScCodeTree;
        var wa = tv.Nodes.Find(""0100010010"", true); if (wa.Length == 0) return;
        tv.SelectedNode = wa[0]; f.DialogResult = DialogResult.OK;", $"Sel(\"{H[1]}\"); Do(\"mnuDataCode_Click\"); Rows(0);");
      Assert.Contains($" {H[1]}=0100010010 ", o);
      Assert.Equal("0100010010", Saved((tr, e) => Xd(e(1), "SelraTix_NT")));
    }

    // Assign profile: the profile chosen in the profile dialog (P2) is written to the selected object.
    [Fact]
    public void AssignProfile_WritesChosenProfile()
    {
      string o = Host("f.Controls.OfType<braraVia.Controls.ObjectProfilesCombobox>().Single().SelectProfile(\"" + CatalogueEnv.P2 + "\"); " + OK,
        $"Sel(\"{H[1]}\"); Do(\"mnuDataProf_Click\"); Rows(15);");
      Assert.Contains($" {H[1]}=Flächennutzungsplan (Muster)", o);
      Assert.Equal(CatalogueEnv.P2, Saved((tr, e) => Xd(e(1), "SelraTix_OP")));
    }

    // Remove SelraTix data: asked first; the geometry stays, its data and its row go.
    [Fact]
    public void RemoveScData_KeepsGeometry()
    {
      string o = Host(OK, $"Sel(\"{H[0]}\"); Do(\"mnuDataDel_Click\"); Rows(0);");
      Assert.Contains("box Wollen Sie wirklich von den gewählten SelraTix-Objekten die Sachinformationen entfernen?", o);
      Assert.DoesNotContain(H[0] + "=", o);
      Assert.Equal((true, null), Saved((tr, e) => (e(0) != null, e(0).GetXDataForApplication("SelraTix_NT"))));
    }

    // Overlay key 2 ("absolute island") on a polygon, in a drawing that has no UEBERL application yet. Known fault: the
    // application was not registered, so writing the key failed silently.
    [Fact]
    public void OverlayKey_RegistersAppAndWritesKey()
    {
      Assert.Contains($" {H[0]}=Absolute Insel ", Host(OK, $"Sel(\"{H[0]}\"); Do(\"mnuDataUeberl2_Click\"); Rows(16);"));
      Assert.Equal("2", Saved((tr, e) => Xd(e(0), "UEBERL")));
    }

    // Special text: the text typed (trimmed) is stored for each selected object.
    [Fact]
    public void SpecialText_StoredForSelected()
    {
      string o = Host("f.Controls.Find(\"edtText\", true)[0].Text = \" Sondergebiet \"; " + OK, $"Sel(\"{H[0]}\", \"{H[5]}\"); Do(\"mnuDataText_Click\"); Rows(5);");
      Assert.Contains($" {H[0]}=Sondergebiet {H[1]}= ", o);
      Assert.Contains($" {H[5]}=Sondergebiet ", o);
    }

    // Mark errors: the bow tie is checked and counted with its self-intersection; the square is valid.
    [Fact]
    public void MarkErrors_ChecksSelectedPolygons()
    {
      string o = Host(OK, $"Sel(\"{H[0]}\", \"{H[5]}\"); Do(\"mnuViewError_Click\"); Rows(10);");
      Assert.Contains($" {H[0]}=gültig ", o);
      Assert.Contains($" {H[5]}=1 Fehler ", o);
    }

    // Zoom: the view centres on the selected object.
    [Fact]
    public void Zoom_CentresOnSelected()
    {
      Assert.Contains("ctr (40.25,0.25,0)", Host(OK, $"Sel(\"{H[4]}\"); Do(\"mnuEditSelObj_Click\"); Console.WriteLine(\"ctr \" + Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(\"VIEWCTR\"));"));
    }

    // Search by handle (trimmed, any case): the row is selected and zoomed to; a row hidden by the filter and an unknown
    // handle are told apart.
    [Fact]
    public void SearchByHandle_SelectsOrExplains()
    {
      string o = Host(OK, $"var s = G<ToolStripItem>(D, \"edtSearch\"); s.Text = \" {H[5].ToLower()}\"; Do(\"SelectHandle\"); Console.WriteLine(\"sel \" + L.SelectedItems[0].SubItems[1].Text);" +
        $"Do(\"mnuViewFilterOpen_Click\"); s.Text = \"{H[5]}\"; Do(\"SelectHandle\"); s.Text = \"FFFF\"; Do(\"SelectHandle\");");
      Assert.Contains("sel " + H[5], o);
      Assert.Contains("box Das Objekt mit dem angegebenen Handle wird in der aktuellen Liste nicht angezeigt", o);
      Assert.Contains("box In der aktuellen Statistik gibt es kein Objekt mit dem angegebenen Handle", o);
    }

    // Export to .txt: the rows of the list (here the open-area filter) under the title and captions, tab-separated.
    [Fact]
    public void ExportText_WritesListedRows()
    {
      string txt = Path.Combine(_dir, "d.txt");
      Host(@"var d = (FileDialog)f.GetType().GetField(""owner"", F).GetValue(f); d.FileName = @""" + txt + @""";
        typeof(FileDialog).GetField(""disable_form_closed_event"", F).SetValue(d, true); " + OK, "Do(\"mnuViewFilterOpen_Click\"); Do(\"mnuText_Click\");");
      string[] l = File.ReadAllLines(txt);
      Assert.Equal("Detaillierte SelraTix-Statistik für die Datei " + Path.Combine(_dir, "a.dxf"), l[0]);
      Assert.StartsWith("Schlüssel\tHandle\tIst\tSoll\t", l[3]);
      Assert.Equal($"0100010020\t{H[1]}\tLinie\tFläche\tMischgebiet (MI)\t\t20.00\t\tModel\t3\t\t0\t\tPolyline\tja\tBebauungsplan (Muster)", l[5]);
      Assert.Equal(6, l.Length);
    }

    // Rows are coloured by the first error rule they meet (invalid data or topology: salmon); switching the marking off
    // refills the list without colours.
    [Fact]
    public void HighlightErrors_ColoursRowsUntilSwitchedOff()
    {
      string o = Host(OK, "Console.WriteLine(\"back\" + string.Concat(L.Items.Cast<ListViewItem>().Select(i => \" \" + i.SubItems[1].Text + \"=\" + i.BackColor.Name)));" +
        "Do(\"mnuViewBack_Click\"); Console.WriteLine(\"off \" + L.Items.Cast<ListViewItem>().All(i => i.BackColor.Name == \"Window\"));");
      Assert.Contains($" {H[3]}=Salmon", o);
      Assert.Contains($" {H[4]}=Salmon", o);
      Assert.DoesNotContain($" {H[0]}=Salmon", o);
      Assert.Contains("off True", o);
    }

    // A row whose entity was erased meanwhile is dropped (with the count) when an action reaches it.
    [Fact]
    public void ErasedObject_RowDroppedByAction()
    {
      string o = Host(OK, $"var id = (Autodesk.AutoCAD.DatabaseServices.ObjectId)L.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == \"{H[0]}\").Tag;" +
        "using (var tr = id.Database.TransactionManager.StartTransaction()) { tr.GetObject(id, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite).Erase(); tr.Commit(); }" +
        $"Sel(\"{H[0]}\", \"{H[2]}\"); Do(\"mnuModVisible_Click\"); Rows(14); Console.WriteLine(G<ToolStripStatusLabel>(D, \"txtInfo\").Text);");
      Assert.DoesNotContain(H[0] + "=", o);
      Assert.Contains($" {H[2]}=ja ", o);
      Assert.Contains("5 SelraTix-Objekte gefunden", o);
    }
  }
}
