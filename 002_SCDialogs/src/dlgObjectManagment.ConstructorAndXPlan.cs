/*
 * Sets up the object management form and keeps its object tree, its data-bound fields and the
 * XPlan assignments of objects in step with an SQLite object database. The constructor reads the
 * profile table, switches the thread culture to en-US, builds the tree images, combo boxes and tab
 * pages, and then binds text boxes to objectsBindingSource. Selecting a profile runs InitView,
 * which queries that profile's objects in InitDBObjekte, rebinds the editable table in
 * InitBindingSource and rebuilds the tree in BuildTreeViewItems. XPlan assignments are kept in row
 * columns named XPL, the version without dots and DESC, ID or NAME, with an _FP suffix for F-plans
 * above version 4.1. Copying an assignment takes two clicks: the first stores the current row's
 * three values and shows check boxes in the tree, and the second writes them into the checked
 * objects and reloads.
 */
using ClosedXML.Excel;
using HPControls;
using SelveDor;
using SCDialogs.Properties;
using SCStandard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.DirectoryServices;



namespace SCDialogs
{
    public partial class dlgObjectManagment : Form
    {
        #region public
        private ImageList ImageListArea = new ImageList();
        private string[] AreaTags = new string[] { "UM", "FL", "HA", "HF", "RS", "PO", "SO", "BS", "US", "PS", "RA" };
        private bool IsUpdating = false;
        private ImageList ImageListLine = new ImageList();
        private string[] LineTags = new string[] { "MARKI", "MARKI2", "MARKI3", "MARKI6", "MARKI9", "MARK10", "MARK11", "MARK12" };
        bool m_SearchRGB = false;
        bool m_GradientDefinition = false;

        bool RGBSearch = false;

        
        /// <summary>
        /// The constructor binds the code, type and layer text boxes to objectsBindingSource, and
        /// InitBindingSource points it at the table it has just filled, so the same bindings follow
        /// every profile reload.
        /// </summary>
        BindingNavigator objectsBindingNavigator = new BindingNavigator(true);
        BindingSource objectsBindingSource = new BindingSource();

        string m_Visualisierung1 = "Schwarz-/Weiß-Fassung";
        string m_Visualisierung2 = "Farbfassung";

        bool m_UpdateTabXPlan = false;
        #endregion

        #region private
        /// <summary>
        /// One flag per tab page; the array length must match the 12 iterations of the reset loop
        /// in the constructor.
        /// </summary>
        bool[] IsTabInitialized = new bool[12];
        /// <summary>
        /// Set to true by InitView while the tables and tree are rebuilt, and cleared before
        /// UpdateSignothek runs.
        /// </summary>
        bool m_IsInitializing = false;
        bool m_IsNewRecord = false;
        int SelectedTab = 0;
        #endregion

        /// <summary>
        /// Number of profile rows read by OpenDB; when it is zero the constructor stops right after
        /// its message box.
        /// </summary>
        public int ProfileCount
        {
            get { return m_ProfileCount; }
        }

        string[] m_CopyInfo = new string[] { string.Empty, string.Empty, string.Empty };

        public string CADBase
        { get { return m_CADBase; } set { m_CADBase = value; } }
        public bool RunsInCAD
        { get { return m_RunsInCAD; } set { m_RunsInCAD = value; } }

        string NodeMap = "";
        StringBuilder NewNodeMap = new StringBuilder(128);
        int m_OldImageIndex = 0;
        TreeNode lastDragDestination = null;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The order of steps matters: the profile table must be read before the profile combo is
        /// filled, and the tree must have a root node before it is selected and before the bindings
        /// are set up.
        /// </summary>
        public dlgObjectManagment()
        {
 
            InitializeComponent();
            m_CurrentCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US", false);
            contextMenuStriptreeviewObjects.Items["prüfenToolStripMenuItem"].Visible = false;

            OpenDB();
            // With no profile the constructor returns after InitializeComponent, so the tree,
            // combos, tabs and bindings are never set up.
            if (m_dbObjektprofile.Rows.Count == 0)
            {
                MessageBox.Show("Ich habe kein Objektprofil gefunden. Bitte importieren Sie ein oder mehrere Profile, bevor Sie die Objektverwaltung starten.", "Objektverwaltung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            m_PreviewBaseDir = Path.Combine(SCStd.GetDataDir(), "GFK", "PREVIEWS");
            ChkVisualizationText();
            InitTreeView();
            InitComboProfile();
            InitComboRechtsstand();
            InitSupportPath();

            InitTabPages();
            checkBoxIsland.Visible = false;
            ChkButtons();
            ChkContextMenuText();
            ChkContextMenuFilter();

            // Nodes[0] is the root that BuildTreeViewItems creates, named "0000000000", which is
            // the same ID InitDBObjekte writes into top-level rows.
            treeViewObjects.SelectedNode = treeViewObjects.Nodes[0];

            for (int i = 0; i < 12; i++)
            {
                IsTabInitialized[i] = false;
            }

            InitTabTopology();
            UpdateTabTopology();

            // These handlers are attached only after the first load, so the DataSource assignment
            // made during that load does not raise them.
            objectsBindingSource.PositionChanged += objectsBindingSource_Skip;
            objectsBindingSource.ListChanged += objectsBindingSource_ListChanged;
            objectsBindingSource.CurrentChanged += objectsBindingSource_CurrentChanged;

            // formattingEnabled is true and the third argument names a column of the bound
            // DataTable, so each box shows and edits that column of the current row.
            this.hpTextboxCodeNr.DataBindings.Add(new Binding("Text", this.objectsBindingSource, "CODE_NR", true));
            this.hpTextboxTypus.DataBindings.Add(new Binding("Text", this.objectsBindingSource, "TYPUS", true));
            this.hpTextboxEbene.DataBindings.Add(new Binding("Text", this.objectsBindingSource, "EBENE", true));

            // BindControls runs on the form's controls and then on the first tab page, because
            // controls placed on a tab page are not in this.Controls.
            BindControls(this.Controls);

            //Bindung für Controls in der 1.Registerkarte
            BindControls(this.tabControlObjects.TabPages[0].Controls);

            toolTip1.SetToolTip(this.radioButtonIsland, "Inselfläche (Flächenschluss = true)\r\nDie zu erzeugende Fläche wird als topologische Insel behandelt\r\nund von der umgebenden Fläche subtrahiert.\r\nEs wird die SelraTix-Kennung \"Insel\" zugewiesen und\r\nzugleich das XP-Attribut Flaechenschluss = true.");
            toolTip1.SetToolTip(this.radioButtonOverlay, "Überlagerungsfläche (Flächenschluss = false)\r\nDie zu erzeugende Fläche wird als überlagernde Fläche behandelt\r\nund nicht von der umgebenden Fläche subtrahiert.\r\nEs wird die SelraTix-Kennung \"Überlagerung\" zugewiesen und\r\nzugleich das XP-Attribut Flaechenschluss = false.");



        }
        /// <summary>
        /// Copies the choice made in the XPlan sub-dialog into the current row; it does nothing
        /// while that dialog is null. For version "5.4" the columns are XPL54DESC, XPL54ID and
        /// XPL54NAME. A B-plan writes those columns, an F-plan writes the same names with _FP, and
        /// "ALLE" writes both sets. At version 4.1 or lower only the base set is written, whatever
        /// the plan type.
        /// </summary>
        public void SaveXPlanSettings()
        {
            if (m_dlgObjectManagement_XPlanung != null)
            {
                string v = m_XPlanVersion.Replace(".", "");
                // A plan type containing "ALLE" writes both the B-plan columns and, above version
                // 4.1, the "_FP" F-plan columns; for 4.1 and below only the base columns exist.
                if (m_XPlanPlanArt.ToUpper().Contains("B-PLAN") || m_XPlanPlanArt.ToUpper().Contains("ALLE") || Convert.ToDouble(m_XPlanVersion) <= 4.1)
                {
                    m_CurrentRow["XPL" + v + "DESC"] = m_dlgObjectManagement_XPlanung.XPlanDesc;
                    m_CurrentRow["XPL" + v + "ID"] = m_dlgObjectManagement_XPlanung.XPlanID;
                    m_CurrentRow["XPL" + v + "NAME"] = m_dlgObjectManagement_XPlanung.XPlanName;
                }

                if (Convert.ToDouble(m_XPlanVersion) > 4.1 && (m_XPlanPlanArt.ToUpper().Contains("F-PLAN") || m_XPlanPlanArt.ToUpper().Contains("ALLE")))
                {
                    m_CurrentRow["XPL" + v + "DESC_FP"] = m_dlgObjectManagement_XPlanung.XPlanDesc;
                    m_CurrentRow["XPL" + v + "ID_FP"] = m_dlgObjectManagement_XPlanung.XPlanID;
                    m_CurrentRow["XPL" + v + "NAME_FP"] = m_dlgObjectManagement_XPlanung.XPlanName;
                }

                // FLAECHE stores the topology index plus one, so topology 0 is saved as 1. When it
                // changes, the value is written and radioButtonClicked runs with a temporary
                // RadioButton whose Tag carries the index, which reuses the radio button handler
                // without a real click.
                if (Convert.ToInt32(m_CurrentRow["FLAECHE"]) != (m_dlgObjectManagement_XPlanung.XPlanTopology + 1))
                {
                    m_CurrentRow["FLAECHE"] = (m_dlgObjectManagement_XPlanung.XPlanTopology + 1);
                    radioButtonClicked(new RadioButton() { Tag = m_dlgObjectManagement_XPlanung.XPlanTopology }, null);
                }

                // Stores "version;ID" and "width;height" as user settings. Save is then enabled
                // because the row has changed, and the list view and warnings are rebuilt from the
                // new values.
                SCStd.SetUserSetting("XPLAN", "XPLANZUWEISUNG", m_XPlanVersion + ";" + m_dlgObjectManagement_XPlanung.XPlanID.ToString());
                SCStd.SetUserSetting("XPLAN", "DIALOGSIZE", m_dlgObjectManagement_XPlanung.Size.Width.ToString() + ";" + m_dlgObjectManagement_XPlanung.Size.Height.ToString());
                buttonSave.Enabled = true;
                CreateXPlanListViewItems();
                CheckXPlanWarnings();
            }
        }

        /// <summary>
        /// Only acts when the binding needs a bool: the string "0" becomes true and any other
        /// string becomes false. Format below does exactly the same.
        /// </summary>
        private void IslandBindingParse(object sender, ConvertEventArgs cevent)
        {
            if (cevent.DesiredType != typeof(bool))
                return;
            cevent.Value = ((string)cevent.Value == "0") ? true : false;
        }

        private void IslandBindingFormat(object sender, ConvertEventArgs cevent)
        {
            if (cevent.DesiredType != typeof(bool))
                return;
            cevent.Value = ((string)cevent.Value == "0") ? true : false;
        }

        #region private

        /// <summary>
        /// Always works on the version 4 columns. A DBNull ID is set to 0 first so that
        /// Convert.ToInt32 can pass it to the sub-dialog. The row changes only if that dialog
        /// returns OK, and the dialog is disposed either way.
        /// </summary>
        private void buttonXPlanV4Search_Click(object sender, EventArgs e)
        {
            if (m_CurrentRow["XPL4ID"] is DBNull)
                m_CurrentRow["XPL4ID"] = 0;
            dlgObjectManagement_XPlanung dlgxplanv4 = new dlgObjectManagement_XPlanung("4", Convert.ToInt32(m_CurrentRow["XPL4ID"]));
            dlgxplanv4.ShowDialog(this);
            if (dlgxplanv4.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                m_CurrentRow["XPL4DESC"] = dlgxplanv4.XPlanDesc;
                m_CurrentRow["XPL4ID"] = dlgxplanv4.XPlanID;
                m_CurrentRow["XPL4NAME"] = dlgxplanv4.XPlanName;
                CreateXPlanListViewItems();
            }
            dlgxplanv4.Dispose();
            dlgxplanv4 = null;
        }
        private void buttonXPlanV3Remove_Click(object sender, EventArgs e)
        {
            // Clears the assignment of the current version, then checks again whether the copy
            // button may stay enabled.
            RemoveXPlanInfo(m_XPlanVersion.Replace(".", ""));
            ChkbuttonCopyXPlanDefinition();
        }
        private void buttonXPlanV4Remove_Click(object sender, EventArgs e)
        {
            RemoveXPlanInfo("4");
        }
        /// <summary>
        /// Clears one assignment: description and name become empty strings and the ID becomes 0.
        /// The _FP suffix depends on m_XPlanVersion and the plan type, not on the Version argument.
        /// For example, "54" with version "5.4" and a plan type starting with m_XPlanFPlanStart
        /// clears XPL54DESC_FP, XPL54ID_FP and XPL54NAME_FP.
        /// </summary>
        private void RemoveXPlanInfo(string Version)
        {
            string ColumnDesc = "XPL" + Version + "DESC";
            string ColumnID = "XPL" + Version + "ID";
            string ColumnName = "XPL" + Version + "NAME";
            if (Convert.ToDouble(m_XPlanVersion) > 4.1)
            {
                if (m_XPlanPlanArt.ToUpper().StartsWith(m_XPlanFPlanStart))
                {
                    ColumnDesc += "_FP";
                    ColumnID += "_FP";
                    ColumnName += "_FP";
                }
            }

            m_CurrentRow[ColumnDesc] = "";
            m_CurrentRow[ColumnID] = 0;
            m_CurrentRow[ColumnName] = "";
            CreateXPlanListViewItems();
        }
        /// <summary>
        /// The button text holds the state of this two-step action. Its text is compared in upper
        /// case with "SPEICHERN", so the second click is recognized no matter how the text is
        /// cased.
        /// </summary>
        private void buttonCopyXPlanDefinition_Click(object sender, EventArgs e)
        {
            if (buttonCopyXPlanDefinition.Text.ToUpper() == "SPEICHERN")
            {
                // The text is reset at the start of the save step so the next click starts a new
                // capture. Application.DoEvents lets the wait dialog paint before the long
                // recursive update blocks the UI thread.
                buttonCopyXPlanDefinition.Text = "Übertragen";
                dlgSQLUpdateMessage dlg = new dlgSQLUpdateMessage();
                dlg.SetText("Ich ersetze die XPlan-Definitionen", "Bitte haben Sie einen Moment Geduld...");
                dlg.StartPosition = FormStartPosition.CenterScreen;
                dlg.TopMost = true;
                dlg.Show();
                Application.DoEvents();
                try
                {
                    // Errors that escape the recursion are logged and not rethrown, so the wait
                    // dialog is still closed and the tree is still reset afterwards.
                    xPlanCheckTreeViewItems(treeViewObjects.Nodes[0]);
                }
                catch (Exception ex)
                {
                    SCStd.WriteSCErrorLog(ex, "Fehler beim Ersetzen der XPlan-Definitionen");
                }
                dlg.Close();
                treeViewObjects.CheckBoxes = false;
                labelXPlanTransfer.Visible = false;
                // The updates were written straight to the database, so the tables are queried
                // again and rebound to show the new values.
                InitDBObjekte();
                InitBindingSource();
            }
            else
            {
                // Capture step: records the column names and current values for this version and
                // plan type, then turns on tree check boxes so the user can choose the target
                // objects.
                string v = m_XPlanVersion.Replace(".", "");
                string planart = "";
                if (Convert.ToDouble(m_XPlanVersion) > 4.1)
                {
                    if (m_XPlanPlanArt.ToUpper().StartsWith(m_XPlanFPlanStart))
                    {
                        planart = "_FP";
                    }
                }
                string schemaDesc = "XPL" + v + "DESC" + planart;
                string schemaID = "XPL" + v + "ID" + planart;
                string schemaName = "XPL" + v + "NAME" + planart;

                m_XPlanTransferList = new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string,string>(schemaDesc, m_CurrentRow[schemaDesc].ToString()),
                    new KeyValuePair<string,string>(schemaID, m_CurrentRow[schemaID].ToString()),
                    new KeyValuePair<string,string>(schemaName, m_CurrentRow[schemaName].ToString()),  
                };
                treeViewObjects.CheckBoxes = true;
                buttonCopyXPlanDefinition.Text = "Speichern";
                labelXPlanTransfer.Visible = true;
            }
        }
        /// <summary>
        /// Walks the tree depth first from the given node and runs one UPDATE for each checked
        /// node. Children are visited even when their parent is unchecked. {3} is the numeric ID
        /// and is not quoted; the other values are escaped. When the plan type equals the user
        /// setting ALLEPLANARTEN, the _FP columns get the same values.
        /// </summary>
        private void xPlanCheckTreeViewItems(TreeNode Node)
        {

            string sSQL = "update objekte set {0}='{1}',{2}={3},{4}='{5}' ";
            if (m_XPlanPlanArt.ToUpper() == SCStd.GetUserSettingAsString("XPLAN", "ALLEPLANARTEN").ToUpper())
            {
                sSQL += ",{0}_FP= '{1}',{2}_FP={3},{4}_FP='{5}' ";
            }
            // Only rows of the current profile with the node's code are updated. Codes ending in
            // "000", which the tree shows as folders, and rows with FLAECHE 0 or lower are left
            // unchanged. The root's Tag "ROOT" is also matched only as a code.
            sSQL += "where uniqueid='{6}' and code_nr='{7}' and code_nr not like '%000' and flaeche > 0";
            if (Node.Checked == true)
            {
                try
                {
                    // Each checked node opens its own database connection. A failure is logged
                    // with the node's code and the walk moves on to the next node.
                    using (JALVOVO dbDB = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "OBJECTS"))
                    {
                        dbDB.Execute(string.Format(sSQL, m_XPlanTransferList[0].Key, EscapeSql(m_XPlanTransferList[0].Value), m_XPlanTransferList[1].Key, m_XPlanTransferList[1].Value, m_XPlanTransferList[2].Key, EscapeSql(m_XPlanTransferList[2].Value), EscapeSql(m_CurUniqueID), EscapeSql(Node.Tag?.ToString())));
                    }
                }
                catch (Exception ex)
                {
                    SCStd.WriteSCErrorLog(ex, "Fehler beim Ersetzen der XPlan-Definitionen für " + Node.Tag?.ToString());
                }
            }
            foreach (TreeNode tn in Node.Nodes)
            {
                xPlanCheckTreeViewItems(tn);
            }

        }
        private void ChkbuttonCopyXPlanDefinition()
        {
            // Enabled when both the version 3 description and name boxes hold text, or when a
            // transfer list from the capture step exists and is not empty.
            buttonCopyXPlanDefinition.Enabled = ((hpTextboxXPlanV3Description.Text.Length > 0 && hpTextboxXPlanV3Name.Text.Length > 0) || (m_XPlanTransferList != null && m_XPlanTransferList.Count > 0));
        }
        private void OpenDB()
        {
            // Reads every profile row sorted by PNAME; InitComboProfile later depends on its
            // UNIQUEID and PNAME columns.
            using (JALVOVO dbProfile = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects"), "PROFILE"))
            {
                m_dbObjektprofile = dbProfile.GetDataTable("*", "", "PNAME");
                m_ProfileCount = m_dbObjektprofile.Rows.Count;
            }
        }
        /// <summary>
        /// Fills the combo with UNIQUEID keys and PNAME texts and selects the profile saved as
        /// AKTUELLESPROFIL. If no UNIQUEID matches, the first entry is selected. Dictionary.Add
        /// throws if two rows share a UNIQUEID.
        /// </summary>
        private void InitComboProfile()
        {
            Dictionary<string, string> profiles = new Dictionary<string, string>();
            string currentProfile = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "AKTUELLESPROFIL");
            int selectedIndex = 0;
            int index = 0;
            foreach (DataRow dRow in m_dbObjektprofile.Rows)
            {
                profiles.Add((string)dRow["UNIQUEID"], (string)dRow["PNAME"]);
                if (currentProfile == (string)dRow["UNIQUEID"])
                {
                    selectedIndex = index;
                }
                index++;
            }
            comboBoxProfiles.DataSource = new BindingSource(profiles, null);
            comboBoxProfiles.DisplayMember = "Value";
            comboBoxProfiles.ValueMember = "Key";
            comboBoxProfiles.SelectedIndex = selectedIndex;
        }
        private void InitComboRechtsstand()
        {
            // The setting is a ";"-separated list of "text#value" pairs. For "A#1;B#2" the items
            // are an empty entry with value "0", then A with "1" and B with "2". An empty setting
            // leaves the existing items unchanged.
            string[] entries = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "RECHTSSTAND").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (entries.Length != 0)
            {
                comboBoxRechtsstand.Items.Clear();
                HPComboboxItem item = new HPComboboxItem();
                item.Text = "";
                item.Value = "0";
                comboBoxRechtsstand.Items.Add(item);
                foreach (string entry in entries)
                {
                    string[] parts = entry.Split('#');
                    item = new HPComboboxItem();
                    item.Text = parts[0];
                    item.Value = parts[1];
                    comboBoxRechtsstand.Items.Add(item);
                }
            }
        }
        /// <summary>
        /// The order of the images is meaningful. BuildTreeViewItems uses FLAECHE directly as the
        /// image index, so index 0 is the folder, 1 area, 2 line and 3 point, followed by the
        /// presentation object and template icons.
        /// </summary>
        private void InitTreeView()
        {
            ImageList imageListTree = new ImageList();
            imageListTree.Images.Add(new Bitmap(this.GetType(), "folder_closed_32x32.png"));
            imageListTree.Images.Add(new Bitmap(this.GetType(), "flaeche.ico"));
            imageListTree.Images.Add(new Bitmap(this.GetType(), "linie.ico"));
            imageListTree.Images.Add(new Bitmap(this.GetType(), "punkt.ico"));
            imageListTree.Images.Add(new Bitmap(Resources.FPOG));
            imageListTree.Images.Add(new Bitmap(Resources.LPOG));
            imageListTree.Images.Add(new Bitmap(Resources.PPOG));
            imageListTree.Images.Add(new Bitmap(Resources.LTO));
            imageListTree.Images.Add(new Bitmap(Resources.PTO));
            imageListTree.Images.Add(new Bitmap(Resources.NS));
            treeViewObjects.ImageList = imageListTree;
        }
        /// <summary>
        /// Rebuilds the tree from m_dbObjekte. Each node is named and tagged with its CODE_NR, so
        /// Nodes.Find(ParentID, true) finds a parent by its code. A row whose parent is not in the
        /// tree yet is held back with Tag "code|parentID" and attached in the passes below.
        /// </summary>
        public void BuildTreeViewItems()
        {
            treeViewObjects.SuspendLayout();
            treeViewObjects.Nodes.Clear();
            // The root is named "0000000000", the parent ID that InitDBObjekte gives to top-level
            // rows, so those rows attach directly to it.
            TreeNode tnRoot = new TreeNode(((KeyValuePair<string, string>)comboBoxProfiles.SelectedItem).Value + "          ") { NodeFont = new Font(treeViewObjects.Font, FontStyle.Bold), Tag = "ROOT", Name = "0000000000" };
            treeViewObjects.Nodes.Add(tnRoot);
            List<TreeNode> NrList = new List<TreeNode>();


            foreach (DataRow dRow in m_dbObjekte.Rows)
            {
                string CodeNr = string.Empty;
                string Typus = string.Empty;
                try
                {
                    if (!DBNull.Value.Equals(dRow["CODE_NR"]))
                    {
                        CodeNr = (string)dRow["CODE_NR"];
                    }
                    if (!DBNull.Value.Equals(dRow["TYPUS"]))
                    {
                        Typus = (string)dRow["TYPUS"];
                    }
                    TreeNode tnNew = new TreeNode() { Text = CodeNr + " " + Typus, Tag = CodeNr, Name = CodeNr };
                    // Codes ending in "000" always get the folder icon. Other rows use their
                    // FLAECHE value as the icon index, and a row with an empty FLAECHE gets the
                    // folder icon too.
                    if (tnNew.Name.EndsWith("000"))
                    {
                        tnNew.ImageIndex = 0;
                        tnNew.SelectedImageIndex = 0;
                    }
                    else
                    {
                        if (dRow["FLAECHE"].ToString().Length > 0)
                        {
                            tnNew.ImageIndex = Convert.ToInt32(dRow["FLAECHE"]);
                            tnNew.SelectedImageIndex = Convert.ToInt32(dRow["FLAECHE"]);
                        }
                        else
                        {
                            tnNew.ImageIndex = 0;
                            tnNew.SelectedImageIndex = 0;
                        }
                    }

                    string ParentID = (string)dRow["PARENT_ID"];
                    TreeNode[] foundNodes = treeViewObjects.Nodes.Find(ParentID, true);
                    if (foundNodes.Length == 0)
                    {
                        tnNew.Tag = tnNew.Tag + "|" + ParentID;
                        NrList.Add(tnNew);
                    }
                    else
                    {
                        TreeNode tnParent = foundNodes[0];
                        tnParent.Nodes.Add(tnNew);
                    }
                }
                catch (Exception ex)
                {
                    // A row that cannot be converted, for example because a column is not a
                    // string, is logged and then marked deleted in the in-memory table.
                    SCStd.WriteSCErrorLog(ex, "Fehler beim Aufbau des Objektbaums CodeNr: " + CodeNr + " Typus: " + Typus);
                    dRow.Delete();
                }
            }

            int lastCount = 0;
            NrList.OrderBy(tn => tn.Tag);
            // Passes repeat until one of them attaches nothing. Each pass attaches at most one
            // node and then breaks out, because removing an item from NrList changes the indexes
            // the for loop is walking.
            while (lastCount != NrList.Count)
            {
                lastCount = NrList.Count;
                for (int i = 0; i < NrList.Count; i++)
                {
                    TreeNode tn = NrList[i];
                    string ParentID = ((string)tn.Tag).Split('|')[1];
                    TreeNode[] foundNodes = treeViewObjects.Nodes.Find(ParentID, true);
                    int innerCount = 0;
                    // When the parent is missing, the search climbs to the key of the first
                    // m_ParentIDList group whose code list contains the ID. For example, with a
                    // group ("12000", "12300;12400;"), the missing parent "12300" becomes "12000".
                    // If there is no group, no change, or more climbs than held-back nodes, it
                    // falls back to the root.
                    while ((foundNodes.Length == 0) && ParentID != null && ParentID.Length > 0)
                    {
                        string lastParentID = ParentID;
                        ParentID = m_ParentIDList.Where(kvp => kvp.Value.Contains(ParentID)).FirstOrDefault().Key;
                        if (ParentID == null || lastParentID == ParentID || innerCount > NrList.Count)
                            ParentID = "0000000000";
                        foundNodes = treeViewObjects.Nodes.Find(ParentID, true);
                        innerCount++;

                    }
                    if (foundNodes.Length != 0)
                    {
                        TreeNode tnParent = foundNodes[0];
                        // The "|parentID" part is removed once the node is placed, so Tag holds
                        // only the code again, as it does for nodes attached directly.
                        tn.Tag = ((string)tn.Tag).Split('|')[0];
                        tnParent.Nodes.Add(tn);
                        NrList.Remove(tn);
                        break;
                    }
                }
            }

            // Any node still held back goes under the root, so no row is left out of the tree.
            foreach (TreeNode tn in NrList)
            {
                tn.Tag = ((string)tn.Tag).Split('|')[0];
                treeViewObjects.Nodes[0].Nodes.Add(tn);
            }

            treeViewObjects.Nodes[0].Expand();
            if (treeViewObjects.Nodes[0].Nodes.Count > 0)
                treeViewObjects.SelectedNode = treeViewObjects.Nodes[0].Nodes[0];
            else treeViewObjects.SelectedNode = treeViewObjects.Nodes[0];
            // A freshly loaded tree has no unsaved changes.
            buttonSave.Enabled = false;

            treeViewObjects.ResumeLayout();
        }
        private void ChkContextMenuText()
        {
            // Both menu items are looked up by name and may be missing, so each lookup is checked
            // for null before the text is set with the configured spreadsheet program name.
            ToolStripDropDownItem tsiLandeskataloge = (ToolStripDropDownItem)contextMenuStriptreeviewObjects.Items["objektlisteToolStripMenuItem"];
            if (tsiLandeskataloge != null)
            {
                ToolStripItem tsiLandeskataEinrückmaße = tsiLandeskataloge.DropDownItems["nachExcelExportierenToolStripMenuItem"];
                if (tsiLandeskataEinrückmaße != null)
                {
                    tsiLandeskataEinrückmaße.Text = "nach " + SCStd.GetExcelName() + " exportieren...";
                }
            }
        }
        private void ChkContextMenuFilter()
        {
            // The OBJECTFILTER setting is a bit mask of ObjectType flags, and each menu item is
            // checked when its bit is set. InitDBObjekte reads the same mask to build its SQL
            // filter.
            int iObjectFilter = SCStd.GetUserSettingAsInt("OBJEKTVERWALTUNG", "OBJECTFILTER");
            ObjectType objectFilter = (ObjectType)iObjectFilter;
            flächenhafteObjekteToolStripMenuItem.Checked = (objectFilter & ObjectType.Area) == ObjectType.Area;
            lineareObjekteAnzeigenToolStripMenuItem.Checked = (objectFilter & ObjectType.Line) == ObjectType.Line;
            punktförmigeObjekteAnzeigenToolStripMenuItem.Checked = (objectFilter & ObjectType.Point) == ObjectType.Point;
            flächenhaftePräsentationsobjekteToolStripMenuItem.Checked = (objectFilter & ObjectType.XPFPO) == ObjectType.XPFPO;
            linearePräsentationsobjekteToolStripMenuItem.Checked = (objectFilter & ObjectType.XPLPO) == ObjectType.XPLPO;
            punktförmigePräsentationsobjekteToolStripMenuItem.Checked = (objectFilter & ObjectType.XPPPO) == ObjectType.XPPPO;
            textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem.Checked = (objectFilter & ObjectType.XPLTO) == ObjectType.XPLTO;
            textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem.Checked = (objectFilter & ObjectType.XPPTO) == ObjectType.XPPTO;
            nutzungsschablonenToolStripMenuItem.Checked = (objectFilter & ObjectType.Nutzungsschablone) == ObjectType.Nutzungsschablone;
        }

        #region UI Events
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Closes the XPlan sub-dialog if it is open, then clears both tables and releases them
            // before the form closes.
            if (m_dlgObjectManagement_XPlanung != null)
            {
                m_dlgObjectManagement_XPlanung.Close();
            }
            m_dbObjekte.Clear();
            m_dbObjekte = null;
            m_dbObjektprofile.Clear();
            m_dbObjektprofile = null;
            this.Close();
        }

        private void comboBoxProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The key is the profile's UNIQUEID. Saving it as AKTUELLESPROFIL lets
            // InitComboProfile select the same profile next time.
            m_CurUniqueID = ((KeyValuePair<string, string>)comboBoxProfiles.SelectedItem).Key;
            SCStd.SetUserSetting("OBJEKTVERWALTUNG", "AKTUELLESPROFIL", m_CurUniqueID);
            ChkVisualizationText();
            InitView();
        }

        /// <summary>
        /// Reloads the data and the tree for m_CurUniqueID in this order: filtered tables, binding
        /// source, then tree, because the tree is built from m_dbObjekte.
        /// </summary>
        private void InitView()
        {
            m_IsInitializing = true;
            InitDBObjekte();
            InitBindingSource();
            BuildTreeViewItems();
            m_IsInitializing = false;
            UpdateSignothek("");
        }
        #endregion

        private void InitDBObjekte()
        {
            using (JALVOVO dbObjekte = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects"), "OBJEKTE"))
            {
                // These statements tidy the whole OBJEKTE table, not only the current profile. The
                // old root IDs "00000" and "ROOT" become "0000000000", rows without a type or code
                // are deleted, and rows that name themselves as parent are moved to the root,
                // because such a row could never find its parent in the tree.
                dbObjekte.Execute("update objekte set PARENT_ID='0000000000' where parent_id='00000' or parent_id='ROOT'");
                dbObjekte.Execute("delete from objekte where typus is null or code_nr is null");
                dbObjekte.Execute("update objekte set PARENT_ID='0000000000' where PARENT_ID=CODE_NR");

                int iObjectFilter = SCStd.GetUserSettingAsInt("OBJEKTVERWALTUNG", "OBJECTFILTER");
                ObjectType objectFilter = (ObjectType)iObjectFilter;
                DateTime dtStart = DateTime.Now;
                // The first query reads only parent, code and position, sorted by PARENT_ID, and
                // is used only to build m_ParentIDList. m_dbObjekte is replaced afterwards.
                m_dbObjekte = dbObjekte.GetDataTable("PARENT_ID,POSITION,CODE_NR", "UNIQUEID='" + EscapeSql(m_CurUniqueID) + "'", "PARENT_ID,POSITION,CODE_NR");
                m_ParentIDList = new List<KeyValuePair<string, string>>();
                string lastKey = "";
                string lastVal = "";
                // The rows are sorted by PARENT_ID, so consecutive rows form groups; each group
                // becomes one entry of parent ID to its codes joined with ";". The first entry
                // added has an empty key, and the last group is added after the loop ends.
                foreach (DataRow dr in m_dbObjekte.Rows)
                {
                    if (dr["PARENT_ID"].ToString() != lastKey)
                    {
                        // For example, rows (A,1), (A,2), (B,3) give ("",""), ("A","1;2;") and
                        // ("B","3;"). BuildTreeViewItems searches these code lists to find a
                        // grandparent.
                        m_ParentIDList.Add(new KeyValuePair<string, string>(lastKey, lastVal));
                        lastVal = "";
                        lastKey = dr["PARENT_ID"].ToString();

                    }
                    lastVal += (dr["CODE_NR"]).ToString() + ";";
                }
                m_ParentIDList.Add(new KeyValuePair<string, string>(lastKey, lastVal));
                m_dbObjekte = null;
                // The list always contains 0, so rows with FLAECHE 0 are shown whatever the filter
                // says. A flag with value 2^k adds k+1: for example 1 adds 1 and 4 adds 3, which
                // follows the FLAECHE numbering that the tree icons use.
                string sSQLFlaeche = " and flaeche in (0";
                if ((objectFilter & ObjectType.Area) == ObjectType.Area)
                {
                    sSQLFlaeche += "," + (Math.Log((int)ObjectType.Area, 2.0) + 1).ToString();
                }
                if ((objectFilter & ObjectType.Line) == ObjectType.Line)
                {
                    sSQLFlaeche += "," + (Math.Log((int)ObjectType.Line, 2.0) + 1).ToString();
                }
                if ((objectFilter & ObjectType.Point) == ObjectType.Point)
                {
                    sSQLFlaeche += "," + (Math.Log((int)ObjectType.Point, 2.0) + 1).ToString();
                }
                if ((objectFilter & ObjectType.XPFPO) == ObjectType.XPFPO)
                {
                    sSQLFlaeche += "," + (Math.Log((int)ObjectType.XPFPO, 2.0) + 1).ToString();
                }
                if ((objectFilter & ObjectType.XPLPO) == ObjectType.XPLPO)
                {
                    sSQLFlaeche += "," + (Math.Log((int)ObjectType.XPLPO, 2.0) + 1).ToString();
                }
                if ((objectFilter & ObjectType.XPPPO) == ObjectType.XPPPO)
                {
                    sSQLFlaeche += "," + (Math.Log((int)ObjectType.XPPPO, 2.0) + 1).ToString();
                }
                if ((objectFilter & ObjectType.XPLTO) == ObjectType.XPLTO)
                {
                    sSQLFlaeche += "," + (Math.Log((int)ObjectType.XPLTO, 2.0) + 1).ToString();
                }
                if ((objectFilter & ObjectType.XPPTO) == ObjectType.XPPTO)
                {
                    sSQLFlaeche += "," + (Math.Log((int)ObjectType.XPPTO, 2.0) + 1).ToString();
                }
                if ((objectFilter & ObjectType.Nutzungsschablone) == ObjectType.Nutzungsschablone)
                {
                    sSQLFlaeche += "," + (Math.Log((int)ObjectType.Nutzungsschablone, 2.0) + 1).ToString();
                }
                sSQLFlaeche += ")";
                m_dbObjekte = dbObjekte.GetDataTable("*", "UNIQUEID='" + EscapeSql(m_CurUniqueID) + "'" + sSQLFlaeche, "PARENT_ID,POSITION,CODE_NR");
                // Flag enums print set flags as a comma-separated list of names. The filter icon
                // and tooltip appear unless the name reads ALL, and the tooltip replaces the area,
                // line and point names with German wording.
                string sFilter = objectFilter.ToString().ToUpper();
                if (sFilter != "ALL")
                {
                    pictureBoxFilter.Show();
                    toolTip1.SetToolTip(pictureBoxFilter, "Filter aktiv!" + Environment.NewLine + "Angezeigt werden " + sFilter.Replace("AREA", "fächenhafte  Objekte").Replace("LINE", "lineare Objekte").Replace("POINT", "punktförmige Objekte") + Environment.NewLine + "Ändern der Filterbedingungen im Kontextmenü der Objektliste");
                }
                else
                {
                    pictureBoxFilter.Hide();
                }
            }

        }

        private void CloseBindingSource()
        {
            // The adapter, command builder and table are disposed only when a connection is open.
            // On the first call all of them are still null, so nothing is touched.
            if (m_dbObjekteConnection != null && m_dbObjekteConnection.State == ConnectionState.Open)
            {
                m_dbObjekteCommandBuilder.Dispose();
                m_dbObjekteAdapter.Dispose();
                m_dbObjekteConnection.Close();
                m_dbObjekteTable.Dispose();
            }
        }

        /// <summary>
        /// Calls InitDBObjekte again and then opens a separate connection for editing. The adapter
        /// loads every row of the profile, whatever the object filter, while the tree is built from
        /// the filtered m_dbObjekte.
        /// </summary>
        private void InitBindingSource()
        {
            InitDBObjekte();
            CloseBindingSource();
            m_dbObjekteConnection = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db")));
            m_dbObjekteConnection.Open();
            m_dbObjekteAdapter = new SQLiteDataAdapter("select * from OBJEKTE where UNIQUEID=@uniqueid", m_dbObjekteConnection);
            m_dbObjekteAdapter.SelectCommand.Parameters.AddWithValue("@uniqueid", m_CurUniqueID);
            m_dbObjekteAdapter.AcceptChangesDuringUpdate = true;
            m_dbObjekteAdapter.ContinueUpdateOnError = true;
            // The command builder writes changes back for the adapter. OverwriteChanges matches
            // rows by key only, and ContinueUpdateOnError makes a failing row record an error
            // instead of stopping Update.
            m_dbObjekteCommandBuilder = new SQLiteCommandBuilder(m_dbObjekteAdapter);
            m_dbObjekteCommandBuilder.ConflictOption = System.Data.ConflictOption.OverwriteChanges;
            m_dbObjekteDataSet = new DataSet();
            m_dbObjekteAdapter.InsertCommand = m_dbObjekteCommandBuilder.GetInsertCommand();
            m_dbObjekteTable = new DataTable();
            m_dbObjekteAdapter.Fill(m_dbObjekteTable);
            // Mono keeps a position beyond the end of a shorter new list and then fails reading it.
            if (objectsBindingSource.Position >= m_dbObjekteTable.Rows.Count) objectsBindingSource.Position = 0;
            objectsBindingSource.DataSource = m_dbObjekteTable;
        }

        #endregion
    }
}
