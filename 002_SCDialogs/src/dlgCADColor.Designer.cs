namespace SCDialogs
{
    partial class dlgCADColor
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgCADColor));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelColor1_9 = new System.Windows.Forms.Label();
            this.labelCurrentColor = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelColorInfo = new System.Windows.Forms.Label();
            this.groupBoxPreview = new System.Windows.Forms.GroupBox();
            this.textBoxPreviewOld = new System.Windows.Forms.TextBox();
            this.textBoxPreview = new System.Windows.Forms.TextBox();
            this.hpTextboxColor = new HPControls.HPTextbox();
            this.labelGreyScale = new System.Windows.Forms.Label();
            this.labelColorIndex = new System.Windows.Forms.Label();
            this.buttonByLayer = new System.Windows.Forms.Button();
            this.buttonByBlock = new System.Windows.Forms.Button();
            this.groupBoxPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(385, 389);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(94, 26);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(274, 389);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(95, 26);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelColor1_9
            // 
            this.labelColor1_9.AutoSize = true;
            this.labelColor1_9.Location = new System.Drawing.Point(12, 20);
            this.labelColor1_9.Name = "labelColor1_9";
            this.labelColor1_9.Size = new System.Drawing.Size(58, 13);
            this.labelColor1_9.TabIndex = 0;
            this.labelColor1_9.Text = "Farben 1-9";
            // 
            // labelCurrentColor
            // 
            this.labelCurrentColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCurrentColor.AutoSize = true;
            this.labelCurrentColor.Location = new System.Drawing.Point(12, 358);
            this.labelCurrentColor.Name = "labelCurrentColor";
            this.labelCurrentColor.Size = new System.Drawing.Size(91, 13);
            this.labelCurrentColor.TabIndex = 5;
            this.labelCurrentColor.Text = "Eingestellte Farbe";
            this.toolTip1.SetToolTip(this.labelCurrentColor, "Eingestellte Farbe");
            // 
            // labelColorInfo
            // 
            this.labelColorInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelColorInfo.AutoSize = true;
            this.labelColorInfo.Location = new System.Drawing.Point(169, 358);
            this.labelColorInfo.Name = "labelColorInfo";
            this.labelColorInfo.Size = new System.Drawing.Size(45, 13);
            this.labelColorInfo.TabIndex = 7;
            this.labelColorInfo.Text = "Farbinfo";
            this.toolTip1.SetToolTip(this.labelColorInfo, "Eingestellte Farbe");
            // 
            // groupBoxPreview
            // 
            this.groupBoxPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxPreview.Controls.Add(this.textBoxPreviewOld);
            this.groupBoxPreview.Controls.Add(this.textBoxPreview);
            this.groupBoxPreview.Location = new System.Drawing.Point(375, 15);
            this.groupBoxPreview.Name = "groupBoxPreview";
            this.groupBoxPreview.Size = new System.Drawing.Size(104, 50);
            this.groupBoxPreview.TabIndex = 10;
            this.groupBoxPreview.TabStop = false;
            this.groupBoxPreview.Text = "Vorschau neu/alt";
            // 
            // textBoxPreviewOld
            // 
            this.textBoxPreviewOld.Location = new System.Drawing.Point(55, 17);
            this.textBoxPreviewOld.Multiline = true;
            this.textBoxPreviewOld.Name = "textBoxPreviewOld";
            this.textBoxPreviewOld.Size = new System.Drawing.Size(43, 26);
            this.textBoxPreviewOld.TabIndex = 1;
            this.textBoxPreviewOld.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxPreview
            // 
            this.textBoxPreview.Location = new System.Drawing.Point(6, 17);
            this.textBoxPreview.Multiline = true;
            this.textBoxPreview.Name = "textBoxPreview";
            this.textBoxPreview.Size = new System.Drawing.Size(43, 26);
            this.textBoxPreview.TabIndex = 0;
            this.textBoxPreview.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // hpTextboxColor
            // 
            this.hpTextboxColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.hpTextboxColor.InValidChars = "";
            this.hpTextboxColor.IsNumeric = false;
            this.hpTextboxColor.Location = new System.Drawing.Point(118, 355);
            this.hpTextboxColor.MaxLength = 3;
            this.hpTextboxColor.Name = "hpTextboxColor";
            this.hpTextboxColor.Size = new System.Drawing.Size(45, 20);
            this.hpTextboxColor.TabIndex = 6;
            this.hpTextboxColor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hpTextboxColor.ValidChars = "";
            this.hpTextboxColor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.hpTextboxColor_KeyPress);
            this.hpTextboxColor.Leave += new System.EventHandler(this.hpTextboxColor_Leave);
            this.hpTextboxColor.Validating += new System.ComponentModel.CancelEventHandler(this.hpTextboxColor_Validating);
            // 
            // labelGreyScale
            // 
            this.labelGreyScale.AutoSize = true;
            this.labelGreyScale.Location = new System.Drawing.Point(12, 42);
            this.labelGreyScale.Name = "labelGreyScale";
            this.labelGreyScale.Size = new System.Drawing.Size(59, 13);
            this.labelGreyScale.TabIndex = 2;
            this.labelGreyScale.Text = "Graustufen";
            // 
            // labelColorIndex
            // 
            this.labelColorIndex.AutoSize = true;
            this.labelColorIndex.Location = new System.Drawing.Point(13, 65);
            this.labelColorIndex.Name = "labelColorIndex";
            this.labelColorIndex.Size = new System.Drawing.Size(63, 13);
            this.labelColorIndex.TabIndex = 4;
            this.labelColorIndex.Text = "Indexfarben";
            // 
            // buttonByLayer
            // 
            this.buttonByLayer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonByLayer.Location = new System.Drawing.Point(294, 15);
            this.buttonByLayer.Name = "buttonByLayer";
            this.buttonByLayer.Size = new System.Drawing.Size(75, 23);
            this.buttonByLayer.TabIndex = 1;
            this.buttonByLayer.Text = "Von&Layer";
            this.buttonByLayer.UseVisualStyleBackColor = true;
            this.buttonByLayer.Click += new System.EventHandler(this.buttonByLayer_Click);
            // 
            // buttonByBlock
            // 
            this.buttonByBlock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonByBlock.Location = new System.Drawing.Point(294, 44);
            this.buttonByBlock.Name = "buttonByBlock";
            this.buttonByBlock.Size = new System.Drawing.Size(75, 23);
            this.buttonByBlock.TabIndex = 3;
            this.buttonByBlock.Text = "Von&Block";
            this.buttonByBlock.UseVisualStyleBackColor = true;
            this.buttonByBlock.Click += new System.EventHandler(this.buttonByBlock_Click);
            // 
            // dlgCADColor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 427);
            this.Controls.Add(this.labelColorInfo);
            this.Controls.Add(this.buttonByBlock);
            this.Controls.Add(this.buttonByLayer);
            this.Controls.Add(this.labelColorIndex);
            this.Controls.Add(this.labelGreyScale);
            this.Controls.Add(this.hpTextboxColor);
            this.Controls.Add(this.groupBoxPreview);
            this.Controls.Add(this.labelCurrentColor);
            this.Controls.Add(this.labelColor1_9);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgCADColor";
            this.Text = "CAD-Farbauswahl";
            this.Load += new System.EventHandler(this.dlgCADColor_Load);
            this.groupBoxPreview.ResumeLayout(false);
            this.groupBoxPreview.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelColor1_9;
        private System.Windows.Forms.Label labelCurrentColor;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBoxPreview;
        private System.Windows.Forms.TextBox textBoxPreview;
        private System.Windows.Forms.TextBox textBoxPreviewOld;
        private HPControls.HPTextbox hpTextboxColor;
        private System.Windows.Forms.Label labelGreyScale;
        private System.Windows.Forms.Label labelColorIndex;
        private System.Windows.Forms.Button buttonByLayer;
        private System.Windows.Forms.Button buttonByBlock;
        private System.Windows.Forms.Label labelColorInfo;
    }
}
