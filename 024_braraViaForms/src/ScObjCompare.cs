/*
 * Compares the objects of two object profiles side by side. OnLoad fills both profile boxes,
 * preselects them and runs Compare once. Compare loads each profile into a dictionary keyed by
 * CODE_NR, stores the two dictionaries in _Objects1 and _Objects2, and lists one row per code from
 * either side. Selecting a row runs ShowFields, which reads those stored dictionaries again, so it
 * always shows the pair from the latest Compare. Both list views share one rule for what counts as
 * different: Differences, applied to field values compared as strings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using braraVia.Common;
using braraVia.Controls;
using braraVia.SelraTix;

namespace braraVia.Forms
{
    /// <summary>
    /// Objektvergleich: die Objekte zweier Objektprofile des Katalogs nebeneinander, je Code (CODE_NR) eine Zeile mit den
    /// Feldern, in denen sie sich unterscheiden ("nur links"/"nur rechts", wenn ein Profil den Code nicht hat); darunter
    /// die abweichenden Werte des gewählten Objekts. Schließt den Wartebildschirm, sobald es geladen hat.
    /// </summary>
    public class ScObjCompare : Form
    {
        // Felder, die nicht verglichen werden: der Zeilenschlüssel und das Profil
        private static readonly string[] _Skip = { "ID", "UNIQUEID" };

        private readonly ScWaitScreen _WaitScreen;
        private readonly ObjectProfilesCombobox cboProfile1 = new ObjectProfilesCombobox { Dock = DockStyle.Fill, Name = "cboProfile1" };
        private readonly ObjectProfilesCombobox cboProfile2 = new ObjectProfilesCombobox { Dock = DockStyle.Fill, Name = "cboProfile2" };
        private readonly ListView lvObjects = NewList("lvObjects", "Code", "links", "rechts", "Unterschiede");
        private readonly ListView lvFields = NewList("lvFields", "Feld", "links", "rechts");
        /// <summary>
        /// Keyed by CODE_NR. Compare replaces both dictionaries each time it runs, and ShowFields
        /// only reads them.
        /// </summary>
        private Dictionary<string, DataRecord> _Objects1, _Objects2;

        public ScObjCompare(ScWaitScreen waitScreen)
        {
            _WaitScreen = waitScreen;
            TableLayoutPanel pnlProfiles = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, Height = 30 };
            pnlProfiles.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            pnlProfiles.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            pnlProfiles.Controls.Add(cboProfile1, 0, 0);
            pnlProfiles.Controls.Add(cboProfile2, 1, 0);
            SplitContainer splLists = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            splLists.Panel1.Controls.Add(lvObjects);
            splLists.Panel2.Controls.Add(lvFields);
            // The fill container is added before the top panel. WinForms docks the last-added
            // control first, so the profile strip takes the top 30 pixels and the split container
            // fills the rest.
            Controls.Add(splLists);
            Controls.Add(pnlProfiles);
            ClientSize = new Size(900, 560);
            StartPosition = FormStartPosition.CenterScreen;
            Text = Properties.Version.Name + "-Objektvergleich";
            lvObjects.SelectedIndexChanged += (s, e) => ShowFields();
        }

        private static ListView NewList(string strName, params string[] arrColumns)
        {
            ListView lvList = new ListView { Dock = DockStyle.Fill, FullRowSelect = true, HideSelection = false, MultiSelect = false, Name = strName, View = View.Details };
            // The key columns "Code" and "Feld" are 110 pixels wide, and every value column is
            // 240.
            foreach (string strColumn in arrColumns) lvList.Columns.Add(strColumn, strColumn == "Code" || strColumn == "Feld" ? 110 : 240);
            return lvList;
        }

        /// <summary>
        /// Füllt die Profillisten (links das erste, rechts das zweite Profil), vergleicht und schließt den Wartebildschirm.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            cboProfile1.FillList();
            cboProfile2.FillList();
            if (cboProfile1.Items.Count > 0) cboProfile1.SelectedIndex = 0;
            // Math.Min(1, Count - 1) chooses the right-hand profile. With one profile, both sides
            // show index 0. With two or more, the right side shows the second profile.
            if (cboProfile2.Items.Count > 0) cboProfile2.SelectedIndex = Math.Min(1, cboProfile2.Items.Count - 1);
            // The handlers are attached only after the preselection, so setting SelectedIndex
            // above does not trigger Compare. The single explicit call below does the first
            // comparison.
            cboProfile1.SelectedIndexChanged += (s, a) => Compare();
            cboProfile2.SelectedIndexChanged += (s, a) => Compare();
            Compare();
            if (_WaitScreen != null) _WaitScreen.Close();
        }

        /// <summary>
        /// Vergleicht die Objekte der beiden gewählten Profile, je Code eine Zeile nach CODE_NR sortiert.
        /// </summary>
        private void Compare()
        {
            _Objects1 = Read(cboProfile1.SelectedProfile);
            _Objects2 = Read(cboProfile2.SelectedProfile);
            // The column headers of both lists take the profile names, or the side labels when no
            // profile is selected.
            lvObjects.Columns[1].Text = lvFields.Columns[1].Text = cboProfile1.SelectedProfile == null ? "links" : cboProfile1.SelectedProfile.Name;
            lvObjects.Columns[2].Text = lvFields.Columns[2].Text = cboProfile2.SelectedProfile == null ? "rechts" : cboProfile2.SelectedProfile.Name;
            lvObjects.BeginUpdate();
            lvObjects.Items.Clear();
            lvFields.Items.Clear();
            // Each code that appears in either profile gets exactly one row. The sort is ordinal,
            // so "10" comes before "9".
            foreach (string strCode in _Objects1.Keys.Union(_Objects2.Keys).OrderBy(s => s, StringComparer.Ordinal))
            {
                DataRecord oRec1 = Record(_Objects1, strCode), oRec2 = Record(_Objects2, strCode);
                // An empty string means all compared fields match. Only rows with a non-empty text
                // are colored red.
                string strDiff = oRec1 == null ? "nur rechts" : oRec2 == null ? "nur links" : string.Join(", ", Differences(oRec1, oRec2));
                // Name holds the code because ShowFields reads SelectedItems[0].Name to find both
                // records again.
                ListViewItem oItem = new ListViewItem(new[] { strCode, Value(oRec1, "TYPUS"), Value(oRec2, "TYPUS"), strDiff }) { Name = strCode };
                if (strDiff != "") oItem.ForeColor = Color.Red;
                lvObjects.Items.Add(oItem);
            }
            lvObjects.EndUpdate();
        }

        /// <summary>
        /// Zeigt die Felder des gewählten Objekts, deren Werte sich unterscheiden.
        /// </summary>
        private void ShowFields()
        {
            lvFields.Items.Clear();
            if (lvObjects.SelectedItems.Count == 0) return;
            string strCode = lvObjects.SelectedItems[0].Name;
            DataRecord oRec1 = Record(_Objects1, strCode), oRec2 = Record(_Objects2, strCode);
            // A code present on only one side lists every non-skipped field of the existing record
            // whose value is not empty.
            foreach (string strField in Differences(oRec1, oRec2))
                lvFields.Items.Add(new ListViewItem(new[] { strField, Value(oRec1, strField), Value(oRec2, strField) }));
        }

        /// <summary>
        /// Die Objekte des Profils nach ihrem Code (leer ohne Profil)
        /// </summary>
        private static Dictionary<string, DataRecord> Read(ObjectProfile oProf)
        {
            Dictionary<string, DataRecord> dctObjects = new Dictionary<string, DataRecord>();
            // Without a profile the dictionary stays empty, and every code from the other side
            // shows as present on one side only.
            if (oProf != null)
                foreach (DataRecord oRec in ObjectManager.Read("select * from " + ObjectManager.ObjectTable + " where UNIQUEID=@p0", oProf.ID))
                    dctObjects[Value(oRec, "CODE_NR")] = oRec;
            return dctObjects;
        }

        private static DataRecord Record(Dictionary<string, DataRecord> dctObjects, string strCode)
        {
            DataRecord oRec;
            return dctObjects.TryGetValue(strCode, out oRec) ? oRec : null;
        }

        /// <summary>
        /// Die Felder, deren Werte sich unterscheiden (ein fehlendes Objekt hat nur leere Werte)
        /// </summary>
        private static IEnumerable<string> Differences(DataRecord oRec1, DataRecord oRec2)
        {
            // The field list is the union of both key sets, with the left record's fields first. A
            // missing record counts as one with no fields.
            IEnumerable<string> lstFields = (oRec1 ?? new DataRecord()).Keys.Union((oRec2 ?? new DataRecord()).Keys);
            // Values are compared as strings through Value. A null value, a missing field and an
            // empty string all read as "", so none of them differs from the others.
            return lstFields.Where(s => Array.IndexOf(_Skip, s) < 0 && Value(oRec1, s) != Value(oRec2, s));
        }

        private static string Value(DataRecord oRec, string strField)
        {
            object oValue;
            // Gives "" for a null record, a missing key or a null value. Any other value is turned
            // into text with Convert.ToString.
            return oRec != null && oRec.TryGetValue(strField, out oValue) && oValue != null ? System.Convert.ToString(oValue) : "";
        }
    }
}
