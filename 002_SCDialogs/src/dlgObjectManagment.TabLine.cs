/*
 * Event handlers and data-binding setup for the line, symbol and hatch tabs of the object dialog,
 * all editing the shared record m_CurrentRow. Flags are stored as text codes ("0"/"1", "pause",
 * "0"–"3") or as 1/-1. Binding Format and Parse lambdas map those codes to control states, and
 * many CheckedChanged handlers also write the same code straight into m_CurrentRow. Sub-dialogs
 * for line type and colour, block search and RGB colour are preloaded from the row and write back
 * only when closed with OK. On the hatch tab, picking a file fills the pattern list, and picking a
 * pattern stores "name,extension" in HPNAME or HPNAME_F, depending on the BW/CO radio button.
 * InitTabHatch must run before the hatch handlers, because it creates ocxHatchPreview, which they
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using SCManagerResources;
using SCStandard;
using HPControls;
using AxHATCHPATTERNLib;

namespace SCDialogs
{
    public partial class dlgObjectManagment : Form
    {
        /// <summary>
        /// Edits the P3_* line type, colour and line-scale fields through a modal sub-dialog, with
        /// its line-width controls hidden.
        /// </summary>
        private void buttonP3LTyp_Click(object sender, EventArgs e)
        {
            dlgObjectManagement_LinTypFarbe dlg = new dlgObjectManagement_LinTypFarbe();
            dlg.HideLineWidthControls();

            // Each "by layer" flag is stored as the string "1" or "0"; any value other than "1"
            // loads as false.
            dlg.LTypByLayer = (string)m_CurrentRow["P3_LIBYLAY"] == "1";
            dlg.LTyp = (string)m_CurrentRow["P3_LTP"];

            dlg.ColorByLayer = (string)m_CurrentRow["P3_FABYLAY"] == "1";
            dlg.CADColor = (string)m_CurrentRow["P3_FAR"];
            dlg.RGBColor = (string)m_CurrentRow["P3_FARRGB"];

            dlg.LineScaleByLayer = (string)m_CurrentRow["P3_LSBYLAY"] == "1";
            dlg.LineScale = (string)m_CurrentRow["P3_LTSCALE"];

            dlg.ShowDialog(this);

            if (dlg.DialogResult == DialogResult.OK)
            {
                // Copies all seven P3_* fields back only on OK; Cancel leaves the row unchanged.
                m_CurrentRow["P3_LIBYLAY"] = dlg.LTypByLayer ? "1" : "0";
                m_CurrentRow["P3_LTP"] = dlg.LTyp;
                m_CurrentRow["P3_FABYLAY"] = dlg.ColorByLayer ? "1" : "0";
                m_CurrentRow["P3_FAR"] = dlg.CADColor;
                m_CurrentRow["P3_FARRGB"] = dlg.RGBColor;
                m_CurrentRow["P3_LSBYLAY"] = dlg.LineScaleByLayer ? "1" : "0";
                m_CurrentRow["P3_LTSCALE"] = dlg.LineScale;
            }
            dlg = null;
            // Runs after both OK and Cancel, so the line info for index 3 is rebuilt from whatever
            // the row now holds.
            CreateLineInfo(3);
        }

        /// <summary>
        /// Writes the start block into both the end-block textbox and SYMB2, so the row matches the
        /// form without waiting for a binding.
        /// </summary>
        private void buttonLineEndblockIsStartBlock_Click(object sender, EventArgs e)
        {
            hpTextboxEndBlock.Text = hpTextboxStartBlock.Text;
            m_CurrentRow["SYMB2"] = hpTextboxStartBlock.Text;
        }

        /// <summary>
        /// The block search opens at the current start block, and only OK writes to SYMB. The
        /// symbol tab's block search writes to the same SYMB field.
        /// </summary>
        private void buttonLineSearchStartBlock_Click(object sender, EventArgs e)
        {
            dlgBlockSearch dlg = new dlgBlockSearch() { SelectedFile = hpTextboxStartBlock.Text };
            dlg.ShowDialog(this);
            if (dlg.DialogResult == DialogResult.OK)
            {
                hpTextboxStartBlock.Text = dlg.SelectedFile;
                m_CurrentRow["SYMB"] = dlg.SelectedFile;
            }
        }

        /// <summary>
        /// Same as the start-block search, but it fills the end-block textbox and SYMB2.
        /// </summary>
        private void buttonLineSearchEndBlock_Click(object sender, EventArgs e)
        {
            dlgBlockSearch dlg = new dlgBlockSearch() { SelectedFile = hpTextboxEndBlock.Text };
            dlg.ShowDialog(this);
            if (dlg.DialogResult == DialogResult.OK)
            {
                hpTextboxEndBlock.Text = dlg.SelectedFile;
                m_CurrentRow["SYMB2"] = dlg.SelectedFile;
            }
        }

        /// <summary>
        /// Binds two pairs of radio buttons to the numeric fields RSFP1VSZ and RSFP3VSZ. A stored 1
        /// checks the Right button and -1 checks the Left one. Any other value, such as 0, leaves
        /// both unchecked, because each Format tests for one exact value.
        /// </summary>
        private void BindVersatzRadioButtons()
        {
            Binding b;
            b = new Binding("Checked", objectsBindingSource, "RSFP1VSZ");
            // Convert.ToInt16 accepts either a number or numeric text. For example, "-1" formats
            // as false here and as true for radioButtonP2Left.
            b.Format += (s, args) => args.Value = Convert.ToInt16(args.Value) == 1;
            // Parse writes 1 when this button is checked and -1 otherwise. The Left binding writes
            // the mirror, so both bindings agree on the value.
            b.Parse += (s, args) => args.Value = (bool)args.Value ? 1 : -1;
            radioButtonP2Right.DataBindings.Add(b);

            b = new Binding("Checked", objectsBindingSource, "RSFP1VSZ");
            b.Format += (s, args) => args.Value = Convert.ToInt16(args.Value) == -1;
            b.Parse += (s, args) => args.Value = (bool)args.Value ? -1 : 1;
            radioButtonP2Left.DataBindings.Add(b);

            // Same Right/Left scheme as the pair above, applied to the field RSFP3VSZ.
            b = new Binding("Checked", objectsBindingSource, "RSFP3VSZ");
            b.Format += (s, args) => args.Value = Convert.ToInt16(args.Value) == 1;
            b.Parse += (s, args) => args.Value = (bool)args.Value ? 1 : -1;
            radioButtonP3Right.DataBindings.Add(b);

            b = new Binding("Checked", objectsBindingSource, "RSFP3VSZ");
            b.Format += (s, args) => args.Value = Convert.ToInt16(args.Value) == -1;
            b.Parse += (s, args) => args.Value = (bool)args.Value ? -1 : 1;
            radioButtonP3Left.DataBindings.Add(b);
        }

        /// <summary>
        /// PL_M_SCAL is inverted: "0" shows the fixed-size box checked, and anything else shows it
        /// unchecked.
        /// </summary>
        private void BindCheckBox()
        {
            Binding b;
            b = new Binding("Checked", objectsBindingSource, "PL_M_SCAL");
            b.Format += (s, args) => args.Value = (string)args.Value == "0";
            b.Parse += (s, args) => args.Value = (bool)args.Value ? "0" : "1";
            checkBoxLinefixedSize.DataBindings.Add(b);
        }

        /// <summary>
        /// Writes the same inverted code the binding's Parse would write, so the row is updated at
        /// once on each toggle.
        /// </summary>
        private void checkBoxLinefixedSize_CheckedChanged(object sender, EventArgs e)
        {
            m_CurrentRow["PL_M_SCAL"] = (checkBoxLinefixedSize.Checked ? "0" : "1");
        }

        /// <summary>
        /// Tests whether the current MODE is in a '#'-separated list read from the user setting
        /// OBJEKTVERWALTUNG/BlockLines, with a built-in fallback list.
        /// </summary>
        private bool IsBlockLine()
        {
            string[] sBlockLines = SCStd.GetDefaultUserSettingAsString("OBJEKTVERWALTUNG", "BlockLines", "MARKI6#MARK11").Split(new char[] { '#' });
            // Only MODE is upper-cased, so list entries must already be upper case. For example,
            // MODE "mark11" becomes "MARK11" and matches the fallback list, while a setting entry
            // "Mark11" would never match.
            return Array.IndexOf(sBlockLines, m_CurrentRow["MODE"].ToString().ToUpper()) > -1;
        }

        /******************** Symbol ***************************/
        private void InitTabSymbol()
        {
            // The three textboxes are bound with formatting enabled, so the binding handles
            // converting the row's values to and from text.
            InitComboAngles(comboBoxSymbolAngle);

            hpTextboxSymbolBlock.DataBindings.Add(new Binding("Text", objectsBindingSource, "SYMB", true));
            hpTextboxSymbolX.DataBindings.Add(new Binding("Text", objectsBindingSource, "S_X_FACT", true));
            hpTextboxSymbolY.DataBindings.Add(new Binding("Text", objectsBindingSource, "S_Y_FACT", true));
        }

        /// <summary>
        /// Same block search as the line tab's start block. On OK it writes SYMB, which also moves
        /// the start-block value shown on the line tab.
        /// </summary>
        private void buttonSymbolBlockSearch_Click(object sender, EventArgs e)
        {
            dlgBlockSearch dlg = new dlgBlockSearch() { SelectedFile = hpTextboxSymbolBlock.Text };
            dlg.ShowDialog(this);
            if (dlg.DialogResult == DialogResult.OK)
            {
                hpTextboxSymbolBlock.Text = dlg.SelectedFile;
                m_CurrentRow["SYMB"] = hpTextboxSymbolBlock.Text;
            }

            dlg = null;
        }

        private void hpTextboxSymbolBlock_TextChanged(object sender, EventArgs e)
        {
            UpdateSymbolPreview();
        }

        /// <summary>
        /// Looks up the folder for "&lt;name&gt;.dwg" through the support path, then builds
        /// "&lt;folder&gt;\&lt;name&gt;.DWG". For example, text "ABC" gives
        /// "&lt;folder&gt;\ABC.DWG".
        /// </summary>
        private void UpdateSymbolPreview()
        {
            string sPath = Path.Combine(SCStd.GetSupportPathForFile(hpTextboxSymbolBlock.Text + ".dwg"), hpTextboxSymbolBlock.Text) + ".DWG";
            if (File.Exists(sPath))
            {
                hpdwgPreviewSymbol.FileName = sPath;
            }
            else 
            {
                // An empty FileName clears the preview when the drawing file does not exist, so a
                // previous symbol is not left showing.
                hpdwgPreviewSymbol.FileName = "";
            }
        }

        /// <summary>
        /// S_WIN holds either the marker "pause" (screen angle) or an angle value. Checking the box
        /// disables the angle controls and stores "pause"; unchecking it resets the angle to "0".
        /// </summary>
        private void checkBoxSymbolAngleScreen_CheckedChanged(object sender, EventArgs e)
        {
            labelSymbolAngle.Enabled = !checkBoxSymbolAngleScreen.Checked;
            comboBoxSymbolAngle.Enabled = !checkBoxSymbolAngleScreen.Checked;
            comboBoxSymbolAngle.Text = checkBoxSymbolAngleScreen.Checked ? "" : "0";
            m_CurrentRow["S_WIN"] = checkBoxSymbolAngleScreen.Checked ? "pause" : "0";
        }

        private void radioButtonSymbol_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles every symbol scale radio button. The X/Y factor inputs are enabled only in
        /// numeric mode, and M_SCAL gets the code of whichever button is checked: numeric "0",
        /// scale "1", screen "2", Signothek "3".
        /// </summary>
        private void radioButtonSymbol_CheckedChanged(object sender, EventArgs e)
        {
            labelSymbolX.Enabled = radioButtonSymbolNumeric.Checked;
            labelSymbolY.Enabled = radioButtonSymbolNumeric.Checked;
            hpTextboxSymbolX.Enabled = radioButtonSymbolNumeric.Checked;
            hpTextboxSymbolY.Enabled = radioButtonSymbolNumeric.Checked;
            // When no button is checked yet, for example while the group is switching, the chain
            // writes nothing and M_SCAL keeps its value.
            if (radioButtonSymbolNumeric.Checked)
            {
                m_CurrentRow["M_SCAL"]="0";
            }
            else if (radioButtonSymbolScale.Checked)
            {
                m_CurrentRow["M_SCAL"]="1";
            }
            else if (radioButtonSymbolScreen.Checked)
            {
                m_CurrentRow["M_SCAL"]="2";
            }
            else if (radioButtonSymbolSignothek.Checked)
            {
                m_CurrentRow["M_SCAL"]="3";
            }

        }

        /// <summary>
        /// MITDLG is inverted ("0" means checked), MITTBOX is direct ("1" means checked), and S_WIN
        /// is checked only for the exact lowercase "pause".
        /// </summary>
        private void BindSymbolCheckBoxes()
        {
            Binding b;
            b = new Binding("Checked", objectsBindingSource, "MITDLG");
            b.Format += (s, args) => args.Value = (string)args.Value == "0";
            b.Parse += (s, args) => args.Value = (bool)args.Value ? "0" : "1";
            checkBoxSymbolInsertWithout.DataBindings.Add(b);

            b = new Binding("Checked", objectsBindingSource, "MITTBOX");
            b.Format += (s, args) => args.Value = (string)args.Value == "1";
            b.Parse += (s, args) => args.Value = (bool)args.Value ? "1" : "0";
            checkBoxSymbolAddText.DataBindings.Add(b);

            b = new Binding("Checked", objectsBindingSource, "S_WIN");
            b.Format += (s, args) => args.Value = (string)args.Value == "pause";
            b.Parse += (s, args) => args.Value = (bool)args.Value ? "pause" : "0";
            checkBoxSymbolAngleScreen.DataBindings.Add(b);

        }

        /// <summary>
        /// All four radio buttons share M_SCAL. Each formats as checked only for its own code, and
        /// each Parse writes its code when checked and "" when not.
        /// </summary>
        private void BindSymbolRadioButtons()
        {
            Binding b;
            b = new Binding("Checked", objectsBindingSource, "M_SCAL");
            b.Format += (s, args) => args.Value = (string)args.Value == "0";
            b.Parse += (s, args) => args.Value = (bool)args.Value ? "0" : "";
            radioButtonSymbolNumeric.DataBindings.Add(b);

            b = new Binding("Checked", objectsBindingSource, "M_SCAL");
            b.Format += (s, args) => args.Value = (string)args.Value == "1";
            b.Parse += (s, args) => args.Value = (bool)args.Value ? "1" : "";
            radioButtonSymbolScale.DataBindings.Add(b);

            b = new Binding("Checked", objectsBindingSource, "M_SCAL");
            b.Format += (s, args) => args.Value = (string)args.Value == "2";
            b.Parse += (s, args) => args.Value = (bool)args.Value ? "2" : "";
            radioButtonSymbolScreen.DataBindings.Add(b);

            b = new Binding("Checked", objectsBindingSource, "M_SCAL");
            b.Format += (s, args) => args.Value = (string)args.Value == "3";
            b.Parse += (s, args) => args.Value = (bool)args.Value ? "3" : "";
            radioButtonSymbolSignothek.DataBindings.Add(b);
        }

        /// <summary>
        /// Pushes the row's symbol flags into the controls by hand and then refreshes which
        /// controls are enabled. It works without a current row, leaving everything disabled.
        /// </summary>
        private void UpdateTabSymbol()
        {
            if (m_CurrentRow != null)
            {
                // Saves S_WIN first, because setting checkBoxSymbolAngleScreen fires its
                // CheckedChanged handler, which overwrites S_WIN with "pause" or "0". For example,
                // a stored "45" that unchecks the box would become "0".
                string val = (string)m_CurrentRow["S_WIN"];
                checkBoxSymbolInsertWithout.Checked  = (string)m_CurrentRow["MITDLG"] == "0";
                checkBoxSymbolAddText.Checked        = (string)m_CurrentRow["MITTBOX"] == "1";
                checkBoxSymbolAngleScreen.Checked    = (string)m_CurrentRow["S_WIN"] == "pause";
                // Restores the saved angle if the handler replaced it, so loading a record never
                // changes its data.
                if ((string)m_CurrentRow["S_WIN"] != val)
                {
                    m_CurrentRow["S_WIN"] = val;
                }

                radioButtonSymbolNumeric.Checked     = (string)m_CurrentRow["M_SCAL"] == "0";
                radioButtonSymbolScale.Checked       = (string)m_CurrentRow["M_SCAL"] == "1";
                radioButtonSymbolScreen.Checked      = (string)m_CurrentRow["M_SCAL"] == "2";
                radioButtonSymbolSignothek.Checked   = (string)m_CurrentRow["M_SCAL"] == "3";

                // A case-insensitive test here, unlike the checkbox: any spelling of "pause"
                // blanks the angle combo, and any other value is shown as the angle text.
                if (val.ToUpper() == "PAUSE")
                {
                    comboBoxSymbolAngle.Text = "";
                }
                else
                {
                    comboBoxSymbolAngle.Text = val;
                }
            }
            CheckSymbolControls();
        }

        /// <summary>
        /// Enables every direct child of the symbol tab when FLAECHE is 1 and MITSYMB is 1, or when
        /// FLAECHE is 3, 6 or 9. Otherwise, or with no current row, all of them are disabled.
        /// </summary>
        private void CheckSymbolControls()
        {
            bool enabled = false;
            if (m_CurrentRow != null)
            {
                int iFlaech = Convert.ToInt16(m_CurrentRow["FLAECHE"]);
                // The empty-string test on MITSYMB runs before Convert.ToInt32, which would throw
                // on "". For example, FLAECHE 1 with MITSYMB "" gives disabled, and FLAECHE 6
                // ignores MITSYMB.
                if ((iFlaech == 1 && (string)m_CurrentRow["MITSYMB"] != ""  && Convert.ToInt32(m_CurrentRow["MITSYMB"]) == 1) || iFlaech == 3 || iFlaech == 6 || iFlaech == 9)
                {
                    enabled = true;
                }
            }

            foreach (Control ctrl in tabPageSymbol.Controls)
            {
                ctrl.Enabled = enabled;
            }
        }

        /// <summary>
        /// Keeps the inverted MITDLG mapping: checked stores "0".
        /// </summary>
        private void checkBoxSymbolInsertWithout_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CurrentRow != null)
            {
                m_CurrentRow["MITDLG"] = checkBoxSymbolInsertWithout.Checked ? "0" : "1";
            }
        }

        private void checkBoxSymbolAddText_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CurrentRow != null)
            {
                m_CurrentRow["MITTBOX"] = checkBoxSymbolAddText.Checked ? "1" : "0";
            }
        }

        /// <summary>
        /// Any selected angle overwrites S_WIN, the same field that holds the "pause" marker, so
        /// picking an angle ends screen-angle mode in the data.
        /// </summary>
        private void comboBoxSymbolAngle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_CurrentRow != null)
            { 
                m_CurrentRow["S_WIN"] = comboBoxSymbolAngle.Text;
            }
        }

        /******************** Hatch ***************************/
        private void InitTabHatch()
        {
            // Columns are created before the file list is filled, so its auto-resize has columns
            // to size. InitHatchPreview runs last and creates the preview control the selection
            // handlers use.
            CreateHatchListViewColumns();
            FillHatchListViewFiles();
            FillRadioPics();
            InitComboAngles(comboBoxHatchAngle);
            InitComboAngles(comboBoxHatchGradientAngle);
            InitComboAngles(comboBoxStepHatchAngle);
            FillHatchTransparancyCombo();
            InitHatchPreview();
        }

        /// <summary>
        /// Builds the preview control at runtime in place of the pictureBoxHatchPreview
        /// placeholder, copying its position, size and parent, then hides the placeholder.
        /// </summary>
        private void InitHatchPreview()
        {
            try
            {
                ocxHatchPreview = new AxHATCHPATTERNLib.AxHatchPattern();
                ocxHatchPreview.Location = pictureBoxHatchPreview.Location;
                ocxHatchPreview.Size = pictureBoxHatchPreview.Size;
                pictureBoxHatchPreview.Parent.Controls.Add(ocxHatchPreview);
                ocxHatchPreview.BorderStyle = 1;
                ocxHatchPreview.Metric = true;
                pictureBoxHatchPreview.Hide();
                ocxHatchPreview.Visible = true;
                ocxHatchPreview.Show();
                ocxHatchPreview.BringToFront();
                // The inner try lets the control stay in place even if setting its colour or zoom
                // fails; that failure is only logged.
                try
                {
                    ocxHatchPreview.BackColor = Color.FromName("White");
                    ocxHatchPreview.AutoZoom = 6;
                }
                catch (Exception ex)
                {
                    SCStd.WriteSCErrorLog(ex, "Fehler bei der Initialisierung der Hatchvorschau");
                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler beim Initialisieren der Hatchvorschau");
            }
        }

        /// <summary>
        /// Refreshes the pattern preview from the two list selections, then selects the gradient
        /// radio button that matches the stored pattern name. Exceptions in the first part are
        /// logged and do not stop the second.
        /// </summary>
        private void UpdateHatchPreview()
        {
            // Schraffurvorschau
            try
            {
                if (listViewHatchFiles.SelectedItems.Count > 0 && listViewHatchHatches.SelectedItems.Count > 0)
                {
                    // SubItems[1] is the directory column filled by FillHatchListViewFiles, so the
                    // path is directory plus file name.
                    string sPath = Path.Combine(listViewHatchFiles.SelectedItems[0].SubItems[1].Text,listViewHatchFiles.SelectedItems[0].Text);
                    if (File.Exists(sPath))
                    {
                        sPath += "(" + listViewHatchHatches.SelectedItems[0].Text + ")";
                        ocxHatchPreview.Pattern = sPath;
                        ocxHatchPreview.Refresh();
                        labelHatchPatternHint.Visible = false;
                    }
                    else 
                    {
                        labelHatchPatternHint.Visible = true;
                        labelHatchPatternHint.BringToFront();
                    }
                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler bei der Schraffurvorschau");
            }

            // Farbverlaufsvorschau
            string GradientStlye = string.Empty;
            // Reads HPNAME for BW or HPNAME_F for CO. If neither button is checked, the string
            // stays empty and no gradient button changes.
            if (radioButtonGradientBW.Checked)
            {
                GradientStlye = (string)m_CurrentRow["HPNAME"];
            }
            if (radioButtonGradientCO.Checked)
            {
                GradientStlye = (string)m_CurrentRow["HPNAME_F"];
            }
            if (GradientStlye != string.Empty)
            {
                // Matches a gradient radio button whose Tag equals the whole stored value. Values
                // that carry a ",extension" suffix match only if a Tag holds that same text.
                RadioButton rb = groupBoxHatchGradient.Controls.OfType<RadioButton>().FirstOrDefault(_ => (string)_.Tag == GradientStlye);
                if (rb != null)
                {
                    rb.Checked = true;
                }
            }
        }

        /// <summary>
        /// Adds one list of angles, from SCStd.GetAngles(30), to all three hatch angle combos, so
        /// they offer the same choices.
        /// </summary>
        private void FillHatchAngleCombo()
        {
            List<string> Angles = SCStd.GetAngles(30);
            foreach (string strWinkel in Angles)
            {
                comboBoxHatchAngle.Items.Add(strWinkel);
                comboBoxHatchGradientAngle.Items.Add(strWinkel);
                comboBoxStepHatchAngle.Items.Add(strWinkel);
            }
        }

        /// <summary>
        /// Adds the same transparency list, from SCStd.GetTransparencyValues(10, true), to the
        /// plain, gradient and step hatch combos.
        /// </summary>
        private void FillHatchTransparancyCombo()
        {
            List<string> values = SCStd.GetTransparencyValues(10, true);
            foreach (string val in values)
            {
                comboBoxHatchTransparency.Items.Add(val);
                comboBoxHatchGradientTransparency.Items.Add(val);
                comboBoxStepHatchTransparency.Items.Add(val);
            }
        }

        /// <summary>
        /// Gives each of the nine gradient radio buttons its own picture, grad_01 to grad_09, from
        /// the project resources.
        /// </summary>
        private void FillRadioPics()
        {
            Bitmap pic;

            pic = Properties.Resources.grad_01;
            radioButtonHatchGradientLinear.Image = pic;

            pic = Properties.Resources.grad_02;
            radioButtonHatchGradientZylindric.Image = pic;

            pic = Properties.Resources.grad_03;
            radioButtonInversZylindric.Image = pic;

            pic = Properties.Resources.grad_04;
            radioButtonSpherical.Image = pic;

            pic = Properties.Resources.grad_05;
            radioButtonInversSpherical.Image = pic;

            pic = Properties.Resources.grad_06;
            radioButtonHalfSpherical.Image = pic;

            pic = Properties.Resources.grad_07;
            radioButtonInversHalfSpherical.Image = pic;

            pic = Properties.Resources.grad_08;
            radioButtonCurved.Image = pic;

            pic = Properties.Resources.grad_09;
            radioButtonInversCurved.Image = pic;

            pic = null;
        }

        /// <summary>
        /// The file list gets a name column and a "Verzeichnis" column. Other methods read that
        /// second column back as SubItems[1] to rebuild full paths.
        /// </summary>
        private void CreateHatchListViewColumns()
        {
            ColumnHeader column;
            column = new ColumnHeader();
            column.Text = "Schraffurmusterdatei";
            column.Width = listViewHatchFiles.Width - 2;
            listViewHatchFiles.Columns.Add(column);

            column = new ColumnHeader();
            column.Text = "Verzeichnis";
            listViewHatchFiles.Columns.Add(column);

            column = new ColumnHeader();
            column.Text = "Schraffurmuster";
            column.Width = listViewHatchHatches.Width / 2; ;
            listViewHatchHatches.Columns.Add(column);

            column = new ColumnHeader();
            column.Text = "Beschreibung";
            listViewHatchHatches.Columns.Add(column);
        }

        /// <summary>
        /// Splits each hatch file path at its last backslash into a name and a directory. For
        /// example, "A\B\c.pat" gives "c.pat" and "A\B". A path with no backslash gets an empty
        /// directory.
        /// </summary>
        private void FillHatchListViewFiles()
        {
            List<string> HatchFiles = SCHatch.GetHatchFiles();
            foreach (string sPath in HatchFiles)
            {
                ListViewItem item = new ListViewItem();
                int pos = sPath.LastIndexOf("\\");
                if (pos > -1)
                {
                    item.Text = sPath.Substring(pos + 1);
                    item.SubItems.Add(sPath.Substring(0, pos));
                }
                else
                {
                    item.Text = sPath;
                    item.SubItems.Add("");
                }
                listViewHatchFiles.Items.Add(item);
            }

            // Sizes the columns to their content first, then to their headers.
            listViewHatchFiles.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewHatchFiles.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        /// <summary>
        /// Stores the selected pattern as "name,&lt;Tag of the checked Ignore/Outer/Normal
        /// button&gt;" in the visible textbox, in HPNAME (BW) or HPNAME_F (CO), and in the step
        /// hatch textbox.
        /// </summary>
        private void listViewHatchHatches_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (listViewHatchHatches.SelectedItems.Count > 0)
            {
                string sText = listViewHatchHatches.SelectedItems[0].Text + "," + GetHatchPatternExtension();
                hpTextboxHatchHPNAME.Text = sText;
                if (radioButtonHatchBW.Checked)
                {
                    m_CurrentRow["HPNAME"] = sText;
                }
                if (radioButtonHatchCO.Checked)
                {
                    m_CurrentRow["HPNAME_F"] = sText;
                }
                hpTextboxStepHatchName.Text = sText;
            }
        }

        private void listViewHatchHatches_MouseClick(object sender, MouseEventArgs e)
        {
            UpdateHatchPreview();
        }

        /// <summary>
        /// Returns the Tag of the first checked of the Ignore, Outer and Normal buttons.
        /// </summary>
        private string GetHatchPatternExtension()
        {
            if (radioButtonHatchIgnore.Checked)
            {
                return radioButtonHatchIgnore.Tag as string;
            }
            else if (radioButtonHatchOuter.Checked)
            {
                return radioButtonHatchOuter.Tag as string;
            }
            else if (radioButtonHatchNormal.Checked)
            {
                return radioButtonHatchNormal.Tag as string;
            }
            else
            {
                // Side effect: when none is checked, Ignore is checked here, so the form and the
                // returned suffix agree.
                radioButtonHatchIgnore.Checked = true;
                return radioButtonHatchIgnore.Tag as string;
            }
        }

        /// <summary>
        /// A new file replaces the pattern list and clears the preview, because the previous
        /// pattern no longer belongs to the selected file.
        /// </summary>
        private void listViewHatchFiles_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (listViewHatchFiles.SelectedItems.Count > 0)
            {
                ListViewItem item = listViewHatchFiles.SelectedItems[0];
                if (item != null)
                {
                    string sFullPath = Path.Combine(item.SubItems[1].Text, item.Text);
                    FillHatchListViewHatches(sFullPath);
                }
            }
            ocxHatchPreview.Pattern = "";
            labelHatchPatternHint.Visible = true;
            labelHatchPatternHint.BringToFront();

        }
        /// <summary>
        /// The list is cleared first, so a missing file or a file with no patterns leaves the list
        /// empty instead of stale.
        /// </summary>
        private void FillHatchListViewHatches(string HatchFile)
        {
            listViewHatchHatches.Items.Clear();
            if (File.Exists(HatchFile))
            {
                List<SCHatch> Hatches = SCHatch.GetHatchesFromFile(HatchFile);
                if (Hatches.Count > 0)
                {
                    foreach (SCHatch hatch in Hatches)
                    {
                        ListViewItem item = new ListViewItem() { Text = hatch.Name };
                        item.SubItems.Add(hatch.Comment);
                        listViewHatchHatches.Items.Add(item);
                    }

                    listViewHatchHatches.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                    listViewHatchHatches.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                }
            }
        }
        /// <summary>
        /// Replaces the suffix after the first comma with the Tag of the checked extension button,
        /// then stores the text in the same BW/CO field as pattern selection does.
        /// </summary>
        private void radioButtonHatch_Click(object sender, EventArgs e)
        {
            string Append = GetHatchPatternExtension();
            string sCombinedText = string.Empty;
            if (groupBoxHatch.Visible)
            {
                sCombinedText = hpTextboxHatchHPNAME.Text;
            }
            else
            {
                sCombinedText = hpTextboxStepHatchName.Text;
            }
            // Keeps everything up to and including the first comma. For example, "ANSI31,old"
            // becomes "ANSI31," and then gets the new suffix. A comma at index 0 does not count,
            // so ",x" becomes ",x," plus the suffix.
            if (sCombinedText.IndexOf(",") > 0)
            {
                sCombinedText = sCombinedText.Substring(0, sCombinedText.IndexOf(",") + 1);
            }
            else
            {
                sCombinedText += ",";
            }
            sCombinedText += Append;

            if (groupBoxHatch.Enabled)
            {
                hpTextboxHatchHPNAME.Text = sCombinedText;
            }
            else
            {
                hpTextboxStepHatchName.Text = sCombinedText;
            }

            if (radioButtonHatchBW.Checked)
            {
                m_CurrentRow["HPNAME"] = sCombinedText;
            }
            if (radioButtonHatchCO.Checked)
            {
                m_CurrentRow["HPNAME_F"] = sCombinedText;
            }

            // Runs after the row is updated, so the gradient settings see the new pattern name.
            SetHatchGradientValues();
        }

        /// <summary>
        /// Opens the colour dialog preset from "R,G,B" text. On OK it stores the new RGB text and
        /// its colour index, then writes both into the row.
        /// </summary>
        private void buttonHatchRGBColor_Click(object sender, EventArgs e)
        {
            try
            {
                // m_SearchRGB stays true only while the dialog runs; the finally block resets it
                // even when parsing or the dialog throws.
                m_SearchRGB = true;
                if (hpTextboxHatchColorRGB.Text.Length > 0)
                {
                    // Expects exactly three comma-separated integers. For example, "255,0,0"
                    // presets red, while malformed text throws before the dialog opens, and the
                    // error is logged.
                    string[] vals = hpTextboxHatchColorRGB.Text.Split(new char[] { ',' });
                    colorDialogRGB.Color = Color.FromArgb(Convert.ToInt16(vals[0]), Convert.ToInt16(vals[1]), Convert.ToInt16(vals[2]));
                }
                colorDialogRGB.FullOpen = true;
                DialogResult res = colorDialogRGB.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    hpTextboxHatchColorRGB.Text = colorDialogRGB.Color.R.ToString() + "," + colorDialogRGB.Color.G.ToString() + "," + colorDialogRGB.Color.B.ToString();
                    hpTextboxHatchColor.Text = SCStd.GetColorIndexFromRGB(hpTextboxHatchColorRGB.Text).ToString();
                    UpdateCurrentRowWithColors();
                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler bei der Auswahl einer RGB-Farbe für Schraffur");
            }
            finally
            {
                m_SearchRGB = false;
            }
        }

        /// <summary>
        /// On leaving the RGB box, recomputes the colour index from the typed RGB text and writes
        /// both into the row.
        /// </summary>
        private void hpTextboxHatchColorRGB_Leave(object sender, EventArgs e)
        {
            HPTextbox tb = (HPTextbox)sender;
            string sText = tb.Text;
            if (hpTextboxHatchColorRGB.Text.Length > 0)
            {
                if (radioButtonHatchBW.Checked)
                {
                    hpTextboxHatchColor.Text = SCStd.GetColorIndexFromRGB(hpTextboxHatchColorRGB.Text).ToString();
                }
                if (radioButtonHatchCO.Checked)
                {
                    hpTextboxHatchColor.Text = SCStd.GetColorIndexFromRGB(hpTextboxHatchColorRGB.Text).ToString();
                }
            }
            UpdateCurrentRowWithColors();
            // Puts back the text captured on entry, so the box shows exactly what was typed after
            // the row update.
            tb.Text = sText;
        }

        /// <summary>
        /// Chooses the field pair by the BW/CO button: HPCOLOR and HPCOL_RGB, or HPCOLOR_F and
        /// HPCOL_FRGB.
        /// </summary>
        private void UpdateCurrentRowWithColors()
        {
            string filedCol = string.Empty;
            string fieldColRgb = string.Empty;
            if (radioButtonHatchBW.Checked)
            {
                filedCol = "HPCOLOR";
                fieldColRgb = "HPCOL_RGB";
            }
            if (radioButtonHatchCO.Checked)
            {
                filedCol = "HPCOLOR_F";
                fieldColRgb = "HPCOL_FRGB";
            }
            m_CurrentRow[fieldColRgb] = hpTextboxHatchColorRGB.Text;
            m_CurrentRow[filedCol] = hpTextboxHatchColor.Text;
            // A non-empty RGB value wins over the typed index: the index field is recomputed from
            // RGB, so "255,0,0" stores the index derived from those values.
            if (hpTextboxHatchColorRGB.Text.Length > 0)
            {
                m_CurrentRow[filedCol] = SCStd.GetColorIndexFromRGB(hpTextboxHatchColorRGB.Text).ToString();
            }
        }
    }
}
