namespace SCDialogs
{
    partial class dlgObjectManagement_LinTypFarbe
    {        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SCDialogs.dlgObjectManagement_LinTypFarbe));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxLineType = new System.Windows.Forms.GroupBox();
            this.listViewLineTypes = new System.Windows.Forms.ListView();
            this.checkBoxLineTypeByLayer = new System.Windows.Forms.CheckBox();
            this.groupBoxColor = new System.Windows.Forms.GroupBox();
            this.buttonRGBColorValue = new System.Windows.Forms.Button();
            this.buttonCADColorValue = new System.Windows.Forms.Button();
            this.hpTextboxRGBColorValue = new HPControls.HPTextbox();
            this.hpTextboxCADColorValue = new HPControls.HPTextbox();
            this.labelRGBColorValue = new System.Windows.Forms.Label();
            this.labelCADColorValue = new System.Windows.Forms.Label();
            this.checkBoxColorByLayer = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.hpTextboxLinescale = new HPControls.HPTextbox();
            this.labelLinescale = new System.Windows.Forms.Label();
            this.checkBoxLinescaleByLayer = new System.Windows.Forms.CheckBox();
            this.groupBoxLineWidth = new System.Windows.Forms.GroupBox();
            this.hpTextboxLinewidth = new HPControls.HPTextbox();
            this.labelLinewidth = new System.Windows.Forms.Label();
            this.colorDialogRGB = new System.Windows.Forms.ColorDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxLineType.SuspendLayout();
            this.groupBoxColor.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxLineWidth.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(519, 480);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(142, 40);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "&OK";
            this.toolTip1.SetToolTip(this.buttonOK, "Änderungen speichern");
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(690, 480);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(141, 40);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "&Abbrechen";
            this.toolTip1.SetToolTip(this.buttonCancel, "Änderungen verwerfen");
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxLineType
            // 
            this.groupBoxLineType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxLineType.Controls.Add(this.listViewLineTypes);
            this.groupBoxLineType.Controls.Add(this.checkBoxLineTypeByLayer);
            this.groupBoxLineType.Location = new System.Drawing.Point(30, 18);
            this.groupBoxLineType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxLineType.Name = "groupBoxLineType";
            this.groupBoxLineType.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxLineType.Size = new System.Drawing.Size(400, 502);
            this.groupBoxLineType.TabIndex = 0;
            this.groupBoxLineType.TabStop = false;
            this.groupBoxLineType.Text = "Linientyp";
            // 
            // listViewLineTypes
            // 
            this.listViewLineTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLineTypes.FullRowSelect = true;
            this.listViewLineTypes.HideSelection = false;
            this.listViewLineTypes.Location = new System.Drawing.Point(9, 62);
            this.listViewLineTypes.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.listViewLineTypes.MultiSelect = false;
            this.listViewLineTypes.Name = "listViewLineTypes";
            this.listViewLineTypes.Size = new System.Drawing.Size(380, 412);
            this.listViewLineTypes.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewLineTypes.TabIndex = 1;
            this.toolTip1.SetToolTip(this.listViewLineTypes, "Liste der verfügbaren Linientypen");
            this.listViewLineTypes.UseCompatibleStateImageBehavior = false;
            this.listViewLineTypes.View = System.Windows.Forms.View.Details;
            // 
            // checkBoxLineTypeByLayer
            // 
            this.checkBoxLineTypeByLayer.AutoSize = true;
            this.checkBoxLineTypeByLayer.Location = new System.Drawing.Point(9, 29);
            this.checkBoxLineTypeByLayer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxLineTypeByLayer.Name = "checkBoxLineTypeByLayer";
            this.checkBoxLineTypeByLayer.Size = new System.Drawing.Size(103, 24);
            this.checkBoxLineTypeByLayer.TabIndex = 0;
            this.checkBoxLineTypeByLayer.Text = "von Layer";
            this.toolTip1.SetToolTip(this.checkBoxLineTypeByLayer, "Linientyp von Layer");
            this.checkBoxLineTypeByLayer.UseVisualStyleBackColor = true;
            this.checkBoxLineTypeByLayer.CheckedChanged += new System.EventHandler(this.checkBoxLineTypeByLayer_CheckedChanged);
            // 
            // groupBoxColor
            // 
            this.groupBoxColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxColor.Controls.Add(this.buttonRGBColorValue);
            this.groupBoxColor.Controls.Add(this.buttonCADColorValue);
            this.groupBoxColor.Controls.Add(this.hpTextboxRGBColorValue);
            this.groupBoxColor.Controls.Add(this.hpTextboxCADColorValue);
            this.groupBoxColor.Controls.Add(this.labelRGBColorValue);
            this.groupBoxColor.Controls.Add(this.labelCADColorValue);
            this.groupBoxColor.Controls.Add(this.checkBoxColorByLayer);
            this.groupBoxColor.Location = new System.Drawing.Point(454, 18);
            this.groupBoxColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxColor.Name = "groupBoxColor";
            this.groupBoxColor.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxColor.Size = new System.Drawing.Size(376, 177);
            this.groupBoxColor.TabIndex = 1;
            this.groupBoxColor.TabStop = false;
            this.groupBoxColor.Text = "Linienfarbe";
            // 
            // buttonRGBColorValue
            // 
            this.buttonRGBColorValue.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.buttonRGBColorValue.Location = new System.Drawing.Point(304, 112);
            this.buttonRGBColorValue.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonRGBColorValue.Name = "buttonRGBColorValue";
            this.buttonRGBColorValue.Size = new System.Drawing.Size(56, 35);
            this.buttonRGBColorValue.TabIndex = 6;
            this.toolTip1.SetToolTip(this.buttonRGBColorValue, "RGB-Farbe wählen");
            this.buttonRGBColorValue.UseVisualStyleBackColor = true;
            this.buttonRGBColorValue.Click += new System.EventHandler(this.buttonRGBColorValue_Click);
            // 
            // buttonCADColorValue
            // 
            this.buttonCADColorValue.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.buttonCADColorValue.Location = new System.Drawing.Point(304, 66);
            this.buttonCADColorValue.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonCADColorValue.Name = "buttonCADColorValue";
            this.buttonCADColorValue.Size = new System.Drawing.Size(56, 35);
            this.buttonCADColorValue.TabIndex = 3;
            this.toolTip1.SetToolTip(this.buttonCADColorValue, "Farbindex wählen");
            this.buttonCADColorValue.UseVisualStyleBackColor = true;
            this.buttonCADColorValue.Click += new System.EventHandler(this.buttonCADColorValue_Click);
            // 
            // hpTextboxRGBColorValue
            // 
            this.hpTextboxRGBColorValue.DecimalPointAsComma = false;
            this.hpTextboxRGBColorValue.InValidChars = "";
            this.hpTextboxRGBColorValue.IsNumeric = false;
            this.hpTextboxRGBColorValue.Location = new System.Drawing.Point(146, 115);
            this.hpTextboxRGBColorValue.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxRGBColorValue.Name = "hpTextboxRGBColorValue";
            this.hpTextboxRGBColorValue.Size = new System.Drawing.Size(148, 26);
            this.hpTextboxRGBColorValue.TabIndex = 5;
            this.hpTextboxRGBColorValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.hpTextboxRGBColorValue, "RGB-Wert der Farbe");
            this.hpTextboxRGBColorValue.ValidChars = "";
            // 
            // hpTextboxCADColorValue
            // 
            this.hpTextboxCADColorValue.DecimalPointAsComma = false;
            this.hpTextboxCADColorValue.InValidChars = "";
            this.hpTextboxCADColorValue.IsNumeric = false;
            this.hpTextboxCADColorValue.Location = new System.Drawing.Point(146, 69);
            this.hpTextboxCADColorValue.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxCADColorValue.Name = "hpTextboxCADColorValue";
            this.hpTextboxCADColorValue.Size = new System.Drawing.Size(148, 26);
            this.hpTextboxCADColorValue.TabIndex = 2;
            this.hpTextboxCADColorValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.hpTextboxCADColorValue, "Farbindex der CAD-Farbe");
            this.hpTextboxCADColorValue.ValidChars = "";
            this.hpTextboxCADColorValue.TextChanged += new System.EventHandler(this.hpTextboxCADColorValue_TextChanged);
            this.hpTextboxCADColorValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.hpTextboxCADColorValue_KeyPress);
            this.hpTextboxCADColorValue.Validating += new System.ComponentModel.CancelEventHandler(this.hpTextboxCADColorValue_Validating);
            // 
            // labelRGBColorValue
            // 
            this.labelRGBColorValue.AutoSize = true;
            this.labelRGBColorValue.Location = new System.Drawing.Point(9, 120);
            this.labelRGBColorValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelRGBColorValue.Name = "labelRGBColorValue";
            this.labelRGBColorValue.Size = new System.Drawing.Size(113, 20);
            this.labelRGBColorValue.TabIndex = 4;
            this.labelRGBColorValue.Text = "RGB-Farbwert";
            // 
            // labelCADColorValue
            // 
            this.labelCADColorValue.AutoSize = true;
            this.labelCADColorValue.Location = new System.Drawing.Point(9, 74);
            this.labelCADColorValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCADColorValue.Name = "labelCADColorValue";
            this.labelCADColorValue.Size = new System.Drawing.Size(111, 20);
            this.labelCADColorValue.TabIndex = 1;
            this.labelCADColorValue.Text = "CAD-Farbwert";
            // 
            // checkBoxColorByLayer
            // 
            this.checkBoxColorByLayer.AutoSize = true;
            this.checkBoxColorByLayer.Location = new System.Drawing.Point(10, 34);
            this.checkBoxColorByLayer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxColorByLayer.Name = "checkBoxColorByLayer";
            this.checkBoxColorByLayer.Size = new System.Drawing.Size(103, 24);
            this.checkBoxColorByLayer.TabIndex = 0;
            this.checkBoxColorByLayer.Text = "von Layer";
            this.toolTip1.SetToolTip(this.checkBoxColorByLayer, "Linienfarbe von Layer");
            this.checkBoxColorByLayer.UseVisualStyleBackColor = true;
            this.checkBoxColorByLayer.CheckedChanged += new System.EventHandler(this.checkBoxColorByLayer_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.hpTextboxLinescale);
            this.groupBox1.Controls.Add(this.labelLinescale);
            this.groupBox1.Controls.Add(this.checkBoxLinescaleByLayer);
            this.groupBox1.Location = new System.Drawing.Point(454, 212);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(376, 126);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Linientypfaktor";
            // 
            // hpTextboxLinescale
            // 
            this.hpTextboxLinescale.DecimalPointAsComma = false;
            this.hpTextboxLinescale.InValidChars = "";
            this.hpTextboxLinescale.IsNumeric = false;
            this.hpTextboxLinescale.Location = new System.Drawing.Point(146, 68);
            this.hpTextboxLinescale.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxLinescale.Name = "hpTextboxLinescale";
            this.hpTextboxLinescale.Size = new System.Drawing.Size(148, 26);
            this.hpTextboxLinescale.TabIndex = 2;
            this.hpTextboxLinescale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.hpTextboxLinescale, "Linientypfaktor");
            this.hpTextboxLinescale.ValidChars = "1234567890.";
            this.hpTextboxLinescale.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.hpTextboxLinescale_KeyPress);
            // 
            // labelLinescale
            // 
            this.labelLinescale.AutoSize = true;
            this.labelLinescale.Location = new System.Drawing.Point(9, 72);
            this.labelLinescale.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLinescale.Name = "labelLinescale";
            this.labelLinescale.Size = new System.Drawing.Size(113, 20);
            this.labelLinescale.TabIndex = 1;
            this.labelLinescale.Text = "Linientypfaktor";
            // 
            // checkBoxLinescaleByLayer
            // 
            this.checkBoxLinescaleByLayer.AutoSize = true;
            this.checkBoxLinescaleByLayer.Location = new System.Drawing.Point(14, 29);
            this.checkBoxLinescaleByLayer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxLinescaleByLayer.Name = "checkBoxLinescaleByLayer";
            this.checkBoxLinescaleByLayer.Size = new System.Drawing.Size(103, 24);
            this.checkBoxLinescaleByLayer.TabIndex = 0;
            this.checkBoxLinescaleByLayer.Text = "von Layer";
            this.toolTip1.SetToolTip(this.checkBoxLinescaleByLayer, "Linientypfaktor von Layer");
            this.checkBoxLinescaleByLayer.UseVisualStyleBackColor = true;
            this.checkBoxLinescaleByLayer.CheckedChanged += new System.EventHandler(this.checkBoxLinescaleByLayer_CheckedChanged);
            // 
            // groupBoxLineWidth
            // 
            this.groupBoxLineWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxLineWidth.Controls.Add(this.hpTextboxLinewidth);
            this.groupBoxLineWidth.Controls.Add(this.labelLinewidth);
            this.groupBoxLineWidth.Location = new System.Drawing.Point(454, 355);
            this.groupBoxLineWidth.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxLineWidth.Name = "groupBoxLineWidth";
            this.groupBoxLineWidth.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxLineWidth.Size = new System.Drawing.Size(376, 92);
            this.groupBoxLineWidth.TabIndex = 3;
            this.groupBoxLineWidth.TabStop = false;
            this.groupBoxLineWidth.Text = "Linienbreite";
            // 
            // hpTextboxLinewidth
            // 
            this.hpTextboxLinewidth.DecimalPointAsComma = false;
            this.hpTextboxLinewidth.InValidChars = "";
            this.hpTextboxLinewidth.IsNumeric = false;
            this.hpTextboxLinewidth.Location = new System.Drawing.Point(146, 40);
            this.hpTextboxLinewidth.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxLinewidth.Name = "hpTextboxLinewidth";
            this.hpTextboxLinewidth.Size = new System.Drawing.Size(148, 26);
            this.hpTextboxLinewidth.TabIndex = 1;
            this.hpTextboxLinewidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.hpTextboxLinewidth, "Linienbreite");
            this.hpTextboxLinewidth.ValidChars = "1234567890.";
            this.hpTextboxLinewidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.hpTextboxLinewidth_KeyPress);
            // 
            // labelLinewidth
            // 
            this.labelLinewidth.AutoSize = true;
            this.labelLinewidth.Location = new System.Drawing.Point(9, 45);
            this.labelLinewidth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLinewidth.Name = "labelLinewidth";
            this.labelLinewidth.Size = new System.Drawing.Size(91, 20);
            this.labelLinewidth.TabIndex = 0;
            this.labelLinewidth.Text = "Linienbreite";
            // 
            // dlgObjectManagement_LinTypFarbe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(898, 563);
            this.Controls.Add(this.groupBoxLineWidth);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxColor);
            this.Controls.Add(this.groupBoxLineType);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgObjectManagement_LinTypFarbe";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Linientyp und -farbe bestimmen";
            this.Load += new System.EventHandler(this.dlgObjectManagement_LinTypFarbe_Load);
            this.groupBoxLineType.ResumeLayout(false);
            this.groupBoxLineType.PerformLayout();
            this.groupBoxColor.ResumeLayout(false);
            this.groupBoxColor.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxLineWidth.ResumeLayout(false);
            this.groupBoxLineWidth.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxLineType;
        private System.Windows.Forms.ListView listViewLineTypes;
        private System.Windows.Forms.CheckBox checkBoxLineTypeByLayer;
        private System.Windows.Forms.GroupBox groupBoxColor;
        private HPControls.HPTextbox hpTextboxCADColorValue;
        private System.Windows.Forms.Label labelRGBColorValue;
        private System.Windows.Forms.Label labelCADColorValue;
        private System.Windows.Forms.CheckBox checkBoxColorByLayer;
        private HPControls.HPTextbox hpTextboxRGBColorValue;
        private System.Windows.Forms.GroupBox groupBox1;
        private HPControls.HPTextbox hpTextboxLinescale;
        private System.Windows.Forms.Label labelLinescale;
        private System.Windows.Forms.CheckBox checkBoxLinescaleByLayer;
        private System.Windows.Forms.GroupBox groupBoxLineWidth;
        private HPControls.HPTextbox hpTextboxLinewidth;
        private System.Windows.Forms.Label labelLinewidth;
        private System.Windows.Forms.Button buttonRGBColorValue;
        private System.Windows.Forms.Button buttonCADColorValue;
        private System.Windows.Forms.ColorDialog colorDialogRGB;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
