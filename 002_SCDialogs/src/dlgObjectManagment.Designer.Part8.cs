/*
 * Finishes building the object-management dialog by setting the remaining control properties,
 * adding the top-level controls to the form, then ending batched layout and initialization.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SCDialogs
{
    public partial class dlgObjectManagment : Form
    {
        /// <summary>
        /// Calling ResumeLayout(false) and then PerformLayout lays out each container once, after
        /// all its properties are set.
        /// </summary>
        private void InitializeComponentPart8()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgObjectManagment));
            this.hpTextboxXPlanV4Description.ReadOnly = true;
            this.hpTextboxXPlanV4Description.Size = new System.Drawing.Size(316, 26);
            this.hpTextboxXPlanV4Description.TabIndex = 31;
            this.hpTextboxXPlanV4Description.ValidChars = "";
            this.hpTextboxXPlanV4Description.Visible = false;
            // 
            // listViewXPlanV3
            // 
            this.listViewXPlanV3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listViewXPlanV3.HideSelection = false;
            this.listViewXPlanV3.Location = new System.Drawing.Point(14, 212);
            this.listViewXPlanV3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.listViewXPlanV3.Name = "listViewXPlanV3";
            this.listViewXPlanV3.Size = new System.Drawing.Size(862, 399);
            this.listViewXPlanV3.TabIndex = 29;
            this.listViewXPlanV3.UseCompatibleStateImageBehavior = false;
            this.listViewXPlanV3.View = System.Windows.Forms.View.Details;
            this.listViewXPlanV3.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewXPlanV3_ColumnClick);
            // 
            // labelXPlanDescription
            // 
            this.labelXPlanDescription.AutoSize = true;
            this.labelXPlanDescription.Location = new System.Drawing.Point(9, 121);
            this.labelXPlanDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelXPlanDescription.Name = "labelXPlanDescription";
            this.labelXPlanDescription.Size = new System.Drawing.Size(88, 20);
            this.labelXPlanDescription.TabIndex = 0;
            this.labelXPlanDescription.Text = "Fachobjekt";
            // 
            // hpTextboxXPlanV3Name
            // 
            this.hpTextboxXPlanV3Name.DecimalPointAsComma = false;
            this.hpTextboxXPlanV3Name.InValidChars = "";
            this.hpTextboxXPlanV3Name.IsNumeric = false;
            this.hpTextboxXPlanV3Name.Location = new System.Drawing.Point(218, 118);
            this.hpTextboxXPlanV3Name.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxXPlanV3Name.Name = "hpTextboxXPlanV3Name";
            this.hpTextboxXPlanV3Name.ReadOnly = true;
            this.hpTextboxXPlanV3Name.Size = new System.Drawing.Size(537, 26);
            this.hpTextboxXPlanV3Name.TabIndex = 2;
            this.hpTextboxXPlanV3Name.ValidChars = "";
            // 
            // hpTextboxXPlanV3Description
            // 
            this.hpTextboxXPlanV3Description.BackColor = System.Drawing.Color.Yellow;
            this.hpTextboxXPlanV3Description.DecimalPointAsComma = false;
            this.hpTextboxXPlanV3Description.InValidChars = "";
            this.hpTextboxXPlanV3Description.IsNumeric = false;
            this.hpTextboxXPlanV3Description.Location = new System.Drawing.Point(218, 69);
            this.hpTextboxXPlanV3Description.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxXPlanV3Description.Name = "hpTextboxXPlanV3Description";
            this.hpTextboxXPlanV3Description.ReadOnly = true;
            this.hpTextboxXPlanV3Description.Size = new System.Drawing.Size(537, 26);
            this.hpTextboxXPlanV3Description.TabIndex = 1;
            this.hpTextboxXPlanV3Description.ValidChars = "";
            // 
            // hpdwgPreview
            // 
            this.hpdwgPreview._Size = new System.Drawing.Size(244, 135);
            this.hpdwgPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.hpdwgPreview.FileName = null;
            this.hpdwgPreview.Location = new System.Drawing.Point(36, 710);
            this.hpdwgPreview.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.hpdwgPreview.Name = "hpdwgPreview";
            this.hpdwgPreview.Size = new System.Drawing.Size(244, 135);
            this.hpdwgPreview.StretchBitmap = false;
            this.hpdwgPreview.TabIndex = 27;
            // 
            // hpTextboxCodeNr
            // 
            this.hpTextboxCodeNr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxCodeNr.DecimalPointAsComma = false;
            this.hpTextboxCodeNr.Enabled = false;
            this.hpTextboxCodeNr.InValidChars = "";
            this.hpTextboxCodeNr.IsNumeric = false;
            this.hpTextboxCodeNr.Location = new System.Drawing.Point(624, 19);
            this.hpTextboxCodeNr.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxCodeNr.MaxLength = 10;
            this.hpTextboxCodeNr.Name = "hpTextboxCodeNr";
            this.hpTextboxCodeNr.Size = new System.Drawing.Size(108, 26);
            this.hpTextboxCodeNr.TabIndex = 3;
            this.hpTextboxCodeNr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hpTextboxCodeNr.ValidChars = "";
            // 
            // labelEbene
            // 
            this.labelEbene.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelEbene.AutoSize = true;
            this.labelEbene.Location = new System.Drawing.Point(621, 111);
            this.labelEbene.Name = "labelEbene";
            this.labelEbene.Size = new System.Drawing.Size(56, 20);
            this.labelEbene.TabIndex = 10;
            this.labelEbene.Text = "Ebene";
            // 
            // labelRechtsstand
            // 
            this.labelRechtsstand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRechtsstand.AutoSize = true;
            this.labelRechtsstand.Location = new System.Drawing.Point(392, 111);
            this.labelRechtsstand.Name = "labelRechtsstand";
            this.labelRechtsstand.Size = new System.Drawing.Size(100, 20);
            this.labelRechtsstand.TabIndex = 8;
            this.labelRechtsstand.Text = "Rechtsstand";
            // 
            // comboBoxRechtsstand
            // 
            this.comboBoxRechtsstand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxRechtsstand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRechtsstand.FormattingEnabled = true;
            this.comboBoxRechtsstand.Items.AddRange(new object[] {
            "Bestand",
            "geplant",
            "fortfallend"});
            this.comboBoxRechtsstand.Location = new System.Drawing.Point(498, 108);
            this.comboBoxRechtsstand.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.comboBoxRechtsstand.Name = "comboBoxRechtsstand";
            this.comboBoxRechtsstand.Size = new System.Drawing.Size(108, 28);
            this.comboBoxRechtsstand.TabIndex = 9;
            this.comboBoxRechtsstand.SelectedIndexChanged += new System.EventHandler(this.comboBoxRechtsstand_SelectedIndexChanged);
            // 
            // dlgObjectManagment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1320, 934);
            this.Controls.Add(this.hpTextboxEbene);
            this.Controls.Add(this.comboBoxRechtsstand);
            this.Controls.Add(this.labelRechtsstand);
            this.Controls.Add(this.labelEbene);
            this.Controls.Add(this.buttonVisualization);
            this.Controls.Add(this.pictureBoxFilter);
            this.Controls.Add(this.buttonXPlan);
            this.Controls.Add(this.buttonDuplicate);
            this.Controls.Add(this.buttonCopy);
            this.Controls.Add(this.hpTextboxCommand);
            this.Controls.Add(this.buttonInsert);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.checkBoxCommand);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonDraw);
            this.Controls.Add(this.hpdwgPreview);
            this.Controls.Add(this.tabControlObjects);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonChangeCode);
            this.Controls.Add(this.buttonSearchTypus);
            this.Controls.Add(this.buttonSearchCode);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonPrevious);
            this.Controls.Add(this.hpTextboxTypus);
            this.Controls.Add(this.hpTextboxCodeNr);
            this.Controls.Add(this.labelTypus);
            this.Controls.Add(this.labelCodeNr);
            this.Controls.Add(this.comboBoxProfiles);
            this.Controls.Add(this.treeViewObjects);
            this.Controls.Add(this.buttonClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgObjectManagment";
            this.Text = "Objektverwaltung";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgObjectManagment_FormClosing);
            this.Resize += new System.EventHandler(this.dlgObjectManagment_Resize);
            this.contextMenuStriptreeviewObjects.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarningXPlanObject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarningXPlanDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHatchPreview)).EndInit();
            this.tabControlObjects.ResumeLayout(false);
            this.tabPageTopology.ResumeLayout(false);
            this.groupBoxTopology.ResumeLayout(false);
            this.groupBoxTopology.PerformLayout();
            this.panelIsland.ResumeLayout(false);
            this.panelIsland.PerformLayout();
            this.tabPageArea.ResumeLayout(false);
            this.tabPageArea.PerformLayout();
            this.groupBoxCO.ResumeLayout(false);
            this.groupBoxCO.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCOPreview)).EndInit();
            this.groupBoxBW.ResumeLayout(false);
            this.groupBoxBW.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBWPreview)).EndInit();
            this.tabPageLine.ResumeLayout(false);
            this.tabPageLine.PerformLayout();
            this.groupBoxPolyline.ResumeLayout(false);
            this.groupBoxPolyline.PerformLayout();
            this.groupBoxPolyline3.ResumeLayout(false);
            this.groupBoxPolyline3.PerformLayout();
            this.groupBoxPolyline2.ResumeLayout(false);
            this.groupBoxPolyline2.PerformLayout();
            this.groupBoxParkingTreeBlock.ResumeLayout(false);
            this.groupBoxParkingTreeBlock.PerformLayout();
            this.groupBoxParking.ResumeLayout(false);
            this.groupBoxParking.PerformLayout();
            this.groupBoxParkingVariants.ResumeLayout(false);
            this.groupBoxParkingVariants.PerformLayout();
            this.groupBoxLines.ResumeLayout(false);
            this.groupBoxLines.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLinePreview)).EndInit();
            this.groupBoxAEBlock.ResumeLayout(false);
            this.groupBoxAEBlock.PerformLayout();
            this.tabPageSymbol.ResumeLayout(false);
            this.tabPageSymbol.PerformLayout();
            this.groupBoxSymbolScale.ResumeLayout(false);
            this.groupBoxSymbolScale.PerformLayout();
            this.groupBoxSymbolAngle.ResumeLayout(false);
            this.groupBoxSymbolAngle.PerformLayout();
            this.groupBoxSymbolOptions.ResumeLayout(false);
            this.groupBoxSymbolOptions.PerformLayout();
            this.tabPageHatch.ResumeLayout(false);
            this.groupBoxHatch.ResumeLayout(false);
            this.groupBoxHatch.PerformLayout();
            this.groupBoxStepHatch.ResumeLayout(false);
            this.groupBoxStepHatch.PerformLayout();
            this.groupBoxHatchGradient.ResumeLayout(false);
            this.groupBoxHatchGradient.PerformLayout();
            this.groupBoxHatchSource.ResumeLayout(false);
            this.groupBoxHatchVersion.ResumeLayout(false);
            this.groupBoxHatchVersion.PerformLayout();
            this.groupBoxHatchIsland.ResumeLayout(false);
            this.groupBoxHatchIsland.PerformLayout();
            this.tabPageSignature.ResumeLayout(false);
            this.groupBoxSignatureCO.ResumeLayout(false);
            this.groupBoxSignatureCO.PerformLayout();
            this.groupBoxSignatureBW.ResumeLayout(false);
            this.groupBoxSignatureBW.PerformLayout();
            this.tabPageBand.ResumeLayout(false);
            this.groupBoxBandCO.ResumeLayout(false);
            this.groupBoxBandCO.PerformLayout();
            this.groupBoxSplineCO.ResumeLayout(false);
            this.groupBoxSplineCO.PerformLayout();
            this.groupBoxBandBW.ResumeLayout(false);
            this.groupBoxBandBW.PerformLayout();
            this.groupBoxSplineBW.ResumeLayout(false);
            this.groupBoxSplineBW.PerformLayout();
            this.tabPageBroadNarrow.ResumeLayout(false);
            this.groupBoxBroadWideCO.ResumeLayout(false);
            this.groupBoxBroadWideCO.PerformLayout();
            this.groupBoxBroadWideBW.ResumeLayout(false);
            this.groupBoxBroadWideBW.PerformLayout();
            this.tabPageSignaturewithLine.ResumeLayout(false);
            this.groupBoxSignaturewithLineCO.ResumeLayout(false);
            this.groupBoxSignaturewithLineCO.PerformLayout();
            this.groupBoxSignaturewithLineBW.ResumeLayout(false);
            this.groupBoxSignaturewithLineBW.PerformLayout();
            this.tabPageLayer.ResumeLayout(false);
            this.groupBoxLayerNeutral.ResumeLayout(false);
            this.groupBoxLayerNeutral.PerformLayout();
            this.groupBoxLayerCO.ResumeLayout(false);
            this.groupBoxLayerCO.PerformLayout();
            this.groupBoxLayerBW.ResumeLayout(false);
            this.groupBoxLayerBW.PerformLayout();
            this.groupBoxLayerAreaborder.ResumeLayout(false);
            this.groupBoxLayerAreaborder.PerformLayout();
            this.tabPageLegend.ResumeLayout(false);
            this.tabPageLegend.PerformLayout();
            this.groupBoxBalance.ResumeLayout(false);
            this.groupBoxBalance.PerformLayout();
            this.groupBoxLegend.ResumeLayout(false);
            this.groupBoxLegend.PerformLayout();
            this.tabPageXPlan.ResumeLayout(false);
            this.tabPageXPlan.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
