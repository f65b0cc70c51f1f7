/*
 * Provides a proxy settings panel with a "use proxy" checkbox, a "use Windows system proxy"
 * checkbox, and text fields for server, user, password and port. The public properties read their
 * values straight from the child controls, and their setters write into both the control and a
 * private mirror field. ChkControls keeps the enabled state consistent: the system-proxy option is
 * usable only while a proxy is used, and the manual fields are usable only when a proxy is used
 * without the system proxy. Changes in the child controls are passed on through this control's own
 * TextChanged and CheckedChanged events, with this control as the sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SCDialogs
{
	/// <summary>
	/// Usercontrol für die Bearbeitung von Proxythemen in Internetanwendungen.
	/// </summary>
	public class ctrlProxySettings : UserControl
	{
		#region Klassenvariablen
		/// <summary>
		/// Mirror fields are written only by the property setters and the checkbox handlers, never
		/// by typing, so the text mirrors can differ from what the textboxes show; the getters
		/// always read the controls instead.
		/// </summary>
		private bool m_ProxyChecked;
		private bool m_DefaultProxyChecked;
		private string m_ProxyName;
		private string m_ProxyPassword;
		private string m_ProxyUser;
        private string m_ProxyPort;
        #endregion

        #region UserControlElemente
        private System.Windows.Forms.GroupBox groupBoxProxy;
        private System.Windows.Forms.Label labelPortInfo;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Label labelServername;
        private System.Windows.Forms.CheckBox checkBoxProxy;
        private HPControls.HPTextbox hpTextboxProxyPort;
        private HPControls.HPTextbox hpTextboxProxyName;
        private HPControls.HPTextbox hpTextboxProxyPassword;
        private System.Windows.Forms.Label labelProxyPassword;
        private HPControls.HPTextbox hpTextboxProxyUser;
        private System.Windows.Forms.Label labelProxyUser;
        private System.Windows.Forms.CheckBox checkBoxDefaultProxy;
        private System.Windows.Forms.ToolTip toolTip1;
        #endregion

        #region OEffentliche Eigenschaften
        /// <summary>
        /// Setting a value that differs from the current one raises the checkbox's CheckedChanged,
        /// which runs checkBoxProxy_CheckedChanged and so ChkControls; callers do not need to
        /// refresh the enabled state themselves.
        /// </summary>
        public bool ProxyChecked
		{
			get
			{
				return this.checkBoxProxy.Checked;
			}
			set
			{ 
				m_ProxyChecked = value;
				this.checkBoxProxy.Checked = value;
			}
		}

		public bool DefaultProxyChecked
		{
			get
			{
				return this.checkBoxDefaultProxy.Checked;
			}
			set
			{ 
				m_DefaultProxyChecked = value;
				checkBoxDefaultProxy.Checked = value;
			}
		}

		/// <summary>
		/// Returns the textbox content exactly as typed, so it is an empty string when nothing has
		/// been entered; ProxyUser, ProxyPassword and ProxyPort behave the same way.
		/// </summary>
		public string ProxyName
		{
			get
			{
				return hpTextboxProxyName.Text;
			}
			set
			{ 
				m_ProxyName = value;
				hpTextboxProxyName.Text = value;
			}
		}

		public string ProxyPassword
		{
			get
			{
				return hpTextboxProxyPassword.Text;
			}
			set
			{ 
				m_ProxyPassword = value;
				hpTextboxProxyPassword.Text = value;
			}
		}

		public string ProxyUser
		{
			get
			{
				return hpTextboxProxyUser.Text;
			}
			set
			{ 
				m_ProxyUser = value;
				hpTextboxProxyUser.Text = value;
			}
		}

        /// <summary>
        /// The port is returned as text, not as a number; the designer sets this textbox's
        /// ValidChars to "0123456789", and converting and range checking are left to the caller.
        /// </summary>
        public string ProxyPort
        {
            get
            {
                return hpTextboxProxyPort.Text;
            }
            set
            {
                m_ProxyPort = value;
                hpTextboxProxyPort.Text = value;
            }
        }
        #endregion

        #region KLassenmethoden
        /// <summary>
        /// Initialisierung.
        /// </summary>
        public ctrlProxySettings()
		{
			InitializeComponent();

            // Both checkboxes start unchecked after InitializeComponent, so this call disables the
            // system-proxy checkbox and every manual field until the user enables the proxy.
            ChkControls();
		}

        /// <summary>
        /// Raised with this control as sender whenever any of the four textboxes changes, passing
        /// the textbox's EventArgs through unchanged.
        /// </summary>
        public event EventHandler TextChanged;
        /// <summary>
        /// Raised when either checkbox changes; subscribers cannot tell which one from the sender,
        /// but can read ProxyChecked and DefaultProxyChecked.
        /// </summary>
        public event EventHandler CheckedChanged;

        protected void hpTextboxProxyName_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }

        private void hpTextboxProxyPassword_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }

        private void hpTextboxProxyPort_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }

        private void hpTextboxProxyUser_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }

        /// <summary>
        /// Runs whenever the group box's Enabled state changes; while it is disabled, the caption
        /// says the settings are managed by the administrator, and it goes back to the plain
        /// caption when re-enabled.
        /// </summary>
        private void groupBoxProxy_EnabledChanged(object sender, EventArgs e)
        {
            if (groupBoxProxy.Enabled)
                groupBoxProxy.Text = "Proxyeinstellungen";
            else
                groupBoxProxy.Text = "Proxyeinstellungen werden vom Administrator verwaltet";
        }
        #endregion

        #region Ereignismethoden
        /// <summary>
        /// Subscribers are notified before ChkControls runs, so during the event the checkbox value
        /// is already new but the fields still have their previous enabled state.
        /// </summary>
        private void checkBoxProxy_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, e);
            }
            m_ProxyChecked = checkBoxProxy.Checked;
            ChkControls();
        }

		private void checkBoxDefaultProxy_CheckedChanged(object sender, EventArgs e)
		{
			if (CheckedChanged != null)
			{
				CheckedChanged(this, e);
			}
            m_DefaultProxyChecked = checkBoxDefaultProxy.Checked;
			ChkControls();
		}
		#endregion

		#region Hilfsroutinen
		private void ChkControls()
		{
			// Truth table: proxy off gives everything disabled except the proxy checkbox; proxy on
			// with system proxy gives only the two checkboxes enabled; proxy on without system
			// proxy gives all fields enabled. A checked system-proxy box stays checked while
			// disabled, so turning the proxy back on restores the earlier choice.
			this.checkBoxDefaultProxy.Enabled=this.checkBoxProxy.Checked;

			bool Enbl = (this.checkBoxProxy.Checked && !this.checkBoxDefaultProxy.Checked);
			

			this.labelServername.Enabled=Enbl;
			this.hpTextboxProxyName.Enabled=Enbl;
			this.labelProxyUser.Enabled=Enbl;
			this.hpTextboxProxyUser.Enabled=Enbl;
			this.labelProxyPassword.Enabled=Enbl;
			this.hpTextboxProxyPassword.Enabled=Enbl;
			this.labelPort.Enabled=Enbl;
            this.hpTextboxProxyPort.Enabled=Enbl;
            this.labelPort.Enabled = Enbl;
            this.labelPortInfo.Enabled = Enbl;
        }
        #endregion

        #region DesignerCode

        /// <summary>
        /// Die benötigten Designervariablen.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls false.</param>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);

		}

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBoxProxy = new System.Windows.Forms.GroupBox();
            this.checkBoxDefaultProxy = new System.Windows.Forms.CheckBox();
            this.hpTextboxProxyUser = new HPControls.HPTextbox();
            this.labelProxyUser = new System.Windows.Forms.Label();
            this.hpTextboxProxyPassword = new HPControls.HPTextbox();
            this.labelProxyPassword = new System.Windows.Forms.Label();
            this.hpTextboxProxyPort = new HPControls.HPTextbox();
            this.hpTextboxProxyName = new HPControls.HPTextbox();
            this.labelPortInfo = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelServername = new System.Windows.Forms.Label();
            this.checkBoxProxy = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxProxy.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxProxy
            // 
            this.groupBoxProxy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxProxy.Controls.Add(this.checkBoxDefaultProxy);
            this.groupBoxProxy.Controls.Add(this.hpTextboxProxyUser);
            this.groupBoxProxy.Controls.Add(this.labelProxyUser);
            this.groupBoxProxy.Controls.Add(this.hpTextboxProxyPassword);
            this.groupBoxProxy.Controls.Add(this.labelProxyPassword);
            this.groupBoxProxy.Controls.Add(this.hpTextboxProxyPort);
            this.groupBoxProxy.Controls.Add(this.hpTextboxProxyName);
            this.groupBoxProxy.Controls.Add(this.labelPortInfo);
            this.groupBoxProxy.Controls.Add(this.labelPort);
            this.groupBoxProxy.Controls.Add(this.labelServername);
            this.groupBoxProxy.Controls.Add(this.checkBoxProxy);
            this.groupBoxProxy.Location = new System.Drawing.Point(1, 2);
            this.groupBoxProxy.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxProxy.Name = "groupBoxProxy";
            this.groupBoxProxy.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxProxy.Size = new System.Drawing.Size(587, 222);
            this.groupBoxProxy.TabIndex = 0;
            this.groupBoxProxy.TabStop = false;
            this.groupBoxProxy.Text = "Proxyeinstellungen";
            this.groupBoxProxy.EnabledChanged += new System.EventHandler(this.groupBoxProxy_EnabledChanged);
            // 
            // checkBoxDefaultProxy
            // 
            this.checkBoxDefaultProxy.AutoSize = true;
            this.checkBoxDefaultProxy.Location = new System.Drawing.Point(235, 29);
            this.checkBoxDefaultProxy.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxDefaultProxy.Name = "checkBoxDefaultProxy";
            this.checkBoxDefaultProxy.Size = new System.Drawing.Size(235, 20);
            this.checkBoxDefaultProxy.TabIndex = 1;
            this.checkBoxDefaultProxy.Text = "Windows-Systemproxy verwenden";
            this.toolTip1.SetToolTip(this.checkBoxDefaultProxy, "Verbindung über den in Windows eingestellen Proxyserver herstellen");
            this.checkBoxDefaultProxy.UseVisualStyleBackColor = true;
            this.checkBoxDefaultProxy.CheckedChanged += new System.EventHandler(this.checkBoxDefaultProxy_CheckedChanged);
            // 
            // hpTextboxProxyUser
            // 
            this.hpTextboxProxyUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxProxyUser.DecimalPointAsComma = false;
            this.hpTextboxProxyUser.InValidChars = "";
            this.hpTextboxProxyUser.IsNumeric = false;
            this.hpTextboxProxyUser.Location = new System.Drawing.Point(235, 90);
            this.hpTextboxProxyUser.Name = "hpTextboxProxyUser";
            this.hpTextboxProxyUser.Size = new System.Drawing.Size(334, 22);
            this.hpTextboxProxyUser.TabIndex = 5;
            this.toolTip1.SetToolTip(this.hpTextboxProxyUser, "Anmeldename für den Proxyserver");
            this.hpTextboxProxyUser.ValidChars = "";
            this.hpTextboxProxyUser.TextChanged += new System.EventHandler(this.hpTextboxProxyUser_TextChanged);
            // 
            // labelProxyUser
            // 
            this.labelProxyUser.AutoSize = true;
            this.labelProxyUser.Location = new System.Drawing.Point(37, 94);
            this.labelProxyUser.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProxyUser.Name = "labelProxyUser";
            this.labelProxyUser.Size = new System.Drawing.Size(93, 16);
            this.labelProxyUser.TabIndex = 4;
            this.labelProxyUser.Text = "Benutzername";
            // 
            // hpTextboxProxyPassword
            // 
            this.hpTextboxProxyPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxProxyPassword.DecimalPointAsComma = false;
            this.hpTextboxProxyPassword.InValidChars = "";
            this.hpTextboxProxyPassword.IsNumeric = false;
            this.hpTextboxProxyPassword.Location = new System.Drawing.Point(235, 121);
            this.hpTextboxProxyPassword.Name = "hpTextboxProxyPassword";
            this.hpTextboxProxyPassword.Size = new System.Drawing.Size(334, 22);
            this.hpTextboxProxyPassword.TabIndex = 7;
            this.toolTip1.SetToolTip(this.hpTextboxProxyPassword, "Anmeldepasswort für den Proxyserver");
            this.hpTextboxProxyPassword.UseSystemPasswordChar = true;
            this.hpTextboxProxyPassword.ValidChars = "";
            this.hpTextboxProxyPassword.TextChanged += new System.EventHandler(this.hpTextboxProxyPassword_TextChanged);
            // 
            // labelProxyPassword
            // 
            this.labelProxyPassword.AutoSize = true;
            this.labelProxyPassword.Location = new System.Drawing.Point(37, 124);
            this.labelProxyPassword.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProxyPassword.Name = "labelProxyPassword";
            this.labelProxyPassword.Size = new System.Drawing.Size(62, 16);
            this.labelProxyPassword.TabIndex = 6;
            this.labelProxyPassword.Text = "Passwort";
            // 
            // hpTextboxProxyPort
            // 
            this.hpTextboxProxyPort.DecimalPointAsComma = false;
            this.hpTextboxProxyPort.InValidChars = "";
            this.hpTextboxProxyPort.IsNumeric = false;
            this.hpTextboxProxyPort.Location = new System.Drawing.Point(235, 154);
            this.hpTextboxProxyPort.Name = "hpTextboxProxyPort";
            this.hpTextboxProxyPort.Size = new System.Drawing.Size(76, 22);
            this.hpTextboxProxyPort.TabIndex = 9;
            this.toolTip1.SetToolTip(this.hpTextboxProxyPort, "Portnummer, über den die Verbindung zum Proxy hergestellt werden soll");
            this.hpTextboxProxyPort.ValidChars = "0123456789";
            this.hpTextboxProxyPort.TextChanged += new System.EventHandler(this.hpTextboxProxyPort_TextChanged);
            // 
            // hpTextboxProxyName
            // 
            this.hpTextboxProxyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxProxyName.DecimalPointAsComma = false;
            this.hpTextboxProxyName.InValidChars = "";
            this.hpTextboxProxyName.IsNumeric = false;
            this.hpTextboxProxyName.Location = new System.Drawing.Point(235, 60);
            this.hpTextboxProxyName.Name = "hpTextboxProxyName";
            this.hpTextboxProxyName.Size = new System.Drawing.Size(334, 22);
            this.hpTextboxProxyName.TabIndex = 3;
            this.toolTip1.SetToolTip(this.hpTextboxProxyName, "Servername oder IP-Adresse des zu verwendenden Proxyservers");
            this.hpTextboxProxyName.ValidChars = "";
            this.hpTextboxProxyName.TextChanged += new System.EventHandler(this.hpTextboxProxyName_TextChanged);
            // 
            // labelPortInfo
            // 
            this.labelPortInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPortInfo.AutoSize = true;
            this.labelPortInfo.Location = new System.Drawing.Point(231, 185);
            this.labelPortInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPortInfo.Name = "labelPortInfo";
            this.labelPortInfo.Size = new System.Drawing.Size(275, 16);
            this.labelPortInfo.TabIndex = 10;
            this.labelPortInfo.Text = "(Standard für HTTP-Verbindungen ist Port 80)";
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(37, 157);
            this.labelPort.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(133, 16);
            this.labelPort.TabIndex = 8;
            this.labelPort.Text = "Verbindung über Port";
            // 
            // labelServername
            // 
            this.labelServername.AutoSize = true;
            this.labelServername.Location = new System.Drawing.Point(37, 63);
            this.labelServername.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelServername.Name = "labelServername";
            this.labelServername.Size = new System.Drawing.Size(182, 16);
            this.labelServername.TabIndex = 2;
            this.labelServername.Text = "Servername oder IP-Adresse";
            // 
            // checkBoxProxy
            // 
            this.checkBoxProxy.AutoSize = true;
            this.checkBoxProxy.Location = new System.Drawing.Point(13, 29);
            this.checkBoxProxy.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxProxy.Name = "checkBoxProxy";
            this.checkBoxProxy.Size = new System.Drawing.Size(170, 20);
            this.checkBoxProxy.TabIndex = 0;
            this.checkBoxProxy.Text = "Proxyserver verwenden";
            this.toolTip1.SetToolTip(this.checkBoxProxy, "Verbindung über Proxyserver herstellen");
            this.checkBoxProxy.UseVisualStyleBackColor = true;
            this.checkBoxProxy.CheckedChanged += new System.EventHandler(this.checkBoxProxy_CheckedChanged);
            // 
            // ctrlProxySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxProxy);
            this.Name = "ctrlProxySettings";
            this.Size = new System.Drawing.Size(590, 227);
            this.groupBoxProxy.ResumeLayout(false);
            this.groupBoxProxy.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
