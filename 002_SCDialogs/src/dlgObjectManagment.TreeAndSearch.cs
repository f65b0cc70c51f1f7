/*
 * Drives the object-management form's tree navigation, search, editing and tab status display over
 * rows of the OBJEKTE table held in objectsBindingSource. Selecting a tree node runs
 * treeViewObjects_AfterSelect. That happens on a click, on the previous/next buttons, on either
 * search, or when code sets SelectedNode. The handler offers to save pending edits, moves the
 * binding source to the row whose CODE_NR equals the node's Tag and caches it in m_CurrentRow. It
 * then refreshes the preview, tab markers, buttons and main fields. Nodes are found by Name and
 * matched to rows by Tag, so both hold the code number, and code and Typus edits rewrite them in
 * place. IsUpdating and m_IsNewRecord suppress save-button and tab updates while fields are filled
 * from code, and tab pages are set up lazily on first display.
 */
using SelveDor;
using SCStandard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SCDialogs
{
    public partial class dlgObjectManagment : Form
    {
        /// <summary>
        /// Runs for every selection change, including those made from code by the navigation
        /// buttons, the searches, buttonNew_Click and buttonDelete_Click.
        /// </summary>
        private void treeViewObjects_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The save prompt appears only when edits are pending and neither the new node nor
            // OldSelectedNode is the ROOT node.
            if (buttonSave.Enabled && ((string)treeViewObjects.SelectedNode.Tag != "ROOT") && OldSelectedNode != null && ((string)OldSelectedNode.Tag != "ROOT"))
            {
                if (MessageBox.Show("Soll ich die geänderten Daten speichern?", "Änderungen übernehmen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    m_OldImageIndex = 0;
                    buttonSave_Click(null, null);
                }
                else
                {
                    // On No, OldSelectedNode's icon is reset to m_OldImageIndex when that is above
                    // 0 and differs from the cached row's FLAECHE, and then the
                    // aktualisierenToolStripMenuItem_Click handler runs.
                    if (m_OldImageIndex > 0 && m_OldImageIndex != Convert.ToInt32(m_CurrentRow["FLAECHE"]) && OldSelectedNode != null)
                    {
                        OldSelectedNode.ImageIndex = m_OldImageIndex;
                        OldSelectedNode.SelectedImageIndex = m_OldImageIndex;
                    }
                    aktualisierenToolStripMenuItem_Click(null, null);
                }
            }
            // IsUpdating stays true until the end of this method so that EnableButtonSave ignores
            // the field changes caused by loading the row.
            IsUpdating = true;
            // Find returns -1 for the ROOT node or for any Tag with no matching CODE_NR.
            int index = objectsBindingSource.Find("CODE_NR", treeViewObjects.SelectedNode.Tag);
            string PreviewFile = string.Empty;
            bool IsBlock = false;
            // The save button's state is captured before Position moves and restored right after,
            // so whatever the position change triggers cannot alter it.
            bool IsButtonEnabled = buttonSave.Enabled;
            objectsBindingSource.Position = index;
            buttonSave.Enabled = IsButtonEnabled;
            // With no matching row, PreviewFile stays empty. ShowPreview then resolves only a
            // folder path, File.Exists is false for a folder, and the preview is hidden.
            if (index == -1)
            {
                m_CurrentRow = null;
            }
            else
            {
                // When no row is cached yet, the Skip handler is called directly to load
                // m_CurrentRow from the binding source's current item.
                if (m_CurrentRow == null)
                {
                    objectsBindingSource_Skip(null, null);
                }
                DataRowView row = (DataRowView)objectsBindingSource.Current;
                // FLAECHE 3, 6 and 9 show the block named in SYMB: SYMB "ABC" gives "ABC.DWG",
                // searched via the support path. Values 7 and 8 use the fixed files LT.DWG and
                // PT.DWG, and every other value uses the PREVIEW column.
                if (Convert.ToInt32(row["FLAECHE"]) == 3 || Convert.ToInt32(row["FLAECHE"]) == 6 || Convert.ToInt32(row["FLAECHE"]) == 9)
                {
                    PreviewFile = (string)row["SYMB"] + ".DWG";
                    IsBlock = true;
                }
                else if (Convert.ToInt32(row["FLAECHE"]) == 7)
                {
                    PreviewFile = "LT.DWG";
                }
                else if (Convert.ToInt32(row["FLAECHE"]) == 8)
                {
                    PreviewFile = "PT.DWG";
                }
                else
                {
                    PreviewFile = (string)row["PREVIEW"] + ".DWG";
                }
                toolTip1.SetToolTip(hpTextboxTypus, (string)row["TYPUS"]);
            }
            ChkRedGreen();
            ShowPreview(PreviewFile, IsBlock);
            ChkButtons();
            UpdateMain();
            // The command textbox is editable only while the command checkbox is ticked.
            hpTextboxCommand.Enabled = checkBoxCommand.Checked;
            IsUpdating = false;
        }

        /// <summary>
        /// Fills the main fields from m_CurrentRow and shows or hides them by FLAECHE. It sets
        /// IsUpdating itself, so IsUpdating is false on return even when called from inside
        /// treeViewObjects_AfterSelect.
        /// </summary>
        private void UpdateMain()
        {
            IsUpdating = true;
            if (m_CurrentRow != null)
            {
                // OBJBEF ticks the box only when it holds the string "1"; any other value unticks
                // it.
                checkBoxCommand.Checked = (string)m_CurrentRow["OBJBEF"] == "1";
                // An empty RECHTSSTAND counts as 0, and Math.Max turns negative values into 0;
                // both clear the combo selection. A value such as 2 selects the item whose Value
                // converts to 2, and with several matches the last one wins.
                string s = m_CurrentRow["RECHTSSTAND"].ToString();
                if (s == "")
                {
                    s = "0";
                }
                Int32 Rechtsstand = Math.Max(0, Convert.ToInt32(s));
                if (Rechtsstand > 0)
                {
                    foreach (HPComboboxItem h in comboBoxRechtsstand.Items)
                    {
                        if (Convert.ToInt32(h.Value.ToString()) == Rechtsstand)
                        {
                            comboBoxRechtsstand.SelectedItem = h;
                        }
                    }
                }
                else
                {
                    comboBoxRechtsstand.SelectedIndex = -1;
                }
            }
            int FLAECHE = -1;
            if (m_CurrentRow != null)
            {
                // With no row, FLAECHE stays -1.
                FLAECHE = Convert.ToInt16(m_CurrentRow["FLAECHE"].ToString());
            }
            // Object fields are shown only for a non-ROOT node with a row whose FLAECHE is above
            // 0. The Ebene and Rechtsstand controls additionally need FLAECHE 1 to 3.
            bool IsObjectSelected = treeViewObjects.SelectedNode != null && m_CurrentRow != null && treeViewObjects.SelectedNode.Tag.ToString() != "ROOT" && FLAECHE > 0;
            bool IsAreaLineOrPoint = IsObjectSelected && FLAECHE < 4;
            labelEbene.Visible = IsAreaLineOrPoint;
            hpTextboxEbene.Visible = IsAreaLineOrPoint;
            labelRechtsstand.Visible = IsAreaLineOrPoint;
            comboBoxRechtsstand.Visible = IsAreaLineOrPoint;
            checkBoxCommand.Visible = IsObjectSelected;
            hpTextboxCommand.Visible = IsObjectSelected;
            IsUpdating = false;
        }

        /// <summary>
        /// Moves to the previous sibling. When there is none, it selects each parent in turn and
        /// takes that parent's previous sibling, and at ROOT it lands on ROOT's first child. Each
        /// intermediate parent selection also runs treeViewObjects_AfterSelect.
        /// </summary>
        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            TreeNode node = treeViewObjects.SelectedNode.PrevNode;
            while (node == null)
            {
                treeViewObjects.SelectedNode = treeViewObjects.SelectedNode.Parent;
                if ((string)treeViewObjects.SelectedNode.Tag == "ROOT")
                {
                    node = treeViewObjects.SelectedNode.Nodes[0];
                }
                else
                {
                    node = treeViewObjects.SelectedNode.PrevNode;
                }
            }

            if (node != null)
            {
                treeViewObjects.SelectedNode = node;
                treeViewObjects.SelectedNode.EnsureVisible();
            }
            // Focus goes back to the tree so that keyboard input continues there after the button
            // click.
            treeViewObjects.Focus();

        }

        /// <summary>
        /// Steps through the tree depth-first. It enters the first child when the node has
        /// children; otherwise it takes the next sibling, or climbs through the parents to the
        /// first one that has a next sibling. Reaching ROOT wraps around to ROOT's first child.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            TreeNode node = null;
            // GetNodeCount(true) counts all descendants, but any non-zero result means at least
            // one direct child exists, so Nodes[0] is valid.
            if (treeViewObjects.SelectedNode.GetNodeCount(true) > 0)
            {
                node = treeViewObjects.SelectedNode.Nodes[0];
            }
            else
            {
                node = treeViewObjects.SelectedNode.NextNode;
                while (node == null)
                {
                    treeViewObjects.SelectedNode = treeViewObjects.SelectedNode.Parent;
                    if ((string)treeViewObjects.SelectedNode.Tag == "ROOT")
                    {
                        node = treeViewObjects.SelectedNode.Nodes[0];
                    }
                    else
                    {
                        node = treeViewObjects.SelectedNode.NextNode;
                    }
                }
            }
            if (node != null)
            {
                treeViewObjects.SelectedNode = node;
                treeViewObjects.SelectedNode.EnsureVisible();
            }
            treeViewObjects.Focus();
        }

        /// <summary>
        /// Resolves the preview drawing's full path by its kind and shows it in hpdwgPreview,
        /// hiding the control when no file exists at that path.
        /// </summary>
        private void ShowPreview(string PreviewFile, bool IsBlock)
        {
            string f = string.Empty;
            if (IsBlock)
            {
                // Block files are located through SCStd.GetSupportPathForFile, which is given the
                // file name itself.
                f = Path.Combine(SCStd.GetSupportPathForFile(PreviewFile), PreviewFile);
            }
            else
            {
                if (PreviewFile == "LT.DWG" || PreviewFile == "PT.DWG")
                {
                    // LT.DWG and PT.DWG come from the GFK folder under SCStd.GetDataDir(). Other
                    // previews live in a folder named after m_CurUniqueID under m_PreviewBaseDir.
                    f = Path.Combine(SCStd.GetDataDir(), "GFK", PreviewFile);
                }
                else
                {
                    f = Path.Combine(m_PreviewBaseDir, m_CurUniqueID, PreviewFile);
                }
            }
            if (File.Exists(f))
            {
                hpdwgPreview.Show();
                hpdwgPreview.ShowBitmap(f);
            }
            else
            {
                hpdwgPreview.Hide();
            }
        }

        /// <summary>
        /// Splits the semicolon-separated support path into m_SupportPath; "a;b" gives two entries.
        /// </summary>
        void InitSupportPath()
        {
            string sp = SCStd.GetSupportPath();
            m_SupportPath = sp.Split(';');
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. Null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string Value)
        {
            return (Value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Lists every object of the current UNIQUEID as "CODE_NR TYPUS", lets the user pick one in
        /// dlgSearch and selects its node.
        /// </summary>
        private void buttonSearchCode_Click(object sender, EventArgs e)
        {
            JALVOVO jalvovo = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects"), "OBJEKTE");
            // The UNIQUEID value is escaped because it is spliced into the filter text.
            DataTable dtObjs = jalvovo.GetDataTable("CODE_NR, TYPUS", "UNIQUEID='" + EscapeSql(m_CurUniqueID) + "'", "CODE_NR");
            List<string> SearchList = new List<string>();
            foreach (DataRow row in dtObjs.Rows)
            {
                SearchList.Add((string)row["CODE_NR"] + " " + (string)row["TYPUS"]);
            }
            dtObjs = null;
            jalvovo = null;
            dlgSearch dlg = new dlgSearch("Suche SelraTix-Objekt", "Bitte suchen Sie das gewünschte Element aus der Liste aus", SearchList);
            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK)
            {
                // The code is the text before the first space, so "1234 Wald" gives "1234"; this
                // relies on CODE_NR containing no space.
                string s = dlg.cSelection.Substring(0, dlg.cSelection.IndexOf(' '));
                int index = objectsBindingSource.Find("CODE_NR", s);
                // Position is set here, and setting SelectedNode below runs
                // treeViewObjects_AfterSelect, which positions again from the node's Tag.
                objectsBindingSource.Position = index;
                // Nodes.Find with true searches all levels by node Name, which holds the code. If
                // no node matches, the tree selection stays where it was although Position has
                // moved.
                TreeNode[] tn = treeViewObjects.Nodes.Find(s, true);
                if (tn.Length > 0)
                {
                    treeViewObjects.SelectedNode = tn[0];
                    treeViewObjects.SelectedNode.EnsureVisible();
                }
                tn = null;
            }
            dlg = null;
        }

        /// <summary>
        /// Same flow as buttonSearchCode_Click, but entries read "TYPUS CODE_NR".
        /// </summary>
        private void buttonSearchTypus_Click(object sender, EventArgs e)
        {
            JALVOVO jalvovo = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects"), "OBJEKTE");
            DataTable dtObjs = jalvovo.GetDataTable("CODE_NR, TYPUS", "UNIQUEID='" + EscapeSql(m_CurUniqueID) + "'", "TYPUS");
            List<string> SearchList = new List<string>();
            foreach (DataRow row in dtObjs.Rows)
            {
                SearchList.Add((string)row["TYPUS"] + " " + (string)row["CODE_NR"]);
            }
            dtObjs = null;
            jalvovo = null;
            dlgSearch dlg = new dlgSearch("Suche SelraTix-Objekt", "Bitte suchen Sie das gewünschte Element aus der Liste aus", SearchList);
            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK)
            {
                // Taking the text after the last space lets TYPUS contain spaces: "Wald Misch
                // 1234" gives "1234".
                string s = dlg.cSelection.Substring(dlg.cSelection.LastIndexOf(' ') + 1);
                int index = objectsBindingSource.Find("CODE_NR", s);
                objectsBindingSource.Position = index;
                TreeNode[] tn = treeViewObjects.Nodes.Find(s, true);
                if (tn.Length > 0)
                {
                    treeViewObjects.SelectedNode = tn[0];
                    treeViewObjects.SelectedNode.EnsureVisible();
                }
                tn = null;
            }
            dlg = null;
        }

        /// <summary>
        /// Changes the current object's code in memory only. The row, the code textbox and the tree
        /// node are updated and save is enabled, but nothing is written until buttonSave_Click.
        /// </summary>
        private void buttonChangeCode_Click(object sender, EventArgs e)
        {
            dlgInput dlg = new dlgInput("Schlüssel ändern", "Bitte geben Sie einen neuen Schlüssel ein", "0123456789");
            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK)
            {
                string NewCode = dlg.Input;
                JALVOVO jalvovo = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects"), "OBJEKTE");
                // The new code is rejected when a row with that CODE_NR already exists under the
                // same UNIQUEID.
                if (!jalvovo.Exists(new string[] { "CODE_NR", "UNIQUEID" }, new string[] { NewCode, m_CurUniqueID }))
                {
                    string OldCode = hpTextboxCodeNr.Text;
                    hpTextboxCodeNr.Text = NewCode;
                    m_CurrentRow["CODE_NR"] = NewCode;
                    EnableButtonSave();
                    // The node is looked up by the old code before its Name changes. Replace swaps
                    // the code inside the label, so "1234 Wald" becomes "5678 Wald". Tag and Name
                    // get the new code so later lookups and the binding-source Find keep working.
                    TreeNode[] tn = treeViewObjects.Nodes.Find(OldCode, true);
                    if (tn.Length > 0)
                    {
                        tn[0].Text = tn[0].Text.Replace(OldCode, NewCode);
                        tn[0].Tag = NewCode;
                        tn[0].Name = NewCode;
                    }
                }
                else
                {
                    MessageBox.Show("Ein Objekt mit dem Schlüssel " + NewCode + " ist bereits vorhanden!", "Schlüssel ändern", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            dlg = null;
        }

        /// <summary>
        /// Does nothing while IsUpdating is set, so filling fields from code never changes the
        /// button. Otherwise the button is enabled for a selected non-ROOT node with the command
        /// box unticked, or whenever the box is ticked and the command text is non-empty. A ticked
        /// box with empty text disables it.
        /// </summary>
        private void EnableButtonSave()
        {
            if (!IsUpdating)
            {
                buttonSave.Enabled = (treeViewObjects.SelectedNode != null && treeViewObjects.SelectedNode.Tag.ToString() != "ROOT" && !checkBoxCommand.Checked) || (checkBoxCommand.Checked && hpTextboxCommand.Text.Length > 0);
            }
        }

        /// <summary>
        /// Also called directly with null arguments from treeViewObjects_AfterSelect and
        /// buttonNew_Click.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_CurrentRow != null)
                {
                    // USERMOD is set before EndEdit so that it is part of the committed edit.
                    m_CurrentRow["USERMOD"] = true;
                    objectsBindingSource.EndEdit();
                    DataTable SourceTable = (DataTable)objectsBindingSource.DataSource;
                    DataTable ChangedTable = SourceTable.GetChanges();
                    // The adapter writes every added, changed or deleted row of the whole source
                    // table, not just the current one. AcceptChanges then marks them unchanged so
                    // the next Update does not send them again.
                    m_dbObjekteAdapter.Update(SourceTable);
                    SourceTable.AcceptChanges();
                    UpdateSignothek((string)m_CurrentRow["CODE_NR"]);
                    objectsBindingSource.ResetBindings(false);
                    buttonSave.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // On any failure the message is shown and buttonSave stays enabled, so the user
                // can retry.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Formats the code for the command string: empty becomes nil, and anything else is wrapped
        /// in double quotes, so 1234 becomes "1234" with the quotes. The command is sent only when
        /// SCStd.CadIsRunning returns true, and errors there are logged instead of interrupting the
        /// save.
        /// </summary>
        private void UpdateSignothek(string CodeNr)
        {
            if (CodeNr == "")
            {
                CodeNr = "nil";
            }
            else
            {
                CodeNr = "\"" + CodeNr + "\"";
            }
            if (SCStd.CadIsRunning())
            {
                try
                {
                    DRAMEVEL.DRAMEVELApplication cad = new DRAMEVEL.DRAMEVELApplication(true);
                    if (cad != null)
                    {
                        cad.SendCommand("(34:SYMB_UPDATE " + CodeNr + ") ");
                    }
                }
                catch (Exception ex)
                {
                    SCStd.WriteSCErrorLog(ex, "Fehler beimm Aktualisieren der Signothek und markieren von " + CodeNr);
                }
            }
        }

        private void hpTextboxTypus_Leave(object sender, EventArgs e)
        {
            // Compares with the text captured on Enter, so leaving the box unchanged neither
            // enables save nor touches the tree.
            if (hpTextboxTypus.Text != Typus)
            {
                EnableButtonSave();
                // Passing false keeps the node's Tag and Name, because only its label text
                // changes.
                UpdateTreeNode(hpTextboxCodeNr.Text, Typus, hpTextboxTypus.Text, false);
            }
        }

        private void hpTextboxTypus_Enter(object sender, EventArgs e)
        {
            Typus = hpTextboxTypus.Text;
        }

        /// <summary>
        /// Relabels the node whose Name equals CodeNr. With OldText non-empty, every occurrence of
        /// OldText in the label is replaced, including any inside the code part. With OldText
        /// empty, the label is rebuilt as code, space and NewText, so "1234" and "Wald" give "1234
        /// Wald".
        /// </summary>
        private void UpdateTreeNode(string CodeNr, string OldText, string NewText, bool ChangeTagAndName)
        {
            TreeNode[] tn = treeViewObjects.Nodes.Find(CodeNr, true);
            if (tn.Length > 0)
            {
                if (OldText.Length > 0)
                {
                    tn[0].Text = tn[0].Text.Replace(OldText, NewText);
                }
                else
                {
                    tn[0].Text = CodeNr + " " + NewText;
                }
                // ChangeTagAndName also rewrites Tag and Name to CodeNr.
                if (ChangeTagAndName)
                {
                    tn[0].Tag = CodeNr;
                    tn[0].Name = CodeNr;
                }
            }
        }

        /// <summary>
        /// Gives the tab control a two-image list, with the red dot at index 0 and the green dot at
        /// index 1, drawn at 10x10 with white transparent. ChkRedGreen marks pages by setting
        /// ImageIndex to 0 or 1.
        /// </summary>
        private void InitTabPages()
        {
            ImageList imageList = new ImageList();
            imageList.ImageSize = new System.Drawing.Size(10, 10);
            imageList.TransparentColor = System.Drawing.Color.White;
            Bitmap bmp = SCDialogs.Properties.Resources.reddot_16x16;
            imageList.Images.Add(bmp);
            bmp = SCDialogs.Properties.Resources.greendot_16x16;
            imageList.Images.Add(bmp);
            bmp = null;
            tabControlObjects.ImageList = imageList;
            // All twelve pages start red until ChkRedGreen evaluates them.
            tabControlObjects.TabPages[0].ImageIndex = 0;
            tabControlObjects.TabPages[1].ImageIndex = 0;
            tabControlObjects.TabPages[2].ImageIndex = 0;
            tabControlObjects.TabPages[3].ImageIndex = 0;
            tabControlObjects.TabPages[4].ImageIndex = 0;
            tabControlObjects.TabPages[5].ImageIndex = 0;
            tabControlObjects.TabPages[6].ImageIndex = 0;
            tabControlObjects.TabPages[7].ImageIndex = 0;
            tabControlObjects.TabPages[8].ImageIndex = 0;
            tabControlObjects.TabPages[9].ImageIndex = 0;
            tabControlObjects.TabPages[10].ImageIndex = 0;
            tabControlObjects.TabPages[11].ImageIndex = 0;

            // Page 0 is flagged as initialized so tabControlObjects_SelectedIndexChanged runs
            // neither InitTabTopology nor BindControls for it.
            IsTabInitialized[0] = true;

        }

        /// <summary>
        /// Caches the binding source's current row in m_CurrentRow. While m_IsNewRecord is set
        /// during buttonNew_Click, the active tab and markers are not refreshed for the blank row.
        /// </summary>
        private void objectsBindingSource_Skip(object sender, EventArgs e)
        {
            if (objectsBindingSource.Current != null)
            {
                m_CurrentRow = ((DataRowView)objectsBindingSource.Current).Row;
                if (!m_IsNewRecord)
                {
                    UpdateActiveTab();
                    ChkRedGreen();
                }
            }
        }

        /// <summary>
        /// WS_EX_COMPOSITED makes Windows paint the form and its children bottom-to-top with double
        /// buffering, which reduces flicker when many controls change together.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams parms = base.CreateParams;
                parms.ExStyle |= 0x02000000;   // Turn on WS_EX_COMPOSITED
                return parms;
            }
        }

        private void objectsBindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {

        }

        private void objectsBindingSource_CurrentChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Suspends layout on the tab control and every page, recolours each page, then resumes, so
        /// the image changes cause one layout pass instead of one per page.
        /// </summary>
        private void ChkRedGreen()
        {
            tabControlObjects.SuspendLayout();
            for (int i = 0; i < tabControlObjects.TabPages.Count; i++)
            {
                tabControlObjects.TabPages[i].SuspendLayout();
            }
            for (int i = 0; i < tabControlObjects.TabPages.Count; i++)
            {
                ChkRedGreen(i);
            }
            for (int i = 0; i < tabControlObjects.TabPages.Count; i++)
            {
                tabControlObjects.TabPages[i].ResumeLayout();
            }
            tabControlObjects.ResumeLayout();
        }

        /// <summary>
        /// Sets one page's marker to green (1) when the page applies to the current object,
        /// otherwise red (0).
        /// </summary>
        private void ChkRedGreen(int PageNumber)
        {
            int val = 0;
            int FLAECHE = 0;
            // ROOT or no row gives FLAECHE -1. A FLAECHE text that does not parse leaves 0,
            // because TryParse sets its out value to 0 on failure.
            if (((string)treeViewObjects.SelectedNode.Tag == "ROOT") || m_CurrentRow == null)
            {
                FLAECHE = -1;
            }
            else
            {
                int.TryParse(m_CurrentRow["FLAECHE"].ToString(), out FLAECHE);
            }
            // ObjectType is 2 to the power FLAECHE-1, so 1 gives 1, 2 gives 2, 3 gives 4 and 4
            // gives 8. FLAECHE -1 or 0 gives 0.25 or 0.5, which the int cast truncates to 0.
            ObjectType CurrentObjectType = (ObjectType)(int)Math.Pow(2, (FLAECHE - 1));
            string MODE;
            // MODE is upper-cased so the tests below ignore case. They use Contains, so a code
            // such as "HA" also matches inside a longer mode string.
            if (m_CurrentRow == null || m_CurrentRow["MODE"] == DBNull.Value)
            {
                MODE = "";
            }
            else
            {
                MODE = ((string)m_CurrentRow["MODE"]).ToUpper();
            }

            switch (PageNumber)
            {
                case 0:
                    {
                        // Page 0 is green for any non-ROOT node while groupBoxTopology is enabled.
                        if (((string)treeViewObjects.SelectedNode.Tag == "ROOT") || (!groupBoxTopology.Enabled))
                        {
                            val = 0;
                        }
                        else
                        {
                            val = 1;
                        }
                    }
                    break;
                case 1:
                    {
                        if (CurrentObjectType == ObjectType.Area || CurrentObjectType == ObjectType.XPFPO)
                        {
                            val = 1;
                        }
                        else
                        {
                            val = 0;
                        }
                    }
                    break;
                case 2:
                    {
                        if (CurrentObjectType == ObjectType.Line || CurrentObjectType == ObjectType.XPLPO)
                        {
                            val = 1;
                        }
                        else
                        {
                            val = 0;
                        }
                    }
                    break;
                case 3:
                    {
                        // && binds tighter than ||, so MITSYMB "1" is required only for Area;
                        // Point, XPPPO and Nutzungsschablone are green regardless.
                        if (CurrentObjectType == ObjectType.Area && (string)m_CurrentRow["MITSYMB"] == "1" || CurrentObjectType == ObjectType.Point || CurrentObjectType == ObjectType.XPPPO || CurrentObjectType == ObjectType.Nutzungsschablone)
                        {
                            val = 1;
                        }
                        else
                        {
                            val = 0;
                        }
                    }
                    break;
                case 4:
                    {

                        // Page 4 is red for the point-like types listed here. Other types are
                        // green when MODE contains HA, RA, HF, SO or MARK12, so a mode of "ha"
                        // becomes "HA" and turns it green.
                        switch (CurrentObjectType)
                        {
                            case ObjectType.Point:
                            case ObjectType.XPPPO:
                            case ObjectType.XPPTO:
                            case ObjectType.XPLTO:
                            case ObjectType.Nutzungsschablone:
                                {
                                    val = 0;
                                }
                                break;
                            default:
                                {
                                    if (MODE.Contains("HA") || MODE.Contains("RA") || MODE.Contains("HF") || MODE.Contains("SO") || MODE.Contains("MARK12"))
                                    {
                                        val = 1;
                                    }
                                    else
                                    {
                                        val = 0;
                                    }
                                }
                                break;
                        }


                    }
                    break;
                case 5:
                    {

                        // Page 5 is green for any type whose MODE contains BS or US. Area and
                        // XPFPO are also green with RS, and Line and XPLPO with MARKI6 or MARK11.
                        if ((CurrentObjectType == ObjectType.Area || CurrentObjectType == ObjectType.XPFPO) && (MODE.Contains("RS") || MODE.Contains("US")))
                        {
                            val = 1;
                        }
                        else
                        {
                            if (MODE.Contains("BS") || MODE.Contains("US"))
                            {
                                val = 1;
                            }
                            else
                            {
                                if (CurrentObjectType == ObjectType.Line || CurrentObjectType == ObjectType.XPLPO)
                                {
                                    if (MODE.Contains("MARKI6") || MODE.Contains("MARK11"))
                                    {
                                        val = 1;
                                    }
                                    else
                                    {
                                        val = 0;
                                    }
                                }
                                else
                                {
                                    val = 0;
                                }

                            }
                        }
                    }
                    break;
                case 6:
                    {
                        // Page 6 considers plain Area and Line only, not the XP types.
                        if (CurrentObjectType == ObjectType.Area && (MODE.Contains("SO") || MODE.Contains("PO") || MODE.Contains("US")))
                        {
                            val = 1;
                        }
                        else
                        {
                            if (CurrentObjectType == ObjectType.Line && MODE.Contains("MARK12"))
                            {
                                val = 1;
                            }
                            else
                            {
                                val = 0;
                            }
                        }
                    }
                    break;
                case 7:
                    {
                        if ((CurrentObjectType == ObjectType.Area || CurrentObjectType == ObjectType.XPFPO) && MODE.Contains("BS"))
                        {
                            val = 1;
                        }
                        else
                        {
                            val = 0;
                        }
                    }
                    break;
                case 8:
                    {
                        if ((CurrentObjectType == ObjectType.Area || CurrentObjectType == ObjectType.XPFPO) && MODE.Contains("PS"))
                        {
                            val = 1;
                        }
                        else
                        {
                            val = 0;
                        }
                    }
                    break;
                case 9:
                    {
                        // Pages 9 and 11 are green for any row with FLAECHE above 0, and page 10
                        // for any non-ROOT node.
                        val = FLAECHE > 0 ? 1 : 0;
                    }
                    break;
                case 10:
                    {
                        val = ((string)treeViewObjects.SelectedNode.Tag == "ROOT") ? 0 : 1;
                    }
                    break;
                case 11:
                    {
                        val = FLAECHE > 0 ? 1 : 0;
                    }
                    break;
            }
            tabControlObjects.TabPages[PageNumber].ImageIndex = val;
        }

        /// <summary>
        /// Initializes a page on its first selection, tracked per index in IsTabInitialized, then
        /// hooks its controls so edits enable save. The flag keeps BindControls from attaching the
        /// same handlers twice, which would fire OnAnyControlChanged repeatedly per change.
        /// </summary>
        private void tabControlObjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl tc = ((TabControl)sender);
            SelectedTab = tc.SelectedIndex;
            if (!IsTabInitialized[SelectedTab])
            {
                switch (SelectedTab)
                {
                    case 0:
                        {
                            InitTabTopology();
                        }
                        break;
                    case 1:
                        {
                            InitTabArea();
                        }
                        break;
                    case 2:
                        {
                            InitTabLine();
                        }
                        break;
                    case 3:
                        {
                            InitTabSymbol();
                        }
                        break;
                    case 4:
                        {
                            InitTabHatch();
                        }
                        break;
                    case 5:
                        {
                            InitTabSignature();
                        }
                        break;
                    case 6:
                        {
                            InitTabBand();
                        }
                        break;
                    case 7:
                        {
                            InitTabBroadWide();
                        }
                        break;
                    case 8:
                        {
                            InitTabSignatureWithLine();
                        }
                        break;
                    case 9:
                        {
                            InitTabLayer();
                        }
                        break;
                    case 10:
                        {
                            InitTabLegend();
                        }
                        break;
                    case 11:
                        {
                            InitTabXPlan();
                        }
                        break;
                }
                BindControls(tabControlObjects.TabPages[SelectedTab].Controls);
                IsTabInitialized[SelectedTab] = true;
            }
            // The save button's state is saved before ResetXPlanTransfer and UpdateActiveTab fill
            // the page's controls and restored afterwards, so switching tabs alone does not change
            // it.
            bool ButtonSaveState = buttonSave.Enabled;
            if (m_XPlanTransferList != null && m_XPlanTransferList.Count > 0)
            {
                ResetXPlanTransfer();
            }
            UpdateActiveTab();
            buttonSave.Enabled = ButtonSaveState;
        }

        /// <summary>
        /// Refreshes only the selected page from the current row; a SelectedTab outside 0 to 11
        /// does nothing.
        /// </summary>
        private void UpdateActiveTab()
        {
            switch (SelectedTab)
            {
                case 0:
                    {
                        UpdateTabTopology();
                    }
                    break;
                case 1:
                    {
                        UpdateTabArea();
                    }
                    break;
                case 2:
                    {
                        UpdateTabLine();
                    }
                    break;
                case 3:
                    {
                        UpdateTabSymbol();
                    }
                    break;
                case 4:
                    {
                        UpdateTabHatch();
                    }
                    break;
                case 5:
                    {
                        UpdateTabSignature();
                    }
                    break;
                case 6:
                    {
                        UpdateTabBand();
                    }
                    break;
                case 7:
                    {
                        UpdateTabBroadWide();
                    }
                    break;
                case 8:
                    {
                        UpdateTabSignatureWithLine();
                    }
                    break;
                case 9:
                    {
                        UpdateTabLayer();
                    }
                    break;
                case 10:
                    {
                        UpdateTabLegend();
                    }
                    break;
                case 11:
                    {
                        UpdateTabXPlan();
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the block picker, preselecting Blockname when one is given. It returns the chosen
        /// file, or an empty string when the dialog does not end with OK.
        /// </summary>
        private string GetBlock(string Blockname)
        {
            string s = string.Empty;
            dlgBlockSearch dlg = new dlgBlockSearch();
            if (Blockname.Length > 0)
            {
                dlg.SelectedFile = Blockname;
            }
            dlg.ShowDialog(this);
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                s = dlg.SelectedFile;
            }
            return s;
        }

        /// <summary>
        /// An empty current value preselects "continuous". Cancelling returns an empty string, not
        /// the value passed in.
        /// </summary>
        private string GetLineType(string CurrentLineType)
        {
            string s = string.Empty;
            dlgLineTypeSelect ltdlg = new dlgLineTypeSelect();
            if (CurrentLineType.Length == 0)
            {
                CurrentLineType = "continuous";
            }
            ltdlg.CurrentLineType = CurrentLineType;
            ltdlg.ShowDialog(this);
            if (ltdlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                s = ltdlg.CurrentLineType;
            }
            ltdlg = null;
            return s;
        }

        /// <summary>
        /// Hooks OnAnyControlChanged to text changes of HPTextbox and ComboBox controls and to
        /// CheckedChanged of check boxes and radio buttons. Only GroupBox children are searched
        /// recursively, so controls inside other containers are not hooked.
        /// </summary>
        private void BindControls(System.Windows.Forms.Control.ControlCollection ControlList)
        {
            foreach (Control con in ControlList)
            {
                if (con is HPControls.HPTextbox)
                {
                    con.TextChanged += (OnAnyControlChanged);
                }
                if (con is ComboBox)
                {
                    // The combo named comboBoxProfiles, compared case-insensitively, is left
                    // unhooked.
                    if (con.Name.ToUpper() != "COMBOBOXPROFILES")
                    {
                        con.TextChanged += (OnAnyControlChanged);
                    }
                }
                if (con is CheckBox)
                {
                    ((CheckBox)con).CheckedChanged += new EventHandler(OnAnyControlChanged);
                }
                if (con is RadioButton)
                {
                    ((RadioButton)con).CheckedChanged += new EventHandler(OnAnyControlChanged);
                }
                if (con is GroupBox)
                {
                    BindControls(((GroupBox)con).Controls);
                }
            }
        }

        /// <summary>
        /// Ignores changes during m_IsInitializing, and re-evaluates the button only while it is
        /// still disabled.
        /// </summary>
        void OnAnyControlChanged(object o, EventArgs e)
        {
            if (!m_IsInitializing && !buttonSave.Enabled)
            {
                EnableButtonSave();
            }
        }

        /// <summary>
        /// Appends the strings from SCStd.GetAngles(30) without clearing existing items, so a
        /// second call on the same combo duplicates the list.
        /// </summary>
        private void InitComboAngles(ComboBox AngleCombo)
        {
            List<string> ll = SCStd.GetAngles(30);
            foreach (string s in ll)
            {
                AngleCombo.Items.Add(s);
            }
        }

        /// <summary>
        /// After confirmation, deletes the current object through SCStd.ObjectDelete, reloads the
        /// binding source and tree, selects the parent and notifies the running DRAMEVEL instance.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (m_CurrentRow != null)
            {
                string CodeNr = (string)m_CurrentRow["CODE_NR"];
                // PARENT_ID is read before deleting because the row no longer exists once
                // InitBindingSource reloads the data.
                string Parent_ID = (string)m_CurrentRow["PARENT_ID"];
                if (MessageBox.Show("Soll ich das Objekt " + CodeNr + " " + (string)m_CurrentRow["TYPUS"] + " wirklich löschen?", "Objekt löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        string RefreshNr = (string)m_CurrentRow["CODE_NR"];
                        SCStd.ObjectDelete((string)m_CurrentRow["UNIQUEID"], (string)m_CurrentRow["CODE_NR"]);
                        m_dbObjekte.GetChanges();
                        InitBindingSource();
                        BuildTreeViewItems();
                        // Selecting the parent runs treeViewObjects_AfterSelect, which loads its
                        // row; Expand then shows its remaining children.
                        SelectObjectinTree(Parent_ID);
                        treeViewObjects.SelectedNode.Expand();
                        if (SCStd.CadIsRunning())
                        {
                            try
                            {
                                DRAMEVEL.DRAMEVELApplication cad = new DRAMEVEL.DRAMEVELApplication(true);
                                if (cad != null)
                                {
                                    // The deleted code is sent with a leading minus inside the
                                    // quotes, as in "-1234". Failures here are only logged, while
                                    // failures of the delete itself are shown in a message box.
                                    cad.SendCommand("(34:SYMB_UPDATE \"-" + RefreshNr + "\") ");
                                }
                            }
                            catch (System.Exception ex)
                            {
                                SCStd.WriteSCErrorLog(ex, "Fehler beim Aktualisieren nach Löschen von " + RefreshNr);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an object with a code from GetNewCode. Its parent_id is the current object's
        /// code, or "0000000000" when no row is selected, and an empty code from GetNewCode
        /// cancels.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            string StartCode = string.Empty;
            if (m_CurrentRow != null)
            {
                StartCode = (string)m_CurrentRow["CODE_NR"];
            }
            else
            {
                StartCode = "0000000000";
            }
            string Code = GetNewCode();
            if (Code.Length > 0)
            {
                // m_IsNewRecord stops objectsBindingSource_Skip from refreshing tabs while AddNew
                // moves to the blank row.
                m_IsNewRecord = true;
                DataRowView row = (DataRowView)objectsBindingSource.AddNew();
                row["UNIQUEID"] = m_CurUniqueID;
                row["CODE_NR"] = Code;
                objectsBindingSource.EndEdit();
                try
                {
                    using (JALVOVO db = new JALVOVO(SCStd.GetDBKDir() + "SCObjects.db", "OBJEKTE"))
                    {
                        // The row is also inserted directly into the database with escaped values,
                        // and InitData then reloads. An insert failure is logged and the method
                        // carries on.
                        db.Execute("insert into objekte (code_nr,uniqueid,parent_id) values ('" + EscapeSql(Code) + "','" + EscapeSql(m_CurUniqueID) + "','" + EscapeSql(StartCode) + "')");
                        InitData();
                    }
                }
                catch (System.Exception Ex)
                {
                    SCStd.WriteSCErrorLog(Ex, "Fehler beim Einfügen eines neuen Objektes (" + Code + ")");
                }
                m_IsNewRecord = false;
                // After m_IsNewRecord is cleared, the data is saved, reloaded and the tree
                // rebuilt. The new node is then selected by its code, so
                // treeViewObjects_AfterSelect loads its row.
                buttonSave_Click(null, null);
                InitBindingSource();
                BuildTreeViewItems();
                var index = objectsBindingSource.Find("CODE_NR", Code);
                objectsBindingSource.Position = index;
                TreeNode[] tn = treeViewObjects.Nodes.Find(Code, true);
                if (tn.Length > 0)
                {
                    treeViewObjects.SelectedNode = tn[0];
                    treeViewObjects.SelectedNode.EnsureVisible();
                }
                UpdateActiveTab();
            }
        }

        private void treeViewObjects_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item != null)
            {
                // The dragged node's row is made current when it differs from m_CurrentRow or the
                // binding source's current row, so m_CurrentRow matches the dragged object. A Tag
                // with no matching row leaves the position unchanged.
                if (m_CurrentRow == null || ((string)((TreeNode)e.Item).Tag != (string)m_CurrentRow["CODE_NR"]) || ((string)((TreeNode)e.Item).Tag != (string)((DataRowView)objectsBindingSource.Current).Row["CODE_NR"]))
                {
                    int index = objectsBindingSource.Find("CODE_NR", (string)((TreeNode)e.Item).Tag);
                    if (index > -1)
                    {
                        objectsBindingSource.Position = index;
                        m_CurrentRow = ((DataRowView)objectsBindingSource.Current).Row;
                    }
                }
            }
            this.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        private void treeViewObjects_DragEnter(object sender, DragEventArgs e)
        {
            // Every drag over the tree is accepted as a move, whatever its data.
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Delegates to the GetNewCode overload with an empty string.
        /// </summary>
        private string GetNewCode()
        {
            return GetNewCode("");
        }

    }
}
