namespace SCDialogs
{
  partial class dlgProjektExplorer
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgProjektExplorer));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.tvProjects = new System.Windows.Forms.TreeView();
      this.mnutvProjects = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuItemProjectOpen = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectNew = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectSearch = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuItemProjectRepair = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectRepairChooseDirectory = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectRepairCreateStructure = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectArchiv = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemDeleteProject = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectsDelete = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectRename = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuItemProjectsMigrate = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectsExport = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectsExportCurrent = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectsExportAll = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectsImport = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemProjectsRead = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuItemGroupDelete = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemGroupRename = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemGroupNew = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuItemRefreshView = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemShowOwnProjects = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuItemShowActiveProjects = new System.Windows.Forms.ToolStripMenuItem();
      this.ddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuItemOpenExplorer = new System.Windows.Forms.ToolStripMenuItem();
      this.lvProjects = new System.Windows.Forms.ListView();
      this.imgListProjektExplorer = new System.Windows.Forms.ImageList(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.mnutvProjects.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.tvProjects);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.lvProjects);
      this.splitContainer1.Size = new System.Drawing.Size(771, 373);
      this.splitContainer1.SplitterDistance = 255;
      this.splitContainer1.TabIndex = 0;
      // 
      // tvProjects
      // 
      this.tvProjects.AllowDrop = true;
      this.tvProjects.ContextMenuStrip = this.mnutvProjects;
      this.tvProjects.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tvProjects.LabelEdit = true;
      this.tvProjects.Location = new System.Drawing.Point(0, 0);
      this.tvProjects.Name = "tvProjects";
      this.tvProjects.Size = new System.Drawing.Size(255, 373);
      this.tvProjects.TabIndex = 0;
      this.tvProjects.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvProjects_BeforeLabelEdit);
      this.tvProjects.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvProjects_AfterLabelEdit);
      this.tvProjects.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvProjects_ItemDrag);
      this.tvProjects.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProjects_AfterSelect);
      this.tvProjects.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvProjects_NodeMouseClick);
      this.tvProjects.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvProjects_NodeMouseDoubleClick);
      this.tvProjects.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvProjects_DragDrop);
      this.tvProjects.DragOver += new System.Windows.Forms.DragEventHandler(this.tvProjects_DragOver);
      this.tvProjects.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvProjects_KeyDown);
      // 
      // mnutvProjects
      // 
      this.mnutvProjects.ImageScalingSize = new System.Drawing.Size(24, 24);
      this.mnutvProjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuItemProjectOpen,
            this.mnuItemProjectNew,
            this.mnuItemProjectSearch,
            this.toolStripSeparator3,
            this.mnuItemProjectRepair,
            this.mnuItemProjectArchiv,
            this.toolStripMenuItemDeleteProject,
            this.mnuItemProjectsDelete,
            this.mnuItemProjectRename,
            this.toolStripSeparator1,
            this.mnuItemProjectsMigrate,
            this.mnuItemProjectsExport,
            this.mnuItemProjectsImport,
            this.mnuItemProjectsRead,
            this.toolStripSeparator5,
            this.mnuItemGroupDelete,
            this.mnuItemGroupRename,
            this.mnuItemGroupNew,
            this.toolStripSeparator2,
            this.mnuItemRefreshView,
            this.mnuItemShowOwnProjects,
            this.mnuItemShowActiveProjects,
            this.ddToolStripMenuItem,
            this.toolStripSeparator4,
            this.mnuItemOpenExplorer});
      this.mnutvProjects.Name = "mnutvProjects";
      this.mnutvProjects.Size = new System.Drawing.Size(271, 634);
      // 
      // mnuItemProjectOpen
      // 
      this.mnuItemProjectOpen.Image = global::SCDialogs.Properties.Resources.openfolder_32x32;
      this.mnuItemProjectOpen.Name = "mnuItemProjectOpen";
      this.mnuItemProjectOpen.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectOpen.Text = "Projekt öffnen...";
      this.mnuItemProjectOpen.Click += new System.EventHandler(this.mnuItemProjectOpen_Click);
      // 
      // mnuItemProjectNew
      // 
      this.mnuItemProjectNew.Image = global::SCDialogs.Properties.Resources.folder_new_16x16;
      this.mnuItemProjectNew.Name = "mnuItemProjectNew";
      this.mnuItemProjectNew.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectNew.Text = "Projekt neu...";
      this.mnuItemProjectNew.Click += new System.EventHandler(this.mnuItemProjectNew_Click);
      // 
      // mnuItemProjectSearch
      // 
      this.mnuItemProjectSearch.Image = global::SCDialogs.Properties.Resources.searchfile_32x32;
      this.mnuItemProjectSearch.Name = "mnuItemProjectSearch";
      this.mnuItemProjectSearch.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectSearch.Text = "Projekt suchen...";
      this.mnuItemProjectSearch.Click += new System.EventHandler(this.projektSuchenToolStripMenuItem_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(267, 6);
      // 
      // mnuItemProjectRepair
      // 
      this.mnuItemProjectRepair.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuItemProjectRepairChooseDirectory,
            this.mnuItemProjectRepairCreateStructure});
      this.mnuItemProjectRepair.Name = "mnuItemProjectRepair";
      this.mnuItemProjectRepair.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectRepair.Text = "Projekt reparieren";
      // 
      // mnuItemProjectRepairChooseDirectory
      // 
      this.mnuItemProjectRepairChooseDirectory.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
      this.mnuItemProjectRepairChooseDirectory.Name = "mnuItemProjectRepairChooseDirectory";
      this.mnuItemProjectRepairChooseDirectory.Size = new System.Drawing.Size(184, 22);
      this.mnuItemProjectRepairChooseDirectory.Text = "Verzeichnis wählen";
      this.mnuItemProjectRepairChooseDirectory.Click += new System.EventHandler(this.mnuItemProjectRepairChooseDirectory_Click);
      // 
      // mnuItemProjectRepairCreateStructure
      // 
      this.mnuItemProjectRepairCreateStructure.Image = global::SCDialogs.Properties.Resources.treeview_32x32;
      this.mnuItemProjectRepairCreateStructure.Name = "mnuItemProjectRepairCreateStructure";
      this.mnuItemProjectRepairCreateStructure.Size = new System.Drawing.Size(184, 22);
      this.mnuItemProjectRepairCreateStructure.Text = "Struktur neu anlegen";
      this.mnuItemProjectRepairCreateStructure.Click += new System.EventHandler(this.mnuItemProjectRepairCreateStructure_Click);
      // 
      // mnuItemProjectArchiv
      // 
      this.mnuItemProjectArchiv.Image = global::SCDialogs.Properties.Resources.archive_16x16;
      this.mnuItemProjectArchiv.Name = "mnuItemProjectArchiv";
      this.mnuItemProjectArchiv.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectArchiv.Text = "Projekt archivieren...";
      this.mnuItemProjectArchiv.Click += new System.EventHandler(this.mnuItemProjectArchiv_Click);
      // 
      // toolStripMenuItemDeleteProject
      // 
      this.toolStripMenuItemDeleteProject.Image = global::SCDialogs.Properties.Resources.delete_can_32x32;
      this.toolStripMenuItemDeleteProject.Name = "toolStripMenuItemDeleteProject";
      this.toolStripMenuItemDeleteProject.Size = new System.Drawing.Size(270, 30);
      this.toolStripMenuItemDeleteProject.Text = "Projekt löschen...";
      this.toolStripMenuItemDeleteProject.Click += new System.EventHandler(this.toolStripMenuItemDeleteProject_Click);
      // 
      // mnuItemProjectsDelete
      // 
      this.mnuItemProjectsDelete.Image = global::SCDialogs.Properties.Resources.delete_can_32x32;
      this.mnuItemProjectsDelete.Name = "mnuItemProjectsDelete";
      this.mnuItemProjectsDelete.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectsDelete.Text = "Mehrere Projekte löschen...";
      this.mnuItemProjectsDelete.Click += new System.EventHandler(this.mnuItemProjectsDelete_Click);
      // 
      // mnuItemProjectRename
      // 
      this.mnuItemProjectRename.Image = global::SCDialogs.Properties.Resources.rename_32x32;
      this.mnuItemProjectRename.Name = "mnuItemProjectRename";
      this.mnuItemProjectRename.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectRename.Text = "Projekt umbenennen";
      this.mnuItemProjectRename.Click += new System.EventHandler(this.mnuItemProjectRename_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(267, 6);
      // 
      // mnuItemProjectsMigrate
      // 
      this.mnuItemProjectsMigrate.Image = global::SCDialogs.Properties.Resources.migrate_32x32;
      this.mnuItemProjectsMigrate.Name = "mnuItemProjectsMigrate";
      this.mnuItemProjectsMigrate.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectsMigrate.Text = "Projekte migrieren...";
      this.mnuItemProjectsMigrate.Click += new System.EventHandler(this.mnuItemProjectsMigrate_Click);
      // 
      // mnuItemProjectsExport
      // 
      this.mnuItemProjectsExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuItemProjectsExportCurrent,
            this.mnuItemProjectsExportAll});
      this.mnuItemProjectsExport.Name = "mnuItemProjectsExport";
      this.mnuItemProjectsExport.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectsExport.Text = "Projekte exportieren";
      // 
      // mnuItemProjectsExportCurrent
      // 
      this.mnuItemProjectsExportCurrent.Image = global::SCDialogs.Properties.Resources.export_32x32;
      this.mnuItemProjectsExportCurrent.Name = "mnuItemProjectsExportCurrent";
      this.mnuItemProjectsExportCurrent.Size = new System.Drawing.Size(162, 22);
      this.mnuItemProjectsExportCurrent.Text = "Aktuelles Projekt";
      this.mnuItemProjectsExportCurrent.Click += new System.EventHandler(this.mnuItemProjectsExportCurrent_Click);
      // 
      // mnuItemProjectsExportAll
      // 
      this.mnuItemProjectsExportAll.Image = global::SCDialogs.Properties.Resources.export_all_32x32;
      this.mnuItemProjectsExportAll.Name = "mnuItemProjectsExportAll";
      this.mnuItemProjectsExportAll.Size = new System.Drawing.Size(162, 22);
      this.mnuItemProjectsExportAll.Text = "Alle Projekte";
      this.mnuItemProjectsExportAll.Click += new System.EventHandler(this.mnuItemProjectsExportAll_Click);
      // 
      // mnuItemProjectsImport
      // 
      this.mnuItemProjectsImport.Image = global::SCDialogs.Properties.Resources.import_32x32;
      this.mnuItemProjectsImport.Name = "mnuItemProjectsImport";
      this.mnuItemProjectsImport.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectsImport.Text = "Projekte importieren...";
      this.mnuItemProjectsImport.Click += new System.EventHandler(this.mnuItemProjectsImport_Click);
      // 
      // mnuItemProjectsRead
      // 
      this.mnuItemProjectsRead.Image = global::SCDialogs.Properties.Resources.import_folder_32x32;
      this.mnuItemProjectsRead.Name = "mnuItemProjectsRead";
      this.mnuItemProjectsRead.Size = new System.Drawing.Size(270, 30);
      this.mnuItemProjectsRead.Text = "Projekte einlesen...";
      this.mnuItemProjectsRead.Click += new System.EventHandler(this.mnuItemProjectsRead_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Size = new System.Drawing.Size(267, 6);
      // 
      // mnuItemGroupDelete
      // 
      this.mnuItemGroupDelete.Image = global::SCDialogs.Properties.Resources.delete_can_32x32;
      this.mnuItemGroupDelete.Name = "mnuItemGroupDelete";
      this.mnuItemGroupDelete.Size = new System.Drawing.Size(270, 30);
      this.mnuItemGroupDelete.Text = "Gruppe löschen";
      this.mnuItemGroupDelete.Click += new System.EventHandler(this.mnuItemGroupDelete_Click);
      // 
      // mnuItemGroupRename
      // 
      this.mnuItemGroupRename.Image = global::SCDialogs.Properties.Resources.rename_32x32;
      this.mnuItemGroupRename.Name = "mnuItemGroupRename";
      this.mnuItemGroupRename.Size = new System.Drawing.Size(270, 30);
      this.mnuItemGroupRename.Text = "Gruppe umbenennen";
      this.mnuItemGroupRename.Click += new System.EventHandler(this.mnuItemGroupRename_Click);
      // 
      // mnuItemGroupNew
      // 
      this.mnuItemGroupNew.Image = global::SCDialogs.Properties.Resources.folder_new_32x32;
      this.mnuItemGroupNew.Name = "mnuItemGroupNew";
      this.mnuItemGroupNew.Size = new System.Drawing.Size(270, 30);
      this.mnuItemGroupNew.Text = "Gruppe neu...";
      this.mnuItemGroupNew.Click += new System.EventHandler(this.mnuItemGroupNew_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(267, 6);
      // 
      // mnuItemRefreshView
      // 
      this.mnuItemRefreshView.Image = global::SCDialogs.Properties.Resources.refresh_32x32;
      this.mnuItemRefreshView.Name = "mnuItemRefreshView";
      this.mnuItemRefreshView.Size = new System.Drawing.Size(270, 30);
      this.mnuItemRefreshView.Text = "Anzeige aktualisieren";
      this.mnuItemRefreshView.Click += new System.EventHandler(this.anzeigeAktualisierenToolStripMenuItem_Click);
      // 
      // mnuItemShowOwnProjects
      // 
      this.mnuItemShowOwnProjects.Name = "mnuItemShowOwnProjects";
      this.mnuItemShowOwnProjects.Size = new System.Drawing.Size(270, 30);
      this.mnuItemShowOwnProjects.Text = "nur eigene Projekte anzeigen";
      this.mnuItemShowOwnProjects.Click += new System.EventHandler(this.mnuItemShowOwnProjects_Click);
      // 
      // mnuItemShowActiveProjects
      // 
      this.mnuItemShowActiveProjects.Name = "mnuItemShowActiveProjects";
      this.mnuItemShowActiveProjects.Size = new System.Drawing.Size(270, 30);
      this.mnuItemShowActiveProjects.Text = "nur aktive Projekte anzeigen";
      this.mnuItemShowActiveProjects.Click += new System.EventHandler(this.mnuItemShowActiveProjects_Click);
      // 
      // ddToolStripMenuItem
      // 
      this.ddToolStripMenuItem.Image = global::SCDialogs.Properties.Resources.filel_xp;
      this.ddToolStripMenuItem.Name = "ddToolStripMenuItem";
      this.ddToolStripMenuItem.Size = new System.Drawing.Size(270, 30);
      this.ddToolStripMenuItem.Text = "Benutzerfilter...";
      this.ddToolStripMenuItem.ToolTipText = "Nur Projekte ausgewählter Benutzer anzeigen";
      this.ddToolStripMenuItem.Click += new System.EventHandler(this.ddToolStripMenuItem_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(267, 6);
      // 
      // mnuItemOpenExplorer
      // 
      this.mnuItemOpenExplorer.Image = global::SCDialogs.Properties.Resources.explorer_32x32;
      this.mnuItemOpenExplorer.Name = "mnuItemOpenExplorer";
      this.mnuItemOpenExplorer.Size = new System.Drawing.Size(270, 30);
      this.mnuItemOpenExplorer.Text = "Ordner in Windows-Explorer öffnen";
      this.mnuItemOpenExplorer.Click += new System.EventHandler(this.OpenExplorer_Click);
      // 
      // lvProjects
      // 
      this.lvProjects.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lvProjects.FullRowSelect = true;
      this.lvProjects.GridLines = true;
      this.lvProjects.HideSelection = false;
      this.lvProjects.Location = new System.Drawing.Point(0, 0);
      this.lvProjects.Name = "lvProjects";
      this.lvProjects.Size = new System.Drawing.Size(512, 373);
      this.lvProjects.TabIndex = 0;
      this.lvProjects.UseCompatibleStateImageBehavior = false;
      this.lvProjects.View = System.Windows.Forms.View.Details;
      this.lvProjects.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvProjects_ColumnClick);
      this.lvProjects.DoubleClick += new System.EventHandler(this.lvProjects_DoubleClick);
      // 
      // imgListProjektExplorer
      // 
      this.imgListProjektExplorer.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imgListProjektExplorer.ImageSize = new System.Drawing.Size(16, 16);
      this.imgListProjektExplorer.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // dlgProjektExplorer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(771, 373);
      this.Controls.Add(this.splitContainer1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "dlgProjektExplorer";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Projektexplorer";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgProjektExplorer_FormClosing);
      this.Load += new System.EventHandler(this.dlgProjektExplorer_Load);
      this.Resize += new System.EventHandler(this.dlgProjektExplorer_ResizeEnd);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.mnutvProjects.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.TreeView tvProjects;
    private System.Windows.Forms.ListView lvProjects;
    private System.Windows.Forms.ImageList imgListProjektExplorer;
    private System.Windows.Forms.ContextMenuStrip mnutvProjects;
    private System.Windows.Forms.ToolStripMenuItem mnuItemOpenExplorer;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectOpen;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectNew;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectSearch;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectsExport;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectsImport;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectsRead;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectRename;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectsDelete;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectRepair;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripMenuItem mnuItemRefreshView;
    private System.Windows.Forms.ToolStripMenuItem mnuItemShowOwnProjects;
    private System.Windows.Forms.ToolStripMenuItem mnuItemShowActiveProjects;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripMenuItem mnuItemGroupNew;
    private System.Windows.Forms.ToolStripMenuItem mnuItemGroupRename;
    private System.Windows.Forms.ToolStripMenuItem mnuItemGroupDelete;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectsExportCurrent;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectsExportAll;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectsMigrate;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectRepairChooseDirectory;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectRepairCreateStructure;
    private System.Windows.Forms.ToolStripMenuItem ddToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeleteProject;
    private System.Windows.Forms.ToolStripMenuItem mnuItemProjectArchiv;
  }
}
