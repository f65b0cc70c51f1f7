/*
 * Holds the dialog's cleanup, menu handlers and edit handlers. The check menu item reads
 * comma-separated column lists from user settings and scans every row of m_dbObjekte for missing
 * block files, line types and hatch patterns. The topology menu items each toggle one bit of a
 * filter stored in the user settings and rebuild the view when the stored value changes. The tree,
 * refresh and transfer handlers keep the tree view's checks, selection and transfer mode
 * consistent. The edit handlers write control values into m_CurrentRow, and the m_IsInitializing
 * and IsUpdating flags keep those writes from running during rebuilds or programmatic updates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;

using SelveDor;
using HPControls;

using SCStandard;
using SCManagerResources;
using DRAMEVEL;

namespace SCDialogs
{
	public partial class dlgObjectManagment : System.Windows.Forms.Form
	{
		#region [ Dispose ]
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose and not during
			// finalization, while base.Dispose runs in both cases.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        #endregion

        private void prüfenToolStripMenuItem_Click(object sender, EventArgs e)
        {

            try
            {
                Dictionary<string, string> dicBlocks = new Dictionary<string, string>(); // Objektname und fehlender Block
                Dictionary<string, string> dicLineTypes = new Dictionary<string, string>();
                Dictionary<string, string> dicHatchPattern = new Dictionary<string, string>();

                // Each setting is a comma-separated list of column names in m_dbObjekte. The
                // column values are block names, line type names and hatch pattern names.
                string[] BlockNames = SCStd.GetUserSettingAsString("FELDER", "BLOECKE").Split(',');
                string[] HatchNames = SCStd.GetUserSettingAsString("FELDER", "SCHRAFFURMUSTER").Split(',');
                string[] LineTypeNames = SCStd.GetUserSettingAsString("FELDER", "LINIENTYPEN").Split(',');
                foreach (DataRow row in m_dbObjekte.Rows)
                {
                    string CODE_NR = (string)row["CODE_NR"];
                    foreach (string BlockName in BlockNames)
                    {
                        try
                        {
                            // A column that is missing or not a string throws here. The catch
                            // below logs it and moves on to the next column, so one bad column
                            // does not stop the scan.
                            string Block = (string)row[BlockName];
                            if (Block.Length > 0)
                            {
                                // An empty path from the support-path lookup means no file
                                // "<Block>.DWG" was found.
                                if (SCStd.GetSupportPathForFile(Block + ".DWG").Length == 0)
                                {
                                    if (CODE_NR.Length > 0)
                                    {
                                        // Only the first missing block for each CODE_NR is
                                        // recorded, and rows without a CODE_NR are not recorded at
                                        // all.
                                        if (!dicBlocks.ContainsKey(CODE_NR))
                                        {
                                            dicBlocks.Add(CODE_NR, Block);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            SCStd.WriteSCErrorLog(ex, "Fehler bei Objektprofilprüfung (Blöcke) " + BlockName);
                        }
                    }

                    // The line type list is read again for each row before that row's columns are
                    // compared by exact name.
                    List<SCLineType> LineTypes = SCLineType.ReadLineTypes();
                    foreach (string LineTypeName in LineTypeNames)
                    {
                        try
                        {
                            string LineType = (string)row[LineTypeName];
                            if (LineType.Length > 0)
                            {
                                // Find returns null when no line type has exactly this name, so
                                // only names that are absent from the list are recorded.
                                if (LineTypes.Find(SCLineTypeItem => SCLineTypeItem.Name == LineType) == null)
                                {
                                    dicLineTypes.Add(CODE_NR, LineType);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            SCStd.WriteSCErrorLog(ex, "Fehler bei Objektprofilprüfung (Linientypen) " + LineTypeName);
                        }
                    }

                    // Hatch patterns are handled the same way as line types: the list is re-read
                    // per row and a value is recorded when no pattern matches by name.
                    List<SCHatch> HatchPattern = SCHatch.ReadHatches();
                    foreach (string HatchName in HatchNames)
                    {
                        try
                        {
                            string HatchPatternName = (string)row[HatchName];
                            if (HatchPatternName.Length > 0)
                            {
                                if (HatchPattern.Find(SCLineTypeItem => SCLineTypeItem.Name == HatchPatternName) == null)
                                {
                                    dicHatchPattern.Add(CODE_NR, HatchPatternName);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            SCStd.WriteSCErrorLog(ex, "Fehler bei Objektprofilprüfung (Linientypen) " + HatchName);
                        }
                    }
                }

                int nCount = dicBlocks.Count + dicLineTypes.Count + dicHatchPattern.Count;
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler bei der Objektprofilprüfung");
            }
        }
        private void dlgObjectManagment_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				// Thread.CurrentThread.CurrentCulture is restored from m_CurrentCulture only when
				// a culture was saved. Any failure is logged so that closing is not interrupted.
				if (m_CurrentCulture != null)
				{
					Thread.CurrentThread.CurrentCulture = m_CurrentCulture;
				}
			}
			catch (Exception ex)
			{
				SCStd.WriteSCErrorLog(ex, "Fehler beim Zurücksetzen der CultureInfo");
			}
		}

		private void flächenhafteObjekteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Each topology menu item flips its own check mark and passes its bit value to
			// ChkObjectFilter. The bit values are 1, 2, 4, 8, 16, 32, 64, 128 and 256.
			this.flächenhafteObjekteToolStripMenuItem.Checked = !this.flächenhafteObjekteToolStripMenuItem.Checked;
			this.ChkObjectFilter(1, flächenhafteObjekteToolStripMenuItem.Checked);
		}

		private void ChkObjectFilter(int Topology, bool IsMenuItemChecked)
		{
			// Example with a stored OBJECTFILTER of 5 (bits 1 and 4): unchecking Topology 4 gives
			// 5 - 4 = 1, and checking Topology 2 gives 5 + 2 = 7. Checking a bit that is already
			// set, or unchecking one that is clear, leaves the value unchanged.
			int nValue = SCStd.GetUserSettingAsInt("OBJEKTVERWALTUNG", "OBJECTFILTER");
			ObjectType ObjectFilter = (ObjectType)nValue;
			ObjectType ObjectFilterAct = ObjectFilter;
			ObjectType TestValue = (ObjectType)Topology;
			if ((ObjectFilter & TestValue) == TestValue)
            {
				if (IsMenuItemChecked == false)
                {
					// Subtraction clears the bit here only because the branch has already
					// confirmed that the bit is set.
					ObjectFilterAct = (ObjectType)((int)ObjectFilterAct - Topology);
				}
            }
			else
			{
				if ((ObjectFilter & TestValue) == 0)
				{
					if (IsMenuItemChecked == true)
                    {
						// Addition sets the bit here only because the branch has already confirmed
						// that the bit is clear, so the value cannot double-count.
						ObjectFilterAct = (ObjectType)((int)ObjectFilterAct + (int)Topology);
					}
				}
			}
			// The setting is saved and InitView rebuilds the display only when the filter really
			// changed.
			if ((int)ObjectFilterAct != nValue)
			{
				SCStd.SetUserSetting("OBJEKTVERWALTUNG", "OBJECTFILTER", (int)ObjectFilterAct);
				this.InitView();
			}
		}

		private void lineareObjekteAnzeigenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.lineareObjekteAnzeigenToolStripMenuItem.Checked = !lineareObjekteAnzeigenToolStripMenuItem.Checked;
			this.ChkObjectFilter(2, lineareObjekteAnzeigenToolStripMenuItem.Checked);
		}

		private void punktförmigeObjekteAnzeigenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.punktförmigeObjekteAnzeigenToolStripMenuItem.Checked = !punktförmigeObjekteAnzeigenToolStripMenuItem.Checked;
			this.ChkObjectFilter(4, punktförmigeObjekteAnzeigenToolStripMenuItem.Checked);
		}

		private void flächenhaftePräsentationsobjekteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.flächenhaftePräsentationsobjekteToolStripMenuItem.Checked = !flächenhaftePräsentationsobjekteToolStripMenuItem.Checked;
			this.ChkObjectFilter(8, flächenhaftePräsentationsobjekteToolStripMenuItem.Checked);
		}

		private void linearePräsentationsobjekteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.linearePräsentationsobjekteToolStripMenuItem.Checked = !linearePräsentationsobjekteToolStripMenuItem.Checked;
			this.ChkObjectFilter(16, linearePräsentationsobjekteToolStripMenuItem.Checked);
		}

		private void punktförmigePräsentationsobjekteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.punktförmigePräsentationsobjekteToolStripMenuItem.Checked = !punktförmigePräsentationsobjekteToolStripMenuItem.Checked;
			this.ChkObjectFilter(32, punktförmigePräsentationsobjekteToolStripMenuItem.Checked);
		}

		private void textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem.Checked = !textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem.Checked;
			this.ChkObjectFilter(64, textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem.Checked);
		}

		private void textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			// This handler toggles the point-text presentation item and passes bit 128 for it.
			this.textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem.Checked = !textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem.Checked;
			this.ChkObjectFilter(128, textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem.Checked);
		}

		private void nutzungsschablonenToolStripMenuItem_Click(object sender, EventArgs e)
		{
            this.nutzungsschablonenToolStripMenuItem.Checked = !nutzungsschablonenToolStripMenuItem.Checked;
            this.ChkObjectFilter(256, nutzungsschablonenToolStripMenuItem.Checked);
		}

		/// <summary>
		/// // Beim Objektauswählen müssen alle Tochterobjekte auch mit markiert werden.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeViewObjects_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Setting SubNode.Checked in CheckTreeViewItems would raise AfterCheck again for every
			// child. Detaching the handler first stops that recursion, and reattaching it
			// afterwards restores normal behavior.
			this.treeViewObjects.AfterCheck -= treeViewObjects_AfterCheck;
			if (e.Node != null)
			{
				this.CheckTreeViewItems(e.Node);
				e.Node.ExpandAll();
			}
			this.treeViewObjects.AfterCheck += treeViewObjects_AfterCheck;
		}

		/// <summary>
		/// Walks the tree depth-first and copies the starting node's Checked state onto every
		/// descendant at every level.
		/// </summary>
		private void CheckTreeViewItems(TreeNode Node)
		{
			bool Checked = Node.Checked;
			foreach (TreeNode SubNode in Node.Nodes)
			{
				SubNode.Checked = Checked;
				this.CheckTreeViewItems(SubNode);
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape with no modifier keys cancels an active transfer, meaning m_XPlanTransferList
			// is not empty. The key is still passed to the base handling afterwards.
			if ((ModifierKeys == Keys.None) && (keyData == Keys.Escape) && (this.m_XPlanTransferList.Count > 0))
			{
				this.ResetXPlanTransfer();
			}

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Clearing m_XPlanTransferList leaves it at Count 0, so later Escape presses do not reset
		/// the transfer again until new entries are added.
		/// </summary>
		private void ResetXPlanTransfer()
		{
			this.buttonCopyXPlanDefinition.Text = "Übertragen";
			this.treeViewObjects.CheckBoxes = false;
			this.labelXPlanTransfer.Hide();
			this.m_XPlanTransferList.Clear();
		}

		private void ChkVisualizationText()
		{
			try
			{
				// Index 0 labels the BW controls and index 1 labels the CO controls. If fewer than
				// two names come back, an exception is thrown and logged, and the labels are only
				// partly updated.
				string[] VisualizationNames = SCStd.GetVisualizationNames(this.m_CurUniqueID);
				this.groupBoxBW.Text = VisualizationNames[0];
				this.groupBoxCO.Text = VisualizationNames[1];
				this.groupBoxLines.Text = VisualizationNames[0] + " und " + VisualizationNames[1];
				this.radioButtonHatchBW.Text = VisualizationNames[0] + " " + "Schraffur";
				this.radioButtonGradientBW.Text = VisualizationNames[0] + " " + "Farbverlauf";
				this.radioButtonHatchCO.Text = VisualizationNames[1] + " " + "Schraffur";
				this.radioButtonGradientCO.Text = VisualizationNames[1] + " " + "Farbverlauf";
				this.groupBoxSignatureBW.Text = VisualizationNames[0];
				this.groupBoxSignatureCO.Text = VisualizationNames[1];
				this.groupBoxBandBW.Text = VisualizationNames[0];
				this.groupBoxBandCO.Text = VisualizationNames[1];
				this.groupBoxBroadWideBW.Text = VisualizationNames[0];
				this.groupBoxBroadWideCO.Text = VisualizationNames[1];
				this.groupBoxSignaturewithLineBW.Text = VisualizationNames[0];
				this.groupBoxSignaturewithLineCO.Text = VisualizationNames[1];
				this.groupBoxLayerBW.Text = VisualizationNames[0];
				this.groupBoxLayerCO.Text = VisualizationNames[1];
			}
			catch (Exception ex)
			{
				SCStd.WriteSCErrorLog(ex, "Fehler beim Ermitteln der Namen für die Visualisierungen");
			}
		}

		private void buttonVisualization_Click(object sender, EventArgs e)
		{
			// The names dialog is shown modally and centred on this form. The labels are refreshed
			// only when the user confirms with OK.
			dlgProfilesVisualizationNames dlg = new dlgProfilesVisualizationNames(this.m_CurUniqueID);
			dlg.Owner = this;
			dlg.StartPosition = FormStartPosition.CenterParent;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.ChkVisualizationText();
			}
		}

		private void aktualisierenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The selected node is remembered before the rebuild because BuildTreeViewItems
			// replaces the tree's nodes. m_IsInitializing stays true during the rebuild so that
			// handlers which check it, such as hpTextboxEbene_TextChanged, do not write into rows.
			System.Windows.Forms.TreeNode selectedNode = this.treeViewObjects.SelectedNode;
			this.m_IsInitializing = true;
			this.InitDBObjekte();
			this.InitBindingSource();
			this.BuildTreeViewItems();
			this.m_IsInitializing = false;
			if (selectedNode != null)
			{
				// The new node is found by Name at every depth, and the first match is selected.
				TreeNode[] objs = this.treeViewObjects.Nodes.Find(selectedNode.Name, true);
				if ((objs != null) && (objs.Length > 0))
				{
					this.treeViewObjects.SelectedNode = objs[0];
					this.treeViewObjects.SelectedNode.EnsureVisible();
					// EnsureVisible can scroll the tree sideways. Sending WM_HSCROLL with SB_LEFT
					// moves it back to the left edge.
					SCStd.SendMessage(this.treeViewObjects.Handle, (int)SCStd.WM.WM_HSCROLL, (int)SCStd.SB.SB_LEFT, 0);
				}
			}
		}


		private void comboBoxRechtsstand_SelectedIndexChanged(object sender, EventArgs e)
		{
			HPComboboxItem hPcombobox;
			if ((hPcombobox = (comboBoxRechtsstand.SelectedItem as HPComboboxItem)) != null)
			{
				// The item's Value is converted to Int16 before it is stored in the RECHTSSTAND
				// column.
				this.m_CurrentRow["RECHTSSTAND"] = Convert.ToInt16(hPcombobox.Value.ToString());
			}
		}

		private void checkBoxCommand_CheckedChanged(object sender, EventArgs e)
		{
			if (this.IsUpdating == false)
            {
				CheckBox checkBox = (CheckBox)sender;
				// The checkbox Tag holds the name of the m_CurrentRow column it edits, and the
				// value is stored as the string "1" or "0".
				string CommandName = (string)checkBox.Tag;
				this.m_CurrentRow[CommandName] = checkBox.Checked ? "1" : "0";
				// Only the OBJBEF checkbox also changes the enabled state of the command text box
				// and updates the red/green state.
				if (CommandName == "OBJBEF")
                {
					this.RefreshtextBoxCommandEnabledState();
					this.ChkRedGreen();
                }
			}
			// The save button state is refreshed even when IsUpdating suppressed the write to the
			// row.
			this.EnableButtonSave();
		}

		private void hpTextboxCommand_TextChanged(object sender, EventArgs e)
		{
			this.EnableButtonSave();
		}
		/// <summary>
		/// Prüfung und Belegung der Ausgabe in eine Überlappungsebene.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void hpTextboxEbene_TextChanged(object sender, EventArgs e)
		{
			// m_IsInitializing is set during the update so that the radio button changes made
			// here, and any re-entry into this handler, do not write into the row again.
			if (this.m_IsInitializing == false)
			{
				if (this.IsUpdating == false)
				{
					this.m_IsInitializing = true;
					// An empty text or "0" means island output, and any other text means overlay.
					// For example, "3" checks radioButtonOverlay and sets UEBERL to "1", while "0"
					// checks radioButtonIsland and sets UEBERL to "0".
					this.radioButtonOverlay.Checked = this.hpTextboxEbene.Text.Length > 0 && this.hpTextboxEbene.Text != "0" ? true : false;
					this.radioButtonIsland.Checked = this.hpTextboxEbene.Text.Length == 0 || this.hpTextboxEbene.Text == "0" ? true : false;
					// The radio buttons are updated even when no row is current, but EBENE and
					// UEBERL are written only when m_CurrentRow is set.
					if (this.m_CurrentRow != null)
					{
						this.m_CurrentRow["EBENE"] = this.hpTextboxEbene.Text;
						this.m_CurrentRow["UEBERL"] = this.hpTextboxEbene.Text.Length > 0 && this.hpTextboxEbene.Text != "0" ? "1" : "0";
					}
					this.m_IsInitializing = false;
				}
			}
		}
	}
}
