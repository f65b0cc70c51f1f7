/*
 * Lets the user attach XPlanung IDs, descriptions and names to the object codes of one profile in
 * the SQLite table OBJEKTE. The constructor loads every OBJEKTE row with the profile's UNIQUEID
 * into m_dbObjekteTable through a command-builder adapter. BuildListViewItems then shows those
 * rows for the chosen XPlan version and plan type, reading version columns such as XPL52ID or
 * XPL52ID_FP. Edits come either one row at a time from the XPlanung dialog opened by a
 * double-click, or in bulk from the standard profile via the start button. Both paths go through
 * WriteItemToTable into the data table and mark the row with a leading "*", and saving writes the
 * modified rows back through the adapter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SelveDor;
using SCStandard;

namespace SCDialogs
{
	/// <summary>
	/// Zusammenfassung für dlgObjectManagement_XPlanAttach.
	/// </summary>
	public class dlgObjectManagement_XPlanAttachV5 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Mirrors the checkbox that lists only rows without an XPlan ID; persisted as
		/// NUR_OHNE_DEFINITION_ZEIGEN.
		/// </summary>
		private bool m_XPlanEmpty;
		/// <summary>
		/// Profile key: only OBJEKTE rows with this UNIQUEID are loaded and saved.
		/// </summary>
		private string m_UniqueID;
		/// <summary>
		/// Version with its dot, e.g. "5.2"; field names use it with the dot removed, so "5.2"
		/// gives the prefix XPL52.
		/// </summary>
		private string m_XPlanVersion = string.Empty;

		/// <summary>
		/// Adapter, connection and command builder are kept for the dialog's lifetime so
		/// buttonSave_Click can write m_dbObjekteTable back through them.
		/// </summary>
		private SQLiteDataAdapter m_dbObjekteAdapter;
		private SQLiteConnection m_dbObjekteConnection;
		private SQLiteCommandBuilder m_dbObjekteCommandBuilder;
		private DataSet m_dbObjekteDataSet;
		/// <summary>
		/// Holds all OBJEKTE columns of this profile's rows; the list view is built from it, edits
		/// are written into it, and the adapter saves its modified rows.
		/// </summary>
		private DataTable m_dbObjekteTable;

		#region ÖFFENTLICHE PROPERTIES
		public string UniqueID
		{
			get { return m_UniqueID; }
			set { m_UniqueID = value; }
		}
		#endregion

		private DataTable m_dbObjekte;
		private Button buttonSave;
		private Button buttonClose;
		private ListView listViewXPlan;
		private CheckBox checkBoxFilterXPlan;
		private GroupBox groupBoxSuggest;
		private Label labelX3;
		private ComboBox comboBoxPlanart;
		private Label labelPlanart;
		private ComboBox comboBoxXPlanVersion;
		private CheckBox checkBoxUseStandard;
		private CheckBox checkBoxSearchOnlyWithoutXPlan;
		private Button buttonStart;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public dlgObjectManagement_XPlanAttachV5(string UniqueID)
		{
			InitializeComponent();

			m_UniqueID = UniqueID;
			// The version decides which columns are read and written; an empty setting falls back
			// to 5.2.
			m_XPlanVersion = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "XPLANVERSION");
			if (m_XPlanVersion.Length == 0)
			{
				m_XPlanVersion = "5.2";
			}
			
			// ImageList für ListView füllen
			ImageList iml = new ImageList();
			// Three icons in this order, so ImageIndex = FLAECHE - 1 picks the first for FLAECHE
			// 1, the second for 2 and the third for 3.
			Bitmap im = new System.Drawing.Bitmap(this.GetType(), "flaeche.ico");
			iml.Images.Add(im);
			im = new System.Drawing.Bitmap(this.GetType(), "linie.ico");
			iml.Images.Add(im);
			im = new System.Drawing.Bitmap(this.GetType(), "punkt.ico");
			iml.Images.Add(im);
			listViewXPlan.SmallImageList = iml;

			// Columns must exist before InitDBObjekte, which derives field names from the named
			// columns 2 to 4.
			BuildListViewColumns();
			// The data must be loaded before the combo boxes are filled, because their change
			// handlers rebuild the list from the loaded data.
			InitDBObjekte();

			// XPlanungs-Anzeige
			m_XPlanEmpty = SCStd.GetUserSettingAsInt("XPLAN", "NUR_OHNE_DEFINITION_ZEIGEN") == 1;
			// Setting Checked fires checkBoxFilterXPlan_CheckedChanged when the value changes,
			// which writes the setting back and rebuilds the list.
			checkBoxFilterXPlan.Checked = m_XPlanEmpty;

			// Setting the version text selects the matching entry and fires
			// comboBoxX3_SelectedIndexChanged, which fills the plan types and rebuilds the list.
			FillComboBoxes();
			BuildListViewItems();

			// The save button doubles as the unsaved-changes flag that buttonClose_Click checks.
			buttonSave.Enabled = false ;

			bool bTemp = SCStd.GetUserSettingAsInt("XPLAN", "ZUWEISUNGNUROHNEKENNUNG") == 1;
			checkBoxSearchOnlyWithoutXPlan.Checked = bTemp;
			bTemp = SCStd.GetUserSettingAsInt("XPLAN", "BENUTZE_SCBLP") == 1;
			checkBoxUseStandard.Checked = bTemp;
		}

		private void FillComboBoxes()
		{
			string supportedVersions = SCStd.GetUserSettingAsString("XPLAN", "SUPPORTEDVERSIONS");
			// Versions are separated by '#', e.g. "4.1#5.2" gives two entries; an empty setting
			// gives one empty entry.
			string[] ver = supportedVersions.Split('#');
			foreach (string v in ver)
			{
				comboBoxXPlanVersion.Items.Add(v);
			}

			// On a drop-down list, assigning Text only selects an existing item; a stored version
			// missing from the list leaves nothing selected.
			if (m_XPlanVersion.Length > 0)
			{
				comboBoxXPlanVersion.Text = m_XPlanVersion;
			}
		}

		/// <summary>
		/// Liefert alle Planarten der SCBLP-Profile als Key-Value
		/// </summary>
		private Dictionary<string, int> Planarten(string XPlanVersion)
		{
			Dictionary<string, int> retval = new Dictionary<string, int>();
			// Each version has its own database file, e.g. XPlanGML.V5.2.db; if it is missing the
			// result is empty and so is the plan-type combo box.
			string dbFile = SCStd.GetDBKDir() + "XPlanGML.V" + XPlanVersion + ".db";
			if (System.IO.File.Exists(dbFile))
			{
				using (JALVOVO dbA = new JALVOVO(dbFile, "CONV_PLANART"))
				{
					using (DataSet dsA = dbA.GetAllData("ID"))
					{
						foreach (DataRow drA in dsA.Tables[0].Rows)
						{
							// Dictionary.Add throws on a repeated PLAN_NAME, so plan names must be
							// unique in CONV_PLANART.
							retval.Add((string)drA["PLAN_NAME"], Convert.ToInt32(drA["ID"].ToString()));
						}
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Optimierung: Lese m_dbObjekte, adapter, connection,
		/// datatable, dataset, somit wird die connection nur einmal
		/// geöffnet.
		/// </summary>
		private void InitDBObjekte()
		{
			// m_dbObjekte intialisieren.
			using (JALVOVO dbA = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects"), "OBJEKTE"))
			{
				// Die Spaltennamen der ListView lesen, und alle nach dem Trennzeichen suchen.
				// Die beiden Felder werden hart kodiert

				string Felder = "CODE_NR,TYPUS,FLAECHE";
				string Versions = SCStd.GetUserSettingAsString("XPLAN", "SUPPORTEDVERSIONS");
				string[] versionStr = Versions.Split('#');
				// For each named column and each supported version, the version digits are
				// inserted after XPL, and versions above 4.1 add a _FP twin: with "4.1#5.2",
				// column XPLID yields XPL41ID, XPL52ID and XPL52ID_FP.
				for (int i = 2; i < listViewXPlan.Columns.Count; i++)
				{
					foreach (string vers in versionStr)
					{
						Felder += "," + listViewXPlan.Columns[i].Name.Replace("XPL", "XPL" + vers.Replace(".", ""));
						if (Convert.ToDouble(vers) > 4.1)
							Felder += "," + listViewXPlan.Columns[i].Name.Replace("XPL", "XPL" + vers.Replace(".", "")) + "_FP";
					}
				}

				// lies die Felder für diese Sicht aus der Datenbank.
				m_dbObjekte = dbA.GetDataTable(Felder, "UNIQUEID='" + (UniqueID ?? string.Empty).Replace("'", "''") + "'", "CODE_NR");

				// wegen der Performance, enthalten Adapter, Connection, ...
				m_dbObjekteConnection = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db")));
				// The connection is left open here so the adapter can reuse it when saving.
				m_dbObjekteConnection.Open();

				m_dbObjekteAdapter = new SQLiteDataAdapter("select * from OBJEKTE where UNIQUEID=@uniqueId", m_dbObjekteConnection);
				// A null UniqueID is passed as an empty string.
				m_dbObjekteAdapter.SelectCommand.Parameters.AddWithValue("@uniqueId", UniqueID ?? string.Empty);
				m_dbObjekteAdapter.AcceptChangesDuringUpdate = true;
				// ContinueUpdateOnError makes Update skip a failing row and record its error
				// instead of throwing; buttonSave_Click checks HasErrors afterwards.
				m_dbObjekteAdapter.ContinueUpdateOnError = true;
				m_dbObjekteCommandBuilder = new SQLiteCommandBuilder(m_dbObjekteAdapter);
				// OverwriteChanges makes the generated UPDATE match rows by primary key only, so
				// OBJEKTE needs one and a newer edit of the same row by someone else is
				// overwritten.
				m_dbObjekteCommandBuilder.ConflictOption = ConflictOption.OverwriteChanges;
				m_dbObjekteDataSet = new DataSet();
				m_dbObjekteTable = new DataTable();
				m_dbObjekteAdapter.Fill(m_dbObjekteTable);
			}
		}

		/// <summary>
		/// Baue die Spalten der ListView auf.
		/// </summary>
		private void BuildListViewColumns()
		{
			listViewXPlan.Columns.Clear();

			// Spalte 1: Code-Nr.
			ColumnHeader chCode = new ColumnHeader();
			chCode.Text = "Schlüssel";
			chCode.TextAlign = HorizontalAlignment.Left;
			listViewXPlan.Columns.Add(chCode);

			// Spalte 2: Objektname.
			ColumnHeader chObjekt = new ColumnHeader();
			chObjekt.Text = "Objekt";
			listViewXPlan.Columns.Add(chObjekt);

			// Spalte 3: XPlanung Beschreibung
			ColumnHeader chXPlanDesc = new ColumnHeader();
			chXPlanDesc.Text = "XPlanung Beschreibung";
			// Names of columns 2 to 4 are templates: XPL plus version digits gives the database
			// field, and removing digits and _FP from that field gives this name back, which is
			// the key used to find subitems.
			chXPlanDesc.Name = "XPLDESC";
			chXPlanDesc.Tag = "OBJECT";
			listViewXPlan.Columns.Add(chXPlanDesc);

			// Spalte 4: XPlanung Name.
			ColumnHeader chXPlanName = new ColumnHeader();
			chXPlanName.Text = "XPlanung Fachobjekt";
			chXPlanName.Name = "XPLNAME";
			chXPlanName.Tag = "DESC";
			listViewXPlan.Columns.Add(chXPlanName);

			// Spalte 5: XPlanung ID.
			ColumnHeader chXPlanID = new ColumnHeader();
			chXPlanID.Text = "XPlanung ID";
			chXPlanID.Name = "XPLID";
			chXPlanID.Tag = "ID";
			listViewXPlan.Columns.Add(chXPlanID);
		}

		private void BuildListViewItems()
		{
			listViewXPlan.Items.Clear();
			string InhaltOhneZuweisung = SCStd.GetUserSettingAsString("XPLAN", "LISTVIEWINHALT_OHNEZUWEISUNG");
			List<string> XPlanFeldNamen = new List<string>();

			bool wsLenkung = comboBoxPlanart.Text.ToUpper().Contains("FLÄCHEN") && Convert.ToDouble(comboBoxXPlanVersion.Text) > 4.1;
			// Spalte für Name und Bezeichung anpassen
			if (XPlanFeldNamen.Count == 0)
			{
				for (int i = 2; i < listViewXPlan.Columns.Count; i++)
				{
					string XPlanFeldName = listViewXPlan.Columns[i].Name;
					// Field names follow column order DESC, NAME, ID; for "5.2" with FLÄCHEN:
					// XPL52DESC_FP, XPL52NAME_FP, XPL52ID_FP.
					XPlanFeldName = XPlanFeldName.Replace("XPL", "XPL" + m_XPlanVersion.Replace(".", "")) + (wsLenkung?"_FP":"");
					XPlanFeldNamen.Add(XPlanFeldName);
				}
			}
			
			string XPlanIDFeldName = "XPL" + m_XPlanVersion.Replace(".", "") + "ID" + (wsLenkung ? "_FP" : "");

			// An empty filter with sort CODE_NR returns all rows ordered by code.
			foreach (DataRow dr in m_dbObjekteTable.Select("", "CODE_NR"))
			{
				int flType = Convert.ToInt32(dr["FLAECHE"].ToString());
				// Codes ending in 000 and rows with FLAECHE 0 or less are left out; FLAECHE must
				// hold an integer or the conversion throws.
				if (!((string)dr["CODE_NR"]).EndsWith("000") && flType > 0) // Falls 0 im Feld steht (Konvertierung <= V4.0)
				{
					ListViewItem Item;
					if (checkBoxFilterXPlan.Checked)
					{
						// With the filter on, rows whose ID is neither empty nor "0" are hidden.
						string XPlanDesc = dr[XPlanIDFeldName].ToString();
						if (XPlanDesc.Length > 0 && XPlanDesc != "0")
						{
							continue;
						}
					}
					Item = new ListViewItem();
					// Rows with unsaved changes in the shown fields keep their mark.
					bool changed = dr.RowState == DataRowState.Modified && XPlanFeldNamen.Exists(f => !dr[f, DataRowVersion.Original].Equals(dr[f]));
					Item.Text = (changed ? "*" : "") + (string)dr["CODE_NR"];
					Item.Tag = 0;
					Item.SubItems.Add((string)dr["TYPUS"]);

					foreach (string XPlanName in XPlanFeldNamen)
					{
						ListViewItem.ListViewSubItem item = new ListViewItem.ListViewSubItem();
						string XPlanIDDesc = dr[XPlanName].ToString();
						if (XPlanIDDesc.Length == 0)
						{
							XPlanIDDesc = InhaltOhneZuweisung;
						}
						item.Text = XPlanIDDesc;
						// Subitem key from the field name: XPL52ID_FP loses _FP, then its digits,
						// giving XPLID.
						item.Name = Regex.Replace(XPlanName.Replace("_FP",""), "[0-9]", "");					
						Item.SubItems.Add(item);

						Item.ImageIndex = flType - 1;
					}
					listViewXPlan.Items.Add(Item);
				}
			}

			listViewXPlan.Columns[0].Width = 80;
			listViewXPlan.Columns[1].Width = 170;
			for (int i = 2; i < listViewXPlan.Columns.Count; i++)
			{
				// Width -2 sizes each XPlan column to fit its header and contents.
				listViewXPlan.Columns[i].Width = -2;
			}
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			// An enabled save button means unsaved changes; Yes saves first, and the dialog closes
			// in either case.
			if (buttonSave.Enabled)
			{
				if (MessageBox.Show("Soll ich die geänderten Daten speichern?", "XPlan-Objektzuweisung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					buttonSave_Click(sender, e);
				}
			}
			this.Close();
		}

		private void listViewXPlan_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Hit test at the cursor; the row itself is taken from SelectedItems, which holds at
			// most one item since MultiSelect is off.
			System.Drawing.Point p = listViewXPlan.PointToClient(System.Windows.Forms.Control.MousePosition);
			ListViewHitTestInfo info = listViewXPlan.HitTest(p);

			int col = info.Item.SubItems.IndexOf(info.SubItem);

			// ID suchen.
			string XPlanID = "XPLID";
			ListViewItem.ListViewSubItem XPlanIDItem = listViewXPlan.SelectedItems[0].SubItems[XPlanID];
			if (XPlanIDItem != null)
			{
				// A missing or non-numeric ID parses to 0, which triggers the fallback below.
				int XPlanIDValue = 0;
				int.TryParse(XPlanIDItem.Text, out XPlanIDValue);
				if (XPlanIDValue == 0)
				{
					// Versuche den Standardwert aus der HiddenTabelle zu lesen bzw. anzuzeigen.
					string WoherDieZuweisung = SCStd.GetUserSettingAsString("XPLAN", "XPLANZUWEISUNG");
					// The setting is expected as two parts separated by ';' whose second part is
					// the default ID, e.g. "x;17" opens the picker at ID 17; a non-numeric second
					// part throws.
					if(WoherDieZuweisung.Length > 0 && WoherDieZuweisung.Contains(";"))
					{
						string[] StdCodeAndName = WoherDieZuweisung.Split(';');
						if (StdCodeAndName.Length == 2)
						{
							XPlanIDValue = Convert.ToInt32(StdCodeAndName[1]);
						}
					}
				}

				dlgObjectManagement_XPlanung dlgXplan = new dlgObjectManagement_XPlanung(this.m_XPlanVersion, XPlanIDValue);
				dlgXplan.ShowDialog(this);
				if (dlgXplan.DialogResult == DialogResult.OK)
				{
					// The choice is written to the row, marked with "*" and copied into the data
					// table; marks may stack, but every "*" is removed when matching and saving.
					listViewXPlan.SelectedItems[0].SubItems["XPLDESC"].Text = dlgXplan.XPlanDesc;
					listViewXPlan.SelectedItems[0].SubItems["XPLID"].Text = dlgXplan.XPlanID.ToString();
					listViewXPlan.SelectedItems[0].SubItems["XPLNAME"].Text = dlgXplan.XPlanName;
					listViewXPlan.SelectedItems[0].Text = "*" + listViewXPlan.SelectedItems[0].Text;
					WriteItemToTable(listViewXPlan.SelectedItems[0]);
					buttonSave.Enabled = true;
				}
			}
		}

		private void checkBoxFilterXPlan_CheckedChanged(object sender, System.EventArgs e)
		{
			// Persisted for the next dialog; the rebuild reads edited values back from the data
			// table, so unsaved edits survive it.
			m_XPlanEmpty = checkBoxFilterXPlan.Checked;
			SCStd.SetUserSetting("XPLAN", "NUR_OHNE_DEFINITION_ZEIGEN", m_XPlanEmpty ? "1" : "0");
			BuildListViewItems();
		}

		private void buttonStart_Click(object sender, EventArgs e)
		{
			// Database file of the current version; the connection is opened only if the file
			// exists and is closed after the loop.
			string dbFile = SCStd.GetDBKDir() + "XPlanGML.V" + m_XPlanVersion + ".db";

			try
			{
                using (SQLiteConnection dbConnection = new SQLiteConnection())
                {
                    if (System.IO.File.Exists(dbFile))
                    {
                        dbConnection.ConnectionString = "Data Source=" + JALVOVO.ChkDBFileName(dbFile);
                        dbConnection.Open();
                    }
                    foreach (ListViewItem item in listViewXPlan.Items)
                    {
                        // Die XPlanung soll vergeben werden.
                        string XPlanID = item.SubItems["XPLID"].Text;
                        string ObjCode = item.Text.Replace("*", "");
                        string InhaltOhneZuweisung = SCStd.GetUserSettingAsString("XPLAN", "LISTVIEWINHALT_OHNEZUWEISUNG");
                        // A row is filled when it has no ID (empty, "0" or the placeholder text
                        // shown for empty fields), or always when the "only without definition"
                        // box is unchecked, in which case existing IDs are overwritten.
                        if ((XPlanID == InhaltOhneZuweisung || XPlanID.Length == 0 || XPlanID == "0") || checkBoxSearchOnlyWithoutXPlan.Checked == false)
                        {
                            // Looks up the same code in the standard profile; an empty ID from
                            // there means no match and leaves the row unchanged.
                            string[] info = GetXPlanInfoBLP(ObjCode, m_XPlanVersion.Replace(".", ""), comboBoxPlanart.Text);
                            if (info != null)
                            {
                                if (info[0].Length > 0)
                                {
                                    item.SubItems["XPLID"].Text = info[0];
                                    item.SubItems["XPLDESC"].Text = info[1];
                                    item.SubItems["XPLNAME"].Text = info[2];
                                    // Existing stars are removed first, so the row carries exactly
                                    // one mark.
                                    item.Text = "*" + item.Text.Replace("*", "");
                                    WriteItemToTable(item);
                                }
                            }
                        }
                    }
                    if (dbConnection != null && dbConnection.State == ConnectionState.Open)
                    {
                        dbConnection.Close();
                    }
                    // Enabled after every run that finishes, even one that changed nothing.
                    buttonSave.Enabled = true;
                }
			}
			catch (Exception ex)
			{
				MessageBox.Show("Bei der Zuweisung der XPlan-Daten ist ein Fehler aufgetreten (" + ex.Message + ").", "XPlan-Objektzuweisung", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			try
			{
				// Starred rows are copied into the table once more and unmarked before the adapter
				// writes the table.
				foreach (ListViewItem item in listViewXPlan.Items)
				{
					string ObjCode = item.Text;
					if (ObjCode.StartsWith("*"))
					{
						WriteItemToTable(item);
						item.Text = ObjCode.Replace("*", "");
					}
				}
				this.m_dbObjekteTable.GetChanges();
				// With ContinueUpdateOnError set, rows that fail are skipped without an exception.
				// Failed rows stay modified and the save button stays enabled.
				foreach (DataRow dr in this.m_dbObjekteTable.GetErrors())
					dr.ClearErrors();
				// Update sends only rows that are not Unchanged; with AcceptChangesDuringUpdate
				// each saved row becomes Unchanged at once.
				this.m_dbObjekteAdapter.Update(this.m_dbObjekteTable);
				if (this.m_dbObjekteTable.HasErrors)
				{
					MessageBox.Show("Die geänderten Daten konnten nicht vollständig gespeichert werden.", "XPlan-Objektzuweisung", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				this.m_dbObjekteTable.AcceptChanges();
			}
			catch (Exception ex)
			{
				SCStd.WriteSCErrorLog(ex, "Update DB bei XPlan-Massenzuweisung");
				MessageBox.Show("Beim Speichern der Daten ist ein Fehler aufgetreten (" + ex.Message + ").", "XPlan-Objektzuweisung", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Reached only on full success; after errors or exceptions the button stays enabled,
			// so closing asks again.
			buttonSave.Enabled = false;
		}

		private void comboBoxX3_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Changing the version persists it, reloads plan types from that version's database
			// and rebuilds the list.
			m_XPlanVersion = comboBoxXPlanVersion.Text;
			SCStd.SetUserSetting("OBJEKTVERWALTUNG", "XPLANVERSION", m_XPlanVersion);
			Dictionary<string, int> plArten = Planarten(m_XPlanVersion);
			// The dictionary is bound as Key/Value pairs: the plan name is shown and the ID is the
			// value. Binding and selecting index 0 fire comboBoxX5_SelectedIndexChanged, so the
			// list may be rebuilt more than once.
			comboBoxPlanart.DataSource = new BindingSource(plArten, null);
			comboBoxPlanart.DisplayMember = "Key";
			comboBoxPlanart.ValueMember = "Value";

			if (plArten.Count > 0)
				comboBoxPlanart.SelectedIndex = 0;
			BuildListViewItems();
		}

		private void comboBoxX5_SelectedIndexChanged(object sender, EventArgs e)
		{
			BuildListViewItems();
			// Stores the selected index, not the plan name.
			SCStd.SetUserSetting("XPLAN", "PLANARTX5", comboBoxPlanart.SelectedIndex);
		}

		/// <summary>
		/// Überträgt die XPlan-Werte einer Zeile in die Tabelle. Rows are matched by CODE_NR in the full
		/// OBJEKTE table that the adapter will update, not in m_dbObjekte, which holds only the selected fields.
		/// </summary>
		private void WriteItemToTable(ListViewItem item)
		{
			string extFlaechenschluss = string.Empty;
			// Here _FP requires a version above 4.2 and a plan type containing FLÄCHEN.
			if (Convert.ToDouble(m_XPlanVersion) > 4.2 && comboBoxPlanart.Text.ToUpper().Contains("FLÄCHEN"))
				extFlaechenschluss = "_FP";
			// Finds the row by CODE_NR with all "*" removed and quotes doubled for the filter
			// expression; if no row matches, nothing is written.
			DataRow[] rows = this.m_dbObjekteTable.Select("CODE_NR='" + item.Text.Replace("*", "").Replace("'", "''") + "'");
			if (rows.Length > 0)
			{
				// Copies the three subitems into the version columns, e.g. for "5.2" with _FP:
				// XPLDESC into XPL52DESC_FP, XPLNAME into XPL52NAME_FP, XPLID into XPL52ID_FP;
				// only the first matching row changes.
				foreach (string feld in new string[] { "DESC", "NAME", "ID" })
					rows[0]["XPL" + m_XPlanVersion.Replace(".", "") + feld + extFlaechenschluss] = item.SubItems["XPL" + feld].Text;
			}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Code innerhalb dieser Methode wird vom Codeeditor nicht verändert.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgObjectManagement_XPlanAttachV5));
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.listViewXPlan = new System.Windows.Forms.ListView();
            this.checkBoxFilterXPlan = new System.Windows.Forms.CheckBox();
            this.groupBoxSuggest = new System.Windows.Forms.GroupBox();
            this.comboBoxPlanart = new System.Windows.Forms.ComboBox();
            this.labelPlanart = new System.Windows.Forms.Label();
            this.checkBoxUseStandard = new System.Windows.Forms.CheckBox();
            this.checkBoxSearchOnlyWithoutXPlan = new System.Windows.Forms.CheckBox();
            this.labelX3 = new System.Windows.Forms.Label();
            this.comboBoxXPlanVersion = new System.Windows.Forms.ComboBox();
            this.buttonStart = new System.Windows.Forms.Button();
            this.groupBoxSuggest.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Location = new System.Drawing.Point(626, 399);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(84, 31);
            this.buttonSave.TabIndex = 6;
            this.buttonSave.Text = "&Sichern";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(626, 442);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(84, 31);
            this.buttonClose.TabIndex = 7;
            this.buttonClose.Text = "&Beenden";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // listViewXPlan
            // 
            this.listViewXPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewXPlan.FullRowSelect = true;
            this.listViewXPlan.GridLines = true;
            this.listViewXPlan.Location = new System.Drawing.Point(17, 57);
            this.listViewXPlan.MultiSelect = false;
            this.listViewXPlan.Name = "listViewXPlan";
            this.listViewXPlan.Size = new System.Drawing.Size(693, 274);
            this.listViewXPlan.TabIndex = 3;
            this.listViewXPlan.UseCompatibleStateImageBehavior = false;
            this.listViewXPlan.View = System.Windows.Forms.View.Details;
            this.listViewXPlan.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewXPlan_MouseDoubleClick);
            // 
            // checkBoxFilterXPlan
            // 
            this.checkBoxFilterXPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxFilterXPlan.AutoSize = true;
            this.checkBoxFilterXPlan.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkBoxFilterXPlan.Location = new System.Drawing.Point(452, 19);
            this.checkBoxFilterXPlan.Name = "checkBoxFilterXPlan";
            this.checkBoxFilterXPlan.Size = new System.Drawing.Size(258, 17);
            this.checkBoxFilterXPlan.TabIndex = 2;
            this.checkBoxFilterXPlan.Text = "nur Elemente ohne XPlanungs-Definition auflisten";
            this.checkBoxFilterXPlan.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.checkBoxFilterXPlan.UseVisualStyleBackColor = true;
            this.checkBoxFilterXPlan.CheckedChanged += new System.EventHandler(this.checkBoxFilterXPlan_CheckedChanged);
            // 
            // groupBoxSuggest
            // 
            this.groupBoxSuggest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSuggest.Controls.Add(this.comboBoxPlanart);
            this.groupBoxSuggest.Controls.Add(this.labelPlanart);
            this.groupBoxSuggest.Controls.Add(this.checkBoxUseStandard);
            this.groupBoxSuggest.Controls.Add(this.checkBoxSearchOnlyWithoutXPlan);
            this.groupBoxSuggest.Location = new System.Drawing.Point(17, 356);
            this.groupBoxSuggest.Name = "groupBoxSuggest";
            this.groupBoxSuggest.Size = new System.Drawing.Size(603, 110);
            this.groupBoxSuggest.TabIndex = 4;
            this.groupBoxSuggest.TabStop = false;
            this.groupBoxSuggest.Text = "Zuweisungsoptionen";
            // 
            // comboBoxPlanart
            // 
            this.comboBoxPlanart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxPlanart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPlanart.FormattingEnabled = true;
            this.comboBoxPlanart.Location = new System.Drawing.Point(52, 29);
            this.comboBoxPlanart.Name = "comboBoxPlanart";
            this.comboBoxPlanart.Size = new System.Drawing.Size(149, 21);
            this.comboBoxPlanart.TabIndex = 1;
            this.comboBoxPlanart.SelectedIndexChanged += new System.EventHandler(this.comboBoxX5_SelectedIndexChanged);
            // 
            // labelPlanart
            // 
            this.labelPlanart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelPlanart.AutoSize = true;
            this.labelPlanart.Location = new System.Drawing.Point(6, 32);
            this.labelPlanart.Name = "labelPlanart";
            this.labelPlanart.Size = new System.Drawing.Size(40, 13);
            this.labelPlanart.TabIndex = 0;
            this.labelPlanart.Text = "Planart";
            // 
            // checkBoxUseStandard
            // 
            this.checkBoxUseStandard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxUseStandard.Location = new System.Drawing.Point(257, 60);
            this.checkBoxUseStandard.Name = "checkBoxUseStandard";
            this.checkBoxUseStandard.Size = new System.Drawing.Size(340, 43);
            this.checkBoxUseStandard.TabIndex = 3;
            this.checkBoxUseStandard.Text = "Werte aus dem Profil SelraTix Bauleitplanung verwenden, wenn für das aktuelle Objek" +
    "tprofil keine Informationen vorhanden sind";
            this.checkBoxUseStandard.UseVisualStyleBackColor = true;
            this.checkBoxUseStandard.CheckedChanged += new System.EventHandler(this.checkBoxUseStandard_CheckedChanged);
            // 
            // checkBoxSearchOnlyWithoutXPlan
            // 
            this.checkBoxSearchOnlyWithoutXPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxSearchOnlyWithoutXPlan.Location = new System.Drawing.Point(257, 23);
            this.checkBoxSearchOnlyWithoutXPlan.Name = "checkBoxSearchOnlyWithoutXPlan";
            this.checkBoxSearchOnlyWithoutXPlan.Size = new System.Drawing.Size(312, 33);
            this.checkBoxSearchOnlyWithoutXPlan.TabIndex = 2;
            this.checkBoxSearchOnlyWithoutXPlan.Text = "nur Elemente ohne XPlanungs-Definition berücksichtigen";
            this.checkBoxSearchOnlyWithoutXPlan.UseVisualStyleBackColor = true;
            this.checkBoxSearchOnlyWithoutXPlan.CheckedChanged += new System.EventHandler(this.checkBoxSearchOnlyWithoutXPlan_CheckedChanged);
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = true;
            this.labelX3.Location = new System.Drawing.Point(14, 23);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(199, 13);
            this.labelX3.TabIndex = 0;
            this.labelX3.Text = "Zuweisung vornehmen für XPlan-Version";
            // 
            // comboBoxXPlanVersion
            // 
            this.comboBoxXPlanVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxXPlanVersion.FormattingEnabled = true;
            this.comboBoxXPlanVersion.Location = new System.Drawing.Point(228, 20);
            this.comboBoxXPlanVersion.Name = "comboBoxXPlanVersion";
            this.comboBoxXPlanVersion.Size = new System.Drawing.Size(81, 21);
            this.comboBoxXPlanVersion.TabIndex = 1;
            this.comboBoxXPlanVersion.SelectedIndexChanged += new System.EventHandler(this.comboBoxX3_SelectedIndexChanged);
            // 
            // buttonStart
            // 
            this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStart.Location = new System.Drawing.Point(626, 356);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(84, 31);
            this.buttonStart.TabIndex = 5;
            this.buttonStart.Text = "S&tarten";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // dlgObjectManagement_XPlanAttachV5
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(726, 478);
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.groupBoxSuggest);
            this.Controls.Add(this.comboBoxXPlanVersion);
            this.Controls.Add(this.checkBoxFilterXPlan);
            this.Controls.Add(this.listViewXPlan);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgObjectManagement_XPlanAttachV5";
            this.Text = "XPlanung - Objektzuweisung";
            this.groupBoxSuggest.ResumeLayout(false);
            this.groupBoxSuggest.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

		/// <summary>
		/// Persists the option; buttonStart_Click reads the checkbox itself, and the constructor
		/// restores it from this setting.
		/// </summary>
		private void checkBoxSearchOnlyWithoutXPlan_CheckedChanged(object sender, EventArgs e)
		{
			SCStd.SetUserSetting("XPLAN", "ZUWEISUNGNUROHNEKENNUNG", this.checkBoxSearchOnlyWithoutXPlan.Checked ? "1" : "0");
		}

        private void checkBoxUseStandard_CheckedChanged(object sender, EventArgs e)
        {
            // Persists the option as BENUTZE_SCBLP; the constructor restores it.
            SCStd.SetUserSetting("XPLAN", "BENUTZE_SCBLP", checkBoxUseStandard.Checked ? "1" : "0");
        }

        /// <summary>
        /// Hole die XPlan-Informationen aus dem Standardprofil SelraTix Bauleitplanung aus der verteilten Statndarddatenbank.
        /// Bei Flächennutzungsplänen wird an die Feldnamen _FP angehängt.
        /// </summary>
        /// <param name="CodeNr">der zu suchende Schlüssel</param>
        /// <param name="XPlanVersion">XPlan-Version ohne Punkt</param>
        /// <param name="Planart">Planart</param>
        /// <returns>ID, Beschreibung und Name</returns>
        private string[] GetXPlanInfoBLP(string CodeNr, string XPlanVersion, string Planart)
        {
            string extFlaechenschluss= string.Empty;
            // Three empty strings come back when nothing is found, so callers test retVal[0] for
            // emptiness.
            string[] retVal = {string.Empty, string.Empty, string.Empty};
            try
            {
                // The _FP fields are used for plan types containing FLÄCHEN above version 4.1,
                // as in BuildListViewItems.
                if (Planart.ToUpper().Contains("FLÄCHEN") && Convert.ToDouble(m_XPlanVersion) > 4.1)
                    extFlaechenschluss = "_FP";

                using (JALVOVO dbA = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects"), "OBJEKTE"))
                {
                    // XPlanVersion arrives without a dot, e.g. "52", giving XPL52ID, XPL52DESC,
                    // XPL52NAME plus _FP if set; this order fixes the indexes read below.
                    string feld = "XPL" + XPlanVersion + "ID" + extFlaechenschluss + "," +
                                "XPL" + XPlanVersion + "DESC" + extFlaechenschluss + "," +
                                "XPL" + XPlanVersion + "NAME" + extFlaechenschluss;

					string stdProfilID = SCStd.GetUserSettingAsString("ALLGEMEIN", "STANDARDPROFIL_ID");
                    // Reads this code's row from the standard profile, whose UniqueID comes from
                    // the STANDARDPROFIL_ID setting; quotes are doubled inside the filter.
                    DataSet ds = dbA.GetData(feld, "UNIQUEID='" + (stdProfilID ?? string.Empty).Replace("'", "''") + "' and CODE_NR='" + (CodeNr ?? string.Empty).Replace("'", "''") + "'");
                    if (ds.Tables.Count > 0)
                    {
                        DataTable dt = ds.Tables[0];
                        if (dt.Rows.Count > 0)
                        {
                            DataRow dr = dt.Rows[0];
                            // DBNull becomes an empty string; index 0 is the ID, 1 the
                            // description, 2 the name.
                            retVal[0] = (System.DBNull.Value.Equals(dr[0]) ? "" : dr[0].ToString());
                            retVal[1] = (System.DBNull.Value.Equals(dr[1]) ? "" : dr[1].ToString());
                            retVal[2] = (System.DBNull.Value.Equals(dr[2]) ? "" : dr[2].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, not shown; the values read so far are returned.
                SCStd.WriteSCErrorLog(ex, "Fehler beim Lesen der XPlanInfo für " + CodeNr + " " + XPlanVersion + " " + Planart + "(" + extFlaechenschluss + ")");
            }
            return retVal;
        }
    }
}
