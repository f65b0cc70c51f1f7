/*
 * Tests for the balance dialog, the balance-scheme editor, data migration, the preferences and the
 * proxy dialogs, run against the databases and folders the base class provides. Clean-up is
 * collected in the undo list as the test goes, so registry keys, export files and the file-dialog
 * history are removed even when an assertion fails. Exceptions raised inside the message loop are
 * caught through Application.ThreadException and rethrown only after Dispose has closed every open
 * form and run the undo list. Migration tests create an old installation, either as a copy of the
 * current databases or as dBase files written by Dbf and Fpt. They then poll the dialog until its
 * background work ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ClosedXML.Excel;
using HPControls;
using Microsoft.Reporting.WinForms;
using Microsoft.Win32;
using SCDialogs;
using SCStandard;
using Xunit;

namespace Tests
{
    /// <summary>Balances (area/line/quantity, Excel/OpenOffice export, print), balance-scheme editor (.BEDX), migration, preferences, proxy.</summary>
    public class SCDialogsBalancesTests : SCDialogsEnv
    {
        /// <summary>
        /// Runs in order during Dispose. Registry deletes here pass false, so several entries for
        /// the same subtree do no harm.
        /// </summary>
        readonly List<Action> undo = new List<Action>();
        /// <summary>
        /// Per-instance registry key for the preferences. The Extras test points the REGISTRYKEY
        /// setting at it, and Dispose deletes it.
        /// </summary>
        readonly string key = @"Software\SCDBalTest" + Guid.NewGuid().ToString("N");
        Exception thrown; // thrown in the message loop: fails the test instead of opening Mono's error dialog

        /// <summary>
        /// ThreadException is static, so the handler must be removed again in Dispose, or earlier
        /// instances would keep collecting exceptions.
        /// </summary>
        public SCDialogsBalancesTests() => Application.ThreadException += Caught;
        /// <summary>
        /// Keeps only the first exception, which is usually the cause of any later ones.
        /// </summary>
        void Caught(object s, ThreadExceptionEventArgs e) => thrown = thrown ?? e.Exception;

        /// <summary>
        /// Depth-first walk with each control listed before its children. This gives the stable
        /// order that ElementAt(1) relies on in the file dialog.
        /// </summary>
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        static double Sum(DataGridView g, int col) => g.Rows.Cast<DataGridViewRow>().Sum(r => Convert.ToDouble(r.Cells[col].Value));
        /// <summary>
        /// Uses the current culture's number format, as the dialog texts do: 35000 becomes
        /// "35,000.00" under en-US.
        /// </summary>
        static string N(double v) => v.ToString("N");

        /// <summary>
        /// The undo entry deletes top as a whole, so everything created below it under sub goes as
        /// well.
        /// </summary>
        void Reg(RegistryKey root, string top, string sub, string name, string value)
        {
            using (var k = root.CreateSubKey(top + sub)) k.SetValue(name, value);
            undo.Add(() => root.DeleteSubKeyTree(top, false));
        }

        // Tree of a balance scheme as "name<parent name" pairs, so schemes can be compared apart from their IDs.
        string Scheme(string name) => Scalar("SCObjects.db", "select group_concat(n, ';') from (select d.NAME || '<' || ifnull(p.NAME, '') n from BILANZDEFINITION d " +
            "left join BILANZDEFINITION p on p.ID = d.PARENT_ID join BILANZEN b on b.ID = d.BILANZ_ID where b.NAME = '" + name + "' order by n)")?.ToString();

        // The export workbook: one sheet per tab, the scheme tree indented by column.
        void Workbook(string file)
        {
            // Registered before opening, so the file is removed even if an assertion below fails.
            undo.Add(() => File.Delete(file));
            using (var wb = new XLWorkbook(file))
            {
                Assert.Equal("Flächen,Linien,Mengen,Schema", string.Join(",", wb.Worksheets.Select(w => w.Name)));
                // Skip(1) drops the header row. The sheet's area column must add up to the 35000
                // of the area grid.
                Assert.Equal(35000, wb.Worksheet("Flächen").Column(3).CellsUsed().Skip(1).Sum(c => c.GetDouble()));
                // The header of the quantities sheet and its column-3 total of 36 (the quantity
                // grid's sum) are checked in one string.
                Assert.Equal("Schlüssel|Bezeichnung|Anzahl|36", string.Join("|", wb.Worksheet("Mengen").Row(1).CellsUsed().Select(c => c.GetString())) + "|" + wb.Worksheet("Mengen").Column(3).CellsUsed().Skip(1).Sum(c => c.GetDouble()));
                // Holds the first group below the root with its total, in the same text the tree
                // node shows.
                Assert.StartsWith("Bauflächen (" + N(27000), wb.Worksheet("Schema").Cell("C3").GetString());
            }
        }

        public override void Dispose()
        {
            Application.ThreadException -= Caught;
            // Copies the list first, because disposing a form removes it from OpenForms while the
            // loop runs. This also closes forms opened by the export and print buttons.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            undo.ForEach(a => a());
            Registry.CurrentUser.DeleteSubKeyTree(key, false);
            base.Dispose();
            // Rethrown last, so the test fails only after all clean-up has run.
            if (thrown != null) throw thrown;
        }

        [Theory]
        [InlineData("dataGridViewArea", 5, 35000)]
        [InlineData("dataGridViewLine", 2, 1452.5)]
        [InlineData("dataGridViewPoint", 2, 36)]
        public void Balance_ShowsTheDrawingsAreasLinesAndQuantities(string grid, int rows, double total)
        {
            using (var d = new dlgBalance("1", "1", true))
            {
                var g = F<DataGridView>(d, grid);
                // Expected row counts and column-2 totals: 5 areas adding up to 35000, 2 lines to
                // 1452.5, and 2 quantities to 36.
                Assert.Equal(rows, g.Rows.Count);
                Assert.Equal(total, Sum(g, 2));
            }
        }

        [Fact]
        public void BalanceScheme_SumsTheAreasOfEachCodeUpToTheRoot()
        {
            using (var d = new dlgBalance("1", "1", true))
            {
                TreeNode root = F<TreeView>(d, "treeViewScheme").Nodes[0], bau = root.Nodes[0].Nodes[0];
                Assert.StartsWith("Flächenbilanz Bebauungsplan (" + N(35000) + "m²)", root.Text);
                Assert.Equal("Bauflächen (" + N(27000) + "m²)", bau.Text);
                // The group total is the sum of its codes: 20800 + 6200 = 27000. The root's 35000
                // also includes codes outside this group.
                Assert.Equal("Allgemeines Wohngebiet (WA) (" + N(20800) + "m²)|Mischgebiet (MI) (" + N(6200) + "m²)", string.Join("|", bau.Nodes.Cast<TreeNode>().Select(n => n.Text)));
            }
        }

        [Fact]
        public void BalanceExcel_OpensTheExportWorkbookInExcel()
        {
            // With CurVer set to the .16 ProgID, the button text reads "Excel 2016". The key is
            // removed by the undo list.
            Reg(Registry.ClassesRoot, "Excel.Application", @"\CurVer", "", "Excel.Application.16");
            using (var d = new dlgBalance("1", "1", true))
            {
                Assert.Equal("Excel 2016", F<Button>(d, "buttonExcel").Text);
                M(d, "buttonExcel_Click");
                // The export opens a form whose title starts with this text. The "Microsoft Excel
                // - " prefix is 18 characters long, so Substring(18) leaves the workbook's file
                // name in the temp folder.
                Form xl = Application.OpenForms.Cast<Form>().Single(f => f.Text.StartsWith("Microsoft Excel - SCBilanz"));
                Workbook(Path.Combine(Path.GetTempPath(), xl.Text.Substring(18)));
            }
        }

        [Fact]
        public void BalanceOpenOffice_HandsTheExportWorkbookToSoffice()
        {
            string exe = Path.Combine(Dir, "soffice.exe"), args = exe + ".args";
            // The script writes its first argument, which is the workbook path, to a file named
            // after itself plus ".args".
            File.WriteAllText(exe, "#!/bin/sh\necho \"$1\" > \"$0.args\"\n");
            // Without the execute bit, starting the script would fail.
            Process.Start("chmod", "+x " + exe).WaitForExit();
            Reg(Registry.ClassesRoot, "com.sun.Star.Servicemanager", @"\CLSID", "", "{SCDTEST}");
            // The LocalServer32 command under the class ID is where the dialog takes the program
            // path from. The " -nologo" after it is part of the value.
            Reg(Registry.ClassesRoot, @"WOW6432Node\CLSID\{SCDTEST}", @"\LocalServer32", "", exe + " -nologo");
            using (var d = new dlgBalance("1", "1", true))
            {
                Assert.Equal("OpenOffice", F<Button>(d, "buttonOpenOffice").Text);
                M(d, "buttonOpenOffice_Click");
                // The program runs in its own process, so the test polls up to 100 × 100 ms (10
                // seconds) for the arguments file to appear.
                for (int i = 0; i < 100 && !File.Exists(args); i++) Thread.Sleep(100);
                // Trim removes the newline that echo adds.
                Workbook(File.ReadAllText(args).Trim());
            }
        }

        [Theory]
        [InlineData(0, "BilanzFlaechen.rdlc", 4, 3.5)]
        [InlineData(1, "BilanzLinien.rdlc", 3, 1.4525)]
        [InlineData(2, "BilanzMengen.rdlc", 2, 36)]
        public void BalancePrint_ShowsTheTabInItsReport(int tab, string report, int col, double total)
        {
            // The expected totals are the grid totals scaled down: 35000 becomes 3.5, 1452.5
            // becomes 1.4525, and 36 stays 36. They are compared to six decimal places.
            using (var d = new dlgBalance("1", "1", true))
            {
                F<TabControl>(d, "tabControlBalance").SelectedIndex = tab;
                M(d, "buttonPrint_Click");
                // Exactly one print dialog must be open. Its viewer renders the report into a
                // grid, which is summed like the dialog's grids.
                var v = F<ReportViewer>(Application.OpenForms.OfType<dlgBalancePrint>().Single(), "reportViewerBalance");
                Assert.Equal(Path.Combine(DBK, report), v.LocalReport.ReportPath);
                Assert.Equal(total, Sum(v.Controls.OfType<DataGridView>().Single(), col), 6);
            }
        }

        [Fact]
        public void BalancePrint_HandsTitleDateAndBothAreaDataSetsToTheReport()
        {
            using (var d = new dlgBalance("1", "1", true))
            {
                F<TabControl>(d, "tabControlBalance").SelectedIndex = 0;
                M(d, "buttonPrint_Click");
                var r = F<ReportViewer>(Application.OpenForms.OfType<dlgBalancePrint>().Single(), "reportViewerBalance").LocalReport;
                // Data source names are sorted before joining, so their order does not matter.
                Assert.Equal("DataSet1,DataSet2", string.Join(",", r.DataSources.Select(s => s.Name).OrderBy(n => n)));
                var p = F<Dictionary<string, System.Collections.Specialized.StringCollection>>(r, "Parameters");
                // ContainsKey keeps a missing title from throwing; a missing title fails as a
                // mismatch with null instead.
                Assert.Equal("SelraTix-Bilanz", p.ContainsKey("rpTitle") ? p["rpTitle"][0] : null);
                Assert.True(p.ContainsKey("rpDate"));
            }
        }

        [Fact]
        public void BalanceScheme_OpensOnTheLastSchemeAndRebuildsTheTreeOnAnotherPick()
        {
            // A second scheme with no definition rows. Its tree is only the root, named after the
            // scheme.
            Query("SCObjects.db", "insert into BILANZEN (ID,NAME) values (2,'Zweites Schema')");
            // The user's saved current scheme decides which scheme the dialog opens on.
            Query("SCUsers.db", $"insert into SETTINGS (CATEGORIE,NAME,VALUE,USERNAME) values ('FLAECHENBILANZ','AKTUELLESSCHEMA','Zweites Schema','{SCStd.ShortUserName()}')");
            using (var d = new dlgBalance("1", "1", true))
            {
                var cb = F<ComboBox>(d, "comboBoxScheme");
                var tv = F<TreeView>(d, "treeViewScheme");
                Assert.Equal("Zweites Schema", cb.Text);
                Assert.StartsWith("Zweites Schema", tv.Nodes[0].Text);
                d.Show();
                // Index 0 is expected to be the first fixture scheme, and choosing it must rebuild
                // the tree from that scheme's rows.
                cb.SelectedIndex = 0;
                Assert.StartsWith("Flächenbilanz Bebauungsplan (", tv.Nodes[0].Text);
            }
        }

        [Fact]
        public void SchemeEditor_BuildsANewSchemeFromGroupsAndProfileAreas()
        {
            // Answers the three input boxes in the order they appear: the new scheme's name, its
            // root's name, then the group's name.
            var names = new Queue<string>(new[] { "Neu", "Summe", "Gruppe A" });
            using (new Boxes(other: f => { ((dlgInput)f).Input = names.Dequeue(); f.DialogResult = DialogResult.OK; }))
            using (var d = new dlgBalanceDefintion(new ToolStripProgressBar()))
            {
                d.Show();
                TreeView tv = F<TreeView>(d, "treeViewBalance");
                ListView lv = F<ListView>(d, "listViewObjectProfile");
                M(d, "buttonNew_Click");
                F<ComboBox>(d, "comboBoxObjectProfile").SelectedIndex = 0;
                // The list starts with 4 areas. Each area added to the tree leaves the list, and
                // each area removed from the tree comes back.
                Assert.Equal(4, lv.Items.Count); // every area of the profile, also those the first scheme uses
                tv.SelectedNode = tv.Nodes[0];
                M(d, "neueGruppeToolStripMenuItem_Click");
                // Adds the first listed area twice, selecting the new first item each time, so the
                // list goes from 4 to 2.
                for (int i = 0; i < 2; i++) { lv.Items[0].Selected = true; M(d, "listViewObjectProfile_MouseDoubleClick"); }
                // The new group is expected to be selected, and its second child is deleted. The
                // list goes back to 3, and the group keeps only the first area.
                tv.SelectedNode = tv.SelectedNode.Nodes[1];
                M(d, "flächeLöschenToolStripMenuItem_Click");
                Assert.Single(tv.Nodes[0].Nodes[0].Nodes);
                Assert.Equal(3, lv.Items.Count);
            }
            Assert.Equal("Allgemeines Wohngebiet (WA)<Gruppe A;Gruppe A<Summe;Summe<", Scheme("Neu"));
        }

        [Fact]
        public void SchemeEditor_CopyExportAndImportKeepTheSchemeTree()
        {
            string file = Path.Combine(Dir, "Flächenbilanz Bebauungsplan.BEDX");
            // Five answers for the five input boxes: two copies, then three imports.
            var names = new Queue<string>(new[] { "Kopie", "Kopie", "Kopie", null, "Import" }); // null: the name box is cancelled
            string r = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".recently-used"), was = File.Exists(r) ? File.ReadAllText(r) : null;
            undo.Add(() => { if (was == null) File.Delete(r); else File.WriteAllText(r, was); }); // Mono's file dialog records the files there
            // Forms other than input boxes are taken to be the file dialog. The file path goes
            // into its name box, and the dialog is accepted.
            using (new Boxes(DialogResult.Yes, f =>
            {
                if (f is dlgInput i) i.Input = names.Dequeue();
                else All(f).OfType<ComboBox>().ElementAt(1).Text = file; // Mono's file dialog: the file name box
                (f is dlgInput c && c.Input == "" ? f.CancelButton : f.AcceptButton).PerformClick();
            }))
            using (var d = new dlgBalanceDefintion(new ToolStripProgressBar()))
            {
                d.Show();
                M(d, "buttonCopy_Click");
                M(d, "buttonCopy_Click"); // a name in use: nothing is copied
                M(d, "buttonExport_Click");
                for (int i = 0; i < 3; i++) M(d, "buttonImport_Click"); // the file's scheme name exists, so it asks for another: one in use, none, then a new one
            }
            // All three schemes must exist: the original, the copy and the import. No second
            // "Kopie" may appear.
            Assert.Equal("Flächenbilanz Bebauungsplan|Import|Kopie", Scalar("SCObjects.db", "select group_concat(NAME, '|') from (select NAME from BILANZEN order by NAME)"));
            string s = Scheme("Flächenbilanz Bebauungsplan");
            // The original scheme tree has 7 nodes, so the copy and the import must both reproduce
            // all 7 name<parent pairs.
            Assert.Equal(7, s.Split(';').Length);
            Assert.Equal(s, Scheme("Kopie"));
            Assert.Equal(s, Scheme("Import"));
        }

        [Fact]
        public void SchemeEditor_CopiesASchemeAfterAGroupWasDeleted()
        {
            using (new Boxes(other: f => { ((dlgInput)f).Input = "Kopie"; f.DialogResult = DialogResult.OK; }))
            using (var d = new dlgBalanceDefintion(new ToolStripProgressBar()))
            {
                d.Show();
                TreeView tv = F<TreeView>(d, "treeViewBalance");
                tv.SelectedNode = tv.Nodes[0].Nodes[1]; // Öffentliche Flächen: its two areas stay, without their group
                M(d, "gruppeLöschenToolStripMenuItem_Click");
                M(d, "buttonCopy_Click");
            }
            // Areas that lost their group keep a missing parent, which Scheme shows as "name<".
            // The copy must keep exactly that.
            Assert.Equal(Scheme("Flächenbilanz Bebauungsplan"), Scheme("Kopie"));
        }

        [Fact]
        public void SchemeEditor_DeletesTheLastSchemeWithItsTree()
        {
            // Yes answers the deletion prompt.
            using (new Boxes(DialogResult.Yes))
            using (var d = new dlgBalanceDefintion(new ToolStripProgressBar()))
            {
                d.Show();
                M(d, "buttonDelete_Click");
                Assert.Empty(F<ComboBox>(d, "comboBoxBalances").Items);
            }
            // Deleting the last scheme must also remove every definition row. count(*) comes back
            // as a long.
            Assert.Equal(0L, Scalar("SCObjects.db", "select count(*) from BILANZDEFINITION"));
        }

        [Fact]
        public void SchemeEditor_ImportKeepsTheTreeWhenTheFilesIDsOverlapTheNewOnes()
        {
            // The file's IDs are each one above the ID its row gets here, so a new parent ID is also an old one.
            int n = Convert.ToInt32(Scalar("SCObjects.db", "select seq from sqlite_sequence where name='BILANZDEFINITION'")) + 2;
            // x holds the XML that gets zipped. CreateFromDirectory puts the folder's content at
            // the root of the archive, so the import finds BED_DEFINITION.XML directly. The scheme
            // is expected to be named after the file, "Versatz".
            string x = Directory.CreateDirectory(Path.Combine(Dir, "bedx")).FullName, file = Path.Combine(Dir, "Versatz.BEDX");
            var t = new System.Data.DataTable("BILANZDEFINITION");
            foreach (var c in "ID,ART,BILANZ_ID,CODE_NR,NAME,PARENT_ID,POSITION,UNIQUEID".Split(',')) t.Columns.Add(c);
            // If the sequence stands at S, n = S + 2. Rows that get S + 1 to S + 5 here are given
            // S + 2 to S + 6 in the file, so "Gruppe"'s new ID equals "Summe"'s old one.
            t.Rows.Add(n, 0, 9, "", "Summe", 0, 0, "");
            t.Rows.Add(n + 1, 0, 9, "", "Gruppe", n, 1, "");
            t.Rows.Add(n + 2, 1, 9, "0100010010", "WA", n + 1, 1, "");
            t.Rows.Add(n + 3, 1, 9, "0100010020", "MI", n + 1, 2, "");
            // Parent n + 10 matches no row, so "Rest" must come in as a parentless node, "Rest<".
            t.Rows.Add(n + 4, 1, 9, "0200010010", "Rest", n + 10, 3, ""); // its group was deleted
            t.WriteXml(Path.Combine(x, "BED_DEFINITION.XML"));
            System.IO.Compression.ZipFile.CreateFromDirectory(x, file);
            string r = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".recently-used"), was = File.Exists(r) ? File.ReadAllText(r) : null;
            undo.Add(() => { if (was == null) File.Delete(r); else File.WriteAllText(r, was); });
            // No input box is expected: only the file dialog appears, because "Versatz" is not yet
            // in use.
            using (new Boxes(other: f => { All(f).OfType<ComboBox>().ElementAt(1).Text = file; f.AcceptButton.PerformClick(); }))
            using (var d = new dlgBalanceDefintion(new ToolStripProgressBar()))
            {
                d.Show();
                M(d, "buttonImport_Click");
            }
            Assert.Equal("Gruppe<Summe;MI<Gruppe;Rest<;Summe<;WA<Gruppe", Scheme("Versatz"));
        }

        [Fact]
        public void Migrate_TakesSettingsProfileProjectsAndCADFilesFromVersion18()
        {
            // The trailing slash is part of the DataDir value that the migration reads.
            string old = Path.Combine(Dir, "old") + "/", odbk = Path.Combine(old, "DBK");
            Directory.CreateDirectory(odbk);
            foreach (var f in Directory.GetFiles(DBK, "*.db")) File.Copy(f, Path.Combine(odbk, Path.GetFileName(f)));
            // The CAD folders must exist both in the old and in the new data folder.
            foreach (var s in new[] { "USR", "GFK", "LIN", "PAT" }) { Directory.CreateDirectory(Path.Combine(old, s)); Directory.CreateDirectory(Path.Combine(Dir, s)); }
            File.WriteAllText(Path.Combine(old, "USR", "ALT.DWG"), "dwg");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(old, "GFK", "PREVIEWS", "OLDPROFILE1")).FullName, "0100010010.DWG"), "dwg");
            // The old profile gets its own UNIQUEID and name, so it does not collide with the
            // current profile 1 once it is migrated.
            Query(Path.Combine(odbk, "SCObjects.db"), "update PROFILE set UNIQUEID='OLDPROFILE1', PNAME='Altprofil' where ID=1");
            // Moves the objects of profile 1's former UNIQUEID to the new one. They are the 11
            // objects counted after the migration.
            Query(Path.Combine(odbk, "SCObjects.db"), "update OBJEKTE set UNIQUEID='OLDPROFILE1' where UNIQUEID='07E80115093000000ABCDEF01'");
            Query(Path.Combine(odbk, "SCUsers.db"), "insert into SETTINGS (CATEGORIE, NAME, USERNAME, VALUE) values ('DIALOG', 'EXTRAS_TAB', '" + SCStd.ShortUserName() + "', '2')");
            Query(Path.Combine(odbk, "SCProjekte.db"), "update PROJEKTE set NAME='Altprojekt' where ID=2");
            Query(Path.Combine(odbk, "SCProjekte.db"), "update GRUPPEN set NAME='Altgruppe'");
            // The dialog for version 18 is expected to find the old data folder through this
            // machine key.
            Reg(Registry.LocalMachine, @"Software\WOW6432Node\braraVia", @"\SelraTix\SelraTix18", "DataDir", old);
            using (var b = new Boxes())
            using (var d = new dlgMigrate("18"))
            {
                d.Show();
                // Only the node whose Tag is the old profile's UNIQUEID stays checked, so just
                // that profile is migrated.
                foreach (TreeNode n in F<TreeView>(d, "treeViewData").Nodes.Find("OBJEKTPROFIL", true)) n.Checked = (string)n.Tag == "OLDPROFILE1";
                M(d, "buttonOK_Click");
                // The migration runs in the background. The test pumps messages for up to 600 × 50
                // ms (30 seconds) until Cancel is enabled again.
                for (int i = 0; i < 600 && !F<Button>(d, "buttonCancel").Enabled; i++) { Application.DoEvents(); Thread.Sleep(50); }
                // The completion message must be the only box shown.
                Assert.Equal(new[] { "Datenmigration|Ich habe die Datenmigration beendet." }, b.Seen);
            }
            Assert.Equal("2", SCStd.GetUserSettingAsString("DIALOG", "EXTRAS_TAB"));
            // All 11 objects of the old profile must arrive under the same UNIQUEID.
            Assert.Equal(11L, Scalar("SCObjects.db", "select count(*) from OBJEKTE where UNIQUEID='OLDPROFILE1'"));
            Assert.EndsWith("migriert aus Version 18", Scalar("SCObjects.db", "select INFO from PROFILE where PNAME='Altprofil'").ToString());
            Assert.Equal("Altgruppe", Scalar("SCProjekte.db", "select g.NAME from PROJEKTE p join GRUPPEN g on g.ID=p.PARENT_ID where p.NAME='Altprojekt'"));
            Assert.True(File.Exists(Path.Combine(Dir, "USR", "ALT.DWG")));
            // The preview folder named after the profile's UNIQUEID is copied along with it.
            Assert.True(File.Exists(Path.Combine(Dir, "GFK", "PREVIEWS", "OLDPROFILE1", "0100010010.DWG")));
            using (var d = new dlgMigrate("18")) // what was migrated starts unchecked, its note as tag
                Assert.StartsWith("migriert am", (string)F<TreeView>(d, "treeViewData").Nodes.Find("BENUTZEREINSTELLUNGEN", true).Single(n => !n.Checked).Tag);
        }

        [Fact]
        public void Extras_SavesThePreferencesAndShowsThemAgain()
        {
            // Sends the preference values in the registry to this instance's key, which Dispose
            // deletes.
            SCStd.SetUserSetting("ALLGEMEIN", "REGISTRYKEY", key);
            string proj = Directory.CreateDirectory(Path.Combine(Dir, "proj")).FullName;
            using (var d = new dlgExtras())
            {
                d.Show();
                d.TextboxUserName.Text = "Petra Planer";
                F<HPTextbox>(d, "TextboxProjectDirectory").Text = proj;
                F<CheckBox>(d, "checkBoxSignothek").Checked = true;
                F<DataGridView>(d, "dataGridViewFolderNames").Rows[1].Cells[1].Value = "Pläne";
                var p = F<ctrlProxySettings>(d, "ctrlProxySettings");
                p.ProxyChecked = true; p.ProxyName = "proxy.example.org"; p.ProxyPort = "8080"; p.ProxyPassword = "geheim";
                F<Button>(d, "buttonOK").PerformClick();
            }
            // The saved project folder comes back with a trailing directory separator.
            Assert.Equal(proj + Path.DirectorySeparatorChar, SCStd.GetProjectDBDir());
            Assert.Equal("Pläne", SCStd.GetTabPageNames()[1]);
            Assert.Equal("1", Registry.CurrentUser.OpenSubKey(key + @"\Extras").GetValue("CallSignothekAtStart"));
            // A new dialog must load every saved value again, the proxy password included.
            using (var d = new dlgExtras())
            {
                var p = F<ctrlProxySettings>(d, "ctrlProxySettings");
                Assert.Equal("Petra Planer|True|proxy.example.org|8080|geheim", d.TextboxUserName.Text + "|" + F<CheckBox>(d, "checkBoxSignothek").Checked + "|" + p.ProxyName + "|" + p.ProxyPort + "|" + p.ProxyPassword);
            }
        }

        [Fact]
        public void ProxySettings_AdminSetsTheSharedProxyThatUsersSeeReadOnly()
        {
            // Passing true opens the dialog in the mode that may save the proxy for all users. The
            // dialog opened without an argument must show the same values but disabled.
            using (var a = new dlgProxySettings(true))
            {
                var p = F<ctrlProxySettings>(a, "ctrlProxySettings");
                var save = F<Button>(a, "buttonSave");
                p.ProxyChecked = true;
                Assert.False(save.Enabled); // a proxy needs name and port
                p.ProxyName = "proxy.example.org"; p.ProxyPort = "3128"; p.ProxyPassword = "geheim";
                Assert.True(save.Enabled);
                p.DefaultProxyChecked = true;
                Assert.False(F<HPTextbox>(p, "hpTextboxProxyName").Enabled); // the system's proxy needs no name
                p.DefaultProxyChecked = false;
                M(a, "buttonSave_Click");
            }
            // The shared setting is stored with "ALLUSERS" as the user name.
            Assert.Equal("1", SCStd.GetUserSettingAsString("ONLINE", "PROXYALLUSERS", "ALLUSERS"));
            using (var u = new dlgProxySettings())
            {
                var p = F<ctrlProxySettings>(u, "ctrlProxySettings");
                Assert.False(p.Enabled);
                Assert.Equal("proxy.example.org|3128|geheim", p.ProxyName + "|" + p.ProxyPort + "|" + p.ProxyPassword);
            }
        }

        // A dBase III table as the old versions kept (fields "NAME TYPE LEN", rows "v|v|..." in field order, "*" in
        // front: deleted, missing values blank; a memo field holds its block in the .FPT), and a FoxPro memo file with one text at block 8.
        internal static void Dbf(string file, string fields, params string[] rows)
        {
            // Each field becomes [name, type, length]; "NR N 5" gives ["NR", "N", "5"].
            var f = fields.Split(',').Select(x => x.Split(' ')).ToArray();
            var b = new List<byte> { 0xF5, 124, 1, 1 };
            // After the leading bytes come the row count (4 bytes), the header length 33 + 32 ×
            // fields and the record length 1 + the sum of the field lengths. For the object table,
            // 5 fields give a 193-byte header and 10 + 1 + 1 + 10 + 10 + 1 = 33-byte records.
            b.AddRange(BitConverter.GetBytes(rows.Length).Concat(BitConverter.GetBytes((short)(33 + 32 * f.Length))).Concat(BitConverter.GetBytes((short)(1 + f.Sum(x => int.Parse(x[2]))))).Concat(new byte[20]));
            // Each descriptor is 32 bytes: the name zero-padded to 11, the type letter, 4 zero
            // bytes, one length byte and 15 zero bytes.
            foreach (var x in f) b.AddRange(System.Text.Encoding.ASCII.GetBytes(x[0].PadRight(11, '\0') + x[1] + "\0\0\0\0" + (char)int.Parse(x[2])).Concat(new byte[15]));
            b.Add(13);
            // The row's first character is written as is, then each value is padded to its field
            // length. N and M values are right-aligned, the others left-aligned, and values are
            // never cut, so they must fit. For example, "8" in a 10-wide memo field becomes nine
            // spaces and "8".
            foreach (var r in rows) b.AddRange(System.Text.Encoding.GetEncoding(1252).GetBytes(r[0] + string.Concat(f.Select((x, i) => { string v = r.Substring(1).Split('|').ElementAtOrDefault(i) ?? ""; int n = int.Parse(x[2]); return "NM".Contains(x[1]) ? v.PadLeft(n) : v.PadRight(n); }))));
            File.WriteAllBytes(file, b.Concat(new byte[] { 26 }).ToArray());
        }
        /// <summary>
        /// A 512-byte header (8 bytes plus 504 zeros) is followed by an 8-byte block header and the
        /// text. The text's length is stored in one byte, so it must be shorter than 256
        /// characters.
        /// </summary>
        internal static void Fpt(string file, string memo) => File.WriteAllBytes(file, new byte[] { 0, 0, 0, 9, 0, 0, 0, 64 }.Concat(new byte[504]).Concat(new byte[] { 0, 0, 0, 1, 0, 0, 0, (byte)memo.Length }).Concat(System.Text.Encoding.GetEncoding(1252).GetBytes(memo)).ToArray());

        [Fact]
        public void Migrate_TakesProfileAndProjectsFromVersion17Dbf()
        {
            string old = Path.Combine(Dir, "old") + "/", o = old + "DBK/";
            foreach (var s in new[] { "USR", "GFK", "LIN", "PAT" }) { Directory.CreateDirectory(old + s); Directory.CreateDirectory(Path.Combine(Dir, s)); }
            // The preview must end up under PREVIEWS\OLDPROFILE17, as the assertion after the
            // migration checks.
            File.WriteAllText(Directory.CreateDirectory(old + "GFK/7").FullName + "/0100010010.DWG", "dwg"); // previews under the profile's NR
            Directory.CreateDirectory(o);
            // DATEI names the profile's object table, OBJ00007.DBF below, and NR 7 matches the
            // preview folder GFK/7.
            Dbf(o + "OBJPROF.DBF", "PNAME C 30,DATEI C 8,UNIQUEID C 25,INFO C 30,NR N 5,WERT1 C 5,WERT2 C 5,WERT3 C 5,LEG1 C 20,LEG2 C 20", " Altprofil|OBJ00007|OLDPROFILE17|Muster|7||||Legende|");
            // The third row is marked deleted, so only two objects may arrive. Memo 8 points to
            // the text written by Fpt, and memo 0 points to none. With FLAECHE 1 and the logical
            // T/F, the result is the "11" and "10" in the assertion.
            Dbf(o + "OBJ00007.DBF", "CODE_NR C 10,FLAECHE N 1,MITDLG L 1,HPNAME C 10,LEGSATZUNG M 10", " 0100010010|1|T|ANSI31|8", " 0100010020|1|F|SOLID|0", "*0100010030|1|F|SOLID|0");
            Fpt(o + "OBJ00007.FPT", "Festsetzung WA");
            // Groups refer to their parent by GROUP_NR, so "Untergruppe" is a child of
            // "Altgruppe".
            Dbf(o + "PRJGROUP.DBF", "GROUP_NAME C 30,GROUP_NR N 5,PARENT_ID N 5", " Altgruppe|1|0", " Untergruppe|2|1");
            // Project PARENT 2 is "Untergruppe". The D field and FIRSTTIME together must become
            // "2019-01-15 09:30:00".
            Dbf(o + "PROJEKTE.DBF", "P_NAME C 30,PARENT C 5,P_NR C 10,FIRSTWRITE D 8,LASTWRITE D 8," + string.Join(",", "BEARBEITER BEARB_NAME ERZEUGER ERZ_NAME INFO K_PFAD M_PFAD R_PFAD S_PFAD T_PFAD Z_PFAD FIRSTTIME LASTTIME".Split(' ').Select(n => n + " C 30")),
                " Altprojekt|2|P17|20190115|20200301|PC1|planer|PC1|planer|Alt||||||C:\\P17\\Z\\|09:30:00|14:00:00");
            // The drawing is linked to the project through P_NR P17. Its edit date and time
            // combine into DATUM_BEARBEITET.
            Dbf(o + "ZEICHN.DBF", "Z_NAME C 20,P_NR C 10,Z_INFO C 30,D_ERSTELL D 8,T_ERSTELL C 8,D_BEARB D 8,T_BEARB C 8", " ALT17.DWG|P17|Lageplan|20190115|09:30:00|20200301|14:00:00");
            // These memo files only need to exist; neither table declares a memo field.
            File.WriteAllText(o + "PROJEKTE.FPT", ""); File.WriteAllText(o + "ZEICHN.FPT", "");
            Reg(Registry.LocalMachine, @"Software\WOW6432Node\braraVia", @"\SelraTix\SelraTix17", "DataDir", old);
            using (var b = new Boxes())
            using (var d = new dlgMigrate("17"))
            {
                d.Show();
                var n = F<TreeView>(d, "treeViewData").Nodes.Find("OBJEKTPROFIL", true).Single();
                // The node text joins PNAME and UNIQUEID with a hyphen.
                Assert.Equal("Altprofil-OLDPROFILE17", n.Text);
                n.Checked = true;
                M(d, "buttonOK_Click");
                for (int i = 0; i < 600 && !F<Button>(d, "buttonCancel").Enabled; i++) { Application.DoEvents(); Thread.Sleep(50); }
                Assert.Equal(new[] { "Datenmigration|Ich habe die Datenmigration beendet." }, b.Seen);
            }
            // The migration appends " migriert aus Version 17" to the old INFO text, and LEG1 is
            // carried over unchanged.
            Assert.Equal("Muster migriert aus Version 17|Legende", Scalar("SCObjects.db", "select INFO || '|' || LEG1 from PROFILE where UNIQUEID='OLDPROFILE17'"));
            Assert.Equal("0100010010:11ANSI31:Festsetzung WA;0100010020:10SOLID:", Scalar("SCObjects.db", "select group_concat(CODE_NR || ':' || FLAECHE || MITDLG || HPNAME || ':' || ifnull(LEGSATZUNG, ''), ';') from OBJEKTE where UNIQUEID='OLDPROFILE17'"));
            Assert.True(File.Exists(Path.Combine(Dir, "GFK", "PREVIEWS", "OLDPROFILE17", "0100010010.DWG")));
            Assert.Equal(@"C:\P17\Z\|2019-01-15 09:30:00|Untergruppe<Altgruppe|ALT17.DWG:Lageplan:2020-03-01 14:00:00", Scalar("SCProjekte.db", "select p.Z_PFAD || '|' || p.FIRSTWRITE || '|' || g.NAME || '<' || (select NAME from GRUPPEN where ID=g.PARENT_ID) || '|' || z.Z_NAME || ':' || z.INFO || ':' || z.DATUM_BEARBEITET " +
                "from PROJEKTE p join GRUPPEN g on g.ID=p.PARENT_ID join ZEICHNUNGEN z on z.PROJEKT_ID=p.ID where p.NAME='Altprojekt'"));
        }
    }
}
