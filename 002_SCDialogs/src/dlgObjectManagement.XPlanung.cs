/*
 * Lets the user pick one XPlan object from a version-specific database file: a tree of groups sits
 * on the left and a sortable list of the selected group's objects on the right. The constructor
 * works out the database path from the version, fills the tree from the CONV_GROUPS table and, if
 * given a positive case ID, selects that case's group and list row. Picking a tree node reloads
 * the list from qry_CASES_GROUPS. Picking a list row copies its description, name, ID and icon
 * index into fields that callers read through the read-only properties after OK. Window size,
 * position and the last choice are kept as user settings under the XPLAN section.
 */
using SelveDor;
using SCStandard;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SCDialogs
{
    /*****************************************************************************/
    public partial class dlgObjectManagement_XPlanung : Form
    {
        /// <summary>
        /// Version text that forms part of the database file name; a changed value only takes
        /// effect after InitXPlanDatabase runs again.
        /// </summary>
        private string m_XPlanVersion;
        private int m_XplanCaseID;
        /// <summary>
        /// Full path of the database file; set only by InitXPlanDatabase and checked with
        /// File.Exists before every read.
        /// </summary>
        private string m_dbFile;
        private string m_XPlanDesc;
        /// <summary>
        /// The four fields below are written by listViewXPlan_SelectedIndexChanged and keep the
        /// last selection even after the list is cleared.
        /// </summary>
        private int m_XPlanID;
        /// <summary>
        /// Holds the list row's image index, not the raw OBJ_TOPOL value: 0 to 2 for polygon, line
        /// and point, or 3 and up for names listed in the PPO_NAMES setting.
        /// </summary>
        private int m_XPlanTopology;
        private string m_XPlanName;
        /// <summary>
        /// Optional owner dialog; when it is set, OK also calls its SaveXPlanSettings.
        /// </summary>
        private dlgObjectManagment m_dlgObjectManagement;
        /// <summary>
        /// Shared by InitListView and the column-click handler, which change its column and order
        /// and then re-sort.
        /// </summary>
        private ListViewColumnSorter lvColumnSorter;


        /*****************************************************************************/
        public string XPlanDesc
        {
            get { return m_XPlanDesc; }
        }

        public int XPlanID
        {
            get { return m_XPlanID; }
        }

        public string XPlanName
        {
            get { return m_XPlanName; }
        }

        /// <summary>
        /// Same index that the selected row uses as its ImageIndex in the list view's image list,
        /// so a value of 1 means the line icon.
        /// </summary>
        public int XPlanTopology
        {
            get { return m_XPlanTopology; }
        }

        /*****************************************************************************/
        public dlgObjectManagment DlgObjectManagement
        {
            get
            {
                return m_dlgObjectManagement;
            }
            set
            {
                m_dlgObjectManagement = value;
            }
        }

        /*****************************************************************************/
        public string XPlanVersion
        {
            get { return m_XPlanVersion; }
            set { m_XPlanVersion = value; }
        }


        /*****************************************************************************/
        public dlgObjectManagement_XPlanung(string XPlanVersion, int CaseID)
        {
            // The steps run in a fixed order: the designer controls must exist first,
            // InitXPlanDatabase must set m_dbFile before the tree is read, and InitListView must
            // add the columns and sorter before any row is selected.
            InitializeComponent();
            this.XPlanVersion = XPlanVersion;
            m_XplanCaseID = CaseID;

            InitXPlanDatabase();
            InitTreeView();
            BuildTreeViewItems();

            InitListView();

            // Zero or a negative ID means nothing is preselected and the list stays empty until a
            // tree node is picked.
            if (CaseID > 0)
            {
                SelectCurrentXPlanItem(CaseID);
            }

            // Leaves OK disabled unless the preselection actually found and selected a list row.
            CheckButtonOK();
        }


        /*****************************************************************************/
        public void InitXPlanDatabase()
        {
            // Builds the name from the version, so version "6.0" gives "XPlanGML.V6.0.db" inside
            // the directory returned by GetDBKDir.
            m_dbFile = "XPlanGML.V" + XPlanVersion + ".db";
            m_dbFile = Path.Combine(SCStandard.SCStd.GetDBKDir(), m_dbFile);
            labelXPlan.Text = "Auswahl der XPlan-Objekte (Version " + XPlanVersion + ")";
        }

        /*****************************************************************************/
        public void SelectXPlanElement(string XPlanVersion, int XPLID)
        {
            // The tree is reloaded only when the version differs; the list is cleared because its
            // rows came from the previous file. With the same version, the current tree is kept
            // and only the selection moves.
            if (this.XPlanVersion != XPlanVersion)
            {
                this.XPlanVersion = XPlanVersion;
                InitXPlanDatabase();
                BuildTreeViewItems();
                listViewXPlan.Items.Clear();
            }
            SelectCurrentXPlanItem(XPLID);
        }


        /*****************************************************************************/
        private void InitListView()
        {
            //Iconliste für das ListView-Objekt aufbauen
            ImageList lstImg = new ImageList();
            // Indexes 0 to 2 line up with OBJ_TOPOL values 1 to 3 through the "- 1" in
            // BuildListViewItems, and indexes 3 and up line up with positions in the PPO_NAMES
            // setting plus 3, so the order of these adds must not change.
            lstImg.Images.Add(new Bitmap(this.GetType(), "flaeche.ico"));  //Polygon                   
            lstImg.Images.Add(new Bitmap(this.GetType(), "linie.ico"));  //Line                             
            lstImg.Images.Add(new Bitmap(this.GetType(), "punkt.ico"));  //Point                           

            // Same six resource images as in the tree's list, but here they start at index 3
            // rather than 5 because the tree has two folder images in front.
            lstImg.Images.Add(new Bitmap(Properties.Resources.FPOG));
            lstImg.Images.Add(new Bitmap(Properties.Resources.LPOG));
            lstImg.Images.Add(new Bitmap(Properties.Resources.PPOG));
            lstImg.Images.Add(new Bitmap(Properties.Resources.LTO));
            lstImg.Images.Add(new Bitmap(Properties.Resources.PTO));
            lstImg.Images.Add(new Bitmap(Properties.Resources.NS));
            listViewXPlan.SmallImageList = lstImg;       

            ColumnHeader columnName = new ColumnHeader();
            columnName.Text = "Beschreibung";
            columnName.Name = "Name";
            columnName.Width = 180;
            // Column order matters: subitem 0 is the description, 1 the object name and 2 the ID,
            // and the selection and refresh handlers read them by these positions.
            listViewXPlan.Columns.Add(columnName);

            columnName = new ColumnHeader();
            columnName.Text = "Fachobjekt";
            columnName.Name = "Fachobjekt";
            columnName.Width = 180;
            listViewXPlan.Columns.Add(columnName);

            columnName = new ColumnHeader();
            columnName.Text = "XPlanung-ID";
            columnName.Name = "XPlanung-ID";
            columnName.Width = 180;
            listViewXPlan.Columns.Add(columnName);

            lvColumnSorter = new ListViewColumnSorter();
            listViewXPlan.ListViewItemSorter = lvColumnSorter;

            // Sizes the columns to their content; at this point the list is still empty, and
            // BuildListViewItems resizes again after filling it.
            listViewXPlan.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        /*****************************************************************************/
        void XPlanListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is 
            // being sorted.
            if (e.Column == lvColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvColumnSorter.Order == SortOrder.Ascending)
                {
                    // A second click on the sorted column flips between ascending and descending.
                    lvColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvColumnSorter.SortColumn = e.Column;
                // A newly clicked column always starts ascending.
                lvColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            listViewXPlan.ListViewItemSorter = lvColumnSorter;
            // The sorter was already assigned in InitListView; assigning it again and calling Sort
            // makes the list re-sort with the changed settings.
            listViewXPlan.Sort();
        }

        /*****************************************************************************/
        private void InitTreeView()
        {
            //Iconliste für das TreeView-Objekt aufbauen
            ImageList tvImgSet = new ImageList();
            // Index 0 is the closed folder and 1 the open folder, used by every group node; the
            // object images follow from index 2.
            tvImgSet.Images.Add(new Bitmap(this.GetType(), "folder_closed_32x32.png"));//OrdnerZu
            tvImgSet.Images.Add(new Bitmap(this.GetType(), "folder_open.png"));  //OrdnerOffen
            tvImgSet.Images.Add(new Bitmap(this.GetType(), "flaeche.ico"));      //Polygon                   
            tvImgSet.Images.Add(new Bitmap(this.GetType(), "linie.ico"));        //Line                             
            tvImgSet.Images.Add(new Bitmap(this.GetType(), "punkt.ico"));        //Point           
            
            tvImgSet.Images.Add(new Bitmap(Properties.Resources.FPOG));
            tvImgSet.Images.Add(new Bitmap(Properties.Resources.LPOG));       
            tvImgSet.Images.Add(new Bitmap(Properties.Resources.PPOG));
            tvImgSet.Images.Add(new Bitmap(Properties.Resources.LTO));       
            tvImgSet.Images.Add(new Bitmap(Properties.Resources.PTO));
            tvImgSet.Images.Add(new Bitmap(Properties.Resources.NS));

            // These images are only bound to the tree; BuildTreeViewItems sets only the folder
            // indexes 0 and 1 on its nodes.
            treeViewXPlan.ImageList = tvImgSet;
        }

        /*****************************************************************************/
        public void BuildTreeViewItems()
        {
            // Removes every node, including the extra group, because both are added again below.
            treeViewXPlan.Nodes.Clear();

            TreeNode newTreeNode;
            // The root is found by its Name "ROOT", which AfterSelect skips, so clicking it only
            // clears the list.
            TreeNode rootNode = new TreeNode("XPlan-Objekte          ");
            rootNode.NodeFont = new Font(treeViewXPlan.Font, FontStyle.Bold);
            rootNode.ImageIndex = 0;
            rootNode.Name = "ROOT";
            treeViewXPlan.Nodes.Add(rootNode);

            if (File.Exists(m_dbFile))
            {              
                try
                {
                    // Reads the whole CONV_GROUPS table; each row becomes a group node whose Name
                    // is the row ID, which is the key AfterSelect later parses.
                    JALVOVO hp = new JALVOVO(m_dbFile, "CONV_GROUPS");
                    DataSet ds = hp.GetData("*");
                    if (ds.Tables.Count > 0)
                    {
                        DataTable dtGroups = ds.Tables[0];
                        if (dtGroups.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtGroups.Rows)
                            {
                                newTreeNode = new TreeNode();
                                newTreeNode.Text = (string)dr["NAME"];
                                newTreeNode.ImageIndex = 0;
                                newTreeNode.SelectedImageIndex = 1;
                                newTreeNode.Name = dr["ID"].ToString();
                                TreeNode[] nf = null;
                                // A DBNull parent leaves nf null, so the group is placed directly
                                // under the root.
                                if (dr["PARENT_ID"] is System.DBNull)
                                {

                                }
                                else
                                {
                                    // Searches all levels by Name, so a parent can only be found
                                    // if its row came earlier in the table; a later or unknown
                                    // parent makes the node fall back to the root.
                                    nf = treeViewXPlan.Nodes.Find(dr["PARENT_ID"].ToString(), true);
                                }

                                TreeNode prnt;
                                if (nf == null || nf.Length == 0) prnt = rootNode; else prnt = nf[0];

                                prnt.Nodes.Add(newTreeNode);

                            }
                        }

                        dtGroups = null;
                    }
                    ds = null;
                    hp = null;
                    // Only the root level is expanded, and only when the file was read without
                    // error.
                    treeViewXPlan.Nodes[0].Expand();
                    
                }
                catch (Exception ex)
                {
                    // A failed read is logged and the tree keeps whatever nodes were added before
                    // the error.
                    SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Aufbau des XPlan-Baums");
                }
            }
            
            //Zusatzgruppe für nicht zugeordnete Objekte anlegen

            newTreeNode = new TreeNode("nicht zugeordnete Elemente");
            newTreeNode.ImageIndex = 0;
            newTreeNode.SelectedImageIndex = 1;
            newTreeNode.Name = "nichtzugeordnet";
            rootNode.Nodes.Add(newTreeNode);           
         
        }


        /*****************************************************************************/
        private void BuildListViewItems(int ParentID)
        {         
            // The list is emptied first, so a missing file or a failed query leaves it empty.
            listViewXPlan.Items.Clear();
            if (File.Exists(m_dbFile))
            {                
                // A negative ID comes from a "PPO_<n>" node: -12 becomes 12 here. The value -1
                // from the plain "PPO" node stays -1 and fails the next test, so nothing is loaded
                // for it.
                if (ParentID < -1) ParentID = Math.Abs(ParentID);    //OV-Zuordnungsobjekte haben als übergebene ParentID den Wert -1(Topologie) * PPO OBJ_ID
                if (ParentID > -1)
                {
                    try
                    {
                        JALVOVO hp = new JALVOVO(m_dbFile, "qry_CASES_GROUPS");

                        // Rows are normally filtered by their group (PARENT_ID); if the selected
                        // node sits under a node named "PPO", the ID is matched against OBJ_ID
                        // instead. The rows are ordered by OBJ_DESC.
                        string strField = "PARENT_ID";
                        if (treeViewXPlan.SelectedNode != null && treeViewXPlan.SelectedNode.Parent != null && treeViewXPlan.SelectedNode.Parent.Name == "PPO")
                            strField = "OBJ_ID";

                        DataSet ds = hp.GetData("*", strField + "=" + ParentID.ToString(),"OBJ_DESC");

                        if (ds.Tables.Count > 0)
                        {
                            DataTable dtAttributes = ds.Tables[0];

                            if (dtAttributes.Rows.Count > 0)
                            {
                                // The setting is a comma-separated list of object names; it is
                                // upper-cased like OBJ_NAME so the comparison ignores case, but
                                // spaces around the commas would stop a match.
                                string[] strNames = SCStandard.SCStd.GetUserSettingAsString("XPLAN", "PPO_NAMES").ToUpper().Split(',');

                                foreach (DataRow dr in dtAttributes.Rows)
                                {
                                    ListViewItem newListItem = new ListViewItem((string)dr["OBJ_DESC"]);
                                    // The row ID serves as the item Name so SelectCurrentXPlanItem
                                    // can find it with Items.Find, and it is shown again as the
                                    // third column.
                                    newListItem.Name = dr["ID"].ToString();
                                    newListItem.SubItems.Add((string)dr["OBJ_NAME"]);
                                    newListItem.SubItems.Add(dr["ID"].ToString());
                                    string strObjName = dr["OBJ_NAME"].ToString().ToUpper();
                                    int intFound = Array.IndexOf(strNames, strObjName);

                                    // A name at position 1 of PPO_NAMES gets index 4, the LPOG
                                    // image. Unlisted names use OBJ_TOPOL minus one, so topology 3
                                    // gets the point icon at index 2.
                                    if (intFound > -1)
                                    {
                                        newListItem.ImageIndex = intFound + 3;
                                        // The Tag repeats the image index because the selection
                                        // handlers read the topology from the Tag.
                                        newListItem.Tag = intFound + 3;
                                    }
                                    else
                                    {
                                        newListItem.ImageIndex = Convert.ToInt32(dr["OBJ_TOPOL"]) - 1;
                                        newListItem.Tag = Convert.ToInt32(dr["OBJ_TOPOL"]) - 1;
                                    }
                                    listViewXPlan.Items.Add(newListItem);
                                }

                                listViewXPlan.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                            }
                            dtAttributes.Dispose();
                            dtAttributes = null;
                        }
                        ds.Dispose();
                        ds = null;
                        hp = null;
                    }
                    catch (Exception ex)
                    {
                        SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Aufbau der Attributliste KK XPlanung");
                    }
                }
            }
        }
                
        /// <summary>
        /// Setting DialogResult closes a form shown modally; no Close call is needed.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            // Saves the choice as "version;id", for example "6.0;123", using the ID from the last
            // selected row.
            SCStandard.SCStd.SetUserSetting("XPLAN", "XPLANZUWEISUNG", XPlanVersion + ";" + m_XPlanID.ToString());

            if (m_dlgObjectManagement != null) m_dlgObjectManagement.SaveXPlanSettings();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // The Close call is what ends the dialog when it is shown modelessly.
            this.Close();
        }

        private void CheckButtonOK()
        {
            // OK is usable only while a list row is selected; this is re-checked after every tree
            // or list selection change.
            this.buttonOK.Enabled = (listViewXPlan.SelectedItems.Count > 0);
        }

        private void treeViewXPlan_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeViewXPlan.SelectedNode != null)
            {
                // Node Names decide what to load: a number is a group ID, "PPO" passes -1, and
                // "PPO_<n>" passes -n. Substring(4) skips the "PPO_" prefix, so "PPO_12" becomes
                // -12.
                String strKey = treeViewXPlan.SelectedNode.Name;
                int intID = 0;
                if (strKey != "ROOT" && int.TryParse(strKey, out intID)) 
                { 
                    BuildListViewItems(intID);
                }
                else if(strKey == "PPO")
                {
                    BuildListViewItems(-1);
                }
                else if (strKey.StartsWith("PPO") && strKey.Length > 3 && int.TryParse(strKey.Substring(4), out intID))
                {
                    BuildListViewItems(-1 * intID);
                }
                else
                {                    
                    // Covers the root, the extra group and any other non-numeric key, so the list
                    // never shows rows from an earlier group.
                    listViewXPlan.Items.Clear();                    
                }                                    
                this.CheckButtonOK();               
            }
        }

        /// <summary>
        /// Looks up the case row by its ID, selects the tree node that holds it and then the
        /// matching list row; if a lookup finds nothing, the selection is left as it was.
        /// </summary>
        private void SelectCurrentXPlanItem(int CaseID)
        {
            if (File.Exists(m_dbFile))
            { 
                try
                {
                    JALVOVO hp = new JALVOVO(m_dbFile, "qry_CASES_GROUPS");
                                                                             
                    DataSet ds = hp.GetData("*","ID=" + CaseID.ToString());
                    if (ds.Tables.Count > 0)
                    {
                        DataTable dtXplan = ds.Tables[0];

                        if (dtXplan.Rows.Count > 0)
                        {
                            DataRow dr = dtXplan.Rows[0];

                            int intPARENT_ID = 0;
                            // A DBNull or empty PARENT_ID fails to parse and leaves 0, which is
                            // what sends the row down the PPO path.
                            int.TryParse(dr["PARENT_ID"].ToString(), out intPARENT_ID);
                            bool blnIsPPO = false;

                            if(intPARENT_ID == 0)
                            {
                                // For such rows the OBJ_ID names the node to search for, so OBJ_ID
                                // 7 is looked up as "PPO_7".
                                int.TryParse(dr["OBJ_ID"].ToString(), out intPARENT_ID);
                                blnIsPPO = true;
                            }

                            int intCASE_ID = 0;
                            int.TryParse(dr["ID"].ToString(), out intCASE_ID);

                            TreeNode[] nf;
                            if (blnIsPPO) nf = treeViewXPlan.Nodes.Find("PPO_" + intPARENT_ID.ToString(), true);
                            else nf = treeViewXPlan.Nodes.Find(intPARENT_ID.ToString(), true);

                            if (nf.Length != 0)
                            {
                                treeViewXPlan.SelectedNode = nf[0];
                                treeViewXPlan.SelectedNode.EnsureVisible();
                                treeViewXPlan.SelectedNode.Expand();
                                // Sent to the tree after it has been scrolled to the selected
                                // node.
                                SCStandard.SCStd.SendMessage(treeViewXPlan.Handle, 0x114, 6, 0);

                                //ListViewItem selektieren
                                ListViewItem[] lvf = listViewXPlan.Items.Find(intCASE_ID.ToString(), true);
                                // The row is found only if the list currently holds the rows of
                                // the selected node; otherwise the tree selection changes but no
                                // row is selected.
                                if (lvf.Length != 0)
                                {
                                    lvf[0].Selected = true;
                                    lvf[0].EnsureVisible();
                                    SCStandard.SCStd.SendMessage(listViewXPlan.Handle, 0x114, 6, 0);
                                }
                            }
                        }
                        dtXplan.Dispose();
                        dtXplan = null;
                    }

                    ds.Dispose();
                    ds = null;
                    hp = null;
                }
                catch (Exception ex)
                {
                    SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Aufbau der XPlan-ListView");
                }
            }
        }

        private void listViewXPlan_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(listViewXPlan.SelectedItems.Count > 0)
            { 
                 ListViewItem selectedItem = listViewXPlan.SelectedItems[0];
                 m_XPlanDesc = selectedItem.SubItems[0].Text;
                 m_XPlanName = selectedItem.SubItems[1].Text;
                 // Convert.ToInt32 throws if the third column is not numeric; BuildListViewItems
                 // always writes the row ID there.
                 m_XPlanID = Convert.ToInt32(selectedItem.SubItems[2].Text);
                 // The Tag holds the image index set in BuildListViewItems, so this is 0 to 2 or
                 // an offset PPO index.
                 m_XPlanTopology = Convert.ToInt32(selectedItem.Tag);               
            }
            this.CheckButtonOK();
        }

        private void listViewXPlan_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if(listViewXPlan.SelectedItems.Count > 0)
            {
                m_XPlanTopology = Convert.ToInt32(listViewXPlan.SelectedItems[0].Tag);
                // Reuses the OK handler, which ignores its EventArgs, so passing null is harmless.
                // The DialogResult it sets closes a modal dialog.
                buttonOK_Click(sender, null);
            }
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            // The ID is taken from the third column before the rebuild, because BuildTreeViewItems
            // does not touch the list and SelectCurrentXPlanItem needs the ID afterwards.
            int intCaseID = 0;
            TreeNode tvSelNode = treeViewXPlan.SelectedNode;
            if (listViewXPlan.SelectedItems.Count > 0)
            {
                ListViewItem selectedItem = listViewXPlan.SelectedItems[0];                             
                intCaseID = Convert.ToInt32(selectedItem.SubItems[2].Text);               
            }

            // Re-reads the groups from the current database file; the list rows are replaced only
            // when a node is selected.
            this.BuildTreeViewItems();
            //Selektiertes Element im Baum wiederherstellen
            if (tvSelNode != null) treeViewXPlan.SelectedNode = tvSelNode;

            // With no row selected, only the tree is rebuilt and the list keeps its old rows.
            if (intCaseID > 0) SelectCurrentXPlanItem(intCaseID);
        }

        private void dlgObjectManagement_XPlanung_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stored as "width;height" and "x;y", the same format the Load handler splits on ';'.
            SCStandard.SCStd.SetUserSetting("XPLAN", "DIALOGSIZE", this.Size.Width.ToString() + ";" + this.Size.Height.ToString());
            SCStandard.SCStd.SetUserSetting("XPLAN", "DIALOGPOSITION", this.Location.X.ToString() + ";" + this.Location.Y.ToString());
        }

        private void dlgObjectManagement_XPlanung_Load(object sender, EventArgs e)
        {
            String wh = SCStandard.SCStd.GetUserSettingAsString("XPLAN", "DIALOGSIZE");
            String loc = SCStandard.SCStd.GetUserSettingAsString("XPLAN", "DIALOGPOSITION");

            // An empty setting skips the restore, and the designer size and CenterParent position
            // are kept. A malformed value throws in Convert.ToInt16, and values are limited to the
            // Int16 range.
            if(wh.Length > 1) 
            { 
                string[] whArray = wh.Split(';');
                this.Width = Convert.ToInt16(whArray[0]);
                this.Height= Convert.ToInt16(whArray[1]);
            }
            if (loc.Length > 1)
            { 
                string[] locArray = loc.Split(';');
                this.Location = new Point(Convert.ToInt16(locArray[0]), Convert.ToInt16(locArray[1]));
            }
        }
    }
    /*****************************************************************************/
}
