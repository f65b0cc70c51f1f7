namespace Userlist
{
  partial class Form1
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
      this.pbRefresh = new System.Windows.Forms.Button();
      this.treeView1 = new System.Windows.Forms.TreeView();
      this.pbClose = new System.Windows.Forms.Button();
      this.imgTV = new System.Windows.Forms.ImageList(this.components);
      this.SuspendLayout();
      // 
      // pbRefresh
      // 
      this.pbRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.pbRefresh.Location = new System.Drawing.Point(12, 286);
      this.pbRefresh.Name = "pbRefresh";
      this.pbRefresh.Size = new System.Drawing.Size(75, 23);
      this.pbRefresh.TabIndex = 0;
      this.pbRefresh.Text = "Aktualisieren";
      this.pbRefresh.UseVisualStyleBackColor = true;
      this.pbRefresh.Click += new System.EventHandler(this.pbRefresh_Click);
      // 
      // treeView1
      // 
      this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.treeView1.ImageIndex = 0;
      this.treeView1.ImageList = this.imgTV;
      this.treeView1.Location = new System.Drawing.Point(12, 12);
      this.treeView1.Name = "treeView1";
      this.treeView1.SelectedImageIndex = 0;
      this.treeView1.Size = new System.Drawing.Size(385, 265);
      this.treeView1.TabIndex = 1;
      // 
      // pbClose
      // 
      this.pbClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.pbClose.Location = new System.Drawing.Point(322, 285);
      this.pbClose.Name = "pbClose";
      this.pbClose.Size = new System.Drawing.Size(75, 23);
      this.pbClose.TabIndex = 2;
      this.pbClose.Text = "Beenden";
      this.pbClose.UseVisualStyleBackColor = true;
      this.pbClose.Click += new System.EventHandler(this.pbClose_Click);
      // 
      // imgTV
      // 
      this.imgTV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTV.ImageStream")));
      this.imgTV.TransparentColor = System.Drawing.Color.Transparent;
      this.imgTV.Images.SetKeyName(0, "SC_LIC.ICO");
      this.imgTV.Images.SetKeyName(1, "PU_LI_FL.ICO");
      this.imgTV.Images.SetKeyName(2, "scrOVFlaeche.BMP");
      this.imgTV.Images.SetKeyName(3, "haus.ico");
      this.imgTV.Images.SetKeyName(4, "baum.ico");
      this.imgTV.Images.SetKeyName(5, "DB.ICO");
      this.imgTV.Images.SetKeyName(6, "xplanung.ico");
      this.imgTV.Images.SetKeyName(7, "USERS.ICO");
      // 
      // Form1
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(409, 318);
      this.Controls.Add(this.pbClose);
      this.Controls.Add(this.treeView1);
      this.Controls.Add(this.pbRefresh);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "Form1";
      this.Text = "Benutzerliste";
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Button pbRefresh;
    private System.Windows.Forms.TreeView treeView1;
    private System.Windows.Forms.Button pbClose;
    private System.Windows.Forms.ImageList imgTV;


  }
}
