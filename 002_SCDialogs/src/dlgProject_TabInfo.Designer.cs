namespace SCDialogs
{
    partial class dlgProject_TabInfo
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

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbSystem = new System.Windows.Forms.GroupBox();
            this.pbSave = new System.Windows.Forms.Button();
            this.pbDirectory = new System.Windows.Forms.Button();
            this.pbDrive = new System.Windows.Forms.Button();
            this.pbTab5 = new System.Windows.Forms.Button();
            this.pbTab4 = new System.Windows.Forms.Button();
            this.pbTab3 = new System.Windows.Forms.Button();
            this.pbTab2 = new System.Windows.Forms.Button();
            this.pbTab1 = new System.Windows.Forms.Button();
            this.pbTab0 = new System.Windows.Forms.Button();
            this.sleTab5 = new HPControls.HPTextbox();
            this.ftTab5 = new System.Windows.Forms.Label();
            this.sleTab4 = new HPControls.HPTextbox();
            this.ftTab4 = new System.Windows.Forms.Label();
            this.sleTab3 = new HPControls.HPTextbox();
            this.ftTab3 = new System.Windows.Forms.Label();
            this.sleTab2 = new HPControls.HPTextbox();
            this.ftTab2 = new System.Windows.Forms.Label();
            this.sleTab1 = new HPControls.HPTextbox();
            this.ftTab1 = new System.Windows.Forms.Label();
            this.sleTab0 = new HPControls.HPTextbox();
            this.ftTab0 = new System.Windows.Forms.Label();
            this.sleName = new HPControls.HPTextbox();
            this.ftName = new System.Windows.Forms.Label();
            this.gbInfo = new System.Windows.Forms.GroupBox();
            this.sleUserChanged = new HPControls.HPTextbox();
            this.sleUserCreate = new HPControls.HPTextbox();
            this.sleTimeChanged = new HPControls.HPTextbox();
            this.sleDateChanged = new HPControls.HPTextbox();
            this.sleTimeCreate = new HPControls.HPTextbox();
            this.sleDateCreate = new HPControls.HPTextbox();
            this.ftChanged = new System.Windows.Forms.Label();
            this.ftCreated = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.sleInfo = new System.Windows.Forms.TextBox();
            this.pbSaveInfo = new System.Windows.Forms.Button();
            this.gpInfo = new System.Windows.Forms.GroupBox();
            this.gbSystem.SuspendLayout();
            this.gbInfo.SuspendLayout();
            this.gpInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSystem
            // 
            this.gbSystem.Controls.Add(this.pbSave);
            this.gbSystem.Controls.Add(this.pbDirectory);
            this.gbSystem.Controls.Add(this.pbDrive);
            this.gbSystem.Controls.Add(this.pbTab5);
            this.gbSystem.Controls.Add(this.pbTab4);
            this.gbSystem.Controls.Add(this.pbTab3);
            this.gbSystem.Controls.Add(this.pbTab2);
            this.gbSystem.Controls.Add(this.pbTab1);
            this.gbSystem.Controls.Add(this.pbTab0);
            this.gbSystem.Controls.Add(this.sleTab5);
            this.gbSystem.Controls.Add(this.ftTab5);
            this.gbSystem.Controls.Add(this.sleTab4);
            this.gbSystem.Controls.Add(this.ftTab4);
            this.gbSystem.Controls.Add(this.sleTab3);
            this.gbSystem.Controls.Add(this.ftTab3);
            this.gbSystem.Controls.Add(this.sleTab2);
            this.gbSystem.Controls.Add(this.ftTab2);
            this.gbSystem.Controls.Add(this.sleTab1);
            this.gbSystem.Controls.Add(this.ftTab1);
            this.gbSystem.Controls.Add(this.sleTab0);
            this.gbSystem.Controls.Add(this.ftTab0);
            this.gbSystem.Controls.Add(this.sleName);
            this.gbSystem.Controls.Add(this.ftName);
            this.gbSystem.Location = new System.Drawing.Point(12, 13);
            this.gbSystem.Name = "gbSystem";
            this.gbSystem.Size = new System.Drawing.Size(361, 240);
            this.gbSystem.TabIndex = 14;
            this.gbSystem.TabStop = false;
            this.gbSystem.Text = "System";
            // 
            // pbSave
            // 
            this.pbSave.Image = global::SCDialogs.Properties.Resources.save_16x16;
            this.pbSave.Location = new System.Drawing.Point(282, 211);
            this.pbSave.Name = "pbSave";
            this.pbSave.Size = new System.Drawing.Size(72, 23);
            this.pbSave.TabIndex = 36;
            this.toolTip1.SetToolTip(this.pbSave, "Änderungen speichern");
            this.pbSave.UseVisualStyleBackColor = true;
            this.pbSave.Click += new System.EventHandler(this.pbSave_Click);
            // 
            // pbDirectory
            // 
            this.pbDirectory.Image = global::SCDialogs.Properties.Resources.folder_closed_16x16;
            this.pbDirectory.Location = new System.Drawing.Point(129, 211);
            this.pbDirectory.Name = "pbDirectory";
            this.pbDirectory.Size = new System.Drawing.Size(26, 23);
            this.pbDirectory.TabIndex = 35;
            this.toolTip1.SetToolTip(this.pbDirectory, "Basisverzeichnis ändern");
            this.pbDirectory.UseVisualStyleBackColor = true;
            this.pbDirectory.Click += new System.EventHandler(this.pbDirectory_Click);
            // 
            // pbDrive
            // 
            this.pbDrive.Image = global::SCDialogs.Properties.Resources.harddrive_16x16;
            this.pbDrive.Location = new System.Drawing.Point(97, 211);
            this.pbDrive.Name = "pbDrive";
            this.pbDrive.Size = new System.Drawing.Size(26, 23);
            this.pbDrive.TabIndex = 34;
            this.toolTip1.SetToolTip(this.pbDrive, "Laufwerk ändern");
            this.pbDrive.UseVisualStyleBackColor = true;
            this.pbDrive.Click += new System.EventHandler(this.pbDrive_Click);
            // 
            // pbTab5
            // 
            this.pbTab5.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.pbTab5.Location = new System.Drawing.Point(325, 186);
            this.pbTab5.Name = "pbTab5";
            this.pbTab5.Size = new System.Drawing.Size(29, 20);
            this.pbTab5.TabIndex = 33;
            this.pbTab5.UseVisualStyleBackColor = true;
            this.pbTab5.Click += new System.EventHandler(this.pbTab_Click);
            // 
            // pbTab4
            // 
            this.pbTab4.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.pbTab4.Location = new System.Drawing.Point(325, 160);
            this.pbTab4.Name = "pbTab4";
            this.pbTab4.Size = new System.Drawing.Size(29, 20);
            this.pbTab4.TabIndex = 32;
            this.pbTab4.UseVisualStyleBackColor = true;
            this.pbTab4.Click += new System.EventHandler(this.pbTab_Click);
            // 
            // pbTab3
            // 
            this.pbTab3.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.pbTab3.Location = new System.Drawing.Point(325, 134);
            this.pbTab3.Name = "pbTab3";
            this.pbTab3.Size = new System.Drawing.Size(29, 20);
            this.pbTab3.TabIndex = 31;
            this.pbTab3.UseVisualStyleBackColor = true;
            this.pbTab3.Click += new System.EventHandler(this.pbTab_Click);
            // 
            // pbTab2
            // 
            this.pbTab2.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.pbTab2.Location = new System.Drawing.Point(325, 108);
            this.pbTab2.Name = "pbTab2";
            this.pbTab2.Size = new System.Drawing.Size(29, 20);
            this.pbTab2.TabIndex = 30;
            this.pbTab2.UseVisualStyleBackColor = true;
            this.pbTab2.Click += new System.EventHandler(this.pbTab_Click);
            // 
            // pbTab1
            // 
            this.pbTab1.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.pbTab1.Location = new System.Drawing.Point(325, 82);
            this.pbTab1.Name = "pbTab1";
            this.pbTab1.Size = new System.Drawing.Size(29, 20);
            this.pbTab1.TabIndex = 29;
            this.pbTab1.UseVisualStyleBackColor = true;
            this.pbTab1.Click += new System.EventHandler(this.pbTab_Click);
            // 
            // pbTab0
            // 
            this.pbTab0.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.pbTab0.Location = new System.Drawing.Point(325, 56);
            this.pbTab0.Name = "pbTab0";
            this.pbTab0.Size = new System.Drawing.Size(29, 20);
            this.pbTab0.TabIndex = 28;
            this.pbTab0.UseVisualStyleBackColor = true;
            this.pbTab0.Click += new System.EventHandler(this.pbTab_Click);
            // 
            // sleTab5
            // 
            this.sleTab5.Enabled = false;
            this.sleTab5.Location = new System.Drawing.Point(97, 186);
            this.sleTab5.Name = "sleTab5";
            this.sleTab5.Size = new System.Drawing.Size(222, 20);
            this.sleTab5.TabIndex = 27;
            // 
            // ftTab5
            // 
            this.ftTab5.AutoSize = true;
            this.ftTab5.Location = new System.Drawing.Point(6, 189);
            this.ftTab5.Name = "ftTab5";
            this.ftTab5.Size = new System.Drawing.Size(25, 13);
            this.ftTab5.TabIndex = 26;
            this.ftTab5.Text = "Plot";
            // 
            // sleTab4
            // 
            this.sleTab4.Enabled = false;
            this.sleTab4.Location = new System.Drawing.Point(97, 160);
            this.sleTab4.Name = "sleTab4";
            this.sleTab4.Size = new System.Drawing.Size(222, 20);
            this.sleTab4.TabIndex = 25;
            // 
            // ftTab4
            // 
            this.ftTab4.AutoSize = true;
            this.ftTab4.Location = new System.Drawing.Point(6, 163);
            this.ftTab4.Name = "ftTab4";
            this.ftTab4.Size = new System.Drawing.Size(54, 13);
            this.ftTab4.TabIndex = 24;
            this.ftTab4.Text = "JPG_PDF";
            // 
            // sleTab3
            // 
            this.sleTab3.Enabled = false;
            this.sleTab3.Location = new System.Drawing.Point(97, 134);
            this.sleTab3.Name = "sleTab3";
            this.sleTab3.Size = new System.Drawing.Size(222, 20);
            this.sleTab3.TabIndex = 23;
            // 
            // ftTab3
            // 
            this.ftTab3.AutoSize = true;
            this.ftTab3.Location = new System.Drawing.Point(6, 137);
            this.ftTab3.Name = "ftTab3";
            this.ftTab3.Size = new System.Drawing.Size(53, 13);
            this.ftTab3.TabIndex = 22;
            this.ftTab3.Text = "Verfahren";
            // 
            // sleTab2
            // 
            this.sleTab2.Enabled = false;
            this.sleTab2.Location = new System.Drawing.Point(97, 108);
            this.sleTab2.Name = "sleTab2";
            this.sleTab2.Size = new System.Drawing.Size(222, 20);
            this.sleTab2.TabIndex = 21;
            // 
            // ftTab2
            // 
            this.ftTab2.AutoSize = true;
            this.ftTab2.Location = new System.Drawing.Point(6, 111);
            this.ftTab2.Name = "ftTab2";
            this.ftTab2.Size = new System.Drawing.Size(79, 13);
            this.ftTab2.TabIndex = 20;
            this.ftTab2.Text = "Dokumentation";
            // 
            // sleTab1
            // 
            this.sleTab1.Enabled = false;
            this.sleTab1.Location = new System.Drawing.Point(97, 82);
            this.sleTab1.Name = "sleTab1";
            this.sleTab1.Size = new System.Drawing.Size(222, 20);
            this.sleTab1.TabIndex = 19;
            // 
            // ftTab1
            // 
            this.ftTab1.AutoSize = true;
            this.ftTab1.Location = new System.Drawing.Point(6, 85);
            this.ftTab1.Name = "ftTab1";
            this.ftTab1.Size = new System.Drawing.Size(62, 13);
            this.ftTab1.TabIndex = 18;
            this.ftTab1.Text = "Grundlagen";
            // 
            // sleTab0
            // 
            this.sleTab0.Enabled = false;
            this.sleTab0.Location = new System.Drawing.Point(97, 56);
            this.sleTab0.Name = "sleTab0";
            this.sleTab0.Size = new System.Drawing.Size(222, 20);
            this.sleTab0.TabIndex = 17;
            // 
            // ftTab0
            // 
            this.ftTab0.AutoSize = true;
            this.ftTab0.Location = new System.Drawing.Point(6, 59);
            this.ftTab0.Name = "ftTab0";
            this.ftTab0.Size = new System.Drawing.Size(46, 13);
            this.ftTab0.TabIndex = 16;
            this.ftTab0.Text = "Planung";
            // 
            // sleName
            // 
            this.sleName.Location = new System.Drawing.Point(97, 22);
            this.sleName.Name = "sleName";
            this.sleName.Size = new System.Drawing.Size(257, 20);
            this.sleName.TabIndex = 15;
            this.sleName.TextChanged += new System.EventHandler(this.sleName_TextChanged);
            // 
            // ftName
            // 
            this.ftName.AutoSize = true;
            this.ftName.Location = new System.Drawing.Point(6, 25);
            this.ftName.Name = "ftName";
            this.ftName.Size = new System.Drawing.Size(35, 13);
            this.ftName.TabIndex = 14;
            this.ftName.Text = "Name";
            // 
            // gbInfo
            // 
            this.gbInfo.Controls.Add(this.sleUserChanged);
            this.gbInfo.Controls.Add(this.sleUserCreate);
            this.gbInfo.Controls.Add(this.sleTimeChanged);
            this.gbInfo.Controls.Add(this.sleDateChanged);
            this.gbInfo.Controls.Add(this.sleTimeCreate);
            this.gbInfo.Controls.Add(this.sleDateCreate);
            this.gbInfo.Controls.Add(this.ftChanged);
            this.gbInfo.Controls.Add(this.ftCreated);
            this.gbInfo.Location = new System.Drawing.Point(12, 259);
            this.gbInfo.Name = "gbInfo";
            this.gbInfo.Size = new System.Drawing.Size(361, 128);
            this.gbInfo.TabIndex = 15;
            this.gbInfo.TabStop = false;
            this.gbInfo.Text = "Projektinformation";
            // 
            // sleUserChanged
            // 
            this.sleUserChanged.Enabled = false;
            this.sleUserChanged.Location = new System.Drawing.Point(97, 100);
            this.sleUserChanged.Name = "sleUserChanged";
            this.sleUserChanged.Size = new System.Drawing.Size(222, 20);
            this.sleUserChanged.TabIndex = 9;
            // 
            // sleUserCreate
            // 
            this.sleUserCreate.Enabled = false;
            this.sleUserCreate.Location = new System.Drawing.Point(97, 47);
            this.sleUserCreate.Name = "sleUserCreate";
            this.sleUserCreate.Size = new System.Drawing.Size(222, 20);
            this.sleUserCreate.TabIndex = 8;
            // 
            // sleTimeChanged
            // 
            this.sleTimeChanged.Enabled = false;
            this.sleTimeChanged.Location = new System.Drawing.Point(219, 75);
            this.sleTimeChanged.Name = "sleTimeChanged";
            this.sleTimeChanged.Size = new System.Drawing.Size(100, 20);
            this.sleTimeChanged.TabIndex = 7;
            // 
            // sleDateChanged
            // 
            this.sleDateChanged.Enabled = false;
            this.sleDateChanged.Location = new System.Drawing.Point(97, 75);
            this.sleDateChanged.Name = "sleDateChanged";
            this.sleDateChanged.Size = new System.Drawing.Size(100, 20);
            this.sleDateChanged.TabIndex = 6;
            // 
            // sleTimeCreate
            // 
            this.sleTimeCreate.Enabled = false;
            this.sleTimeCreate.Location = new System.Drawing.Point(219, 22);
            this.sleTimeCreate.Name = "sleTimeCreate";
            this.sleTimeCreate.Size = new System.Drawing.Size(100, 20);
            this.sleTimeCreate.TabIndex = 5;
            // 
            // sleDateCreate
            // 
            this.sleDateCreate.Enabled = false;
            this.sleDateCreate.Location = new System.Drawing.Point(97, 22);
            this.sleDateCreate.Name = "sleDateCreate";
            this.sleDateCreate.Size = new System.Drawing.Size(100, 20);
            this.sleDateCreate.TabIndex = 4;
            // 
            // ftChanged
            // 
            this.ftChanged.AutoSize = true;
            this.ftChanged.Location = new System.Drawing.Point(6, 82);
            this.ftChanged.Name = "ftChanged";
            this.ftChanged.Size = new System.Drawing.Size(55, 13);
            this.ftChanged.TabIndex = 1;
            this.ftChanged.Text = "Bearbeitet";
            // 
            // ftCreated
            // 
            this.ftCreated.AutoSize = true;
            this.ftCreated.Location = new System.Drawing.Point(6, 25);
            this.ftCreated.Name = "ftCreated";
            this.ftCreated.Size = new System.Drawing.Size(38, 13);
            this.ftCreated.TabIndex = 0;
            this.ftCreated.Text = "Erstellt";
            // 
            // sleInfo
            // 
            this.sleInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sleInfo.Location = new System.Drawing.Point(7, 22);
            this.sleInfo.Multiline = true;
            this.sleInfo.Name = "sleInfo";
            this.sleInfo.Size = new System.Drawing.Size(312, 293);
            this.sleInfo.TabIndex = 0;
            this.toolTip1.SetToolTip(this.sleInfo, "Projektinformationen");
            this.sleInfo.TextChanged += new System.EventHandler(this.sleInfo_TextChanged);
            // 
            // pbSaveInfo
            // 
            this.pbSaveInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbSaveInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pbSaveInfo.Image = global::SCDialogs.Properties.Resources.save_16x16;
            this.pbSaveInfo.Location = new System.Drawing.Point(247, 331);
            this.pbSaveInfo.Name = "pbSaveInfo";
            this.pbSaveInfo.Size = new System.Drawing.Size(72, 23);
            this.pbSaveInfo.TabIndex = 37;
            this.toolTip1.SetToolTip(this.pbSaveInfo, "Änderungen speichern");
            this.pbSaveInfo.UseVisualStyleBackColor = true;
            this.pbSaveInfo.Click += new System.EventHandler(this.pbSaveInfo_Click);
            // 
            // gpInfo
            // 
            this.gpInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gpInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gpInfo.Controls.Add(this.pbSaveInfo);
            this.gpInfo.Controls.Add(this.sleInfo);
            this.gpInfo.Location = new System.Drawing.Point(386, 13);
            this.gpInfo.Name = "gpInfo";
            this.gpInfo.Size = new System.Drawing.Size(325, 376);
            this.gpInfo.TabIndex = 16;
            this.gpInfo.TabStop = false;
            this.gpInfo.Text = "Beschreibung";
            // 
            // dlgProject_TabInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.gpInfo);
            this.Controls.Add(this.gbInfo);
            this.Controls.Add(this.gbSystem);
            this.Name = "dlgProject_TabInfo";
            this.Size = new System.Drawing.Size(730, 400);
            this.gbSystem.ResumeLayout(false);
            this.gbSystem.PerformLayout();
            this.gbInfo.ResumeLayout(false);
            this.gbInfo.PerformLayout();
            this.gpInfo.ResumeLayout(false);
            this.gpInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbSystem;
        private System.Windows.Forms.Button pbDrive;
        private System.Windows.Forms.Button pbTab5;
        private System.Windows.Forms.Button pbTab4;
        private System.Windows.Forms.Button pbTab3;
        private System.Windows.Forms.Button pbTab2;
        private System.Windows.Forms.Button pbTab1;
        private System.Windows.Forms.Button pbTab0;
        private HPControls.HPTextbox sleTab5;
        private System.Windows.Forms.Label ftTab5;
        private HPControls.HPTextbox sleTab4;
        private System.Windows.Forms.Label ftTab4;
        private HPControls.HPTextbox sleTab3;
        private System.Windows.Forms.Label ftTab3;
        private HPControls.HPTextbox sleTab2;
        private System.Windows.Forms.Label ftTab2;
        private HPControls.HPTextbox sleTab1;
        private System.Windows.Forms.Label ftTab1;
        private HPControls.HPTextbox sleTab0;
        private System.Windows.Forms.Label ftTab0;
        private HPControls.HPTextbox sleName;
        private System.Windows.Forms.Label ftName;
        private System.Windows.Forms.GroupBox gbInfo;
        private System.Windows.Forms.Button pbDirectory;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button pbSave;
        private System.Windows.Forms.Label ftChanged;
        private System.Windows.Forms.Label ftCreated;
        private HPControls.HPTextbox sleUserChanged;
        private HPControls.HPTextbox sleUserCreate;
        private HPControls.HPTextbox sleTimeChanged;
        private HPControls.HPTextbox sleDateChanged;
        private HPControls.HPTextbox sleTimeCreate;
        private HPControls.HPTextbox sleDateCreate;
        private System.Windows.Forms.GroupBox gpInfo;
        private System.Windows.Forms.Button pbSaveInfo;
        private System.Windows.Forms.TextBox sleInfo;
    }
}
