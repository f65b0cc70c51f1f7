using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
  // The statistic palette's exports to Excel and Calc (009 Office.cs: braraVia.Office through the stand-ins stubs/Excel and
  // stubs/Calc, which count as installed by their ProgIds in HKCR), from the host: ScStatistic opens the palette on a drawing of
  // two P1 objects (A: closed square 10x10, WA; B: circle, a tree), a driver plug-in's command DRV clicks an export (the info box
  // is answered) and prints the window it filled: "win <title>", per sheet "tab <name> split <rows above the split>" and its rows,
  // cells joined by "|" (* = bold).
  public class BraraViaOfficeTests : PlugInEnv
  {
    readonly CatalogueEnv _env = new CatalogueEnv();
    // Mono's CreateObject loads every DLL of the plug-in's folder; SCManager.CAD.dll's start then reads selratix.xml.
    readonly SCDialogsEnv _sc = new SCDialogsEnv();
    readonly string[] H = new string[2];

    public BraraViaOfficeTests()
    {
      using (var k = Registry.ClassesRoot.CreateSubKey(@"Excel.Application\CurVer")) k.SetValue("", "Excel.Application.16");
      Registry.ClassesRoot.CreateSubKey("com.sun.star.ServiceManager").Dispose();
      var db = new Database(true, true);
      using (var tr = db.TransactionManager.StartTransaction())
      {
        Entity[] e = { BraraViaStatisticTests.Pl(true, 0, 0, 10, 0, 10, 10, 0, 10), new Circle(new Point3d(50, 50, 0), Vector3d.ZAxis, 1) };
        string[] codes = { "0100010010", "0300020010" };
        for (int i = 0; i < e.Length; i++) H[i] = BraraViaStatisticTests.Add(db, tr, e[i], CatalogueEnv.P1, codes[i]);
        tr.Commit();
      }
      db.SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
    }

    public override void Dispose()
    {
      Registry.ClassesRoot.DeleteSubKeyTree("Excel.Application", false);
      Registry.ClassesRoot.DeleteSubKeyTree("com.sun.star.ServiceManager", false);
      _sc.Dispose();
      _env.Dispose();
      base.Dispose();
    }

    // Runs ScStatistic, then DRV: shows the palette's tab (field of StatisticPalette), calls its handler and prints the Excel / Calc window.
    string Export(string tab, string handler)
    {
      var p = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll", "System.Drawing.dll", Path.Combine(AcadHost.Bin, "Autodesk.AutoCAD.dll"),
        Path.Combine(AcadHost.Bin, "braraVia.dll") }, Path.Combine(_dir, "drv.dll"));
      var r = new CSharpCodeProvider().CompileAssemblyFromSource(p, @"using System; using System.Linq; using System.Reflection; using System.Windows.Forms;
public class Drv : Autodesk.AutoCAD.Runtime.IExtensionApplication {
  const BindingFlags F = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
  readonly Timer t = new Timer { Interval = 100 };
  public void Initialize() {
    t.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList()) {
      Console.WriteLine(""box "" + f.GetType().GetField(""msgbox_text"", F)?.GetValue(f)); f.DialogResult = DialogResult.OK; } };
    t.Start(); }
  public void Terminate() { }
  [Autodesk.AutoCAD.Runtime.CommandMethod(""DRV"")] public static void Go() {
    ((Autodesk.AutoCAD.Windows.PaletteSet)typeof(braraVia.Forms.StatisticPalette).GetField(""_Palette"", F).GetValue(null)).Activate(" + (tab == "_Details" ? 1 : 0) + @");
    object c = typeof(braraVia.Forms.StatisticPalette).GetField(""" + tab + @""", F).GetValue(null);
    c.GetType().GetMethod(""" + handler + @""", F).Invoke(c, new object[2]);
    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Text.Contains(""Excel"") || f.Text.Contains(""Calc""))) {
      Console.WriteLine(""win "" + f.Text);
      foreach (TabPage p in f.Controls.OfType<TabControl>().First().TabPages) {
        var g = (DataGridView)p.Controls[0];
        Console.WriteLine(""tab "" + p.Text + "" split "" + (g.Rows.GetLastRow(DataGridViewElementStates.Frozen) + 1));
        foreach (DataGridViewRow w in g.Rows) Console.WriteLine(string.Join(""|"", w.Cells.Cast<DataGridViewCell>().Select(x => (x.Style.Font != null && x.Style.Font.Bold ? ""*"" : """") + x.Value)).TrimEnd('|'));
      } } } }");
      Assert.Empty(r.Errors.Cast<CompilerError>().Where(e => !e.IsWarning));
      return AcadHost.Run(_dir, Path.Combine(_dir, "a.dxf") + " /ld braraVia.dll /ld " + p.OutputAssembly, "ScStatistic", "DRV");
    }

    const string Overview = "\n*Quellprofil|*Code|*Typ|*Anzahl|*Beschreibung\nBebauungsplan (Muster)|0100010010|Fläche|1|Allgemeines Wohngebiet (WA)\n" +
      "Bebauungsplan (Muster)|0300020010|Punkt|1|Baum zu erhalten\n";
    string Details => "|*Schlüssel|*Handle|*Ist|*Soll|*Bezeichnung|*Abweichende Gebietsbezeichnung|*Länge|*Fläche|*Bereich|*Punkte|" +
      "*Polygon gültig|*Layer|*Block|*Objektart|*Sichtbar|*Profil|*Inseltyp|*Fläche m. Inseln|*Inseln|*Ident. Flächen|*Liste Inseln|*Liste Ident. Flächen\n" +
      "|0100010010|" + H[0] + "|Fläche|Fläche|Allgemeines Wohngebiet (WA)||40|100|Model|4|";

    // A new workbook with the one sheet "Übersicht": title (bold), the drawing, the counts, one row per profile and code.
    [Fact]
    public void Overview_ExportsToExcel()
    {
      string o = Export("_OverView", "pbExcel_Click");
      Assert.Contains("box Ich habe die Übersicht nach Microsoft Excel 2016 exportiert", o);
      Assert.Contains("win Microsoft Excel - Mappe1\ntab Übersicht split 0\n*Übersicht über die SelraTix-Objekte\nfür die Zeichnung " + Path.Combine(_dir, "a.dxf") +
        "\nAnzahl der SelraTix-Objekte: 2\nAnzahl der verwendeten SelraTix-Planzeichen: 2\n" + Overview, o);
    }

    // A new document whose only sheet (the others removed) is "Übersicht", filled as in Excel.
    [Fact]
    public void Overview_ExportsToCalc()
    {
      string o = Export("_OverView", "pbOCalc_Click");
      Assert.Contains("win Unbenannt 1 - OpenOffice Calc\ntab Übersicht split 0\n*Übersicht über die SelraTix-Objekte\n", o);
      Assert.Contains(Overview, o);
    }

    // The details tab's rows from column B under the captions of row 4; the window is split below the captions.
    [Fact]
    public void Details_ExportsToExcel()
    {
      string o = Export("_Details", "mnuExcel_Click");
      Assert.Contains("win Microsoft Excel - Mappe1\ntab Detaillierte SelraTix-Statistik split 4\n*Detaillierte SelraTix-Statistik für die Datei", o);
      Assert.Contains(Details, o);
    }

    [Fact]
    public void Details_ExportsToCalc()
    {
      string o = Export("_Details", "mnuOCalc_Click");
      Assert.Contains("win Unbenannt 1 - OpenOffice Calc\ntab Detaillierte SelraTix-Statistik split 4\n", o);
      Assert.Contains(Details, o);
    }
  }
}
