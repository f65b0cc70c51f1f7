namespace SCDialogs
{
    partial class dlgRegistrationRemember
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgRegistrationRemember));
            this.labelLicenceInfo = new System.Windows.Forms.Label();
            this.buttonYes = new System.Windows.Forms.Button();
            this.radioButtonStartRegistration = new System.Windows.Forms.RadioButton();
            this.groupBoxToDo = new System.Windows.Forms.GroupBox();
            this.radioButtonRemind = new System.Windows.Forms.RadioButton();
            this.radioButtonSupress = new System.Windows.Forms.RadioButton();
            this.groupBoxToDo.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelLicenceInfo
            // 
            this.labelLicenceInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLicenceInfo.Location = new System.Drawing.Point(12, 17);
            this.labelLicenceInfo.Name = "labelLicenceInfo";
            this.labelLicenceInfo.Size = new System.Drawing.Size(514, 38);
            this.labelLicenceInfo.TabIndex = 0;
            this.labelLicenceInfo.Text = "Info";
            // 
            // buttonYes
            // 
            this.buttonYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonYes.Location = new System.Drawing.Point(426, 141);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(88, 27);
            this.buttonYes.TabIndex = 2;
            this.buttonYes.Text = "&OK";
            this.buttonYes.UseVisualStyleBackColor = true;
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // radioButtonStartRegistration
            // 
            this.radioButtonStartRegistration.AutoSize = true;
            this.radioButtonStartRegistration.Location = new System.Drawing.Point(13, 25);
            this.radioButtonStartRegistration.Name = "radioButtonStartRegistration";
            this.radioButtonStartRegistration.Size = new System.Drawing.Size(122, 17);
            this.radioButtonStartRegistration.TabIndex = 0;
            this.radioButtonStartRegistration.TabStop = true;
            this.radioButtonStartRegistration.Text = "Registrierung starten";
            this.radioButtonStartRegistration.UseVisualStyleBackColor = true;
            // 
            // groupBoxToDo
            // 
            this.groupBoxToDo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxToDo.Controls.Add(this.radioButtonRemind);
            this.groupBoxToDo.Controls.Add(this.radioButtonSupress);
            this.groupBoxToDo.Controls.Add(this.radioButtonStartRegistration);
            this.groupBoxToDo.Location = new System.Drawing.Point(12, 62);
            this.groupBoxToDo.Name = "groupBoxToDo";
            this.groupBoxToDo.Size = new System.Drawing.Size(502, 66);
            this.groupBoxToDo.TabIndex = 1;
            this.groupBoxToDo.TabStop = false;
            this.groupBoxToDo.Text = "Weiteres Vorgehen...";
            // 
            // radioButtonRemind
            // 
            this.radioButtonRemind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonRemind.AutoSize = true;
            this.radioButtonRemind.Location = new System.Drawing.Point(179, 25);
            this.radioButtonRemind.Name = "radioButtonRemind";
            this.radioButtonRemind.Size = new System.Drawing.Size(160, 17);
            this.radioButtonRemind.TabIndex = 1;
            this.radioButtonRemind.TabStop = true;
            this.radioButtonRemind.Text = "beim nächsten Start erinnern";
            this.radioButtonRemind.UseVisualStyleBackColor = true;
            // 
            // radioButtonSupress
            // 
            this.radioButtonSupress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonSupress.AutoSize = true;
            this.radioButtonSupress.Location = new System.Drawing.Point(373, 25);
            this.radioButtonSupress.Name = "radioButtonSupress";
            this.radioButtonSupress.Size = new System.Drawing.Size(115, 17);
            this.radioButtonSupress.TabIndex = 2;
            this.radioButtonSupress.TabStop = true;
            this.radioButtonSupress.Text = "nicht mehr erinnern";
            this.radioButtonSupress.UseVisualStyleBackColor = true;
            // 
            // dlgRegistrationRemember
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 180);
            this.Controls.Add(this.groupBoxToDo);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.labelLicenceInfo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgRegistrationRemember";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelraTix Lizensierung";
            this.groupBoxToDo.ResumeLayout(false);
            this.groupBoxToDo.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelLicenceInfo;
        private System.Windows.Forms.Button buttonYes;
        private System.Windows.Forms.RadioButton radioButtonStartRegistration;
        private System.Windows.Forms.GroupBox groupBoxToDo;
        private System.Windows.Forms.RadioButton radioButtonSupress;
        private System.Windows.Forms.RadioButton radioButtonRemind;
    }
}
