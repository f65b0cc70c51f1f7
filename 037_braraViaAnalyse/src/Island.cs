/*
 * Holds the island calculation parameters and lets the user edit them in a modal dialog.
 * IslandSettings starts from the class constants, can be overlaid from a string-keyed dictionary
 * and written back to one. IslandSettingsDialog edits one IslandSettings object in place: Init
 * copies its values into the controls on load or when Settings is assigned, and each control
 * handler writes changes straight back, so the object is already changed even when the dialog is
 * cancelled.
 */
#region USING
using System;
using System.Collections.Generic;
#endregion


namespace braraVia.Analyse
{
    #region ISLAND SETTINGS
    public class IslandSettings
    {
        #region Constants
        public const double StandardOffset = 0.05d;
        public const IslandSettingsType StandardMethod = IslandSettingsType.UsingOffset;
        public const double StandardAngleForSegmentation = 3.0d;
        #endregion

        #region BACKING FIELDS
        private double _Offset;
        private IslandSettingsType _Method = StandardMethod;
        private double _AngleForSegmentation;
        /// <summary>
        /// Neither constructor sets this, so it stays false unless ISL_CREATE_OFFSET is 1 or the
        /// property is assigned.
        /// </summary>
        private bool _CreateOffsetPlinesForDebug = false;
        #endregion

        #region Properties
        public double Offset
        {
            get { return _Offset; }
            set { _Offset = value; }
        }
        public IslandSettingsType Method
        {
            get { return _Method; }
            set { _Method = value; }
        }
        public bool CreateOffsetPlinesForDebug
        {
            get { return _CreateOffsetPlinesForDebug; }
            set { _CreateOffsetPlinesForDebug = value; }
        }
        public double AngleForSegmentation
        {
            get { return _AngleForSegmentation; }
            set { _AngleForSegmentation = value; }
        }
        #endregion

        #region Constructors
        public IslandSettings()
        {
            Offset = StandardOffset;
            Method = StandardMethod;
            AngleForSegmentation = StandardAngleForSegmentation;
        }

        /// <summary>
        /// Starts from the defaults via this() and overrides only the keys present; a missing key
        /// keeps its default. Offset and angle are stored as absolute values, so an ISL_OFFSET of
        /// -0.2 gives 0.2. The unboxing casts need a boxed double for offset and angle and a boxed
        /// int for the flag, otherwise InvalidCastException is thrown.
        /// </summary>
        public IslandSettings(Dictionary<string, object> lstValues)
            : this()
        {
            object oValue;

            if (lstValues.TryGetValue("ISL_OFFSET", out oValue)) Offset = Math.Abs((double)oValue);
            if (lstValues.TryGetValue("ISL_METHOD", out oValue)) Method = (IslandSettingsType)oValue;
            if (lstValues.TryGetValue("ISL_ANGSEG", out oValue)) AngleForSegmentation = Math.Abs((double)oValue);
            // Only exactly 1 turns the flag on; any other int leaves it false.
            if (lstValues.TryGetValue("ISL_CREATE_OFFSET", out oValue)) CreateOffsetPlinesForDebug = (int)oValue == 1;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Writes the four keys the dictionary constructor reads, with the method as its int value
        /// and the flag as 1 or 0.
        /// </summary>
        public Dictionary<string, object> AsDictionary()
        {
            Dictionary<string, object> oRet = new Dictionary<string, object>();

            // Add Entries
            oRet.Add("ISL_CREATE_OFFSET", CreateOffsetPlinesForDebug ? 1 : 0);
            oRet.Add("ISL_OFFSET", Offset);
            oRet.Add("ISL_ANGSEG", AngleForSegmentation);
            oRet.Add("ISL_METHOD", (int)Method);

            // Return
            return oRet;
        }
        #endregion
    }

    public class IslandSettingsDialog : braraVia.Forms.AcStdModal
    {
        private IslandSettings _Settings;
        #region PROPERTIES
        public IslandSettings Settings
        {
            get { return _Settings; }
            // A null assignment is replaced with fresh defaults, and Init then reloads every
            // control from the new object.
            set { _Settings = value == null ? new IslandSettings() : value; Init(); }
        }
        #endregion

        #region DESIGNER STUFF
        private System.Windows.Forms.GroupBox grpSettings;
        private System.Windows.Forms.CheckBox chbDrawOffset;
        private System.Windows.Forms.TextBox edtNumber;
        private System.Windows.Forms.Label txtOffset;
        private System.Windows.Forms.ComboBox cbbMethod;
        private System.Windows.Forms.Label txtMethod;
        private System.Windows.Forms.ErrorProvider errProv;
        private System.Windows.Forms.TextBox edtArcSeg;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null; 
        #endregion

        #region CONSTRUCTORS
        public IslandSettingsDialog()
        {
            _Settings = new IslandSettings();
            this.InitializeComponent();
        }

        /// <summary>
        /// Keeps the caller's reference, so the handlers modify that object directly.
        /// </summary>
        public IslandSettingsDialog(IslandSettings oSettings)
            : this()
        {
            _Settings = oSettings;
        }
        #endregion

        #region EVENT HANDLERS
        private void OnLoad(object sender, EventArgs e)
        { 
            Init();
        }

        /// <summary>
        /// Also fires when Init sets SelectedItem. The offset box and debug checkbox are disabled
        /// for every method but UsingOffset; the angle box stays enabled.
        /// </summary>
        private void OnSelChanged(object sender, EventArgs e)
        {
            _Settings.Method = (IslandSettingsType)cbbMethod.SelectedItem;
            edtNumber.Enabled = _Settings.Method == IslandSettingsType.UsingOffset;
            chbDrawOffset.Enabled = _Settings.Method == IslandSettingsType.UsingOffset;
        }

        private void OnCheckStateChanged(object sender, EventArgs e)
        {
            _Settings.CreateOffsetPlinesForDebug = chbDrawOffset.Checked;
        }

        /// <summary>
        /// Shared by both text boxes and told apart by control Name, so renaming edtNumber would
        /// send its value to AngleForSegmentation. Parsing uses the invariant culture, so "0.05" is
        /// read the same on any system locale. A failure marks the box and disables pbAccept until
        /// a value parses.
        /// </summary>
        private void OnValidated(object sender, EventArgs e)
        {
            System.Windows.Forms.TextBox oBox = (System.Windows.Forms.TextBox)sender;
            double dlbValue = 0.0;
            if (double.TryParse(oBox.Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dlbValue))
            {
                errProv.SetError(oBox, string.Empty);
                if (oBox.Name == "edtNumber")
                    _Settings.Offset = dlbValue;
                else
                    _Settings.AngleForSegmentation = dlbValue;
                pbAccept.Enabled = true;
            }
            else
            {
                errProv.SetError(oBox, "Kann Text nicht in Zahl konvertieren!");
                pbAccept.Enabled = false;
            }
        }

        private void OnEditChanged(object sender, EventArgs e)
        {
            // Asks the form to validate on every text change, including the changes Init makes.
            Validate();
        }

        private void OnClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            double dlbValue = 0.0;
            // Closing is blocked only for OK and only when either box fails to parse; closing any
            // other way goes through. The parse matches OnValidated, and the parsed value is
            // discarded.
            e.Cancel = (DialogResult == System.Windows.Forms.DialogResult.OK) &&
                        (!double.TryParse(edtNumber.Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dlbValue) ||
                        !double.TryParse(edtArcSeg.Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dlbValue));
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Clearing first stops the repeated calls from OnLoad and the Settings setter from listing
        /// each enum value twice. Setting SelectedItem fires OnSelChanged, and setting the text
        /// boxes fires OnEditChanged. Numbers are written in the invariant culture to match the
        /// parsing.
        /// </summary>
        private void Init()
        {
            // Add Entries
            cbbMethod.Items.Clear();
            foreach (var oItem in Enum.GetValues(typeof(IslandSettingsType)))
                cbbMethod.Items.Add(oItem);

            // Get ValuesFromSettings
            cbbMethod.SelectedItem = _Settings.Method;
            edtNumber.Text = _Settings.Offset.ToString(System.Globalization.CultureInfo.InvariantCulture);
            edtArcSeg.Text = _Settings.AngleForSegmentation.ToString(System.Globalization.CultureInfo.InvariantCulture);
            chbDrawOffset.Checked = _Settings.CreateOffsetPlinesForDebug;
            edtNumber.Enabled = _Settings.Method == IslandSettingsType.UsingOffset;
            chbDrawOffset.Enabled = _Settings.Method == IslandSettingsType.UsingOffset;
        }
        #endregion
    
        #region DESIGNER GENERATED METHODS
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both text boxes share OnEditChanged and OnValidated; pbHelp, pbCancel and pbAccept are
        /// inherited from AcStdModal and are only repositioned here.
        /// </summary>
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
    }
    #endregion
}
