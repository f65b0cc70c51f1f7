/*
 * A modal dialog for editing the two visualization-type names stored under one ID. The constructor
 * loads both names and a maximum length through SCStd, fills the two text boxes and sets the info
 * label. Every edit in either box re-validates both names and enables or disables OK. OK writes
 * both names back through SCStd and closes with DialogResult.OK, while Cancel closes without
 * writing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using SelveDor;
using HPControls;
using SCStandard;

namespace SCDialogs
{
    public class dlgProfilesVisualizationNames : Form
    {
        private string m_UniqueID;
        /// <summary>
        /// Formatted default info text, put back into labelInfo once both names are valid again.
        /// </summary>
        private string m_LabelText;
        private Button buttonCancel;
        private Button buttonOK;
        private HPTextbox hpTextboxVisualizationName1;
        private Label labelBW;
        private HPTextbox hpTextboxVisualizationName2;
        private Label labelCO;
        private Label labelInfo;
        private ToolTip toolTip;
        private BindingSource dataTableBalanceAreaBindingSource;
        private DataSetBalanceArea dataSetBalanceArea;
        private IContainer components = null;

        public dlgProfilesVisualizationNames(string UniqueID)
        {
            InitializeComponent();
            CancelButton = buttonCancel;
            AcceptButton = buttonOK;

            m_UniqueID = UniqueID;

            // At least two entries are expected. Index 0 fills box 1 and index 1 fills box 2.
            string[] lstName = SCStd.GetVisualizationNames(UniqueID);
            int MaxLength = SCStd.GetUserSettingAsInt("DIALOG", "VISUALISIERUNG_TYPE_MAXLENGTH");

            // Must run before the Text assignments below. Setting Text fires the TextChanged
            // handler, which restores m_LabelText when the names are valid.
            InitLabelInfo();

            // Werte setzen
            hpTextboxVisualizationName1.MaxLength = MaxLength;
            hpTextboxVisualizationName2.MaxLength = MaxLength;
            hpTextboxVisualizationName1.Text = lstName[0];
            hpTextboxVisualizationName2.Text = lstName[1];
        }

        private void SetControlText1(string DialogID, Control.ControlCollection AllControls)
        {
            SetControlText1(DialogID, AllControls, null);
        }

        /// <summary>
        /// Looks up a caption, and optionally a tooltip, for each control in the DIALOGS table of
        /// SCSys.DB, keyed by dialog ID and control name.
        /// </summary>
        private void SetControlText1(string DialogID, Control.ControlCollection AllControls, ToolTip tooltip)
        {
            using (JALVOVO SCSysDB = new SelveDor.JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCSys.DB"), "DIALOGS"))
            {
                // Single quotes are doubled so an apostrophe stays inside the quoted filter
                // literal, e.g. O'Neil becomes O''Neil.
                string sDialogID = (DialogID ?? string.Empty).Replace("'", "''");
                foreach (System.Windows.Forms.Control control in AllControls)
                {
                    string sControlID = (control.Name ?? string.Empty).Replace("'", "''");
                    string sText = SCSysDB.GetString("CONTROL_TEXT", "DIALOG_ID='" + sDialogID + "' and CONTROL_ID='" + sControlID + "'");
                    // An empty result leaves the designer text unchanged.
                    if (sText.Length > 0)
                    {
                        control.Text = sText;
                    }
                    // Tooltip
                    if (tooltip != null)
                    {
                        // Tooltips are only read when a ToolTip is passed. The two-argument
                        // overload passes null, so it sets captions only.
                        string sToolTip = SCSysDB.GetString("CONTROL_TOOLTIP", "DIALOG_ID='" + sDialogID + "' and CONTROL_ID='" + sControlID + "'");
                        if (sToolTip.Length > 0)
                        {
                            // Tooltip setzen
                            tooltip.SetToolTip(control, sToolTip);
                        }
                    }
                }
            }
        }



        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Bezeichnung in die Datenbank schreiben
            SCStd.SetVisualizationNames(m_UniqueID, hpTextboxVisualizationName1.Text, hpTextboxVisualizationName2.Text);
            DialogResult = DialogResult.OK;
            Close();

        }

        /// <summary>
        /// Shared by both text boxes. The empty check takes priority over the duplicate check. The
        /// comparison ignores case, so "Abc" and "ABC" count as identical.
        /// </summary>
        private void hpTextboxVisualizationName_TextChanged(object sender, EventArgs e)
        {
            int iLength1 = hpTextboxVisualizationName1.Text.Length;
            int iLength2 = hpTextboxVisualizationName2.Text.Length;

            if (iLength1 == 0 || iLength2 == 0)
            {
                labelInfo.Text = "Die Bezeichnung für einen Visualisierungstyp darf nicht leer sein!";
            }
            else if (hpTextboxVisualizationName1.Text.ToUpper() == hpTextboxVisualizationName2.Text.ToUpper())
            {
                labelInfo.Text = "Die Bezeichnungen für die Visualisierungstypen dürfen nicht identisch sein!";
            }
            else
            {
                // Skips the assignment when the label already shows the default text.
                if (labelInfo.Text != m_LabelText)
                {
                    labelInfo.Text = m_LabelText;
                }
            }
            // Repeats both checks so OK is enabled only when neither error message applies.
            buttonOK.Enabled = iLength1 > 0 && iLength2 > 0 && hpTextboxVisualizationName1.Text.ToUpper() != hpTextboxVisualizationName2.Text.ToUpper();
        }

        private void InitLabelInfo()
        {
            int MaxLength = SCStd.GetUserSettingAsInt("DIALOG", "VISUALISIERUNG_TYPE_MAXLENGTH");
            // The setting is a format string whose {0} placeholder receives the maximum length,
            // e.g. 30.
            m_LabelText = string.Format(SCStd.GetUserSettingAsString("DIALOG", "VISUALISIERUNG_LABEL"), MaxLength);
            labelInfo.Text = m_LabelText;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The MaxLength values and labelInfo text set here are overwritten by the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(dlgProfilesVisualizationNames));
            buttonCancel = new Button();
            buttonOK = new Button();
            hpTextboxVisualizationName1 = new HPTextbox();
            labelBW = new Label();
            hpTextboxVisualizationName2 = new HPTextbox();
            labelCO = new Label();
            labelInfo = new Label();
            toolTip = new ToolTip(components);
            dataSetBalanceArea = new DataSetBalanceArea();
            dataTableBalanceAreaBindingSource = new BindingSource(components);
            ((ISupportInitialize)dataSetBalanceArea).BeginInit();
            ((ISupportInitialize)dataTableBalanceAreaBindingSource).BeginInit();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Location = new Point(362, 179);
            buttonCancel.Margin = new Padding(4, 5, 4, 5);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(141, 40);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "&Abbrechen";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // buttonOK
            // 
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Location = new Point(192, 179);
            buttonOK.Margin = new Padding(4, 5, 4, 5);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(143, 40);
            buttonOK.TabIndex = 4;
            buttonOK.Text = "&OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // 
            // hpTextboxVisualizationName1
            // 
            hpTextboxVisualizationName1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            hpTextboxVisualizationName1.DecimalPointAsComma = false;
            hpTextboxVisualizationName1.InValidChars = "";
            hpTextboxVisualizationName1.IsNumeric = false;
            hpTextboxVisualizationName1.Location = new Point(195, 83);
            hpTextboxVisualizationName1.Margin = new Padding(3, 4, 3, 4);
            hpTextboxVisualizationName1.MaxLength = 22;
            hpTextboxVisualizationName1.Name = "hpTextboxVisualizationName1";
            hpTextboxVisualizationName1.Size = new Size(309, 26);
            hpTextboxVisualizationName1.TabIndex = 1;
            toolTip.SetToolTip(hpTextboxVisualizationName1, "Bezeichnung für Visualisierungstyp 1");
            hpTextboxVisualizationName1.ValidChars = "";
            hpTextboxVisualizationName1.TextChanged += new EventHandler(hpTextboxVisualizationName_TextChanged);
            // 
            // labelBW
            // 
            labelBW.AutoSize = true;
            labelBW.Location = new Point(14, 86);
            labelBW.Name = "labelBW";
            labelBW.Size = new Size(149, 20);
            labelBW.TabIndex = 0;
            labelBW.Text = "Visualisierungstyp &1";
            // 
            // hpTextboxVisualizationName2
            // 
            hpTextboxVisualizationName2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            hpTextboxVisualizationName2.DecimalPointAsComma = false;
            hpTextboxVisualizationName2.InValidChars = "";
            hpTextboxVisualizationName2.IsNumeric = false;
            hpTextboxVisualizationName2.Location = new Point(196, 129);
            hpTextboxVisualizationName2.Margin = new Padding(3, 4, 3, 4);
            hpTextboxVisualizationName2.MaxLength = 22;
            hpTextboxVisualizationName2.Name = "hpTextboxVisualizationName2";
            hpTextboxVisualizationName2.Size = new Size(309, 26);
            hpTextboxVisualizationName2.TabIndex = 3;
            hpTextboxVisualizationName2.ValidChars = "";
            hpTextboxVisualizationName2.TextChanged += new EventHandler(hpTextboxVisualizationName_TextChanged);
            // 
            // labelCO
            // 
            labelCO.AutoSize = true;
            labelCO.Location = new Point(15, 133);
            labelCO.Name = "labelCO";
            labelCO.Size = new Size(149, 20);
            labelCO.TabIndex = 2;
            labelCO.Text = "Visualisierungstyp &2";
            // 
            // labelInfo
            // 
            labelInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelInfo.Location = new Point(15, 25);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new Size(488, 41);
            labelInfo.TabIndex = 6;
            labelInfo.Text = "labelInfo";
            // 
            // dataSetBalanceArea
            // 
            dataSetBalanceArea.DataSetName = "DataSetBalanceArea";
            dataSetBalanceArea.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // dataTableBalanceAreaBindingSource
            // 
            dataTableBalanceAreaBindingSource.DataMember = "DataTableBalanceArea";
            dataTableBalanceAreaBindingSource.DataSource = dataSetBalanceArea;
            // 
            // dlgProfilesVisualizationNames
            // 
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(517, 236);
            Controls.Add(labelInfo);
            Controls.Add(hpTextboxVisualizationName2);
            Controls.Add(labelCO);
            Controls.Add(hpTextboxVisualizationName1);
            Controls.Add(labelBW);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "dlgProfilesVisualizationNames";
            Text = "Visualisierungstypen";
            ((ISupportInitialize)dataSetBalanceArea).EndInit();
            ((ISupportInitialize)dataTableBalanceAreaBindingSource).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

    }
}
