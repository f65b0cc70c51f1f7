/*
 * Runs the project-management dialogs end to end against the test databases. It covers the
 * explorer tree (groups, projects, filters, .ped export and import, legacy dBase imports), the
 * project window with its file tabs and drawing notes, and the delete, path-migration and archive
 * dialogs. The constructor switches to a German culture and shows an MDI frame. Dispose closes
 * every child of that frame and restores the culture. Helpers open the explorer or a project
 * window, find tree nodes by key, flatten query results into strings and confirm the platform's
 * file dialogs. Private handlers are invoked by name, so assertions check the rows, settings and
 * files left behind.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using SCDialogs;
using SCStandard;
using Xunit;

namespace Tests
{
    /// <summary>Project explorer, project dialog (file tabs, info, CAD hand-offs), delete, path migration, archive.</summary>
    public class SCDialogsProjectsTests : SCDialogsEnv
    {
        /// <summary>
        /// Name of project 1 in the test database. The project window is opened by this name, and
        /// it heads the last-used list after an open from the explorer.
        /// </summary>
        const string BP = "B-Plan Nr. 1 Am Stadtpark";
        /// <summary>
        /// Ordered to match the path columns "ZRSTKM": index i pairs Tabs[i] with "ZRSTKM"[i] +
        /// "_PFAD". For example, index 3 is Texte with T_PFAD, which is why ListViewFiles3 and the
        /// setting key "03" belong to Texte.
        /// </summary>
        static readonly string[] Tabs = { "Zeichnungen", "Raster", "Schriftverkehr", "Texte", "Kalkulation", "Medien" };
        /// <summary>
        /// Captured before the constructor changes the thread culture, so Dispose can put the
        /// caller's culture back.
        /// </summary>
        readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// Shown in the constructor so the MDI children opened by the tests can be shown and laid
        /// out inside it.
        /// </summary>
        readonly Form main = new Form { IsMdiContainer = true, Size = new Size(1000, 800) }; // the manager's MDI frame

        public SCDialogsProjectsTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE"); // the program's date formats
            main.Show();
        }

        public override void Dispose()
        {
            foreach (Form f in main.MdiChildren) f.Close(); // stops the project windows' folder watchers
            main.Dispose();
            Thread.CurrentThread.CurrentCulture = culture;
            base.Dispose();
        }

        /// <summary>
        /// Searches the whole tree by node key (the Name, such as "PROJECT_2" or "GROUP_1"), not by
        /// the shown text. It throws when the key is absent, so tests that expect no node call Find
        /// directly.
        /// </summary>
        static TreeNode N(TreeView tv, string name) => tv.Nodes.Find(name, true)[0];
        static string[] Items(ListView lv) => lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        /// <summary>
        /// Columns are joined by "|" and rows by ";", so two rows of (ID, PARENT_ID) such as (1,0)
        /// and (2,2) give "1|0;2|2". An empty result gives "".
        /// </summary>
        string Sql(string db, string sql) => string.Join(";", Query(db, sql).Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray)));

        // Mono's file / folder dialog forms: type the path (file dialogs) and confirm.
        static void Pick(Form f, string path)
        {
            // The editable drop-down combo is taken as the path field. The exact type check skips
            // ComboBox subclasses, and a form without such a combo is only confirmed.
            var cb = f.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
            if (cb != null) cb.Text = path;
            // First throws if the form has no button with one of these captions.
            f.Controls.OfType<Button>().First(b => b.Text is "OK" or "Save" or "Open").PerformClick();
        }

        // The shipped project folders do not exist: move them under Dir/P, project 1 gets its tab folders.
        string Folders()
        {
            // Kept with a trailing slash because the stored paths end in "/" and the replace below
            // swaps slash-terminated prefixes.
            string r = Path.Combine(Dir, "P") + "/";
            // Uses SQLite replace on each of the six path columns, swapping the shipped
            // ".../Projekte/" prefix for Dir/P/. For example,
            // ".../Projekte/BPlan_Nr1/Zeichnungen/" becomes Dir + "/P/BPlan_Nr1/Zeichnungen/".
            foreach (char c in "ZRSTKM") Query("SCProjekte.db", $"update PROJEKTE set {c}_PFAD=replace({c}_PFAD,'/SelraTix/Projekte/','{r}')");
            // Only project 1 gets real folders; project 2's rewritten paths point at folders that
            // do not exist.
            foreach (string t in Tabs) Directory.CreateDirectory(r + "BPlan_Nr1/" + t);
            // The one drawing of project 1. Its content "dwg" lets a copied version be checked
            // byte for byte.
            File.WriteAllText(r + "BPlan_Nr1/Zeichnungen/BPlan_Nr1.dwg", "dwg");
            // Returned with a trailing slash, so callers append "Texte/a.txt" or "Zeichnungen/"
            // directly.
            return r + "BPlan_Nr1/";
        }

        TreeView Explorer(out dlgProjektExplorer ex)
        {
            ex = new dlgProjektExplorer { MdiParent = main };
            ex.Show();
            return F<TreeView>(ex, "tvProjects");
        }

        dlgProject Project()
        {
            // Opens the window by name and ID string directly, without going through the explorer.
            var p = new dlgProject(BP, "1") { MdiParent = main };
            p.Show();
            return p;
        }

        [Fact]
        public void Explorer_CreatesMovesAndDeletesGroups()
        {
            // Answers Yes to any question, and fills the input dialog with the group name before
            // confirming it.
            using var b = new Boxes(DialogResult.Yes, f => { ((dlgInput)f).Input = "Neue Gruppe"; f.DialogResult = DialogResult.OK; });
            var tv = Explorer(out var ex);
            tv.SelectedNode = N(tv, "ROOT");
            // Creates the group under the root node. It gets ID 2 with PARENT_ID 0 and becomes the
            // selected node.
            M(ex, "mnuItemGroupNew_Click");
            Assert.Equal("2|Neue Gruppe|0", Sql("SCProjekte.db", "select ID,NAME,PARENT_ID from GRUPPEN where ID=2"));
            Assert.Equal("GROUP_2", tv.SelectedNode.Name);
            // Expanding and pumping messages lays out the nodes; without it the target node's
            // Bounds may not be set and the drop point would miss the group.
            tv.ExpandAll(); Application.DoEvents();
            // The handler hit-tests screen coordinates, so the point is the node's top-left corner
            // plus 2 pixels, converted with PointToScreen.
            var at = tv.PointToScreen(N(tv, "GROUP_2").Bounds.Location + new Size(2, 2)); // drop project 2 on the new group
            M(ex, "tvProjects_DragDrop", tv, new DragEventArgs(new DataObject(N(tv, "PROJECT_2")), 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.Copy));
            tv.SelectedNode = N(tv, "GROUP_1");
            M(ex, "mnuItemGroupDelete_Click");
            // Project 1 belonged to the deleted group 1 and now has PARENT_ID 0. Project 2 keeps
            // the group 2 it was dropped on.
            Assert.Equal("1|0;2|2", Sql("SCProjekte.db", "select ID,PARENT_ID from PROJEKTE"));
            Assert.Equal("2", Sql("SCProjekte.db", "select ID from GRUPPEN"));
            Assert.Equal("PROJECT_1", N(tv, "ROOT").Nodes[1].Name); // projects of a deleted group move up
        }

        [Fact]
        public void Explorer_CreatesRenamesAndDeletesProjects()
        {
            string folder = Path.Combine(Dir, "N", "Neu");
            using var b = new Boxes(DialogResult.Yes, f =>
            {
                // The first text box takes the project name and the second the folder, in the
                // form's control order.
                var t = f.Controls.OfType<TextBox>().ToArray();
                t[0].Text = "Neu"; t[1].Text = folder;
                f.Controls.OfType<Button>().First(x => x.Text == "OK").PerformClick();
            });
            var tv = Explorer(out var ex);
            tv.SelectedNode = N(tv, "GROUP_1");
            M(ex, "mnuItemProjectNew_Click"); // dlgProjectNew
            // The new project gets ID 3 in group 1, with each path built as folder + tab + "/" and
            // the current user as creator.
            Assert.Equal($"Neu|1|{folder}/Zeichnungen/|{folder}/Medien/|root", Sql("SCProjekte.db", "select NAME,PARENT_ID,Z_PFAD,M_PFAD,ERZ_NAME from PROJEKTE where ID=3"));
            Assert.True(Directory.Exists(folder + "/Medien"));
            Assert.Equal("Neu", tv.SelectedNode.Text);
            // Renames through the tree's label editor. BeginEdit shows the TextBox the TreeView
            // hosts, EndEdit(false) commits the typed text, and DoEvents lets the label-edit
            // handling run.
            void Rename(TreeNode n, string name)
            {
                tv.SelectedNode = n; n.BeginEdit(); Application.DoEvents();
                tv.Controls.OfType<TextBox>().First().Text = name;
                n.EndEdit(false); Application.DoEvents();
            }
            Rename(N(tv, "PROJECT_3"), "FNP 3. Änderung"); // taken: refused
            // Cancels the edit left open after the refused name, so the next BeginEdit starts
            // cleanly.
            N(tv, "PROJECT_3").EndEdit(true);
            Rename(N(tv, "PROJECT_3"), "Neu 2");
            // A group node's rename is written to GRUPPEN instead of PROJEKTE.
            Rename(N(tv, "GROUP_1"), "Bauleitplanung");
            Assert.Contains(b.Seen, s => s.Contains("bereits ein Projekt mit dem Namen FNP 3. Änderung"));
            // "union all" yields the renamed project first, then the only group.
            Assert.Equal("Neu 2;Bauleitplanung", Sql("SCProjekte.db", "select NAME from PROJEKTE where ID=3 union all select NAME from GRUPPEN"));
            tv.SelectedNode = N(tv, "PROJECT_2");
            // The Yes answer from Boxes confirms the deletion question.
            M(ex, "toolStripMenuItemDeleteProject_Click");
            Assert.Equal("1;3", Sql("SCProjekte.db", "select ID from PROJEKTE"));
            Assert.Empty(tv.Nodes.Find("PROJECT_2", true));
        }

        [Fact]
        public void Explorer_ExportsAndImportsPed()
        {
            // Mono's file dialog records picks in the home folder's .recently-used file. Its
            // content is saved here and restored in finally.
            string tmp = Path.GetTempPath(), ped = Path.Combine(Dir, "fnp.ped"), recent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".recently-used");
            // Snapshot of the temp folder, so the finally block removes only folders this test
            // created.
            var before = Directory.GetDirectories(tmp);
            string used = File.Exists(recent) ? File.ReadAllText(recent) : null; // Mono's file dialog records the file there
            try
            {
                // Every file dialog gets the same .ped path and is confirmed, serving both the
                // export's save and the import's open.
                using var b = new Boxes(DialogResult.Yes, f => Pick(f, ped));
                var tv = Explorer(out var ex);
                tv.SelectedNode = N(tv, "PROJECT_2");
                M(ex, "mnuItemProjectsExportCurrent_Click");
                // A .ped file is a zip holding its own SCProjekte.db.
                ZipFile.ExtractToDirectory(ped, Path.Combine(Dir, "x"));
                using (var c = new SQLiteConnection("Data Source=" + Path.Combine(Dir, "x", "SCProjekte.db")))
                {
                    c.Open();
                    // The export of project 2 holds only that project and its single drawing row,
                    // giving "2|1".
                    Assert.Equal("2|1", new SQLiteCommand("select group_concat(ID) || '|' || (select count(*) from ZEICHNUNGEN) from PROJEKTE", c).ExecuteScalar());
                }
                // Releases pooled SQLite connections so the extracted database file is no longer
                // held open.
                SQLiteConnection.ClearAllPools();
                // Removing project 2 and its drawings makes the import a new project. It comes
                // back with the next free ID, 3.
                Query("SCProjekte.db", "delete from PROJEKTE where ID=2; delete from ZEICHNUNGEN where PROJEKT_ID=2");
                tv.SelectedNode = N(tv, "ROOT");
                M(ex, "mnuItemProjectsImport_Click");
                // The imported project keeps its name, lands in group 1 and brings its drawing
                // with the note.
                Assert.Equal("FNP 3. Änderung|1|FNP_Aenderung3.dwg|Änderungsbereich", Sql("SCProjekte.db", "select P.NAME,P.PARENT_ID,Z.Z_NAME,Z.INFO from PROJEKTE P join ZEICHNUNGEN Z on Z.PROJEKT_ID=P.ID where P.ID=3"));
                Assert.Single(tv.Nodes.Find("PROJECT_3", true)); // the tree shows the import
                Query("SCProjekte.db", "update PROJEKTE set PARENT_ID=0 where ID=1"); // a project right under the root
                // A fresh explorer reloads the tree, so project 1 now appears directly under the
                // root.
                tv = Explorer(out ex);
                tv.SelectedNode = N(tv, "PROJECT_1");
                File.Delete(ped);
                foreach (string d in Directory.GetDirectories(tmp, "IXVEVO*").Except(before)) Directory.Delete(d, true); // the import leaves its folder, which an export in the same second would take
                M(ex, "mnuItemProjectsExportCurrent_Click");
                ZipFile.ExtractToDirectory(ped, Path.Combine(Dir, "y"));
                using (var c = new SQLiteConnection("Data Source=" + Path.Combine(Dir, "y", "SCProjekte.db")))
                {
                    c.Open();
                    // A project right under the root exports with no group rows: "1|0".
                    Assert.Equal("1|0", new SQLiteCommand("select group_concat(ID) || '|' || (select count(*) from GRUPPEN) from PROJEKTE", c).ExecuteScalar());
                }
            }
            finally
            {
                // the temp folders of export and import (HPDirectory.CreateNewTempDir, "SC<date><time>")
                foreach (string d in Directory.GetDirectories(tmp).Except(before).Where(d => Path.GetFileName(d).StartsWith("IXVEVO") || Path.GetFileName(d).StartsWith("SC") && char.IsDigit(Path.GetFileName(d)[2])))
                    Directory.Delete(d, true);
                // Restores the recently-used file, or removes it if the test created it.
                if (used == null) File.Delete(recent); else File.WriteAllText(recent, used);
            }
        }

        [Fact]
        public void Explorer_RepairsAndReadsProjectFolders()
        {
            // The same prefix rewrite as Folders, but no folders are created, so project 2's tab
            // folders do not exist until the repair below.
            foreach (char c in "ZRSTKM") Query("SCProjekte.db", $"update PROJEKTE set {c}_PFAD=replace({c}_PFAD,'/SelraTix/Projekte/','{Dir}/P/')");
            string read = Path.Combine(Dir, "R");
            foreach (string t in Tabs) Directory.CreateDirectory(Path.Combine(read, "Alt1", t));
            Directory.CreateDirectory(Path.Combine(read, "Alt2")); // no tab folders
            // The folder dialog starts at this root, and Pick(f, null) simply accepts it.
            SCStd.SetUserSetting("FOLDERDIALOG", "ROOTFOLDER", read);
            var tv = Explorer(out var ex);
            tv.SelectedNode = N(tv, "PROJECT_2");
            // The repair entry is enabled for project 2, whose folders do not exist.
            Assert.True(F<ToolStripMenuItem>(ex, "mnuItemProjectRepairCreateStructure").Enabled);
            M(ex, "mnuItemProjectRepairCreateStructure_Click");
            Assert.True(Directory.Exists(Path.Combine(Dir, "P", "FNP_Aenderung3", "Medien")));
            Assert.Equal("FNP 3. Änderung", tv.SelectedNode.Text);
            // Answers No to questions. Seen records each message as "title|text", as the
            // StartsWith check below relies on.
            using var b = new Boxes(DialogResult.No, f => Pick(f, null));
            tv.SelectedNode = N(tv, "GROUP_1");
            M(ex, "mnuItemProjectsRead_Click");
            Assert.Contains(b.Seen, s => s.StartsWith("Projekte einlesen|"));
            // One new row: Alt1 in group 1, with paths built from its folder.
            Assert.Equal($"Alt1|1|{read}/Alt1/Zeichnungen/|{read}/Alt1/Medien/", Sql("SCProjekte.db", "select NAME,PARENT_ID,Z_PFAD,M_PFAD from PROJEKTE where ID>2"));
        }

        [Fact]
        public void Explorer_FiltersByEditorsAndOwnProjects()
        {
            // Fills the user filter dialog: the first check box turns the filter on and the user
            // "bauamt" is ticked.
            using var b = new Boxes(DialogResult.OK, f =>
            {
                f.Controls.OfType<CheckBox>().First().Checked = true;
                var l = f.Controls.OfType<CheckedListBox>().First();
                l.SetItemChecked(l.Items.IndexOf("bauamt"), true);
                f.Controls.OfType<Button>().First(x => x.Text == "OK").PerformClick();
            });
            var tv = Explorer(out var ex);
            M(ex, "ddToolStripMenuItem_Click"); // dlgUserFilter
            // The settings store "1" for the switch and the chosen names.
            Assert.Equal("1|bauamt", SCStd.GetUserSettingAsString("PROJEKTEXPLORER", "SHOWUSERFILTER") + "|" + SCStd.GetUserSettingAsString("PROJEKTEXPLORER", "USERFILTERNAMES"));
            Assert.Equal(new[] { "PROJECT_2" }, tv.Nodes.Find("GROUP_1", true)[0].Nodes.Cast<TreeNode>().Select(n => n.Name));
            // Makes the current user creator and editor of project 1, so "own projects" matches
            // it.
            Query("SCProjekte.db", "update PROJEKTE set ERZ_NAME='root', BEARB_NAME='root' where ID=1");
            M(ex, "mnuItemShowOwnProjects_Click");
            // The own-projects view shows only project 1, no longer the editor-filtered project 2.
            Assert.Equal(new[] { "PROJECT_1" }, tv.Nodes.Find("GROUP_1", true)[0].Nodes.Cast<TreeNode>().Select(n => n.Name));
        }

        [Fact]
        public void Project_TabsListFilesByPattern()
        {
            string p0 = Folders();
            File.WriteAllText(p0 + "Texte/a.txt", "t");
            File.WriteAllText(p0 + "Texte/b.md", "m");
            // With the tab's default pattern, only a.txt is listed; b.md and c.TXTX do not match.
            File.WriteAllText(p0 + "Texte/c.TXTX", "x");
            var tv = Explorer(out var ex);
            tv.SelectedNode = N(tv, "PROJECT_1");
            // Opening from the explorer puts the project at the head of the last-used list.
            M(ex, "mnuItemProjectOpen_Click");
            var p = (dlgProject)main.MdiChildren.Single(f => f is dlgProject);
            Assert.Equal(BP, SCStd.GetUserSettingsAsList("LASTUSEDPROJECTS")[0]);
            Assert.Equal(new[] { "BPlan_Nr1.dwg" }, Items(F<ListView>(p, "listViewFiles0")));
            Assert.Equal(new[] { "a.txt" }, Items(F<ListView>(p, "ListViewFiles3")));
            F<TabControl>(p, "TabControlProject").SelectedIndex = 4;
            var cb = F<ComboBox>(p, "ComboBoxFileType3");
            // Typed without "*", with a dot on the second entry. The Leave handler normalises it
            // to "*.txt;*.md", stored under key "03", the Texte tab's index.
            cb.Text = "txt,.md";
            M(p, "ComboBoxFileType_Leave", cb, EventArgs.Empty);
            Assert.Equal("*.txt;*.md", SCStd.GetUserSettingAsString("PROJEKTMAPPE_DATEITYPEN", "03"));
            File.WriteAllText(Path.Combine(Dir, "d.txt"), "d");
            // Drops a file from outside the project with no sender. Afterwards it shows in the
            // Texte list next to b.md, which the new pattern also admits.
            M(p, "listView_DragDrop", null, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { Path.Combine(Dir, "d.txt") }), 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy));
            Assert.Equal(new[] { "a.txt", "b.md", "d.txt" }, Items(F<ListView>(p, "ListViewFiles3")).OrderBy(s => s));
        }

        [Fact]
        public void Explorer_OpensDoubleClickedFilesInTheirProject()
        {
            Folders();
            var tv = Explorer(out var ex);
            var lv = F<ListView>(ex, "lvProjects");
            tv.SelectedNode = N(tv, "GROUP_1"); // lists projects, not files
            // The first list row is a project, not a file.
            lv.Items[0].Selected = true;
            M(ex, "lvProjects_DoubleClick");
            // Double-clicking a project row opens no project window.
            Assert.Empty(main.MdiChildren.OfType<dlgProject>());
            tv.SelectedNode = N(tv, "PROJECT_1").Nodes[0]; // the Zeichnungen tab lists its files
            lv.Items.Cast<ListViewItem>().First(i => i.Text == "BPlan_Nr1.dwg").Selected = true;
            M(ex, "lvProjects_DoubleClick");
            var p = main.MdiChildren.OfType<dlgProject>().Single();
            // The window is opened for the file's project: name and ID "1".
            Assert.Equal(BP + "|1", p.ProjectName + "|" + F<string>(p, "m_ProjectID"));
            Assert.Equal(BP, SCStd.GetUserSettingsAsList("LASTUSEDPROJECTS")[0]);
            Assert.Empty(F<string>(ex, "m_File2Open")); // a later open from the menu opens no file
        }

        [Fact]
        public void Project_KeepsDrawingHistoryNotes()
        {
            Folders();
            var p = Project();
            // Selecting the drawing fills the history list below it.
            F<ListView>(p, "listViewFiles0").Items[0].Selected = true;
            var h = F<ListView>(p, "listViewDWGInfo");
            // Each entry's Text is the heading or date and its Tag the note. The general info
            // comes first, then the dated notes.
            Assert.Equal("Allgemeine Info=Planzeichnung Teil A;01.03.2024=Baugrenzen angepasst", string.Join(";", h.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.Tag)));
            // The drawing's row carries today's date in ISO form as its edit date.
            Assert.Equal("1", Sql("SCProjekte.db", $"select count(*) from ZEICHNUNGEN where Z_NAME='BPlan_Nr1.dwg' and DATUM_BEARBEITET like '{DateTime.Today:yyyy-MM-dd}%'"));
            // Entry 1 is the dated note, shown in the note box once selected.
            h.Items[1].Selected = true;
            var note = F<Control>(p, "hpTextboxDWGInfo");
            Assert.Equal("Baugrenzen angepasst", note.Text);
            note.Text = "Baugrenzen nach Abwägung";
            // Leaving the box writes the edited note back to that history row, ID 3.
            M(p, "hpTextboxDWGInfo_Leave");
            Assert.Equal("Baugrenzen nach Abwägung", Sql("SCProjekte.db", "select INFO from ZEICHNUNGEN where ID=3"));
        }

        [Fact]
        public void Project_NewVersionCopiesDrawing()
        {
            string p0 = Folders();
            // The input dialog gets the new version's name without extension.
            using var b = new Boxes(DialogResult.Yes, f => { ((dlgInput)f).Input = "BPlan_Nr1_V2"; f.DialogResult = DialogResult.OK; });
            var p = Project();
            var lv = F<ListView>(p, "listViewFiles0");
            lv.Items[0].Selected = true;
            M(p, "buttonNewVersion_Click");
            // The copy gets an upper-case .DWG extension and the same content as the source.
            Assert.Equal("dwg", File.ReadAllText(p0 + "Zeichnungen/BPlan_Nr1_V2.DWG"));
            Assert.Contains("BPlan_Nr1_V2.DWG", Items(lv));
        }

        [Fact]
        public void Project_HandsDrawingsToTheCad()
        {
            string p0 = Folders() + "Zeichnungen/";
            File.WriteAllText(p0 + "Neu.DWG", "");
            SCStd.SetUserSetting("CAD", "PRODUCT", "AutoCAD Map 3D");
            // Answers No to questions. The handler types the existing name "Neu" into the
            // new-drawing dialog so its overwrite question appears.
            using var b = new Boxes(DialogResult.No, f => { f.Controls.OfType<TextBox>().First().Text = "Neu"; f.DialogResult = DialogResult.OK; });
            var p = Project();
            Assert.True(F<Button>(p, "buttonMapAttach").Visible);
            F<ListView>(p, "listViewFiles0").Items.Cast<ListViewItem>().First(i => i.Text == "BPlan_Nr1.dwg").Selected = true;
            M(p, "buttonOpen0_Click");
            // Opening is logged in SC.LOG as "Öffne" plus the full path.
            Assert.Contains("Öffne " + p0 + "BPlan_Nr1.dwg", File.ReadAllText(Path.Combine(DBK, "SC.LOG")));
            M(p, "buttonXRef_Click");
            M(p, "buttonMapAttach_Click"); // no CAD here: no drawing open
            M(p, "buttonNew0_Click"); // dlgDrawingNew: an existing name asks first
            Assert.Contains(b.Seen, s => s.Contains("muss eine Zeichnung in AutoCAD Map 3D geöffnet sein"));
            Assert.Contains(b.Seen, s => s.StartsWith("Neue Zeichnung|Die Datei Neu.DWG existiert bereits."));
            // None of these hand-offs wrote an error log.
            Assert.False(File.Exists(Path.Combine(DBK, "SCError.LOG")));
        }

        [Fact]
        public void Project_SavesInfoAndFolders()
        {
            var p = Project();
            F<TextBox>(p, "sleInfo").Text = "Neue Info";
            M(p, "ButtonInfoSave_Click");
            F<Control>(p, "sleTab2").Text = "/daten/S/";
            M(p, "ButtonSaveDirectories_Click"); // a second save of the same row
            // The info dialog is built on the open project window p.
            using var info = new dlgProject_TabInfo(p);
            // The creation date is shown in de-DE format.
            Assert.Equal("15.01.2024", info.Controls["gbInfo"].Controls["sleDateCreate"].Text);
            info.Controls["gbSystem"].Controls["sleTab5"].Text = "/daten/M/";
            M(info, "pbSave_Click");
            // All three saves went to project 1's row, and none overwrote the others' columns.
            Assert.Equal("Neue Info|/daten/S/|/daten/M/", Sql("SCProjekte.db", "select INFO,S_PFAD,M_PFAD from PROJEKTE where ID=1"));
        }

        [Fact]
        public void ProjectDelete_DeletesSelectedProjects()
        {
            // Yes confirms the deletion.
            using var b = new Boxes(DialogResult.Yes);
            using var d = new dlgProjectDelete();
            d.Show();
            var lv = F<ListView>(d, "listViewProjektliste");
            // Row 1 is project 2. Its first four columns are name, group, drawing path and editor.
            Assert.Equal("FNP 3. Änderung|Bauleitplanung Musterstadt|/SelraTix/Projekte/FNP_Aenderung3/Zeichnungen/|bauamt", string.Join("|", lv.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(4).Select(s => s.Text)));
            lv.Items[1].Selected = true;
            // The label shows the selected project's info text.
            Assert.Equal("Änderung des Flächennutzungsplans", F<Label>(d, "labelInfo").Text);
            F<Button>(d, "buttonOK").PerformClick();
            Assert.Equal("1", Sql("SCProjekte.db", "select ID from PROJEKTE"));
        }

        [Fact]
        public void ProjectMigrate_ReplacesPathsOfOwnProjects()
        {
            // Only the current user's projects are migrated; this makes project 1 one of them,
            // while project 2 is not.
            Query("SCProjekte.db", "update PROJEKTE set ERZ_NAME='root' where ID=1");
            string to = Directory.CreateDirectory(Path.Combine(Dir, "neu")).FullName;
            using var b = new Boxes();
            using var m = new dlgProjectMigrate();
            m.Show();
            var search = F<ComboBox>(m, "cmbSearch");
            // The search box offers successively longer path prefixes taken from the stored paths.
            Assert.Equal(new object[] { "/SelraTix/", "/SelraTix/Projekte/", "/SelraTix/Projekte/BPlan_Nr1/" }, search.Items.Cast<object>().Take(3));
            search.SelectedItem = "/SelraTix/Projekte/";
            F<ComboBox>(m, "cmbReplace").Text = to + "x";
            Assert.False(F<Button>(m, "pbStart").Enabled); // target must exist
            F<ComboBox>(m, "cmbReplace").Text = to;
            F<Button>(m, "pbStart").PerformClick();
            // Only project 1's paths were rewritten; project 2 keeps its old prefix.
            Assert.Equal($"{to}/BPlan_Nr1/Zeichnungen/|{to}/BPlan_Nr1/Medien/;/SelraTix/Projekte/FNP_Aenderung3/Zeichnungen/|/SelraTix/Projekte/FNP_Aenderung3/Medien/", Sql("SCProjekte.db", "select Z_PFAD,M_PFAD from PROJEKTE"));
            // The target is stored with a trailing slash at the head of the MIGRATION list.
            Assert.Equal(to + "/", SCStd.GetUserSettingsAsList("MIGRATION")[0]);
        }

        [Fact]
        public void Archive_ZipsProjectFilesProfilesAndListsMissingOnes()
        {
            string p0 = Folders(), zip = Path.Combine(Dir, "a.zip");
            File.WriteAllText(p0 + "Texte/a.txt", "t");
            var missing = new List<string>();
            // Answers Yes to questions. The handler copies the missing-file list out of its
            // ListBox and then closes that form.
            using var b = new Boxes(DialogResult.Yes, f => { missing.AddRange(f.Controls.OfType<ListBox>().First().Items.Cast<string>()); f.Close(); });
            // A one-pattern hatch file whose name BPLAN matches the object's hatch name set below.
            File.WriteAllText(Path.Combine(Dir, "bplan.pat"), "*BPLAN,Plan\n45, 0,0, 0,0.125\n");
            Query("SCObjects.db", "update OBJEKTE set HPNAME='BPLAN,O' where CODE_NR='0100010010'"); // with its island style, as AutoCAD takes it
            // Profiles and hatch (name, file) pairs are handed in ready-made, as a caller would
            // fill them.
            using var a = new dlgProjektarchivierung { UsedProfiles = new List<string> { "Bebauungsplan (Muster)" }, Hatches = new List<string[]> { new[] { "BPLAN", Path.Combine(Dir, "bplan.pat") } } };
            a.AddRootNode(BP); // as SCManager4CAD fills it
            // Each tab node gets its folder and its path column name.
            for (int i = 0; i < 6; i++) a.AddTabNode(Tabs[i], p0 + Tabs[i] + "/", "ZRSTKM"[i] + "_PFAD");
            // File nodes are given as path#column; the column part ends up in the archive's
            // Location elements.
            a.AddFileNode("Zeichnungen", p0 + "Zeichnungen/BPlan_Nr1.dwg#Z_PFAD");
            a.AddFileNode("Texte", p0 + "Texte/a.txt#T_PFAD");
            // A child of the drawing node that does not exist on disk, so the archive lists it as
            // missing.
            a.AddFileNode(p0 + "Zeichnungen/BPlan_Nr1.dwg", p0 + "Zeichnungen/xref.dwg");
            a.Show();
            F<TextBox>(a, "textBoxArchivdatei").Text = zip;
            M(a, "buttonZip_Click");
            string z = Path.Combine(Dir, "z");
            ZipFile.ExtractToDirectory(zip, z);
            // Ordinal sort puts upper-case names before lower-case ones.
            Assert.Equal("ArchivInfo.xml BPlan_Nr1.dwg Bebauungsplan (Muster).XML a.txt bplan.pat", string.Join(" ", Directory.GetFiles(z).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal)));
            var x = XDocument.Load(Path.Combine(z, "ArchivInfo.xml")).Root;
            // The root element's name is the project name with spaces encoded as _x0020_, the
            // XmlConvert.EncodeName form.
            Assert.Equal("B-Plan_x0020_Nr._x0020_1_x0020_Am_x0020_Stadtpark", x.Name.LocalName);
            // The Location values are the #column suffixes, in the order the files were added.
            Assert.Equal("Z_PFAD T_PFAD", string.Join(" ", x.Descendants("Location").Select(e => e.Value)));
            Assert.Contains(p0 + "Zeichnungen/xref.dwg", missing); // dlgMissingFileList
        }

        [Fact]
        public void Archive_ZipsAProfileWhoseObjectsHaveNoPreview()
        {
            string zip = Path.Combine(Dir, "a.zip");
            // Removing every preview checks that the profile export still works without them.
            Query("SCObjects.db", "update OBJEKTE set PREVIEW=NULL");
            using var b = new Boxes(DialogResult.No);
            using var a = new dlgProjektarchivierung { UsedProfiles = new List<string> { "Bebauungsplan (Muster)" } };
            a.AddRootNode(BP);
            a.Show();
            F<TextBox>(a, "textBoxArchivdatei").Text = zip;
            M(a, "buttonZip_Click");
            using var z = ZipFile.OpenRead(zip);
            Assert.Contains("Bebauungsplan (Muster).XML", z.Entries.Select(e => e.FullName));
        }

        // Zips the dBase files of folder d into a .ped and imports it from the explorer's root, as the menu does. Mono's file
        // dialog records the file in .recently-used, which is put back after.
        TreeView ImportPed(string d)
        {
            // The same Mono recently-used file as in the export test, saved and put back in
            // finally.
            string ped = Path.Combine(Dir, "alt.ped"), recent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".recently-used");
            string used = File.Exists(recent) ? File.ReadAllText(recent) : null;
            ZipFile.CreateFromDirectory(d, ped);
            try
            {
                // The progress window is left alone; every other dialog gets the .ped path.
                using var b = new Boxes(DialogResult.Yes, f => { if (!(f is HPControls.dlgProgress)) Pick(f, ped); });
                var tv = Explorer(out var ex);
                tv.SelectedNode = N(tv, "ROOT");
                M(ex, "mnuItemProjectsImport_Click");
                // The finally block restores the recently-used file even when the import throws.
                return tv;
            }
            finally
            {
                if (used == null) File.Delete(recent); else File.WriteAllText(recent, used);
            }
        }

        [Fact]
        public void Explorer_ImportsLegacyDbfPed()
        {
            string d = Directory.CreateDirectory(Path.Combine(Dir, "ped")).FullName + "/";
            // Each field is given as "name type length". In each row the first character is the
            // dBase deletion flag (space for live, "*" for deleted) and the fields are separated
            // by "|".
            SCDialogsBalancesTests.Dbf(d + "PRJGROUP.DBF", "GROUP_NAME C 30,GROUP_NR N 5,PARENT_ID N 5", " Altgruppe|11|0", " Untergruppe|12|11");
            // All fields are character fields. The second record starts with "*" and is therefore
            // deleted.
            SCDialogsBalancesTests.Dbf(d + "PROJEKTE.DBF", string.Join(",", "P_NAME P_NR PARENT BEARBEITER BEARB_NAME ERZEUGER ERZ_NAME INFO INFO_1 INFO_2 INFO_3 K_PFAD LW M_PFAD P_DELNAME R_PFAD S_PFAD T_PFAD USER VERZEICHN Z_PFAD".Split(' ').Select(n => n + " C 30")),
                " Altprojekt|P17|12|PC1|planer|PC1|planer|Alt", "*Gelöscht|P18|12");
            // The D field is a dBase date, given as yyyymmdd.
            SCDialogsBalancesTests.Dbf(d + "ZEICHN.DBF", "Z_NAME C 20,P_NR C 10,ZINFO C 30,D_BEARB D 8,T_BEARB C 8", " ALT17.DWG|P17|Lageplan|20200301|14:00:00");
            var tv = ImportPed(d);
            // The deleted project is skipped. The live one keeps its creator and drawing note, and
            // its group chain Untergruppe under Altgruppe survives with new IDs.
            Assert.Equal("Altprojekt|planer|Untergruppe<Altgruppe|ALT17.DWG:Lageplan", Sql("SCProjekte.db", "select p.NAME, p.ERZ_NAME, g.NAME || '<' || (select NAME from GRUPPEN where ID=g.PARENT_ID), z.Z_NAME || ':' || z.INFO " +
                "from PROJEKTE p join GRUPPEN g on g.ID=p.PARENT_ID join ZEICHNUNGEN z on z.PROJEKT_ID=p.ID where p.ID>2"));
            Assert.Equal("Bauleitplanung Musterstadt", Sql("SCProjekte.db", "select NAME from GRUPPEN where ID=1")); // groups already there keep their names
            Assert.Single(tv.Nodes.Find("PROJECT_3", true));
            Assert.False(File.Exists(Path.Combine(DBK, "SCError.LOG")));
        }

        [Fact]
        public void Explorer_ImportsDbfGroupsUnderTheirOwnParentsOnly()
        {
            string d = Directory.CreateDirectory(Path.Combine(Dir, "ped")).FullName + "/";
            Query("SCProjekte.db", "insert into GRUPPEN (ID,NAME,PARENT_ID) values (2,'Lokal',1)"); // a local subgroup of group 1
            // old numbers 1 and 3 are IDs here too: group 1 and the ID that "Altgruppe" gets
            SCDialogsBalancesTests.Dbf(d + "PRJGROUP.DBF", "GROUP_NAME C 30,GROUP_NR N 5,PARENT_ID N 5", " Altgruppe|1|0", " Untergruppe|12|1", " Dritte|3|0", " Vierte|13|3");
            // old project numbers 4 and 3 are the IDs the two projects get here
            SCDialogsBalancesTests.Dbf(d + "PROJEKTE.DBF", "P_NAME C 30,P_NR N 5,PARENT C 30", " Altprojekt|4|12", " Projekt1|3|1");
            SCDialogsBalancesTests.Dbf(d + "ZEICHN.DBF", "Z_NAME C 20,P_NR N 5,ZINFO C 30,D_BEARB D 8,T_BEARB C 8", " ALT.DWG|4|Lageplan|20200301|14:00:00", " NEU.DWG|3|Plan|20200302|15:00:00");
            ImportPed(d);
            // The imported groups get new IDs 3 to 6, and parents are mapped through the old
            // numbers only. Untergruppe's old parent 1 becomes Altgruppe (3), not the local group
            // 1. Vierte's old parent 3 becomes Dritte (5), not whatever now has ID 3.
            Assert.Equal("1|Bauleitplanung Musterstadt|0;2|Lokal|1;3|Altgruppe|0;4|Untergruppe|3;5|Dritte|0;6|Vierte|5", Sql("SCProjekte.db", "select ID,NAME,PARENT_ID from GRUPPEN order by ID"));
            // Projects are mapped the same way: Altprojekt's old parent 12 goes to Untergruppe (4)
            // and Projekt1's old parent 1 to Altgruppe (3). Each drawing follows its old P_NR to
            // the imported project, not to an existing project with that ID.
            Assert.Equal("Altprojekt|4|ALT.DWG;Projekt1|3|NEU.DWG", Sql("SCProjekte.db", "select p.NAME,p.PARENT_ID,z.Z_NAME from PROJEKTE p left join ZEICHNUNGEN z on z.PROJEKT_ID=p.ID where p.ID>2 order by p.ID"));
        }
    }
}
