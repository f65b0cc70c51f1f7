using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Gis.Map;
using braraVia.SCManager.CAD;
using SCDialogs;
using SCStandard;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Tests
{
    /// <summary>
    /// SCManager4CAD's jobs on a copy of the shipped SC data: from the AutoCAD host stand-in (acad.exe, a script) or
    /// in-process, called with a ResultBuffer as the host calls a LISP function.
    /// </summary>
    public class SCManager4CADTests : SCDialogsEnv
    {
        const string Projekt = "B-Plan Nr. 1 Am Stadtpark", Profil = "07E80115093000000ABCDEF01";
        readonly SCManager4CAD cad = new SCManager4CAD();
        readonly Autodesk.AutoCAD.ApplicationServices.Document doc = AcApp.DocumentManager.Add("");

        public SCManager4CADTests()
        {
            SCStd.SetUserSetting("PROJEKTMAPPE", "AKTIVESPROJEKT", Projekt);
            cad.Initialize();
        }

        public override void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            doc.CloseAndDiscard();
            base.Dispose();
        }

        static ResultBuffer Rb(params object[] a) => new ResultBuffer(a.Select(v => new TypedValue((int)(v is string ? LispDataType.Text : v is int ? LispDataType.Int32 : LispDataType.Double), v)).ToArray());

        /// <summary>Runs the lines in acad.exe with SCManager.CAD loaded, from the folder holding the Map add-on.</summary>
        string Host(params string[] lines) => AcadHost.Run(Dir, "/ld SCManager.CAD.dll", lines);

        /// <summary>An executable script that logs how it was started (its path) to Dir/started.</summary>
        string Program(string name)
        {
            string exe = Path.Combine(Dir, name);
            File.WriteAllText(exe, "#!/bin/sh\necho \"$0\" >> \"" + Path.Combine(Dir, "started") + "\"\n");
            Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            return exe;
        }

        string Started()
        {
            string log = Path.Combine(Dir, "started");
            for (int i = 0; i < 50 && !File.Exists(log); i++) Thread.Sleep(100);
            return File.ReadAllText(log).Trim();
        }

        [Fact]
        public void Copy_PutsTheTextOnTheClipboard()
        {
            Assert.Equal(1, cad.SCManager_Copy(Rb("Zeile 1|Zeile 2")));
            Assert.Equal("Zeile 1" + Environment.NewLine + "Zeile 2", Clipboard.GetText());
        }

        [Fact]
        public void ShowMessage_ShowsTheTextUnderTheSymbolsCaption()
        {
            using (var b = new Boxes())
            {
                Assert.Equal(true, cad.SCManager_ShowMessage(Rb("warning", "Achtung|Text")));
                Assert.Equal("SelraTix Hinweis|Achtung" + Environment.NewLine + "Text", b.Seen.Single());
            }
        }

        [Fact]
        public void CreateEmail_HandsTheMailtoLinkToTheShell()
        {
            Program("mailto:a@b.de?subject=Betreff&body=Text");
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", Dir + ":" + path);
            try { Assert.Equal(true, cad.SCManager_CreateEmail(Rb("a@b.de", "Betreff", "Text"))); }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            Assert.EndsWith("/mailto:a@b.de?subject=Betreff&body=Text", Started());
        }

        [Fact]
        public void Showfile_OpensAnExistingFile()
        {
            string exe = Program("zeige");
            Assert.Equal(0, cad.SCManager_Showfile(Rb(exe + ".fehlt")));
            Assert.Equal(1, cad.SCManager_Showfile(Rb(exe)));
            Assert.Equal(exe, Started());
        }

        [Fact]
        public void ShowGesetz_OpensTheLawsLinkFromTheSettings()
        {
            SCStd.SetUserSetting("LINKS_GESETZE", "LBO_BERL", Program("lbo"));
            cad.SCManager_ShowGesetz(Rb("LBO_Berlin"));
            Assert.EndsWith("/lbo", Started());
        }

        [Fact]
        public void FileCreate_FileWriteLine_WriteTheFile()
        {
            string f = Path.Combine(Dir, "neu.txt");
            Assert.True(cad.SCManager_FileCreate(Rb(f)));
            Assert.True(cad.SCManager_FileWriteLine(Rb(f, "Zeile 1")) && cad.SCManager_FileWriteLine(Rb(f, "Zeile 2")));
            Assert.Equal(new[] { "Zeile 1", "Zeile 2" }, File.ReadAllLines(f));
        }

        [Fact]
        public void Host_InfoAndSettings_AndTheMapAddOnOnAMapPlatform()
        {
            SCStd.SetUserSetting("CAD", "PLATFORMNAME", "AutoCAD Map 3D");
            string o = Host("(SCManager_GetTBVersion)", "(SCManager_GetActiveProject)", "(SCManager_GetName)", "(SCManager_GetCaption)", "(SCManager_GetCurrentLanguage)",
                "(SCManager_CallSignothekAtStart)", "(SCManager_GetSCUserName)", "(SCManager_GetSystemInfo \"GFK-PFAD\")", "(SCManager_GetSystemInfo \"REG\")",
                "(SCManager_ReloadMenu)", "(SCManager_AttachDWG \"" + Path.Combine(Dir, "fehlt.dwg") + "\")");
            Assert.Contains("Ich initialisiere SelraTix-Manager-GIS-Funktionen", o);
            string[] r = o.Split('\n').Where(l => l.Length > 0 && !l.StartsWith("Command:") && !l.StartsWith("Ich")).ToArray();
            Assert.Equal(new[] { "\"2009\"", "\"" + Projekt + "\"", "\"SelraTix 18\"", "\"SelraTix  Manager\"", "\"de\"", "0", "\"" + Environment.UserName + "\"",
                "\"" + Dir + "/GFK/\"", "\"Software\\\\braraVia\\\\SelraTix\\\\SelraTix18\"", "nil", "nil" }, r);
            Assert.Contains("SelraTix:\\\\fehlt.dwg Fehler beim Zuordnen einer Zeichnung", File.ReadAllText(Path.Combine(DBK, "SCError.LOG")));
        }

        [Fact]
        public void AttachDWG_AttachesTheDrawingThroughTheAlias()
        {
            string dwg = Path.Combine(Dir, "plan.dwg");
            File.WriteAllText(dwg, "");
            SCStd.SetUserSetting("GIS", "ALIASNAME", "SC" + Path.GetFileName(Dir));
            new SCManager4Map().SCManager_AttachDWG(Rb(dwg));
            var d = HostMapApplicationServices.Application.ActiveProject.DrawingSet.DirectAttachedDrawings.Last();
            Assert.Equal(("SC" + Path.GetFileName(Dir) + ":\\\\plan.dwg", dwg), (d.AliasPath, d.ActualPath));
        }

        [Fact]
        public void StartObjVW_ShowsTheObjectManagementAtTheCode_OnceOnly()
        {
            cad.SCManager_StartObjVW(Rb("0100010020"));
            cad.SCManager_StartObjVW(Rb(Profil, "0200010010"));
            var ov = Application.OpenForms.OfType<dlgObjectManagment>().Single();
            Assert.Equal("0200010010", F<TreeView>(ov, "treeViewObjects").SelectedNode.Tag);
        }

        [Fact]
        public void OVRegen_ReloadsTheObjectManagement()
        {
            cad.SCManager_StartObjVW(null);
            Query("SCObjects.db", "insert into OBJEKTE (CODE_NR, UNIQUEID) values ('0100010030', '" + Profil + "')");
            cad.SCManager_OVRegen(null);
            cad.SCManager_StartObjVW(Rb("0100010030"));
            Assert.Equal("0100010030", F<TreeView>(Application.OpenForms.OfType<dlgObjectManagment>().Single(), "treeViewObjects").SelectedNode.Tag);
        }

        [Fact]
        public void Host_ProfileQueries_OnTheActiveProfile()
        {
            string o = Host("(SCManager_SetActiveProfileByID \"07e80115093100000abcdef02\")", "(SCManager_FieldGet \"P1_BREIT\" \"0200010010\")",
                "(SCManager_SetActiveProfileByID \"UNBEKANNT\")", "(SCManager_OVQuery \"CODE_NR,FLAECHE,P1_BREIT\" \"FLAECHE>1\")");
            Assert.Contains("\"07e80115093100000abcdef02\")\n1\nCommand: (SCManager_FieldGet \"P1_BREIT\" \"0200010010\")\n0.35\n", o);
            Assert.Contains("\"UNBEKANNT\")\n0\nCommand: (SCManager_OVQuery \"CODE_NR,FLAECHE,P1_BREIT\" \"FLAECHE>1\")\n((\"0200010010\" 2 0.35) (\"0200020010\" 3 0.0))\n", o);
        }

        [Fact]
        public void GetUsedProfiles_ListsTheProfilesInTheDrawingsXData()
        {
            var db = doc.Database;
            using (var t = db.TransactionManager.StartTransaction())
            {
                var rat = (RegAppTable)t.GetObject(db.RegAppTableId, OpenMode.ForWrite);
                var app = new RegAppTableRecord { Name = "SelraTix_OP" };
                rat.Add(app);
                t.AddNewlyCreatedDBObject(app, true);
                var ms = (BlockTableRecord)t.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                foreach (var p in new[] { Profil, "FREMD", Profil })
                {
                    var l = new Line(Point3d.Origin, new Point3d(1, 1, 0));
                    ms.AppendEntity(l);
                    t.AddNewlyCreatedDBObject(l, true);
                    l.XData = new ResultBuffer(new TypedValue(1001, "SelraTix_OP"), new TypedValue(1000, p));
                }
                t.Commit();
            }
            Assert.Equal(new[] { Profil, "FREMD" }, cad.SCManager_GetUsedProfiles(null));
        }

        [Fact]
        public void Host_CreateDB_WriteDB_CloseDB_WriteTheDrawingsBalance()
        {
            string o = Host("(SCManager_CreateDB \"Neu.dwg\" \"LI\")",
                "(SCManager_WriteDB \"0200020010\" \"Baugrenze\" 120.5 \"L1\" \"LI\" \"Planung\" 1 0 0 0 \"" + Profil + "\" 0 0 \"\" \"\" \"\" \"\" \"\" \"\" \"\" 0 7)",
                "(SCManager_CloseDB)", "(SCManager_Write2TB)");
            Assert.DoesNotContain("error", o);
            var r = Query("SCProjekte.db", "select b.* from BILANZWERTE b join ZEICHNUNGEN z on z.ID = b.ZEICHNUNG_ID where z.Z_NAME = 'NEU' and z.PROJEKT_ID = 1").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(("2", "0200020010", 120.5, "Bebauungsplan (Muster)", 7L), (r["ART"].ToString(), r["CODE_NR"], r["FLAECHE"], r["UNIQUEID"], r["LFD_NUM"]));
        }

        [Fact]
        public void ShowFlBil_HideFlBil_ShowAndCloseTheDrawingsBalance()
        {
            cad.SCManager_ShowFlBil(Rb("bplan_nr1"));
            var d = Application.OpenForms.OfType<dlgBalance>().Single();
            Assert.Equal(("1", "1"), (F<string>(d, "m_ProjectID"), F<string>(d, "m_DrawingID")));
            cad.SCManager_HideFlBil(null);
            Assert.True(d.IsDisposed);
        }

        [Fact]
        public void ShowProject_ShowsTheProject()
        {
            cad.SCManager_ShowProject(Rb(Projekt));
            Assert.Equal(Projekt, Application.OpenForms.OfType<dlgProject>().Single().ProjectName);
        }

        [Fact]
        public void ShowProject_UnknownProjectInANewFolder_IsCreatedUnderItsName()
        {
            string z = Path.Combine(Dir, "Neu", "Zeichnungen") + "/";
            cad.SCManager_ShowProject(Rb("Neues Projekt", z));
            Assert.Equal(z, Scalar("SCProjekte.db", "select Z_PFAD from PROJEKTE where NAME = 'Neues Projekt'"));
            Assert.Equal("Neues Projekt", Application.OpenForms.OfType<dlgProject>().Single().ProjectName);
        }
        /// <summary>Project 1's drawing folder in the temp folder.</summary>
        string ZFolder()
        {
            string z = Path.Combine(Dir, "Z") + "/";
            Directory.CreateDirectory(z);
            Query("SCProjekte.db", "update PROJEKTE set Z_PFAD = '" + z + "' where ID = 1");
            return z;
        }

        [Fact]
        public void ProjectArchiv_ListsTheProjectsDrawingsWithTheirXrefsAndProfiles()
        {
            string z = ZFolder(), dwg = z + "PLAN.DWG";
            new Database(true, false).SaveAs(z + "ref.dxf", DwgVersion.Current);
            var db = new Database(true, false);
            using (var t = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)t.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var x = new BlockTableRecord { Name = "REF", PathName = "ref.dxf" };
                bt.Add(x);
                t.AddNewlyCreatedDBObject(x, true);
                t.Commit();
            }
            db.SaveAs(dwg, DwgVersion.Current);
            TreeNode root = null;
            using (new Boxes(other: f => { root = F<TreeView>(f, "treeViewArchive").Nodes[0]; f.Close(); }))
                cad.SCManager_ProjectArchiv(Rb(Projekt));
            Assert.Equal(Projekt, root.Name);
            Assert.Equal(z + "ref.dxf", root.Nodes.Find(dwg, true).Single().Nodes.Cast<TreeNode>().Single().Name);
        }

        /// <summary>Restores an archive of project <c>name</c> with a.txt and profile <c>Profil</c> as "Bebauungsplan (Archiv)",
        /// picked in the file dialog; message boxes are answered with <c>answer</c>.</summary>
        Boxes Restore(string name, DialogResult answer)
        {
            string zip = Path.Combine(Dir, "archiv.zip"), src = Path.Combine(Dir, "archiv");
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "a.txt"), "A");
            File.WriteAllText(Path.Combine(src, "ArchivInfo.xml"), "<P><ProjectInfo><Name>" + name + "</Name>" + string.Concat("Z_PFAD,R_PFAD,S_PFAD,T_PFAD,K_PFAD,M_PFAD".Split(',').Select(f =>
                "<ProjectDirectories><TabName>" + f + "</TabName><TabDirectory>" + Dir + "/Neu/" + f + "/</TabDirectory><DBFieldName>" + f + "</DBFieldName></ProjectDirectories>")) +
                "</ProjectInfo><Files><File><FileName>a.txt</FileName><PathName>Z_PFAD</PathName>" +
                "<FullFileName>a.txt</FullFileName></File></Files><ObjectProfiles><Profile><Name>Bebauungsplan (Archiv)</Name><ID>" + Profil +
                "</ID><Table>OBJEKTE</Table><Description>aus dem Archiv</Description></Profile></ObjectProfiles></P>");
            ZipFile.CreateFromDirectory(src, zip);
            const string key = @"Software\Autodesk\AutoCAD\R18.0\ACAD-8001:409\Profiles";
            bool had = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key) != null;
            using (var k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key + @"\<<Unnamed Profile>>\General"))
                k.SetValue("ACAD", Dir + "/GFK/;" + Dir + "/PAT/;" + Dir + "/LIN/");
            var b = new Boxes(answer, f =>
            {
                var d = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                d.FileName = zip; // chosen without Mono's check of the dialog's last folder (~/.mono/mwf_config), which may be gone
                typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(d, true);
                f.DialogResult = DialogResult.OK;
            });
            try { cad.SC_ProjectRestore(); }
            finally
            {
                b.Dispose();
                Directory.Delete(System.Xml.Linq.XDocument.Load(Path.Combine(DBK, "ArchivRestore.xml")).Descendants("TempPath").Single().Value, true);
                if (had) using (var k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key + @"\<<Unnamed Profile>>\General", true)) k.DeleteValue("ACAD");
                else Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key);
            }
            return b;
        }

        [Fact]
        public void SC_ProjectRestore_IntoTheExistingProject_OverwritesTheProfileOnYes()
        {
            string z = ZFolder();
            var b = Restore(Projekt, DialogResult.Yes);
            Assert.Equal(2, b.Seen.Count);
            Assert.Equal(1L, Scalar("SCProjekte.db", "select count(*) from PROJEKTE where NAME = '" + Projekt + "'"));
            Assert.Equal("A", File.ReadAllText(z + "a.txt"));
            Assert.Equal("Bebauungsplan (Archiv)", Scalar("SCObjects.db", "select group_concat(PNAME) from PROFILE where PNAME like 'Bebauungsplan%'"));
            Assert.Contains("Projektwiederherstellung", File.ReadAllText(Path.Combine(DBK, "ArchivRestore.xml")));
        }

        [Fact]
        public void SC_ProjectRestore_AsANewProject_KeepsTheProfileOnNo()
        {
            Restore("Neu aus Archiv", DialogResult.No);
            Assert.Equal(Dir + "/Neu/Z_PFAD/", Scalar("SCProjekte.db", "select Z_PFAD from PROJEKTE where NAME = 'Neu aus Archiv'"));
            Assert.Equal("A", File.ReadAllText(Dir + "/Neu/Z_PFAD/a.txt"));
            Assert.Equal("Bebauungsplan (Muster)", Scalar("SCObjects.db", "select group_concat(PNAME) from PROFILE where PNAME like 'Bebauungsplan%'"));
        }
    }
}
