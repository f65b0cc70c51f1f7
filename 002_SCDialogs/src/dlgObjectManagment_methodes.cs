/*
 * Edits the layer settings of the current object row in the object-management dialog, and keeps
 * the sign of a signature-line distance in step with the inner or outer radio choice. The four
 * layer groups (area border, BW, CO and neutral) map to the column prefixes L_G_, L_S_, L_F_ and
 * L_N_. Names, colours, linetypes and linetype scales reach the row through data bindings set up
 * in InitTabLayer. Transparency, line width and plot flags are copied in by hand in UpdateTabLayer
 * and written back by the change handlers. InitTabLayer must run before UpdateTabLayer, because it
 * fills the combos that UpdateTabLayer selects from. The RGBSearch flag stops the ACI leave check
 * while a colour dialog holds focus.
 */
using System;
using System.Xml.XPath;
using System.Drawing;
using System.Data.SQLite;  // für das Bearbeiten der Datenbank
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

using HPControls;

using SCStandard;
using SCManagerResources;
namespace SCDialogs
{
    public partial class dlgObjectManagment
    {
        /// <summary>
        /// Keeps the distance sign in step with the chosen side: inner removes one leading "-" and
        /// outer adds one. For example, "5" with outer becomes "-5", and "-5" with inner becomes
        /// "5". Any other text is left as it is.
        /// </summary>
        private void radioButtonSignatureWithLineCO_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonSignatureWithLineInnerCO.Checked && hpTextboxSignaturewithLineDistanceCO.Text.StartsWith("-")) {
                hpTextboxSignaturewithLineDistanceCO.Text = hpTextboxSignaturewithLineDistanceCO.Text.Substring(1);
            }
            if (radioButtonSignatureWithLineOuterCO.Checked && !hpTextboxSignaturewithLineDistanceCO.Text.StartsWith("-"))
                hpTextboxSignaturewithLineDistanceCO.Text = "-" + hpTextboxSignaturewithLineDistanceCO.Text;

        }

        #region TabLayer
        /// <summary>
        /// Fills the transparency and line-width combos, then binds the text fields. A second call
        /// would add every combo entry again, and it would also bind the same Text properties a
        /// second time, which WinForms rejects.
        /// </summary>
        private void InitTabLayer()
        {
            //Kombo für die gewünschten Transparenzstufen füllen
            FillLayerTransparancyCombo();

            FillLineWidthCombo();
            //Datenbindung
            hpTextboxLayerAreaborderName.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_G_NAM", true));
            // The colour index (FAR) and the RGB string (FARRGB) are separate columns. The colour
            // buttons below keep them consistent by clearing or setting both.
            hpTextboxLayerAreaborderColor.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_G_FAR", true));
            hpTextboxLayerAreaborderColorRGB.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_G_FARRGB", true));
            hpTextboxLayerAreaborderLinetype.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_G_LTP", true));
            // The area-border linetype scale uses the column LTSCALE without a suffix. The other
            // three groups use LTSCALE_S, LTSCALE_F and LTSCALE_N.
            hpTextboxLayerAreaborderLinetypefactor.DataBindings.Add(new Binding("Text", objectsBindingSource, "LTSCALE", true));

            hpTextboxLayerBWName.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_S_NAM", true));
            hpTextboxLayerBWColor.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_S_FAR", true));
            hpTextboxLayerBWColorRGB.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_S_FARRGB", true));
            hpTextboxLayerBWLinetype.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_S_LTP", true));
            hpTextboxLayerBWLinetypefactor.DataBindings.Add(new Binding("Text", objectsBindingSource, "LTSCALE_S", true));

            hpTextboxLayerCOName.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_F_NAM", true));
            hpTextboxLayerCOColor.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_F_FAR", true));
            hpTextboxLayerCOColorRGB.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_F_FARRGB", true));
            hpTextboxLayerCOLinetype.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_F_LTP", true));
            hpTextboxLayerCOLinetypefactor.DataBindings.Add(new Binding("Text", objectsBindingSource, "LTSCALE_F", true));

            hpTextboxLayerNeutralName.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_N_NAM", true));
            hpTextboxLayerNeutralColor.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_N_FAR", true));
            hpTextboxLayerNeutralColorRGB.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_N_FARRGB", true));
            hpTextboxLayerNeutralLinetype.DataBindings.Add(new Binding("Text", objectsBindingSource, "L_N_LTP", true));
            hpTextboxLayerNeutralLinetypefactor.DataBindings.Add(new Binding("Text", objectsBindingSource, "LTSCALE_N", true));
        }

        /// <summary>
        /// Copies the unbound layer settings from m_CurrentRow into the controls, then enables each
        /// group box by FLAECHE and MODE. Setting these controls can raise their change handlers
        /// below, which write the values back into the row. For plot flags this means the stored
        /// value becomes the integer 1 or 0.
        /// </summary>
        private void UpdateTabLayer()
        {
            if (m_CurrentRow != null)
            {
                //Pen-Transparenz-Combo setzen
                comboBoxLayerBWTransparency.Text = m_CurrentRow["L_S_TRANS"].ToString();
                // Each transparency combo shows the column value as text. Its SelectedIndexChanged
                // handler later reads that text back with Convert.ToInt32.
                comboBoxLayerCOTransparency.Text = m_CurrentRow["L_F_TRANS"].ToString();
                comboBoxLayerNeutralTransparency.Text = m_CurrentRow["L_N_TRANS"].ToString();
                comboBoxLayerAreaborderTransparency.Text = m_CurrentRow["L_G_TRANS"].ToString();
                //Pen-Linewidth-Combo setzen
                int LineWidth = Convert.ToInt32(m_CurrentRow["L_S_LSTARK"]);
                IEnumerable<HPComboboxItem> query = comboBoxLayerBWLinewidth.Items.OfType<HPComboboxItem>();
                HPComboboxItem FoundItem = query.FirstOrDefault(x => Convert.ToInt32(x.Value) == LineWidth);
                if (FoundItem != null)
                {
                    // Setting SelectedItem raises comboBoxLayerLinewidth_SelectedIndexChanged,
                    // which stores the same width back into L_S_LSTARK.
                    comboBoxLayerBWLinewidth.SelectedItem = FoundItem;
                }
                else
                {
                    //VORGABE
                    comboBoxLayerBWLinewidth.SelectedIndex = 0;
                }

                // The same lookup and fallback are repeated for the CO, neutral and area-border
                // combos. Each one reads its own LSTARK column.
                LineWidth = Convert.ToInt32(m_CurrentRow["L_F_LSTARK"]);
                query = comboBoxLayerCOLinewidth.Items.OfType<HPComboboxItem>();
                FoundItem = query.FirstOrDefault(x => Convert.ToInt32(x.Value) == LineWidth);
                if (FoundItem != null)
                {
                    comboBoxLayerCOLinewidth.SelectedItem = FoundItem;
                }
                else
                {
                    //VORGABE
                    comboBoxLayerCOLinewidth.SelectedIndex = 0;
                }

                LineWidth = Convert.ToInt32(m_CurrentRow["L_N_LSTARK"]);
                query = comboBoxLayerNeutralLinewidth.Items.OfType<HPComboboxItem>();
                FoundItem = query.FirstOrDefault(x => Convert.ToInt32(x.Value) == LineWidth);
                if (FoundItem != null)
                {
                    comboBoxLayerNeutralLinewidth.SelectedItem = FoundItem;
                }
                else
                {
                    //VORGABE
                    comboBoxLayerNeutralLinewidth.SelectedIndex = 0;
                }

                LineWidth = Convert.ToInt32(m_CurrentRow["L_G_LSTARK"]);
                query = comboBoxLayerAreaborderLinewidth.Items.OfType<HPComboboxItem>();
                FoundItem = query.FirstOrDefault(x => Convert.ToInt32(x.Value) == LineWidth);
                if (FoundItem != null)
                {
                    comboBoxLayerAreaborderLinewidth.SelectedItem = FoundItem;
                }
                else
                {
                    //VORGABE
                    comboBoxLayerAreaborderLinewidth.SelectedIndex = 0;
                }

                //Drucken
                checkBoxLayerBWPlot.Checked = m_CurrentRow["L_S_PLOT"].ToString() == "1";
                checkBoxLayerCOPlot.Checked = m_CurrentRow["L_F_PLOT"].ToString() == "1";
                checkBoxLayerNeutralPlot.Checked = m_CurrentRow["L_N_PLOT"].ToString() == "1";
                checkBoxLayerAreaborderPlot.Checked = m_CurrentRow["L_G_PLOT"].ToString() == "1";

                //Layer aktivieren
                bool BWActive = true;
                bool COActive = true;
                bool AreaActive = true;
                bool NeutralActive = true;

                // The casts to string throw if MODE or the DARST/MITSYMB columns hold DBNull or a
                // non-string value. MODE is upper-cased, so the mode checks ignore case.
                int Area = Convert.ToInt32(m_CurrentRow["FLAECHE"]);
                string Mode = ((string)m_CurrentRow["MODE"]).ToUpper();

                // Flächenmanagment
                if (Area == 1 || Area == 4) {   // Linien, Flächenelemente
                    // im Schwarz/Weiß-Layer nicht bei Markierungen, Bewehrung, Bewehrungslage
                    if (Mode.StartsWith("KO") || Mode.StartsWith("UM") || (string)m_CurrentRow["DARST_N_SW"] == "1")
                        BWActive = false;
                    // im Color/Outline-Layer nicht bei Markierungen, Bewehrung, Bewehrungslage
                    if (Mode.EndsWith("KO") || Mode.EndsWith("UM") || (string)m_CurrentRow["DARST_N_F"] == "1")
                        COActive = false;
                    // im Neutralen Layer nicht bei Umgrenzung/Umgrenzung, Symbol ist immer an und MIT Symbol
                    if (Mode.StartsWith("UM") && Mode.EndsWith("UM") && (string)m_CurrentRow["MITSYMB"] != "1" ||
                       ((string)m_CurrentRow["DARST_N_SW"] != "1" && (string)m_CurrentRow["DARST_N_F"] != "1" && (string)m_CurrentRow["MITSYMB"] != "1"))
                        NeutralActive = false;
                }
                else if (Area == 2 || Area == 5) // Symbole, Texte
                {
                    // im Schwarz/Weiß-Layer
                    BWActive = false;
                    // im Color/Outline-Layer nicht bei MarkierungenX, MarkierungenX3, MarkierungenX6
                    if (Mode == "MARKI" || Mode == "MARKI3" || Mode == "MARKI6" || Mode == "MARK10")
                        COActive = false;
                    // im Randflächen-Layer nicht bei MarkierungenX, MarkierungenX3, MarkierungenX2
                    if (Mode == "MARKI" || Mode == "MARKI3" || Mode == "MARKI2" || Mode == "MARK12")
                        AreaActive = false;
                }
                else if (Area == 3 || Area > 5) // externes Manueller Input,  Standard, automatische Texteingabe, automatische Texteingabe mit Unterbruch
                {   // nur im Neutralen Layer aktiv
                    // This branch covers FLAECHE 3 and every value above 5, where only the neutral
                    // group remains usable.
                    BWActive = false;
                    COActive = false;
                    AreaActive = false;
                }
                else // Standardtyp
                {
                    // Reached for FLAECHE 0 or a negative value, where all four groups are
                    // disabled.
                    BWActive = false;
                    COActive = false;
                    AreaActive = false;
                    NeutralActive = false;
                }

                groupBoxLayerBW.Enabled = BWActive;
                groupBoxLayerCO.Enabled = COActive;
                groupBoxLayerAreaborder.Enabled = AreaActive;
                groupBoxLayerNeutral.Enabled = NeutralActive;
            }
            else
            {
                // With no current row, nothing can be edited, so all four groups are disabled.
                groupBoxLayerBW.Enabled = false;
                groupBoxLayerCO.Enabled = false;
                groupBoxLayerAreaborder.Enabled = false;
                groupBoxLayerNeutral.Enabled = false;
            }
        }

        /// <summary>
        /// FillLayerTransparancyCombo
        /// </summary>
        private void FillLayerTransparancyCombo()
        {
            // The same list of strings from SCStd is added to all four transparency combos, in the
            // order it is returned.
            List<string> TransperancyValues = SCStd.GetTransparencyValues(10, false);
            foreach (string TransperancyValue in TransperancyValues)
            {
                comboBoxLayerAreaborderTransparency.Items.Add(TransperancyValue);
                comboBoxLayerBWTransparency.Items.Add(TransperancyValue);
                comboBoxLayerCOTransparency.Items.Add(TransperancyValue);
                comboBoxLayerNeutralTransparency.Items.Add(TransperancyValue);
            }
        }

        /// <summary>
        /// FillLineWidthCombo
        /// </summary>
        private void FillLineWidthCombo()
        {
            // The keys are display labels and the values are widths in hundredths of a millimetre,
            // so "0.25 mm" maps to 25. "Vorgabe" is added first with -3, and UpdateTabLayer falls
            // back to index 0 when no value matches.
            Dictionary<string, int> LineWidthValues = new Dictionary<string, int>();
            LineWidthValues.Add("Vorgabe", -3);
            LineWidthValues.Add("0.00 mm", 0);
            LineWidthValues.Add("0.05 mm", 5);
            LineWidthValues.Add("0.09 mm", 9);
            LineWidthValues.Add("0.13 mm", 13);
            LineWidthValues.Add("0.15 mm", 15);
            LineWidthValues.Add("0.18 mm", 18);
            LineWidthValues.Add("0.20 mm", 20);
            LineWidthValues.Add("0.25 mm", 25);
            LineWidthValues.Add("0.30 mm", 30);
            LineWidthValues.Add("0.35 mm", 35);
            LineWidthValues.Add("0.40 mm", 40);
            LineWidthValues.Add("0.50 mm", 50);
            LineWidthValues.Add("0.53 mm", 53);
            LineWidthValues.Add("0.60 mm", 60);
            LineWidthValues.Add("0.70 mm", 70);
            LineWidthValues.Add("0.80 mm", 80);
            LineWidthValues.Add("0.90 mm", 90);
            LineWidthValues.Add("1.00 mm", 100);
            LineWidthValues.Add("1.06 mm", 106);
            LineWidthValues.Add("1.20 mm", 120);
            LineWidthValues.Add("1.40 mm", 140);
            LineWidthValues.Add("1.58 mm", 158);
            LineWidthValues.Add("2.00 mm", 200);
            LineWidthValues.Add("2.11 mm", 211);

            foreach (var LineWidthValue in LineWidthValues)
            {
                // One item instance is added to all four combos. This is fine because
                // UpdateTabLayer matches items by Value and not by reference.
                HPComboboxItem ListEntry = new HPComboboxItem
                {
                    Text = LineWidthValue.Key,
                    Value = LineWidthValue.Value
                };
                // A combo holds Value as an object. The line-width handler converts it back with
                // Convert.ToInt32 before storing it.
                comboBoxLayerAreaborderLinewidth.Items.Add(ListEntry);
                comboBoxLayerBWLinewidth.Items.Add(ListEntry);
                comboBoxLayerCOLinewidth.Items.Add(ListEntry);
                comboBoxLayerNeutralLinewidth.Items.Add(ListEntry);
            }
        }

        /// <summary>
        /// An empty result from GetLineType leaves both the textbox and the row unchanged.
        /// Otherwise both get the new linetype, so the row is updated without waiting for the
        /// binding to push the textbox value.
        /// </summary>
        private void buttonLayerAreaLinetype_Click(object sender, EventArgs e)
        {
            string Linetype = GetLineType(hpTextboxLayerAreaborderLinetype.Text);
            if (Linetype != string.Empty)
            {
                hpTextboxLayerAreaborderLinetype.Text = Linetype;
                m_CurrentRow["L_G_LTP"] = Linetype;
            }
        }

        private void buttonLayerBWLinetype_Click(object sender, EventArgs e)
        {
            string Linetype = GetLineType(hpTextboxLayerBWLinetype.Text);
            if (Linetype != string.Empty)
            {
                hpTextboxLayerBWLinetype.Text = Linetype;
                m_CurrentRow["L_S_LTP"] = Linetype;
            }
        }

        private void buttonLayerCOLinetype_Click(object sender, EventArgs e)
        {
            string Linetype = GetLineType(hpTextboxLayerCOLinetype.Text);
            if (Linetype != string.Empty)
            {
                hpTextboxLayerCOLinetype.Text = Linetype;
                m_CurrentRow["L_F_LTP"] = Linetype;
            }
        }

        private void buttonLayerNeutralLinetype_Click(object sender, EventArgs e)
        {
            string Linetype = GetLineType(hpTextboxLayerNeutralLinetype.Text);
            if (Linetype != string.Empty)
            {
                hpTextboxLayerNeutralLinetype.Text = Linetype;
                m_CurrentRow["L_N_LTP"] = Linetype;
            }
        }

        /// <summary>
        /// Choosing an index colour clears the RGB text and the FARRGB column, so the row keeps
        /// only the index for this layer. Errors are shown in a message box and do not propagate.
        /// </summary>
        private void buttonLayerAreaColor_Click(object sender, EventArgs e)
        {
            try
            {
                string ColorIndex = GetLayerCADColor(hpTextboxLayerAreaborderColor.Text);
                if (ColorIndex != string.Empty)
                {
                    hpTextboxLayerAreaborderColor.Text = ColorIndex;
                    hpTextboxLayerAreaborderColorRGB.Text = "";
                    // The RGB column is cleared before the index is written. The other three
                    // colour buttons follow the same order.
                    m_CurrentRow["L_G_FARRGB"] = "";
                    m_CurrentRow["L_G_FAR"] = ColorIndex;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        private void buttonBWColor_Click(object sender, EventArgs e)
        {
            try
            {
                string ColorIndex = GetLayerCADColor(hpTextboxLayerBWColor.Text);
                if (ColorIndex != string.Empty)
                {
                    hpTextboxLayerBWColor.Text = ColorIndex;
                    hpTextboxLayerBWColorRGB.Text = "";
                    m_CurrentRow["L_S_FARRGB"] = "";
                    m_CurrentRow["L_S_FAR"] = ColorIndex;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        private void buttonCOColor_Click(object sender, EventArgs e)
        {
            try
            {
                string ColorIndex = GetLayerCADColor(hpTextboxLayerCOColor.Text);
                if (ColorIndex != string.Empty)
                {
                    hpTextboxLayerCOColor.Text = ColorIndex;
                    hpTextboxLayerCOColorRGB.Text = "";
                    m_CurrentRow["L_F_FARRGB"] = "";
                    m_CurrentRow["L_F_FAR"] = ColorIndex;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        private void buttonLayerNeutralColor_Click(object sender, EventArgs e)
        {
            try
            {
                string ColorIndex = GetLayerCADColor(hpTextboxLayerNeutralColor.Text);
                if (ColorIndex != string.Empty)
                {
                    hpTextboxLayerNeutralColor.Text = ColorIndex;
                    hpTextboxLayerNeutralColorRGB.Text = "";
                    m_CurrentRow["L_N_FARRGB"] = "";
                    m_CurrentRow["L_N_FAR"] = ColorIndex;
                }
            }
            catch (Exception exc)
            {
                 MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// RGBSearch is raised while the colour dialog is open, so hpTextBoxColorACI_Leave does not
        /// check or clear fields when focus moves to the dialog. The finally block resets it even
        /// if GetLayerRGBColor throws.
        /// </summary>
        private void buttonLayerAreaColorRGB_Click(object sender, EventArgs e)
        {
            try
            {
                RGBSearch = true;
                List<string> rgbValue = GetLayerRGBColor(hpTextboxLayerAreaborderColorRGB.Text);
                // An empty first element means the dialog was cancelled. In that case neither the
                // textboxes nor the row change.
                if (rgbValue[0].Length > 0)
                {
                    hpTextboxLayerAreaborderColorRGB.Text = rgbValue[0];
                    // The derived colour index is written along with the RGB text, so both columns
                    // describe the same colour.
                    hpTextboxLayerAreaborderColor.Text = rgbValue[1];
                    m_CurrentRow["L_G_FARRGB"] = rgbValue[0];
                    m_CurrentRow["L_G_FAR"] = rgbValue[1];
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                RGBSearch = false;
            }
        }

        private void buttonBWRGB_Click(object sender, EventArgs e)
        {
            try
            {
                RGBSearch = true;
                List<string> rgbValue = GetLayerRGBColor(hpTextboxLayerBWColorRGB.Text);
                if (rgbValue[0].Length > 0)
                {
                    hpTextboxLayerBWColorRGB.Text = rgbValue[0];
                    hpTextboxLayerBWColor.Text = rgbValue[1];
                    m_CurrentRow["L_S_FARRGB"] = rgbValue[0];
                    m_CurrentRow["L_S_FAR"] = rgbValue[1];
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                RGBSearch = false;
            }
        }

        private void buttonLayerCORGB_Click(object sender, EventArgs e)
        {
            try
            {
                RGBSearch = true;
                List<string> rgbValue = GetLayerRGBColor(hpTextboxLayerCOColorRGB.Text);
                if (rgbValue[0].Length > 0)
                {
                    hpTextboxLayerCOColorRGB.Text = rgbValue[0];
                    hpTextboxLayerCOColor.Text = rgbValue[1];
                    m_CurrentRow["L_F_FARRGB"] = rgbValue[0];
                    m_CurrentRow["L_F_FAR"] = rgbValue[1];
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                RGBSearch = false;
            }
        }

        private void buttonLayerNeutralRGB_Click(object sender, EventArgs e)
        {
            try
            {
                RGBSearch = true;
                List<string> rgbValue = GetLayerRGBColor(hpTextboxLayerNeutralColorRGB.Text);
                if (rgbValue[0].Length > 0)
                {
                    hpTextboxLayerNeutralColorRGB.Text = rgbValue[0];
                    hpTextboxLayerNeutralColor.Text = rgbValue[1];
                    m_CurrentRow["L_N_FARRGB"] = rgbValue[0];
                    m_CurrentRow["L_N_FAR"] = rgbValue[1];
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                RGBSearch = false;
            }
        }

        /// <summary>
        /// GetLayerRGBColor
        /// </summary>
        /// <param name="RGBColor"></param>
        /// <returns></returns>
        private List<string>GetLayerRGBColor(string RGBColor)
        {
            // Returns a list with two elements: the "R,G,B" string and the matching colour index
            // as text. Both elements stay empty when the dialog is cancelled.
            List<string> result = new List<string>();
            result.Add(string.Empty);
            result.Add(string.Empty);

            if (RGBColor.Length> 0)
            {//Startwert ermitteln
                // The current text seeds the dialog. For example, "255,128,0" becomes
                // Color.FromArgb(255,128,0). Fewer than three parts, a non-number or a value
                // outside 0–255 throws here, and the calling button handler shows the message.
                string[] list = RGBColor.Split(',');
                colorDialogRGB.Color = Color.FromArgb(Convert.ToInt16(list[0]), Convert.ToInt16(list[1]), Convert.ToInt16(list[2]));
            }
            colorDialogRGB.FullOpen = true;
            DialogResult drResult = colorDialogRGB.ShowDialog(this);
            if (drResult == DialogResult.OK)
            {
                // The chosen colour is written with no spaces, for example "255,128,0". The index
                // is then derived from that same string by SCStd.GetColorIndexFromRGB.
                result[0] = colorDialogRGB.Color.R.ToString() + "," + colorDialogRGB.Color.G.ToString() + "," + colorDialogRGB.Color.B.ToString();
                result[1] = SCStd.GetColorIndexFromRGB(result[0]).ToString();
            }
            return result;
        }

        /// <summary>
        /// GetLayerCADColor
        /// </summary>
        /// <param name="ColorIndex"></param>
        /// <returns></returns>
        private string GetLayerCADColor(string ColorIndex)
        {
            // Returns the chosen index as text, or an empty string on cancel or on an exception.
            // The exception message is shown here, so callers only need to test for an empty
            // result.
            string result = string.Empty;
            try
            {
                dlgCADColor dlgCADColor = new dlgCADColor(true);
                if (ColorIndex.Length > 0)
                {
                    dlgCADColor.OldColor = ColorIndex;
                }
                else
                {
                    // An empty field opens the dialog preset to index "1".
                    dlgCADColor.OldColor = "1";
                }
                dlgCADColor.ShowDialog(this);
                if (dlgCADColor.DialogResult == DialogResult.OK)
                {
                    result = dlgCADColor.NewColor;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            return result;
        }

        /// <summary>
        /// The four plot handlers write the integer 1 or 0 into their PLOT column. UpdateTabLayer
        /// reads the value back through ToString() == "1", so the integer form is still recognised.
        /// </summary>
        private void checkBoxLayerAreaborderPlot_CheckedChanged(object sender, EventArgs e)
        {
            m_CurrentRow["L_G_PLOT"] = checkBoxLayerAreaborderPlot.Checked ? 1 : 0;
        }

        private void checkBoxLayerBWPlot_CheckedChanged(object sender, EventArgs e)
        {
            m_CurrentRow["L_S_PLOT"] = checkBoxLayerBWPlot.Checked ? 1 : 0;
        }

        private void checkBoxLayerCOPlot_CheckedChanged(object sender, EventArgs e)
        {
            m_CurrentRow["L_F_PLOT"] = checkBoxLayerCOPlot.Checked ? 1 : 0;
        }

        private void checkBoxLayerNeutralPlot_CheckedChanged(object sender, EventArgs e)
        {
            m_CurrentRow["L_N_PLOT"] = checkBoxLayerNeutralPlot.Checked ? 1 : 0;
        }

        /// <summary>
        /// The selected transparency text is stored as an integer. Convert.ToInt32 throws if the
        /// text is not a whole number.
        /// </summary>
        private void comboBoxLayerAreaborderTransparency_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CurrentRow["L_G_TRANS"] = Convert.ToInt32(comboBoxLayerAreaborderTransparency.Text);
        }

        private void comboBoxLayerBWTransparency_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CurrentRow["L_S_TRANS"] = Convert.ToInt32(comboBoxLayerBWTransparency.Text);
        }

        private void comboBoxLayerCOTransparency_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CurrentRow["L_F_TRANS"] = Convert.ToInt32(comboBoxLayerCOTransparency.Text);
        }

        private void comboBoxLayerNeutralTransparency_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CurrentRow["L_N_TRANS"] = Convert.ToInt32(comboBoxLayerNeutralTransparency.Text);
        }

        /// <summary>
        /// One handler serves all four line-width combos, and it picks the column from the
        /// upper-cased control name. For example, "comboBoxLayerCOLinewidth" contains "LAYERCO", so
        /// the value goes to L_F_LSTARK. Any name that matches none of the first three tests writes
        /// to the neutral column.
        /// </summary>
        private void comboBoxLayerLinewidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cboSender = (ComboBox)sender;
            string SenderName = cboSender.Name.ToUpper();
            HPComboboxItem LineWidthItem = (HPComboboxItem)cboSender.SelectedItem;
            if (LineWidthItem != null)
            {
                // The stored value is the item's width in hundredths of a millimetre, for example
                // 25 for "0.25 mm" or -3 for "Vorgabe".
                int LineWidth = Convert.ToInt32(LineWidthItem.Value);
                string LineWidthStoreName = string.Empty;
                if (SenderName.Contains("LAYERAREABORDER"))
                {
                    LineWidthStoreName = "L_G_LSTARK";
                }
                else if (SenderName.Contains("LAYERBW"))
                {
                    LineWidthStoreName = "L_S_LSTARK";
                }
                else if (SenderName.Contains("LAYERCO"))
                {
                    LineWidthStoreName = "L_F_LSTARK";
                }
                else
                {//Neutral
                    LineWidthStoreName = "L_N_LSTARK";
                }
                m_CurrentRow[LineWidthStoreName] = LineWidth;
            }
        }

        /// <summary>
        /// Checks each of up to three comma-separated parts against 0–255, stopping at the first
        /// bad one. When the text has three parts that are all non-empty and short enough, it fills
        /// the matching colour-index textbox. A part that is not a number makes TryParse yield 0,
        /// so it passes the range check. Errors are written to the SC error log rather than shown
        /// to the user.
        /// </summary>
        private void hpTextBoxColorRGB_Changed(object sender, EventArgs e)
        {
            try
            {
                HPTextbox hpTextbox = (HPTextbox)sender;
                string TextboxRGBColor = hpTextbox.Text;
                string[] list = TextboxRGBColor.Split(',');
                int RGBColor = 0;
                if (list.Length > 0)
                {
                    if (list[0].Length > 0)
                    {
                        Int32.TryParse(list[0], out RGBColor);
                        if (RGBColor < 0 || RGBColor > 255)
                        {
                            MessageBox.Show("Der Wert " + list[0] + " ist nicht zulässig!" +
                                            Environment.NewLine + "Bitte geben Sie für <Rot> einen Wert von 0-255 ein",
                                            "RGB-Farbwert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Replace swaps every occurrence of the bad part, not only the first.
                            // For example, "300,30,0" becomes "0,30,0", and "25,256,256" becomes
                            // "25,0,0".
                            hpTextbox.Text = TextboxRGBColor.Replace(list[0], "0");
                            return;
                        }
                    }
                }
                if (list.Length > 1)
                {
                    if (list[1].Length > 0)
                    {
                        Int32.TryParse(list[1], out RGBColor);
                        if (RGBColor < 0 || RGBColor > 255)
                        {
                            MessageBox.Show("Der Wert " + list[1] + " ist nicht zulässig!" +
                                            Environment.NewLine + "Bitte geben Sie für <Grün> einen Wert von 0-255 ein",
                                            "RGB-Farbwert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            hpTextbox.Text = TextboxRGBColor.Replace(list[1], "0");
                            return;
                        }
                    }
                }
                if (list.Length > 2)
                {
                    if (list[2].Length > 0)
                    {
                        Int32.TryParse(list[2], out RGBColor);
                        if (RGBColor < 0 || RGBColor > 255)
                        {
                            MessageBox.Show("Der Wert " + list[2] + " ist nicht zulässig!" +
                                            Environment.NewLine + "Bitte geben Sie für <Blau> einen Wert von 0-255 ein",
                                            "RGB-Farbwert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            hpTextbox.Text = TextboxRGBColor.Replace(list[2], "0");
                            return;
                        }
                    }
                }
                if (list.Length == 3)
                {
                    // Each part must have one to three characters. A partly typed value such as
                    // "255,12," has an empty third part, so it does not update the index.
                    if (list[0].Length > 0 && list[1].Length > 0 && list[2].Length > 0 && list[0].Length < 4 && list[1].Length < 4 && list[2].Length < 4)
                    {
                        int colorIndex = SCStd.GetColorIndexFromRGB(TextboxRGBColor);
                        // The target index box is chosen from the upper-cased name. For example,
                        // "hpTextboxLayerCOColorRGB" contains "COCOLOR", and
                        // "hpTextboxLayerNeutralColorRGB" contains "NEUTRAL".
                        if (hpTextbox.Name.ToUpper().Contains("NEUTRAL"))
                        {
                            hpTextboxLayerNeutralColor.Text = colorIndex.ToString();
                        }
                        else if (hpTextbox.Name.ToUpper().Contains("AREABORDER"))
                        {
                            hpTextboxLayerAreaborderColor.Text = colorIndex.ToString();
                        }
                        else if (hpTextbox.Name.ToUpper().Contains("COCOLOR"))
                        {
                            hpTextboxLayerCOColor.Text = colorIndex.ToString();
                        }
                        else if (hpTextbox.Name.ToUpper().Contains("BWCOLOR"))
                        {
                            hpTextboxLayerBWColor.Text = colorIndex.ToString();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SCStd.WriteSCErrorLog(exc, "Fehler beim Ermitteln des ACI-Wertes aus RGB-Farbe");
            }
        }

        /// <summary>
        /// Runs the RGB check when focus leaves, then puts back the text the box had before the
        /// check. What remains is the warning or the index written to the matching ACI box.
        /// </summary>
        private void hpTextboxColorRGB_Leave(object sender, EventArgs e)
        {
                HPTextbox hpTextbox = (HPTextbox)sender;
            string OldRGBColor = hpTextbox.Text;
            hpTextBoxColorRGB_Changed(sender, e);
            hpTextbox.Text = OldRGBColor;
        }

        /// <summary>
        /// When an index is typed by hand and leaves a valid value in the range 0–256, the matching
        /// RGB textbox is cleared, because an explicit index replaces the RGB choice. A text that
        /// is not a number is ignored. The check is skipped while RGBSearch is set.
        /// </summary>
        private void hpTextBoxColorACI_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!RGBSearch)
                {
                    HPTextbox hpTextbox = (HPTextbox)sender;
                    int ACIValue = 0;
                    if (Int32.TryParse(hpTextbox.Text, out ACIValue))
                    {
                        if (ACIValue < 0 || ACIValue > 256)
                        {
                            MessageBox.Show("Der Wert " + ACIValue + " ist nicht zulässig!" +
                                            Environment.NewLine + "Bitte geben Sie einen Wert von 0-256 ein",
                                            "Farbindex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // An out-of-range index is reset to "0", and the RGB field is not
                            // cleared.
                            hpTextbox.Text = "0";
                            return;
                        }
                        if (hpTextbox.Name.ToUpper().Contains("NEUTRAL"))
                        {
                            // If this empty text reaches hpTextBoxColorRGB_Changed, it does not
                            // change the index. Split gives a single empty part, so neither the
                            // range checks nor the three-part branch apply.
                            hpTextboxLayerNeutralColorRGB.Text = "";
                        }
                        else if (hpTextbox.Name.ToUpper().Contains("AREABORDER"))
                        {
                            hpTextboxLayerAreaborderColorRGB.Text = "";
                        }
                        else if (hpTextbox.Name.ToUpper().Contains("COCOLOR"))
                        {
                            hpTextboxLayerCOColorRGB.Text = "";
                        }
                        else if (hpTextbox.Name.ToUpper().Contains("BWCOLOR"))
                        {
                            hpTextboxLayerBWColorRGB.Text = "";
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SCStd.WriteSCErrorLog(exc, "Fehler beim Verlassen des ACI-Eingabefeldes");
            }
        }
        #endregion
    }
}
