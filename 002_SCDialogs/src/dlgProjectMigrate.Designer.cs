namespace SCDialogs
{
    partial class dlgProjectMigrate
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgProjectMigrate));
            this.pbOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pbStart = new System.Windows.Forms.Button();
            this.cmbSearch = new System.Windows.Forms.ComboBox();
            this.cmbReplace = new System.Windows.Forms.ComboBox();
            this.chkAll = new System.Windows.Forms.CheckBox();
            this.pbDirectory = new System.Windows.Forms.Button();
            this.ftSearch = new System.Windows.Forms.Label();
            this.ftReplace = new System.Windows.Forms.Label();
            this.chkb1 = new System.Windows.Forms.CheckBox();
            this.chkb4 = new System.Windows.Forms.CheckBox();
            this.chkb2 = new System.Windows.Forms.CheckBox();
            this.chkb5 = new System.Windows.Forms.CheckBox();
            this.chkb3 = new System.Windows.Forms.CheckBox();
            this.chkb6 = new System.Windows.Forms.CheckBox();
            this.chkbOnlyOwnProjects = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // pbOK
            // 
            this.pbOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOK.Location = new System.Drawing.Point(412, 215);
            this.pbOK.Name = "pbOK";
            this.pbOK.Size = new System.Drawing.Size(90, 25);
            this.pbOK.TabIndex = 14;
            this.pbOK.Text = "&Fertig";
            this.toolTip1.SetToolTip(this.pbOK, "Dialog beenden");
            this.pbOK.UseVisualStyleBackColor = true;
            this.pbOK.Click += new System.EventHandler(this.pbOK_Click);
            // 
            // pbStart
            // 
            this.pbStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbStart.Location = new System.Drawing.Point(307, 215);
            this.pbStart.Name = "pbStart";
            this.pbStart.Size = new System.Drawing.Size(90, 25);
            this.pbStart.TabIndex = 13;
            this.pbStart.Text = "&Ersetzen";
            this.toolTip1.SetToolTip(this.pbStart, "Gewählte Aktion durchführen");
            this.pbStart.UseVisualStyleBackColor = true;
            this.pbStart.Click += new System.EventHandler(this.pbStart_Click);
            // 
            // cmbSearch
            // 
            this.cmbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSearch.FormattingEnabled = true;
            this.cmbSearch.Location = new System.Drawing.Point(102, 20);
            this.cmbSearch.Name = "cmbSearch";
            this.cmbSearch.Size = new System.Drawing.Size(400, 21);
            this.cmbSearch.Sorted = true;
            this.cmbSearch.TabIndex = 1;
            this.toolTip1.SetToolTip(this.cmbSearch, "Laufwerk/Verzeichnis, das ausgetauscht werden soll");
            // 
            // cmbReplace
            // 
            this.cmbReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbReplace.FormattingEnabled = true;
            this.cmbReplace.Location = new System.Drawing.Point(102, 56);
            this.cmbReplace.Name = "cmbReplace";
            this.cmbReplace.Size = new System.Drawing.Size(361, 21);
            this.cmbReplace.Sorted = true;
            this.cmbReplace.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cmbReplace, "Neues Laufwerk/Verzeichnis");
            this.cmbReplace.SelectedIndexChanged += new System.EventHandler(this.cmbReplace_SelectedIndexChanged);
            this.cmbReplace.TextChanged += new System.EventHandler(this.cmbReplace_TextChanged);
            // 
            // chkAll
            // 
            this.chkAll.AutoSize = true;
            this.chkAll.Location = new System.Drawing.Point(15, 96);
            this.chkAll.Name = "chkAll";
            this.chkAll.Size = new System.Drawing.Size(233, 17);
            this.chkAll.TabIndex = 5;
            this.chkAll.Text = "Verzeichnisse in allen Projektdaten ersetzen";
            this.toolTip1.SetToolTip(this.chkAll, "Verzeichnisse in allen Projektdaten ersetzen");
            this.chkAll.UseVisualStyleBackColor = true;
            this.chkAll.CheckedChanged += new System.EventHandler(this.chkAll_CheckedChanged);
            // 
            // pbDirectory
            // 
            this.pbDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbDirectory.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.pbDirectory.Location = new System.Drawing.Point(478, 53);
            this.pbDirectory.Name = "pbDirectory";
            this.pbDirectory.Size = new System.Drawing.Size(24, 24);
            this.pbDirectory.TabIndex = 4;
            this.pbDirectory.Text = "button1";
            this.toolTip1.SetToolTip(this.pbDirectory, "Verzeichnis auswählen");
            this.pbDirectory.UseVisualStyleBackColor = true;
            this.pbDirectory.Click += new System.EventHandler(this.pbDirectory_Click);
            // 
            // ftSearch
            // 
            this.ftSearch.AutoSize = true;
            this.ftSearch.Location = new System.Drawing.Point(12, 23);
            this.ftSearch.Name = "ftSearch";
            this.ftSearch.Size = new System.Drawing.Size(71, 13);
            this.ftSearch.TabIndex = 0;
            this.ftSearch.Text = "Suchen nach";
            // 
            // ftReplace
            // 
            this.ftReplace.AutoSize = true;
            this.ftReplace.Location = new System.Drawing.Point(12, 59);
            this.ftReplace.Name = "ftReplace";
            this.ftReplace.Size = new System.Drawing.Size(78, 13);
            this.ftReplace.TabIndex = 2;
            this.ftReplace.Text = "Ersetzen durch";
            // 
            // chkb1
            // 
            this.chkb1.AutoSize = true;
            this.chkb1.Location = new System.Drawing.Point(34, 119);
            this.chkb1.Name = "chkb1";
            this.chkb1.Size = new System.Drawing.Size(80, 17);
            this.chkb1.TabIndex = 6;
            this.chkb1.Text = "checkBox1";
            this.chkb1.UseVisualStyleBackColor = true;
            // 
            // chkb4
            // 
            this.chkb4.AutoSize = true;
            this.chkb4.Location = new System.Drawing.Point(34, 145);
            this.chkb4.Name = "chkb4";
            this.chkb4.Size = new System.Drawing.Size(80, 17);
            this.chkb4.TabIndex = 9;
            this.chkb4.Text = "checkBox1";
            this.chkb4.UseVisualStyleBackColor = true;
            // 
            // chkb2
            // 
            this.chkb2.AutoSize = true;
            this.chkb2.Location = new System.Drawing.Point(216, 119);
            this.chkb2.Name = "chkb2";
            this.chkb2.Size = new System.Drawing.Size(80, 17);
            this.chkb2.TabIndex = 7;
            this.chkb2.Text = "checkBox1";
            this.chkb2.UseVisualStyleBackColor = true;
            // 
            // chkb5
            // 
            this.chkb5.AutoSize = true;
            this.chkb5.Location = new System.Drawing.Point(216, 145);
            this.chkb5.Name = "chkb5";
            this.chkb5.Size = new System.Drawing.Size(80, 17);
            this.chkb5.TabIndex = 10;
            this.chkb5.Text = "checkBox1";
            this.chkb5.UseVisualStyleBackColor = true;
            // 
            // chkb3
            // 
            this.chkb3.AutoSize = true;
            this.chkb3.Location = new System.Drawing.Point(378, 119);
            this.chkb3.Name = "chkb3";
            this.chkb3.Size = new System.Drawing.Size(80, 17);
            this.chkb3.TabIndex = 8;
            this.chkb3.Text = "checkBox1";
            this.chkb3.UseVisualStyleBackColor = true;
            // 
            // chkb6
            // 
            this.chkb6.AutoSize = true;
            this.chkb6.Location = new System.Drawing.Point(378, 145);
            this.chkb6.Name = "chkb6";
            this.chkb6.Size = new System.Drawing.Size(80, 17);
            this.chkb6.TabIndex = 11;
            this.chkb6.Text = "checkBox1";
            this.chkb6.UseVisualStyleBackColor = true;
            // 
            // chkbOnlyOwnProjects
            // 
            this.chkbOnlyOwnProjects.AutoSize = true;
            this.chkbOnlyOwnProjects.Location = new System.Drawing.Point(15, 184);
            this.chkbOnlyOwnProjects.Name = "chkbOnlyOwnProjects";
            this.chkbOnlyOwnProjects.Size = new System.Drawing.Size(184, 17);
            this.chkbOnlyOwnProjects.TabIndex = 12;
            this.chkbOnlyOwnProjects.Text = "nur in eigenen Projekten ersetzen";
            this.chkbOnlyOwnProjects.UseVisualStyleBackColor = true;
            // 
            // dlgProjectMigrate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(525, 252);
            this.Controls.Add(this.chkbOnlyOwnProjects);
            this.Controls.Add(this.chkb6);
            this.Controls.Add(this.chkb3);
            this.Controls.Add(this.chkb5);
            this.Controls.Add(this.chkb2);
            this.Controls.Add(this.chkb4);
            this.Controls.Add(this.chkb1);
            this.Controls.Add(this.chkAll);
            this.Controls.Add(this.pbDirectory);
            this.Controls.Add(this.cmbReplace);
            this.Controls.Add(this.cmbSearch);
            this.Controls.Add(this.ftReplace);
            this.Controls.Add(this.ftSearch);
            this.Controls.Add(this.pbStart);
            this.Controls.Add(this.pbOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgProjectMigrate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SelraTix Projekte migrieren";
            this.Load += new System.EventHandler(this.dlgProjectMigrate_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button pbOK;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button pbStart;
        private System.Windows.Forms.Label ftSearch;
        private System.Windows.Forms.Label ftReplace;
        private System.Windows.Forms.ComboBox cmbSearch;
        private System.Windows.Forms.ComboBox cmbReplace;
        private System.Windows.Forms.Button pbDirectory;
        private System.Windows.Forms.CheckBox chkAll;
        private System.Windows.Forms.CheckBox chkb1;
        private System.Windows.Forms.CheckBox chkb4;
        private System.Windows.Forms.CheckBox chkb2;
        private System.Windows.Forms.CheckBox chkb5;
        private System.Windows.Forms.CheckBox chkb3;
        private System.Windows.Forms.CheckBox chkb6;
        private System.Windows.Forms.CheckBox chkbOnlyOwnProjects;
    }
}
