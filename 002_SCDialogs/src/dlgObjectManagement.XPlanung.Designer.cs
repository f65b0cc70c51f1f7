namespace SCDialogs
{
    partial class dlgObjectManagement_XPlanung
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgObjectManagement_XPlanung));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.splitContainerXplan = new System.Windows.Forms.SplitContainer();
            this.treeViewXPlan = new System.Windows.Forms.TreeView();
            this.listViewXPlan = new System.Windows.Forms.ListView();
            this.labelXPlan = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonRefresh = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerXplan)).BeginInit();
            this.splitContainerXplan.Panel1.SuspendLayout();
            this.splitContainerXplan.Panel2.SuspendLayout();
            this.splitContainerXplan.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(797, 482);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(112, 38);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(665, 482);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(112, 38);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // splitContainerXplan
            // 
            this.splitContainerXplan.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerXplan.Location = new System.Drawing.Point(16, 42);
            this.splitContainerXplan.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainerXplan.Name = "splitContainerXplan";
            // 
            // splitContainerXplan.Panel1
            // 
            this.splitContainerXplan.Panel1.Controls.Add(this.treeViewXPlan);
            // 
            // splitContainerXplan.Panel2
            // 
            this.splitContainerXplan.Panel2.Controls.Add(this.listViewXPlan);
            this.splitContainerXplan.Size = new System.Drawing.Size(893, 414);
            this.splitContainerXplan.SplitterDistance = 315;
            this.splitContainerXplan.SplitterWidth = 5;
            this.splitContainerXplan.TabIndex = 1;
            // 
            // treeViewXPlan
            // 
            this.treeViewXPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewXPlan.HideSelection = false;
            this.treeViewXPlan.Location = new System.Drawing.Point(0, 0);
            this.treeViewXPlan.Margin = new System.Windows.Forms.Padding(4);
            this.treeViewXPlan.Name = "treeViewXPlan";
            this.treeViewXPlan.Size = new System.Drawing.Size(315, 414);
            this.treeViewXPlan.TabIndex = 1;
            this.treeViewXPlan.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewXPlan_AfterSelect);
            // 
            // listViewXPlan
            // 
            this.listViewXPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewXPlan.FullRowSelect = true;
            this.listViewXPlan.GridLines = true;
            this.listViewXPlan.HideSelection = false;
            this.listViewXPlan.Location = new System.Drawing.Point(0, 0);
            this.listViewXPlan.Margin = new System.Windows.Forms.Padding(4);
            this.listViewXPlan.MultiSelect = false;
            this.listViewXPlan.Name = "listViewXPlan";
            this.listViewXPlan.Size = new System.Drawing.Size(573, 414);
            this.listViewXPlan.TabIndex = 2;
            this.listViewXPlan.UseCompatibleStateImageBehavior = false;
            this.listViewXPlan.View = System.Windows.Forms.View.Details;
            this.listViewXPlan.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.XPlanListView_ColumnClick);
            this.listViewXPlan.SelectedIndexChanged += new System.EventHandler(this.listViewXPlan_SelectedIndexChanged);
            this.listViewXPlan.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewXPlan_MouseDoubleClick);
            // 
            // labelXPlan
            // 
            this.labelXPlan.AutoSize = true;
            this.labelXPlan.Location = new System.Drawing.Point(16, 11);
            this.labelXPlan.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelXPlan.Name = "labelXPlan";
            this.labelXPlan.Size = new System.Drawing.Size(169, 16);
            this.labelXPlan.TabIndex = 0;
            this.labelXPlan.Text = "Auswahl der XPlan-Objekte";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRefresh.Image = global::SCDialogs.Properties.Resources.refresh_24x24;
            this.buttonRefresh.Location = new System.Drawing.Point(16, 482);
            this.buttonRefresh.Margin = new System.Windows.Forms.Padding(4);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(43, 38);
            this.buttonRefresh.TabIndex = 4;
            this.toolTip1.SetToolTip(this.buttonRefresh, "Datenbank neu einlesen");
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // dlgObjectManagement_XPlanung
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(925, 534);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.labelXPlan);
            this.Controls.Add(this.splitContainerXplan);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgObjectManagement_XPlanung";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "XPlan-Objekt wählen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgObjectManagement_XPlanung_FormClosing);
            this.Load += new System.EventHandler(this.dlgObjectManagement_XPlanung_Load);
            this.splitContainerXplan.Panel1.ResumeLayout(false);
            this.splitContainerXplan.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerXplan)).EndInit();
            this.splitContainerXplan.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.SplitContainer splitContainerXplan;
        private System.Windows.Forms.TreeView treeViewXPlan;
        private System.Windows.Forms.ListView listViewXPlan;
        private System.Windows.Forms.Label labelXPlan;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
