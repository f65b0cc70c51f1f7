/*
 * Handles the events of the statistic control, which lists drawing objects in a list view beside a
 * tree of groups. Two export handlers copy the 22 list columns into a spreadsheet, one through the
 * Excel helper and one through the OOCalc helper, and show progress in the status bar. Other
 * handlers sort by the clicked column and store that choice through ScProduct, zoom to objects on
 * double-click, send Ctrl shortcuts to the menu handlers, filter the list by tree node and manage
 * the search box. They share the fields _LastColumn, _Ascending, _TreeMousePos, _FocusOnSearch and
 * _SuppressRebuildList, and most of them end by giving focus back to AutoCAD.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.Office;
using braraVia.Projects;
using braraVia.SelraTix;
using Convert = braraVia.Common.Convert;
using View = braraVia.AutoCAD.View;

namespace braraVia.Forms
{
	public partial class StatisticDetails : UserControl
	{		
        #region Event Handler

        /// <summary>
        /// Builds the sheet as a title in row 1, the profile in row 2, an empty row 3, headers in
        /// row 4 and one data row per list item from row 5 on. Column 1 holds only the two title
        /// lines, so the table starts at column 2. If the Excel helper returns no instance, nothing
        /// is written and no message appears; only focus goes back to AutoCAD.
        /// </summary>
        private void mnuExcel_Click(object sender, EventArgs e)
        {
            string strTitle = "Details der " + Properties.Version.Name + "-Statistik exportieren";
            // When the current list holds no objects, the method skips the export and shows a hint
            // that asks the user to pick another filter or group.
            if(Current.HasScObjects)
            {
                object objExcel = Excel.GetOrCreateInstance();
                if(objExcel != null)
                {
                    txtInfo.Text = "Ich exportiere die Liste nach Microsoft " + Excel.ProductName + "...";
                    pgProgress.Value = 0;
                    pgProgress.Minimum = 0;
                    // The header phase advances the bar 27 times: four single steps, 22 headers
                    // and one step before the split. That stays below the maximum of 30.
                    pgProgress.Maximum = 30;
                    pgProgress.Visible = true;
                    statusBar.Refresh();

                    pgProgress.Value += 1;
                    object objSheet = Excel.GetOrCreateSingleWorksheet(objExcel, "Detaillierte " + Properties.Version.Name + "-Statistik"); 
                    object objCells = Excel.Get(objSheet, "Cells");
                    int idxRow = 1;
                    int idxCol = 2;
                    // One format table is reused for every cell. Later changes to its entries,
                    // such as the size set to 10 after the title and Bold set to false before the
                    // data rows, apply to every cell written after them.
                    Hashtable objFormat = Excel.FormatOptions(12, true);

                    pgProgress.Value += 1;
	                Excel.SetCellContent(objCells, idxRow++, 1, "Detaillierte " + Properties.Version.Name + "-Statistik für die Datei " + Docs.CurrentFile, Excel.Alignments.Center, objFormat);
                    objFormat["Size"] = 10d;
                    pgProgress.Value += 1;
                    Excel.SetCellContent(objCells, idxRow++, 1, "(aktuelles Objektprofil: " + ObjectProfiles.ActiveProfileName + ")", Excel.Alignments.Center, objFormat);
                    idxRow++;
                    pgProgress.Value += 1;
                    // The order of these headers must match the subitem order of the list items,
                    // because the data loop below writes items[0] to items[21] into the same
                    // column sequence.
                    foreach(string strHeader in new string[]{"Schlüssel", "Handle", "Ist", "Soll", "Bezeichnung", "Abweichende Gebietsbezeichnung", "Länge", 
			                                                 "Fläche", "Bereich", "Punkte", "Polygon gültig", "Layer", "Block", "Objektart", "Sichtbar", "Profil", 
			                                                 "Inseltyp", "Fläche m. Inseln", "Inseln", "Ident. Flächen", "Liste Inseln", "Liste Ident. Flächen" })
                    {
                        pgProgress.Value += 1;
                        Excel.SetCellContent(objCells, idxRow, idxCol++, strHeader, Excel.Alignments.Center, objFormat);
                    }

                    // Cursor in der Zelle unter der Überschrift positionieren
                    pgProgress.Value += 1;
                    object objApplication = Excel.Get(objExcel, "ActiveWindow");
                    // Row 4 is the header row, so splitting the window there keeps the headers
                    // visible while the data rows scroll.
                    Excel.Set(objApplication, "SplitRow", 4);

                    pgProgress.Value = 0;
                    // For the data phase the bar restarts at zero with one step per list item, so
                    // Value never passes Maximum.
                    pgProgress.Maximum = lstObjectList.Items.Count;
                    // idxRow is 4 at this point; the post-increment moves it to 5, so the first
                    // data row lands directly under the headers.
                    int nStartRow = idxRow++;
                    objFormat["Size"] = 10d;
                    objFormat["Bold"] = false;
                    foreach(ListViewItem item in lstObjectList.Items)
                    {
                        pgProgress.Value += 1;
                        idxCol = 2;
                        ListViewItem.ListViewSubItemCollection items = item.SubItems;
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[0].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[1].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[2].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[3].Text, Excel.Alignments.Center, objFormat);
		                Excel.SetCellContent(objCells, idxRow, idxCol++, items[4].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[5].Text, Excel.Alignments.Center, objFormat);
                        // The length, area, point count, area with islands, island count and
                        // identical-area columns are converted with Convert.ToNumber, so the sheet
                        // gets numbers and not text. An empty subitem still advances idxCol. For
                        // example, if items[6] is empty, column 8 stays blank and items[7] still
                        // lands in column 9, under its header.
                        if(items[6].Text != "") Excel.SetCellContent(objCells, idxRow, idxCol++, Convert.ToNumber(items[6].Text), Excel.Alignments.Center, objFormat);                    // Länge
                        else idxCol++;
		                if(items[7].Text != "") Excel.SetCellContent(objCells, idxRow, idxCol++, Convert.ToNumber(items[7].Text), Excel.Alignments.Center, objFormat);                    // Fläche
                        else idxCol++;
		                Excel.SetCellContent(objCells, idxRow, idxCol++, items[8].Text, Excel.Alignments.Center, objFormat);
                        if(items[9].Text != "") Excel.SetCellContent(objCells, idxRow, idxCol++, Convert.ToNumber(items[9].Text), Excel.Alignments.Center, objFormat);                    // Punkte
                        else idxCol++;
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[10].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[11].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[12].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[13].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[14].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[15].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[16].Text, Excel.Alignments.Center, objFormat);
                        if(items[17].Text != "") Excel.SetCellContent(objCells, idxRow, idxCol++, Convert.ToNumber(items[17].Text), Excel.Alignments.Center, objFormat);                // Fläche mit Inseln
                        else idxCol++;
                        if(items[18].Text != "") Excel.SetCellContent(objCells, idxRow, idxCol++, Convert.ToNumber(items[18].Text), Excel.Alignments.Center, objFormat);                // Inseln
                        else idxCol++;
                        if(items[19].Text != "") Excel.SetCellContent(objCells, idxRow, idxCol++, Convert.ToNumber(items[19].Text), Excel.Alignments.Center, objFormat);                // Identische Flächen
                        else idxCol++;
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[20].Text, Excel.Alignments.Center, objFormat);
                        Excel.SetCellContent(objCells, idxRow, idxCol++, items[21].Text, Excel.Alignments.Center, objFormat);
                        idxRow++;
                    }
                    // The references are released only after the last cell is written and the
                    // columns are fitted. They are released in the opposite order from how they
                    // were obtained, from the window down to the instance.
                    Excel.AutoFitColumns(objCells, 2, 22);
                    Excel.Release(objApplication);
                    Excel.Release(objCells);
                    Excel.Release(objSheet);
                    Excel.Release(objExcel);
                    pgProgress.Visible = false;
                    UpdateStatus();
                    statusBar.Refresh();
                    MsgBox.ShowInfo("Ich habe den Inhalt der " + Properties.Version.Name + "-Statistik erfolgreich nach Microsoft " + Excel.ProductName + " exportiert, " + ScProduct.ScUserName + "!\n" +
                                    "Sie können die Arbeitsmappe jetzt speichern!", strTitle);
                }
            }
            else MsgBox.ShowHint("In der aktuellen Liste gibt es keine Objekte, die ich exportieren könnte, " + ScProduct.ScUserName + "!\n" +
                                 "Wählen Sie zunächt einen anderen Filter oder eine Gruppe, die Objekte enthält!", strTitle);
            // Focus goes back to AutoCAD on every path, including when there was nothing to export
            // or no instance was obtained.
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Builds the same layout as the Excel export, but rows and columns here start at 0. The
        /// title and profile lines go to column 0 of rows 0 and 1, the headers to row 3 from column
        /// 1, and the data to row 4 onward. Column positions therefore match the Excel sheet, where
        /// the table starts in the second column.
        /// </summary>
        private void mnuOCalc_Click(object sender, EventArgs e)
        {
            string strTitle = "Details der " + Properties.Version.Name + "-Statistik exportieren";
            if(Current.HasScObjects)
            {
                object objOOCalc = OOCalc.New();
                if(objOOCalc != null)
                {
                    txtInfo.Text = "Ich exportiere die Liste nach " + OOCalc.ProductName + "...";
                    pgProgress.Value = 0;
                    pgProgress.Minimum = 0;
                    pgProgress.Maximum = 30;
                    pgProgress.Visible = true;
                    statusBar.Refresh();

                    pgProgress.Value += 1;
                    object objSheet = OOCalc.GetOrCreateSingleWorksheet(objOOCalc, "Detaillierte " + Properties.Version.Name + "-Statistik"); 
		            int idxRow = 0;
		            int idxCol = 1;
		            // Here the format keys are CharHeight and CharWeight. The height drops to 10
		            // after the title, and the weight changes from 150 to 100 before the data
		            // rows, so every later cell uses the changed values.
		            Hashtable objFormat = OOCalc.FormatOptions(12, 150);

                    pgProgress.Value += 1;
                    OOCalc.SetCellContent(objSheet, idxRow++, 0, "Detaillierte " + Properties.Version.Name + "-Statistik für die Datei " + Docs.CurrentFile, true, objFormat);
                    objFormat["CharHeight"] = 10d;
                    pgProgress.Value += 1;
                    OOCalc.SetCellContent(objSheet, idxRow++, 0, "(aktuelles Objektprofil: " + ObjectProfiles.ActiveProfileName + ")", true, objFormat);
                    idxRow++;
                    pgProgress.Value += 1;
                    foreach(string strHeader in new string[] { "Schlüssel", "Handle", "Ist", "Soll", "Bezeichnung", "Abweichende Gebietsbezeichnung", "Länge",
                                                               "Fläche", "Bereich", "Punkte", "Polygon gültig", "Layer", "Block", "Objektart", "Sichtbar", "Profil",
                                                               "Inseltyp", "Fläche m. Inseln", "Inseln", "Ident. Flächen", "Liste Inseln", "Liste Ident. Flächen" })
                    {
		                pgProgress.Value += 1;
		                OOCalc.SetCellContent(objSheet, idxRow, idxCol++, strHeader, true, objFormat);
                    }

                    // Cursor in der Zelle unter der Überschrift positionieren
                    pgProgress.Value += 1;
	                OOCalc.Split(objOOCalc, 0, 90);

                    pgProgress.Value = 0;
                    pgProgress.Maximum = lstObjectList.Items.Count;
                    // idxRow is 3, the header row, so the data loop starts writing at row 4.
                    int nStartRow = idxRow++;
                    objFormat["CharHeight"] = 10d;
                    objFormat["CharWeight"] = 100d;
                    foreach(ListViewItem item in lstObjectList.Items)
                    {
                        pgProgress.Value += 1;
                        idxCol = 1;
                        ListViewItem.ListViewSubItemCollection items = item.SubItems;
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[0].Text,  true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[1].Text,  true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[2].Text,  true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[3].Text,  true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[4].Text,  true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[5].Text,  true, objFormat);
                        // Same numeric conversion and blank-cell handling as in the Excel export:
                        // an empty subitem leaves its cell empty but still moves idxCol, so later
                        // values stay under their headers.
                        if(items[6].Text != "") OOCalc.SetCellContent(objSheet, idxRow, idxCol++, Convert.ToNumber(items[6].Text), true, objFormat);                    // Länge
                        else idxCol++;
                        if(items[7].Text != "") OOCalc.SetCellContent(objSheet, idxRow, idxCol++, Convert.ToNumber(items[7].Text), true, objFormat);                    // Fläche
                        else idxCol++;
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[8].Text, true, objFormat);
                        if(items[9].Text != "") OOCalc.SetCellContent(objSheet, idxRow, idxCol++, Convert.ToNumber(items[9].Text), true, objFormat);                    // Punkte
                        else idxCol++;
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[10].Text, true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[11].Text, true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[12].Text, true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[13].Text, true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[14].Text, true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[15].Text, true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[16].Text, true, objFormat);
                        if(items[17].Text != "") OOCalc.SetCellContent(objSheet, idxRow, idxCol++, Convert.ToNumber(items[17].Text), true, objFormat);                // Fläche mit Inseln
                        else idxCol++;
                        if(items[18].Text != "") OOCalc.SetCellContent(objSheet, idxRow, idxCol++, Convert.ToNumber(items[18].Text), true, objFormat);                // Inseln
                        else idxCol++;
                        if(items[19].Text != "") OOCalc.SetCellContent(objSheet, idxRow, idxCol++, Convert.ToNumber(items[19].Text), true, objFormat);                // Identische Flächen
                        else idxCol++;
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[20].Text, true, objFormat);
                        OOCalc.SetCellContent(objSheet, idxRow, idxCol++, items[21].Text, true, objFormat);
                        idxRow++;
                    }

                    OOCalc.AutoFitColumns(objSheet, 1, 21);
                    pgProgress.Visible = false;
                    UpdateStatus();
                    statusBar.Refresh();
                    MsgBox.ShowInfo("Ich habe den Inhalt der " + Properties.Version.Name + "-Statistik erfolgreich nach " + OOCalc.ProductName + " exportiert, " + ScProduct.ScUserName + "!\n" +
                                    "Sie können die Arbeitsmappe jetzt speichern!", strTitle);
                }
            }
            else MsgBox.ShowHint("In der aktuellen Liste gibt es keine Objekte, die ich exportieren könnte, " + ScProduct.ScUserName + "!\n" +
                                 "Wählen Sie zunächt einen anderen Filter oder eine Gruppe, die Objekte enthält!", strTitle);
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// _LastColumn counts columns from 1 (e.Column + 1). Clicking the same column again flips
        /// the direction. A new column keeps the current direction. For example, clicking the third
        /// header sets _LastColumn to 3, and clicking it again toggles _Ascending.
        /// </summary>
        private void OnColumnClick(object sender, ColumnClickEventArgs e)
        {
            if(e.Column + 1 == _LastColumn) _Ascending = !_Ascending;
            else _LastColumn = e.Column + 1;

            // Both values are stored under the "\\ScAnalysis" subkey, with the direction as 1 or
            // 0.
            ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticLastSort" , _LastColumn);
            ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticLastOrder", _Ascending ? 1 : 0);
            // The object collection is sorted before RebuildList, because the list is rebuilt from
            // Current.Objects and would otherwise keep the old order.
            Current.Objects.Sort(_LastColumn, _Ascending);
            RebuildList();
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Acts only on a left double-click while an item is selected. The hit test finds both the
        /// row and the subitem under the pointer, so the clicked column can choose what to zoom to.
        /// </summary>
        private void OnDblClicked(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left && e.Clicks == 2 && lstObjectList.SelectedItems.Count > 0)
            {
                ListViewHitTestInfo hitTest = lstObjectList.HitTest(e.Location);
                ListViewItem item = hitTest.Item;
                ListViewItem.ListViewSubItem subitem = hitTest.SubItem;
                object id = null;
                if(item != null && (id = GetObject(item)) != null)
                {
                    int column;
                    // The subitem's Tag holds its column number. Columns 20 and 21 are the island
                    // list and the identical-areas list. A click on these columns zooms to all
                    // listed objects. A click on any other column zooms to the row's own object.
                    if(subitem != null && (column = Convert.ToInt(subitem.Tag)) >= 20)
                    {
                        ObjectIdCollection objects = null;
                        Analyse.ScStatisticObj obj = Current.Objects[(ObjectId) id];
                             // If the row has no islands, or no identical areas, objects stays
                             // null and no zoom happens at all. The view then does not fall back
                             // to the single object.
                             if(column == 20 && obj.NumberIslands   > 0) objects = Objects.ToObjectIdCollection(obj.TextIslands);
                        else if(column == 21 && obj.NumberIdentical > 0) objects = Objects.ToObjectIdCollection(obj.TextIdentical);
                        if(objects != null && objects.Count > 0)
                            View.ZoomToObj(objects, 1.3, true);
                    }
                    else
                        View.ZoomToObj((ObjectId) id, 1.3, true);
                }
            }
            AcadApp.SetFocusToAutoCAD();
        }

        private void OnContextOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every ToolStripMenuItem except mnuListSelAll is enabled only while the list has a
            // selection. The exact type comparison leaves separators and other item types
            // unchanged. Setting Cancel to false means the menu always opens.
            bool bHasSel = lstObjectList.SelectedIndices.Count > 0;
            foreach(ToolStripItem objItem in mnuListContext.Items)
                if(objItem.GetType() == typeof(ToolStripMenuItem) && objItem.Name != "mnuListSelAll")
                    objItem.Enabled = bHasSel;

            e.Cancel = false;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl combinations are handled; plain keys pass through. Each letter calls the
            // matching menu or button handler with the key event as its arguments. Ctrl+0 to
            // Ctrl+3 on the digit row pass that number to SetOvlKey.
            if(e.Control)
                switch(e.KeyCode)
                {
                    case Keys.A: mnuEditSelAll_Click(sender, e);    break;
                    case Keys.B: mnuModClean_Click  (sender, e);    break;
                    case Keys.C: mnuEditCopy_Click(sender, e);      break;
                    case Keys.D: mnuDataDel_Click (sender, e);      break;
                    case Keys.G: mnuDataText_Click (sender, e);     break;
                    case Keys.L: mnuModLayer_Click (sender, e);     break;
                    case Keys.M: mnuViewError_Click(sender, e);     break;
                    case Keys.O: mnuDataCode_Click (sender, e);     break;
                    case Keys.P: mnuDataProf_Click (sender, e);     break;
                    case Keys.R: mnuEditRegen_Click(sender, e);     break;
                    case Keys.S: mnuModClose_Click (sender, e);     break;
                    case Keys.U: pbRebuild_Click   (sender, e);     break;
                    case Keys.V: mnuModVisible_Click(sender, e);    break;
                    case Keys.W: mnuEditSelObj_Click(sender, e);    break;
                    case Keys.Y: mnuEditValid_Click(sender, e);     break;
                    case Keys.D0:SetOvlKey(0);                      break;
                    case Keys.D1:SetOvlKey(1);                      break;
                    case Keys.D2:SetOvlKey(2);                      break;
                    case Keys.D3:SetOvlKey(3);                      break;
                }
        }

        /// <summary>
        /// Refreshes the status bar after a mouse release, for example after the selection in the
        /// list changes.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            UpdateStatus();
        }

        /// <summary>
        /// Only a selection made with the mouse changes Current.SelectedNode. The value "*" stands
        /// for all objects and is also used when the node named "*" is clicked. A root node passes
        /// its own name. A child node passes ScCode.GetComb of its parent's name and its own name.
        /// </summary>
        private void OnTreeSelect(object sender, TreeViewEventArgs e)
        {
            if(Current != null && e.Action == TreeViewAction.ByMouse)
            {
                string strSel = "*";
                if(e.Node != null && e.Node.Name != "*")
                {
                    if(e.Node.Parent == null) strSel = e.Node.Name;
                                         else strSel = ScCode.GetComb(e.Node.Parent.Name, e.Node.Name);
                }
                Current.SelectedNode = strSel;
            }
            // The list is rebuilt after every tree selection, including ones not made with the
            // mouse, unless _SuppressRebuildList is set.
            if(!_SuppressRebuildList)
                RebuildList();
        }

        /// <summary>
        /// A right-click stores the pointer position for OnTreeContextOpening. It also selects the
        /// node under the pointer, so the tree menu commands act on the node that was clicked and
        /// not on the previous selection.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Right)
            {
                _TreeMousePos.X = e.X;
                _TreeMousePos.Y = e.Y;
                
                TreeViewHitTestInfo hit = treeStructure.HitTest(e.X, e.Y);
                if(hit.Node != null && hit.Node != treeStructure.SelectedNode)
                    treeStructure.SelectedNode = hit.Node;
            }
        }

        private void OnTreeContextOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Uses the position stored by OnMouseDown, which runs before the menu opens. The menu
            // is cancelled when that position is not over a node.
            TreeViewHitTestInfo hit = treeStructure.HitTest(_TreeMousePos);
            e.Cancel = hit.Node == null;
        }

        private void mnuTreeCode_Click(object sender, EventArgs e)
        {
            // The three tree menu commands pass the same GetListItems(false) result to SetCode,
            // SetProfile and SetNoSc.
            SetCode(GetListItems(false));
        }

        private void mnuTreeProf_Click(object sender, EventArgs e)
        {
            SetProfile(GetListItems(false));
        }

        private void mnuTreeDel_Click(object sender, EventArgs e)
        {
            SetNoSc(GetListItems(false));
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
            // The exact type comparison means only a plain ToolStripButton or ListView takes focus
            // on hover, and subclasses are ignored. For a button, focus moves to its owning tool
            // strip, not to the button itself.
            Type tyControl = sender.GetType();
            if(tyControl == typeof(ToolStripButton))
            {
                ToolStripButton pushedButton = sender as ToolStripButton;
                if(pushedButton != null && !pushedButton.Owner.Focused)
                    pushedButton.Owner.Focus();
            }
            else if(tyControl == typeof(ListView))
            {
                Control ctlWindow = sender as Control;
                if(ctlWindow != null && !ctlWindow.Focused)
                    ctlWindow.Focus();
            }
        }

        private void OnMouseOff(object sender, EventArgs e)
        {
            // Leaving the control clears StatisticPalette.KeepFocus before focus is handed back to
            // AutoCAD.
            if(StatisticPalette.KeepFocus)
                StatisticPalette.KeepFocus = false;
            AcadApp.SetFocusToAutoCAD();
        }

        private void pbHelp_Click(object sender, EventArgs e)
        {
            ScHelp.Show(this, "c_SCSTATISTIC");
        }

        private void pbRebuild_Click(object sender, EventArgs e)
        {
            // If the control already shows the active drawing, it is rebuilt in place. Otherwise
            // the palette is shown for the active drawing. In both cases that drawing is locked
            // for the duration of the call, because the palette is modeless and reaches into the
            // document from outside a command.
            if(Current.AcadDoc == Docs.CurrentDoc)
            {
                using (DocumentLock DocumentLock = Current.AcadDoc.LockDocument())
                    StatisticPalette.Rebuild(true);
            }
            else using (DocumentLock DocumentLock = Docs.CurrentDoc.LockDocument())
                    StatisticPalette.Show(Docs.CurrentDoc);
            AcadApp.SetFocusToAutoCAD();
        }

        private void OnSetFocus(object sender, EventArgs e)
        {
            // The ScrollBar colour marks the search box as still showing its placeholder. The
            // first time the box gets focus, the text is cleared, and the colour, the regular font
            // and upper-case input are set. On later focus events this is skipped, because the
            // colour is no longer ScrollBar.
            if(edtSearch.ForeColor == SystemColors.ScrollBar)
            {
                edtSearch.Text = "";
                edtSearch.ForeColor = SystemColors.WindowText;
                edtSearch.Font = new Font(edtSearch.Font, FontStyle.Regular);
                edtSearch.CharacterCasing = CharacterCasing.Upper;
            }
            // _FocusOnSearch stays true from here until OnKillFocus.
            _FocusOnSearch = true;
        }

        private void OnKillFocus(object sender, EventArgs e)
        {
            _FocusOnSearch = false;
        }

        private void edtSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Pressing Enter in the search box runs SelectHandle; all other keys are typed
            // normally.
            if(e.KeyChar == '\r')
                SelectHandle();
        }

        #endregion

        #region Initializing

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only when called from Dispose() and not
            // from a finalizer, then lets the base class release the control.
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion
    }
}
