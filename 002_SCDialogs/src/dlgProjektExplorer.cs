/*
 * Browses the SQLite project database as a tree with a list beside it, and changes that database
 * from a context menu. Tree nodes identify themselves only through their Name prefix: ROOT,
 * GROUP_<id>, PROJECT_<id> or TAB_<tab name>. Their Tag holds a plain name, or
 * "directory#extension patterns" on tab nodes. Handlers parse these prefixes and tags to get IDs
 * and paths. Almost every change writes to the database and then calls BuildTreeViewItems, which
 * recreates every node, so code that wants to keep a selection finds the node again by its Name.
 * Import reads DBF exports into staging tables on a background worker and then copies the rows
 * into GRUPPEN, PROJEKTE and ZEICHNUNGEN. Export zips a trimmed copy of the database.
 */
using ExtensionMethods;
using HPClasses;
using HPControls;
using SelveDor;
using SCStandard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TreeView = System.Windows.Forms.TreeView;

namespace SCDialogs
{
  public partial class dlgProjektExplorer : Form
  {
    public dlgProjektExplorer()
    {
      InitializeComponent();
    }

    /// <summary>
    /// InitDB opens this connection in Load. BuildTreeViewItems and all the menu handlers query
    /// through it, so it must be open before the first tree build.
    /// </summary>
    public SQLiteConnection DbProjekte { get; set; }

    /// <summary>
    /// These are extension pattern strings, one entry per tab page, in the same order as the tab
    /// nodes. CreateImageList uses them for icon keys, and BuildTreeViewItems uses them for the
    /// part of tab tags after the '#'.
    /// </summary>
    private List<String> m_ExtensionList = null;
    private ListViewColumnSorter lvColumnSorter;
    /// <summary>
    /// Created on the first selection of a tab whose directory exists. After that it is only
    /// repointed to each selected tab's directory. It is disposed in FormClosing.
    /// </summary>
    private System.IO.FileSystemWatcher m_fsWatcher = null;
    /// <summary>
    /// Non-empty only during lvProjects_DoubleClick. mnuItemProjectOpen_Click passes it to the new
    /// project window.
    /// </summary>
    private string m_File2Open = string.Empty;
    /// <summary>
    /// Set by mnuItemProjectsImport_Click just before the worker starts, because
    /// bw_ImportProjectDBF reads the temp directory from this field instead of from worker
    /// arguments.
    /// </summary>
    private string m_TmpDir = string.Empty;
    /// <summary>
    /// The worker and the progress dialog are shared between the import handler, the worker body
    /// and the progress and completion handlers.
    /// </summary>
    BackgroundWorker backgroundWorker;
    dlgProgress dlgWorkingInfo;
    /// <summary>
    /// Tells the worker whether PRJGROUP.DBF was found and must be staged too.
    /// </summary>
    private bool m_ImportGroups = false;
    public ProgressBar StatusProgressBar { get; set; }
    /// <summary>
    /// The order matters. The database must be open before the tree is built. m_ExtensionList must
    /// be filled before CreateImageList registers icons and before the tab nodes build their tags.
    /// </summary>
    private void dlgProjektExplorer_Load(object sender, EventArgs e)
    {
      InitDB();
      m_ExtensionList = SCStd.GetTabPageExtensions();
      CreateImageList();
      BuildTreeViewItems();
      BuildListViewColumns();
      lvColumnSorter = new ListViewColumnSorter();
      this.lvProjects.ListViewItemSorter = lvColumnSorter;
      // The own-projects check mark comes from the stored setting ("1" means on).
      // BuildTreeViewItems reads this Checked state to choose its SQL.
      mnuItemShowOwnProjects.Checked = SCStd.GetUserSettingAsString("PROJEKTEXPLORER", "SHOWOWNPROJECTS") == "1";
      // The archive item is hidden whenever the CAD product setting contains "BRICS" in any letter
      // case.
      mnuItemProjectArchiv.Visible = !SCStd.GetUserSettingAsString("CAD", "PRODUCT").ToUpper().Contains("BRICS");
    }
    /// <summary>
    /// When the path does not exist, no watcher is created and m_fsWatcher stays null.
    /// BuildListViewItems then tries again on the next tab selection.
    /// </summary>
    private void InitFSWatcher(string WatchPath)
    {
      if (Directory.Exists(WatchPath))
      {
        m_fsWatcher = new FileSystemWatcher()
        {
          Filter = "*.*",
          NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite
                          | NotifyFilters.CreationTime
        };

        m_fsWatcher.Changed += this.FileListChanged;
        m_fsWatcher.Created += this.FileListChanged;
        m_fsWatcher.Deleted += this.FileListChanged;
        m_fsWatcher.Renamed += this.FileListChanged;
        // Path is assigned after the handlers are attached and before EnableRaisingEvents, so no
        // event arrives before a handler is attached.
        m_fsWatcher.Path = WatchPath;
        m_fsWatcher.EnableRaisingEvents = true;
      }
    }

    /// <summary>
    /// FileSystemWatcher raises its events on a thread-pool thread, so the list rebuild is posted
    /// to the UI thread with BeginInvoke. Every change, create, delete or rename leads to a full
    /// rebuild of the list.
    /// </summary>
    private void FileListChanged(object source, FileSystemEventArgs e)
    {
      this.BeginInvoke(new Action(() =>
      {
        this.BuildListViewItems();
      }));
    }

    /// <summary>
    /// The first entry of LASTUSEDPROJECTS counts as the last project. Its node is found by a Tag
    /// equal to that name, which fits project and group nodes, because tab tags carry a
    /// "path#patterns" string.
    /// </summary>
    public void LoadLastProject()
    {
      bool LastProjectOpen = SCStd.GetUserSettingAsInt("PROGRAMMSTART", "PROJEKTOEFFNEN") == 1;
      string LetztesProjekt = string.Empty;
      string[] ProjectList = SCStd.GetUserSettingsAsList("LASTUSEDPROJECTS");
      if (ProjectList.Length > 0)
      {
        LetztesProjekt = ProjectList[0];
        TreeNode[] tna = tvProjects.Descendants().Where(x => (x.Tag is string) && (x.Tag as string) == LetztesProjekt).ToArray();
        TreeNode tn = tna.FirstOrDefault();
        if (tn != null)
        {
          tvProjects.SelectedNode = tn;
          tvProjects.SelectedNode.EnsureVisible();
        }
      }
      // The open runs only when the start setting is 1 and a name was read. It opens whatever is
      // selected at that point: the found node, or the node that BuildTreeViewItems selected.
      if (LastProjectOpen && LetztesProjekt != string.Empty) mnuItemProjectOpen_Click(null, null);
    }
    /// <summary>
    /// The node kind is read from the Name prefix. A project whose drawing directory is missing has
    /// "nicht vorhanden!" in its Text, added by BuildTreeViewItems. That moves it from the normal
    /// project actions to the repair actions. Example: "PROJECT_4" with the suffix enables only the
    /// three repair items.
    /// </summary>
    private void tvProjects_AfterSelect(object sender, TreeViewEventArgs e)
    {
      BuildListViewItems();
      bool IsRootElement = e.Node.Name.Contains("ROOT");
      bool IsProjectElement = e.Node.Name.Contains("PROJECT_") && !e.Node.Text.Contains("nicht vorhanden!");
      bool IsProjectElementNotExist = e.Node.Name.Contains("PROJECT_") && e.Node.Text.Contains("nicht vorhanden!");
      bool IsGroupElement = e.Node.Name.Contains("GROUP_");
      bool IsTabElement = e.Node.Name.Contains("TAB_");

      this.mnuItemProjectOpen.Enabled = IsProjectElement | IsTabElement;
      this.mnuItemProjectNew.Enabled = IsRootElement | IsGroupElement;
      this.mnuItemProjectsExportCurrent.Enabled = IsProjectElement;
      this.mnuItemProjectsImport.Enabled = IsRootElement | IsGroupElement;
      this.mnuItemProjectsRead.Enabled = IsRootElement | IsGroupElement;
      this.mnuItemProjectRename.Enabled = IsProjectElement;
      this.mnuItemProjectsDelete.Enabled = IsProjectElement;
      this.mnuItemProjectRepairChooseDirectory.Enabled = IsProjectElementNotExist;
      this.mnuItemProjectRepairCreateStructure.Enabled = IsProjectElementNotExist;
      this.mnuItemProjectRepair.Enabled = IsProjectElementNotExist;
      this.mnuItemProjectArchiv.Enabled = IsProjectElement;
      this.mnuItemGroupNew.Enabled = IsRootElement | IsGroupElement;
      this.mnuItemGroupRename.Enabled = IsGroupElement;
      this.mnuItemGroupDelete.Enabled = IsGroupElement;
      // A tab node of a project with a missing directory has no usable path, so the explorer item
      // checks the parent's text in upper case. e.Node.Parent exists for every TAB_ node.
      this.mnuItemOpenExplorer.Enabled = IsTabElement && !e.Node.Parent.Text.ToUpper().Contains("NICHT VORHANDEN!");
      // Root and tab nodes cannot be renamed. Group and project renames end up in
      // tvProjects_AfterLabelEdit.
      tvProjects.LabelEdit = !(IsRootElement | IsTabElement);
      // Only normal project nodes are remembered. A project with a missing directory is skipped,
      // because its Text carries the suffix.
      if (IsProjectElement) SCStd.SetUserSetting("PROJEKTEXPLORER", "LASTSELECTEDPROJECT", e.Node.Text);
    }
    private void BuildTreeViewItems()
    {
      BuildTreeViewItems(string.Empty);
    }
    /// <summary>
    /// Rebuilds the whole tree from the database. cProjectName picks the project to select. An
    /// empty name falls back to the stored LASTSELECTEDPROJECT. When no project matches, the root
    /// is selected.
    /// </summary>
    private void BuildTreeViewItems(string cProjectName)
    {
      Font Fn = new Font(this.tvProjects.Font, FontStyle.Bold);

      if (cProjectName.Length == 0) cProjectName = SCStd.GetUserSettingAsString("PROJEKTEXPLORER", "LASTSELECTEDPROJECT");


      string cUserFilter = string.Empty;
      // The user filter is one upper-cased string. When "own projects" is on, the current user
      // replaces the stored name list. Each project's BEARB_NAME is then tested as a substring of
      // it. Example: filter "MEIER;SCHULZ" keeps a project edited by "Meier".
      bool UserFilter = SCStd.GetUserSettingAsInt("PROJEKTEXPLORER", "SHOWUSERFILTER") == 1;
      if (UserFilter) cUserFilter = SCStd.GetUserSettingAsString("PROJEKTEXPLORER", "USERFILTERNAMES");

      bool ActiveProjects = SCStd.GetUserSettingAsInt("PROJEKTEXPLORER", "SHOWACTIVEPROJECTS") == 1;

      bool ShowOwnProjects = SCStd.GetUserSettingAsInt("PROJEKTEXPLORER", "SHOWOWNPROJECTS") == 1;
      if (ShowOwnProjects) cUserFilter = SCStd.UserInfo[1];
      cUserFilter = cUserFilter.ToUpper();

      this.tvProjects.Nodes.Clear();
      TreeNode tn = new TreeNode() { NodeFont = Fn, Text = "SelraTix-Projekte     ", Name = "ROOT", ImageIndex = 0, SelectedImageIndex = 0 };

      this.tvProjects.Nodes.Add(tn);
      TreeNode tns = null;

      if (DbProjekte.State == ConnectionState.Open)
      {
        SQLiteCommand command = new SQLiteCommand(DbProjekte);
        string ptabfilter, punterpausch;

        TreeNode MyNode;

        // Projektgruppen einlesen
        string sql = string.Empty;
        // Groups are read in parent_id order. Find only searches nodes that were already added, so
        // a group whose parent has not been added yet is placed under the root.
        sql = "select id,name,parent_id from gruppen order by parent_id, upper(name)";
        command.CommandText = sql;
        SQLiteDataReader reader = command.ExecuteReader();
        while (reader.Read())
        {
          tn = new TreeNode()
          {
            Text = (string)reader["NAME"],
            Tag = (string)reader["NAME"],
            Name = "GROUP_" + reader["ID"].ToString(),
            ImageIndex = 1,
            SelectedImageIndex = 2
          };
          MyNode = this.tvProjects.Nodes[0];
          // A parent_id of 0 means the root. Any other value is looked up as GROUP_<parent_id>
          // anywhere in the tree.
          if (reader["PARENT_ID"].ToString() != "0")
          {
            TreeNode[] tna = this.tvProjects.Nodes.Find("GROUP_" + reader["PARENT_ID"].ToString(), true);
            if (tna.Length > 0) MyNode = tna[0]; // Parentgroup
          }

          MyNode.Nodes.Add(tn);
        }
        reader.Close();
        reader = null;

        List<string> TabPageNames = new List<string>();
        TabPageNames = SCStd.GetTabPageNames();
        //---- Progressbar initialisieren
        command.CommandText = "select count(*) as COUNT from PROJEKTE";
        reader = command.ExecuteReader();
        reader.Read();
        double pct = System.Convert.ToDouble(reader["COUNT"]);
        reader.Close();
        //----
        if (mnuItemShowOwnProjects.Checked)
        {
          sql = "select * from PROJEKTE where ERZ_NAME=@ErzName";
          command.Parameters.AddWithValue("@ErzName", SCStd.ShortUserName());

          sql = sql + " order by PARENT_ID, NAME";
        }
        else
        {
          sql = "select * from PROJEKTE order by PARENT_ID, NAME";
        }

        // Replace only matches the exact text "order by PARENT_ID, NAME", which both branches
        // above end with.
        if (SCStd.GetUserSettingAsInt("PROJEKTEXPLORER", "ORDERNOCASE") == 1)
        {
          sql = sql.Replace("order by PARENT_ID, NAME", "order by PARENT_ID, UPPER(NAME)");
        }

        command.CommandText = sql;
        reader = command.ExecuteReader();
        double lo = 0d;
        while (reader.Read())
        {
          // Projekte einlesen
          tn = new TreeNode();
          lo = lo + 1;
          bool showproject = true;
          // A filtered project is skipped before it is attached, so the TreeNode created above is
          // simply dropped.
          if (cUserFilter.Length > 0 && !cUserFilter.Contains(((string)reader["BEARB_NAME"]).ToUpper())) continue;

          tn.Text = (string)reader["NAME"];
          // Only Z_PFAD decides whether a project counts as missing. The node is greyed and its
          // Text gets the "nicht vorhanden!" suffix that AfterSelect, BuildListViewItems and the
          // open handler check. With the active-only setting the node is not attached at all.
          if (!Directory.Exists((string)reader["Z_PFAD"]))
          {
            if (ActiveProjects) showproject = false;
            tn.ForeColor = System.Drawing.Color.LightSlateGray;
            tn.Text = tn.Text + " - Verzeichnis für Zeichnungen (" + (string)reader["Z_PFAD"] + ") nicht vorhanden!";
          }

          tn.Name = "PROJECT_" + reader["ID"].ToString();
          tn.ImageIndex = 3;
          tn.SelectedImageIndex = 4;
          tn.Tag = (string)reader["NAME"];
          MyNode = this.tvProjects.Nodes[0];
          if (reader["PARENT_ID"].ToString() != "0")
          {
            TreeNode[] tna = tvProjects.Nodes.Find("GROUP_" + reader["PARENT_ID"].ToString(), true);
            if (tna.Length > 0) MyNode = tna[0];
          }

          // The match uses the database name, not the node text, so a project with a missing
          // directory can still be the one chosen for selection.
          if ((string)reader["NAME"] == cProjectName) tns = tn;

          if (showproject) MyNode.Nodes.Add(tn);

          // The tab children are built under the project node even when that node was not
          // attached.
          MyNode = tn;
          // Each tab takes its directory column from the letter at position pi in "ZRSTKM" plus
          // "_PFAD". Example: pi 1 gives Z_PFAD, pi 2 gives R_PFAD, and so on up to pi 6, M_PFAD.
          // Tab page names, these letters and m_ExtensionList must stay in the same order. More
          // than six tab pages would run past the string.
          ptabfilter = "ZRSTKM";
          punterpausch = "_PFAD";

          int pi = 1;

          foreach (string rbext in TabPageNames)
          {
            tn = new TreeNode();
            tn.Text = rbext;
            tn.ForeColor = MyNode.ForeColor;
            tn.Name = "TAB_" + rbext;
            // The tag becomes "<directory>#<patterns>". Example: "C:\P\Z\" with "*.dwg" gives
            // "C:\P\Z\#*.dwg". BuildListViewItems and OpenExplorer_Click split it at the first
            // '#'.
            tn.Tag = ((string)reader[ptabfilter.Substring(pi - 1, 1) + punterpausch] + "#" + m_ExtensionList[pi - 1]);
            // Image indexes 0 to 5 are the fixed images from CreateImageList, and index 6 onward
            // are the extension icons in list order. The offset 5 + pi therefore lines up when
            // each extension entry adds exactly one icon.
            tn.ImageIndex = (5 + pi);
            tn.SelectedImageIndex = (5 + pi);
            MyNode.Nodes.Add(tn);
            pi = pi + 1;
          }
        }
        reader.Close(); reader = null;
        command.Dispose(); command = null;
      }
      // Setting SelectedNode raises AfterSelect, which rebuilds the list and sets the menu states
      // for the new selection.
      if (tns != null) // Letztes gewähltes Projekt wurde gefunden
      {
        this.tvProjects.SelectedNode = tns;
        this.tvProjects.SelectedNode.EnsureVisible();

      }
      else // Erstes Element der Zeichnungsbaumes wird ausgewählt
      {
        this.tvProjects.SelectedNode = this.tvProjects.Nodes[0];
      }
      this.tvProjects.Nodes[0].EnsureVisible();
      this.tvProjects.Nodes[0].Expand();
    }
    /// <summary>
    /// The column order (name, size, date) matches the order of the SubItems that
    /// BuildListViewItems adds for files.
    /// </summary>
    private void BuildListViewColumns()
    {
      ColumnHeader ch = new ColumnHeader()
      {
        Text = "Name",
        Name = "Name",
        Width = 50,
        TextAlign = System.Windows.Forms.HorizontalAlignment.Left
      };
      this.lvProjects.Columns.Add(ch);

      ch = new ColumnHeader()
      {
        Text = "Größe",
        Name = "Größe",
        Width = 50,
        TextAlign = System.Windows.Forms.HorizontalAlignment.Right
      };
      this.lvProjects.Columns.Add(ch);

      ch = new ColumnHeader()
      {
        Text = "Änderungsdatum",
        Name = "Änderungsdatum",
        Width = 50,
        TextAlign = System.Windows.Forms.HorizontalAlignment.Left
      };

      this.lvProjects.Columns.Add(ch);

      this.lvProjects.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
    }

    /// <summary>
    /// Fixed indexes in the order they are added: 0 the application image, 1 and 2 the same
    /// closed-folder image, 3 folder_open, 4 projectclosed and 5 projectopen. Tree and list nodes
    /// refer to these numbers directly.
    /// </summary>
    private void CreateImageList()
    {
      this.imgListProjektExplorer.Images.Add(SCDialogs.Properties.Resources.sc17_32x32);
      // Bitmap(Type, string) loads an embedded resource from the assembly and namespace of this
      // form's type.
      this.imgListProjektExplorer.Images.Add(new System.Drawing.Bitmap(GetType(), "folder_closed_32x32.png"));
      this.imgListProjektExplorer.Images.Add(new System.Drawing.Bitmap(GetType(), "folder_closed_32x32.png"));
      this.imgListProjektExplorer.Images.Add(new System.Drawing.Bitmap(GetType(), "folder_open.png"));
      this.imgListProjektExplorer.Images.Add(new System.Drawing.Bitmap(GetType(), "projectclosed.png"));
      this.imgListProjektExplorer.Images.Add(new System.Drawing.Bitmap(GetType(), "projectopen.png"));

      foreach (string cstdexts1 in m_ExtensionList)
      {
        string cstdexts = cstdexts1;
        // One entry can hold several patterns separated by ';'. The trailing ';' is added so that
        // a single pattern splits the same way. Example: "*.dwg;*.dxf" adds two icons, keyed
        // "*.dwg" and "*.dxf".
        if (!cstdexts.EndsWith(";")) cstdexts = cstdexts + ";";
        string[] cstdextsa = cstdexts.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string cstdext in cstdextsa)
        {
          try
          {
            // The pattern text is the image key that BuildListViewItems uses as ImageKey. A failed
            // icon lookup skips that pattern, so later numeric indexes move down by one.
            this.imgListProjektExplorer.Images.Add(cstdext, SCStd.GetStdIcon(cstdext, true));
          }
          catch { }
        }
      }
      // Tree and list share this single image list, so the fixed indexes mean the same image in
      // both.
      this.tvProjects.ImageList = this.imgListProjektExplorer;
      this.lvProjects.SmallImageList = this.imgListProjektExplorer;
      this.lvProjects.LargeImageList = this.imgListProjektExplorer;
    }
    private void InitDB()
    {
      // The database file name is passed through JALVOVO.ChkDBFileName before the connection
      // string is built.
      DbProjekte = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(SCStd.GetProjectDBDir() + "SCProjekte.db"));
      DbProjekte.Open();
      if (DbProjekte.State == ConnectionState.Open)
      {
        using (SQLiteCommand command = new SQLiteCommand(DbProjekte))
        {
          // Auf temporäre Weise sicherstellen, dass die parent_id mit id aus gruppen übereinstimmt
          try
          {
            // Projects that point to a group no longer in gruppen are moved to the root (0). That
            // keeps the tree and the drag, rename and delete logic working on existing group IDs.
            // A failure is logged, not thrown, so the form still loads.
            command.CommandText = "update projekte set parent_id=0 where parent_id not in (select id from gruppen)";
            command.ExecuteNonQuery();
          }
          catch (Exception e)
          {
            SCStd.WriteSCErrorLog(e, "Fehler beim Rücksetzen der Parent_ID");
          }
        }
      }
    }
    /// <summary>
    /// Fills the list for the selected node. Root and groups list their direct child groups and
    /// projects, a project lists its tab nodes, and a tab lists the matching files in its
    /// directory. For a project with a missing directory the list is left as it was.
    /// </summary>
    private void BuildListViewItems()
    {
      TreeNode tn = this.tvProjects.SelectedNode;
      if (tn != null)
      {
        if (!tn.Text.Contains("nicht vorhanden!"))
        {
          this.lvProjects.Items.Clear();

          if (tn.Name.Contains("GROUP") || tn.Name.Contains("ROOT"))
          {
            double pct = tn.Nodes.Count;
            double li = 0;
            foreach (TreeNode tnChild in tn.Nodes)
            {
              li++;
              ListViewItem lvItem = new ListViewItem() { Text = tnChild.Text, Name = tnChild.Text };
              // The numbers refer to the fixed images: 1 for groups, 3 for projects.
              if (tnChild.Name.Contains("GROUP")) lvItem.ImageIndex = 1;
              if (tnChild.Name.Contains("PROJECT")) lvItem.ImageIndex = 3;
              this.lvProjects.Items.Add(lvItem);
            }
          }
          if (tn.Name.Contains("PROJECT"))
          {
            foreach (TreeNode tnChild in tn.Nodes)
            {
              // A project's tab children bring their own image index, which was set as 5 + pi in
              // BuildTreeViewItems.
              ListViewItem lvItem = new ListViewItem() { Text = tnChild.Text, ImageIndex = tnChild.ImageIndex };
              this.lvProjects.Items.Add(lvItem);
            }
          }
          if (tn.Name.Contains("TAB_"))
          {
            string p = (string)tn.Tag;
            // The tag is split at the first '#'. Example: "C:\P\Z\#*.dwg;*.dxf" gives the
            // directory "C:\P\Z\" and the patterns "*.dwg;*.dxf".
            string exts = p.Substring(p.IndexOf("#") + 1); p = p.Substring(0, p.IndexOf("#"));
            // The watcher is created once, on the first tab with an existing directory, and
            // afterwards only its Path is changed. Until then the null check retries creation on
            // each tab selection.
            if (m_fsWatcher == null) InitFSWatcher(p); // Beim ersten mal m_fsWatcher initalisieren
            if (m_fsWatcher != null && Directory.Exists(p)) m_fsWatcher.Path = p;

            if (!exts.EndsWith(";")) exts = exts + ";";
            string[] extsa = exts.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string ext in extsa)
            {
              if (Directory.Exists(p))
              {
                DirectoryInfo pdi = new DirectoryInfo(p);
                // All files are read (Mono matches patterns case-sensitively). The check below
                // keeps only exact extensions, ignoring case, and drops any pattern not of the
                // form "*" + extension.
                FileInfo[] fis = pdi.GetFiles();
                foreach (FileInfo fi in fis)
                {
                  // Example: a file named "plan.DWG" gives "*.DWG", which equals the pattern "
                  // *.dwg " after Trim and ToUpper.
                  if (("*" + fi.Extension.ToUpper()) == (ext.Trim().ToUpper()))
                  {
                    ListViewItem li = new ListViewItem() { Text = fi.Name, Name = fi.Name };
                    // Size is the raw byte count as text, and the date column joins the short date
                    // and short time of the last write.
                    li.SubItems.Add(fi.Length.ToString());
                    li.SubItems.Add(fi.LastWriteTime.ToShortDateString() + " " + fi.LastWriteTime.ToShortTimeString());
                    // The key is the pattern text, the same key that CreateImageList used when it
                    // added the icon.
                    li.ImageKey = ext;
                    this.lvProjects.Items.Add(li);

                  }
                }
              }
            }
          }
          this.lvProjects.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
          this.lvProjects.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }
      }
    }
    private void lvProjects_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      // Check to see if the column clicked is already set to sort... If it is, then switch Asceding / Desceding
      if (e.Column == lvColumnSorter.SortColumn)
      {
        if (lvColumnSorter.Order == SortOrder.Ascending)
        {
          lvColumnSorter.Order = SortOrder.Descending;
        }
        else
        {
          lvColumnSorter.Order = SortOrder.Ascending;
        }
      }
      else
      {
        // Set the sort column to the new column.
        lvColumnSorter.SortColumn = e.Column;
        lvColumnSorter.Order = SortOrder.Ascending;
      }

      // Perform the sort with the new settings so that it actually sorts!
      this.lvProjects.Sort();
    }
    /// <summary>
    /// The drag data is the selected node, not e.Item. DragOver and DragDrop read it back as a
    /// TreeNode. The Copy effect is the one DragOver offers, so both must stay the same.
    /// </summary>
    private void tvProjects_ItemDrag(object sender, ItemDragEventArgs e)
    {
      TreeView tv = (sender as System.Windows.Forms.TreeView);
      if (tv != null)
      {
        if (tv.SelectedNode != null)
        {
          tv.DoDragDrop(tv.SelectedNode, DragDropEffects.Copy);
          System.Diagnostics.Debug.WriteLine("tv-selectednode: " + tv.SelectedNode.Name);
        }
      }
    }
    /// <summary>
    /// A drop is allowed only for a group or project node onto a group or the root, and not onto
    /// the node's current parent. Example: a project under GROUP_3 is refused on GROUP_3 and
    /// accepted on ROOT. With Effect left at None, no DragDrop event follows.
    /// </summary>
    private void tvProjects_DragOver(object sender, DragEventArgs e) // from, target
    {
      e.Effect = DragDropEffects.None;

      TreeNode tndrop = this.tvProjects.GetNodeAt(this.tvProjects.PointToClient(new Point(e.X, e.Y)));
      TreeNode tnd = e.Data.GetData(typeof(TreeNode)) as TreeNode;

      if (tnd != null && tndrop != null)
      {
        System.Diagnostics.Debug.WriteLine("tvProjects_DragOver tns:" + tnd.Name + " -- " + tnd.Text + " tnd: " + tndrop.Name + " " + tndrop.Text);
        if ((tnd.Name.Contains("GROUP_") &&
                  (tndrop.Name.Contains("GROUP_") || tndrop.Name.Contains("ROOT"))
              || (tnd.Name.Contains("PROJECT_") &&
                      (tndrop.Name.Contains("GROUP_") || tndrop.Name.Contains("ROOT")))) && tndrop != tnd.Parent)
        {

          e.Effect = DragDropEffects.Copy;
        }

      }
    }
    private void tvProjects_DragDrop(object sender, DragEventArgs e) // from, target
    {
      // The target is found again from the screen coordinates, because DragEventArgs carries no
      // node.
      TreeNode tndrop = this.tvProjects.GetNodeAt(this.tvProjects.PointToClient(new Point(e.X, e.Y)));
      TreeNode tnd = e.Data.GetData(typeof(TreeNode)) as TreeNode;
      if (tnd != null && tndrop != null)
      {
        if (tndrop.Name.Contains("GROUP_") || tndrop.Name.Contains("ROOT"))
        {
          // IDs are the text after the last '_'. Example: "PROJECT_12" gives 12. "ROOT" has no
          // '_', so the new parent stays 0, the root.
          int cID = System.Convert.ToInt32(tnd.Name.Substring(tnd.Name.LastIndexOf("_") + 1));
          int nID = 0;
          if (tndrop.Name.Contains("_"))
            nID = System.Convert.ToInt32(tndrop.Name.Substring(tndrop.Name.LastIndexOf("_") + 1));

          SQLiteCommand command = new SQLiteCommand(DbProjekte);
          string table = "";
          // The table is chosen from the dragged node's prefix. Only GROUP_ and PROJECT_ nodes
          // reach this point, because DragOver refuses everything else.
          if (tnd.Name.Contains("GROUP_")) table = "GRUPPEN";
          if (tnd.Name.Contains("PROJECT_")) table = "PROJEKTE";

          command.CommandText = "update " + table + " set PARENT_ID=" + nID.ToString() + " where ID=" + cID.ToString();
          command.ExecuteNonQuery();
          command.Dispose();
          BuildTreeViewItems();
        }
      }
    }
    private void tvProjects_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // Selecting on every mouse button, including right-click, makes the context menu act on the
      // clicked node, because every handler works on SelectedNode.
      tvProjects.SelectedNode = e.Node;
    }
    private void OpenExplorer_Click(object sender, EventArgs e)
    {
      // This is only enabled for tab nodes, whose Tag is "directory#patterns". The part before '#'
      // is opened with explorer's /e switch.
      string bpfad = (string)this.tvProjects.SelectedNode.Tag;
      bpfad = bpfad.Substring(0, bpfad.IndexOf("#"));
      if (System.IO.Directory.Exists(bpfad)) System.Diagnostics.Process.Start("explorer.exe", "/e,"+bpfad);
    }
    /// <summary>
    /// Offers every project name in the database, including projects hidden by the filters. Those
    /// have no tree node, so selecting one of them changes nothing.
    /// </summary>
    public void projektSuchenToolStripMenuItem_Click(object sender, EventArgs e)
    {
      List<string> EndList = new List<string>();
      SQLiteCommand command = new SQLiteCommand(DbProjekte);
      command.CommandText = "select NAME from PROJEKTE order by NAME";
      SQLiteDataReader reader = command.ExecuteReader();
      while (reader.Read())
      {
        EndList.Add((string)reader["NAME"]);
      }
      reader.Close();
      if (EndList.Count > 0)
      {
        dlgSearch cSearch = new dlgSearch("Suche SelraTix-Projekt", "Bitte wählen Sie ein Element aus der Liste aus.", EndList);
        cSearch.ShowDialog(this);
        if (cSearch.DialogResult == System.Windows.Forms.DialogResult.OK && cSearch.cSelection.Length > 0)
        {
          // The command is reused: its text is replaced and the name parameter added once the
          // first reader is closed.
          command.CommandText = "select id from projekte where name=@Name";
          command.Parameters.AddWithValue("@Name", cSearch.cSelection);
          reader = command.ExecuteReader();
          reader.Read();
          if (reader.HasRows)
          {
            TreeNode[] tna = tvProjects.Nodes.Find("PROJECT_" + reader["ID"].ToString(), true);
            if (tna.Length > 0)
            {
              // The found node always has a parent, the root or a group, and that parent is
              // expanded so the node can be shown.
              tna[0].Parent.Expand();
              this.tvProjects.SelectedNode = tna[0];
              tna[0].EnsureVisible();
            }
          }
        }
        command.Dispose();
        command = null;
        cSearch = null;
      }
    }
    private void anzeigeAktualisierenToolStripMenuItem_Click(object sender, EventArgs e)
    {
      BuildTreeViewItems();
    }
    private void tvProjects_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
    {
    }
    /// <summary>
    /// e.Label is null when editing was cancelled or the text did not change, and empty labels are
    /// ignored. The ID is the number after the first '_'. Groups are renamed without a duplicate
    /// check. Projects are checked by exact name first.
    /// </summary>
    private void tvProjects_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
    {
      if (e.Label != null && e.Label.Length > 0)
      {
        if (e.Node.Name.Contains("GROUP_"))
        {
          int ID = System.Convert.ToInt32(e.Node.Name.Substring(e.Node.Name.IndexOf("_") + 1));
          SQLiteCommand command = new SQLiteCommand(DbProjekte);
          command.CommandText = "update GRUPPEN set NAME=@Name where ID=" + ID.ToString();
          command.Parameters.AddWithValue("@Name", e.Label);
          command.ExecuteNonQuery();
          command.Dispose(); command = null;
        }
        if (e.Node.Name.Contains("PROJECT_"))
        {
          int ID = System.Convert.ToInt32(e.Node.Name.Substring(e.Node.Name.IndexOf("_") + 1));
          SQLiteCommand command = new SQLiteCommand(DbProjekte);
          // Prüfen, ob es bereits ein Projekt mit diesem namen gibt
          command.CommandText = "select NAME from PROJEKTE where NAME=@Name";
          command.Parameters.AddWithValue("@Name", e.Label);
          SQLiteDataReader reader = command.ExecuteReader();
          if (reader.HasRows)
          {
            System.Windows.Forms.MessageBox.Show("Ich habe bereits ein Projekt mit dem Namen " + e.Label + " in der Datenbank gefunden!" + System.Environment.NewLine + "Bitte geben Sie einen anderen Namen ein.", "SelraTix-Projekt umbenennen", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // CancelEdit keeps the old text, and BeginEdit puts the node straight back into edit
            // mode so the user can enter another name.
            e.CancelEdit = true;
            tvProjects.SelectedNode.BeginEdit();
            reader.Close();
          }
          else
          {
            reader.Close();
            // The tree is not rebuilt, so the node's Tag keeps the old name until the next
            // BuildTreeViewItems.
            command.CommandText = "update PROJEKTE set NAME=@Name where ID=" + ID.ToString();
            command.ExecuteNonQuery();
          }
          reader = null; command.Dispose(); command = null;
        }
      }
    }
    private void mnuItemProjectRename_Click(object sender, EventArgs e)
    {
      BeginTVItemEdit("PROJECT_");

    }
    private void mnuItemGroupRename_Click(object sender, EventArgs e)
    {
      BeginTVItemEdit("GROUP_");
    }
    /// <summary>
    /// Editing starts only when the selected node's Name contains the given prefix, so each menu
    /// item does nothing on other node types. LabelEdit must also be on, and AfterSelect turns it
    /// off for root and tab nodes.
    /// </summary>
    private void BeginTVItemEdit(string cNodeType)
    {
      if (tvProjects.SelectedNode != null)
      {
        if (tvProjects.SelectedNode.Name.Contains(cNodeType))
        {
          if (!tvProjects.SelectedNode.IsEditing) tvProjects.SelectedNode.BeginEdit();
        }
      }
    }

    private void mnuItemShowOwnProjects_Click(object sender, EventArgs e)
    {
      // The check mark is toggled by hand and stored as "1" or "0". BuildTreeViewItems reads both
      // the setting and this Checked state.
      mnuItemShowOwnProjects.Checked = !mnuItemShowOwnProjects.Checked;
      SCStd.SetUserSetting("PROJEKTEXPLORER", "SHOWOWNPROJECTS", mnuItemShowOwnProjects.Checked ? "1" : "0");
      BuildTreeViewItems();
    }

    private void mnuItemShowActiveProjects_Click(object sender, EventArgs e)
    {
      // Stored as "1" or "0". BuildTreeViewItems reads this setting to drop projects with a
      // missing directory.
      mnuItemShowActiveProjects.Checked = !mnuItemShowActiveProjects.Checked;
      SCStd.SetUserSetting("PROJEKTEXPLORER", "SHOWACTIVEPROJECTS", mnuItemShowActiveProjects.Checked ? "1" : "0");
      BuildTreeViewItems();

    }

    private void mnuItemProjectDelete_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Deletes the group and moves its direct child groups and projects one level up, to the parent
    /// group or the root (0). Example: deleting GROUP_7, which sits under GROUP_2, sets PARENT_ID 2
    /// on every row that had 7. Deeper levels keep their own parents.
    /// </summary>
    private void mnuItemGroupDelete_Click(object sender, EventArgs e)
    {
      string cGroup = (string)tvProjects.SelectedNode.Tag; // Alter Gruppenname
      int GroupID = System.Convert.ToInt32(tvProjects.SelectedNode.Name.Replace("GROUP_", string.Empty)); // Alte Gruppen ID
      int parentGroupID = 0; // Default Root
      // Only the parent's Name counts: a parent named ROOT leaves the target at 0.
      if (tvProjects.SelectedNode.Parent.Name.Contains("GROUP_"))
        parentGroupID = System.Convert.ToInt32(tvProjects.SelectedNode.Parent.Name.Replace("GROUP_", string.Empty)); // Neue Gruppen ID

      if (System.Windows.Forms.MessageBox.Show("Soll ich die Projektgruppe " + cGroup + " wirklich löschen?", "SelraTix-Projektgruppe löschen", MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        SQLiteCommand command = new SQLiteCommand(DbProjekte);

        // gruppe löschen
        command.CommandText = "delete from GRUPPEN where ID=" + GroupID.ToString();
        command.ExecuteNonQuery();

        // Übernehmende Gruppe vergeben
        command.CommandText = "update GRUPPEN set PARENT_ID=" + parentGroupID.ToString() + " where PARENT_ID=" + GroupID.ToString();
        command.ExecuteNonQuery();

        command.CommandText = "update PROJEKTE set PARENT_ID=" + parentGroupID.ToString() + " where PARENT_ID=" + GroupID.ToString();
        command.ExecuteNonQuery();


        command.Dispose();
        command = null;
        BuildTreeViewItems();
      }
    }

    private void tvProjects_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.F2)
      {
        if (tvProjects.SelectedNode.Name.Contains("_"))
        {
          // The prefix runs up to and including the first '_'. Example: "PROJECT_5" gives
          // "PROJECT_" and "TAB_DWG" gives "TAB_". Each node type is therefore edited through the
          // same check. ROOT has no '_' and is skipped.
          string pType = tvProjects.SelectedNode.Name.Substring(0, tvProjects.SelectedNode.Name.IndexOf("_") + 1);
          BeginTVItemEdit(pType);
        }
      }
    }

    /// <summary>
    /// The parent is the selected group, or 0 for any other selection. The new node is added under
    /// the selected node and selected, without rebuilding the tree.
    /// </summary>
    private void mnuItemGroupNew_Click(object sender, EventArgs e)
    {
      dlgInput cINput = new dlgInput("Neue Gruppe", "Bitte geben Sie den Namen für die neue Gruppe ein");
      cINput.ShowDialog(this);
      int ParentGroupID = 0;
      if (cINput.DialogResult == DialogResult.OK && cINput.Input.Length > 0)
      {
        if (tvProjects.SelectedNode.Name.Contains("GROUP_"))
          ParentGroupID = System.Convert.ToInt32(tvProjects.SelectedNode.Name.Replace("GROUP_", string.Empty));

        SQLiteCommand command = new SQLiteCommand(DbProjekte);
        // LIKE compares ASCII letters without regard to case, so "bau" counts as a duplicate of
        // "Bau" on the same level. '%' and '_' in the input act as wildcards.
        command.CommandText = "select NAME from GRUPPEN where NAME like @Name and PARENT_ID=" + ParentGroupID.ToString();
        command.Parameters.AddWithValue("@Name", cINput.Input);
        SQLiteDataReader reader = command.ExecuteReader();
        // On this path the reader stays open until the shared clean-up at the end of the block.
        if (reader.HasRows)
        {
          MessageBox.Show("Ich habe bereits eine Gruppe mit dem Namen " + cINput.Input + " in dieser Ebene gefunden!" + Environment.NewLine + "Bitte verwenden Sie einen anderen Namen oder markieren Sie vorher eine andere Ebene", "Neue Projektgruppe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        else
        {
          reader.Close();
          command.CommandText = "insert into GRUPPEN (NAME,PARENT_ID) values (@Name," + ParentGroupID.ToString() + ")";
          command.ExecuteNonQuery();

          // The new ID is read back by name and parent with the same LIKE match, and it names the
          // new node GROUP_<id>.
          command.CommandText = "select ID from GRUPPEN where NAME like @Name and PARENT_ID=" + ParentGroupID.ToString();
          reader = command.ExecuteReader();
          if (reader.HasRows)
          {
            reader.Read();
            TreeNode tn = new TreeNode()
            {
              Text = cINput.Input,
              Tag = cINput.Input,
              Name = "GROUP_" + reader["ID"].ToString(),
              ImageIndex = 1,
              SelectedImageIndex = 2
            };
            tvProjects.SelectedNode.Nodes.Add(tn);
            this.tvProjects.SelectedNode = tn;
          }
        }
        reader.Close(); reader.Dispose(); reader = null;
        command.Dispose();
        command = null;
      }
    }

    /// <summary>
    /// Registers every subdirectory of the chosen folder as a project named after that directory,
    /// under the selected group or the root. Names that already exist in PROJEKTE are skipped.
    /// </summary>
    private void mnuItemProjectsRead_Click(object sender, EventArgs e)
    {
      string root = SCStd.GetUserSettingAsString("FOLDERDIALOG", "ROOTFOLDER");
      if (root.Length == 0 || !Directory.Exists(root)) root = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
      FolderBrowserDialog folderdlg = new FolderBrowserDialog()
      {
        ShowNewFolderButton = false,
        SelectedPath = root,
        Description = "Bitte wählen Sie das Verzeichnis aus, in dem Ihre SelraTix-Projekte gespeichert sind"
      };

      if (folderdlg.ShowDialog(this) == DialogResult.OK)
      {
        SCStd.SetUserSetting("FOLDERDIALOG", "ROOTFOLDER", folderdlg.SelectedPath);
        string[] dirs = Directory.GetDirectories(folderdlg.SelectedPath);
        List<string> TabPageNames = SCStd.GetTabPageNames();
        // There are six path slots, filled in tab page order. The insert below writes them to
        // Z_PFAD, R_PFAD, S_PFAD, T_PFAD, K_PFAD and M_PFAD, the same order as "ZRSTKM" in
        // BuildTreeViewItems.
        string[] tPath = new string[6];
        SQLiteCommand command = new SQLiteCommand(DbProjekte);
        // Parent_ID ermitteln
        int ParentID;
        // This menu item is enabled only for the root and for groups, so any name other than ROOT
        // is expected to be GROUP_<n>.
        if (tvProjects.SelectedNode.Name == "ROOT") ParentID = 0; else
          ParentID = System.Convert.ToInt32(tvProjects.SelectedNode.Name.Replace("GROUP_", string.Empty));

        string cUserName = SCStd.ShortUserName();
        string cMachineName = System.Environment.MachineName;
        string cDate = System.DateTime.Today.ToShortDateString();
        string cTime = System.DateTime.Now.ToLongTimeString();
        bool ObfMessage = false;
        bool lAddWrongPathProjects = false;
        bool cAlreadyAcceptPossibleNotRealProject = false;
        foreach (string dir in dirs)
        {
          string prjName = Path.GetFileName(dir);
          if (ProjectExists(prjName)) continue;
          string extObjekte = "Soll ich auch Projekte einlesen, deren Verzeichnisse (";
          foreach (string ext in TabPageNames)
            extObjekte = extObjekte + ext + ",";
          // The question lists the tab names. The last comma is cut off before the closing text.
          // Example: tabs "Z" and "R" give "(Z,R) nicht vorhanden sind?".
          extObjekte = extObjekte.Substring(0, extObjekte.Length - 1); extObjekte = extObjekte + ") nicht vorhanden sind?";
          int i = 0;
          lAddWrongPathProjects = true;
          foreach (string ext in TabPageNames)
          {
            // Each tab uses the subdirectory named after it when it exists. A missing one falls
            // back to the project directory itself and marks the project as incomplete.
            tPath[i] = Path.Combine(dir, ext);
            if (!Directory.Exists(tPath[i]))
            {
              // The question is asked only once per run, at the first missing subdirectory. Its
              // answer then applies to every later incomplete project.
              if (!cAlreadyAcceptPossibleNotRealProject)
              {
                ObfMessage = System.Windows.Forms.MessageBox.Show(extObjekte, "Projekte einlesen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                cAlreadyAcceptPossibleNotRealProject = true;
              }
              lAddWrongPathProjects = false;
              tPath[i] = dir;
            }
            i++;
          }

          // Complete projects are always inserted. Incomplete ones are inserted only after a
          // "yes".
          if (lAddWrongPathProjects | ObfMessage)
          {
            if (!ProjectExists(prjName))
            {
              command.Parameters.Clear();
              string sql = "insert into PROJEKTE (BEARBEITER,BEARB_NAME,ERZEUGER,ERZ_NAME,PARENT_ID,Z_PFAD,R_PFAD,S_PFAD,T_PFAD,K_PFAD,M_PFAD,NAME) values (";
              sql = sql + "@Bearbeiter,";
              sql = sql + "@BearbName,";
              sql = sql + "@Erzeuger,";
              sql = sql + "@ErzName,";
              command.Parameters.AddWithValue("@Bearbeiter", cMachineName);
              command.Parameters.AddWithValue("@BearbName", cUserName);
              command.Parameters.AddWithValue("@Erzeuger", cMachineName);
              command.Parameters.AddWithValue("@ErzName", cUserName);
              sql = sql + ParentID.ToString() + ",";
              int pi = 0;
              foreach (string ps in tPath)
              {
                sql = sql + "@Pfad" + pi.ToString() + ",";
                // Each stored path gets a trailing directory separator, in the same form that
                // BuildTreeViewItems puts before '#' in tab tags.
                command.Parameters.AddWithValue("@Pfad" + pi.ToString(), ps + Path.DirectorySeparatorChar);
                pi++;
              }

              sql = sql + "@Name)";
              command.Parameters.AddWithValue("@Name", prjName);
              command.CommandText = sql;
              command.ExecuteNonQuery();
            }
          }
        }
        command.Dispose(); command = null;
        BuildTreeViewItems();
      }
    }

    /// <summary>
    /// Uses LIKE, so the comparison ignores ASCII case, and '%' or '_' in the name act as
    /// wildcards. Example: "Bau_1" also matches an existing "BauX1".
    /// </summary>
    private bool ProjectExists(string cProjectName)
    {
      bool obf;
      SQLiteCommand command = new SQLiteCommand(DbProjekte);
      command.CommandText = "select NAME from PROJEKTE where NAME like @Name";
      command.Parameters.AddWithValue("@Name", cProjectName);
      SQLiteDataReader reader = command.ExecuteReader();
      obf = reader.HasRows;
      reader.Close(); reader.Dispose(); reader = null;
      command.Dispose(); command = null;
      return obf;
    }

    private void mnuItemProjectsMigrate_Click(object sender, EventArgs e)
    {
      dlgProjectMigrate pmigrate = new dlgProjectMigrate();
      pmigrate.ShowDialog(this);
    }

    /// <summary>
    /// Finds the project node, which is the parent when a tab is selected. It returns for the root
    /// and for projects with a missing directory. It brings forward an already open MDI child
    /// titled "Projekt &lt;name&gt;", compared without case, or otherwise creates a dlgProject.
    /// Callers keep groups away: the menu item is disabled for them, and both double-click handlers
    /// return for them.
    /// </summary>
    private void mnuItemProjectOpen_Click(object sender, EventArgs e)
    {
      if (tvProjects.SelectedNode.Name.Trim().ToUpper() == "ROOT") return;
      string cProjektName;
      TreeNode tnProject = tvProjects.SelectedNode;
      if (tvProjects.SelectedNode.Name.Contains("_TAB") || tvProjects.SelectedNode.Name.Contains("TAB_"))
        tnProject = tvProjects.SelectedNode.Parent;
      cProjektName = tnProject.Text;

      // Only nodes of projects with a missing directory contain this text, from the suffix that
      // BuildTreeViewItems appends.
      if (cProjektName.Contains("Verzeichnis für")) return; // Verzeichnis nicht vorhanden

      // MdiParent must be set. The form is expected to run as an MDI child.
      foreach (var mdiChild in MdiParent.MdiChildren)
      {
        if (mdiChild.Text.ToUpper() == ("PROJEKT " + cProjektName).ToUpper())
        {
          mdiChild.Activate();
          return;
        }
      }

      // The ID argument is the Name with "PROJECT_" removed, as a string.
      dlgProject dlgprj = new dlgProject(cProjektName, tnProject.Name.Replace("PROJECT_", ""));
      SCStd.SetUserSettingInList("LASTUSEDPROJECTS", "PROJECT", tnProject.Text);
      dlgprj.MdiParent = this.MdiParent;
      // The file is handed over before Show. m_File2Open is only non-empty while
      // lvProjects_DoubleClick runs.
      if (m_File2Open.Length > 0) dlgprj.OpenFile(m_File2Open);
      dlgprj.Show();
    }

    private void mnuItemProjectsExportAll_Click(object sender, EventArgs e)
    {
      ProjectsExport(true);
    }

    private void mnuItemProjectsExportCurrent_Click(object sender, EventArgs e)
    {
      ProjectsExport(false);
    }
    /// <summary>
    /// Copies the project database into a new temp directory. For a single export it deletes all
    /// other rows from the copy, then zips the directory into the chosen .ped file. Errors show a
    /// message. The finally block still removes the copied file and the directory.
    /// </summary>
    private void ProjectsExport(bool lAll)
    {
      string sFile;
      SaveFileDialog SFSaveFileDialog = new SaveFileDialog()
      {
        AddExtension = true,
        Filter = "Projekt-Export-Datei|*.ped",
        FilterIndex = 0,
        OverwritePrompt = true,
        RestoreDirectory = true,
        Title = "SelraTix-Projekte exportieren"
      };

      DialogResult RetVal = SFSaveFileDialog.ShowDialog();
      sFile = SFSaveFileDialog.FileName;
      SFSaveFileDialog.Dispose();
      if (RetVal == DialogResult.OK)
      {
        string cPack = "SC" + System.DateTime.Today.ToShortDateString() + System.DateTime.Now.ToShortTimeString();
        try
        {
          // ZipFile.CreateFromDirectory throws when the target file already exists, so an older
          // file is removed after the overwrite prompt.
          if (System.IO.File.Exists(sFile)) System.IO.File.Delete(sFile);
          cPack = cPack.Replace(".", string.Empty);
          cPack = cPack.Replace(":", string.Empty);
          cPack = System.IO.Path.GetTempPath() + cPack + "\\";
          System.IO.Directory.CreateDirectory(cPack);
          // From here on cPack is the directory returned by CreateNewTempDir. The copy, the trim
          // and the zip all happen there.
          cPack = HPClasses.HPDirectory.CreateNewTempDir();
          if (System.IO.Directory.Exists(cPack))
          {
            System.IO.File.Copy(SCStd.GetProjectDBDir() + "SCProjekte.db", cPack + "SCProjekte.db");
            if (System.IO.File.Exists(cPack + "SCProjekte.db"))
            {
              if (!lAll)
              {
                if (tvProjects.SelectedNode != null)
                {
                  // A single export keeps only this project, its drawings and its parent group in
                  // the copy. A project under the root (ID 0) keeps no group.
                  int cProjektID = System.Convert.ToInt32(tvProjects.SelectedNode.Name.Replace("PROJECT_", string.Empty));
                  // A parent named ROOT gives group 0. The copy then keeps no GRUPPEN row, because
                  // IDs start above 0.
                  int cGruppenID = tvProjects.SelectedNode.Parent.Name == "ROOT" ? 0 : Convert.ToInt32(tvProjects.SelectedNode.Parent.Name.Replace("GROUP_", string.Empty));

                  JALVOVO cDB = new JALVOVO(cPack + "SCProjekte.db", "PROJEKTE");
                  cDB.Execute("delete from PROJEKTE where ID <>" + cProjektID);
                  cDB.Execute("delete from ZEICHNUNGEN where PROJEKT_ID <>" + cProjektID);
                  cDB.Execute("delete from GRUPPEN where ID <>" + cGruppenID);
                }
              }
              // includeBaseDirectory false puts SCProjekte.db at the root of the archive. Import
              // checks exactly that path to choose the MigrateProjects route.
              ZipFile.CreateFromDirectory(cPack, sFile, CompressionLevel.Optimal, false);
            }
          }
        }
        catch (Exception ex)
        {
          System.Windows.Forms.MessageBox.Show("Ich konnte die Exportdatei nicht erstellen!" + Environment.NewLine + "(Fehler: " + ex.Message + ")", "Projekt-Export-Datei", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        finally
        {
          // The file is deleted first because Directory.Delete without recursion only removes an
          // empty directory.
          if (System.IO.File.Exists(cPack + "SCProjekte.db")) System.IO.File.Delete(cPack + "SCProjekte.db");
          if (System.IO.Directory.Exists(cPack)) Directory.Delete(cPack);
        }
      }
    }

    /// <summary>
    /// Sets the chosen folder as the project's Z_PFAD, after HPDirectory.CompletePath, and matches
    /// the row by the name in Tag. Only Z_PFAD is changed, because it alone decides the missing
    /// state in BuildTreeViewItems.
    /// </summary>
    private void mnuItemProjectRepairChooseDirectory_Click(object sender, EventArgs e)
    {
      FolderBrowserDialog lib = new FolderBrowserDialog()
      {
        ShowNewFolderButton = true,
        Description = "Bitte wählen Sie Verzeichnis aus, in dem sich die Zeichnungen Ihres Projektes befinden."
      };
      lib.ShowDialog();
      if (lib.SelectedPath.Length > 0)
      {
        TreeNode tn = tvProjects.SelectedNode;

        JALVOVO cDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "projekte");
        // Single quotes are doubled so that the path and the name can sit inside SQL string
        // literals.
        cDB.Execute("update PROJEKTE set Z_PFAD='" + HPDirectory.CompletePath(lib.SelectedPath).Replace("'", "''") + "' where NAME='" + ((string)tn.Tag ?? string.Empty).Replace("'", "''") + "'");
        cDB = null;
        BuildTreeViewItems();
        // The node is found again by its unchanged Name PROJECT_<id>, because the rebuild replaced
        // every node object.
        TreeNode[] tna = tvProjects.Nodes.Find(tn.Name, true);
        if (tna.Length > 0)
        {
          tvProjects.SelectedNode = tna[0];
        }
      }
    }

    /// <summary>
    /// Reads the columns listed in GetProjectDirectoryFields, separated by commas, for the selected
    /// project, and creates every directory that does not exist. A failure is logged and the next
    /// field is still tried. ItemArray position i matches field i of that list.
    /// </summary>
    private void mnuItemProjectRepairCreateStructure_Click(object sender, EventArgs e)
    {
      JALVOVO cDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "projekte");
      int ProjektID = Convert.ToInt32(tvProjects.SelectedNode.Name.Replace("PROJECT_", string.Empty));
      string cProjectDirectoryFields = SCStd.GetProjectDirectoryFields();
      DataSet ds = cDB.GetData(cProjectDirectoryFields, "ID=" + ProjektID.ToString());
      DataRow dr = ds.Tables[0].Rows[0];
      int i = 0;
      foreach (string field in cProjectDirectoryFields.Split(new char[] { ',' }))
      {
        string path = (string)dr.ItemArray[i];
        if (!System.IO.Directory.Exists(path))
        {
          try
          {
            System.IO.Directory.CreateDirectory(path);
          }
          catch (Exception exc)
          {
            SCStd.WriteSCErrorLog(exc, "Fehler bei der Reparatur eines Projektes - Anlegen von " + path + " fehlgeschlagen!");
          }
        }
        i++;
      }
      // The old node is kept only for its Name, so the freshly built node with the same Name can
      // be selected.
      TreeNode lWantedCurrentTN = tvProjects.SelectedNode;
      BuildTreeViewItems();
      TreeNode[] tna = tvProjects.Nodes.Find(lWantedCurrentTN.Name, true);
      if (tna.Length > 0)
      {
        tvProjects.SelectedNode = tna[0];
      }
    }


    public void RefreshProjectList()
    {
      BuildTreeViewItems();

    }

    private void mnuItemProjectNew_Click(object sender, EventArgs e)
    {
      dlgProjectNew cPrjNew = new dlgProjectNew();
      string cParentID = "0";
      // A selected group becomes the parent. Any other selection puts the new project under the
      // root ("0").
      if (tvProjects.SelectedNode.Name.Contains("GROUP")) cParentID = tvProjects.SelectedNode.Name.Replace("GROUP_", string.Empty);
      cPrjNew.CParent = cParentID;
      cPrjNew.ShowDialog(Parent);
      if (cPrjNew.DialogResult == DialogResult.OK)
      {
        // The tree is rebuilt with the new name, so the new project is selected instead of the one
        // last stored.
        BuildTreeViewItems(cPrjNew.CNewProjectName);
      }
      cPrjNew = null;
    }

    /// <summary>
    /// Imports a project export. A zip that holds SCProjekte.db goes to SCStd.MigrateProjects and
    /// returns. Otherwise the DBF files are staged by bw_ImportProjectDBF while a modal progress
    /// dialog blocks. The staged rows are then given new IDs, copied into GRUPPEN, PROJEKTE and
    /// ZEICHNUNGEN, and the staging tables are dropped.
    /// </summary>
    private void mnuItemProjectsImport_Click(object sender, EventArgs e)
    {
      string cPengFile = string.Empty;
      string cTempDir = string.Empty;
      int ParentGroupID = 0;
      bool lImportGroups = false;
      bool lReadStructureFromDB = false;

      System.Windows.Forms.OpenFileDialog dlgPED = new OpenFileDialog()
      {
        Filter = "Projektexportdatei (*.PED)|*.PED",
        Multiselect = false
      };
      if (dlgPED.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

      cPengFile = dlgPED.FileName;
      dlgPED.Dispose();
      // Target group: a selected project uses its parent group, a selected group uses itself, and
      // the root stays 0.
      if (tvProjects.SelectedNode.Name.Contains("PROJECT_"))
      {
        string pgroup = tvProjects.SelectedNode.Parent.Name;
        if (pgroup.Contains("GROUP_")) ParentGroupID = Convert.ToInt32(pgroup.Replace("GROUP_", ""));
      }
      if (tvProjects.SelectedNode.Name.Contains("GROUP_"))
        ParentGroupID = Convert.ToInt32(tvProjects.SelectedNode.Name.Replace("GROUP_", ""));

      // Dateiverarbeitung

      if (cPengFile.ToUpper().EndsWith(".DBF"))
      {
        if (!System.IO.File.Exists(cPengFile.ToUpper().Replace(".DBF", ".FPT")))
        {
          System.Windows.Forms.MessageBox.Show("Ich habe die Datei " + cPengFile.ToUpper().Replace(".DBF", ".FPT") +
                  " nicht gefunden. Ein Import der Daten ist nicht möglich!", "Projektimport", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }

      if (cPengFile.ToUpper().EndsWith(".PED"))
      {
        cTempDir = HPDirectory.CreateNewTempDir();
        string cPedDirectory = System.IO.Path.GetDirectoryName(cPengFile);
        string cPedFileNameNoExt = System.IO.Path.GetFileNameWithoutExtension(cPengFile);
        // A .ped file with a .FPT of the same name beside it is itself a DBF table. Both files are
        // copied in as PROJEKTE.DBF and PROJEKTE.FPT. Any other .ped is treated as a zip archive.
        if (System.IO.File.Exists(System.IO.Path.Combine(cPedDirectory, cPedFileNameNoExt + ".FPT")))
        {
          SCStd.CopyFile(cPengFile, System.IO.Path.Combine(cTempDir, "PROJEKTE.DBF"), true);
          SCStd.CopyFile(System.IO.Path.Combine(cPedDirectory, cPedFileNameNoExt + ".FPT"), System.IO.Path.Combine(cTempDir, "PROJEKTE.FPT"), true);
        }
        else
        {
          System.IO.Compression.ZipFile.ExtractToDirectory(cPengFile, cTempDir);
        }
        // These checks append file names directly to cTempDir, as the export's temp paths do.
        lReadStructureFromDB = System.IO.File.Exists(cTempDir + "SCProjekte.db");
        lImportGroups = System.IO.File.Exists(cTempDir + "PRJGROUP.DBF");
        cPengFile = System.IO.Path.Combine(cTempDir, "PROJEKTE.DBF");
      }

      //----------------------------------------------------------------

      try
      {
        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
        if (lReadStructureFromDB)
        {
          // This path returns before the temp directory clean-up and before all of the staging
          // steps below.
          SCStd.MigrateProjects(18, cTempDir, ParentGroupID);
          BuildTreeViewItems();
          return;
        }

        // BackgroundWorker intialisieren und aufraufen

        this.m_TmpDir = cTempDir;
        this.m_ImportGroups = lImportGroups;
        this.backgroundWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        //**Subscrive to the BackgroundWorker events
        backgroundWorker.DoWork += new DoWorkEventHandler(bw_ImportProjectDBF);
        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
        backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
        //**Run the list building code in the background.
        this.dlgWorkingInfo = new dlgProgress()
        {
          _cCaption = "Projektimport",
          _cInfo = "Ich importiere die Projekte"

        };
        dlgWorkingInfo.progbar.Minimum = 0;
        dlgWorkingInfo.progbar.Maximum = 100;
        dlgWorkingInfo.oWorker = backgroundWorker;
        dlgWorkingInfo.EnablePBCancel(false);
        // The worker starts before the modal dialog. ShowDialog blocks here until
        // backgroundWorker_RunWorkerCompleted closes it, so every step below runs after the
        // staging tables are filled.
        backgroundWorker.RunWorkerAsync();

        dlgWorkingInfo.StartPosition = FormStartPosition.CenterScreen;
        dlgWorkingInfo.ShowDialog();
        //DBF aus Temp löschen

        if (System.IO.Directory.Exists(cTempDir))
        {
          try
          {
            System.IO.Directory.Delete(cTempDir, true);
          }
          catch (Exception e1)
          {
            SCStd.WriteSCErrorLog(e1, "Fehler beim Projektimport");
          }
        }

        #region Übertrag aus PRJGROUP_IMPORT in GRUPPEN
        if (lImportGroups)
        {
          try
          {
            string cNullPad = new string('0', 15);
            int PadLength = cNullPad.Length;
            // Imported groups get their old number appended to the name, padded to 15 digits, so
            // equal names can be told apart. Example: GROUP_NAME "Bau" with GROUP_NR 7 becomes
            // "Bau_000000000000007". substr(pad || nr, -15, 15) keeps the last 15 characters.
            // OLD_ID receives the old number, and PARENT_ID still holds the old parent number for
            // now.
            string cGroupFieldsSource = "GROUP_NAME || '_' || substr('" + cNullPad + "' || GROUP_NR, -" + PadLength.ToString() + "," + PadLength.ToString() + "), PARENT_ID,GROUP_NR";
            string cGroupFields = "NAME,PARENT_ID,OLD_ID";
            using (JALVOVO GRDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "GRUPPEN"))
            {
              GRDB.Execute("insert into GRUPPEN (" + cGroupFields + ") select " + cGroupFieldsSource + " from PRJGROUP_IMPORT");
              using (JALVOVO PRJGRDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "PRJGROUP_IMPORT"))
              {
                DataTable PRJGRDT = PRJGRDB.GetDataTable();
                foreach (DataRow drw in PRJGRDT.Rows)
                {
                  // For each imported group with a parent, the parent's new ID is looked up by its
                  // suffixed name. Example: parent number 3 named "Haus" is looked up as
                  // "Haus_000000000000003". The C# padding matches the SQL padding for numbers of
                  // up to 15 digits.
                  string ParID = drw["PARENT_ID"].ToString();
                  string ParGroupName = "0";
                  if (ParID != "0")
                  {
                    DataRow[] FoundRows = PRJGRDT.Select("GROUP_NR=" + ParID);
                    // When no imported row has the parent number, the name stays "0", the lookup
                    // finds nothing, and the group keeps its old parent number.
                    if (FoundRows.Length > 0) ParGroupName = (string)FoundRows[0]["GROUP_NAME"];
                    string cNameSuffix = "_" + cNullPad.Substring(0, PadLength - ParID.Length) + ParID;
                    object NewParID = GRDB.GetValue("ID", "NAME='" + (ParGroupName + cNameSuffix).Replace("'", "''") + "'");
                    // Only this imported group moves; local groups and groups moved before keep their parent.
                    if (NewParID != null && NewParID.ToString().Length > 0)
                      GRDB.Execute("update gruppen set PARENT_ID=" + NewParID.ToString() + " where PARENT_ID=" + ParID + " and OLD_ID='" + drw["GROUP_NR"].ToString() + "' and NAME like '%_' || substr('" + cNullPad + "' || OLD_ID, -" + PadLength.ToString() + ")");
                  }
                }
                // Cuts off the 16 characters (PadLength + 1, the "_" plus 15 digits) added above,
                // only from names carrying that suffix. "Bau_000000000000007" becomes "Bau" again.
                GRDB.Execute("update gruppen set NAME=substr(NAME,1,length(NAME)-" + (PadLength + 1).ToString() + ") where NAME like '%_' || substr('" + cNullPad + "' || OLD_ID, -" + PadLength.ToString() + ")");
              }
            }
          }
          catch (Exception ex)
          {
            SCStd.WriteSCErrorLog(ex, "Fehler beim Übertrag aus PRJGROUP_IMPORT");
          }
        }
        #endregion
        #region Übertrag aus PROJEKTE_IMPORT in PROJEKTE
        try
        {
          string cImportFields = "BEARBEITER,BEARB_NAME,ERZEUGER,ERZ_NAME,INFO,INFO_1,INFO_2,INFO_3,K_PFAD,LW,M_PFAD,PARENT_ID,P_DELNAME,NAME,R_PFAD,S_PFAD,T_PFAD,USER,VERZEICHN,Z_PFAD";
          // The two field lists pair up by position. PARENT becomes PARENT_ID and P_NAME becomes
          // NAME. All other columns keep their names.
          string cImportFieldsSource = "BEARBEITER,BEARB_NAME,ERZEUGER,ERZ_NAME,INFO,INFO_1,INFO_2,INFO_3,K_PFAD,LW,M_PFAD,PARENT,P_DELNAME,P_NAME,R_PFAD,S_PFAD,T_PFAD,USER,VERZEICHN,Z_PFAD";
          if (lImportGroups)
          {
            using (JALVOVO ImportDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "PROJEKTE_IMPORT"))
            {
              using (JALVOVO GRDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "GRUPPEN"))
              {
                using (JALVOVO PRJGRDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "PRJGROUP_IMPORT"))
                {
                  // Each staged project's PARENT (an old group number) is replaced with the new
                  // group ID. That ID is found by the plain group name plus OLD_ID, which works
                  // because the name suffixes were already removed above.
                  DataTable PRJGRDT = PRJGRDB.GetDataTable();
                  int allrows = PRJGRDT.Rows.Count;
                  for (int i = 0; i < allrows; i++)
                  {
                    DataRow drw = PRJGRDT.Rows[i];
                    string ParID = drw["GROUP_NR"].ToString();
                    // This marker means "no group": rows with group number 0 or no matching group
                    // name leave PARENT unchanged.
                    string ParGroupName = "__IMPORT_GROUP__";
                    if (ParID != "0")
                    {
                      DataRow[] FoundRows = PRJGRDT.Select("GROUP_NR=" + ParID);
                      if (FoundRows.Length > 0) ParGroupName = (string)FoundRows[0]["GROUP_NAME"];
                    }
                    if (ParGroupName != "__IMPORT_GROUP__")
                    {

                      string cNewParID = GRDB.GetValue("ID", "NAME='" + ParGroupName.Replace("'", "''") + "' and OLD_ID='" + ParID + "'").ToString();
                      // The new ID gets a leading "#" until the loop ends, so a later group whose old
                      // number equals this ID does not move these projects again.
                      if (cNewParID.Length > 0)
                        ImportDB.Execute("update PROJEKTE_IMPORT set PARENT='#" + cNewParID + "' where PARENT='" + ParID + "'");
                    }
                  }
                  // Once every group is mapped, the leading '#' is removed again. Example: "#42"
                  // becomes 42.
                  ImportDB.Execute("update PROJEKTE_IMPORT set PARENT=substr(PARENT,2) where PARENT like '#%'");
                }
              }
            }
          }
          else
          {
            // Kein Import der Projektelternschaften.
            // Zuweisung: Import erfolgt komplett in die selektierte Gruppe 

            // Ermitteln der Ziel-ID (0 = Ablageort im Root-Verzeichnis)
            string cNewParID = ParentGroupID.ToString();

            using (JALVOVO ImportDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "PROJEKTE_IMPORT"))
            {
              // Without group data, every staged project goes into the target group found at the
              // start. 0 means the root.
              ImportDB.Execute("update PROJEKTE_IMPORT set PARENT='" + cNewParID + "'");
            }
          }
          using (JALVOVO PRJDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "PROJEKTE"))
          {
            // Projects whose name already exists in PROJEKTE are not inserted. NOT IN compares
            // names with SQLite's default case-sensitive comparison.
            PRJDB.Execute("insert into projekte (" + cImportFields + ") select " + cImportFieldsSource + " from PROJEKTE_IMPORT WHERE PROJEKTE_IMPORT.P_NAME NOT IN (SELECT NAME from PROJEKTE)");
          }
        }
        catch (Exception ex)
        {
          SCStd.WriteSCErrorLog(ex, "Fehler beim Übertrag aus PROJEKT_IMPORT");
        }
        #endregion
        #region Übertrag aus ZEICHN_IMPORT in ZEICHNUNGEN
        try
        {
          using (JALVOVO PRJDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "PROJEKTE_IMPORT"))
          {
            using (JALVOVO ZEICHDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "ZEICHN_IMPORT"))
            {
              using (JALVOVO ZRZEICHDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "PROJEKTE"))
              {
                // Each distinct old project number in ZEICHN_IMPORT is mapped in three steps: old
                // number, then P_NAME in PROJEKTE_IMPORT, then the project's ID in PROJEKTE by
                // that name. IDsUsed keeps a number from being handled twice. Drawings whose
                // number finds no project keep their old number.
                DataTable ZRDT = ZEICHDB.GetDataTable();
                int allrows = ZRDT.Rows.Count;
                List<string> IDsUsed = new List<string>();
                for (int i = 0; i < allrows; i++)
                {
                  DataRow drw = ZRDT.Rows[i];
                  string ParID = (string)drw["PROJEKT_ID"];
                  if (!IDsUsed.Contains(ParID))
                  {
                    string ParName = "";
                    if (PRJDB.GetValue("P_NAME", "P_NR='" + ParID.Replace("'", "''") + "'") != null) ParName = (string)PRJDB.GetValue("P_NAME", "P_NR='" + ParID.Replace("'", "''") + "'");
                    string cParentID = "";
                    if (ParName.Length > 0)
                    {
                      if (ZRZEICHDB.GetValue("ID", "NAME='" + ParName.Replace("'", "''") + "'") != null)
                      {
                        cParentID = ZRZEICHDB.GetValue("ID", "NAME='" + ParName.Replace("'", "''") + "'").ToString();

                        // The new ID gets a leading "#" until the loop ends, so a later project whose old
                        // number equals this ID does not move these drawings again.
                        ZEICHDB.Execute("update ZEICHN_IMPORT set PROJEKT_ID='#" + cParentID + "' WHERE PROJEKT_ID='" + ParID.Replace("'", "''") + "'");
                        IDsUsed.Add(ParID);
                      }
                    }
                  }
                }
                // Once every number is mapped, the '#' markers are removed so that PROJEKT_ID
                // holds plain IDs again.
                ZEICHDB.Execute("update ZEICHN_IMPORT set PROJEKT_ID=substr(PROJEKT_ID,2) where PROJEKT_ID like '#%'");
              }
            }
          }

          using (JALVOVO ZrDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "ZEICHNUNGEN")) // Datenbankobjekt
          {
            // Drawings whose Z_NAME already exists are skipped. GROUP BY turns staged rows with
            // the same name, date and time into one row each.
            string cZImportSQL = "insert into ZEICHNUNGEN (Z_NAME, PROJEKT_ID, INFO, DATUM_BEARBEITET, UHRZEIT_BEARBEITET) select Z_NAME, PROJEKT_ID, INFO, DATUM_BEARBEITET, UHRZEIT_BEARBEITET from ZEICHN_IMPORT WHERE ZEICHN_IMPORT.Z_NAME NOT IN(SELECT Z_NAME from ZEICHNUNGEN) GROUP BY Z_NAME, DATUM_BEARBEITET, UHRZEIT_BEARBEITET";

            ZrDB.Execute(cZImportSQL);
          }
        }
        catch (Exception ex)
        {
          SCStd.WriteSCErrorLog(ex, "Fehler bei der Parentzuweisung für Zeichnungen");
        }
        #endregion
        #region Temporäre Importtabellen aus SCProjekte.db löschen
        // This always holds here, because the MigrateProjects route returned earlier.
        if (!lReadStructureFromDB)
        {
          try
          {
            JALVOVO cSCDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "PROJEKTE");

            if (lImportGroups) 
              try { cSCDB.Execute("drop table prjgroup_import"); } 
              catch { }
            // If a staging table cannot be dropped, its rows are deleted instead, so the next
            // import starts empty either way.
            try { cSCDB.Execute("drop table projekte_import"); } catch { cSCDB.Execute("delete from projekte_import"); }
            try { cSCDB.Execute("drop table zeichn_import"); } catch { cSCDB.Execute("delete from zeichn_import"); }
            cSCDB = null;
          }
          catch { }
        }
        #endregion
        BuildTreeViewItems();
      }
      catch (Exception ex)
      {
        // Any failure in the transfer is logged, not shown to the user. The finally block still
        // resets the cursor.
        SCStd.WriteSCErrorLog(ex, "Fehler beim Projektimport");
      }
      finally
      {
        // Wartezeiger aus
        System.Windows.Forms.Cursor.Current = Cursors.Default;
      }
    }
    private void ddToolStripMenuItem_Click(object sender, EventArgs e)
    {
      dlgUserFilter cFilter = new dlgUserFilter();
      cFilter.ShowDialog(this);
      // The dialog stores its own filter settings. Here only an OK leads to a rebuild, which reads
      // those settings again.
      if (cFilter.DialogResult == DialogResult.OK)
      {
        BuildTreeViewItems();
      }
    }
    private void mnuItemProjectsDelete_Click(object sender, EventArgs e)
    {
      dlgProjectDelete cdlg = new dlgProjectDelete();
      cdlg.ShowDialog(this);
      if (cdlg.DialogResult == DialogResult.OK)
      {
        BuildTreeViewItems();
      }
    }

    /// <summary>
    /// Deletes the PROJEKTE row whose ID is the node's Name without "PROJECT_", after a
    /// confirmation. Drawing rows and directories are not touched here.
    /// </summary>
    private void toolStripMenuItemDeleteProject_Click(object sender, EventArgs e)
    {
      TreeNode tnd = tvProjects.SelectedNode;
      if (tnd != null)
      {
        if (System.Windows.Forms.MessageBox.Show("Soll ich das Projekt " + tnd.Text + " wirklich löschen?", "Projekt löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
          string tid = tnd.Name;
          tid = tid.Replace("PROJECT_", "");
          using (JALVOVO tnddb = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "PROJEKTE"))
          {
            tnddb.Execute("delete from PROJEKTE where ID =" + tid);
          }
          BuildTreeViewItems();
        }
      }
    }

    /// <summary>
    /// Remembers the clicked file name, then opens the project, which receives the file. Only a tab
    /// node lists files: a project lists its tabs, and groups and the root open nothing.
    /// </summary>
    private void lvProjects_DoubleClick(object sender, EventArgs e)
    {
      if (this.tvProjects.SelectedNode.Name.StartsWith("GROUP") || this.tvProjects.SelectedNode.Name.StartsWith("ROOT")) return;

      string m_Prj;
      if (this.tvProjects.SelectedNode.Name.Contains("_TAB"))
        m_Prj = this.tvProjects.SelectedNode.Parent.Text;
      else m_Prj = this.tvProjects.SelectedNode.Text;
      string File = this.lvProjects.SelectedItems[0].Text;
      if (this.tvProjects.SelectedNode.Name.Contains("TAB_")) m_File2Open = File;
      mnuItemProjectOpen_Click(sender, e);
      // m_File2Open only lives for this call. It is cleared so that later opens from the menu or
      // the tree do not pass the file again.
      m_File2Open = string.Empty;
    }

    /// <summary>
    /// The form is wired to Resize. Instead of staying maximised it is restored, moved to 0,0 and
    /// sized to its parent's client area, which is the MDI client when the form runs as an MDI
    /// child.
    /// </summary>
    private void dlgProjektExplorer_ResizeEnd(object sender, EventArgs e)
    {
      if (WindowState == FormWindowState.Maximized)
      {
        WindowState = FormWindowState.Normal;
        Location = new Point(0, 0);
        this.Size = new Size(Parent.ClientSize.Width, Parent.ClientSize.Height);
      }
    }
    private void dlgProjektExplorer_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Disposing the watcher stops its events, so no further rebuild is posted to the closing
      // form.
      if (m_fsWatcher != null) m_fsWatcher.Dispose();
    }

    /// <summary>
    /// BackgroundWorker raises ProgressChanged on the thread that called RunWorkerAsync, so the
    /// dialog's controls can be set here. Reports without a state change only the bar.
    /// </summary>
    private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      if (e.UserState != null) dlgWorkingInfo._cInfo = (string)e.UserState;
      dlgWorkingInfo.progbar.Value = e.ProgressPercentage;
    }

    private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Closing the dialog ends the ShowDialog call in mnuItemProjectsImport_Click, and the
      // transfer steps there run next.
      dlgWorkingInfo.Close();
    }

    /// <summary>
    /// Runs on the worker thread. Each DBF is opened with the COM server's OpenDB and walked with
    /// eof, skip(1) and Reccount. Every record becomes one INSERT built from a format template. The
    /// order is PRJGROUP (when m_ImportGroups is set), then PROJEKTE, then ZEICHN (when the file
    /// exists).
    /// </summary>
    private void bw_ImportProjectDBF(System.Object sender, DoWorkEventArgs e)
    {
      #region ImportProjectDBF

      // create instance of the COM object
      object o = Microsoft.VisualBasic.Interaction.CreateObject("SelraTix.DBServer.Application");
      // If the ProgID is not registered, CreateObject throws. The worker ends, and
      // RunWorkerCompleted still closes the progress dialog.
      Type t = o.GetType();

      JALVOVO cGruppenDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "GRUPPEN");

      string tPgrp = m_TmpDir + "PRJGROUP.DBF";
      #region PRJGROUP.DBF lesen
      if (m_ImportGroups)
      {
        tPgrp = m_TmpDir + "PRJGROUP.DBF";
        // The staging table is checked against SCSys.db through JALVOVO.ChkTable before its old
        // rows are cleared.
        JALVOVO.ChkTable(SCStd.GetDBKDir() + "SCSys.db", SCStd.GetProjectDBDir() + "SCProjekte.db", "prjgroup_import"); // Datenbankobjekt

        // Tabelle leeren

        JALVOVO pgroupDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "PRJGROUP_IMPORT"); // Datenbankobjekt

        pgroupDB.Execute("delete from PRJGROUP_IMPORT");

        try
        {
          // Datei PRJGROUP.DBF IMPORTIEREN - Aufruf der COM-Methoden für das Einlesen
          object cPrj = t.InvokeMember("OpenDB",
                  BindingFlags.InvokeMethod, null, o, new object[] { tPgrp });
          JALVOVO cStructure = new JALVOVO(SCStd.GetDBKDir() + "SCSys", "vTables_Structure"); // Datenbankobjekt Quelle Struktur
          // The field names come from the SCSys structure view. Each name is both the DBF field
          // read through COM and the staging column written to.
          DataSet dsStruct = cStructure.GetData("fieldname,fieldtype", "TABLENAME='PRJGROUP_IMPORT'");
          int FCount = dsStruct.Tables[0].Rows.Count;

          bool pEof = (bool)cPrj.GetType().InvokeMember(
              "eof", BindingFlags.GetProperty, null, cPrj, null);

          object[] paramskip = { 1 };
          object[] paramsFieldPos = new object[FCount];
          bool[] numericField = new bool[FCount];
          string sSQLinsert1 = "insert into PRJGROUP_IMPORT (";
          string sSQLinsert2 = "(";
          // Template example: GROUP_NR (numeric) and GROUP_NAME (text) give "insert into
          // PRJGROUP_IMPORT (GROUP_NR,GROUP_NAME) values ({0},'{1}')". TEXT and STRING types are
          // quoted. Every other type goes through NumericSqlValue before it is formatted.
          for (var i = 0; i < FCount; i++)
          {
            paramsFieldPos[i] = new object[] { dsStruct.Tables[0].Rows[i][0] };
            sSQLinsert1 = sSQLinsert1 + (string)dsStruct.Tables[0].Rows[i][0];
            if ((((string)dsStruct.Tables[0].Rows[i][1]).ToUpper()) == "TEXT" ||
                (((string)dsStruct.Tables[0].Rows[i][1]).ToUpper()) == "STRING")
            {
              sSQLinsert2 = sSQLinsert2 + "'{" + i.ToString() + "}'";
            }
            else
            {
              sSQLinsert2 = sSQLinsert2 + "{" + i.ToString() + "}";
              numericField[i] = true;
            }
            if (i < FCount - 1) { sSQLinsert1 = sSQLinsert1 + ","; sSQLinsert2 = sSQLinsert2 + ","; }
          }
          string sSQLinsert = sSQLinsert1 + ") values " + sSQLinsert2 + ")";

          string[] par = new string[FCount];
          int allrows = Convert.ToInt32(cPrj.GetType().InvokeMember("Reccount", BindingFlags.GetProperty, null, cPrj, null).ToString());
          int PrgBarVal = 0;
          backgroundWorker.ReportProgress(0, "Ich importiere die Projektgruppeninformationen...");


          while (!pEof)
          {
            try
            {
              for (var i = 0; i < FCount; i++)
              {
                // When FieldPos returns 0 or less, FieldGet is not called and the value stays "0".
                int len = Convert.ToInt32(cPrj.GetType().InvokeMember(
                        "FieldPos", BindingFlags.InvokeMethod, null, cPrj, (object[])paramsFieldPos[i]).ToString());
                par[i] = "0";
                if (len > 0)
                {
                  try
                  {
                    // Trailing blanks are trimmed from the fixed-width DBF text, and single quotes
                    // are doubled for the quoted template slots.
                    par[i] = cPrj.GetType().InvokeMember("FieldGet",
                            BindingFlags.InvokeMethod, null, cPrj, (object[])paramsFieldPos[i]).ToString().TrimEnd().Replace("'", "''");
                  }
                  catch (Exception ex1)
                  {
                    par[i] = string.Empty;
                    SCStd.WriteSCErrorLog(ex1, "Fehler beim Auslesen des Projektgruppenfeldes " + paramsFieldPos[i]?.ToString());
                  }
                }
              }

              PrgBarVal++;
              for (var i = 0; i < FCount; i++)
              {
                if (numericField[i]) par[i] = NumericSqlValue(par[i]);
              }
              string cDBVal = string.Format(sSQLinsert, par);

              pgroupDB.Execute(cDBVal);
              // The percentage is records done divided by Reccount. Example: record 25 of 200
              // gives 12.
              backgroundWorker.ReportProgress((int)((PrgBarVal / (float)allrows) * 100));

              cPrj.GetType().InvokeMember("skip", BindingFlags.InvokeMethod, null, cPrj, paramskip);
              pEof = (bool)cPrj.GetType().InvokeMember(
              "eof", BindingFlags.GetProperty, null, cPrj, null);
            }
            catch (Exception ex)
            {
              SCStd.WriteSCErrorLog(ex, "Fehler beim Import einer Projektgruppe");
            }
          }
          // COM-Datenbank schließen wieder freigeben
          try
          {
            // Closing the table is attempted even when a record failed. Its own errors are
            // ignored.
            cPrj.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, cPrj, null);
          }
          catch { }
        }
        catch
        {
        }
        cGruppenDB = null;
      }
      #endregion
      tPgrp = m_TmpDir + "PROJEKTE.DBF";
      #region PROJEKTE.DBF lesen
      #region Projektimport aus Projekte.dbf
      JALVOVO.ChkTable(SCStd.GetDBKDir() + "SCSys.db", SCStd.GetProjectDBDir() + "SCProjekte.db", "projekte_import"); // Datenbankobjekt

      JALVOVO TmpProjektDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "projekte_import"); // Datenbankobjekt

      TmpProjektDB.Execute("delete from projekte_import");

      try
      {
        // Verarbeitung der Standard-PROJEKTE.DBF-Datei
        // Datei PROJEKT.DBF IMPORTIEREN
        object cPrj = t.InvokeMember("OpenDB",
                        BindingFlags.InvokeMethod, null, o, new object[] { tPgrp });
        JALVOVO cStructure = new JALVOVO(SCStd.GetDBKDir() + "SCSys", "vTABLES_STRUCTURE"); // Datenbankobjekt Quelle Struktur
        DataSet dsStruct = cStructure.GetData("FIELDNAME,FIELDTYPE", "TABLENAME='PROJEKTE_IMPORT'");
        int FCount = dsStruct.Tables[0].Rows.Count;
        bool pEof = (bool)cPrj.GetType().InvokeMember(
                "eof", BindingFlags.GetProperty, null, cPrj, null);

        object[] paramskip = { 1 };
        object[] paramsFieldPos = new object[FCount];
        bool[] numericField = new bool[FCount];
        string sSQLinsert1 = "insert into projekte_import (";
        string sSQLinsert2 = "(";
        for (var i = 0; i < FCount; i++)
        {
          paramsFieldPos[i] = new object[] { dsStruct.Tables[0].Rows[i][0] };
          sSQLinsert1 = sSQLinsert1 + (string)dsStruct.Tables[0].Rows[i][0];
          // Only TEXT is quoted here. STRING is quoted only in the group template above.
          if ((((string)dsStruct.Tables[0].Rows[i][1]).ToUpper()) == "TEXT")
          {
            sSQLinsert2 = sSQLinsert2 + "'{" + i.ToString() + "}'";
          }
          else
          {
            sSQLinsert2 = sSQLinsert2 + "{" + i.ToString() + "}";
            numericField[i] = true;
          }
          if (i < FCount - 1) { sSQLinsert1 = sSQLinsert1 + ","; sSQLinsert2 = sSQLinsert2 + ","; }
        }
        string sSQLinsert = sSQLinsert1 + ") values " + sSQLinsert2 + ")";
        backgroundWorker.ReportProgress(0, "Ich importiere die Projektinformationen...");
        string[] par = new string[FCount];
        int allrows = Convert.ToInt32(cPrj.GetType().InvokeMember("Reccount", BindingFlags.GetProperty, null, cPrj, null).ToString());
        int PrgBarVal = 0;
        while (!pEof)
        {
          try
          {
            for (var i = 0; i < FCount; i++)
            {
              try
              {
                par[i] = cPrj.GetType().InvokeMember("FieldGet",
                                BindingFlags.InvokeMethod, null, cPrj, (object[])paramsFieldPos[i]).ToString().TrimEnd().Replace("'", "''");
              }
              catch (Exception ex1)
              {
                // An unreadable field becomes empty. For a numeric column NumericSqlValue then
                // turns it into the literal ''.
                par[i] = string.Empty;
                SCStd.WriteSCErrorLog(ex1, "Fehler beim Auslesen von " + ((object[])paramsFieldPos[i])[0]?.ToString() + " aus PROJEKTE.DBF");
              }
            }

            PrgBarVal++;
            for (var i = 0; i < FCount; i++)
            {
              if (numericField[i]) par[i] = NumericSqlValue(par[i]);
            }
            string cDBVal = string.Format(sSQLinsert, par);

            TmpProjektDB.Execute(cDBVal); // Einfügen in Datenbank
            backgroundWorker.ReportProgress((int)((PrgBarVal / (float)allrows) * 100));
            cPrj.GetType().InvokeMember("skip", BindingFlags.InvokeMethod, null, cPrj, paramskip);
            pEof = (bool)cPrj.GetType().InvokeMember(
                        "eof", BindingFlags.GetProperty, null, cPrj, null);
          }
          catch (Exception ex)
          {
            SCStd.WriteSCErrorLog(ex, "Fehler beim Import eines Projektes");
          }
        }

        // COM-Datenbank schließen wieder freigeben
        cPrj.GetType().InvokeMember("Close", System.Reflection.BindingFlags.InvokeMethod, null, cPrj, null);
      }
      catch (Exception ex)
      {
        SCStd.WriteSCErrorLog(ex, "Fehler beim Projektimport");
      }
      finally
      {
        cGruppenDB = null;
        // Only the group and project staging wrappers are released here. The COM object o stays
        // alive for ZEICHN.DBF below.
        TmpProjektDB = null;
      }

      #endregion
      #endregion
      #region Projektimport aus Projekte.zrt
      JALVOVO.ChkTable(SCStd.GetDBKDir() + "SCSys.db", SCStd.GetProjectDBDir() + "SCProjekte.db", "zeichn_import");
      JALVOVO cZeichnDB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte", "zeichn_import"); // Datenbankobjekt

      cZeichnDB.Execute("delete from zeichn_import");

      tPgrp = System.IO.Path.Combine(m_TmpDir, "ZEICHN.DBF");
      backgroundWorker.ReportProgress(0);
      // Drawing data is optional. Without ZEICHN.DBF the staging table stays empty after the
      // delete above, and the drawing transfer inserts nothing.
      if (System.IO.File.Exists(tPgrp))
      {
        try
        {
          object pZeich = t.InvokeMember("OpenDB",
                  BindingFlags.InvokeMethod, null, o, new object[] { tPgrp });
          bool pEof = (bool)pZeich.GetType().InvokeMember(
                  "eof", BindingFlags.GetProperty, null, pZeich, null);

          int allrows = Convert.ToInt32(pZeich.GetType().InvokeMember("Reccount", BindingFlags.GetProperty, null, pZeich, null).ToString());

          int PrgBarVal = 0;

          string cDBImportFields = "Z_NAME,PROJEKT_ID,INFO,DATUM_BEARBEITET,UHRZEIT_BEARBEITET";

          string[] myFields = new string[7];
          // The five DBF fields map by position to the five staging columns: Z_NAME to Z_NAME,
          // P_NR to PROJEKT_ID, ZINFO to INFO, D_BEARB to DATUM_BEARBEITET and T_BEARB to
          // UHRZEIT_BEARBEITET. Every value is quoted in the template.
          string[] sDBImportPos = { "Z_NAME", "P_NR", "ZINFO", "D_BEARB", "T_BEARB" };
          int ImportPosCount = 5;
          object[] paramsskip = { 1 };
          string sSQLinsert1 = "insert into zeichn_import (" + cDBImportFields;
          string sSQLinsert2 = "(";
          for (var i = 0; i < ImportPosCount; i++)
          {
            sSQLinsert2 = sSQLinsert2 + "'{" + i.ToString() + "}'";
            if (i < ImportPosCount - 1) { sSQLinsert2 = sSQLinsert2 + ","; }

          }
          string sSQLinsert = sSQLinsert1 + ") values " + sSQLinsert2 + ")";
          backgroundWorker.ReportProgress(0, "Ich importiere die Zeichnungsinformationen...");

          while (!pEof)
          {
            try
            {
              for (var i = 0; i < ImportPosCount; i++)
              {
                try
                {

                  myFields[i] = pZeich.GetType().InvokeMember("FieldGet",
                         BindingFlags.InvokeMethod, null, pZeich, new object[] { sDBImportPos[i] }).ToString().TrimEnd().Replace("'", "''");
                }
                catch (Exception ex1)
                {
                  myFields[i] = "";
                  SCStd.WriteSCErrorLog(ex1, "Fehler beim Auslesen der ZEICHN.DBF");
                }
              }

              PrgBarVal++;
              // Progress is reported before the insert, with the same records-done-out-of-Reccount
              // percentage as the other two tables.
              backgroundWorker.ReportProgress((int)((PrgBarVal / (float)allrows) * 100));
              string cDBVal = string.Format(sSQLinsert, myFields);

              cZeichnDB.Execute(cDBVal);
              pZeich.GetType().InvokeMember("skip", BindingFlags.InvokeMethod, null, pZeich, paramsskip);
              pEof = (bool)pZeich.GetType().InvokeMember(
                      "eof", BindingFlags.GetProperty, null, pZeich, null);
            }
            catch (Exception ex)
            {
              SCStd.WriteSCErrorLog(ex, "Fehler beim Import einer Zeichnungsinfo");
            }
          }

          pZeich.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, pZeich, null);
        }
        catch (Exception ex)
        {
          SCStd.WriteSCErrorLog(ex, "Fehler beim Import der Zeichnungsinfos");
        }
      }
      #endregion
      // COM-Objekt freigeben
      try
      {
        // FinalReleaseComObject drops every runtime reference to the COM server object at once.
        // Failures are ignored.
        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(o);
      }
      catch { }
      #endregion
    }

    // Erwartet einen Wert, dessen Hochkommas bereits verdoppelt sind
    private static string NumericSqlValue(string value)
    {
      decimal number;
      // The value stays unquoted only when it parses as an invariant-culture number with optional
      // sign, decimal point and exponent. Example: "12", "-3.5" and "1E3" stay as they are. "",
      // "1,5", " 12" and "abc" become quoted literals.
      if (decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out number))
        return value;
      return "'" + value + "'";
    }

    private void mnuItemProjectArchiv_Click(object sender, EventArgs e)
    {
      // The node text is used as the project name. For a project with a missing directory that
      // text includes the suffix, but the archive item is only enabled for normal project nodes.
      string cProject = this.tvProjects.SelectedNode.Text;
      // Prüfung, ob die AutoCAD (LT)-Komponente vorhanden ist
      try
      {
        DRAMEVEL.DRAMEVELApplication cAD = new DRAMEVEL.DRAMEVELApplication();
        if (cAD != null)
        {
          MdiParent.SendToBack();
          // In the project name, backslashes and double quotes are escaped for the quoted command
          // string. Example: A"B is sent as (scmanager_projectarchiv "A\"B"). The MDI parent is
          // sent to the back first. Any failure while creating the object or sending the command
          // is logged.
          cAD.SendCommand("(scmanager_projectarchiv \"" + cProject.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\")");
        }
      }
      catch (Exception Exc)
      {
        SCStd.WriteSCErrorLog(Exc, "Fehler bei der Projektarchivierung");
      }
    }

    private void tvProjects_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // Wenn es sich nicht um eine Gruppe oder den Root-Knoten handelt, dann Projekt öffnen.
      if (tvProjects.SelectedNode != null)
      {
        // mnuItemProjectOpen_Click itself maps tab nodes to their project and returns for projects
        // with a missing directory, so this check only has to keep groups and the root out.
        if (!tvProjects.SelectedNode.Name.StartsWith("GROUP") && !tvProjects.SelectedNode.Name.StartsWith("ROOT")) this.mnuItemProjectOpen_Click(sender, e);
      }
    }
  }
}
