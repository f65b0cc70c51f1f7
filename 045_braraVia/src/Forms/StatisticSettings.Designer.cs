using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using braraVia;
using braraVia.AutoCAD;
using braraVia.SelraTix;

namespace braraVia.Forms
{
	public class StatisticSettings : AcStdModal
    {
        private Label txtInfo;
        private Label txtPolygon;
        private Label txtIslands;
        private Label txtSonder;
        private CheckBox chbPolygon;
        private CheckBox chbIslands;
        private CheckBox chbSonder;
        private GroupBox frmSettings;

        public StatisticSettings()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticSettings));
            this.frmSettings = new System.Windows.Forms.GroupBox();
            this.txtInfo = new System.Windows.Forms.Label();
            this.txtPolygon = new System.Windows.Forms.Label();
            this.txtIslands = new System.Windows.Forms.Label();
            this.txtSonder = new System.Windows.Forms.Label();
            this.chbPolygon = new System.Windows.Forms.CheckBox();
            this.chbIslands = new System.Windows.Forms.CheckBox();
            this.chbSonder = new System.Windows.Forms.CheckBox();
            this.frmSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbHelp
            // 
            this.pbHelp.Location = new System.Drawing.Point(270, 352);
            this.pbHelp.TabIndex = 3;
            // 
            // pbCancel
            // 
            this.pbCancel.Location = new System.Drawing.Point(176, 352);
            this.pbCancel.TabIndex = 2;
            // 
            // pbAccept
            // 
            this.pbAccept.Location = new System.Drawing.Point(82, 352);
            this.pbAccept.Click += new System.EventHandler(this.pbAccept_Click);
            // 
            // frmSettings
            // 
            this.frmSettings.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.frmSettings.Controls.Add(this.txtInfo);
            this.frmSettings.Controls.Add(this.txtPolygon);
            this.frmSettings.Controls.Add(this.txtIslands);
            this.frmSettings.Controls.Add(this.txtSonder);
            this.frmSettings.Controls.Add(this.chbPolygon);
            this.frmSettings.Controls.Add(this.chbIslands);
            this.frmSettings.Controls.Add(this.chbSonder);
            this.frmSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.frmSettings.Location = new System.Drawing.Point(12, 12);
            this.frmSettings.Name = "frmSettings";
            this.frmSettings.Size = new System.Drawing.Size(346, 334);
            this.frmSettings.TabIndex = 1;
            this.frmSettings.TabStop = false;
            this.frmSettings.Text = "Aktivieren Sie die auszuwertenden Daten:";
            // 
            // txtInfo
            // 
            this.txtInfo.Location = new System.Drawing.Point(6, 24);
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(333, 85);
            this.txtInfo.TabIndex = 0;
            this.txtInfo.Text = resources.GetString("txtInfo.Text");
            // 
            // txtPolygon
            // 
            this.txtPolygon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPolygon.Location = new System.Drawing.Point(24, 278);
            this.txtPolygon.Margin = new System.Windows.Forms.Padding(0);
            this.txtPolygon.Name = "txtPolygon";
            this.txtPolygon.Size = new System.Drawing.Size(315, 48);
            this.txtPolygon.TabIndex = 6;
            this.txtPolygon.Text = "Die Geometrie von Flächenpolygonen wird auf doppelte Punkte und Schnittpunkte mit" +
    " anderen Segmenten derselben Polylinie geprüft.";
            // 
            // txtIslands
            // 
            this.txtIslands.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIslands.Location = new System.Drawing.Point(24, 207);
            this.txtIslands.Margin = new System.Windows.Forms.Padding(0);
            this.txtIslands.Name = "txtIslands";
            this.txtIslands.Size = new System.Drawing.Size(315, 48);
            this.txtIslands.TabIndex = 4;
            this.txtIslands.Text = "Der Flächeninhalt von Polygonen mit konkurrierender Nutzung wird von der Fläche s" +
    "ubtrahiert, die sie umgibt.";
            // 
            // txtSonder
            // 
            this.txtSonder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSonder.Location = new System.Drawing.Point(24, 134);
            this.txtSonder.Margin = new System.Windows.Forms.Padding(0);
            this.txtSonder.Name = "txtSonder";
            this.txtSonder.Size = new System.Drawing.Size(315, 48);
            this.txtSonder.TabIndex = 2;
            this.txtSonder.Text = "Abweichende Gebietsbezeichnungen sind zusätzliche Sachinformationen, die die Flä" +
    "chennutzung weiter konkretisieren.";
            // 
            // chbPolygon
            // 
            this.chbPolygon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chbPolygon.Location = new System.Drawing.Point(6, 256);
            this.chbPolygon.Name = "chbPolygon";
            this.chbPolygon.Size = new System.Drawing.Size(333, 20);
            this.chbPolygon.TabIndex = 5;
            this.chbPolygon.Text = "&Polygone automatisch prüfen";
            // 
            // chbIslands
            // 
            this.chbIslands.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chbIslands.Location = new System.Drawing.Point(6, 185);
            this.chbIslands.Name = "chbIslands";
            this.chbIslands.Size = new System.Drawing.Size(333, 20);
            this.chbIslands.TabIndex = 3;
            this.chbIslands.Text = "&Inseln automatisch berechnen";
            // 
            // chbSonder
            // 
            this.chbSonder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chbSonder.Location = new System.Drawing.Point(6, 112);
            this.chbSonder.Name = "chbSonder";
            this.chbSonder.Size = new System.Drawing.Size(333, 20);
            this.chbSonder.TabIndex = 1;
            this.chbSonder.Text = "Abweichende &Gebietsbezeichnung ermitteln";
            // 
            // StatisticSettings
            // 
            this.ClientSize = new System.Drawing.Size(370, 388);
            this.Controls.Add(this.frmSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Help = "d_34_STATISTIC_SETTINGS";
            this.Name = "StatisticSettings";
            this.Text = "SelraTix-Statistik";
            this.Load += new System.EventHandler(this.StatisticSettings_Load);
            this.Controls.SetChildIndex(this.frmSettings, 0);
            this.Controls.SetChildIndex(this.pbHelp, 0);
            this.Controls.SetChildIndex(this.pbCancel, 0);
            this.Controls.SetChildIndex(this.pbAccept, 0);
            this.frmSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private static bool ReadSetting(string strKey)
        {
            bool doSet = false;
            object oVal = ScProduct.ScSubKeyValueGet("\\ScAnalysis", strKey);
            if ((oVal != null) && (oVal.GetType() == typeof(int)))
                doSet = Convert.ToInt32(oVal) == 1;
            return doSet;
        }

        private static void WriteSetting(string strKey, bool doSet)
        {
            ScProduct.ScSubKeyValueSet("\\ScAnalysis", strKey, doSet ? 1 : 0);
        }

        private void StatisticSettings_Load(object sender, EventArgs e)
        {
            frmSettings.Font = txtInfo.Font;
            chbSonder.Checked = ReadSetting("ScStatisticAnalyseSpecialTypus");
            chbIslands.Checked = ReadSetting("ScStatisticAnalyseIslands");
            chbPolygon.Checked = ReadSetting("ScStatisticAnalysePolygonGeometry");
        }

        private void pbAccept_Click(object sender, EventArgs e)
        {
            Forms.StatisticPalette.UpdateReadableData(chbSonder.Checked, chbIslands.Checked, chbPolygon.Checked);
        }

        public static bool Show()
        {
            bool success = false;
            StatisticSettings oDlg = new StatisticSettings();
            success = oDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            oDlg.Dispose();
            return success;
        }
    }
}
