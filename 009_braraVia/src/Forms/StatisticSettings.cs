/*
 * Modal dialog where the user picks which optional analyses the statistic runs: deviating area
 * designations, island subtraction and polygon geometry checks. On load, each checkbox is filled
 * from an integer value under the "\ScAnalysis" subkey, which is read through ScProduct. On
 * accept, the three checkbox states are handed to StatisticPalette.UpdateReadableData. The static
 * Show creates a fresh instance, runs it modally, disposes it and reports whether the result was
 * OK.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using braraVia.AutoCAD;
using braraVia.SelraTix;

namespace braraVia.Forms
{
    /// <summary>
    /// Summary description for StatisticSettings.
    /// </summary>
    public class StatisticSettings : AcStdModal
    {
        private System.Windows.Forms.Label txtInfo;
        private System.Windows.Forms.Label txtPolygon;
        private System.Windows.Forms.Label txtIslands;
        private System.Windows.Forms.Label txtSonder;
        private System.Windows.Forms.CheckBox chbPolygon;
        private System.Windows.Forms.CheckBox chbIslands;
        private System.Windows.Forms.CheckBox chbSonder;
        private System.Windows.Forms.GroupBox frmSettings;

        /// <summary>
        /// Der Konstruktor.
        /// </summary>
        public StatisticSettings()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #region <InitializeComponent()>

        /// <summary>
        /// Initialisierung der Steuerelemente.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StatisticSettings));
            frmSettings = new System.Windows.Forms.GroupBox();
            txtInfo = new System.Windows.Forms.Label();
            txtPolygon = new System.Windows.Forms.Label();
            txtIslands = new System.Windows.Forms.Label();
            txtSonder = new System.Windows.Forms.Label();
            chbPolygon = new System.Windows.Forms.CheckBox();
            chbIslands = new System.Windows.Forms.CheckBox();
            chbSonder = new System.Windows.Forms.CheckBox();
            frmSettings.SuspendLayout();
            SuspendLayout();
            // 
            // pbHelp
            // 
            pbHelp.Location = new System.Drawing.Point(270, 352);
            pbHelp.TabIndex = 3;
            // 
            // pbCancel
            // 
            pbCancel.Location = new System.Drawing.Point(176, 352);
            pbCancel.TabIndex = 2;
            // 
            // pbAccept
            // 
            pbAccept.Location = new System.Drawing.Point(82, 352);
            pbAccept.Click += new System.EventHandler(pbAccept_Click);
            // 
            // frmSettings
            // 
            frmSettings.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                  | System.Windows.Forms.AnchorStyles.Left)
                                 | System.Windows.Forms.AnchorStyles.Right;
            frmSettings.Controls.Add(this.txtInfo);
            frmSettings.Controls.Add(this.txtPolygon);
            frmSettings.Controls.Add(this.txtIslands);
            frmSettings.Controls.Add(this.txtSonder);
            frmSettings.Controls.Add(this.chbPolygon);
            frmSettings.Controls.Add(this.chbIslands);
            frmSettings.Controls.Add(this.chbSonder);
            frmSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            frmSettings.Location = new System.Drawing.Point(12, 12);
            frmSettings.Name = "frmSettings";
            frmSettings.Size = new System.Drawing.Size(346, 334);
            frmSettings.TabIndex = 1;
            frmSettings.TabStop = false;
            frmSettings.Text = "Aktivieren Sie die auszuwertenden Daten:";
            // 
            // txtInfo
            // 
            txtInfo.Location = new System.Drawing.Point(6, 24);
            txtInfo.Name = "txtInfo";
            txtInfo.Size = new System.Drawing.Size(333, 85);
            txtInfo.TabIndex = 0;
            txtInfo.Text = resources.GetString("txtInfo.Text");
            // 
            // txtPolygon
            // 
            txtPolygon.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                | System.Windows.Forms.AnchorStyles.Right;
            txtPolygon.Location = new System.Drawing.Point(24, 278);
            txtPolygon.Margin = new System.Windows.Forms.Padding(0);
            txtPolygon.Name = "txtPolygon";
            txtPolygon.Size = new System.Drawing.Size(315, 48);
            txtPolygon.TabIndex = 6;
            txtPolygon.Text =
                "Die Geometrie von Flächenpolygonen wird auf doppelte Punkte und Schnittpunkte mit anderen Segmenten derselben Polylinie geprüft.";
            // 
            // txtIslands
            // 
            txtIslands.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                | System.Windows.Forms.AnchorStyles.Right;
            txtIslands.Location = new System.Drawing.Point(24, 207);
            txtIslands.Margin = new System.Windows.Forms.Padding(0);
            txtIslands.Name = "txtIslands";
            txtIslands.Size = new System.Drawing.Size(315, 48);
            txtIslands.TabIndex = 4;
            txtIslands.Text =
                "Der Flächeninhalt von Polygonen mit konkurrierender Nutzung wird von der Fläche subtrahiert, die sie umgibt.";
            // 
            // txtSonder
            // 
            txtSonder.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                               | System.Windows.Forms.AnchorStyles.Right;
            txtSonder.Location = new System.Drawing.Point(24, 134);
            txtSonder.Margin = new System.Windows.Forms.Padding(0);
            txtSonder.Name = "txtSonder";
            txtSonder.Size = new System.Drawing.Size(315, 48);
            txtSonder.TabIndex = 2;
            txtSonder.Text =
                "Abweichende Gebietsbezeichnungen sind zusätzliche Sachinformationen, die die Flächennutzung weiter konkretisieren.";
            // 
            // chbPolygon
            // 
            chbPolygon.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                | System.Windows.Forms.AnchorStyles.Right;
            chbPolygon.Location = new System.Drawing.Point(6, 256);
            chbPolygon.Name = "chbPolygon";
            chbPolygon.Size = new System.Drawing.Size(333, 20);
            chbPolygon.TabIndex = 5;
            chbPolygon.Text = "&Polygone automatisch prüfen";
            // 
            // chbIslands
            // 
            chbIslands.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                | System.Windows.Forms.AnchorStyles.Right;
            chbIslands.Location = new System.Drawing.Point(6, 185);
            chbIslands.Name = "chbIslands";
            chbIslands.Size = new System.Drawing.Size(333, 20);
            chbIslands.TabIndex = 3;
            chbIslands.Text = "&Inseln automatisch berechnen";
            // 
            // chbSonder
            // 
            chbSonder.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                               | System.Windows.Forms.AnchorStyles.Right;
            chbSonder.Location = new System.Drawing.Point(6, 112);
            chbSonder.Name = "chbSonder";
            chbSonder.Size = new System.Drawing.Size(333, 20);
            chbSonder.TabIndex = 1;
            chbSonder.Text = "Abweichende &Gebietsbezeichnung ermitteln";
            // 
            // StatisticSettings
            // 
            ClientSize = new System.Drawing.Size(370, 388);
            Controls.Add(this.frmSettings);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Help = "d_34_STATISTIC_SETTINGS";
            Name = "StatisticSettings";
            Text = "SelraTix-Statistik";
            Load += new System.EventHandler(StatisticSettings_Load);
            Controls.SetChildIndex(this.frmSettings, 0);
            Controls.SetChildIndex(this.pbHelp, 0);
            Controls.SetChildIndex(this.pbCancel, 0);
            Controls.SetChildIndex(this.pbAccept, 0);
            frmSettings.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region <Konfiguration>

        /// <summary>
        /// Liest eine Einstellungs-Variable ein.
        /// </summary>
        /// <param name="strKey">Name der Variable</param>
        /// <returns>Wert der Variable</returns>
        private static bool ReadSetting(string strKey)
        {
            // Stays false when the value is missing or has another type, so an absent setting
            // reads as unchecked.
            bool retVal = false;

            // Konfiguration lesen
            object regVal = ScProduct.ScSubKeyValueGet(@"\ScAnalysis", strKey);

            // The type test is exact: a stored int 1 gives true, while int 0 or 2 gives false, and
            // a string "1" also gives false.
            if ((regVal != null) && (regVal.GetType() == typeof(int)))
                retVal = (Convert.ToInt32(regVal) == 1);

            return retVal;
        }
        /// <summary>
        /// Schreibt eine Einstellungs-Variable weg.
        /// </summary>
        /// <param name="strKey">Name der Variable</param>
        /// <param name="doSet">Wert der Variable</param>
        private static void WriteSetting(string strKey, bool doSet)
        {
            // Konfiguration setzen
            ScProduct.ScSubKeyValueSet(@"\ScAnalysis", strKey, (doSet ? 1 : 0));
        }

        #endregion

        #region <Ereignisbehandlung>

        private void StatisticSettings_Load(object sender, System.EventArgs e)
        {
            // Sets the group box font to the info label's font, so the caption and the text inside
            // it look the same.
            frmSettings.Font = txtInfo.Font;

            // These key names must match the ones written elsewhere; WriteSetting stores 1 or 0,
            // which fits the == 1 test in ReadSetting.
            chbSonder.Checked = ReadSetting("ScStatisticAnalyseSpecialTypus");
            chbIslands.Checked = ReadSetting("ScStatisticAnalyseIslands");
            chbPolygon.Checked = ReadSetting("ScStatisticAnalysePolygonGeometry");
        }

        private void pbAccept_Click(object sender, System.EventArgs e)
        {
            // Passes the current checkbox states in a fixed order: deviating designation, islands,
            // then polygon geometry.
            StatisticPalette.UpdateReadableData(chbSonder.Checked, chbIslands.Checked, chbPolygon.Checked);
        }

        #endregion

        #region <Public Sub>
        /// <summary>
        /// Anzeige des Dialogs
        /// </summary>
        /// <returns><b>true</b>, wenn der Dialog mit OK bestätigt wurde.</returns>
        public static bool Show()
        {
            bool retVal = false;
            StatisticSettings ScStatisticSettings = new StatisticSettings();
            // ShowDialog blocks until the form closes, so retVal reflects the button the user
            // ended with.
            retVal = (ScStatisticSettings.ShowDialog() == DialogResult.OK);
            // A form shown with ShowDialog is not disposed when it closes, so it is released here
            // after the result has been read.
            ScStatisticSettings.Dispose();

            return retVal;
        }
        #endregion
    }
}
