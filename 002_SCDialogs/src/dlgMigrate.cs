/*
 * Migrates data from an older installed version, given as a version number string, into the
 * current installation. The constructor builds a checkbox tree of items (user settings, projects,
 * object profiles and file-extension groups) and a grid that pairs old support folders with new
 * ones. Items already recorded as migrated start unchecked. OK copies the checked nodes and
 * checked grid rows into fields and starts a BackgroundWorker. Its CopyData reads SQLite files for
 * versions above 17, or DBF tables through a late-bound COM server otherwise, and writes into the
 * current databases and folders. Status text reaches the UI through SetLabelText, and the
 * completion handler unchecks the processed nodes and restores the buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SCStandard;
using System.ComponentModel;
using System.IO;
using Microsoft.Win32;
using System.Dynamic;
using System.Data;
using System.Reflection;
using System.Linq;
using SelveDor;
using System.Data.SQLite;
using System.Runtime.InteropServices;

namespace SCDialogs
{
    public class dlgMigrate : Form
    {
        /// <summary>
        /// Win32 tree-view constants used only by RemoveTreeNodeCheckbox. TVIF_STATE marks the
        /// state fields as valid. TVIS_STATEIMAGEMASK covers bits 12 to 15 of state, which hold the
        /// state image index that draws a node's checkbox.
        /// </summary>
        public const int TVIF_STATE = 8;
        public const int TVIS_STATEIMAGEMASK = 0xF000;
        public const int TV_FIRST = 0x1100;
        /// <summary>
        /// 0x1100 + 63 = 0x113F, the Unicode form of the set-item message, matching the Unicode
        /// marshalling that CharSet.Auto selects on current Windows.
        /// </summary>
        public const int TVM_SETITEM = TV_FIRST + 63;

        /// <summary>
        /// Managed copy of the native TVITEM layout. Field order and sizes must match the native
        /// struct, because it is passed by reference to SendMessage. Only mask, hItem, state and
        /// stateMask are filled in this file.
        /// </summary>
        public struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        /// <summary>
        /// SendMessage overload that takes a TVITEM by reference, so the native tree view reads the
        /// struct in place.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, ref TVITEM lParam);

        /// <summary>
        /// Old version number as text. It is parsed with Convert.ToInt32 in many places, so a
        /// non-numeric value throws there. Above 17 selects the SQLite paths; 17 and below selects
        /// the DBF and COM paths.
        /// </summary>
        private string m_OldVersion;
        /// <summary>
        /// Runs CopyData off the UI thread; it is created once and started again on each OK press.
        /// </summary>
        private BackgroundWorker m_BW;
        /// <summary>
        /// Accumulator shared by the recursive CountCheckedTreeNodes calls. It is reset only when
        /// the recursion starts at the node named ROOT.
        /// </summary>
        private int m_CheckedCount;
        /// <summary>
        /// Checked nodes in depth-first order, parent before children, gathered on OK. CopyData
        /// walks them on the worker thread and the completion handler unchecks them.
        /// </summary>
        private List<TreeNode> m_CheckedNodes = new List<TreeNode>();
        /// <summary>
        /// Maps each checked grid row's source folder to its target folder. It is filled on OK and
        /// read by the file-copy step of CopyData.
        /// </summary>
        private Dictionary<string, string> m_CopyDirs = new Dictionary<string, string>();

        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox groupBoxData;
        private ListView listViewData;
        private GroupBox groupBoxDirectories;
        private Button buttonCancel;
        private Button buttonOK;
        private CheckBox checkBoxOverwriteExisting;
        private CheckBox checkBoxOnlyOlder;
        private DataGridView dataGridViewDirectories;
        private ProgressBar progressBarCopy;
        private Label labelInfo;
        private TreeView treeViewData;
        private ToolTip toolTip1;
        private Button buttonHelp;

        /// <summary>
        /// The order of calls matters: controls must exist before the tree and grid are filled, and
        /// ChkButtonOK reads Nodes[0], which BuildDataTreeViewItems creates. The marquee bar
        /// animates without progress values, so it only signals that the worker is running.
        /// </summary>
        public dlgMigrate(string Version)
        {
            m_OldVersion = Version;
            InitializeComponent();
            checkBoxOnlyOlder.Enabled = false;
            listViewData.Hide();
            BuildListViewColumns();
            BuildDataTreeViewItems();
            InitGridView();
            labelInfo.Visible = false;
            progressBarCopy.Visible = false;
            progressBarCopy.MarqueeAnimationSpeed = 30;
            m_BW = new BackgroundWorker();
            m_BW.DoWork += CopyData;
            m_BW.RunWorkerCompleted += BwRunWorkerCompleted;
            m_BW.WorkerReportsProgress = true;
            ChkButtonOK();
        }
        /// <summary>
        /// Fills the directory grid with old and new support folders. AutoGenerateColumns is off,
        /// so only the three columns added here appear, each bound to the table by its
        /// DataPropertyName.
        /// </summary>
        private void InitGridView()
        {
            dataGridViewDirectories.AutoGenerateColumns = false;
            // Old data folder read from the registry, or empty when the key is missing.
            string V = GetOldDataDir(m_OldVersion);
            string oldDBK = string.Empty;
            oldDBK = GetOldProjectDataDir(Path.Combine(V, "DBK"));
            if (Convert.ToInt32(m_OldVersion) > 17 && oldDBK == string.Empty)
            {
                oldDBK = V;
            }
            // New data folder with exactly one trailing separator. Example: "C:\DATA" and
            // "C:\DATA\" both give "C:\DATA\", so "<DATADIR>SUPPORT" becomes "C:\DATA\SUPPORT".
            string datadir = SCStd.GetDataDir().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // A support-path setting is kept only if it lacks <PROGRAMDIR>. Each kept entry is
            // upper-cased and expanded twice: with the new folder for the target list and with the
            // old folder V for the source list. Both lists keep the same order.
            string[] dirs = SCStd.GetUserSettingsAsList("SUPPORTPFAD");
            List<string> DirsListClean = new List<string>();
            List<string> DirsListClean1 = new List<string>();
            foreach (var item in dirs)
            {
                if (!item.ToUpper().Contains("<PROGRAMDIR>"))
                {
                    string NewItem = item.ToUpper().Replace("<DATADIR>", datadir);
                    DirsListClean.Add(NewItem);
                    DirsListClean1.Add(item.ToUpper().Replace("<DATADIR>", V));
                }
            }
            // Backing table for the grid. Every source row starts checked, and Target is the first
            // new path that contains the source's last folder name. When none matches,
            // FirstOrDefault gives null, the cell holds DBNull, and buttonOK_Click turns it into
            // an empty string.
            var data = new DataTable();
            data.Columns.Add("Check", typeof(bool));
            data.Columns.Add("Source", typeof(string));
            data.Columns.Add("Target", typeof(string));
            foreach (var str in DirsListClean1)
            {
                // Takes the last folder name of an old support path, with its leading backslash,
                // to find the matching new folder. Example: "D:\OLD\SUPPORT\" gives "\SUPPORT\",
                // and "D:\OLD\SUPPORT" gives "\SUPPORT". Each entry needs a directory separator, otherwise
                // LastIndexOf returns -1 and Substring throws.
                string LastDir = str.EndsWith(Path.DirectorySeparatorChar.ToString()) ? str.Substring(str.Substring(0, str.Length - 1).LastIndexOf(Path.DirectorySeparatorChar)) : str.Substring(str.LastIndexOf(Path.DirectorySeparatorChar));
                // This is a substring test, so "\SUPPORT" also matches a target such as
                // "...\SUPPORTX\".
                string item = DirsListClean.FirstOrDefault(stringToCheck => stringToCheck.Contains(LastDir));
                data.Rows.Add(true, str, item);
            }
            var Check = new DataGridViewCheckBoxColumn
            {
                ValueType = typeof(bool),
                DataPropertyName = "Check",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells
            };
            var Src = new DataGridViewTextBoxColumn
            {
                HeaderText = "Quellverzeichnis",
                DataPropertyName = "Source",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
            };
            // Combo box column whose choices are the expanded new paths, so any row's target can
            // be switched to another new support folder.
            var Tar = new DataGridViewComboBoxColumn
            {
                DataSource = DirsListClean,
                HeaderText = "Zielverzeichnis",
                DataPropertyName = "Target",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
            };
            dataGridViewDirectories.Columns.AddRange(new DataGridViewColumn[] { Check, Src, Tar });
            dataGridViewDirectories.DataSource = data;
            dataGridViewDirectories.AutoResizeColumns();
        }
        /// <summary>
        /// Columns for the hidden list view that BuildDataListViewItems fills.
        /// </summary>
        private void BuildListViewColumns()
        {
            ColumnHeader colhead = new ColumnHeader();
            colhead.Text = "Name";
            listViewData.Columns.Add(colhead);
            colhead = new ColumnHeader();
            colhead.Text = "Dateityp";
            listViewData.Columns.Add(colhead);
            colhead = new ColumnHeader();
            colhead.Text = "Info";
            listViewData.Columns.Add(colhead);
        }
        /// <summary>
        /// Builds the item tree. Each item's state comes from the settings section "MIGRATIONINFO"
        /// plus the old version, keyed by the item's name. A non-empty value, which CopyData writes
        /// as "migriert am" plus a date, makes the node start unchecked and replaces its Tag, so
        /// the tooltip shows that text.
        /// </summary>
        private void BuildDataTreeViewItems()
        {
            // Names and extensions are read in parallel by index, so the extension list needs at
            // least as many entries as the name list.
            string[] SC2Names = SCStd.GetUserSettingsAsList("MIGRATION_NAMEN");
            string[] SC2Ext = SCStd.GetUserSettingsAsList("MIGRATION_EXTENSIONS");
            treeViewData.Nodes.Clear();
            Font f = new Font(treeViewData.Font, FontStyle.Bold);
            // CountCheckedTreeNodes finds the root by the Name ROOT and resets its shared counter
            // there.
            TreeNode rootNode = new TreeNode()
            {
                Tag = "ROOT",
                Name = "ROOT",
                Text = "Migration aus SelraTix" + m_OldVersion + "       ",
                NodeFont = f
            };
            treeViewData.Nodes.Add(rootNode);
            string info = string.Empty;
            // User settings are read from the old SCUsers.db, so this node exists only for
            // versions above 17.
            if (Convert.ToInt32(m_OldVersion) > 17)
            {
                TreeNode t = new TreeNode()
                {
                    Text = "Benutzereinstellungen (" + SCStd.UserInfo[1] + ")",
                    Name = "BENUTZEREINSTELLUNGEN",
                    Tag = "Benutzereinstellungen",
                    Checked = true
                };
                info = SCStd.GetUserSettingAsString("MIGRATIONINFO" + m_OldVersion, "BENUTZEREINSTELLUNGEN");
                if (info.Length > 0)
                {
                    t.Tag = info;
                    t.Checked = false;
                }
                treeViewData.Nodes[0].Nodes.Add(t);
            }

            // The Name PROJEKTE selects the project branch of CopyData. Like the other item nodes,
            // this node reads its migration marker under its own name.
            TreeNode pnode = new TreeNode()
            {
                Text = "Projekte",
                Name = "PROJEKTE",
                Tag = "Projekte",
                Checked = true
            };
            info = SCStd.GetUserSettingAsString("MIGRATIONINFO" + m_OldVersion, "PROJEKTE");
            if (info.Length > 0)
            {
                pnode.Tag = info;
                pnode.Checked = false;
            }
            treeViewData.Nodes[0].Nodes.Add(pnode);
            // Grouping node for the individual profiles. Its Name is not one that CopyData
            // handles, so only its children cause work.
            TreeNode prnode = new TreeNode()
            {
                Text = "Objektprofile",
                Name = "Objektprofilliste",
                Checked = true
            };
            if (info.Length > 0)
            {
                info = SCStd.GetUserSettingAsString("MIGRATIONINFO" + m_OldVersion, "OBJEKTPROFILE");
                prnode.Tag = info;
                prnode.Checked = false;
            }
            treeViewData.Nodes[0].Nodes.Add(prnode);

            string DBKDir = Path.Combine(GetOldDataDir(m_OldVersion), "DBK");
            if (Convert.ToInt32(m_OldVersion) > 17)
            {
                // Each row of the old PROFILE table becomes a child named OBJEKTPROFIL whose Tag
                // is the UNIQUEID, and CopyData migrates that ID. The children leave Checked
                // unset, so they start unchecked.
                string oldProfileDB = Path.Combine(DBKDir, "SCObjects.db");
                if (File.Exists(oldProfileDB))
                {
                    using (JALVOVO myOldDBHelper = new JALVOVO(oldProfileDB, "PROFILE"))
                    {
                        using (DataTable dt = myOldDBHelper.GetDataTable("*", "", "PNAME"))
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                TreeNode pn = new TreeNode()
                                {
                                    Text = (string)dr["PNAME"] + "-" + (string)dr["UNIQUEID"],
                                    Tag = (string)dr["UNIQUEID"],
                                    Name = "OBJEKTPROFIL"
                                };
                                prnode.Nodes.Add(pn);
                            }
                        }
                    }
                }
            }
            else
            {
                // The COM server's ProgID comes from the settings. If it is not registered,
                // CreateObject throws, the error is logged and the profile list stays empty.
                // Members are late-bound through InvokeMember.
                string t = SCStd.GetUserSettingAsString("COM", "DBSERVER");
                if (t != null)
                {
                    try
                    {
                        string OBPROF = Path.Combine(DBKDir, "OBJPROF.DBF");
                        if (File.Exists(OBPROF))
                        {
                            object SCComDBServer = Microsoft.VisualBasic.Interaction.CreateObject(t);
                            if (SCComDBServer != null)
                            {
                                object[] par = { OBPROF };
                                object SCObPr = SCComDBServer.GetType().InvokeMember("OpenDB", BindingFlags.InvokeMethod, null, SCComDBServer, par);
                                List<string> LL = new List<string>();
                                // Walks the old table with EOF, FieldGetEx and Skip, collecting
                                // "name|id" strings so nodes can be added sorted by name. Example:
                                // rows (Beta, B2) and (Alpha, A1) give "Alpha|A1" then "Beta|B2",
                                // shown as Alpha-A1 and Beta-B2.
                                while (!(bool)SCObPr.GetType().InvokeMember("EOF", BindingFlags.GetProperty, null, SCObPr, null))
                                {
                                    par = new object[] { "PNAME" };
                                    string pn = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                    par = new object[] { "UNIQUEID" };
                                    string ui = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                    LL.Add(pn + "|" + ui);
                                    SCObPr.GetType().InvokeMember("Skip", BindingFlags.InvokeMethod, null, SCObPr, null);
                                }
                                IOrderedEnumerable<string> sortedList = LL.OrderBy(element => element);
                                foreach (var pfi in sortedList)
                                {
                                    string[] pa = pfi.Split(new char[] { '|' });
                                    TreeNode pn = new TreeNode()
                                    {
                                        Text = pa[0] + "-" + pa[1],
                                        Tag = pa[1],
                                        Name = "OBJEKTPROFIL"
                                    };
                                    prnode.Nodes.Add(pn);
                                }
                            }
                        }
                    }
                    catch (Exception e) { SCStd.WriteSCErrorLog(e, "Fehler beim Instantiieren von SCComDBServer"); }
                }
            }
            // Grouping node for the extension children. It has no Name or Tag, so CopyData does
            // nothing for it.
            TreeNode cadnode = new TreeNode()
            {
                Text = "CAD-Daten",
                Checked = true
            };
            treeViewData.Nodes[0].Nodes.Add(cadnode);
            // One child per name and extension pair; its Tag is the extension entry. CopyData
            // copies files only for tags containing "*", so an entry such as *.DWG acts as a file
            // pattern. When stored info replaces the Tag, the "migriert am" text has no "*", so
            // the node copies nothing even if checked again.
            for (int i = 0; i < SC2Names.Length; i++)
            {
                TreeNode node = new TreeNode()
                {
                    Text = SC2Names[i] + "-" + SC2Ext[i],
                    Name = "EXTENSION",
                    Tag = SC2Ext[i],
                    Checked = true
                };
                info = SCStd.GetUserSettingAsString("MIGRATIONINFO" + m_OldVersion, SC2Names[i].ToUpper());
                if (info.Length >= i + 1)
                {
                    node.Tag = info;
                    node.Checked = false;
                }
                cadnode.Nodes.Add(node);
            }
            // Hides the checkboxes of the root and the two grouping nodes. Checked keeps its
            // value, so grouping nodes created with Checked = true still count in
            // CountCheckedTreeNodes and still land in m_CheckedNodes. CopyData ignores them by
            // name and tag.
            RemoveTreeNodeCheckbox(treeViewData.Nodes[0]);
            RemoveTreeNodeCheckbox(prnode);
            RemoveTreeNodeCheckbox(cadnode);
            RemoveTreeNodeCheckbox(treeViewData.Nodes[0]);
            treeViewData.Nodes[0].Expand();
        }
        /// <summary>
        /// Sets the node's state image index to 0 through the set-item message, so the native tree
        /// view draws no checkbox for that node. The message needs native handles; reading
        /// treeViewData.Handle creates the control's window if it does not exist yet.
        /// </summary>
        private void RemoveTreeNodeCheckbox(TreeNode Node)
        {
            TVITEM item = new TVITEM
            {
                hItem = Node.Handle,
                mask = TVIF_STATE,
                stateMask = TVIS_STATEIMAGEMASK,
                state = 0,
            };
            SendMessage(treeViewData.Handle, TVM_SETITEM, IntPtr.Zero, ref item);
        }
        /// <summary>
        /// Refills the hidden list view with object profiles, projects and one row per name and
        /// extension pair. A row is checked unless migration info exists; then the info text goes
        /// into the third column. It runs again after each migration, so its states reflect the
        /// newly stored markers.
        /// </summary>
        private void BuildDataListViewItems()
        {
            string[] SC2Names = SCStd.GetUserSettingsAsList("MIGRATION_NAMEN");
            string[] SC2Ext = SCStd.GetUserSettingsAsList("MIGRATION_EXTENSIONS");
            listViewData.Items.Clear();
            ListViewItem LVItem = new ListViewItem();
            LVItem = new ListViewItem()
            {
                Text = "Objektprofile"
            };
            LVItem.SubItems.Add("");
            LVItem.Checked = true;
            string info = SCStd.GetUserSettingAsString("MIGRATIONINFO" + m_OldVersion, "OBJEKTPROFILE");
            if (info.Length > 0)
            {
                LVItem.SubItems.Add(info);
                LVItem.Checked = false;
            }
            listViewData.Items.Add(LVItem);
            
            LVItem = new ListViewItem();
            LVItem = new ListViewItem()
            {
                Text = "Projekte",
                Tag = "Projekte"
            };
            LVItem.SubItems.Add("");
            LVItem.Checked = true;
            info = SCStd.GetUserSettingAsString("MIGRATIONINFO" + m_OldVersion, "PROJEKTE");
            if (info.Length > 1)
            {
                LVItem.SubItems.Add(info);
                LVItem.Checked = false;
            }
            listViewData.Items.Add(LVItem);

            for (int i = 0; i < SC2Names.Length; i++)
            {
                LVItem = new ListViewItem()
                {
                    Text = SC2Names[i]
                };
                LVItem.SubItems.Add(SC2Ext[i]);
                LVItem.Checked = true;
                info = SCStd.GetUserSettingAsString("MIGRATIONINFO" + m_OldVersion, SC2Names[i].ToUpper());
                if (info.Length >= i + 1)
                {
                    LVItem.SubItems.Add(info);
                    LVItem.Checked = false;
                }
                listViewData.Items.Add(LVItem);
            }
            listViewData.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }
        /// <summary>
        /// Reads the old installation's folder from the 32-bit registry view under
        /// HKEY_LOCAL_MACHINE. Versions above 11 store it as DataDir, older ones as InstDir.
        /// Example: version "18" reads DataDir. A missing key returns an empty string; a registry
        /// error is logged and also returns empty.
        /// </summary>
        private string GetOldDataDir(string OldVersion)
        {
            string DataDir = string.Empty;
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\WOW6432Node\braraVia\SelraTix\SelraTix{0}", OldVersion));
                if (rk != null)
                {
                    if (Convert.ToInt32(OldVersion) > 11)
                    {
                        DataDir = (string)rk.GetValue("DataDir");
                    }
                    else
                    {
                        DataDir = (string)rk.GetValue("InstDir");
                    }
                }
            }
            catch (Exception e)
            {
                SCStd.WriteSCErrorLog(e, string.Format("Datenmigration aus {0} Fehler bei der Suche nach alten Installationsverzeichnis", m_OldVersion));
            }
            return DataDir;
        }
        /// <summary>
        /// OK is enabled only while at least one node in the tree is checked. This runs at
        /// construction and after every check change.
        /// </summary>
        private void ChkButtonOK()
        {
            buttonOK.Enabled = CountCheckedTreeNodes(treeViewData.Nodes[0]) > 0;
        }
        /// <summary>
        /// "Only older" applies only when overwriting, so it is enabled only then. Its Checked
        /// value survives while it is disabled, but the copy rule in CopyData ignores it unless
        /// overwrite is checked.
        /// </summary>
        private void checkBoxOverwriteExisting_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxOnlyOlder.Enabled = checkBoxOverwriteExisting.Checked;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Collects checked nodes depth-first, parent before children. This order is the order in
        /// which CopyData handles the items.
        /// </summary>
        private void CheckTreeNodes(TreeNode Node)
        {
            if (Node.Checked)
            {
                m_CheckedNodes.Add(Node);
            }
            foreach (TreeNode SubNode in Node.Nodes)
            {
                CheckTreeNodes(SubNode);
            }
        }
        /// <summary>
        /// Returns the number of checked nodes in Node's subtree, Node included. The total lives in
        /// m_CheckedCount so all recursive calls add to one value, and inner return values are
        /// ignored. Only a call on the node named ROOT resets the count, so starting on another
        /// node would add to the previous total.
        /// </summary>
        private int CountCheckedTreeNodes(TreeNode Node)
        {
            if (Node.Name.ToUpper() == "ROOT")
            {
                m_CheckedCount = 0;
            }
            if (Node.Checked)
            {
                m_CheckedCount++;
            }
            foreach (TreeNode SubNode in Node.Nodes)
            {
                CountCheckedTreeNodes(SubNode);
            }
            return m_CheckedCount;
        }
        /// <summary>
        /// Records the selection before the worker starts: the checked nodes and the checked
        /// directory rows. Both buttons are disabled, so the worker cannot be started twice and
        /// Cancel cannot close the dialog while it runs.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            m_CheckedNodes = new List<TreeNode>();
            foreach (TreeNode tn in treeViewData.Nodes)
            {
                CheckTreeNodes(tn);
            }
            m_CopyDirs = new Dictionary<string, string>();
            foreach (DataGridViewRow row in dataGridViewDirectories.Rows)
            {
                // Column 0 is the bound Check column. Every row starts true from InitGridView, so
                // the cast finds a bool.
                if ((bool)row.Cells[0].Value)
                {
                    // A source without a matching target holds DBNull here. Storing an empty
                    // string lets the string cast below succeed.
                    if (row.Cells[2].Value is System.DBNull)
                    {
                        row.Cells[2].Value = "";
                    }
                    // Dictionary.Add throws on a duplicate key. Two checked rows with the same
                    // source path therefore end this handler with an exception before the worker
                    // starts.
                    m_CopyDirs.Add(((string)row.Cells[1].Value), (string)row.Cells[2].Value);
                }
            }
            buttonCancel.Enabled = false;
            buttonOK.Enabled = false;
            labelInfo.Visible = true;
            progressBarCopy.Show();
            try
            {
                // RunWorkerAsync throws while the worker is busy; such an error is only logged.
                m_BW.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler bei Datenmigration");
            }
        }
        /// <summary>
        /// Resolves an ID conflict before a profile is inserted. If no profile has this ID, the ID
        /// is returned unchanged. Otherwise the user decides: Yes deletes the existing profile and
        /// keeps the ID, No returns an empty string so the caller skips the profile, and Cancel
        /// returns a fresh ID so both profiles exist.
        /// </summary>
        private string CheckProfileExists(string OldUniqueID)
        {
            if (SCStd.ProfileExists(OldUniqueID))
            {
                DialogResult R = MessageBox.Show(string.Format("Ein Objektprofil mit der ID {0} existiert bereits!{2}Soll ich das Profil {1} überschreiben?{2}Wählen Sie <Abbrechen>, um das Profil mit einer neuen ID zu migrieren.", OldUniqueID, SCStd.GetProfileName(OldUniqueID), Environment.NewLine), "Datenmigration", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (R == DialogResult.No)
                {
                    OldUniqueID = string.Empty;
                }
                else if (R == DialogResult.Cancel)
                {
                    OldUniqueID = SCStd.CreateUniqueID();
                }
                else
                {
                    SCStd.ProfileDelete(OldUniqueID);
                }
            }
            return OldUniqueID;
        }
        /// <summary>
        /// Worker-thread body. It handles each checked node in order and picks the work by the
        /// node's upper-cased Name. Afterwards, regardless of Name, it copies files when the Tag
        /// holds a "*" pattern. Controls are touched only through SetLabelText. Most database steps
        /// catch and log their errors, so one failed item does not stop the rest.
        /// </summary>
        private void CopyData(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            foreach (TreeNode node in m_CheckedNodes)
            {
                string name = node.Name.ToUpper();
                // Tag may be null, as on grouping nodes. It is upper-cased here, so profile IDs
                // are looked up and migrated in upper case.
                string tag = ((string)node.Tag ?? string.Empty).ToUpper();
                // Both maps live for one node only. In the project branch they carry old group and
                // project numbers to new IDs, and groups, projects and drawings are read in that
                // order.
                Dictionary<string, string> ProjGr = new Dictionary<string, string>();
                Dictionary<string, string> Proj = new Dictionary<string, string>();
                string DBKDir = Path.Combine(GetOldDataDir(m_OldVersion), "DBK");
                string username = SCStd.UserInfo[1];
                if (name == "BENUTZEREINSTELLUNGEN")
                {
                    // Copies the current user's old settings except the CAD category and the old
                    // project folder entry. A value is written only when the current setting is
                    // empty, so existing settings are kept. The marker below is written even when
                    // the old file is missing.
                    string SCUserDB = Path.Combine(DBKDir, "SCUsers.db");
                    if (File.Exists(SCUserDB))
                    {
                        using (JALVOVO myOldDBHelper = new JALVOVO(SCUserDB, "SETTINGS"))
                        {
                            using (DataTable dt = myOldDBHelper.GetDataTable("*", "Username='" + username.Replace("'", "''") + "' AND CATEGORIE <>'CAD'", "CATEGORIE,NAME"))
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    if ((((string)dr["NAME"]).ToUpper() == "PROJEKTVERZEICHNIS") && (((string)dr["CATEGORIE"]).ToUpper() == "PROJEKTE"))
                                    {
                                        continue;
                                    }
                                    string CAT = (string)dr["CATEGORIE"];
                                    string NAME = (string)dr["NAME"];
                                    string VALUE = (string)dr["VALUE"];
                                    if (SCStd.GetUserSettingAsString(CAT, NAME) == string.Empty)
                                    {
                                        SCStd.SetUserSetting(CAT, NAME, VALUE);
                                    }
                                }
                            }
                        }
                    }
                    // Marker stored under the node name; BuildDataTreeViewItems reads it back to
                    // start this node unchecked.
                    SCStd.SetUserSetting("MIGRATIONINFO" + m_OldVersion, name, "migriert am " + DateTime.Now.ToShortDateString());
                }
                if (name == "OBJEKTPROFIL")
                {
                    string OldUniqueID = tag;
                    string NewPreviewDir = string.Empty;
                    string OldPreviewDir = string.Empty;
                    if (Convert.ToInt32(m_OldVersion) > 17)
                    {
                        // An empty result means the user declined to overwrite, and the profile is
                        // skipped.
                        string RETVALUNIQUEID = CheckProfileExists(OldUniqueID);
                        if (RETVALUNIQUEID.Length > 0)
                        {
                            // Opens the current SCObjects.db and attaches the old one as
                            // OldProfiles, so one statement can copy rows between the two files.
                            // Each statement has its own try/catch, so the detach still runs when
                            // a copy fails.
                            using (SQLiteConnection cnmy = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db")) + ";Pooling=True;"))
                            {
                                try
                                {
                                    cnmy.Open();
                                    cnmy.BusyTimeout = 3;
                                    if (cnmy.State == System.Data.ConnectionState.Open)
                                    {
                                        using (SQLiteCommand cmy = new SQLiteCommand(cnmy))
                                        {
                                            string S = "attach database @OldDB as OldProfiles";
                                            cmy.CommandText = S;
                                            cmy.Parameters.AddWithValue("@OldDB", Path.Combine(DBKDir, "SCObjects.db"));
                                            try
                                            {
                                                cmy.ExecuteNonQuery();
                                            }
                                            catch (Exception e)
                                            {
                                                SCStd.WriteSCErrorLog(e, "Datenmigration der Objektprofile aus V18 oder höher - Fehler beim Anbinden der alten SQL-Datenbank");
                                            }
                                            string FL = JALVOVO.GetFieldList(Path.Combine(DBKDir, "SCObjects.db"), "PROFILE", true);
                                            // Takes the old PROFILE field list without NR, then
                                            // puts the @NewID parameter in place of UNIQUEID in
                                            // the select list. Example: "NR,UNIQUEID,PNAME" gives
                                            // insert into profile (UNIQUEID,PNAME) select
                                            // @NewID,PNAME from the old row whose UNIQUEID is
                                            // @OldID.
                                            FL = FL.Replace("NR,", "");
                                            S = "insert into profile (" + FL + ") select " + FL.Replace("UNIQUEID", "@NewID") + " from OLdProfiles.PROFILE where OldProfiles.PROFILE.UNIQUEID=@OldID";
                                            cmy.CommandText = S;
                                            cmy.Parameters.Clear();
                                            cmy.Parameters.AddWithValue("@NewID", RETVALUNIQUEID);
                                            cmy.Parameters.AddWithValue("@OldID", OldUniqueID);
                                            try
                                            {
                                                cmy.ExecuteNonQuery();
                                            }
                                            catch (Exception e)
                                            {
                                                SCStd.WriteSCErrorLog(e, "Datenmigration der Objektprofile aus V18 oder höher - Fehler bei der Übernahme des Profils " + OldUniqueID);
                                            }
                                            // Appends the origin note to INFO of the inserted row;
                                            // || concatenates strings in SQLite.
                                            S = "update profile set INFO=INFO || @Info WHERE UNIQUEID=@NewID";
                                            cmy.CommandText = S;
                                            cmy.Parameters.Clear();
                                            cmy.Parameters.AddWithValue("@Info", " migriert aus Version " + m_OldVersion);
                                            cmy.Parameters.AddWithValue("@NewID", RETVALUNIQUEID);
                                            try
                                            {
                                                cmy.ExecuteNonQuery();
                                            }
                                            catch (Exception e)
                                            {
                                                SCStd.WriteSCErrorLog(e, "Datenmigration der Objektprofile aus V18 oder höher - Fehler bei der Änderung der Profilinfo " + OldUniqueID);
                                            }
                                            // Copies every object row of the old profile under the
                                            // new ID; unlike PROFILE, NR stays in this field list.
                                            FL = JALVOVO.GetFieldList(Path.Combine(DBKDir, "SCObjects.db"), "OBJEKTE", true);
                                            S = "insert into OBJEKTE (" + FL + ") select " + FL.Replace("UNIQUEID", "@NewID") + " from OLdProfiles.OBJEKTE where OldProfiles.OBJEKTE.UNIQUEID=@OldID";
                                            cmy.CommandText = S;
                                            cmy.Parameters.Clear();
                                            cmy.Parameters.AddWithValue("@NewID", RETVALUNIQUEID);
                                            cmy.Parameters.AddWithValue("@OldID", OldUniqueID);
                                            try
                                            {
                                                cmy.ExecuteNonQuery();
                                            }
                                            catch (Exception e)
                                            {
                                                SCStd.WriteSCErrorLog(e, "Datenmigration der Objektprofile aus V18 oder höher - Fehler bei der Übernahme der Objekte aus " + OldUniqueID);
                                            }
                                            S = "detach database 'OldProfiles'";
                                            cmy.CommandText = S;
                                            cmy.Parameters.Clear();
                                            try
                                            {
                                                cmy.ExecuteNonQuery();
                                            }
                                            catch (Exception e)
                                            {
                                                SCStd.WriteSCErrorLog(e, "Datenmigration der Objektprofile aus V18 oder höher - Fehler beim Abkoppeln der Vorgänger-DB");
                                            }
                                        }
                                    }
                                    // The old preview folder sits beside DBK: GFK\PREVIEWS in
                                    // the parent of the DBK path. Example:
                                    // C:\OLD\DBK with ID X1 gives C:\OLD\GFK\PREVIEWS\X1. The
                                    // target folder is named after the returned ID, so a profile
                                    // migrated under a fresh ID gets its own folder.
                                    OldPreviewDir = Path.Combine(DBKDir, "..", "GFK", "PREVIEWS", OldUniqueID);
                                    NewPreviewDir = Path.Combine(SCStd.GetDataDir(), "GFK", "PREVIEWS", RETVALUNIQUEID);
                                }
                                catch (Exception e)
                                {
                                    SCStd.WriteSCErrorLog(e, "Fehler beim Öffnen der SCObjets für die Datenmigration");
                                }
                            }
                        }
                    }
                    else
                    {
                        // If the ProgID is not registered, CreateObject throws and the
                        // profile's objects are not migrated.
                        string t = SCStd.GetUserSettingAsString("COM", "DBSERVER");
                        try
                        {
                            // Reads the profile header from OBJPROF.DBF by seeking its ID. The
                            // profile's objects then come from a separate DBF in the old DBK
                            // folder, named by the header's DATEI field.
                            string OBPROF = Path.Combine(DBKDir, "OBJPROF.DBF");
                            if (File.Exists(OBPROF))
                            {
                                object SCComDBServer = Microsoft.VisualBasic.Interaction.CreateObject(t);
                                if (SCComDBServer != null)
                                {
                                    object[] par = { OBPROF };
                                    object SCObPr = SCComDBServer.GetType().InvokeMember("OpenDB", BindingFlags.InvokeMethod, null, SCComDBServer, par);
                                    par = new object[] { OldUniqueID };
                                    // seek returns whether the ID was found; when it is false the
                                    // profile is skipped without a message.
                                    if ((bool)SCObPr.GetType().InvokeMember("seek", BindingFlags.InvokeMethod, null, SCObPr, par))
                                    {
                                        par = new object[] { "PNAME" };
                                        string PName = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                        SetLabelText(string.Format("Ich übernehme das Objektprofil {0}", PName));
                                        par = new object[] { "DATEI" };
                                        string PClassFile = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                        par = new object[] { "UNIQUEID" };
                                        string UniqueID = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                        par = new object[] { "INFO" };
                                        string INFO = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                        INFO = INFO + " migriert aus Version " + m_OldVersion;
                                        par = new object[] { "NR" };
                                        // NR is converted with ToString rather than cast, so a
                                        // non-string field value still works. The value names the
                                        // old preview subfolder under GFK.
                                        string PPrevFile = SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par).ToString().Trim();
                                        par = new object[] { "WERT1" };
                                        string Wert1 = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                        par = new object[] { "WERT2" };
                                        string Wert2 = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                        par = new object[] { "WERT3" };
                                        string Wert3 = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                        par = new object[] { "LEG1" };
                                        string LEG1 = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                        par = new object[] { "LEG2" };
                                        string LEG2 = ((string)SCObPr.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCObPr, par)).Trim();
                                        // Example: DATEI "KLASSE1" gives "<old DBK
                                        // folder>\KLASSE1.DBF".
                                        PClassFile = Path.Combine(DBKDir, PClassFile + ".DBF");
                                        string RETVALUNIQUEID = CheckProfileExists(OldUniqueID);
                                        if (RETVALUNIQUEID.Length > 0)
                                        {
                                            if (File.Exists(PClassFile))
                                            {
                                                // The profile row is inserted through a JALVOVO
                                                // helper, with single quotes doubled in every text
                                                // value. Columns not listed, such as NR, get
                                                // whatever the table supplies for omitted columns.
                                                using (JALVOVO myNewHelper = new JALVOVO(SCStd.GetDBKDir() + "SCObjects", "PROFILE"))
                                                {
                                                    string S = "insert into profile (UNIQUEID,PNAME,LEG1,LEG2,WERT1,WERT2,WERT3,INFO) values('" + RETVALUNIQUEID.Replace("'", "''") + "','" + PName.Replace("'", "''") + "','" + LEG1.Replace("'", "''") + "','" + LEG2.Replace("'", "''") + "','" + Wert1.Replace("'", "''") + "','" + Wert2.Replace("'", "''") + "','" + Wert3.Replace("'", "''") + "','" + INFO.Replace("'", "''") + "')";
                                                    myNewHelper.Execute(S);
                                                }
                                                par = new object[] { PClassFile };
                                                object SCObj = SCComDBServer.GetType().InvokeMember("OpenDB", BindingFlags.InvokeMethod, null, SCComDBServer, par);
                                                if (SCObj != null)
                                                {
                                                    // PClassFile is already an absolute path, so
                                                    // Path.Combine returns it unchanged, and the export
                                                    // file sits beside the DBF with the extension .SDF.
                                                    string TMPDir = Path.GetTempPath();
                                                    string ExpFile = Path.Combine(TMPDir, PClassFile.Replace(".DBF", ".SDF"));
                                                    // DEL falls back to a backslash when the setting is
                                                    // empty. The same character is later replaced by a
                                                    // single quote in each exported line.
                                                    string DEL = SCStd.GetUserSettingAsString("ALLGEMEIN", "SQLDELIMITER");
                                                    if (DEL == string.Empty)
                                                    {
                                                        DEL = "\\";
                                                    }
                                                    object[] ParFile = { ExpFile, DEL };
                                                    // Exports the class table's records to ExpFile; the
                                                    // return value is not used.
                                                    object r = SCObj.GetType().InvokeMember("CopyDelimited", BindingFlags.InvokeMethod, null, SCObj, ParFile);
                                                    SCObj.GetType().InvokeMember("GoTop", BindingFlags.InvokeMethod, null, SCObj, null);
                                                    // Builds the column list from the table's fields and
                                                    // skips type "M". FieldInfo(1, i) gives the name and
                                                    // FieldInfo(2, i) the type; par is reused by
                                                    // changing its first slot. UNIQUEID comes first
                                                    // because each insert starts with the profile ID.
                                                    // Example: fields A (C), B (M), C (L) give
                                                    // "UNIQUEID,A,C,", and VO holds two entries.
                                                    int FCOUNT = (int)SCObj.GetType().InvokeMember("FCount", BindingFlags.GetProperty, null, SCObj, null);
                                                    string FieldString = "UNIQUEID,";
                                                    List<VOdbFieldInfo> VO = new List<VOdbFieldInfo>();
                                                    for (int i = 1; i <= FCOUNT; i++)
                                                    {
                                                        par = new object[] { 1, i };
                                                        string FName = (string)SCObj.GetType().InvokeMember("FieldInfo", BindingFlags.InvokeMethod, null, SCObj, par);
                                                        par[0] = 2;
                                                        string FType = (string)SCObj.GetType().InvokeMember("FieldInfo", BindingFlags.InvokeMethod, null, SCObj, par);
                                                        if (FType!="M") 
                                                        {
                                                            FieldString += FName + ",";
                                                            VOdbFieldInfo VOI = new VOdbFieldInfo()
                                                            {
                                                                FieldName = FName,
                                                                FieldType = FType
                                                            };
                                                            VO.Add(VOI);
                                                        }
                                                    }
                                                    // Drops the trailing comma left by the loop.
                                                    FieldString = FieldString.Substring(0, FieldString.Length - 1);
                                                    StreamReader SR = new StreamReader(ExpFile, System.Text.Encoding.Default); //muss ANSI sein, sonst gibts zuviele Ausnahmefehler
                                                    string line = string.Empty;
                                                    // One helper on the new OBJEKTE table serves both
                                                    // passes below.
                                                    JALVOVO myNewHelper = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "OBJEKTE");
                                                    // Turns each exported line into an insert's value
                                                    // list. ",F," and ",T," become 0 and 1, double and
                                                    // single quotes are doubled, and then every DEL
                                                    // becomes a single quote. Example with DEL "\":
                                                    // \Pump\,T,5 becomes 'Pump',1,5, and the statement
                                                    // ends values ('<ID>','Pump',1,5).
                                                    while ((line = SR.ReadLine()) != null)
                                                    {
                                                        string S = "insert into OBJEKTE (" + FieldString + ") values ('" + UniqueID.Replace("'", "''") + "',";
                                                        string strInsert = line.Replace(",F,", ",0,");
                                                        strInsert = strInsert.Replace(",T,", ",1,");
                                                        strInsert = strInsert.Replace("\"", "\"\"").Replace("'", "''");
                                                        strInsert = strInsert.Replace(DEL, "'");
                                                        // Counts the commas in the raw line and keeps the
                                                        // line only if there are at least one fewer than the
                                                        // exported field count. Example: three fields need
                                                        // two commas, so a line with one comma is skipped
                                                        // without a log entry. Failed inserts are logged
                                                        // with their statement, and the loop goes on.
                                                        if (line.Length-line.Replace(",","").Length >= VO.Count - 1)
                                                        {
                                                            S += strInsert + ")";
                                                            try
                                                            {
                                                                myNewHelper.Execute(S);
                                                            }
                                                            catch (Exception e)
                                                            {
                                                                SCStd.WriteSCErrorLog(e, S);
                                                            }
                                                        }
                                                    }
                                                    SR.Close();
                                                    SR = null;
                                                    // Second pass over the DBF from the top. Each record
                                                    // with a non-empty LEGSATZUNG writes that value onto
                                                    // the inserted row with the same profile ID and
                                                    // CODE_NR.
                                                    SCObj.GetType().InvokeMember("GoTop", BindingFlags.InvokeMethod, null, SCObj, null);
                                                    object[] Par1 = { "CODE_NR" };
                                                    object[] Par2 = { "LEGSATZUNG" };
                                                    while (!(bool)SCObj.GetType().InvokeMember("EoF", BindingFlags.GetProperty, null, SCObj, null))
                                                    {
                                                        string CodeNr = (string)SCObj.GetType().InvokeMember("FieldGet", BindingFlags.InvokeMethod, null, SCObj, Par1);
                                                        string LegSatz = (string)SCObj.GetType().InvokeMember("FieldGet", BindingFlags.InvokeMethod, null, SCObj, Par2);
                                                        if (LegSatz.Length > 0)
                                                        {
                                                            string S = "update OBJEKTE set LEGSATZUNG='" + LegSatz.Replace("'", "''") + "' where UNIQUEID='" + UniqueID.Replace("'", "''") + "' and CODE_NR='" + CodeNr.Replace("'", "''") + "'";
                                                            myNewHelper.Execute(S);
                                                        }
                                                        SCObj.GetType().InvokeMember("Skip", BindingFlags.InvokeMethod, null, SCObj, null);
                                                    }
                                                    myNewHelper = null;
                                                    SCObj.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, SCObj, null);
                                                    try
                                                    {
                                                        // For versions up to 17, old previews lie under GFK
                                                        // in the old data folder, in the subfolder named by
                                                        // NR. New previews go to GFK\PREVIEWS\<ID>.
                                                        OldPreviewDir = Path.Combine(GetOldDataDir(m_OldVersion), "GFK", PPrevFile);
                                                        NewPreviewDir = Path.Combine(SCStd.GetDataDir(), "GFK", "PREVIEWS", UniqueID);
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        SCStd.WriteSCErrorLog(e, "Fehler beim Kopieren der Previews");
                                                    }
                                                }
                                            }

                                        }
                                    }

                                }
                            }
                        }
                        catch (Exception e)
                        {
                            SCStd.WriteSCErrorLog(e, "Fehler bei der Migration von Objektprofilen");
                        }

                    }
                    // Runs for both version branches. Both paths must be set and the old folder
                    // must exist. All .DWG files from it and its subfolders are copied flat into
                    // the new folder, overwriting, so files with equal names in different
                    // subfolders leave only the last one copied.
                    if (OldPreviewDir.Length > 0)
                    {
                        if (Directory.Exists(OldPreviewDir) && NewPreviewDir.Length > 0)
                        {
                            if (!Directory.Exists(NewPreviewDir))
                            {
                                Directory.CreateDirectory(NewPreviewDir);
                            }
                            if (Directory.Exists(NewPreviewDir))
                            {
                                string[] filesIn = Directory.GetFiles(OldPreviewDir, "*.DWG", SearchOption.AllDirectories);
                                foreach (string file in filesIn)
                                {
                                    File.Copy(file, Path.Combine(NewPreviewDir, Path.GetFileName(file)), true);
                                }
                            }
                        }
                    }
                    // The marker key joins the node name and the old ID, for example "OBJEKTPROFIL
                    // AB12". It is written even when the profile was skipped or its copy failed.
                    SCStd.SetUserSetting("MIGRATIONINFO" + m_OldVersion, name + " " + OldUniqueID, "migriert am " + DateTime.Now.ToShortDateString());
                }
                if (name == "PROJEKTE")
                {
                    SetLabelText("Ich übernehme die SelraTix-Projekte");
                    string FileName = string.Empty;
                    // For versions above 17 the work goes to SCStd.MigrateProjects. It receives
                    // the old project folder from the old user settings or, when none is stored,
                    // the old DBK folder.
                    if (Convert.ToInt32(m_OldVersion) > 17)
                    {
                        string DBK18 = Path.Combine(SCStd.GetProjectDBDir(), "SCProjekte.db");
                        string oldDBK = string.Empty;
                        oldDBK = GetOldProjectDataDir(DBKDir);
                        if (Convert.ToInt32(m_OldVersion) > 17 && oldDBK == string.Empty)
                        {
                            oldDBK = DBKDir;
                        }
                        SCStd.MigrateProjects(Convert.ToInt32(m_OldVersion), oldDBK);
                    }
                    else
                    {
                        // For versions up to 17, groups come from PRJGROUP.DBF, then projects from
                        // PROJEKTE.DBF, then drawings from ZEICHN.DBF, each through its own COM
                        // server instance. Each later step looks up IDs made by the earlier one,
                        // so this order must stay.
                        FileName = Path.Combine(DBKDir, "PRJGROUP.DBF");
                        if (File.Exists(FileName))
                        {
                            string t = SCStd.GetUserSettingAsString("COM", "DBSERVER");
                            try
                            {
                                object SCComDBServer = Microsoft.VisualBasic.Interaction.CreateObject(t);
                                try
                                {
                                    if (SCComDBServer != null)
                                    {
                                        object[] par = { FileName };
                                        object SCMig = SCComDBServer.GetType().InvokeMember("OpenDB", BindingFlags.InvokeMethod, null, SCComDBServer, par);
                                        par = null;
                                        // A group is inserted under its parent's new ID if that
                                        // parent is already mapped, otherwise under 0, so a parent
                                        // must appear earlier in the file. A group whose name
                                        // already exists is neither inserted nor mapped, so its
                                        // children also get parent 0.
                                        while (!(bool)SCMig.GetType().InvokeMember("EOF", BindingFlags.GetProperty, null, SCMig, null))
                                        {
                                            object[] Par = { "GROUP_NAME" };
                                            string Group_Name = (string)SCMig.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCMig, Par);
                                            Par[0] = "GROUP_NR";
                                            string Group_Nr = (string)SCMig.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCMig, Par);
                                            Par[0] = "PARENT_ID";
                                            string Parent_ID = (string)SCMig.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCMig, Par);
                                            Group_Name = Group_Name.Trim();
                                            Group_Nr = Group_Nr.Trim();
                                            Parent_ID = Parent_ID.Trim();
                                            if (!SCStd.ProjectGroupExists(Group_Name))
                                            {
                                                using (JALVOVO myHelper = new JALVOVO(SCStd.GetProjectDBDir() + "SCPROJEKTE.DB", "GRUPPEN"))
                                                {
                                                    string PID = "0";
                                                    if (ProjGr.ContainsKey(Parent_ID))
                                                    {
                                                        ProjGr.TryGetValue(Parent_ID, out PID);
                                                        if (PID == null)
                                                        {
                                                            PID = "0";
                                                        }
                                                    }
                                                    string S = "insert into GRUPPEN (NAME,PARENT_ID) values ('" + Group_Name.Replace("'", "''") + "'," + PID + ")";
                                                    myHelper.Execute(S);
                                                }
                                                // Reads back the ID the database assigned and maps
                                                // the old GROUP_NR to it.
                                                string GroupID = SCStd.GetProjectGroupID(Group_Name).ToString();
                                                if (!ProjGr.ContainsKey(GroupID) && !ProjGr.ContainsKey(Group_Nr))
                                                {
                                                    ProjGr.Add(Group_Nr, GroupID);
                                                }
                                            }
                                            SCMig.GetType().InvokeMember("Skip", BindingFlags.InvokeMethod, null, SCMig, null);
                                        }
                                        SCMig.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, SCMig, null);
                                        SCMig = null;
                                        SCComDBServer = null;
                                    }
                                }
                                catch (Exception e)
                                {
                                    SCStd.WriteSCErrorLog(e, "Datenmigration - Fehler bei der Projektgruppenübernahme");
                                }
                            }
                            catch (Exception e)
                            {
                                SCStd.WriteSCErrorLog(e, "Datenmigration - Fehler bei der Initialisierung von " + t.ToString());
                            }
                        }
                        FileName = Path.Combine(DBKDir, "PROJEKTE.DBF");
                        if (File.Exists(FileName) && File.Exists(Path.Combine(DBKDir, "PROJEKTE.FPT")))
                        {
                            string t = SCStd.GetUserSettingAsString("COM", "DBSERVER");
                            try
                            {
                                object SCComDBServer = Microsoft.VisualBasic.Interaction.CreateObject(t);
                                try
                                {
                                    if (SCComDBServer != null)
                                    {
                                        object[] par = { FileName };
                                        object SCMig = SCComDBServer.GetType().InvokeMember("OpenDB", BindingFlags.InvokeMethod, null, SCComDBServer, par);
                                        par = null;
                                        // Old column names copied one to one into PROJEKTE. The
                                        // last four are two date and time pairs that are merged
                                        // below, so their order matters.
                                        string[] SCFields = { "BEARBEITER", "BEARB_NAME", "ERZEUGER", "ERZ_NAME", "INFO", "K_PFAD", "M_PFAD", "R_PFAD", "S_PFAD", "T_PFAD", "Z_PFAD", "FIRSTWRITE", "FIRSTTIME", "LASTWRITE", "LASTTIME" };
                                        // Builds a format template. With 15 fields it reads insert
                                        // into PROJEKTE (NAME,PARENT_ID,BEARBEITER,...,LASTTIME)
                                        // values ('{0}',{1},'{2}',...,'{16}'). PARENT_ID is the
                                        // only unquoted value.
                                        string S = "insert into PROJEKTE (NAME,PARENT_ID";
                                        foreach (string Field in SCFields)
                                        {
                                            S = S + "," + Field;
                                        }
                                        S += ") values ('{0}',{1}";
                                        for (int i = 0; i < SCFields.Length; i++)
                                        {
                                            S = S + ",'{" + (i + 2).ToString() + "}'";
                                        }
                                        S += ")";
                                        while (!(bool)SCMig.GetType().InvokeMember("EOF", BindingFlags.GetProperty, null, SCMig, null))
                                        {
                                            object[] Par = { "P_NAME" };
                                            string PName = (string)SCMig.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCMig, Par);
                                            Par[0] = "PARENT";
                                            string PGroupID = (string)SCMig.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCMig, Par);
                                            PGroupID = PGroupID.Trim();
                                            Par[0] = "P_NR";
                                            string ProjNr = SCMig.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCMig, Par).ToString();
                                            ProjNr = ProjNr.Trim();
                                            PName = PName.Trim();
                                            // A project whose name already exists is skipped and
                                            // gets no mapping, so its drawings later receive
                                            // project ID 0.
                                            if (!SCStd.ProjectExists(PName))
                                            {
                                                string[] PField = new string[SCFields.Length + 2];
                                                string PGroupId = "0";
                                                if (ProjGr.ContainsKey(PGroupID))
                                                {
                                                    ProjGr.TryGetValue(PGroupID, out PGroupId);
                                                    if (PGroupId == null)
                                                    {
                                                        PGroupId = "0";
                                                    }
                                                }
                                                PField[0] = PName.Replace("'", "''");
                                                PField[1] = PGroupId;
                                                for (int i = 0; i < SCFields.Length; i++)
                                                {
                                                    Par[0] = SCFields[i];
                                                    PField[i + 2] = ((string)SCMig.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCMig, Par)).Trim().Replace("'", "''");
                                                    if (PField[i + 2] == null)
                                                    {
                                                        PField[i + 2] = "";
                                                    }
                                                }
                                                // PField has 17 slots: name, group ID and the 15
                                                // fields. Slots 13 and 14 are FIRSTWRITE and
                                                // FIRSTTIME, and slots 15 and 16 are LASTWRITE and
                                                // LASTTIME. Each pair is merged by
                                                // SCStd.MakeDateTimeString, and the result is stored
                                                // in both slots of the pair.
                                                string DF = PField[PField.Length - 4];
                                                string TF = PField[PField.Length - 3];
                                                PField[PField.Length - 4] = SCStd.MakeDateTimeString(DF, TF);
                                                PField[PField.Length - 3] = PField[PField.Length - 4];
                                                DF = PField[PField.Length - 2];
                                                TF = PField[PField.Length - 1];
                                                PField[PField.Length - 2] = SCStd.MakeDateTimeString(DF, TF);
                                                PField[PField.Length - 1] = PField[PField.Length - 2];
                                                using (JALVOVO myHelper = new JALVOVO(SCStd.GetProjectDBDir() + "SCPROJEKTE.DB", "PROJEKTE"))
                                                {
                                                    myHelper.Execute(string.Format(S, PField));
                                                }
                                                // Maps the old P_NR to the new project's ID for the
                                                // drawing step; a repeated P_NR keeps its first
                                                // mapping.
                                                if (!Proj.ContainsKey(ProjNr))
                                                {
                                                    Proj.Add(ProjNr, SCStd.GetProjectID(PName).ToString());
                                                }
                                            }
                                            SCMig.GetType().InvokeMember("Skip", BindingFlags.InvokeMethod, null, SCMig, null);
                                        }
                                        SCMig.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, SCMig, null);
                                        SCMig = null;
                                        SCComDBServer = null;
                                    }
                                }
                                catch (Exception e)
                                {
                                    SCStd.WriteSCErrorLog(e, "Datenmigration - Fehler bei der Projektübernahme");
                                }
                            }
                            catch (Exception e)
                            {
                                SCStd.WriteSCErrorLog(e, "Datenmigration - Fehler bei der Initialisierung von " + t.ToString());
                            }
                        }
                        FileName = Path.Combine(DBKDir, "ZEICHN.DBF");
                        if (File.Exists(FileName) && File.Exists(Path.Combine(DBKDir, "ZEICHN.FPT")))
                        {
                            string t = SCStd.GetUserSettingAsString("COM", "DBSERVER");
                            try
                            {
                                object SCComDBServer = Microsoft.VisualBasic.Interaction.CreateObject(t);
                                try
                                {
                                    if (SCComDBServer != null)
                                    {
                                        object[] par = { FileName };
                                        object SCMig = SCComDBServer.GetType().InvokeMember("OpenDB", BindingFlags.InvokeMethod, null, SCComDBServer, par);
                                        par = null;
                                        // Five old fields fill INFO and the four date and time
                                        // columns. ZField has 7 slots, so Length - 4 is 3
                                        // (D_ERSTELL) and Length - 1 is 6 (T_BEARB), and the pairs
                                        // are merged as for projects.
                                        string[] SCFields = { "Z_INFO", "D_ERSTELL", "T_ERSTELL", "D_BEARB", "T_BEARB" };
                                        string S = "insert into ZEICHNUNGEN (Z_NAME,PROJEKT_ID,INFO,DATUM_ERSTELLT,UHRZEIT_ERSTELLT,DATUM_BEARBEITET,UHRZEIT_BEARBEITET";
                                        S += ") values ('{0}',{1}";
                                        for (int i = 0; i < SCFields.Length; i++)
                                        {
                                            S = S + ",'{" + (i + 2).ToString() + "}'";
                                        }
                                        S += ")";
                                        // Each drawing row is inserted without an existence check.
                                        // It gets the project ID mapped from P_NR, or 0 when its
                                        // project was not inserted in this run.
                                        while (!(bool)SCMig.GetType().InvokeMember("EOF", BindingFlags.GetProperty, null, SCMig, null))
                                        {
                                            object[] Par = { "Z_NAME" };
                                            string ZName = (string)SCMig.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCMig, Par);
                                            Par[0] = "P_NR";
                                            string PProjNr = (string)SCMig.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCMig, Par);
                                            PProjNr = PProjNr.Trim();
                                            ZName = ZName.Trim();
                                            string[] ZField = new string[SCFields.Length + 2];
                                            string ProjId = "0";
                                            if (Proj.ContainsKey(PProjNr))
                                            {
                                                Proj.TryGetValue(PProjNr, out ProjId);
                                                if (ProjId == null)
                                                {
                                                    ProjId = "0";
                                                }
                                            }
                                            ZField[0] = ZName.Replace("'", "''");
                                            ZField[1] = ProjId;
                                            for (int i = 0; i < SCFields.Length; i++)
                                            {
                                                Par[0] = SCFields[i];
                                                ZField[i + 2] = ((string)SCMig.GetType().InvokeMember("FieldGetEx", BindingFlags.InvokeMethod, null, SCMig, Par)).Trim().Replace("'", "''");
                                                if (ZField[i + 2] == null)
                                                {
                                                    ZField[i + 2] = "";
                                                }
                                            }
                                            string DF = ZField[ZField.Length - 4];
                                            string TF = ZField[ZField.Length - 3];
                                            ZField[ZField.Length - 4] = SCStd.MakeDateTimeString(DF, TF);
                                            ZField[ZField.Length - 3] = ZField[ZField.Length - 4];
                                            DF = ZField[ZField.Length - 2];
                                            TF = ZField[ZField.Length - 1];
                                            ZField[ZField.Length - 2] = SCStd.MakeDateTimeString(DF, TF);
                                            ZField[ZField.Length - 1] = ZField[ZField.Length - 2];
                                            using (JALVOVO myHelper = new JALVOVO(SCStd.GetProjectDBDir() + "SCPROJEKTE.DB", "ZEICHNUNGEN"))
                                            {
                                                myHelper.Execute(string.Format(S, ZField));
                                            }
                                            SCMig.GetType().InvokeMember("Skip", BindingFlags.InvokeMethod, null, SCMig, null);
                                        }
                                        SCMig.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, SCMig, null);
                                        SCMig = null;
                                        SCComDBServer = null;
                                    }
                                }
                                catch (Exception e)
                                {
                                    SCStd.WriteSCErrorLog(e, "Datenmigration - Fehler bei der Zeichnungsübernahme");
                                }
                            }
                            catch (Exception e)
                            {
                                SCStd.WriteSCErrorLog(e, "Datenmigration - Fehler bei der Initialisierung von " + t.ToString());
                            }
                        }
                        // Only this branch writes the PROJEKTE marker; the branch for versions
                        // above 17 writes none here.
                        SCStd.SetUserSetting("MIGRATIONINFO" + m_OldVersion, name, "migriert am " + DateTime.Now.ToShortDateString());
                    }
                }
                // File step for any node whose Tag holds a wildcard. For each chosen directory
                // pair, the top level of the source folder is searched with the Tag as the
                // pattern.
                if (tag.Length > 0 && tag.Contains("*"))
                {
                    foreach (KeyValuePair<string, string> kvp in m_CopyDirs)
                    {
                        string srcPath = kvp.Key;
                        string dstPath = kvp.Value;
                        // A missing source folder makes GetFiles throw. Nothing here catches it,
                        // so the worker stops and the exception reaches RunWorkerCompleted in its
                        // Error property.
                        string[] filesIn= Directory.GetFiles(srcPath,tag);
                        SetLabelText("Ich übernehme die Dateien mit der Endung " + tag);
                        foreach (string file in filesIn)
                        {
                            bool DC = true;
                            string destinationFile = Path.Combine(dstPath, Path.GetFileName(file));
                            if (File.Exists(destinationFile))
                            {
                                // Copy rule for an existing target. With overwrite off, nothing is
                                // copied. With overwrite on and "only older" off, the file is
                                // always replaced. With both on, it is replaced only if the source
                                // was written later. Example: source 10:00 and target 09:00
                                // copies; target 11:00 keeps the file. Files missing at the target
                                // are always copied.
                                DC = !(!checkBoxOverwriteExisting.Checked || checkBoxOnlyOlder.Checked) || (checkBoxOverwriteExisting.Checked && checkBoxOnlyOlder.Checked && File.GetLastWriteTime(file)> File.GetLastWriteTime(destinationFile));
                            }
                            if (DC)
                            {
                                File.Copy(file, destinationFile, true);
                            }
                        }
                    }
                    SCStd.SetUserSetting("MIGRATIONINFO" + m_OldVersion, name, "migriert am " + DateTime.Now.ToShortDateString());
                }
            }
            // Last status text, shown until the completion handler hides the label.
            SetLabelText("Datenmigration abgeschlossen");
        }
        private void listViewData_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ChkButtonOK();
        }
        /// <summary>
        /// CopyData runs on the worker thread, so label updates go through Invoke. Invoke runs the
        /// delegate on the UI thread and waits for it to finish.
        /// </summary>
        private void SetLabelText(string text)
        {
            labelInfo.Invoke(
                (MethodInvoker)delegate
                {
                    labelInfo.Text = text;
                });
        }
        /// <summary>
        /// Runs on the UI thread after CopyData ends, including when it ended with an exception;
        /// e.Error is not read here. Unchecking each processed node fires AfterCheck and so
        /// ChkButtonOK, which enables OK again only if another node is still checked. The tree is
        /// not rebuilt, so nodes keep their old Tags; only the hidden list view is refreshed.
        /// </summary>
        private void BwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            labelInfo.Hide();
            progressBarCopy.Hide();
            buttonCancel.Enabled = true;
            foreach (TreeNode n in m_CheckedNodes)
            {
                n.Checked = false;
            }
            MessageBox.Show("Ich habe die Datenmigration beendet.", "Datenmigration", MessageBoxButtons.OK, MessageBoxIcon.Information);
            BuildDataListViewItems();
        }
        /// <summary>
        /// Shows the hovered node's Tag as its tooltip: the "migriert am" text for migrated items,
        /// the ID for profile nodes, or the pattern for extension nodes.
        /// </summary>
        private void treeViewData_MouseMove(object sender, MouseEventArgs e)
        {
            // Find the node under the mouse.
            TreeNode tn = treeViewData.GetNodeAt(e.X, e.Y);
            if (tn != null)
            {
                if(tn.Tag != null)
                {
                    if (tn.Tag.ToString() != toolTip1.GetToolTip(treeViewData))
                    {
                        // Set the ToolTip text, if the text has changed.
                        toolTip1.SetToolTip(treeViewData, tn.Tag.ToString());
                    }
                }
                else
                {
                    toolTip1.SetToolTip(treeViewData, "");
                }
            }
            else
            {
                // The mouse is not over a node, so clear the ToolTip text.
                toolTip1.SetToolTip(treeViewData, "");
            }
        }
        private void treeViewData_AfterCheck(object sender, TreeViewEventArgs e)
        {
            ChkButtonOK();
        }
        /// <summary>
        /// Looks up the current user's PROJEKTVERZEICHNIS setting in the old SCUsers.db and returns
        /// the first row's value. It returns an empty string when the file or the row is missing.
        /// </summary>
        private string GetOldProjectDataDir(string OldDBKDir)
        {
            string oldProjectDir = string.Empty;
            string SCUsers = Path.Combine(OldDBKDir, "SCUsers.db");
            if (File.Exists(SCUsers))
            {
                using (JALVOVO myHelper = new JALVOVO(SCUsers, "SETTINGS"))
                {
                    using (DataTable dt = myHelper.GetDataTable("*", "CATEGORIE='PROJEKTE' AND NAME='PROJEKTVERZEICHNIS' AND USERNAME='"+ SCStd.UserInfo[1].Replace("'", "''") + "'"))
                    {
                        if (dt.Rows.Count > 0)
                        {
                            oldProjectDir = (string)dt.Rows[0]["VALUE"];
                        }
                    }
                }
            }
            return oldProjectDir;
        }
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            SCStd.SCHelp(this, "1016");
        }
        /// <summary>
        /// Disposes the designer container, which holds the tooltip, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: a one-column table with the data group on top, a fixed 23-pixel empty
        /// middle row and the directories group below. The list view sits narrow at the right and
        /// is hidden by the constructor, so the tree view with CheckBoxes on is the visible
        /// selector. The progress bar uses Marquee style and needs no values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(dlgMigrate));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.groupBoxData = new GroupBox();
            this.treeViewData = new TreeView();
            this.listViewData = new ListView();
            this.groupBoxDirectories = new GroupBox();
            this.dataGridViewDirectories = new DataGridView();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.checkBoxOverwriteExisting = new CheckBox();
            this.checkBoxOnlyOlder = new CheckBox();
            this.progressBarCopy = new ProgressBar();
            this.labelInfo = new Label();
            this.toolTip1 = new ToolTip(this.components);
            this.buttonHelp = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxData.SuspendLayout();
            this.groupBoxDirectories.SuspendLayout();
            ((ISupportInitialize)this.dataGridViewDirectories).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.groupBoxData, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxDirectories, 0, 2);
            this.tableLayoutPanel1.Location = new Point(18, 18);
            this.tableLayoutPanel1.Margin = new Padding(4, 5, 4, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new Size(1076, 555);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // groupBoxData
            // 
            this.groupBoxData.Controls.Add(this.treeViewData);
            this.groupBoxData.Controls.Add(this.listViewData);
            this.groupBoxData.Dock = DockStyle.Fill;
            this.groupBoxData.Location = new Point(4, 5);
            this.groupBoxData.Margin = new Padding(4, 5, 4, 5);
            this.groupBoxData.Name = "groupBoxData";
            this.groupBoxData.Padding = new Padding(4, 5, 4, 5);
            this.groupBoxData.Size = new Size(1068, 256);
            this.groupBoxData.TabIndex = 0;
            this.groupBoxData.TabStop = false;
            this.groupBoxData.Text = "Daten für Übernahme";
            // 
            // treeViewData
            // 
            this.treeViewData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.treeViewData.CheckBoxes = true;
            this.treeViewData.FullRowSelect = true;
            this.treeViewData.HideSelection = false;
            this.treeViewData.Location = new Point(9, 29);
            this.treeViewData.Margin = new Padding(4, 5, 4, 5);
            this.treeViewData.Name = "treeViewData";
            this.treeViewData.Size = new Size(1048, 211);
            this.treeViewData.TabIndex = 1;
            this.treeViewData.AfterCheck += new TreeViewEventHandler(this.treeViewData_AfterCheck);
            this.treeViewData.MouseMove += new MouseEventHandler(this.treeViewData_MouseMove);
            // 
            // listViewData
            // 
            this.listViewData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.listViewData.CheckBoxes = true;
            this.listViewData.FullRowSelect = true;
            this.listViewData.GridLines = true;
            this.listViewData.HideSelection = false;
            this.listViewData.Location = new Point(989, 29);
            this.listViewData.Margin = new Padding(4, 5, 4, 5);
            this.listViewData.MultiSelect = false;
            this.listViewData.Name = "listViewData";
            this.listViewData.Size = new Size(68, 211);
            this.listViewData.TabIndex = 0;
            this.listViewData.UseCompatibleStateImageBehavior = false;
            this.listViewData.View = View.Details;
            this.listViewData.ItemChecked += new ItemCheckedEventHandler(this.listViewData_ItemChecked);
            // 
            // groupBoxDirectories
            // 
            this.groupBoxDirectories.Controls.Add(this.dataGridViewDirectories);
            this.groupBoxDirectories.Dock = DockStyle.Fill;
            this.groupBoxDirectories.Location = new Point(4, 294);
            this.groupBoxDirectories.Margin = new Padding(4, 5, 4, 5);
            this.groupBoxDirectories.Name = "groupBoxDirectories";
            this.groupBoxDirectories.Padding = new Padding(4, 5, 4, 5);
            this.groupBoxDirectories.Size = new Size(1068, 256);
            this.groupBoxDirectories.TabIndex = 1;
            this.groupBoxDirectories.TabStop = false;
            this.groupBoxDirectories.Text = "Verzeichnisse für Dateien";
            // 
            // dataGridViewDirectories
            // 
            this.dataGridViewDirectories.AllowUserToAddRows = false;
            this.dataGridViewDirectories.AllowUserToDeleteRows = false;
            this.dataGridViewDirectories.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewDirectories.BackgroundColor = SystemColors.Window;
            this.dataGridViewDirectories.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewDirectories.GridColor = SystemColors.Window;
            this.dataGridViewDirectories.Location = new Point(9, 29);
            this.dataGridViewDirectories.Margin = new Padding(4, 5, 4, 5);
            this.dataGridViewDirectories.Name = "dataGridViewDirectories";
            this.dataGridViewDirectories.RowHeadersWidth = 62;
            this.dataGridViewDirectories.ShowEditingIcon = false;
            this.dataGridViewDirectories.Size = new Size(1050, 217);
            this.dataGridViewDirectories.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(952, 669);
            this.buttonCancel.Margin = new Padding(4, 5, 4, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(141, 40);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new Point(786, 669);
            this.buttonOK.Margin = new Padding(4, 5, 4, 5);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(141, 40);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // checkBoxOverwriteExisting
            // 
            this.checkBoxOverwriteExisting.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxOverwriteExisting.AutoSize = true;
            this.checkBoxOverwriteExisting.Location = new Point(18, 602);
            this.checkBoxOverwriteExisting.Margin = new Padding(4, 5, 4, 5);
            this.checkBoxOverwriteExisting.Name = "checkBoxOverwriteExisting";
            this.checkBoxOverwriteExisting.Size = new Size(284, 24);
            this.checkBoxOverwriteExisting.TabIndex = 1;
            this.checkBoxOverwriteExisting.Text = "vorhandene Dateien überschreiben";
            this.checkBoxOverwriteExisting.UseVisualStyleBackColor = true;
            this.checkBoxOverwriteExisting.CheckedChanged += new EventHandler(this.checkBoxOverwriteExisting_CheckedChanged);
            // 
            // checkBoxOnlyOlder
            // 
            this.checkBoxOnlyOlder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxOnlyOlder.AutoSize = true;
            this.checkBoxOnlyOlder.Location = new Point(52, 637);
            this.checkBoxOnlyOlder.Margin = new Padding(4, 5, 4, 5);
            this.checkBoxOnlyOlder.Name = "checkBoxOnlyOlder";
            this.checkBoxOnlyOlder.Size = new Size(267, 24);
            this.checkBoxOnlyOlder.TabIndex = 2;
            this.checkBoxOnlyOlder.Text = "nur ältere Dateien überschreiben";
            this.checkBoxOnlyOlder.UseVisualStyleBackColor = true;
            // 
            // progressBarCopy
            // 
            this.progressBarCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.progressBarCopy.Location = new Point(786, 600);
            this.progressBarCopy.Margin = new Padding(4, 5, 4, 5);
            this.progressBarCopy.Name = "progressBarCopy";
            this.progressBarCopy.Size = new Size(308, 35);
            this.progressBarCopy.Style = ProgressBarStyle.Marquee;
            this.progressBarCopy.TabIndex = 4;
            // 
            // labelInfo
            // 
            this.labelInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.labelInfo.Location = new Point(484, 606);
            this.labelInfo.Margin = new Padding(4, 0, 4, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(274, 95);
            this.labelInfo.TabIndex = 3;
            this.labelInfo.Text = "Info";
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonHelp.Location = new Point(18, 669);
            this.buttonHelp.Margin = new Padding(4, 5, 4, 5);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new Size(141, 40);
            this.buttonHelp.TabIndex = 7;
            this.buttonHelp.Text = "&Hilfe";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            // 
            // dlgMigrate
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1134, 720);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.progressBarCopy);
            this.Controls.Add(this.checkBoxOnlyOlder);
            this.Controls.Add(this.checkBoxOverwriteExisting);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "dlgMigrate";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Datenmigration";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBoxData.ResumeLayout(false);
            this.groupBoxDirectories.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridViewDirectories).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
