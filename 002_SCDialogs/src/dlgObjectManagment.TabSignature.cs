/*
 * Reads and writes the current object row (m_CurrentRow) for several tabs of the object management
 * form, each with a BW and a CO variant: hatch colour and angle, signature, band and spline,
 * broad-wide, and signature with line. Init* methods bind text boxes to columns of
 * objectsBindingSource. Update* methods use the row's MODE value to enable group boxes, testing
 * prefixes for BW and suffixes for CO, and set radio buttons and check boxes that have no binding.
 * Event handlers write the user's choices straight back into m_CurrentRow, mostly as "T"/" " or
 * "1"/"0" strings, so those handlers assume a row is loaded. Block and linetype buttons go through
 * GetBlock and GetLineType and change nothing unless a non-empty name comes back.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SCStandard;

namespace SCDialogs
{
    public partial class dlgObjectManagment : Form
    {
        /// <summary>
        /// Keeps the hatch colour index in the range 0 to 256 and clears the RGB text box whenever
        /// a valid index is typed, unless m_SearchRGB is true.
        /// </summary>
        private void hpTextboxHatchColor_TextChanged(object sender, EventArgs e)
        {
            // If TryParse fails, intValue stays 0, so empty or non-numeric text passes the range
            // check as 0. For example, "abc" is accepted and clears the RGB box, while "300"
            // triggers the warning.
            int intValue = 0;
            int.TryParse(hpTextboxHatchColor.Text, out intValue);

            if (intValue < 0 || intValue > 256)
            {
                MessageBox.Show("Es sind nur Werte von 0 bis 256 zulässig!", "Farbindex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Resetting to "1" raises TextChanged again. The value is now in range, so the
                // second pass only reaches the RGB branch.
                hpTextboxHatchColor.Text = "1";
            }
            else
            {
                if (m_SearchRGB == false)
                {
                    hpTextboxHatchColorRGB.Text = "";
                }
            }
        }

        /// <summary>
        /// The angle is stored when the combo box loses focus, not through a binding.
        /// radioButtonHatchBW decides whether the text goes to HPANG or to HPANG_F.
        /// </summary>
        private void comboBoxHatchAngle_Leave(object sender, EventArgs e)
        {
            if (this.radioButtonHatchBW.Checked)
            {
                this.m_CurrentRow["HPANG"] = this.comboBoxHatchAngle.Text;
            }
            else
            {
                this.m_CurrentRow["HPANG_F"] = this.comboBoxHatchAngle.Text;
            }

        }

        /// <summary>
        /// Binds six BW/CO text box pairs to their row columns with formatting enabled. WinForms
        /// throws if the same control property is bound a second time, so this must run only once
        /// per control set.
        /// </summary>
        private void InitTabSignature()
        {
            hpTextboxSignatureBlockBW.DataBindings.Add("Text", objectsBindingSource, "RS_BLK", true);
            hpTextboxSignatureBlockCO.DataBindings.Add("Text", objectsBindingSource, "RS_BLK_F", true);

            hpTextboxSignatureIdealBW.DataBindings.Add("Text", objectsBindingSource, "RS_EINH", true);
            hpTextboxSignatureIdealCO.DataBindings.Add("Text", objectsBindingSource, "RS_EINH_F", true);

            hpTextboxSignatureMinBW.DataBindings.Add("Text", objectsBindingSource, "RS_MIN", true);
            hpTextboxSignatureMinCO.DataBindings.Add("Text", objectsBindingSource, "RS_MIN_F", true);

            hpTextboxSignatureDistBW.DataBindings.Add("Text", objectsBindingSource, "RS_VSZ", true);
            hpTextboxSignatureDistCO.DataBindings.Add("Text", objectsBindingSource, "RS_VSZ_F", true);

            hpTextboxSignatureSizeBW.DataBindings.Add("Text", objectsBindingSource, "CRS_FAKT_S", true);
            hpTextboxSignatureSizeCO.DataBindings.Add("Text", objectsBindingSource, "CRS_FAKT_F", true);

            hpTextboxSignatureEdgeBlockBW.DataBindings.Add("Text", objectsBindingSource, "RS_EBLK_SW", true);
            hpTextboxSignatureEdgeBlockCO.DataBindings.Add("Text", objectsBindingSource, "RS_EBLK_F", true);
        }
        /// <summary>
        /// Enables the BW and CO signature groups from MODE and restores the edge and rotation
        /// controls, which have no binding, from the row. MODE is read with a plain string cast.
        /// </summary>
        private void UpdateTabSignature()
        {
            string mode = "";
            if (this.m_CurrentRow != null)
            {
                mode = (string)this.m_CurrentRow["MODE"];

                // For BW, MODE must start with RS, BS or US, or equal MARKI6 or MARK11 in any
                // letter case. For CO, MODE must end with RS, BS or US. For example, "RSUS"
                // enables both groups, "MARK11" enables only BW, and "PORS" enables only CO.
                groupBoxSignatureBW.Enabled = mode.StartsWith("RS") || mode.StartsWith("BS") || mode.StartsWith("US") ||
                    mode.ToUpper() == "MARKI6" || mode.ToUpper() == "MARK11";
                groupBoxSignatureCO.Enabled = mode.EndsWith("RS") || mode.EndsWith("BS") || mode.EndsWith("US");
                // Only the exact value "T" counts as checked. The rotate handlers write "T" or a
                // single space.
                checkBoxSignatureRotateBW.Checked = (string)m_CurrentRow["RSECKDREH"] == "T";
                checkBoxSignatureRotateCO.Checked = (string)m_CurrentRow["RSECKDREHF"] == "T";

                // Builds a two-character key from the edge count and the gap flag. RSNB1ECKE goes
                // through ToString, so it works whether the column holds a number or a string. The
                // matching radio-button handler writes 1 or 0 into that column.
                string combined = this.m_CurrentRow["RSNB1ECKE"].ToString() + (string)this.m_CurrentRow["RS_ABST0"];
                switch (combined)
                {
                    // "0T" maps to closed, "1F" to with edge (which also disables the minimum
                    // box), and "0F" to without edge. Any other pair, such as "1T" or an empty
                    // value, falls back to closed.
                    case "0T":
                        radioButtonSignatureClosedBW.Checked = true;
                        break;
                    case "1F":
                        radioButtonSignatureWithEdgeBW.Checked = true;
                        hpTextboxSignatureMinBW.Enabled = false;
                        break;
                    case "0F":
                        radioButtonSignatureWithoutEdgeBW.Checked = true;
                        break;
                    default:
                        radioButtonSignatureClosedBW.Checked = true;
                        break;
                }
                // Same decoding for CO, using RSNB1ECKEF and RS_ABST0_F.
                combined = this.m_CurrentRow["RSNB1ECKEF"].ToString() + (string)this.m_CurrentRow["RS_ABST0_F"];
                switch (combined)
                {
                    case "0T":
                        radioButtonSignatureClosedCO.Checked = true;
                        break;
                    case "1F":
                        radioButtonSignatureWithEdgeCO.Checked = true;
                        hpTextboxSignatureMinCO.Enabled = false;
                        break;
                    case "0F":
                        radioButtonSignatureWithoutEdgeCO.Checked = true;
                        break;
                    default:
                        radioButtonSignatureClosedCO.Checked = true;
                        break;
                }
            }
            else
            {
                // With no row loaded, both groups are disabled and the other controls keep their
                // previous states.
                this.groupBoxSignatureBW.Enabled = false;
                this.groupBoxSignatureCO.Enabled = false;
            }
        }
        /// <summary>
        /// Writes "100" into the row as well as into the bound text box, so the column holds the
        /// value at once. It does not wait for the binding to push the text back.
        /// </summary>
        private void buttonSignature100BW_Click(object sender, EventArgs e)
        {
            hpTextboxSignatureSizeBW.Text = "100";
            m_CurrentRow["CRS_FAKT_S"] = "100";
        }

        private void buttonSignature100CO_Click(object sender, EventArgs e)
        {
            hpTextboxSignatureSizeCO.Text = "100";
            m_CurrentRow["CRS_FAKT_F"] = "100";
        }
        /// <summary>
        /// Copies the main BW block name into the BW edge block box and column RS_EBLK_SW. An empty
        /// name is copied as well.
        /// </summary>
        private void buttonSignatureCopyBlocknameBW_Click(object sender, EventArgs e)
        {
            hpTextboxSignatureEdgeBlockBW.Text = hpTextboxSignatureBlockBW.Text;
            m_CurrentRow["RS_EBLK_SW"] = hpTextboxSignatureBlockBW.Text;
        }
        private void buttonSignatureCopyBlocknameCO_Click(object sender, EventArgs e)
        {
            hpTextboxSignatureEdgeBlockCO.Text = hpTextboxSignatureBlockCO.Text;
            m_CurrentRow["RS_EBLK_F"] = hpTextboxSignatureBlockCO.Text;
        }

        /// <summary>
        /// GetBlock receives the current name as its starting point. An empty result means nothing
        /// was chosen, and both the text box and RS_BLK are left unchanged.
        /// </summary>
        private void buttonSignatureBlockBW_Click(object sender, EventArgs e)
        {
            string sBlockName = GetBlock(hpTextboxSignatureBlockBW.Text);
            if (sBlockName != string.Empty)
            {
                hpTextboxSignatureBlockBW.Text = sBlockName;
                m_CurrentRow["RS_BLK"] = sBlockName;
            }
        }

        private void buttonSignatureBlockCO_Click(object sender, EventArgs e)
        {
            string sBlockName = GetBlock(hpTextboxSignatureBlockCO.Text);
            if (sBlockName != string.Empty)
            {
                hpTextboxSignatureBlockCO.Text = sBlockName;
                m_CurrentRow["RS_BLK_F"] = sBlockName;
            }
        }

        private void buttonSignatureEdgeBlockBW_Click(object sender, EventArgs e)
        {
            string sBlockName = GetBlock(hpTextboxSignatureEdgeBlockBW.Text);
            if (sBlockName != string.Empty)
            {
                hpTextboxSignatureEdgeBlockBW.Text = sBlockName;
                m_CurrentRow["RS_EBLK_SW"] = sBlockName;
            }
        }

        private void buttonSignatureEdgeBlockCO_Click(object sender, EventArgs e)
        {
            string sBlockName = GetBlock(hpTextboxSignatureEdgeBlockCO.Text);
            if (sBlockName != string.Empty)
            {
                hpTextboxSignatureEdgeBlockCO.Text = sBlockName;
                m_CurrentRow["RS_EBLK_F"] = sBlockName;
            }
        }

        /// <summary>
        /// Brings the BW edge-block controls and the row's flags in line with whichever BW radio
        /// button is selected. The edge block box, its label, the rotate check box and both block
        /// buttons are usable only in the with-edge case.
        /// </summary>
        private void radioButtonSignatureBW_CheckedChanged(object sender, EventArgs e)
        {
            hpTextboxSignatureEdgeBlockBW.Enabled = radioButtonSignatureWithEdgeBW.Checked;
            labelSignatureEdgeBlockBW.Enabled = radioButtonSignatureWithEdgeBW.Checked;
            checkBoxSignatureRotateBW.Enabled = radioButtonSignatureWithEdgeBW.Checked;
            buttonSignatureCopyBlocknameBW.Enabled = radioButtonSignatureWithEdgeBW.Checked;
            buttonSignatureEdgeBlockBW.Enabled = radioButtonSignatureWithEdgeBW.Checked;

            // Closed writes RS_ABST0 = "T" and enables the minimum box. Both other choices write
            // "F" and disable it. Together with the edge count below, this produces exactly the
            // keys that UpdateTabSignature decodes: closed gives "0T", with edge gives "1F", and
            // without edge gives "0F".
            if (this.radioButtonSignatureClosedBW.Checked)
            {
                this.m_CurrentRow["RS_ABST0"] = "T";
                this.hpTextboxSignatureMinBW.Enabled = true;
            }
            else
            {
                this.m_CurrentRow["RS_ABST0"] = "F";
                this.hpTextboxSignatureMinBW.Enabled = false;
            }

            if (this.radioButtonSignatureWithEdgeBW.Checked)
            {
                // The edge count is stored as an integer, unlike the string flags.
                // UpdateTabSignature reads it through ToString, so it still yields "1" or "0".
                this.m_CurrentRow["RSNB1ECKE"] = 1;
            }
            else
            {
                this.m_CurrentRow["RSNB1ECKE"] = 0;
            }
        }
        /// <summary>
        /// Mirror of the BW handler for the colour variant, writing RS_ABST0_F and RSNB1ECKEF.
        /// </summary>
        private void radioButtonSignatureCO_CheckedChanged(object sender, EventArgs e)
        {
            hpTextboxSignatureEdgeBlockCO.Enabled = radioButtonSignatureWithEdgeCO.Checked;
            labelSignatureEdgeBlockCO.Enabled = radioButtonSignatureWithEdgeCO.Checked;
            checkBoxSignatureRotateCO.Enabled = radioButtonSignatureWithEdgeCO.Checked;
            buttonSignatureCopyBlocknameCO.Enabled = radioButtonSignatureWithEdgeCO.Checked;
            buttonSignatureEdgeBlockCO.Enabled = radioButtonSignatureWithEdgeCO.Checked;

            if (this.radioButtonSignatureClosedCO.Checked)
            {
                this.m_CurrentRow["RS_ABST0_F"] = "T";
                this.hpTextboxSignatureMinCO.Enabled = true;
            }
            else
            {
                this.m_CurrentRow["RS_ABST0_F"] = "F";
                this.hpTextboxSignatureMinCO.Enabled = false;
            }

            if (this.radioButtonSignatureWithEdgeCO.Checked)
            {
                this.m_CurrentRow["RSNB1ECKEF"] = 1;
            }
            else
            {
                this.m_CurrentRow["RSNB1ECKEF"] = 0;
            }
        }
        private void checkBoxSignatureRotateBW_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecked is stored as a single space, not as "F". UpdateTabSignature treats
            // anything other than "T" as unchecked.
            m_CurrentRow["RSECKDREH"] = checkBoxSignatureRotateBW.Checked ? "T" : " ";
        }
        private void checkBoxSignatureRotateCO_CheckedChanged(object sender, EventArgs e)
        {
            m_CurrentRow["RSECKDREHF"] = checkBoxSignatureRotateCO.Checked ? "T" : " ";
        }

        /// <summary>
        /// Binds the band and spline text boxes. BW uses the *_2 / *P2 band columns and the _S
        /// spline columns, while CO uses *_1 / *P1 and _F. This matches the P2 (BW) and P3 (CO)
        /// line-type columns used by the buttons below.
        /// </summary>
        private void InitTabBand()
        {
            hpTextboxBandDistanceBW.DataBindings.Add("Text", objectsBindingSource, "RS_VSZP2", true);
            hpTextboxBandDistanceCO.DataBindings.Add("Text", objectsBindingSource, "RS_VSZP1", true);

            hpTextboxBandWidthBW.DataBindings.Add("Text", objectsBindingSource, "RS_PW_2", true);
            hpTextboxBandWidthCO.DataBindings.Add("Text", objectsBindingSource, "RS_PW_1", true);

            hpTextboxSplineLengthBW.DataBindings.Add("Text", objectsBindingSource, "RABOGELEN1_S", true);
            hpTextboxSplineLengthCO.DataBindings.Add("Text", objectsBindingSource, "RABOGELEN1_F", true);

            hpTextboxSplineAngleBW.DataBindings.Add("Text", objectsBindingSource, "RABOGWIN1_S", true);
            hpTextboxSplineAngleCO.DataBindings.Add("Text", objectsBindingSource, "RABOGWIN1_F", true);

            hpTextboxAlternateSplineAngleBW.DataBindings.Add("Text", objectsBindingSource, "RABOGWIN2_S", true);
            hpTextboxAlternateSplineAngleCO.DataBindings.Add("Text", objectsBindingSource, "RABOGWIN2_F", true);
        }
        /// <summary>
        /// Works even without a row. MODE then stays "", which matches no prefix, suffix or
        /// "MARK12", so every band and spline group is disabled.
        /// </summary>
        private void UpdateTabBand()
        {
            string mode = "";
            if (this.m_CurrentRow != null)
            {
                mode = (string)this.m_CurrentRow["MODE"];
            }
            // Band groups need US, PO or SO (prefix for BW, suffix for CO) or MODE exactly
            // "MARK12". Spline groups drop US. For example, "USPO" enables BW band only, and
            // enables both CO band and CO spline.
            groupBoxBandBW.Enabled = mode.StartsWith("US") || mode.StartsWith("PO") || mode.StartsWith("SO") || mode == "MARK12";
            groupBoxBandCO.Enabled = mode.EndsWith("US") || mode.EndsWith("PO") || mode.EndsWith("SO") || mode == "MARK12";


            groupBoxSplineBW.Enabled = mode.StartsWith("PO") || mode.StartsWith("SO") || mode == "MARK12";
            groupBoxSplineCO.Enabled = mode.EndsWith("PO") || mode.EndsWith("SO") || mode == "MARK12";

            // These enable states use the spline check boxes as they were before the row values
            // are loaded below. Setting Checked afterwards raises CheckedChanged only when the
            // value actually changes.
            if (mode.StartsWith("PO") || mode.StartsWith("SO") || mode == "MARK12")
            {
                labelSplineLengthBW.Enabled = checkBoxSplineBW.Checked;
                hpTextboxSplineLengthBW.Enabled = checkBoxSplineBW.Checked;
                labelSplineAngleBW.Enabled = checkBoxSplineBW.Checked;
                hpTextboxSplineAngleBW.Enabled = checkBoxSplineBW.Checked;
                checkBoxSplineAlternateBW.Enabled = checkBoxSplineBW.Checked;
                labelAlternateSplineAngleBW.Enabled = checkBoxSplineAlternateBW.Checked && checkBoxSplineBW.Checked;
                hpTextboxAlternateSplineAngleBW.Enabled = checkBoxSplineAlternateBW.Checked && checkBoxSplineBW.Checked;
            }

            if (mode.EndsWith("PO") || mode.EndsWith("SO") || mode == "MARK12")
            {
                labelSplineLengthCO.Enabled = checkBoxSplineCO.Checked;
                hpTextboxSplineLengthCO.Enabled = checkBoxSplineCO.Checked;
                labelSplineAngleCO.Enabled = checkBoxSplineCO.Checked;
                hpTextboxSplineAngleCO.Enabled = checkBoxSplineCO.Checked;
                checkBoxSplineAlternateCO.Enabled = checkBoxSplineCO.Checked;
                labelAlternateSplineAngleCO.Enabled = checkBoxSplineAlternateCO.Checked && checkBoxSplineCO.Checked;
                hpTextboxAlternateSplineAngleCO.Enabled = checkBoxSplineAlternateCO.Checked && checkBoxSplineCO.Checked;
            }

            // Spline flags are the strings "1" and "0". Any other value leaves the box unchecked.
            if (this.m_CurrentRow != null)
            {
                checkBoxSplineBW.Checked = (string)this.m_CurrentRow["RABOGBOOLE_S"] == "1";
                checkBoxSplineCO.Checked = (string)this.m_CurrentRow["RABOGBOOLE_F"] == "1";
                checkBoxSplineAlternateBW.Checked = (string)this.m_CurrentRow["RABOGALTERNBOOLE_S"] == "1";
                checkBoxSplineAlternateCO.Checked = (string)this.m_CurrentRow["RABOGALTERNBOOLE_F"] == "1";
            }
        }

        /// <summary>
        /// Edits line type, colour and scale of the BW band through the shared dialog, with its
        /// line-width controls hidden. The P2_* columns are loaded into the dialog first,
        /// converting "1" flags to booleans.
        /// </summary>
        private void buttonBandLineTypeBW_Click(object sender, EventArgs e)
        {
            dlgObjectManagement_LinTypFarbe dlg = new dlgObjectManagement_LinTypFarbe();

            dlg.HideLineWidthControls();

            dlg.LTypByLayer = (string)this.m_CurrentRow["P2_LIBYLAY"] == "1";
            dlg.LTyp = (string)this.m_CurrentRow["P2_LTP"];

            dlg.ColorByLayer = (string)this.m_CurrentRow["P2_FABYLAY"] == "1";
            dlg.CADColor = (string)this.m_CurrentRow["P2_FAR"];
            dlg.RGBColor = (string)this.m_CurrentRow["P2_FARRGB"];

            dlg.LineScaleByLayer = (string)this.m_CurrentRow["P2_LSBYLAY"] == "1";
            dlg.LineScale = (string)this.m_CurrentRow["P2_LTSCALE"];

            // ShowDialog blocks until the dialog closes. Only OK writes values back, so Cancel
            // leaves every P2_* column as it was.
            dlg.ShowDialog(this);

            if (dlg.DialogResult == DialogResult.OK)
            {
                // Booleans go back as "1" or "0", the same encoding that was read above.
                this.m_CurrentRow["P2_LIBYLAY"] = (dlg.LTypByLayer) ? "1" : "0";
                this.m_CurrentRow["P2_LTP"] = dlg.LTyp;

                this.m_CurrentRow["P2_FABYLAY"] = (dlg.ColorByLayer) ? "1" : "0";
                this.m_CurrentRow["P2_FAR"] = dlg.CADColor;
                this.m_CurrentRow["P2_FARRGB"] = dlg.RGBColor;

                this.m_CurrentRow["P2_LSBYLAY"] = (dlg.LineScaleByLayer) ? "1" : "0";
                this.m_CurrentRow["P2_LTSCALE"] = dlg.LineScale;
            }
            dlg = null;
        }
        /// <summary>
        /// Same as the BW handler, but for the CO band using the P3_* columns.
        /// </summary>
        private void buttonBandLineTypeCO_Click(object sender, EventArgs e)
        {
            dlgObjectManagement_LinTypFarbe dlg = new dlgObjectManagement_LinTypFarbe();

            dlg.HideLineWidthControls();

            dlg.LTypByLayer = (string)this.m_CurrentRow["P3_LIBYLAY"] == "1";
            dlg.LTyp = (string)this.m_CurrentRow["P3_LTP"];

            dlg.ColorByLayer = (string)this.m_CurrentRow["P3_FABYLAY"] == "1";
            dlg.CADColor = (string)this.m_CurrentRow["P3_FAR"];
            dlg.RGBColor = (string)this.m_CurrentRow["P3_FARRGB"];

            dlg.LineScaleByLayer = (string)this.m_CurrentRow["P3_LSBYLAY"] == "1";
            dlg.LineScale = (string)this.m_CurrentRow["P3_LTSCALE"];

            dlg.ShowDialog(this);

            if (dlg.DialogResult == DialogResult.OK)
            {
                this.m_CurrentRow["P3_LIBYLAY"] = (dlg.LTypByLayer) ? "1" : "0";
                this.m_CurrentRow["P3_LTP"] = dlg.LTyp;

                this.m_CurrentRow["P3_FABYLAY"] = (dlg.ColorByLayer) ? "1" : "0";
                this.m_CurrentRow["P3_FAR"] = dlg.CADColor;
                this.m_CurrentRow["P3_FARRGB"] = dlg.RGBColor;

                this.m_CurrentRow["P3_LSBYLAY"] = (dlg.LineScaleByLayer) ? "1" : "0";
                this.m_CurrentRow["P3_LTSCALE"] = dlg.LineScale;
            }
            dlg = null;
        }

        /// <summary>
        /// The spline length and angle fields follow the spline box. The alternate angle needs both
        /// the spline box and the alternate box, so unchecking the spline box also disables the
        /// alternate angle while keeping the alternate box's own state.
        /// </summary>
        private void checkBoxSplineBW_CheckedChanged(object sender, EventArgs e)
        {
            labelSplineLengthBW.Enabled = this.checkBoxSplineBW.Checked;
            labelSplineAngleBW.Enabled = this.checkBoxSplineBW.Checked;
            hpTextboxSplineLengthBW.Enabled = this.checkBoxSplineBW.Checked;
            hpTextboxSplineAngleBW.Enabled = this.checkBoxSplineBW.Checked;
            labelAlternateSplineAngleBW.Enabled = this.checkBoxSplineBW.Checked && this.checkBoxSplineAlternateBW.Checked;
            hpTextboxAlternateSplineAngleBW.Enabled = this.checkBoxSplineBW.Checked && this.checkBoxSplineAlternateBW.Checked;
            checkBoxSplineAlternateBW.Enabled = this.checkBoxSplineBW.Checked;

            // Stored as "1" or "0", which UpdateTabBand reads back.
            this.m_CurrentRow["RABOGBOOLE_S"] = (this.checkBoxSplineBW.Checked) ? "1" : "0";
        }
        /// <summary>
        /// Mirror of the BW spline handler for CO, writing RABOGBOOLE_F.
        /// </summary>
        private void checkBoxSplineCO_CheckedChanged(object sender, EventArgs e)
        {
            labelSplineLengthCO.Enabled = this.checkBoxSplineCO.Checked;
            labelSplineAngleCO.Enabled = this.checkBoxSplineCO.Checked;
            hpTextboxSplineLengthCO.Enabled = this.checkBoxSplineCO.Checked;
            hpTextboxSplineAngleCO.Enabled = this.checkBoxSplineCO.Checked;
            hpTextboxAlternateSplineAngleCO.Enabled = this.checkBoxSplineCO.Checked && this.checkBoxSplineAlternateCO.Checked;
            labelAlternateSplineAngleCO.Enabled = this.checkBoxSplineCO.Checked && this.checkBoxSplineAlternateCO.Checked;
            checkBoxSplineAlternateCO.Enabled = this.checkBoxSplineCO.Checked;

            this.m_CurrentRow["RABOGBOOLE_F"] = (this.checkBoxSplineCO.Checked) ? "1" : "0";
        }

        /// <summary>
        /// Applies the same both-boxes rule to the alternate angle alone, and stores the alternate
        /// flag as "1" or "0".
        /// </summary>
        private void checkBoxSplineAlternateBW_CheckedChanged(object sender, EventArgs e)
        {
            labelAlternateSplineAngleBW.Enabled = this.checkBoxSplineBW.Checked && this.checkBoxSplineAlternateBW.Checked;
            hpTextboxAlternateSplineAngleBW.Enabled = this.checkBoxSplineBW.Checked && this.checkBoxSplineAlternateBW.Checked;

            this.m_CurrentRow["RABOGALTERNBOOLE_S"] = (this.checkBoxSplineAlternateBW.Checked) ? "1" : "0";
        }
        private void checkBoxSplineAlternateCO_CheckedChanged(object sender, EventArgs e)
        {
            labelAlternateSplineAngleCO.Enabled = this.checkBoxSplineCO.Checked && this.checkBoxSplineAlternateCO.Checked;
            hpTextboxAlternateSplineAngleCO.Enabled = this.checkBoxSplineCO.Checked && this.checkBoxSplineAlternateCO.Checked;

            this.m_CurrentRow["RABOGALTERNBOOLE_F"] = (this.checkBoxSplineAlternateCO.Checked) ? "1" : "0";
        }

        /// <summary>
        /// When the alternate box is checked, the alternate angle is kept as the negation of the
        /// spline angle. For example, "30" sets it to "-30" and "-15" sets it to "15". Zero,
        /// decimals such as "12.5", and other text that int.TryParse rejects leave the alternate
        /// angle as it is.
        /// </summary>
        private void hpTextboxSplineAngleBW_TextChanged(object sender, EventArgs e)
        {
            int intValue = 0;
            if (int.TryParse(hpTextboxSplineAngleBW.Text, out intValue))
            {
                if (intValue != 0)
                {
                    if (checkBoxSplineAlternateBW.Checked)
                    {
                        int second = intValue * -1;
                        hpTextboxAlternateSplineAngleBW.Text = second.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Same negation rule for the CO spline angle.
        /// </summary>
        private void hpTextboxSplineAngleCO_TextChanged(object sender, EventArgs e)
        {
            int intValue = 0;
            if (int.TryParse(hpTextboxSplineAngleCO.Text, out intValue))
            {
                if (intValue != 0)
                {
                    if (checkBoxSplineAlternateCO.Checked)
                    {
                        int second = intValue * -1;
                        hpTextboxAlternateSplineAngleCO.Text = second.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// These bind RS_BLK and RS_BLK_F, the same columns as the signature block boxes, so both
        /// tabs show one shared block name per variant. Unlike the signature bindings, no
        /// formatting flag is passed here.
        /// </summary>
        private void InitTabBroadWide()
        {
            hpTextboxBroadWideBlockBW.DataBindings.Add("Text", objectsBindingSource, "RS_BLK");
            hpTextboxBroadWideBlockCO.DataBindings.Add("Text", objectsBindingSource, "RS_BLK_F");

            hpTextboxBroadWideLinetypeBW.DataBindings.Add("Text", objectsBindingSource, "BS_LIN_SW");
            hpTextboxBroadWideLinetypeCO.DataBindings.Add("Text", objectsBindingSource, "BS_LIN_F");
        }
        /// <summary>
        /// BW is enabled when MODE starts with "BS" and CO when it ends with "BS". With no row,
        /// MODE is "" and both groups are off.
        /// </summary>
        private void UpdateTabBroadWide()
        {
            string mode = "";
            if (this.m_CurrentRow != null)
            {
                mode = (string)this.m_CurrentRow["MODE"];
            }

            groupBoxBroadWideBW.Enabled = mode.StartsWith("BS");
            groupBoxBroadWideCO.Enabled = mode.EndsWith("BS");
        }

        /// <summary>
        /// Writes RS_BLK, the same column the signature tab's block button writes.
        /// </summary>
        private void buttonBroadWideBlockBW_Click(object sender, EventArgs e)
        {
            string sBlockName = GetBlock(hpTextboxBroadWideBlockBW.Text);
            if (sBlockName != string.Empty)
            {
                hpTextboxBroadWideBlockBW.Text = sBlockName;
                m_CurrentRow["RS_BLK"] = sBlockName;
            }
        }
        private void buttonBroadWideBlockCO_Click(object sender, EventArgs e)
        {
            string sBlockName = GetBlock(hpTextboxBroadWideBlockCO.Text);
            if (sBlockName != string.Empty)
            {
                hpTextboxBroadWideBlockCO.Text = sBlockName;
                m_CurrentRow["RS_BLK_F"] = sBlockName;
            }
        }

        /// <summary>
        /// Each keystroke re-runs the preview lookup. The preview changes only once the typed name
        /// resolves to an existing file.
        /// </summary>
        private void hpTextboxBroadWideBlockBW_TextChanged(object sender, EventArgs e)
        {
            this.UpdateBroadWidePreviewBW();
        }
        private void hpTextboxBroadWideBlockCO_TextChanged(object sender, EventArgs e)
        {
            this.UpdateBroadWidePreviewCO();
        }
        /// <summary>
        /// Builds the path as the location SCStd.GetSupportPathForFile returns for
        /// "&lt;name&gt;.dwg", combined with the name, plus ".DWG". For a name "ABC", that is the
        /// returned path joined with "ABC", then "ABC.DWG". If the file does not exist, the
        /// previous preview stays.
        /// </summary>
        private void UpdateBroadWidePreviewBW()
        {
            string blockFile = System.IO.Path.Combine(SCStd.GetSupportPathForFile(hpTextboxBroadWideBlockBW.Text + ".dwg"), hpTextboxBroadWideBlockBW.Text) + ".DWG";
            if (File.Exists(blockFile))
            {
                this.hpdwgPreviewBroadWideBW.FileName = blockFile;
            }
        }
        /// <summary>
        /// Same lookup for the CO block name and the CO preview.
        /// </summary>
        private void UpdateBroadWidePreviewCO()
        {
            string blockFile = System.IO.Path.Combine(SCStd.GetSupportPathForFile(hpTextboxBroadWideBlockCO.Text + ".dwg"), hpTextboxBroadWideBlockCO.Text) + ".DWG";
            if (File.Exists(blockFile))
            {
                this.hpdwgPreviewBroadWideCO.FileName = blockFile;
            }
        }

        /// <summary>
        /// Same pattern as the block buttons: an empty name from GetLineType leaves BS_LIN_SW
        /// untouched.
        /// </summary>
        private void buttonBroadWideLinetypeBW_Click(object sender, EventArgs e)
        {
            string sLinetypeName = GetLineType(hpTextboxBroadWideLinetypeBW.Text);
            if (sLinetypeName != string.Empty)
            {
                hpTextboxBroadWideLinetypeBW.Text = sLinetypeName;
                m_CurrentRow["BS_LIN_SW"] = sLinetypeName;
            }
        }
        /// <summary>
        /// CO counterpart, writing BS_LIN_F.
        /// </summary>
        private void buttonBroadWideLinetypeCO_Click(object sender, EventArgs e)
        {
            string sLinetypeName = GetLineType(hpTextboxBroadWideLinetypeCO.Text);
            if (sLinetypeName != string.Empty)
            {
                hpTextboxBroadWideLinetypeCO.Text = sLinetypeName;
                m_CurrentRow["BS_LIN_F"] = sLinetypeName;
            }
        }

        /// <summary>
        /// These columns are also bound on other tabs (RS_VSZ and RS_EINH on the signature tab,
        /// RS_PW_2 and RS_PW_1 on the band tab), so edits there and here share the same values.
        /// </summary>
        private void InitTabSignatureWithLine()
        {
            //Abstand
            hpTextboxSignaturewithLineDistanceBW.DataBindings.Add("Text", objectsBindingSource, "RS_VSZ");
            hpTextboxSignaturewithLineDistanceCO.DataBindings.Add("Text", objectsBindingSource, "RS_VSZ_F");

            //Ideal
            hpTextboxSignaturewithLineIdealBW.DataBindings.Add("Text", objectsBindingSource, "RS_EINH");
            hpTextboxSignaturewithLineIdealCO.DataBindings.Add("Text", objectsBindingSource, "RS_EINH_F");

            //Breite
            hpTextboxSignaturewithLineWidthBW.DataBindings.Add("Text", objectsBindingSource, "RS_PW_2");
            hpTextboxSignaturewithLineWidthCO.DataBindings.Add("Text", objectsBindingSource, "RS_PW_1");
        }
        /// <summary>
        /// The sign of the stored distance decides inner or outer: negative means outer, zero or
        /// positive means inner. The groups are enabled for MODE starting (BW) or ending (CO) with
        /// "PS".
        /// </summary>
        private void UpdateTabSignatureWithLine()
        {
            string mode = "";
            if (this.m_CurrentRow != null)
            {
                mode = (string)this.m_CurrentRow["MODE"];

                //BW
                string distanceBW = (string)this.m_CurrentRow["RS_VSZ"];
                // An empty distance is skipped, and so is text that fails to parse, leaving the
                // radio buttons as they were.
                if (distanceBW.Length > 0)
                {
                    // Dots become commas before double.TryParse, which uses the current culture's
                    // number format. For example, "-2.5" becomes "-2,5", which is negative, so
                    // outer is selected.
                    distanceBW = distanceBW.Replace(".", ",");
                    double intValue = 0;
                    if (double.TryParse(distanceBW, out intValue))
                    {
                        radioButtonSignatureWithLineOuterBW.Checked = intValue < 0;
                        radioButtonSignatureWithLineInnerBW.Checked = intValue >= 0;
                    }
                }

                //CO
                string distanceCO = (string)this.m_CurrentRow["RS_VSZ_F"];
                if (distanceCO.Length > 0)
                {
                    distanceCO = distanceCO.Replace(".", ",");
                    double intValue = 0;
                    if (double.TryParse(distanceCO, out intValue))
                    {
                        radioButtonSignatureWithLineOuterCO.Checked = intValue < 0;
                        radioButtonSignatureWithLineInnerCO.Checked = intValue >= 0;
                    }
                }
            }

            groupBoxSignaturewithLineBW.Enabled = mode.StartsWith("PS");
            groupBoxSignaturewithLineCO.Enabled = mode.EndsWith("PS");
        }
        /// <summary>
        /// Keeps the sign of the BW distance text in line with the radio choice. Inner strips a
        /// leading "-" (so "-2,5" becomes "2,5"), and outer adds one (so "2,5" becomes "-2,5").
        /// Text that already has the right sign is left alone.
        /// </summary>
        private void radioButtonSignatureWithLineOuter_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonSignatureWithLineInnerBW.Checked &&
                hpTextboxSignaturewithLineDistanceBW.Text.StartsWith("-"))
            {
                hpTextboxSignaturewithLineDistanceBW.Text = hpTextboxSignaturewithLineDistanceBW.Text.Substring(1);
            }
            if (radioButtonSignatureWithLineOuterBW.Checked &&
                !hpTextboxSignaturewithLineDistanceBW.Text.StartsWith("-"))
            {
                hpTextboxSignaturewithLineDistanceBW.Text = "-" + hpTextboxSignaturewithLineDistanceBW.Text;
            }
        }
    }
}
