namespace SCDialogs
{
    partial class dlgProxySettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgProxySettings));
            this.buttonSave = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.checkBoxAllUsers = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ctrlProxySettings = new ctrlProxySettings();
            this.SuspendLayout();
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Location = new System.Drawing.Point(471, 236);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(117, 33);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "&Speichern";
            this.toolTip1.SetToolTip(this.buttonSave, "Änderungen speichern und Dialog beenden");
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(330, 236);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(117, 33);
            this.button1.TabIndex = 2;
            this.button1.Text = "&Abbrechen";
            this.toolTip1.SetToolTip(this.button1, "Dialog beenden und nicht gespeicherte Daten verwerfen");
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // checkBoxAllUsers
            // 
            this.checkBoxAllUsers.AutoSize = true;
            this.checkBoxAllUsers.Location = new System.Drawing.Point(24, 243);
            this.checkBoxAllUsers.Name = "checkBoxAllUsers";
            this.checkBoxAllUsers.Size = new System.Drawing.Size(263, 20);
            this.checkBoxAllUsers.TabIndex = 4;
            this.checkBoxAllUsers.Text = "Allgemeine Proxyeinstellungen löschen";
            this.toolTip1.SetToolTip(this.checkBoxAllUsers, "Entfernt Proxyeinstellungen, die für alle Benutzer gemeinsam gelten");
            this.checkBoxAllUsers.UseVisualStyleBackColor = true;
            this.checkBoxAllUsers.CheckedChanged += new System.EventHandler(this.checkBoxAllUsers_CheckedChanged);
            // 
            // ctrlProxySettings
            // 
            this.ctrlProxySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlProxySettings.DefaultProxyChecked = false;
            this.ctrlProxySettings.Location = new System.Drawing.Point(2, 12);
            this.ctrlProxySettings.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ctrlProxySettings.Name = "ctrlProxySettings";
            this.ctrlProxySettings.ProxyChecked = false;
            this.ctrlProxySettings.ProxyName = "";
            this.ctrlProxySettings.ProxyPassword = "";
            this.ctrlProxySettings.ProxyPort = "";
            this.ctrlProxySettings.ProxyUser = "";
            this.ctrlProxySettings.Size = new System.Drawing.Size(587, 213);
            this.ctrlProxySettings.TabIndex = 3;
            // 
            // dlgProxySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(603, 283);
            this.Controls.Add(this.checkBoxAllUsers);
            this.Controls.Add(this.ctrlProxySettings);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.buttonSave);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(621, 302);
            this.Name = "dlgProxySettings";
            this.Text = "Proxy-Einstellungen ändern";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button button1;
        private ctrlProxySettings ctrlProxySettings;
        private System.Windows.Forms.CheckBox checkBoxAllUsers;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
