/*
 * A modal dialog that edits an IslandSettings object in place. Init copies the settings into the
 * controls on load and whenever Settings is assigned. Each control's event handler writes its
 * value straight back into the same object while the user edits, before OK or Cancel is chosen.
 * Text input is parsed with the invariant culture, and closing with OK is blocked while either
 * number box holds unparsable text.
 */
using System;
using braraVia.Forms;
using System.Windows.Forms;
using System.Globalization;

namespace braraVia.Analyse
{
    public class IslandSettingsDialog : AcStdModal
    {
        private IslandSettings _Settings;
        public IslandSettings Settings
        {
            get
            {
                return _Settings;
            }
            set
            {
                // Null is replaced by a new default object. Init runs right away, which relies on
                // the controls already existing from the constructor.
                _Settings = value == null ? new IslandSettings() : value;
                Init();
            }
        }

        public IslandSettingsDialog()

        {
            _Settings = new IslandSettings();
            InitializeComponent();
        }

        /// <summary>
        /// Unlike the Settings setter, this assigns the argument directly, without replacing null
        /// and without calling Init; the controls are filled later by OnLoad.
        /// </summary>
        public IslandSettingsDialog(IslandSettings oSettings)
            : this()
        {
            _Settings = oSettings;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            Init();
        }



        /// <summary>
        /// The offset box and the debug checkbox are enabled only for UsingOffset, since the other
        /// settings do not use them.
        /// </summary>
        private void OnSelChanged(object sender, EventArgs e)
        {
            _Settings.Method = (IslandSettingsType)cbbMethod.SelectedItem;
            edtNumber.Enabled = (_Settings.Method == IslandSettingsType.UsingOffset);
            chbDrawOffset.Enabled = (_Settings.Method == IslandSettingsType.UsingOffset);
        }

        private void OnCheckStateChanged(object sender, EventArgs e)
        {
            _Settings.CreateOffsetPlinesForDebug = chbDrawOffset.Checked;
        }


        /// <summary>
        /// Both text boxes share this handler and are told apart by control name. Any box other
        /// than edtNumber sets the segmentation angle. Parsing uses the invariant culture, so
        /// "0.05" reads as 0.05 whatever the system locale is. An unparsable value shows the error
        /// text and disables Accept until a valid value is entered.
        /// </summary>
        private void OnValidated(object sender, EventArgs e)
        {
            TextBox edt = (TextBox)sender;

            double n = 0.0;
            if (Double.TryParse(edt.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out n))
            {
                errProv.SetError(edt, String.Empty);
                if (edt.Name == "edtNumber") _Settings.Offset = n;
                else _Settings.AngleForSegmentation = n;
                pbAccept.Enabled = true;
            }
            else
            {
                errProv.SetError(edt, "Kann Text nicht in Zahl konvertieren!");
                pbAccept.Enabled = false;
            }
        }

        /// <summary>
        /// Calls the form's Validate on every text change, so that the Validated handler can update
        /// the settings and the Accept button while the user types.
        /// </summary>
        private void OnEditChanged(object sender, EventArgs e)
        {
            Validate();
        }

        /// <summary>
        /// Only an OK close is checked. Cancel or any other result closes even when the text is
        /// invalid.
        /// </summary>
        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            double n = 0.0;
            e.Cancel = (DialogResult == DialogResult.OK
            && (!Double.TryParse(edtNumber.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out n)
            || !Double.TryParse(edtArcSeg.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out n))
            );
        }

        /// <summary>
        /// Rebuilds the method list from all enum values. Setting SelectedItem fires OnSelChanged,
        /// which writes the same method back and sets the enabled states again.
        /// </summary>
        void Init()
        {
            cbbMethod.Items.Clear();
            foreach(IslandSettingsType it in Enum.GetValues(typeof(IslandSettingsType)))
                cbbMethod.Items.Add(it);

            cbbMethod.SelectedItem = _Settings.Method;
            edtNumber.Text = _Settings.Offset.ToString(CultureInfo.InvariantCulture);
            edtArcSeg.Text = _Settings.AngleForSegmentation.ToString(CultureInfo.InvariantCulture);
            chbDrawOffset.Checked = _Settings.CreateOffsetPlinesForDebug;
            edtNumber.Enabled = (_Settings.Method == IslandSettingsType.UsingOffset);
            chbDrawOffset.Enabled = (_Settings.Method == IslandSettingsType.UsingOffset);
        }

        // <summary> 
        // Erforderliche Designervariable.
        // </summary>
        private System.ComponentModel.IContainer components = null;

        // <summary> 
        // Verwendete Ressourcen bereinigen.
        // </summary>
        // <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        // <summary> 
        // Erforderliche Methode für die Designerunterstützung.
        // Der Inhalt der Methode muss nicht mit dem Code-Editor geändert werden.
        // </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.chbDrawOffset = new System.Windows.Forms.CheckBox();
            this.edtNumber = new System.Windows.Forms.TextBox();
            this.txtOffset = new System.Windows.Forms.Label();
            this.cbbMethod = new System.Windows.Forms.ComboBox();
            this.txtMethod = new System.Windows.Forms.Label();
            this.errProv = new System.Windows.Forms.ErrorProvider(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.edtArcSeg = new System.Windows.Forms.TextBox();
            this.grpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProv)).BeginInit();
            this.SuspendLayout();
            // 
            // pbHelp
            // 
            this.pbHelp.Location = new System.Drawing.Point(202, 190);
            // 
            // pbCancel
            // 
            this.pbCancel.Location = new System.Drawing.Point(108, 190);
            // 
            // pbAccept
            // 
            this.pbAccept.Location = new System.Drawing.Point(14, 190);
            // 
            // grpSettings
            // 
            this.grpSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSettings.Controls.Add(this.edtArcSeg);
            this.grpSettings.Controls.Add(this.label1);
            this.grpSettings.Controls.Add(this.chbDrawOffset);
            this.grpSettings.Controls.Add(this.edtNumber);
            this.grpSettings.Controls.Add(this.txtOffset);
            this.grpSettings.Controls.Add(this.cbbMethod);
            this.grpSettings.Controls.Add(this.txtMethod);
            this.grpSettings.Location = new System.Drawing.Point(14, 12);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Size = new System.Drawing.Size(276, 172);
            this.grpSettings.TabIndex = 3;
            this.grpSettings.TabStop = false;
            this.grpSettings.Text = "Einstellungen";
            // 
            // chbDrawOffset
            // 
            this.chbDrawOffset.AutoSize = true;
            this.chbDrawOffset.Location = new System.Drawing.Point(9, 110);
            this.chbDrawOffset.Name = "chbDrawOffset";
            this.chbDrawOffset.Size = new System.Drawing.Size(181, 17);
            this.chbDrawOffset.TabIndex = 4;
            this.chbDrawOffset.Text = "Polylinien für Versatz erstellen";
            this.chbDrawOffset.UseVisualStyleBackColor = true;
            this.chbDrawOffset.CheckedChanged += new System.EventHandler(this.OnCheckStateChanged);
            // 
            // edtNumber
            // 
            this.edtNumber.Location = new System.Drawing.Point(163, 75);
            this.edtNumber.Name = "edtNumber";
            this.edtNumber.Size = new System.Drawing.Size(85, 22);
            this.edtNumber.TabIndex = 3;
            this.edtNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.edtNumber.TextChanged += new System.EventHandler(this.OnEditChanged);
            this.edtNumber.Validated += new System.EventHandler(this.OnValidated);
            // 
            // txtOffset
            // 
            this.txtOffset.AutoSize = true;
            this.txtOffset.Location = new System.Drawing.Point(6, 78);
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.Size = new System.Drawing.Size(113, 13);
            this.txtOffset.TabIndex = 2;
            this.txtOffset.Text = "Abstand nach außen";
            // 
            // cbbMethod
            // 
            this.cbbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbMethod.FormattingEnabled = true;
            this.cbbMethod.Location = new System.Drawing.Point(9, 45);
            this.cbbMethod.Name = "cbbMethod";
            this.cbbMethod.Size = new System.Drawing.Size(261, 21);
            this.cbbMethod.TabIndex = 1;
            this.cbbMethod.SelectedIndexChanged += new System.EventHandler(this.OnSelChanged);
            // 
            // txtMethod
            // 
            this.txtMethod.AutoSize = true;
            this.txtMethod.Location = new System.Drawing.Point(6, 29);
            this.txtMethod.Name = "txtMethod";
            this.txtMethod.Size = new System.Drawing.Size(54, 13);
            this.txtMethod.TabIndex = 0;
            this.txtMethod.Text = "Methode";
            // 
            // errProv
            // 
            this.errProv.ContainerControl = this;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 146);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(151, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Winkel für Bogenauflösung";
            // 
            // edtArcSeg
            // 
            this.edtArcSeg.Location = new System.Drawing.Point(163, 143);
            this.edtArcSeg.Name = "edtArcSeg";
            this.edtArcSeg.Size = new System.Drawing.Size(85, 22);
            this.edtArcSeg.TabIndex = 6;
            this.edtArcSeg.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.edtArcSeg.TextChanged += new System.EventHandler(this.OnEditChanged);
            this.edtArcSeg.Validated += new System.EventHandler(this.OnValidated);
            // 
            // IslandSettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(302, 226);
            this.Controls.Add(this.grpSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "IslandSettingsDialog";
            this.Text = "Parameter zur Inselberechnung";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Controls.SetChildIndex(this.pbHelp, 0);
            this.Controls.SetChildIndex(this.pbCancel, 0);
            this.Controls.SetChildIndex(this.pbAccept, 0);
            this.Controls.SetChildIndex(this.grpSettings, 0);
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProv)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// pbAccept, pbCancel and pbHelp are not declared here; they are inherited from AcStdModal
        /// and only repositioned in InitializeComponent.
        /// </summary>
        private GroupBox grpSettings;
        private CheckBox chbDrawOffset;
        private TextBox edtNumber;
        private Label txtOffset;
        private ComboBox cbbMethod;
        private Label txtMethod;
        private ErrorProvider errProv;
        private TextBox edtArcSeg;
        private Label label1;

    }
}
