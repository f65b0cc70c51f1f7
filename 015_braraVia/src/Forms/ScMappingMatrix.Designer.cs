namespace braraVia.Forms
{
    partial class ScMappingMatrix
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
            this.grpMaterial = new System.Windows.Forms.GroupBox();
            this.txtMaterial = new System.Windows.Forms.Label();
            this.edtMaterial = new System.Windows.Forms.TextBox();
            this.grdMatMatrix = new System.Windows.Forms.DataGridView();
            this.colMat1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMat2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMat3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMat4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pbMatApply = new System.Windows.Forms.Button();
            this.txtMatProj = new System.Windows.Forms.Label();
            this.txtMatMatrix = new System.Windows.Forms.Label();
            this.cbbMatProj = new System.Windows.Forms.ComboBox();
            this.grpObject = new System.Windows.Forms.GroupBox();
            this.pbCopy = new System.Windows.Forms.Button();
            this.grdObjMatrix = new System.Windows.Forms.DataGridView();
            this.colObj1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObj2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObj3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObj4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pbObjApply = new System.Windows.Forms.Button();
            this.pbFit = new System.Windows.Forms.Button();
            this.pbSelect = new System.Windows.Forms.Button();
            this.pbCoords = new System.Windows.Forms.Button();
            this.txtObjProj = new System.Windows.Forms.Label();
            this.txtObjMatrix = new System.Windows.Forms.Label();
            this.cbbObjProj = new System.Windows.Forms.ComboBox();
            this.pbFitSelection = new System.Windows.Forms.Button();
            this.grpMaterial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMatMatrix)).BeginInit();
            this.grpObject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdObjMatrix)).BeginInit();
            this.SuspendLayout();
            // 
            // pbHelp
            // 
            this.pbHelp.Location = new System.Drawing.Point(340, 434);
            // 
            // pbCancel
            // 
            this.pbCancel.Location = new System.Drawing.Point(246, 434);
            this.pbCancel.Text = "Schließen";
            this.pbCancel.Click += new System.EventHandler(this.OnClose);
            // 
            // pbAccept
            // 
            this.pbAccept.DialogResult = System.Windows.Forms.DialogResult.None;
            this.pbAccept.Location = new System.Drawing.Point(152, 434);
            this.pbAccept.Text = "Anwenden";
            this.pbAccept.Visible = false;
            // 
            // grpMaterial
            // 
            this.grpMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMaterial.Controls.Add(this.txtMaterial);
            this.grpMaterial.Controls.Add(this.edtMaterial);
            this.grpMaterial.Controls.Add(this.grdMatMatrix);
            this.grpMaterial.Controls.Add(this.pbMatApply);
            this.grpMaterial.Controls.Add(this.txtMatProj);
            this.grpMaterial.Controls.Add(this.txtMatMatrix);
            this.grpMaterial.Controls.Add(this.cbbMatProj);
            this.grpMaterial.Location = new System.Drawing.Point(12, 241);
            this.grpMaterial.Name = "grpMaterial";
            this.grpMaterial.Size = new System.Drawing.Size(416, 187);
            this.grpMaterial.TabIndex = 3;
            this.grpMaterial.TabStop = false;
            this.grpMaterial.Text = "Material";
            // 
            // txtMaterial
            // 
            this.txtMaterial.AutoSize = true;
            this.txtMaterial.Location = new System.Drawing.Point(6, 24);
            this.txtMaterial.Name = "txtMaterial";
            this.txtMaterial.Size = new System.Drawing.Size(52, 13);
            this.txtMaterial.TabIndex = 4;
            this.txtMaterial.Text = "Material:";
            // 
            // edtMaterial
            // 
            this.edtMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtMaterial.Location = new System.Drawing.Point(105, 21);
            this.edtMaterial.Name = "edtMaterial";
            this.edtMaterial.ReadOnly = true;
            this.edtMaterial.Size = new System.Drawing.Size(305, 22);
            this.edtMaterial.TabIndex = 5;
            // 
            // grdMatMatrix
            // 
            this.grdMatMatrix.AllowUserToAddRows = false;
            this.grdMatMatrix.AllowUserToDeleteRows = false;
            this.grdMatMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdMatMatrix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdMatMatrix.ColumnHeadersVisible = false;
            this.grdMatMatrix.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colMat1,
            this.colMat2,
            this.colMat3,
            this.colMat4});
            this.grdMatMatrix.Location = new System.Drawing.Point(105, 76);
            this.grdMatMatrix.Name = "grdMatMatrix";
            this.grdMatMatrix.RowHeadersVisible = false;
            this.grdMatMatrix.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdMatMatrix.Size = new System.Drawing.Size(305, 103);
            this.grdMatMatrix.TabIndex = 3;
            this.grdMatMatrix.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
            // 
            // colMat1
            // 
            this.colMat1.HeaderText = "U";
            this.colMat1.Name = "colMat1";
            this.colMat1.Width = 75;
            // 
            // colMat2
            // 
            this.colMat2.HeaderText = "V";
            this.colMat2.Name = "colMat2";
            this.colMat2.Width = 75;
            // 
            // colMat3
            // 
            this.colMat3.HeaderText = "X";
            this.colMat3.Name = "colMat3";
            this.colMat3.Width = 75;
            // 
            // colMat4
            // 
            this.colMat4.HeaderText = "Y";
            this.colMat4.Name = "colMat4";
            this.colMat4.Width = 75;
            // 
            // pbMatApply
            // 
            this.pbMatApply.Location = new System.Drawing.Point(9, 155);
            this.pbMatApply.Name = "pbMatApply";
            this.pbMatApply.Size = new System.Drawing.Size(90, 24);
            this.pbMatApply.TabIndex = 10;
            this.pbMatApply.Text = "Anwenden";
            this.pbMatApply.UseVisualStyleBackColor = true;
            this.pbMatApply.Click += new System.EventHandler(this.OnApplyMaterial);
            // 
            // txtMatProj
            // 
            this.txtMatProj.AutoSize = true;
            this.txtMatProj.Location = new System.Drawing.Point(6, 52);
            this.txtMatProj.Name = "txtMatProj";
            this.txtMatProj.Size = new System.Drawing.Size(63, 13);
            this.txtMatProj.TabIndex = 0;
            this.txtMatProj.Text = "Projektion:";
            // 
            // txtMatMatrix
            // 
            this.txtMatMatrix.AutoSize = true;
            this.txtMatMatrix.Location = new System.Drawing.Point(6, 76);
            this.txtMatMatrix.Name = "txtMatMatrix";
            this.txtMatMatrix.Size = new System.Drawing.Size(42, 13);
            this.txtMatMatrix.TabIndex = 2;
            this.txtMatMatrix.Text = "Matrix:";
            // 
            // cbbMatProj
            // 
            this.cbbMatProj.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbbMatProj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbMatProj.FormattingEnabled = true;
            this.cbbMatProj.Location = new System.Drawing.Point(105, 49);
            this.cbbMatProj.Name = "cbbMatProj";
            this.cbbMatProj.Size = new System.Drawing.Size(305, 21);
            this.cbbMatProj.TabIndex = 1;
            this.cbbMatProj.SelectedValueChanged += new System.EventHandler(this.OnMatProjChanged);
            // 
            // grpObject
            // 
            this.grpObject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpObject.Controls.Add(this.pbFitSelection);
            this.grpObject.Controls.Add(this.pbCopy);
            this.grpObject.Controls.Add(this.grdObjMatrix);
            this.grpObject.Controls.Add(this.pbObjApply);
            this.grpObject.Controls.Add(this.pbFit);
            this.grpObject.Controls.Add(this.pbSelect);
            this.grpObject.Controls.Add(this.pbCoords);
            this.grpObject.Controls.Add(this.txtObjProj);
            this.grpObject.Controls.Add(this.txtObjMatrix);
            this.grpObject.Controls.Add(this.cbbObjProj);
            this.grpObject.Location = new System.Drawing.Point(12, 12);
            this.grpObject.Name = "grpObject";
            this.grpObject.Size = new System.Drawing.Size(416, 220);
            this.grpObject.TabIndex = 4;
            this.grpObject.TabStop = false;
            this.grpObject.Text = "Objekt";
            // 
            // pbCopy
            // 
            this.pbCopy.Location = new System.Drawing.Point(262, 52);
            this.pbCopy.Name = "pbCopy";
            this.pbCopy.Size = new System.Drawing.Size(148, 24);
            this.pbCopy.TabIndex = 8;
            this.pbCopy.Text = "Auf Auswahl übertragen";
            this.pbCopy.UseVisualStyleBackColor = true;
            this.pbCopy.Click += new System.EventHandler(this.OnCopy);
            // 
            // grdObjMatrix
            // 
            this.grdObjMatrix.AllowUserToAddRows = false;
            this.grdObjMatrix.AllowUserToDeleteRows = false;
            this.grdObjMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdObjMatrix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdObjMatrix.ColumnHeadersVisible = false;
            this.grdObjMatrix.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colObj1,
            this.colObj2,
            this.colObj3,
            this.colObj4});
            this.grdObjMatrix.Location = new System.Drawing.Point(105, 109);
            this.grdObjMatrix.Name = "grdObjMatrix";
            this.grdObjMatrix.RowHeadersVisible = false;
            this.grdObjMatrix.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdObjMatrix.Size = new System.Drawing.Size(305, 103);
            this.grdObjMatrix.TabIndex = 6;
            this.grdObjMatrix.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
            // 
            // colObj1
            // 
            this.colObj1.HeaderText = "U";
            this.colObj1.Name = "colObj1";
            this.colObj1.Width = 75;
            // 
            // colObj2
            // 
            this.colObj2.HeaderText = "V";
            this.colObj2.Name = "colObj2";
            this.colObj2.Width = 75;
            // 
            // colObj3
            // 
            this.colObj3.HeaderText = "X";
            this.colObj3.Name = "colObj3";
            this.colObj3.Width = 75;
            // 
            // colObj4
            // 
            this.colObj4.HeaderText = "Y";
            this.colObj4.Name = "colObj4";
            this.colObj4.Width = 75;
            // 
            // pbObjApply
            // 
            this.pbObjApply.Location = new System.Drawing.Point(9, 188);
            this.pbObjApply.Name = "pbObjApply";
            this.pbObjApply.Size = new System.Drawing.Size(90, 24);
            this.pbObjApply.TabIndex = 9;
            this.pbObjApply.Text = "Anwenden";
            this.pbObjApply.UseVisualStyleBackColor = true;
            this.pbObjApply.Click += new System.EventHandler(this.OnApplyObject);
            // 
            // pbFit
            // 
            this.pbFit.Location = new System.Drawing.Point(105, 22);
            this.pbFit.Name = "pbFit";
            this.pbFit.Size = new System.Drawing.Size(148, 24);
            this.pbFit.TabIndex = 7;
            this.pbFit.Text = "Auf Objekt einpassen";
            this.pbFit.UseVisualStyleBackColor = true;
            this.pbFit.Click += new System.EventHandler(this.OnFit);
            // 
            // pbSelect
            // 
            this.pbSelect.Location = new System.Drawing.Point(9, 21);
            this.pbSelect.Name = "pbSelect";
            this.pbSelect.Size = new System.Drawing.Size(90, 24);
            this.pbSelect.TabIndex = 5;
            this.pbSelect.Text = "wählen";
            this.pbSelect.UseVisualStyleBackColor = true;
            this.pbSelect.Click += new System.EventHandler(this.OnSelectObject);
            // 
            // pbCoords
            // 
            this.pbCoords.Location = new System.Drawing.Point(262, 22);
            this.pbCoords.Name = "pbCoords";
            this.pbCoords.Size = new System.Drawing.Size(148, 24);
            this.pbCoords.TabIndex = 8;
            this.pbCoords.Text = "Koordinaten wählen";
            this.pbCoords.UseVisualStyleBackColor = true;
            this.pbCoords.Click += new System.EventHandler(this.OnSelectCoords);
            // 
            // txtObjProj
            // 
            this.txtObjProj.AutoSize = true;
            this.txtObjProj.Location = new System.Drawing.Point(6, 85);
            this.txtObjProj.Name = "txtObjProj";
            this.txtObjProj.Size = new System.Drawing.Size(63, 13);
            this.txtObjProj.TabIndex = 0;
            this.txtObjProj.Text = "Projektion:";
            // 
            // txtObjMatrix
            // 
            this.txtObjMatrix.AutoSize = true;
            this.txtObjMatrix.Location = new System.Drawing.Point(6, 109);
            this.txtObjMatrix.Name = "txtObjMatrix";
            this.txtObjMatrix.Size = new System.Drawing.Size(42, 13);
            this.txtObjMatrix.TabIndex = 2;
            this.txtObjMatrix.Text = "Matrix:";
            // 
            // cbbObjProj
            // 
            this.cbbObjProj.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbbObjProj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbObjProj.FormattingEnabled = true;
            this.cbbObjProj.Location = new System.Drawing.Point(105, 82);
            this.cbbObjProj.Name = "cbbObjProj";
            this.cbbObjProj.Size = new System.Drawing.Size(305, 21);
            this.cbbObjProj.TabIndex = 1;
            this.cbbObjProj.SelectedValueChanged += new System.EventHandler(this.OnObjProjChanged);
            // 
            // pbFitSelection
            // 
            this.pbFitSelection.Location = new System.Drawing.Point(105, 52);
            this.pbFitSelection.Name = "pbFitSelection";
            this.pbFitSelection.Size = new System.Drawing.Size(148, 24);
            this.pbFitSelection.TabIndex = 10;
            this.pbFitSelection.Text = "Auf Objekte einpassen";
            this.pbFitSelection.UseVisualStyleBackColor = true;
            this.pbFitSelection.Click += new System.EventHandler(this.OnFitSelection);
            // 
            // ScMappingMatrix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 470);
            this.Controls.Add(this.grpObject);
            this.Controls.Add(this.grpMaterial);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ScMappingMatrix";
            this.Text = "Mapping-Koordinaten";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyPressed);
            this.Controls.SetChildIndex(this.pbHelp, 0);
            this.Controls.SetChildIndex(this.pbCancel, 0);
            this.Controls.SetChildIndex(this.pbAccept, 0);
            this.Controls.SetChildIndex(this.grpMaterial, 0);
            this.Controls.SetChildIndex(this.grpObject, 0);
            this.grpMaterial.ResumeLayout(false);
            this.grpMaterial.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMatMatrix)).EndInit();
            this.grpObject.ResumeLayout(false);
            this.grpObject.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdObjMatrix)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpMaterial;
        private System.Windows.Forms.Label txtMatProj;
        private System.Windows.Forms.Label txtMatMatrix;
        private System.Windows.Forms.ComboBox cbbMatProj;
        private System.Windows.Forms.GroupBox grpObject;
        private System.Windows.Forms.Label txtObjMatrix;
        private System.Windows.Forms.ComboBox cbbObjProj;
        private System.Windows.Forms.Label txtObjProj;
        private System.Windows.Forms.Button pbSelect;
        private System.Windows.Forms.DataGridView grdMatMatrix;
        private System.Windows.Forms.DataGridView grdObjMatrix;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMat1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMat2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMat3;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMat4;
        private System.Windows.Forms.DataGridViewTextBoxColumn colObj1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colObj2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colObj3;
        private System.Windows.Forms.DataGridViewTextBoxColumn colObj4;
        private System.Windows.Forms.Button pbFit;
        private System.Windows.Forms.Label txtMaterial;
        private System.Windows.Forms.TextBox edtMaterial;
        private System.Windows.Forms.Button pbCoords;
        private System.Windows.Forms.Button pbMatApply;
        private System.Windows.Forms.Button pbObjApply;
        private System.Windows.Forms.Button pbCopy;
        private System.Windows.Forms.Button pbFitSelection;
    }
}
