/*
 * Drives two tabs of the object management dialog, a legend tab and an XPlan tab, both working on
 * the current object row m_CurrentRow. The legend tab binds its text boxes to row columns through
 * objectsBindingSource, enables its controls from the selected tree node and the row's FLAECHE
 * value, and writes checkbox states back into the row as "1" or "0". The block name typed on the
 * legend tab drives a DWG preview. The XPlan tab keeps version, plan type and F-plan prefix in
 * fields read from user settings. These fields pick which XPL<version>NAME, DESC and ID columns
 * are bound and read, and which per-version schema database fills the attribute list. InitTabXPlan
 * must run first, because it sets those fields and creates the list columns and sorter that later
 * calls use; the search button opens or reuses a companion XPlanung dialog and, with Ctrl held,
 * copies a SQL script to the clipboard.
 */
using SCStandard;
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using OLEDB = System.Data.OleDb;
using SCManagerResources;
using SelveDor;
using System.Data.SQLite;
using HPControls;
using ClosedXML.Excel;
using System.Collections.Generic;

namespace SCDialogs
{
    public partial class dlgObjectManagment : Form
    {
        /// <summary>
        /// Adds one binding per text box with formatting enabled, so the boxes follow whatever row
        /// objectsBindingSource is positioned on. Windows Forms rejects a second binding to the
        /// same Text property, so this must run only once per control.
        /// </summary>
        private void InitTabLegend()
        {
            hpTextboxLegendtext1.DataBindings.Add(new Binding("Text",objectsBindingSource,"RECHT",true));
            hpTextboxLegendtext2.DataBindings.Add(new Binding("Text", objectsBindingSource, "RECHT2", true));
            hpTextboxLegendtext.DataBindings.Add(new Binding("Text", objectsBindingSource, "LEGSATZUNG", true));
            hpTextboxLegendBlock.DataBindings.Add(new Binding("Text", objectsBindingSource, "LEGBLOCK", true));
            hpTextboxBalanceValue1.DataBindings.Add(new Binding("Text", objectsBindingSource, "WERT1", true));
            hpTextboxBalanceValue2.DataBindings.Add(new Binding("Text", objectsBindingSource, "WERT2", true));
            hpTextboxBalanceValue3.DataBindings.Add(new Binding("Text", objectsBindingSource, "WERT3", true));
        }

        /// <summary>
        /// FLAECHE stays 0 when there is no current row. For a non-root node every control below is
        /// enabled. For the root node they are enabled only when FLAECHE is from 4 to 8: a value of
        /// 5 enables them, while 2 or 9 disables them.
        /// </summary>
        private void UpdateTabLegend()
        {
            int l_SCFlaeche = 0;
            if (m_CurrentRow != null )
            {
                 l_SCFlaeche = Convert.ToInt32(m_CurrentRow["FLAECHE"]);
            }

            // SelectedNode must be set and its Tag must be a string or null, or the cast and the
            // member access throw.
            bool l_enabled =(string)this.treeViewObjects.SelectedNode.Tag != "ROOT" || (l_SCFlaeche > 3 && l_SCFlaeche < 9) ;

            labelLegendText1.Enabled = l_enabled;
            labelLegendtext2.Enabled = l_enabled;
            hpTextboxLegendtext1.Enabled = l_enabled;
            hpTextboxLegendtext2.Enabled = l_enabled;
            groupBoxBalance.Enabled = l_enabled;
            checkBoxLegendBlock.Enabled = l_enabled;
            checkBoxLegendText.Enabled = l_enabled;
            hpTextboxLegendBlock.Enabled = l_enabled;
            hpTextboxLegendtext.Enabled = l_enabled;
            buttonLegendBlockSearch.Enabled = l_enabled;
            // The show checkbox appears only for rows with a positive FLAECHE, so a row with no
            // current object (FLAECHE 0) hides it.
            checkBoxLegendShow.Visible = (l_SCFlaeche > 0);
            groupBoxLegend.Enabled = this.checkBoxLegendShow.Checked;
            // Setting Checked raises the CheckedChanged handlers below whenever the value changes.
            // Those handlers write the same "1"/"0" flag back into the row and re-enable the
            // dependent controls, so groupBoxLegend ends up following the new state.
            this.checkBoxLegendShow.Checked = l_enabled && (string)m_CurrentRow["LEGPUTOBJ"] == "1";
            this.checkBoxLegendText.Checked = l_enabled && (string)m_CurrentRow["LEGPUTSATZ"] == "1";
            this.checkBoxLegendBlock.Checked = l_enabled && (string)m_CurrentRow["LEGPUTBLK"] == "1";
        }

        /// <summary>
        /// Writes "1" or "0", the same encoding that UpdateTabLegend compares against, so a round
        /// trip through the tab keeps the LEGPUTSATZ flag unchanged.
        /// </summary>
        private void checkBoxLegendText_CheckedChanged(object sender, EventArgs e)
        {
            hpTextboxLegendtext.Enabled = checkBoxLegendText.Checked;
            m_CurrentRow["LEGPUTSATZ"] = checkBoxLegendText.Checked ? "1": "0";
        }

        /// <summary>
        /// The search button and the preview are enabled together with the block name box, so a
        /// block can only be chosen or previewed while LEGPUTBLK is set.
        /// </summary>
        private void checkBoxLegendBlock_CheckedChanged(object sender, EventArgs e)
        {
            hpTextboxLegendBlock.Enabled = checkBoxLegendBlock.Checked;
            buttonLegendBlockSearch.Enabled = checkBoxLegendBlock.Checked;
            hpdwgPreviewLegendBlock.Enabled = checkBoxLegendBlock.Checked;
            m_CurrentRow["LEGPUTBLK"] = checkBoxLegendBlock.Checked ? "1" : "0";

        }

        private void checkBoxLegendShow_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxLegend.Enabled = this.checkBoxLegendShow.Checked;
            m_CurrentRow["LEGPUTOBJ"] = checkBoxLegendShow.Checked ? "1" : "0";
        }

        /// <summary>
        /// The search dialog starts at the current block name, and only an OK result changes
        /// anything. Setting the text box raises TextChanged, which refreshes the preview. The row
        /// column is written as well, so LEGBLOCK holds the new name at once.
        /// </summary>
        private void buttonLegendBlockSearch_Click(object sender, EventArgs e)
         {
            dlgBlockSearch l_dlg = new dlgBlockSearch();
            l_dlg.SelectedFile = hpTextboxLegendBlock.Text;
            l_dlg.ShowDialog(this);
            if (l_dlg.DialogResult == DialogResult.OK)
            {
                hpTextboxLegendBlock.Text = l_dlg.SelectedFile;
                m_CurrentRow["LEGBLOCK"] = l_dlg.SelectedFile;
            }
            l_dlg = null;
        }

        private void hpTextboxLegendBlock_TextChanged(object sender, EventArgs e)
        {
            UpdateLegendPreview();
        }

        /// <summary>
        /// The file name is built from the block name. For the text "LEG01", the support path is
        /// looked up for "LEG01.dwg" and combined with "LEG01", and ".DWG" is appended. The preview
        /// is hidden whenever that file does not exist.
        /// </summary>
        private void UpdateLegendPreview()
        {
            string l_dwgfile = System.IO.Path.Combine(SCStd.GetSupportPathForFile(hpTextboxLegendBlock.Text + ".dwg"), hpTextboxLegendBlock.Text) + ".DWG";
            if (File.Exists(l_dwgfile))
            {
                hpdwgPreviewLegendBlock.Visible = true;
                hpdwgPreviewLegendBlock.FileName = l_dwgfile;
            }
            else
            {
                hpdwgPreviewLegendBlock.Visible = false;
            }
        }

        /// <summary>
        /// Version, plan type and F-plan prefix come from the OBJEKTVERWALTUNG user settings, and
        /// an empty version falls back to "4". The combos are filled before their Text is set.
        /// RefreshDataBindings runs before CheckXPlanWarnings because the warnings read
        /// DataBindings[0] of both text boxes.
        /// </summary>
        private void InitTabXPlan()
        {
            m_XPlanVersion = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "XPLANVERSION");
            m_XPlanPlanArt = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "XPLANPLANART");
            m_XPlanFPlanStart = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "F-PLANSTART");

            if (m_XPlanVersion.Length == 0)
            {
                this.m_XPlanVersion = "4";
            }
            FillComboXPlan();
            FillComboBoxPlanArt();
            CreateXPlanListViewColumns();
            RefreshDataBindings();
            comboBoxXPlanVersion.Text = m_XPlanVersion;
            comboBoxXPlanPlanart.Text = m_XPlanPlanArt;
            labelXPlanTransfer.Visible = false;
            CheckXPlanWarnings();
        }

        /// <summary>
        /// The base column names come from the fields the text boxes are currently bound to. For a
        /// binding to "XPL51NAME_FP", the base is "XPL51NAME" and l_FPlan is true. A warning icon
        /// shows only while "Alle Planarten" is selected and the B-plan and F-plan values of the
        /// current row differ. Both the base column and its "_FP" column must exist in the row.
        /// </summary>
        private void CheckXPlanWarnings()
        {
            string l_XPLoFEld = hpTextboxXPlanV3Name.DataBindings[0].BindingMemberInfo.BindingField.Replace("_FP","");
            string l_XPLFELD = hpTextboxXPlanV3Description.DataBindings[0].BindingMemberInfo.BindingField.Replace("_FP", "");
            bool l_FPlan = hpTextboxXPlanV3Name.DataBindings[0].BindingMemberInfo.BindingField.Contains("_FP");
            
            pictureBoxWarningXPlanDescription.Visible = ((comboBoxXPlanPlanart.Text == "Alle Planarten") && m_CurrentRow[l_XPLFELD].ToString() != m_CurrentRow[l_XPLFELD+"_FP"].ToString());
            pictureBoxWarningXPlanObject.Visible = ((comboBoxXPlanPlanart.Text == "Alle Planarten") && m_CurrentRow[l_XPLoFEld].ToString() != m_CurrentRow[l_XPLoFEld + "_FP"].ToString());
            labelXPlanName.Text = "Beschreibung" + (l_FPlan ? " F-Plan": " B-Plan");
            labelXPlanDescription.Text = "Fachobjekt" + (l_FPlan ? " F-Plan" : " B-Plan");
        }

        /// <summary>
        /// The setting is split on '#', so "B-Plan#F-Plan" adds two items. Empty pieces are added
        /// as empty items, and items are appended to the list, so a second call would list each
        /// entry twice.
        /// </summary>
        private void FillComboBoxPlanArt()
        {
            string l_val = SCStd.GetUserSettingAsString("XPLAN", "PLANARTEN");
            string[] l_split = l_val.Split('#');
            foreach (string l_sval in l_split)
            {
                comboBoxXPlanPlanart.Items.Add(l_sval);
            }
        }

        /// <summary>
        /// Same '#' split as the plan type list: "4#5.1" offers the versions "4" and "5.1".
        /// </summary>
        private void FillComboXPlan()
        {
            string l_val = SCStd.GetUserSettingAsString("XPLAN", "SUPPORTEDVERSIONS");
            string[] l_split = l_val.Split('#');
            foreach (string l_sval in l_split)
            {
                comboBoxXPlanVersion.Items.Add(l_sval);
            }
        }

        /// <summary>
        /// Clears the old bindings before adding new ones, because the bound column changes with
        /// version and plan type. Dots are dropped from the version, so "5.1" gives "XPL51DESC" and
        /// "XPL51NAME". When the version is above 4.1 and the upper-cased plan type starts with
        /// m_XPlanFPlanStart, "_FP" is appended to both names.
        /// </summary>
        private void RefreshDataBindings()
        {
            if (hpTextboxXPlanV3Description.DataBindings.Count > 0)
            {
                hpTextboxXPlanV3Description.DataBindings.Clear();
            }

            if (hpTextboxXPlanV3Name.DataBindings.Count > 0)
            {
                hpTextboxXPlanV3Name.DataBindings.Clear();
            }

            string l_XPLAN_DESC = "XPL" + m_XPlanVersion.Replace(".", "") + "DESC";
            string l_XPLAN_NAME = "XPL" + m_XPlanVersion.Replace(".", "") + "NAME";

            if (Convert.ToDouble(m_XPlanVersion) > 4.1 && m_XPlanPlanArt.ToUpper().StartsWith(m_XPlanFPlanStart))
            {
                l_XPLAN_DESC += "_FP";
                l_XPLAN_NAME += "_FP";
            }
            hpTextboxXPlanV3Description.DataBindings.Add(new Binding("Text", objectsBindingSource, l_XPLAN_DESC));
            hpTextboxXPlanV3Name.DataBindings.Add(new Binding("Text", objectsBindingSource, l_XPLAN_NAME));
        }

        /// <summary>
        /// Remembers the save button state when the list opens. The SelectedIndexChanged handlers
        /// restore it from m_SaveState, so picking a version or plan type leaves the save state as
        /// it was before.
        /// </summary>
        private void comboBoxXPlanVersion_DropDown(object sender, EventArgs e)
        {
            m_SaveState = buttonSave.Enabled;
        }


        private void comboBoxXPlanPlanArt_DropDown(object sender, EventArgs e)
        {
            m_SaveState = buttonSave.Enabled;
        }

        /// <summary>
        /// The new version is stored as a user setting right away. The plan type selector is hidden
        /// for versions whose first character is 3 or 4: "4" hides it, "5.1" shows it. The version
        /// must not be empty because of Substring(0,1).
        /// </summary>
        private void comboBoxXPlanVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_XPlanVersion = comboBoxXPlanVersion.Text;
            SCStd.SetUserSetting("OBJEKTVERWALTUNG", "XPLANVERSION", m_XPlanVersion);

            labelXPlanPlanart.Visible = !"34".Contains(m_XPlanVersion.Substring(0,1));
            comboBoxXPlanPlanart.Visible = !"34".Contains(m_XPlanVersion.Substring(0, 1));
            
            RefreshDataBindings();
            CreateXPlanListViewItems();
            ChkbuttonCopyXPlanDefinition();
            
            // An open companion dialog is moved to the new version: it reloads its database,
            // rebuilds its tree and selects the object's element for that version.
            if (m_dlgObjectManagement_XPlanung != null && !m_dlgObjectManagement_XPlanung.IsDisposed)
            {
                this.m_dlgObjectManagement_XPlanung.XPlanVersion = this.m_XPlanVersion;
                this.m_dlgObjectManagement_XPlanung.InitXPlanDatabase();
                this.m_dlgObjectManagement_XPlanung.BuildTreeViewItems();
                m_dlgObjectManagement_XPlanung.SelectXPlanElement(m_XPlanVersion, GetXPlanID());
            }
            buttonSave.Enabled = m_SaveState;
        }


        /// <summary>
        /// The plan type is saved only outside UpdateTabXPlan, which sets m_UpdateTabXPlan while it
        /// writes the combo text, and only when there is a current row. It is stored once globally
        /// and once under a key of the form "XPLANPLANART;&lt;unique id&gt;;&lt;CODE_NR&gt;".
        /// </summary>
        private void comboBoxXPlanPlanart_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.m_XPlanPlanArt = comboBoxXPlanPlanart.Text;
            if (!this.m_UpdateTabXPlan && m_CurrentRow != null)
            {
                SCStd.SetUserSetting("OBJEKTVERWALTUNG", "XPLANPLANART", m_XPlanPlanArt);
                SCStd.SetUserSetting("OBJEKTVERWALTUNG", "XPLANPLANART;" + m_CurUniqueID + ";" + m_CurrentRow["CODE_NR"].ToString(), m_XPlanPlanArt);
            }
            
            RefreshDataBindings();
            CreateXPlanListViewItems();
            CheckXPlanWarnings();
            ChkbuttonCopyXPlanDefinition();
            buttonSave.Enabled = m_SaveState;
        }

        /// <summary>
        /// A call with a null sender, as made by CreateXPlanListViewItems, on the current sort
        /// column resets the order to ascending. A click on the current column switches Ascending
        /// to Descending and otherwise keeps the order.
        /// </summary>
        private void listViewXPlanV3_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == lvXPlanColumnSorter.SortColumn)
            {
                // Umkehren der Sortierreihenfolge wenn Column schon sortiert war.
                if (sender != null)
                {
                    if (lvXPlanColumnSorter.Order == SortOrder.Ascending)
                        lvXPlanColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvXPlanColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Neue Sortierspalte (Column)
                lvXPlanColumnSorter.SortColumn = e.Column;
                lvXPlanColumnSorter.Order = SortOrder.Ascending;
                // Column indexes 0 to 2 map to the field names in V3 column order. The saved name
                // is later passed as the sort argument of the attribute query, so the sorting also
                // survives a reload of the list.
                string[] l_SortFields = new string[] { "ATT_NAME", "ATT_VALUE", "ATT_DESC" };
                SCStd.SetUserSetting("OBJEKTVERWALTUNG", "XPLAN_ATTRIBUTE_SORTORDER", l_SortFields[e.Column]);
            }

            this.listViewXPlanV3.Sort();
        }

        /// <summary>
        /// m_UpdateTabXPlan stays true until the end, so combo changes made here are not written to
        /// the user settings. Every control on the XPlan tab is enabled only for rows with a
        /// non-zero FLAECHE. For other rows both attribute lists are emptied.
        /// </summary>
        private void UpdateTabXPlan()
        {
            m_UpdateTabXPlan = true;
            // Überprüfen ob das Objekt Fläche ist
            bool l_SCObjektIsFlaeche = m_CurrentRow != null && Convert.ToInt32(m_CurrentRow["FLAECHE"]) != 0;

            foreach (Control l_ctrl in this.tabPageXPlan.Controls)
            {
                l_ctrl.Enabled = l_SCObjektIsFlaeche;
            }
            if (l_SCObjektIsFlaeche)
            {
                CreateXPlanListViewItems();
            }
            else
            {
                this.listViewXPlanV3.Items.Clear();
                this.listViewXPlanV4.Items.Clear();
            }

            try
            {
                if (m_CurrentRow != null)
                {
                    string l_XPlanPlanart = string.Empty;
                    if (l_XPlanPlanart.Length > 0)
                    {
                        comboBoxXPlanPlanart.Text = l_XPlanPlanart;
                    }
                    else
                    {
                        // Restores the last saved plan type into the combo. A changed Text can
                        // raise SelectedIndexChanged, which rebinds and reloads the list but skips
                        // saving because of the flag.
                        l_XPlanPlanart = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "XPLANPLANART");
                        if (l_XPlanPlanart.Length > 0)
                        {
                            comboBoxXPlanPlanart.Text = l_XPlanPlanart;
                        }
                    }

                    this.m_dlgObjectManagement_XPlanung?.SelectXPlanElement(m_XPlanVersion, GetXPlanID());

                    CheckXPlanWarnings();
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the copy button check and the reset of the
                // update flag below still run.
                SCStd.WriteSCErrorLog(ex, "Fehler beim Lesen der XPlan-Art");
            }
            ChkbuttonCopyXPlanDefinition();
            this.m_UpdateTabXPlan = false;
        }


        /// <summary>
        /// The V3 columns follow the order name, value, description, which matches the sort field
        /// array in listViewXPlanV3_ColumnClick. The V4 list uses name, description, value. Only
        /// the V3 list gets the column sorter. This must run once before CreateXPlanListViewItems,
        /// which uses lvXPlanColumnSorter.
        /// </summary>
        private void CreateXPlanListViewColumns()
        {
            ColumnHeader l_column;

            // XPlan V3 Attribution
            l_column = (new System.Windows.Forms.ColumnHeader());
            // 
            // Überschrift Attributname
            // 
            l_column.Text = "Attributname";
            l_column.Name = "AtrributnameV3";
            l_column.Width = 150;

            listViewXPlanV3.Columns.Add(l_column);

            l_column = (new System.Windows.Forms.ColumnHeader());
            l_column.Text = "Attributwert";
            l_column.Name = "AttributwertV3";

            listViewXPlanV3.Columns.Add(l_column);

            l_column = (new System.Windows.Forms.ColumnHeader());
            l_column.Text = "Attributbeschreibung";
            l_column.Name = "AttributbeschreibungV3";
            l_column.Width = 180;

            listViewXPlanV3.Columns.Add(l_column);

            // Spalten erstellen für XPlan V4 -----------------------------------------
            l_column = (new System.Windows.Forms.ColumnHeader());
            l_column.Text = "Attributname";
            l_column.Width = 150;
            l_column.Name = "AttributnameV4";

            listViewXPlanV4.Columns.Add(l_column);

            l_column = (new System.Windows.Forms.ColumnHeader());
            l_column.Text = "Attributbeschreibung";
            l_column.Name = "AttributbeschreibungV4";
            l_column.Width = 180;

            listViewXPlanV4.Columns.Add(l_column);

            l_column = (new System.Windows.Forms.ColumnHeader());
            l_column.Text = "Attributwert";
            l_column.Name = "AttributwertV4";

            listViewXPlanV4.Columns.Add(l_column);
 
            // -------------------------------------------------------------------------

            // Liste mit Spaltensortierung
            this.lvXPlanColumnSorter = new ListViewColumnSorter();
            this.listViewXPlanV3.ListViewItemSorter = this.lvXPlanColumnSorter;
        }

        /// <summary>
        /// Does nothing without a current row. Otherwise the V3 list is always cleared, and it is
        /// refilled only when the schema database exists and the row has an XPlan id. BeginUpdate
        /// and EndUpdate enclose the try block, so EndUpdate is still reached after a logged
        /// exception.
        /// </summary>
        private void CreateXPlanListViewItems()
        {
            if (m_CurrentRow != null)
            {
                listViewXPlanV3.Items.Clear();
                this.listViewXPlanV3.BeginUpdate();

                // Each XPlan version has its own schema database, for example "XPlanGML.V5.1.db"
                // for version "5.1". Without that file the list is left empty.
                string l_XplanShemaDBPath = Path.Combine(SCStd.GetDBKDir(), "XPlanGML.V" + m_XPlanVersion + ".db");
                if (File.Exists(l_XplanShemaDBPath))
                {
                    try
                    {
                        // The id column follows the same rule as RefreshDataBindings: version
                        // "5.1" reads "XPL51ID", or "XPL51ID_FP" for a matching F-plan type above
                        // 4.1.
                        string l_XPLAN_OFIELD = "XPL" + m_XPlanVersion.Replace(".", "") + "ID";
                        if (Convert.ToDouble(m_XPlanVersion) > 4.1 && m_XPlanPlanArt.ToUpper().StartsWith(m_XPlanFPlanStart))
                        {
                            l_XPLAN_OFIELD += "_FP";
                        }
                        string l_XPlanObject = m_CurrentRow[l_XPLAN_OFIELD].ToString();

                        // An empty id means the object has no XPlan case, and the list stays
                        // empty.
                        if (l_XPlanObject.Length > 0)
                        {
                            var l_sql = new SelveDor.JALVOVO(l_XplanShemaDBPath, "qry_CASE_ATTRIBS");

                            string l_sortOrder= SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "XPLAN_ATTRIBUTE_SORTORDER");

                            var l_sql_conv_cases = new SelveDor.JALVOVO(l_XplanShemaDBPath, "CONV_CASES");
                            List<string> l_attributes_to_handle = new List<string>();
                            // The OBJ_PPOATTID value of the case in CONV_CASES is left out of the
                            // main attribute query and queued for the value lookup pass below.
                            // When the case has none, the value is an empty string and nothing is
                            // queued.
                            string l_att_id_to_exclude= (object)l_sql_conv_cases.GetValue("OBJ_PPOATTID", "ID=" + l_XPlanObject) == null ? "": (l_sql_conv_cases.GetValue("OBJ_PPOATTID", "ID=" + l_XPlanObject)).ToString();
                            if(l_att_id_to_exclude.Length > 0)
                            {
                                l_attributes_to_handle.Add(l_att_id_to_exclude);
                            }
                            l_sql_conv_cases = null;

                            // Reads every attribute row of the case, sorted by the field saved
                            // from the last column click.
                            DataSet l_ds = l_sql.GetData("*", $@"CASE_ID = {l_XPlanObject} and ATT_ID not in ({l_att_id_to_exclude})", l_sortOrder);

                            if (l_ds.Tables.Count > 0)
                            {
                                DataTable l_dt = l_ds.Tables[0];
                                if (l_dt.Rows.Count > 0)
                                {
                                    SelveDor.JALVOVO l_attName = new SelveDor.JALVOVO(l_XplanShemaDBPath, "DEF_ATTNAME");
                                    // Attributes whose ATT_TYPE in DEF_ATTNAME is one of these
                                    // three values are not shown directly. They are queued like
                                    // the excluded attribute, to be listed through their value
                                    // definitions instead.
                                    string[] l_att_type_to_exlude = new string[]{"5","7","11" };

                                    foreach (DataRow item in l_dt.Rows)
                                    {
                                        // l_att_id_to_exclude is reused here as the id of the
                                        // current attribute row.
                                        l_att_id_to_exclude = item["ATT_ID"].ToString();
                                        string l_att_type = ((object)l_attName.GetValue("ATT_TYPE", "ID=" + l_att_id_to_exclude)) == null ? "" : ((object)l_attName.GetValue("ATT_TYPE", "ID=" + l_att_id_to_exclude)).ToString();
                                        if (Array.IndexOf(l_att_type_to_exlude, l_att_type) > -1)
                                        {
                                            l_attributes_to_handle.Add(l_att_id_to_exclude);
                                            continue;
                                        }
                                        var l_strAttVal = string.Empty;
                                        var li = new ListViewItem();
                                        // Null columns show as empty cells, so each item always
                                        // has its text plus two sub items.
                                        if (item["ATT_NAME"] != System.DBNull.Value)
                                            l_strAttVal = (string)item["ATT_NAME"];
                                        li.Text = l_strAttVal;
                                        l_strAttVal = "";
                                        if (item["ATT_VALUE"] != System.DBNull.Value)
                                            l_strAttVal = (string)item["ATT_VALUE"];
                                        li.SubItems.Add(l_strAttVal);
                                        l_strAttVal = "";
                                        if (item["ATT_DESC"] != System.DBNull.Value)
                                            l_strAttVal = (string)item["ATT_DESC"];
                                        li.SubItems.Add(l_strAttVal);
                                        this.listViewXPlanV3.Items.Add(li);
                                    }

                                    this.listViewXPlanV3.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                                    this.listViewXPlanV3.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                                    l_attName = null;
                                }
                                l_dt = null;
                            }
                            l_ds = null;
                            l_sql = null;

                            var l_sqlConvCases = new SelveDor.JALVOVO(l_XplanShemaDBPath, "CONV_CASES");
                            string l_att_val_to_read = string.Empty;
                            string l_att_list = string.Empty;
                            l_sqlConvCases = null;
                            // Second pass: for each queued attribute, its value, list id and name
                            // are read from qry_CASE_ATTRIBS. When both value and list id are
                            // present, each matching row of def_ATTVALUE is added under the
                            // attribute's name. Single quotes in the value are doubled, so O'Neil
                            // is matched as the literal text O'Neil.
                            foreach (var l_att_to_handle in l_attributes_to_handle)
                            {
                                l_sql = new SelveDor.JALVOVO(l_XplanShemaDBPath, "qry_CASE_ATTRIBS");
                                l_att_val_to_read = (object)l_sql.GetValue("ATT_VALUE", "CASE_ID=" + l_XPlanObject + " and ATT_ID=" + l_att_to_handle) == null ? "" : ((object)l_sql.GetValue("ATT_VALUE", "CASE_ID=" + l_XPlanObject + " and ATT_ID=" + l_att_to_handle)).ToString();
                                l_att_list=(object)l_sql.GetValue("ATT_List", "CASE_ID=" + l_XPlanObject + " and ATT_ID=" + l_att_to_handle) == null ? "" : ((object)l_sql.GetValue("ATT_List", "CASE_ID=" + l_XPlanObject + " and ATT_ID=" + l_att_to_handle)).ToString();
                                string l_att_name = (object)l_sql.GetValue("ATT_NAME", "CASE_ID=" + l_XPlanObject + " and ATT_ID=" + l_att_to_handle) == null ? "" : ((object)l_sql.GetValue("ATT_NAME", "CASE_ID=" + l_XPlanObject + " and ATT_ID=" + l_att_to_handle)).ToString();

                                l_sql = null;

                                if(l_att_val_to_read.Length > 0 && l_att_list.Length>0)
                                {
                                    SelveDor.JALVOVO l_att_values = new SelveDor.JALVOVO(l_XplanShemaDBPath, "def_ATTVALUE");
                                    l_ds = l_att_values.GetData("*", $@"ATT_LIST={l_att_list} and ATT_VALUE='{l_att_val_to_read.Replace("'", "''")}'");
                                    if (l_ds.Tables.Count > 0)
                                    {
                                        DataTable l_dt = l_ds.Tables[0];
                                        if (l_dt.Rows.Count > 0)
                                        {
                                            foreach (DataRow item in l_dt.Rows)
                                            {
                                                var l_strAttVal = "";
                                                var li = new ListViewItem();
                                                li.Text = l_att_name;
                                                l_strAttVal = "";
                                                if (item["ATT_VALUE"] != System.DBNull.Value)
                                                    l_strAttVal = (string)item["ATT_VALUE"];
                                                li.SubItems.Add(l_strAttVal);
                                                l_strAttVal = "";
                                                if (item["ATT_DESC"] != System.DBNull.Value)
                                                    l_strAttVal = (string)item["ATT_DESC"];
                                                li.SubItems.Add(l_strAttVal);
                                                this.listViewXPlanV3.Items.Add(li);
                                            }

                                            this.listViewXPlanV3.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                                            this.listViewXPlanV3.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                                        }
                                    }
                                }
                            }
                            // Re-sorts the filled list on the current sort column in ascending
                            // order, through the null-sender path of the column click handler.
                            listViewXPlanV3_ColumnClick(null, new ColumnClickEventArgs(lvXPlanColumnSorter.SortColumn));
                        }
                    }
                    catch (Exception ex)
                    {
                        SCStd.WriteSCErrorLog(ex, "Fehler beim Aufbau der Attributliste XPlanung");
                    }
                }
                listViewXPlanV3.EndUpdate();
            }
        }

        /// <summary>
        /// Here "_FP" is used only when the plan type is exactly "F-PLAN", ignoring case. A DBNull
        /// id is replaced by 0 in the row itself.
        /// </summary>
        private int GetXPlanID()
        {
            string l_cVersion = m_XPlanVersion.Replace(".", "");
            string l_cFPlanField = "";

            if (m_XPlanPlanArt.ToUpper()== "F-PLAN")
            {
                l_cFPlanField = "_FP";
            }

            if (m_CurrentRow[string.Format("XPL{0}ID" + l_cFPlanField, l_cVersion)] is System.DBNull)
            {
                m_CurrentRow[string.Format("XPL{0}ID"+ l_cFPlanField, l_cVersion)] = 0;
            }
            int l_XPlanObject = Convert.ToInt32(m_CurrentRow[string.Format("XPL{0}ID" + l_cFPlanField, l_cVersion)]);

            // With no id on the row, the XPLANZUWEISUNG setting "version;id" is used, but only for
            // the same version. "5.1;1234" yields 1234 while version 5.1 is active, and stays 0
            // for any other version.
            if (l_XPlanObject == 0)
            {
                string l_usersetting = SCStd.GetUserSettingAsString("XPLAN", "XPLANZUWEISUNG");
                if ((l_usersetting.Length > 0) && (l_usersetting.Contains(";")))
                {
                    string[] l_lpl = l_usersetting.Split(';');
                    if ((l_lpl.Length == 2) && (l_lpl[0] == m_XPlanVersion))
                    {
                        l_XPlanObject = Convert.ToInt32(l_lpl[1]);
                    }
                }
            }

            return l_XPlanObject;
        }

        /// <summary>
        /// Turns a lookup result into SQL text: null or empty becomes the literal null, any other
        /// value its ToString(). So 7 gives "7" and "" gives "null".
        /// </summary>
        private static string SqlValueOrNull(object p_value)
        {
            string l_value = p_value == null ? "" : p_value.ToString();
            return l_value.Length > 0 ? l_value : "null";
        }

        private void buttonXPlanV3Search_Click(object sender, EventArgs e)
        {
            bool l_transfer = false;
            // Only Ctrl on its own turns on the transfer, because Ctrl+Shift does not equal
            // Keys.Control.
            if(ModifierKeys == Keys.Control)
            {
                l_transfer = true;
            }

            string l_cVersion = m_XPlanVersion.Replace(".", "");
            string l_cFPlanField = "";

            if (m_XPlanPlanArt.ToUpper() == "F-PLAN")
            {
                l_cFPlanField = "_FP";
            }

            if (m_CurrentRow[string.Format("XPL{0}ID" + l_cFPlanField, l_cVersion)] is System.DBNull)
            {
                m_CurrentRow[string.Format("XPL{0}ID" + l_cFPlanField, l_cVersion)] = 0;
            }
            
            int l_XPlanObject = GetXPlanID();

            // This fallback takes the id from XPLANZUWEISUNG whenever the setting has exactly two
            // parts, without the version check that GetXPlanID uses.
            if (l_XPlanObject == 0)
            {
                string l_usersetting = SCStd.GetUserSettingAsString("XPLAN", "XPLANZUWEISUNG");
                if ((l_usersetting.Length > 0) && (l_usersetting.Contains(";")))
                {
                    string[] l_lpl = l_usersetting.Split(';');
                    if (l_lpl.Length == 2)
                    {
                        l_XPlanObject = Convert.ToInt32(l_lpl[1]);
                    }
                }
              
            }

            bool l_showDialog = false;
            // An open companion dialog is reused and moved to the element. A closed or disposed
            // one is replaced by a new dialog that gets this form as its DlgObjectManagement.
            if (m_dlgObjectManagement_XPlanung != null && !m_dlgObjectManagement_XPlanung.IsDisposed)
            {
                m_dlgObjectManagement_XPlanung.SelectXPlanElement(this.m_XPlanVersion, l_XPlanObject);
            }
            else
            {
                this.m_dlgObjectManagement_XPlanung = null;
                this.m_dlgObjectManagement_XPlanung = new dlgObjectManagement_XPlanung(
                    m_XPlanVersion, l_XPlanObject);
                m_dlgObjectManagement_XPlanung.DlgObjectManagement = this;
                l_showDialog = true;
            }

                // The saved size has the form "width;height" and is parsed with ToInt16, so each
                // part must be an integer up to 32767.
                string l_sDialogSize = SCStd.GetUserSettingAsString("XPLAN", "DIALOGSIZE");
                if (l_sDialogSize.Length > 1)
                {       
                    // Breite und Höhe des Dialogs setzen
                    string[] l_lDialogSize = l_sDialogSize.Split(';');
                    m_dlgObjectManagement_XPlanung.Width = (int)Convert.ToInt16(l_lDialogSize[0]);
                    m_dlgObjectManagement_XPlanung.Height = (int)Convert.ToInt16(l_lDialogSize[1]);
                }

            // A new dialog is shown modeless with this form as owner; an existing one is only
            // brought to the front.
            if (l_showDialog)
            {
                m_dlgObjectManagement_XPlanung.Show(this);
            }
            else
            {
                m_dlgObjectManagement_XPlanung.BringToFront();
            }

            // Builds a SQL script and puts it on the clipboard; nothing is executed here. The
            // script copies the case currently selected in the companion dialog, and its
            // attributes, as new rows, then points this object's XPlan columns in
            // scobjects.objekte at the copy.
            if (l_transfer)
            {
                string l_sql = string.Empty;
                // The database path is the DBK directory plus the file name, joined as plain
                // strings, with the version taken from the combo text.
                string l_xplan_path = SCStd.GetDBKDir() + "XPlanGML.V" + comboBoxXPlanVersion.Text + ".db";
                if (File.Exists(l_xplan_path))
                {
                    string l_select_case;
                    string l_PARENT_ID;
                    string l_OBJ_DESC;
                    using (var l_jalvovo = new SelveDor.JALVOVO(l_xplan_path, "CONV_CASES"))
                    {
                        string l_OBJ_ID = ((object)l_jalvovo.GetValue("OBJ_ID", "ID=" + m_dlgObjectManagement_XPlanung.XPlanID.ToString())).ToString();
                        string l_PPOATTID = SqlValueOrNull((object)l_jalvovo.GetValue("OBJ_PPOATTID", "ID=" + m_dlgObjectManagement_XPlanung.XPlanID.ToString()));
                        string l_TOPOL = SqlValueOrNull((object)l_jalvovo.GetValue("OBJ_TOPOL", "ID=" + m_dlgObjectManagement_XPlanung.XPlanID.ToString()));
                        l_OBJ_DESC = ((object)l_jalvovo.GetValue("OBJ_DESC", "ID=" + m_dlgObjectManagement_XPlanung.XPlanID.ToString())).ToString().Replace("'", "''");
                        l_PARENT_ID = ((object)l_jalvovo.GetValue("PARENT_ID", "ID=" + m_dlgObjectManagement_XPlanung.XPlanID.ToString())).ToString();
                        l_sql += $@"insert into conv_cases (OBJ_ID,OBJ_PPOATTID,OBJ_TOPOL,OBJ_DESC,PARENT_ID) values ({l_OBJ_ID},{l_PPOATTID},{l_TOPOL},'{l_OBJ_DESC}',{l_PARENT_ID});" + Environment.NewLine;
                        // The new case's ID is not known while the script is built, so later
                        // statements find the copy by OBJ_DESC and PARENT_ID through this
                        // subquery.
                        l_select_case = $@"(select ID from CONV_CASES WHERE OBJ_DESC='{l_OBJ_DESC}' and PARENT_ID={l_PARENT_ID})";
                    }

                    using (var l_jalvovo = new SelveDor.JALVOVO(l_xplan_path, "CONV_ATTRIBS"))
                    {
                        using (var l_dt = l_jalvovo.GetDataTable("*", "CASE_ID=" + m_dlgObjectManagement_XPlanung.XPlanID.ToString()))
                        {
                            foreach (System.Data.DataRow item in l_dt.Rows)
                            {
                                // ATT_ID and ATT_VALID go into the statement unquoted, and a
                                // DBNull becomes null. The value is quoted with its single quotes
                                // doubled.
                                string l_attr_id = "null";
                                string l_attr_valid = "null";
                                string l_attr_value = "null";
                                if (!item["ATT_ID"].Equals(DBNull.Value))
                                {
                                    l_attr_id = item["ATT_ID"].ToString();
                                }
                                else
                                {
                                    l_attr_id = "null";
                                }

                                if (!item["ATT_VALID"].Equals(DBNull.Value))
                                {
                                    l_attr_valid = item["ATT_VALID"].ToString();
                                }
                                else
                                {
                                    l_attr_valid = "null";
                                }

                                if (!item["ATT_VALUE"].Equals(DBNull.Value))
                                {
                                    l_attr_value = item["ATT_VALUE"].ToString();
                                }
                                else
                                {
                                    l_attr_value = "null";
                                }

                                l_sql += $@"insert into conv_attribs (ATT_ID,ATT_VALID,CASE_ID,ATT_VALUE) values ({l_attr_id},{l_attr_valid},{l_select_case},'{l_attr_value.Replace("'", "''")}');" + Environment.NewLine;
                            }
                        }
                    }
                    
                    // The objects database is attached by a relative file name, so it is resolved
                    // from wherever the script is run.
                    l_sql += @"attach database 'scobjects.db' as scobjects;" + Environment.NewLine;

                    // A plan type containing "ALLE" writes both blocks. For version "5.1" the
                    // B-plan block sets XPL51DESC, XPL51NAME and XPL51ID, and the F-plan block
                    // sets the same names with "_FP". Both are limited to the current unique id
                    // and CODE_NR.
                    if (m_XPlanPlanArt.ToUpper().Contains("B-PLAN")|| m_XPlanPlanArt.ToUpper().Contains("ALLE"))
                    {
                        string l_XPLAN_DESC = string.Format("XPL{0}DESC", l_cVersion);
                        string l_XPLAN_NAME = string.Format("XPL{0}NAME", l_cVersion);
                        string l_XPLAN_ID = string.Format("XPL{0}ID", l_cVersion);
                        l_sql += $@"update scobjects.objekte set {l_XPLAN_DESC}='{m_dlgObjectManagement_XPlanung.XPlanDesc}',{l_XPLAN_NAME}='{m_dlgObjectManagement_XPlanung.XPlanName}',{l_XPLAN_ID}=(select id from CONV_CASES cases where OBJ_DESC='{l_OBJ_DESC}' and PARENT_ID={l_PARENT_ID})  where uniqueid='{m_CurUniqueID}' and code_nr = '{m_CurrentRow["CODE_NR"]}';" + Environment.NewLine;
                    }
                    if (m_XPlanPlanArt.ToUpper().Contains("F-PLAN") || m_XPlanPlanArt.ToUpper().Contains("ALLE"))
                    {
                        string l_XPLAN_DESC = string.Format("XPL{0}DESC_FP", l_cVersion);
                        string l_XPLAN_NAME = string.Format("XPL{0}NAME_FP", l_cVersion);
                        string l_XPLAN_ID = string.Format("XPL{0}ID_FP", l_cVersion);
                        l_sql += $@"update scobjects.objekte set {l_XPLAN_DESC}='{m_dlgObjectManagement_XPlanung.XPlanDesc}',{l_XPLAN_NAME}='{m_dlgObjectManagement_XPlanung.XPlanName}',{l_XPLAN_ID}=(select id from CONV_CASES cases where OBJ_DESC='{l_OBJ_DESC}' and PARENT_ID={l_PARENT_ID})  where uniqueid='{m_CurUniqueID}' and code_nr = '{m_CurrentRow["CODE_NR"]}';" + Environment.NewLine;
                    }

                    l_sql += @"detach scobjects;" + Environment.NewLine;

                    // Clearing first leaves only the new script on the clipboard.
                    Clipboard.Clear();
                    Clipboard.SetText(l_sql);
                }



            }
            // Runs after every click, with or without transfer, so the copy button and the warning
            // icons follow the element chosen in the companion dialog.
            ChkbuttonCopyXPlanDefinition();
            CheckXPlanWarnings();
        }
    }
}
