namespace SCDialogs
{
    partial class dlgProjectMigration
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgProjectMigration));
            this.labelSearch = new System.Windows.Forms.Label();
            this.comboBoxSearch = new System.Windows.Forms.ComboBox();
            this.labelReplace = new System.Windows.Forms.Label();
            this.comboBoxReplace = new System.Windows.Forms.ComboBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonReplace = new System.Windows.Forms.Button();
            this.groupBoxDirectories = new System.Windows.Forms.GroupBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBoxDir6 = new System.Windows.Forms.CheckBox();
            this.checkBoxDir = new System.Windows.Forms.CheckBox();
            this.checkBoxDir4 = new System.Windows.Forms.CheckBox();
            this.checkBoxDir3 = new System.Windows.Forms.CheckBox();
            this.checkBoxDir2 = new System.Windows.Forms.CheckBox();
            this.checkBoxDir1 = new System.Windows.Forms.CheckBox();
            this.checkBoxAll = new System.Windows.Forms.CheckBox();
            this.groupBoxDirectories.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelSearch
            // 
            this.labelSearch.AutoSize = true;
            this.labelSearch.Location = new System.Drawing.Point(12, 28);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Size = new System.Drawing.Size(71, 13);
            this.labelSearch.TabIndex = 0;
            this.labelSearch.Text = "Suchen nach";
            // 
            // comboBoxSearch
            // 
            this.comboBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSearch.FormattingEnabled = true;
            this.comboBoxSearch.Location = new System.Drawing.Point(122, 25);
            this.comboBoxSearch.MaxDropDownItems = 12;
            this.comboBoxSearch.Name = "comboBoxSearch";
            this.comboBoxSearch.Size = new System.Drawing.Size(395, 21);
            this.comboBoxSearch.Sorted = true;
            this.comboBoxSearch.TabIndex = 1;
            // 
            // labelReplace
            // 
            this.labelReplace.AutoSize = true;
            this.labelReplace.Location = new System.Drawing.Point(12, 66);
            this.labelReplace.Name = "labelReplace";
            this.labelReplace.Size = new System.Drawing.Size(64, 13);
            this.labelReplace.TabIndex = 2;
            this.labelReplace.Text = "Ersetzen mit";
            // 
            // comboBoxReplace
            // 
            this.comboBoxReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxReplace.FormattingEnabled = true;
            this.comboBoxReplace.Location = new System.Drawing.Point(122, 63);
            this.comboBoxReplace.Name = "comboBoxReplace";
            this.comboBoxReplace.Size = new System.Drawing.Size(395, 21);
            this.comboBoxReplace.Sorted = true;
            this.comboBoxReplace.TabIndex = 3;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(427, 246);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 25);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "&Fertig";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonReplace
            // 
            this.buttonReplace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonReplace.Location = new System.Drawing.Point(321, 246);
            this.buttonReplace.Name = "buttonReplace";
            this.buttonReplace.Size = new System.Drawing.Size(90, 25);
            this.buttonReplace.TabIndex = 5;
            this.buttonReplace.Text = "&Ersetzen";
            this.buttonReplace.UseVisualStyleBackColor = true;
            // 
            // groupBoxDirectories
            // 
            this.groupBoxDirectories.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDirectories.Controls.Add(this.checkBox7);
            this.groupBoxDirectories.Controls.Add(this.checkBoxDir6);
            this.groupBoxDirectories.Controls.Add(this.checkBoxDir);
            this.groupBoxDirectories.Controls.Add(this.checkBoxDir4);
            this.groupBoxDirectories.Controls.Add(this.checkBoxDir3);
            this.groupBoxDirectories.Controls.Add(this.checkBoxDir2);
            this.groupBoxDirectories.Controls.Add(this.checkBoxDir1);
            this.groupBoxDirectories.Controls.Add(this.checkBoxAll);
            this.groupBoxDirectories.Location = new System.Drawing.Point(15, 100);
            this.groupBoxDirectories.Name = "groupBoxDirectories";
            this.groupBoxDirectories.Size = new System.Drawing.Size(502, 127);
            this.groupBoxDirectories.TabIndex = 4;
            this.groupBoxDirectories.TabStop = false;
            this.groupBoxDirectories.Text = "Ersetzen in Verzeichnis für";
            // 
            // checkBox7
            // 
            this.checkBox7.AutoSize = true;
            this.checkBox7.Location = new System.Drawing.Point(6, 100);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new System.Drawing.Size(184, 17);
            this.checkBox7.TabIndex = 7;
            this.checkBox7.Text = "nur in eigenen Projekten ersetzen";
            this.checkBox7.UseVisualStyleBackColor = true;
            // 
            // checkBoxDir6
            // 
            this.checkBoxDir6.AutoSize = true;
            this.checkBoxDir6.Location = new System.Drawing.Point(306, 65);
            this.checkBoxDir6.Name = "checkBoxDir6";
            this.checkBoxDir6.Size = new System.Drawing.Size(45, 17);
            this.checkBoxDir6.TabIndex = 6;
            this.checkBoxDir6.Text = "Dir6";
            this.checkBoxDir6.UseVisualStyleBackColor = true;
            // 
            // checkBoxDir
            // 
            this.checkBoxDir.AutoSize = true;
            this.checkBoxDir.Location = new System.Drawing.Point(306, 42);
            this.checkBoxDir.Name = "checkBoxDir";
            this.checkBoxDir.Size = new System.Drawing.Size(45, 17);
            this.checkBoxDir.TabIndex = 5;
            this.checkBoxDir.Text = "Dir5";
            this.checkBoxDir.UseVisualStyleBackColor = true;
            // 
            // checkBoxDir4
            // 
            this.checkBoxDir4.AutoSize = true;
            this.checkBoxDir4.Location = new System.Drawing.Point(306, 19);
            this.checkBoxDir4.Name = "checkBoxDir4";
            this.checkBoxDir4.Size = new System.Drawing.Size(45, 17);
            this.checkBoxDir4.TabIndex = 4;
            this.checkBoxDir4.Text = "Dir4";
            this.checkBoxDir4.UseVisualStyleBackColor = true;
            // 
            // checkBoxDir3
            // 
            this.checkBoxDir3.AutoSize = true;
            this.checkBoxDir3.Location = new System.Drawing.Point(152, 65);
            this.checkBoxDir3.Name = "checkBoxDir3";
            this.checkBoxDir3.Size = new System.Drawing.Size(45, 17);
            this.checkBoxDir3.TabIndex = 3;
            this.checkBoxDir3.Text = "Dir3";
            this.checkBoxDir3.UseVisualStyleBackColor = true;
            // 
            // checkBoxDir2
            // 
            this.checkBoxDir2.AutoSize = true;
            this.checkBoxDir2.Location = new System.Drawing.Point(152, 42);
            this.checkBoxDir2.Name = "checkBoxDir2";
            this.checkBoxDir2.Size = new System.Drawing.Size(45, 17);
            this.checkBoxDir2.TabIndex = 2;
            this.checkBoxDir2.Text = "Dir2";
            this.checkBoxDir2.UseVisualStyleBackColor = true;
            // 
            // checkBoxDir1
            // 
            this.checkBoxDir1.AutoSize = true;
            this.checkBoxDir1.Location = new System.Drawing.Point(152, 19);
            this.checkBoxDir1.Name = "checkBoxDir1";
            this.checkBoxDir1.Size = new System.Drawing.Size(45, 17);
            this.checkBoxDir1.TabIndex = 1;
            this.checkBoxDir1.Text = "Dir1";
            this.checkBoxDir1.UseVisualStyleBackColor = true;
            // 
            // checkBoxAll
            // 
            this.checkBoxAll.AutoSize = true;
            this.checkBoxAll.Location = new System.Drawing.Point(6, 19);
            this.checkBoxAll.Name = "checkBoxAll";
            this.checkBoxAll.Size = new System.Drawing.Size(105, 17);
            this.checkBoxAll.TabIndex = 0;
            this.checkBoxAll.Text = "alle Projektdaten";
            this.checkBoxAll.UseVisualStyleBackColor = true;
            this.checkBoxAll.CheckedChanged += new System.EventHandler(this.checkBoxAll_CheckedChanged);
            // 
            // dlgProjectMigration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 283);
            this.Controls.Add(this.groupBoxDirectories);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonReplace);
            this.Controls.Add(this.comboBoxReplace);
            this.Controls.Add(this.labelReplace);
            this.Controls.Add(this.comboBoxSearch);
            this.Controls.Add(this.labelSearch);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgProjectMigration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SelraTix Projekte migrieren";
            this.groupBoxDirectories.ResumeLayout(false);
            this.groupBoxDirectories.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelSearch;
        private System.Windows.Forms.ComboBox comboBoxSearch;
        private System.Windows.Forms.Label labelReplace;
        private System.Windows.Forms.ComboBox comboBoxReplace;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonReplace;
        private System.Windows.Forms.GroupBox groupBoxDirectories;
        private System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.CheckBox checkBoxDir6;
        private System.Windows.Forms.CheckBox checkBoxDir;
        private System.Windows.Forms.CheckBox checkBoxDir4;
        private System.Windows.Forms.CheckBox checkBoxDir3;
        private System.Windows.Forms.CheckBox checkBoxDir2;
        private System.Windows.Forms.CheckBox checkBoxDir1;
        private System.Windows.Forms.CheckBox checkBoxAll;
    }
}
