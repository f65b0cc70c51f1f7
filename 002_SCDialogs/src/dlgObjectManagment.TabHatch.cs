/*
 * Edits the hatch, gradient and step-hatch settings of the data row m_CurrentRow on one tab page.
 * The row holds two parallel column sets: plain names such as HPNAME and HPANG for the BW variant,
 * and _F-suffixed names for the CO variant. UpdateTabHatch splits the row's MODE into m_BWMode and
 * m_COMode and sets the gradient flags. It then runs visibility, radio selection, data binding,
 * combo filling, gradient selection and pattern selection in that order, because each later step
 * reads the Visible and Checked state set by the earlier ones. Text boxes are bound to columns
 * through objectsBindingSource, but the combos, check box, colour buttons and gradient radios
 * write straight into m_CurrentRow. The Reread methods pull such direct writes back into the bound
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using SCStandard;
using ClosedXML.Excel;
using HPControls;
using AxHATCHPATTERNLib;

namespace SCDialogs
{
    public partial class dlgObjectManagment : System.Windows.Forms.Form
    {

        /// <summary>
        /// Checks the colour index typed into the hatch colour box when focus leaves it, unless
        /// m_SearchRGB is set. A number outside 0 to 256 triggers a warning and is reset to "0". A
        /// valid number clears the RGB box, so the row keeps an index colour or an RGB colour, not
        /// both. Text that is not a number is left unchanged with no message, and any exception is
        /// logged rather than rethrown.
        /// </summary>
        void hpTextBoxHatchColor_Leave(object sender, System.EventArgs e)
        {
            try
            {
                if (m_SearchRGB == false)
                {
                    HPControls.HPTextbox ctrl = (HPControls.HPTextbox)sender;
                    int Value = 0;
                    if (int.TryParse(ctrl.Text, out Value))
                    {
                        if (Value < 0 || Value > 256)
                        {
                            System.Windows.Forms.MessageBox.Show("Der Wert " + Value.ToString() + " ist nicht zulässig!" + System.Environment.NewLine + "Bitte geben Sie einen Wert von 0-256 ein",
                                                          "Farbindex",
                                                          System.Windows.Forms.MessageBoxButtons.OK,
                                                          System.Windows.Forms.MessageBoxIcon.Warning);
                            ctrl.Text = "0";
                        }
                        else
                        {
                            hpTextboxHatchColorRGB.Text = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Verlassen des ACI-Eingabefeldes");
            }
        }
        /// <summary>
        /// Opens the CAD colour index dialog, seeded with the current index text or with "1" when
        /// the box is empty. On OK the chosen index replaces the text and the RGB box is cleared,
        /// matching what the Leave handler does for a typed index.
        /// </summary>
        void buttonHatchCADColorValue_Click(object sender, System.EventArgs e)
        {
            string Color = string.Empty;
            if (hpTextboxHatchColor.Text.Length > 0)
            {
                Color = hpTextboxHatchColor.Text;
            }
            try
            {
                SCDialogs.dlgCADColor ctrl = new SCDialogs.dlgCADColor(true);
                if (Color.Length > 0)
                {
                    ctrl.OldColor = Color;
                }
                else
                {
                    ctrl.OldColor = "1";
                }

                ctrl.ShowDialog(this);
                if (ctrl.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    hpTextboxHatchColor.Text = ctrl.NewColor;
                    hpTextboxHatchColorRGB.Text = "";
                }
                ctrl = null;
            }
            catch (Exception ex)
            {
                SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler bei der Hatch-Farbauswahl (Indexfarbe");
            }
        }
        /// <summary>
        /// Lets the user pick gradient colour 1 in the shared colorDialogRGB. On OK the colour is
        /// written as "R,G,B" text, for example 12,200,7 becomes "12,200,7". It goes into the text
        /// box and also directly into HPCOL_RGB or HPCOL_FRGB, depending on which gradient variant
        /// is checked.
        /// </summary>
        void buttonHatchGradientColor1_Click(object sender, System.EventArgs e)
        {

            if (hpTextboxHatchGradientColor1.Text.Length > 0)
            {
                try
                {
                    string[] rgb = hpTextboxHatchGradientColor1.Text.Split(',');
                    // The field must hold "R,G,B". Fewer parts, non-numeric parts or components
                    // outside 0 to 255 are logged, and the dialog opens with its previous colour.
                    colorDialogRGB.Color = Color.FromArgb(Convert.ToInt16(rgb[0]), Convert.ToInt16(rgb[1]), Convert.ToInt16(rgb[2]));
                }
                catch (Exception ex)
                {
                    SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Lesen der Verlaufsfarbe 1");
                }
            }
            // FullOpen shows the custom-colour part of the dialog. The dialog object is shared
            // with the colour 2 handler, so the colour from the last pick stays as the start value
            // whenever the parse above fails.
            colorDialogRGB.FullOpen = true;
            DialogResult res = colorDialogRGB.ShowDialog(this);
            if (res == DialogResult.OK)
            {

                hpTextboxHatchGradientColor1.Text = colorDialogRGB.Color.R.ToString() + "," + colorDialogRGB.Color.G.ToString() + "," + colorDialogRGB.Color.B.ToString();
                if (radioButtonGradientBW.Checked)
                {
                    m_CurrentRow["HPCOL_RGB"] = colorDialogRGB.Color.R.ToString() + "," + colorDialogRGB.Color.G.ToString() + "," + colorDialogRGB.Color.B.ToString();
                }
                if (radioButtonGradientCO.Checked)
                {
                    m_CurrentRow["HPCOL_FRGB"] = colorDialogRGB.Color.R.ToString() + "," + colorDialogRGB.Color.G.ToString() + "," + colorDialogRGB.Color.B.ToString();
                }

            }
        }
        /// <summary>
        /// Same flow as the colour 1 handler, but it writes the second gradient colour to HPCOL2RGB
        /// or HPCOL2FRGB. Here the parse of the existing text is not inside a try block.
        /// </summary>
        void buttonHatchGradientColor2_Click(object sender, System.EventArgs e)
        {

            if (hpTextboxHatchGradientColor2.Text.Length > 0)
            {
                // The text must split into at least three numeric parts in the 0 to 255 range.
                // Otherwise Convert or Color.FromArgb throws, and nothing in this handler catches
                // it.
                string[] rgb = hpTextboxHatchGradientColor2.Text.Split(',');
                colorDialogRGB.Color = Color.FromArgb(Convert.ToInt16(rgb[0]), Convert.ToInt16(rgb[1]), Convert.ToInt16(rgb[2]));
            }
            colorDialogRGB.FullOpen = true;
            DialogResult res = colorDialogRGB.ShowDialog(this);
            if (res == DialogResult.OK)
            {
                hpTextboxHatchGradientColor2.Text = colorDialogRGB.Color.R.ToString() + "," + colorDialogRGB.Color.G.ToString() + "," + colorDialogRGB.Color.B.ToString();
                if (radioButtonGradientBW.Checked)
                {
                    m_CurrentRow["HPCOL2RGB"] = colorDialogRGB.Color.R.ToString() + "," + colorDialogRGB.Color.G.ToString() + "," + colorDialogRGB.Color.B.ToString();
                }
                if (radioButtonGradientCO.Checked)
                {
                    m_CurrentRow["HPCOL2FRGB"] = colorDialogRGB.Color.R.ToString() + "," + colorDialogRGB.Color.G.ToString() + "," + colorDialogRGB.Color.B.ToString();
                }
            }
        }
        /// <summary>
        /// Entry point that rebuilds the whole tab from m_CurrentRow. When there is no row, or
        /// FLAECHE is 0 or above 5, every direct child of the tab page is disabled. Otherwise MODE
        /// is decoded and the dependent steps run in a fixed order, and any exception, such as a
        /// missing column or a short MODE string, is logged.
        /// </summary>
        void UpdateTabHatch()
        {
            try
            {
                if (m_CurrentRow == null || Convert.ToInt32(m_CurrentRow["FLAECHE"]) == 0 || Convert.ToInt32(m_CurrentRow["FLAECHE"]) > 5)
                {
                    foreach (Control ctrl in tabPageHatch.Controls)
                    {
                        ctrl.Enabled = false;
                    }
                }
                else
                {
                    if (m_CurrentRow != null)
                    {
                        string mode = (string)m_CurrentRow["MODE"];
                        string island = string.Empty;
                        // HPMODE and HPMODE_F hold "1" when that variant is drawn as a gradient
                        // instead of a pattern hatch.
                        m_GradientBW = (m_CurrentRow["HPMODE"].ToString() == "1") ? true : false;
                        m_GradientCO = (m_CurrentRow["HPMODE_F"].ToString() == "1") ? true : false;

                        string Ang = (string)m_CurrentRow["HPANG"];
                        string Ang_F = (string)m_CurrentRow["HPANG_F"];
                        string Trans = m_CurrentRow["HPTRANS"].ToString();
                        string Trans_F = m_CurrentRow["HPTRANS_F"].ToString();
                        if (Trans == "-1")
                            Trans = "vonLayer";
                        if (Trans == "-2")
                            Trans = "vonBlock";
                        if (Trans_F == "-1")
                            Trans_F = "vonLayer";
                        if (Trans_F == "-2")
                            Trans_F = "vonBlock";
                        // MODE is read as two 2-character codes at positions 0 and 3. For example,
                        // "ha_so" becomes BW "HA" and CO "SO". A MODE shorter than five characters
                        // makes Substring throw, which ends in the catch below. For "MARK12" the
                        // codes are "MA" and "K1", which match no list, so that mode is handled by
                        // its explicit checks.
                        mode = mode.ToUpper();
                        m_BWMode = mode.Substring(0, 2);
                        m_COMode = mode.Substring(3, 2);
                        // These lists are tested with string.Contains, a substring test. So any
                        // two-character piece of the list counts as a match, not only the codes
                        // between the underscores.
                        m_AllModes = "HA_HF_SO_RA";
                        m_GradientModes = "HA_HF_SO";
                        m_HatchModes = "HA_HF_SO";

                        // RA (step hatch) is in m_AllModes but not in m_GradientModes, so a
                        // step-hatch variant can select hatch but never gradient.
                        groupBoxHatchVersion.Enabled = true;
                        radioButtonHatchBW.Enabled = m_AllModes.Contains(m_BWMode);
                        radioButtonGradientBW.Enabled = m_GradientModes.Contains(m_BWMode);
                        radioButtonHatchCO.Enabled = (m_AllModes.Contains(m_COMode) || mode == "MARK12");
                        radioButtonGradientCO.Enabled = m_GradientModes.Contains(m_COMode);
                        // The order matters. The bindings and combos depend on the Visible and
                        // Checked states set by the first two calls. The gradient and pattern
                        // selection come last so that they override the island radio chosen from
                        // the row.
                        SetGroupBoxVisibility();
                        ChkHatchRadioButtons();
                        CreateHatchDataBindings();
                        FillHatchCombos();

                        SetHatchGradientValues();
                        SelectHatchPattern();
                    }
                }
            }
            catch (Exception ex)
            {
                SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Aktualisieren der KK Schraffur");
            }
        }
        /// <summary>
        /// Derives which group boxes are shown from the two mode codes, the gradient flags,
        /// m_GradientDefinition and MARK12. The BW variant takes precedence: the CO variant only
        /// decides a group when m_BWMode is not a known code. In each expression &amp;&amp; binds
        /// tighter than ||, so a trailing "|| MARK12" or "|| m_GradientDefinition" applies to the
        /// whole test. Example: for MODE "HA_RA" with HPMODE "0", the hatch group is shown and the
        /// step-hatch group is hidden, because BW "HA" is a known code.
        /// </summary>
        void SetGroupBoxVisibility()
        {
            bool MARK12 = ((string)m_CurrentRow["MODE"] == "MARK12");
            // The source group, which holds the pattern file and pattern lists used by
            // SelectHatchPattern, is enabled when either variant is a pattern hatch without
            // gradient.
            groupBoxHatchSource.Enabled = (m_AllModes.Contains(m_BWMode) && !m_GradientBW || m_AllModes.Contains(m_COMode) && !m_GradientCO)|| MARK12;
            bool HatchVisible = (m_HatchModes.Contains(m_BWMode) && !m_GradientBW || !m_HatchModes.Contains(m_BWMode) && m_HatchModes.Contains(m_COMode) && !m_GradientCO) && !m_GradientDefinition|| MARK12;
            groupBoxHatch.Visible = HatchVisible;
            groupBoxHatch.Enabled = HatchVisible;
            // The island group does not depend on the gradient flags, so it stays visible for a
            // gradient too. The gradient name stores an island suffix as well.
            HatchVisible = m_HatchModes.Contains(m_BWMode) || !m_HatchModes.Contains(m_BWMode) && m_HatchModes.Contains(m_COMode)|| MARK12;
            groupBoxHatchIsland.Visible = HatchVisible;
            groupBoxHatchIsland.Enabled = HatchVisible;
            // The preview is shown only for pattern hatches, never while a gradient is being
            // defined, unless the mode is MARK12.
            ocxHatchPreview.Visible = (!m_GradientBW || !m_AllModes.Contains(m_BWMode) && !m_GradientCO) && !m_GradientDefinition || MARK12;
            HatchVisible = ((m_GradientModes.Contains(m_BWMode) && m_GradientBW) || (!m_AllModes.Contains(m_BWMode) && m_GradientCO)) || m_GradientDefinition;
            groupBoxHatchGradient.Visible = HatchVisible;
            groupBoxHatchGradient.Enabled = HatchVisible;
            // The step-hatch group is shown when the deciding variant has code "RA".
            HatchVisible = ((m_BWMode == "RA" || !m_AllModes.Contains(m_BWMode) && m_COMode == "RA") && !m_GradientDefinition);
            groupBoxStepHatch.Visible = HatchVisible;
            groupBoxStepHatch.Enabled = HatchVisible;
        }
        /// <summary>
        /// Selects the gradient type radio and the centred check box from the gradient name of the
        /// checked gradient variant. It runs only while the gradient group is visible. The stored
        /// name has the form "TYPE,_X", as written by radioButtonGradient_CheckedChanged. When
        /// neither gradient radio is checked, the name stays empty and nothing changes.
        /// </summary>
        void SetHatchGradientValues()
        {
            if (m_CurrentRow != null)
            {
                if (groupBoxHatchGradient.Visible)
                {
                    string GradientMode = string.Empty;
                    if (radioButtonGradientBW.Checked)
                    {
                        GradientMode = (string)m_CurrentRow["HPNAME"];
                        checkBoxHatchGradientCentered.Checked = Convert.ToInt32(m_CurrentRow["HPZENT"].ToString()) == 1;
                    }
                    if (radioButtonGradientCO.Checked)
                    {
                        GradientMode = (string)m_CurrentRow["HPNAME_F"];
                        checkBoxHatchGradientCentered.Checked = Convert.ToInt32(m_CurrentRow["HPZENT_F"].ToString()) == 1;
                    }
                    if (GradientMode.Length > 0)
                    {
                        GradientMode = GradientMode.ToUpper();
                        string Island = string.Empty;
                        // Example: "LINEAR,_I" gives Island ",_I" and GradientMode "LINEAR". A
                        // name without one of these three suffixes is used whole and leaves the
                        // island radios unchanged.
                        if (GradientMode.EndsWith(",_O") || GradientMode.EndsWith(",_I") || GradientMode.EndsWith(",_N"))
                        {
                            Island = GradientMode.Substring(GradientMode.Length - 3, 3);
                            GradientMode = GradientMode.Substring(0, GradientMode.Length - 3);
                        }
                        // Each gradient type radio carries its type name in Tag. The match ignores
                        // case, and when no Tag matches, the current selection stays as it is.
                        RadioButton rb = groupBoxHatchGradient.Controls.OfType<RadioButton>().Where(r => ((string)r.Tag).ToUpper() == GradientMode.ToUpper()).FirstOrDefault();
                        if (rb != null)
                        {
                            rb.Checked = true;
                        }
                        if (Island.Length > 0)
                        {
                            SetHatchIslandValue(Island);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies angle and transparency from the row into the combos of each visible group, using
        /// the BW columns when a BW radio is checked and the _F columns when a CO radio is checked.
        /// In the hatch and gradient combos, -1 and -2 are shown as the labels "vonLayer" and
        /// "vonBlock". The transparency handlers turn those labels back into -1 and -2. The
        /// step-hatch combo receives the stored number as it is.
        /// </summary>
        void FillHatchCombos()
        {
            if (m_CurrentRow != null)
            {
                string Trans = m_CurrentRow["HPTRANS"].ToString();
                string Trans_F = m_CurrentRow["HPTRANS_F"].ToString();
                if (Trans == "-1")
                    Trans = "vonLayer";
                if (Trans == "-2")
                    Trans = "vonBlock";
                if (Trans_F == "-1")
                    Trans_F = "vonLayer";
                if (Trans_F == "-2")
                    Trans_F = "vonBlock";

                if (groupBoxHatch.Visible)
                {
                    if (radioButtonHatchBW.Checked || radioButtonGradientBW.Checked)
                    {
                        comboBoxHatchAngle.Text = (string)m_CurrentRow["HPANG"];
                        comboBoxHatchTransparency.Text = Trans;
                    }
                    if (radioButtonHatchCO.Checked || radioButtonGradientCO.Checked)
                    {
                        comboBoxHatchAngle.Text = (string)m_CurrentRow["HPANG_F"];
                        comboBoxHatchTransparency.Text = Trans_F;
                    }
                }
                if (groupBoxHatchGradient.Visible)
                {
                    if (radioButtonHatchBW.Checked || radioButtonGradientBW.Checked)
                    {
                        comboBoxHatchGradientAngle.Text = (string)m_CurrentRow["HPANG"];
                        comboBoxHatchGradientTransparency.Text = Trans;
                    }
                    if (radioButtonHatchCO.Checked || radioButtonGradientCO.Checked)
                    {
                        comboBoxHatchGradientAngle.Text = (string)m_CurrentRow["HPANG_F"];
                        comboBoxHatchGradientTransparency.Text = Trans_F;
                    }
                }
                if (groupBoxStepHatch.Visible)
                {
                    if (radioButtonHatchBW.Checked || radioButtonGradientBW.Checked)
                    {
                        comboBoxStepHatchAngle.Text = (string)m_CurrentRow["HPANG"];
                        comboBoxStepHatchTransparency.Text = m_CurrentRow["HPTRANS"].ToString();
                    }
                    if (radioButtonHatchCO.Checked || radioButtonGradientCO.Checked)
                    {
                        comboBoxStepHatchAngle.Text = (string)m_CurrentRow["HPANG_F"];
                        comboBoxStepHatchTransparency.Text = m_CurrentRow["HPTRANS_F"].ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Walks the control tree and removes the first binding from every control. The walk goes
        /// down only into controls with more than one child. CreateHatchDataBindings adds at most
        /// one binding per control, which is why removing index 0 is enough for the controls it
        /// binds.
        /// </summary>
        void RemoveHatchDataBindings(Control.ControlCollection Controls)
        {
            foreach (Control ctrl in Controls)
            {
                if (ctrl.Controls.Count > 1)
                {
                    RemoveHatchDataBindings(ctrl.Controls);
                }
                if (ctrl.DataBindings.Count > 0)
                {
                    ctrl.DataBindings.Remove(ctrl.DataBindings[0]);
                }
            }
        }
        /// <summary>
        /// Rebinds the text boxes of the visible groups to the column set of the checked variant.
        /// The old bindings are cleared first, because adding a second binding for the same "Text"
        /// property throws. This must run after SetGroupBoxVisibility and after the radio buttons
        /// are set, since it reads Visible and Checked. Both gradient colour boxes share HPCOL_RGB
        /// or HPCOL_FRGB with the hatch RGB box.
        /// </summary>
        void CreateHatchDataBindings()
        {
            RemoveHatchDataBindings(tabPageHatch.Controls);
            if (groupBoxHatch.Visible)
            {
                if (radioButtonHatchBW.Checked)
                {
                    hpTextboxHatchHPNAME.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPNAME", true));
                    hpTextboxHatchFactor.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPSCALE", true));
                    hpTextboxHatchColor.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPCOLOR", true));
                    hpTextboxHatchColorRGB.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPCOL_RGB", true));
                }
                else if (radioButtonHatchCO.Checked)
                {
                    hpTextboxHatchHPNAME.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPNAME_F", true));
                    hpTextboxHatchFactor.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPSCALE_F", true));
                    hpTextboxHatchColor.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPCOLOR_F", true));
                    hpTextboxHatchColorRGB.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPCOL_FRGB", true));
                }
            }
            if (groupBoxHatchGradient.Visible)
            {
                if (radioButtonGradientBW.Checked)
                {
                    hpTextboxHatchGradientColor1.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPCOL_RGB", true));
                    hpTextboxHatchGradientColor2.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPCOL2RGB", true));
                }
                else if (radioButtonGradientCO.Checked)
                {
                    hpTextboxHatchGradientColor1.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPCOL_FRGB", true));
                    hpTextboxHatchGradientColor2.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPCOL2FRGB", true));
                }
            }
            // The step-hatch bindings follow the hatch radios. The start and end factor bindings
            // are created without formatting enabled.
            if (groupBoxStepHatch.Visible)
            {
                if (radioButtonHatchBW.Checked)
                {
                    hpTextboxStepHatchName.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPNAME", true));
                    hpTextboxStepHatchIntervals.DataBindings.Add(new Binding("Text", objectsBindingSource, "RA_INTER", true));
                    hpTextboxStepHatchWidth.DataBindings.Add(new Binding("Text", objectsBindingSource, "RA_ABST", true));
                    hpTextboxStepHatchStartFactor.DataBindings.Add(new Binding("Text", objectsBindingSource, "RA_AFAKT"));
                    hpTextboxStepHatchEndFactor.DataBindings.Add(new Binding("Text", objectsBindingSource, "RA_EFAKT"));
                }
                else if (radioButtonHatchCO.Checked)
                {
                    hpTextboxStepHatchName.DataBindings.Add(new Binding("Text", objectsBindingSource, "HPNAME_F", true));
                    hpTextboxStepHatchIntervals.DataBindings.Add(new Binding("Text", objectsBindingSource, "RA_INTER_F", true));
                    hpTextboxStepHatchWidth.DataBindings.Add(new Binding("Text", objectsBindingSource, "RA_ABST_F", true));
                    hpTextboxStepHatchStartFactor.DataBindings.Add(new Binding("Text", objectsBindingSource, "RA_AFAKT_F"));
                    hpTextboxStepHatchEndFactor.DataBindings.Add(new Binding("Text", objectsBindingSource, "RA_EFAKT_F"));
                }
            }
        }
        /// <summary>
        /// Checks the variant radios from the mode codes and gradient flags. The CO variant is
        /// chosen only when m_BWMode is not a known code, or when MODE is exactly "MARK12".
        /// </summary>
        void ChkHatchRadioButtons()
        {
            radioButtonHatchBW.Checked = m_AllModes.Contains(m_BWMode) && !m_GradientBW;
            radioButtonHatchCO.Checked = (!m_AllModes.Contains(m_BWMode) && m_AllModes.Contains(m_COMode) && !m_GradientCO) || (string)m_CurrentRow["MODE"] == "MARK12";
            radioButtonGradientBW.Checked = m_AllModes.Contains(m_BWMode) && m_GradientBW;
            radioButtonGradientCO.Checked = !m_AllModes.Contains(m_BWMode) && (m_AllModes.Contains(m_COMode) && m_GradientCO);

        }

        /// <summary>
        /// Shared handler for the four variant radios. It fires on both checking and unchecking,
        /// but only the newly checked button writes HPMODE or HPMODE_F ("1" for gradient, "0" for
        /// hatch) and updates the matching gradient flag. m_GradientDefinition is set first,
        /// because SetGroupBoxVisibility reads it.
        /// </summary>
        void radioButtonHatch_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            m_GradientDefinition = radioButtonGradientBW.Checked || radioButtonGradientCO.Checked;
            if (rb.Name == "radioButtonGradientBW" && rb.Checked)
            {
                m_CurrentRow["HPMODE"] = "1";
                m_GradientBW = radioButtonGradientBW.Checked;
            }
            if (rb.Name == "radioButtonGradientCO" && rb.Checked)
            {
                m_CurrentRow["HPMODE_F"] = "1";
                m_GradientCO = radioButtonGradientCO.Checked;
            }
            if (rb.Name == "radioButtonHatchBW" && rb.Checked)
            {
                m_CurrentRow["HPMODE"] = "0";
                m_GradientBW = radioButtonGradientBW.Checked;
            }
            if (rb.Name == "radioButtonHatchCO" && rb.Checked)
            {
                m_CurrentRow["HPMODE_F"] = "0";
                m_GradientCO = radioButtonGradientCO.Checked;
            }

            // The group visibility is updated first and the bindings are rebuilt from it, so that
            // the bound text boxes switch to the columns of the newly checked variant before the
            // rest of the tab is refreshed.
            SetGroupBoxVisibility();
            CreateHatchDataBindings();
            string Island = string.Empty;
            string HPNAME = string.Empty;
            if (radioButtonHatchBW.Checked || radioButtonGradientBW.Checked)
            {
                HPNAME = ((string)m_CurrentRow["HPNAME"]).ToUpper();
            }
            if (radioButtonHatchCO.Checked || radioButtonGradientCO.Checked)
            {
                HPNAME = ((string)m_CurrentRow["HPNAME_F"]).ToUpper();
            }
            // For a name such as "ANSI31,_N", the last character "N" selects the island radio. A
            // name without ",_" leaves the island radios unchanged.
            if (HPNAME.Contains(",_"))
            {
                Island = HPNAME.Substring(HPNAME.Length - 1);
                if (Island.Length > 0)
                {
                    SetHatchIslandValue(Island);
                }
            }
            // The angle and transparency combos of all three groups are filled from the checked
            // variant's columns, whether or not each group is visible. The centred flag is read
            // with Convert.ToInt16, so a non-numeric HPZENT throws here.
            if (radioButtonHatchBW.Checked || radioButtonGradientBW.Checked)
            {
                comboBoxHatchAngle.Text = (string)m_CurrentRow["HPANG"];
                comboBoxHatchGradientAngle.Text = (string)m_CurrentRow["HPANG"];
                comboBoxStepHatchAngle.Text = (string)m_CurrentRow["HPANG"];
                comboBoxHatchTransparency.Text = m_CurrentRow["HPTRANS"].ToString();
                comboBoxStepHatchTransparency.Text = m_CurrentRow["HPTRANS"].ToString();
                comboBoxHatchGradientTransparency.Text = m_CurrentRow["HPTRANS"].ToString();
                checkBoxHatchGradientCentered.Checked = Convert.ToInt16( m_CurrentRow["HPZENT"].ToString())== 1 ;
            }
            if (radioButtonHatchCO.Checked || radioButtonGradientCO.Checked) 
            {
                comboBoxHatchAngle.Text = (string)m_CurrentRow["HPANG_F"];
                comboBoxHatchGradientAngle.Text = (string)m_CurrentRow["HPANG_F"];
                comboBoxStepHatchAngle.Text = (string)m_CurrentRow["HPANG_F"];
                comboBoxHatchTransparency.Text = m_CurrentRow["HPTRANS_F"].ToString();
                comboBoxStepHatchTransparency.Text = m_CurrentRow["HPTRANS_F"].ToString();
                comboBoxHatchGradientTransparency.Text = m_CurrentRow["HPTRANS_F"].ToString();
                checkBoxHatchGradientCentered.Checked = Convert.ToInt16(m_CurrentRow["HPZENT_F"].ToString()) == 1;
            }
            // Runs last, so that a gradient name's island suffix can override the island chosen
            // above.
            SetHatchGradientValues();
        }
        /// <summary>
        /// Makes both gradient colour boxes reread their bound columns after a direct write to
        /// m_CurrentRow. Each box must already hold a binding, which means the gradient group was
        /// visible with a gradient radio checked when CreateHatchDataBindings ran. Otherwise
        /// DataBindings[0] throws.
        /// </summary>
        void RereadGradientBinding()
        {
            hpTextboxHatchGradientColor1.DataBindings[0].ReadValue();
            hpTextboxHatchGradientColor2.DataBindings[0].ReadValue();
        }
        /// <summary>
        /// Rereads the bound hatch and step-hatch fields from the data source. The choice uses
        /// substring tests on MODE, so "HA" or "RA" anywhere in it triggers that block. Each block
        /// logs its own exception, so a failure in one does not skip the other.
        /// </summary>
        void RereadHatchBinding()
        {
            string mode = (string)m_CurrentRow["MODE"];
            if (mode.Contains("HA"))
            {
                try
                {
                    hpTextboxHatchHPNAME.DataBindings[0].ReadValue();
                    hpTextboxHatchFactor.DataBindings[0].ReadValue();
                    hpTextboxHatchColor.DataBindings[0].ReadValue();
                    hpTextboxHatchColorRGB.DataBindings[0].ReadValue();
                }
                catch (Exception ex)
                {
                    SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Lesen der HatchBindings");
                }
            }
            if (mode.Contains("RA"))
            {
                try
                {
                    hpTextboxStepHatchName.DataBindings[0].ReadValue();
                    // The step-hatch combos are never bound by CreateHatchDataBindings, so they
                    // are read only when they hold a binding.
                    if (comboBoxStepHatchAngle.DataBindings.Count > 0)
                        comboBoxStepHatchAngle.DataBindings[0].ReadValue();
                    hpTextboxStepHatchIntervals.DataBindings[0].ReadValue();
                    hpTextboxStepHatchWidth.DataBindings[0].ReadValue();
                    hpTextboxStepHatchStartFactor.DataBindings[0].ReadValue();
                    hpTextboxStepHatchEndFactor.DataBindings[0].ReadValue();
                    if (comboBoxStepHatchTransparency.DataBindings.Count > 0)
                        comboBoxStepHatchTransparency.DataBindings[0].ReadValue();
                }
                catch (Exception ex)
                {
                    SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Lesen der HatchBindings");
                }
            }
        }
        /// <summary>
        /// Shared handler for the gradient type radios. It stores the sender's Tag plus the checked
        /// island radio's Tag as the gradient name, for example "LINEAR" and "_I" become
        /// "LINEAR,_I". When no island radio is checked, "_O" is used. The sender's Checked state
        /// is not tested, so the event writes on either transition.
        /// </summary>
        void radioButtonGradient_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            RadioButton rbIsland = groupBoxHatchIsland.Controls.OfType<RadioButton>().Where(r => r.Checked == true).FirstOrDefault();
            string Island;
            if (rbIsland != null)
            {
                Island = (string)rbIsland.Tag;
            }

            else
            {
                Island = "_O";
            }
            // The name goes to HPNAME when the BW gradient is checked, and otherwise to HPNAME_F.
            if (radioButtonGradientBW.Checked)
            {
                m_CurrentRow["HPNAME"] = (string)rb.Tag + "," + Island;
            }
            else
            {
                m_CurrentRow["HPNAME_F"] = (string)rb.Tag + "," + Island;
            }
        }
        /// <summary>
        /// Stores the centred flag as 1 or 0 in the BW gradient column, or in the CO column
        /// whenever the BW gradient is not checked.
        /// </summary>
        void checkBoxHatchGradientCentered_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonGradientBW.Checked)
            {
                m_CurrentRow["HPZENT"] = (checkBoxHatchGradientCentered.Checked) ? 1 : 0;
            }
            else
            {
                m_CurrentRow["HPZENT_F"] = (checkBoxHatchGradientCentered.Checked) ? 1 : 0;
            }
        }
        /// <summary>
        /// Writes the chosen angle text to HPANG when either BW radio is checked, and otherwise to
        /// HPANG_F.
        /// </summary>
        void comboBoxHatchGradientAngle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (radioButtonHatchBW.Checked || radioButtonGradientBW.Checked)
            {
                m_CurrentRow["HPANG"] = comboBoxHatchGradientAngle.Text;
            }
            else
            {
                m_CurrentRow["HPANG_F"] = comboBoxHatchGradientAngle.Text;
            }
        }
        /// <summary>
        /// The transparency labels "vonLayer" and "vonBlock" are turned back into "-1" and "-2"
        /// before storing. Any other text is stored as typed.
        /// </summary>
        void comboBoxHatchGradientTransparency_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string Trans = comboBoxHatchGradientTransparency.Text;
            if (Trans == "vonLayer")
                Trans = "-1";
            if (Trans == "vonBlock")
                Trans = "-2";
            if (radioButtonHatchBW.Checked || radioButtonGradientBW.Checked)
            {
                m_CurrentRow["HPTRANS"] = Trans;
            }
            else
            {
                m_CurrentRow["HPTRANS_F"] = Trans;
            }
        }
        /// <summary>
        /// Same column choice as the gradient angle handler, for the pattern hatch angle combo.
        /// </summary>
        void comboBoxHatchAngle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (radioButtonHatchBW.Checked || radioButtonGradientBW.Checked)
            {
                m_CurrentRow["HPANG"] = comboBoxHatchAngle.Text;
            }
            else
            {
                m_CurrentRow["HPANG_F"] = comboBoxHatchAngle.Text;
            }
        }
        /// <summary>
        /// Same label conversion and column choice as the gradient transparency handler, for the
        /// pattern hatch transparency combo.
        /// </summary>
        void comboBoxHatchTransparency_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string Trans = comboBoxHatchTransparency.Text;
            if (Trans == "vonLayer")
                Trans = "-1";
            if (Trans == "vonBlock")
                Trans = "-2";
            if (radioButtonHatchBW.Checked || radioButtonGradientBW.Checked)
            {
                m_CurrentRow["HPTRANS"] = Trans;
            }
            else
            {
                m_CurrentRow["HPTRANS_F"] = Trans;
            }
        }
        void hpTextboxHatchHPNAME_TextChanged(object sender, System.EventArgs e)
        {
            string HPNAME = hpTextboxHatchHPNAME.Text;
            if (HPNAME.Length > 0)
            {
                int start = HPNAME.IndexOf(",");
                if (start > 0)
                {
                    string island = HPNAME.Substring(start + 1);
                    island = island.ToUpper();
                    island = island.Replace("_", "");
                    HPNAME = HPNAME.Substring(0, start);
                }
            }

        }
        /// <summary>
        /// Selects the file and pattern entries of the current pattern hatch in the two list views,
        /// and sets the island radio from the name's suffix. The name is taken from the BW columns
        /// when BW is a non-gradient known code, and otherwise from the CO columns. The lists are
        /// only touched when the name has a comma after its first character. Example: "ANSI31,_N"
        /// gives island "N" and pattern "ANSI31".
        /// </summary>
        void SelectHatchPattern()
        {
            string HPName = string.Empty;
            string HPFile = string.Empty;
            if (m_AllModes.Contains(m_BWMode) && m_GradientBW == false)
            {
                HPName = (string)m_CurrentRow["HPNAME"];
                HPFile = (string)m_CurrentRow["HPFILE"];
            }
            else if (m_AllModes.Contains(m_COMode) && m_GradientCO == false)
            {
                HPName = (string)m_CurrentRow["HPNAME_F"];
                HPFile = (string)m_CurrentRow["HPFILE_F"];
            }
            if (HPName.Length > 0)
            {
                int start = HPName.IndexOf(",");
                if (start > 0)
                {
                    string island = HPName.Substring(start + 1);
                    island = island.ToUpper();
                    island = island.Replace("_", "");
                    SetHatchIslandValue(island);
                    HPName = HPName.Substring(0, start);
                    // With no stored file, the file is taken to be the pattern name plus ".pat".
                    // When that file is not on the support path, the .pat files named in the
                    // platform-specific user setting are searched one by one.
                    if (HPFile == string.Empty && HPName.Length > 0)
                    {
                        HPFile = HPName + ".pat";
                        if (SCStd.GetSupportPathForFile(HPFile) == "")
                        {
                            string val = string.Empty;
                            if (SCStd.GetUserSettingAsString("CAD", "PLATFORMNAME").ToUpper().Contains("AUTOCAD"))
                            {
                                val = SCStd.GetUserSettingAsString("CAD", "ACADPATFILES");


                            }
                            else
                            {
                                val = SCStd.GetUserSettingAsString("CAD", "BRICSCADPATFILES");
                            }
                            // The setting is a semicolon-separated list of file names. Each file
                            // is located through the support path and scanned line by line, and
                            // the first file that has a line containing the pattern name as a
                            // substring becomes HPFile. When no file matches, HPFile keeps the
                            // "name.pat" guess.
                            string[] patFiles = val.Split(';');
                            bool found = false;
                            foreach (string fileName in  patFiles)
                            {
                                string filePath = Path.Combine(SCStd.GetSupportPathForFile(fileName), fileName);
                                if (File.Exists(filePath))
                                {
                                    string[] lines = File.ReadAllLines(filePath);
                                    foreach (string line in lines)
                                    {
                                        if (line.Contains(HPName))
                                        {
                                            HPFile = fileName;
                                            found = true;
                                            break;
                                        }
                                    }
                                    // This leaves the file loop as soon as the inner loop has
                                    // found a match.
                                    if (found) break; 
                                }
                            }
                        }
                    }

                    // FindItemWithText finds an item whose text begins with the given string, so a
                    // shorter name can select a longer entry. When there is no match, the current
                    // selection stays.
                    ListViewItem file = listViewHatchFiles.FindItemWithText(HPFile);
                    if (file != null)
                    {
                        file.Selected = true;
                        file.EnsureVisible();
                    }
                    ListViewItem hatch = listViewHatchHatches.FindItemWithText(HPName);
                    if (hatch != null)
                    {
                        hatch.Selected = true;
                        hatch.EnsureVisible();
                    }
                }
            }
        }
        /// <summary>
        /// Checks one island radio from its last character, so "O", "_O" and ",_O" all work. The
        /// letter is compared in upper case, and "I" selects ignore, "N" selects normal, and any
        /// other or empty value falls back to outer.
        /// </summary>
        void SetHatchIslandValue(string IslandMode)
        {
            if (IslandMode.Length > 1)
            {
                IslandMode = IslandMode.Substring(IslandMode.Length - 1);
            }
            IslandMode = IslandMode.ToUpper();
            switch (IslandMode)
            {
                case "O":
                    radioButtonHatchOuter.Checked = true;
                    break;
                case "I":
                    radioButtonHatchIgnore.Checked = true;
                    break;
                case "N":
                    radioButtonHatchNormal.Checked = true;
                    break;
                default:
                    radioButtonHatchOuter.Checked = true;
                    break;
            }
        }
    }
}
