/*
 * Implements an MDI child form for one project: an info tab showing the project's row from the
 * SCProjekte.db "projekte" table, and six data tabs that each list the files of one project
 * directory, filtered by extension patterns. The constructor loads that row through an SQLite
 * adapter and fills the info fields. It then gives each data tab its path, patterns, view mode and
 * icons, and builds its list; SaveDB writes edited row values back through the same adapter.
 * Handlers shared by all data tabs find their controls by appending the tab's Tag "0" to "5" to
 * control names. Tab "0" adds a drawing preview and a per-file history kept in the ZEICHNUNGEN
 * table, a FileSystemWatcher rebuilds the selected tab's list on file changes, and drawing actions
 * go through a DRAMEVEL.DRAMEVELApplication object before the MDI parent is minimised.
 */
using System;
using System.IO;
using System.Linq;
using System.Data.SQLite;
using System.Diagnostics;
using System.DirectoryServices;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using SCStandard;
using HPClasses;
using ExtensionMethods;

namespace SCDialogs
{
    /// <summary>
    /// Zusammenfassung für dlgProject.
    /// </summary>
    public class dlgProject : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created in InitDBProjekte with a SQLiteCommandBuilder attached, so SaveDB can write the
        /// edited "projekte" row back; it stays null when the database file is missing.
        /// </summary>
        private SQLiteDataAdapter m_ProjectsDataAdapter;
        private string[] m_DirectoryFields;
        /// <summary>
        /// Column names from SCStd.GetProjectDirectoryFields for the info tab: element i fills text
        /// box sleTab{i} and is written back from it by ButtonSaveDirectories_Click.
        /// </summary>
        private string[] m_FieldNames;
        /// <summary>
        /// Project key used in every ZEICHNUNGEN query, insert and update, next to the file name.
        /// </summary>
        private string m_ProjectID = string.Empty;
        /// <summary>
        /// Tab captions from SCStd.GetTabPageNames; element i labels info row i, and element 0 is
        /// also matched as the last folder of the first path by ButtonInfoDirectory_Click.
        /// </summary>
        private List<string> m_TabPageNames;
        /// <summary>
        /// One view mode shared by all data tabs: set per tab during start-up, by the view combo
        /// boxes and by the context menu, then applied to the current list by UpdateListViewView.
        /// </summary>
        private View m_ListViewView;
        /// <summary>
        /// Maps the German names shown in the view combo boxes to View member names, e.g. "Kleine
        /// Symbole" to "SmallIcon", which Enum.Parse turns into View.SmallIcon; reverse lookups
        /// select the combo entry for a stored view.
        /// </summary>
        private Dictionary<string, string> m_ViewTypes;
        /// <summary>
        /// CAD product name from user settings; an uppercase check for MAP or CIVIL decides whether
        /// the map attach button shows.
        /// </summary>
        private string m_CADBase = string.Empty;
        /// <summary>
        /// Watches the folder of the selected data tab; it is created only when the tab-0 folder
        /// exists, so it may stay null, and it is disposed when the form closes.
        /// </summary>
        private System.IO.FileSystemWatcher m_fsWatcher;
        /// <summary>
        /// Setting the value also sets the visibility of buttonMapAttach, so it may only be set
        /// after InitializeComponent has created that button; e.g. "xcivil" shows it because its
        /// uppercase form contains CIVIL.
        /// </summary>
        public string CADBase
        {
            get { return m_CADBase; }
            set
            {
                m_CADBase = value;
                if (m_CADBase.ToUpper().Contains("MAP") || m_CADBase.ToUpper().Contains("CIVIL"))
                {
                    buttonMapAttach.Visible = true;
                }
                else
                {
                    buttonMapAttach.Visible = false;
                }
            }
        }
        /// <summary>
        /// Project name used to select the "projekte" row by its name column; it must be set before
        /// InitDBProjekte runs.
        /// </summary>
        public string ProjectName { get; set; }
        /// <summary>
        /// Holds table "projekte" with the rows whose name matches ProjectName; almost all code
        /// reads Rows[0], so one matching row is expected.
        /// </summary>
        public DataSet DbProjekte { get; set; }
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Order matters: the database is loaded before InitTabInfo and InitDataTabPages read row
        /// 0, m_ViewTypes and m_DirectoryFields exist before InitDataTabPages uses them, and
        /// InitFSWatcher comes last because it needs the tab-0 folder that InitDataTabPages writes
        /// into hpTextboxPath0.
        /// </summary>
        public dlgProject(string cProject, string ProjectID)
        {
            InitializeComponent();

            ProjectName = cProject;
            m_ProjectID = ProjectID;

            InitDBProjekte();
            Text = $"Projekt {cProject}";
            CreateImageList();

            m_ViewTypes = new Dictionary<string, string>()
            {
                { "Große Symbole","LargeIcon"},
                { "Kleine Symbole","SmallIcon"},
                { "Liste","List"},
                { "Details","Details" }
            };
            SetCADBase();
            // Split at ',' so that a setting like "A,B,C,D,E,F" gives one column name per data
            // tab; InitDataTabPages reads elements 0 to 5.
            m_DirectoryFields = SCStd.GetUserSettingAsString(
                "FELDER",
                "PROJEKTVERZEICHNISSE").Split(new char[] { ',' });
            InitTabInfo();
            InitDwgThumbnail();
            InitListViewDwgInfo();

            // Image index 0 is the "Info" bitmap added by CreateImageList() above, so the info tab
            // shows it.
            TabControlProject.ImageList = ImageListProject;
            TabControlProject.TabPages[0].ToolTipText = "Projektinformationen anzeigen";
            TabControlProject.TabPages[0].ImageIndex = 0;

            m_ListViewView = View.Details;

            InitDataTabPages();
            TabControlProject.SelectedTab = TabControlProject.TabPages[1];
            ChkButtons();
            InitFSWatcher();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g.
        /// Plan's.dwg becomes Plan''s.dwg; null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Watches hpTextboxPath0 for changes to file names, sizes, write times and creation times;
        /// all four event kinds go to Tab0Changed.
        /// </summary>
        private void InitFSWatcher()
        {
            // A tab-0 folder that does not exist, such as an empty path, means no watcher is made,
            // and the tab switch handler then skips moving it.
            if (System.IO.Directory.Exists(hpTextboxPath0.Text))
            {
                this.m_fsWatcher = new System.IO.FileSystemWatcher()
                {
                    Path = hpTextboxPath0.Text,
                    Filter = "*.*",
                    NotifyFilter = System.IO.NotifyFilters.FileName |
                    System.IO.NotifyFilters.Size |
                    System.IO.NotifyFilters.LastWrite |
                    System.IO.NotifyFilters.CreationTime
                };
                m_fsWatcher.Changed +=
                    new System.IO.FileSystemEventHandler(
                        this.Tab0Changed);
                m_fsWatcher.Created +=
                    new System.IO.FileSystemEventHandler(
                        this.Tab0Changed);
                m_fsWatcher.Deleted +=
                    new System.IO.FileSystemEventHandler(
                        this.Tab0Changed);
                m_fsWatcher.Renamed +=
                    new System.IO.RenamedEventHandler(
                        this.Tab0Changed);
                // Begin watching.
                this.m_fsWatcher.EnableRaisingEvents = true;
            }
        }
        /// <summary>
        /// Rebuilds the selected tab's list on each tick; BuildListViewItems(TabPage) itself skips
        /// the info tab.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (TabControlProject.SelectedTab != null)
            {
                BuildListViewItems(TabControlProject.SelectedTab);
            }
        }
        /// <summary>
        /// Watcher events arrive on a worker thread, so the rebuild is posted with BeginInvoke to
        /// run on the form's UI thread; the parameterless overload rebuilds whichever data tab is
        /// selected when it runs.
        /// </summary>
        private void Tab0Changed(object source, System.IO.FileSystemEventArgs e)
        {
            SCStd.WriteSCLog("Tab0Changed");
            BeginInvoke(new Action(() => { this.BuildListViewItems(); }));
        }
        /// <summary>
        /// Re-read on each activation, so a changed product setting reaches the CADBase setter and
        /// the map button.
        /// </summary>
        private void SetCADBase()
        {
            CADBase = SCStd.GetUserSettingAsString("CAD", "PRODUCT");
        }
        /// <summary>
        /// Aktivierung und Deaktivierung von Buttons prüfen
        /// </summary>
        private void ChkButtons()
        {
            // Each Open and XRef button follows whether its own list has a selection; the shared
            // context menu's new version entry checks the list of TabControl index 1 or 2, which
            // are data tabs "0" and "1".
            buttonOpen0.Enabled = listViewFiles0.SelectedItems.Count > 0;
            buttonNewVersion.Enabled = listViewFiles0.SelectedItems.Count > 0;
            contextMenuStrip1.Items["neueVersionÖffnenToolStripMenuItem"].Enabled =
                (listViewFiles0.SelectedItems.Count > 0 && TabControlProject.SelectedIndex == 1) ||
                (ListViewFiles1.SelectedItems.Count > 0 && TabControlProject.SelectedIndex == 2);
            buttonXRef0.Enabled = listViewFiles0.SelectedItems.Count > 0;
            if (m_CADBase.ToUpper().Contains("MAP") || m_CADBase.ToUpper().Contains("CIVIL"))
            {
                buttonMapAttach.Visible = true;
            }
            else
            {
                buttonMapAttach.Visible = false;
            }
            // Map attach needs a tab-0 selection, like the other drawing actions.
            buttonMapAttach.Enabled = listViewFiles0.SelectedItems.Count > 0;

            ButtonOpen1.Enabled = ListViewFiles1.SelectedItems.Count > 0;
            ButtonXRef1.Enabled = ListViewFiles1.SelectedItems.Count > 0;

            ButtonOpen2.Enabled = ListViewFiles2.SelectedItems.Count > 0;
            ButtonXRef2.Enabled = ListViewFiles2.SelectedItems.Count > 0;

            ButtonOpen3.Enabled = ListViewFiles3.SelectedItems.Count > 0;
            ButtonXRef3.Enabled = ListViewFiles3.SelectedItems.Count > 0;

            ButtonOpen4.Enabled = ListViewFiles4.SelectedItems.Count > 0;
            ButtonXRef4.Enabled = ListViewFiles4.SelectedItems.Count > 0;

            ButtonOpen5.Enabled = ListViewFiles5.SelectedItems.Count > 0;
            ButtonXRef5.Enabled = ListViewFiles5.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Selects the tab-0 list entry for a name ending in .DWG (checked in upper case) and opens
        /// it through buttonOpen0_Click; FindItemWithText returns the first item whose text begins
        /// with the given string, and other names are ignored.
        /// </summary>
        public void OpenFile(string File2Open)
        {
            if (File2Open.ToUpper().EndsWith(".DWG"))
            {
                string PlanPath = hpTextboxPath0.Text;
                ListViewItem Item = listViewFiles0.FindItemWithText(File2Open);
                if (Item != null)
                {
                    Item.Selected = true;
                    buttonOpen0_Click(null, null);
                }
            }
        }

        private void InitDataTabPages()
        {
            List<string> Pagenames = SCStd.GetTabPageNames();
            List<string> Extensions = SCStd.GetTabPageExtensions();
            List<string> RegisteredFileTypes = HPGeneral.GetRegisteredFileTypes();

            // Six data tabs are laid out in InitializeComponent, so six is also the loop count
            // here, in SaveExtensionSettings and in the info tab handlers.
            for (int I = 0; I < 6; I++)
            {
                string cExt = Extensions[I];
                // An empty pattern list means all files, so the combo box and icon code get "*.*".
                if (cExt == string.Empty) cExt = "*.*";
                string cSetting = SCStd.GetUserSettingAsString("PROJEKTMAPPE_ANSICHT", "0" + I.ToString());

                // With no stored view the list falls back to Details; a stored value must be a
                // View member name such as "LargeIcon", as UpdateListViewView writes it.
                if (cSetting != string.Empty)
                {
                    m_ListViewView = (View)Enum.Parse(typeof(View), cSetting);
                }
                else
                {
                    m_ListViewView = View.Details;
                }

                // The caption comes from Pagenames and replaces the placeholder text set in
                // InitializeComponent.
                TabPage p = TabControlProject.TabPages[I + 1];
                p.Text = Pagenames[I];

                // Controls[key] matches names ignoring case, so "GroupBoxFileType0" also finds
                // groupBoxFileType0; every name lookup in this form relies on that.
                ComboBox CB = (ComboBox)p.Controls["GroupBoxFileType" + I.ToString()]
                    .Controls["ComboBoxFileType" + I.ToString()];

                // Tab 0's combo box is a fixed drop-down list holding *.*, *.DWG and *.DXF; the
                // other tabs get every registered file type plus "*.*" as choices.
                if (I > 0)
                {
                    CB.Items.AddRange(RegisteredFileTypes.ToArray());
                    CB.Items.Add("*.*");
                }

                CB.Text = cExt;

                // Only the first pattern gets icons here, e.g. "*.DWG;*.DXF" loads them for
                // "*.DWG"; BuildListViewItems loads the rest.
                CreateImageList(cExt.Split(new char[] { ';' })[0]);

                CB = (ComboBox)p.Controls["GroupBoxView" + I.ToString()]
                    .Controls["ComboBoxView" + I.ToString()];

                foreach(KeyValuePair<string,string> ViewType in m_ViewTypes)
                {
                    CB.Items.Add(ViewType.Key);
                }
                // If setting SelectedItem raises ComboBoxView_SelectedIndexChanged while the info
                // tab is still selected, that handler stops at its Tag check, because the info tab
                // has no Tag.
                string cSelectedItem = "Details";
                foreach(KeyValuePair<string,string> ViewType in m_ViewTypes)
                {
                    // cSetting is the stored View name; an empty one matches no entry and leaves
                    // "Details".
                    if (cSetting.ToString().Equals(ViewType.Value))
                    {
                        cSelectedItem = ViewType.Key;
                    }
                }
                CB.SelectedItem = cSelectedItem;
                // Reads this tab's directory column from row 0 of the project table; the cast
                // needs a string value there.
                p.Controls["hpTextBoxPath" + I.ToString()].Text =
                    (string)DbProjekte.Tables["projekte"].Rows[0][m_DirectoryFields[I]];

                if (I > 0)
                {
                    // For tab 0 the button states come from ChkButtons after this loop and from
                    // ChkDataPageButtons on each selection change.
                    ChkDataPageButtons(p);
                }

                // Only tab 0 restores the preview check box, from PROJEKTMAPPE/VORANSICHTZEIGEN
                // where 1 means on; setting Checked runs checkBoxPreview_CheckedChanged, which
                // stores the value again.
                if (I == 0)
                {
                    SCStd.ChkCADPlatform();
                    int intPreview = SCStd.GetUserSettingAsInt("PROJEKTMAPPE", "VORANSICHTZEIGEN");
                    bool boolPreview = intPreview == 1;
                    CheckBox cb = (CheckBox)p.Controls["GroupBoxDWGInfo"].Controls["checkBoxPreview"];
                    cb.Checked = boolPreview;
                }

                AssignPageIcon(p, cExt.Split(new char[] { ';' })[0]);

                // Each list gets its own sorter here; after the loop the lvColumnSorter field
                // holds the last one, which ListViewFiles_ColumnClick changes and assigns to
                // whichever list was clicked.
                lvColumnSorter = new ListViewColumnSorter();
                ListView LV = (ListView)p.Controls["listViewFiles" + I.ToString()];
                LV.ListViewItemSorter = lvColumnSorter;

                // Applies the view restored for this tab, so each tab starts with its own stored
                // view even though the field is shared.
                LV.View = m_ListViewView;

                BuildListViewItems(p);
            }
        }
        /// <summary>
        /// Gives the history list two images, index 0 for entries without info text and index 1 for
        /// entries with text as chosen in UpdateDWGInfoList, and one column nearly as wide as the
        /// list.
        /// </summary>
        private void InitListViewDwgInfo()
        {
            ImageList LVImageList = new ImageList();
            LVImageList.ImageSize = new Size(16,16);
            LVImageList.Images.Add(SCStd.GetResource("questionmark_16x16"));
            LVImageList.Images.Add(SCStd.GetResource("info_16x16"));
            listViewDWGInfo.SmallImageList = LVImageList;
            listViewDWGInfo.LargeImageList = LVImageList;

            var columnHeader = new ColumnHeader
            {
                Text = "Zeichnungshistorie",
                Width = listViewDWGInfo.Width - 5,
            };
            listViewDWGInfo.Columns.Add(columnHeader);
        }

        /// <summary>
        /// Rebuilds the selected tab only when it is a data tab; index 0 is the info tab.
        /// </summary>
        private void BuildListViewItems()
        {
            int iSelIndex = TabControlProject.SelectedIndex;
            if ( iSelIndex > 0 )
            {
                BuildListViewItems(TabControlProject.SelectedTab);
            }
        }

        /// <summary>
        /// Fills a data tab's list from the folder in its path box. The combo text is split at ';'
        /// and trimmed into patterns; for each pattern the whole folder is read again and matching
        /// files are added with name, byte size and last write time, with the pattern as image key.
        /// </summary>
        private void BuildListViewItems(TabPage Page)
        {

            string cTag = (string)Page.Tag;
            // The info tab has no path box or file list, so it is skipped; its name is compared in
            // upper case.
            if ( Page.Name.ToUpper() != "TABPAGEINFO" )
            {
                // Keys are built from the Tag, e.g. Tag "2" finds ListViewFiles2.
                ListView LV = (ListView)Page.Controls["ListViewFiles" + cTag];
                List<string> Extensions = ((ComboBox)Page.Controls["GroupBoxFileType" + cTag]
                    .Controls["ComboBoxFileType" + cTag]).Text.Split(new char[] { ';' })
                    .Select(p => p.Trim()).ToList();
                string Path = ((TextBox)Page.Controls["hpTextboxPath" + cTag]).Text;

                int iCount = 0;
                if ( System.IO.Directory.Exists(Path) )
                {
                    foreach ( string X in Extensions )
                    {
                        DirectoryInfo cD = new DirectoryInfo(Path);
                        iCount += cD.GetFiles(X).Length;
                    }
                }

                //Bildlisten
                bool bHasChanged = true;
                // The list is cleared before the folder check, so a missing folder shows an empty
                // list rather than stale entries.
                LV.Items.Clear();
                // Small icons come from the tab control's image list, whose keys are the patterns
                // loaded by CreateImageList(X) below.
                LV.SmallImageList = TabControlProject.ImageList;
                LV.LargeImageList = imageListLargeProject;

                if ( System.IO.Directory.Exists(Path) )
                {
                    foreach ( string X in Extensions )
                    {
                        DirectoryInfo cD = new DirectoryInfo(Path);
                        FileInfo[] Files = cD.GetFiles();
                        CreateImageList(X);
                        foreach ( FileInfo I in Files )
                        {
                            // All files are read (Mono matches patterns case-sensitively); this
                            // exact, case-insensitive comparison keeps those of the pattern, e.g.
                            // "*.DWG" keeps "plan.dwg" but not "plan.DWGX". "*.*" skips the check
                            // and lists everything.
                            if ( I.Extension.ToUpper() == X.ToUpper().Replace("*", "") ||
                                X == "*.*")
                            {
                                ListViewItem Item = new ListViewItem();
                                Item.Text = I.Name;
                                Item.Name = I.Name;
                                Item.SubItems.Add(I.Length.ToString());
                                Item.SubItems.Add(I.LastWriteTime.ToShortDateString() + " " +
                                    I.LastWriteTime.ToShortTimeString());
                                // The key is the pattern, not the file's own extension, e.g.
                                // "*.DWG"; "*.*" has no image, because CreateImageList skips
                                // patterns ending in '*'.
                                Item.ImageKey = X;
                                LV.Items.Add(Item);
                            }
                        }
                    }
                    // Two passes: first fit each column to its widest entry, then to its header
                    // text.
                    LV.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                    LV.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                }
            }
        }


        /// <summary>
        /// Shared by all six lists; only tab "0" also refreshes the drawing preview and history,
        /// and every tab then updates its button states.
        /// </summary>
        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabPage CurPage = TabControlProject.SelectedTab;
            string cTag = (string)CurPage.Tag;
            if (cTag == "0")
            {
                UpdatePreview();
                UpdateDWGInfoList();
            }
            ChkButtons();
            ChkDataPageButtons(CurPage);
        }
        private void CheckContextMenu()
        {
        }
        /// <summary>
        /// Rebuilds the history for the file selected on tab 0 from ZEICHNUNGEN rows with that file
        /// name and project ID. Empty dates are skipped, a date starting with a space shows as
        /// "Allgemeine Info", and others show their first ten characters as a short date. A
        /// general-info row is inserted when none was found, and a row for the file's last write
        /// date when bInserted is false after the loop.
        /// </summary>
        private void UpdateDWGInfoList()
        {
            using (SelveDor.JALVOVO hpDB = new SelveDor.JALVOVO(SCStd.GetProjectDBDir() + "SCPROJEKTE.DB", "ZEICHNUNGEN"))
            {

                // This expects tab "0" to be selected; on another tab the lookup finds no list.
                ListView listViewItem = (ListView)TabControlProject.SelectedTab.Controls["listViewFiles0"];
                listViewDWGInfo.Items.Clear();
                hpTextboxDWGInfo.Text = "";
                // The flag is reset after clearing the text, because setting Text raises
                // TextChanged, which marks the box as changed.
                hpTextboxDWGInfo.Tag = "Unchanged";

                if (listViewItem.SelectedItems.Count > 0)
                {
                    // The item's Name is the file name set in BuildListViewItems.
                    string cFilename = listViewItem.SelectedItems[0].Name;
                    string cPath = hpTextboxPath0.Text;
                    string cFile = cFilename;
                    // Last write date in the same short date format as the entries built below, so
                    // the two compare as plain strings.
                    string cLastWriteTimeShort = System.IO.File.GetLastWriteTime(Path.Combine(cPath, cFile)).ToShortDateString();

                    string cSQL = $"select * from ZEICHNUNGEN WHERE Z_NAME='{SqlText(cFilename)}' AND PROJEKT_ID='{SqlText(m_ProjectID)}'";

                    using (DataSet ds = hpDB.GetData("*", $"Z_NAME='{SqlText(cFilename)}' AND PROJEKT_ID='{SqlText(m_ProjectID)}'", "DATUM_BEARBEITET"))
                    {
                        bool bInserted = false;
                        bool bGeneralInfo = false;

                        foreach (DataRow r in ds.Tables[0].Rows)
                        {
                            try
                            {
                                string cDate = (string)r["DATUM_BEARBEITET"];
                                // Rows with an empty date show no entry.
                                if (cDate == "")
                                {
                                    continue;
                                }
                                if (cDate.StartsWith(" "))
                                {
                                    cDate = "Allgemeine Info";
                                    bGeneralInfo = true;
                                }
                                else
                                {
                                    // Only the first ten characters are parsed, so a time stored
                                    // after the date is ignored; a shorter string makes Substring
                                    // throw and the row is logged.
                                    cDate = Convert.ToDateTime(cDate.Substring(0, 10)).ToShortDateString();
                                }
                                bInserted = cDate == cLastWriteTimeShort;

                                ListViewItem LVI = new ListViewItem() { Text = cDate };
                                string cInfo = (string)r["INFO"];
                                // The INFO text rides on the item's Tag, so selecting the entry
                                // can show it without another query.
                                LVI.Tag = cInfo;
                                if (cInfo.Length == 0)
                                {
                                    LVI.ImageIndex = 0;
                                }
                                else
                                {
                                    LVI.ImageIndex = 1;
                                }
                                listViewDWGInfo.Items.Add(LVI);
                            }
                            catch (System.Exception ex)
                            {
                                // A row that cannot be read, e.g. an unparsable date or a
                                // non-string value, is logged and skipped while the other rows
                                // still show.
                                SCStandard.SCStd.WriteSCErrorLog(ex, @"Fehler beim Aufbau der Zeichnungsinfo");
                            }
                        }
                        // Missing entries are written after the list is built, so they appear the
                        // next time the history is loaded.
                        try
                        {
                            if (!bGeneralInfo)
                            {
                                // The general-info row stores the date string
                                // SCStd.MakeDateTimeString builds from empty arguments;
                                // SaveDwgInfo builds the same string to find this row again.
                                string SQL = $"INSERT INTO ZEICHNUNGEN (PROJEKT_ID,Z_NAME,DATUM_BEARBEITET) values ('{SqlText(m_ProjectID)}','{SqlText(cFile)}','{SCStd.MakeDateTimeString("","")}')";
                                hpDB.Execute(SQL);
                            }
                            if (!bInserted)
                            {
                                // Records the file's current last write date, so a later selection
                                // finds an entry for it.
                                string SQL = $"INSERT INTO ZEICHNUNGEN (PROJEKT_ID,Z_NAME,DATUM_BEARBEITET) values ('{SqlText(m_ProjectID)}','{SqlText(cFile)}','{SCStd.MakeDateTimeString(cLastWriteTimeShort,"")}')";
                                hpDB.Execute(SQL);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            SCStandard.SCStd.WriteSCErrorLog(ex, "Fehle beim Speichern der Zeichnungsinfo");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enter applies the typed patterns at once, rebuilding the list and tab icon without the
        /// clean-up that Leave performs.
        /// </summary>
        private void ComboBoxFileType_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Return))
            {
                ComboBox CB = (ComboBox)sender;
                BuildListViewItems(TabControlProject.SelectedTab);
                AssignPageIcon(TabControlProject.SelectedTab, CB.Text.Split(new char[] { ';' })[0]);
            }
        }
        /// <summary>
        /// Copies the picked entry into the text before the Leave logic runs, so the chosen pattern
        /// is applied and saved.
        /// </summary>
        private void ComobBoxFileType_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox CB = (ComboBox)sender;
            if (CB.SelectedItem != null)
            {
                CB.Text = (string)CB.SelectedItem;
            }
            ComboBoxFileType_Leave(sender, e);
        }
        /// <summary>
        /// Rewrites the typed patterns as a ';'-list of "*.ext" entries, saves all six tabs'
        /// patterns, then rebuilds the list and tab icon. Example: "dwg;.pdf,*txt" becomes
        /// "*.dwg;*.pdf;*.txt". Empty text becomes "*.", which the icon code skips because it ends
        /// with '.'.
        /// </summary>
        private void ComboBoxFileType_Leave(object sender, EventArgs e)
        {
            string cTag = (string)TabControlProject.SelectedTab.Tag;
            ComboBox CB = (ComboBox)sender;
            string cCBText = CB.Text;
            // Commas are accepted as separators too.
            cCBText = cCBText.Replace(",", ";");
            string[] cExtentions = cCBText.Split(new char[] { ';' });
            string cExtFinal = string.Empty;
            foreach (string Ex in cExtentions)
            {
                if (Ex.StartsWith("*."))
                {
                    cExtFinal += Ex + ";";
                }
                else if (Ex.StartsWith("*"))
                {
                    cExtFinal += Ex.Replace("*", "*.") + ";";
                }
                else if (Ex.StartsWith("."))
                {
                    cExtFinal += Ex.Replace(".", "*.") + ";";
                }
                else
                {
                    cExtFinal += @"*." + Ex + ";";
                }
            }
            // Drops the ';' added after the last entry; the loop always adds at least one, so this
            // never cuts an empty string.
            cExtFinal = cExtFinal.Substring(0, cExtFinal.Length - 1);
            CB.Text = cExtFinal;
            // All six tabs are stored together, so the saved patterns match every combo box, not
            // only this one.
            SaveExtensionSettings();
            BuildListViewItems(TabControlProject.SelectedTab);
            AssignPageIcon(TabControlProject.SelectedTab, CB.Text.Split(new char[] { ';' })[0]);
        }
        /// <summary>
        /// Maps the chosen display name to a View member and applies it; the Tag check skips the
        /// info tab, which has no Tag.
        /// </summary>
        private void ComboBoxView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TabControlProject.SelectedTab != null)
            {
                ComboBox CB = (ComboBox)sender;
                string cTag = (string)TabControlProject.SelectedTab.Tag;
                if (cTag != null)
                {
                    string KeyText = (string)CB.SelectedItem;
                    m_ViewTypes.TryGetValue(KeyText, out string cSetting);
                    // The combo boxes only hold keys of m_ViewTypes, so the looked-up value is a
                    // View member name Enum.Parse accepts.
                    m_ListViewView = (View)Enum.Parse(typeof(View), cSetting);
                    UpdateListViewView();
                }
            }
        }
        /// <summary>
        /// Lädt die Projektdatenbank
        /// </summary>
        private void InitDBProjekte()
        {
            // The database file sits in the folder from SCStd.GetProjectDBDir; when it is missing,
            // DbProjekte and the adapter stay null.
            string cProjectDB = SCStandard.SCStd.GetProjectDBDir() + "SCProjekte.db";
            if (System.IO.File.Exists(cProjectDB))
            {
                SQLiteConnection m_Connection = new SQLiteConnection("Data Source=" + SelveDor.JALVOVO.ChkDBFileName(cProjectDB));
                m_Connection.Open();
                if (m_Connection.State == ConnectionState.Open)
                {
                    DbProjekte = new DataSet();
                    // The name is passed as a parameter, so quotes in project names need no
                    // escaping.
                    m_ProjectsDataAdapter = new SQLiteDataAdapter("select * from projekte where name=@name", m_Connection);
                    m_ProjectsDataAdapter.SelectCommand.Parameters.AddWithValue("@name", ProjectName ?? string.Empty);
                    // The command builder derives the adapter's update commands from this select;
                    // SaveDB relies on them.
                    SQLiteCommandBuilder cB_Projekte = new SQLiteCommandBuilder(m_ProjectsDataAdapter);
                    m_ProjectsDataAdapter.Fill(DbProjekte, "projekte");
                }

                // Closing here does not block later saves: a data adapter opens a closed
                // connection for Update and closes it again.
                m_Connection.Close();
            }
        }
        /// <summary>
        /// Speichert die Datenbank
        /// </summary>
        public void SaveDB()
        {
            // Writes changed rows of "projekte" through the command builder's commands; callers
            // change Rows[0] first.
            m_ProjectsDataAdapter.Update(DbProjekte, "projekte");
        }
        /// <summary>
        /// Speichert Dateitypen im ini-File
        /// </summary>
        private void SaveExtensionSettings()
        {
            // Stores each tab's combo text under PROJEKTMAPPE_DATEITYPEN with keys "00" to "05".
            for (int iTab = 0; iTab < 6; iTab++)
            {
                ComboBox CB = (ComboBox)TabControlProject.TabPages[iTab + 1].Controls["GroupBoxFileType" + iTab.ToString()].
                    Controls["ComboBoxFileType" + iTab.ToString()];
                SCStd.SetUserSetting("PROJEKTMAPPE_DATEITYPEN","0" + iTab.ToString(),CB.Text);
            }
        }
        private void CreateImageList()
        {
            // Loads the bitmaps from resources embedded under this type's namespace; the "Info"
            // key becomes index 0 of the small list, which the constructor gives to the info tab.
            Bitmap bm = new Bitmap(this.GetType(),"info_xp_16x16.png");
            ImageListProject.Images.Add("Info", bm);
            
            Bitmap bmLarge = new Bitmap(this.GetType(),"info_xp_32x32.png");
            imageListLargeProject.Images.Add("Info", bmLarge);
        }
        private void CreateImageList(string FileExtension)
        {
            // Patterns ending in '.' or '*', such as "*.*" or "*.", get no icon; others get one
            // small and one large icon keyed by the pattern, each added only once.
            if (!FileExtension.EndsWith(".") && !FileExtension.EndsWith("*"))
            {
                if (ImageListProject.Images[FileExtension] == null)
                {
                    Icon Element = SCStandard.SCStd.GetStdIcon(FileExtension,true);
                    ImageListProject.Images.Add(FileExtension,Element);
                }
                if (imageListLargeProject.Images[FileExtension] == null)
                {
                    Icon Element = SCStandard.SCStd.GetStdIcon(FileExtension,false);
                    imageListLargeProject.Images.Add(FileExtension,Element);
                }
            }
        }
        /// <summary>
        /// Shows the pattern's icon on the tab, loading it first if needed; skipped patterns leave
        /// the tab's previous icon.
        /// </summary>
        private void AssignPageIcon(TabPage Page, string FileExtension)
        {
            if (!FileExtension.EndsWith(".") && !FileExtension.EndsWith("*"))
            {
                if (ImageListProject.Images[FileExtension] == null)
                {
                    CreateImageList(FileExtension);
                }
                Page.ImageKey = FileExtension;
            }
        }
        /// <summary>
        /// Accepts only dragged files; any other data gets no drop effect.
        /// </summary>
        private void listView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop, false) == true)
            {
                e.Effect = System.Windows.Forms.DragDropEffects.All;
            }
        }
        private void listView_DragDrop(object sender, DragEventArgs e)
        {
            // Use the "GetData" method to determine if the user dropped
            // any files into this form.
            String[] MyFiles = (String[])(e.Data.GetData(DataFormats.FileDrop));

            TabPage CurTabPage = TabControlProject.SelectedTab;
            string cTag = (string)CurTabPage.Tag;
            // The target is the path plus file name by plain concatenation, so the path needs a
            // trailing separator, e.g. "D:\P\" and "a.dwg" give "D:\P\a.dwg".
            string cPath = CurTabPage.Controls["hpTextboxPath" + cTag].Text;

            foreach (string X in MyFiles)
            {
                string cFile = Path.GetFileName(X);
                // A new name is copied directly, an existing one only after the user agrees; a
                // copy error is logged and the remaining files are still handled.
                if (!File.Exists(cPath + cFile))
                {
                    try
                    {
                        File.Copy(X,cPath + cFile);
                    }
                    catch (Exception E)
                    {
                        SCStd.WriteSCErrorLog(E,"Fehler beim Zeichnungsimport per DragDrop");
                    }
                }
                else
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        $"Soll ich die vorhandene Datei {cFile} überschreiben?",
                        "Datei importieren",
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Question) ==
                        System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            File.Copy(X,cPath + cFile,true);
                        }
                        catch (Exception E)
                        {
                            SCStd.WriteSCErrorLog(E,"Fehler beim Zeichnungsimport per DragDrop");
                        }
                    }
                }
            }
            BuildListViewItems(CurTabPage);
        }
        /// <summary>
        /// Opens the first selected file of the current tab: names ending in .DWG go to
        /// OpenDrawing, other files start through the shell with the program registered for their
        /// type.
        /// </summary>
        private void ButtonOpen_Click(object sender, EventArgs e)
        {
            TabPage CurTabPage = TabControlProject.SelectedTab;
            string cTag = (string)CurTabPage.Tag;
            string cPath = ((TextBox)CurTabPage.Controls["hpTextboxPath" + cTag]).Text;
            if (((ListView)CurTabPage.Controls["ListViewFiles" + cTag]).SelectedItems.Count > 0)
            {
                string FileName = ((ListView)CurTabPage.Controls["ListViewFiles" + cTag]).SelectedItems[0].Text;
                // Only a file that still exists is opened; otherwise nothing happens.
                if (System.IO.File.Exists(Path.Combine(cPath,FileName)))
                {
                    if (FileName.ToUpper().EndsWith(".DWG"))
                    {
                        OpenDrawing(Path.Combine(cPath,FileName));
                    }
                    else
                    {
                        Process p = new Process();
                        p.StartInfo.UseShellExecute = true;
                        p.StartInfo.FileName = Path.Combine(cPath,FileName);
                        p.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Points the current tab at another folder. The path box changes at once, and only on Yes
        /// is the folder stored in the tab's project column (e.g. Tag "3" uses
        /// m_DirectoryFields[3]) and saved. An empty or unchanged choice does nothing.
        /// </summary>
        private void ButtonDirectory_Click(object sender, EventArgs e)
        {
            TabPage CurTabPage = TabControlProject.SelectedTab;
            string cTag = (string)CurTabPage.Tag;
            string cInitDir = CurTabPage.Controls["hpTextBoxPath" + cTag.ToString()].Text;
            string cSelectedDirectory = HPClasses.HPDirectory.GetFolder("Bitte wählen Sie ein Verzeichnis auf Ihrem Arbeitsplatz aus",cInitDir);
            if (cSelectedDirectory != string.Empty)
            {
                if (cSelectedDirectory != cInitDir)
                {
                    ((TextBox)CurTabPage.Controls["hpTextBoxPath" + cTag]).Text = cSelectedDirectory;
                    if (System.Windows.Forms.MessageBox.Show(
                        $"Soll ich das Verzeichnis{Environment.NewLine}" +
                        $"{cSelectedDirectory}{Environment.NewLine}" +
                        $"als Standardwert in die Projektdatenbank eintragen?",
                        "Verzeichnis ändern",
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Question) ==
                        System.Windows.Forms.DialogResult.Yes)
                    {
                        // Convert.ToInt32 turns the Tag into the index of the tab's directory
                        // column.
                        DbProjekte.Tables["projekte"].Rows[0][m_DirectoryFields[Convert.ToInt32(cTag)]] = cSelectedDirectory;
                        SaveDB();
                    }
                    // The list is rebuilt from the new folder whether or not it was saved.
                    BuildListViewItems(CurTabPage);
                }
            }
        }
        /// <summary>
        /// XRef, and on tab "0" also new version and map attach, show only when the pattern text is
        /// exactly "*.DWG" in any case, so "*.DWG;*.DXF" hides them; enabled states then follow the
        /// list's selection.
        /// </summary>
        private void ChkDataPageButtons(TabPage Page)
        {
            string cTag = (string)Page.Tag;
            string cExtensions = Page.Controls["GroupBoxFileType" + cTag].Controls["ComboBoxFileType" + cTag].Text;
            if (cExtensions.ToUpper() == "*.DWG")
            {
                Page.Controls["ButtonXRef" + cTag].Visible = true;
                if (cTag == "0")
                {
                    Page.Controls["ButtonNewVersion"].Visible = true;
                    Page.Controls["ButtonMapAttach"].Visible =
                        m_CADBase.ToUpper().Contains("MAP") || m_CADBase.ToUpper().Contains("CIVIL");
                }
            }
            else
            {
                Page.Controls["ButtonXRef" + cTag].Visible = false;
                if (cTag == "0")
                {
                    Page.Controls["ButtonNewVersion"].Visible = false;
                    Page.Controls["ButtonMapAttach"].Visible = false;
                }
            }
            int iCount = ((ListView)Page.Controls["ListViewFiles" + cTag]).SelectedItems.Count;
            Page.Controls["ButtonXRef" + cTag].Enabled = iCount > 0;
            Page.Controls["ButtonOpen" + cTag].Enabled = iCount > 0;
            if (cTag == "0")
            {
                Page.Controls["ButtonNewVersion"].Enabled = iCount > 0;
                Page.Controls["ButtonMapAttach"].Enabled = iCount > 0;
            }
        }
        /// <summary>
        /// Fills the info tab from row 0: for each name in m_FieldNames a path into sleTab0 onward
        /// with tooltip and tab caption, then creation and change dates, times, users and
        /// description. With more than six names a box would be missing. Any failure, such as no
        /// row or a null column, is logged and leaves the remaining fields empty.
        /// </summary>
        private void InitTabInfo()
        {
            m_FieldNames = SCStd.GetProjectDirectoryFields().Split(new char[] { ',' });
            m_TabPageNames = SCStd.GetTabPageNames();

            // Both save buttons start disabled; edits and folder changes enable them.
            buttonInfoSaveDirectories.Enabled = false;
            buttonInfoSave.Enabled = false;

            TabPage infoPage = TabControlProject.TabPages["tabPageInfo"];
            infoPage.Controls["gbSystem"].Controls["sleName"].Text = ProjectName;

            try
            {
                if (DbProjekte.Tables[0].Rows.Count > 0)
                {
                    int i = 0;
                    foreach (string s in m_FieldNames)
                    {
                        // Each column value must be a string; the tooltip shows the same path.
                        infoPage.Controls["gbSystem"].Controls["sleTab" + i.ToString()].Text = ((string)DbProjekte.Tables[0].Rows[0][s]);
                        toolTip1.SetToolTip(infoPage.Controls["gbSystem"].Controls["sleTab" + i.ToString()], (string)DbProjekte.Tables[0].Rows[0][s]);
                        infoPage.Controls["gbSystem"].Controls["ftTab" + i.ToString()].Text = m_TabPageNames[i];
                        i++;
                    }
                    // FIRSTWRITE and FIRSTTIME are both read as DateTime; only the date of the
                    // first and the time of the second are shown, and the same holds for LASTWRITE
                    // and LASTTIME.
                    sleDateCreate.Text = ((DateTime)DbProjekte.Tables[0].Rows[0]["FIRSTWRITE"]).ToShortDateString();
                    sleTimeCreate.Text = ((DateTime)DbProjekte.Tables[0].Rows[0]["FIRSTTIME"]).ToShortTimeString();
                    sleDateChanged.Text = ((DateTime)DbProjekte.Tables[0].Rows[0]["LASTWRITE"]).ToShortDateString();
                    sleTimeChanged.Text = ((DateTime)DbProjekte.Tables[0].Rows[0]["LASTTIME"]).ToShortTimeString();
                    sleUserCreate.Text = (string)DbProjekte.Tables[0].Rows[0]["ERZEUGER"] + " " + (string)DbProjekte.Tables[0].Rows[0]["ERZ_NAME"];
                    sleUserChanged.Text = (string)DbProjekte.Tables[0].Rows[0]["BEARBEITER"] + " " + (string)DbProjekte.Tables[0].Rows[0]["BEARB_NAME"];
                    sleInfo.Text = (string)DbProjekte.Tables[0].Rows[0]["INFO"];


                }
            }
            catch (System.Exception ex)
            {
                SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Initialisierung von TabInfo");
            }
        }
        /// <summary>
        /// All six browse buttons share this handler; the index comes from the button name, e.g.
        /// "ButtonTabInfo4" gives 4 and edits sleTab4. Only a folder that exists is taken, and then
        /// the directory save button is enabled.
        /// </summary>
        private void ButtonTabInfo_Click(object sender, EventArgs e)
        {

            TabPage infoPage = TabControlProject.TabPages["tabPageInfo"];
            int i = Convert.ToInt32(((Button)sender).Name.Replace("ButtonTabInfo", string.Empty));
            string cInitDir = infoPage.Controls["gbSystem"].Controls["sleTab" + i.ToString()].Text;
            string cPath = HPClasses.HPDirectory.GetFolder("Bitte wählen Sie ein Verzeichnis aus", cInitDir);
            if (cPath.Length > 0 && Directory.Exists(cPath))
            {
                infoPage.Controls["gbSystem"].Controls["sleTab" + i.ToString()].Text = cPath;
                infoPage.Controls["gbSystem"].Controls["ButtonInfoSaveDirectories"].Enabled = true;
            }
        }
        /// <summary>
        /// Copies the name and the six path boxes into row 0 and saves; box i goes to column
        /// m_FieldNames[i], so six names are needed.
        /// </summary>
        private void ButtonSaveDirectories_Click(object sender, EventArgs e)
        {

            TabPage iP = TabControlProject.TabPages["tabPageInfo"];
            DbProjekte.Tables[0].Rows[0]["NAME"] = sleName.Text;
            for (int iTab = 0; iTab < 6; iTab++)
            {
                DbProjekte.Tables[0].Rows[0][m_FieldNames[iTab]] = iP.Controls["gbSystem"].Controls["sleTab" + iTab.ToString()].Text;
            }
            SaveDB();
            iP.Controls["gbSystem"].Controls["ButtonInfoSaveDirectories"].Enabled = false;
        }
        /// <summary>
        /// Writes the description to row 0's INFO column, saves, and disables its button until the
        /// next edit.
        /// </summary>
        private void ButtonInfoSave_Click(object sender, EventArgs e)
        {

            TabPage iP = TabControlProject.TabPages["tabPageInfo"];
            DbProjekte.Tables[0].Rows[0]["INFO"] = iP.Controls["gpInfo"].Controls["sleInfo"].Text;
            SaveDB();
            iP.Controls["gpInfo"].Controls["ButtonInfoSave"].Enabled = false;
        }
        /// <summary>
        /// Offers ready, non-removable drives as "C:\ - Label" and swaps the drive of each info
        /// path that starts with one. Example: picking "E:\ - Data" gives "E:", and "D:\Proj\Plan"
        /// becomes "E:\Proj\Plan". Changes reach the database only through the directory save
        /// button.
        /// </summary>
        private void ButtonInfoDrive_Click(object sender, EventArgs e)
        {
            DriveInfo[] drives = DriveInfo.GetDrives();
            List<string> DriveList = new List<string>();
            foreach (var drive in drives)
            {
                if (!drive.IsReady) continue;
                if (drive.DriveType == DriveType.Removable)
                    continue;
                DriveList.Add(drive.Name + " - " + drive.VolumeLabel);
            }

            dlgSearch dlg = new dlgSearch(
                "Laufwerk ändern",
                "Bitte wählen Sie ein Laufwerk aus der Liste aus",
                DriveList);
            dlg.ShowDialog();
            TabPage infoPage = TabControlProject.TabPages["tabPageInfo"];
            if (dlg.DialogResult == DialogResult.OK)
            {
                // The first two characters of the chosen entry are the drive letter and colon.
                string cDrive = dlg.cSelection.Substring(0, 2);
                for (int i = 0; i < 6; i++)
                {
                    // Only paths whose second character is ':' get the new drive, so a path like
                    // "\\srv\share" keeps its start.
                    string cTemp = infoPage.Controls["gbSystem"].Controls["sleTab" + i.ToString()].Text.Substring(0, 2);
                    if (cTemp.EndsWith(":"))
                    {
                        infoPage.Controls["gbSystem"].Controls["sleTab" + i.ToString()].Text =
                            cDrive + infoPage.Controls["gbSystem"].Controls["sleTab" + i.ToString()].Text.Substring(2);
                    }
                }
                infoPage.Controls["gbSystem"].Controls["ButtonInfoSaveDirectories"].Enabled = true;
            }
        }

        /// <summary>
        /// Takes sleTab0 without its last folder as the base when that folder equals the first tab
        /// name, e.g. "D:\Proj\Planung\" with name "Planung" gives "D:\Proj\", then replaces that
        /// text in all six paths with the chosen folder.
        /// </summary>
        private void ButtonInfoDirectory_Click(object sender, EventArgs e)
        {
            string cInit;
            if (sleTab0.Text.EndsWith(m_TabPageNames[0] + "\\"))
            {
                cInit = sleTab0.Text.Replace(m_TabPageNames[0] + "\\", string.Empty);
            }
            else
            {
                cInit = sleTab0.Text;
            }

            string cPath = HPClasses.HPDirectory.GetFolder("Bitte wählen Sie das Basisverzeichnis aus",cInit);
            TabPage infoPage = TabControlProject.TabPages["tabPageInfo"];
            if ( cPath.Length > 0 && System.IO.Directory.Exists(cPath) )
            {
                for ( int i = 0; i < 6; i++ )
                {
                    infoPage.Controls["gbSystem"].Controls["sleTab" + i.ToString()].Text =
                        infoPage.Controls["gbSystem"].Controls["sleTab" + i.ToString()].Text.Replace(cInit,cPath);
                }
                infoPage.Controls["gbSystem"].Controls["ButtonInfoSaveDirectories"].Enabled = true;
            }
        }

        /// <summary>
        /// Any name edit enables the directory save button, which also writes NAME.
        /// </summary>
        private void sleName_TextChanged(object sender, EventArgs e)
        {
            TabPage infoPage = TabControlProject.TabPages["tabPageInfo"];
            infoPage.Controls["gbSystem"].Controls["ButtonInfoSaveDirectories"].Enabled = true;
        }

        /// <summary>
        /// Any description edit enables its save button.
        /// </summary>
        private void sleInfo_TextChanged(object sender, EventArgs e)
        {
            TabPage infoPage = TabControlProject.TabPages["tabPageInfo"];
            infoPage.Controls["gpInfo"].Controls["ButtonInfoSave"].Enabled = true;
        }

        private void InitDwgThumbnail()
        {

        }

        /// <summary>
        /// Imports files into the current tab's folder. The dialog filter pairs a description from
        /// HPGeneral.GetFileDescription with each pattern, e.g. "*.dwg;*.pdf" gives
        /// "&lt;desc&gt;|*.dwg|&lt;desc&gt;|*.pdf" once the last '|' is cut. An existing target is
        /// replaced only after the user agrees; copy errors are logged per file.
        /// </summary>
        private void ImportDWG(object sender, EventArgs e)
        {
            TabPage CurTabPage = TabControlProject.SelectedTab;
            string cTag = (string)CurTabPage.Tag;
            // Controls[0] is the only child of the file type group, its combo box.
            string cExtentions = CurTabPage.Controls["groupBoxFileType" + cTag].Controls[0].Text;
            cExtentions = cExtentions.Replace(",", ";");
            string[] cExt = cExtentions.Split(new char[] { ';' });
            string cFilter = string.Empty;
            foreach (string s in cExt)
            {
                cFilter += HPGeneral.GetFileDescription(s.Replace("*", "")) + "|" + s + "|";
            }
            if (cFilter.EndsWith("|"))
            {
                cFilter = cFilter.Substring(0, cFilter.Length - 1);
            }

            OpenFileDialog ofd = new OpenFileDialog()
            {
                Multiselect = true,
                Filter = cFilter,
            };
            if (ofd.ShowDialog() == DialogResult.OK && ofd.FileNames.Length > 0)
            {
                string cDir = CurTabPage.Controls["hpTextboxPath" + cTag].Text;

                foreach (string cFileName in ofd.FileNames)
                {
                    string cFile = Path.GetFileName(cFileName);
                    string cTargetFilename = Path.Combine(cDir, cFile);
                    if (!File.Exists(cTargetFilename))
                    {
                        try
                        {
                            File.Copy(cFileName, cTargetFilename);
                        }
                        catch (Exception E)
                        {
                            SCStd.WriteSCErrorLog(E,"Fehler beim Import");
                        }
                    }
                    else
                    {
                        if (System.Windows.Forms.MessageBox.Show(
                        $"Soll ich die vorhandene Datei {cFile} überschreiben?",
                        "Datei importieren",
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Question) ==
                        System.Windows.Forms.DialogResult.Yes)
                        {
                            try
                            {
                                File.Copy(cFileName, cTargetFilename,true);
                            }
                            catch (Exception E)
                            {
                                SCStd.WriteSCErrorLog(E, "Fehler beim Import");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the choice as "1" or "0" under PROJEKTMAPPE/VORANSICHTZEIGEN and redraws the
        /// preview.
        /// </summary>
        private void checkBoxPreview_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox CB = (CheckBox)sender;
            if (CB.Checked)
            {
                SCStd.SetUserSetting("PROJEKTMAPPE", "VORANSICHTZEIGEN", "1");
            }
            else
            {
                SCStd.SetUserSetting("PROJEKTMAPPE", "VORANSICHTZEIGEN", "0");
            }
            UpdatePreview();
        }
        /// <summary>
        /// Always works on TabPages[1], the tab with Tag "0". With the option on and an existing
        /// .DWG file selected, it shows the file name and its preview; with nothing selected it
        /// shows the placeholder and hides the preview; a selected file of another type leaves the
        /// preview as it was.
        /// </summary>
        private void UpdatePreview()
        {
            TabPage CurPage = TabControlProject.TabPages[1];
            if (((CheckBox)CurPage.Controls["GroupBoxDWGInfo"].Controls["checkBoxPreview"]).Checked == true)
            {
                ListView LV = (ListView)CurPage.Controls["listViewFiles0"];
                if (LV.SelectedItems.Count > 0)
                {
                    string cFile = LV.SelectedItems[0].Name;
                    string cPath = CurPage.Controls["hpTextboxPath0"].Text;
                    string cCompleteFilename = Path.Combine(cPath, cFile);
                    if (File.Exists(cCompleteFilename) && cFile.ToUpper().EndsWith(".DWG"))
                    {
                        groupBoxDWGInfo.SetText(cFile);
                        hpdwgPreview.Show();
                        hpdwgPreview.ShowBitmap(cCompleteFilename);
                    }
                }
                else
                {
                    groupBoxDWGInfo.Text = "<keine Zeichnung gewählt>";
                    hpdwgPreview.Hide();
                }
            }
            else
            {
                hpdwgPreview.Hide();
            }
        }


        /// <summary>
        /// Creates a file of the current tab's type. With several patterns the user picks one. A
        /// pattern ending in DWG starts a new drawing in the tab's folder; any other gets an empty
        /// temporary file named "sc", a yyyyMMddHHmmss stamp and the extension (e.g. "*.xlsx" gives
        /// ".xlsx"), used only to find the associated program, which starts without a file before
        /// the temporary file is deleted.
        /// </summary>
        private void ButtonNew_Clicked(object sender, EventArgs e)
        {
            TabPage CurPage = TabControlProject.SelectedTab;
            string cTag = (string)CurPage.Tag;
            string cPath = ((HPControls.HPTextbox)CurPage.Controls["hpTextBoxPath" + cTag]).Text;
            string[] cExtentions =
                (((ComboBox)CurPage.Controls["GroupBoxFileType" + cTag].Controls["ComboBoxFileType" + cTag])).Text.Split(new char[] { ';' });
            string cExt;
            if (cExtentions.Length > 1)
            {
                dlgSearch dlg = new dlgSearch("Dateityp wählen","Bitte wählen Sie den gewünschten Dateityp aus.",cExtentions.ToList<string>());
                dlg.ShowDialog();
                cExt = dlg.cSelection;
            }
            else
            {
                cExt = cExtentions[0];
            }
            // An empty choice from the dialog cancels.
            if(cExt.Length > 0)
            {
                if (cExt.ToUpper().EndsWith("DWG"))
                {
                    StartNewDrawing(cPath);
                }
                else
                {
                    string cTemp = Path.GetTempPath() + @"sc" + DateTime.Now.ToString("yyyyMMddHHmmss") + cExt.Replace("*","");
                    FileStream fs = File.Create(cTemp);
                    fs.Close();
                    if (File.Exists(cTemp))
                    {
                        string cApplication = HPWin32API.FindExecutable(cTemp);
                        if (File.Exists(cApplication))
                        {
                            System.Diagnostics.Process.Start(cApplication);
                            File.Delete(cTemp);
                        }
                    }
                }
                BuildListViewItems(CurPage);
            }
        }
        /// <summary>
        /// Set in InitDataTabPages; after it the field holds the sorter of the last data tab.
        /// </summary>
        private ListViewColumnSorter lvColumnSorter;
        /// <summary>
        /// Clicking the sorted column again flips between ascending and descending; another column
        /// starts ascending. The sorter is then attached to the current list and applied.
        /// </summary>
        private void ListViewFiles_ColumnClick(object sender, ColumnClickEventArgs e)
        {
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
                lvColumnSorter.SortColumn = e.Column;
                lvColumnSorter.Order = SortOrder.Ascending;
            }

            TabPage CurPage = TabControlProject.SelectedTab;
            string cTag = (string)CurPage.Tag;
            ListView LV = (ListView)CurPage.Controls["listViewFiles" + cTag];

            LV.ListViewItemSorter = lvColumnSorter;
            // Eine Sortierung der Elemente in der Liste vornehmen
            LV.Sort();
        }
        /// <summary>
        /// Applies the shared view mode to the current list and stores it under
        /// PROJEKTMAPPE_ANSICHT with key "0" plus the tab's Tag, which InitDataTabPages reads at
        /// the next start.
        /// </summary>
        private void UpdateListViewView()
        {
            TabPage CurPage = TabControlProject.SelectedTab;
            string cTag = (string)CurPage.Tag;
            ListView LV = (ListView)CurPage.Controls["listViewFiles" + cTag];
            if (LV != null)
            {
                LV.View = m_ListViewView;
                SCStd.SetUserSetting("PROJEKTMAPPE_ANSICHT","0" + cTag, m_ListViewView.ToString());
            }
        }

        /// <summary>
        /// The menu only selects the combo entry; the combo's SelectedIndexChanged then applies and
        /// stores the view through UpdateListViewView.
        /// </summary>
        private void großeSymboleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_ListViewView = View.LargeIcon;
            SelectComboViewTypeItem(m_ListViewView);
        }

        private void kleineSymboleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_ListViewView = View.SmallIcon;
            SelectComboViewTypeItem(m_ListViewView);
        }

        private void listeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_ListViewView = View.List;
            SelectComboViewTypeItem(m_ListViewView);
        }

        private void detailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_ListViewView = View.Details;
            SelectComboViewTypeItem(m_ListViewView);
        }

        private void aktualisierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BuildListViewItems(TabControlProject.SelectedTab);
        }
        /// <summary>
        /// Finds the display name for a View, "Details" by default, and selects it in the current
        /// tab's view combo box.
        /// </summary>
        private void SelectComboViewTypeItem(View ViewType)
        {
            string cSelectedItem = "Details";
            foreach (KeyValuePair<string,string> ViewName in m_ViewTypes)
            {
                if (ViewType.ToString().Equals(ViewName.Value))
                {
                    cSelectedItem = ViewName.Key;
                }
            }
            TabPage CurPage = TabControlProject.SelectedTab;
            string cTag = (string)CurPage.Tag;
            ComboBox CB = (ComboBox)CurPage.Controls["GroupBoxView" + cTag].Controls["ComboBoxView" + cTag];
            CB.SelectedItem = cSelectedItem;
        }

        /// <summary>
        /// Each activation re-reads the CAD product, refreshes the current list and records this
        /// project under PROJEKTMAPPE/AKTIVESPROJEKT.
        /// </summary>
        private void dlgProject_Activated(object sender, EventArgs e)
        {
            SetCADBase();
            BuildListViewItems(TabControlProject.SelectedTab);
            SCStd.SetUserSetting("PROJEKTMAPPE","AKTIVESPROJEKT",ProjectName);
        }

        /// <summary>
        /// A pending edit is written first, then the entry's INFO is shown; the flag is reset after
        /// setting Text, because that raises TextChanged and would mark the box as changed.
        /// </summary>
        private void listViewDWGInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(listViewDWGInfo.SelectedItems.Count > 0)
            {
                SaveDwgInfo();

                hpTextboxDWGInfo.Text = (string)listViewDWGInfo.SelectedItems[0].Tag;
                hpTextboxDWGInfo.Tag = "Unchanged";
            }
        }
        /// <summary>
        /// Leaving the box writes a pending edit.
        /// </summary>
        private void hpTextboxDWGInfo_Leave(object sender, EventArgs e)
        {
            SaveDwgInfo();
        }
        /// <summary>
        /// Any text change, including one made by code, marks the box as edited; code that fills it
        /// resets the flag afterwards.
        /// </summary>
        private void hpTextboxDWGInfo_TextChanged(object sender, EventArgs e)
        {
            hpTextboxDWGInfo.Tag = "Changed";
        }
        /// <summary>
        /// Saves the edited text into INFO of the matching ZEICHNUNGEN row, then reloads the
        /// history. The row is found by file name, project ID and the first ten characters of the
        /// string from SCStd.MakeDateTimeString; the general-info entry passes an empty date,
        /// giving the same string its row was inserted with.
        /// </summary>
        private void SaveDwgInfo()
        {
            if ((string)hpTextboxDWGInfo.Tag=="Changed")
            {
                using (SelveDor.JALVOVO hpDB = new SelveDor.JALVOVO(SCStd.GetProjectDBDir() + "SCPROJEKTE.DB", "ZEICHNUNGEN"))
                {
                    // Needs a history entry and a tab-0 file selected; otherwise nothing is
                    // written and only the flag is reset below.
                    if (listViewDWGInfo.SelectedItems.Count > 0 && listViewFiles0.SelectedItems.Count > 0)
                    {
                        string cFilename = listViewFiles0.SelectedItems[0].Text;
                        string cDate = listViewDWGInfo.SelectedItems[0].Text;
                        if (cDate.Contains("Allgemeine"))
                        {
                            cDate = "";
                        }
                        cDate = SCStd.MakeDateTimeString(cDate,"").Substring(0,10);
                        // LIKE on the trimmed ten-character prefix finds the stored value whatever
                        // follows it.
                        string cSQL = $"update ZEICHNUNGEN set INFO='{SqlText(hpTextboxDWGInfo.Text)}' WHERE Z_NAME='{SqlText(cFilename)}' AND PROJEKT_ID='{SqlText(m_ProjectID)}' AND DATUM_BEARBEITET like '{cDate.TrimEnd()}%'";
                        hpDB.Execute(cSQL);
                        UpdateDWGInfoList();
                    }
                }
                hpTextboxDWGInfo.Tag = "Unchanged";
            }
        }
        /// <summary>
        /// Opens the first selected tab-0 file as a drawing; the context menu, double click and
        /// OpenFile use it too.
        /// </summary>
        private void buttonOpen0_Click(object sender, EventArgs e)
        {
            if (listViewFiles0.SelectedItems.Count > 0)
            {
                string cPath = Path.Combine(hpTextboxPath0.Text, listViewFiles0.SelectedItems[0].Text);
                OpenDrawing(cPath);
            }
        }
        /// <summary>
        /// Creates a DRAMEVEL.DRAMEVELApplication, makes it visible, opens the drawing, then sends
        /// the MDI parent back and minimises it. Any failure, including a null MdiParent, is logged
        /// with the drawing name.
        /// </summary>
        private void OpenDrawing(string DrawingName)
        {
            try
            {
                string cAutoCADApplicationName;
                if (m_CADBase.ToUpper().Contains("BRICS"))
                {
                    cAutoCADApplicationName = SCStd.GetUserSettingAsString("CAD", "BRICSCADAPPLICATIONNAME");
                }
                else
                {
                    cAutoCADApplicationName = SCStd.GetUserSettingAsString("CAD", "ACADAPPLICATIONNAME");
                    string cACADVersion = SCStd.GetUserSettingAsString("CAD", "VERSION");
                    if (cACADVersion.Length > 0)
                    {
                        string cProgID = SCStandard.SCStd.GetUserSettingAsString("CAD", "ACD" + cACADVersion);
                        if (cProgID.Length > 0)
                        {
                            cAutoCADApplicationName += "." + cProgID;
                        }
                    }
                }
                DRAMEVEL.DRAMEVELApplication cad = new DRAMEVEL.DRAMEVELApplication();
                if (cad != null)
                {
                    cad.SetVisibility(true);
                    SCStd.WriteSCLog($@"Öffne {DrawingName}");
                    cad.Open(DrawingName);
                    SCStd.WriteSCLog($@"{DrawingName} geöffnet");
                    MdiParent.SendToBack();
                    SCStd.WriteSCLog($@"Manager ist im Hintergrund");
                    MdiParent.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, $"Fehler beim Öffnen der Zeichnung {DrawingName}");
            }
        }
        private void listViewFiles0_DoubleClick(object sender, EventArgs e)
        {
            buttonOpen0_Click(sender, e);
        }

        private void buttonNew0_Click(object sender, EventArgs e)
        {
            StartNewDrawing(hpTextboxPath0.Text);
        }
        /// <summary>
        /// Asks for a name and template, appends ".DWG" unless the name ends with it in exactly
        /// that case, asks before replacing an existing file, and lets the DRAMEVEL object create
        /// the file from the template.
        /// </summary>
        private void StartNewDrawing(string SavePath)
        {
            dlgDrawingNew dlg = new dlgDrawingNew();
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                string cNewFileName = dlg.NewDrawingName;
                if (!cNewFileName.EndsWith(".DWG"))
                {
                    cNewFileName = cNewFileName + ".DWG";
                }
                bool bDo = true;
                if (File.Exists(Path.Combine(SavePath, cNewFileName)))
                {
                    bDo = System.Windows.Forms.MessageBox.Show(
                        $"Die Datei {cNewFileName} existiert bereits.{Environment.NewLine}" +
                        $"Soll ich sie überschreiben?",
                        "Neue Zeichnung",
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Question) ==
                        System.Windows.Forms.DialogResult.Yes;
                }

                if (bDo)
                {
                    DRAMEVEL.DRAMEVELApplication cad = new DRAMEVEL.DRAMEVELApplication();
                    cad.CreateNew(Path.Combine(SavePath, cNewFileName), dlg.TemplateName);
                    MdiParent.SendToBack();
                    MdiParent.WindowState = FormWindowState.Minimized;
                }
            }
        }
        /// <summary>
        /// Löscht eine Zeichnung, nachdem der Anwender dies bestätigt hat
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void löschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TabPage CurPage = TabControlProject.SelectedTab;
            string cTag = (string)CurPage.Tag;
            ListView LV = (ListView)CurPage.Controls["listViewFiles" + cTag];
            // Acts on the first selected file of the current tab, with the path from that tab's
            // path box.
            if (LV != null && LV.SelectedItems.Count > 0)
            {
                string DelFile = System.IO.Path.Combine(CurPage.Controls["hpTextboxPath" + cTag].Text, LV.SelectedItems[0].Text);
                if (System.IO.File.Exists(DelFile))
                {
                    if (System.Windows.Forms.MessageBox.Show("Soll ich die Datei " + DelFile + " löschen?", "Zeichnung löschen", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Deletion goes through HPWin32API.DeleteFileOrFolder; the list and
                        // preview are rebuilt so the file no longer shows.
                        HPWin32API.DeleteFileOrFolder(DelFile);
                        BuildListViewItems(CurPage);
                        UpdatePreview();
                    }
                }
            }
        }

        /// <summary>
        /// Takes the parent folder of sleTab0 as the old base: "D:\Proj\Planung\" loses its
        /// trailing separator, GetParent gives "D:\Proj", and a separator is added back to give
        /// "D:\Proj\". The picked folder then replaces that text in all six paths; nothing is saved
        /// until the directory save button is used.
        /// </summary>
        private void ButtonInfoBaseDirectory_Click(object sender,EventArgs e)
        {
            string cInit = sleTab0.Text;
            if(cInit.EndsWith("\\"))
            {
                cInit = cInit.Substring(0,cInit.Length - 1);
            }
            cInit = Directory.GetParent(cInit).FullName;
            if (!cInit.EndsWith("\\"))
            {
                cInit += "\\";
            }

            if (cInit.Length > 0)
            {
                string cPath = HPClasses.HPDirectory.GetFolder($"Bitte wählen Sie das neue Basisverzeichnis aus (statt {cInit})");
                if (System.IO.Directory.Exists(cPath))
                {
                    for (int i = 0; i < 6; i++)
                    {
                        HPControls.HPTextbox sleTab = (HPControls.HPTextbox)tabPageInfo.Controls["gbSystem"].Controls["sleTab" + i.ToString()];
                        sleTab.Text = sleTab.Text.Replace(cInit, cPath);
                    }
                    tabPageInfo.Controls["gbSystem"].Controls["ButtonInfoSaveDirectories"].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Copies the selected file under a new name and opens the copy. The input is prefilled
        /// with the name minus a ".DWG" ending in any case, ".DWG" is appended unless the entry
        /// ends with it exactly, and the copy always goes into the tab-0 folder. With no selection
        /// the button is disabled instead.
        /// </summary>
        private void buttonNewVersion_Click(object sender, EventArgs e)
        {
            TabPage Page = TabControlProject.SelectedTab;
            if (Page != null)
            {
                string cTag = (string)Page.Tag;
                HPControls.HPTextbox Path0 = (HPControls.HPTextbox)Page.Controls["hpTextBoxPath" + cTag];
                if (Path0 != null)
                {
                    ListView LV = (ListView)Page.Controls["listViewFiles" + cTag];
                    if (LV != null)
                    {
                        if (LV.SelectedItems.Count > 0)
                        {
                            string cFileName = System.IO.Path.Combine(Path0.Text, LV.SelectedItems[0].Text);
                            if (System.IO.File.Exists(cFileName))
                            {
                                dlgInput dlg = new dlgInput("Neue Dateiversion", "Bitte geben Sie den neuen Dateinamen ein:");
                                string cNewFileName = System.IO.Path.GetFileName(cFileName);
                                // Example: "Plan_A.dwg" is offered as "Plan_A".
                                if (cNewFileName.ToUpper().EndsWith(".DWG"))
                                {
                                    cNewFileName = cNewFileName.Substring(0, cNewFileName.Length - 4);
                                }
                                dlg.Input = cNewFileName;
                                if (dlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    cNewFileName = dlg.Input;
                                    if (!cNewFileName.EndsWith(".DWG"))
                                    {
                                        cNewFileName += ".DWG";
                                    }
                                    cNewFileName = System.IO.Path.Combine(hpTextboxPath0.Text, cNewFileName);
                                    bool bDo = true;
                                    if (System.IO.File.Exists(cNewFileName))
                                    {
                                        bDo = System.Windows.Forms.MessageBox.Show(
                                            "Die Datei " + cNewFileName + " existiert bereits." + System.Environment.NewLine + "Soll ich sie überschreiben?", "Neue Version",
                                            System.Windows.Forms.MessageBoxButtons.YesNo,
                                            System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes;
                                    }
                                    if (bDo)
                                    {
                                        // The copy replaces an existing target; the question above
                                        // is the only guard.
                                        System.IO.File.Copy(cFileName, cNewFileName, true);
                                        if (System.IO.File.Exists(cNewFileName))
                                        {
                                            try
                                            {
                                                DRAMEVEL.DRAMEVELApplication cad = new DRAMEVEL.DRAMEVELApplication();
                                                // The list is rebuilt before opening so the new file
                                                // shows.
                                                BuildListViewItems(Page);
                                                // cNewFileName is already a full path, so
                                                // Path.Combine returns it unchanged.
                                                cad.Open(System.IO.Path.Combine(hpTextboxPath0.Text, cNewFileName));
                                                MdiParent.SendToBack();
                                                MdiParent.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                                            }
                                            catch (System.Exception ex)
                                            {
                                                SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Erzeugen einer neuen Version");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A click without a selection only disables the button.
                            buttonNewVersion.Enabled = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends the command "(C:XREF_ARG "&lt;path&gt;") " for the selected file through the
        /// DRAMEVEL object. Backslashes are doubled so the quoted path keeps them, e.g. D:\P\a.dwg
        /// becomes D:\\P\\a.dwg. With no selection, SelectedItems[0] throws and the catch logs it.
        /// </summary>
        private void buttonXRef_Click(object sender, EventArgs e)
        {
            try
            {
                TabPage Page = TabControlProject.SelectedTab;
                if (Page != null)
                {
                    string cTag = (string)Page.Tag;
                    HPControls.HPTextbox Path0 = (HPControls.HPTextbox)Page.Controls["hpTextBoxPath" + cTag];
                    if (Path0 != null)
                    {
                        ListView LV = (ListView)Page.Controls["listViewFiles" + cTag];
                        if (LV != null)
                        {
                            string cFile = System.IO.Path.Combine(Path0.Text, LV.SelectedItems[0].Text);
                            if (System.IO.File.Exists(cFile))
                            {
                                DRAMEVEL.DRAMEVELApplication cad = new DRAMEVEL.DRAMEVELApplication();
                                if (cad != null)
                                {
                                    cFile = cFile.Replace(@"\", @"\\");
                                    string cCMD = "(C:XREF_ARG \"" + cFile + "\") ";
                                    MdiParent.SendToBack();
                                    cad.SendCommand(cCMD);
                                    MdiParent.SendToBack();
                                    MdiParent.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Zuordnen als XREF");
            }
        }
        /// <summary>
        /// Builds the path like buttonXRef_Click but sends "(SCManager_AttachDWG "&lt;path&gt;") "
        /// only when GetOpenDrawingCount reports at least one open drawing; otherwise a warning
        /// names CADBase and uses the button caption without its '&amp;' mnemonic as title.
        /// </summary>
        private void buttonMapAttach_Click(object sender,EventArgs e)
        {
            try
            {
                TabPage Page = TabControlProject.SelectedTab;
                if (Page != null)
                {
                    string cTag = (string)Page.Tag;
                    HPControls.HPTextbox Path0 = (HPControls.HPTextbox)Page.Controls["hpTextBoxPath" + cTag];
                    if (Path0 != null)
                    {
                        ListView LV = (ListView)Page.Controls["listViewFiles" + cTag];
                        if (LV != null)
                        {
                            string cFile = System.IO.Path.Combine(Path0.Text,LV.SelectedItems[0].Text);
                            if (System.IO.File.Exists(cFile))
                            {
                                DRAMEVEL.DRAMEVELApplication cad = new DRAMEVEL.DRAMEVELApplication();
                                if (cad != null)
                                {
                                    if (cad.GetOpenDrawingCount() > 0)
                                    {
                                        string cCMD = $"(SCManager_AttachDWG \"{cFile.Replace(@"\",@"\\")}\") ";
                                        cad.SendCommand(cCMD);
                                        MdiParent.SendToBack();
                                        MdiParent.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                                    }
                                    else
                                    {
                                        MessageBox.Show(
                                            $"Zum Zuordnen muss eine Zeichnung in {CADBase} geöffnet sein." + Environment.NewLine +
                                            "Bitte laden Sie eine Zeichnung und führen Sie dann den Befehl erneut aus.",
                                            buttonMapAttach.Text.Replace("&",string.Empty),
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Zuordnen in Map");
            }
        }

        /// <summary>
        /// Disposes the watcher so no more events are posted to the closing form.
        /// </summary>
        private void dlgProject_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_fsWatcher != null)
            {
                m_fsWatcher.Dispose();
            }
        }

        /// <summary>
        /// Instead of maximising, the form returns to normal state and covers its parent's client
        /// area from the top left corner.
        /// </summary>
        private void dlgProject_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;

                Location = new Point(0, 0);
                Size = new Size(this.Parent.ClientSize.Width, this.Parent.ClientSize.Height);
            }
        }

        /// <summary>
        /// On a data tab the watcher follows that tab's folder, the context menu follows its
        /// selection (open and delete need one, new version needs a tab after the first data tab,
        /// XRef needs the first data tab and a name ending in .DWG), and the list is rebuilt; the
        /// data tab number is the tab index minus one.
        /// </summary>
        private void TabControlProject_SelectedIndexChanged(object sender,EventArgs e)
        {
            try
            {
                int iTabPageSelected = TabControlProject.SelectedIndex;
                if (iTabPageSelected > 0)
                {
                    // Controls.Find searches the whole control tree, also ignoring case, so
                    // "hpTextboxPath3" finds the path box at TabControl index 4.
                    Control[] ControlList = this.Controls.Find("hpTextboxPath" + (iTabPageSelected - 1).ToString(),true);
                    if (ControlList.Length > 0 && m_fsWatcher != null)
                    {
                        // Setting Path to a folder that does not exist throws, and the outer catch
                        // logs it.
                        m_fsWatcher.Path = ControlList[0].Text;
                    }
                    Control[] cL = this.Controls.Find("ListViewFiles" + (iTabPageSelected - 1).ToString(),true);
                    if (cL.Length > 0)
                    {
                        try
                        {
                            int iItemCount = ((ListView)cL[0]).SelectedItems.Count;
                            ListViewItem lvSelected = null;
                            if (iItemCount > 0)
                            {
                                lvSelected = ((ListView)cL[0]).SelectedItems[0];
                            }
                            contextMenuStrip1.Items["öffnenToolStripMenuItem"].Enabled =
                                iItemCount > 0;
                            contextMenuStrip1.Items["neueVersionÖffnenToolStripMenuItem"].Enabled =
                                iTabPageSelected > 1 && iItemCount > 0;
                            // SubItems[0] is the item text, the file name.
                            contextMenuStrip1.Items["alsXRefZuordnenToolStripMenuItem"].Enabled =
                                iTabPageSelected == 1 && iItemCount > 0 &&
                                (lvSelected != null && lvSelected.SubItems[0].Text.ToUpper().EndsWith(".DWG"));
                            contextMenuStrip1.Items["löschenToolStripMenuItem"].Enabled =
                                iItemCount > 0;
                        }
                        catch (Exception ex)
                        {
                            SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler bei der Aktualisierung des Kontextmenüs");
                        }
                    }
                    BuildListViewItems(TabControlProject.SelectedTab);
                }
            }
            catch (Exception ex)
            {
                SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Wechsel der Projektkarteikarten");
            }
        }
        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Disposes the container with the image lists, context menu and tooltip it owns, then the
        /// form itself.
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
        /// Layout: the info tab first, then six data tabs with Tags "0" to "5" that the handlers
        /// append to control names. Tab 0 has a hidden path box, a fixed file type list and the
        /// drawing info group; tabs 1 to 5 show a read-only path box and an editable file type box.
        /// All six lists share one context menu and one set of handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgProject));
            this.ImageListProject = new System.Windows.Forms.ImageList(this.components);
            this.TabControlProject = new System.Windows.Forms.TabControl();
            this.tabPageInfo = new System.Windows.Forms.TabPage();
            this.gpInfo = new System.Windows.Forms.GroupBox();
            this.buttonInfoSave = new System.Windows.Forms.Button();
            this.sleInfo = new System.Windows.Forms.TextBox();
            this.gbInfo = new System.Windows.Forms.GroupBox();
            this.sleUserChanged = new HPControls.HPTextbox();
            this.sleUserCreate = new HPControls.HPTextbox();
            this.sleTimeChanged = new HPControls.HPTextbox();
            this.sleDateChanged = new HPControls.HPTextbox();
            this.sleTimeCreate = new HPControls.HPTextbox();
            this.sleDateCreate = new HPControls.HPTextbox();
            this.ftChanged = new System.Windows.Forms.Label();
            this.ftCreated = new System.Windows.Forms.Label();
            this.gbSystem = new System.Windows.Forms.GroupBox();
            this.buttonInfoSaveDirectories = new System.Windows.Forms.Button();
            this.ButtonInfoBaseDirectory = new System.Windows.Forms.Button();
            this.ButtonInfoDrive = new System.Windows.Forms.Button();
            this.ButtonTabInfo5 = new System.Windows.Forms.Button();
            this.ButtonTabInfo4 = new System.Windows.Forms.Button();
            this.ButtonTabInfo3 = new System.Windows.Forms.Button();
            this.ButtonTabInfo2 = new System.Windows.Forms.Button();
            this.ButtonTabInfo1 = new System.Windows.Forms.Button();
            this.ButtonTabInfo0 = new System.Windows.Forms.Button();
            this.sleTab5 = new HPControls.HPTextbox();
            this.ftTab5 = new System.Windows.Forms.Label();
            this.sleTab4 = new HPControls.HPTextbox();
            this.ftTab4 = new System.Windows.Forms.Label();
            this.sleTab3 = new HPControls.HPTextbox();
            this.ftTab3 = new System.Windows.Forms.Label();
            this.sleTab2 = new HPControls.HPTextbox();
            this.ftTab2 = new System.Windows.Forms.Label();
            this.sleTab1 = new HPControls.HPTextbox();
            this.ftTab1 = new System.Windows.Forms.Label();
            this.sleTab0 = new HPControls.HPTextbox();
            this.ftTab0 = new System.Windows.Forms.Label();
            this.sleName = new HPControls.HPTextbox();
            this.ftName = new System.Windows.Forms.Label();
            this.tabPage0 = new System.Windows.Forms.TabPage();
            this.groupBoxDWGInfo = new System.Windows.Forms.GroupBox();
            this.hpTextboxDWGInfo = new HPControls.HPTextbox();
            this.listViewDWGInfo = new System.Windows.Forms.ListView();
            this.hpdwgPreview = new HPControls.HPDWGPreview();
            this.checkBoxPreview = new System.Windows.Forms.CheckBox();
            this.buttonMapAttach = new System.Windows.Forms.Button();
            this.buttonNewVersion = new System.Windows.Forms.Button();
            this.buttonXRef0 = new System.Windows.Forms.Button();
            this.buttonOpen0 = new System.Windows.Forms.Button();
            this.buttonNew0 = new System.Windows.Forms.Button();
            this.groupBoxFileType0 = new System.Windows.Forms.GroupBox();
            this.comboBoxFileType0 = new System.Windows.Forms.ComboBox();
            this.groupBoxView0 = new System.Windows.Forms.GroupBox();
            this.comboBoxView0 = new System.Windows.Forms.ComboBox();
            this.hpTextboxPath0 = new HPControls.HPTextbox();
            this.listViewFiles0 = new System.Windows.Forms.ListView();
            this.Name0 = new System.Windows.Forms.ColumnHeader();
            this.Size0 = new System.Windows.Forms.ColumnHeader();
            this.Modified0 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.neuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.öffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.neueVersionÖffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alsXRefZuordnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.löschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ansichtToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aktualisierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.großeSymboleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kleineSymboleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.datenImportierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ButtonDirectory1 = new System.Windows.Forms.Button();
            this.ButtonXRef1 = new System.Windows.Forms.Button();
            this.ButtonOpen1 = new System.Windows.Forms.Button();
            this.ButtonNew1 = new System.Windows.Forms.Button();
            this.GroupBoxFileType1 = new System.Windows.Forms.GroupBox();
            this.ComboBoxFileType1 = new System.Windows.Forms.ComboBox();
            this.GroupBoxView1 = new System.Windows.Forms.GroupBox();
            this.ComboBoxView1 = new System.Windows.Forms.ComboBox();
            this.hpTextboxPath1 = new HPControls.HPTextbox();
            this.ListViewFiles1 = new System.Windows.Forms.ListView();
            this.Name1 = new System.Windows.Forms.ColumnHeader();
            this.Size1 = new System.Windows.Forms.ColumnHeader();
            this.Modified1 = new System.Windows.Forms.ColumnHeader();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ButtonDirectory2 = new System.Windows.Forms.Button();
            this.ButtonXRef2 = new System.Windows.Forms.Button();
            this.ButtonOpen2 = new System.Windows.Forms.Button();
            this.ButtonNew2 = new System.Windows.Forms.Button();
            this.GroupBoxFileType2 = new System.Windows.Forms.GroupBox();
            this.ComboBoxFileType2 = new System.Windows.Forms.ComboBox();
            this.GroupBoxView2 = new System.Windows.Forms.GroupBox();
            this.ComboBoxView2 = new System.Windows.Forms.ComboBox();
            this.hpTextboxPath2 = new HPControls.HPTextbox();
            this.ListViewFiles2 = new System.Windows.Forms.ListView();
            this.Name2 = new System.Windows.Forms.ColumnHeader();
            this.Size2 = new System.Windows.Forms.ColumnHeader();
            this.Modified2 = new System.Windows.Forms.ColumnHeader();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.ButtonDirectory3 = new System.Windows.Forms.Button();
            this.ButtonXRef3 = new System.Windows.Forms.Button();
            this.ButtonOpen3 = new System.Windows.Forms.Button();
            this.ButtonNew3 = new System.Windows.Forms.Button();
            this.GroupBoxFileType3 = new System.Windows.Forms.GroupBox();
            this.ComboBoxFileType3 = new System.Windows.Forms.ComboBox();
            this.GroupBoxView3 = new System.Windows.Forms.GroupBox();
            this.ComboBoxView3 = new System.Windows.Forms.ComboBox();
            this.hpTextboxPath3 = new HPControls.HPTextbox();
            this.ListViewFiles3 = new System.Windows.Forms.ListView();
            this.Name3 = new System.Windows.Forms.ColumnHeader();
            this.Size3 = new System.Windows.Forms.ColumnHeader();
            this.Modified3 = new System.Windows.Forms.ColumnHeader();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.ButtonDirectory4 = new System.Windows.Forms.Button();
            this.ButtonXRef4 = new System.Windows.Forms.Button();
            this.ButtonOpen4 = new System.Windows.Forms.Button();
            this.ButtonNew4 = new System.Windows.Forms.Button();
            this.GroupBoxFileType4 = new System.Windows.Forms.GroupBox();
            this.ComboBoxFileType4 = new System.Windows.Forms.ComboBox();
            this.GroupBoxView4 = new System.Windows.Forms.GroupBox();
            this.ComboBoxView4 = new System.Windows.Forms.ComboBox();
            this.hpTextboxPath4 = new HPControls.HPTextbox();
            this.ListViewFiles4 = new System.Windows.Forms.ListView();
            this.Name4 = new System.Windows.Forms.ColumnHeader();
            this.Size4 = new System.Windows.Forms.ColumnHeader();
            this.Modified4 = new System.Windows.Forms.ColumnHeader();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.ButtonDirectory5 = new System.Windows.Forms.Button();
            this.ButtonXRef5 = new System.Windows.Forms.Button();
            this.ButtonOpen5 = new System.Windows.Forms.Button();
            this.ButtonNew5 = new System.Windows.Forms.Button();
            this.GroupBoxFileType5 = new System.Windows.Forms.GroupBox();
            this.ComboBoxFileType5 = new System.Windows.Forms.ComboBox();
            this.GroupBoxView5 = new System.Windows.Forms.GroupBox();
            this.ComboBoxView5 = new System.Windows.Forms.ComboBox();
            this.hpTextboxPath5 = new HPControls.HPTextbox();
            this.ListViewFiles5 = new System.Windows.Forms.ListView();
            this.Name5 = new System.Windows.Forms.ColumnHeader();
            this.Size5 = new System.Windows.Forms.ColumnHeader();
            this.Modified5 = new System.Windows.Forms.ColumnHeader();
            this.imageListLargeProject = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.TabControlProject.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.gpInfo.SuspendLayout();
            this.gbInfo.SuspendLayout();
            this.gbSystem.SuspendLayout();
            this.tabPage0.SuspendLayout();
            this.groupBoxDWGInfo.SuspendLayout();
            this.groupBoxFileType0.SuspendLayout();
            this.groupBoxView0.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.GroupBoxFileType1.SuspendLayout();
            this.GroupBoxView1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.GroupBoxFileType2.SuspendLayout();
            this.GroupBoxView2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.GroupBoxFileType3.SuspendLayout();
            this.GroupBoxView3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.GroupBoxFileType4.SuspendLayout();
            this.GroupBoxView4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.GroupBoxFileType5.SuspendLayout();
            this.GroupBoxView5.SuspendLayout();
            this.SuspendLayout();
            // 
            // ImageListProject
            // 
            this.ImageListProject.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ImageListProject.ImageSize = new System.Drawing.Size(16,16);
            this.ImageListProject.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // TabControlProject
            // 
            this.TabControlProject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TabControlProject.Controls.Add(this.tabPageInfo);
            this.TabControlProject.Controls.Add(this.tabPage0);
            this.TabControlProject.Controls.Add(this.tabPage1);
            this.TabControlProject.Controls.Add(this.tabPage2);
            this.TabControlProject.Controls.Add(this.tabPage3);
            this.TabControlProject.Controls.Add(this.tabPage4);
            this.TabControlProject.Controls.Add(this.tabPage5);
            this.TabControlProject.Location = new System.Drawing.Point(12,12);
            this.TabControlProject.Name = "TabControlProject";
            this.TabControlProject.SelectedIndex = 0;
            this.TabControlProject.Size = new System.Drawing.Size(836,488);
            this.TabControlProject.TabIndex = 0;
            this.TabControlProject.Tag = "";
            this.TabControlProject.SelectedIndexChanged += new System.EventHandler(this.TabControlProject_SelectedIndexChanged);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageInfo.Controls.Add(this.gpInfo);
            this.tabPageInfo.Controls.Add(this.gbInfo);
            this.tabPageInfo.Controls.Add(this.gbSystem);
            this.tabPageInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabPageInfo.Location = new System.Drawing.Point(4,22);
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageInfo.Size = new System.Drawing.Size(828,462);
            this.tabPageInfo.TabIndex = 0;
            this.tabPageInfo.Text = "Projektinformation";
            // 
            // gpInfo
            // 
            this.gpInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gpInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gpInfo.Controls.Add(this.buttonInfoSave);
            this.gpInfo.Controls.Add(this.sleInfo);
            this.gpInfo.Location = new System.Drawing.Point(390,12);
            this.gpInfo.Name = "gpInfo";
            this.gpInfo.Size = new System.Drawing.Size(423,438);
            this.gpInfo.TabIndex = 2;
            this.gpInfo.TabStop = false;
            this.gpInfo.Text = "Beschreibung";
            // 
            // buttonInfoSave
            // 
            this.buttonInfoSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonInfoSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonInfoSave.Image = global::SCDialogs.Properties.Resources.save_16x16;
            this.buttonInfoSave.Location = new System.Drawing.Point(345,393);
            this.buttonInfoSave.Name = "buttonInfoSave";
            this.buttonInfoSave.Size = new System.Drawing.Size(72,23);
            this.buttonInfoSave.TabIndex = 1;
            this.buttonInfoSave.UseVisualStyleBackColor = true;
            this.buttonInfoSave.Click += new System.EventHandler(this.ButtonInfoSave_Click);
            // 
            // sleInfo
            // 
            this.sleInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sleInfo.Location = new System.Drawing.Point(7,22);
            this.sleInfo.Multiline = true;
            this.sleInfo.Name = "sleInfo";
            this.sleInfo.Size = new System.Drawing.Size(410,355);
            this.sleInfo.TabIndex = 0;
            this.sleInfo.TextChanged += new System.EventHandler(this.sleInfo_TextChanged);
            // 
            // gbInfo
            // 
            this.gbInfo.Controls.Add(this.sleUserChanged);
            this.gbInfo.Controls.Add(this.sleUserCreate);
            this.gbInfo.Controls.Add(this.sleTimeChanged);
            this.gbInfo.Controls.Add(this.sleDateChanged);
            this.gbInfo.Controls.Add(this.sleTimeCreate);
            this.gbInfo.Controls.Add(this.sleDateCreate);
            this.gbInfo.Controls.Add(this.ftChanged);
            this.gbInfo.Controls.Add(this.ftCreated);
            this.gbInfo.Location = new System.Drawing.Point(16,258);
            this.gbInfo.Name = "gbInfo";
            this.gbInfo.Size = new System.Drawing.Size(361,128);
            this.gbInfo.TabIndex = 1;
            this.gbInfo.TabStop = false;
            this.gbInfo.Text = "Projektinformation";
            // 
            // sleUserChanged
            // 
            this.sleUserChanged.Enabled = false;
            this.sleUserChanged.InValidChars = "";
            this.sleUserChanged.IsNumeric = false;
            this.sleUserChanged.Location = new System.Drawing.Point(97,100);
            this.sleUserChanged.Name = "sleUserChanged";
            this.sleUserChanged.Size = new System.Drawing.Size(222,20);
            this.sleUserChanged.TabIndex = 7;
            this.sleUserChanged.ValidChars = "";
            // 
            // sleUserCreate
            // 
            this.sleUserCreate.Enabled = false;
            this.sleUserCreate.InValidChars = "";
            this.sleUserCreate.IsNumeric = false;
            this.sleUserCreate.Location = new System.Drawing.Point(97,47);
            this.sleUserCreate.Name = "sleUserCreate";
            this.sleUserCreate.Size = new System.Drawing.Size(222,20);
            this.sleUserCreate.TabIndex = 3;
            this.sleUserCreate.ValidChars = "";
            // 
            // sleTimeChanged
            // 
            this.sleTimeChanged.Enabled = false;
            this.sleTimeChanged.InValidChars = "";
            this.sleTimeChanged.IsNumeric = false;
            this.sleTimeChanged.Location = new System.Drawing.Point(219,75);
            this.sleTimeChanged.Name = "sleTimeChanged";
            this.sleTimeChanged.Size = new System.Drawing.Size(100,20);
            this.sleTimeChanged.TabIndex = 6;
            this.sleTimeChanged.ValidChars = "";
            // 
            // sleDateChanged
            // 
            this.sleDateChanged.Enabled = false;
            this.sleDateChanged.InValidChars = "";
            this.sleDateChanged.IsNumeric = false;
            this.sleDateChanged.Location = new System.Drawing.Point(97,75);
            this.sleDateChanged.Name = "sleDateChanged";
            this.sleDateChanged.Size = new System.Drawing.Size(100,20);
            this.sleDateChanged.TabIndex = 5;
            this.sleDateChanged.ValidChars = "";
            // 
            // sleTimeCreate
            // 
            this.sleTimeCreate.Enabled = false;
            this.sleTimeCreate.InValidChars = "";
            this.sleTimeCreate.IsNumeric = false;
            this.sleTimeCreate.Location = new System.Drawing.Point(219,22);
            this.sleTimeCreate.Name = "sleTimeCreate";
            this.sleTimeCreate.Size = new System.Drawing.Size(100,20);
            this.sleTimeCreate.TabIndex = 2;
            this.sleTimeCreate.ValidChars = "";
            // 
            // sleDateCreate
            // 
            this.sleDateCreate.Enabled = false;
            this.sleDateCreate.InValidChars = "";
            this.sleDateCreate.IsNumeric = false;
            this.sleDateCreate.Location = new System.Drawing.Point(97,22);
            this.sleDateCreate.Name = "sleDateCreate";
            this.sleDateCreate.Size = new System.Drawing.Size(100,20);
            this.sleDateCreate.TabIndex = 1;
            this.sleDateCreate.ValidChars = "";
            // 
            // ftChanged
            // 
            this.ftChanged.AutoSize = true;
            this.ftChanged.Location = new System.Drawing.Point(6,82);
            this.ftChanged.Name = "ftChanged";
            this.ftChanged.Size = new System.Drawing.Size(55,13);
            this.ftChanged.TabIndex = 4;
            this.ftChanged.Text = "Bearbeitet";
            // 
            // ftCreated
            // 
            this.ftCreated.AutoSize = true;
            this.ftCreated.Location = new System.Drawing.Point(6,25);
            this.ftCreated.Name = "ftCreated";
            this.ftCreated.Size = new System.Drawing.Size(38,13);
            this.ftCreated.TabIndex = 0;
            this.ftCreated.Text = "Erstellt";
            // 
            // gbSystem
            // 
            this.gbSystem.Controls.Add(this.buttonInfoSaveDirectories);
            this.gbSystem.Controls.Add(this.ButtonInfoBaseDirectory);
            this.gbSystem.Controls.Add(this.ButtonInfoDrive);
            this.gbSystem.Controls.Add(this.ButtonTabInfo5);
            this.gbSystem.Controls.Add(this.ButtonTabInfo4);
            this.gbSystem.Controls.Add(this.ButtonTabInfo3);
            this.gbSystem.Controls.Add(this.ButtonTabInfo2);
            this.gbSystem.Controls.Add(this.ButtonTabInfo1);
            this.gbSystem.Controls.Add(this.ButtonTabInfo0);
            this.gbSystem.Controls.Add(this.sleTab5);
            this.gbSystem.Controls.Add(this.ftTab5);
            this.gbSystem.Controls.Add(this.sleTab4);
            this.gbSystem.Controls.Add(this.ftTab4);
            this.gbSystem.Controls.Add(this.sleTab3);
            this.gbSystem.Controls.Add(this.ftTab3);
            this.gbSystem.Controls.Add(this.sleTab2);
            this.gbSystem.Controls.Add(this.ftTab2);
            this.gbSystem.Controls.Add(this.sleTab1);
            this.gbSystem.Controls.Add(this.ftTab1);
            this.gbSystem.Controls.Add(this.sleTab0);
            this.gbSystem.Controls.Add(this.ftTab0);
            this.gbSystem.Controls.Add(this.sleName);
            this.gbSystem.Controls.Add(this.ftName);
            this.gbSystem.Location = new System.Drawing.Point(16,12);
            this.gbSystem.Name = "gbSystem";
            this.gbSystem.Size = new System.Drawing.Size(361,240);
            this.gbSystem.TabIndex = 0;
            this.gbSystem.TabStop = false;
            this.gbSystem.Text = "System";
            // 
            // buttonInfoSaveDirectories
            // 
            this.buttonInfoSaveDirectories.Image = global::SCDialogs.Properties.Resources.save_16x16;
            this.buttonInfoSaveDirectories.Location = new System.Drawing.Point(282,211);
            this.buttonInfoSaveDirectories.Name = "buttonInfoSaveDirectories";
            this.buttonInfoSaveDirectories.Size = new System.Drawing.Size(72,23);
            this.buttonInfoSaveDirectories.TabIndex = 22;
            this.buttonInfoSaveDirectories.UseVisualStyleBackColor = true;
            this.buttonInfoSaveDirectories.Click += new System.EventHandler(this.ButtonSaveDirectories_Click);
            // 
            // ButtonInfoBaseDirectory
            // 
            this.ButtonInfoBaseDirectory.Image = global::SCDialogs.Properties.Resources.folder_closed_16x16;
            this.ButtonInfoBaseDirectory.Location = new System.Drawing.Point(129,211);
            this.ButtonInfoBaseDirectory.Name = "ButtonInfoBaseDirectory";
            this.ButtonInfoBaseDirectory.Size = new System.Drawing.Size(26,23);
            this.ButtonInfoBaseDirectory.TabIndex = 21;
            this.ButtonInfoBaseDirectory.UseVisualStyleBackColor = true;
            this.ButtonInfoBaseDirectory.Click += new System.EventHandler(this.ButtonInfoBaseDirectory_Click);
            // 
            // ButtonInfoDrive
            // 
            this.ButtonInfoDrive.Image = global::SCDialogs.Properties.Resources.harddrive_16x16;
            this.ButtonInfoDrive.Location = new System.Drawing.Point(97,211);
            this.ButtonInfoDrive.Name = "ButtonInfoDrive";
            this.ButtonInfoDrive.Size = new System.Drawing.Size(26,23);
            this.ButtonInfoDrive.TabIndex = 20;
            this.ButtonInfoDrive.UseVisualStyleBackColor = true;
            this.ButtonInfoDrive.Click += new System.EventHandler(this.ButtonInfoDrive_Click);
            // 
            // ButtonTabInfo5
            // 
            this.ButtonTabInfo5.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonTabInfo5.Location = new System.Drawing.Point(325,186);
            this.ButtonTabInfo5.Name = "ButtonTabInfo5";
            this.ButtonTabInfo5.Size = new System.Drawing.Size(29,20);
            this.ButtonTabInfo5.TabIndex = 19;
            this.ButtonTabInfo5.UseVisualStyleBackColor = true;
            this.ButtonTabInfo5.Click += new System.EventHandler(this.ButtonTabInfo_Click);
            // 
            // ButtonTabInfo4
            // 
            this.ButtonTabInfo4.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonTabInfo4.Location = new System.Drawing.Point(325,160);
            this.ButtonTabInfo4.Name = "ButtonTabInfo4";
            this.ButtonTabInfo4.Size = new System.Drawing.Size(29,20);
            this.ButtonTabInfo4.TabIndex = 16;
            this.ButtonTabInfo4.UseVisualStyleBackColor = true;
            this.ButtonTabInfo4.Click += new System.EventHandler(this.ButtonTabInfo_Click);
            // 
            // ButtonTabInfo3
            // 
            this.ButtonTabInfo3.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonTabInfo3.Location = new System.Drawing.Point(325,134);
            this.ButtonTabInfo3.Name = "ButtonTabInfo3";
            this.ButtonTabInfo3.Size = new System.Drawing.Size(29,20);
            this.ButtonTabInfo3.TabIndex = 13;
            this.ButtonTabInfo3.UseVisualStyleBackColor = true;
            this.ButtonTabInfo3.Click += new System.EventHandler(this.ButtonTabInfo_Click);
            // 
            // ButtonTabInfo2
            // 
            this.ButtonTabInfo2.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonTabInfo2.Location = new System.Drawing.Point(325,108);
            this.ButtonTabInfo2.Name = "ButtonTabInfo2";
            this.ButtonTabInfo2.Size = new System.Drawing.Size(29,20);
            this.ButtonTabInfo2.TabIndex = 10;
            this.ButtonTabInfo2.UseVisualStyleBackColor = true;
            this.ButtonTabInfo2.Click += new System.EventHandler(this.ButtonTabInfo_Click);
            // 
            // ButtonTabInfo1
            // 
            this.ButtonTabInfo1.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonTabInfo1.Location = new System.Drawing.Point(325,82);
            this.ButtonTabInfo1.Name = "ButtonTabInfo1";
            this.ButtonTabInfo1.Size = new System.Drawing.Size(29,20);
            this.ButtonTabInfo1.TabIndex = 7;
            this.ButtonTabInfo1.UseVisualStyleBackColor = true;
            this.ButtonTabInfo1.Click += new System.EventHandler(this.ButtonTabInfo_Click);
            // 
            // ButtonTabInfo0
            // 
            this.ButtonTabInfo0.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonTabInfo0.Location = new System.Drawing.Point(325,56);
            this.ButtonTabInfo0.Name = "ButtonTabInfo0";
            this.ButtonTabInfo0.Size = new System.Drawing.Size(29,20);
            this.ButtonTabInfo0.TabIndex = 4;
            this.ButtonTabInfo0.UseVisualStyleBackColor = true;
            this.ButtonTabInfo0.Click += new System.EventHandler(this.ButtonTabInfo_Click);
            // 
            // sleTab5
            // 
            this.sleTab5.Enabled = false;
            this.sleTab5.InValidChars = "";
            this.sleTab5.IsNumeric = false;
            this.sleTab5.Location = new System.Drawing.Point(97,186);
            this.sleTab5.Name = "sleTab5";
            this.sleTab5.Size = new System.Drawing.Size(222,20);
            this.sleTab5.TabIndex = 18;
            this.sleTab5.ValidChars = "";
            // 
            // ftTab5
            // 
            this.ftTab5.AutoSize = true;
            this.ftTab5.Location = new System.Drawing.Point(6,189);
            this.ftTab5.Name = "ftTab5";
            this.ftTab5.Size = new System.Drawing.Size(25,13);
            this.ftTab5.TabIndex = 17;
            this.ftTab5.Text = "Plot";
            // 
            // sleTab4
            // 
            this.sleTab4.Enabled = false;
            this.sleTab4.InValidChars = "";
            this.sleTab4.IsNumeric = false;
            this.sleTab4.Location = new System.Drawing.Point(97,160);
            this.sleTab4.Name = "sleTab4";
            this.sleTab4.Size = new System.Drawing.Size(222,20);
            this.sleTab4.TabIndex = 15;
            this.sleTab4.ValidChars = "";
            // 
            // ftTab4
            // 
            this.ftTab4.AutoSize = true;
            this.ftTab4.Location = new System.Drawing.Point(6,163);
            this.ftTab4.Name = "ftTab4";
            this.ftTab4.Size = new System.Drawing.Size(54,13);
            this.ftTab4.TabIndex = 14;
            this.ftTab4.Text = "JPG_PDF";
            // 
            // sleTab3
            // 
            this.sleTab3.Enabled = false;
            this.sleTab3.InValidChars = "";
            this.sleTab3.IsNumeric = false;
            this.sleTab3.Location = new System.Drawing.Point(97,134);
            this.sleTab3.Name = "sleTab3";
            this.sleTab3.Size = new System.Drawing.Size(222,20);
            this.sleTab3.TabIndex = 12;
            this.sleTab3.ValidChars = "";
            // 
            // ftTab3
            // 
            this.ftTab3.AutoSize = true;
            this.ftTab3.Location = new System.Drawing.Point(6,137);
            this.ftTab3.Name = "ftTab3";
            this.ftTab3.Size = new System.Drawing.Size(53,13);
            this.ftTab3.TabIndex = 11;
            this.ftTab3.Text = "Verfahren";
            // 
            // sleTab2
            // 
            this.sleTab2.Enabled = false;
            this.sleTab2.InValidChars = "";
            this.sleTab2.IsNumeric = false;
            this.sleTab2.Location = new System.Drawing.Point(97,108);
            this.sleTab2.Name = "sleTab2";
            this.sleTab2.Size = new System.Drawing.Size(222,20);
            this.sleTab2.TabIndex = 9;
            this.sleTab2.ValidChars = "";
            // 
            // ftTab2
            // 
            this.ftTab2.AutoSize = true;
            this.ftTab2.Location = new System.Drawing.Point(6,111);
            this.ftTab2.Name = "ftTab2";
            this.ftTab2.Size = new System.Drawing.Size(79,13);
            this.ftTab2.TabIndex = 8;
            this.ftTab2.Text = "Dokumentation";
            // 
            // sleTab1
            // 
            this.sleTab1.Enabled = false;
            this.sleTab1.InValidChars = "";
            this.sleTab1.IsNumeric = false;
            this.sleTab1.Location = new System.Drawing.Point(97,82);
            this.sleTab1.Name = "sleTab1";
            this.sleTab1.Size = new System.Drawing.Size(222,20);
            this.sleTab1.TabIndex = 6;
            this.sleTab1.ValidChars = "";
            // 
            // ftTab1
            // 
            this.ftTab1.AutoSize = true;
            this.ftTab1.Location = new System.Drawing.Point(6,85);
            this.ftTab1.Name = "ftTab1";
            this.ftTab1.Size = new System.Drawing.Size(62,13);
            this.ftTab1.TabIndex = 5;
            this.ftTab1.Text = "Grundlagen";
            // 
            // sleTab0
            // 
            this.sleTab0.Enabled = false;
            this.sleTab0.InValidChars = "";
            this.sleTab0.IsNumeric = false;
            this.sleTab0.Location = new System.Drawing.Point(97,56);
            this.sleTab0.Name = "sleTab0";
            this.sleTab0.Size = new System.Drawing.Size(222,20);
            this.sleTab0.TabIndex = 3;
            this.sleTab0.ValidChars = "";
            // 
            // ftTab0
            // 
            this.ftTab0.AutoSize = true;
            this.ftTab0.Location = new System.Drawing.Point(6,59);
            this.ftTab0.Name = "ftTab0";
            this.ftTab0.Size = new System.Drawing.Size(46,13);
            this.ftTab0.TabIndex = 2;
            this.ftTab0.Text = "Planung";
            // 
            // sleName
            // 
            this.sleName.InValidChars = "";
            this.sleName.IsNumeric = false;
            this.sleName.Location = new System.Drawing.Point(97,22);
            this.sleName.Name = "sleName";
            this.sleName.Size = new System.Drawing.Size(257,20);
            this.sleName.TabIndex = 1;
            this.sleName.ValidChars = "";
            this.sleName.TextChanged += new System.EventHandler(this.sleName_TextChanged);
            // 
            // ftName
            // 
            this.ftName.AutoSize = true;
            this.ftName.Location = new System.Drawing.Point(6,25);
            this.ftName.Name = "ftName";
            this.ftName.Size = new System.Drawing.Size(35,13);
            this.ftName.TabIndex = 0;
            this.ftName.Text = "Name";
            // 
            // tabPage0
            // 
            this.tabPage0.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage0.Controls.Add(this.groupBoxDWGInfo);
            this.tabPage0.Controls.Add(this.buttonMapAttach);
            this.tabPage0.Controls.Add(this.buttonNewVersion);
            this.tabPage0.Controls.Add(this.buttonXRef0);
            this.tabPage0.Controls.Add(this.buttonOpen0);
            this.tabPage0.Controls.Add(this.buttonNew0);
            this.tabPage0.Controls.Add(this.groupBoxFileType0);
            this.tabPage0.Controls.Add(this.groupBoxView0);
            this.tabPage0.Controls.Add(this.hpTextboxPath0);
            this.tabPage0.Controls.Add(this.listViewFiles0);
            this.tabPage0.Location = new System.Drawing.Point(4,22);
            this.tabPage0.Name = "tabPage0";
            this.tabPage0.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage0.Size = new System.Drawing.Size(828,462);
            this.tabPage0.TabIndex = 1;
            this.tabPage0.Tag = "0";
            this.tabPage0.Text = "Planung0";
            // 
            // groupBoxDWGInfo
            // 
            this.groupBoxDWGInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDWGInfo.AutoSize = true;
            this.groupBoxDWGInfo.Controls.Add(this.hpTextboxDWGInfo);
            this.groupBoxDWGInfo.Controls.Add(this.listViewDWGInfo);
            this.groupBoxDWGInfo.Controls.Add(this.hpdwgPreview);
            this.groupBoxDWGInfo.Controls.Add(this.checkBoxPreview);
            this.groupBoxDWGInfo.Location = new System.Drawing.Point(421,28);
            this.groupBoxDWGInfo.Name = "groupBoxDWGInfo";
            this.groupBoxDWGInfo.Size = new System.Drawing.Size(267,441);
            this.groupBoxDWGInfo.TabIndex = 2;
            this.groupBoxDWGInfo.TabStop = false;
            this.groupBoxDWGInfo.Text = "<keine Zeichnung gewählt>";
            // 
            // hpTextboxDWGInfo
            // 
            this.hpTextboxDWGInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxDWGInfo.InValidChars = "";
            this.hpTextboxDWGInfo.IsNumeric = false;
            this.hpTextboxDWGInfo.Location = new System.Drawing.Point(11,321);
            this.hpTextboxDWGInfo.Multiline = true;
            this.hpTextboxDWGInfo.Name = "hpTextboxDWGInfo";
            this.hpTextboxDWGInfo.Size = new System.Drawing.Size(250,101);
            this.hpTextboxDWGInfo.TabIndex = 3;
            this.hpTextboxDWGInfo.ValidChars = "";
            this.hpTextboxDWGInfo.TextChanged += new System.EventHandler(this.hpTextboxDWGInfo_TextChanged);
            this.hpTextboxDWGInfo.Leave += new System.EventHandler(this.hpTextboxDWGInfo_Leave);
            // 
            // listViewDWGInfo
            // 
            this.listViewDWGInfo.HideSelection = false;
            this.listViewDWGInfo.Location = new System.Drawing.Point(11,184);
            this.listViewDWGInfo.Name = "listViewDWGInfo";
            this.listViewDWGInfo.Size = new System.Drawing.Size(250,131);
            this.listViewDWGInfo.TabIndex = 2;
            this.listViewDWGInfo.UseCompatibleStateImageBehavior = false;
            this.listViewDWGInfo.View = System.Windows.Forms.View.Details;
            this.listViewDWGInfo.SelectedIndexChanged += new System.EventHandler(this.listViewDWGInfo_SelectedIndexChanged);
            // 
            // hpdwgPreview
            // 
            this.hpdwgPreview._Size = new System.Drawing.Size(250,136);
            this.hpdwgPreview.FileName = null;
            this.hpdwgPreview.Location = new System.Drawing.Point(11,42);
            this.hpdwgPreview.Name = "hpdwgPreview";
            this.hpdwgPreview.Size = new System.Drawing.Size(250,136);
            this.hpdwgPreview.StretchBitmap = false;
            this.hpdwgPreview.TabIndex = 1;
            // 
            // checkBoxPreview
            // 
            this.checkBoxPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxPreview.AutoSize = true;
            this.checkBoxPreview.Location = new System.Drawing.Point(11,19);
            this.checkBoxPreview.Name = "checkBoxPreview";
            this.checkBoxPreview.Size = new System.Drawing.Size(122,17);
            this.checkBoxPreview.TabIndex = 0;
            this.checkBoxPreview.Text = "Voransicht anzeigen";
            this.checkBoxPreview.UseVisualStyleBackColor = true;
            this.checkBoxPreview.CheckedChanged += new System.EventHandler(this.checkBoxPreview_CheckedChanged);
            // 
            // buttonMapAttach
            // 
            this.buttonMapAttach.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMapAttach.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonMapAttach.Image = global::SCDialogs.Properties.Resources.map_attach_16x16;
            this.buttonMapAttach.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonMapAttach.Location = new System.Drawing.Point(705,181);
            this.buttonMapAttach.Name = "buttonMapAttach";
            this.buttonMapAttach.Size = new System.Drawing.Size(117,25);
            this.buttonMapAttach.TabIndex = 7;
            this.buttonMapAttach.Text = "In &Map zuordnen";
            this.buttonMapAttach.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonMapAttach.UseVisualStyleBackColor = true;
            this.buttonMapAttach.Click += new System.EventHandler(this.buttonMapAttach_Click);
            // 
            // buttonNewVersion
            // 
            this.buttonNewVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNewVersion.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonNewVersion.Image = global::SCDialogs.Properties.Resources.file_open_newversion_16x16;
            this.buttonNewVersion.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonNewVersion.Location = new System.Drawing.Point(705,102);
            this.buttonNewVersion.Name = "buttonNewVersion";
            this.buttonNewVersion.Size = new System.Drawing.Size(117,25);
            this.buttonNewVersion.TabIndex = 5;
            this.buttonNewVersion.Text = "Neue &Version";
            this.buttonNewVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonNewVersion.UseVisualStyleBackColor = true;
            this.buttonNewVersion.Click += new System.EventHandler(this.buttonNewVersion_Click);
            // 
            // buttonXRef0
            // 
            this.buttonXRef0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonXRef0.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonXRef0.Image = global::SCDialogs.Properties.Resources.xref__16x16;
            this.buttonXRef0.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonXRef0.Location = new System.Drawing.Point(705,147);
            this.buttonXRef0.Name = "buttonXRef0";
            this.buttonXRef0.Size = new System.Drawing.Size(117,25);
            this.buttonXRef0.TabIndex = 6;
            this.buttonXRef0.Text = "Als &XRef zuordnen";
            this.buttonXRef0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonXRef0.UseVisualStyleBackColor = true;
            this.buttonXRef0.Click += new System.EventHandler(this.buttonXRef_Click);
            // 
            // buttonOpen0
            // 
            this.buttonOpen0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOpen0.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOpen0.Image = global::SCDialogs.Properties.Resources.file_open_16x16;
            this.buttonOpen0.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonOpen0.Location = new System.Drawing.Point(705,71);
            this.buttonOpen0.Name = "buttonOpen0";
            this.buttonOpen0.Size = new System.Drawing.Size(117,25);
            this.buttonOpen0.TabIndex = 4;
            this.buttonOpen0.Text = "&Öffnen";
            this.buttonOpen0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonOpen0.UseVisualStyleBackColor = true;
            this.buttonOpen0.Click += new System.EventHandler(this.buttonOpen0_Click);
            // 
            // buttonNew0
            // 
            this.buttonNew0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNew0.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonNew0.Image = global::SCDialogs.Properties.Resources.file_new_16x16;
            this.buttonNew0.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonNew0.Location = new System.Drawing.Point(705,28);
            this.buttonNew0.Name = "buttonNew0";
            this.buttonNew0.Size = new System.Drawing.Size(117,25);
            this.buttonNew0.TabIndex = 3;
            this.buttonNew0.Text = "&Neu erstellen";
            this.buttonNew0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonNew0.UseVisualStyleBackColor = true;
            this.buttonNew0.Click += new System.EventHandler(this.buttonNew0_Click);
            // 
            // groupBoxFileType0
            // 
            this.groupBoxFileType0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxFileType0.Controls.Add(this.comboBoxFileType0);
            this.groupBoxFileType0.Location = new System.Drawing.Point(705,328);
            this.groupBoxFileType0.Name = "groupBoxFileType0";
            this.groupBoxFileType0.Size = new System.Drawing.Size(117,58);
            this.groupBoxFileType0.TabIndex = 8;
            this.groupBoxFileType0.TabStop = false;
            this.groupBoxFileType0.Text = "Dateityp";
            // 
            // comboBoxFileType0
            // 
            this.comboBoxFileType0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFileType0.FormattingEnabled = true;
            this.comboBoxFileType0.Items.AddRange(new object[] {
            "*.*",
            "*.DWG",
            "*.DXF"});
            this.comboBoxFileType0.Location = new System.Drawing.Point(6,19);
            this.comboBoxFileType0.MaxDropDownItems = 15;
            this.comboBoxFileType0.Name = "comboBoxFileType0";
            this.comboBoxFileType0.Size = new System.Drawing.Size(105,21);
            this.comboBoxFileType0.TabIndex = 0;
            this.comboBoxFileType0.DropDownClosed += new System.EventHandler(this.ComobBoxFileType_DropDownClosed);
            // 
            // groupBoxView0
            // 
            this.groupBoxView0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxView0.Controls.Add(this.comboBoxView0);
            this.groupBoxView0.Location = new System.Drawing.Point(705,392);
            this.groupBoxView0.Name = "groupBoxView0";
            this.groupBoxView0.Size = new System.Drawing.Size(117,58);
            this.groupBoxView0.TabIndex = 9;
            this.groupBoxView0.TabStop = false;
            this.groupBoxView0.Text = "Ansicht";
            // 
            // comboBoxView0
            // 
            this.comboBoxView0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxView0.FormattingEnabled = true;
            this.comboBoxView0.Location = new System.Drawing.Point(6,24);
            this.comboBoxView0.Name = "comboBoxView0";
            this.comboBoxView0.Size = new System.Drawing.Size(105,21);
            this.comboBoxView0.TabIndex = 0;
            this.comboBoxView0.SelectedIndexChanged += new System.EventHandler(this.ComboBoxView_SelectedIndexChanged);
            // 
            // hpTextboxPath0
            // 
            this.hpTextboxPath0.BackColor = System.Drawing.SystemColors.Window;
            this.hpTextboxPath0.InValidChars = "";
            this.hpTextboxPath0.IsNumeric = false;
            this.hpTextboxPath0.Location = new System.Drawing.Point(6,3);
            this.hpTextboxPath0.Name = "hpTextboxPath0";
            this.hpTextboxPath0.Size = new System.Drawing.Size(100,20);
            this.hpTextboxPath0.TabIndex = 0;
            this.hpTextboxPath0.ValidChars = "";
            this.hpTextboxPath0.Visible = false;
            // 
            // listViewFiles0
            // 
            this.listViewFiles0.AllowDrop = true;
            this.listViewFiles0.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewFiles0.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name0,
            this.Size0,
            this.Modified0});
            this.listViewFiles0.ContextMenuStrip = this.contextMenuStrip1;
            this.listViewFiles0.HideSelection = false;
            this.listViewFiles0.Location = new System.Drawing.Point(6,28);
            this.listViewFiles0.Name = "listViewFiles0";
            this.listViewFiles0.Size = new System.Drawing.Size(409,428);
            this.listViewFiles0.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewFiles0.TabIndex = 1;
            this.listViewFiles0.UseCompatibleStateImageBehavior = false;
            this.listViewFiles0.View = System.Windows.Forms.View.Details;
            this.listViewFiles0.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewFiles_ColumnClick);
            this.listViewFiles0.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            this.listViewFiles0.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this.listViewFiles0.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
            this.listViewFiles0.DoubleClick += new System.EventHandler(this.listViewFiles0_DoubleClick);
            // 
            // Name0
            // 
            this.Name0.Text = "Name";
            // 
            // Size0
            // 
            this.Size0.Text = "Größe";
            this.Size0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Modified0
            // 
            this.Modified0.Text = "Letzte Änderung";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuToolStripMenuItem,
            this.toolStripSeparator1,
            this.öffnenToolStripMenuItem,
            this.neueVersionÖffnenToolStripMenuItem,
            this.alsXRefZuordnenToolStripMenuItem,
            this.toolStripSeparator2,
            this.löschenToolStripMenuItem,
            this.toolStripSeparator3,
            this.ansichtToolStripMenuItem,
            this.datenImportierenToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(192,176);
            // 
            // neuToolStripMenuItem
            // 
            this.neuToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.file_new_16x16;
            this.neuToolStripMenuItem.Name = "neuToolStripMenuItem";
            this.neuToolStripMenuItem.Size = new System.Drawing.Size(191,22);
            this.neuToolStripMenuItem.Text = "&Neu erstellen...";
            this.neuToolStripMenuItem.Click += new System.EventHandler(this.buttonNew0_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(188,6);
            // 
            // öffnenToolStripMenuItem
            // 
            this.öffnenToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.file_open_16x16;
            this.öffnenToolStripMenuItem.Name = "öffnenToolStripMenuItem";
            this.öffnenToolStripMenuItem.Size = new System.Drawing.Size(191,22);
            this.öffnenToolStripMenuItem.Text = "&Öffnen";
            this.öffnenToolStripMenuItem.Click += new System.EventHandler(this.buttonOpen0_Click);
            // 
            // neueVersionÖffnenToolStripMenuItem
            // 
            this.neueVersionÖffnenToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.file_open_newversion_16x16;
            this.neueVersionÖffnenToolStripMenuItem.Name = "neueVersionÖffnenToolStripMenuItem";
            this.neueVersionÖffnenToolStripMenuItem.Size = new System.Drawing.Size(191,22);
            this.neueVersionÖffnenToolStripMenuItem.Text = "Neue &Version öffnen...";
            this.neueVersionÖffnenToolStripMenuItem.Click += new System.EventHandler(this.buttonNewVersion_Click);
            // 
            // alsXRefZuordnenToolStripMenuItem
            // 
            this.alsXRefZuordnenToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.xref__16x16;
            this.alsXRefZuordnenToolStripMenuItem.Name = "alsXRefZuordnenToolStripMenuItem";
            this.alsXRefZuordnenToolStripMenuItem.Size = new System.Drawing.Size(191,22);
            this.alsXRefZuordnenToolStripMenuItem.Text = "&XRef zuordnen";
            this.alsXRefZuordnenToolStripMenuItem.Click += new System.EventHandler(this.buttonXRef_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(188,6);
            // 
            // löschenToolStripMenuItem
            // 
            this.löschenToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.delete_can_32x32;
            this.löschenToolStripMenuItem.Name = "löschenToolStripMenuItem";
            this.löschenToolStripMenuItem.Size = new System.Drawing.Size(191,22);
            this.löschenToolStripMenuItem.Text = "&Löschen...";
            this.löschenToolStripMenuItem.Click += new System.EventHandler(this.löschenToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(188,6);
            // 
            // ansichtToolStripMenuItem
            // 
            this.ansichtToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aktualisierenToolStripMenuItem,
            this.toolStripSeparator4,
            this.großeSymboleToolStripMenuItem,
            this.kleineSymboleToolStripMenuItem,
            this.listeToolStripMenuItem,
            this.detailsToolStripMenuItem});
            this.ansichtToolStripMenuItem.Name = "ansichtToolStripMenuItem";
            this.ansichtToolStripMenuItem.Size = new System.Drawing.Size(191,22);
            this.ansichtToolStripMenuItem.Text = "Ansicht";
            // 
            // aktualisierenToolStripMenuItem
            // 
            this.aktualisierenToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.refresh_32x32;
            this.aktualisierenToolStripMenuItem.Name = "aktualisierenToolStripMenuItem";
            this.aktualisierenToolStripMenuItem.Size = new System.Drawing.Size(155,22);
            this.aktualisierenToolStripMenuItem.Text = "Aktualisieren";
            this.aktualisierenToolStripMenuItem.Click += new System.EventHandler(this.aktualisierenToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(152,6);
            // 
            // großeSymboleToolStripMenuItem
            // 
            this.großeSymboleToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.fileView_Big_32x32;
            this.großeSymboleToolStripMenuItem.Name = "großeSymboleToolStripMenuItem";
            this.großeSymboleToolStripMenuItem.Size = new System.Drawing.Size(155,22);
            this.großeSymboleToolStripMenuItem.Text = "Große Symbole";
            this.großeSymboleToolStripMenuItem.Click += new System.EventHandler(this.großeSymboleToolStripMenuItem_Click);
            // 
            // kleineSymboleToolStripMenuItem
            // 
            this.kleineSymboleToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.fileView_Small_32x32;
            this.kleineSymboleToolStripMenuItem.Name = "kleineSymboleToolStripMenuItem";
            this.kleineSymboleToolStripMenuItem.Size = new System.Drawing.Size(155,22);
            this.kleineSymboleToolStripMenuItem.Text = "Kleine Symbole";
            this.kleineSymboleToolStripMenuItem.Click += new System.EventHandler(this.kleineSymboleToolStripMenuItem_Click);
            // 
            // listeToolStripMenuItem
            // 
            this.listeToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.FileViewList_32x32;
            this.listeToolStripMenuItem.Name = "listeToolStripMenuItem";
            this.listeToolStripMenuItem.Size = new System.Drawing.Size(155,22);
            this.listeToolStripMenuItem.Text = "Liste";
            this.listeToolStripMenuItem.Click += new System.EventHandler(this.listeToolStripMenuItem_Click);
            // 
            // detailsToolStripMenuItem
            // 
            this.detailsToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.fileView_Detail_32x32;
            this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
            this.detailsToolStripMenuItem.Size = new System.Drawing.Size(155,22);
            this.detailsToolStripMenuItem.Text = "Details";
            this.detailsToolStripMenuItem.Click += new System.EventHandler(this.detailsToolStripMenuItem_Click);
            // 
            // datenImportierenToolStripMenuItem
            // 
            this.datenImportierenToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.file_import_16x16;
            this.datenImportierenToolStripMenuItem.Name = "datenImportierenToolStripMenuItem";
            this.datenImportierenToolStripMenuItem.Size = new System.Drawing.Size(191,22);
            this.datenImportierenToolStripMenuItem.Text = "Daten &importieren...";
            this.datenImportierenToolStripMenuItem.Click += new System.EventHandler(this.ImportDWG);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.ButtonDirectory1);
            this.tabPage1.Controls.Add(this.ButtonXRef1);
            this.tabPage1.Controls.Add(this.ButtonOpen1);
            this.tabPage1.Controls.Add(this.ButtonNew1);
            this.tabPage1.Controls.Add(this.GroupBoxFileType1);
            this.tabPage1.Controls.Add(this.GroupBoxView1);
            this.tabPage1.Controls.Add(this.hpTextboxPath1);
            this.tabPage1.Controls.Add(this.ListViewFiles1);
            this.tabPage1.Location = new System.Drawing.Point(4,22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(828,462);
            this.tabPage1.TabIndex = 2;
            this.tabPage1.Tag = "1";
            this.tabPage1.Text = "tabPage1";
            // 
            // ButtonDirectory1
            // 
            this.ButtonDirectory1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDirectory1.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonDirectory1.Location = new System.Drawing.Point(657,14);
            this.ButtonDirectory1.Name = "ButtonDirectory1";
            this.ButtonDirectory1.Size = new System.Drawing.Size(24,24);
            this.ButtonDirectory1.TabIndex = 1;
            this.ButtonDirectory1.Text = "button1";
            this.ButtonDirectory1.UseVisualStyleBackColor = true;
            this.ButtonDirectory1.Click += new System.EventHandler(this.ButtonDirectory_Click);
            // 
            // ButtonXRef1
            // 
            this.ButtonXRef1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonXRef1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonXRef1.Image = global::SCDialogs.Properties.Resources.xref__16x16;
            this.ButtonXRef1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonXRef1.Location = new System.Drawing.Point(705,135);
            this.ButtonXRef1.Name = "ButtonXRef1";
            this.ButtonXRef1.Size = new System.Drawing.Size(117,25);
            this.ButtonXRef1.TabIndex = 5;
            this.ButtonXRef1.Text = "Als &XRef zuordnen";
            this.ButtonXRef1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonXRef1.UseVisualStyleBackColor = true;
            this.ButtonXRef1.Click += new System.EventHandler(this.buttonXRef_Click);
            // 
            // ButtonOpen1
            // 
            this.ButtonOpen1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOpen1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOpen1.Image = global::SCDialogs.Properties.Resources.file_open_16x16;
            this.ButtonOpen1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonOpen1.Location = new System.Drawing.Point(705,92);
            this.ButtonOpen1.Name = "ButtonOpen1";
            this.ButtonOpen1.Size = new System.Drawing.Size(117,25);
            this.ButtonOpen1.TabIndex = 4;
            this.ButtonOpen1.Text = "&Öffnen";
            this.ButtonOpen1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonOpen1.UseVisualStyleBackColor = true;
            this.ButtonOpen1.Click += new System.EventHandler(this.ButtonOpen_Click);
            // 
            // ButtonNew1
            // 
            this.ButtonNew1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonNew1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonNew1.Image = global::SCDialogs.Properties.Resources.file_new_16x16;
            this.ButtonNew1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonNew1.Location = new System.Drawing.Point(705,49);
            this.ButtonNew1.Name = "ButtonNew1";
            this.ButtonNew1.Size = new System.Drawing.Size(117,25);
            this.ButtonNew1.TabIndex = 3;
            this.ButtonNew1.Text = "&Neu erstellen";
            this.ButtonNew1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonNew1.UseVisualStyleBackColor = true;
            this.ButtonNew1.Click += new System.EventHandler(this.ButtonNew_Clicked);
            // 
            // GroupBoxFileType1
            // 
            this.GroupBoxFileType1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxFileType1.Controls.Add(this.ComboBoxFileType1);
            this.GroupBoxFileType1.Location = new System.Drawing.Point(705,334);
            this.GroupBoxFileType1.Name = "GroupBoxFileType1";
            this.GroupBoxFileType1.Size = new System.Drawing.Size(117,58);
            this.GroupBoxFileType1.TabIndex = 6;
            this.GroupBoxFileType1.TabStop = false;
            this.GroupBoxFileType1.Text = "Dateityp";
            // 
            // ComboBoxFileType1
            // 
            this.ComboBoxFileType1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.ComboBoxFileType1.FormattingEnabled = true;
            this.ComboBoxFileType1.Location = new System.Drawing.Point(6,24);
            this.ComboBoxFileType1.MaxDropDownItems = 15;
            this.ComboBoxFileType1.Name = "ComboBoxFileType1";
            this.ComboBoxFileType1.Size = new System.Drawing.Size(105,21);
            this.ComboBoxFileType1.TabIndex = 0;
            this.ComboBoxFileType1.DropDownClosed += new System.EventHandler(this.ComobBoxFileType_DropDownClosed);
            this.ComboBoxFileType1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxFileType_KeyDown);
            this.ComboBoxFileType1.Leave += new System.EventHandler(this.ComboBoxFileType_Leave);
            // 
            // GroupBoxView1
            // 
            this.GroupBoxView1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxView1.Controls.Add(this.ComboBoxView1);
            this.GroupBoxView1.Location = new System.Drawing.Point(705,398);
            this.GroupBoxView1.Name = "GroupBoxView1";
            this.GroupBoxView1.Size = new System.Drawing.Size(117,58);
            this.GroupBoxView1.TabIndex = 7;
            this.GroupBoxView1.TabStop = false;
            this.GroupBoxView1.Text = "Ansicht";
            // 
            // ComboBoxView1
            // 
            this.ComboBoxView1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxView1.FormattingEnabled = true;
            this.ComboBoxView1.Location = new System.Drawing.Point(6,24);
            this.ComboBoxView1.Name = "ComboBoxView1";
            this.ComboBoxView1.Size = new System.Drawing.Size(105,21);
            this.ComboBoxView1.TabIndex = 0;
            this.ComboBoxView1.SelectedIndexChanged += new System.EventHandler(this.ComboBoxView_SelectedIndexChanged);
            // 
            // hpTextboxPath1
            // 
            this.hpTextboxPath1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxPath1.BackColor = System.Drawing.Color.Yellow;
            this.hpTextboxPath1.InValidChars = "";
            this.hpTextboxPath1.IsNumeric = false;
            this.hpTextboxPath1.Location = new System.Drawing.Point(7,17);
            this.hpTextboxPath1.Name = "hpTextboxPath1";
            this.hpTextboxPath1.ReadOnly = true;
            this.hpTextboxPath1.Size = new System.Drawing.Size(644,20);
            this.hpTextboxPath1.TabIndex = 0;
            this.hpTextboxPath1.ValidChars = "";
            // 
            // ListViewFiles1
            // 
            this.ListViewFiles1.AllowDrop = true;
            this.ListViewFiles1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewFiles1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name1,
            this.Size1,
            this.Modified1});
            this.ListViewFiles1.ContextMenuStrip = this.contextMenuStrip1;
            this.ListViewFiles1.Location = new System.Drawing.Point(6,49);
            this.ListViewFiles1.Name = "ListViewFiles1";
            this.ListViewFiles1.Size = new System.Drawing.Size(675,407);
            this.ListViewFiles1.TabIndex = 2;
            this.ListViewFiles1.UseCompatibleStateImageBehavior = false;
            this.ListViewFiles1.View = System.Windows.Forms.View.Details;
            this.ListViewFiles1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewFiles_ColumnClick);
            this.ListViewFiles1.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            this.ListViewFiles1.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this.ListViewFiles1.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
            // 
            // Name1
            // 
            this.Name1.Text = "Name";
            // 
            // Size1
            // 
            this.Size1.Text = "Größe";
            this.Size1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Modified1
            // 
            this.Modified1.Text = "Letzte Änderung";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.ButtonDirectory2);
            this.tabPage2.Controls.Add(this.ButtonXRef2);
            this.tabPage2.Controls.Add(this.ButtonOpen2);
            this.tabPage2.Controls.Add(this.ButtonNew2);
            this.tabPage2.Controls.Add(this.GroupBoxFileType2);
            this.tabPage2.Controls.Add(this.GroupBoxView2);
            this.tabPage2.Controls.Add(this.hpTextboxPath2);
            this.tabPage2.Controls.Add(this.ListViewFiles2);
            this.tabPage2.Location = new System.Drawing.Point(4,22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(828,462);
            this.tabPage2.TabIndex = 5;
            this.tabPage2.Tag = "2";
            this.tabPage2.Text = "tabPage2";
            // 
            // ButtonDirectory2
            // 
            this.ButtonDirectory2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDirectory2.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonDirectory2.Location = new System.Drawing.Point(657,14);
            this.ButtonDirectory2.Name = "ButtonDirectory2";
            this.ButtonDirectory2.Size = new System.Drawing.Size(24,24);
            this.ButtonDirectory2.TabIndex = 1;
            this.ButtonDirectory2.Text = "button1";
            this.ButtonDirectory2.UseVisualStyleBackColor = true;
            this.ButtonDirectory2.Click += new System.EventHandler(this.ButtonDirectory_Click);
            // 
            // ButtonXRef2
            // 
            this.ButtonXRef2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonXRef2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonXRef2.Image = global::SCDialogs.Properties.Resources.xref__16x16;
            this.ButtonXRef2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonXRef2.Location = new System.Drawing.Point(705,135);
            this.ButtonXRef2.Name = "ButtonXRef2";
            this.ButtonXRef2.Size = new System.Drawing.Size(117,25);
            this.ButtonXRef2.TabIndex = 5;
            this.ButtonXRef2.Text = "Als &XRef zuordnen";
            this.ButtonXRef2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonXRef2.UseVisualStyleBackColor = true;
            this.ButtonXRef2.Click += new System.EventHandler(this.buttonXRef_Click);
            // 
            // ButtonOpen2
            // 
            this.ButtonOpen2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOpen2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOpen2.Image = global::SCDialogs.Properties.Resources.file_open_16x16;
            this.ButtonOpen2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonOpen2.Location = new System.Drawing.Point(705,92);
            this.ButtonOpen2.Name = "ButtonOpen2";
            this.ButtonOpen2.Size = new System.Drawing.Size(117,25);
            this.ButtonOpen2.TabIndex = 4;
            this.ButtonOpen2.Text = "&Öffnen";
            this.ButtonOpen2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonOpen2.UseVisualStyleBackColor = true;
            this.ButtonOpen2.Click += new System.EventHandler(this.ButtonOpen_Click);
            // 
            // ButtonNew2
            // 
            this.ButtonNew2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonNew2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonNew2.Image = global::SCDialogs.Properties.Resources.file_new_16x16;
            this.ButtonNew2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonNew2.Location = new System.Drawing.Point(705,49);
            this.ButtonNew2.Name = "ButtonNew2";
            this.ButtonNew2.Size = new System.Drawing.Size(117,25);
            this.ButtonNew2.TabIndex = 3;
            this.ButtonNew2.Text = "&Neu erstellen";
            this.ButtonNew2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonNew2.UseVisualStyleBackColor = true;
            this.ButtonNew2.Click += new System.EventHandler(this.ButtonNew_Clicked);
            // 
            // GroupBoxFileType2
            // 
            this.GroupBoxFileType2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxFileType2.Controls.Add(this.ComboBoxFileType2);
            this.GroupBoxFileType2.Location = new System.Drawing.Point(705,334);
            this.GroupBoxFileType2.Name = "GroupBoxFileType2";
            this.GroupBoxFileType2.Size = new System.Drawing.Size(117,58);
            this.GroupBoxFileType2.TabIndex = 6;
            this.GroupBoxFileType2.TabStop = false;
            this.GroupBoxFileType2.Text = "Dateityp";
            // 
            // ComboBoxFileType2
            // 
            this.ComboBoxFileType2.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.ComboBoxFileType2.FormattingEnabled = true;
            this.ComboBoxFileType2.Location = new System.Drawing.Point(6,24);
            this.ComboBoxFileType2.MaxDropDownItems = 15;
            this.ComboBoxFileType2.Name = "ComboBoxFileType2";
            this.ComboBoxFileType2.Size = new System.Drawing.Size(105,21);
            this.ComboBoxFileType2.TabIndex = 0;
            this.ComboBoxFileType2.DropDownClosed += new System.EventHandler(this.ComobBoxFileType_DropDownClosed);
            this.ComboBoxFileType2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxFileType_KeyDown);
            this.ComboBoxFileType2.Leave += new System.EventHandler(this.ComboBoxFileType_Leave);
            // 
            // GroupBoxView2
            // 
            this.GroupBoxView2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxView2.Controls.Add(this.ComboBoxView2);
            this.GroupBoxView2.Location = new System.Drawing.Point(705,398);
            this.GroupBoxView2.Name = "GroupBoxView2";
            this.GroupBoxView2.Size = new System.Drawing.Size(117,58);
            this.GroupBoxView2.TabIndex = 7;
            this.GroupBoxView2.TabStop = false;
            this.GroupBoxView2.Text = "Ansicht";
            // 
            // ComboBoxView2
            // 
            this.ComboBoxView2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxView2.FormattingEnabled = true;
            this.ComboBoxView2.Location = new System.Drawing.Point(6,24);
            this.ComboBoxView2.Name = "ComboBoxView2";
            this.ComboBoxView2.Size = new System.Drawing.Size(105,21);
            this.ComboBoxView2.TabIndex = 0;
            this.ComboBoxView2.SelectedIndexChanged += new System.EventHandler(this.ComboBoxView_SelectedIndexChanged);
            // 
            // hpTextboxPath2
            // 
            this.hpTextboxPath2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxPath2.InValidChars = "";
            this.hpTextboxPath2.IsNumeric = false;
            this.hpTextboxPath2.Location = new System.Drawing.Point(7,17);
            this.hpTextboxPath2.Name = "hpTextboxPath2";
            this.hpTextboxPath2.ReadOnly = true;
            this.hpTextboxPath2.Size = new System.Drawing.Size(644,20);
            this.hpTextboxPath2.TabIndex = 0;
            this.hpTextboxPath2.ValidChars = "";
            // 
            // ListViewFiles2
            // 
            this.ListViewFiles2.AllowDrop = true;
            this.ListViewFiles2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewFiles2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name2,
            this.Size2,
            this.Modified2});
            this.ListViewFiles2.ContextMenuStrip = this.contextMenuStrip1;
            this.ListViewFiles2.Location = new System.Drawing.Point(6,49);
            this.ListViewFiles2.Name = "ListViewFiles2";
            this.ListViewFiles2.Size = new System.Drawing.Size(675,407);
            this.ListViewFiles2.TabIndex = 2;
            this.ListViewFiles2.UseCompatibleStateImageBehavior = false;
            this.ListViewFiles2.View = System.Windows.Forms.View.Details;
            this.ListViewFiles2.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewFiles_ColumnClick);
            this.ListViewFiles2.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            this.ListViewFiles2.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this.ListViewFiles2.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
            // 
            // Name2
            // 
            this.Name2.Text = "Name";
            // 
            // Size2
            // 
            this.Size2.Text = "Größe";
            this.Size2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Modified2
            // 
            this.Modified2.Text = "Letzte Änderung";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.ButtonDirectory3);
            this.tabPage3.Controls.Add(this.ButtonXRef3);
            this.tabPage3.Controls.Add(this.ButtonOpen3);
            this.tabPage3.Controls.Add(this.ButtonNew3);
            this.tabPage3.Controls.Add(this.GroupBoxFileType3);
            this.tabPage3.Controls.Add(this.GroupBoxView3);
            this.tabPage3.Controls.Add(this.hpTextboxPath3);
            this.tabPage3.Controls.Add(this.ListViewFiles3);
            this.tabPage3.Location = new System.Drawing.Point(4,22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(828,462);
            this.tabPage3.TabIndex = 6;
            this.tabPage3.Tag = "3";
            this.tabPage3.Text = "tabPage3";
            // 
            // ButtonDirectory3
            // 
            this.ButtonDirectory3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDirectory3.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonDirectory3.Location = new System.Drawing.Point(657,14);
            this.ButtonDirectory3.Name = "ButtonDirectory3";
            this.ButtonDirectory3.Size = new System.Drawing.Size(24,24);
            this.ButtonDirectory3.TabIndex = 1;
            this.ButtonDirectory3.Text = "button1";
            this.ButtonDirectory3.UseVisualStyleBackColor = true;
            this.ButtonDirectory3.Click += new System.EventHandler(this.ButtonDirectory_Click);
            // 
            // ButtonXRef3
            // 
            this.ButtonXRef3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonXRef3.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonXRef3.Image = global::SCDialogs.Properties.Resources.xref__16x16;
            this.ButtonXRef3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonXRef3.Location = new System.Drawing.Point(705,135);
            this.ButtonXRef3.Name = "ButtonXRef3";
            this.ButtonXRef3.Size = new System.Drawing.Size(117,25);
            this.ButtonXRef3.TabIndex = 5;
            this.ButtonXRef3.Text = "Als &XRef zuordnen";
            this.ButtonXRef3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonXRef3.UseVisualStyleBackColor = true;
            this.ButtonXRef3.Click += new System.EventHandler(this.buttonXRef_Click);
            // 
            // ButtonOpen3
            // 
            this.ButtonOpen3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOpen3.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOpen3.Image = global::SCDialogs.Properties.Resources.file_open_16x16;
            this.ButtonOpen3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonOpen3.Location = new System.Drawing.Point(705,92);
            this.ButtonOpen3.Name = "ButtonOpen3";
            this.ButtonOpen3.Size = new System.Drawing.Size(117,25);
            this.ButtonOpen3.TabIndex = 4;
            this.ButtonOpen3.Text = "&Öffnen";
            this.ButtonOpen3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonOpen3.UseVisualStyleBackColor = true;
            this.ButtonOpen3.Click += new System.EventHandler(this.ButtonOpen_Click);
            // 
            // ButtonNew3
            // 
            this.ButtonNew3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonNew3.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonNew3.Image = global::SCDialogs.Properties.Resources.file_new_16x16;
            this.ButtonNew3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonNew3.Location = new System.Drawing.Point(705,49);
            this.ButtonNew3.Name = "ButtonNew3";
            this.ButtonNew3.Size = new System.Drawing.Size(117,25);
            this.ButtonNew3.TabIndex = 3;
            this.ButtonNew3.Text = "&Neu erstellen";
            this.ButtonNew3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonNew3.UseVisualStyleBackColor = true;
            this.ButtonNew3.Click += new System.EventHandler(this.ButtonNew_Clicked);
            // 
            // GroupBoxFileType3
            // 
            this.GroupBoxFileType3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxFileType3.Controls.Add(this.ComboBoxFileType3);
            this.GroupBoxFileType3.Location = new System.Drawing.Point(705,334);
            this.GroupBoxFileType3.Name = "GroupBoxFileType3";
            this.GroupBoxFileType3.Size = new System.Drawing.Size(117,58);
            this.GroupBoxFileType3.TabIndex = 6;
            this.GroupBoxFileType3.TabStop = false;
            this.GroupBoxFileType3.Text = "Dateityp";
            // 
            // ComboBoxFileType3
            // 
            this.ComboBoxFileType3.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.ComboBoxFileType3.FormattingEnabled = true;
            this.ComboBoxFileType3.Location = new System.Drawing.Point(6,24);
            this.ComboBoxFileType3.MaxDropDownItems = 15;
            this.ComboBoxFileType3.Name = "ComboBoxFileType3";
            this.ComboBoxFileType3.Size = new System.Drawing.Size(105,21);
            this.ComboBoxFileType3.TabIndex = 0;
            this.ComboBoxFileType3.DropDownClosed += new System.EventHandler(this.ComobBoxFileType_DropDownClosed);
            this.ComboBoxFileType3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxFileType_KeyDown);
            this.ComboBoxFileType3.Leave += new System.EventHandler(this.ComboBoxFileType_Leave);
            // 
            // GroupBoxView3
            // 
            this.GroupBoxView3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxView3.Controls.Add(this.ComboBoxView3);
            this.GroupBoxView3.Location = new System.Drawing.Point(705,398);
            this.GroupBoxView3.Name = "GroupBoxView3";
            this.GroupBoxView3.Size = new System.Drawing.Size(117,58);
            this.GroupBoxView3.TabIndex = 7;
            this.GroupBoxView3.TabStop = false;
            this.GroupBoxView3.Text = "Ansicht";
            // 
            // ComboBoxView3
            // 
            this.ComboBoxView3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxView3.FormattingEnabled = true;
            this.ComboBoxView3.Location = new System.Drawing.Point(6,24);
            this.ComboBoxView3.Name = "ComboBoxView3";
            this.ComboBoxView3.Size = new System.Drawing.Size(105,21);
            this.ComboBoxView3.TabIndex = 0;
            this.ComboBoxView3.SelectedIndexChanged += new System.EventHandler(this.ComboBoxView_SelectedIndexChanged);
            // 
            // hpTextboxPath3
            // 
            this.hpTextboxPath3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxPath3.InValidChars = "";
            this.hpTextboxPath3.IsNumeric = false;
            this.hpTextboxPath3.Location = new System.Drawing.Point(7,17);
            this.hpTextboxPath3.Name = "hpTextboxPath3";
            this.hpTextboxPath3.ReadOnly = true;
            this.hpTextboxPath3.Size = new System.Drawing.Size(644,20);
            this.hpTextboxPath3.TabIndex = 0;
            this.hpTextboxPath3.ValidChars = "";
            // 
            // ListViewFiles3
            // 
            this.ListViewFiles3.AllowDrop = true;
            this.ListViewFiles3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewFiles3.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name3,
            this.Size3,
            this.Modified3});
            this.ListViewFiles3.ContextMenuStrip = this.contextMenuStrip1;
            this.ListViewFiles3.Location = new System.Drawing.Point(6,49);
            this.ListViewFiles3.Name = "ListViewFiles3";
            this.ListViewFiles3.Size = new System.Drawing.Size(675,407);
            this.ListViewFiles3.TabIndex = 2;
            this.ListViewFiles3.UseCompatibleStateImageBehavior = false;
            this.ListViewFiles3.View = System.Windows.Forms.View.Details;
            this.ListViewFiles3.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewFiles_ColumnClick);
            this.ListViewFiles3.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            this.ListViewFiles3.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this.ListViewFiles3.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
            // 
            // Name3
            // 
            this.Name3.Text = "Name";
            // 
            // Size3
            // 
            this.Size3.Text = "Größe";
            this.Size3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Modified3
            // 
            this.Modified3.Text = "Letzte Änderung";
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Controls.Add(this.ButtonDirectory4);
            this.tabPage4.Controls.Add(this.ButtonXRef4);
            this.tabPage4.Controls.Add(this.ButtonOpen4);
            this.tabPage4.Controls.Add(this.ButtonNew4);
            this.tabPage4.Controls.Add(this.GroupBoxFileType4);
            this.tabPage4.Controls.Add(this.GroupBoxView4);
            this.tabPage4.Controls.Add(this.hpTextboxPath4);
            this.tabPage4.Controls.Add(this.ListViewFiles4);
            this.tabPage4.Location = new System.Drawing.Point(4,22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(828,462);
            this.tabPage4.TabIndex = 7;
            this.tabPage4.Tag = "4";
            this.tabPage4.Text = "tabPage4";
            // 
            // ButtonDirectory4
            // 
            this.ButtonDirectory4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDirectory4.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonDirectory4.Location = new System.Drawing.Point(657,14);
            this.ButtonDirectory4.Name = "ButtonDirectory4";
            this.ButtonDirectory4.Size = new System.Drawing.Size(24,24);
            this.ButtonDirectory4.TabIndex = 1;
            this.ButtonDirectory4.Text = "button1";
            this.ButtonDirectory4.UseVisualStyleBackColor = true;
            this.ButtonDirectory4.Click += new System.EventHandler(this.ButtonDirectory_Click);
            // 
            // ButtonXRef4
            // 
            this.ButtonXRef4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonXRef4.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonXRef4.Image = global::SCDialogs.Properties.Resources.xref__16x16;
            this.ButtonXRef4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonXRef4.Location = new System.Drawing.Point(705,135);
            this.ButtonXRef4.Name = "ButtonXRef4";
            this.ButtonXRef4.Size = new System.Drawing.Size(117,25);
            this.ButtonXRef4.TabIndex = 5;
            this.ButtonXRef4.Text = "Als &XRef zuordnen";
            this.ButtonXRef4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonXRef4.UseVisualStyleBackColor = true;
            this.ButtonXRef4.Click += new System.EventHandler(this.buttonXRef_Click);
            // 
            // ButtonOpen4
            // 
            this.ButtonOpen4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOpen4.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOpen4.Image = global::SCDialogs.Properties.Resources.file_open_16x16;
            this.ButtonOpen4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonOpen4.Location = new System.Drawing.Point(705,92);
            this.ButtonOpen4.Name = "ButtonOpen4";
            this.ButtonOpen4.Size = new System.Drawing.Size(117,25);
            this.ButtonOpen4.TabIndex = 4;
            this.ButtonOpen4.Text = "&Öffnen";
            this.ButtonOpen4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonOpen4.UseVisualStyleBackColor = true;
            this.ButtonOpen4.Click += new System.EventHandler(this.ButtonOpen_Click);
            // 
            // ButtonNew4
            // 
            this.ButtonNew4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonNew4.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonNew4.Image = global::SCDialogs.Properties.Resources.file_new_16x16;
            this.ButtonNew4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonNew4.Location = new System.Drawing.Point(705,49);
            this.ButtonNew4.Name = "ButtonNew4";
            this.ButtonNew4.Size = new System.Drawing.Size(117,25);
            this.ButtonNew4.TabIndex = 3;
            this.ButtonNew4.Text = "&Neu erstellen";
            this.ButtonNew4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonNew4.UseVisualStyleBackColor = true;
            this.ButtonNew4.Click += new System.EventHandler(this.ButtonNew_Clicked);
            // 
            // GroupBoxFileType4
            // 
            this.GroupBoxFileType4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxFileType4.Controls.Add(this.ComboBoxFileType4);
            this.GroupBoxFileType4.Location = new System.Drawing.Point(705,334);
            this.GroupBoxFileType4.Name = "GroupBoxFileType4";
            this.GroupBoxFileType4.Size = new System.Drawing.Size(117,58);
            this.GroupBoxFileType4.TabIndex = 6;
            this.GroupBoxFileType4.TabStop = false;
            this.GroupBoxFileType4.Text = "Dateityp";
            // 
            // ComboBoxFileType4
            // 
            this.ComboBoxFileType4.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.ComboBoxFileType4.FormattingEnabled = true;
            this.ComboBoxFileType4.Location = new System.Drawing.Point(6,24);
            this.ComboBoxFileType4.MaxDropDownItems = 15;
            this.ComboBoxFileType4.Name = "ComboBoxFileType4";
            this.ComboBoxFileType4.Size = new System.Drawing.Size(105,21);
            this.ComboBoxFileType4.TabIndex = 0;
            this.ComboBoxFileType4.DropDownClosed += new System.EventHandler(this.ComobBoxFileType_DropDownClosed);
            this.ComboBoxFileType4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxFileType_KeyDown);
            this.ComboBoxFileType4.Leave += new System.EventHandler(this.ComboBoxFileType_Leave);
            // 
            // GroupBoxView4
            // 
            this.GroupBoxView4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxView4.Controls.Add(this.ComboBoxView4);
            this.GroupBoxView4.Location = new System.Drawing.Point(705,398);
            this.GroupBoxView4.Name = "GroupBoxView4";
            this.GroupBoxView4.Size = new System.Drawing.Size(117,58);
            this.GroupBoxView4.TabIndex = 7;
            this.GroupBoxView4.TabStop = false;
            this.GroupBoxView4.Text = "Ansicht";
            // 
            // ComboBoxView4
            // 
            this.ComboBoxView4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxView4.FormattingEnabled = true;
            this.ComboBoxView4.Location = new System.Drawing.Point(6,24);
            this.ComboBoxView4.Name = "ComboBoxView4";
            this.ComboBoxView4.Size = new System.Drawing.Size(105,21);
            this.ComboBoxView4.TabIndex = 0;
            this.ComboBoxView4.SelectedIndexChanged += new System.EventHandler(this.ComboBoxView_SelectedIndexChanged);
            // 
            // hpTextboxPath4
            // 
            this.hpTextboxPath4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxPath4.InValidChars = "";
            this.hpTextboxPath4.IsNumeric = false;
            this.hpTextboxPath4.Location = new System.Drawing.Point(7,17);
            this.hpTextboxPath4.Name = "hpTextboxPath4";
            this.hpTextboxPath4.ReadOnly = true;
            this.hpTextboxPath4.Size = new System.Drawing.Size(644,20);
            this.hpTextboxPath4.TabIndex = 0;
            this.hpTextboxPath4.ValidChars = "";
            // 
            // ListViewFiles4
            // 
            this.ListViewFiles4.AllowDrop = true;
            this.ListViewFiles4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewFiles4.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name4,
            this.Size4,
            this.Modified4});
            this.ListViewFiles4.ContextMenuStrip = this.contextMenuStrip1;
            this.ListViewFiles4.Location = new System.Drawing.Point(6,49);
            this.ListViewFiles4.Name = "ListViewFiles4";
            this.ListViewFiles4.Size = new System.Drawing.Size(675,407);
            this.ListViewFiles4.TabIndex = 2;
            this.ListViewFiles4.UseCompatibleStateImageBehavior = false;
            this.ListViewFiles4.View = System.Windows.Forms.View.Details;
            this.ListViewFiles4.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewFiles_ColumnClick);
            this.ListViewFiles4.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            this.ListViewFiles4.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this.ListViewFiles4.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
            // 
            // Name4
            // 
            this.Name4.Text = "Name";
            // 
            // Size4
            // 
            this.Size4.Text = "Größe";
            this.Size4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Modified4
            // 
            this.Modified4.Text = "Letzte Änderung";
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage5.Controls.Add(this.ButtonDirectory5);
            this.tabPage5.Controls.Add(this.ButtonXRef5);
            this.tabPage5.Controls.Add(this.ButtonOpen5);
            this.tabPage5.Controls.Add(this.ButtonNew5);
            this.tabPage5.Controls.Add(this.GroupBoxFileType5);
            this.tabPage5.Controls.Add(this.GroupBoxView5);
            this.tabPage5.Controls.Add(this.hpTextboxPath5);
            this.tabPage5.Controls.Add(this.ListViewFiles5);
            this.tabPage5.Location = new System.Drawing.Point(4,22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(828,462);
            this.tabPage5.TabIndex = 8;
            this.tabPage5.Tag = "5";
            this.tabPage5.Text = "tabPage5";
            // 
            // ButtonDirectory5
            // 
            this.ButtonDirectory5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDirectory5.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.ButtonDirectory5.Location = new System.Drawing.Point(657,14);
            this.ButtonDirectory5.Name = "ButtonDirectory5";
            this.ButtonDirectory5.Size = new System.Drawing.Size(24,24);
            this.ButtonDirectory5.TabIndex = 1;
            this.ButtonDirectory5.Text = "button1";
            this.ButtonDirectory5.UseVisualStyleBackColor = true;
            this.ButtonDirectory5.Click += new System.EventHandler(this.ButtonDirectory_Click);
            // 
            // ButtonXRef5
            // 
            this.ButtonXRef5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonXRef5.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonXRef5.Image = global::SCDialogs.Properties.Resources.xref__16x16;
            this.ButtonXRef5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonXRef5.Location = new System.Drawing.Point(705,135);
            this.ButtonXRef5.Name = "ButtonXRef5";
            this.ButtonXRef5.Size = new System.Drawing.Size(117,25);
            this.ButtonXRef5.TabIndex = 5;
            this.ButtonXRef5.Text = "Als &XRef zuordnen";
            this.ButtonXRef5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonXRef5.UseVisualStyleBackColor = true;
            this.ButtonXRef5.Click += new System.EventHandler(this.buttonXRef_Click);
            // 
            // ButtonOpen5
            // 
            this.ButtonOpen5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOpen5.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOpen5.Image = global::SCDialogs.Properties.Resources.file_open_16x16;
            this.ButtonOpen5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonOpen5.Location = new System.Drawing.Point(705,92);
            this.ButtonOpen5.Name = "ButtonOpen5";
            this.ButtonOpen5.Size = new System.Drawing.Size(117,25);
            this.ButtonOpen5.TabIndex = 4;
            this.ButtonOpen5.Text = "&Öffnen";
            this.ButtonOpen5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonOpen5.UseVisualStyleBackColor = true;
            this.ButtonOpen5.Click += new System.EventHandler(this.ButtonOpen_Click);
            // 
            // ButtonNew5
            // 
            this.ButtonNew5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonNew5.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonNew5.Image = global::SCDialogs.Properties.Resources.file_new_16x16;
            this.ButtonNew5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonNew5.Location = new System.Drawing.Point(705,49);
            this.ButtonNew5.Name = "ButtonNew5";
            this.ButtonNew5.Size = new System.Drawing.Size(117,25);
            this.ButtonNew5.TabIndex = 3;
            this.ButtonNew5.Text = "&Neu erstellen";
            this.ButtonNew5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonNew5.UseVisualStyleBackColor = true;
            this.ButtonNew5.Click += new System.EventHandler(this.ButtonNew_Clicked);
            // 
            // GroupBoxFileType5
            // 
            this.GroupBoxFileType5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxFileType5.Controls.Add(this.ComboBoxFileType5);
            this.GroupBoxFileType5.Location = new System.Drawing.Point(705,334);
            this.GroupBoxFileType5.Name = "GroupBoxFileType5";
            this.GroupBoxFileType5.Size = new System.Drawing.Size(117,58);
            this.GroupBoxFileType5.TabIndex = 6;
            this.GroupBoxFileType5.TabStop = false;
            this.GroupBoxFileType5.Text = "Dateityp";
            // 
            // ComboBoxFileType5
            // 
            this.ComboBoxFileType5.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.ComboBoxFileType5.FormattingEnabled = true;
            this.ComboBoxFileType5.Location = new System.Drawing.Point(6,24);
            this.ComboBoxFileType5.MaxDropDownItems = 15;
            this.ComboBoxFileType5.Name = "ComboBoxFileType5";
            this.ComboBoxFileType5.Size = new System.Drawing.Size(105,21);
            this.ComboBoxFileType5.TabIndex = 0;
            this.ComboBoxFileType5.DropDownClosed += new System.EventHandler(this.ComobBoxFileType_DropDownClosed);
            this.ComboBoxFileType5.Leave += new System.EventHandler(this.ComboBoxFileType_Leave);
            // 
            // GroupBoxView5
            // 
            this.GroupBoxView5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBoxView5.Controls.Add(this.ComboBoxView5);
            this.GroupBoxView5.Location = new System.Drawing.Point(705,398);
            this.GroupBoxView5.Name = "GroupBoxView5";
            this.GroupBoxView5.Size = new System.Drawing.Size(117,58);
            this.GroupBoxView5.TabIndex = 7;
            this.GroupBoxView5.TabStop = false;
            this.GroupBoxView5.Text = "Ansicht";
            // 
            // ComboBoxView5
            // 
            this.ComboBoxView5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxView5.FormattingEnabled = true;
            this.ComboBoxView5.Location = new System.Drawing.Point(6,24);
            this.ComboBoxView5.Name = "ComboBoxView5";
            this.ComboBoxView5.Size = new System.Drawing.Size(105,21);
            this.ComboBoxView5.TabIndex = 0;
            this.ComboBoxView5.SelectedIndexChanged += new System.EventHandler(this.ComboBoxView_SelectedIndexChanged);
            // 
            // hpTextboxPath5
            // 
            this.hpTextboxPath5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxPath5.InValidChars = "";
            this.hpTextboxPath5.IsNumeric = false;
            this.hpTextboxPath5.Location = new System.Drawing.Point(7,17);
            this.hpTextboxPath5.Name = "hpTextboxPath5";
            this.hpTextboxPath5.ReadOnly = true;
            this.hpTextboxPath5.Size = new System.Drawing.Size(644,20);
            this.hpTextboxPath5.TabIndex = 0;
            this.hpTextboxPath5.ValidChars = "";
            // 
            // ListViewFiles5
            // 
            this.ListViewFiles5.AllowDrop = true;
            this.ListViewFiles5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewFiles5.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name5,
            this.Size5,
            this.Modified5});
            this.ListViewFiles5.ContextMenuStrip = this.contextMenuStrip1;
            this.ListViewFiles5.Location = new System.Drawing.Point(6,49);
            this.ListViewFiles5.Name = "ListViewFiles5";
            this.ListViewFiles5.Size = new System.Drawing.Size(675,407);
            this.ListViewFiles5.TabIndex = 2;
            this.ListViewFiles5.UseCompatibleStateImageBehavior = false;
            this.ListViewFiles5.View = System.Windows.Forms.View.Details;
            this.ListViewFiles5.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewFiles_ColumnClick);
            this.ListViewFiles5.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            this.ListViewFiles5.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this.ListViewFiles5.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
            // 
            // Name5
            // 
            this.Name5.Text = "Name";
            // 
            // Size5
            // 
            this.Size5.Text = "Größe";
            this.Size5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Modified5
            // 
            this.Modified5.Text = "Letzte Änderung";
            // 
            // imageListLargeProject
            // 
            this.imageListLargeProject.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListLargeProject.ImageSize = new System.Drawing.Size(32,32);
            this.imageListLargeProject.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // dlgProject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(860,513);
            this.Controls.Add(this.TabControlProject);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(876,551);
            this.Name = "dlgProject";
            this.Text = "dlgProject";
            this.Activated += new System.EventHandler(this.dlgProject_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgProject_FormClosing);
            this.Resize += new System.EventHandler(this.dlgProject_Resize);
            this.TabControlProject.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.gpInfo.ResumeLayout(false);
            this.gpInfo.PerformLayout();
            this.gbInfo.ResumeLayout(false);
            this.gbInfo.PerformLayout();
            this.gbSystem.ResumeLayout(false);
            this.gbSystem.PerformLayout();
            this.tabPage0.ResumeLayout(false);
            this.tabPage0.PerformLayout();
            this.groupBoxDWGInfo.ResumeLayout(false);
            this.groupBoxDWGInfo.PerformLayout();
            this.groupBoxFileType0.ResumeLayout(false);
            this.groupBoxView0.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.GroupBoxFileType1.ResumeLayout(false);
            this.GroupBoxView1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.GroupBoxFileType2.ResumeLayout(false);
            this.GroupBoxView2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.GroupBoxFileType3.ResumeLayout(false);
            this.GroupBoxView3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.GroupBoxFileType4.ResumeLayout(false);
            this.GroupBoxView4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.GroupBoxFileType5.ResumeLayout(false);
            this.GroupBoxView5.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 16x16 images keyed by pattern plus "Info"; used for both tab icons and small list icons.
        /// </summary>
        private System.Windows.Forms.ImageList ImageListProject;
        /// <summary>
        /// Index 0 is the info tab; index I + 1 is data tab I.
        /// </summary>
        private System.Windows.Forms.TabControl TabControlProject;
        /// <summary>
        /// Has no Tag, which the handlers use to tell it apart from data tabs.
        /// </summary>
        private System.Windows.Forms.TabPage tabPageInfo;
        /// <summary>
        /// Data tab with Tag "0", the only one with preview, history and the extra drawing buttons.
        /// </summary>
        private System.Windows.Forms.TabPage tabPage0;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox GroupBoxFileType1;
        /// <summary>
        /// Editable file type box of data tab 1; Enter, closing the drop-down or leaving it applies
        /// the patterns.
        /// </summary>
        private System.Windows.Forms.ComboBox ComboBoxFileType1;
        private System.Windows.Forms.GroupBox GroupBoxView1;
        private System.Windows.Forms.ComboBox ComboBoxView1;
        /// <summary>
        /// File list of data tab 1; it shares all handlers with the other lists.
        /// </summary>
        private System.Windows.Forms.ListView ListViewFiles1;
        /// <summary>
        /// Read-only path box of data tab 1; its text is the folder listed and the target of
        /// copies.
        /// </summary>
        private HPControls.HPTextbox hpTextboxPath1;
        private System.Windows.Forms.Button ButtonXRef1;
        private System.Windows.Forms.Button ButtonOpen1;
        private System.Windows.Forms.Button ButtonNew1;
        private System.Windows.Forms.Button ButtonDirectory1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button ButtonDirectory2;
        private HPControls.HPTextbox hpTextboxPath2;
        private System.Windows.Forms.Button ButtonXRef2;
        private System.Windows.Forms.Button ButtonOpen2;
        private System.Windows.Forms.Button ButtonNew2;
        private System.Windows.Forms.GroupBox GroupBoxFileType2;
        private System.Windows.Forms.ComboBox ComboBoxFileType2;
        private System.Windows.Forms.GroupBox GroupBoxView2;
        private System.Windows.Forms.ComboBox ComboBoxView2;
        private System.Windows.Forms.ListView ListViewFiles2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button ButtonDirectory3;
        private HPControls.HPTextbox hpTextboxPath3;
        private System.Windows.Forms.Button ButtonXRef3;
        private System.Windows.Forms.Button ButtonOpen3;
        private System.Windows.Forms.Button ButtonNew3;
        private System.Windows.Forms.GroupBox GroupBoxFileType3;
        private System.Windows.Forms.ComboBox ComboBoxFileType3;
        private System.Windows.Forms.GroupBox GroupBoxView3;
        private System.Windows.Forms.ComboBox ComboBoxView3;
        private System.Windows.Forms.ListView ListViewFiles3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button ButtonDirectory4;
        private HPControls.HPTextbox hpTextboxPath4;
        private System.Windows.Forms.Button ButtonXRef4;
        private System.Windows.Forms.Button ButtonOpen4;
        private System.Windows.Forms.Button ButtonNew4;
        private System.Windows.Forms.GroupBox GroupBoxFileType4;
        private System.Windows.Forms.ComboBox ComboBoxFileType4;
        private System.Windows.Forms.GroupBox GroupBoxView4;
        private System.Windows.Forms.ComboBox ComboBoxView4;
        private System.Windows.Forms.ListView ListViewFiles4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.Button ButtonDirectory5;
        private HPControls.HPTextbox hpTextboxPath5;
        private System.Windows.Forms.Button ButtonXRef5;
        private System.Windows.Forms.Button ButtonOpen5;
        private System.Windows.Forms.Button ButtonNew5;
        private System.Windows.Forms.GroupBox GroupBoxFileType5;
        private System.Windows.Forms.ComboBox ComboBoxFileType5;
        private System.Windows.Forms.GroupBox GroupBoxView5;
        private System.Windows.Forms.ComboBox ComboBoxView5;
        private System.Windows.Forms.ListView ListViewFiles5;

        private System.Windows.Forms.Button buttonXRef0;
        private System.Windows.Forms.Button buttonOpen0;
        private System.Windows.Forms.Button buttonNew0;
        private System.Windows.Forms.GroupBox groupBoxFileType0;
        private System.Windows.Forms.ComboBox comboBoxFileType0;
        private System.Windows.Forms.GroupBox groupBoxView0;
        private System.Windows.Forms.ComboBox comboBoxView0;
        /// <summary>
        /// Tab-0 file list; a double click opens the selected drawing.
        /// </summary>
        private System.Windows.Forms.ListView listViewFiles0;
        /// <summary>
        /// Shown depending on the CAD product name and, through ChkDataPageButtons, the tab-0
        /// pattern.
        /// </summary>
        private System.Windows.Forms.Button buttonMapAttach;
        /// <summary>
        /// Enabled only with a tab-0 selection; copies the selected file as a new version and opens
        /// it.
        /// </summary>
        private System.Windows.Forms.Button buttonNewVersion;
        private System.Windows.Forms.ColumnHeader Name1;
        private System.Windows.Forms.ColumnHeader Size1;
        private System.Windows.Forms.ColumnHeader Modified1;
        private System.Windows.Forms.ColumnHeader Name2;
        private System.Windows.Forms.ColumnHeader Size2;
        private System.Windows.Forms.ColumnHeader Modified2;
        private System.Windows.Forms.ColumnHeader Name3;
        private System.Windows.Forms.ColumnHeader Size3;
        private System.Windows.Forms.ColumnHeader Modified3;
        private System.Windows.Forms.ColumnHeader Name4;
        private System.Windows.Forms.ColumnHeader Size4;
        private System.Windows.Forms.ColumnHeader Modified4;
        private System.Windows.Forms.ColumnHeader Name5;
        private System.Windows.Forms.ColumnHeader Size5;
        private System.Windows.Forms.ColumnHeader Modified5;
        /// <summary>
        /// 32x32 icons keyed like ImageListProject, used in the large icon view.
        /// </summary>
        private System.Windows.Forms.ImageList imageListLargeProject;
        private System.Windows.Forms.ColumnHeader Name0;
        private System.Windows.Forms.ColumnHeader Size0;
        private System.Windows.Forms.ColumnHeader Modified0;
        private System.Windows.Forms.GroupBox gpInfo;
        private System.Windows.Forms.Button buttonInfoSave;
        private System.Windows.Forms.TextBox sleInfo;
        private System.Windows.Forms.GroupBox gbInfo;
        private HPControls.HPTextbox sleUserChanged;
        private HPControls.HPTextbox sleUserCreate;
        private HPControls.HPTextbox sleTimeChanged;
        private HPControls.HPTextbox sleDateChanged;
        private HPControls.HPTextbox sleTimeCreate;
        private HPControls.HPTextbox sleDateCreate;
        private System.Windows.Forms.Label ftChanged;
        private System.Windows.Forms.Label ftCreated;
        private System.Windows.Forms.GroupBox gbSystem;
        private System.Windows.Forms.Button buttonInfoSaveDirectories;
        private System.Windows.Forms.Button ButtonInfoBaseDirectory;
        private System.Windows.Forms.Button ButtonInfoDrive;
        private System.Windows.Forms.Button ButtonTabInfo5;
        private System.Windows.Forms.Button ButtonTabInfo4;
        private System.Windows.Forms.Button ButtonTabInfo3;
        private System.Windows.Forms.Button ButtonTabInfo2;
        private System.Windows.Forms.Button ButtonTabInfo1;
        private System.Windows.Forms.Button ButtonTabInfo0;
        private HPControls.HPTextbox sleTab5;
        private System.Windows.Forms.Label ftTab5;
        private HPControls.HPTextbox sleTab4;
        private System.Windows.Forms.Label ftTab4;
        private HPControls.HPTextbox sleTab3;
        private System.Windows.Forms.Label ftTab3;
        private HPControls.HPTextbox sleTab2;
        private System.Windows.Forms.Label ftTab2;
        private HPControls.HPTextbox sleTab1;
        private System.Windows.Forms.Label ftTab1;
        private HPControls.HPTextbox sleTab0;
        private System.Windows.Forms.Label ftTab0;
        private HPControls.HPTextbox sleName;
        private System.Windows.Forms.Label ftName;

        /// <summary>
        /// Hidden box holding the tab-0 folder; the watcher starts there and new versions are
        /// written there.
        /// </summary>
        private HPControls.HPTextbox hpTextboxPath0;
        /// <summary>
        /// Shared by all six file lists; its entries act on the selected tab.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem neuToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem öffnenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem neueVersionÖffnenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alsXRefZuordnenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem löschenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem ansichtToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aktualisierenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem detailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem datenImportierenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem großeSymboleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kleineSymboleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listeToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBoxDWGInfo;
        /// <summary>
        /// Shows the selected drawing's preview while the preview option is on.
        /// </summary>
        private HPControls.HPDWGPreview hpdwgPreview;
        private System.Windows.Forms.CheckBox checkBoxPreview;
        /// <summary>
        /// History entries for the selected drawing; each item's Tag holds its INFO text.
        /// </summary>
        private System.Windows.Forms.ListView listViewDWGInfo;
        /// <summary>
        /// Its Tag holds "Changed" or "Unchanged", which decides whether SaveDwgInfo writes.
        /// </summary>
        private HPControls.HPTextbox hpTextboxDWGInfo;
        /// <summary>
        /// Shows the full path of each info tab path box.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
