/*
 * Manages copying, inserting, deleting, exporting, drawing and moving objects of the current
 * profile in the object management dialog. Copy only stores the source profile id, key and preview
 * name in m_CopyInfo. Insert proposes a key with GetNewValidCode, lets the user confirm it through
 * GetNewCode, copies the row and its preview file, then rebuilds the binding source and tree.
 * ChkButtons and ChkContextMenu derive enabled states from m_CopyInfo and the FLAECHE column of
 * m_CurrentRow. Several handlers write straight to the OBJEKTE table through SelveDor.JALVOVO with
 * concatenated SQL and then rebuild the in-memory data and tree.
 */
using ExtensionMethods;
using DRAMEVEL;
using SCStandard;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows.Forms;
using static ExtensionMethods.HPExtensions;

namespace SCDialogs
{
    public partial class dlgObjectManagment : Form
    {
        #region codeverwaltung

        /// <summary>
        /// Doubles single quotes so a value can sit inside a single-quoted SQL literal built by
        /// concatenation, e.g. ab'c becomes ab''c; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Repeats the input dialog until the user cancels, declines to retry, or enters a
        /// non-empty key that the existence check for the current profile does not find. The caller
        /// treats an empty result as abort.
        /// </summary>
        private string GetNewCode(string NewCode)
        {
            using (dlgInput dlg = new dlgInput("Neues Objekt", "Bitte geben Sie einen neuen Schlüssel ein", "0123456789"))
            {
                while (true)
                {
                    // On the first pass this shows the proposed key; on a retry it shows what the
                    // user last typed.
                    dlg.Input = NewCode;
                    dlg.ShowDialog();
                    if (dlg.DialogResult != System.Windows.Forms.DialogResult.OK)
                    {
                        // Cancelling clears the key, so buttonInsert_Click does nothing.
                        NewCode = "";
                        break;
                    }

                    NewCode = dlg.Input.Trim();
                    if (NewCode == string.Empty)
                    {
                        if (MessageBox.Show("Bitte geben Sie einen neuen Schlüssel ein!\nWollen Sie die Eingabe wiederholen?", "Neues Objekt", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        { 
                            continue; 
                        }
                        else
                        { 
                            break; 
                        }
                    }
                    else if (SCStd.ObjectExists(m_CurUniqueID, NewCode))
                    {
                        // The existence check is given the current profile id together with the
                        // key.
                        if (MessageBox.Show("Ein Objekt mit dem Schlüssel " + NewCode + " ist bereits vorhanden!\nWollen Sie die Eingabe wiederholen?", "Neues Objekt", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        { 
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return NewCode;
        }

        /// <summary>
        /// Nothing is copied here: the source is remembered as profile id, key and preview name,
        /// and Insert copies it later, possibly into a profile selected in between, since Insert
        /// reads the target from m_CurUniqueID.
        /// </summary>
        private void buttonCopy_Click(object sender, EventArgs e)
        {
            m_CopyInfo[0] = m_CurUniqueID;
            m_CopyInfo[1] = (string)m_CurrentRow["CODE_NR"];
            m_CopyInfo[2] = (string)m_CurrentRow["PREVIEW"];
            buttonInsert.Enabled = true;
        }

        private void buttonInsert_Click(object sender, EventArgs e)
        {
            // The proposal starts from the selected row's key, not the copied source's key, so the
            // new object is numbered next to the current selection.
            string newCode = GetNewValidCode((string)m_CurrentRow["CODE_NR"]);
            newCode = GetNewCode(newCode);

            if (newCode.Length > 0)
            {
                // The key columns are stripped from the field list because the insert supplies
                // them explicitly while all other columns are copied from the source row.
                var fields = SelveDor.JALVOVO.GetFieldList(SCStd.GetDBKDir() + "scobjects.db", "OBJEKTE", true);
                // Each pattern includes a comma. For example, X,ID,UNIQUEID,CODE_NR,PARENT_ID,Y
                // becomes X,UNIQUEID,… after the first Replace, and X,Y after the last.
                fields = fields.Replace(",ID,", ",").
                        Replace("UNIQUEID,", "").
                        Replace("CODE_NR,", "").
                        Replace("PARENT_ID,", "");


                using (SelveDor.JALVOVO db = new SelveDor.JALVOVO(SCStd.GetDBKDir() + "scobjects.db", "OBJEKTE"))
                {

                    // Copies the source row into a new row of the current profile with the new key
                    // and the current row's parent, keeping all remaining fields.
                    string s = string.Format("insert into OBJEKTE (UNIQUEID,CODE_NR,PARENT_ID," + fields +
                                             ") select '{0}','{1}','{2}'," + fields + " from OBJEKTE where UNIQUEID='" + SqlText(m_CopyInfo[0]) + "' AND CODE_NR='" + SqlText(m_CopyInfo[1]) + "'",
                                             SqlText(m_CurUniqueID), SqlText(newCode), SqlText((string)m_CurrentRow["PARENT_ID"]));
                    db.Execute(s);

                    //Preview umkopieren
                    string previewFile = Path.Combine(m_PreviewBaseDir, m_CopyInfo[0], m_CopyInfo[2] + ".DWG");
                    // The preview is looked up in the source profile's folder under the stored
                    // preview name; without that file the row is still inserted and keeps the
                    // source's PREVIEW value.
                    if (File.Exists(previewFile))
                    {
                        string newPreviewFileName = SCStd.CreatePreviewFileName(newCode);
                        string newPreviewFile = Path.Combine(m_PreviewBaseDir, m_CurUniqueID, newPreviewFileName+ ".DWG");
                        // File.Copy without the overwrite flag throws if a file with the new
                        // preview name already exists in the target profile's folder.
                        File.Copy(previewFile, newPreviewFile);
                        // PREVIEW is rewritten only when the copied file is present, so the row
                        // never names a preview file that was not created.
                        if (File.Exists(newPreviewFile))
                        {
                            string ss = "update OBJEKTE set PREVIEW='" + SqlText(newPreviewFileName) + "' where UNIQUEID='" + SqlText(m_CurUniqueID) + "' and CODE_NR='"+ SqlText(newCode)+"'";
                            db.Execute(ss);
                        }
                    }
                    InitDBObjekte();
                }
                // The binding source and tree are rebuilt so that the inserted row appears, and it
                // is then selected by its new key.
                m_dbObjekte.GetChanges();
                InitBindingSource();
                BuildTreeViewItems();
                SelectObjectinTree(newCode);
                UpdateSignothek("");
                // Clearing m_CopyInfo makes ChkButtons disable Insert, so each Copy allows one
                // Insert.
                m_CopyInfo[0] = string.Empty;
                m_CopyInfo[1] = string.Empty;
                m_CopyInfo[2] = string.Empty;
                this.ChkButtons();
            }
        }

        /// <summary>
        /// Items are key/value pairs keyed by profile id; the match ignores case, and with no match
        /// the selection stays as it was.
        /// </summary>
        public void SelectObjectProfile(string UniqueID)
        {
            int idx = 0;
            foreach (KeyValuePair<string, string> i in comboBoxProfiles.Items)
            {
                if (i.Key.ToUpper() == UniqueID.ToUpper())
                {
                    comboBoxProfiles.SelectedIndex = idx;
                    return;
                }

                idx += 1;
            }
        }

        /// <summary>
        /// The first node whose string Tag equals the key is selected. The ROOT node expands
        /// itself; any other node expands its parent so that it shows among its siblings, which
        /// requires it to have a parent.
        /// </summary>
        public void SelectObjectinTree(string Code)
        {
            var node = treeViewObjects.Descendants().Where(x => x.Tag is string && (string)x.Tag == Code).FirstOrDefault();
            if (node != null)
            {
                node.EnsureVisible();
                treeViewObjects.SelectedNode = node;
                if ((string)treeViewObjects.SelectedNode.Tag == "ROOT")
                {
                    treeViewObjects.SelectedNode.Expand();
                }
                else
                {
                    treeViewObjects.SelectedNode.Parent.Expand();
                }
            }
        }

        /// <summary>
        /// Derives the next free key from the trailing digits. 0124 ends in a non-zero digit, so it
        /// uses STEP001 with a minimum of 1 and gives 0125. 0120 uses STEP010, which defaults to 1.
        /// 0100 uses STEP100, which defaults to 100 and gives 0200. The key must be numeric and fit
        /// in a long.
        /// </summary>
        private string GetNewValidCode(string CodeNr)
        {
            long newNumber = 0;
            // The key must be purely numeric and fit in a long, otherwise Convert throws.
            long Number = Convert.ToInt64(CodeNr);

            using (SelveDor.JALVOVO db = new SelveDor.JALVOVO(SCStd.GetDBKDir() + "SCOBJECTS.DB", "OBJEKTE"))
            {
                int n = 0;
                if (System.Convert.ToInt32(CodeNr.Substring(CodeNr.Length - 1, 1)) > 0)
                {
                    // Math.Max keeps the step at least 1; a zero step would never leave the while
                    // loop below.
                    n = Math.Max(SCStd.GetUserSettingAsInt("OBJEKTVERWALTUNG", "STEP001"),1);
                }
                else if (System.Convert.ToInt32(CodeNr.Substring(CodeNr.Length - 2, 2)) > 9)
                {
                    n = SCStd.GetUserSettingAsInt("OBJEKTVERWALTUNG", "STEP010");
                    // A missing or zero STEP010 setting falls back to a step of 1.
                    if (n == 0) { n = 1; }
                }
                else
                {
                    n = SCStd.GetUserSettingAsInt("OBJEKTVERWALTUNG", "STEP100");
                    // A missing or zero STEP100 setting falls back to a step of 100.
                    if (n == 0) { n = 100; }
                }

                newNumber = Number + n;
                // Candidates are padded to the original width, e.g. 120 becomes 0120 for a
                // four-digit key. Exists is given only the CODE_NR column and value, and the step
                // is added until no row matches.
                while (db.Exists("CODE_NR", newNumber.ToString().PadLeft(CodeNr.Length, '0')))
                {
                    newNumber += n;
                }
            }

            return newNumber.ToString().PadLeft(CodeNr.Length, '0');
        }

        /// <summary>
        /// A row counts as a feature when FLAECHE is non-null and positive; only then are Copy,
        /// Duplicate and Draw enabled. Save is always disabled here. Delete needs a selected node
        /// whose trimmed, upper-cased text differs from the selected profile entry's value, and the
        /// cast requires a selected profile.
        /// </summary>
        private void ChkButtons()
        {
            bool IsFeature = false;
            if (m_CurrentRow != null)
            {
                if (m_CurrentRow["FLAECHE"] != DBNull.Value)
                {
                    IsFeature = System.Convert.ToInt32(m_CurrentRow["FLAECHE"]) > 0;
                } 
            }
            buttonSave.Enabled = false;
            buttonInsert.Enabled = m_CopyInfo[0] != string.Empty;
            buttonCopy.Enabled = IsFeature;
            buttonDuplicate.Enabled = IsFeature;
            buttonDraw.Enabled = IsFeature;
            buttonDelete.Enabled = (treeViewObjects.SelectedNode != null && treeViewObjects.SelectedNode.Text.ToUpper().Trim() != ((KeyValuePair<string, string>)comboBoxProfiles.SelectedItem).Value.ToUpper());
            // The context menu is derived from the same state, so both are refreshed together.
            ChkContextMenu();
        }

        /// <summary>
        /// Menu items are found by name. Group deletion is enabled only for nodes with ImageIndex
        /// 0, which CreateCSVFile labels as groups.
        /// </summary>
        private void ChkContextMenu()
        {
            bool IsFeature = false;
            if (m_CurrentRow != null)
            {
                if (m_CurrentRow["FLAECHE"] != DBNull.Value)
                {
                    IsFeature = System.Convert.ToInt32(m_CurrentRow["FLAECHE"]) > 0;
                }
            }

            contextMenuStriptreeviewObjects.Items["einfügenToolStripMenuItem"].Enabled = m_CopyInfo[0] != string.Empty;
            contextMenuStriptreeviewObjects.Items["kopierenToolStripMenuItem"].Enabled = IsFeature;
            contextMenuStriptreeviewObjects.Items["duplizierenToolStripMenuItem"].Enabled = IsFeature;
            contextMenuStriptreeviewObjects.Items["zeichnenToolStripMenuItem"].Enabled = IsFeature;
            contextMenuStriptreeviewObjects.Items["topologieinformationEntfernenToolStripMenuItem"].Enabled = IsFeature;
            contextMenuStriptreeviewObjects.Items["gruppeLöschenToolStripMenuItem"].Enabled = treeViewObjects.SelectedNode != null && treeViewObjects.SelectedNode.ImageIndex == 0;
            buttonDelete.Enabled = (treeViewObjects.SelectedNode != null && treeViewObjects.SelectedNode.Text.ToUpper().Trim() != ((KeyValuePair<string, string>)comboBoxProfiles.SelectedItem).Value.ToUpper());
        }

        /// <summary>
        /// Deletes the selected group and all of its descendants in the current profile. The
        /// parent's tag is read before the tree is rebuilt, because the old TreeNode objects are
        /// replaced and the parent can only be found again by its key. This requires the selected
        /// node to have a parent.
        /// </summary>
        private void gruppeLöschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_CurrentRow != null)
            {
                string code = (string)m_CurrentRow["CODE_NR"];
                string beschreibung = (string)m_CurrentRow["TYPUS"];
                List<TreeNode> children = new List<TreeNode>();
                string selected = (string)treeViewObjects.SelectedNode.Parent.Tag;

                AddChildren(children, treeViewObjects.SelectedNode);


                // The count shown excludes the group itself, which is added to the list only after
                // confirmation.
                if (MessageBox.Show("Soll ich Sie die Gruppe" + Environment.NewLine + code + " - " + beschreibung + Environment.NewLine + "und alle " + children.Count.ToString() + " zugeordneten Objekte wirklich löschen?" + Environment.NewLine + "Das Löschen kann nicht rückgängig gemacht werden und hat unter Umständen Auswirkungen auf bestehende Zeichnungen!", "Objektgruppe löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    children.Add(treeViewObjects.SelectedNode);
                    string Codes = string.Empty;
                    foreach (TreeNode i in children)
                    {
                        Codes = Codes + "'" + SqlText((string)i.Tag) + "',";
                    }
                    // Removes the trailing comma. The list always holds at least the group's own
                    // key.
                    Codes = Codes.Substring(0, Codes.Length - 1);

                    using (SelveDor.JALVOVO db = new SelveDor.JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects"), "OBJEKTE"))
                    {
                        if (db != null)
                        {
                            string SQL = "delete from objekte where UNIQUEID='" + SqlText(m_CurUniqueID) + "' and CODE_NR in (" + Codes + ")";
                            db.Execute(SQL);
                        }
                    }

                    // Rebuilding discards the old nodes, so the parent is selected again by its
                    // key and expanded to show its remaining children.
                    InitData();
                    SelectObjectinTree(selected);
                    treeViewObjects.SelectedNode.Expand();
                }
            }
        }

        /// <summary>
        /// Same refresh sequence as after an insert: pending changes, binding source, then tree.
        /// </summary>
        public void InitData()
        {
            m_dbObjekte.GetChanges();
            InitBindingSource();
            BuildTreeViewItems();
        }

        /// <summary>
        /// Collects the subtree depth-first, each child before its own descendants. A node with
        /// children A (holding A1) and B yields A, A1, B; the node itself is not added.
        /// </summary>
        public void AddChildren(List<TreeNode> Nodes, TreeNode Node)
        {
            foreach (TreeNode i in Node.Nodes)
            {
                Nodes.Add(i);
                AddChildren(Nodes, i);
            }
        }
        /// <summary>
        /// Opens the report non-modally with the profile's display text and id.
        /// </summary>
        private void druckenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dlgObjectManagementList pv = new dlgObjectManagementList();
            pv.InitReport(comboBoxProfiles.Text, m_CurUniqueID);
            pv.Show();
        }
        #endregion codeverwaltung
        /// <summary>
        /// The exported file is in SYLK format (.slk). Excel is started by ProgID through
        /// late-bound COM, made visible, opens the file, and autofits the columns of the first
        /// sheet.
        /// </summary>
        private void nachExcelExportierenToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (SCStd.IsExcelInstalled())
            {
                string fileNameCSV = string.Empty;
                fileNameCSV = CreateCSVFile();

                if (fileNameCSV.Length > 0 && File.Exists(fileNameCSV))
                {
                    Type objClassType;
                    objClassType = Type.GetTypeFromProgID("Excel.Application");
                    dynamic objApplication = Activator.CreateInstance(objClassType);

                    objApplication.Visible = true;
                    objApplication.Workbooks.Open(fileNameCSV);
                    objApplication.Worksheets[1].Columns.AutoFit();
                }
            }


        }

        /// <summary>
        /// Writes a SYLK file to the temp folder, named with a timestamp down to seconds. Row 1
        /// holds a title. Each node below the first root node then takes one row, in AddChildren
        /// order starting at row 2, with key, name and type in columns 1 to 3. Each C record gives
        /// row Y, column X and value K, and E ends the file.
        /// </summary>
        private string CreateCSVFile()
        {
            List<TreeNode> children = new List<TreeNode>();
            AddChildren(children, treeViewObjects.Nodes[0]);

            string fileName = Path.GetTempPath() +"scobjectlist"+ DateTime.Now.ToString("yyyy") + DateTime.Now.ToString("MM") + DateTime.Now.ToString("dd") + DateTime.Now.ToString("HH") + DateTime.Now.ToString("mm") + DateTime.Now.ToString("ss") + ".slk";
            FileStream fs = new FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);

            // The writer uses the system default encoding rather than UTF-8.
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
            sw.WriteLine("ID;P;F");
            sw.WriteLine("C;Y1;X1;K\"Objektliste für " + comboBoxProfiles.Text + "\"");
            int idx = 2;
            foreach (TreeNode i in children)
            {
                string code = (string)i.Tag;
                // The name is the node text with the key removed, e.g. text "0120 Wald" with tag
                // 0120 gives Wald.
                string name = i.Text.Replace(code, "").Trim();
                sw.WriteLine("C;Y" + idx.ToString() + ";X1;K\"" + (string)i.Tag + "\"");
                string typ = "";
                // Types follow the tree's icon index; any other index leaves the type cell empty.
                switch (i.ImageIndex)
                {
                    case 0:
                        typ = "Gruppe";
                        break;
                    case 1:
                        typ = "Fläche";
                        break;
                    case 2:
                        typ = "Linie";
                        break;
                    case 3:
                        typ = "Punkt";
                        break;
                    default:
                        typ = "";
                        break;
                }
                // Semicolons in the name are replaced because SYLK separates record fields with
                // semicolons.
                sw.WriteLine("C;Y" + idx.ToString() + ";X2;K\"" + name.Replace(";", ",") + "\"");
                sw.WriteLine("C;Y" + idx.ToString() + ";X3;K\"" + typ + "\"");
                idx += 1;
            }


            sw.WriteLine("E");
            // Closing the writer also closes the underlying FileStream and flushes the data before
            // the file is handed to another program.
            sw.Close();
            return fileName;
        }
        /// <summary>
        /// Writes the same SYLK file and starts soffice.exe with it. The executable is found
        /// through the service manager's CLSID and its LocalServer32 entry, falling back to the
        /// WOW6432Node view.
        /// </summary>
        private void nachOpenOfficeExportierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileNameCSV = string.Empty;

            fileNameCSV = CreateCSVFile();

            if (fileNameCSV.Length > 0 && File.Exists(fileNameCSV))
            {
                using (Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("com.sun.Star.Servicemanager\\CLSID", false))
                {
                    if (registryKey != null)
                    {
                        string str = (string)registryKey.GetValue("");
                        Microsoft.Win32.RegistryKey registryKey1 = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\" + str + "\\LocalServer32", false);
                        if (registryKey1 == null)
                        {
                            registryKey1 = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("WOW6432Node\\CLSID\\" + str + "\\LocalServer32", false);
                        }
                        if (registryKey1 != null)
                        {
                            string str1 = (string)registryKey1.GetValue("");
                            string str2 = "soffice.exe";
                            // Cuts the registered command line right after soffice.exe, dropping
                            // any arguments that follow, e.g. "…\soffice.exe -nodefault" becomes
                            // "…\soffice.exe".
                            str1 = str1.Substring(0, str1.IndexOf(str2) + str2.Length);
                            if (str1 != null)
                            {
                                Process.Start(str1, fileNameCSV);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets FLAECHE to 0 in the table and in the current row, so ChkButtons no longer treats
        /// the row as a feature, and gives the node icon 0. UpdateMain runs even when no row is
        /// current.
        /// </summary>
        private void topologieinformationEntfernenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_CurrentRow != null)
            {
                string code = (string)m_CurrentRow["CODE_NR"];
                using (SelveDor.JALVOVO db = new SelveDor.JALVOVO(SCStd.GetDBKDir() + "SCOBJECTS.DB", "OBJEKTE"))
                {
                    string SQL = "update OBJEKTE set FLAECHE=0 where CODE_NR='" + SqlText(code) + "' and UNIQUEID='" + SqlText(m_CurUniqueID) + "'";
                    db.Execute(SQL);
                    m_CurrentRow["FLAECHE"] = 0;

                    TreeNode x = treeViewObjects.SelectedNode;
                    if (x != null)
                    {
                        x.ImageIndex = 0;
                        x.SelectedImageIndex = 0;
                    }
                }
            }
            UpdateMain();
        }

        /// <summary>
        /// Builds a quoted, comma-separated key list from the selected node and, if the user
        /// agrees, all its descendants, then exports it from the current profile. Any exception is
        /// written to the error log instead of propagating.
        /// </summary>
        private void objekteExportierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string s = string.Empty;
                string Selection = "'" + (string)treeViewObjects.SelectedNode.Tag + "',";
                s = (string)treeViewObjects.SelectedNode.Tag + ".FEDX";
                List<TreeNode> fl = treeViewObjects.SelectedNode.Descendants();
                if (fl.Count > 0)
                {
                    if (MessageBox.Show("Soll ich auch die untergeordneten Objekte (" + fl.Count.ToString() + ") exportieren?", "Objekte exportieren", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        foreach (TreeNode i in fl)
                        {
                            Selection = Selection + "'" + (string)i.Tag + "',";
                        }
                    }
                }

                // Removes the trailing comma, so the list is never empty because the selected
                // node's key is always included.
                Selection = Selection.Substring(0, Selection.Length - 1);

                SaveFileDialog dlg = new SaveFileDialog();
                dlg.InitialDirectory = SCStd.GetUserSettingAsString("FILEOPEN", "EXPORTOBJECTS");
                dlg.FileName = s;
                dlg.Filter = "Objektexportdatei|*.FEDX";
                dlg.RestoreDirectory = true;
                // The dialog's own overwrite prompt is off because the extension may be appended
                // afterwards; the check below runs on the final name.
                dlg.OverwritePrompt = false;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string fileName = dlg.FileName.ToUpper();
                    // The name is upper-cased first, so a name typed as abc becomes ABC.FEDX.
                    if (!fileName.EndsWith(".FEDX")) { fileName = fileName + ".FEDX"; }
                    SCStd.SetUserSetting("FILEOPEN", "EXPORTOBJECTS", Path.GetDirectoryName(fileName));
                    if (!File.Exists(fileName) || MessageBox.Show("Die Datei " + fileName + " ist bereits vorhanden!" + Environment.NewLine + "Soll ich die Datei überschreiben?", "Objektexport", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        SCStd.ExportProfile(m_CurUniqueID, fileName, true, Selection);
                    }
                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler beim Exportieren von Objekten");
            }
        }

        /// <summary>
        /// Sends a drawing command for the current row. When OBJBEF is 1, the command is "(BEFEHL
        /// "key") ". Otherwise it is the CADCOMMAND_ user setting for the FLAECHE value followed by
        /// the key. An empty command sends nothing. Errors are logged together with the row's key.
        /// </summary>
        private void buttonDraw_Click(object sender, EventArgs e)
        {
            try
            {
                DRAMEVELApplication DRAMEVEL = new DRAMEVELApplication();
                if ((DRAMEVEL != null) && (m_CurrentRow != null))
                {
                    string s = string.Empty;
                    DRAMEVEL.SetVisibility(true);

                    string code = (string)m_CurrentRow["CODE_NR"];
                    bool IsCommand = false;

                    // DBNull or an empty value becomes 0, so Convert.ToInt32 always gets a number.
                    string objbef = System.DBNull.Value.Equals(m_CurrentRow["OBJBEF"]) ? "" : m_CurrentRow["OBJBEF"].ToString();
                    if (objbef.Length == 0) { objbef = "0"; }

                    if (System.Convert.ToInt32(objbef) == 1)
                    {
                        s = "(" + (string)m_CurrentRow["BEFEHL"] + " \"" + code + "\") ";
                        IsCommand = true;
                    }
                    else
                    {
                        s = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "CADCOMMAND_" + m_CurrentRow["FLAECHE"].ToString());
                    }
                    // E.g. setting CMD and key 0120 give "CMD 0120 ".
                    if (!IsCommand && s.Length > 0) { s = s + " " + code + " "; }

                    if (s.Length > 0) 
                    {
                        // Inside the CAD session only this form moves back; otherwise the parent
                        // windows are also moved back and the MDI parent is minimised so the
                        // drawing shows.
                        if (RunsInCAD)
                        {
                            this.SendToBack();
                        }
                        else
                        {
                            this.Parent.SendToBack();
                            MdiParent.SendToBack();
                            MdiParent.WindowState = FormWindowState.Minimized;
                        }
                        DRAMEVEL.SendCommand(s);
                    }
                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler beim Zeichnen des Objektes " + (string)m_CurrentRow["CODE_NR"]);
            }
        }

        /// <summary>
        /// The binding source is closed while the modal dialog runs and reopened afterwards, so the
        /// changes made in the dialog are loaded.
        /// </summary>
        private void buttonXPlan_Click(object sender, EventArgs e)
        {
            CloseBindingSource();
            dlgObjectManagement_XPlanAttachV5 dlg = new dlgObjectManagement_XPlanAttachV5(m_CurUniqueID);
            dlg.ShowDialog(this);
            InitBindingSource();
        }

        /// <summary>
        /// Moves the dragged object under the drop target. The mouse position is in screen
        /// coordinates and is converted to the tree's client coordinates. Dropping onto ROOT stores
        /// parent 0000000000. If no row is current, the binding source's current row is used.
        /// </summary>
        private void treeViewObjects_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode targetNode = this.treeViewObjects.GetNodeAt(this.treeViewObjects.PointToClient(new Point(e.X, e.Y)));
            TreeNode sourceNode = e.Data.GetData(typeof(TreeNode)) as TreeNode;


            if (sourceNode != null && targetNode != null)
            {
                //Move TreeNodes
                string parentNodeId = (string)targetNode.Tag;
                if (parentNodeId == "ROOT") { parentNodeId = "0000000000"; }

                if (m_CurrentRow == null)
                {
                    if (objectsBindingSource.Current != null) { m_CurrentRow = ((DataRowView)objectsBindingSource.Current).Row; }
                }

                string newParentNodeId = string.Empty;
                string targetPosNodeId = string.Empty;
                // The Tag comparison here compares object references. This case covers dropping a
                // node onto its own child: the child is afterwards moved up to the target's
                // grandparent, or to the root, so it is not left below the moved node.
                if (targetNode.Parent != null && sourceNode.Tag == targetNode.Parent.Tag)
                {
                    targetPosNodeId = targetNode.Tag.ToString();
                    if (targetNode.Parent.Parent != null)
                    {
                        newParentNodeId = targetNode.Parent.Parent.Tag.ToString();
                    }
                    else
                    {
                        newParentNodeId = "0000000000";
                    }
                }

                // The parent change is saved before the tree nodes are moved.
                if (parentNodeId.Length > 0 && m_CurrentRow != null)
                {
                    m_CurrentRow["PARENT_ID"] = parentNodeId;
                    buttonSave_Click(null, null);
                }

                // The clone is inserted before the first child whose name, right-padded with zeros
                // to 10 digits, is larger. With children 0100 and 0300, 0200 goes to index 1.
                // Names must be numeric.
                TreeNode newNode = (TreeNode)sourceNode.Clone();
                int idx = 0;
                foreach (TreeNode i in targetNode.Nodes)
                {
                    if (System.Convert.ToInt64(i.Name.PadRight(10, '0')) > System.Convert.ToInt64(newNode.Name.PadRight(10, '0')))
                    {
                        break;
                    }
                    idx += 1;
                }

                targetNode.Nodes.Insert(idx, newNode);
                treeViewObjects.SelectedNode = newNode;
                targetNode.Expand();
                // The original is removed only after the clone is in place, and this requires it
                // to have a parent.
                TreeNode oldParent = sourceNode.Parent;
                oldParent.Nodes.Remove(sourceNode);

                if (newParentNodeId.Length > 0)
                {
                    // Moves the binding source to the former child's row before its PARENT_ID is
                    // rewritten, saved and refreshed.
                    int x = objectsBindingSource.Find("CODE_NR", targetPosNodeId);
                    objectsBindingSource.Position = x;
                    m_CurrentRow["PARENT_ID"] = newParentNodeId;
                    buttonSave_Click(null, null);
                    aktualisierenToolStripMenuItem_Click(null, null);
                }
            }
        }
    }
}
