/*
 * Tests that drive the XPlan dialogs against the test databases and then check what ended up
 * stored. The dialogs covered are the V5 attach dialog, the older attach dialog, the profile
 * comparison and the schema change script. Each test follows the same pattern: prepare rows with
 * Query, build the dialog, set its combo boxes and check boxes, press buttons through Click,
 * dispose the dialog, and read the stored result back through Row or Sub. Row values are joined
 * with "|", so an expected string such as "1|Baugebietsteilfläche|BP_BaugebietsTeilFlaeche" lists
 * the queried columns in order.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SCDialogs;
using SCStandard;
using Xunit;

namespace Tests
{
    public class SCDialogsXPlanTests : SCDialogsEnv
    {
        /// <summary>
        /// Profile ids that the SQL in these tests uses as UNIQUEID values in OBJEKTE.
        /// </summary>
        const string BP = "07E80115093000000ABCDEF01", FNP = "07E80115093100000ABCDEF02";
        /// <summary>
        /// The form is shown first because Button.PerformClick raises Click only when the button
        /// can be selected, which needs a visible form.
        /// </summary>
        static void Click(Form d, string b) { d.Show(); F<Button>(d, b).PerformClick(); }
        /// <summary>
        /// Reads the first matching OBJEKTE row and throws if there is none. A database null joins
        /// as an empty string, which is why
        /// XPlanAttach_SavesUnassignedFieldsEmptyNotAsTheirPlaceholder expects "2||".
        /// </summary>
        string Row(string prof, string code, string cols) => string.Join("|", Query("SCObjects.db", $"select {cols} from OBJEKTE where UNIQUEID='{prof}' and CODE_NR='{code}'").Rows[0].ItemArray);
        /// <summary>
        /// Finds the list item whose text, with any '*' at either end removed, equals the code,
        /// then reads the subitem by its name key. Throws when no item matches.
        /// </summary>
        static string Sub(ListView lv, string code, string col) => lv.Items.Cast<ListViewItem>().First(i => i.Text.Trim('*') == code).SubItems[col].Text;

        [Fact]
        public void XPlanAttachV5_TakesStandardProfileValuesAndSavesOnClose()
        {
            using var b = new Boxes(DialogResult.Yes);
            var d = new dlgObjectManagement_XPlanAttachV5(FNP);
            F<ComboBox>(d, "comboBoxPlanart").Text = "Bebauungsplan";
            Click(d, "buttonStart");
            Click(d, "buttonClose");
            // The save prompt has to appear on close, and the Yes answer makes the dialog store
            // the values that are then checked.
            Assert.Contains("XPlan-Objektzuweisung|Soll ich die geänderten Daten speichern?", b.Seen);
            Assert.Equal("1|Baugebietsteilfläche|BP_BaugebietsTeilFlaeche", Row(FNP, "0100010010", "XPL52ID,XPL52DESC,XPL52NAME"));
        }

        [Fact]
        public void XPlanAttachV5_KeepsAssignedIdsAndFiltersByPlanType()
        {
            // The id 7 is set before the dialog opens, so the dialog starts with this row already
            // assigned.
            Query("SCObjects.db", $"update OBJEKTE set XPL52ID=7 where UNIQUEID='{FNP}' and CODE_NR='0100010010'");
            var d = new dlgObjectManagement_XPlanAttachV5(FNP);
            var lv = F<ListView>(d, "listViewXPlan");
            F<CheckBox>(d, "checkBoxFilterXPlan").Checked = true;
            Assert.Equal(4, lv.Items.Count); // Flächennutzungsplan: the _FP ids, all unassigned
            F<ComboBox>(d, "comboBoxPlanart").Text = "Bebauungsplan";
            Assert.Equal(3, lv.Items.Count);
            F<CheckBox>(d, "checkBoxFilterXPlan").Checked = false;
            F<CheckBox>(d, "checkBoxSearchOnlyWithoutXPlan").Checked = true;
            // The BP row is changed after the dialog is open. The expected 1 for FNP therefore
            // shows that Start reads it when pressed, while row 0100010010 keeps its 7.
            Query("SCObjects.db", $"update OBJEKTE set XPL52ID=1 where UNIQUEID='{BP}' and CODE_NR='0100010020'");
            Click(d, "buttonStart");
            Click(d, "buttonSave");
            d.Dispose();
            Assert.Equal("7", Row(FNP, "0100010010", "XPL52ID"));
            Assert.Equal("1", Row(FNP, "0100010020", "XPL52ID"));
        }

        [Fact]
        public void XPlanAttachV5_KeepsUnsavedSuggestionsWhenTheListIsRebuilt()
        {
            var d = new dlgObjectManagement_XPlanAttachV5(FNP);
            var lv = F<ListView>(d, "listViewXPlan");
            var filter = F<CheckBox>(d, "checkBoxFilterXPlan");
            F<ComboBox>(d, "comboBoxPlanart").Text = "Bebauungsplan";
            Click(d, "buttonStart");
            // Switching the filter on and off rebuilds the list, and the suggestion made by Start
            // must survive the rebuild even though it is not yet saved.
            filter.Checked = !filter.Checked;
            filter.Checked = !filter.Checked;
            Assert.Equal("1", Sub(lv, "0100010010", "XPLID"));
            Click(d, "buttonSave");
            d.Dispose();
            Assert.Equal("1|Baugebietsteilfläche", Row(FNP, "0100010010", "XPL52ID,XPL52DESC"));
        }

        dlgObjectManagement_XPlanAttach OldAttach(string prof)
        {
            // File.Copy throws if the target exists, so each test calls this helper only once. The
            // V5 database and the version setting for the current user are both in place before
            // the dialog is created.
            File.Copy(Path.Combine(DBK, "XPlanGML.V5.2.db"), Path.Combine(DBK, "XPlanGML.V5.db"));
            Query("SCUsers.db", $"insert into SETTINGS (CATEGORIE,NAME,VALUE,USERNAME) values ('XPLAN','SUPPORTEDVERSIONS','5','{SCStd.ShortUserName()}')");
            return new dlgObjectManagement_XPlanAttach(prof);
        }

        [Fact]
        public void XPlanAttach_SuggestsCasesOfTheSchemaDatabase()
        {
            var d = OldAttach(BP);
            F<ComboBox>(d, "comboBoxX5").Text = "Bebauungsplan";
            Click(d, "buttonStart");
            Click(d, "buttonSave");
            d.Dispose();
            Assert.Equal("2|Mischgebiet|BP_BaugebietsTeilFlaeche", Row(BP, "0100010020", "XPL5ID,XPL5DESC,XPL5NAME"));
            Assert.Equal("4|Straßenbegrenzungslinie|BP_StrassenbegrenzungsLinie", Row(BP, "0200020010", "XPL5ID,XPL5DESC,XPL5NAME"));
            // No suggestion exists for this code, so its id stays 0.
            Assert.Equal("0", Row(BP, "0200020020", "XPL5ID"));
        }

        [Fact]
        public void XPlanAttach_SavesUnassignedFieldsEmptyNotAsTheirPlaceholder()
        {
            var d = OldAttach(BP);
            F<ComboBox>(d, "comboBoxX5").Text = "Bebauungsplan";
            Click(d, "buttonStart");
            Click(d, "buttonSave");
            d.Dispose();
            Assert.Equal("2||", Row(BP, "0100010020", "XPL5ID,XPL3DESC,XPL4NAME"));
        }

        [Fact]
        public void XPlanAttach_MatchesPlanTypeAndStandardProfile()
        {
            var d = OldAttach(FNP);
            var lv = F<ListView>(d, "listViewXPlan");
            F<ComboBox>(d, "comboBoxX5").Text = "Bebauungsplan";
            Click(d, "buttonStart");
            // Without the standard profile no id is suggested. Checking checkBoxUseStandard yields
            // 1, and switching the plan type to Flächennutzungsplan yields 5 for the same code.
            Assert.Equal("0", Sub(lv, "0100010010", "XPL5ID"));
            F<CheckBox>(d, "checkBoxUseStandard").Checked = true;
            Click(d, "buttonStart");
            Assert.Equal("1", Sub(lv, "0100010010", "XPL5ID"));
            F<ComboBox>(d, "comboBoxX5").Text = "Flächennutzungsplan";
            Click(d, "buttonStart");
            Assert.Equal("5", Sub(lv, "0100010010", "XPL5ID"));
            d.Dispose();
        }

        dlgXPlanAbgleich Abgleich()
        {
            var d = new dlgXPlanAbgleich();
            // The first profile in the list is the source and the second is the target.
            F<ComboBox>(d, "comboBoxQuellprofil").SelectedIndex = 0;
            F<ComboBox>(d, "comboBoxZielprofil").SelectedIndex = 1;
            F<ComboBox>(d, "comboBoxXPlanVersion").Text = "5.2";
            return d;
        }

        [Fact]
        public void XPlanAbgleich_CopiesDefinitionsByCode()
        {
            // Matching this row's name to the source keeps 0100010020 out of the difference list
            // asserted below.
            Query("SCObjects.db", $"update OBJEKTE set TYPUS='Mischgebiet (MI)' where UNIQUEID='{FNP}' and CODE_NR='0100010020'");
            var d = Abgleich();
            Click(d, "buttonZuordnung");
            var lv = F<ListView>(d, "listViewZuordnung");
            var diff = F<CheckBox>(d, "checkBoxDifference");
            diff.Checked = true; // only rows whose name differs from the source object's of the same key
            Assert.Equal("0100010010 0200010010 0200020010", string.Join(" ", lv.Items.Cast<ListViewItem>().Select(i => i.Text)));
            diff.Checked = false;
            lv.Items[0].Selected = true;
            Assert.Equal("Baugebietsteilfläche", F<Control>(d, "hpTextboxBPlanBschreibung").Text);
            Assert.Equal("BP_BaugebietsTeilFlaeche", F<Control>(d, "hpTextboxBPlanFachobjekt").Text);
            Click(d, "buttonSelectAll");
            Click(d, "buttonStart");
            d.Dispose();
            // Only the plan type's own columns are copied; XPL52ID_FP stays 0.
            Assert.Equal("1|Baugebietsteilfläche|BP_BaugebietsTeilFlaeche|0", Row(FNP, "0100010010", "XPL52ID,XPL52DESC,XPL52NAME,XPL52ID_FP"));
        }

        [Fact]
        public void XPlanAbgleich_ByNameWithinTopologyAndWithoutOverwrite()
        {
            Query("SCObjects.db", $"insert into OBJEKTE (UNIQUEID,CODE_NR,TYPUS,FLAECHE) values ('{FNP}','0100010030','Allgemeines Wohngebiet',1),('{FNP}','0200020030','Allgemeines Wohngebiet (WA)',2);" +
                $"update OBJEKTE set XPL52ID=7 where UNIQUEID='{FNP}' and CODE_NR='0100010020'");
            var d = Abgleich();
            F<RadioButton>(d, "radioButtonBezeichnung").Checked = true;
            Click(d, "buttonZuordnung");
            var lv = F<ListView>(d, "listViewZuordnung");
            // Matching by name finds 0100010010 for "Allgemeines Wohngebiet", and the "(WA)" row
            // is paired with a 02000200 code.
            Assert.Equal("0100010010", lv.Items.Cast<ListViewItem>().First(i => i.Text == "0100010030").SubItems[2].Text);
            Assert.StartsWith("02000200", lv.Items.Cast<ListViewItem>().First(i => i.Text == "0200020030").SubItems[2].Text);
            // This change comes after the assignment list is built, yet 0100010030 receives 3, so
            // values are taken when Start runs.
            Query("SCObjects.db", $"update OBJEKTE set XPL52ID=3 where UNIQUEID='{BP}'");
            Click(d, "buttonSelectAll");
            Click(d, "buttonStart");
            d.Dispose();
            Assert.Equal("3|Baugebietsteilfläche", Row(FNP, "0100010030", "XPL52ID,XPL52DESC"));
            // The existing id 7 is not overwritten.
            Assert.Equal("7", Row(FNP, "0100010020", "XPL52ID"));
        }

        [Fact]
        public void XPlanungChanges_WritesInsertsOfNewRows()
        {
            string n = Path.Combine(DBK, "XPlanGML.V5.2.db"), o = Path.Combine(Dir, "old.db");
            // The untouched copy serves as the old database, and the inserts that follow exist
            // only in the new one.
            File.Copy(n, o);
            Query("XPlanGML.V5.2.db", "insert into CONV_CASES values (6,21,0,1,'Gebiet ''A''',2); insert into DEF_ATTVALUE values (4,2,'1600',null)");
            var d = new dlgXPlanungChanges();
            F<Control>(d, "hpTextboxNewDatabase").Text = n;
            // The SQL button stays disabled until both database paths are set.
            Assert.False(F<Button>(d, "buttonSQL").Enabled);
            F<Control>(d, "hpTextboxOldDatabase").Text = o;
            Click(d, "buttonSQL");
            d.Dispose();
            var script = File.ReadAllLines(Path.Combine(DBK, "XPlanGML.V5.2.sql"));
            // One insert for each new row; the doubled quote in 'A' stays doubled so the script
            // parses.
            Assert.Equal(2, script.Length);
            Assert.Equal("insert into CONV_CASES (ID,OBJ_ID,OBJ_PPOATTID,OBJ_TOPOL,OBJ_DESC,PARENT_ID) values (6,21,0,1,'Gebiet ''A''',2);", script[0]);
            // Moved next to the other databases, so Query can open it by file name and replay the
            // script on it.
            File.Move(o, Path.Combine(DBK, "old.db"));
            Query("old.db", string.Join("", script));
            Assert.Equal("Gebiet 'A'|1600|", string.Join("|", Query("old.db", "select OBJ_DESC,ATT_VALUE,ATT_DESC from CONV_CASES, DEF_ATTVALUE where CONV_CASES.ID=6 and DEF_ATTVALUE.ID=4").Rows[0].ItemArray));
        }
    }
}
