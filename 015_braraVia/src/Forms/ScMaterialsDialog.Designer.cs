namespace braraVia.Forms
{
  partial class ScMaterialsDialog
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
      this.MaterialList = new braraVia.Forms.MaterialListBox();
      this.pbAdd = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // pbHelp
      // 
      this.pbHelp.Location = new System.Drawing.Point(416, 238);
      // 
      // pbCancel
      // 
      this.pbCancel.Location = new System.Drawing.Point(322, 238);
      // 
      // pbAccept
      // 
      this.pbAccept.Location = new System.Drawing.Point(228, 238);
      // 
      // MaterialList
      // 
      this.MaterialList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.MaterialList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.MaterialList.IntegralHeight = false;
      this.MaterialList.ItemHeight = 50;
      this.MaterialList.Location = new System.Drawing.Point(12, 12);
      this.MaterialList.Name = "MaterialList";
      this.MaterialList.ScrollAlwaysVisible = true;
      this.MaterialList.Size = new System.Drawing.Size(492, 220);
      this.MaterialList.TabIndex = 3;
      this.MaterialList.DoubleClick += new System.EventHandler(this.OnDblClicked);
      // 
      // pbAdd
      // 
      this.pbAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.pbAdd.Location = new System.Drawing.Point(12, 238);
      this.pbAdd.Name = "pbAdd";
      this.pbAdd.Size = new System.Drawing.Size(119, 24);
      this.pbAdd.TabIndex = 4;
      this.pbAdd.Text = "Hinzufügen";
      this.pbAdd.UseVisualStyleBackColor = true;
      this.pbAdd.Click += new System.EventHandler(this.OnAddImage);
      // 
      // ScMaterialsDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(516, 274);
      this.Controls.Add(this.pbAdd);
      this.Controls.Add(this.MaterialList);
      this.Name = "ScMaterialsDialog";
      this.Text = "Material wählen";
      this.Load += new System.EventHandler(this.OnInitialize);
      this.Controls.SetChildIndex(this.pbHelp, 0);
      this.Controls.SetChildIndex(this.pbCancel, 0);
      this.Controls.SetChildIndex(this.pbAccept, 0);
      this.Controls.SetChildIndex(this.MaterialList, 0);
      this.Controls.SetChildIndex(this.pbAdd, 0);
      this.ResumeLayout(false);

    }

    private MaterialListBox MaterialList;
    private System.Windows.Forms.Button pbAdd;
  }
}
