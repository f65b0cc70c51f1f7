/*
 * Drives the object catalogue editor and its sub-dialogs against the copied databases. It reaches
 * private controls and handlers through the base class's reflection helpers F and M, and checks
 * results both on screen and as rows in SCObjects.db. Each test opens the editor with Open, which
 * shows it non-modally so the test can keep driving it. Message boxes and modal input dialogs are
 * answered by a Boxes instance, either with Yes or through Answer, which passes each modal form to
 * a callback. Tests that need line types call SupportPath first, and Dispose closes leftover forms
 * and removes that registry key before the base class deletes the data folder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SCDialogs;
using SCStandard;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The object catalogue editor dlgObjectManagment and its sub-dialogs, opened as SCManager4CAD does, on the shipped
    /// data (profile P1 "Bebauungsplan (Muster)", P2 "Flächennutzungsplan (Muster)").
    /// </summary>
    public class SCDialogsObjectCatalogueTests : SCDialogsEnv
    {
        /// <summary>
        /// UNIQUEID values of the two shipped profiles, used in SQL filters and in
        /// SelectObjectProfile; Obj defaults to P1.
        /// </summary>
        const string P1 = "07E80115093000000ABCDEF01", P2 = "07E80115093100000ABCDEF02";
        /// <summary>
        /// Set only by SupportPath, so Dispose deletes a registry tree only for tests that created
        /// one.
        /// </summary>
        string reg;

        /// <summary>
        /// PerformClick raises the button's Click handler as a user press would, so the dialog runs
        /// its own save, new or delete logic.
        /// </summary>
        static void Click(object o, string n) => F<Button>(o, n).PerformClick();
        /// <summary>
        /// cols may be an SQLite concatenation such as TYPUS||'|'||USERMOD, so one call checks
        /// several columns. Convert.ToString turns a missing row (null from Scalar) into "", which
        /// is how the tests assert that an object is absent.
        /// </summary>
        string Obj(string code, string cols, string p = P1) => Convert.ToString(Scalar("SCObjects.db", $"select {cols} from OBJEKTE where UNIQUEID='{p}' and CODE_NR='{code}'"));

        /// <summary>
        /// tab is an index into tabControlObjects, e.g. 2 for the line tab, 9 for layers and 11 for
        /// the XPlanung tab in the tests below.
        /// </summary>
        static dlgObjectManagment Open(string code, int tab = 0)
        {
            var d = new dlgObjectManagment();
            d.Show();
            d.SelectObjectinTree(code);
            F<TabControl>(d, "tabControlObjects").SelectedIndex = tab;
            // Lets queued window messages from Show, the tree selection and the tab change run
            // before the test reads control state.
            Application.DoEvents();
            return d;
        }

        // Answers message boxes with Yes and hands each modal dialog once per showing to f, after the timer tick, so
        // that f may open further modal dialogs.
        static Boxes Answer(Action<Form> f) => new Boxes(DialogResult.Yes, x => { if (x.Tag == null) { x.Tag = 1; x.BeginInvoke((Action)(() => { f(x); x.Tag = null; })); } });

        // CAD support path (HKCU <PROFILE_REGISTRYKEY>\<CADUSERPROFILE>\General, value ACAD) -> Dir with a .lin file
        void SupportPath()
        {
            // A new GUID-named key per call, so each test's settings live in their own tree that
            // Dispose can delete whole.
            reg = @"Software\SCDTest" + Guid.NewGuid().ToString("N");
            SCStd.SetUserSetting("CAD", "PROFILE_REGISTRYKEY", reg);
            using (var k = Registry.CurrentUser.CreateSubKey(reg + @"\SelraTix18\General")) k.SetValue("ACAD", Dir);
            // Two line types, each a header line starting with * and a pattern line starting with
            // A; the tests select DASHDOT and HIDDEN2 by these names.
            File.WriteAllText(Path.Combine(Dir, "test.lin"), "*DASHDOT,Strichpunkt __ . __\nA,.5,-.25,0,-.25\n*HIDDEN2,Verdeckt\nA,.125,-.0625\n");
        }

        public override void Dispose()
        {
            // The list is copied first because closing a form changes Application.OpenForms during
            // the loop, and forms already disposed, e.g. together with an owner, are skipped.
            foreach (var f in Application.OpenForms.Cast<Form>().ToList()) if (!f.IsDisposed) { f.Close(); f.Dispose(); } // closing restores the thread culture
            if (reg != null) Registry.CurrentUser.DeleteSubKeyTree(reg, false);
            // Runs last, so the data folder is deleted only after the dialogs and the registry key
            // are gone.
            base.Dispose();
        }

        /// <summary>
        /// Checks the tree, the tab icons, the Next button and a profile switch that rebuilds the
        /// tree and is remembered as a user setting.
        /// </summary>
        [Fact]
        public void BrowsesProfilesGroupsAndObjects()
        {
            var d = Open("0100010020");
            var tv = F<TreeView>(d, "treeViewObjects");
            var tabs = F<TabControl>(d, "tabControlObjects").TabPages;
            Assert.Equal(new[] { "0100000000", "0200000000", "0300000000" }, tv.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Name));
            Assert.Equal("Mischgebiet (MI)", F<Control>(d, "hpTextboxTypus").Text);
            Assert.Equal((1, 0), (tabs[1].ImageIndex, tabs[2].ImageIndex)); // area tab green, line tab red
            Click(d, "buttonNext");
            Assert.Equal("0200000000", tv.SelectedNode.Name);
            d.SelectObjectProfile(P2);
            Assert.StartsWith("Flächennutzungsplan (Muster)", tv.Nodes[0].Text);
            // Counts each top-level group plus its direct children, so P2 holds 6 such nodes in
            // all.
            Assert.Equal(6, tv.Nodes[0].Nodes.Cast<TreeNode>().Sum(n => 1 + n.Nodes.Count));
            Assert.Equal(P2, SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "AKTUELLESPROFIL"));
        }

        /// <summary>
        /// The menu handler is called through M with (null, null); the stored OBJECTFILTER is
        /// compared as the raw number the handler writes.
        /// </summary>
        [Fact]
        public void ObjectFilterHidesLineObjects()
        {
            var d = Open("0200000000");
            M(d, "lineareObjekteAnzeigenToolStripMenuItem_Click");
            Assert.Equal(509, SCStd.GetUserSettingAsInt("OBJEKTVERWALTUNG", "OBJECTFILTER"));
            Assert.Equal(new[] { "0200010010" }, F<TreeView>(d, "treeViewObjects").Nodes.Find("0200000000", true)[0].Nodes.Cast<TreeNode>().Select(n => n.Name));
        }

        [Fact]
        public void EditedObjectIsSavedWhenLeavingIt()
        {
            // Yes answers the "Änderungen übernehmen" prompt, which is what makes leaving the
            // object save it.
            using var b = new Boxes(DialogResult.Yes);
            var d = Open("0100010020");
            var ty = F<Control>(d, "hpTextboxTypus");
            ty.Focus();
            ty.Text = "Mischgebiet neu";
            // The edit is committed only when focus leaves the text box, so moving focus must come
            // before switching objects.
            F<Button>(d, "buttonSave").Focus(); // leaving the box writes the binding and the tree label
            d.SelectObjectinTree("0100010010");
            Assert.Contains(b.Seen, s => s.StartsWith("Änderungen übernehmen|"));
            // USERMOD is 1 once the user has edited the object.
            Assert.Equal("Mischgebiet neu|1", Obj("0100010020", "TYPUS||'|'||USERMOD"));
            Assert.Equal("0100010020 Mischgebiet neu", F<TreeView>(d, "treeViewObjects").Nodes.Find("0100010020", true)[0].Text);
        }

        [Fact]
        public void NewObjectGoesUnderSelectedGroupWithUnusedKey()
        {
            // Keys the input dialog receives in turn: the first is already taken, so the dialog
            // reports it and asks again, and the second is accepted.
            var keys = new[] { "0300020010", "0300020030" }.ToList();
            using var b = Answer(f => { ((dlgInput)f).Input = keys[0]; keys.RemoveAt(0); f.DialogResult = DialogResult.OK; });
            var d = Open("0300000000");
            Click(d, "buttonNew");
            Assert.Contains(b.Seen, s => s.Contains("0300020010 ist bereits vorhanden"));
            // The new object hangs under the group selected when New was clicked.
            Assert.Equal("0300000000", Obj("0300020030", "PARENT_ID"));
            Assert.Equal("0300020030", F<TreeView>(d, "treeViewObjects").SelectedNode.Name);
        }

        [Fact]
        public void CopiedObjectIsInsertedInCurrentProfileUnderNextFreeKey()
        {
            string offered = null;
            // offered captures the key the input dialog proposes, which the test accepts
            // unchanged.
            using var b = Answer(f => { offered = ((dlgInput)f).Input; f.DialogResult = DialogResult.OK; });
            var d = Open("0300020010");
            Click(d, "buttonCopy");
            // The copy is inserted next to the selected object, so the proposed key is the next
            // free one after 0300020020.
            d.SelectObjectinTree("0300020020");
            Click(d, "buttonInsert");
            Assert.Equal("0300020030", offered); // key 0300020020 steps by STEP010
            // The copy keeps the source's parent group, TYPUS, FLAECHE and SYMB.
            Assert.Equal("0300000000|Baum zu erhalten|3|SC_BAUM_E", Obj("0300020030", "PARENT_ID||'|'||TYPUS||'|'||FLAECHE||'|'||SYMB"));
            Click(d, "buttonCopy");
            d.SelectObjectProfile(P2);
            d.SelectObjectinTree("0200020010");
            Click(d, "buttonInsert");
            Assert.Equal("0200020030", offered); // 0200020020 is taken in P1: keys are skipped in every profile
            Assert.Equal("0200000000|Baum zu erhalten", Obj("0200020030", "PARENT_ID||'|'||TYPUS", P2));
            // Reads P1 by default: "" shows the copy went into P2 only.
            Assert.Equal("", Obj("0200020030", "TYPUS"));
        }

        /// <summary>
        /// Boxes answers both delete confirmations with Yes.
        /// </summary>
        [Fact]
        public void DeletesObjectAndGroup()
        {
            using var b = new Boxes(DialogResult.Yes);
            var d = Open("0200020020");
            Click(d, "buttonDelete");
            Assert.Equal("", Obj("0200020020", "TYPUS"));
            // After the delete the selection falls back to the parent group.
            Assert.Equal("0200000000", F<TreeView>(d, "treeViewObjects").SelectedNode.Name);
            d.SelectObjectinTree("0300000000");
            M(d, "gruppeLöschenToolStripMenuItem_Click");
            Assert.Contains(b.Seen, s => s.Contains("und alle 3 zugeordneten Objekte"));
            // P1 holds 11 objects (see the report test): 11 − 1 (0200020020) − 1 (group
            // 0300000000) − 3 (its objects) = 6.
            Assert.Equal(6L, Scalar("SCObjects.db", $"select count(*) from OBJEKTE where UNIQUEID='{P1}'"));
        }

        [Fact]
        public void DragDropAndPasteWorkWithKeysBeyondInt32()
        {
            // 3000000000 is larger than Int32.MaxValue (2147483647), so any step that parses keys
            // as int would overflow on this group.
            Query("SCObjects.db", $"insert into OBJEKTE (UNIQUEID,CODE_NR,PARENT_ID,POSITION,TYPUS,FLAECHE) values ('{P1}','3000000000','0000000000',4,'Sonstiges',3)");
            string offered = null;
            using var b = Answer(f => { offered = ((dlgInput)f).Input; f.DialogResult = DialogResult.OK; });
            var d = Open("0300020010");
            var tv = F<TreeView>(d, "treeViewObjects");
            // A point 5 pixels inside the root node's bounds, in screen coordinates as
            // DragEventArgs carries them.
            var p = tv.PointToScreen(tv.Nodes[0].Bounds.Location + new System.Drawing.Size(5, 5));
            // Drops the selected object 0300020010 onto the root with a Move effect by calling the
            // handler directly.
            M(d, "treeViewObjects_DragDrop", tv, new DragEventArgs(new DataObject(tv.SelectedNode), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move));
            Assert.Equal("0000000000", Obj("0300020010", "PARENT_ID"));
            // The moved object is listed after the three groups and before 3000000000.
            Assert.Equal(new[] { "0100000000", "0200000000", "0300000000", "0300020010", "3000000000" }, tv.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Name));
            d.SelectObjectinTree("3000000000");
            Click(d, "buttonDuplicate");
            // Duplicating 3000000000 proposes 3000000000 + 100 = 3000000100 and copies TYPUS
            // "Sonstiges".
            Assert.Equal("3000000100|Sonstiges", offered + "|" + Obj("3000000100", "TYPUS"));
        }

        [Fact]
        public void ImportOverwritesObjectOnlyWhenTheNewOneIsInserted()
        {
            // Zips OED_OBJECTS.XML into a .FEDX; the directory name includes the column count, so
            // the two exports don't collide.
            string Export(params string[] cols) // an object export (.FEDX) of 0300000000 with these columns
            {
                var t = new DataTable("OBJEKTE");
                foreach (var c in cols) t.Columns.Add(c);
                // Values are taken left to right for as many columns as given: with 6 columns
                // PREVIEW gets "0300000000" and the trailing "1" is dropped, with 7 it fills
                // XPL60ID.
                t.Rows.Add(new object[] { "1", P1, "0300000000", "0000000000", "Grünflächen neu", "0300000000", "1" }.Take(cols.Length).ToArray());
                string dir = Path.Combine(Dir, "export" + cols.Length), fedx = dir + ".FEDX";
                Directory.CreateDirectory(dir);
                t.WriteXml(Path.Combine(dir, "OED_OBJECTS.XML"));
                System.IO.Compression.ZipFile.CreateFromDirectory(dir, fedx);
                return fedx;
            }
            string Children() => Convert.ToString(Scalar("SCObjects.db", $"select count(*) from OBJEKTE where UNIQUEID='{P1}' and PARENT_ID='0300000000'"));
            using var b = new Boxes(DialogResult.Yes);
            var d = Open("0300000000");
            M(d, "ImportObjects", Export("ID", "UNIQUEID", "CODE_NR", "PARENT_ID", "TYPUS", "PREVIEW", "XPL60ID")); // a column of a newer version: the insert fails
            Assert.Contains(b.Seen, s => s.Contains("0300000000 existiert bereits"));
            // After the failed insert the old TYPUS and all 3 children of 0300000000 remain.
            Assert.Equal("Grünflächen und Bepflanzung|3", Obj("0300000000", "TYPUS") + "|" + Children());
            M(d, "ImportObjects", Export("ID", "UNIQUEID", "CODE_NR", "PARENT_ID", "TYPUS", "PREVIEW"));
            // The second import replaces TYPUS, keeps the 3 children and leaves no row with
            // CODE_NR TMPPARENT.
            Assert.Equal("Grünflächen neu|3|0", Obj("0300000000", "TYPUS") + "|" + Children() + "|" + Scalar("SCObjects.db", "select count(*) from OBJEKTE where CODE_NR='TMPPARENT'"));
        }

        [Fact]
        public void XPlanPickerAssignsCaseToObject()
        {
            var d = Open("0100010020", 11);
            // The picker is kept in a private field of the editor and stays open after OK, which
            // the last step relies on.
            Click(d, "buttonXPlanV3Search");
            var p = F<dlgObjectManagement_XPlanung>(d, "m_dlgObjectManagement_XPlanung");
            var tv = F<TreeView>(p, "treeViewXPlan");
            var lv = F<ListView>(p, "listViewXPlan");
            // The tree node named "2"; the list then shows the entries of that node.
            tv.SelectedNode = tv.Nodes.Find("2", true)[0]; // Bebauungsplan > Baugebiete
            lv.Items.Cast<ListViewItem>().Single(i => i.Text == "Mischgebiet").Selected = true;
            Click(p, "buttonOK");
            Assert.Equal("Mischgebiet", F<ListView>(d, "listViewXPlanV3").Items[0].SubItems[2].Text); // code list value 1500
            Click(d, "buttonSave");
            Assert.Equal("2|Mischgebiet|BP_BaugebietsTeilFlaeche", Obj("0100010020", "XPL52ID||'|'||XPL52DESC||'|'||XPL52NAME"));
            // The assignment setting is compared verbatim as the dialog writes it.
            Assert.Equal("5.2;2", SCStd.GetUserSettingAsString("XPLAN", "XPLANZUWEISUNG"));
            d.SelectObjectinTree("0100010010"); // the open picker follows the catalogue
            Assert.Equal("Baugebietsteilfläche", lv.SelectedItems[0].Text);
        }

        [Fact]
        public void LineTypeAndColourDialogSetsLineStyle()
        {
            // Needed so the line-type dialog finds test.lin in the support path.
            SupportPath();
            using var b = Answer(f =>
            {
                // The callback runs for each modal form: first the line-type dialog, then, nested
                // inside it via buttonCADColorValue, the colour dialog, which picks radio 3 and
                // confirms.
                if (f is dlgCADColor c) { ((RadioButton)c.Controls["radioButtonColor3"]).PerformClick(); Click(c, "buttonOK"); return; }
                F<ListView>(f, "listViewLineTypes").Items.Cast<ListViewItem>().Single(i => i.Text == "DASHDOT").Selected = true;
                Click(f, "buttonCADColorValue");
                Click(f, "buttonOK");
            });
            var d = Open("0200020010", 2);
            Click(d, "buttonP1LTyp");
            Click(d, "buttonSave");
            // The colour number is stored in P1_FAR and P1_FARRGB stays empty.
            Assert.Equal("DASHDOT|3|", Obj("0200020010", "P1_LTP||'|'||P1_FAR||'|'||P1_FARRGB"));
        }

        [Fact]
        public void LayerTabPicksLineTypeAndAciColour()
        {
            SupportPath();
            string old = null, was = null;
            using var b = Answer(f =>
            {
                if (f is dlgLineTypeSelect l) { old = l.CurrentLineType; l.CurrentLineType = "hidden2"; ((Button)l.AcceptButton).PerformClick(); return; }
                // Colour text before the change, 7 for this layer.
                was = F<Control>(f, "hpTextboxColor").Text;
                ((RadioButton)f.Controls["radioButtonColor3"]).PerformClick();
                Click(f, "buttonOK");
            });
            var d = Open("0100010010", 9);
            Click(d, "buttonLayerBWLinetype");
            Click(d, "buttonBWColor");
            Click(d, "buttonSave");
            Assert.Equal(("Continuous", "7"), (old, was));
            Assert.Equal("HIDDEN2|3|", Obj("0100010010", "L_S_LTP||'|'||L_S_FAR||'|'||L_S_FARRGB"));
        }

        [Fact]
        public void PasswordIsStoredEncryptedAndGuardsChange()
        {
            // With no password stored yet only a new password and its confirmation are asked for;
            // OK stays disabled until both are filled.
            using (var p = new dlgObjectManagement_Password())
            {
                p.Show();
                F<Control>(p, "hpTextboxNewPW").Text = "geheim";
                Assert.False(F<Button>(p, "buttonOK").Enabled);
                F<Control>(p, "hpTextboxNewPWConfirm").Text = "geheim";
                Click(p, "buttonOK");
            }
            // Stored for all users in encrypted form; the test decrypts it with the same key
            // string to compare.
            string v = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "PASSWORD", "ALLUSERS");
            Assert.Equal("geheim", HPClasses.HPGeneral.Decrypt(v, "SelraTix-Objektverwaltung"));
            using var q = new dlgObjectManagement_Password();
            // Once a password exists, the new-password group is disabled until the old password is
            // typed.
            Assert.False(F<GroupBox>(q, "groupBoxNewPW").Enabled);
            F<Control>(q, "hpTextboxOldPW").Text = "geheim";
            Assert.True(F<GroupBox>(q, "groupBoxNewPW").Enabled);
        }

        [Fact]
        public void ObjectListReportListsProfileObjects()
        {
            var d = Open("0100010010");
            // The handler opens the report form non-modally, so it is found in
            // Application.OpenForms.
            M(d, "druckenToolStripMenuItem_Click");
            var l = Application.OpenForms.OfType<dlgObjectManagementList>().Single();
            var t = (DataTable)F<Microsoft.Reporting.WinForms.ReportViewer>(l, "m_Viewer").LocalReport.DataSources[0].Value;
            Assert.Equal("Objektliste für Bebauungsplan (Muster)", l.Text);
            Assert.Equal(11, t.Rows.Count);
            // The third column names each row's kind; rows 0, 1, 5 and 9 cover a group and the
            // three geometry kinds.
            Assert.Equal("Gruppe,Fläche,Linie,Punkt", string.Join(",", new[] { 0, 1, 5, 9 }.Select(i => t.Rows[i][2])));
            var tv = F<TreeView>(d, "treeViewObjects");
            // The CSV export must not depend on the first visible tree node.
            tv.TopNode = tv.Nodes[0].Nodes[1]; // scrolled down: the root is no longer the first visible node
            string slk = (string)d.GetType().GetMethod("CreateCSVFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d, null);
            // Each of the 11 catalogue rows gives one line containing ";X3;", as many as the
            // report has.
            Assert.Equal(11, File.ReadLines(slk, System.Text.Encoding.Default).Count(s => s.Contains(";X3;")));
            File.Delete(slk);
        }
    }
}
