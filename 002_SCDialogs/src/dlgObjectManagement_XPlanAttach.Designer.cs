namespace SCDialogs
{
    partial class dlgObjectManagement_XPlanAttach
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgObjectManagement_XPlanAttach));
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.listViewXPlan = new System.Windows.Forms.ListView();
            this.checkBoxFilterXPlan = new System.Windows.Forms.CheckBox();
            this.groupBoxSuggest = new System.Windows.Forms.GroupBox();
            this.labelX3 = new System.Windows.Forms.Label();
            this.comboBoxX5 = new System.Windows.Forms.ComboBox();
            this.labelX5 = new System.Windows.Forms.Label();
            this.comboBoxX4 = new System.Windows.Forms.ComboBox();
            this.labelX4 = new System.Windows.Forms.Label();
            this.comboBoxX3 = new System.Windows.Forms.ComboBox();
            this.checkBoxUseStandard = new System.Windows.Forms.CheckBox();
            this.checkBoxSearchOnlyWithoutXPlan = new System.Windows.Forms.CheckBox();
            this.buttonStart = new System.Windows.Forms.Button();
            this.groupBoxSuggest.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Location = new System.Drawing.Point(626, 406);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(84, 31);
            this.buttonSave.TabIndex = 15;
            this.buttonSave.Text = "&Sichern";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(626, 443);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(84, 31);
            this.buttonClose.TabIndex = 14;
            this.buttonClose.Text = "&Beenden";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // listViewXPlan
            // 
            this.listViewXPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewXPlan.FullRowSelect = true;
            this.listViewXPlan.GridLines = true;
            this.listViewXPlan.Location = new System.Drawing.Point(17, 12);
            this.listViewXPlan.MultiSelect = false;
            this.listViewXPlan.Name = "listViewXPlan";
            this.listViewXPlan.Size = new System.Drawing.Size(693, 319);
            this.listViewXPlan.TabIndex = 16;
            this.listViewXPlan.UseCompatibleStateImageBehavior = false;
            this.listViewXPlan.View = System.Windows.Forms.View.Details;
            this.listViewXPlan.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewXPlan_MouseDoubleClick);
            // 
            // checkBoxFilterXPlan
            // 
            this.checkBoxFilterXPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxFilterXPlan.AutoSize = true;
            this.checkBoxFilterXPlan.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkBoxFilterXPlan.Location = new System.Drawing.Point(17, 341);
            this.checkBoxFilterXPlan.Name = "checkBoxFilterXPlan";
            this.checkBoxFilterXPlan.Size = new System.Drawing.Size(258, 17);
            this.checkBoxFilterXPlan.TabIndex = 17;
            this.checkBoxFilterXPlan.Text = "nur Elemente ohne XPlanungs-Definition auflisten";
            this.checkBoxFilterXPlan.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.checkBoxFilterXPlan.UseVisualStyleBackColor = true;
            this.checkBoxFilterXPlan.CheckedChanged += new System.EventHandler(this.checkBoxFilterXPlan_CheckedChanged);
            // 
            // groupBoxSuggest
            // 
            this.groupBoxSuggest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSuggest.Controls.Add(this.labelX3);
            this.groupBoxSuggest.Controls.Add(this.comboBoxX5);
            this.groupBoxSuggest.Controls.Add(this.labelX5);
            this.groupBoxSuggest.Controls.Add(this.comboBoxX4);
            this.groupBoxSuggest.Controls.Add(this.labelX4);
            this.groupBoxSuggest.Controls.Add(this.comboBoxX3);
            this.groupBoxSuggest.Controls.Add(this.checkBoxUseStandard);
            this.groupBoxSuggest.Controls.Add(this.checkBoxSearchOnlyWithoutXPlan);
            this.groupBoxSuggest.Location = new System.Drawing.Point(17, 364);
            this.groupBoxSuggest.Name = "groupBoxSuggest";
            this.groupBoxSuggest.Size = new System.Drawing.Size(603, 110);
            this.groupBoxSuggest.TabIndex = 18;
            this.groupBoxSuggest.TabStop = false;
            this.groupBoxSuggest.Text = "XPlan-Version und -Art";
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX3.AutoSize = true;
            this.labelX3.Location = new System.Drawing.Point(6, 24);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(20, 13);
            this.labelX3.TabIndex = 8;
            this.labelX3.Text = "V3";
            // 
            // comboBoxX5
            // 
            this.comboBoxX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxX5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxX5.FormattingEnabled = true;
            this.comboBoxX5.Location = new System.Drawing.Point(436, 21);
            this.comboBoxX5.Name = "comboBoxX5";
            this.comboBoxX5.Size = new System.Drawing.Size(149, 21);
            this.comboBoxX5.TabIndex = 7;
            this.comboBoxX5.SelectedIndexChanged += new System.EventHandler(this.comboBoxX5_SelectedIndexChanged);
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX5.AutoSize = true;
            this.labelX5.Location = new System.Drawing.Point(410, 24);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(20, 13);
            this.labelX5.TabIndex = 6;
            this.labelX5.Text = "V5";
            // 
            // comboBoxX4
            // 
            this.comboBoxX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxX4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxX4.FormattingEnabled = true;
            this.comboBoxX4.Location = new System.Drawing.Point(226, 21);
            this.comboBoxX4.Name = "comboBoxX4";
            this.comboBoxX4.Size = new System.Drawing.Size(152, 21);
            this.comboBoxX4.TabIndex = 5;
            this.comboBoxX4.SelectedIndexChanged += new System.EventHandler(this.comboBoxX4_SelectedIndexChanged);
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX4.AutoSize = true;
            this.labelX4.Location = new System.Drawing.Point(200, 24);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(20, 13);
            this.labelX4.TabIndex = 4;
            this.labelX4.Text = "V4";
            // 
            // comboBoxX3
            // 
            this.comboBoxX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxX3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxX3.FormattingEnabled = true;
            this.comboBoxX3.Location = new System.Drawing.Point(32, 21);
            this.comboBoxX3.Name = "comboBoxX3";
            this.comboBoxX3.Size = new System.Drawing.Size(149, 21);
            this.comboBoxX3.TabIndex = 3;
            this.comboBoxX3.SelectedIndexChanged += new System.EventHandler(this.comboBoxX3_SelectedIndexChanged);
            // 
            // checkBoxUseStandard
            // 
            this.checkBoxUseStandard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxUseStandard.Location = new System.Drawing.Point(257, 60);
            this.checkBoxUseStandard.Name = "checkBoxUseStandard";
            this.checkBoxUseStandard.Size = new System.Drawing.Size(340, 43);
            this.checkBoxUseStandard.TabIndex = 1;
            this.checkBoxUseStandard.Text = "Werte aus dem Profil SelraTix Bauleitplanung verwenden, wenn für das aktuelle Objektprofil keine Informationen vorhanden sind";
            this.checkBoxUseStandard.UseVisualStyleBackColor = true;
            this.checkBoxUseStandard.CheckedChanged += new System.EventHandler(this.checkBoxUseStandard_CheckedChanged);
            // 
            // checkBoxSearchOnlyWithoutXPlan
            // 
            this.checkBoxSearchOnlyWithoutXPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxSearchOnlyWithoutXPlan.Location = new System.Drawing.Point(9, 65);
            this.checkBoxSearchOnlyWithoutXPlan.Name = "checkBoxSearchOnlyWithoutXPlan";
            this.checkBoxSearchOnlyWithoutXPlan.Size = new System.Drawing.Size(228, 33);
            this.checkBoxSearchOnlyWithoutXPlan.TabIndex = 0;
            this.checkBoxSearchOnlyWithoutXPlan.Text = "nur Elemente ohne XPlanungs-Definition berücksichtigen";
            this.checkBoxSearchOnlyWithoutXPlan.UseVisualStyleBackColor = true;
            this.checkBoxSearchOnlyWithoutXPlan.CheckedChanged += new System.EventHandler(this.checkBoxSearchOnlyWithoutXPlan_CheckedChanged);
            // 
            // buttonStart
            // 
            this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStart.Location = new System.Drawing.Point(626, 364);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(84, 31);
            this.buttonStart.TabIndex = 19;
            this.buttonStart.Text = "S&tarten";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // dlgObjectManagement_XPlanAttach
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(726, 478);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.groupBoxSuggest);
            this.Controls.Add(this.checkBoxFilterXPlan);
            this.Controls.Add(this.listViewXPlan);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgObjectManagement_XPlanAttach";
            this.Text = "XPlanung - Objektzuweisung";
            this.groupBoxSuggest.ResumeLayout(false);
            this.groupBoxSuggest.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ListView listViewXPlan;
        private System.Windows.Forms.CheckBox checkBoxFilterXPlan;
        private System.Windows.Forms.GroupBox groupBoxSuggest;
        private System.Windows.Forms.Label labelX3;
        private System.Windows.Forms.ComboBox comboBoxX5;
        private System.Windows.Forms.Label labelX5;
        private System.Windows.Forms.ComboBox comboBoxX4;
        private System.Windows.Forms.Label labelX4;
        private System.Windows.Forms.ComboBox comboBoxX3;
        private System.Windows.Forms.CheckBox checkBoxUseStandard;
        private System.Windows.Forms.CheckBox checkBoxSearchOnlyWithoutXPlan;
        private System.Windows.Forms.Button buttonStart;
    }
}
