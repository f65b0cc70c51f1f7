using System;
using System.CodeDom.Compiler;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;
using braraVia.SelraTix;

namespace Tests
{
  // The project archive (027 HPProjektArchiv) from the host: SC_ProjectArchiv fills SCDialogs' archive dialog and writes the zip,
  // SC_ProjectRestore unpacks one into the project and profile tables (the version-17 dBase tables through the DBServer
  // stand-in) and the folders. The SC data copy is both SCStd's and the product's data folder; the support path holds GFK, PAT, LIN.
  public class BraraViaArchiveTests : SCDialogsEnv
  {
    const string Key = @"Software\Wow6432Node\braraVia\SelraTix\SelraTix18", Prof = @"Software\Autodesk\AutoCAD\R18.0\ACAD-8001:409\Profiles";
    readonly bool _had = Registry.CurrentUser.OpenSubKey(Prof) != null;

    public BraraViaArchiveTests()
    {
      using (var k = Registry.LocalMachine.CreateSubKey(Key)) k.SetValue("DataDir", Dir);
      using (var k = Registry.CurrentUser.CreateSubKey(Prof + @"\<<Unnamed Profile>>\General")) k.SetValue("ACAD", Dir + "/GFK;" + Dir + "/PAT;" + Dir + "/LIN");
      File.WriteAllText(Directory.CreateDirectory(Dir + "/PAT").FullName + "/sc.pat", "*GRASS,Gras\n90,0,0,0,0.125\n");
      File.WriteAllText(Directory.CreateDirectory(Dir + "/LIN").FullName + "/sc.lin", "*DASHED,__ __\nA,.5,-.25\n");
      File.WriteAllText(Directory.CreateDirectory(Dir + "/GFK/PREVIEWS/" + CatalogueEnv.P1).FullName + "/0300020010.DWG", "v");
      File.WriteAllText(Dir + "/GFK/SC_BAUM_E.DWG", "b");
    }

    public override void Dispose()
    {
      Registry.LocalMachine.DeleteSubKeyTree(Key, false);
      if (_had) using (var k = Registry.CurrentUser.OpenSubKey(Prof + @"\<<Unnamed Profile>>\General", true)) k.DeleteValue("ACAD");
      else Registry.CurrentUser.DeleteSubKeyTree(Prof, false);
      base.Dispose();
    }

    // A plug-in for the host that drives the modal forms: the archive dialog (its tree to tree.txt, the zip to a.zip), the file
    // dialog (picks a.zip) and message boxes (No).
    string Host(params string[] lines)
    {
      var p = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll", Path.Combine(AcadHost.Bin, "Autodesk.AutoCAD.dll") }, Dir + "/drv.dll");
      var r = new CSharpCodeProvider().CompileAssemblyFromSource(p, @"using System.IO; using System.Linq; using System.Reflection; using System.Windows.Forms;
public class Drv : Autodesk.AutoCAD.Runtime.IExtensionApplication {
  readonly Timer t = new Timer { Interval = 100 }; const BindingFlags F = BindingFlags.NonPublic | BindingFlags.Instance; const string D = @""" + Dir + @""";
  static string Tree(TreeNodeCollection ns) => string.Concat(ns.Cast<TreeNode>().Select(n => new string(' ', n.Level) + n.Name + ""\n"" + Tree(n.Nodes)));
  public void Initialize() {
    t.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && f.Tag == null).ToList()) {
      f.Tag = 1;
      if (f.GetType().Name == ""MessageBoxForm"") f.DialogResult = DialogResult.No;
      else if (f.GetType().Name == ""dlgProjektarchivierung"") {
        File.WriteAllText(D + ""/tree.txt"", Tree(((TreeView)f.GetType().GetField(""treeViewArchive"", F).GetValue(f)).Nodes));
        ((TextBox)f.GetType().GetField(""textBoxArchivdatei"", F).GetValue(f)).Text = D + ""/a.zip"";
        f.BeginInvoke((MethodInvoker)(() => { f.GetType().GetMethod(""buttonZip_Click"", F).Invoke(f, new object[2]); f.Close(); })); }
      else { var d = (FileDialog)f.GetType().GetField(""owner"", F).GetValue(f); d.FileName = D + ""/a.zip"";
        typeof(FileDialog).GetField(""disable_form_closed_event"", F).SetValue(d, true); f.DialogResult = DialogResult.OK; } } };
    t.Start(); }
  public void Terminate() { } }");
      Assert.Empty(r.Errors);
      return AcadHost.Run(Dir, "/ld braraVia.dll /ld " + p.OutputAssembly, lines);
    }

    // A drawing saved as .dwg (DXF text): an xref and an entity of profile P1 with code 0300020010 in model space.
    static void Drawing(string file, string xref)
    {
      var db = new Database(true, false);
      using (var t = db.TransactionManager.StartTransaction())
      {
        var bt = (BlockTable)t.GetObject(db.BlockTableId, OpenMode.ForWrite);
        var x = new BlockTableRecord { Name = "REF", PathName = xref };
        bt.Add(x);
        t.AddNewlyCreatedDBObject(x, true);
        var rat = (RegAppTable)t.GetObject(db.RegAppTableId, OpenMode.ForWrite);
        foreach (string a in new[] { "SelraTix_OP", "SelraTix_NT" }) { var ra = new RegAppTableRecord { Name = a }; rat.Add(ra); t.AddNewlyCreatedDBObject(ra, true); }
        var c = new Circle { XData = new ResultBuffer(new TypedValue(1001, "SelraTix_OP"), new TypedValue(1000, CatalogueEnv.P1), new TypedValue(1001, "SelraTix_NT"), new TypedValue(1000, "0300020010")) };
        ((BlockTableRecord)t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite)).AppendEntity(c);
        t.AddNewlyCreatedDBObject(c, true);
        t.Commit();
      }
      db.SaveAs(file, DwgVersion.Current);
    }

    // The job: (SC_ProjectArchiv "Archivtest") lists the project's tabs and files, the drawing's xref and the profile its objects
    // use (HP_GetOVProfiles on the opened drawing); the zip holds them with the profile's rows, preview, block, hatch and linetype.
    [Fact]
    public void ProjectArchiv_ListsTheProjectAndWritesTheZip()
    {
      string z = Directory.CreateDirectory(Dir + "/P/Z").FullName + "/";
      new Database(true, false).SaveAs(Directory.CreateDirectory(Dir + "/X").FullName + "/ref.dwg", DwgVersion.Current);
      Drawing(z + "PLAN.DWG", Dir + "/X/ref.dwg");
      Query("SCProjekte.db", "insert into PROJEKTE (NAME, Z_PFAD, R_PFAD) values ('Archivtest', '" + z + "', '" + Dir + "/P/R/')");
      Host("(SC_ProjectArchiv \"Archivtest\")");
      Assert.Equal("Archivtest\n Zeichnungen\n  " + z + "PLAN.DWG\n   " + Dir + "/X/ref.dwg\n   Objektprofile\n    Bebauungsplan (Muster)\n Raster\n Schriftverkehr\n Texte\n Kalkulation\n Medien\n",
        File.ReadAllText(Dir + "/tree.txt"));
      using (var a = ZipFile.OpenRead(Dir + "/a.zip"))
        Assert.Equal("0300020010.DWG ArchivInfo.xml Bebauungsplan (Muster).XML PLAN.DWG SCObjects.db SC_BAUM_E.DWG ref.dwg sc.lin sc.pat",
          string.Join(" ", a.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal)));
    }

    // Known fault: an xref named without a folder and found in a support folder was listed by its bare name, so it was not archived.
    [Fact]
    public void ProjectArchiv_TakesAnXrefFromTheSupportPath()
    {
      string z = Directory.CreateDirectory(Dir + "/P/Z").FullName + "/";
      new Database(true, false).SaveAs(Dir + "/GFK/sref.dwg", DwgVersion.Current);
      Drawing(z + "PLAN.DWG", "sref.dwg");
      Query("SCProjekte.db", "insert into PROJEKTE (NAME, Z_PFAD, R_PFAD) values ('Archivtest', '" + z + "', '" + Dir + "/P/R/')");
      Host("(SC_ProjectArchiv \"Archivtest\")");
      Assert.Contains("  " + z + "PLAN.DWG\n   " + Dir + "/GFK/sref.dwg\n", File.ReadAllText(Dir + "/tree.txt"));
      using (var a = ZipFile.OpenRead(Dir + "/a.zip"))
        Assert.Contains("sref.dwg", a.Entries.Select(e => e.FullName));
    }

    // The job: SC_ProjectRestore (archive picked in the file dialog) makes the new project a row of projekte.dbf (number from
    // autoinc.dbf) and, as the existing profile is not overwritten (No), a new profile in objprof.dbf; copies the project file,
    // the preview (GFK/<profile nr>), block, hatch and linetype files; logs to DBK/ArchivRestore.xml.
    // Known faults: the project number's lookup released the DB server just opened for the project row, so none was written;
    // the profile's ID went to a field UNIQEID, which objprof.dbf lacks; a profile without the Table element, which the archive
    // dialog never writes, aborted the restore.
    [Fact]
    public void ProjectRestore_IntoTablesAndFolders()
    {
      string src = Directory.CreateDirectory(Dir + "/arc").FullName + "/", dbk = DBK + "/";
      foreach (string f in new[] { "a.txt", "0300020010.DWG", "SC_BAUM_E.DWG", "sc.pat", "sc.lin" }) File.WriteAllText(src + f, f);
      File.WriteAllText(src + "ArchivInfo.xml", "<P><ProjectInfo><Name>Neu</Name><ProjectDirectories><TabName>Zeichnungen</TabName><TabDirectory>" + Dir +
        "/Neu/</TabDirectory><DBFieldName>Z_PFAD</DBFieldName></ProjectDirectories></ProjectInfo><Files><File><FileName>a.txt</FileName><PathName>/x/</PathName>" +
        "<Location>Z_PFAD</Location><FullFileName>/x/a.txt</FullFileName></File></Files><ObjectProfiles><Profile><Name>B-Plan</Name><ID>" + CatalogueEnv.P1 +
        "</ID><Description>Muster</Description><PreviewFiles><PreviewFile><PreviewFileName>0300020010.DWG</PreviewFileName></PreviewFile></PreviewFiles>" +
        "<Blocks><Block><BlockFileName>SC_BAUM_E.DWG</BlockFileName><BlockSubPath></BlockSubPath></Block></Blocks><Hatches><Hatch><HatchFileName>sc.pat</HatchFileName></Hatch></Hatches>" +
        "<Linetypes><Linetype><LinetypeFileName>sc.lin</LinetypeFileName></Linetype></Linetypes></Profile></ObjectProfiles></P>");
      ZipFile.CreateFromDirectory(src, Dir + "/a.zip");
      foreach (string f in new[] { "GFK/SC_BAUM_E.DWG", "PAT/sc.pat", "LIN/sc.lin" }) File.Delete(Dir + "/" + f);
      SCDialogsBalancesTests.Dbf(dbk + "autoinc.dbf", "SEARCHKEY C 10,COUNTER N 5", " P_NR|4", " OBJPROF|7");
      SCDialogsBalancesTests.Dbf(dbk + "projekte.dbf", "P_NR N 5,P_NAME C 20,PARENT C 5,Z_PFAD C 90,FIRSTWRITE D 8");
      SCDialogsBalancesTests.Dbf(dbk + "objprof.dbf", "PNAME C 20,DATEI C 8,UNIQUEID C 25,NR N 5");
      Host("SC_ProjectRestore");
      var log = XDocument.Load(dbk + "ArchivRestore.xml");
      Directory.Delete(log.Descendants("TempPath").Single().Value, true);
      Assert.Empty(log.Descendants("Error"));
      Assert.Equal("5|Neu|0|" + Dir + "/Neu/|" + DateTime.Today.ToString("dd.MM.yyyy"), Row(dbk + "projekte.dbf"));
      Assert.Equal("B-Plan|SCNT0008|" + log.Descendants("UNIQEID").Single().Value + "|8", Row(dbk + "objprof.dbf"));
      Assert.Equal("a.txt 0300020010.DWG SC_BAUM_E.DWG sc.pat sc.lin", string.Join(" ", new[] { "Neu/a.txt", "GFK/8/0300020010.DWG", "GFK/SC_BAUM_E.DWG", "PAT/sc.pat", "LIN/sc.lin" }.Select(f => File.ReadAllText(Dir + "/" + f))));
    }

    // The first record of a dBase table, its fields trimmed and joined by |.
    static string Row(string file)
    {
      var t = new global::SelraTix.DBServer.DBTable(file);
      return string.Join("|", Enumerable.Range(1, t.FCount).Select(i => t.FieldGetEx(t.FieldInfo(1, i)).Trim()));
    }

    // HP_GetOVProfiles (called for each drawing the archive opens): the distinct profiles of the SelraTix objects in model space.
    [Fact]
    public void GetOVProfiles_ProfilesOfModelSpaceObjects()
    {
      using (new CatalogueEnv())
      {
        Document doc = Application.DocumentManager.Add(null);
        try
        {
          using (var t = doc.Database.TransactionManager.StartTransaction())
          {
            var ms = (BlockTableRecord)t.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForWrite);
            foreach (var (p, c) in new[] { (CatalogueEnv.P2, "0200020010"), (CatalogueEnv.P1, "0100010010"), (CatalogueEnv.P2, "0100010010") })
            {
              foreach (string a in new[] { "SelraTix_OP", "SelraTix_NT" }) braraVia.AutoCAD.EED.RegApp(doc, a);
              var e = new Circle { XData = new ResultBuffer(new TypedValue(1001, "SelraTix_OP"), new TypedValue(1000, p), new TypedValue(1001, "SelraTix_NT"), new TypedValue(1000, c)) };
              ms.AppendEntity(e);
              t.AddNewlyCreatedDBObject(e, true);
            }
            t.Commit();
          }
          Assert.Equal(new[] { CatalogueEnv.P1, CatalogueEnv.P2 }, new HPProjektArchiv().HP_GetOVProfiles());
        }
        finally { ScObjData.UseList = false; doc.CloseAndDiscard(); }
      }
    }
  }
}
