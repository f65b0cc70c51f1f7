using System.Windows.Forms;
namespace braraVia.Forms
{
    partial class StatisticDetails
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.txtInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.pgProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.mnuSBFilter = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnuSBNone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSBData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSBProfile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSBLayout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSBTopol = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSBOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSBObject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSB2Points = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSBSmallArea = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSBSmallLength = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSBDoubled = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSBInvalidPolygon = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilterNone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewFilterData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilterProfile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilterLayout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilterOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilterObject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilter2Points = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilterSmallArea = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilterSmallLength = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilterDoubled = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilterInvalidPolygon = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBar = new System.Windows.Forms.MenuStrip();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditRegen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditIslands = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditValid = new System.Windows.Forms.ToolStripMenuItem();
            this.linEdit2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditAuto = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditSonder = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditIsl = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditVal = new System.Windows.Forms.ToolStripMenuItem();
            this.linEdit3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditSel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewCol = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewBack = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewError = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewNoError = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFilterTopol = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMod = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuModLayer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuModVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.linMod1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuModClean = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuModClose = new System.Windows.Forms.ToolStripMenuItem();
            this.linMod2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuModDel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataCode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataProf = new System.Windows.Forms.ToolStripMenuItem();
            this.linData1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDataText = new System.Windows.Forms.ToolStripMenuItem();
            this.linData2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDataUeberl0 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataUeberl1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataUeberl2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataUeberl3 = new System.Windows.Forms.ToolStripMenuItem();
            this.linData3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDataDel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuText = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOCalc = new System.Windows.Forms.ToolStripMenuItem();
            this.pbHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.pbRebuild = new System.Windows.Forms.ToolStripMenuItem();
            this.edtSearch = new System.Windows.Forms.ToolStripTextBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeStructure = new System.Windows.Forms.TreeView();
            this.mnuTreeContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuTreeCode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTreeProf = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuTreeDel = new System.Windows.Forms.ToolStripMenuItem();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.lstObjectList = new System.Windows.Forms.ListView();
            this.mnuListContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuListSelAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListSelObj = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListError = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuListEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListLayer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuListPlClean = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListPlClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuListDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListCode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListProf = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuListTypus = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuListOvl0 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListOvl1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListOvl2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListOvl3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuListDataDel = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBar.SuspendLayout();
            this.mnuBar.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.mnuTreeContext.SuspendLayout();
            this.mnuListContext.SuspendLayout();
            this.SuspendLayout();
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.txtInfo,
            this.pgProgress,
            this.mnuSBFilter});
            this.statusBar.Location = new System.Drawing.Point(0, 268);
            this.statusBar.Name = "statusBar";
            this.statusBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.statusBar.Size = new System.Drawing.Size(461, 22);
            this.statusBar.TabIndex = 0;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(0, 17);
            this.pgProgress.Name = "pgProgress";
            this.pgProgress.Size = new System.Drawing.Size(100, 16);
            this.pgProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.mnuSBFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuSBFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSBNone,
            this.toolStripSeparator11,
            this.mnuSBData,
            this.mnuSBProfile,
            this.mnuSBLayout,
            this.mnuSBTopol,
            this.mnuSBOpen,
            this.mnuSBObject,
            this.mnuSB2Points,
            this.mnuSBSmallArea,
            this.mnuSBSmallLength,
            this.mnuSBDoubled,
            this.mnuSBInvalidPolygon});
            this.mnuSBFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuSBFilter.Name = "mnuSBFilter";
            this.mnuSBFilter.Size = new System.Drawing.Size(46, 20);
            this.mnuSBFilter.Text = "Filter";
            this.mnuSBFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mnuSBFilter.DropDownOpening += new System.EventHandler(this.mnuSBFilter_DropDownOpening);
            this.mnuSBNone.Name = "mnuSBNone";
            this.mnuSBNone.Size = new System.Drawing.Size(368, 22);
            this.mnuSBNone.Text = "&Alle anzeigen";
            this.mnuSBNone.Click += new System.EventHandler(this.mnuViewFilterNone_Click);
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(365, 6);
            this.mnuSBData.Name = "mnuSBData";
            this.mnuSBData.Size = new System.Drawing.Size(368, 22);
            this.mnuSBData.Text = "Objekte mit ungültigen Sachdatenzuweisungen";
            this.mnuSBData.Click += new System.EventHandler(this.mnuViewFilterData_Click);
            this.mnuSBProfile.Name = "mnuSBProfile";
            this.mnuSBProfile.Size = new System.Drawing.Size(368, 22);
            this.mnuSBProfile.Text = "Objekte ohne Profilinformationen";
            this.mnuSBProfile.Click += new System.EventHandler(this.mnuViewFilterProfile_Click);
            this.mnuSBLayout.Name = "mnuSBLayout";
            this.mnuSBLayout.Size = new System.Drawing.Size(368, 22);
            this.mnuSBLayout.Text = "Objekte mit SelraTix-Informationen in Layouts";
            this.mnuSBLayout.Click += new System.EventHandler(this.mnuViewFilterLayout_Click);
            this.mnuSBTopol.Name = "mnuSBTopol";
            this.mnuSBTopol.Size = new System.Drawing.Size(368, 22);
            this.mnuSBTopol.Text = "Objekte mit nicht zulässiger Topologie";
            this.mnuSBTopol.Click += new System.EventHandler(this.mnuViewFilterTopol_Click);
            this.mnuSBOpen.Name = "mnuSBOpen";
            this.mnuSBOpen.Size = new System.Drawing.Size(368, 22);
            this.mnuSBOpen.Text = "Flächenobjekte mit nicht geschlossener Umgrenzung";
            this.mnuSBOpen.Click += new System.EventHandler(this.mnuViewFilterOpen_Click);
            this.mnuSBObject.Name = "mnuSBObject";
            this.mnuSBObject.Size = new System.Drawing.Size(368, 22);
            this.mnuSBObject.Text = "Objekte mit nicht zulässigen Objektarten";
            this.mnuSBObject.Click += new System.EventHandler(this.mnuViewFilterObject_Click);
            this.mnuSB2Points.Name = "mnuSB2Points";
            this.mnuSB2Points.Size = new System.Drawing.Size(368, 22);
            this.mnuSB2Points.Text = "Flächenobjekte mit 2 Stützpunkten";
            this.mnuSB2Points.Click += new System.EventHandler(this.mnuViewFilter2Points_Click);
            this.mnuSBSmallArea.Name = "mnuSBSmallArea";
            this.mnuSBSmallArea.Size = new System.Drawing.Size(368, 22);
            this.mnuSBSmallArea.Text = "Flächenobjekte mit einem Flächeninhalt kleiner als 1 m²";
            this.mnuSBSmallArea.Click += new System.EventHandler(this.mnuViewFilterSmallArea_Click);
            this.mnuSBSmallLength.Name = "mnuSBSmallLength";
            this.mnuSBSmallLength.Size = new System.Drawing.Size(368, 22);
            this.mnuSBSmallLength.Text = "Polylinien mit einer Gesamtlänge weniger als 1 Meter";
            this.mnuSBSmallLength.Click += new System.EventHandler(this.mnuViewFilterSmallLength_Click);
            this.mnuSBDoubled.Name = "mnuSBDoubled";
            this.mnuSBDoubled.Size = new System.Drawing.Size(368, 22);
            this.mnuSBDoubled.Text = "Identische Flächenobjekte ohne Überlagerungskennung";
            this.mnuSBDoubled.Click += new System.EventHandler(this.mnuViewFilterDoubled_Click);
            this.mnuSBInvalidPolygon.Name = "mnuSBInvalidPolygon";
            this.mnuSBInvalidPolygon.Size = new System.Drawing.Size(368, 22);
            this.mnuSBInvalidPolygon.Text = "Flächenobjekte mit fehlerhafter Geometrie";
            this.mnuSBInvalidPolygon.Click += new System.EventHandler(this.mnuViewFilterInvalidPolygon_Click);
            this.mnuViewFilterNone.Name = "mnuViewFilterNone";
            this.mnuViewFilterNone.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterNone.Text = "&Alle anzeigen";
            this.mnuViewFilterNone.Click += new System.EventHandler(this.mnuViewFilterNone_Click);
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(365, 6);
            this.mnuViewFilterData.Name = "mnuViewFilterData";
            this.mnuViewFilterData.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterData.Text = "Objekte mit ungültigen Sachdatenzuweisungen";
            this.mnuViewFilterData.Click += new System.EventHandler(this.mnuViewFilterData_Click);
            this.mnuViewFilterProfile.Name = "mnuViewFilterProfile";
            this.mnuViewFilterProfile.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterProfile.Text = "Objekte ohne Profilinformationen";
            this.mnuViewFilterProfile.Click += new System.EventHandler(this.mnuViewFilterProfile_Click);
            this.mnuViewFilterLayout.Name = "mnuViewFilterLayout";
            this.mnuViewFilterLayout.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterLayout.Text = "Objekte mit SelraTix-Informationen in Layouts";
            this.mnuViewFilterLayout.Click += new System.EventHandler(this.mnuViewFilterLayout_Click);
            this.mnuViewFilterOpen.Name = "mnuViewFilterOpen";
            this.mnuViewFilterOpen.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterOpen.Text = "Flächenobjekte mit nicht geschlossener Umgrenzung";
            this.mnuViewFilterOpen.Click += new System.EventHandler(this.mnuViewFilterOpen_Click);
            this.mnuViewFilterObject.Name = "mnuViewFilterObject";
            this.mnuViewFilterObject.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterObject.Text = "Objekte mit nicht zulässigen Objektarten";
            this.mnuViewFilterObject.Click += new System.EventHandler(this.mnuViewFilterObject_Click);
            this.mnuViewFilter2Points.Name = "mnuViewFilter2Points";
            this.mnuViewFilter2Points.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilter2Points.Text = "Flächenobjekte mit 2 Stützpunkten";
            this.mnuViewFilter2Points.Click += new System.EventHandler(this.mnuViewFilter2Points_Click);
            this.mnuViewFilterSmallArea.Name = "mnuViewFilterSmallArea";
            this.mnuViewFilterSmallArea.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterSmallArea.Text = "Flächenobjekte mit einem Flächeninhalt kleiner als 1 m²";
            this.mnuViewFilterSmallArea.Click += new System.EventHandler(this.mnuViewFilterSmallArea_Click);
            this.mnuViewFilterSmallLength.Name = "mnuViewFilterSmallLength";
            this.mnuViewFilterSmallLength.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterSmallLength.Text = "Polylinien mit einer Gesamtlänge weniger als 1 Meter";
            this.mnuViewFilterSmallLength.Click += new System.EventHandler(this.mnuViewFilterSmallLength_Click);
            this.mnuViewFilterDoubled.Name = "mnuViewFilterDoubled";
            this.mnuViewFilterDoubled.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterDoubled.Text = "Identische Flächenobjekte ohne Überlagerungskennung";
            this.mnuViewFilterDoubled.Click += new System.EventHandler(this.mnuViewFilterDoubled_Click);
            this.mnuViewFilterInvalidPolygon.Name = "mnuViewFilterInvalidPolygon";
            this.mnuViewFilterInvalidPolygon.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterInvalidPolygon.Text = "Flächenobjekte mit fehlerhafter Geometrie";
            this.mnuViewFilterInvalidPolygon.Click += new System.EventHandler(this.mnuViewFilterInvalidPolygon_Click);
            this.mnuBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEdit,
            this.mnuView,
            this.mnuMod,
            this.mnuData,
            this.mnuExport,
            this.pbHelp,
            this.pbRebuild,
            this.edtSearch});
            this.mnuBar.Location = new System.Drawing.Point(0, 0);
            this.mnuBar.Name = "mnuBar";
            this.mnuBar.Size = new System.Drawing.Size(461, 27);
            this.mnuBar.TabIndex = 2;
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditRegen,
            this.mnuEditUpdate,
            this.mnuEditIslands,
            this.mnuEditValid,
            this.linEdit2,
            this.mnuEditAuto,
            this.mnuEditSonder,
            this.mnuEditIsl,
            this.mnuEditVal,
            this.linEdit3,
            this.mnuEditSel,
            this.mnuEditCopy,
            this.mnuEditSelect});
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(75, 23);
            this.mnuEdit.Text = "&Bearbeiten";
            this.mnuEditRegen.Name = "mnuEditRegen";
            this.mnuEditRegen.ShortcutKeyDisplayString = "Strg-R";
            this.mnuEditRegen.Size = new System.Drawing.Size(307, 22);
            this.mnuEditRegen.Text = "An&sicht aktualisieren";
            this.mnuEditRegen.Click += new System.EventHandler(this.mnuEditRegen_Click);
            this.mnuEditUpdate.Name = "mnuEditUpdate";
            this.mnuEditUpdate.ShortcutKeyDisplayString = "Strg-U";
            this.mnuEditUpdate.Size = new System.Drawing.Size(307, 22);
            this.mnuEditUpdate.Text = "Statistik &neu berechnen";
            this.mnuEditUpdate.Click += new System.EventHandler(this.pbRebuild_Click);
            this.mnuEditIslands.Name = "mnuEditIslands";
            this.mnuEditIslands.ShortcutKeyDisplayString = "Strg-I";
            this.mnuEditIslands.Size = new System.Drawing.Size(307, 22);
            this.mnuEditIslands.Text = "&Inseln neu berechnen";
            this.mnuEditIslands.Click += new System.EventHandler(this.mnuEditIslands_Click);
            this.mnuEditValid.Name = "mnuEditValid";
            this.mnuEditValid.ShortcutKeyDisplayString = "Strg-Y";
            this.mnuEditValid.Size = new System.Drawing.Size(307, 22);
            this.mnuEditValid.Text = "Polygone neu pr&üfen";
            this.mnuEditValid.Click += new System.EventHandler(this.mnuEditValid_Click);
            this.linEdit2.Name = "linEdit2";
            this.linEdit2.Size = new System.Drawing.Size(304, 6);
            this.mnuEditAuto.Name = "mnuEditAuto";
            this.mnuEditAuto.Size = new System.Drawing.Size(307, 22);
            this.mnuEditAuto.Text = "Statistik automatisch &berechnen";
            this.mnuEditAuto.Click += new System.EventHandler(this.mnuEditAuto_Click);
            this.mnuEditSonder.Name = "mnuEditSonder";
            this.mnuEditSonder.Size = new System.Drawing.Size(307, 22);
            this.mnuEditSonder.Text = "Abweichende &Gebietsbezeichnung ermitteln";
            this.mnuEditSonder.Click += new System.EventHandler(this.mnuEditSonder_Click);
            this.mnuEditIsl.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.mnuEditIsl.Name = "mnuEditIsl";
            this.mnuEditIsl.Size = new System.Drawing.Size(307, 22);
            this.mnuEditIsl.Text = "&Inseln automatisch berechnen";
            this.mnuEditIsl.Click += new System.EventHandler(this.mnuEditIsl_Click);
            this.mnuEditVal.Name = "mnuEditVal";
            this.mnuEditVal.Size = new System.Drawing.Size(307, 22);
            this.mnuEditVal.Text = "&Polygone automatisch prüfen";
            this.mnuEditVal.Click += new System.EventHandler(this.mnuEditVal_Click);
            this.linEdit3.Name = "linEdit3";
            this.linEdit3.Size = new System.Drawing.Size(304, 6);
            this.mnuEditSel.Name = "mnuEditSel";
            this.mnuEditSel.ShortcutKeyDisplayString = "Strg-A";
            this.mnuEditSel.Size = new System.Drawing.Size(307, 22);
            this.mnuEditSel.Text = "&Alles auswählen";
            this.mnuEditSel.Click += new System.EventHandler(this.mnuEditSelAll_Click);
            this.mnuEditCopy.Name = "mnuEditCopy";
            this.mnuEditCopy.ShortcutKeyDisplayString = "Strg-C";
            this.mnuEditCopy.Size = new System.Drawing.Size(307, 22);
            this.mnuEditCopy.Text = "In die &Zwischenablage kopieren";
            this.mnuEditCopy.Click += new System.EventHandler(this.mnuEditCopy_Click);
            this.mnuEditSelect.Name = "mnuEditSelect";
            this.mnuEditSelect.ShortcutKeyDisplayString = "Strg-W";
            this.mnuEditSelect.Size = new System.Drawing.Size(307, 22);
            this.mnuEditSelect.Text = "&Gewählte Objekte hervorheben";
            this.mnuEditSelect.Click += new System.EventHandler(this.mnuEditSelObj_Click);
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewCol,
            this.mnuViewBack,
            this.toolStripSeparator8,
            this.mnuViewError,
            this.mnuViewNoError,
            this.toolStripSeparator9,
            this.mnuViewFilter});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(59, 23);
            this.mnuView.Text = "An&sicht";
            this.mnuViewCol.Name = "mnuViewCol";
            this.mnuViewCol.Size = new System.Drawing.Size(285, 22);
            this.mnuViewCol.Text = "&Spalten auswählen";
            this.mnuViewBack.Name = "mnuViewBack";
            this.mnuViewBack.Size = new System.Drawing.Size(285, 22);
            this.mnuViewBack.Text = "Fehler in der Liste &hervorheben";
            this.mnuViewBack.Click += new System.EventHandler(this.mnuViewBack_Click);
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(282, 6);
            this.mnuViewError.Name = "mnuViewError";
            this.mnuViewError.ShortcutKeyDisplayString = "Strg-M";
            this.mnuViewError.Size = new System.Drawing.Size(285, 22);
            this.mnuViewError.Text = "Geometrische Fehler &markieren";
            this.mnuViewError.Click += new System.EventHandler(this.mnuViewError_Click);
            this.mnuViewNoError.Name = "mnuViewNoError";
            this.mnuViewNoError.ShortcutKeyDisplayString = "Strg-U";
            this.mnuViewNoError.Size = new System.Drawing.Size(285, 22);
            this.mnuViewNoError.Text = "Fehlermarkierungen a&usblenden";
            this.mnuViewNoError.Click += new System.EventHandler(this.mnuViewNoError_Click);
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(282, 6);
            this.mnuViewFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewFilterNone,
            this.toolStripSeparator10,
            this.mnuViewFilterData,
            this.mnuViewFilterProfile,
            this.mnuViewFilterLayout,
            this.mnuViewFilterTopol,
            this.mnuViewFilterOpen,
            this.mnuViewFilterObject,
            this.mnuViewFilter2Points,
            this.mnuViewFilterSmallArea,
            this.mnuViewFilterSmallLength,
            this.mnuViewFilterDoubled,
            this.mnuViewFilterInvalidPolygon});
            this.mnuViewFilter.Name = "mnuViewFilter";
            this.mnuViewFilter.Size = new System.Drawing.Size(285, 22);
            this.mnuViewFilter.Text = "&Filter";
            this.mnuViewFilter.DropDownOpening += new System.EventHandler(this.mnuViewFilter_DropDownOpening);
            this.mnuViewFilterTopol.Name = "mnuViewFilterTopol";
            this.mnuViewFilterTopol.Size = new System.Drawing.Size(368, 22);
            this.mnuViewFilterTopol.Text = "Objekte mit nicht zulässiger Topologie";
            this.mnuViewFilterTopol.Click += new System.EventHandler(this.mnuViewFilterTopol_Click);
            this.mnuMod.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuModLayer,
            this.mnuModVisible,
            this.linMod1,
            this.mnuModClean,
            this.mnuModClose,
            this.linMod2,
            this.mnuModDel});
            this.mnuMod.Name = "mnuMod";
            this.mnuMod.Size = new System.Drawing.Size(58, 23);
            this.mnuMod.Text = "&Ändern";
            this.mnuModLayer.Name = "mnuModLayer";
            this.mnuModLayer.ShortcutKeyDisplayString = "Strg-L";
            this.mnuModLayer.Size = new System.Drawing.Size(217, 22);
            this.mnuModLayer.Text = "&Layer ändern";
            this.mnuModLayer.Click += new System.EventHandler(this.mnuModLayer_Click);
            this.mnuModVisible.Name = "mnuModVisible";
            this.mnuModVisible.ShortcutKeyDisplayString = "Strg-V";
            this.mnuModVisible.Size = new System.Drawing.Size(217, 22);
            this.mnuModVisible.Text = "&Sichtbar schalten";
            this.mnuModVisible.Click += new System.EventHandler(this.mnuModVisible_Click);
            this.linMod1.Name = "linMod1";
            this.linMod1.Size = new System.Drawing.Size(214, 6);
            this.mnuModClean.Name = "mnuModClean";
            this.mnuModClean.ShortcutKeyDisplayString = "Strg-B";
            this.mnuModClean.Size = new System.Drawing.Size(217, 22);
            this.mnuModClean.Text = "Polygon &bereinigen";
            this.mnuModClean.Click += new System.EventHandler(this.mnuModClean_Click);
            this.mnuModClose.Name = "mnuModClose";
            this.mnuModClose.ShortcutKeyDisplayString = "Strg-S";
            this.mnuModClose.Size = new System.Drawing.Size(217, 22);
            this.mnuModClose.Text = "Polylinie s&chließen";
            this.mnuModClose.Click += new System.EventHandler(this.mnuModClose_Click);
            this.linMod2.Name = "linMod2";
            this.linMod2.Size = new System.Drawing.Size(214, 6);
            this.mnuModDel.Name = "mnuModDel";
            this.mnuModDel.ShortcutKeyDisplayString = "Entf";
            this.mnuModDel.Size = new System.Drawing.Size(217, 22);
            this.mnuModDel.Text = "L&öschen";
            this.mnuModDel.ToolTipText = "Die gewählten Zeichnungselemente werden aus der Zeichnung entfernt.";
            this.mnuModDel.Click += new System.EventHandler(this.mnuModDel_Click);
            this.mnuData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDataCode,
            this.mnuDataProf,
            this.linData1,
            this.mnuDataText,
            this.linData2,
            this.mnuDataUeberl0,
            this.mnuDataUeberl1,
            this.mnuDataUeberl2,
            this.mnuDataUeberl3,
            this.linData3,
            this.mnuDataDel});
            this.mnuData.Name = "mnuData";
            this.mnuData.Size = new System.Drawing.Size(50, 23);
            this.mnuData.Text = "&Daten";
            this.mnuDataCode.Name = "mnuDataCode";
            this.mnuDataCode.ShortcutKeyDisplayString = "Strg-O";
            this.mnuDataCode.Size = new System.Drawing.Size(297, 22);
            this.mnuDataCode.Text = "Neues SelraTix-&Objekt zuweisen";
            this.mnuDataCode.ToolTipText = "Weist den gewählten Objekten eine neue Schlüsselnummer zu.\r\nDiese Funktion wird a" +
                "ngewandt, wenn die bestehende Schlüsselnummer\r\nnicht mehr gefunden werden kann." +
                " Die Plangrafik bleibt unberührt.";
            this.mnuDataCode.Click += new System.EventHandler(this.mnuDataCode_Click);
            this.mnuDataProf.Name = "mnuDataProf";
            this.mnuDataProf.ShortcutKeyDisplayString = "Strg-P";
            this.mnuDataProf.Size = new System.Drawing.Size(297, 22);
            this.mnuDataProf.Text = "Neues Objekt&profil zuweisen";
            this.mnuDataProf.ToolTipText = "Weist den gewählten Objekten ein neues Quellprofil zu.\r\nDiese Funktion wird angew" +
                "andt, wenn das bestehende Objektprofil\r\nnicht mehr gefunden werden kann. Die Pla" +
                "ngrafik bleibt unberührt.";
            this.mnuDataProf.Click += new System.EventHandler(this.mnuDataProf_Click);
            this.linData1.Name = "linData1";
            this.linData1.Size = new System.Drawing.Size(294, 6);
            this.mnuDataText.Name = "mnuDataText";
            this.mnuDataText.ShortcutKeyDisplayString = "Strg-G";
            this.mnuDataText.Size = new System.Drawing.Size(297, 22);
            this.mnuDataText.Text = "Abweichende &Gebietsbezeichnung";
            this.mnuDataText.ToolTipText = "Weist den Objekten eine andere abweichende Gebietsbezeichnung zu.\r\nDamit können s" +
                "pezielle Nutzungen von beispielsweise Sondergebieten\r\nund Maßnahmenflächen angep" +
                "asst werden.";
            this.mnuDataText.Click += new System.EventHandler(this.mnuDataText_Click);
            this.linData2.Name = "linData2";
            this.linData2.Size = new System.Drawing.Size(294, 6);
            this.mnuDataUeberl0.Name = "mnuDataUeberl0";
            this.mnuDataUeberl0.ShortcutKeyDisplayString = "Strg-0";
            this.mnuDataUeberl0.Size = new System.Drawing.Size(297, 22);
            this.mnuDataUeberl0.Text = "&Inselkennung zuweisen";
            this.mnuDataUeberl0.Click += new System.EventHandler(this.mnuDataUeberl0_Click);
            this.mnuDataUeberl1.Name = "mnuDataUeberl1";
            this.mnuDataUeberl1.ShortcutKeyDisplayString = "Strg-1";
            this.mnuDataUeberl1.Size = new System.Drawing.Size(297, 22);
            this.mnuDataUeberl1.Text = "&Überlagerungskennung zuweisen";
            this.mnuDataUeberl1.Click += new System.EventHandler(this.mnuDataUeberl1_Click);
            this.mnuDataUeberl2.Name = "mnuDataUeberl2";
            this.mnuDataUeberl2.ShortcutKeyDisplayString = "Strg-2";
            this.mnuDataUeberl2.Size = new System.Drawing.Size(297, 22);
            this.mnuDataUeberl2.Text = "&Absolute Inselkennung zuweisen";
            this.mnuDataUeberl2.Click += new System.EventHandler(this.mnuDataUeberl2_Click);
            this.mnuDataUeberl3.Name = "mnuDataUeberl3";
            this.mnuDataUeberl3.ShortcutKeyDisplayString = "Strg-3";
            this.mnuDataUeberl3.Size = new System.Drawing.Size(297, 22);
            this.mnuDataUeberl3.Text = "A&usschlusskennung zuweisen";
            this.mnuDataUeberl3.Click += new System.EventHandler(this.mnuDataUeberl3_Click);
            this.linData3.Name = "linData3";
            this.linData3.Size = new System.Drawing.Size(294, 6);
            this.mnuDataDel.Name = "mnuDataDel";
            this.mnuDataDel.ShortcutKeyDisplayString = "Strg-D";
            this.mnuDataDel.Size = new System.Drawing.Size(297, 22);
            this.mnuDataDel.Text = "SelraTix-Sachdaten &entfernen";
            this.mnuDataDel.ToolTipText = "Löscht die Sachinformationen von den gewählten Objekten.\r\nDie Zeichnungselemente " +
                "bleiben in der Zeichnung erhalten,\r\nwerden allerdings nicht mehr als Planzeichen" +
                " identifiziert.";
            this.mnuDataDel.Click += new System.EventHandler(this.mnuDataDel_Click);
            this.mnuExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuText,
            this.mnuExcel,
            this.mnuOCalc});
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.Size = new System.Drawing.Size(65, 23);
            this.mnuExport.Text = "&Ausgabe";
            this.mnuText.Name = "mnuText";
            this.mnuText.Size = new System.Drawing.Size(219, 22);
            this.mnuText.Text = "Export in eine &Textdatei";
            this.mnuText.Click += new System.EventHandler(this.mnuText_Click);
            this.mnuExcel.Name = "mnuExcel";
            this.mnuExcel.Size = new System.Drawing.Size(219, 22);
            this.mnuExcel.Text = "Export nach Microsoft &Excel";
            this.mnuExcel.Click += new System.EventHandler(this.mnuExcel_Click);
            this.mnuOCalc.Name = "mnuOCalc";
            this.mnuOCalc.Size = new System.Drawing.Size(219, 22);
            this.mnuOCalc.Text = "Export nach &OpenOffice";
            this.mnuOCalc.Click += new System.EventHandler(this.mnuOCalc_Click);
            this.pbHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new System.Drawing.Size(12, 23);
            this.pbHelp.Click += new System.EventHandler(this.pbHelp_Click);
            this.pbRebuild.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.pbRebuild.Name = "pbRebuild";
            this.pbRebuild.Size = new System.Drawing.Size(12, 23);
            this.pbRebuild.Click += new System.EventHandler(this.pbRebuild_Click);
            this.edtSearch.AcceptsReturn = true;
            this.edtSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.edtSearch.AutoToolTip = true;
            this.edtSearch.ForeColor = System.Drawing.SystemColors.ScrollBar;
            this.edtSearch.Name = "edtSearch";
            this.edtSearch.Size = new System.Drawing.Size(100, 23);
            this.edtSearch.Text = "Objekt suchen";
            this.edtSearch.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.edtSearch.ToolTipText = "Geben Sie das Handle des gewünschten Objekts ein";
            this.edtSearch.Enter += new System.EventHandler(this.OnSetFocus);
            this.edtSearch.Leave += new System.EventHandler(this.OnKillFocus);
            this.edtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edtSearch_KeyPress);
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 27);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeStructure);
            this.splitContainer1.Panel2.Controls.Add(this.lstObjectList);
            this.splitContainer1.Size = new System.Drawing.Size(461, 241);
            this.splitContainer1.SplitterDistance = 153;
            this.splitContainer1.TabIndex = 3;
            this.treeStructure.ContextMenuStrip = this.mnuTreeContext;
            this.treeStructure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeStructure.FullRowSelect = true;
            this.treeStructure.HideSelection = false;
            this.treeStructure.ImageIndex = 0;
            this.treeStructure.ImageList = this.imgList;
            this.treeStructure.Location = new System.Drawing.Point(0, 0);
            this.treeStructure.Name = "treeStructure";
            this.treeStructure.SelectedImageIndex = 0;
            this.treeStructure.ShowNodeToolTips = true;
            this.treeStructure.Size = new System.Drawing.Size(153, 241);
            this.treeStructure.TabIndex = 0;
            this.treeStructure.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeSelect);
            this.treeStructure.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.treeStructure.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            this.mnuTreeContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTreeCode,
            this.mnuTreeProf,
            this.toolStripSeparator5,
            this.mnuTreeDel});
            this.mnuTreeContext.Name = "mnuTreeContext";
            this.mnuTreeContext.Size = new System.Drawing.Size(253, 76);
            this.mnuTreeContext.Opening += new System.ComponentModel.CancelEventHandler(this.OnTreeContextOpening);
            this.mnuTreeCode.Name = "mnuTreeCode";
            this.mnuTreeCode.Size = new System.Drawing.Size(252, 22);
            this.mnuTreeCode.Text = "Neues SelraTix-&Objekt zuweisen";
            this.mnuTreeCode.ToolTipText = "Weist den gewählten Objekten eine neue Schlüsselnummer zu.\r\nDiese Funktion wird a" +
                "ngewandt, wenn die bestehende Schlüsselnummer\r\nnicht mehr gefunden werden kann." +
                " Die Plangrafik bleibt unberührt.";
            this.mnuTreeCode.Click += new System.EventHandler(this.mnuTreeCode_Click);
            this.mnuTreeProf.Name = "mnuTreeProf";
            this.mnuTreeProf.Size = new System.Drawing.Size(252, 22);
            this.mnuTreeProf.Text = "Neues Objekt&profil zuweisen";
            this.mnuTreeProf.ToolTipText = "Weist den gewählten Objekten ein neues Quellprofil zu.\r\nDiese Funktion wird angew" +
                "andt, wenn das bestehende Objektprofil\r\nnicht mehr gefunden werden kann. Die Pla" +
                "ngrafik bleibt unberührt.";
            this.mnuTreeProf.Click += new System.EventHandler(this.mnuTreeProf_Click);
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(249, 6);
            this.mnuTreeDel.Name = "mnuTreeDel";
            this.mnuTreeDel.ShortcutKeyDisplayString = "";
            this.mnuTreeDel.Size = new System.Drawing.Size(252, 22);
            this.mnuTreeDel.Text = "SelraTix-Sachdaten &entfernen";
            this.mnuTreeDel.ToolTipText = "Löscht die Sachinformationen von den gewählten Objekten.\r\nDie Zeichnungselemente " +
                "bleiben in der Zeichnung erhalten,\r\nwerden allerdings nicht mehr als Planzeichen" +
                " identifiziert.";
            this.mnuTreeDel.Click += new System.EventHandler(this.mnuTreeDel_Click);
            this.imgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgList.ImageSize = new System.Drawing.Size(16, 16);
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.lstObjectList.AllowColumnReorder = true;
            this.lstObjectList.ContextMenuStrip = this.mnuListContext;
            this.lstObjectList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstObjectList.FullRowSelect = true;
            this.lstObjectList.HideSelection = false;
            this.lstObjectList.LabelWrap = false;
            this.lstObjectList.Location = new System.Drawing.Point(0, 0);
            this.lstObjectList.Name = "lstObjectList";
            this.lstObjectList.ShowItemToolTips = true;
            this.lstObjectList.Size = new System.Drawing.Size(304, 241);
            this.lstObjectList.SmallImageList = this.imgList;
            this.lstObjectList.TabIndex = 0;
            this.lstObjectList.UseCompatibleStateImageBehavior = false;
            this.lstObjectList.View = System.Windows.Forms.View.Details;
            this.lstObjectList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnColumnClick);
            this.lstObjectList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.lstObjectList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnDblClicked);
            this.lstObjectList.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            this.lstObjectList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.mnuListContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuListSelAll,
            this.mnuListCopy,
            this.mnuListSelObj,
            this.mnuListError,
            this.toolStripSeparator1,
            this.mnuListEdit,
            this.mnuListData});
            this.mnuListContext.Name = "mnuListContext";
            this.mnuListContext.Size = new System.Drawing.Size(283, 142);
            this.mnuListContext.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextOpening);
            this.mnuListSelAll.Name = "mnuListSelAll";
            this.mnuListSelAll.ShortcutKeyDisplayString = "Strg-A";
            this.mnuListSelAll.Size = new System.Drawing.Size(282, 22);
            this.mnuListSelAll.Text = "&Alles auswählen";
            this.mnuListSelAll.Click += new System.EventHandler(this.mnuEditSelAll_Click);
            this.mnuListCopy.Name = "mnuListCopy";
            this.mnuListCopy.ShortcutKeyDisplayString = "Strg-C";
            this.mnuListCopy.Size = new System.Drawing.Size(282, 22);
            this.mnuListCopy.Text = "In die &Zwischenablage kopieren";
            this.mnuListCopy.Click += new System.EventHandler(this.mnuEditCopy_Click);
            this.mnuListSelObj.Name = "mnuListSelObj";
            this.mnuListSelObj.ShortcutKeyDisplayString = "Strg-O";
            this.mnuListSelObj.Size = new System.Drawing.Size(282, 22);
            this.mnuListSelObj.Text = "&Gewählte Objekte hervorheben";
            this.mnuListSelObj.Click += new System.EventHandler(this.mnuEditSelObj_Click);
            this.mnuListError.Name = "mnuListError";
            this.mnuListError.ShortcutKeyDisplayString = "Strg-M";
            this.mnuListError.Size = new System.Drawing.Size(282, 22);
            this.mnuListError.Text = "Geometrische Fehler markieren";
            this.mnuListError.Click += new System.EventHandler(this.mnuViewError_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(279, 6);
            this.mnuListEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuListLayer,
            this.mnuListVisible,
            this.toolStripSeparator2,
            this.mnuListPlClean,
            this.mnuListPlClose,
            this.toolStripSeparator3,
            this.mnuListDelete});
            this.mnuListEdit.Name = "mnuListEdit";
            this.mnuListEdit.Size = new System.Drawing.Size(282, 22);
            this.mnuListEdit.Text = "&Ändern";
            this.mnuListLayer.Name = "mnuListLayer";
            this.mnuListLayer.ShortcutKeyDisplayString = "Strg-L";
            this.mnuListLayer.Size = new System.Drawing.Size(218, 22);
            this.mnuListLayer.Text = "&Layer ändern";
            this.mnuListLayer.Click += new System.EventHandler(this.mnuModLayer_Click);
            this.mnuListVisible.Name = "mnuListVisible";
            this.mnuListVisible.ShortcutKeyDisplayString = "Strg-V";
            this.mnuListVisible.Size = new System.Drawing.Size(218, 22);
            this.mnuListVisible.Text = "&Sichtbar schalten";
            this.mnuListVisible.Click += new System.EventHandler(this.mnuModVisible_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(215, 6);
            this.mnuListPlClean.Name = "mnuListPlClean";
            this.mnuListPlClean.ShortcutKeyDisplayString = "Strg-B";
            this.mnuListPlClean.Size = new System.Drawing.Size(218, 22);
            this.mnuListPlClean.Text = "Polygon &bereinigen";
            this.mnuListPlClean.Click += new System.EventHandler(this.mnuModClean_Click);
            this.mnuListPlClose.Name = "mnuListPlClose";
            this.mnuListPlClose.ShortcutKeyDisplayString = "Strg-S";
            this.mnuListPlClose.Size = new System.Drawing.Size(218, 22);
            this.mnuListPlClose.Text = "Polylinien s&chließen";
            this.mnuListPlClose.Click += new System.EventHandler(this.mnuModClose_Click);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(215, 6);
            this.mnuListDelete.Name = "mnuListDelete";
            this.mnuListDelete.ShortcutKeyDisplayString = "Entf";
            this.mnuListDelete.Size = new System.Drawing.Size(218, 22);
            this.mnuListDelete.Text = "L&öschen";
            this.mnuListDelete.Click += new System.EventHandler(this.mnuModDel_Click);
            this.mnuListData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuListCode,
            this.mnuListProf,
            this.toolStripSeparator6,
            this.mnuListTypus,
            this.toolStripSeparator4,
            this.mnuListOvl0,
            this.mnuListOvl1,
            this.mnuListOvl2,
            this.mnuListOvl3,
            this.toolStripSeparator7,
            this.mnuListDataDel});
            this.mnuListData.Name = "mnuListData";
            this.mnuListData.Size = new System.Drawing.Size(282, 22);
            this.mnuListData.Text = "Daten";
            this.mnuListCode.Name = "mnuListCode";
            this.mnuListCode.ShortcutKeyDisplayString = "Strg-O";
            this.mnuListCode.Size = new System.Drawing.Size(297, 22);
            this.mnuListCode.Text = "Neues SelraTix-&Objekt zuweisen";
            this.mnuListCode.Click += new System.EventHandler(this.mnuDataCode_Click);
            this.mnuListProf.Name = "mnuListProf";
            this.mnuListProf.ShortcutKeyDisplayString = "Strg-P";
            this.mnuListProf.Size = new System.Drawing.Size(297, 22);
            this.mnuListProf.Text = "Neues &Objektprofil zuweisen";
            this.mnuListProf.Click += new System.EventHandler(this.mnuDataProf_Click);
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(294, 6);
            this.mnuListTypus.Name = "mnuListTypus";
            this.mnuListTypus.ShortcutKeyDisplayString = "Strg-G";
            this.mnuListTypus.Size = new System.Drawing.Size(297, 22);
            this.mnuListTypus.Text = "Abweichende Gebietsbezeichnung";
            this.mnuListTypus.Click += new System.EventHandler(this.mnuDataText_Click);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(294, 6);
            this.mnuListOvl0.Name = "mnuListOvl0";
            this.mnuListOvl0.ShortcutKeyDisplayString = "Strg-0";
            this.mnuListOvl0.Size = new System.Drawing.Size(297, 22);
            this.mnuListOvl0.Text = "&Inselkennung zuweisen";
            this.mnuListOvl0.Click += new System.EventHandler(this.mnuDataUeberl0_Click);
            this.mnuListOvl1.Name = "mnuListOvl1";
            this.mnuListOvl1.ShortcutKeyDisplayString = "Strg-1";
            this.mnuListOvl1.Size = new System.Drawing.Size(297, 22);
            this.mnuListOvl1.Text = "&Überlagerungskennung zuweisen";
            this.mnuListOvl1.Click += new System.EventHandler(this.mnuDataUeberl1_Click);
            this.mnuListOvl2.Name = "mnuListOvl2";
            this.mnuListOvl2.ShortcutKeyDisplayString = "Strg-2";
            this.mnuListOvl2.Size = new System.Drawing.Size(297, 22);
            this.mnuListOvl2.Text = "&Absolute Inselkennung zuweisen";
            this.mnuListOvl2.Click += new System.EventHandler(this.mnuDataUeberl2_Click);
            this.mnuListOvl3.Name = "mnuListOvl3";
            this.mnuListOvl3.ShortcutKeyDisplayString = "Strg-3";
            this.mnuListOvl3.Size = new System.Drawing.Size(297, 22);
            this.mnuListOvl3.Text = "A&usschlusskennung zuweisen";
            this.mnuListOvl3.Click += new System.EventHandler(this.mnuDataUeberl3_Click);
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(294, 6);
            this.mnuListDataDel.Name = "mnuListDataDel";
            this.mnuListDataDel.ShortcutKeyDisplayString = "Strg-D";
            this.mnuListDataDel.Size = new System.Drawing.Size(297, 22);
            this.mnuListDataDel.Text = "SelraTix-Sachdaten entfernen";
            this.mnuListDataDel.Click += new System.EventHandler(this.mnuDataDel_Click);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.mnuBar);
            this.Name = "StatisticDetails";
            this.Size = new System.Drawing.Size(461, 290);
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseLeave += new System.EventHandler(this.OnMouseOff);
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.mnuBar.ResumeLayout(false);
            this.mnuBar.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.mnuTreeContext.ResumeLayout(false);
            this.mnuListContext.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
