namespace SCDialogs
{
    partial class dlgBalancePrint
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgBalancePrint));
            this.buttonClose = new System.Windows.Forms.Button();
            this.reportViewerBalance = new Microsoft.Reporting.WinForms.ReportViewer();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(861, 378);
            this.buttonClose.Margin = new System.Windows.Forms.Padding(4);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(135, 36);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Fertig";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // reportViewerBalance
            // 
            this.reportViewerBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.reportViewerBalance.Location = new System.Drawing.Point(12, 12);
            this.reportViewerBalance.Name = "reportViewerBalance";
            this.reportViewerBalance.ServerReport.BearerToken = null;
            this.reportViewerBalance.Size = new System.Drawing.Size(1003, 359);
            this.reportViewerBalance.TabIndex = 2;
            // 
            // dlgBalancePrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1027, 428);
            this.Controls.Add(this.reportViewerBalance);
            this.Controls.Add(this.buttonClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgBalancePrint";
            this.Text = "Bilanzdruck";
            this.Load += new System.EventHandler(this.dlgBalancePrint_Load);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button buttonClose;
        private Microsoft.Reporting.WinForms.ReportViewer reportViewerBalance;
    }
}
