/*
 * Tests the CAD manager's LISP-callable functions on a copy of the SC data, with one initialized
 * SCManager4CAD and one new drawing per test. Most functions are called directly with arguments
 * packed by Rb; the Host tests run LISP expressions in acad.exe instead and parse its console
 * output. External launches are checked through shell scripts made by Program, which append the
 * path they were started with to a log that Started reads back. The archive tests build project
 * 1's folders with Folders, archive them by driving the archive dialog through Boxes callbacks,
 * and restore the result. Dispose closes forms and the drawing before the base class deletes the
 * data folder.
 */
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
        /// <summary>
        /// Projekt is the project made active in the constructor (ID 1 in the queries below).
        /// Profil is the profile ID written into OBJEKTE rows and drawing XData.
        /// </summary>
        const string Projekt = "B-Plan Nr. 1 Am Stadtpark", Profil = "07E80115093000000ABCDEF01";
        readonly SCManager4CAD cad = new SCManager4CAD();
        readonly Autodesk.AutoCAD.ApplicationServices.Document doc = AcApp.DocumentManager.Add("");
        /// <summary>
        /// Kept here so that Dispose can still dispose it, because a closed form no longer appears
        /// in Application.OpenForms.
        /// </summary>
        Form archive; // the archive dialog, closed but not disposed by SCManager_ProjectArchiv

        public SCManager4CADTests()
        {
            // Later tests read this project back (GetActiveProject in the Host output), and
            // ShowFlBil looks up drawings in it.
            SCStd.SetUserSetting("PROJEKTMAPPE", "AKTIVESPROJEKT", Projekt);
            cad.Initialize();
        }

        public override void Dispose()
        {
            // Copied to a list because disposing a form removes it from OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            archive?.Dispose();
            // The drawing is discarded without saving, and only then does base.Dispose delete the
            // data folder.
            doc.CloseAndDiscard();
            base.Dispose();
        }

        /// <summary>
        /// Each value is tagged by its runtime type: a string becomes Text, an int becomes Int32
        /// and anything else becomes Double. For example, Rb("a", 7, 0.5) gives Text, Int32 and
        /// Double.
        /// </summary>
        static ResultBuffer Rb(params object[] a) => new ResultBuffer(a.Select(v => new TypedValue((int)(v is string ? LispDataType.Text : v is int ? LispDataType.Int32 : LispDataType.Double), v)).ToArray());

        /// <summary>Runs the lines in acad.exe with SCManager.CAD loaded, from the folder holding the Map add-on.</summary>
        string Host(params string[] lines) => AcadHost.Run(Dir, "/ld SCManager.CAD.dll", lines);

        /// <summary>An executable script that logs how it was started (its path) to Dir/started.</summary>
        string Program(string name)
        {
            string exe = Path.Combine(Dir, name);
            // "$0" is the path the script was started by, so the log shows how the launching code
            // resolved it.
            File.WriteAllText(exe, "#!/bin/sh\necho \"$0\" >> \"" + Path.Combine(Dir, "started") + "\"\n");
            // The mode change is awaited so that the script is executable before any test launches
            // it.
            Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            return exe;
        }

        string Started()
        {
            string log = Path.Combine(Dir, "started");
            // Launches are asynchronous, so the loop polls up to 50 × 100 ms = 5 s for the log to
            // appear.
            for (int i = 0; i < 50 && !File.Exists(log); i++) Thread.Sleep(100);
            return File.ReadAllText(log).Trim();
        }

        [Fact]
        public void Copy_PutsTheTextOnTheClipboard()
        {
            // The "|" in the argument turns into a line break on the clipboard.
            Assert.Equal(1, cad.SCManager_Copy(Rb("Zeile 1|Zeile 2")));
            Assert.Equal("Zeile 1" + Environment.NewLine + "Zeile 2", Clipboard.GetText());
        }

        [Fact]
        public void ShowMessage_ShowsTheTextUnderTheSymbolsCaption()
        {
            using (var b = new Boxes())
            {
                // The caption comes from the symbol argument ("warning" gives "SelraTix Hinweis"),
                // and the text is split at "|" like Copy.
                Assert.Equal(true, cad.SCManager_ShowMessage(Rb("warning", "Achtung|Text")));
                Assert.Equal("SelraTix Hinweis|Achtung" + Environment.NewLine + "Text", b.Seen.Single());
            }
        }

        [Fact]
        public void CreateEmail_HandsTheMailtoLinkToTheShell()
        {
            // A script named exactly like the link is placed in Dir, and Dir is put first on PATH,
            // so handing the link to the shell starts that script. PATH is restored in finally
            // even if the call throws.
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
            // A missing file gives 0 and launches nothing; an existing one gives 1 and is started.
            Assert.Equal(0, cad.SCManager_Showfile(Rb(exe + ".fehlt")));
            Assert.Equal(1, cad.SCManager_Showfile(Rb(exe)));
            Assert.Equal(exe, Started());
        }

        [Fact]
        public void ShowGesetz_OpensTheLawsLinkFromTheSettings()
        {
            // The argument "LBO_Berlin" is looked up under the key LBO_BERL of section
            // LINKS_GESETZE, as this test pins.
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
            // The Map platform name makes the host load the GIS functions, whose start message is
            // asserted next.
            SCStd.SetUserSetting("CAD", "PLATFORMNAME", "AutoCAD Map 3D");
            string o = Host("(SCManager_GetTBVersion)", "(SCManager_GetActiveProject)", "(SCManager_GetName)", "(SCManager_GetCaption)", "(SCManager_GetCurrentLanguage)",
                "(SCManager_CallSignothekAtStart)", "(SCManager_GetSCUserName)", "(SCManager_GetSystemInfo \"GFK-PFAD\")", "(SCManager_GetSystemInfo \"REG\")",
                "(SCManager_ReloadMenu)", "(SCManager_AttachDWG \"" + Path.Combine(Dir, "fehlt.dwg") + "\")");
            Assert.Contains("Ich initialisiere SelraTix-Manager-GIS-Funktionen", o);
            // Echo lines ("Command:") and the manager's messages (starting "Ich") are dropped,
            // which leaves one result per expression in call order: 11 here.
            string[] r = o.Split('\n').Where(l => l.Length > 0 && !l.StartsWith("Command:") && !l.StartsWith("Ich")).ToArray();
            // ReloadMenu and the AttachDWG of a missing drawing both return nil.
            Assert.Equal(new[] { "\"2009\"", "\"" + Projekt + "\"", "\"SelraTix 18\"", "\"SelraTix  Manager\"", "\"de\"", "0", "\"" + Environment.UserName + "\"",
                "\"" + Dir + "/GFK/\"", "\"Software\\\\braraVia\\\\SelraTix\\\\SelraTix18\"", "nil", "nil" }, r);
            // The failed attach is written to SCError.LOG under the drawing's alias path.
            Assert.Contains("SelraTix:\\\\fehlt.dwg Fehler beim Zuordnen einer Zeichnung", File.ReadAllText(Path.Combine(DBK, "SCError.LOG")));
        }

        [Fact]
        public void AttachDWG_AttachesTheDrawingThroughTheAlias()
        {
            string dwg = Path.Combine(Dir, "plan.dwg");
            File.WriteAllText(dwg, "");
            // The alias is named after Dir's folder, so it differs on each run, and the expected
            // alias path is that name followed by ":\\" and the file name.
            SCStd.SetUserSetting("GIS", "ALIASNAME", "SC" + Path.GetFileName(Dir));
            new SCManager4Map().SCManager_AttachDWG(Rb(dwg));
            var d = HostMapApplicationServices.Application.ActiveProject.DrawingSet.DirectAttachedDrawings.Last();
            Assert.Equal(("SC" + Path.GetFileName(Dir) + ":\\\\plan.dwg", dwg), (d.AliasPath, d.ActualPath));
        }

        // Known fault: an alias of the configured name that named another folder was reused, so the drawing was looked for there.
        [Fact]
        public void AttachDWG_RedefinesAnAliasOfAnotherFolder()
        {
            // The "SC2" alias first points to Dir/alt, a folder that does not hold the drawing;
            // the expected actual path is still the drawing's own path.
            string dwg = Path.Combine(Dir, "plan.dwg"), alias = "SC2" + Path.GetFileName(Dir);
            File.WriteAllText(dwg, "");
            HostMapApplicationServices.Application.Aliases.AddAlias(alias, Path.Combine(Dir, "alt"));
            SCStd.SetUserSetting("GIS", "ALIASNAME", alias);
            new SCManager4Map().SCManager_AttachDWG(Rb(dwg));
            // LastOrDefault with d?. makes a missing attachment fail the assertion instead of
            // throwing.
            var d = HostMapApplicationServices.Application.ActiveProject.DrawingSet.DirectAttachedDrawings.LastOrDefault();
            Assert.Equal((alias + ":\\\\plan.dwg", dwg), (d?.AliasPath, d?.ActualPath));
        }

        [Fact]
        public void StartObjVW_ShowsTheObjectManagementAtTheCode_OnceOnly()
        {
            // Two calls, the second with a profile and a code. Single proves that only one dialog
            // was opened, and the selected node shows the second code.
            cad.SCManager_StartObjVW(Rb("0100010020"));
            cad.SCManager_StartObjVW(Rb(Profil, "0200010010"));
            var ov = Application.OpenForms.OfType<dlgObjectManagment>().Single();
            Assert.Equal("0200010010", F<TreeView>(ov, "treeViewObjects").SelectedNode.Tag);
        }

        [Fact]
        public void OVRegen_ReloadsTheObjectManagement_AndDropsItOnceClosed()
        {
            cad.SCManager_StartObjVW(null);
            // The row is added behind the open dialog's back, so only OVRegen can make code
            // 0100010030 selectable.
            Query("SCObjects.db", "insert into OBJEKTE (CODE_NR, UNIQUEID) values ('0100010030', '" + Profil + "')");
            cad.SCManager_OVRegen(null);
            cad.SCManager_StartObjVW(Rb("0100010030"));
            var ov = Application.OpenForms.OfType<dlgObjectManagment>().Single();
            Assert.Equal("0100010030", F<TreeView>(ov, "treeViewObjects").SelectedNode.Tag);
            // Closing through the dialog's own button handler; the OVRegen that follows then
            // clears m_dlgOV instead of reloading.
            M(ov, "buttonClose_Click"); // Beenden
            cad.SCManager_OVRegen(null);
            Assert.Null(F<dlgObjectManagment>(cad, "m_dlgOV"));
        }

        [Fact]
        public void Host_ProfileQueries_OnTheActiveProfile()
        {
            // The profile ID is given in lower case, and 1 reports success. The unknown ID returns
            // 0, yet the later OVQuery still yields P1_BREIT 0.35 for 0200010010, the value read
            // under the first profile.
            string o = Host("(SCManager_SetActiveProfileByID \"07e80115093100000abcdef02\")", "(SCManager_FieldGet \"P1_BREIT\" \"0200010010\")",
                "(SCManager_SetActiveProfileByID \"UNBEKANNT\")", "(SCManager_OVQuery \"CODE_NR,FLAECHE,P1_BREIT\" \"FLAECHE>1\")");
            Assert.Contains("\"07e80115093100000abcdef02\")\n1\nCommand: (SCManager_FieldGet \"P1_BREIT\" \"0200010010\")\n0.35\n", o);
            Assert.Contains("\"UNBEKANNT\")\n0\nCommand: (SCManager_OVQuery \"CODE_NR,FLAECHE,P1_BREIT\" \"FLAECHE>1\")\n((\"0200010010\" 2 0.35) (\"0200020010\" 3 0.0))\n", o);
        }

        [Fact]
        public void GetUsedProfiles_ListsTheProfilesInTheDrawingsXData()
        {
            // Three lines with profiles Profil, FREMD and Profil; the result lists each profile
            // once, in the order first seen.
            Lines(doc.Database, null, Profil, "FREMD", Profil);
            Assert.Equal(new[] { Profil, "FREMD" }, cad.SCManager_GetUsedProfiles(null));
        }

        /// <summary>Adds an xref REF to <c>xref</c> (unless null) and a line in model space per profile, the profile in its XData.</summary>
        static void Lines(Database db, string xref, params string[] profiles)
        {
            using (var t = db.TransactionManager.StartTransaction())
            {
                // The block table is opened for write only because the xref definition may be
                // added to it.
                var bt = (BlockTable)t.GetObject(db.BlockTableId, OpenMode.ForWrite);
                if (xref != null)
                {
                    // Setting PathName makes the block record an external reference to that file.
                    var x = new BlockTableRecord { Name = "REF", PathName = xref };
                    bt.Add(x);
                    t.AddNewlyCreatedDBObject(x, true);
                }
                var rat = (RegAppTable)t.GetObject(db.RegAppTableId, OpenMode.ForWrite);
                var app = new RegAppTableRecord { Name = "SelraTix_OP" };
                rat.Add(app);
                // The application name has to be registered in the RegApp table before XData with
                // group 1001 can name it.
                t.AddNewlyCreatedDBObject(app, true);
                var ms = (BlockTableRecord)t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                foreach (var p in profiles)
                {
                    var l = new Line(Point3d.Origin, new Point3d(1, 1, 0));
                    ms.AppendEntity(l);
                    t.AddNewlyCreatedDBObject(l, true);
                    l.XData = new ResultBuffer(new TypedValue(1001, "SelraTix_OP"), new TypedValue(1000, p));
                }
                // Without Commit, disposing the transaction would discard the new objects.
                t.Commit();
            }
        }

        [Fact]
        public void Host_CreateDB_WriteDB_CloseDB_WriteTheDrawingsBalance()
        {
            // The drawing "Neu.dwg" is stored as Z_NAME 'NEU', and the last WriteDB argument, 7,
            // ends up in LFD_NUM.
            string o = Host("(SCManager_CreateDB \"Neu.dwg\" \"LI\")",
                "(SCManager_WriteDB \"0200020010\" \"Baugrenze\" 120.5 \"L1\" \"LI\" \"Planung\" 1 0 0 0 \"" + Profil + "\" 0 0 \"\" \"\" \"\" \"\" \"\" \"\" \"\" 0 7)",
                "(SCManager_CloseDB)", "(SCManager_Write2TB)");
            Assert.DoesNotContain("error", o);
            var r = Query("SCProjekte.db", "select b.* from BILANZWERTE b join ZEICHNUNGEN z on z.ID = b.ZEICHNUNG_ID where z.Z_NAME = 'NEU' and z.PROJEKT_ID = 1").Rows.Cast<System.Data.DataRow>().Single();
            // UNIQUEID in BILANZWERTE holds the profile's name, not its ID.
            Assert.Equal(("2", "0200020010", 120.5, "Bebauungsplan (Muster)", 7L), (r["ART"].ToString(), r["CODE_NR"], r["FLAECHE"], r["UNIQUEID"], r["LFD_NUM"]));
        }

        [Fact]
        public void ShowFlBil_HideFlBil_ShowAndCloseTheBalanceOfADrawingOfTheProject()
        {
            // An unknown drawing opens nothing. Under an unknown active project nothing opens
            // either, and no error is logged. Only the known project with drawing bplan_nr1 opens
            // the balance for project 1 and drawing 1.
            cad.SCManager_ShowFlBil(Rb("fremd"));
            Assert.Empty(Application.OpenForms.OfType<dlgBalance>());
            SCStd.SetUserSetting("PROJEKTMAPPE", "AKTIVESPROJEKT", "Unbekannt");
            cad.SCManager_ShowFlBil(Rb("bplan_nr1"));
            Assert.Empty(Application.OpenForms.OfType<dlgBalance>());
            Assert.False(File.Exists(Path.Combine(DBK, "SCError.LOG")));
            SCStd.SetUserSetting("PROJEKTMAPPE", "AKTIVESPROJEKT", Projekt);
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
            // The folder has a trailing "/" and is expected to be stored verbatim in Z_PFAD.
            string z = Path.Combine(Dir, "Neu", "Zeichnungen") + "/";
            cad.SCManager_ShowProject(Rb("Neues Projekt", z));
            Assert.Equal(z, Scalar("SCProjekte.db", "select Z_PFAD from PROJEKTE where NAME = 'Neues Projekt'"));
            Assert.Equal("Neues Projekt", Application.OpenForms.OfType<dlgProject>().Single().ProjectName);
        }

        string P => Path.Combine(Dir, "P") + "/";
        string Zip => Path.Combine(Dir, "archiv.zip");

        /// <summary>Project 1's folders under P: Z (PLAN.DWG, with an xref to ref.dxf and a line of profile Profil),
        /// S (BRIEF.PDF) and T (NOTIZ.TXT); the profile's preview of 0100010010.</summary>
        void Folders()
        {
            string p = P;
            foreach (string f in new[] { "Z", "S", "T" })
            {
                Directory.CreateDirectory(p + f);
                // Each path is stored with a trailing "/", as the archive and restore code expects
                // for folder columns.
                Query("SCProjekte.db", "update PROJEKTE set " + f + "_PFAD = '" + p + f + "/' where ID = 1");
            }
            File.WriteAllText(p + "S/BRIEF.PDF", "B");
            File.WriteAllText(p + "T/NOTIZ.TXT", "N");
            // The preview lies under GFK/PREVIEWS/<profile ID>, and its content "V" lets the
            // restore tests recognise the copy.
            File.WriteAllText(Directory.CreateDirectory(Path.Combine(Dir, "GFK", "PREVIEWS", Profil)).FullName + "/0100010010.DWG", "V");
            // An empty default drawing that is not tied to a document serves as the xref target.
            new Database(true, false).SaveAs(p + "Z/ref.dxf", DwgVersion.Current);
            var db = new Database(true, false);
            // The xref is named relatively, so it resolves next to PLAN.DWG.
            Lines(db, "ref.dxf", Profil);
            db.SaveAs(p + "Z/PLAN.DWG", DwgVersion.Current);
        }

        /// <summary>Archives project 1 with SCManager_ProjectArchiv, the archive dialog writing Zip; returns the dialog's tree.</summary>
        TreeNode Archive()
        {
            TreeNode root = null;
            using (new Boxes(other: f =>
            {
                // Every other form is closed, and so is any archive dialog shown after the first
                // one, so only one dialog is driven.
                if (!(f is dlgProjektarchivierung) || root != null) { f.Close(); return; }
                archive = f;
                root = F<TreeView>(f, "treeViewArchive").Nodes[0];
                F<TextBox>(f, "textBoxArchivdatei").Text = Zip;
                // Posted so that the zip click runs once the dialog is shown and the callback has
                // returned; closing it afterwards lets SCManager_ProjectArchiv return.
                f.BeginInvoke((MethodInvoker)(() => { M(f, "buttonZip_Click"); f.Close(); }));
            }))
                cad.SCManager_ProjectArchiv(Rb(Projekt));
            return root;
        }

        [Fact]
        public void ProjectArchiv_ListsAndZipsTheFilesOfEachTabsTypes_TheXrefsAndProfiles()
        {
            Folders();
            TreeNode root = Archive();
            string p = P;
            Assert.Equal(Projekt, root.Name);
            // Under the drawing node are its xref and an "Objektprofile" node for the profiles
            // found in its XData.
            Assert.Equal(new[] { p + "Z/ref.dxf", "Objektprofile" }, root.Nodes.Find(p + "Z/PLAN.DWG", true).Single().Nodes.Cast<TreeNode>().Select(n => n.Name));
            Assert.Equal(p + "S/BRIEF.PDF", root.Nodes["Schriftverkehr"].Nodes.Cast<TreeNode>().Single().Name);
            Assert.Equal(p + "T/NOTIZ.TXT", root.Nodes["Texte"].Nodes.Cast<TreeNode>().Single().Name);
            // Ordinal sorting keeps the order fixed. Besides the files, the archive holds
            // ArchivInfo.xml and the profile exported as "<profile name>.XML".
            using (var a = ZipFile.OpenRead(Zip))
                Assert.Equal("0100010010.DWG ArchivInfo.xml BRIEF.PDF Bebauungsplan (Muster).XML NOTIZ.TXT PLAN.DWG ref.dxf",
                    string.Join(" ", a.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal)));
        }

        /// <summary>Archives project 1 through the archive dialog, runs <c>before</c>, then restores the archive, picked in the
        /// file dialog; message boxes are answered with <c>answer</c>.</summary>
        Boxes Restore(DialogResult answer, Action before = null)
        {
            Folders();
            Archive();
            before?.Invoke();
            // The CAD profile's support path is set to GFK, PAT and LIN under Dir. had records
            // whether the key existed, so finally removes only the value or else the whole tree.
            const string key = @"Software\Autodesk\AutoCAD\R18.0\ACAD-8001:409\Profiles";
            bool had = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key) != null;
            using (var k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key + @"\<<Unnamed Profile>>\General"))
                k.SetValue("ACAD", Dir + "/GFK/;" + Dir + "/PAT/;" + Dir + "/LIN/");
            var b = new Boxes(answer, f =>
            {
                // The file dialog is reached through the shown form's private "owner" field.
                var d = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                d.FileName = Zip; // chosen without Mono's check of the dialog's last folder (~/.mono/mwf_config), which may be gone
                typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(d, true);
                f.DialogResult = DialogResult.OK;
            });
            try { cad.SC_ProjectRestore(); }
            finally
            {
                b.Dispose();
                // The restore's temporary folder is read from TempPath in ArchivRestore.xml and
                // deleted here, in finally.
                Directory.Delete(System.Xml.Linq.XDocument.Load(Path.Combine(DBK, "ArchivRestore.xml")).Descendants("TempPath").Single().Value, true);
                if (had) using (var k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key + @"\<<Unnamed Profile>>\General", true)) k.DeleteValue("ACAD");
                else Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key);
            }
            // The restore log must not contain any Error element.
            Assert.DoesNotContain("<Error>", File.ReadAllText(Path.Combine(DBK, "ArchivRestore.xml")));
            return b;
        }

        [Fact]
        public void SC_ProjectRestore_IntoTheExistingProject_OverwritesTheProfileOnYes()
        {
            // Two message boxes, the project is not duplicated, and answering Yes gives the
            // profile a new ID with the preview copied under it.
            var b = Restore(DialogResult.Yes);
            Assert.Equal(2, b.Seen.Count);
            Assert.Equal(1L, Scalar("SCProjekte.db", "select count(*) from PROJEKTE where NAME = '" + Projekt + "'"));
            string id = (string)Scalar("SCObjects.db", "select UNIQUEID from PROFILE where PNAME = 'Bebauungsplan (Muster)'");
            Assert.NotEqual(Profil, id);
            Assert.Equal("V", File.ReadAllText(Path.Combine(Dir, "GFK", "PREVIEWS", id, "0100010010.DWG")));
        }

        [Fact]
        public void SC_ProjectRestore_AsANewProject_KeepsTheProfileOnNo()
        {
            // The project row and its folders are deleted first, so the restore recreates the
            // project and its files under P. Answering No keeps exactly one profile of that name,
            // with its ID unchanged.
            var b = Restore(DialogResult.No, () => { Query("SCProjekte.db", "delete from PROJEKTE where ID = 1"); Directory.Delete(P, true); });
            Assert.Single(b.Seen);
            Assert.Equal(P + "T/", Scalar("SCProjekte.db", "select T_PFAD from PROJEKTE where NAME = '" + Projekt + "'"));
            Assert.Equal("N", File.ReadAllText(P + "T/NOTIZ.TXT"));
            Assert.Equal(Profil, Scalar("SCObjects.db", "select group_concat(UNIQUEID) from PROFILE where PNAME = 'Bebauungsplan (Muster)'"));
        }
    }
}
