namespace SCDialogs
{
    partial class dlgSearch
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgSearch));
            this.pbOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pbCancel = new System.Windows.Forms.Button();
            this.lbSearch = new System.Windows.Forms.ListBox();
            this.chkFulltext = new System.Windows.Forms.CheckBox();
            this.ftInfo = new System.Windows.Forms.Label();
            this.ftAuswahl = new System.Windows.Forms.Label();
            this.sleSearch = new HPControls.HPTextbox();
            this.SuspendLayout();
            // 
            // pbOK
            // 
            this.pbOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOK.Location = new System.Drawing.Point(161, 287);
            this.pbOK.Name = "pbOK";
            this.pbOK.Size = new System.Drawing.Size(90, 25);
            this.pbOK.TabIndex = 5;
            this.pbOK.Text = "&OK";
            this.toolTip1.SetToolTip(this.pbOK, "Auswahl bestätigen und Dialog beenden");
            this.pbOK.UseVisualStyleBackColor = true;
            this.pbOK.Click += new System.EventHandler(this.pbOK_Click);
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(257, 287);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(90, 25);
            this.pbCancel.TabIndex = 6;
            this.pbCancel.Text = "&Abbrechen";
            this.toolTip1.SetToolTip(this.pbCancel, "Auswahl verwerfen und Dialog beenden");
            this.pbCancel.UseVisualStyleBackColor = true;
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // lbSearch
            // 
            this.lbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSearch.FormattingEnabled = true;
            this.lbSearch.Location = new System.Drawing.Point(15, 118);
            this.lbSearch.Name = "lbSearch";
            this.lbSearch.Size = new System.Drawing.Size(331, 147);
            this.lbSearch.Sorted = true;
            this.lbSearch.TabIndex = 4;
            this.toolTip1.SetToolTip(this.lbSearch, "Wählen Sie einen Wert aus der Liste");
            this.lbSearch.SelectedIndexChanged += new System.EventHandler(this.lbSearch_SelectedIndexChanged);
            this.lbSearch.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbSearch_MouseDoubleClick);
            // 
            // chkFulltext
            // 
            this.chkFulltext.AutoSize = true;
            this.chkFulltext.Location = new System.Drawing.Point(65, 95);
            this.chkFulltext.Name = "chkFulltext";
            this.chkFulltext.Size = new System.Drawing.Size(89, 17);
            this.chkFulltext.TabIndex = 3;
            this.chkFulltext.Text = "Volltextsuche";
            this.toolTip1.SetToolTip(this.chkFulltext, "Suchbegriff an beliebiger Stelle im Text finden");
            this.chkFulltext.UseVisualStyleBackColor = true;
            // 
            // ftInfo
            // 
            this.ftInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ftInfo.AutoSize = true;
            this.ftInfo.Location = new System.Drawing.Point(12, 18);
            this.ftInfo.Name = "ftInfo";
            this.ftInfo.Size = new System.Drawing.Size(35, 13);
            this.ftInfo.TabIndex = 0;
            this.ftInfo.Text = "label1";
            // 
            // ftAuswahl
            // 
            this.ftAuswahl.AutoSize = true;
            this.ftAuswahl.Location = new System.Drawing.Point(12, 67);
            this.ftAuswahl.Name = "ftAuswahl";
            this.ftAuswahl.Size = new System.Drawing.Size(47, 13);
            this.ftAuswahl.TabIndex = 1;
            this.ftAuswahl.Text = "Auswahl";
            // 
            // sleSearch
            // 
            this.sleSearch.InValidChars = "";
            this.sleSearch.IsNumeric = false;
            this.sleSearch.Location = new System.Drawing.Point(65, 64);
            this.sleSearch.Name = "sleSearch";
            this.sleSearch.Size = new System.Drawing.Size(281, 20);
            this.sleSearch.TabIndex = 2;
            this.sleSearch.ValidChars = "";
            this.sleSearch.TextChanged += new System.EventHandler(this.sleSearch_TextChanged);
            // 
            // dlgSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 326);
            this.Controls.Add(this.sleSearch);
            this.Controls.Add(this.chkFulltext);
            this.Controls.Add(this.lbSearch);
            this.Controls.Add(this.ftAuswahl);
            this.Controls.Add(this.ftInfo);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgSearch";
            this.Text = "Suche ...";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button pbOK;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Label ftInfo;
        private System.Windows.Forms.Label ftAuswahl;
        private System.Windows.Forms.ListBox lbSearch;
        private System.Windows.Forms.CheckBox chkFulltext;
        private HPControls.HPTextbox sleSearch;
    }
}
