/*
 * Edits area balance schemes stored in two tables of SCObjects.db. BILANZEN holds one row per
 * scheme name, and BILANZDEFINITION holds each scheme's tree of a sum row, groups (ART 0) and
 * areas (ART 1), linked by PARENT_ID. Picking a scheme sets m_CurrentBalanceID, which scopes every
 * definition query, and rebuilds the tree from the database. Picking an object profile fills the
 * list with that profile's area objects whose codes are not yet in m_UsedCodes. Areas move into
 * the tree by drag and drop or double-click, and context menu actions add or delete groups or send
 * areas back to the list. Schemes can be created, copied, deleted, exported to or imported from a
 * zipped XML file; copy and import remap PARENT_ID to new row IDs by matching CODE_NR and NAME.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using SelveDor;

namespace SCDialogs
{
    public class dlgBalanceDefintion : Form
    {
        /// <summary>
        /// Values match the ART column of BILANZDEFINITION. A row of type n is shown with image n +
        /// 1, so a node with ImageIndex 2 is an area and 1 is a group, while the sum node uses
        /// image 0.
        /// </summary>
        enum Nodetyp : int
        {
            Gruppe = 0,
            Flaeche = 1
        }

        /// <summary>
        /// Accessor for the BILANZEN table, one row per scheme with NAME and ID. It and
        /// m_dbBalanceDef are opened by the constructor and disposed when OK closes the dialog.
        /// </summary>
        JALVOVO m_dbBalances;
        /// <summary>
        /// Accessor for the definition rows of all schemes; each query narrows it with BILANZ_ID.
        /// </summary>
        JALVOVO m_dbBalanceDef;
        /// <summary>
        /// ID of the scheme chosen in comboBoxBalances. It scopes every read, insert and delete of
        /// definition rows, so it must be set before the tree is built.
        /// </summary>
        int m_CurrentBalanceID;
        /// <summary>
        /// UNIQUEID of the chosen object profile, written into each area row that CreateNewTreeNode
        /// inserts.
        /// </summary>
        string m_CurUniqueID;
        /// <summary>
        /// CODE_NR values of the current tree, each followed by '|', e.g. "A1|B7|". InitAreaList
        /// leaves out list items whose code with its '|' occurs in it.
        /// </summary>
        string m_UsedCodes;
        /// <summary>
        /// Progress bar of the calling window, made visible and advanced only while an import
        /// writes rows.
        /// </summary>
        ToolStripProgressBar m_ManagerProgressbar;

        private Button buttonOK;
        private GroupBox groupBoxSchemata;
        private ComboBox comboBoxBalances;
        private TreeView treeViewBalance;
        private GroupBox groupBoxProfile;
        private ListView listViewObjectProfile;
        private ComboBox comboBoxObjectProfile;
        private Button buttonNew;
        private ToolTip toolTip1;
        private Button buttonImport;
        private Button buttonExport;
        private Button buttonDelete;
        private Button buttonCopy;
        private ContextMenuStrip contextMenuStripBalance;
        private ToolStripMenuItem neueGruppeToolStripMenuItem;
        private ToolStripMenuItem gruppeLöschenToolStripMenuItem;
        private ToolStripMenuItem flächeLöschenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private Button buttonHelp;
        private IContainer components = null;

        /// <summary>
        /// The order of the init calls below matters, because filling a combo raises its selection
        /// event, which reads the state set before it.
        /// </summary>
        public dlgBalanceDefintion(ToolStripProgressBar ManagerProgress)
        {
            InitializeComponent();
            // Set before any tree build, which refills it, and before the profile list, which
            // searches it.
            m_UsedCodes = string.Empty;
            m_ManagerProgressbar = ManagerProgress;
            // The table accessors must exist before the sample check, which may run an import, and
            // before the scheme list is read.
            OpenDBBalance();
            CheckBorchard();
            // Image lists are in place before the first tree build, which assigns image indexes to
            // its nodes.
            InitTreeView();
            InitListViewObjects();
            // Filling the scheme list selects an entry, and its change event sets
            // m_CurrentBalanceID and builds the tree and m_UsedCodes. The profile list, filled
            // after it, then shows only codes not yet used.
            InitComboBalance();
            InitComboProfiles();

            ChkButtons();
        }


        /// <summary>
        /// Datenbank öffnen
        /// </summary>
        private void OpenDBBalance()
        {
            // Both accessors work on the same database file in the directory returned by
            // GetDBKDir.
            m_dbBalances = new JALVOVO(SCStandard.SCStd.GetDBKDir() + "SCObjects.db", "BILANZEN");
            m_dbBalanceDef = new JALVOVO(SCStandard.SCStd.GetDBKDir() + "SCObjects.db", "BILANZDEFINITION");

        }

        /// <summary>
        /// Hochkommas für SQL verdoppeln
        /// </summary>
        private static string SqlText(string Value)
        {
            // Doubles apostrophes so a value can sit inside a single-quoted SQL literal, e.g.
            // Rain's becomes Rain''s. Null gives an empty string.
            return Value == null ? string.Empty : Value.Replace("'", "''");
        }

        #region TreeView
        private void InitTreeView()
        {
            // Drag & Drop
            treeViewBalance.AllowDrop = true;
            treeViewBalance.DragEnter += new DragEventHandler(treeViewBalance_DragEnter);
            treeViewBalance.DragDrop += new DragEventHandler(treeViewBalance_DragDrop);

            // Images are added in the order sum, group, area, giving indexes 0, 1 and 2, which
            // BuildTreeViewItems derives from ART + 1.
            ImageList imageList = new ImageList() { ImageSize = new System.Drawing.Size(16, 16) };
            imageList.Images.Add(SCManagerResources.Properties.Resources.flaechenbilanz_16x16);

            imageList.Images.Add(SCManagerResources.Properties.Resources.flaechen_16x16);
            imageList.Images.Add(SCManagerResources.Properties.Resources.flaeche_16x16);

            treeViewBalance.ImageList = imageList;

        }
        #endregion
        #region allgemeine Ereignisse
        /// <summary>
        /// Schliessen des Dialogfensters
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Both accessors are released before closing and set to null, so a repeated click does
            // not dispose them again.
            if (m_dbBalances != null)
            {
                m_dbBalances.Dispose();
                m_dbBalances = null;
            }
            if (m_dbBalanceDef != null)
            {
                m_dbBalanceDef.Dispose();
                m_dbBalanceDef = null;
            }

            Close();
        }
        #endregion

        #region ListView
        private void InitListViewObjects()
        {
            // Drag & Drop
            listViewObjectProfile.MouseDown += new MouseEventHandler(listViewObjectProfile_MouseDown);
            listViewObjectProfile.DragOver += new DragEventHandler(listViewObjectProfile_DragOver);

            // Images
            ImageList imageList = new ImageList() { ImageSize = new System.Drawing.Size(16, 16) };
            // One image at index 0, used by every item that CreateListViewItem adds.
            imageList.Images.Add(SCManagerResources.Properties.Resources.flaeche_16x16);

            listViewObjectProfile.LargeImageList = imageList;
            listViewObjectProfile.SmallImageList = imageList;

            // Listenköpf

            // Segment 1
            ColumnHeader ch = new ColumnHeader() { Text = "Schlüssel" };
            // Column 0 holds CODE_NR and column 1 the type text, which CreateNewTreeNode reads as
            // SubItems[1].
            listViewObjectProfile.Columns.Add(ch);

            // Segment 2
            ch = new ColumnHeader() { Text = "Bezeichnung" };
            listViewObjectProfile.Columns.Add(ch);

        }

        /// <summary>
        /// Start des Drag & Drop
        /// </summary>
        private void listViewObjectProfile_MouseDown(object sender, MouseEventArgs e)
        {
            // Starts a move drag carrying the selected item. The tree's drop handler reads it back
            // by its ListViewItem type.
            if (listViewObjectProfile.SelectedItems.Count > 0)
            {
                listViewObjectProfile.DoDragDrop(listViewObjectProfile.SelectedItems[0], DragDropEffects.Move);
            }
        }

        private void listViewObjectProfile_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void treeViewBalance_DragEnter(object sender,
           DragEventArgs e)
        {
            // A drop target must set an effect other than None, or DragDrop is not raised for the
            // tree.
            e.Effect = DragDropEffects.Move;
        }
        // Dragging...
        private void treeViewBalance_DragDrop(object sender,
           DragEventArgs e)
        {
            // Retrieve the client coordinates of the drop location.
            Point targetPoint = treeViewBalance.PointToClient(new Point(e.X, e.Y));

            // Retrieve the node at the drop location.
            TreeNode targetNode = treeViewBalance.GetNodeAt(targetPoint);
            // A drop on empty space goes to the root, the sum node.
            if (targetNode == null)
            {
                targetNode = treeViewBalance.Nodes[0];
            }

            // An area holds no children, so a drop on an area goes to the group or sum node above
            // it. The target is then selected because CreateNewTreeNode takes its parent from the
            // selection.
            if (targetNode.ImageIndex == (int)Nodetyp.Flaeche + 1)
            {
                targetNode = targetNode.Parent;
            }

            // Select the target node.
            treeViewBalance.SelectedNode = targetNode;

            // Retrieve the node that was dragged.
            ListViewItem newItem = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
            // Data of another type, such as files dragged in from outside, yields null and is
            // ignored.
            if (newItem == null)
            {
                return;
            }

            // After the node and its row are created, the item leaves the list so it cannot be
            // placed twice.
            CreateNewTreeNode(newItem);

            listViewObjectProfile.Items.Remove(newItem);

        }

        #endregion

        /// <summary>
        /// Profile in Combobox eintragen
        /// </summary>
        private void InitComboProfiles()
        {
            try
            {
                // The saved setting holds the UNIQUEID of the last profile, not its name.
                string CurProfile = SCStandard.SCStd.GetUserSettingAsString("FLAECHENBILANZ", "AKTUELLESPROFIL");
                using (JALVOVO objProfile = new JALVOVO(SCStandard.SCStd.GetDBKDir() + "SCObjects.db", "PROFILE"))
                {
                    using (DataSet ds = objProfile.GetData("PNAME,UNIQUEID", "", "PNAME"))
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // Profile auflisten
                            comboBoxObjectProfile.Items.Clear();

                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                HPComboboxItem obj = new HPComboboxItem()
                                {
                                    Text = (string)dr["PNAME"],
                                    Value = (string)dr["UNIQUEID"]
                                };

                                comboBoxObjectProfile.Items.Add(obj);
                                // Selecting the saved profile through Text raises
                                // SelectedIndexChanged, which fills the area list. When no profile
                                // matches, the list stays empty until the user picks one.
                                if (CurProfile.Length > 0 && CurProfile == (string)obj.Value)
                                {
                                    comboBoxObjectProfile.Text = obj.Text;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SCStandard.SCStd.WriteSCErrorLog(exc, "Fehler beim Einlesen der Bilanzliste");
            }

        }

        /// <summary>
        /// Bilanzen in Combobox eintragen
        /// </summary>
        private void InitComboBalance()
        {
            try
            {
                // Schemes are listed by name, and each item's Value is the numeric ID.
                using (DataSet ds = m_dbBalances.GetData("NAME,ID", "", "NAME"))
                {
                    // Cleared also when no scheme is left, so a deleted last one is not shown.
                    comboBoxBalances.Items.Clear();
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Bilanzen auflisten
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            HPComboboxItem obj = new HPComboboxItem()
                            {
                                Text = (string)dr["NAME"],
                                Value = Convert.ToInt32(dr["ID"])
                            };

                            comboBoxBalances.Items.Add(obj);
                        }
                    }
                }
                // aktuelles
                string CurBalance = SCStandard.SCStd.GetUserSettingAsString("FLAECHENBILANZ", "AKTUELLEBILANZ");
                // The saved setting is the scheme name. In this DropDownList combo, setting Text
                // selects the matching item and raises SelectedIndexChanged.
                if (CurBalance.Length > 0)
                {
                    comboBoxBalances.Text = CurBalance;
                }
                // Falls back to the first scheme when no name was saved or none matched. With an
                // empty list this assignment raises an exception, which the catch logs.
                if (comboBoxBalances.Text.Length == 0)
                {
                    comboBoxBalances.SelectedIndex = 0;
                }
            }
            catch (Exception exc)
            {
                SCStandard.SCStd.WriteSCErrorLog(exc, "Fehler beim Einlesen der Bilanzliste");
            }
        }

        /// <summary>
        /// Neues Profil gewählt
        /// </summary>
        private void comboBoxObjectProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // InitAreaList reads the profile from the combo itself, so it does not depend on
            // m_CurUniqueID being set first.
            InitAreaList();
            HPComboboxItem CurProfile = (HPComboboxItem)comboBoxObjectProfile.SelectedItem;
            m_CurUniqueID = (string)CurProfile.Value;
            SCStandard.SCStd.SetUserSetting("FLAECHENBILANZ", "AKTUELLESPROFIL", (string)CurProfile.Value);
        }

        /// <summary>
        /// Objekte zum aktuellen Profil eintragen
        /// </summary>
        private void InitAreaList()
        {
            try
            {
                listViewObjectProfile.Items.Clear();
                string CurProfile = comboBoxObjectProfile.Text;
                // With no profile selected, the list stays empty.
                if (CurProfile.Length > 0)
                {
                    using (JALVOVO dbObjekte = new JALVOVO(SCStandard.SCStd.GetDBKDir() + "SCObjects.DB", "OBJEKTE"))
                    {
                        // Only objects of the selected profile flagged FLAECHE=1 are listed,
                        // ordered by CODE_NR.
                        using (DataSet ds = dbObjekte.GetData("CODE_NR,TYPUS", "UNIQUEID='" + SqlText(((HPComboboxItem)comboBoxObjectProfile.SelectedItem).Value?.ToString()) + "' AND FLAECHE=1", "CODE_NR"))
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in ds.Tables[0].Rows)
                                {
                                    // Codes already placed in the current scheme's tree are left
                                    // out.
                                    if (!m_UsedCodes.Contains((string)dr["CODE_NR"] + "|"))
                                        CreateListViewItem((string)dr["CODE_NR"], (string)dr["TYPUS"]);
                                }
                                listViewObjectProfile.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                                listViewObjectProfile.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SCStandard.SCStd.WriteSCErrorLog(exc, "Fehler beim Aufbau der Flächenliste");
            }

        }

        private void CreateListViewItem(string CodeNr, string Typus)
        {
            // Builds a row with the code as text, the type as subitem and the area image. It is
            // used when filling the list and when an area is removed from the tree.
            ListViewItem item = new ListViewItem() { Text = CodeNr };
            item.SubItems.Add(Typus);
            item.ImageIndex = 0;
            listViewObjectProfile.Items.Add(item);

        }
        #region Bilanz Handling
        /// <summary>
        /// Neues Flächenbilanzschema erstellen
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            // An empty name, from cancelling or from blank input, ends without changes. A name
            // already in BILANZEN is refused too.
            string NewName = GetNewSchemaName();
            if (NewName.Length > 0)
            {
                if (!m_dbBalances.Exists("NAME", NewName))
                {
                    comboBoxBalances.Text = NewName;
                    // The sum name becomes the root row of the new scheme, and an empty sum name
                    // stores nothing.
                    dlgInput dlg1 = new dlgInput("Flächenbilanzsumme", "Bitte geben Sie die Bezeichnung für die Bilanzsumme ein");
                    dlg1.ShowDialog();
                    string SumName = dlg1.Input;
                    if (SumName.Length > 0)
                    {
                        // The new ID is read back by name, which relies on the uniqueness checked
                        // above.
                        m_dbBalances.Execute("INSERT INTO BILANZEN (NAME) values('" + SqlText(NewName) + "')");
                        int NewID = Convert.ToInt32(m_dbBalances.GetValue("ID", "NAME='" + SqlText(NewName) + "'").ToString());
                        // The root row has ART 0, PARENT_ID 0 and POSITION 0. BuildTreeViewItems
                        // takes it as the first row because it sorts by PARENT_ID.
                        m_dbBalanceDef.Execute("INSERT INTO BILANZDEFINITION (ART,BILANZ_ID,PARENT_ID,POSITION,NAME) values(0," +
                            NewID.ToString() + ",0,0,'" + SqlText(SumName) + "')");

                        // Reloading the list and then selecting the new name raises the selection
                        // change, which loads the new scheme's tree.
                        InitComboBalance();
                        comboBoxBalances.Text = NewName;

                    }
                }
            }

        }

        private void comboBoxBalances_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The saved setting and m_CurrentBalanceID change only for an item with a name. The
            // tree is rebuilt before the area list so the list sees the new m_UsedCodes.
            ChkButtons();
            HPComboboxItem item = (HPComboboxItem)comboBoxBalances.SelectedItem;
            if (item.Text.Length > 0)
            {
                SCStandard.SCStd.SetUserSetting("FLAECHENBILANZ", "AKTUELLEBILANZ", item.Text);
                m_CurrentBalanceID = Convert.ToInt32(item.Value.ToString());
            }
            BuildTreeViewItems();
            InitAreaList();
        }

        /// <summary>
        /// TreeView aufbauen
        /// </summary>
        private void BuildTreeViewItems()
        {
            try
            {
                HPComboboxItem item = (HPComboboxItem)comboBoxBalances.SelectedItem;
                if (item != null)
                {
                    // Ordered by PARENT_ID and POSITION, so the sum row with PARENT_ID 0 comes
                    // first and siblings keep their stored order.
                    using (DataSet ds = m_dbBalanceDef.GetData("*", "BILANZ_ID=" + m_CurrentBalanceID.ToString(), "PARENT_ID,POSITION"))
                    {
                        // With no rows, the previous tree and m_UsedCodes stay as they were.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            treeViewBalance.Nodes.Clear();
                            m_UsedCodes = string.Empty;
                            bool FirstRow = true;
                            List<TreeNode> Parents = new List<TreeNode>();
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                // The first row becomes the bold root. Its trailing spaces widen
                                // the label, since TreeView measures labels in the control's font
                                // and would otherwise cut off the bold text.
                                if (FirstRow)
                                {
                                    // Bilanzsumme
                                    TreeNode SumNode = new TreeNode((string)dr["NAME"] + "          ")
                                    {
                                        NodeFont = new Font(treeViewBalance.Font, FontStyle.Bold),
                                        Name = dr["ID"].ToString(),
                                        Tag = (string)dr["CODE_NR"],
                                        ImageIndex = (int)Nodetyp.Gruppe
                                    };
                                    treeViewBalance.Nodes.Add(SumNode);
                                    FirstRow = false;
                                }
                                else
                                {
                                    // Each other row gets the text "CODE NAME" (only NAME when the
                                    // code is empty), Tag = CODE_NR, Name = row ID and image ART +
                                    // 1. Because Name holds the ID, Nodes.Find locates a parent by
                                    // its ID.
                                    TreeNode node = new TreeNode();
                                    string Text = (string)dr["CODE_NR"];
                                    if (Text.Length > 0)
                                    {
                                        Text += " ";
                                    }

                                    Text += (string)dr["NAME"];
                                    node.Text = Text;
                                    node.Tag = (string)dr["CODE_NR"];
                                    m_UsedCodes += (string)dr["CODE_NR"] + "|";
                                    node.Name = dr["ID"].ToString();
                                    node.ImageIndex = node.SelectedImageIndex = Convert.ToInt32(dr["ART"].ToString()) + 1;

                                    // A parent may not be in the tree yet. For example, when group
                                    // ID 3 has PARENT_ID 7, its row sorts after its own children,
                                    // so a child waits in Parents with Tag "code|3".
                                    TreeNode[] ParentNode = treeViewBalance.Nodes.Find(dr["PARENT_ID"].ToString(), true);
                                    if (ParentNode.Length == 0)
                                    {
                                        node.Tag += "|" + dr["PARENT_ID"].ToString();
                                        Parents.Add(node);
                                    }
                                    else
                                    {
                                        TreeNode parent = ParentNode[0];
                                        parent.Nodes.Add(node);
                                    }
                                }
                            }
                            // übergeordnete Knoten
                            int counter = 0;
                            // Passes repeat until one attaches no pending node. Each pass looks up
                            // the parent ID after the '|', and when that node exists it restores
                            // the plain code in Tag and moves the pending node under it.
                            while (counter != Parents.Count)
                            {
                                counter = Parents.Count;
                                for (int i = 0; i < Parents.Count; i++)
                                {
                                    TreeNode cur = Parents[i];
                                    string CurParent = ((string)cur.Tag).Split(new char[] { '|' })[1];
                                    TreeNode[] par = treeViewBalance.Nodes.Find(CurParent, true);
                                    if (par.Length != 0)
                                    {
                                        TreeNode parent = par[0];
                                        cur.Tag = ((string)cur.Tag).Split(new char[] { '|' })[0];
                                        parent.Nodes.Add(cur);
                                        Parents.Remove(cur);
                                    }
                                }
                            }
                            // Nodes whose parent never appears, such as children of a deleted
                            // group, are placed under the root with their plain code restored.
                            foreach (TreeNode cur in Parents)
                            {
                                cur.Tag = ((string)cur.Tag).Split(new char[] { '|' })[0];
                                treeViewBalance.Nodes[0].Nodes.Add(cur);
                            }
                        }

                        // "Bilanz" aufklappen
                        treeViewBalance.Nodes[0].Expand();
                    }
                }
            }
            catch (Exception exc)
            {
                SCStandard.SCStd.WriteSCErrorLog(exc, "Fehler beim Aufbau des Flächenbilanzschemas");
            }

        }


        private void ChkButtons()
        {
            // Copy, delete and export act on the shown scheme, so they are enabled only when a
            // scheme name is shown.
            buttonCopy.Enabled = comboBoxBalances.Text.Length > 0;
            buttonDelete.Enabled = comboBoxBalances.Text.Length > 0;
            buttonExport.Enabled = comboBoxBalances.Text.Length > 0;
        }

        /// <summary>
        /// Neue Gruppe anfügen
        /// </summary>
        private void neueGruppeToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // The new group goes under the selected node. The menu item is enabled only when that
            // node's Tag is empty.
            dlgInput dlgGruppe = new dlgInput("Gruppe erstellen", "Bitte geben Sie den Name der neuen Gruppe ein");
            dlgGruppe.ShowDialog();
            if (dlgGruppe.DialogResult == DialogResult.OK)
            {
                string Name = dlgGruppe.Input;
                if (Name.Length > 0)
                {
                    // The name check covers NAME across the whole table, not just this scheme, and
                    // a name already taken adds nothing.
                    if (!m_dbBalanceDef.Exists("NAME", Name))
                    {
                        string ParentID = treeViewBalance.SelectedNode.Name;
                        // Placed after the selected node's last child, one above the highest
                        // existing position.
                        string Position = (GetMaxPosition(ParentID) + 1).ToString();
                        m_dbBalanceDef.Execute("INSERT INTO BILANZDEFINITION (ART,BILANZ_ID,PARENT_ID,POSITION,NAME) values(" +
                            "0," + m_CurrentBalanceID.ToString() + "," + ParentID + "," + Position + ", '" + SqlText(Name) + "')");
                        // After the rebuild, the new row is found by scheme and name, which the
                        // check above keeps unique, and its node is selected and scrolled into
                        // view.
                        BuildTreeViewItems();

                        string ID = m_dbBalanceDef.GetValue("ID", "BILANZ_ID=" + m_CurrentBalanceID.ToString() + " AND NAME='" + SqlText(Name) + "'").ToString();
                        TreeNode[] FoundNodes = treeViewBalance.Nodes.Find(ID, true);
                        if (FoundNodes.Length != 0)
                        {
                            treeViewBalance.SelectedNode = FoundNodes[0];
                            treeViewBalance.SelectedNode.EnsureVisible();
                        }

                    }
                }
            }
        }

        private void treeViewBalance_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ChkContextMenu();
        }

        private void ChkContextMenu()
        {
            if (treeViewBalance.SelectedNode != null)
            {
                // Tag holds the node's CODE_NR. An empty code marks a group or sum node and
                // enables the group actions, and any other value enables removing an area.
                contextMenuStripBalance.Items["neueGruppeToolStripMenuItem"].Enabled = (string)treeViewBalance.SelectedNode.Tag == "";
                contextMenuStripBalance.Items["gruppeLöschenToolStripMenuItem"].Enabled = (string)treeViewBalance.SelectedNode.Tag == "";
                contextMenuStripBalance.Items["flächeLöschenToolStripMenuItem"].Enabled = (string)treeViewBalance.SelectedNode.Tag != "";
            }
        }

        /// <summary>
        /// Aktuell maximale Positionsnummer ermitteln
        /// </summary>
        /// <param name="ParentID"></param>
        /// <returns></returns>
        private int GetMaxPosition(string ParentID)
        {
            try
            {
                // Returns the highest POSITION among the children of ParentID in this scheme. If
                // the lookup or the int conversion fails, the error is logged and 0 is returned,
                // so the new child gets position 1.
                return Convert.ToInt32(m_dbBalanceDef.GetValue("MAX(POSITION)", "BILANZ_ID=" + m_CurrentBalanceID.ToString() + " AND PARENT_ID=" + ParentID).ToString());
            }
            catch (Exception exc)
            {
                SCStandard.SCStd.WriteSCErrorLog(exc, "Flächenbilanzschemadefinition: Fehler bei Ermittlung der Position");
            }

            return 0;
        }

        private void listViewObjectProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void listViewObjectProfile_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click adds the selected item to the tree only when a tree node is selected.
            if (listViewObjectProfile.SelectedItems.Count > 0 && treeViewBalance.SelectedNode != null)
            {
                // neuen Knoten erzeugen
                CreateNewTreeNode(listViewObjectProfile.SelectedItems[0]);

                // Listenelement löschen
                listViewObjectProfile.Items.Remove(listViewObjectProfile.SelectedItems[0]);

            }
        }

        /// <summary>
        /// neuen Flächenknoten anfügen
        /// </summary>
        /// <param name="NewItem"></param>
        private void CreateNewTreeNode(ListViewItem NewItem)
        {
            // neuen Baumknoten erstellen
            TreeNode ParentNode;
            // The parent is the selected node, or that node's parent when an area is selected, or
            // the root when nothing is selected. Selecting an area therefore makes the new area
            // its sibling.
            if (treeViewBalance.SelectedNode != null)
            {
                ParentNode = treeViewBalance.SelectedNode;
                if (treeViewBalance.SelectedNode.ImageIndex == (int)Nodetyp.Flaeche + 1)
                {
                    ParentNode = treeViewBalance.SelectedNode.Parent;
                }
            }
            else
            {
                ParentNode = treeViewBalance.Nodes[0];
            }

            // Image 2 is the area image. The node gets no Name or Tag here, so Nodes.Find cannot
            // find it by ID until the tree is rebuilt.
            TreeNode NewNode = new TreeNode()
            {
                Text = NewItem.Text + " " + NewItem.SubItems[1].Text,
                ImageIndex = 2,
                SelectedImageIndex = 2
            };
            ParentNode.Nodes.Add(NewNode);
            NewNode.EnsureVisible();

            // in DB schreiben
            string ParentID = ParentNode.Name;
            // The ART 1 row stores the list item's code and type text as CODE_NR and NAME,
            // together with the current profile's UNIQUEID.
            string Position = (GetMaxPosition(ParentID) + 1).ToString();
            m_dbBalanceDef.Execute("INSERT INTO BILANZDEFINITION (ART,BILANZ_ID,PARENT_ID,POSITION,UNIQUEID,CODE_NR,NAME) values(" +
                ((int)Nodetyp.Flaeche).ToString() + "," + m_CurrentBalanceID.ToString() + "," + ParentID + "," + Position + ", '" +
                SqlText(m_CurUniqueID) + "','" + SqlText(NewItem.Text) + "','" + SqlText(NewItem.SubItems[1].Text) + "')");

        }

        /// <summary>
        /// Fläche löschen
        /// </summary>
        private void flächeLöschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts only on area nodes. Their text "CODE TYPE" is split at the first space, e.g.
            // "A12 Wiese" gives the code "A12" and the type "Wiese".
            if (treeViewBalance.SelectedNode != null && treeViewBalance.SelectedNode.ImageIndex == (int)Nodetyp.Flaeche + 1)
            {
                TreeNode Selected = treeViewBalance.SelectedNode;
                int i = Selected.Text.IndexOf(" ");
                string CodeNr = Selected.Text.Substring(0, i);
                string Typus = Selected.Text.Substring(i + 1);

                // The parent is selected before the node is removed, so the selection stays on a
                // node that remains in the tree.
                treeViewBalance.SelectedNode = treeViewBalance.SelectedNode.Parent;
                Selected.Remove();
                // The row goes too, so the area does not come back when the tree is rebuilt.
                using (var con = new System.Data.SQLite.SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(SCStandard.SCStd.GetDBKDir() + "SCObjects.db")))
                {
                    con.Open();
                    // Deletes every row of this scheme that has this code.
                    var cmd = new System.Data.SQLite.SQLiteCommand("delete from BILANZDEFINITION where BILANZ_ID=@id and CODE_NR=@code", con);
                    cmd.Parameters.AddWithValue("@id", m_CurrentBalanceID);
                    cmd.Parameters.AddWithValue("@code", CodeNr);
                    cmd.ExecuteNonQuery();
                }

                // The area returns to the list so it can be placed again.
                CreateListViewItem(CodeNr, Typus);
            }
        }

        private void gruppeLöschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts only on group nodes, since the sum node uses image 0.
            if (treeViewBalance.SelectedNode != null && treeViewBalance.SelectedNode.ImageIndex == (int)Nodetyp.Gruppe + 1)
            {
                TreeNode Parent = treeViewBalance.SelectedNode.Parent;
                string ID = treeViewBalance.SelectedNode.Name;
                // Only the group row is deleted. Its children keep the old PARENT_ID, and the
                // rebuild hangs them under the root.
                m_dbBalanceDef.Execute("delete from BILANZDEFINITION where ID=" + ID);
                BuildTreeViewItems();
                if (Parent != null)
                {
                    treeViewBalance.SelectedNode = Parent;
                    Parent.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// Flächenbilanzschema kopieren
        /// </summary>
        private void buttonCopy_Click(object sender, EventArgs e)
        {
            string NewName = GetNewSchemaName();
            // As for a new scheme, a name in use is refused: the ID is read back by name.
            if (NewName.Length > 0 && !m_dbBalances.Exists("NAME", NewName))
            {
                // The new scheme ID is read back by name.
                m_dbBalances.Execute("INSERT INTO BILANZEN (NAME) values('" + SqlText(NewName) + "')");
                int NewID = Convert.ToInt32(m_dbBalances.GetValue("ID", "NAME='" + SqlText(NewName) + "'").ToString());

                // Inhalt kopieren

                m_dbBalanceDef.Execute("insert into bilanzdefinition (ART,BILANZ_ID,CODE_NR,NAME,PARENT_ID,POSITION,UNIQUEID)" +
                    " select ART, " + NewID.ToString() + ", CODE_NR, NAME, PARENT_ID, POSITION, UNIQUEID from bilanzdefinition where bilanz_id = " + m_CurrentBalanceID.ToString());

                // Übergeordnete Knoten
                DataTable dt = m_dbBalanceDef.GetDataTable("*", "BILANZ_ID=" + m_CurrentBalanceID.ToString()); ;
                // The copied rows get new IDs but still hold the old PARENT_IDs. For each old row,
                // its parent's CODE_NR and NAME locate that parent's copy in the new scheme, and
                // all new rows pointing to the old ID are repointed to the copy. E.g. old sum 1
                // copied as 20 turns PARENT_ID 1 into 20. This needs CODE_NR and NAME to be unique
                // together within a scheme.
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        string Parent = dr["PARENT_ID"].ToString();
                        // PARENT_ID 0 marks the sum row, which has no parent to remap; nor has an
                        // area whose group was deleted, so it keeps its PARENT_ID.
                        if (Convert.ToInt32(Parent) > 0 && m_dbBalanceDef.Exists(new[] { "BILANZ_ID", "ID" }, new[] { m_CurrentBalanceID.ToString(), Parent }))
                        {
                            string CodeNr = (string)m_dbBalanceDef.GetValue("CODE_NR", "BILANZ_ID=" + m_CurrentBalanceID.ToString() + " AND ID=" + Parent.ToString());
                            string Name = (string)m_dbBalanceDef.GetValue("NAME", "BILANZ_ID=" + m_CurrentBalanceID.ToString() + " AND ID=" + Parent.ToString());

                            string NewParentID = m_dbBalanceDef.GetValue("ID", "BILANZ_ID=" + NewID.ToString() + " AND CODE_NR='" + SqlText(CodeNr) + "' AND NAME='" + SqlText(Name) + "'").ToString();
                            m_dbBalanceDef.Execute("UPDATE BILANZDEFINITION SET PARENT_ID=" + NewParentID + " WHERE BILANZ_ID=" + NewID.ToString() + " AND PARENT_ID=" + Parent.ToString());
                        }
                    }
                }
                InitComboBalance();

            }

        }

        /// <summary>
        /// Name abfragen
        /// </summary>
        /// <returns></returns>
        private string GetNewSchemaName()
        {
            // Returns the entered name after OK and an empty string otherwise. Callers treat an
            // empty result as a cancel.
            dlgInput dlg = new dlgInput("Bilanzschema erstellen", "Bitte geben Sie den Name des neuen Bilanzschemas ein");
            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK)
            {
                return dlg.Input;
            }

            return string.Empty;
        }
        #endregion

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Deletes the scheme shown in the combo, identified by m_CurrentBalanceID.
            if (MessageBox.Show("Soll ich das Schema <" + comboBoxBalances.Text + "> wirklich löschen?", "Flächenbilanzschema löschen",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                m_dbBalances.Execute("delete from BILANZEN where ID=" + m_CurrentBalanceID.ToString());
                // Its definition rows go too, so they are not left without a scheme.
                using (var con = new System.Data.SQLite.SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(SCStandard.SCStd.GetDBKDir() + "SCObjects.db")))
                {
                    con.Open();
                    var cmd = new System.Data.SQLite.SQLiteCommand("delete from BILANZDEFINITION where BILANZ_ID=@id", con);
                    cmd.Parameters.AddWithValue("@id", m_CurrentBalanceID);
                    cmd.ExecuteNonQuery();
                }
                // The saved name no longer matches after the delete, so the reload falls back to
                // the first remaining scheme and rebuilds its tree.
                InitComboBalance();

            }
        }

        /// <summary>
        /// Flächenbilanzschema exportieren
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            // The default folder is the last export folder, else the user's application data
            // folder. The default file name is the scheme name plus .BEDX.
            string ExportDir = SCStandard.SCStd.GetUserSettingAsString("FILEOPEN", "EXPORTBILANZ");
            string CurName = (string)m_dbBalances.GetValue("NAME", "ID=" + m_CurrentBalanceID.ToString()) + ".BEDX";
            if (ExportDir.Length == 0 || !Directory.Exists(ExportDir))
            {
                ExportDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }

            // The dialog's own overwrite prompt is off because the code asks below.
            var dlg1 = new SaveFileDialog()
            {
                InitialDirectory = ExportDir,
                FileName = CurName,
                Filter = "Bilanz-Export-Datei|*.BEDX",
                RestoreDirectory = true,
                OverwritePrompt = false
            };

            if (dlg1.ShowDialog() == DialogResult.OK)
            {
                CurName = dlg1.FileName;
                SCStandard.SCStd.SetUserSetting("FILEOPEN", "EXPORTBILANZ", Path.GetDirectoryName(CurName));
            }
            else
            {
                return;
            }

            if (!File.Exists(CurName) || MessageBox.Show("Soll ich die Datei " + CurName + " überschreiben?", "Bilanzexport",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The scheme's rows, ordered by ID, are written as BED_DEFINITION.XML into a fresh
                // temp folder, and that folder is then zipped into the .BEDX file.
                string TmpDir = SCStandard.SCStd.CreateTmpDir();
                if (TmpDir.Length > 0)
                {
                    var ds = m_dbBalanceDef.GetData("*", "BILANZ_ID=" + m_CurrentBalanceID.ToString(), "ID");
                    ds.Tables[0].WriteXml(Path.Combine(TmpDir, "BED_DEFINITION.XML"));
                    // ZipFile.CreateFromDirectory throws when the target file exists, so a file
                    // the user agreed to overwrite is deleted first.
                    if (File.Exists(CurName))
                    {
                        File.Delete(CurName);
                    }
                    ZipFile.CreateFromDirectory(TmpDir, CurName);
                    try
                    {
                        // A failed cleanup of the temp folder is logged and does not undo the
                        // export.
                        Directory.Delete(TmpDir, true);
                    }
                    catch (Exception exc)
                    {
                        SCStandard.SCStd.WriteSCErrorLog(exc, "Fehler beim Export von Bilanzdefinition");
                    }
                }
            }
        }

        /// <summary>
        /// Beispiel Borchard zum Import anbieten
        /// </summary>
        private void CheckBorchard()
        {
            // The sample is offered only when no scheme of that name exists and its .BEDX file
            // lies in the PROFILE folder of the database directory.
            if (m_dbBalances.Exists("NAME", "BORCHARD")) { }
            else if (File.Exists(Path.Combine(SCStandard.SCStd.GetDBKDir(), "PROFILE", "BORCHARD.BEDX")))
            {
                if (MessageBox.Show("Das Flächenbilanzschema Borchard steht zum Import zur Verfügung. Soll ich den Import jetzt starten?", "Flächenbilanzschema importieren",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // If no usable import folder is saved, the PROFILE folder becomes the saved
                    // one, so the import dialog opened next starts there.
                    string ImportDir = SCStandard.SCStd.GetUserSettingAsString("FILEOPEN", "IMPORTBILANZ");
                    if (ImportDir.Length == 0 || !Directory.Exists(ImportDir))
                    {
                        ImportDir = Path.Combine(SCStandard.SCStd.GetDBKDir(), "PROFILE");
                        SCStandard.SCStd.SetUserSetting("FILEOPEN", "IMPORTBILANZ", ImportDir);
                    }
                    // The import handler does not use its arguments, so null is passed.
                    buttonImport_Click(null, null);
                }

            }
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            // Starts in the last import folder, else in application data.
            string ImportDir = SCStandard.SCStd.GetUserSettingAsString("FILEOPEN", "IMPORTBILANZ");
            if (ImportDir.Length == 0 || !Directory.Exists(ImportDir))
            {
                ImportDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }

            var dlg1 = new OpenFileDialog()
            {
                InitialDirectory = ImportDir,
                Filter = "Bilanz - Export - Datei | *.BEDX",
                RestoreDirectory = true,
                Multiselect = false
            };

            if (dlg1.ShowDialog() == DialogResult.OK)
            {
                string SourceFile = dlg1.FileName;
                string TmpDir = SCStandard.SCStd.CreateTmpDir();
                if (TmpDir.Length > 0)
                {
                    // The .BEDX file is a zip archive, and only its BED_DEFINITION.XML is read.
                    ZipFile.ExtractToDirectory(SourceFile, TmpDir);
                    string ProfileFile = Path.Combine(TmpDir, "BED_DEFINITION.XML");
                    if (File.Exists(ProfileFile))
                    {
                        // The scheme name is the file name up to its first dot, e.g. Wald.v2.BEDX
                        // gives Wald. A name already taken leads to a prompt for another one.
                        string NewName = Path.GetFileName(SourceFile);
                        if (NewName.IndexOf(".") > 0)
                        {
                            NewName = NewName.Substring(0, NewName.IndexOf("."));
                        }
                        if (m_dbBalances.Exists("NAME", NewName))
                        {
                            NewName = GetNewSchemaName();
                        }
                        // A cancelled rename or again a name in use imports nothing: the ID is
                        // read back by name.
                        if (NewName.Length == 0 || m_dbBalances.Exists("NAME", NewName))
                        {
                            Directory.Delete(TmpDir, true);
                            return;
                        }
                        // The new ID is read back by name.
                        m_dbBalances.Execute("INSERT INTO BILANZEN (NAME) values('" + SqlText(NewName) + "')");
                        int NewID = Convert.ToInt32(m_dbBalances.GetValue("ID", "NAME='" + SqlText(NewName) + "'").ToString());

                        using (var con = new System.Data.SQLite.SQLiteConnection("Data Source=" + SelveDor.JALVOVO.ChkDBFileName(Path.Combine(SCStandard.SCStd.GetDBKDir(), "SCObjects.DB"))))
                        {
                            con.Open();
                            var SQLCommand = new System.Data.SQLite.SQLiteCommand(con);
                            var ds = new DataSet();
                            // Column types are inferred from the XML itself.
                            ds.ReadXml(ProfileFile, XmlReadMode.InferSchema);
                            foreach (DataTable dt in ds.Tables)
                            {

                                // One insert is built from every column except ID, with quoted
                                // column names and parameters @p0, @p1 and so on. Paras maps each
                                // column position after ID to its parameter name.
                                string InsertCommand = "INSERT into BILANZDEFINITION (";
                                string ParaCommand = "";
                                // Sized for all columns but one, which relies on the file having
                                // an ID column.
                                string[] Paras = new string[dt.Rows[0].ItemArray.Length - 1];

                                int counter = 0;
                                foreach (DataColumn dc in dt.Columns)
                                {
                                    if (dc.ColumnName != "ID")
                                    {
                                        InsertCommand = InsertCommand + "\"" + dc.ColumnName.Replace("\"", "\"\"") + "\", ";
                                        ParaCommand = ParaCommand + "@p" + counter.ToString() + ", ";
                                        Paras[counter] = "@p" + counter.ToString();
                                        counter++;
                                    }

                                }
                                ParaCommand = ParaCommand.Substring(0, ParaCommand.Length - 2);
                                InsertCommand = InsertCommand.Substring(0, InsertCommand.Length - 2) + ") VALUES (" + ParaCommand + ")";

                                SQLCommand.CommandText = InsertCommand;
                                int ZaehlerProgress = 0;
                                List<string> ParentIDs = new List<string>();
                                int MaxProgress = dt.Rows.Count;
                                m_ManagerProgressbar.Visible = true;
                                foreach (DataRow dr in dt.Rows)
                                {
                                    // Each row's old ID, CODE_NR and NAME are kept so its new ID
                                    // can be found later.
                                    ParentIDs.Add(dr["ID"].ToString() + "|" + (string)dr["CODE_NR"] + "|" + (string)dr["NAME"]);
                                    int Offset = 0;
                                    ZaehlerProgress++;
                                    // Progress in percent, e.g. row 3 of 12 gives 25.
                                    m_ManagerProgressbar.Value = Convert.ToInt32((float)ZaehlerProgress / (float)MaxProgress * 100.0f);

                                    for (int i = 0; i < dr.ItemArray.Length; i++)
                                    {
                                        // The ID column is skipped, and the columns after it shift
                                        // down by Offset to reach their parameter.
                                        if (dt.Columns[i].Caption.ToUpper() == "ID")
                                        {
                                            Offset = 1;
                                            i++;    // ID überspringen
                                        }

                                        if (dt.Columns[i].Caption.ToUpper() == "BILANZ_ID")
                                        {
                                            // Rows go into the new scheme instead of the one in
                                            // the file.
                                            SQLCommand.Parameters.AddWithValue(Paras[i - Offset], NewID);
                                        }
                                        else if (dt.Columns[i].Caption.ToUpper() == "PARENT_ID")
                                        {
                                            // The old parent ID is stored negated until the remap
                                            // below sets the new one, so a new ID that equals an
                                            // old ID is not remapped again. The sum row's 0 stays 0.
                                            SQLCommand.Parameters.AddWithValue(Paras[i - Offset], -Convert.ToInt64(dr.ItemArray[i]));
                                        }
                                        else
                                        {
                                            SQLCommand.Parameters.AddWithValue(Paras[i - Offset], dr.ItemArray[i] ?? DBNull.Value);
                                        }
                                    }
                                    // A failed insert is logged, and the import continues with the
                                    // next row.
                                    try
                                    {
                                        SQLCommand.ExecuteNonQuery();
                                    }
                                    catch (Exception exc)
                                    {
                                        SCStandard.SCStd.WriteSCErrorLog(exc, "Fehler beim Bilanzschemaimport");
                                    }

                                    // After each insert, every collected old ID is remapped. Its
                                    // new row is found by CODE_NR and NAME in the new scheme, and
                                    // child rows still holding the negated old ID get the new one.
                                    // Running this after every insert also catches children
                                    // inserted after their parent.
                                    foreach (var item in ParentIDs)
                                    {
                                        string[] values = item.Split(new char[] { '|' });
                                        string OldID = values[0];
                                        string OldCodeNr = values[1];
                                        string OldName = values[2];

                                        // abgrufen neue ID
                                        string NewParentID = m_dbBalanceDef.GetValue("ID", "BILANZ_ID=" + NewID.ToString() + " AND CODE_NR='" + SqlText(OldCodeNr) + "' AND NAME='" + SqlText(OldName) + "'").ToString();

                                        // Parent*ID updaten
                                        m_dbBalanceDef.Execute("UPDATE BILANZDEFINITION SET PARENT_ID=" + NewParentID + " WHERE BILANZ_ID=" + NewID.ToString() + " AND PARENT_ID='-" + SqlText(OldID) + "'");
                                    }
                                }
                                // A row whose parent is not in the file gets its old parent ID back.
                                m_dbBalanceDef.Execute("UPDATE BILANZDEFINITION SET PARENT_ID=-PARENT_ID WHERE BILANZ_ID=" + NewID.ToString() + " AND PARENT_ID<0");

                                // The progress bar is hidden once a table is done.
                                m_ManagerProgressbar.Visible = false;
                            }

                            // Reloading the scheme list makes the imported scheme selectable.
                            InitComboBalance();
                        }

                        try
                        {
                            // A failed cleanup of the temp folder is only logged.
                            Directory.Delete(TmpDir, true);
                        }
                        catch (Exception exc)
                        {
                            SCStandard.SCStd.WriteSCErrorLog(exc, "Fehler beim Import von Bilanzdefinition");
                        }
                    }
                }
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens help at the topic string passed.
            SCStandard.SCStd.SCHelp(this, "1134");
        }

        /// <summary>
        /// Disposes only the designer components; the table accessors are released by the OK
        /// button.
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
        /// Designer layout. It places the controls, makes both combos DropDownList so Text can only
        /// select existing items, attaches the context menu to the tree, and wires the click and
        /// selection handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgBalanceDefintion));
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxSchemata = new System.Windows.Forms.GroupBox();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.comboBoxBalances = new System.Windows.Forms.ComboBox();
            this.treeViewBalance = new System.Windows.Forms.TreeView();
            this.contextMenuStripBalance = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.neueGruppeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gruppeLöschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.flächeLöschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxProfile = new System.Windows.Forms.GroupBox();
            this.listViewObjectProfile = new System.Windows.Forms.ListView();
            this.comboBoxObjectProfile = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxSchemata.SuspendLayout();
            this.contextMenuStripBalance.SuspendLayout();
            this.groupBoxProfile.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(495, 530);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(94, 26);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupBoxSchemata
            // 
            this.groupBoxSchemata.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSchemata.Controls.Add(this.buttonCopy);
            this.groupBoxSchemata.Controls.Add(this.buttonImport);
            this.groupBoxSchemata.Controls.Add(this.buttonExport);
            this.groupBoxSchemata.Controls.Add(this.buttonDelete);
            this.groupBoxSchemata.Controls.Add(this.buttonNew);
            this.groupBoxSchemata.Controls.Add(this.comboBoxBalances);
            this.groupBoxSchemata.Location = new System.Drawing.Point(12, 12);
            this.groupBoxSchemata.Name = "groupBoxSchemata";
            this.groupBoxSchemata.Size = new System.Drawing.Size(577, 92);
            this.groupBoxSchemata.TabIndex = 0;
            this.groupBoxSchemata.TabStop = false;
            this.groupBoxSchemata.Text = "Flächenbilanzschema";
            // 
            // buttonCopy
            // 
            this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCopy.Image = global::SCDialogs.Properties.Resources.copy_16x16;
            this.buttonCopy.Location = new System.Drawing.Point(527, 19);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size(36, 26);
            this.buttonCopy.TabIndex = 3;
            this.toolTip1.SetToolTip(this.buttonCopy, "Bilanzschema kopieren");
            this.buttonCopy.UseVisualStyleBackColor = true;
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // buttonImport
            // 
            this.buttonImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonImport.Image = global::SCDialogs.Properties.Resources.import_16x16;
            this.buttonImport.Location = new System.Drawing.Point(527, 51);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(36, 26);
            this.buttonImport.TabIndex = 5;
            this.toolTip1.SetToolTip(this.buttonImport, "Bilanzschema importieren");
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonExport
            // 
            this.buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExport.Image = global::SCDialogs.Properties.Resources.export_16x16;
            this.buttonExport.Location = new System.Drawing.Point(485, 51);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(36, 26);
            this.buttonExport.TabIndex = 4;
            this.toolTip1.SetToolTip(this.buttonExport, "Bilanzschema exportieren");
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDelete.Image = global::SCDialogs.Properties.Resources.delete_16x16;
            this.buttonDelete.Location = new System.Drawing.Point(485, 19);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(36, 26);
            this.buttonDelete.TabIndex = 2;
            this.toolTip1.SetToolTip(this.buttonDelete, "Bilanzschema löschen");
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNew.Image = global::SCDialogs.Properties.Resources.newfile_32x32;
            this.buttonNew.Location = new System.Drawing.Point(375, 19);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(90, 58);
            this.buttonNew.TabIndex = 1;
            this.buttonNew.Text = "&Neu";
            this.buttonNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip1.SetToolTip(this.buttonNew, "Neues Bilanzschema erstellen");
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // comboBoxBalances
            // 
            this.comboBoxBalances.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxBalances.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBalances.FormattingEnabled = true;
            this.comboBoxBalances.Location = new System.Drawing.Point(6, 19);
            this.comboBoxBalances.Name = "comboBoxBalances";
            this.comboBoxBalances.Size = new System.Drawing.Size(363, 21);
            this.comboBoxBalances.TabIndex = 0;
            this.comboBoxBalances.SelectedIndexChanged += new System.EventHandler(this.comboBoxBalances_SelectedIndexChanged);
            // 
            // treeViewBalance
            // 
            this.treeViewBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewBalance.ContextMenuStrip = this.contextMenuStripBalance;
            this.treeViewBalance.HideSelection = false;
            this.treeViewBalance.Location = new System.Drawing.Point(12, 120);
            this.treeViewBalance.Name = "treeViewBalance";
            this.treeViewBalance.Size = new System.Drawing.Size(273, 397);
            this.treeViewBalance.TabIndex = 1;
            this.treeViewBalance.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewBalance_AfterSelect);
            // 
            // contextMenuStripBalance
            // 
            this.contextMenuStripBalance.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neueGruppeToolStripMenuItem,
            this.gruppeLöschenToolStripMenuItem,
            this.toolStripSeparator1,
            this.flächeLöschenToolStripMenuItem});
            this.contextMenuStripBalance.Name = "contextMenuStripBalance";
            this.contextMenuStripBalance.Size = new System.Drawing.Size(163, 76);
            // 
            // neueGruppeToolStripMenuItem
            // 
            this.neueGruppeToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.newfile_32x32;
            this.neueGruppeToolStripMenuItem.Name = "neueGruppeToolStripMenuItem";
            this.neueGruppeToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.neueGruppeToolStripMenuItem.Text = "Neue Gruppe";
            this.neueGruppeToolStripMenuItem.Click += new System.EventHandler(this.neueGruppeToolStripMenuItem_Click);
            // 
            // gruppeLöschenToolStripMenuItem
            // 
            this.gruppeLöschenToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.delete_16x16;
            this.gruppeLöschenToolStripMenuItem.Name = "gruppeLöschenToolStripMenuItem";
            this.gruppeLöschenToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.gruppeLöschenToolStripMenuItem.Text = "Gruppe löschen";
            this.gruppeLöschenToolStripMenuItem.Click += new System.EventHandler(this.gruppeLöschenToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(159, 6);
            // 
            // flächeLöschenToolStripMenuItem
            // 
            this.flächeLöschenToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.delete_16x16;
            this.flächeLöschenToolStripMenuItem.Name = "flächeLöschenToolStripMenuItem";
            this.flächeLöschenToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.flächeLöschenToolStripMenuItem.Text = "Fläche entfernen";
            this.flächeLöschenToolStripMenuItem.Click += new System.EventHandler(this.flächeLöschenToolStripMenuItem_Click);
            // 
            // groupBoxProfile
            // 
            this.groupBoxProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxProfile.Controls.Add(this.listViewObjectProfile);
            this.groupBoxProfile.Controls.Add(this.comboBoxObjectProfile);
            this.groupBoxProfile.Location = new System.Drawing.Point(291, 120);
            this.groupBoxProfile.Name = "groupBoxProfile";
            this.groupBoxProfile.Size = new System.Drawing.Size(298, 397);
            this.groupBoxProfile.TabIndex = 2;
            this.groupBoxProfile.TabStop = false;
            this.groupBoxProfile.Text = "Objektprofil";
            // 
            // listViewObjectProfile
            // 
            this.listViewObjectProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.listViewObjectProfile.FullRowSelect = true;
            this.listViewObjectProfile.GridLines = true;
            this.listViewObjectProfile.HideSelection = false;
            this.listViewObjectProfile.Location = new System.Drawing.Point(6, 46);
            this.listViewObjectProfile.MultiSelect = false;
            this.listViewObjectProfile.Name = "listViewObjectProfile";
            this.listViewObjectProfile.Size = new System.Drawing.Size(278, 337);
            this.listViewObjectProfile.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewObjectProfile.TabIndex = 1;
            this.listViewObjectProfile.UseCompatibleStateImageBehavior = false;
            this.listViewObjectProfile.View = System.Windows.Forms.View.Details;
            this.listViewObjectProfile.SelectedIndexChanged += new System.EventHandler(this.listViewObjectProfile_SelectedIndexChanged);
            this.listViewObjectProfile.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewObjectProfile_MouseDoubleClick);
            // 
            // comboBoxObjectProfile
            // 
            this.comboBoxObjectProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxObjectProfile.FormattingEnabled = true;
            this.comboBoxObjectProfile.Location = new System.Drawing.Point(6, 19);
            this.comboBoxObjectProfile.Name = "comboBoxObjectProfile";
            this.comboBoxObjectProfile.Size = new System.Drawing.Size(278, 21);
            this.comboBoxObjectProfile.TabIndex = 0;
            this.comboBoxObjectProfile.SelectedIndexChanged += new System.EventHandler(this.comboBoxObjectProfile_SelectedIndexChanged);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonHelp.Location = new System.Drawing.Point(12, 530);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(88, 26);
            this.buttonHelp.TabIndex = 4;
            this.buttonHelp.Text = "&Hilfe";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // dlgBalanceDefintion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(601, 568);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.groupBoxProfile);
            this.Controls.Add(this.treeViewBalance);
            this.Controls.Add(this.groupBoxSchemata);
            this.Controls.Add(this.buttonOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgBalanceDefintion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Flächenbilanzschemata verwalten";
            this.groupBoxSchemata.ResumeLayout(false);
            this.contextMenuStripBalance.ResumeLayout(false);
            this.groupBoxProfile.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
