namespace SCDialogs
{
    partial class dlgBalance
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

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgBalance));
            this.tabControlBalance = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dataGridViewArea = new System.Windows.Forms.DataGridView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dataGridViewLine = new System.Windows.Forms.DataGridView();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dataGridViewPoint = new System.Windows.Forms.DataGridView();
            this.tabSchema = new System.Windows.Forms.TabPage();
            this.comboBoxScheme = new System.Windows.Forms.ComboBox();
            this.labelScheme = new System.Windows.Forms.Label();
            this.treeViewScheme = new System.Windows.Forms.TreeView();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonExcel = new System.Windows.Forms.Button();
            this.buttonOpenOffice = new System.Windows.Forms.Button();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.tabControlBalance.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewArea)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLine)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPoint)).BeginInit();
            this.tabSchema.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlBalance
            // 
            this.tabControlBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlBalance.Controls.Add(this.tabPage1);
            this.tabControlBalance.Controls.Add(this.tabPage2);
            this.tabControlBalance.Controls.Add(this.tabPage3);
            this.tabControlBalance.Controls.Add(this.tabSchema);
            this.tabControlBalance.Location = new System.Drawing.Point(16, 14);
            this.tabControlBalance.Margin = new System.Windows.Forms.Padding(4);
            this.tabControlBalance.Name = "tabControlBalance";
            this.tabControlBalance.SelectedIndex = 0;
            this.tabControlBalance.Size = new System.Drawing.Size(852, 459);
            this.tabControlBalance.TabIndex = 0;
            this.tabControlBalance.SelectedIndexChanged += new System.EventHandler(this.tabControlBalance_SelectedIndexChanged);
            this.tabControlBalance.TabIndexChanged += new System.EventHandler(this.tabControlBalance_TabIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dataGridViewArea);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage1.Size = new System.Drawing.Size(844, 430);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Flächen";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dataGridViewArea
            // 
            this.dataGridViewArea.AllowUserToAddRows = false;
            this.dataGridViewArea.AllowUserToDeleteRows = false;
            this.dataGridViewArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewArea.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dataGridViewArea.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewArea.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewArea.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewArea.Location = new System.Drawing.Point(4, 4);
            this.dataGridViewArea.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridViewArea.MultiSelect = false;
            this.dataGridViewArea.Name = "dataGridViewArea";
            this.dataGridViewArea.RowHeadersWidth = 51;
            this.dataGridViewArea.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewArea.Size = new System.Drawing.Size(834, 420);
            this.dataGridViewArea.TabIndex = 0;
            this.dataGridViewArea.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridView_DataBindingComplete);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dataGridViewLine);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage2.Size = new System.Drawing.Size(844, 430);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Linien";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dataGridViewLine
            // 
            this.dataGridViewLine.AllowUserToAddRows = false;
            this.dataGridViewLine.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewLine.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dataGridViewLine.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewLine.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewLine.Location = new System.Drawing.Point(4, 4);
            this.dataGridViewLine.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridViewLine.Name = "dataGridViewLine";
            this.dataGridViewLine.RowHeadersWidth = 51;
            this.dataGridViewLine.Size = new System.Drawing.Size(834, 420);
            this.dataGridViewLine.TabIndex = 0;
            this.dataGridViewLine.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridView_DataBindingComplete);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dataGridViewPoint);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage3.Size = new System.Drawing.Size(844, 430);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Mengen";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // dataGridViewPoint
            // 
            this.dataGridViewPoint.AllowUserToAddRows = false;
            this.dataGridViewPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewPoint.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dataGridViewPoint.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewPoint.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPoint.Location = new System.Drawing.Point(4, 4);
            this.dataGridViewPoint.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridViewPoint.Name = "dataGridViewPoint";
            this.dataGridViewPoint.RowHeadersWidth = 51;
            this.dataGridViewPoint.Size = new System.Drawing.Size(834, 420);
            this.dataGridViewPoint.TabIndex = 0;
            this.dataGridViewPoint.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridView_DataBindingComplete);
            // 
            // tabSchema
            // 
            this.tabSchema.BackColor = System.Drawing.SystemColors.Control;
            this.tabSchema.Controls.Add(this.comboBoxScheme);
            this.tabSchema.Controls.Add(this.labelScheme);
            this.tabSchema.Controls.Add(this.treeViewScheme);
            this.tabSchema.Location = new System.Drawing.Point(4, 25);
            this.tabSchema.Margin = new System.Windows.Forms.Padding(4);
            this.tabSchema.Name = "tabSchema";
            this.tabSchema.Size = new System.Drawing.Size(844, 430);
            this.tabSchema.TabIndex = 3;
            this.tabSchema.Text = "Schema";
            // 
            // comboBoxScheme
            // 
            this.comboBoxScheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScheme.FormattingEnabled = true;
            this.comboBoxScheme.Location = new System.Drawing.Point(110, 14);
            this.comboBoxScheme.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxScheme.Name = "comboBoxScheme";
            this.comboBoxScheme.Size = new System.Drawing.Size(269, 24);
            this.comboBoxScheme.TabIndex = 2;
            this.comboBoxScheme.SelectedIndexChanged += new System.EventHandler(this.comboBoxScheme_SelectedIndexChanged);
            // 
            // labelScheme
            // 
            this.labelScheme.AutoSize = true;
            this.labelScheme.Location = new System.Drawing.Point(7, 18);
            this.labelScheme.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelScheme.Name = "labelScheme";
            this.labelScheme.Size = new System.Drawing.Size(91, 16);
            this.labelScheme.TabIndex = 1;
            this.labelScheme.Text = "Bilanzschema";
            // 
            // treeViewScheme
            // 
            this.treeViewScheme.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewScheme.Location = new System.Drawing.Point(11, 58);
            this.treeViewScheme.Margin = new System.Windows.Forms.Padding(4);
            this.treeViewScheme.Name = "treeViewScheme";
            this.treeViewScheme.Size = new System.Drawing.Size(809, 349);
            this.treeViewScheme.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(743, 500);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(125, 32);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "&Beenden";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonExcel
            // 
            this.buttonExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonExcel.Location = new System.Drawing.Point(16, 500);
            this.buttonExcel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonExcel.Name = "buttonExcel";
            this.buttonExcel.Size = new System.Drawing.Size(137, 32);
            this.buttonExcel.TabIndex = 1;
            this.buttonExcel.Text = "&Excel";
            this.buttonExcel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonExcel.UseVisualStyleBackColor = true;
            this.buttonExcel.Click += new System.EventHandler(this.buttonExcel_Click);
            // 
            // buttonOpenOffice
            // 
            this.buttonOpenOffice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOpenOffice.Location = new System.Drawing.Point(162, 500);
            this.buttonOpenOffice.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOpenOffice.Name = "buttonOpenOffice";
            this.buttonOpenOffice.Size = new System.Drawing.Size(137, 32);
            this.buttonOpenOffice.TabIndex = 2;
            this.buttonOpenOffice.Text = "&OpenOffice";
            this.buttonOpenOffice.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonOpenOffice.UseVisualStyleBackColor = true;
            this.buttonOpenOffice.Click += new System.EventHandler(this.buttonOpenOffice_Click);
            // 
            // buttonPrint
            // 
            this.buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPrint.Location = new System.Drawing.Point(610, 500);
            this.buttonPrint.Margin = new System.Windows.Forms.Padding(4);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(125, 32);
            this.buttonPrint.TabIndex = 4;
            this.buttonPrint.Text = "Drucken...";
            this.buttonPrint.UseVisualStyleBackColor = true;
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // buttonCopy
            // 
            this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCopy.Location = new System.Drawing.Point(476, 500);
            this.buttonCopy.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size(125, 32);
            this.buttonCopy.TabIndex = 3;
            this.buttonCopy.Text = "&Kopieren";
            this.buttonCopy.UseVisualStyleBackColor = true;
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // dlgBalance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 546);
            this.Controls.Add(this.buttonCopy);
            this.Controls.Add(this.buttonPrint);
            this.Controls.Add(this.buttonOpenOffice);
            this.Controls.Add(this.buttonExcel);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.tabControlBalance);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgBalance";
            this.Text = "Bilanz";
            this.tabControlBalance.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewArea)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLine)).EndInit();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPoint)).EndInit();
            this.tabSchema.ResumeLayout(false);
            this.tabSchema.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControlBalance;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.DataGridView dataGridViewArea;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.DataGridView dataGridViewLine;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.DataGridView dataGridViewPoint;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonExcel;
        private System.Windows.Forms.Button buttonOpenOffice;
        private System.Windows.Forms.Button buttonPrint;
        private System.Windows.Forms.Button buttonCopy;
        private System.Windows.Forms.TabPage tabSchema;
        private System.Windows.Forms.TreeView treeViewScheme;
        private System.Windows.Forms.ComboBox comboBoxScheme;
        private System.Windows.Forms.Label labelScheme;
    }
}
