/*
 * Holds the logic of three tab pages of dlgObjectManagment: area display, topology and line
 * display. Each page edits the selected object's data row m_CurrentRow. The Init methods build
 * 64x64 image lists from resources named "ovdarst_" plus the lowercased tag, and add data bindings
 * to objectsBindingSource. The Update methods copy row values into radio buttons, check boxes,
 * labels and previews. The event handlers write the user's choices back into the row, mostly as
 * "1"/"0" strings or as mode codes. The FLAECHE topology code decides which page is usable: 1 or 4
 * enables the area page, and 2 or 5 enables the line page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using HPControls;
using System.IO;
using System.Data.SQLite;
using SelveDor;
using SCStandard;
using SCManagerResources;
using SCDialogs.Properties;

namespace SCDialogs
{
    public partial class dlgObjectManagment
    {
        #region TabPage Area
        /// <summary>
        /// Prepares the area page: builds the preview image list, then passes the controls of the
        /// tab page at index 1 to BindControls.
        /// </summary>
        private void InitTabArea()
        {
            CreateAreaImageList();

            BindControls(tabControlObjects.TabPages[1].Controls);
        }

        private void CreateAreaImageList()
        {
            // Set before any image is added, so every bitmap from the loop is stored at 64x64.
            ImageListArea.ImageSize = new Size(64, 64);
            System.Resources.ResourceManager DefResourceManager = Resources.ResourceManager;

            // Images are added in AreaTags order, so image index i belongs to AreaTags[i].
            // ShowAreaPreviewImage relies on this by using the tag's array index as the image
            // index. For example, the third tag loads resource "ovdarst_" plus that tag in lower
            // case into image slot 2.
            foreach (
                string areaTag in AreaTags)
            {
                string ResourceName = "ovdarst_" + areaTag.ToLower();
                Bitmap resAreaPic =
                    (Bitmap)DefResourceManager.GetObject(ResourceName);

                ImageListArea.Images.Add(resAreaPic);
            }
        }
        /// <summary>
        /// Handles a click on an area radio button. The button's Tag has the form "CC_AA": CC is
        /// the group ("BW" or "CO") and AA is the area code. MODE stores both choices as
        /// "BW-code_CO-code", and only the part for the clicked group is replaced. Example: MODE
        /// "AB_CD" and Tag "BW_EF" give "EF_CD"; Tag "CO_EF" gives "AB_EF".
        /// </summary>
        private void radioButtonArea_Clicked(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            string Tag = (string)radioButton.Tag;
            // Needs a Tag of at least five characters; the character at index 2 is the separator
            // and is skipped.
            string color = Tag.Substring(0, 2);
            string area = Tag.Substring(3, 2);
            string currentTag = (string)m_CurrentRow["MODE"];

            // The BW branch keeps everything from index 3 of the old MODE, so a CO part longer
            // than two characters survives unchanged.
            if (color == "BW")
            {
                // The neutral check box of a group is usable only while that group's UM option is
                // not selected.
                checkBoxBWNeutral.Enabled = !radioButtonBWUM.Checked;
                m_CurrentRow["MODE"] = area + "_" + currentTag.Substring(3);
            }
            if (color == "CO")
            {
                checkBoxCONeutral.Enabled = !radioButtonCOUM.Checked;
                m_CurrentRow["MODE"] = currentTag.Substring(0, 2) + "_" + area;
            }

            // Refreshes the preview for the clicked code, then re-evaluates the row's status with
            // ChkRedGreen.
            ShowAreaPreviewImage(color, area);
            ChkRedGreen();
        }

        /// <summary>
        /// Loads the area page from MODE. It splits MODE into the BW code (characters 0-1) and the
        /// CO code (characters 3-4), selects the matching radio buttons and sets the check boxes
        /// from their row columns. Control enabling is done last in every case, also for a missing
        /// row or an empty MODE.
        /// </summary>
        private void UpdateTabArea()
        {
            string currentMode = string.Empty;
            if (m_CurrentRow != null)
            {
                currentMode = (string)m_CurrentRow["MODE"];
            }
            // Every path below requires MODE to have at least five characters, because of
            // Substring(3, 2).
            if (currentMode is object && currentMode.Length > 0)
            {
                string layerTypeCode = currentMode.Substring(0, 2);
                string areaTypeCode = currentMode.Substring(3, 2);
                // The new RadioButton is only a placeholder; both branches replace it.
                RadioButton radioButtonLayerType = new RadioButton();
                // A code is accepted only if it is listed in AreaTags. Any other code falls back
                // to the "None" button of that group.
                if (Array.IndexOf(AreaTags, layerTypeCode) > -1)
                {
                    // Controls.Find searches nested containers by control name. Indexing [0]
                    // requires that a button named "radioButtonBW" plus the code exists for every
                    // tag in AreaTags.
                    radioButtonLayerType = (RadioButton)Controls.Find("radioButtonBW" + layerTypeCode, true)[0];
                }
                else
                {
                    radioButtonLayerType = radioButtonBWNone;
                }
                RadioButton radioButtonAreaType = new RadioButton();
                if (Array.IndexOf(AreaTags, areaTypeCode) > -1)
                {
                    // Same lookup for the CO group. It requires a control named "radioButtonCO"
                    // plus the code.
                    radioButtonAreaType = (RadioButton)Controls.Find("radioButtonCO" + areaTypeCode, true)[0];
                }
                else
                {
                    radioButtonAreaType = radioButtonCONone;
                }

                // Each call sets the Visible state of both preview boxes. Because the CO call runs
                // second, the visibility of both previews follows whether the CO code is a known
                // tag.
                ShowAreaPreviewImage("BW", layerTypeCode);
                ShowAreaPreviewImage("CO", areaTypeCode);

                radioButtonLayerType.Checked = true;
                radioButtonAreaType.Checked = true;
                
                // The mapping is inverted: PL_M_SCAL "0" means fixed size is checked.
                // checkBoxFixedSize_CheckedChanged writes back with the same inversion.
                checkBoxFixedSize.Checked = (string)m_CurrentRow["PL_M_SCAL"] == "0";
                checkBoxBWNeutral.Checked = (string)m_CurrentRow["DARST_N_SW"] == "1";
                checkBoxCONeutral.Checked = (string)m_CurrentRow["DARST_N_F"] == "1";
                checkBoxSymbol.Checked = (string)m_CurrentRow["MITSYMB"] == "1";                
            }

            CheckAreaControls();
        }        
        /// <summary>
        /// Writes the check state into the row column named by the check box's Tag, as "1" or "0".
        /// It does nothing while IsUpdating is set, so filling controls from the row does not write
        /// back. OBJBEF also refreshes the command textbox state, and MITSYMB re-runs ChkRedGreen.
        /// The body is the same as checkBox_CheckedChanged.
        /// </summary>
        private void checkBoxSymbol_CheckedChanged(object sender, EventArgs e)
        {
            if (IsUpdating == false)
            {
                CheckBox checkBox = (CheckBox)sender;
                string tag = (string)checkBox.Tag;

                m_CurrentRow[tag] = checkBox.Checked ? "1" : "0";

                if (tag == "OBJBEF")
                {
                    RefreshtextBoxCommandEnabledState();
                }
                if(tag == "MITSYMB")
                {
                    ChkRedGreen();
                }
            }
        }
        /// <summary>
        /// Checked stores "0" and unchecked stores "1" in PL_M_SCAL, the reverse of the other flag
        /// check boxes.
        /// </summary>
        private void checkBoxFixedSize_CheckedChanged(object sender, EventArgs e)
        {
            if (IsUpdating == false)
            {
                m_CurrentRow["PL_M_SCAL"] = checkBoxFixedSize.Checked ? "0" : "1";
            }
        }

        /// <summary>
        /// Chooses the target column from the check box's name rather than its Tag: "BW" selects
        /// DARST_N_SW and "CO" selects DARST_N_F. If a name contains both, the CO test runs second
        /// and wins.
        /// </summary>
        private void checkBoxArea_CheckedChanged(object sender, EventArgs e)
        {
            if (IsUpdating == false)
            {
                CheckBox checkbox = (CheckBox)sender;
                string tag = string.Empty;

                if (checkbox.Name.Contains("BW"))
                { tag = "DARST_N_SW"; }
                if (checkbox.Name.Contains("CO"))
                { tag = "DARST_N_F"; }

                m_CurrentRow[tag] = checkbox.Checked ? "1" : "0";
            }
        }
        /// <summary>
        /// Enables or disables every direct child of the area page at once. It enables them only
        /// when FLAECHE is 1 or 4, and disables them when there is no row or FLAECHE is empty.
        /// Disabling a container also makes its nested controls unusable.
        /// </summary>
        private void CheckAreaControls()
        {
            bool IsOV = false;

            // DBNull.ToString() returns an empty string, so this test also excludes a null
            // database value before Convert.ToInt32 runs.
            if (m_CurrentRow != null && m_CurrentRow["FLAECHE"].ToString() != "")
            {
                int TopologyType = Convert.ToInt32(m_CurrentRow["FLAECHE"]);
                IsOV = TopologyType == 1 || TopologyType == 4;
            }

            foreach (Control ctrl in tabPageArea.Controls)
            {
                ctrl.Enabled = IsOV;
            }
        }
        /// <summary>
        /// Shows the preview bitmap for an area code in the BW or CO picture box. The image index
        /// is the code's position in AreaTags, which matches the image list order. An unknown code
        /// assigns no image and hides both boxes; an unknown ColorType assigns no image but still
        /// sets visibility.
        /// </summary>
        private void ShowAreaPreviewImage(string ColorType, string AreaType)
        {
            int imageIndex = Array.IndexOf(AreaTags, AreaType);

            if (imageIndex > -1)
            {
                if (ColorType == "BW")
                {
                    pictureBoxBWPreview.Image = ImageListArea.Images[imageIndex];
                }
                if (ColorType == "CO")
                {
                    pictureBoxCOPreview.Image = ImageListArea.Images[imageIndex];
                }
            }
            pictureBoxBWPreview.Visible = imageIndex > -1;
            pictureBoxCOPreview.Visible = imageIndex > -1;
        }
        /// <summary>
        /// Opens the line type and colour dialog for the P1 values of the area page, including line
        /// width. It copies the row fields in, shows the dialog modally, and writes every field
        /// back only when the dialog returns OK. Cancel leaves the row untouched.
        /// </summary>
        private void buttonLineType_Click(object sender, EventArgs e)
        {
            dlgObjectManagement_LinTypFarbe frm = new dlgObjectManagement_LinTypFarbe();

            frm.LTypByLayer = (string)m_CurrentRow["P1_LIBYLAY"] == "1";
            frm.LTyp = (string)m_CurrentRow["P1_LTP"];
            frm.ColorByLayer = (string)m_CurrentRow["P1_FABYLAY"] == "1";
            frm.CADColor = (string)m_CurrentRow["P1_FAR"];
            frm.RGBColor = (string)m_CurrentRow["P1_FARRGB"];
            frm.LineScaleByLayer = (string)m_CurrentRow["P1_LSBYLAY"] == "1";
            frm.LTScale = (string)m_CurrentRow["P1_LTSCALE"];
            // P1_BREIT is unboxed as double, so the column must hold a double, unlike the
            // string-typed columns around it.
            frm.LineWidth = (double)m_CurrentRow["P1_BREIT"];

            frm.ShowDialog(this);

            if (frm.DialogResult == DialogResult.OK)
            {
                m_CurrentRow["P1_LIBYLAY"] = frm.LTypByLayer ? "1" : "0";
                m_CurrentRow["P1_LTP"] = frm.LTyp;
                m_CurrentRow["P1_FABYLAY"] = frm.ColorByLayer ? "1" : "0";
                m_CurrentRow["P1_FAR"] = frm.CADColor;
                m_CurrentRow["P1_FARRGB"] = frm.RGBColor;
                m_CurrentRow["P1_LSBYLAY"] = frm.LineScaleByLayer ? "1" : "0";
                m_CurrentRow["P1_LTSCALE"] = frm.LTScale;
                // Unlike buttonP1LTyp_Click, this handler also writes the width, uses LTScale
                // instead of LineScale and does not enable buttonSave.
                m_CurrentRow["P1_BREIT"] = frm.LineWidth;
            }
        }

        #endregion

        #region Tab Topology
        /// <summary>
        /// Binds the command textbox's Text to the BEFEHL column once. The Count check lets this
        /// run repeatedly, because WinForms rejects a second binding to the same property.
        /// </summary>
        private void InitTabTopology()
        {
            if (hpTextboxCommand.DataBindings.Count == 0)
            {
                hpTextboxCommand.DataBindings.Add(new Binding("Text", objectsBindingSource, "BEFEHL", true));
            }
        }

        /// <summary>
        /// Loads the topology page from FLAECHE. The codes map as follows: 1 to 3 select the area,
        /// line and point options, 4 to 8 select the XPlan options, and 9 selects the remaining
        /// option. IsUpdating is held true for the whole fill, so the guarded check box handlers do
        /// not write the loaded values back. Without a row or with an empty FLAECHE, the whole
        /// group box is disabled.
        /// </summary>
        private void UpdateTabTopology()
        {
            IsUpdating = true;

            if (m_CurrentRow != null && m_CurrentRow["FLAECHE"].ToString() != "")
            {
                groupBoxTopology.Enabled = true;

                int TopologyType = Convert.ToInt32(m_CurrentRow["FLAECHE"]);

                radioButtonArea.Checked = TopologyType == 1;
                radioButtonLine.Checked = TopologyType == 2;
                radioButtonPoint.Checked = TopologyType == 3;

                radioButtonXPlanFPO.Checked = TopologyType == 4;
                radioButtonXPlanLPO.Checked = TopologyType == 5;
                radioButtonXPlanPPO.Checked = TopologyType == 6;
                radioButtonXPlanLTO.Checked = TopologyType == 7;
                radioButtonXPlanPTO.Checked = TopologyType == 8;

                radioButtonNutzungsschablone.Checked = TopologyType == 9;

                // Island and overlay states are shown only for code 1; for every other code both
                // check boxes and both radio buttons end up unchecked.
                checkBoxIsland.Checked = TopologyType == 1 && (string)m_CurrentRow["INSEL_KENN"] == "1";
                checkBoxOverlay.Checked = TopologyType == 1 && (string)m_CurrentRow["UEBERL"] == "1";

                // UEBERL "0" means island and "1" means overlay. Any other value leaves both radio
                // buttons unchecked.
                radioButtonIsland.Checked = TopologyType == 1 && (string)m_CurrentRow["UEBERL"] == "0";
                radioButtonOverlay.Checked = TopologyType == 1 && (string)m_CurrentRow["UEBERL"] == "1";

                // Requires a selected tree node. When its Tag is "ROOT", the topology choices are
                // disabled. radioButtonNutzungsschablone is not included in these lines.
                radioButtonArea.Enabled = (string)treeViewObjects.SelectedNode.Tag != "ROOT";
                radioButtonLine.Enabled = (string)treeViewObjects.SelectedNode.Tag != "ROOT";
                radioButtonPoint.Enabled = (string)treeViewObjects.SelectedNode.Tag != "ROOT";

                radioButtonXPlanFPO.Enabled = (string)treeViewObjects.SelectedNode.Tag != "ROOT";
                radioButtonXPlanLPO.Enabled = (string)treeViewObjects.SelectedNode.Tag != "ROOT";
                radioButtonXPlanPPO.Enabled = (string)treeViewObjects.SelectedNode.Tag != "ROOT";
                radioButtonXPlanLTO.Enabled = (string)treeViewObjects.SelectedNode.Tag != "ROOT";
                radioButtonXPlanPTO.Enabled = (string)treeViewObjects.SelectedNode.Tag != "ROOT";

                RefreshCheckBoxEnabledState(TopologyType);
                RefreshtextBoxCommandEnabledState();
            }
            else
            {
                groupBoxTopology.Enabled = false;
            }

            IsUpdating = false;
        }
        /// <summary>
        /// Changes the object's topology when a topology radio button is clicked. The button's Tag
        /// is a zero-based type index, and the stored code is Tag + 1. Example: Tag "0" gives
        /// FLAECHE 1 and tree image index 1; Tag "4" gives FLAECHE 5 and image index 5. The
        /// previous image index is kept in m_OldImageIndex.
        /// </summary>
        private void radioButtonClicked(object sender, EventArgs e) 
        {
            // Get NODE by his CODE
            string codeValue = (string)m_CurrentRow["CODE_NR"];

            // Get Tag (type designator) from sender
            int tagValue = Convert.ToInt32(((RadioButton)sender).Tag);

            // Nodes.Find with true searches the whole tree and matches the node's Name key, so
            // nodes must be keyed by CODE_NR.
            TreeNode[] arrNodes = treeViewObjects.Nodes.Find(codeValue, true);

            if (arrNodes.Length > 0)
            {
                // Remember old image index
                m_OldImageIndex = arrNodes[0].ImageIndex;

                // Set new image type
                arrNodes[0].ImageIndex = tagValue + 1;
                // SelectedImageIndex is set as well, so the icon stays the same while the node is
                // selected.
                arrNodes[0].SelectedImageIndex = tagValue + 1;
            }            
            // FLAECHE is written as an int here, while other readers go through ToString or
            // Convert. Both forms work with those readers.
            m_CurrentRow["FLAECHE"] = tagValue + 1;

            RefreshCheckBoxEnabledState(tagValue + 1);
            // Re-reads the whole page from the updated row, so the sibling radio buttons and check
            // boxes match the new code. ChkRedGreen then runs on the final state.
            UpdateTabTopology();
            ChkRedGreen();
        }
        /// <summary>
        /// Same logic as checkBoxSymbol_CheckedChanged. The Tag is the column name and the value is
        /// "1"/"0", skipped while IsUpdating is set.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (IsUpdating == false)
            {
                CheckBox checkBox = (CheckBox)sender;
                string tag = (string)checkBox.Tag;

                m_CurrentRow[tag] = checkBox.Checked ? "1" : "0";

                if (tag == "OBJBEF")
                {
                    RefreshtextBoxCommandEnabledState();
                }
                if(tag == "MITSYMB")
                {
                    ChkRedGreen();
                }
            }
        }
        /// <summary>
        /// Symbol, island and panel controls are visible only for codes below 4 (plain area, line,
        /// point) and usable only for code 1. Example: code 2 shows them disabled, and code 5 hides
        /// them. The overlay check box is always hidden.
        /// </summary>
        private void RefreshCheckBoxEnabledState(int TopologyType)
        {
            checkBoxSymbol.Visible = TopologyType < 4;
            checkBoxIsland.Visible = TopologyType < 4;
            checkBoxOverlay.Visible = false;
            panelIsland.Visible = TopologyType < 4;

            checkBoxSymbol.Enabled = TopologyType == 1;
            checkBoxIsland.Enabled = TopologyType == 1;
            checkBoxOverlay.Enabled = TopologyType == 1;
            panelIsland.Enabled = TopologyType == 1;
        }
        /// <summary>
        /// The command textbox is editable only when the command check box is both checked and
        /// itself enabled.
        /// </summary>
        private void RefreshtextBoxCommandEnabledState()
        {
            hpTextboxCommand.Enabled = checkBoxCommand.Checked && checkBoxCommand.Enabled;
        }        
        /// <summary>
        /// Pairs with hpTextboxCommand_Enter. OVCommand holds the text from when focus arrived, so
        /// leaving without an edit does not touch BEFEHL.
        /// </summary>
        private void hpTextboxCommand_Leave(object sender, EventArgs e)
        {
            if (hpTextboxCommand.Text != OVCommand)
            {
                // Store value only when it has been changed
                m_CurrentRow["BEFEHL"] = hpTextboxCommand.Text;
            }
        }
        private void hpTextboxCommand_Enter(object sender, EventArgs e)
        {
            // Store value to control changes after entering textbox.Text
            OVCommand = hpTextboxCommand.Text;
        }
        /// <summary>
        /// Writes the island/overlay choice to UEBERL. Choosing island also clears EBENE. The save
        /// button is enabled whether or not anything changed.
        /// </summary>
        private void radioButtonIsland_Click(object sender, EventArgs e)
        {
            if (radioButtonIsland.Checked)
            {
                m_CurrentRow["UEBERL"] = "0";
                m_CurrentRow["EBENE"] = "";
            }
            if (radioButtonOverlay.Checked)
            {
                m_CurrentRow["UEBERL"] = "1";
            }

            buttonSave.Enabled = true;
        }
        /// <summary>
        /// Outside initialisation and updates, it writes the overlay state to UEBERL. During them,
        /// it resets the control from the row instead, so the displayed value always follows the
        /// row. Setting Checked raises CheckedChanged again only if the value changes, and that
        /// second pass sets the same value, so it stops there.
        /// </summary>
        private void radioButtonOverlay_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_IsInitializing && !IsUpdating)
            {
                m_CurrentRow["UEBERL"] = radioButtonOverlay.Checked ? "1" : "0";
            }
            else
            {
                radioButtonOverlay.Checked = (m_CurrentRow["UEBERL"].ToString() == "1");
            }

            EnableButtonSave();
        }
        /// <summary>
        /// Mirror of the overlay handler with the opposite mapping, where UEBERL "0" means island.
        /// Selecting island also clears the text of hpTextboxEbene.
        /// </summary>
        private void radioButtonIsland_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_IsInitializing && !IsUpdating)
            {
                m_CurrentRow["UEBERL"] = radioButtonIsland.Checked ? "0" : "1";
                if (radioButtonIsland.Checked) hpTextboxEbene.Text = "";
            }
            else
            {
                radioButtonIsland.Checked = (m_CurrentRow["UEBERL"].ToString() == "0");
            }

            EnableButtonSave();
        }
        #endregion

        #region Tab Line

        /// <summary>
        /// Builds the line preview images and binds each line-page textbox's Text to its row
        /// column, with formatting enabled. There is no Count guard as in InitTabTopology, so this
        /// must run only once per dialog.
        /// </summary>
        private void InitTabLine()
        {
            CreateLineImageList();

            hpTextboxP1Breit.DataBindings.Add(new Binding("Text", objectsBindingSource, "P1_BREIT", true));
            hpTextboxP2Versatz.DataBindings.Add(new Binding("Text", objectsBindingSource, "RSFP1ABR", true));
            hpTextboxP2Breit.DataBindings.Add(new Binding("Text", objectsBindingSource, "RSFP1BREIT", true));
            hpTextboxP3Versatz.DataBindings.Add(new Binding("Text", objectsBindingSource, "RSFP3ABR", true));
            hpTextboxP3Breit.DataBindings.Add(new Binding("Text", objectsBindingSource, "RSFP3BREIT", true));
            hpTextboxParkingBlock.DataBindings.Add(new Binding("Text", objectsBindingSource, "ST_BLK", true));
            hpTextboxParkingTreeBlock.DataBindings.Add(new Binding("Text", objectsBindingSource, "ST_BAUMBLK", true));
            hpTextboxMinSize.DataBindings.Add(new Binding("Text", objectsBindingSource, "ST_MINBR", true));
            hpTextboxMaxSize.DataBindings.Add(new Binding("Text", objectsBindingSource, "ST_MAXBR", true));
            hpTextboxOptimumSize.DataBindings.Add(new Binding("Text", objectsBindingSource, "ST_IDLBR", true));
            hpTextboxEndBlock.DataBindings.Add(new Binding("Text", objectsBindingSource, "SYMB2", true));
            hpTextboxStartBlock.DataBindings.Add(new Binding("Text", objectsBindingSource, "SYMB", true));
        }

        /// <summary>
        /// Same construction as CreateAreaImageList, using LineTags. Image index i therefore
        /// belongs to LineTags[i], and ShowLinePreviewImage depends on that.
        /// </summary>
        private void CreateLineImageList()
        {
            ImageListLine.ImageSize = new Size(64, 64);
            System.Resources.ResourceManager DefResourceManager = Resources.ResourceManager;

            foreach (
                string lineTag in LineTags)
            {
                string ResourceName = "ovdarst_" + lineTag.ToLower();
                Bitmap resLinePic =
                    (Bitmap)DefResourceManager.GetObject(ResourceName);

                ImageListLine.Images.Add(resLinePic);
            }
        }
        /// <summary>
        /// Shows the preview for a line mode found in LineTags, and hides the picture box for any
        /// other mode.
        /// </summary>
        private void ShowLinePreviewImage(string LineType)
        {
            int imageIndex = Array.IndexOf(LineTags, LineType);

            if (imageIndex > -1)
            {
                pictureBoxLinePreview.Image = ImageListLine.Images[imageIndex];
            }
            pictureBoxLinePreview.Visible = imageIndex > -1;
        }
        /// <summary>
        /// Lets the user pick the parking block file, starting from the current textbox value if
        /// there is one. On OK, it writes the name to the textbox and to ST_BLK, then points the
        /// preview at the support path combined with that name. If the chosen name is already
        /// rooted, Path.Combine returns it unchanged.
        /// </summary>
        private void buttonParkingBlock_Click(object sender, EventArgs e)
        {
            dlgBlockSearch frm = new dlgBlockSearch();

            if (hpTextboxParkingBlock.Text.Length > 0)
            {
                frm.SelectedFile = hpTextboxParkingBlock.Text;
            }
            frm.ShowDialog(this);

            if (frm.DialogResult == DialogResult.OK)
            {
                hpTextboxParkingBlock.Text = frm.SelectedFile;
                m_CurrentRow["ST_BLK"] = frm.SelectedFile;
                string supportPath = SCStd.GetSupportPathForFile(hpTextboxParkingBlock.Text);
                hpdwgPreviewParkingBlock.FileName = Path.Combine(supportPath, hpTextboxParkingBlock.Text);
            }
        }
        /// <summary>
        /// Same flow as buttonParkingBlock_Click, for the tree block. It writes ST_BAUMBLK and
        /// updates hpdwgPreviewTreeBlock.
        /// </summary>
        private void buttonParkingTreeBlock_Click(object sender, EventArgs e)
        {
            dlgBlockSearch frm = new dlgBlockSearch();

            if (hpTextboxParkingTreeBlock.Text.Length > 0)
            {
                frm.SelectedFile = hpTextboxParkingTreeBlock.Text;
            }
            frm.ShowDialog(this);

            if (frm.DialogResult == DialogResult.OK)
            {
                hpTextboxParkingTreeBlock.Text = frm.SelectedFile;
                m_CurrentRow["ST_BAUMBLK"] = frm.SelectedFile;
                string supportPath = SCStd.GetSupportPathForFile(hpTextboxParkingTreeBlock.Text);
                hpdwgPreviewTreeBlock.FileName = Path.Combine(supportPath, hpTextboxParkingTreeBlock.Text);
            }
        }
        /// <summary>
        /// Unlike the area buttons, a line button's whole Tag becomes MODE. The preview, the
        /// visible group boxes and the status are then refreshed for that mode.
        /// </summary>
        private void radioButtonLine_Clicked(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            string Tag = (string)radioButton.Tag;
            string newTag = Tag;


            m_CurrentRow["MODE"] = Tag;

            ShowLinePreviewImage(newTag);
            CheckGroupBoxes(newTag);
            ChkRedGreen();
        }

        /// <summary>
        /// Builds the three-line summary label for polyline 1, 2 or 3 from the columns prefixed "P"
        /// plus the number. Each value shows the fixed text "von Layer" when its ByLayer flag is
        /// "1". For colour, FARRGB is used when not empty, otherwise FAR. Example: P2_FABYLAY "0",
        /// P2_FARRGB "" and P2_FAR "7" show colour "7". A number other than 1 to 3 builds the text
        /// but shows it nowhere.
        /// </summary>
        private void CreateLineInfo(int LineNumber)
        {
            string sInfo = "";
            string sLtyp = "";
            string sColor = "";
            string sLScale = "";

            string LinePrefix = "P" + LineNumber.ToString();

            if (m_CurrentRow != null)
            {
                sLtyp = m_CurrentRow[LinePrefix + "_LIBYLAY"].ToString() == "1" ? "von Layer" : m_CurrentRow[LinePrefix + "_LTP"].ToString();
                sColor = m_CurrentRow[LinePrefix + "_FABYLAY"].ToString() == "1" ? "von Layer" : m_CurrentRow[LinePrefix + "_FARRGB"].ToString().Length > 0 ? m_CurrentRow[LinePrefix + "_FARRGB"].ToString() : m_CurrentRow[LinePrefix + "_FAR"].ToString();
                sLScale = m_CurrentRow[LinePrefix + "_LSBYLAY"].ToString() == "1" ? "von Layer" : m_CurrentRow[LinePrefix + "_LTSCALE"].ToString();
                sInfo = "Linientyp: " + sLtyp + Environment.NewLine + "Linienfarbe: " + sColor + Environment.NewLine + "Linientypfaktor :" + sLScale;

                switch (LineNumber)
                {
                    case 1:
                        labelP1Info.Text = sInfo;
                        break;
                    case 2:
                        labelP2Info.Text = sInfo;
                        break;
                    case 3:
                        labelP3Info.Text = sInfo;
                        break;
                    default:
                        break;
                }
            }
        }
        
        /// <summary>
        /// Chooses the group boxes for a line mode. MARKI shows one polyline box, MARKI2 two, and
        /// MARKI9 three. MARKI3 shows one polyline box plus the AE block box. MARKI6 and MARK11
        /// show one and two boxes and are the only modes that enable the fixed-size check box.
        /// MARK10 shows only the parking boxes, and MARK12 or any other value hides all of them.
        /// Each case sets every box explicitly, so the outcome does not depend on the previous
        /// mode.
        /// </summary>
        private void CheckGroupBoxes(string LineType)
        {
            switch (LineType)
            {
                case "MARKI":
                    groupBoxPolyline2.Visible = false;
                    groupBoxPolyline3.Visible = false;
                    groupBoxParking.Visible = false;
                    groupBoxParkingVariants.Visible = false;
                    groupBoxParkingTreeBlock.Visible = false;
                    groupBoxAEBlock.Visible = false;

                    groupBoxPolyline.Visible = true;
                    groupBoxPolyline.Show();
                    groupBoxPolyline.BringToFront();
                    // The first group's caption changes per mode, so the same box serves the
                    // single, first and boundary-layer polyline.
                    groupBoxPolyline.Text = "Einfache Polylinie (neutraler Layer)";

                    checkBoxLinefixedSize.Enabled = false;

                    break;
                case "MARKI2":
                    groupBoxPolyline3.Visible = false;
                    groupBoxParking.Visible = false;
                    groupBoxParkingVariants.Visible = false;
                    groupBoxParkingTreeBlock.Visible = false;
                    groupBoxAEBlock.Visible = false;

                    groupBoxPolyline.Visible = true;
                    groupBoxPolyline.BringToFront();
                    groupBoxPolyline.Text = "Erste Polylinie (neutraler Layer)";

                    groupBoxPolyline2.Visible = true;
                    groupBoxPolyline2.BringToFront();

                    checkBoxLinefixedSize.Enabled = false;

                    break;
                case "MARKI9":
                    groupBoxParking.Visible = false;
                    groupBoxParkingVariants.Visible = false;
                    groupBoxParkingTreeBlock.Visible = false;
                    groupBoxAEBlock.Visible = false;

                    groupBoxPolyline.Visible = true;
                    groupBoxPolyline.BringToFront();
                    groupBoxPolyline.Text = "Erste Polylinie (neutraler Layer)";

                    groupBoxPolyline2.Visible = true;
                    groupBoxPolyline2.BringToFront();

                    groupBoxPolyline3.Visible = true;
                    groupBoxPolyline3.BringToFront();

                    checkBoxLinefixedSize.Enabled = false;

                    break;
                case "MARKI3":
                    groupBoxPolyline2.Visible = false;
                    groupBoxPolyline3.Visible = false;
                    groupBoxParking.Visible = false;
                    groupBoxParkingVariants.Visible = false;
                    groupBoxParkingTreeBlock.Visible = false;

                    groupBoxAEBlock.Visible = true;
                    groupBoxAEBlock.BringToFront();

                    groupBoxPolyline.Visible = true;
                    groupBoxPolyline.BringToFront();
                    groupBoxPolyline.Text = "Polylinie (neutraler Layer)";

                    checkBoxLinefixedSize.Enabled = false;

                    break;
                case "MARKI6":
                    groupBoxPolyline2.Visible = false;
                    groupBoxPolyline3.Visible = false;
                    groupBoxParking.Visible = false;
                    groupBoxParkingVariants.Visible = false;
                    groupBoxParkingTreeBlock.Visible = false;
                    groupBoxAEBlock.Visible = false;

                    groupBoxPolyline.Visible = true;
                    groupBoxPolyline.BringToFront();
                    groupBoxPolyline.Text = "Polylinie (Begrenzungslayer)";

                    checkBoxLinefixedSize.Enabled = true;

                    break;
                case "MARK11":
                    groupBoxPolyline3.Visible = false;
                    groupBoxParking.Visible = false;
                    groupBoxParkingVariants.Visible = false;
                    groupBoxParkingTreeBlock.Visible = false;
                    groupBoxAEBlock.Visible = false;

                    groupBoxPolyline.Visible = true;
                    groupBoxPolyline.BringToFront();
                    groupBoxPolyline.Text = "Erste Polylinie (Begrenzungslayer)";

                    groupBoxPolyline2.Visible = true;
                    groupBoxPolyline2.BringToFront();

                    checkBoxLinefixedSize.Enabled = true;

                    break;
                case "MARK10":
                    groupBoxPolyline.Visible = false;
                    groupBoxPolyline2.Visible = false;
                    groupBoxPolyline3.Visible = false;
                    groupBoxAEBlock.Visible = false;

                    groupBoxParking.Visible = true;
                    groupBoxParking.BringToFront();

                    groupBoxParkingVariants.Visible = true;
                    groupBoxParkingTreeBlock.Visible = true;
                    groupBoxParkingVariants.BringToFront();
                    groupBoxParkingTreeBlock.BringToFront();

                    checkBoxLinefixedSize.Enabled = false;

                    break;
                case "MARK12":
                    groupBoxPolyline.Visible = false;
                    groupBoxPolyline2.Visible = false;
                    groupBoxPolyline3.Visible = false;
                    groupBoxParking.Visible = false;
                    groupBoxParkingVariants.Visible = false;
                    groupBoxParkingTreeBlock.Visible = false;
                    groupBoxAEBlock.Visible = false;

                    checkBoxLinefixedSize.Enabled = false;

                    break;
                default:
                    groupBoxPolyline.Visible = false;
                    groupBoxPolyline2.Visible = false;
                    groupBoxPolyline3.Visible = false;
                    groupBoxParking.Visible = false;
                    groupBoxParkingVariants.Visible = false;
                    groupBoxParkingTreeBlock.Visible = false;
                    groupBoxAEBlock.Visible = false;

                    checkBoxLinefixedSize.Enabled = false;

                    break;
            }
        }
        /// <summary>
        /// Loads the line page from the row. It reads the offset side of polylines 2 and 3, the
        /// parking size option, and the MODE radio button, preview and fixed-size check box. It
        /// then sets group visibility, the three info labels and the page's enabled state; those
        /// steps run even without a row or MODE.
        /// </summary>
        private void UpdateTabLine()
        {
            string currentMode = string.Empty;
            if (m_CurrentRow != null)
            {
                currentMode = (string)m_CurrentRow["MODE"];

                // RSFP1VSZ -1 selects left and 1 selects right; any other value clears both
                // buttons, so no side is shown.
                int position = Convert.ToInt16(m_CurrentRow["RSFP1VSZ"]);
                if (position == -1)
                {
                    radioButtonP2Left.Checked = true;
                }
                else if (position == 1)
                {
                    radioButtonP2Right.Checked = true;
                }
                else
                {
                    radioButtonP2Left.Checked = false;
                    radioButtonP2Right.Checked = false;
                }

                // For polyline 3 there is no "neither" state: every value except -1 selects right.
                position = Convert.ToInt16(m_CurrentRow["RSFP3VSZ"]);
                if (position == -1)
                {
                    radioButtonP3Left.Checked = true;
                }
                else
                {
                    radioButtonP3Right.Checked = true;
                }

                // ST_ANPASS "0" selects fixed size; any other value selects optimal size.
                string optSize = (string)m_CurrentRow["ST_ANPASS"];
                if (optSize == "0")
                {
                    radioButtonParkingFixedSize.Checked = true;
                }
                else
                {
                    radioButtonParkingOptimalSize.Checked = true;
                }
            }
            if (currentMode is object && currentMode.Length > 0)
            {
                RadioButton radioButtonEditMode = new RadioButton();
                // A mode listed in LineTags must have a control named "radioButtonLine" plus the
                // mode. Other modes check radioButtonLineMARKI, while ShowLinePreviewImage hides
                // the preview for them.
                if (Array.IndexOf(LineTags, currentMode) > -1)
                {
                    radioButtonEditMode = (RadioButton)Controls.Find("radioButtonLine" + currentMode, true)[0];
                }
                else
                {
                    radioButtonEditMode = radioButtonLineMARKI;
                }                                

                ShowLinePreviewImage(currentMode);

                radioButtonEditMode.Checked = true;
                checkBoxLinefixedSize.Checked = (string)m_CurrentRow["PL_M_SCAL"] == "0";
            }

            // With an empty MODE, this reaches the default case and hides every group box.
            CheckGroupBoxes(currentMode);
            
            CreateLineInfo(1);
            CreateLineInfo(2);
            CreateLineInfo(3);
            CheckLineControls();
        }

        /// <summary>
        /// Stores "1" when optimal size is selected, otherwise "0", matching how UpdateTabLine
        /// reads ST_ANPASS.
        /// </summary>
        private void radioButtonParking_Click(object sender, EventArgs e)
        {
            if(m_CurrentRow != null)
            {
                m_CurrentRow["ST_ANPASS"] = radioButtonParkingOptimalSize.Checked ? "1" : "0";
            }
        }        
        /// <summary>
        /// Right is stored as "1" and left as "-1", the values UpdateTabLine maps back to the two
        /// buttons.
        /// </summary>
        private void radioButtonPolyline2_Click(object sender, EventArgs e)
        {
            if (m_CurrentRow != null)
            {
                m_CurrentRow["RSFP1VSZ"] = radioButtonP2Right.Checked ? "1" : "-1";
            }
        }
        private void radioButtonPolyline3_Click(object sender, EventArgs e)
        {
            if (m_CurrentRow != null)
            {
                m_CurrentRow["RSFP3VSZ"] = radioButtonP3Right.Checked ? "1" : "-1";
            }
        }
        /// <summary>
        /// Enables the line page's direct children only for FLAECHE 2 or 5. It also switches the
        /// tab's image index between 1 (usable) and 0 (not usable).
        /// </summary>
        private void CheckLineControls()
        {
            bool IsOV = m_CurrentRow != null && m_CurrentRow["FLAECHE"].ToString() != "" &&
                (Convert.ToInt32(m_CurrentRow["FLAECHE"]) == 2 ||
                Convert.ToInt32(m_CurrentRow["FLAECHE"]) == 5);

            foreach (Control ctrl in tabPageLine.Controls)
            {
                ctrl.Enabled = IsOV;
            }
            tabPageLine.ImageIndex = IsOV ? 1 : 0;
        }

        /// <summary>
        /// Edits line type, colour and scale for polyline 1 with the width controls hidden. Values
        /// are written back, and buttonSave enabled, only on OK. Unlike buttonLineType_Click, the
        /// scale goes through LineScale and P1_BREIT is not touched.
        /// </summary>
        private void buttonP1LTyp_Click(object sender, EventArgs e)
        {
            dlgObjectManagement_LinTypFarbe frm = new dlgObjectManagement_LinTypFarbe();
            frm.HideLineWidthControls();

            frm.LTypByLayer = (string)m_CurrentRow["P1_LIBYLAY"] == "1";
            frm.LTyp = (string)m_CurrentRow["P1_LTP"];
            frm.ColorByLayer = (string)m_CurrentRow["P1_FABYLAY"] == "1";
            frm.CADColor = (string)m_CurrentRow["P1_FAR"];
            frm.RGBColor = (string)m_CurrentRow["P1_FARRGB"];
            frm.LineScaleByLayer = (string)m_CurrentRow["P1_LSBYLAY"] == "1";
            frm.LineScale = (string)m_CurrentRow["P1_LTSCALE"];
            frm.ShowDialog(this);

            if (frm.DialogResult == DialogResult.OK)
            {
                m_CurrentRow["P1_LIBYLAY"] = frm.LTypByLayer ? "1" : "0";
                m_CurrentRow["P1_LTP"] = frm.LTyp;
                m_CurrentRow["P1_FABYLAY"] = frm.ColorByLayer ? "1" : "0";
                m_CurrentRow["P1_FAR"] = frm.CADColor;
                m_CurrentRow["P1_FARRGB"] = frm.RGBColor;
                m_CurrentRow["P1_LSBYLAY"] = frm.LineScaleByLayer ? "1" : "0";
                m_CurrentRow["P1_LTSCALE"] = frm.LineScale;
                buttonSave.Enabled = true;
            }

            frm = null;
            // The info label is rebuilt after both OK and cancel, so it always matches the row.
            CreateLineInfo(1);
        }
        /// <summary>
        /// Same flow as buttonP1LTyp_Click, reading and writing the P2_ columns and refreshing the
        /// second info label.
        /// </summary>
        private void buttonP2LTyp_Click(object sender, EventArgs e)
        {
            dlgObjectManagement_LinTypFarbe frm = new dlgObjectManagement_LinTypFarbe();
            frm.HideLineWidthControls();

            frm.LTypByLayer = (string)m_CurrentRow["P2_LIBYLAY"] == "1";
            frm.LTyp = (string)m_CurrentRow["P2_LTP"];
            frm.ColorByLayer = (string)m_CurrentRow["P2_FABYLAY"] == "1";
            frm.CADColor = (string)m_CurrentRow["P2_FAR"];
            frm.RGBColor = (string)m_CurrentRow["P2_FARRGB"];
            frm.LineScaleByLayer = (string)m_CurrentRow["P2_LSBYLAY"] == "1";
            frm.LineScale = (string)m_CurrentRow["P2_LTSCALE"];
            frm.ShowDialog(this);

            if (frm.DialogResult == DialogResult.OK)
            {
                m_CurrentRow["P2_LIBYLAY"] = frm.LTypByLayer ? "1" : "0";
                m_CurrentRow["P2_LTP"] = frm.LTyp;
                m_CurrentRow["P2_FABYLAY"] = frm.ColorByLayer ? "1" : "0";
                m_CurrentRow["P2_FAR"] = frm.CADColor;
                m_CurrentRow["P2_FARRGB"] = frm.RGBColor;
                m_CurrentRow["P2_LSBYLAY"] = frm.LineScaleByLayer ? "1" : "0";
                m_CurrentRow["P2_LTSCALE"] = frm.LineScale;
                buttonSave.Enabled = true;
            }

            frm = null;
            CreateLineInfo(2);
        }
        #endregion
    }
}
