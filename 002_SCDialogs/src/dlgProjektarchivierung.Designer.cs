namespace SCDialogs
{
    partial class dlgProjektarchivierung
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgProjektarchivierung));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.treeViewArchive = new System.Windows.Forms.TreeView();
            this.buttonZip = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxArchivdatei = new System.Windows.Forms.TextBox();
            this.buttonArchivdatei = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.labelInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // treeViewArchive
            // 
            this.treeViewArchive.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewArchive.CheckBoxes = true;
            this.treeViewArchive.Location = new System.Drawing.Point(12, 12);
            this.treeViewArchive.Name = "treeViewArchive";
            this.treeViewArchive.Size = new System.Drawing.Size(541, 320);
            this.treeViewArchive.TabIndex = 0;
            this.toolTip1.SetToolTip(this.treeViewArchive, "Liste der zu archivierenden Objekte (Dateien, Objektprofile)");
            this.treeViewArchive.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewArchive_AfterCheck);
            // 
            // buttonZip
            // 
            this.buttonZip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonZip.Location = new System.Drawing.Point(335, 380);
            this.buttonZip.Name = "buttonZip";
            this.buttonZip.Size = new System.Drawing.Size(100, 33);
            this.buttonZip.TabIndex = 5;
            this.buttonZip.Text = "Archiv erstellen";
            this.toolTip1.SetToolTip(this.buttonZip, "Archivierung starten");
            this.buttonZip.UseVisualStyleBackColor = true;
            this.buttonZip.Click += new System.EventHandler(this.buttonZip_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(453, 380);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(100, 33);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.Text = "Beenden";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 348);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Archivdatei";
            // 
            // textBoxArchivdatei
            // 
            this.textBoxArchivdatei.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxArchivdatei.Location = new System.Drawing.Point(94, 345);
            this.textBoxArchivdatei.Name = "textBoxArchivdatei";
            this.textBoxArchivdatei.Size = new System.Drawing.Size(407, 20);
            this.textBoxArchivdatei.TabIndex = 2;
            // 
            // buttonArchivdatei
            // 
            this.buttonArchivdatei.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonArchivdatei.Location = new System.Drawing.Point(516, 343);
            this.buttonArchivdatei.Name = "buttonArchivdatei";
            this.buttonArchivdatei.Size = new System.Drawing.Size(37, 23);
            this.buttonArchivdatei.TabIndex = 3;
            this.buttonArchivdatei.Text = "...";
            this.buttonArchivdatei.UseVisualStyleBackColor = true;
            this.buttonArchivdatei.Click += new System.EventHandler(this.buttonArchivdatei_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "Archivdateien|*.zip";
            this.saveFileDialog.RestoreDirectory = true;
            // 
            // labelInfo
            // 
            this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInfo.Location = new System.Drawing.Point(9, 380);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(311, 33);
            this.labelInfo.TabIndex = 4;
            // 
            // dlgProjektarchivierung
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(565, 426);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.buttonZip);
            this.Controls.Add(this.buttonArchivdatei);
            this.Controls.Add(this.textBoxArchivdatei);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.treeViewArchive);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "dlgProjektarchivierung";
            this.Text = "Projekt archivieren";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TreeView treeViewArchive;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxArchivdatei;
        private System.Windows.Forms.Button buttonArchivdatei;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Button buttonZip;
        private System.Windows.Forms.Label labelInfo;
    }
}
