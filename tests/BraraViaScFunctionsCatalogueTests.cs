using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Microsoft.Win32;
using Xunit;
using braraVia;

namespace Tests
{
  // ScFunctions, catalogue groups (008 ScFunctions_OM.cs/.8, 035 ScFunctions.cs): SQLite for LISP, object manager, object
  // profiles, product info, from the host on a temp copy of the SC databases; the SC line's SCStandard.dll in
  // <ProgramDir>/BIN keeps the user settings (active profile, user name) in that copy's SCUsers.db.
  public class BraraViaScFunctionsCatalogueTests : PlugInEnv
  {
    readonly CatalogueEnv _cat = new CatalogueEnv();
    const string P1 = CatalogueEnv.P1, P2 = CatalogueEnv.P2;

    public BraraViaScFunctionsCatalogueTests()
    {
      string bin = Directory.CreateDirectory(Path.Combine(_cat.Dir, "PRG", "BIN")).FullName;
      File.Copy(Path.Combine(AcadHost.Bin, "SCStandard.dll"), Path.Combine(bin, "SCStandard.dll"));
      File.WriteAllText(Path.Combine(bin, "selratix.xml"), "<SelraTix><DataDir>" + _cat.Dir + "</DataDir></SelraTix>");
      using (var k = Registry.LocalMachine.CreateSubKey(@"Software\Wow6432Node\braraVia\SelraTix\SelraTix18")) k.SetValue("ProgramDir", Path.GetDirectoryName(bin));
    }

    public override void Dispose()
    {
      _cat.Dispose();
      base.Dispose();
    }

    // What the host printed for each line (the lines must not print anything else).
    string[] Host(params string[] lines) =>
      AcadHost.Run(_dir, (File.Exists(Path.Combine(_dir, "a.dxf")) ? Path.Combine(_dir, "a.dxf") + " " : "") + "/ld braraVia.dll", lines).Split(new[] { "\nCommand: " }, StringSplitOptions.None).Skip(1).Take(lines.Length)
        .Select(c => c.Substring(c.IndexOf('\n') + 1).Trim()).ToArray();

    [Fact]
    public void SQLite_TableJobsAndErrorMessage()
    {
      string db = "\"" + Path.Combine(_dir, "t.db") + "\" ";
      Assert.Equal(new[] { "T", "0", "1", "1", "2", "1", "(((\"ID\" . 2) (\"NAME\" . \"MI\") (\"AREA\" . 820.25)))", "(\"WA\" \"MI\")", "2070.75",
        "(\"ID\" \"NAME\" \"AREA\")", "1", "1",
        "Fehler! Beim Zugriff auf die SQLite-Datenbank " + db.Trim(' ', '"') + " ist ein Fehler aufgetreten: SQL logic error\nno such table: X\n\nnil", "nil" },
        Host("(sqlite_create " + db + ")", "(sqlite_execute " + db + "\"create table P (ID integer primary key, NAME text, AREA real)\")",
          "(sqlite_append " + db + "\"P\" ((\"NAME\" . \"WA\") (\"AREA\" . 1250.5)))", "(sqlite_append " + db + "\"P\" nil ((\"NAME\" . \"MI\") (\"AREA\" . 800)))",
          "(sqlite_count " + db + "\"P\")", "(sqlite_update " + db + "\"P\" \"NAME\" \"MI\" ((\"AREA\" . 820.25)))",
          "(sqlite_select " + db + "\"select * from P where ID=2\")", "(sqlite_values " + db + "\"select NAME from P order by ID\")",
          "(sqlite_executescalar " + db + "\"select sum(AREA) from P\")", "(sqlite_fields " + db + "\"P\")",
          "(sqlite_delete " + db + "\"P\" \"ID\" 1)", "(sqlite_count " + db + "\"P\")", "(sqlite_execute " + db + "\"delete from X\")", "(sqlite_count " + db + ")"));
    }

    [Fact]
    public void ObjectManager_NewCodeEditAndQuery()
    {
      Assert.Equal(new[] { "\"" + P1 + "\"", "\"0100010030\"", "T", "T", "\"Urbanes Gebiet (MU)\"", "\"0100000000\"",
        "((\"FLAECHE\" . 1) (\"PARENT_ID\" . \"0100000000\") (\"XYZ\" . nil))", "(\"0200020010\" \"0200020020\")", "T", "T", "nil",
        "(\"0100000000\" \"0100010010\" \"0100010020\" \"0200000000\" \"0200010010\" \"0200020010\" \"0200020020\")", "\"0300000000\"" },
        Host("(selratix_objprof_currentid \"" + P1 + "\")", "(selratix_objmanager_next \"0100000000\")",
          "(selratix_objmanager_addorupdate ((\"CODE_NR\" . \"0100010030\") (\"TYPUS\" . \"MK\") (\"FLAECHE\" . 1) (\"PARENT_ID\" . \"0100000000\")))",
          "(selratix_objmanager_rename \"0100010030\" \"Urbanes Gebiet (MU)\")", "(selratix_objmanager_name \"0100010030\")",
          "(selratix_objmanager_rootitem \"0100010030\")", "(selratix_objmanager_getfields \"0100010030\" (\"FLAECHE\" \"parent_id\" \"XYZ\"))",
          "(selratix_objmanager_query \"FLAECHE\" 2 \"CODE_NR\")", "(selratix_objmanager_delete \"0100010030\")",
          "(selratix_objmanager_deletecategory \"0300000000\")", "(selratix_objmanager_exists \"0300020010\")", "(selratix_objmanager_list)",
          "(selratix_objmanager_next \"0000000000\")"));
    }

    [Fact]
    public void ObjectProfiles_ListPropsAndStandardProfile()
    {
      Assert.Equal(new[] { "((\"" + P1 + "\" . \"Bebauungsplan (Muster)\") (\"" + P2 + "\" . \"Flächennutzungsplan (Muster)\"))",
        "\"" + P2 + "\"", "\"Flächennutzungsplan (Muster)\"", "((\"NAME\" . \"Bebauungsplan (Muster)\") (\"ID\" . \"" + P1 +
        "\") (\"DESC\" . \"Musterprofil für Bebauungspläne nach BauGB/BauNVO\") (\"NUMBER\" . 1) (\"LEG1\" . \"Festsetzungen\") (\"LEG2\" . \"Hinweise\") (\"WERT1\" . \"1\") (\"WERT2\" . \"2\") (\"WERT3\" . \"0\"))",
        "\"" + Path.Combine(_cat.Dir, "DBK", "SCObjects.db") + "\"", "((\"" + P1 + "\" . \"Bebauungsplan (Muster)\"))", "nil" },
        Host("(selratix_objprof_list)", "(selratix_objprof_currentid \"" + P2 + "\")", "(selratix_objprof_name)",
          "(selratix_objprof_props \"" + P1 + "\")",
          "(selratix_objprof_tablefile)", "(selratix_objprof_standardprofile)", "(selratix_objprof_exists \"0000\")"));
    }

    // The argument forms: profile optional (an empty one is the active one), a trailing T for all fields, wrong shapes give nil
    // without a dialog; an unknown profile or group is not taken.
    [Fact]
    public void ObjectManager_ArgumentRules()
    {
      Assert.Equal(new[] { "\"Hauptverkehrsstraße\"", "\"2\"", "T", "\"WA\"", "nil", "nil", "nil", "\"" + P1 + "\"", "nil" },
        Host("(selratix_objmanager_getfields \"" + P2 + "\" \"0200010010\" \"TYPUS\")", "(selratix_objmanager_getfieldsasstring \"" + P2 + "\" \"0200010010\" \"FLAECHE\")",
          "(selratix_objmanager_rename \"\" \"0100010010\" \"WA\")", "(selratix_objmanager_name \"" + P1 + "\" \"0100010010\")", "(selratix_objmanager_new 1)",
          "(selratix_objmanager_getfields \"0100010010\" T T)", "(selratix_objprof_currentid \"0000\")", "(selratix_objprof_currentid)",
          "(selratix_objmanager_next \"" + P1 + "\" \"0100099990\")"));
      // Empty strings leaving too few names, a nil profile: nil; a profile with a list of one column gives that column.
      string[] r = Host("(selratix_objmanager_rootitem \"\")", "(selratix_objprof_desc nil)", "(selratix_objmanager_getfieldsasstring \"0200010010\" \"\")",
          "(selratix_objmanager_rename \"0100010010\" \"\")", "(selratix_objmanager_query \"" + P2 + "\" (\"CODE_NR\"))");
      Assert.Equal(new[] { "nil", "nil", "nil", "nil" }, r.Take(4));
      Assert.StartsWith("(((\"CODE_NR\" . \"0100000000\")) ((\"CODE_NR\" . ", r[4]);
    }

    // In-process (the host's script cannot answer a modal dialog), on a drawing a.dxf.
    Document Doc()
    {
      Document d = Application.DocumentManager.Add(null);
      d.Database.DxfOut(Path.Combine(_dir, "a.dxf"), 8, DwgVersion.AC1009);
      d.CloseAndDiscard();
      return Application.DocumentManager.Open(Path.Combine(_dir, "a.dxf"));
    }

    static TypedValue Text(string s) => new TypedValue((int)LispDataType.Text, s);

    // selratix_objprof_select preselects the named profile, OK returns its ID, T makes it the active one;
    // selratix_objmanager_select preselects the code in its tree; selratix_getfile_open offers the file, filtered by its extension.
    [Fact]
    public void Pickers_ProfileObjectAndFileDialogs()
    {
      Document doc = Doc();
      string seen = null;
      using (new Boxes(other: f =>
      {
        if (f.Text == "Plan wählen")
        {
          seen = string.Join("|", f.Controls.OfType<System.Windows.Forms.ComboBox>().Select(c => c.Text).Take(2));
          f.Controls.OfType<System.Windows.Forms.Button>().Single(c => c.Text == "Open").PerformClick();
        }
        else if (f.Text == "Objektprofil wählen" || f.Controls.OfType<braraVia.Controls.ScObjSelector>().Single().ScCodeTree.SelectedNode != null)
          f.DialogResult = System.Windows.Forms.DialogResult.OK;
      }))
      try
      {
        Assert.Equal(P2, ScFunctions.LispScObjprofSelect(new ResultBuffer(Text(P2), new TypedValue((int)LispDataType.T_atom))));
        Assert.Equal(P2, braraVia.SelraTix.ObjectProfiles.ActiveProfileID);
        Assert.Equal(new object[] { P1, "0200020010" }, ScFunctions.LispScObjManagerSelect(new ResultBuffer(Text(P1), Text("0200020010"))).AsArray()
          .Where(v => v.TypeCode == (int)LispDataType.Text).Select(v => v.Value));
        Assert.Equal(Path.Combine(_dir, "a.dxf"), ScFunctions.LispScGetFileOpen(new ResultBuffer(Text("Plan wählen"), Text(Path.Combine(_dir, "a.dxf")))));
        Assert.Equal("dxf-Dateien (*.dxf)|a.dxf", seen);
      }
      finally { doc.CloseAndDiscard(); }
    }

    // selratix_building_select: the building (closed polyline with a code and a TYPUS) nearest to the picked point, asked
    // with the caller's prompt (it was read and then "" passed on).
    [Fact]
    public void Buildings_SelectAsksWithOwnPrompt()
    {
      Document doc = Doc();
      string[] h = new[] { 0, 20 }.Select(x =>
      {
        var p = new Polyline { Closed = true };
        foreach (var v in new[] { new Point2d(x, 0), new Point2d(x + 10, 0), new Point2d(x + 10, 10), new Point2d(x, 10) }) p.AddVertexAt(p.NumberOfVertices, v, 0, 0, 0);
        braraVia.AutoCAD.EED.RegApp(doc, "SelraTix_NT");
        p.XData = new ResultBuffer(new TypedValue(1001, "SelraTix_NT"), new TypedValue(1000, "0100010010"));
        braraVia.AutoCAD.TransactionHelper.RunIn(doc.Database, tr => { ((BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(p); tr.AddNewlyCreatedDBObject(p, true); });
        braraVia.SelraTix.Buildings.BuildingTypeSet(p.Handle.Value.ToString("X"), "Haus");
        return p.Handle.ToString();
      }).ToArray();
      doc.Database.SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
      doc.CloseAndDiscard();
      Assert.Equal("Haus wählen: 22,5\n<Entity name: " + h[1] + ">", Host("(selratix_building_select \"Haus wählen: \")", "22,5")[0]);
    }

    // selratix_project*: the project whose drawing folder (Z_PFAD) holds the drawing, its folders, the tab names, the projects.
    [Fact]
    public void Projects_OfTheDrawing()
    {
      braraVia.ADO.SQLite.Update(Path.Combine(_cat.Dir, "DBK", "SCProjekte.db"), "PROJEKTE", "NAME", (object)"B-Plan Nr. 1 Am Stadtpark",
        new System.Collections.Generic.Dictionary<string, object> { ["Z_PFAD"] = _dir + "/" }, out _);
      new Database(true, true).SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
      string[] r = Host("(selratix_project_getactive)", "(selratix_project_folders nil)", "(selratix_project_datafolder)", "(selratix_project_tabpagenames)",
        "(selratix_projects_list)", "(selratix_project_getactive \"/x/y.dxf\")");
      Assert.Equal("\"B-Plan Nr. 1 Am Stadtpark\"", r[0]);
      Assert.StartsWith("((\"Z_PFAD\" . \"" + _dir + "/\") (\"R_PFAD\" . \"/SelraTix/Projekte/BPlan_Nr1/Raster/\")", r[1]);
      Assert.Equal(new[] { "\"" + _dir + "\"", "((\"Z_PFAD\" . \"Zeichnungen\") (\"R_PFAD\" . \"Raster\") (\"S_PFAD\" . \"Schriftverkehr\") (\"T_PFAD\" . \"Texte\") (\"K_PFAD\" . \"Kalkulation\") (\"M_PFAD\" . \"Medien\"))",
        "((\"B-PLAN NR. 1 AM STADTPARK\" . \"B-Plan Nr. 1 Am Stadtpark\") (\"FNP 3. ÄNDERUNG\" . \"FNP 3. Änderung\"))", "nil" }, r.Skip(2));
    }

    [Fact]
    public void Product_FoldersAndUserName()
    {
      Assert.Equal(new[] { "\"SelraTix\"", "\"18\"", "\"" + Path.Combine(_cat.Dir, "DBK") + "/\"", "\"" + Path.Combine(_cat.Dir, "GFK") + "/\"",
        "\"Planer\"", "\"Planer\"", "T" },
        Host("(selratix_product_name)", "(selratix_product_rel)", "(selratix_product_db)", "(selratix_product_inst \"gfk\")",
          "(selratix_product_username \" Planer \")", "(selratix_product_username)", "(selratix_product_dataonnetwork \"\\\\\\\\srv\\\\share\")"));
    }
  }
}
