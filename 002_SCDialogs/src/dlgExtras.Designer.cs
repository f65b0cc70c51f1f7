namespace SCDialogs {
    partial class dlgExtras {
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TabControl tabExtras;
        private System.Windows.Forms.TabPage tabPageCommon;
        private System.Windows.Forms.TabPage tabPageACAD;
        private System.Windows.Forms.GroupBox groupBoxUserName;
        private System.Windows.Forms.GroupBox groupBoxEnd;
        private System.Windows.Forms.CheckBox checkBoxConfirmCADExit;
        private System.Windows.Forms.CheckBox checkBoxConfirmExit;
        private System.Windows.Forms.GroupBox groupBoxStart;
        private System.Windows.Forms.CheckBox checkBoxOpenProject;
        private System.Windows.Forms.CheckBox checkBoxLicences;
        private System.Windows.Forms.TabPage tabPageProjects;
        private System.Windows.Forms.TabPage tabPageOnline;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button button2;
        private HPControls.HPTextbox TextboxProjectBaseDir;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button1;
        private HPControls.HPTextbox TextboxProjectDirectory;
        private System.Windows.Forms.GroupBox groupBox4;
        private HPControls.HPTextbox TextboxCharacters;
        private System.Windows.Forms.Label labelCharacters;
        private System.Windows.Forms.ToolTip toolTip1;
        public HPControls.HPTextbox TextboxUserName;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxCADSettings;
        private System.Windows.Forms.Label labelPlotstyle;
        private System.Windows.Forms.Label labelProfile;
        private System.Windows.Forms.Label labelTemplate;
        private System.Windows.Forms.Label labelCADPlatform;
        private System.Windows.Forms.CheckBox checkBoxSignothek;
        private System.Windows.Forms.CheckBox checkBoxMaximizeCAD;
        private System.Windows.Forms.Button buttonPlatformManager;
        private HPControls.HPTextbox hpTextboxPlotstyle;
        private HPControls.HPTextbox hpTextboxProfile;
        private HPControls.HPTextbox hpTextboxTemplate;
        private HPControls.HPTextbox hpTextboxCADPlattform;
        private System.DirectoryServices.DirectorySearcher directorySearcher1;
        private System.Windows.Forms.DataGridView dataGridViewFolderNames;
        private System.Windows.Forms.Label labelProjectBaseDir;
        private System.Windows.Forms.Label labelProjectDirectory;
        private System.Windows.Forms.CheckBox checkBoxUpperCase;
        private System.Windows.Forms.GroupBox groupBoxServicepack;
        private System.Windows.Forms.CheckBox checkBoxUpdate;
        private ctrlProxySettings ctrlProxySettings;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgExtras));
            this.buttonOK = new System.Windows.Forms.Button();
            this.tabExtras = new System.Windows.Forms.TabControl();
            this.tabPageCommon = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.TextboxCharacters = new HPControls.HPTextbox();
            this.labelCharacters = new System.Windows.Forms.Label();
            this.groupBoxUserName = new System.Windows.Forms.GroupBox();
            this.TextboxUserName = new HPControls.HPTextbox();
            this.labelName = new System.Windows.Forms.Label();
            this.groupBoxEnd = new System.Windows.Forms.GroupBox();
            this.checkBoxConfirmCADExit = new System.Windows.Forms.CheckBox();
            this.checkBoxConfirmExit = new System.Windows.Forms.CheckBox();
            this.groupBoxStart = new System.Windows.Forms.GroupBox();
            this.checkBoxOpenProject = new System.Windows.Forms.CheckBox();
            this.checkBoxLicences = new System.Windows.Forms.CheckBox();
            this.tabPageACAD = new System.Windows.Forms.TabPage();
            this.checkBoxSignothek = new System.Windows.Forms.CheckBox();
            this.checkBoxMaximizeCAD = new System.Windows.Forms.CheckBox();
            this.groupBoxCADSettings = new System.Windows.Forms.GroupBox();
            this.hpTextboxPlotstyle = new HPControls.HPTextbox();
            this.hpTextboxProfile = new HPControls.HPTextbox();
            this.hpTextboxTemplate = new HPControls.HPTextbox();
            this.hpTextboxCADPlattform = new HPControls.HPTextbox();
            this.buttonPlatformManager = new System.Windows.Forms.Button();
            this.labelPlotstyle = new System.Windows.Forms.Label();
            this.labelProfile = new System.Windows.Forms.Label();
            this.labelTemplate = new System.Windows.Forms.Label();
            this.labelCADPlatform = new System.Windows.Forms.Label();
            this.tabPageProjects = new System.Windows.Forms.TabPage();
            this.checkBoxUpperCase = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.dataGridViewFolderNames = new System.Windows.Forms.DataGridView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelProjectBaseDir = new System.Windows.Forms.Label();
            this.labelProjectDirectory = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.TextboxProjectBaseDir = new HPControls.HPTextbox();
            this.TextboxProjectDirectory = new HPControls.HPTextbox();
            this.tabPageOnline = new System.Windows.Forms.TabPage();
            this.ctrlProxySettings = new ctrlProxySettings();
            this.groupBoxServicepack = new System.Windows.Forms.GroupBox();
            this.checkBoxUpdate = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.directorySearcher1 = new System.DirectoryServices.DirectorySearcher();
            this.tabExtras.SuspendLayout();
            this.tabPageCommon.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBoxUserName.SuspendLayout();
            this.groupBoxEnd.SuspendLayout();
            this.groupBoxStart.SuspendLayout();
            this.tabPageACAD.SuspendLayout();
            this.groupBoxCADSettings.SuspendLayout();
            this.tabPageProjects.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFolderNames)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tabPageOnline.SuspendLayout();
            this.groupBoxServicepack.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(246, 531);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(135, 38);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "&OK";
            this.toolTip1.SetToolTip(this.buttonOK, "Änderungen speichern und Dialog beenden");
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // tabExtras
            // 
            this.tabExtras.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabExtras.Controls.Add(this.tabPageCommon);
            this.tabExtras.Controls.Add(this.tabPageACAD);
            this.tabExtras.Controls.Add(this.tabPageProjects);
            this.tabExtras.Controls.Add(this.tabPageOnline);
            this.tabExtras.Location = new System.Drawing.Point(18, 18);
            this.tabExtras.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabExtras.Name = "tabExtras";
            this.tabExtras.SelectedIndex = 0;
            this.tabExtras.Size = new System.Drawing.Size(680, 502);
            this.tabExtras.TabIndex = 0;
            // 
            // tabPageCommon
            // 
            this.tabPageCommon.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageCommon.Controls.Add(this.groupBox4);
            this.tabPageCommon.Controls.Add(this.groupBoxUserName);
            this.tabPageCommon.Controls.Add(this.groupBoxEnd);
            this.tabPageCommon.Controls.Add(this.groupBoxStart);
            this.tabPageCommon.Location = new System.Drawing.Point(4, 29);
            this.tabPageCommon.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageCommon.Name = "tabPageCommon";
            this.tabPageCommon.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageCommon.Size = new System.Drawing.Size(672, 469);
            this.tabPageCommon.TabIndex = 0;
            this.tabPageCommon.Text = "Allgemein";
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.TextboxCharacters);
            this.groupBox4.Controls.Add(this.labelCharacters);
            this.groupBox4.Location = new System.Drawing.Point(9, 311);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox4.Size = new System.Drawing.Size(644, 74);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Namenskonventionen";
            // 
            // TextboxCharacters
            // 
            this.TextboxCharacters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TextboxCharacters.DecimalPointAsComma = false;
            this.TextboxCharacters.InValidChars = "";
            this.TextboxCharacters.IsNumeric = false;
            this.TextboxCharacters.Location = new System.Drawing.Point(408, 29);
            this.TextboxCharacters.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TextboxCharacters.Name = "TextboxCharacters";
            this.TextboxCharacters.Size = new System.Drawing.Size(218, 26);
            this.TextboxCharacters.TabIndex = 1;
            this.toolTip1.SetToolTip(this.TextboxCharacters, "Zeichen definieren, die für Projekt- und Zeichnungsnamen ungültig sind");
            this.TextboxCharacters.ValidChars = "";
            this.TextboxCharacters.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
            // 
            // labelCharacters
            // 
            this.labelCharacters.AutoSize = true;
            this.labelCharacters.Location = new System.Drawing.Point(9, 35);
            this.labelCharacters.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCharacters.Name = "labelCharacters";
            this.labelCharacters.Size = new System.Drawing.Size(386, 20);
            this.labelCharacters.TabIndex = 0;
            this.labelCharacters.Text = "Ungültige Zeichen für Projekt- und Zeichnungsnamen";
            // 
            // groupBoxUserName
            // 
            this.groupBoxUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxUserName.Controls.Add(this.TextboxUserName);
            this.groupBoxUserName.Controls.Add(this.labelName);
            this.groupBoxUserName.Location = new System.Drawing.Point(9, 228);
            this.groupBoxUserName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxUserName.Name = "groupBoxUserName";
            this.groupBoxUserName.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxUserName.Size = new System.Drawing.Size(644, 74);
            this.groupBoxUserName.TabIndex = 2;
            this.groupBoxUserName.TabStop = false;
            this.groupBoxUserName.Text = "Benutzername";
            // 
            // TextboxUserName
            // 
            this.TextboxUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TextboxUserName.DecimalPointAsComma = false;
            this.TextboxUserName.InValidChars = "";
            this.TextboxUserName.IsNumeric = false;
            this.TextboxUserName.Location = new System.Drawing.Point(87, 31);
            this.TextboxUserName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TextboxUserName.Name = "TextboxUserName";
            this.TextboxUserName.Size = new System.Drawing.Size(546, 26);
            this.TextboxUserName.TabIndex = 1;
            this.TextboxUserName.ValidChars = "";
            this.TextboxUserName.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(9, 35);
            this.labelName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(51, 20);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Name";
            // 
            // groupBoxEnd
            // 
            this.groupBoxEnd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxEnd.Controls.Add(this.checkBoxConfirmCADExit);
            this.groupBoxEnd.Controls.Add(this.checkBoxConfirmExit);
            this.groupBoxEnd.Location = new System.Drawing.Point(9, 125);
            this.groupBoxEnd.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxEnd.Name = "groupBoxEnd";
            this.groupBoxEnd.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxEnd.Size = new System.Drawing.Size(644, 94);
            this.groupBoxEnd.TabIndex = 1;
            this.groupBoxEnd.TabStop = false;
            this.groupBoxEnd.Text = "Programmende";
            // 
            // checkBoxConfirmCADExit
            // 
            this.checkBoxConfirmCADExit.AutoSize = true;
            this.checkBoxConfirmCADExit.Location = new System.Drawing.Point(290, 40);
            this.checkBoxConfirmCADExit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxConfirmCADExit.Name = "checkBoxConfirmCADExit";
            this.checkBoxConfirmCADExit.Size = new System.Drawing.Size(319, 24);
            this.checkBoxConfirmCADExit.TabIndex = 1;
            this.checkBoxConfirmCADExit.Text = "Schließen der CAD-Plattform bestätigen";
            this.toolTip1.SetToolTip(this.checkBoxConfirmCADExit, "CAD-Programm bei Programmende mit Nachfrage beenden");
            this.checkBoxConfirmCADExit.UseVisualStyleBackColor = true;
            this.checkBoxConfirmCADExit.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxConfirmExit
            // 
            this.checkBoxConfirmExit.AutoSize = true;
            this.checkBoxConfirmExit.Location = new System.Drawing.Point(10, 40);
            this.checkBoxConfirmExit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxConfirmExit.Name = "checkBoxConfirmExit";
            this.checkBoxConfirmExit.Size = new System.Drawing.Size(223, 24);
            this.checkBoxConfirmExit.TabIndex = 0;
            this.checkBoxConfirmExit.Text = "Programmende bestätigen";
            this.toolTip1.SetToolTip(this.checkBoxConfirmExit, "Abfrage beim Beenden des Programms anzeigen");
            this.checkBoxConfirmExit.UseVisualStyleBackColor = true;
            this.checkBoxConfirmExit.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // groupBoxStart
            // 
            this.groupBoxStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxStart.Controls.Add(this.checkBoxOpenProject);
            this.groupBoxStart.Controls.Add(this.checkBoxLicences);
            this.groupBoxStart.Location = new System.Drawing.Point(9, 22);
            this.groupBoxStart.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxStart.Name = "groupBoxStart";
            this.groupBoxStart.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxStart.Size = new System.Drawing.Size(644, 94);
            this.groupBoxStart.TabIndex = 0;
            this.groupBoxStart.TabStop = false;
            this.groupBoxStart.Text = "Programmstart";
            // 
            // checkBoxOpenProject
            // 
            this.checkBoxOpenProject.AutoSize = true;
            this.checkBoxOpenProject.Location = new System.Drawing.Point(292, 31);
            this.checkBoxOpenProject.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxOpenProject.Name = "checkBoxOpenProject";
            this.checkBoxOpenProject.Size = new System.Drawing.Size(278, 24);
            this.checkBoxOpenProject.TabIndex = 1;
            this.checkBoxOpenProject.Text = "zuletzt bearbeitetes Projekt öffnen";
            this.toolTip1.SetToolTip(this.checkBoxOpenProject, "öffnet beim Start die zuletzt aktive Projektmappe");
            this.checkBoxOpenProject.UseVisualStyleBackColor = true;
            this.checkBoxOpenProject.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxLicences
            // 
            this.checkBoxLicences.AutoSize = true;
            this.checkBoxLicences.Location = new System.Drawing.Point(10, 31);
            this.checkBoxLicences.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxLicences.Name = "checkBoxLicences";
            this.checkBoxLicences.Size = new System.Drawing.Size(263, 24);
            this.checkBoxLicences.TabIndex = 0;
            this.checkBoxLicences.Text = "Lizenzen automatisch anfordern";
            this.checkBoxLicences.UseVisualStyleBackColor = true;
            this.checkBoxLicences.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // tabPageACAD
            // 
            this.tabPageACAD.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageACAD.Controls.Add(this.checkBoxSignothek);
            this.tabPageACAD.Controls.Add(this.checkBoxMaximizeCAD);
            this.tabPageACAD.Controls.Add(this.groupBoxCADSettings);
            this.tabPageACAD.Location = new System.Drawing.Point(4, 29);
            this.tabPageACAD.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageACAD.Name = "tabPageACAD";
            this.tabPageACAD.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageACAD.Size = new System.Drawing.Size(672, 469);
            this.tabPageACAD.TabIndex = 1;
            this.tabPageACAD.Text = "CAD Plattform";
            // 
            // checkBoxSignothek
            // 
            this.checkBoxSignothek.AutoSize = true;
            this.checkBoxSignothek.Location = new System.Drawing.Point(22, 405);
            this.checkBoxSignothek.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxSignothek.Name = "checkBoxSignothek";
            this.checkBoxSignothek.Size = new System.Drawing.Size(333, 24);
            this.checkBoxSignothek.TabIndex = 2;
            this.checkBoxSignothek.Text = "Signothek beim Öffnen einer Datei starten";
            this.checkBoxSignothek.UseVisualStyleBackColor = true;
            this.checkBoxSignothek.CheckedChanged += new System.EventHandler(this.checkBoxSignothek_CheckedChanged);
            // 
            // checkBoxMaximizeCAD
            // 
            this.checkBoxMaximizeCAD.AutoSize = true;
            this.checkBoxMaximizeCAD.Location = new System.Drawing.Point(22, 366);
            this.checkBoxMaximizeCAD.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxMaximizeCAD.Name = "checkBoxMaximizeCAD";
            this.checkBoxMaximizeCAD.Size = new System.Drawing.Size(230, 24);
            this.checkBoxMaximizeCAD.TabIndex = 1;
            this.checkBoxMaximizeCAD.Text = "CAD-Bildschirm maximieren";
            this.checkBoxMaximizeCAD.UseVisualStyleBackColor = true;
            this.checkBoxMaximizeCAD.CheckedChanged += new System.EventHandler(this.checkBoxMaximizeCAD_CheckedChanged);
            // 
            // groupBoxCADSettings
            // 
            this.groupBoxCADSettings.Controls.Add(this.hpTextboxPlotstyle);
            this.groupBoxCADSettings.Controls.Add(this.hpTextboxProfile);
            this.groupBoxCADSettings.Controls.Add(this.hpTextboxTemplate);
            this.groupBoxCADSettings.Controls.Add(this.hpTextboxCADPlattform);
            this.groupBoxCADSettings.Controls.Add(this.buttonPlatformManager);
            this.groupBoxCADSettings.Controls.Add(this.labelPlotstyle);
            this.groupBoxCADSettings.Controls.Add(this.labelProfile);
            this.groupBoxCADSettings.Controls.Add(this.labelTemplate);
            this.groupBoxCADSettings.Controls.Add(this.labelCADPlatform);
            this.groupBoxCADSettings.Location = new System.Drawing.Point(9, 25);
            this.groupBoxCADSettings.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxCADSettings.Name = "groupBoxCADSettings";
            this.groupBoxCADSettings.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxCADSettings.Size = new System.Drawing.Size(650, 298);
            this.groupBoxCADSettings.TabIndex = 0;
            this.groupBoxCADSettings.TabStop = false;
            this.groupBoxCADSettings.Text = "Einstellungen";
            // 
            // hpTextboxPlotstyle
            // 
            this.hpTextboxPlotstyle.DecimalPointAsComma = false;
            this.hpTextboxPlotstyle.InValidChars = "";
            this.hpTextboxPlotstyle.IsNumeric = false;
            this.hpTextboxPlotstyle.Location = new System.Drawing.Point(242, 180);
            this.hpTextboxPlotstyle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxPlotstyle.Name = "hpTextboxPlotstyle";
            this.hpTextboxPlotstyle.ReadOnly = true;
            this.hpTextboxPlotstyle.Size = new System.Drawing.Size(397, 26);
            this.hpTextboxPlotstyle.TabIndex = 7;
            this.hpTextboxPlotstyle.ValidChars = "";
            // 
            // hpTextboxProfile
            // 
            this.hpTextboxProfile.DecimalPointAsComma = false;
            this.hpTextboxProfile.InValidChars = "";
            this.hpTextboxProfile.IsNumeric = false;
            this.hpTextboxProfile.Location = new System.Drawing.Point(242, 129);
            this.hpTextboxProfile.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxProfile.Name = "hpTextboxProfile";
            this.hpTextboxProfile.ReadOnly = true;
            this.hpTextboxProfile.Size = new System.Drawing.Size(397, 26);
            this.hpTextboxProfile.TabIndex = 5;
            this.hpTextboxProfile.ValidChars = "";
            // 
            // hpTextboxTemplate
            // 
            this.hpTextboxTemplate.DecimalPointAsComma = false;
            this.hpTextboxTemplate.InValidChars = "";
            this.hpTextboxTemplate.IsNumeric = false;
            this.hpTextboxTemplate.Location = new System.Drawing.Point(242, 80);
            this.hpTextboxTemplate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxTemplate.Name = "hpTextboxTemplate";
            this.hpTextboxTemplate.ReadOnly = true;
            this.hpTextboxTemplate.Size = new System.Drawing.Size(397, 26);
            this.hpTextboxTemplate.TabIndex = 3;
            this.hpTextboxTemplate.ValidChars = "";
            // 
            // hpTextboxCADPlattform
            // 
            this.hpTextboxCADPlattform.DecimalPointAsComma = false;
            this.hpTextboxCADPlattform.InValidChars = "";
            this.hpTextboxCADPlattform.IsNumeric = false;
            this.hpTextboxCADPlattform.Location = new System.Drawing.Point(242, 31);
            this.hpTextboxCADPlattform.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxCADPlattform.Name = "hpTextboxCADPlattform";
            this.hpTextboxCADPlattform.ReadOnly = true;
            this.hpTextboxCADPlattform.Size = new System.Drawing.Size(397, 26);
            this.hpTextboxCADPlattform.TabIndex = 1;
            this.hpTextboxCADPlattform.ValidChars = "";
            // 
            // buttonPlatformManager
            // 
            this.buttonPlatformManager.Location = new System.Drawing.Point(14, 228);
            this.buttonPlatformManager.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonPlatformManager.Name = "buttonPlatformManager";
            this.buttonPlatformManager.Size = new System.Drawing.Size(627, 54);
            this.buttonPlatformManager.TabIndex = 8;
            this.buttonPlatformManager.Text = "CAD-Plattform konfigurieren";
            this.toolTip1.SetToolTip(this.buttonPlatformManager, "Start des CAD-Plattformmanagers");
            this.buttonPlatformManager.UseVisualStyleBackColor = true;
            this.buttonPlatformManager.Click += new System.EventHandler(this.buttonPlatformManager_Click);
            // 
            // labelPlotstyle
            // 
            this.labelPlotstyle.AutoSize = true;
            this.labelPlotstyle.Location = new System.Drawing.Point(9, 182);
            this.labelPlotstyle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPlotstyle.Name = "labelPlotstyle";
            this.labelPlotstyle.Size = new System.Drawing.Size(220, 20);
            this.labelPlotstyle.TabIndex = 6;
            this.labelPlotstyle.Text = "Verzeichnis für Plotstiltabellen";
            // 
            // labelProfile
            // 
            this.labelProfile.AutoSize = true;
            this.labelProfile.Location = new System.Drawing.Point(9, 134);
            this.labelProfile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProfile.Name = "labelProfile";
            this.labelProfile.Size = new System.Drawing.Size(108, 20);
            this.labelProfile.TabIndex = 4;
            this.labelProfile.Text = "Benutzerprofil";
            // 
            // labelTemplate
            // 
            this.labelTemplate.AutoSize = true;
            this.labelTemplate.Location = new System.Drawing.Point(9, 85);
            this.labelTemplate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTemplate.Name = "labelTemplate";
            this.labelTemplate.Size = new System.Drawing.Size(108, 20);
            this.labelTemplate.TabIndex = 2;
            this.labelTemplate.Text = "Vorlagendatei";
            // 
            // labelCADPlatform
            // 
            this.labelCADPlatform.AutoSize = true;
            this.labelCADPlatform.Location = new System.Drawing.Point(9, 35);
            this.labelCADPlatform.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCADPlatform.Name = "labelCADPlatform";
            this.labelCADPlatform.Size = new System.Drawing.Size(112, 20);
            this.labelCADPlatform.TabIndex = 0;
            this.labelCADPlatform.Text = "CAD-Plattform";
            // 
            // tabPageProjects
            // 
            this.tabPageProjects.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageProjects.Controls.Add(this.checkBoxUpperCase);
            this.tabPageProjects.Controls.Add(this.groupBox3);
            this.tabPageProjects.Controls.Add(this.groupBox1);
            this.tabPageProjects.Location = new System.Drawing.Point(4, 29);
            this.tabPageProjects.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageProjects.Name = "tabPageProjects";
            this.tabPageProjects.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageProjects.Size = new System.Drawing.Size(672, 469);
            this.tabPageProjects.TabIndex = 2;
            this.tabPageProjects.Text = "Projekte";
            // 
            // checkBoxUpperCase
            // 
            this.checkBoxUpperCase.AutoSize = true;
            this.checkBoxUpperCase.Location = new System.Drawing.Point(10, 31);
            this.checkBoxUpperCase.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxUpperCase.Name = "checkBoxUpperCase";
            this.checkBoxUpperCase.Size = new System.Drawing.Size(526, 24);
            this.checkBoxUpperCase.TabIndex = 3;
            this.checkBoxUpperCase.Text = "Groß-/Kleinschreibung bei der Sortierung im Projektexplorer ignorieren";
            this.toolTip1.SetToolTip(this.checkBoxUpperCase, "Liste im Projektbaum unabhängig von der Groß-/Kleinbschreibung sortieren");
            this.checkBoxUpperCase.UseVisualStyleBackColor = true;
            this.checkBoxUpperCase.CheckedChanged += new System.EventHandler(this.checkBoxUpperCase_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.dataGridViewFolderNames);
            this.groupBox3.Location = new System.Drawing.Point(10, 192);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox3.Size = new System.Drawing.Size(644, 258);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Bezeichnungen";
            // 
            // dataGridViewFolderNames
            // 
            this.dataGridViewFolderNames.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewFolderNames.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewFolderNames.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewFolderNames.Location = new System.Drawing.Point(14, 34);
            this.dataGridViewFolderNames.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dataGridViewFolderNames.Name = "dataGridViewFolderNames";
            this.dataGridViewFolderNames.RowHeadersWidth = 49;
            this.dataGridViewFolderNames.RowTemplate.Height = 28;
            this.dataGridViewFolderNames.Size = new System.Drawing.Size(622, 215);
            this.dataGridViewFolderNames.TabIndex = 12;
            this.toolTip1.SetToolTip(this.dataGridViewFolderNames, "Bezeichnungen der Projektordner anpassen");
            this.dataGridViewFolderNames.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewFolderNames_CellEndEdit);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.labelProjectBaseDir);
            this.groupBox1.Controls.Add(this.labelProjectDirectory);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.TextboxProjectBaseDir);
            this.groupBox1.Controls.Add(this.TextboxProjectDirectory);
            this.groupBox1.Location = new System.Drawing.Point(10, 71);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(644, 112);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Speicherorte";
            // 
            // labelProjectBaseDir
            // 
            this.labelProjectBaseDir.AutoSize = true;
            this.labelProjectBaseDir.Location = new System.Drawing.Point(9, 75);
            this.labelProjectBaseDir.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProjectBaseDir.Name = "labelProjectBaseDir";
            this.labelProjectBaseDir.Size = new System.Drawing.Size(173, 20);
            this.labelProjectBaseDir.TabIndex = 4;
            this.labelProjectBaseDir.Text = "Projektbasisverzeichnis";
            this.toolTip1.SetToolTip(this.labelProjectBaseDir, "Speicherort der Projektdatenbank");
            // 
            // labelProjectDirectory
            // 
            this.labelProjectDirectory.AutoSize = true;
            this.labelProjectDirectory.Location = new System.Drawing.Point(6, 35);
            this.labelProjectDirectory.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProjectDirectory.Name = "labelProjectDirectory";
            this.labelProjectDirectory.Size = new System.Drawing.Size(134, 20);
            this.labelProjectDirectory.TabIndex = 3;
            this.labelProjectDirectory.Text = "Projektdatenbank";
            this.toolTip1.SetToolTip(this.labelProjectDirectory, "Speicherort der Projektdatenbank");
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.button2.Location = new System.Drawing.Point(586, 66);
            this.button2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(46, 35);
            this.button2.TabIndex = 1;
            this.toolTip1.SetToolTip(this.button2, "Projektbasisverzeichnis wechseln");
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.button1.Location = new System.Drawing.Point(586, 26);
            this.button1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(46, 35);
            this.button1.TabIndex = 1;
            this.toolTip1.SetToolTip(this.button1, "Speicherort für die Projektdatenbank wählen");
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // TextboxProjectBaseDir
            // 
            this.TextboxProjectBaseDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TextboxProjectBaseDir.DecimalPointAsComma = false;
            this.TextboxProjectBaseDir.InValidChars = "";
            this.TextboxProjectBaseDir.IsNumeric = false;
            this.TextboxProjectBaseDir.Location = new System.Drawing.Point(194, 71);
            this.TextboxProjectBaseDir.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TextboxProjectBaseDir.Name = "TextboxProjectBaseDir";
            this.TextboxProjectBaseDir.Size = new System.Drawing.Size(382, 26);
            this.TextboxProjectBaseDir.TabIndex = 0;
            this.toolTip1.SetToolTip(this.TextboxProjectBaseDir, "Basisverzeichnis beim Erzeugen neuer Projekte");
            this.TextboxProjectBaseDir.ValidChars = "";
            this.TextboxProjectBaseDir.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
            // 
            // TextboxProjectDirectory
            // 
            this.TextboxProjectDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TextboxProjectDirectory.DecimalPointAsComma = false;
            this.TextboxProjectDirectory.InValidChars = "";
            this.TextboxProjectDirectory.IsNumeric = false;
            this.TextboxProjectDirectory.Location = new System.Drawing.Point(194, 31);
            this.TextboxProjectDirectory.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TextboxProjectDirectory.Name = "TextboxProjectDirectory";
            this.TextboxProjectDirectory.Size = new System.Drawing.Size(382, 26);
            this.TextboxProjectDirectory.TabIndex = 0;
            this.toolTip1.SetToolTip(this.TextboxProjectDirectory, "Speicherort der Projektdatenbank");
            this.TextboxProjectDirectory.ValidChars = "";
            this.TextboxProjectDirectory.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
            // 
            // tabPageOnline
            // 
            this.tabPageOnline.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageOnline.Controls.Add(this.ctrlProxySettings);
            this.tabPageOnline.Controls.Add(this.groupBoxServicepack);
            this.tabPageOnline.Location = new System.Drawing.Point(4, 29);
            this.tabPageOnline.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageOnline.Name = "tabPageOnline";
            this.tabPageOnline.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageOnline.Size = new System.Drawing.Size(672, 469);
            this.tabPageOnline.TabIndex = 3;
            this.tabPageOnline.Text = "Online";
            // 
            // ctrlProxySettings
            // 
            this.ctrlProxySettings.DefaultProxyChecked = false;
            this.ctrlProxySettings.Location = new System.Drawing.Point(15, 21);
            this.ctrlProxySettings.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.ctrlProxySettings.Name = "ctrlProxySettings";
            this.ctrlProxySettings.ProxyChecked = false;
            this.ctrlProxySettings.ProxyName = "";
            this.ctrlProxySettings.ProxyPassword = "";
            this.ctrlProxySettings.ProxyPort = "";
            this.ctrlProxySettings.ProxyUser = "";
            this.ctrlProxySettings.Size = new System.Drawing.Size(644, 271);
            this.ctrlProxySettings.TabIndex = 2;
            // 
            // groupBoxServicepack
            // 
            this.groupBoxServicepack.Controls.Add(this.checkBoxUpdate);
            this.groupBoxServicepack.Location = new System.Drawing.Point(15, 331);
            this.groupBoxServicepack.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBoxServicepack.Name = "groupBoxServicepack";
            this.groupBoxServicepack.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBoxServicepack.Size = new System.Drawing.Size(644, 81);
            this.groupBoxServicepack.TabIndex = 1;
            this.groupBoxServicepack.TabStop = false;
            this.groupBoxServicepack.Text = "Servicepack-Download";
            // 
            // checkBoxUpdate
            // 
            this.checkBoxUpdate.AutoSize = true;
            this.checkBoxUpdate.Location = new System.Drawing.Point(15, 39);
            this.checkBoxUpdate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxUpdate.Name = "checkBoxUpdate";
            this.checkBoxUpdate.Size = new System.Drawing.Size(587, 24);
            this.checkBoxUpdate.TabIndex = 1;
            this.checkBoxUpdate.Text = "Onlineverfügbarkeit eines SelraTix-Servicepacks beim Programmstart prüfen";
            this.checkBoxUpdate.UseVisualStyleBackColor = true;
            this.checkBoxUpdate.CheckedChanged += new System.EventHandler(this.checkBoxUpdate_CheckedChanged);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Location = new System.Drawing.Point(562, 531);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(135, 38);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Text = "&Übernehmen";
            this.toolTip1.SetToolTip(this.buttonSave, "Änderungen speichern und weitere Änderungen vornehmen");
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(405, 531);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(135, 38);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Abbrechen";
            this.toolTip1.SetToolTip(this.buttonCancel, "Dialog beenden (Änderungen werden verworfen)");
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // directorySearcher1
            // 
            this.directorySearcher1.ClientTimeout = System.TimeSpan.Parse("-00:00:01");
            this.directorySearcher1.ServerPageTimeLimit = System.TimeSpan.Parse("-00:00:01");
            this.directorySearcher1.ServerTimeLimit = System.TimeSpan.Parse("-00:00:01");
            // 
            // dlgExtras
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(716, 586);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.tabExtras);
            this.Controls.Add(this.buttonOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgExtras";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Voreinstellungen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgExtras_FormClosing);
            this.tabExtras.ResumeLayout(false);
            this.tabPageCommon.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBoxUserName.ResumeLayout(false);
            this.groupBoxUserName.PerformLayout();
            this.groupBoxEnd.ResumeLayout(false);
            this.groupBoxEnd.PerformLayout();
            this.groupBoxStart.ResumeLayout(false);
            this.groupBoxStart.PerformLayout();
            this.tabPageACAD.ResumeLayout(false);
            this.tabPageACAD.PerformLayout();
            this.groupBoxCADSettings.ResumeLayout(false);
            this.groupBoxCADSettings.PerformLayout();
            this.tabPageProjects.ResumeLayout(false);
            this.tabPageProjects.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFolderNames)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageOnline.ResumeLayout(false);
            this.groupBoxServicepack.ResumeLayout(false);
            this.groupBoxServicepack.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
