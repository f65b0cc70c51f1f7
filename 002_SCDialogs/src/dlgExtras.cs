/*
 * Shows and edits the program's stored preferences across four tabs, reading and writing each
 * value through SCStd user settings. InitControls fills every control from the stored settings and
 * then disables OK and Save. Edit events re-enable those buttons, and buttonSave_Click writes all
 * values back; OK saves first and then closes. The platform-manager button starts an external
 * program together with a 500 ms timer, which keeps reloading the read-only CAD fields through
 * UpdateCADInfo until the user saves or closes the dialog. On closing, the dialog stores the
 * selected tab index, and the parameterless constructor restores it the next time.
 */
using System;
using System.DirectoryServices;
using System.Drawing;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using HPClasses;
using HPControls;
using HPCrypt;
using SCStandard;

namespace SCDialogs {
    //--- Dialog-Box: Voreinstellungen des Programms
    public partial class dlgExtras : Form {
        /// <summary>
        /// Polls the CAD settings while the external platform manager runs. It stays null until
        /// buttonPlatformManager_Click creates it, is stopped by a save, and is disposed on close.
        /// </summary>
        private Timer m_Timer;

        /// <summary>
        /// InitControls disables OK and Save as its last step, so any change events raised while it
        /// loads values leave both buttons disabled.
        /// </summary>
        public dlgExtras() {
            InitializeComponent();
            ctrlProxySettings.TextChanged += ctrlProxySettings_TextChanged;
            ctrlProxySettings.CheckedChanged += ctrlProxySettings_CheckedChanged;
            InitControls();

            // Restores the index saved by dlgExtras_FormClosing. A value of 0 or below keeps the
            // first tab, which is already the designer default.
            int i = SCStd.GetUserSettingAsInt("DIALOG", "EXTRAS_TAB");
            if (i > 0) {
                tabExtras.SelectedIndex = i;
            }
        }

        /// <summary>
        /// Opens on the tab whose control Name matches, e.g. "tabPageOnline". An unknown name
        /// leaves the first tab selected, and the stored tab index is not used by this constructor.
        /// </summary>
        public dlgExtras(string TabPageName) {
            InitializeComponent();
            InitControls();
            ctrlProxySettings.TextChanged += ctrlProxySettings_TextChanged;
            ctrlProxySettings.CheckedChanged += ctrlProxySettings_CheckedChanged;

            TabPage tabPage = tabExtras.TabPages[TabPageName];
            if (tabPage != null) {
                tabExtras.SelectedTab = tabPage;
            }
        }

        //-----------------------------------------------------------------------
        //--- Buttons OK und Abbrechen in der rechten unteren Ecke des Dialogs
        //-----------------------------------------------------------------------
        private void buttonOK_Click(object sender, EventArgs e) {
            // Saving runs before Close so the values are stored before FormClosing records the tab
            // index and disposes the timer.
            buttonSave_Click(sender, e);
            Close();
        }

        //--------------------------------------------------------------
        //--- Aufbau des Dialogs vorbereiten
        //--------------------------------------------------------------
        private void InitControls() {
            //--- 1. REGISTER: Allgemein
            //--------------------------------
            checkBoxLicences.Checked = SCStd.GetUserSettingAsInt("PROGRAMMSTART", "AUTOLIZENZ") == 1;
            // Each flag counts as checked only when the stored value is 1; any other value leaves
            // the box unchecked.
            checkBoxOpenProject.Checked = SCStd.GetUserSettingAsInt("PROGRAMMSTART", "PROJEKTOEFFNEN") == 1;
            checkBoxConfirmExit.Checked = SCStd.GetUserSettingAsInt("PROGRAMMENDE", "SCHLIESSENBESTAETIGEN") == 1;
            checkBoxConfirmCADExit.Checked = SCStd.GetUserSettingAsInt("PROGRAMMENDE", "CADSCHLIESSENBESTAETIGEN") == 1;

            //--- 1. REGISTER: Allgemein: Benutzernname
            //--------------------------------
            string strUserName = SCStd.GetUserSettingAsString("ALLGEMEIN", "USERNAME");
            if (strUserName.Length == 0) {
                strUserName = WindowsIdentity.GetCurrent().Name;
                if (strUserName.Contains("\\"))
                    strUserName = strUserName.Substring(strUserName.LastIndexOf("\\") + 1);
            }

            TextboxUserName.Text = strUserName;
            TextboxCharacters.Text = SCStd.GetUserSettingAsString("ALLGEMEIN", "UNGÜLTIGEZEICHEN");
            checkBoxUpperCase.Checked = SCStd.GetUserSettingAsInt("PROJEKTEXPLORER", "ORDERNOCASE") == 1;

            //--- 3. REGISTER: Projekte: Projektordner
            //--------------------------------
            //---t Bezeichnungen für die Projektordner
            System.Collections.Generic.List<string> lsFolderNames = SCStd.GetTabPageNames();

            //---t Speicherort der Projektdatenbank
            TextboxProjectBaseDir.Text = SCStd.GetUserSettingAsString("PROJEKTE", "BASISVERZEICHNIS");
            string strProject = SCStd.GetUserSettingAsString("PROJEKTE", "PROJEKTVERZEICHNIS");
            // An empty stored project directory falls back to the directory returned by
            // SCStd.GetDBKDir().
            if (strProject.Length == 0)
                strProject = SCStd.GetDBKDir();

            TextboxProjectDirectory.Text = strProject;

            //---t Namen der Projektordner anpassen
            dataGridViewFolderNames.ColumnCount = 2;
            // The grid gets two columns; the first holds fixed labels and is read-only, so only
            // the names in the second column can be edited.
            dataGridViewFolderNames.RowHeadersVisible = false;
            dataGridViewFolderNames.Columns[0].Name = "Ordner";
            dataGridViewFolderNames.Columns[1].Name = "Bezeichnung";
            dataGridViewFolderNames.Columns[0].ReadOnly = true;

            // Exactly six rows are built, and lsFolderNames must hold at least six entries or the
            // indexer throws. Row i is saved later under key "0" + (i + 1), so the row order must
            // stay fixed.
            for (int i = 0; i < 6; i++) {
                string[] aFolderNames = new string[2];
                aFolderNames[0] = (i + 1).ToString() + ". Projektordner";
                aFolderNames[1] = lsFolderNames[i];
                dataGridViewFolderNames.Rows.Add(aFolderNames);
            }

            foreach (DataGridViewRow Row in dataGridViewFolderNames.Rows) {
                // Lowering MinimumHeight to 10 lets each row shrink to the font height plus 4; a
                // font height of 20 gives 24-pixel rows.
                Row.MinimumHeight = 10;
                Row.Height = dataGridViewFolderNames.Font.Height + 4;
            }

            //---t Breite der Spalten dynamisch anpassen 
            dataGridViewFolderNames.Columns[0].Width = dataGridViewFolderNames.Width / 3;
            dataGridViewFolderNames.Columns[1].Width = dataGridViewFolderNames.Width - dataGridViewFolderNames.Columns[0].Width - 20;

            dataGridViewFolderNames.AutoResizeRows();

            //--- 2. REGISTER: CAD Plattform: Einstellungen
            //--------------------------------
            UpdateCADInfo(null, null);
            checkBoxMaximizeCAD.Checked = SCStd.GetUserSettingAsInt("CAD", "MAXIMIZESCREEN") == 1;
            checkBoxSignothek.Checked = SCStd.GetUserSettingAsInt("CAD", "CALLSIGNOTHEKATSTART") == 1;

            //--- 4. REGISTER: Online, Einstellungen Servicepack
            //-------------------------------
            checkBoxUpdate.Checked = SCStd.GetUserSettingAsInt("ONLINE", "AUTOUPDATE") == 1;

            //--- 4. REGISTER: Online, Proxy-Einstellungen
            //-------------------------------
            ctrlProxySettings.Enabled = SCStd.GetUserSettingAsString("ONLINE", "PROXYALLUSERS", "ALLUSERS") != "1";
            string strUser = ctrlProxySettings.Enabled ? SCStd.ShortUserName(true) : "ALLUSERS";

            ctrlProxySettings.ProxyChecked = SCStd.GetUserSettingAsString("ONLINE", "PROXYVERWENDEN", strUser) == "1";
            ctrlProxySettings.DefaultProxyChecked = SCStd.GetUserSettingAsString("ONLINE", "DEFAULTPROXYVERWENDEN", strUser) == "1";
            ctrlProxySettings.ProxyName = SCStd.GetUserSettingAsString("ONLINE", "PROXYNAME", strUser);
            ctrlProxySettings.ProxyUser = SCStd.GetUserSettingAsString("ONLINE", "PROXYUSER", strUser);
            // The stored password is decrypted with exactly the arguments buttonSave_Click passes
            // to HP_Crypt.Encrypt; both calls must stay identical or stored passwords can no
            // longer be read back.
            ctrlProxySettings.ProxyPassword = HP_Crypt.Decrypt(SCStd.GetUserSettingAsString("ONLINE", "PROXYPASSWORD", strUser), "<PASSPHRASE>", "<SALT>", "MD5", 1, "<IV-PLACEHOLDER>", 256);
            ctrlProxySettings.ProxyPort = SCStd.GetUserSettingAsString("ONLINE", "PROXYPORT", strUser);

            //--- 7. Buttons Speichern und Abbrechen
            //------------------------------------
            buttonOK.Enabled = false;
            buttonSave.Enabled = false;
        }

        //----------------------------------------------------------
        //--- Buttons rechts unten im Dialog-Fenster
        //----------------------------------------------------------
        private void buttonCancel_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Writes every control back to the user settings, storing check boxes as "1" or "0", and
        /// then disables the buttons until the next edit.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e) {
            //--- 1. REGISTER: Allgemein
            //------------------------------ 
            SCStd.SetUserSetting("PROGRAMMSTART", "AUTOLIZENZ", checkBoxLicences.Checked ? "1" : "0");
            SCStd.SetUserSetting("PROGRAMMSTART", "PROJEKTOEFFNEN", checkBoxOpenProject.Checked ? "1" : "0");
            SCStd.SetUserSetting("PROGRAMMENDE", "SCHLIESSENBESTAETIGEN", checkBoxConfirmExit.Checked ? "1" : "0");
            SCStd.SetUserSetting("PROGRAMMENDE", "CADSCHLIESSENBESTAETIGEN", checkBoxConfirmCADExit.Checked ? "1" : "0");

            SCStd.SetUserSetting("ALLGEMEIN", "USERNAME", TextboxUserName.Text);

            SCStd.SetUserSetting("ALLGEMEIN", "UNGÜLTIGEZEICHEN", TextboxCharacters.Text);
            SCStd.SetUserSetting("ONLINE", "AUTOUPDATE", checkBoxUpdate.Checked ? "1" : "0");
            // Proxy values are written only when the control is enabled, so values shared by all
            // users are never overwritten from this dialog.
            if (ctrlProxySettings.Enabled) {
                SCStd.SetUserSetting("ONLINE", "PROXYVERWENDEN", ctrlProxySettings.ProxyChecked ? "1" : "0");
                SCStd.SetUserSetting("ONLINE", "DEFAULTPROXYVERWENDEN", ctrlProxySettings.DefaultProxyChecked ? "1" : "0");
                SCStd.SetUserSetting("ONLINE", "PROXYNAME", ctrlProxySettings.ProxyName);
                SCStd.SetUserSetting("ONLINE", "PROXYUSER", ctrlProxySettings.ProxyUser);
                SCStd.SetUserSetting("ONLINE", "PROXYPASSWORD", HP_Crypt.Encrypt(ctrlProxySettings.ProxyPassword, "<PASSPHRASE>", "<SALT>", "MD5", 1, "<IV-PLACEHOLDER>", 256));
                SCStd.SetUserSetting("ONLINE", "PROXYPORT", ctrlProxySettings.ProxyPort);
            }

            //--- 2. REGISTER: CAD-Plattform
            //------------------------------
            SCStd.SetUserSetting("CAD", "MAXIMIZESCREEN", checkBoxMaximizeCAD.Checked ? "1" : "0");
            SCStd.SetUserSetting("CAD", "CALLSIGNOTHEKATSTART", checkBoxSignothek.Checked ? "1" : "0");
            // Passes the same Signothek flag as 1 or 0 to SCStd.CheckSignothekAtStartup right
            // after storing it.
            SCStd.CheckSignothekAtStartup(checkBoxSignothek.Checked ? 1 : 0);

            //--- 3. REGISTER: Projekte: Projektmappe
            //-------------------------------
            //---t Namen der Projektordner
            SCStd.SetUserSetting("PROJEKTMAPPE_NAMEN", "01", dataGridViewFolderNames.Rows[0].Cells[1].Value.ToString(), "ALLUSERS");
            SCStd.SetUserSetting("PROJEKTMAPPE_NAMEN", "02", dataGridViewFolderNames.Rows[1].Cells[1].Value.ToString(), "ALLUSERS");
            SCStd.SetUserSetting("PROJEKTMAPPE_NAMEN", "03", dataGridViewFolderNames.Rows[2].Cells[1].Value.ToString(), "ALLUSERS");
            SCStd.SetUserSetting("PROJEKTMAPPE_NAMEN", "04", dataGridViewFolderNames.Rows[3].Cells[1].Value.ToString(), "ALLUSERS");
            SCStd.SetUserSetting("PROJEKTMAPPE_NAMEN", "05", dataGridViewFolderNames.Rows[4].Cells[1].Value.ToString(), "ALLUSERS");
            SCStd.SetUserSetting("PROJEKTMAPPE_NAMEN", "06", dataGridViewFolderNames.Rows[5].Cells[1].Value.ToString(), "ALLUSERS");

            //---t Sortierung im Projektexplorer
            SCStd.SetUserSetting("PROJEKTEXPLORER", "ORDERNOCASE", checkBoxUpperCase.Checked ? "1" : "0");

            //---t Speicherung der Verzeichnisse
            if (TextboxProjectBaseDir.Text.Length > 0 && !TextboxProjectBaseDir.Text.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                TextboxProjectBaseDir.Text = TextboxProjectBaseDir.Text + Path.DirectorySeparatorChar;
            }
            if (TextboxProjectDirectory.Text.Length > 0 && !TextboxProjectDirectory.Text.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                TextboxProjectDirectory.Text = TextboxProjectDirectory.Text + Path.DirectorySeparatorChar;
            }
            SCStd.SetUserSetting("PROJEKTE", "BASISVERZEICHNIS", TextboxProjectBaseDir.Text);
            SCStd.SetUserSetting("PROJEKTE", "PROJEKTVERZEICHNIS", TextboxProjectDirectory.Text);

            //--- nach dem Speichern erstmal die Buttons deaktivieren
            buttonSave.Enabled = false;
            buttonOK.Enabled = false;
            if (m_Timer != null && m_Timer.Enabled) {
                m_Timer.Enabled = false;
            }
        }

        /// <summary>
        /// Enables both buttons whenever no proxy is used, or when a proxy is used and both name
        /// and port are non-empty. For example, proxy checked with name "proxy" and an empty port
        /// disables both.
        /// </summary>
        private void CheckButtons() {
            //--- die Buttons Speichern und OK sollen nur enabled sein, wenn mindestens eine Änderung vorgenommen wurde.
            //--- Somit ist derzeit nur das Kontrollkästchen "[] Verwende Proxy-Server für LAN..." relevant.

            buttonSave.Enabled = (ctrlProxySettings.ProxyChecked && ctrlProxySettings.ProxyName.Length > 0 && ctrlProxySettings.ProxyPort.Length > 0) || !ctrlProxySettings.ProxyChecked;
            buttonOK.Enabled = (ctrlProxySettings.ProxyChecked && ctrlProxySettings.ProxyName.Length > 0 && ctrlProxySettings.ProxyPort.Length > 0) || !ctrlProxySettings.ProxyChecked;
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e) {
            // Shared by the start and exit check boxes, so their edits pass the same proxy
            // completeness rule.
            CheckButtons();
        }

        private void Textbox_TextChanged(object sender, EventArgs e) {
            // Shared by the user name, invalid characters and both directory textboxes; it also
            // fires when buttonSave_Click appends a separator.
            CheckButtons();
        }

        private void checkBoxMaximizeCAD_CheckedChanged(object sender, EventArgs e) {
            // Goes through the proxy rule, unlike checkBoxUpdate_CheckedChanged, which enables the
            // buttons without it.
            CheckButtons();
        }

        private void checkBoxSignothek_CheckedChanged(object sender, EventArgs e) {
            CheckButtons();
        }

        private void buttonPlatformManager_Click(object sender, EventArgs e) {
            string strFileName = SCStd.GetCADManagerFileName();
            // If the manager executable is missing, the click does nothing: no timer is created
            // and no process is started.
            if (File.Exists(strFileName)) {
                // Any earlier timer is disposed first, so repeated clicks leave only one timer
                // polling.
                if (m_Timer != null) {
                    m_Timer.Dispose();
                }
                // Ticks every 500 ms and reruns UpdateCADInfo, so values written by the external
                // manager show up while this dialog stays open.
                m_Timer = new Timer {Interval = 500};
                m_Timer.Tick += UpdateCADInfo;
                m_Timer.Enabled = true;

                // Starts the manager with the "/MANAGER" argument; the dialog does not wait for it
                // to exit.
                System.Diagnostics.Process.Start(strFileName, "/MANAGER");
            }
        }

        private void UpdateCADInfo(object source, EventArgs e) {
            // Any "* " is removed from the stored product name before it is shown.
            hpTextboxCADPlattform.Text = SCStd.GetUserSettingAsString("CAD", "PRODUCT").Replace("* ", "");
            hpTextboxProfile.Text = SCStd.GetUserSettingAsString("CAD", "CADUSERPROFILE");
            hpTextboxTemplate.Text = SCStd.GetUserSettingAsString("CAD", "TEMPLATE");

            // The ToUpper comparison matches "Brics" in any letter case. For such platforms the
            // Signothek box is shown only when the EXTRAS flag is 1; for all other platforms it is
            // always shown.
            if (hpTextboxCADPlattform.Text.ToUpper().Contains("BRICS")) {
                checkBoxSignothek.Visible = SCStd.GetUserSettingAsInt("EXTRAS", "BRICSCAD_SIGNOTHEKLADENZEIGEN") == 1;
            }
            else {
                checkBoxSignothek.Visible = true;
            }

            // Mode "0" names the program directory, "1" a project folder, and "2" a fixed path.
            // Any other value, including an empty one, leaves the field empty.
            string iDir = SCStd.GetUserSettingAsString("CAD", "PLOTSTYLEDIRECTORY");
            string strDir = string.Empty;
            switch (iDir) {
                case "0":
                    strDir = "SelraTix-Verzeichnis";
                    break;
                case "1":
                    // The stored number is an index into the folder names, so 2 selects the third
                    // name.
                    int iProjDir = SCStd.GetUserSettingAsInt("CAD", "PLOTSTYLEPROJECTDIRECTORY");
                    System.Collections.Generic.List<string> aNames = SCStd.GetTabPageNames();
                    strDir = "Projektverzeichnis (" + aNames[iProjDir] + ")";
                    break;
                case "2":
                    strDir = "freies Verzeichnis (" + SCStd.GetUserSettingAsString("CAD", "PLOTSTYLEFIXEDDIRECTORY") + ")";
                    break;
            }

            hpTextboxPlotstyle.Text = strDir;
        }

        private void button2_Click(object sender, EventArgs e) {
            //--- Dialog: Ordner auswählen
            var fDialog = new FolderBrowserDialog();

            // Preselects the current path, so confirming without choosing another folder keeps the
            // same directory.
            if (TextboxProjectBaseDir.Text.Length > 0)
                fDialog.SelectedPath = TextboxProjectBaseDir.Text;

            fDialog.ShowNewFolderButton = true;
            fDialog.Description = "Bitte wählen Sie das Basisverzeichnis für Projekte aus.";
            fDialog.ShowDialog();

            // Only a non-empty selection replaces the textbox; the resulting TextChanged event
            // then runs CheckButtons.
            if (fDialog.SelectedPath.Length > 0) {
                TextboxProjectBaseDir.Text = HPDirectory.CompletePath(fDialog.SelectedPath);
            }
        }

        private void button1_Click(object sender, EventArgs e) {
            //--- Dialog: Ordner auswählen
            var fDialog = new FolderBrowserDialog();

            // Same flow as button2_Click, but for the project database directory textbox.
            if (TextboxProjectDirectory.Text.Length > 0)
                fDialog.SelectedPath = TextboxProjectDirectory.Text;

            fDialog.ShowNewFolderButton = true;
            fDialog.Description = "Bitte wählen Sie ein Verzeichnis als Speicherort für die Projektdatenbank aus.";
            fDialog.ShowDialog();

            // The completed path lands in the textbox and is stored only when Save or OK runs.
            if (fDialog.SelectedPath.Length > 0) {
                TextboxProjectDirectory.Text = HPDirectory.CompletePath(fDialog.SelectedPath);
            }
        }

        private void dataGridViewFolderNames_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            // Enables both buttons without the proxy check that CheckButtons applies; the same
            // holds for the handlers below.
            buttonSave.Enabled = true;
            buttonOK.Enabled = true;
        }

        private void checkBoxUpperCase_CheckedChanged(object sender, EventArgs e) {
            // Any change to the sorting option enables Save and OK directly.
            buttonSave.Enabled = true;
            buttonOK.Enabled = true;
        }

        protected void ctrlProxySettings_TextChanged(object sender, EventArgs e) {
            // Wired in the constructors rather than the designer; it fires for any text edit
            // inside the proxy control.
            buttonSave.Enabled = true;
            buttonOK.Enabled = true;
        }

        protected void ctrlProxySettings_CheckedChanged(object sender, EventArgs e) {
            // Also wired in the constructors; it fires when either proxy check box in the control
            // changes.
            buttonSave.Enabled = true;
            buttonOK.Enabled = true;
        }

        private void checkBoxUpdate_CheckedChanged(object sender, EventArgs e) {
            // Enables the buttons whenever the servicepack check box changes, even if it is
            // switched back to its stored value.
            buttonSave.Enabled = true;
            buttonOK.Enabled = true;
        }

        private void dlgExtras_FormClosing(object sender, FormClosingEventArgs e) {
            // Stores the selected tab index even when the dialog is cancelled; the parameterless
            // constructor reads it back on the next opening.
            SCStd.SetUserSetting("DIALOG", "EXTRAS_TAB", tabExtras.SelectedIndex);
            if (m_Timer != null) {
                // The timer is stopped, disposed and set to null so no further tick can update
                // controls of the closing form.
                m_Timer.Enabled = false;
                m_Timer.Dispose();
                m_Timer = null;
            }
        }
    }
}
