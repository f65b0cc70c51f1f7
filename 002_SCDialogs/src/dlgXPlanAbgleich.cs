/*
 * Copies XPlan definition columns from the object rows of one profile (source) into matching rows
 * of another profile (target) in table OBJEKTE of SCObjects.db. Once both profiles are chosen, a
 * mapping list can be built: each target row with FLAECHE>0 is paired with a source row, either by
 * equal CODE_NR or by the nearest TYPUS within the same FLAECHE group from m_ListenIDs. The user
 * can re-pair rows by dragging from the source list onto a mapping row and then checks the rows to
 * transfer. The start button reads the XPlan fields of each paired source row and writes them into
 * the target rows through one Execute call. The chosen profiles and version are kept in user
 * settings and restored on opening, and the version choice fills m_XPlanFields, which every XPlan
 * read depends on.
 */
using HPClasses;
using SelveDor;
using SCStandard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SCDialogs
{
    public class dlgXPlanAbgleich : Form
    {
        #region "Attributes"

        /// <summary>
        /// Sorter for listViewZuordnung; listViewZuordnung_ColumnClick sets its SortColumn and
        /// Order.
        /// </summary>
        private ListViewColumnSorter lvZuordnungColumnSorter;
        /// <summary>
        /// Sorter for listViewQuelle, handled the same way in listViewQuelle_ColumnClick.
        /// </summary>
        private ListViewColumnSorter lvQuelleColumnSorter;
        /// <summary>
        /// Six XPlan column names for the selected version, in the order name, description, FPlan
        /// name, FPlan description, id, FPlan id. comboBoxXPlanVersion_SelectedIndexChanged fills
        /// them and GetXPlanInfo uses them as its column list, so a version must be chosen before
        /// any XPlan data is read.
        /// </summary>
        private string[] m_XPlanFields = new string[6];
        /// <summary>
        /// Topology groups: each key is a comma-separated list of FLAECHE values and its value is
        /// the group index. A FLAECHE value is found by substring containment in the key, so each
        /// value must occur in at most one key or SingleOrDefault throws. Group indexes must stay
        /// within 0 to 2 because BuildListViewItems keeps three name lists.
        /// </summary>
        private List<KeyValuePair<string, int>> m_ListenIDs = new List<KeyValuePair<string, int>>();
        #endregion "Attributes"

        #region "Controls"

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelZielprofil;
        private System.Windows.Forms.Label labelQuellprofil;
        private System.Windows.Forms.ComboBox comboBoxZielprofil;
        private System.Windows.Forms.ComboBox comboBoxQuellprofil;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxXPlanVersion;
        private System.Windows.Forms.CheckBox checkBoxBPlan;
        private System.Windows.Forms.CheckBox checkBoxFPlan;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonCodeNr;
        private System.Windows.Forms.RadioButton radioButtonBezeichnung;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonZuordnung;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.CheckBox checkBoxOverwrite;
        private System.Windows.Forms.Button buttonSelectNone;
        private System.Windows.Forms.Button buttonSelectAll;
        private System.Windows.Forms.Label labelBPlanBeschreibung;
        private System.Windows.Forms.Label labelBPlanFachobjekt;
        private System.Windows.Forms.GroupBox groupBoxBPlan;
        private HPControls.HPTextbox hpTextboxBPlanFachobjekt;
        private HPControls.HPTextbox hpTextboxBPlanBschreibung;
        private System.Windows.Forms.GroupBox groupBoxFPlan;
        private HPControls.HPTextbox hpTextboxFPlanFachobjekt;
        private HPControls.HPTextbox hpTextboxFPlanBeschreibung;
        private System.Windows.Forms.Label labelFPlanFachobjekt;
        private System.Windows.Forms.Label labelFPlanBeschreibung;
        private System.Windows.Forms.ToolTip toolTip1;
        private HPControls.HPTextbox hpTextboxFilter;
        private System.Windows.Forms.SplitContainer splitContainerData;
        private System.Windows.Forms.Label labelZuordnung;
        private System.Windows.Forms.Label labelQuelle;
        private System.Windows.Forms.ListView listViewZuordnung;
        private System.Windows.Forms.ListView listViewQuelle;
        private System.Windows.Forms.PictureBox pictureBoxFilter;
        private System.Windows.Forms.CheckBox checkBoxDifference;
        #endregion "Controls"

        #region "Construction"

        /// <summary>
        /// Order of steps matters here. InitializeComponent wires the event handlers, so restoring
        /// the saved profiles in InitComboBox already runs the combo handlers, which fill
        /// listViewQuelle and call ResizeListView; the image list and the columns must therefore
        /// exist before InitComboBox runs.
        /// </summary>
        public dlgXPlanAbgleich()
        {
            InitializeComponent();

            InitListView();

            BuildListViewColumns();
            InitComboBox();

            // The sorters are attached only after InitComboBox has possibly filled the source
            // list.
            lvZuordnungColumnSorter = new ListViewColumnSorter();
            listViewZuordnung.ListViewItemSorter = lvZuordnungColumnSorter;
            lvQuelleColumnSorter = new ListViewColumnSorter();
            listViewQuelle.ListViewItemSorter = lvQuelleColumnSorter;

            // The designer leaves both boxes unchecked, so checking them here raises
            // CheckedChanged, which shows both group boxes.
            this.checkBoxBPlan.Checked = true;
            this.checkBoxFPlan.Checked = true;
            CheckButtonZuordnung();
            CheckButtonStart();
            CheckGroupBoxes();

            // Each stored entry becomes one group whose index is its position in the list, e.g.
            // stored entries "1,4" and "2,5" get indexes 0 and 1.
            string[] listenIDs = SCStd.GetUserSettingsAsList("XPLANABGLEICH");
            if (listenIDs.Length > 0) 
            {
                int index = 0;
                foreach (string item in listenIDs)
                    m_ListenIDs.Add(new KeyValuePair<string,int>(item, index++));
            }
            else 
            {
                // Without stored groups three defaults apply: FLAECHE 1 and 4 form group 0, 2 and
                // 5 form group 1, and 3, 6, 7, 8 and 9 form group 2.
                m_ListenIDs.Add(new KeyValuePair<string,int>("1,4", 0));
                m_ListenIDs.Add(new KeyValuePair<string, int>("2,5", 1));
                m_ListenIDs.Add(new KeyValuePair<string, int>("3,6,7,8,9", 2));
            }

            // The designer already checks this button; setting it here keeps code-number matching
            // as the starting mode.
            this.radioButtonCodeNr.Checked = true;
        }

        private void InitComboBox()
        {
            // Combox-Boxen mit den Profilnamen füllen

            SCObjectProfile[] profile = SCStd.GetSCObjectProfiles();
            foreach (SCObjectProfile item in profile)
            {
                HPComboboxItem cbi = new HPComboboxItem();
                cbi.Text = item.Name;
                cbi.Value = item.UniqueID;
                this.comboBoxQuellprofil.Items.Add(cbi);
                // The same item object goes into both combo boxes, since selection is tracked per
                // combo box. Value holds the profile UniqueID that every query filters on.
                this.comboBoxZielprofil.Items.Add(cbi);
            }

            // Comboxbox für XPLAN-Version füllen

            string[] version = SCStd.GetUserSettingAsString("XPLAN", "SUPPORTEDVERSIONS").Split('#');
            // Supported versions are stored as one '#'-separated string, and each part becomes one
            // entry.
            foreach (string item in version)
            {
                this.comboBoxXPlanVersion.Items.Add(item);
            }

            // Combobox mit gespeicherten Einstellungen initialisieren

            string profilAsString = SCStd.GetUserSettingAsString("XPLAN", "ZUORDNUNGZIEL");
            if (profilAsString.Length > 0)
            {
                var items = this.comboBoxZielprofil.Items.OfType<HPComboboxItem>();
                // The stored UniqueID is compared with each item's Value as text; an unknown ID
                // leaves the combo box without a selection. Selecting an item raises
                // comboBoxZielprofil_SelectedIndexChanged, which writes the same value back to the
                // settings.
                var selectedItem = items.FirstOrDefault(x => x.Value.ToString() == profilAsString);
                if (selectedItem != null)
                {
                    this.comboBoxZielprofil.SelectedItem = selectedItem;
                }
            }

            profilAsString = SCStd.GetUserSettingAsString("XPLAN", "ZUORDNUNGQUELLE");
            if (profilAsString.Length > 0)
            {
                var items = this.comboBoxQuellprofil.Items.OfType<HPComboboxItem>();
                // Selecting the stored source profile raises its handler, which loads
                // listViewQuelle from the database during construction.
                var selectedItem = items.FirstOrDefault(x => x.Value.ToString() == profilAsString);
                if (selectedItem != null)
                {
                    this.comboBoxQuellprofil.SelectedItem = selectedItem;
                }
            }

            profilAsString = SCStd.GetUserSettingAsString("XPLAN", "ZUORDNUNGVERSION");
            if (profilAsString.Length > 0)
            {
                // On a DropDownList, setting Text selects the matching entry if one exists. That
                // raises comboBoxXPlanVersion_SelectedIndexChanged and so fills m_XPlanFields.
                this.comboBoxXPlanVersion.Text = profilAsString;
            }
        }

        private void InitListView()
        {
            //Symbole für Flächen, Linien und Punkt-Objekte laden

            ImageList imageList = new ImageList();
            // The image order is the index scheme: list items use FLAECHE - 1 as ImageIndex, so
            // FLAECHE 1 shows the first image and 9 the ninth. The first three images are embedded
            // resources found next to this type.
            imageList.Images.Add(new Bitmap(this.GetType(), "flaeche.ico"));
            imageList.Images.Add(new Bitmap(this.GetType(), "linie.ico"));
            imageList.Images.Add(new Bitmap(this.GetType(), "punkt.ico"));
            imageList.Images.Add(new Bitmap(Properties.Resources.FPOG));
            imageList.Images.Add(new Bitmap(Properties.Resources.LPOG));
            imageList.Images.Add(new Bitmap(Properties.Resources.PPOG));
            imageList.Images.Add(new Bitmap(Properties.Resources.LTO));
            imageList.Images.Add(new Bitmap(Properties.Resources.PTO));
            imageList.Images.Add(new Bitmap(Properties.Resources.NS));

            // Both views share one image list, so an item shows the same image in either view.
            listViewZuordnung.SmallImageList = imageList;
            listViewQuelle.SmallImageList = imageList;
        }

        private void BuildListViewColumns()
        {
            // This order fixes the column positions: 0 target code, 1 target name, 2 source code,
            // 3 source name. The SubItems indexes used elsewhere and ResizeListView depend on
            // these positions.
            ColumnHeader ch = new ColumnHeader();
            ch.Text = "Schlüsselnummer Ziel";
            this.listViewZuordnung.Columns.Add(ch);

            ch = new ColumnHeader();
            ch.Text = "Bezeichnung Ziel";
            this.listViewZuordnung.Columns.Add(ch);

            ch = new ColumnHeader();
            ch.Text = "Schlüsselnummer Quelle";
            this.listViewZuordnung.Columns.Add(ch);

            ch = new ColumnHeader();
            ch.Text = "Bezeichnung Quelle";
            this.listViewZuordnung.Columns.Add(ch);

            // listViewQuelle gets only code and name, matching its items' Text and first subitem.
            ch = new ColumnHeader();
            ch.Text = "Schlüsselnummer Quelle";
            this.listViewQuelle.Columns.Add(ch);

            ch = new ColumnHeader();
            ch.Text = "Bezeichnung Quelle";
            this.listViewQuelle.Columns.Add(ch);
        }

        #endregion "Construction"

        /// <summary>
        /// Maskiert einen Wert für die Verwendung in einem SQL-Zeichenkettenliteral
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, e.g. a'b
            // becomes a''b. A null value becomes an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Prüft, ob der Zuordnungs-Button angeklickt werden soll / darf
        /// </summary>
        private void CheckButtonZuordnung()
        {
            // Both combo boxes are DropDownList, so their Text is non-empty only once an item is
            // selected. BuildListViewItems relies on this when it casts SelectedItem.
            buttonZuordnung.Enabled = comboBoxQuellprofil.Text.Length > 0 && comboBoxZielprofil.Text.Length > 0;
        }

        private void CheckButtonStart()
        {
            // A transfer needs at least one checked mapping row and at least one plan type. This
            // is called from ItemChecked, so it also follows checks set by the select-all and
            // select-none buttons.
            buttonStart.Enabled = listViewZuordnung.CheckedItems.Count > 0 && (checkBoxBPlan.Checked || checkBoxFPlan.Checked);
        }

        /// <summary>
        /// Liste aufbauen
        /// </summary>
        private void BuildListViewItems()
        {
            // Both casts assume a selected item. buttonZuordnung and
            // checkBoxDifference_CheckedChanged call this method only when both profiles are
            // chosen.
            string quelleprofilid = ((HPComboboxItem)comboBoxQuellprofil.SelectedItem).Value.ToString();
            string zielprofilid = ((HPComboboxItem)comboBoxZielprofil.SelectedItem).Value.ToString();

            listViewZuordnung.Items.Clear();

            // Every build opens its own JALVOVO object on SCObjects.db in the DBK directory,
            // working on table OBJEKTE.
            SelveDor.JALVOVO jalvovo = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "OBJEKTE");

            //Bezeichnung(en) im Quellprofil einlesen
            DataSet ds = jalvovo.GetData("CODE_NR,TYPUS,FLAECHE", "UNIQUEID='" + EscapeSql(quelleprofilid) + "' AND FLAECHE>0");
            DataTable dt = ds.Tables[0];
            // Source TYPUS values go into one list per topology group, so a target name is later
            // matched only against source objects of the same group. With the defaults, a source
            // row with FLAECHE 5 matches key "2,5" and its name goes into list 1.
            List<string>[] quelleNamenListe = {new List<string>(), new List<string>(), new List<string>()};
            foreach (DataRow row in dt.Rows)
            { 
                string topologie = row[2].ToString();
                // A FLAECHE value that no key contains yields the default pair, whose value 0 puts
                // the name into the first list.
                KeyValuePair<string, int> kvp = this.m_ListenIDs.SingleOrDefault(k => k.Key.Contains(topologie));
                quelleNamenListe[kvp.Value].Add(row[1].ToString());
            }

            DataSet ds2 = jalvovo.GetData("CODE_NR,TYPUS,FLAECHE", "UNIQUEID='" + EscapeSql(zielprofilid) + "' AND FLAECHE>0");
            DataTable dt2 = ds2.Tables[0];
            int row_index = 0;
            // The wait cursor covers the per-row lookups below, which query the database once or
            // twice for each target row.
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            foreach (DataRow row in dt2.Rows)
            {
                // Starts true, so a row without any comparison counts as equal for the difference
                // filter.
                bool sameBezeichnung = true;

                ListViewItem item = new ListViewItem();
                // The icon comes from FLAECHE as set up in InitListView. The Tag keeps FLAECHE as
                // text for the topology check on drop.
                item.ImageIndex = Convert.ToInt16(row[2].ToString()) - 1;
                string codeNr = row[0].ToString();
                item.Text = codeNr;
                item.Tag = row[2].ToString();
                item.SubItems.Add(row[1].ToString());

                //2. Spalte Ziel aus Bezeichnung

                //3. Spalte QUellprofil aus Schlüsselnummer
                if (radioButtonCodeNr.Checked == true)
                {
                    // Code-number mode uses the source row with the same CODE_NR, whatever its
                    // FLAECHE. Without such a row, both source columns stay empty.
                    ds = jalvovo.GetData("CODE_NR,TYPUS", "UNIQUEID='" + EscapeSql(quelleprofilid) + "' and CODE_NR='" + EscapeSql(codeNr) + "'");
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        item.SubItems.Add(ds.Tables[0].Rows[0][0].ToString());
                        item.SubItems.Add(ds.Tables[0].Rows[0][1].ToString());
                    }
                    else
                    {
                        item.SubItems.Add("");
                        item.SubItems.Add("");
                    }
                    // SubItems[1] is the target name and SubItems[3] the source name. A missing
                    // source row counts as a difference unless the target name is empty too.
                    sameBezeichnung = item.SubItems[1].Text == item.SubItems[3].Text;
                }
                else if (radioButtonBezeichnung.Checked == true)
                {
                    string topologie = row[2].ToString();
                    KeyValuePair<string, int> kvp = this.m_ListenIDs.SingleOrDefault(k => k.Key.Contains(topologie));
                    // Name mode picks the nearest source name from the list of the target row's
                    // topology group.
                    string bezeichnung = HPGeneral.GetNearestString(row[1].ToString(),quelleNamenListe[kvp.Value]);

                    if(bezeichnung.Length>0)
                    {
                        // Only the part before the first '#' is used as TYPUS, and the search is
                        // limited to the group's FLAECHE values, e.g. key "3,6,7,8,9" gives
                        // FLAECHE in (3,6,7,8,9). The first matching row supplies the code and the
                        // name.
                        ds = jalvovo.GetData("CODE_NR,TYPUS,FLAECHE", "UNIQUEID='" + EscapeSql(quelleprofilid) + "' and TYPUS='" + EscapeSql(bezeichnung.Split('#')[0]) + "' AND FLAECHE in (" + kvp.Key +")");
                        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            item.SubItems.Add(ds.Tables[0].Rows[0][0].ToString());
                            item.SubItems.Add(ds.Tables[0].Rows[0][1].ToString());
                        }
                        else
                        {
                            item.SubItems.Add("");
                            item.SubItems.Add("");
                        }

                        // Only this mode bolds rows whose names differ.
                        if (item.SubItems[1].Text != item.SubItems[3].Text)
                        {
                            item.Font = new Font(listViewZuordnung.Font, FontStyle.Bold);
                            sameBezeichnung = false;
                        }
                    }
                    else
                    {
                        // When no nearest name is found, sameBezeichnung stays true, so such rows
                        // are hidden while the difference filter is on.
                        item.SubItems.Add("");
                        item.SubItems.Add("");
                    }
                }
                // With the filter on, only rows whose matched name differs are added.
                if (checkBoxDifference.Checked == false || (checkBoxDifference.Checked == true && sameBezeichnung == false))
                {
                    // The counter advances only for rows that are added, so the Azure/Bisque
                    // alternation stays unbroken when rows are filtered out.
                    item.BackColor = ((row_index++) % 2 == 0) ? Color.Azure : Color.Bisque;
                    listViewZuordnung.Items.Add(item);
                }
            }
            Cursor.Current = oldCursor;

            ResizeListView();
        }

        /// <summary>
        /// Code columns 0 and 2 fit their content, and the two name columns share the remaining
        /// width equally. For example, a 902-pixel view with code columns of 100 and 120 gives each
        /// name column 341. The guard checks only listViewZuordnung because BuildListViewColumns
        /// creates the columns of both views together.
        /// </summary>
        private void ResizeListView()
        {
            if (listViewZuordnung.Columns.Count > 0)
            {
                listViewZuordnung.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
                listViewZuordnung.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
                int width = listViewZuordnung.Width - listViewZuordnung.Columns[0].Width - listViewZuordnung.Columns[2].Width;

                listViewZuordnung.Columns[1].Width = width / 2;
                listViewZuordnung.Columns[3].Width = width / 2;

                listViewQuelle.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
                listViewQuelle.Columns[1].Width = listViewQuelle.Width - listViewQuelle.Columns[0].Width;
            }
        }

        private void BuildQuellListViewItems()
        {
            // Reloads the whole source list from the database on every call: on a source profile
            // change and on every keystroke in the filter box.
            string quelleprofilid = ((HPComboboxItem)comboBoxQuellprofil.SelectedItem).Value.ToString();

            listViewQuelle.Items.Clear();

            SelveDor.JALVOVO jalvovo = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "OBJEKTE");

            string sqlAfter2=String.Empty;
            if (hpTextboxFilter.Text.Length > 0)
            {
                // The filter becomes a substring condition on TYPUS, e.g. the text ab gives TYPUS
                // like '%ab%'. An empty filter lists every source row with FLAECHE>0.
                sqlAfter2 += string.Format(" AND TYPUS like '%{0}%'", EscapeSql(hpTextboxFilter.Text));
            }
            string sqlAusdruck = "UNIQUEID='" + EscapeSql(quelleprofilid) + "' AND FLAECHE>0" + sqlAfter2;
            DataSet ds = jalvovo.GetData("CODE_NR,TYPUS,FLAECHE", sqlAusdruck);
            DataTable dt = ds.Tables[0];
            int row_index = 0;
            foreach (DataRow row in dt.Rows)
            {
                ListViewItem item = new ListViewItem();
                item.ImageIndex = Convert.ToInt16(row[2].ToString()) - 1;
                item.Text = row[0].ToString();
                item.Tag = row[2].ToString();
                item.SubItems.Add(row[1].ToString());
                item.BackColor = (row_index++ % 2) == 0 ? Color.Azure : Color.Bisque;
                listViewQuelle.Items.Add(item);
            }

            ResizeListView();
        }

        #region "Button Ereignisse"

        private void buttonZuordnung_Click(object sender, EventArgs e)
        {
            this.BuildListViewItems();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void comboBoxZielprofil_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A profile change makes the existing pairs meaningless, so the mapping rows are
            // cleared instead of kept.
            this.listViewZuordnung.Items.Clear();
            SCStd.SetUserSetting("XPLAN", "ZUORDNUNGZIEL", ((HPComboboxItem)comboBoxZielprofil.SelectedItem).Value.ToString());
            CheckButtonZuordnung();
        }

        private void comboBoxQuellprofil_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both lists are cleared, and only the source list is rebuilt at once; the mapping
            // waits for buttonZuordnung.
            this.listViewZuordnung.Items.Clear();
            this.listViewQuelle.Items.Clear();

            HPComboboxItem hpcbi = (HPComboboxItem)comboBoxQuellprofil.SelectedItem;
            SCStd.SetUserSetting("XPLAN", "ZUORDNUNGQUELLE", ((HPComboboxItem)comboBoxQuellprofil.SelectedItem).Value.ToString());
            BuildQuellListViewItems();
            CheckButtonZuordnung();
        }

        private void comboBoxXPlanVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            SCStd.SetUserSetting("XPLAN", "ZUORDNUNGVERSION", this.comboBoxXPlanVersion.Text);
            // Dots are removed from the version for the column names, e.g. 5.1 gives XPL51NAME,
            // XPL51DESC, XPL51NAME_FP, XPL51DESC_FP, XPL51ID and XPL51ID_FP.
            string version = this.comboBoxXPlanVersion.Text.Replace(".", "");

            m_XPlanFields[0] = "XPL" + version + "NAME";
            m_XPlanFields[1] = "XPL" + version + "DESC";
            m_XPlanFields[2] = "XPL" + version + "NAME_FP";
            m_XPlanFields[3] = "XPL" + version + "DESC_FP";
            m_XPlanFields[4] = "XPL" + version + "ID";
            m_XPlanFields[5] = "XPL" + version + "ID_FP";
            CheckButtonZuordnung();
        }

        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            // Checking each item raises ItemChecked, which re-evaluates the start button row by
            // row.
            listViewZuordnung.SuspendLayout();

            foreach (ListViewItem item in listViewZuordnung.Items)
            {
                item.Checked = true;
            }
            listViewZuordnung.ResumeLayout();
        }

        private void buttonSelectNone_Click(object sender, EventArgs e)
        {
            listViewZuordnung.SuspendLayout();

            foreach (ListViewItem item in listViewZuordnung.Items)
            {
                item.Checked = false;
            }
            listViewZuordnung.ResumeLayout();
            CheckButtonStart();
        }

        #endregion "Button Ereignisse"

        private void listViewZuordnung_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            CheckButtonStart();
        }

        private void CheckGroupBoxes()
        {
            this.groupBoxBPlan.Visible = this.checkBoxBPlan.Checked;
            this.groupBoxFPlan.Visible = this.checkBoxFPlan.Checked;
        }

        private void checkBoxBPlan_CheckedChanged(object sender, EventArgs e)
        {
            CheckGroupBoxes();
        }

        private void checkBoxFPlan_CheckedChanged(object sender, EventArgs e)
        {
            CheckGroupBoxes();
        }

        private void listViewZuordnung_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewZuordnung.SelectedItems.Count > 0)
            {
                // Shows the XPlan data of the paired source row, read by the source code in column
                // 2. A row without a source code clears the fields.
                this.UpdateXPlanInfo(listViewZuordnung.SelectedItems[0].SubItems[2].Text);
            }
            else
            {
                this.UpdateXPlanInfo("");
            }
        }
        private void UpdateXPlanInfo(string CodeNr)
        {
            if (CodeNr == "")
            {
                this.hpTextboxBPlanBschreibung.Text = "";
                this.hpTextboxFPlanBeschreibung.Text = "";
                this.hpTextboxBPlanFachobjekt.Text = "";
                this.hpTextboxFPlanFachobjekt.Text = "";
            }
            else
            {
                // GetXPlanInfo returns the fields in m_XPlanFields order; when no source row
                // exists, all entries are null.
                string[] xplanData = GetXPlanInfo(CodeNr);
                // Index 0 is the name (Fachobjekt) and 1 the description, for each plan type.
                this.hpTextboxBPlanBschreibung.Text = xplanData[1];
                this.hpTextboxFPlanBeschreibung.Text = xplanData[3];
                this.hpTextboxBPlanFachobjekt.Text = xplanData[0];
                this.hpTextboxFPlanFachobjekt.Text = xplanData[2];
            }
        }

        /// <summary>
        /// Reads the six XPlan columns of the source-profile row with the given CODE_NR and returns
        /// them at indexes 0 to 5 in m_XPlanFields order. The indexes stay null when no row
        /// matches. Both the info display and the transfer use this method, so both read current
        /// database values rather than the list.
        /// </summary>
        private string[] GetXPlanInfo(string CodeNr)
        {
            string[] xplanData = new string[6];
            string quelleprofilid = ((HPComboboxItem)comboBoxQuellprofil.SelectedItem).Value.ToString();
            SelveDor.JALVOVO jalvovo = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "OBJEKTE");
            DataSet ds = jalvovo.GetData(
                m_XPlanFields[0] + "," +
                m_XPlanFields[1] + "," +
                m_XPlanFields[2] + "," +
                m_XPlanFields[3] + "," +
                m_XPlanFields[4] + "," +
                m_XPlanFields[5] + ",CODE_NR",
                "UNIQUEID='" + EscapeSql(quelleprofilid) + "' AND CODE_NR='" + EscapeSql(CodeNr) + "'");
            DataTable dt = ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                xplanData[0] = dt.Rows[0][0].ToString();
                xplanData[1] = dt.Rows[0][1].ToString();
                xplanData[2] = dt.Rows[0][2].ToString();
                xplanData[3] = dt.Rows[0][3].ToString();
                xplanData[4] = dt.Rows[0][4].ToString();
                xplanData[5] = dt.Rows[0][5].ToString();
            }
            jalvovo = null;
            return xplanData;
        }

        private void listViewQuelle_ItemDrag(object sender, ItemDragEventArgs e)
        {
            List<ListViewItem> items = new List<ListViewItem>();
            // ItemDrag supplies one item, wrapped in a list because the drop side expects
            // List<ListViewItem>.
            items.Add((ListViewItem)e.Item);
            listViewQuelle.DoDragDrop(items, DragDropEffects.Move);
        }

        private void listviewZuordnung_DragOver(object sender, DragEventArgs e)
        {
            // Only list payloads from listViewQuelle_ItemDrag get the Move effect here.
            if (e.Data.GetDataPresent(typeof(List<ListViewItem>)))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void listviewZuordnung_DragDrop(object sender, DragEventArgs e)
        {
            // nur zulassen wenn die DragDrop-Daten auch akzeptiert werden
            if (e.Data.GetDataPresent(typeof(List<ListViewItem>)))
            {
                List<ListViewItem> dragItems = (List<ListViewItem>)e.Data.GetData(typeof(List<ListViewItem>));

                foreach (ListViewItem dragItem in dragItems)
                {
                    ListViewItem item = new ListViewItem();
                    // Drop coordinates are screen pixels and must be converted to client pixels
                    // before GetItemAt. A drop outside any row does nothing.
                    Point p = listViewZuordnung.PointToClient(new Point(e.X, e.Y));
                    item = listViewZuordnung.GetItemAt(p.X, p.Y);
                    if (item != null)
                    {
                        string DragTag = dragItem.Tag.ToString();
                        string DropTag = item.Tag.ToString();
                        // The dragged row and the target row must fall into the same topology
                        // group. With the default groups, FLAECHE 2 dropped onto a FLAECHE 5 row
                        // is accepted, but 1 onto 2 is refused.
                        KeyValuePair<string, int> kvpD = this.m_ListenIDs.SingleOrDefault(k => k.Key.Contains(DragTag));
                        KeyValuePair<string, int> kvpP =  this.m_ListenIDs.SingleOrDefault(k => k.Key.Contains(DropTag));
                        if (kvpD.Value == kvpP.Value)
                        {
                            // Only the displayed pairing changes. The database is written later by
                            // buttonStart_Click, which reads the source code from this column.
                            item.SubItems[2].Text = dragItem.Text;
                            item.SubItems[3].Text = dragItem.SubItems[1].Text;
                            if (item.SubItems[1].Text != item.SubItems[3].Text)
                            {
                                item.Font = new Font(listViewZuordnung.Font, FontStyle.Bold);
                            }
                            else
                            {
                                item.Font = new Font(listViewZuordnung.Font, FontStyle.Regular);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Ich kann die Zuweisung nicht ändern, da die Topologie nicht übereinstimmt.", "XPlan-Zuweisung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// For each checked row that has a source code, reads the source XPlan data and builds one
        /// UPDATE per chosen plan type for the target-profile row with the same CODE_NR. All
        /// statements then run in one Execute call.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            var checkedItems = listViewZuordnung.CheckedItems;
            if (checkedItems.Count == 0)
            {
                return;
            }
            string sqlBPlan = string.Empty;
            string sqlFPlan = string.Empty;
            string version = this.comboBoxXPlanVersion.Text.Replace(".", "");
            List<string> sql = new List<string>();
            if (checkBoxBPlan.Checked == true)
            {
                // Format placeholders: {0} is the version without dots, {1} the id, {2} the name,
                // {3} the description and {4} the target CODE_NR. The target profile ID is built
                // in directly because it is the same for all rows.
                sqlBPlan += "update objekte set XPL{0}ID={1},XPL{0}NAME='{2}',XPL{0}DESC='{3}'" +
                    " where uniqueid='" + EscapeSql(((HPComboboxItem)comboBoxZielprofil.SelectedItem).Value?.ToString()) +
                    "' and CODE_NR='{4}'";
                if (!checkBoxOverwrite.Checked)
                {
                    // Without overwrite, only target rows whose id is still 0 are updated, e.g.
                    // XPL51ID=0 for version 5.1.
                    sqlBPlan += " and XPL{0}ID=0";
                }
                sqlBPlan += ";";
            }

            if (checkBoxFPlan.Checked == true)
            {
                sqlFPlan += "update objekte set XPL{0}ID_FP={1},XPL{0}NAME_FP='{2}',XPL{0}DESC_FP='{3}'" +
                    " where uniqueid='" + EscapeSql(((HPComboboxItem)comboBoxZielprofil.SelectedItem).Value?.ToString()) +
                    "' and CODE_NR='{4}'";
                if (!checkBoxOverwrite.Checked)
                {
                    sqlFPlan += " and XPL{0}ID_FP=0";
                }
                sqlFPlan += ";";
            }

            foreach (ListViewItem item in checkedItems)
            {
                // Rows without a paired source code are skipped.
                if (item.SubItems[2].Text.Length > 0)
                {
                    string[] xplanData = GetXPlanInfo(item.SubItems[2].Text);
                    if (checkBoxBPlan.Checked == true)
                    {
                        // BPlan takes indexes 0, 1 and 4 of the GetXPlanInfo result, FPlan takes
                        // 2, 3 and 5. item.Text is the target code, not the source code.
                        sql.Add(
                            string.Format(sqlBPlan, version, xplanData[4], EscapeSql(xplanData[0]), EscapeSql(xplanData[1]), EscapeSql(item.Text)));
                    }
                    if (checkBoxFPlan.Checked == true)
                    {
                        sql.Add(
                            string.Format(sqlFPlan, version, xplanData[5], EscapeSql(xplanData[2]), EscapeSql(xplanData[3]), EscapeSql(item.Text)));
                    }
                }
            }
            // An exception is only written to the error log; the dialog shows no message either
            // way.
            try
            {
                SelveDor.JALVOVO jalvovo = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "OBJEKTE");
                jalvovo.Execute(sql.ToArray());
                jalvovo = null;
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler bei der Übernahme von XPlan-Definitionen");
            }
        }

        /// <summary>
        /// Clicking the sorted column flips the order, while another column starts ascending.
        /// Afterwards the zebra colors are reassigned by new position, because sorting moves the
        /// colored rows.
        /// </summary>
        private void listViewZuordnung_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Prüfen, ob die geklickte Spalte die gleiche ist wie die aktuell sortierte Spalte.
            if (e.Column == lvZuordnungColumnSorter.SortColumn)
            {
                // Die Sortierreihenfolge umkehren
                if (lvZuordnungColumnSorter.Order == SortOrder.Ascending)
                    lvZuordnungColumnSorter.Order = SortOrder.Descending;
                else
                    lvZuordnungColumnSorter.Order = SortOrder.Ascending;
            }
            else
            {
                // Die Sortierreihenfolge auf aufsteigend stellen.
                lvZuordnungColumnSorter.SortColumn = e.Column;
                lvZuordnungColumnSorter.Order = SortOrder.Ascending;
            }

            // die ListView mit der neuen Einstellung sortieren
            this.listViewZuordnung.Sort();

            //Zebra-Muster neu zeichnen
            int i = 0;
            foreach(ListViewItem item in this.listViewZuordnung.Items)
            {
                item.BackColor = (i % 2) == 0 ? Color.Azure : Color.Bisque;
                i++;
            }

        }

        /// <summary>
        /// Same sort handling as listViewZuordnung_ColumnClick, applied to the source list with its
        /// own sorter.
        /// </summary>
        private void listViewQuelle_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Prüfen, ob die geklickte Spalte die gleiche ist wie die aktuell sortierte Spalte.
            if (e.Column == lvQuelleColumnSorter.SortColumn)
            {
                // Die Sortierreihenfolge umkehren
                if (lvQuelleColumnSorter.Order == SortOrder.Ascending)
                    lvQuelleColumnSorter.Order = SortOrder.Descending;
                else
                    lvQuelleColumnSorter.Order = SortOrder.Ascending;
            }
            else
            {
                // Die Sortierreihenfolge auf aufsteigend stellen.
                lvQuelleColumnSorter.SortColumn = e.Column;
                lvQuelleColumnSorter.Order = SortOrder.Ascending;
            }

            // die ListView mit der neuen Einstellung sortieren
            this.listViewQuelle.Sort();

            //Zebra-Muster neu zeichnen
            int i = 0;
            foreach (ListViewItem item in this.listViewQuelle.Items)
            {
                item.BackColor = (i % 2) == 0 ? Color.Azure : Color.Bisque;
                i++;
            }

        }

        private void dlgXPlanAbgleich_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            SCStd.SCHelp(this, @"1082");
        }

        private void dlgXPlanAbgleich_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            SCStd.SCHelp(this, @"1082");
        }

        private void dlgXPlanAbgleich_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so F1 reaches this handler even while a child control has focus.
            if (e.KeyCode.ToString() == "F1" || e.KeyData == Keys.F1)
            {
                SCStd.SCHelp(this, @"1082");
                return;
            }
        }

        private void dlgXPlanAbgleich_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A lower-case p opens the same help, except while typing in the filter box, where p
            // must stay usable as text.
            if (e.KeyChar == 'p' && !this.hpTextboxFilter.Focused)
            {
                SCStd.SCHelp(this, @"1082");
            }
        }

        /// <summary>
        /// Keeps the source label, filter icon and filter box lined up above the right panel. The
        /// label starts at the splitter, e.g. 477 + 902 = 1379 with the designer values. The icon
        /// and the box follow 10 pixels apart, and the box stretches to the container's right edge.
        /// </summary>
        private void splitContainerData_SplitterMoved(object sender, SplitterEventArgs e)
        {
            labelQuelle.Location = new Point(splitContainerData.Location.X + splitContainerData.SplitterDistance, labelQuelle.Location.Y);
            pictureBoxFilter.Location = new Point(labelQuelle.Location.X + labelQuelle.Size.Width + 10, pictureBoxFilter.Location.Y);
            hpTextboxFilter.Location = new Point(pictureBoxFilter.Location.X + pictureBoxFilter.Size.Width + 10, hpTextboxFilter.Location.Y);
            hpTextboxFilter.Size = new Size((splitContainerData.Location.X + splitContainerData.Size.Width) - hpTextboxFilter.Location.X, hpTextboxFilter.Size.Height);
            this.ResizeListView();
        }

        private void hpTextboxFilter_TextChanged(object sender, EventArgs e)
        {
            // Filtering needs a source profile; without one the source list stays as it is.
            if (comboBoxQuellprofil.SelectedItem != null)
                this.BuildQuellListViewItems();
        }

        private void checkBoxDifference_CheckedChanged(object sender, EventArgs e)
        {
            // The difference filter acts only while the mapping is built, so toggling it rebuilds
            // the whole list from the database. That also discards manual drag pairings and
            // checks.
            if (comboBoxQuellprofil.SelectedItem != null && comboBoxZielprofil.SelectedItem != null)
                this.BuildListViewItems();
        }

        #region "Windows Form Designer generated code"

        /// <summary>
        /// The components container owns toolTip1 and is disposed along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides the layout, this subscribes the event handlers, which is why values set later in
        /// the constructor already run the handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgXPlanAbgleich));
            this.labelZielprofil = new System.Windows.Forms.Label();
            this.labelQuellprofil = new System.Windows.Forms.Label();
            this.comboBoxZielprofil = new System.Windows.Forms.ComboBox();
            this.comboBoxQuellprofil = new System.Windows.Forms.ComboBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxXPlanVersion = new System.Windows.Forms.ComboBox();
            this.checkBoxBPlan = new System.Windows.Forms.CheckBox();
            this.checkBoxFPlan = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonCodeNr = new System.Windows.Forms.RadioButton();
            this.radioButtonBezeichnung = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonZuordnung = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.checkBoxOverwrite = new System.Windows.Forms.CheckBox();
            this.buttonSelectNone = new System.Windows.Forms.Button();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.labelBPlanBeschreibung = new System.Windows.Forms.Label();
            this.labelBPlanFachobjekt = new System.Windows.Forms.Label();
            this.groupBoxBPlan = new System.Windows.Forms.GroupBox();
            this.hpTextboxBPlanFachobjekt = new HPControls.HPTextbox();
            this.hpTextboxBPlanBschreibung = new HPControls.HPTextbox();
            this.groupBoxFPlan = new System.Windows.Forms.GroupBox();
            this.hpTextboxFPlanFachobjekt = new HPControls.HPTextbox();
            this.hpTextboxFPlanBeschreibung = new HPControls.HPTextbox();
            this.labelFPlanFachobjekt = new System.Windows.Forms.Label();
            this.labelFPlanBeschreibung = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.hpTextboxFilter = new HPControls.HPTextbox();
            this.pictureBoxFilter = new System.Windows.Forms.PictureBox();
            this.splitContainerData = new System.Windows.Forms.SplitContainer();
            this.listViewZuordnung = new System.Windows.Forms.ListView();
            this.listViewQuelle = new System.Windows.Forms.ListView();
            this.labelZuordnung = new System.Windows.Forms.Label();
            this.labelQuelle = new System.Windows.Forms.Label();
            this.checkBoxDifference = new System.Windows.Forms.CheckBox();
            this.groupBoxBPlan.SuspendLayout();
            this.groupBoxFPlan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerData)).BeginInit();
            this.splitContainerData.Panel1.SuspendLayout();
            this.splitContainerData.Panel2.SuspendLayout();
            this.splitContainerData.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelZielprofil
            // 
            this.labelZielprofil.AutoSize = true;
            this.labelZielprofil.Location = new System.Drawing.Point(33, 39);
            this.labelZielprofil.Name = "labelZielprofil";
            this.labelZielprofil.Size = new System.Drawing.Size(72, 20);
            this.labelZielprofil.TabIndex = 0;
            this.labelZielprofil.Text = "&Zielprofil:";
            // 
            // labelQuellprofil
            // 
            this.labelQuellprofil.AutoSize = true;
            this.labelQuellprofil.Location = new System.Drawing.Point(33, 84);
            this.labelQuellprofil.Name = "labelQuellprofil";
            this.labelQuellprofil.Size = new System.Drawing.Size(83, 20);
            this.labelQuellprofil.TabIndex = 2;
            this.labelQuellprofil.Text = "&Quellprofil:";
            // 
            // comboBoxZielprofil
            // 
            this.comboBoxZielprofil.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxZielprofil.FormattingEnabled = true;
            this.comboBoxZielprofil.Location = new System.Drawing.Point(154, 36);
            this.comboBoxZielprofil.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.comboBoxZielprofil.Name = "comboBoxZielprofil";
            this.comboBoxZielprofil.Size = new System.Drawing.Size(294, 28);
            this.comboBoxZielprofil.TabIndex = 1;
            this.toolTip1.SetToolTip(this.comboBoxZielprofil, "Wählen Sie das zu ändernde Profil");
            this.comboBoxZielprofil.SelectedIndexChanged += new System.EventHandler(this.comboBoxZielprofil_SelectedIndexChanged);
            // 
            // comboBoxQuellprofil
            // 
            this.comboBoxQuellprofil.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxQuellprofil.FormattingEnabled = true;
            this.comboBoxQuellprofil.Location = new System.Drawing.Point(154, 81);
            this.comboBoxQuellprofil.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.comboBoxQuellprofil.Name = "comboBoxQuellprofil";
            this.comboBoxQuellprofil.Size = new System.Drawing.Size(294, 28);
            this.comboBoxQuellprofil.TabIndex = 3;
            this.toolTip1.SetToolTip(this.comboBoxQuellprofil, "Wählen Sie das Profil, aus dem die Daten übernommen werden sollen");
            this.comboBoxQuellprofil.SelectedIndexChanged += new System.EventHandler(this.comboBoxQuellprofil_SelectedIndexChanged);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(1709, 736);
            this.buttonClose.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(123, 38);
            this.buttonClose.TabIndex = 23;
            this.buttonClose.Text = "&Beenden";
            this.toolTip1.SetToolTip(this.buttonClose, "Dialog beenden");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 128);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "&XPlan-Version:";
            // 
            // comboBoxXPlanVersion
            // 
            this.comboBoxXPlanVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxXPlanVersion.FormattingEnabled = true;
            this.comboBoxXPlanVersion.Location = new System.Drawing.Point(154, 124);
            this.comboBoxXPlanVersion.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.comboBoxXPlanVersion.Name = "comboBoxXPlanVersion";
            this.comboBoxXPlanVersion.Size = new System.Drawing.Size(294, 28);
            this.comboBoxXPlanVersion.TabIndex = 5;
            this.toolTip1.SetToolTip(this.comboBoxXPlanVersion, "Wählen Sie die XPlan-Version aus");
            this.comboBoxXPlanVersion.SelectedIndexChanged += new System.EventHandler(this.comboBoxXPlanVersion_SelectedIndexChanged);
            // 
            // checkBoxBPlan
            // 
            this.checkBoxBPlan.AutoSize = true;
            this.checkBoxBPlan.Location = new System.Drawing.Point(39, 652);
            this.checkBoxBPlan.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkBoxBPlan.Name = "checkBoxBPlan";
            this.checkBoxBPlan.Size = new System.Drawing.Size(77, 24);
            this.checkBoxBPlan.TabIndex = 13;
            this.checkBoxBPlan.Text = "&BPlan";
            this.toolTip1.SetToolTip(this.checkBoxBPlan, "XPlan-Definitionen für die Planart BPlan übernehmen");
            this.checkBoxBPlan.UseVisualStyleBackColor = true;
            this.checkBoxBPlan.CheckedChanged += new System.EventHandler(this.checkBoxBPlan_CheckedChanged);
            // 
            // checkBoxFPlan
            // 
            this.checkBoxFPlan.AutoSize = true;
            this.checkBoxFPlan.Location = new System.Drawing.Point(306, 652);
            this.checkBoxFPlan.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkBoxFPlan.Name = "checkBoxFPlan";
            this.checkBoxFPlan.Size = new System.Drawing.Size(76, 24);
            this.checkBoxFPlan.TabIndex = 14;
            this.checkBoxFPlan.Text = "&FPlan";
            this.toolTip1.SetToolTip(this.checkBoxFPlan, "XPlan-Definitionen für die Planart FPlan übernehmen");
            this.checkBoxFPlan.UseVisualStyleBackColor = true;
            this.checkBoxFPlan.CheckedChanged += new System.EventHandler(this.checkBoxFPlan_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(33, 614);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(258, 20);
            this.label2.TabIndex = 12;
            this.label2.Text = "&XPlan-Definitionen übernehmen für";
            // 
            // radioButtonCodeNr
            // 
            this.radioButtonCodeNr.AutoSize = true;
            this.radioButtonCodeNr.Checked = true;
            this.radioButtonCodeNr.Location = new System.Drawing.Point(37, 224);
            this.radioButtonCodeNr.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.radioButtonCodeNr.Name = "radioButtonCodeNr";
            this.radioButtonCodeNr.Size = new System.Drawing.Size(160, 24);
            this.radioButtonCodeNr.TabIndex = 7;
            this.radioButtonCodeNr.TabStop = true;
            this.radioButtonCodeNr.Text = "Schlüsselnummer";
            this.toolTip1.SetToolTip(this.radioButtonCodeNr, "Objekte mit gleicher Schlüsselnummer zuordnen");
            this.radioButtonCodeNr.UseVisualStyleBackColor = true;
            // 
            // radioButtonBezeichnung
            // 
            this.radioButtonBezeichnung.AutoSize = true;
            this.radioButtonBezeichnung.Location = new System.Drawing.Point(306, 224);
            this.radioButtonBezeichnung.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.radioButtonBezeichnung.Name = "radioButtonBezeichnung";
            this.radioButtonBezeichnung.Size = new System.Drawing.Size(127, 24);
            this.radioButtonBezeichnung.TabIndex = 8;
            this.radioButtonBezeichnung.Text = "Bezeichnung";
            this.toolTip1.SetToolTip(this.radioButtonBezeichnung, "Objekte mit gleicher oder ähnlicher Bezeichnung zuordnen");
            this.radioButtonBezeichnung.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(33, 188);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(298, 20);
            this.label3.TabIndex = 6;
            this.label3.Text = "&Zuordnungstabelle erstellen an Hand der";
            // 
            // buttonZuordnung
            // 
            this.buttonZuordnung.Location = new System.Drawing.Point(37, 268);
            this.buttonZuordnung.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonZuordnung.Name = "buttonZuordnung";
            this.buttonZuordnung.Size = new System.Drawing.Size(411, 42);
            this.buttonZuordnung.TabIndex = 9;
            this.buttonZuordnung.Text = "Zuordnungstabelle neu erstellen";
            this.buttonZuordnung.UseVisualStyleBackColor = true;
            this.buttonZuordnung.Click += new System.EventHandler(this.buttonZuordnung_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonStart.Location = new System.Drawing.Point(37, 736);
            this.buttonStart.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(396, 38);
            this.buttonStart.TabIndex = 22;
            this.buttonStart.Text = "&Zurodnung übernehmen";
            this.toolTip1.SetToolTip(this.buttonStart, "Datenübernahme starten");
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // checkBoxOverwrite
            // 
            this.checkBoxOverwrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxOverwrite.AutoSize = true;
            this.checkBoxOverwrite.Location = new System.Drawing.Point(39, 696);
            this.checkBoxOverwrite.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkBoxOverwrite.Name = "checkBoxOverwrite";
            this.checkBoxOverwrite.Size = new System.Drawing.Size(426, 24);
            this.checkBoxOverwrite.TabIndex = 21;
            this.checkBoxOverwrite.Text = "bestehende XPlan-Definition im Zielprofil überschreiben";
            this.toolTip1.SetToolTip(this.checkBoxOverwrite, "bereits vorhandene XPlan-Definitionen ersetzen");
            this.checkBoxOverwrite.UseVisualStyleBackColor = true;
            // 
            // buttonSelectNone
            // 
            this.buttonSelectNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSelectNone.Image = Properties.Resources.select_none_32x32;
            this.buttonSelectNone.Location = new System.Drawing.Point(533, 731);
            this.buttonSelectNone.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonSelectNone.Name = "buttonSelectNone";
            this.buttonSelectNone.Size = new System.Drawing.Size(48, 49);
            this.buttonSelectNone.TabIndex = 16;
            this.toolTip1.SetToolTip(this.buttonSelectNone, "Alle Markierungen entfernen");
            this.buttonSelectNone.UseVisualStyleBackColor = true;
            this.buttonSelectNone.Click += new System.EventHandler(this.buttonSelectNone_Click);
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSelectAll.Image = Properties.Resources.select_all_32x32;
            this.buttonSelectAll.Location = new System.Drawing.Point(477, 731);
            this.buttonSelectAll.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size(48, 49);
            this.buttonSelectAll.TabIndex = 15;
            this.toolTip1.SetToolTip(this.buttonSelectAll, "Alle Objekte für die Übernahme markieren");
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // labelBPlanBeschreibung
            // 
            this.labelBPlanBeschreibung.AutoSize = true;
            this.labelBPlanBeschreibung.Location = new System.Drawing.Point(22, 29);
            this.labelBPlanBeschreibung.Name = "labelBPlanBeschreibung";
            this.labelBPlanBeschreibung.Size = new System.Drawing.Size(107, 20);
            this.labelBPlanBeschreibung.TabIndex = 0;
            this.labelBPlanBeschreibung.Text = "Beschreibung";
            // 
            // labelBPlanFachobjekt
            // 
            this.labelBPlanFachobjekt.AutoSize = true;
            this.labelBPlanFachobjekt.Location = new System.Drawing.Point(22, 68);
            this.labelBPlanFachobjekt.Name = "labelBPlanFachobjekt";
            this.labelBPlanFachobjekt.Size = new System.Drawing.Size(88, 20);
            this.labelBPlanFachobjekt.TabIndex = 2;
            this.labelBPlanFachobjekt.Text = "Fachobjekt";
            // 
            // groupBoxBPlan
            // 
            this.groupBoxBPlan.Controls.Add(this.hpTextboxBPlanFachobjekt);
            this.groupBoxBPlan.Controls.Add(this.hpTextboxBPlanBschreibung);
            this.groupBoxBPlan.Controls.Add(this.labelBPlanFachobjekt);
            this.groupBoxBPlan.Controls.Add(this.labelBPlanBeschreibung);
            this.groupBoxBPlan.Location = new System.Drawing.Point(37, 335);
            this.groupBoxBPlan.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBoxBPlan.Name = "groupBoxBPlan";
            this.groupBoxBPlan.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBoxBPlan.Size = new System.Drawing.Size(411, 112);
            this.groupBoxBPlan.TabIndex = 10;
            this.groupBoxBPlan.TabStop = false;
            this.groupBoxBPlan.Text = "XPlan-Definition BPlan im Quellprofil";
            // 
            // hpTextboxBPlanFachobjekt
            // 
            this.hpTextboxBPlanFachobjekt.DecimalPointAsComma = false;
            this.hpTextboxBPlanFachobjekt.InValidChars = "";
            this.hpTextboxBPlanFachobjekt.IsNumeric = false;
            this.hpTextboxBPlanFachobjekt.Location = new System.Drawing.Point(135, 65);
            this.hpTextboxBPlanFachobjekt.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.hpTextboxBPlanFachobjekt.Name = "hpTextboxBPlanFachobjekt";
            this.hpTextboxBPlanFachobjekt.ReadOnly = true;
            this.hpTextboxBPlanFachobjekt.Size = new System.Drawing.Size(260, 26);
            this.hpTextboxBPlanFachobjekt.TabIndex = 3;
            this.hpTextboxBPlanFachobjekt.ValidChars = "";
            // 
            // hpTextboxBPlanBschreibung
            // 
            this.hpTextboxBPlanBschreibung.BackColor = System.Drawing.SystemColors.Control;
            this.hpTextboxBPlanBschreibung.DecimalPointAsComma = false;
            this.hpTextboxBPlanBschreibung.InValidChars = "";
            this.hpTextboxBPlanBschreibung.IsNumeric = false;
            this.hpTextboxBPlanBschreibung.Location = new System.Drawing.Point(135, 26);
            this.hpTextboxBPlanBschreibung.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.hpTextboxBPlanBschreibung.Name = "hpTextboxBPlanBschreibung";
            this.hpTextboxBPlanBschreibung.ReadOnly = true;
            this.hpTextboxBPlanBschreibung.Size = new System.Drawing.Size(260, 26);
            this.hpTextboxBPlanBschreibung.TabIndex = 1;
            this.hpTextboxBPlanBschreibung.ValidChars = "";
            // 
            // groupBoxFPlan
            // 
            this.groupBoxFPlan.Controls.Add(this.hpTextboxFPlanFachobjekt);
            this.groupBoxFPlan.Controls.Add(this.hpTextboxFPlanBeschreibung);
            this.groupBoxFPlan.Controls.Add(this.labelFPlanFachobjekt);
            this.groupBoxFPlan.Controls.Add(this.labelFPlanBeschreibung);
            this.groupBoxFPlan.Location = new System.Drawing.Point(37, 462);
            this.groupBoxFPlan.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBoxFPlan.Name = "groupBoxFPlan";
            this.groupBoxFPlan.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBoxFPlan.Size = new System.Drawing.Size(411, 112);
            this.groupBoxFPlan.TabIndex = 11;
            this.groupBoxFPlan.TabStop = false;
            this.groupBoxFPlan.Text = "XPlan-Definition FPlan im Quellprofil";
            // 
            // hpTextboxFPlanFachobjekt
            // 
            this.hpTextboxFPlanFachobjekt.DecimalPointAsComma = false;
            this.hpTextboxFPlanFachobjekt.InValidChars = "";
            this.hpTextboxFPlanFachobjekt.IsNumeric = false;
            this.hpTextboxFPlanFachobjekt.Location = new System.Drawing.Point(135, 65);
            this.hpTextboxFPlanFachobjekt.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.hpTextboxFPlanFachobjekt.Name = "hpTextboxFPlanFachobjekt";
            this.hpTextboxFPlanFachobjekt.ReadOnly = true;
            this.hpTextboxFPlanFachobjekt.Size = new System.Drawing.Size(260, 26);
            this.hpTextboxFPlanFachobjekt.TabIndex = 3;
            this.hpTextboxFPlanFachobjekt.ValidChars = "";
            // 
            // hpTextboxFPlanBeschreibung
            // 
            this.hpTextboxFPlanBeschreibung.BackColor = System.Drawing.SystemColors.Control;
            this.hpTextboxFPlanBeschreibung.DecimalPointAsComma = false;
            this.hpTextboxFPlanBeschreibung.InValidChars = "";
            this.hpTextboxFPlanBeschreibung.IsNumeric = false;
            this.hpTextboxFPlanBeschreibung.Location = new System.Drawing.Point(135, 26);
            this.hpTextboxFPlanBeschreibung.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.hpTextboxFPlanBeschreibung.Name = "hpTextboxFPlanBeschreibung";
            this.hpTextboxFPlanBeschreibung.ReadOnly = true;
            this.hpTextboxFPlanBeschreibung.Size = new System.Drawing.Size(260, 26);
            this.hpTextboxFPlanBeschreibung.TabIndex = 1;
            this.hpTextboxFPlanBeschreibung.ValidChars = "";
            // 
            // labelFPlanFachobjekt
            // 
            this.labelFPlanFachobjekt.AutoSize = true;
            this.labelFPlanFachobjekt.Location = new System.Drawing.Point(22, 68);
            this.labelFPlanFachobjekt.Name = "labelFPlanFachobjekt";
            this.labelFPlanFachobjekt.Size = new System.Drawing.Size(88, 20);
            this.labelFPlanFachobjekt.TabIndex = 2;
            this.labelFPlanFachobjekt.Text = "Fachobjekt";
            // 
            // labelFPlanBeschreibung
            // 
            this.labelFPlanBeschreibung.AutoSize = true;
            this.labelFPlanBeschreibung.Location = new System.Drawing.Point(22, 29);
            this.labelFPlanBeschreibung.Name = "labelFPlanBeschreibung";
            this.labelFPlanBeschreibung.Size = new System.Drawing.Size(107, 20);
            this.labelFPlanBeschreibung.TabIndex = 0;
            this.labelFPlanBeschreibung.Text = "Beschreibung";
            // 
            // hpTextboxFilter
            // 
            this.hpTextboxFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxFilter.BackColor = System.Drawing.SystemColors.Window;
            this.hpTextboxFilter.DecimalPointAsComma = false;
            this.hpTextboxFilter.InValidChars = "";
            this.hpTextboxFilter.IsNumeric = false;
            this.hpTextboxFilter.Location = new System.Drawing.Point(1524, 36);
            this.hpTextboxFilter.Name = "hpTextboxFilter";
            this.hpTextboxFilter.Size = new System.Drawing.Size(308, 26);
            this.hpTextboxFilter.TabIndex = 20;
            this.toolTip1.SetToolTip(this.hpTextboxFilter, "Filterbedingung für Bezeichnung");
            this.hpTextboxFilter.ValidChars = "";
            this.hpTextboxFilter.TextChanged += new System.EventHandler(this.hpTextboxFilter_TextChanged);
            // 
            // pictureBoxFilter
            // 
            this.pictureBoxFilter.Image = Properties.Resources.filter_24x24;
            this.pictureBoxFilter.Location = new System.Drawing.Point(1481, 31);
            this.pictureBoxFilter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBoxFilter.Name = "pictureBoxFilter";
            this.pictureBoxFilter.Size = new System.Drawing.Size(36, 38);
            this.pictureBoxFilter.TabIndex = 28;
            this.pictureBoxFilter.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxFilter, "Bezeichnungsfilter");
            // 
            // splitContainerData
            // 
            this.splitContainerData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerData.Location = new System.Drawing.Point(477, 88);
            this.splitContainerData.Name = "splitContainerData";
            // 
            // splitContainerData.Panel1
            // 
            this.splitContainerData.Panel1.Controls.Add(this.listViewZuordnung);
            // 
            // splitContainerData.Panel2
            // 
            this.splitContainerData.Panel2.Controls.Add(this.listViewQuelle);
            this.splitContainerData.Size = new System.Drawing.Size(1355, 632);
            this.splitContainerData.SplitterDistance = 902;
            this.splitContainerData.TabIndex = 25;
            this.splitContainerData.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerData_SplitterMoved);
            // 
            // listViewZuordnung
            // 
            this.listViewZuordnung.AllowDrop = true;
            this.listViewZuordnung.CheckBoxes = true;
            this.listViewZuordnung.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewZuordnung.FullRowSelect = true;
            this.listViewZuordnung.GridLines = true;
            this.listViewZuordnung.HideSelection = false;
            this.listViewZuordnung.Location = new System.Drawing.Point(0, 0);
            this.listViewZuordnung.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.listViewZuordnung.MultiSelect = false;
            this.listViewZuordnung.Name = "listViewZuordnung";
            this.listViewZuordnung.Size = new System.Drawing.Size(902, 632);
            this.listViewZuordnung.TabIndex = 0;
            this.listViewZuordnung.UseCompatibleStateImageBehavior = false;
            this.listViewZuordnung.View = System.Windows.Forms.View.Details;
            this.listViewZuordnung.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewZuordnung_ColumnClick);
            this.listViewZuordnung.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewZuordnung_ItemChecked);
            this.listViewZuordnung.SelectedIndexChanged += new System.EventHandler(this.listViewZuordnung_SelectedIndexChanged);
            this.listViewZuordnung.DragDrop += new System.Windows.Forms.DragEventHandler(this.listviewZuordnung_DragDrop);
            this.listViewZuordnung.DragOver += new System.Windows.Forms.DragEventHandler(this.listviewZuordnung_DragOver);
            // 
            // listViewQuelle
            // 
            this.listViewQuelle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewQuelle.FullRowSelect = true;
            this.listViewQuelle.GridLines = true;
            this.listViewQuelle.HideSelection = false;
            this.listViewQuelle.Location = new System.Drawing.Point(0, 0);
            this.listViewQuelle.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.listViewQuelle.MultiSelect = false;
            this.listViewQuelle.Name = "listViewQuelle";
            this.listViewQuelle.Size = new System.Drawing.Size(449, 632);
            this.listViewQuelle.TabIndex = 23;
            this.listViewQuelle.UseCompatibleStateImageBehavior = false;
            this.listViewQuelle.View = System.Windows.Forms.View.Details;
            this.listViewQuelle.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewQuelle_ColumnClick);
            this.listViewQuelle.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listViewQuelle_ItemDrag);
            // 
            // labelZuordnung
            // 
            this.labelZuordnung.AutoSize = true;
            this.labelZuordnung.Location = new System.Drawing.Point(473, 39);
            this.labelZuordnung.Name = "labelZuordnung";
            this.labelZuordnung.Size = new System.Drawing.Size(137, 20);
            this.labelZuordnung.TabIndex = 17;
            this.labelZuordnung.Text = "Zuodnungstabelle";
            // 
            // labelQuelle
            // 
            this.labelQuelle.AutoSize = true;
            this.labelQuelle.Location = new System.Drawing.Point(1379, 39);
            this.labelQuelle.Name = "labelQuelle";
            this.labelQuelle.Size = new System.Drawing.Size(79, 20);
            this.labelQuelle.TabIndex = 19;
            this.labelQuelle.Text = "Quellprofil";
            // 
            // checkBoxDifference
            // 
            this.checkBoxDifference.AutoSize = true;
            this.checkBoxDifference.Location = new System.Drawing.Point(638, 38);
            this.checkBoxDifference.Name = "checkBoxDifference";
            this.checkBoxDifference.Size = new System.Drawing.Size(236, 24);
            this.checkBoxDifference.TabIndex = 18;
            this.checkBoxDifference.Text = "nur Abweichungen anzeigen";
            this.toolTip1.SetToolTip(this.checkBoxDifference, "nurObjekte mit abweichender Bezeichnung anzeigen");
            this.checkBoxDifference.UseVisualStyleBackColor = true;
            this.checkBoxDifference.CheckedChanged += new System.EventHandler(this.checkBoxDifference_CheckedChanged);
            // 
            // dlgXPlanAbgleich
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1847, 810);
            this.Controls.Add(this.checkBoxDifference);
            this.Controls.Add(this.pictureBoxFilter);
            this.Controls.Add(this.labelQuelle);
            this.Controls.Add(this.labelZuordnung);
            this.Controls.Add(this.splitContainerData);
            this.Controls.Add(this.hpTextboxFilter);
            this.Controls.Add(this.groupBoxFPlan);
            this.Controls.Add(this.groupBoxBPlan);
            this.Controls.Add(this.buttonSelectNone);
            this.Controls.Add(this.buttonSelectAll);
            this.Controls.Add(this.checkBoxOverwrite);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonZuordnung);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.radioButtonBezeichnung);
            this.Controls.Add(this.radioButtonCodeNr);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.checkBoxFPlan);
            this.Controls.Add(this.checkBoxBPlan);
            this.Controls.Add(this.comboBoxXPlanVersion);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.comboBoxQuellprofil);
            this.Controls.Add(this.comboBoxZielprofil);
            this.Controls.Add(this.labelQuellprofil);
            this.Controls.Add(this.labelZielprofil);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "dlgXPlanAbgleich";
            this.Text = "XPlan-Abgleich";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.dlgXPlanAbgleich_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgXPlanAbgleich_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dlgXPlanAbgleich_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dlgXPlanAbgleich_KeyPress);
            this.groupBoxBPlan.ResumeLayout(false);
            this.groupBoxBPlan.PerformLayout();
            this.groupBoxFPlan.ResumeLayout(false);
            this.groupBoxFPlan.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFilter)).EndInit();
            this.splitContainerData.Panel1.ResumeLayout(false);
            this.splitContainerData.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerData)).EndInit();
            this.splitContainerData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion "Windows Form Designer generated code"
    }
}
