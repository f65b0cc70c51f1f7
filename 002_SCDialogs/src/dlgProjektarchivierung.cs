/*
 * Builds a project archive. A check-box tree lists the project root, its tab directories,
 * referenced files and object profiles. The checked entries are copied into a fresh temporary
 * folder, which is then zipped to the file the user picked. Callers fill the tree with AddRootNode
 * first, then AddTabNode and the AddFileNode overloads, and set Hatches, Linetypes, SupportPath
 * and optionally UsedProfiles before the user starts the run. The zip handler turns the tree into
 * FileList and the used-profile list, writes ArchivInfo.xml (system, project, files, and
 * per-profile previews, blocks, hatch and linetype files) and collects the files it could not
 * find. The AfterCheck handler keeps parent and child check marks consistent while the user edits
 * the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using SelveDor;
using System.Xml;
using System.IO.Compression;
using System.Management;
using Microsoft.Win32;

namespace SCDialogs
{
    public partial class dlgProjektarchivierung : Form
    {
        #region Constants

        /// <summary>
        /// Name and text of the group node that holds profile entries. GetCompleteFileList compares
        /// a node's parent Text against it, so the group node's Text must be exactly this string,
        /// with no padding.
        /// </summary>
        private const string OjbProfNodeName = "Objektprofile";
        // Trennzeichen der Verzeichnisse ("\\" unter Windows)
        private static readonly string B = Path.DirectorySeparatorChar.ToString();

        #endregion

        #region Member Variables

        /// <summary>
        /// Pairs of { hatch name, full path of the pattern file }. While zipping, names read from
        /// the object table are matched against element 0, ignoring case.
        /// </summary>
        private List<string[]> m_Hatches = new List<string[]>();
        /// <summary>
        /// Profile names to export under ObjectProfiles. The setter replaces the list, and
        /// GetCompleteFileList appends checked profile nodes to whichever list is current without
        /// adding duplicates.
        /// </summary>
        private List<string> m_UsedProfiles = new List<string>();
        /// <summary>
        /// Directories searched in order for block files. The first directory that contains the
        /// file wins.
        /// </summary>
        private List<string> m_SupportPath = new List<string>();
        /// <summary>
        /// Set while the AfterCheck handler changes Checked on other nodes, so that the events
        /// those changes raise return at once instead of recursing.
        /// </summary>
        private bool supressAfterCheckEvents = false;
        /// <summary>
        /// Tag strings of checked tree nodes whose file exists, possibly still carrying a
        /// "#location" suffix. Filled by GetCompleteFileList and consumed by the Files section of
        /// the zip handler.
        /// </summary>
        private List<string> FileList = new List<string>();
        /// <summary>
        /// One { TabName, TabDirectory, FieldName } entry per AddTabNode call, written out
        /// unchanged under ProjectInfo.
        /// </summary>
        private List<string[]> ProjectDirectories = new List<string[]>();
        /// <summary>
        /// Paths that could not be found, kept free of duplicates by the Contains checks at each
        /// Add. The zip handler writes them to MissingFiles and shows them in the closing message.
        /// </summary>
        private List<string> m_MissingFiles = new List<string>();
        /// <summary>
        /// Pairs of { linetype name, full path of the .LIN file }, used like m_Hatches.
        /// </summary>
        private List<string[]> m_Linetypes = new List<string[]>();
        /// <summary>
        /// Cursor saved before the wait cursor is shown, so the zip handler can put it back at its
        /// end.
        /// </summary>
        private Cursor m_MouseCursor;

        #endregion

        #region Properties

        /// <summary>
        /// Write-only property; the list it sets may also grow during a zip run when checked
        /// profile nodes are added.
        /// </summary>
        public List<string> UsedProfiles
        {
            set { m_UsedProfiles = value; }
        }

        #endregion
        public dlgProjektarchivierung()
        {
            InitializeComponent();
            // Zipping needs a target path, so the button stays disabled until
            // buttonArchivdatei_Click accepts a file name.
            buttonZip.Enabled = false;
        }

        public List<string[]> Hatches
        {
            get { return m_Hatches; }
            set { m_Hatches = value; }
        }

        public List<string[]> Linetypes
        {
            get { return m_Linetypes; }
            set { m_Linetypes = value; }
        }

        public List<string> SupportPath
        {
            get { return m_SupportPath; }
            set { m_SupportPath = value; }
        }

        /// <summary>
        /// Creates the project root, which must exist before AddTabNode and ExpandAllNodes run,
        /// because both use Nodes[0].
        /// </summary>
        public void AddRootNode(string NodeName)
        {
            string Blank1 = new string(' ', 10);
            // The Text carries ten trailing blanks but the Name does not, so Find by name still
            // matches and every reader of the root Text trims it first.
            TreeNode ListViewItem = new TreeNode(NodeName + Blank1);
            Font font = new Font(this.treeViewArchive.Font, FontStyle.Bold);
            ListViewItem.NodeFont = font;
            ListViewItem.ForeColor = Color.Blue;
            // The Name is the key that Nodes.Find uses, so AddFileNode can attach files by passing
            // the plain project name.
            ListViewItem.Name = NodeName;
            ListViewItem.Checked = true;
            treeViewArchive.Nodes.Add((TreeNode)ListViewItem);
        }

        /// <summary>
        /// Adds a tab under the root and records it in ProjectDirectories. The Tag holds the
        /// directory, which GetCompleteFileList later sees as a path that is not a file.
        /// </summary>
        public void AddTabNode(string TabName, string TabDirectory, string FieldName)
        {
            string Blank1 = new string(' ', 10);
            TreeNode ListViewItem = new TreeNode(TabName + Blank1);
            Font font = new Font(this.treeViewArchive.Font, FontStyle.Bold);
            ListViewItem.NodeFont = font;
            ListViewItem.Name = TabName;
            ListViewItem.Tag = TabDirectory;
            ListViewItem.Checked = true;
            // Always attaches to the first root node, so AddRootNode must already have been
            // called.
            treeViewArchive.Nodes[0].Nodes.Add((TreeNode)ListViewItem);
            // Recorded at once, regardless of the node's later check state, so every added tab
            // appears under ProjectInfo.
            ProjectDirectories.Add(new string[] { TabName, TabDirectory, FieldName });
        }

        /// <summary>
        /// Adds a file under the first node whose Name equals ParentNodeName, searching all levels.
        /// If no node has that Name, the call does nothing.
        /// </summary>
        public void AddFileNode(string ParentNodeName, string FileNodeName)
        {
            // Find searches by the Name key, not by Text, and a true second argument includes all
            // descendants.
            TreeNode[] Nodes = treeViewArchive.Nodes.Find(ParentNodeName, true);
            if (Nodes.Length > 0)
            {
                string Name = FileNodeName;
                // A "#" splits the path from a location suffix. For example, "C:\P\x.dbf#L1" gives
                // the node Name and Text "C:\P\x.dbf" while the Tag keeps the full string.
                if (Name.Contains("#"))
                {
                    Name = Name.Substring(0, Name.IndexOf("#"));
                }
                TreeNode ListViewItem = new TreeNode(Name);
                ListViewItem.Name = Name;
                // The Tag keeps the suffix because the zip handler reads the location part from
                // it.
                ListViewItem.Tag = FileNodeName;
                ListViewItem.Checked = true;
                Nodes[0].Nodes.Add((TreeNode)ListViewItem);
            }
        }

        /// <summary>
        /// Adds either a plain file under the parent or, when Objektprofil is true, a profile entry
        /// placed under a shared "Objektprofile" group. That group is created under the parent on
        /// first use.
        /// </summary>
        public void AddFileNode(string ParentNodeName, string FileNodeName, bool Objektprofil, string ProfileFileName)
        {
            TreeNode[] Nodes = treeViewArchive.Nodes.Find(ParentNodeName, true);
            if (Nodes.Length > 0)
            {
                // The Find with false checks only direct children, so each parent gets at most one
                // group node.
                if ((Objektprofil == true) && (Nodes[0].Nodes.Find(OjbProfNodeName, false).Length == 0))
                {
                    TreeNode ListViewItem = new TreeNode(OjbProfNodeName);
                    ListViewItem.Name = OjbProfNodeName;
                    ListViewItem.Checked = true;
                    Nodes[0].Nodes.Add((TreeNode)ListViewItem);
                }
                TreeNode ListViewItem2 = new TreeNode(FileNodeName);
                ListViewItem2.Name = FileNodeName;
                ListViewItem2.Checked = true;
                if (Objektprofil == true)
                {
                    ListViewItem2.Tag = ProfileFileName;
                    // The profile node's Text is the profile name, which GetCompleteFileList adds
                    // to the used-profile list. Its Tag is the profile file path, which goes into
                    // FileList when it exists.
                    Nodes[0].Nodes[OjbProfNodeName].Nodes.Add((TreeNode)ListViewItem2);
                }
                else
                {
                    ListViewItem2.Tag = FileNodeName;
                    Nodes[0].Nodes.Add((TreeNode)ListViewItem2);
                }
            }
        }

        /// <summary>
        /// Expands the whole tree below the root; the root must exist.
        /// </summary>
        public void ExpandAllNodes()
        {
            treeViewArchive.Nodes[0].ExpandAll();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A user click changes one node. The handler then copies that state down to every
        /// descendant and recomputes each ancestor.
        /// </summary>
        private void treeViewArchive_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting Checked in UpdateChildren or UpdateParent raises AfterCheck again, and this
            // guard stops those nested events.
            if (supressAfterCheckEvents) return;

            supressAfterCheckEvents = true;

            // suppress repeated events

            UpdateChildren(e.Node);

            UpdateParent(e.Node);

            supressAfterCheckEvents = false;
        }

        /// <summary>
        /// Recurses depth first and gives every descendant the same state as node. Unchecking a
        /// tab, for example, unchecks all its files and any profile group below it.
        /// </summary>
        private void UpdateChildren(TreeNode node)
        {
            // for checked and unchecked events...
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = node.Checked;
                UpdateChildren(child);
            }
        }

        /// <summary>
        /// Walks up to the root. Each ancestor ends up checked when at least one direct child is
        /// checked, and unchecked otherwise.
        /// </summary>
        private void UpdateParent(TreeNode n)
        {
            // for checked and unchecked events...
            for (TreeNode parent = n.Parent; parent != null; parent = parent.Parent)
            {
                // Only check parent node if one or more child are checked
                parent.Checked = false;
                foreach (TreeNode child in parent.Nodes)
                {
                    // Stops at the first checked child. If all children are unchecked, the parent
                    // keeps the false set just before the loop.
                    parent.Checked = parent.Checked || child.Checked;
                    if (parent.Checked == true) break;
                }
            }
        }

        /// <summary>
        /// Picks the target zip path and enables the zip button only after the dialog returns OK
        /// with a non-empty name.
        /// </summary>
        private void buttonArchivdatei_Click(object sender, EventArgs e)
        {
            // The suggested name is the trimmed project name plus "_archiv.zip". For the project
            // "Halle 3" this gives "Halle 3_archiv.zip".
            saveFileDialog.FileName = treeViewArchive.Nodes[0].Text.Trim() + "_archiv.zip";
            if (saveFileDialog.ShowDialog() == DialogResult.OK && saveFileDialog.FileName.Length > 0)
            {
                textBoxArchivdatei.Text = saveFileDialog.FileName;
                buttonZip.Enabled = true;
            }
        }

        /// <summary>
        /// Runs the whole archive job on the UI thread. DoEvents calls let the status label repaint
        /// between stages.
        /// </summary>
        private void buttonZip_Click(object sender, EventArgs e)
        {
            TreeNode RootNode = treeViewArchive.Nodes[0];
            // Must run first, because FileList and the used-profile list it fills drive the Files
            // and ObjectProfiles sections below.
            GetCompleteFileList(RootNode);

            // A folder name of the form SCArchivyyyyMMddHHmmss under the user's temp path, ending
            // in the separator, so later file names can be appended directly.
            string TMPDirectory = Path.GetTempPath() + "SCArchiv" + DateTime.Today.Year.ToString() +
                                    DateTime.Today.Month.ToString().PadLeft(2, '0') + DateTime.Today.Day.ToString().PadLeft(2, '0') +
                                    DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') +
                                    DateTime.Now.Second.ToString().PadLeft(2, '0') + B;
            Directory.CreateDirectory(TMPDirectory);
            // If the folder could not be created, the handler skips the whole job and only
            // restores the cursor.
            if (Directory.Exists(TMPDirectory))
            {
                // The wait cursor covers file copying and zipping. The cursor is restored at the
                // end of the handler.
                m_MouseCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // Zuerst die xml-Datei für den Archivinhalt erstellen
                using (XmlWriter writer = XmlWriter.Create(TMPDirectory + "ArchivInfo.xml"))
                {
                    writer.WriteStartDocument();
                    // The project name becomes the root element name, encoded as an XML name
                    // (a blank becomes "_x0020_").
                    writer.WriteStartElement(XmlConvert.EncodeLocalName(treeViewArchive.Nodes[0].Text.Trim()));    // Projektname

                    // Archivinfos
                    writer.WriteStartElement("Systeminfo");
                    writer.WriteElementString("User", Environment.UserName);
                    writer.WriteElementString("Machine", Environment.MachineName);
                    writer.WriteElementString("Product", "SelraTix 18");
                    writer.WriteElementString("Serial", "");
                    // Fills Version from SCStandard.SCStd.GetVersion through GetSCVersion.
                    writer.WriteElementString("Version", this.GetSCVersion());
                    writer.WriteElementString("Copyright", "braraVia IT-Systeme GmbH");
                    // Betriebssystem
                    writer.WriteStartElement("OperatingSystem");
                    // A Windows name resolved through GetWinVersion from a platform and version
                    // key.
                    writer.WriteElementString("Name", this.GetWinVersion());
                    writer.WriteElementString("Bits", Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit");
                    writer.WriteEndElement();
                    // Written with a dd/MM/yyyy pattern; the "/" in the pattern is replaced by the
                    // current culture's date separator.
                    writer.WriteElementString("ArchiveDate", DateTime.Now.ToString("dd/MM/yyyy"));
                    writer.WriteElementString("ArchiveTime", DateTime.Now.ToString("hh:mm:ss"));
                    writer.WriteEndElement();

                    // Projektinfos
                    writer.WriteStartElement("ProjectInfo");
                    writer.WriteElementString("Name", treeViewArchive.Nodes[0].Text.Trim());
                    labelInfo.Text = "Ich sichere die Projektinformationen...";
                    // One ProjectDirectories element per registered tab, in the order the tabs
                    // were added.
                    foreach (string[] strProjDir in ProjectDirectories)
                    {
                        writer.WriteStartElement("ProjectDirectories");
                        writer.WriteElementString("TabName", strProjDir[0]);
                        writer.WriteElementString("TabDirectory", strProjDir[1]);
                        writer.WriteElementString("DBFieldName", strProjDir[2]);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    // Dateiinfos
                    writer.WriteStartElement("Files");
                    labelInfo.Text = "Ich kopiere die im Projekt referenzierten Dateien...";
                    System.Windows.Forms.Application.DoEvents();
                    // Every file is copied flat into the temp folder by its bare file name, and
                    // its original folder is kept in PathName so it can be told where the file
                    // came from.
                    foreach (string strFile in FileList)
                    {
                        string archiveFile = strFile;
                        string sourceFile = strFile;
                        string strPathname = "";
                        string location = "";
                        // Splits at the last "#". For "C:\P\x.dbf#L1", Location becomes "L1" and
                        // the path part becomes "C:\P\x.dbf".
                        if (archiveFile.Contains("#"))  // XRef Datei
                        {
                            location = archiveFile.Substring(strFile.LastIndexOf("#") + 1);
                            archiveFile = archiveFile.Substring(0, strFile.LastIndexOf("#"));
                            sourceFile = archiveFile.Substring(0, strFile.LastIndexOf("#"));
                        }
                        // Reduces archiveFile to the bare file name and keeps the folder, with its
                        // trailing separator, in strPathname.
                        if (archiveFile.Contains(B))
                        {
                            archiveFile = archiveFile.Substring(strFile.LastIndexOf(B) + 1);
                            strPathname = strFile.Substring(0, strFile.LastIndexOf(B) + 1);
                        }
                        // The check against m_MissingFiles keeps each path in the list only once.
                        if (!(System.IO.File.Exists(sourceFile)) && !(m_MissingFiles.Contains(sourceFile)))
                        {
                            m_MissingFiles.Add(sourceFile);
                        }
                        // When a file with the same bare name is already in the temp folder, the
                        // entry is skipped entirely, so no second File element or copy is made.
                        if (!System.IO.File.Exists(TMPDirectory + archiveFile))
                        {
                            writer.WriteStartElement("File");
                            writer.WriteElementString("FileName", archiveFile);
                            writer.WriteElementString("PathName", strPathname);
                            writer.WriteElementString("FullFileName", sourceFile);
                            // Location is written only for entries that carried a "#" suffix.
                            if (location.Length > 0)
                            {
                                writer.WriteElementString("Location", location);
                            }
                            System.IO.File.Copy(sourceFile, TMPDirectory + archiveFile);

                            // A .DBF table is followed by its .FPT memo file from the same folder,
                            // when that file exists and has not already been copied under that
                            // name.
                            if (archiveFile.ToUpper().EndsWith(".DBF"))
                            {
                                // für die XRef-Datei die Memofile (.FPT) kopieren
                                string fptPath = sourceFile.ToUpper().Replace(".DBF", ".FPT");
                                string dbfPath = TMPDirectory + archiveFile.ToUpper().Replace(".DBF", ".FPT");
                                if ((System.IO.File.Exists(fptPath)) && (!(System.IO.File.Exists(dbfPath))))
                                {
                                    System.IO.File.Copy(fptPath, dbfPath);
                                }
                            }
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();

                    // Datenbank-Info
                    using (SelveDor.JALVOVO Objektprofile = new SelveDor.JALVOVO(Path.Combine(SCStandard.SCStd.GetDBKDir(), "SCObjects.db"), "PROFILE"))
                    using (SelveDor.JALVOVO Objekte = new SelveDor.JALVOVO(Path.Combine(SCStandard.SCStd.GetDBKDir(), "SCObjects.db"), "OBJEKTE"))
                    {
                        // Two table readers over SCObjects.db feed this section: PROFILE gives one
                        // row per profile, and OBJEKTE gives the entries that share a profile's
                        // UNIQUEID.
                        writer.WriteStartElement("ObjectProfiles");    // mehrere Profile möglich
                        // aus den Profilen, die in dem Archiv verwendet werden, die benötigten Dateien ermitteln
                        foreach (string strProfile in m_UsedProfiles)
                        {
                            // Single quotes in the profile name are doubled before it goes into
                            // the filter text. Only the first matching row is used, and profiles
                            // with no row are skipped silently.
                            using (DataTable rows = Objektprofile.GetDataTable("*", "PNAME='" + strProfile.Replace("'", "''") + "'"))
                            {
                                if (rows.Rows.Count > 0)
                                {
                                    DataRow row = rows.Rows[0];
                                    labelInfo.Text = "Ich sichere das Objektprofil " + (string)row["PNAME"] + "...";

                                    writer.WriteStartElement("Profile");
                                    // Name des Profils
                                    writer.WriteElementString("Name", (string)row["PNAME"]);
                                    // Die Einträge über die eindeutige ID suchen
                                    string profileID = (string)row["UNIQUEID"];
                                    writer.WriteElementString("ID", profileID);
                                    // Every query on OBJEKTE for this profile reuses this filter,
                                    // so the exported rows, previews, blocks, hatches and
                                    // linetypes all come from the same set.
                                    string profileFilter = "UNIQUEID='" + profileID.Replace("'", "''") + "'";
                                    // die Einträge des Profils in der OBJEKTE-Tabelle mit exportieren
                                    using (DataTable rows2 = Objekte.GetDataTable("*", profileFilter))
                                    {
                                        // The profile's object rows are saved as "<profile>.XML"
                                        // in the temp folder, so they end up in the zip next to
                                        // ArchivInfo.xml.
                                        rows2.WriteXml(Path.Combine(TMPDirectory, strProfile + ".XML"));
                                    }
                                    // Beschreibung
                                    writer.WriteElementString("Description", (string)row["INFO"]);
                                    // Vorschaubilder dieser Datenbank
                                    string fs_DirPreview = Path.Combine(SCStandard.SCStd.GetDataDir(), "GFK", "PREVIEWS", profileID);
                                    // Only the preview column is requested here; its values are
                                    // base names that get ".DWG" appended.
                                    string[] Felder = { "preview" };
                                    using (DataTable rows2 = Objekte.GetDataTable(Felder, profileFilter))
                                    {
                                        writer.WriteStartElement("PreviewFiles");
                                        labelInfo.Text = "Ich sichere die im Objektprofil " + (string)row["PNAME"] + " verwendeten Vorschaubilder...";
                                        System.Windows.Forms.Application.DoEvents();
                                        foreach (DataRow row2 in rows2.Rows)
                                        {
                                            // Null and empty preview values are ignored. Other
                                            // names are looked up in GFK\PREVIEWS\<profile ID>
                                            // under the data directory.
                                            if (!(row2["PREVIEW"] is DBNull))
                                            {
                                                string previewfile = (string)row2["PREVIEW"];
                                                if (previewfile.Length > 0)
                                                {
                                                    previewfile += ".DWG";
                                                    if (File.Exists(Path.Combine(fs_DirPreview, previewfile)))
                                                    {
                                                        if (!System.IO.File.Exists(Path.Combine(TMPDirectory, previewfile)))
                                                        {
                                                            writer.WriteStartElement("PreviewFile");
                                                            writer.WriteElementString("PreviewFileName", previewfile);
                                                            System.IO.File.Copy(Path.Combine(fs_DirPreview, previewfile), Path.Combine(TMPDirectory, previewfile));
                                                            writer.WriteEndElement();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A preview that is not found there is logged as
                                                        // missing with its full expected path.
                                                        if (!m_MissingFiles.Contains(Path.Combine(fs_DirPreview, previewfile)))
                                                        {
                                                            m_MissingFiles.Add(Path.Combine(fs_DirPreview, previewfile));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        writer.WriteEndElement();
                                    }
                                    // Blockdateien dieser Datenbank kopieren (Zeichendatei)
                                    Felder = SCStandard.SCStd.GetUserSettingAsString("FELDER", "BLOECKE").Split(new char[] { ',' });
                                    writer.WriteStartElement("Blocks");
                                    labelInfo.Text = "Ich sichere die im Objektprofil " + (string)row["PNAME"] + " verwendeten Blöcke...";
                                    // Used below to turn a block folder into a path relative to
                                    // the GFK data folder.
                                    string replacePath = Path.Combine(SCStandard.SCStd.GetDataDir(), "GFK");
                                    System.Windows.Forms.Application.DoEvents();
                                    // The block columns come from the comma-separated user setting
                                    // FELDER/BLOECKE. Each non-empty cell names one block, and
                                    // ".DWG" is appended to it.
                                    using (DataTable rows2 = Objekte.GetDataTable(Felder, profileFilter))
                                    {
                                        foreach (DataRow row2 in rows2.Rows)
                                        {
                                            string blockpath = "";
                                            // blockpath is reset for each row but reassigned for
                                            // every non-empty column, so the lookup is done per
                                            // cell.
                                            foreach (string strFeld in Felder)
                                            {
                                                string blockname = (string)row2[strFeld];
                                                if (blockname.Length > 0)
                                                {
                                                    blockname += ".DWG";
                                                    // Returns "" when no support directory has the file.
                                                    // Path.Combine then yields the bare name, and that
                                                    // bare name is what gets logged as missing.
                                                    blockpath = GetSupportPathForFile(blockname);
                                                    if (File.Exists(Path.Combine(blockpath, blockname)))
                                                    {
                                                        if (!System.IO.File.Exists(Path.Combine(TMPDirectory, blockname)))
                                                        {
                                                            writer.WriteStartElement("Block");
                                                            writer.WriteElementString("BlockFileName", blockname);
                                                            writer.WriteElementString("BlockPath", blockpath);
                                                            System.IO.File.Copy(Path.Combine(blockpath, blockname), Path.Combine(TMPDirectory, blockname));
                                                            // Removes the data\GFK prefix, ignoring case. For
                                                            // blockpath "C:\D\GFK\Blocks" and data dir "C:\D",
                                                            // BlockSubPath becomes "\BLOCKS". Paths outside that
                                                            // folder keep their original case.
                                                            if (blockpath.ToUpper().Contains(replacePath.ToUpper()))
                                                            {
                                                                blockpath = blockpath.ToUpper().Replace(replacePath.ToUpper(), "");
                                                            }
                                                            writer.WriteElementString("BlockSubPath", blockpath);
                                                            writer.WriteEndElement();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (!m_MissingFiles.Contains(Path.Combine(blockpath, blockname)))
                                                        {
                                                            m_MissingFiles.Add(Path.Combine(blockpath, blockname));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    writer.WriteEndElement();
                                    // Schraffurdateien dieser Datenbank kopieren (PAT-Datei)
                                    Felder = SCStandard.SCStd.GetUserSettingAsString("FELDER", "SCHRAFFURMUSTER").Split(new char[] { ',' });
                                    writer.WriteStartElement("Hatches");
                                    labelInfo.Text = "Ich sichere die im Objektprofil " + (string)row["PNAME"] + " verwendeten Schraffurmuster...";
                                    System.Windows.Forms.Application.DoEvents();
                                    using (DataTable rows2 = Objekte.GetDataTable(Felder, profileFilter))
                                    {
                                        foreach (DataRow row2 in rows2.Rows)
                                        {
                                            foreach (string strFeld in Felder)
                                            {
                                                string HatchName = (string)row2[strFeld];
                                                if (HatchName.Length > 0)
                                                {
                                                    // Keeps the part before the first comma, so "ANSI31,_O"
                                                    // and "ANSI31,O" both become "ANSI31".
                                                    if (HatchName.Contains(","))
                                                    {
                                                        HatchName = HatchName.Substring(0, HatchName.IndexOf(","));  // Inselerkennung abschneiden
                                                    }
                                                    // Looks the pattern name up in Hatches, ignoring
                                                    // case. Names that are not in the list are skipped
                                                    // without being logged.
                                                    string[] HatchInfo = Hatches.Find(Info => Info[0].ToUpper() == HatchName.ToUpper());
                                                    // Patterns whose file path contains ACAD.PAT or
                                                    // ACADISO.PAT are neither copied nor listed.
                                                    if ((HatchInfo != null) && (!HatchInfo[1].ToUpper().Contains("ACAD.PAT")) && (!HatchInfo[1].ToUpper().Contains("ACADISO.PAT")))
                                                    {
                                                        string FileName = HatchInfo[1];
                                                        // Only the bare file name is used in the temp
                                                        // folder, so patterns from same-named files in
                                                        // different folders share one copy.
                                                        if (FileName.Contains(B))
                                                        {
                                                            FileName = FileName.Substring(FileName.LastIndexOf(B) + 1);
                                                        }
                                                        if (File.Exists(HatchInfo[1]))
                                                        {
                                                            // Because the Hatch element is written only when the
                                                            // file is first copied, later pattern names from the
                                                            // same .PAT file add no element.
                                                            if (!System.IO.File.Exists(TMPDirectory + FileName))
                                                            {
                                                                System.IO.File.Copy(HatchInfo[1], Path.Combine(TMPDirectory, FileName));
                                                                writer.WriteStartElement("Hatch");
                                                                writer.WriteElementString("HatchName", HatchInfo[0]);
                                                                writer.WriteElementString("HatchFileName", FileName);
                                                                writer.WriteEndElement();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (!m_MissingFiles.Contains(HatchInfo[1]))
                                                            {
                                                                m_MissingFiles.Add(HatchInfo[1]);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    writer.WriteEndElement();
                                    // Linientypen dieser Datenbank kopieren (LIN-Datei)
                                    Felder = SCStandard.SCStd.GetUserSettingAsString("FELDER", "LINIENTYPEN").Split(new char[] { ',' });
                                    writer.WriteStartElement("Linetypes");
                                    labelInfo.Text = "Ich sichere die im Objektprofil PROFILNAME verwendeten Linientypen...";
                                    System.Windows.Forms.Application.DoEvents();
                                    using (DataTable rows2 = Objekte.GetDataTable(Felder, profileFilter))
                                    {
                                        foreach (DataRow row2 in rows2.Rows)
                                        {
                                            foreach (string strFeld in Felder)
                                            {
                                                string LineTypeName = (string)row2[strFeld];
                                                if (LineTypeName.Length > 0)
                                                {
                                                    // Same scheme as the hatches: a case-insensitive
                                                    // lookup in Linetypes, with ACAD.LIN and ACADISO.LIN
                                                    // excluded.
                                                    string[] LineTypeInfo = Linetypes.Find(Info => Info[0].ToUpper() == LineTypeName.ToUpper());
                                                    // Linetype names not found in Linetypes, or resolved
                                                    // to one of those two files, are skipped without a
                                                    // missing-file entry.
                                                    if ((LineTypeInfo != null) && (!LineTypeInfo[1].ToUpper().Contains("ACAD.LIN")) && (!LineTypeInfo[1].ToUpper().Contains("ACADISO.LIN")))
                                                    {
                                                        string FileName = LineTypeInfo[1];
                                                        if (FileName.Contains(B))
                                                        {
                                                            FileName = FileName.Substring(FileName.LastIndexOf(B) + 1);
                                                        }
                                                        if (File.Exists(LineTypeInfo[1]))
                                                        {
                                                            if (!System.IO.File.Exists(Path.Combine(TMPDirectory, FileName)))
                                                            {
                                                                System.IO.File.Copy(LineTypeInfo[1], Path.Combine(TMPDirectory, FileName));
                                                                writer.WriteStartElement("Linetype");
                                                                writer.WriteElementString("LinetypeName", LineTypeInfo[0]);
                                                                writer.WriteElementString("LinetypeFileName", FileName);
                                                                writer.WriteEndElement();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (!m_MissingFiles.Contains(LineTypeInfo[1]))
                                                            {
                                                                m_MissingFiles.Add(LineTypeInfo[1]);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();   // von Profile
                                }
                            }
                        }
                    }
                    // Closes ObjectProfiles. The database readers have been disposed by this
                    // point, and MissingFiles now holds everything that any stage failed to find.
                    writer.WriteEndElement();
                    // nicht gefundene(fehlende) Dateien protokollieren
                    if (m_MissingFiles.Count > 0)
                    {
                        // This element is written only when at least one file is missing, and it
                        // lists each missing path once.
                        writer.WriteStartElement("MissingFiles");
                        foreach (string strMissingFile in m_MissingFiles)
                        {
                            writer.WriteElementString("MissingFileName", strMissingFile);
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();   // von Projektname
                    writer.WriteEndDocument();
                    writer.Dispose();
                    labelInfo.Text = "";

                    // das ZIP-Archiv erstellen. Wenn eine Datei schon existiert wird sie überschrieben.
                    if (System.IO.File.Exists(textBoxArchivdatei.Text))
                    {
                        // Deleting an existing archive first lets CreateFromDirectory write a new
                        // file, since it does not overwrite.
                        System.IO.File.Delete(textBoxArchivdatei.Text);
                    }
                    if (!(System.IO.File.Exists(textBoxArchivdatei.Text)))
                    {
                        // The count covers everything in the temp folder, including ArchivInfo.xml
                        // and the profile XML exports, not just project files.
                        int FileCount = new DirectoryInfo(TMPDirectory).GetFiles().Length;
                        labelInfo.Text = "Ich erzeuge die Archivdatei aus " + FileCount.ToString() + " Dateien....";
                        System.Windows.Forms.Application.DoEvents();
                        // Zips the temp folder's contents into entries at the root of the archive,
                        // without the folder name itself.
                        System.IO.Compression.ZipFile.CreateFromDirectory(TMPDirectory, textBoxArchivdatei.Text);
                        labelInfo.Text = "";
                        // The temp folder is removed only after the zip exists. A failed delete is
                        // logged instead of stopping the success message.
                        if (System.IO.File.Exists(textBoxArchivdatei.Text))
                        {
                            // TMP-Files löschen
                            try
                            {
                                Directory.Delete(TMPDirectory, true);
                            }
                            catch (Exception ex)
                            {
                                SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Löschen des TMP-Verzeichnisse nach Projektarchivierung");
                            }
                            string meldung = "Ich habe das Projekt '" + treeViewArchive.Nodes[0].Text.Trim() + "' in der Datei " + textBoxArchivdatei.Text + " archiviert!";
                            MessageBoxButtons MessageButtons;

                            if (m_MissingFiles.Count > 0)
                            {
                                // The total adds missing to archived. For example, 12 files in the
                                // temp folder and 3 missing gives "3 von 15".
                                meldung = meldung + Environment.NewLine + Environment.NewLine +
                                          m_MissingFiles.Count.ToString() + " von " + (FileCount + m_MissingFiles.Count).ToString() + " Dateien konnte ich nicht archivieren.";
                                meldung = meldung + Environment.NewLine + "Soll ich die Liste der fehlenden Dateien anzeigen?";
                                MessageButtons = MessageBoxButtons.YesNo;
                            }
                            else
                                MessageButtons = MessageBoxButtons.OK;

                            DialogResult result = MessageBox.Show(meldung, this.Text, MessageButtons, MessageBoxIcon.Information);
                            // Yes is only offered when files are missing, so this branch opens the
                            // missing-file list dialog in just that case.
                            if (result == DialogResult.Yes)
                            {
                                dlgMissingFileList _dlgMissingFileList = new dlgMissingFileList();
                                _dlgMissingFileList.FillList(m_MissingFiles);
                                _dlgMissingFileList.ShowDialog();
                            }
                        }
                    }
                }
            }
            this.Cursor = m_MouseCursor;
        }

        /// <summary>
        /// Recursively visits every descendant of ParentNode and handles only checked nodes that
        /// have a Tag. The root itself has no Tag, but its descendants are still visited.
        /// </summary>
        private void GetCompleteFileList(TreeNode ParentNode)
        {
            foreach (TreeNode Node in ParentNode.Nodes)
            {
                string Pathname = (string)Node.Tag;
                if (Pathname != null)
                {
                    if (Node.Checked == true)
                    {
                        // The existence test uses the path before the first "#". The list keeps
                        // the full Tag, so the location survives for the Files section.
                        if (Pathname.Contains("#"))
                        {
                            Pathname = Pathname.Substring(0, Pathname.IndexOf("#"));
                        }
                        if (System.IO.File.Exists(Pathname))
                        {
                            // A checked node whose file exists is added on every call. Entries
                            // already in the temp folder are then skipped in the Files loop.
                            FileList.Add((string)Node.Tag);
                            // A node counts as a profile when its parent is the "Objektprofile"
                            // group. The node's Text, which is the profile name, is then recorded
                            // once.
                            if (Node.Parent.Text == OjbProfNodeName)
                            {
                                if (!m_UsedProfiles.Contains(Node.Text))
                                {
                                    m_UsedProfiles.Add(Node.Text);
                                }
                            }
                        }
                        else
                        {
                            // Not logged as missing: empty paths, tab directories that end in the
                            // separator, paths already listed, and profile entries. A profile is
                            // still exported from the database when it is listed in UsedProfiles.
                            if ((Pathname.Length > 0) && (!Pathname.EndsWith(B)) && (!(m_MissingFiles.Contains(Pathname))) && (Node.Parent.Text != OjbProfNodeName))
                            {
                                m_MissingFiles.Add(Pathname);
                            }
                        }
                    }
                }
                // Recurses whatever the node's own state, so checked children under unchecked
                // nodes are still collected.
                GetCompleteFileList(Node);
            }
        }

        /// <summary>
        /// Returns the first SupportPath directory that contains FileName, in list order, or ""
        /// when none does.
        /// </summary>
        private string GetSupportPathForFile(string FileName)
        {
            string strResult = "";
            foreach (string strDir in SupportPath)
            {
                if (File.Exists(Path.Combine(strDir, FileName)))
                {
                    strResult = strDir;
                    break;
                }
            }
            return strResult;
        }

        /// <summary>
        /// Gathers files matching an extension from every support directory. A bare extension such
        /// as "pat" becomes the pattern "*.pat", while a value that already contains a dot is used
        /// as given.
        /// </summary>
        private List<string> GetFileListFromSupportPath(string Extension)
        {
            List<string> filenames = new List<string>();
            if (!Extension.Contains('.'))
            {
                Extension = "*." + Extension;
            }
            foreach (string strDir in SupportPath)
            {
                string[] fileList = Directory.GetFiles(strDir, Extension);
                filenames.AddRange(fileList);
            }
            return filenames;
        }

        /// <summary>
        /// Returns SCStandard.SCStd.GetVersion unchanged.
        /// </summary>
        private string GetSCVersion()
        {
            string scVersion = SCStandard.SCStd.GetVersion();
            return scVersion;
        }

        /// <summary>
        /// Maps the OS to a display name through a numeric key made of platform, major and minor
        /// version, read from SCSys.db with a built-in table as fallback.
        /// </summary>
        private string GetWinVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            int p = (int)os.Platform;
            int maj_ver = os.Version.Major;
            int min_ver = os.Version.Minor;
            string SPName = os.ServicePack;

            // Filled from the WINDOWS table, with VERSIONID as the key and VERSIONNAME as the
            // value.
            Dictionary<int, string> values = new Dictionary<int,string>();
            using (JALVOVO MSWindows = new JALVOVO(System.IO.Path.Combine(SCStandard.SCStd.GetDBKDir(), "SCSys.db"), "WINDOWS"))
            {
                try
                {
                    using (DataTable rows = MSWindows.GetDataTable("*"))
                    {
                        foreach (DataRow row in rows.Rows)
                        {                       
                            // Dictionary.Add throws on a repeated VERSIONID, just as a bad
                            // conversion does, and the catch below handles both.
                            values.Add(Convert.ToInt32(row["VERSIONID"].ToString()), (string)row["VERSIONNAME"]);
                        }
                    }
                }
                catch
                {
                    // After any failure the partial table is dropped, so the built-in table
                    // replaces it completely rather than being mixed in.
                    values.Clear();
                }
            }
            // The built-in table is also used when the database table reads fine but has no rows.
            if (values.Count == 0)
            {
                values = new Dictionary<int, string>
                {
                    {0,  "Windows 3.1"},
                    {140,"Windows 95"},
                    {1410, "Windows 98"},
                    {1490, "Windows ME"},
                    {2351, "Windows NT 3.51"},
                    {240, "Windows 4.0"},  // Windows NT 4.0
                    {250, "Windows 2000"},
                    {251, "Windows XP"},
                    {252, "Windows Server 2003"},
                    {260, "Windows Vista/Server 2008"},
                    {261, "Windows 7"},
                    {262, "Windows 8"},
                    {263, "Windows 8.1"},
                    {2100, "Windows 10"},
                    {-1, "Unknown"}
                };
            }

            // The three numbers are joined as text before parsing. For platform Win32NT (2), major
            // 6, minor 1, "261" becomes 261, and 2, 10, 0 becomes 2100.
            int key = int.Parse(string.Format("{0}{1}{2}", p, maj_ver, min_ver));
            string retVal;
            // The service pack string is appended after a blank, so an empty service pack leaves a
            // trailing space.
            if (values.TryGetValue(key, out retVal)) return string.Format("{0} {1}", retVal, SPName);

            // Keys not in the table fall back to the entry stored under -1.
            return values[-1];
        }

    }
}
