/*
 * Lets the user assign XPlanung object definitions for versions 3, 4 and, when its database file
 * exists, 5 to the objects of one object profile, and saves them to the OBJEKTE table. The
 * constructor builds the list columns first, loads the profile's rows twice (a narrow table for
 * display and a full adapter-backed table for writing), then fills the plan-type combo boxes and
 * the list. Assignments come either from the editing dialog opened by double-click or from the
 * bulk lookup behind the start button, which queries the per-version XPlanGML databases. Every
 * changed row gets a leading "*" on its key text, and saving copies only those rows back through
 * the shared adapter.
 */
using SelveDor;
using SCManagerResources;
using SCStandard;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SCDialogs
{
    public partial class dlgObjectManagement_XPlanAttach : Form
    {
        /// <summary>
        /// Set once in the constructor; it decides whether the V5 columns, combo box, lookups and
        /// saved fields exist at all, so every later access to an "XPL5" sub-item depends on it.
        /// </summary>
        private bool m_XPlan5Exists;
        /// <summary>
        /// Mirrors the list filter check box; when true, the list shows only rows in which at least
        /// one ID column holds 0.
        /// </summary>
        private bool m_XPlanEmpty;
        /// <summary>
        /// Profile key that selects the OBJEKTE rows; a null value is treated as an empty string in
        /// both queries.
        /// </summary>
        private string m_UniqueID;

        /// <summary>
        /// The adapter, its open connection and its command builder stay alive for the whole
        /// dialog, so that the save button can write m_dbObjekteTable back at any later time.
        /// </summary>
        private SQLiteDataAdapter m_dbObjekteAdapter;
        private SQLiteConnection m_dbObjekteConnection;
        private SQLiteCommandBuilder m_dbObjekteCommandBuilder;
        private DataSet m_dbObjekteDataSet;
        /// <summary>
        /// Holds all columns of the profile's rows and is the only table written on save; lookup by
        /// CODE_NR assumes each code appears at most once per profile.
        /// </summary>
        private DataTable m_dbObjekteTable;
        /// <summary>
        /// Holds only the key, type, area flag and the XPlan columns shown in the list; the list is
        /// rebuilt from it and it is never written back.
        /// </summary>
        private DataTable m_dbObjekte;

        /// <summary>
        /// Read by the queries in InitDBObjekte and by the suggest parameters; setting it later
        /// does not reload the rows already fetched.
        /// </summary>
        public string UniqueID
        {
            get { return m_UniqueID; }
            set { m_UniqueID = value; }
        }

        #region Construction / Diposal


        /// <summary>
        /// The order here matters: the V5 flag must be known before the columns are built, and the
        /// columns must exist before InitDBObjekte reads their names.
        /// </summary>
        public dlgObjectManagement_XPlanAttach(string UniqueID)
        {
            InitializeComponent();
            m_UniqueID = UniqueID;
            // Only the V5 database file is probed here; V3 and V4 columns are always present,
            // while missing V3 or V4 files only cause their lookups to be skipped.
            m_XPlan5Exists = File.Exists(SCStd.GetDBKDir() + @"XPlanGML.V5.db");
            // Images are added in this order so that the row's FLAECHE value minus one picks the
            // icon: 1 is flaeche, 2 is linie, 3 is punkt.
            ImageList imgl = new ImageList();
            imgl.Images.Add(new Bitmap(GetType(), "flaeche.ico"));
            imgl.Images.Add(new Bitmap(GetType(), "linie.ico"));
            imgl.Images.Add(new Bitmap(GetType(), "punkt.ico"));
            listViewXPlan.SmallImageList = imgl;
            this.BuildListViewColumns();
            this.InitDBObjekte();            
            labelX5.Visible = m_XPlan5Exists;
            comboBoxX5.Visible = m_XPlan5Exists;

            // Assigning Checked raises CheckedChanged when the value differs, which rebuilds the
            // list and writes the setting back; the rows are already loaded at this point, so that
            // rebuild works.
            m_XPlanEmpty = SCStd.GetUserSettingAsInt("XPLAN", "NUR_OHNE_DEFINITION_ZEIGEN") == 1;
            checkBoxFilterXPlan.Checked = m_XPlanEmpty;

            this.FillComboBoxes();
            this.BuildListViewItems();
            // Save starts disabled and is only enabled by a double-click assignment or a completed
            // lookup run.
            this.buttonSave.Enabled = false;
            // These two check boxes only persist their own state in their handlers, so restoring
            // them here does not touch the list.
            bool civ = SCStd.GetUserSettingAsInt("XPLAN", "ZUWEISUNGNUROHNEKENNUNG") == 1;
            checkBoxSearchOnlyWithoutXPlan.Checked = civ;
            civ = SCStd.GetUserSettingAsInt("XPLAN", "BENUTZE_SCBLP") == 1;
            checkBoxUseStandard.Checked = civ;            
        }

        /// <summary>
        /// Binds each combo box named by the supported-version setting to the plan types of that
        /// version and restores the stored selection.
        /// </summary>
        private void FillComboBoxes()
        {
            string supported = SCStd.GetUserSettingAsString("XPLAN", "SUPPORTEDVERSIONS");
            // For example "3#4#5" gives versions 3, 4 and 5 and the controls comboBoxX3,
            // comboBoxX4 and comboBoxX5; a version with no matching control gets a null lookup and
            // is skipped.
            string[] versions = supported.Split(new char[] {'#'});
            foreach (string version in versions)
            {
                ComboBox cmbBox = ((ComboBox)(this.groupBoxSuggest.Controls["comboBoxX" + version]));
                if (cmbBox != null)
                {
                    // The stored index is read before the data source is bound, because binding
                    // can change the selection and raise SelectedIndexChanged, whose handler
                    // overwrites this same setting.
                    int selectedindex = SCStd.GetUserSettingAsInt("XPLAN", "PLANARTX" + version);                                        
                    Dictionary<string, int> dic = this.Planarten(version);
                    // The dictionary's keys are shown and its integer values become SelectedValue,
                    // which the lookup later passes as the plan type.
                    cmbBox.DataSource = new BindingSource(dic, null);
                    cmbBox.DisplayMember = "Key";
                    cmbBox.ValueMember = "Value";
                    // A stored index of -1 leaves no selection; an index beyond the number of plan
                    // types makes the setter throw.
                    cmbBox.SelectedIndex = selectedindex;
                }
            }            
        }

        /// <summary>
        /// Returns plan name to ID pairs from the CONV_PLANART table of the version's database,
        /// ordered by ID, or an empty dictionary when that file does not exist.
        /// </summary>
        private Dictionary<string, int> Planarten(string XPlanVersion)
        {
            Dictionary<string, int> retVal = new Dictionary<string, int>();            
            string dbFile = SCStd.GetDBKDir() + "XPlanGML.V" + XPlanVersion + ".db";
            if (File.Exists(dbFile))
            {
                using (JALVOVO db = new JALVOVO(dbFile, "CONV_PLANART"))
                {
                    using (DataSet ds = db.GetAllData("ID"))
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // Dictionary.Add throws if two rows share a PLAN_NAME, so names must
                            // be unique within the table.
                            retVal.Add((string)dr["PLAN_NAME"], Convert.ToInt32(dr["ID"].ToString()));
                        }
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Loads the profile's OBJEKTE rows twice: once as a narrow display table and once through
        /// a SQLite adapter whose generated commands can write changes back.
        /// </summary>
        private void InitDBObjekte()
        {
            using (JALVOVO hphp = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects"), "OBJEKTE"))
            {                                
                string cols = "CODE_NR,TYPUS,FLAECHE";
                // Starting at index 2 skips the key and object columns, whose headers have no
                // Name; with V5 the list becomes
                // CODE_NR,TYPUS,FLAECHE,XPL5DESC,XPL5NAME,XPL4DESC,XPL4NAME,XPL3DESC,XPL3NAME,XPL5ID,XPL4ID,XPL3ID.
                for(int i = 2;i < this.listViewXPlan.Columns.Count;i++)
                {
                    cols = cols + "," + this.listViewXPlan.Columns[i].Name;
                }
                // This filter is built as text, so single quotes in the key are doubled to keep
                // the literal intact.
                m_dbObjekte = hphp.GetDataTable(cols, "UNIQUEID='" + (UniqueID ?? string.Empty).Replace("'", "''") + "'", "CODE_NR");

                m_dbObjekteConnection = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db")));
                m_dbObjekteConnection.Open();
                m_dbObjekteAdapter = new SQLiteDataAdapter("select * from OBJEKTE where UNIQUEID=@uniqueid", m_dbObjekteConnection);
                m_dbObjekteAdapter.SelectCommand.Parameters.AddWithValue("@uniqueid", this.UniqueID ?? string.Empty);
                m_dbObjekteAdapter.AcceptChangesDuringUpdate = true;
                m_dbObjekteAdapter.ContinueUpdateOnError = true;
                m_dbObjekteCommandBuilder = new SQLiteCommandBuilder(m_dbObjekteAdapter);
                // OverwriteChanges makes the generated UPDATE match rows by key only, so a row
                // changed elsewhere since loading is still overwritten.
                m_dbObjekteCommandBuilder.ConflictOption = ConflictOption.OverwriteChanges;
                m_dbObjekteDataSet = new DataSet();
                m_dbObjekteTable = new DataTable();
                // Filling a new DataTable lets the adapter create all columns of OBJEKTE,
                // including the XPlan columns written by the save handler.
                m_dbObjekteAdapter.Fill(m_dbObjekteTable);
            }
        }

        /// <summary>
        /// Each XPlan header's Name equals its database column and the sub-item name, and its Tag
        /// starts with the version digit that the double-click handler reads.
        /// </summary>
        private void BuildListViewColumns()
        {
            // The first two headers have no Tag, so double-clicks on the key or object column are
            // ignored.
            ColumnHeader ch = new ColumnHeader();
            ch.Text = "Schlüsselnummer";
            ch.TextAlign = HorizontalAlignment.Left;
            this.listViewXPlan.Columns.Add(ch);
            ch = new ColumnHeader();
            ch.Text = "Objekt";
            this.listViewXPlan.Columns.Add(ch);
            if (m_XPlan5Exists)
            {
                ch = new ColumnHeader();
                ch.Text = "XPlanung V5 Name";
                ch.Tag = "5NAME";
                ch.Name = "XPL5DESC";
                this.listViewXPlan.Columns.Add(ch);
                ch = new ColumnHeader();
                ch.Text = "XPlanung V5 Fachobjekt";
                ch.Name = "XPL5NAME";
                ch.Tag = "5OBJECT";
                this.listViewXPlan.Columns.Add(ch);
            }
            ch = new ColumnHeader();
            ch.Text = "XPlanung V4 Name";
            ch.Name = "XPL4DESC";
            ch.Tag = "4NAME";
            this.listViewXPlan.Columns.Add(ch);
            ch = new ColumnHeader();
            ch.Text = "XPlanung V4 Fachobjekt";
            ch.Name = "XPL4NAME";
            ch.Tag = "4OBJECT";
            this.listViewXPlan.Columns.Add(ch);
            ch = new ColumnHeader();
            ch.Text = "XPlanung V3 Name";
            ch.Name = "XPL3DESC";
            ch.Tag = "3NAME";
            this.listViewXPlan.Columns.Add(ch);
            ch = new ColumnHeader();
            ch.Text = "XPlanung V3 Fachobjekt";
            ch.Name = "XPL3NAME";
            ch.Tag = "3OBJECT";
            this.listViewXPlan.Columns.Add(ch);
            // ID columns come after all name columns; the list builder finds them by the "ID" in
            // their names.
            if (m_XPlan5Exists)
            {
                ch = new ColumnHeader();
                ch.Text = "XPlanung V5 ID";
                ch.Tag = "5ID";
                ch.Name = "XPL5ID";
                this.listViewXPlan.Columns.Add(ch);
            }
            ch = new ColumnHeader();
            ch.Text = "XPlanung V4 ID";
            ch.Name = "XPL4ID";
            ch.Tag = "4ID";
            this.listViewXPlan.Columns.Add(ch);
            ch = new ColumnHeader();
            ch.Text = "XPlanung V3 ID";
            ch.Name = "XPL3ID";
            ch.Tag = "3ID";
            this.listViewXPlan.Columns.Add(ch);
        }

        /// <summary>
        /// Rebuilds all rows from m_dbObjekte using the current filter check box and the
        /// placeholder setting for empty cells.
        /// </summary>
        private void BuildListViewItems()
        {
            this.listViewXPlan.Items.Clear();            
            string empty = SCStd.GetUserSettingAsString("XPLAN", "LISTVIEWINHALT_OHNEZUWEISUNG");
            List<string> cols = new List<string>();
            List<string> idcols = new List<string>();

            for (int i = 2; i < this.listViewXPlan.Columns.Count; i++)
            {
                cols.Add(this.listViewXPlan.Columns[i].Name);
                // Only the three ID headers (XPL5ID, XPL4ID, XPL3ID) contain "ID" in their names.
                if(this.listViewXPlan.Columns[i].Name.Contains("ID"))
                {
                    idcols.Add(this.listViewXPlan.Columns[i].Name);
                }
            }
            foreach (DataRow dr in this.m_dbObjekte.Rows)
            {
                int flaech = Convert.ToInt32(dr["FLAECHE"].ToString());
                // Codes ending in "000" and rows with FLAECHE of 0 or less are never listed.
                if (!((string)dr["CODE_NR"]).EndsWith("000") && flaech > 0)
                {                    
                    if (this.checkBoxFilterXPlan.Checked)
                    {
                        // For IDs 12, 0 and 7 this gives "#12#0#7#", which contains "#0#", so the
                        // row is kept; an empty ID yields "##" and does not count as 0.
                        string IDs = "#";
                        foreach (string col in idcols)
                        {
                            IDs += dr[col].ToString() + "#";
                        }
                        if (!IDs.Contains("#0#"))
                            continue;
                    }
                        
                    ListViewItem lvi = new ListViewItem();
                    lvi.Text = (string)dr["CODE_NR"];
                    // Sub-items are given the column names so that later code can fetch them by
                    // name, for example SubItems["XPL4ID"].
                    lvi.Tag = 0;
                    lvi.SubItems.Add((string)dr["TYPUS"]);
                    foreach (string col in cols)
                    {
                        ListViewItem.ListViewSubItem item = new ListViewItem.ListViewSubItem();
                        string vstr = dr[col].ToString();
                        if (vstr.Length == 0)
                            vstr = empty;
                        item.Text = vstr;
                        item.Name = col;
                        lvi.SubItems.Add(item);                                                
                        // FLAECHE 2 selects image index 1, the linie icon.
                        lvi.ImageIndex = (flaech - 1);
                    }
                    this.listViewXPlan.Items.Add(lvi);                    
                }
            }
            this.listViewXPlan.Columns[0].Width = 80;  
            this.listViewXPlan.Columns[1].Width = 170;
            for (int j = 2; j < listViewXPlan.Columns.Count; j++)
            {                
                // A width of -2 makes the ListView size each XPlan column to fit its header text.
                listViewXPlan.Columns[j].Width = -2;
            }
        }
        
        #endregion
        
        #region Form Events
        /// <summary>
        /// Closing asks whether to save only while unsaved changes exist; the dialog closes either
        /// way, even if that save fails.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            if (this.buttonSave.Enabled)
            {
                if (MessageBox.Show("Soll ich die geänderten Daten speichern?", "XPlan-Objektzuweisung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    this.buttonSave_Click(sender, e);
                }
            }
            this.Close();
        }        
        
        /// <summary>
        /// Opens the editing dialog for the version of the double-clicked column and writes its
        /// result into the selected row.
        /// </summary>
        private void listViewXPlan_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            System.Drawing.Point point = this.listViewXPlan.PointToClient(Control.MousePosition);
            ListViewHitTestInfo info = this.listViewXPlan.HitTest(point);
            if (info.Item == null || info.SubItem == null)
                return;
            // An index below zero or a column without Tag (key or object) ends here.
            int indexsub = info.Item.SubItems.IndexOf(info.SubItem);
            if (indexsub < 0 || listViewXPlan.Columns[indexsub].Tag == null)
                return;
            // The Tag's first character is the version digit: a click in "XPlanung V4 Name" with
            // Tag "4NAME" gives 4 and the ID column name "XPL4ID".
            int cols = Convert.ToInt32(listViewXPlan.Columns[indexsub].Tag.ToString().Substring(0, 1));
            string idname = "XPL" + cols.ToString() +  "ID";
            // The row is taken from the current selection, which with FullRowSelect and single
            // selection is the clicked row.
            ListViewItem.ListViewSubItem lvsi = listViewXPlan.SelectedItems[0].SubItems[idname];
            if (lvsi != null)
            {
                int oldid;
                // An unassigned ID shows the placeholder text and is treated as 0.
                if (!int.TryParse(lvsi.Text, out oldid))
                    oldid = 0;
                dlgObjectManagement_XPlanung dlgo = new dlgObjectManagement_XPlanung(cols.ToString(), oldid);
                dlgo.ShowDialog(this);
                if(dlgo.DialogResult == DialogResult.OK)
                {
                    // The description, ID and name sub-items of that version are replaced
                    // together, keeping them in step.
                    listViewXPlan.SelectedItems[0].SubItems["XPL" + cols + "DESC"].Text = dlgo.XPlanDesc;
                    listViewXPlan.SelectedItems[0].SubItems["XPL" + cols + "ID"].Text = dlgo.XPlanID.ToString();
                    listViewXPlan.SelectedItems[0].SubItems["XPL" + cols + "NAME"].Text = dlgo.XPlanName;
                    // The "*" prefix marks the row for the save handler.
                    listViewXPlan.SelectedItems[0].Text = "*" + listViewXPlan.SelectedItems[0].Text;
                    this.buttonSave.Enabled = true;
                }
            }
        }

        private void checkBoxFilterXPlan_CheckedChanged(object sender, EventArgs e)
        {
            m_XPlanEmpty = this.checkBoxFilterXPlan.Checked;
            SCStd.SetUserSetting("XPLAN", "NUR_OHNE_DEFINITION_ZEIGEN", m_XPlanEmpty ? "1" : "0");
            this.BuildListViewItems();
        }

        private void AddSuggestParameters(SQLiteCommand sqlcmd, string dbProfile, string code, object plan)
        {
            sqlcmd.Parameters.AddWithValue("@prof", this.UniqueID ?? string.Empty);
            if (this.checkBoxUseStandard.Checked)
            {
                sqlcmd.Parameters.AddWithValue("@std", dbProfile ?? string.Empty);
            }
            sqlcmd.Parameters.AddWithValue("@code", code);
            // plan is the combo box's SelectedValue, the plan type ID; with no selection
            // Convert.ToString gives an empty string.
            sqlcmd.Parameters.AddWithValue("@plan", Convert.ToString(plan));
        }

        /// <summary>
        /// Looks up suggested assignments for every listed row in each version database that
        /// exists, matching on profile, code and selected plan type, and fills the row with the
        /// first match.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {                            
            string dbfileV3 = SCStd.GetDBKDir() + "XPlanGML.V3.db";
            string dbfileV4 = SCStd.GetDBKDir() + "XPlanGML.V4.db";
            string dbfileV5 = SCStd.GetDBKDir() + "XPlanGML.V5.db";
            string dbProfile = SCStd.GetUserSettingAsString("ALLGEMEIN", "STANDARDPROFIL_ID");
            // With the standard profile on, the finished text reads "select ... where
            // (sc_prof=@prof or sc_prof=@std) and sc_code=@code and obj_plan=@plan order by
            // sc_code".
            string sqlstatement = "select OBJ_DESC,OBJ_NAME,CASE_ID from qry_EXPORT where (sc_prof=@prof";
            if(this.checkBoxUseStandard.Checked)
            {
                sqlstatement += " or sc_prof=@std";
            }
            sqlstatement += ") and sc_code=@code and obj_plan=@plan order by sc_code";
            using (SQLiteConnection dbv3 = new SQLiteConnection())
            {
                using (SQLiteConnection dbv4 = new SQLiteConnection())
                {
                    using (SQLiteConnection dbv5 = new SQLiteConnection())
                    {
                        try
                        {
                            // A connection is opened only when its database file exists; a closed
                            // connection makes the loop skip that version.
                            if (File.Exists(dbfileV3))
                            {
                                dbv3.ConnectionString = "Data Source=" + JALVOVO.ChkDBFileName(dbfileV3);                                
                                dbv3.Open();
                            }
                            if (File.Exists(dbfileV4))
                            {
                                dbv4.ConnectionString = "Data Source=" + JALVOVO.ChkDBFileName(dbfileV4);
                                dbv4.Open();
                            }
                            if (File.Exists(dbfileV5))
                            {
                                dbv5.ConnectionString = "Data Source=" + JALVOVO.ChkDBFileName(dbfileV5);
                                dbv5.Open();
                            }
                            foreach (ListViewItem lvit in listViewXPlan.Items)
                            {
                                // The "*" is removed so that an already marked row still queries
                                // with its plain code.
                                string cols = lvit.Text.Replace("*", "");
                                // With the check box set, a version is looked up only when its ID
                                // cell reads exactly "0"; a cell showing the placeholder text is
                                // not treated as 0.
                                if (lvit.SubItems["XPL3ID"].Text == "0" || !this.checkBoxSearchOnlyWithoutXPlan.Checked)
                                {
                                    if (dbv3.State == ConnectionState.Open)
                                    {
                                        using (SQLiteCommand sqlcmd = new SQLiteCommand(dbv3))
                                        {
                                            sqlcmd.CommandText = sqlstatement;
                                            this.AddSuggestParameters(sqlcmd, dbProfile, cols, comboBoxX3.SelectedValue);
                                            using (SQLiteDataReader sqldrdr = sqlcmd.ExecuteReader())
                                            {
                                                if (sqldrdr.HasRows)
                                                {
                                                    // Only the first row returned is used, even when
                                                    // several profiles or entries match.
                                                    sqldrdr.Read();
                                                    lvit.SubItems["XPL3DESC"].Text = (string)sqldrdr["OBJ_DESC"];
                                                    lvit.SubItems["XPL3ID"].Text = sqldrdr["CASE_ID"].ToString();
                                                    lvit.SubItems["XPL3NAME"].Text = (string)sqldrdr["OBJ_NAME"];
                                                    // The prefix is rebuilt from the plain text so a row
                                                    // never gets a second "*".
                                                    lvit.Text = "*" + lvit.Text.Replace("*", "");
                                                }
                                                sqldrdr.Close();
                                            }
                                        }
                                    }
                                }
                                if (lvit.SubItems["XPL4ID"].Text == "0" || !this.checkBoxSearchOnlyWithoutXPlan.Checked)
                                {
                                    if (dbv4.State == ConnectionState.Open)
                                    {
                                        using (SQLiteCommand sqlcmd = new SQLiteCommand(dbv4))
                                        {
                                            sqlcmd.CommandText = sqlstatement;
                                            this.AddSuggestParameters(sqlcmd, dbProfile, cols, comboBoxX4.SelectedValue);
                                            using (SQLiteDataReader sqldrdr = sqlcmd.ExecuteReader())
                                            {
                                                if (sqldrdr.HasRows)
                                                {
                                                    sqldrdr.Read();
                                                    lvit.SubItems["XPL4DESC"].Text = (string)sqldrdr["OBJ_DESC"];
                                                    lvit.SubItems["XPL4ID"].Text = sqldrdr["CASE_ID"].ToString();
                                                    lvit.SubItems["XPL4NAME"].Text = (string)sqldrdr["OBJ_NAME"];
                                                    lvit.Text = "*" + lvit.Text.Replace("*", "");
                                                }
                                                sqldrdr.Close();
                                            }
                                        }
                                    }
                                }
                                // The flag is tested first because without V5 the XPL5ID sub-item
                                // does not exist and looking it up would return null.
                                if (this.m_XPlan5Exists && (lvit.SubItems["XPL5ID"].Text == "0" || !this.checkBoxSearchOnlyWithoutXPlan.Checked))
                                {
                                    if (dbv5.State == ConnectionState.Open)
                                    {
                                        using (SQLiteCommand sqlcmd = new SQLiteCommand(dbv5))
                                        {
                                            sqlcmd.CommandText = sqlstatement;
                                            this.AddSuggestParameters(sqlcmd, dbProfile, cols, comboBoxX5.SelectedValue);
                                            using (SQLiteDataReader sqldrdr = sqlcmd.ExecuteReader())
                                            {
                                                if (sqldrdr.HasRows)
                                                {
                                                    sqldrdr.Read();
                                                    lvit.SubItems["XPL5DESC"].Text = (string)sqldrdr["OBJ_DESC"];
                                                    lvit.SubItems["XPL5ID"].Text = sqldrdr["CASE_ID"].ToString();
                                                    lvit.SubItems["XPL5NAME"].Text = (string)sqldrdr["OBJ_NAME"];
                                                    lvit.Text = "*" + lvit.Text.Replace("*", "");
                                                }
                                                sqldrdr.Close();
                                            }
                                        }
                                    }
                                }
                            }
                            if (dbv3 != null && dbv3.State == ConnectionState.Open)
                            {
                                dbv3.Close();
                            }                            
                            if (dbv4 != null && dbv4.State == ConnectionState.Open)
                            {
                                dbv4.Close();
                            }
                            if (dbv5 != null && dbv5.State == ConnectionState.Open)
                            {
                                dbv5.Close();
                            }
                            // Save is enabled after any completed run, whether or not a row
                            // changed.
                            this.buttonSave.Enabled = true;
                        }
                        catch(Exception ex)
                        {
                            MessageBox.Show("Bei der Zuweisung der XPlan-Daten ist ein Fehler aufgetreten (" + ex.Message + ").", "Xplan-Objektzuweisung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies every "*"-marked row into m_dbObjekteTable, sends the changes through the adapter
        /// and disables save only when everything was written.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                string empty = SCStd.GetUserSettingAsString("XPLAN", "LISTVIEWINHALT_OHNEZUWEISUNG");
                foreach (ListViewItem lvit in listViewXPlan.Items)
                {
                    string cols = lvit.Text;
                    if (cols.StartsWith("*"))
                    {
                        cols = cols.Replace("*", "");
                        // The row is found by CODE_NR in the full table; the quote doubling keeps
                        // the filter expression valid.
                        DataRow[] dr = m_dbObjekteTable.Select("CODE_NR='" + cols.Replace("'", "''") + "'");
                        if (dr.Length > 0)
                        {
                            dr[0]["XPL3DESC"] = SaveValue(lvit, dr[0], "XPL3DESC", empty);
                            dr[0]["XPL3NAME"] = SaveValue(lvit, dr[0], "XPL3NAME", empty);
                            dr[0]["XPL3ID"] = SaveValue(lvit, dr[0], "XPL3ID", empty);
                            dr[0]["XPL4DESC"] = SaveValue(lvit, dr[0], "XPL4DESC", empty);
                            dr[0]["XPL4NAME"] = SaveValue(lvit, dr[0], "XPL4NAME", empty);
                            dr[0]["XPL4ID"] = SaveValue(lvit, dr[0], "XPL4ID", empty);
                            // Without V5 the sub-items and table columns for it are left alone.
                            if (this.m_XPlan5Exists)
                            {
                                dr[0]["XPL5DESC"] = SaveValue(lvit, dr[0], "XPL5DESC", empty);
                                dr[0]["XPL5NAME"] = SaveValue(lvit, dr[0], "XPL5NAME", empty);
                                dr[0]["XPL5ID"] = SaveValue(lvit, dr[0], "XPL5ID", empty);
                            }
                        }
                        // The marker is removed even when no matching table row was found.
                        lvit.Text = cols;
                    }
                }
                m_dbObjekteTable.GetChanges();
                // With ContinueUpdateOnError set, a failing row does not throw here. It gets a
                // RowError and the remaining rows are still sent. Failed rows stay modified and
                // the save button stays enabled.
                foreach (DataRow row in m_dbObjekteTable.GetErrors())
                    row.ClearErrors();
                m_dbObjekteAdapter.Update(m_dbObjekteTable);
                if (m_dbObjekteTable.HasErrors)
                {
                    MessageBox.Show("Die geänderten Daten konnten nicht vollständig gespeichert werden.", "XPlan-Objektzuweisung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Reached only when every row succeeded; it marks the table as saved.
                m_dbObjekteTable.AcceptChanges();
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Update DB bei XPlan-Massenzuweisung");
                MessageBox.Show("Beim Speichern der Daten ist ein Fehler aufgetreten (" + ex.Message + ").", "XPlan-Objektzuweisung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }            
            this.buttonSave.Enabled = false;
        }        

        /// <summary>
        /// Returns the cell text to store, or the row's current value when the cell shows the
        /// placeholder, so that placeholder text is never written to the database.
        /// </summary>
        private object SaveValue(ListViewItem lvit, DataRow row, string col, string empty)
        {
            // Placeholder text keeps the stored (empty) value of the row.
            string text = lvit.SubItems[col].Text;
            return text == empty ? row[col] : text;
        }

        /// <summary>
        /// Persists the V3 plan-type index that FillComboBoxes restores on the next opening.
        /// </summary>
        private void comboBoxX3_SelectedIndexChanged(object sender, EventArgs e)
        {
            SCStd.SetUserSetting("XPLAN", "PLANARTX3", this.comboBoxX3.SelectedIndex);
        }

        /// <summary>
        /// Persists the V4 plan-type index that FillComboBoxes restores on the next opening.
        /// </summary>
        private void comboBoxX4_SelectedIndexChanged(object sender, EventArgs e)
        {
            SCStd.SetUserSetting("XPLAN", "PLANARTX4", this.comboBoxX4.SelectedIndex);
        }

        /// <summary>
        /// Persists the V5 plan-type index; the combo box is hidden without V5 but may still be
        /// bound if the setting lists version 5.
        /// </summary>
        private void comboBoxX5_SelectedIndexChanged(object sender, EventArgs e)
        {
            SCStd.SetUserSetting("XPLAN", "PLANARTX5", this.comboBoxX5.SelectedIndex);
        }

        /// <summary>
        /// Stores the "only rows without assignment" lookup option read back by the constructor.
        /// </summary>
        private void checkBoxSearchOnlyWithoutXPlan_CheckedChanged(object sender, EventArgs e)
        {
            SCStd.SetUserSetting("XPLAN", "ZUWEISUNGNUROHNEKENNUNG", checkBoxSearchOnlyWithoutXPlan.Checked ? "1" : "0");
        }

        /// <summary>
        /// Stores the standard-profile option read back by the constructor; buttonStart_Click reads
        /// the check box itself at run time.
        /// </summary>
        private void checkBoxUseStandard_CheckedChanged(object sender, EventArgs e)
        {
            SCStd.SetUserSetting("XPLAN", "BENUTZE_SCBLP", checkBoxUseStandard.Checked ? "1" : "0");
        }
        #endregion
    }
}
