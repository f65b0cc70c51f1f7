/*
 * Dialog that sets or changes a stored password, kept encrypted in a user setting. The constructor
 * reads the key and the encrypted password from user settings and decrypts the password. If none
 * is stored, the new-password group is enabled at once; otherwise the old password must be typed
 * first. OK is enabled only while the new-password group is enabled and both new fields match.
 * Clicking OK encrypts the new password with the same key and writes it back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SCStandard;

namespace SCDialogs
{
    public class dlgObjectManagement_Password : Form
    {
        private string m_Hash = string.Empty;
        private Button buttonClose;
        private Button buttonOK;
        private GroupBox groupBoxOldPW;
        private HPControls.HPTextbox hpTextboxOldPW;
        private GroupBox groupBoxNewPW;
        private HPControls.HPTextbox hpTextboxNewPWConfirm;
        private HPControls.HPTextbox hpTextboxNewPW;
        private Label labelConfirm;
        private string m_OldPassword = string.Empty;
        private string m_NewPassword = string.Empty;
        private IContainer components = null;
 
        public dlgObjectManagement_Password()
        {
            InitializeComponent();

            //Encryptionkey holen
            m_Hash = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG","SCHLUESSEL");

            //Passwortblock holen
            m_OldPassword = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG","PASSWORD","ALLUSERS");

            //decodieren falls Passwortblock gefüllt
            if(m_OldPassword.Length > 0)
                m_OldPassword = HPClasses.HPGeneral.Decrypt(m_OldPassword,m_Hash);

            // With no stored password there is nothing to verify, so the new-password group starts
            // enabled. Otherwise it stays locked until the old password matches.
            groupBoxNewPW.Enabled = m_OldPassword.Length == 0;
            groupBoxOldPW.Enabled = m_OldPassword.Length > 0;

            // Both new fields start empty and therefore equal, so OK is enabled at once when no
            // password is stored.
            ChkButtonOK();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void hpTextboxPW_TextChanged(object sender, EventArgs e)
        {
            ChkButtonOK();
        }
        private void ChkButtonOK()
        {
            // Equal texts include two empty fields, so OK can store an empty value, which the
            // constructor later treats as no password set.
            buttonOK.Enabled = groupBoxNewPW.Enabled && hpTextboxNewPW.Text == hpTextboxNewPWConfirm.Text;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string l_EncodedNewPW = string.Empty;

            // Empty input skips encryption, so an empty string is written to the setting.
            if(hpTextboxNewPW.Text.Length > 0)
                //Neue PW encodieren (mit dem bestehenden Key)
                l_EncodedNewPW = HPClasses.HPGeneral.Encrypt(hpTextboxNewPW.Text,m_Hash);

            //UserSettings in die Config schreiben
            SCStd.SetUserSetting("OBJEKTVERWALTUNG","PASSWORD",l_EncodedNewPW,"ALLUSERS");

            this.Close();
        }

        private void hpTextboxOldPW_TextChanged(object sender, EventArgs e)
        {
            // Exact, case-sensitive match against the decrypted password, checked on each
            // keystroke, so editing it away from the match locks the group again.
            groupBoxNewPW.Enabled = hpTextboxOldPW.Text == m_OldPassword;
            ChkButtonOK();
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(dlgObjectManagement_Password));
            this.buttonClose = new Button();
            this.buttonOK = new Button();
            this.groupBoxOldPW = new GroupBox();
            this.hpTextboxOldPW = new HPControls.HPTextbox();
            this.groupBoxNewPW = new GroupBox();
            this.labelConfirm = new Label();
            this.hpTextboxNewPWConfirm = new HPControls.HPTextbox();
            this.hpTextboxNewPW = new HPControls.HPTextbox();
            this.groupBoxOldPW.SuspendLayout();
            this.groupBoxNewPW.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.Location = new Point(266, 209);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(84, 31);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "&Abbrechen";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new Point(166, 209);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(84, 31);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.button1_Click);
            // 
            // groupBoxOldPW
            // 
            this.groupBoxOldPW.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxOldPW.Controls.Add(this.hpTextboxOldPW);
            this.groupBoxOldPW.Location = new Point(12, 12);
            this.groupBoxOldPW.Name = "groupBoxOldPW";
            this.groupBoxOldPW.Size = new Size(338, 59);
            this.groupBoxOldPW.TabIndex = 0;
            this.groupBoxOldPW.TabStop = false;
            this.groupBoxOldPW.Text = "Altes Passwort";
            // 
            // hpTextboxOldPW
            // 
            this.hpTextboxOldPW.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.hpTextboxOldPW.InValidChars = "";
            this.hpTextboxOldPW.IsNumeric = false;
            this.hpTextboxOldPW.Location = new Point(7, 20);
            this.hpTextboxOldPW.Name = "hpTextboxOldPW";
            this.hpTextboxOldPW.PasswordChar = '*';
            this.hpTextboxOldPW.Size = new Size(321, 20);
            this.hpTextboxOldPW.TabIndex = 0;
            this.hpTextboxOldPW.UseSystemPasswordChar = true;
            this.hpTextboxOldPW.ValidChars = "";
            this.hpTextboxOldPW.TextChanged += new EventHandler(this.hpTextboxOldPW_TextChanged);
            // 
            // groupBoxNewPW
            // 
            this.groupBoxNewPW.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxNewPW.Controls.Add(this.labelConfirm);
            this.groupBoxNewPW.Controls.Add(this.hpTextboxNewPWConfirm);
            this.groupBoxNewPW.Controls.Add(this.hpTextboxNewPW);
            this.groupBoxNewPW.Location = new Point(12, 77);
            this.groupBoxNewPW.Name = "groupBoxNewPW";
            this.groupBoxNewPW.Size = new Size(338, 118);
            this.groupBoxNewPW.TabIndex = 1;
            this.groupBoxNewPW.TabStop = false;
            this.groupBoxNewPW.Text = "Neues Passwort";
            // 
            // labelConfirm
            // 
            this.labelConfirm.AutoSize = true;
            this.labelConfirm.Location = new Point(6, 52);
            this.labelConfirm.Name = "labelConfirm";
            this.labelConfirm.Size = new Size(102, 13);
            this.labelConfirm.TabIndex = 1;
            this.labelConfirm.Text = "Passwort bestätigen";
            // 
            // hpTextboxNewPWConfirm
            // 
            this.hpTextboxNewPWConfirm.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.hpTextboxNewPWConfirm.InValidChars = "";
            this.hpTextboxNewPWConfirm.IsNumeric = false;
            this.hpTextboxNewPWConfirm.Location = new Point(6, 78);
            this.hpTextboxNewPWConfirm.Name = "hpTextboxNewPWConfirm";
            this.hpTextboxNewPWConfirm.PasswordChar = '*';
            this.hpTextboxNewPWConfirm.Size = new Size(321, 20);
            this.hpTextboxNewPWConfirm.TabIndex = 2;
            this.hpTextboxNewPWConfirm.UseSystemPasswordChar = true;
            this.hpTextboxNewPWConfirm.ValidChars = "";
            this.hpTextboxNewPWConfirm.TextChanged += new EventHandler(this.hpTextboxPW_TextChanged);
            // 
            // hpTextboxNewPW
            // 
            this.hpTextboxNewPW.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.hpTextboxNewPW.InValidChars = "";
            this.hpTextboxNewPW.IsNumeric = false;
            this.hpTextboxNewPW.Location = new Point(7, 19);
            this.hpTextboxNewPW.Name = "hpTextboxNewPW";
            this.hpTextboxNewPW.PasswordChar = '*';
            this.hpTextboxNewPW.Size = new Size(321, 20);
            this.hpTextboxNewPW.TabIndex = 0;
            this.hpTextboxNewPW.UseSystemPasswordChar = true;
            this.hpTextboxNewPW.ValidChars = "";
            this.hpTextboxNewPW.TextChanged += new EventHandler(this.hpTextboxPW_TextChanged);
            // 
            // dlgObjectManagement_Password
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(362, 252);
            this.Controls.Add(this.groupBoxNewPW);
            this.Controls.Add(this.groupBoxOldPW);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonClose);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgObjectManagement_Password";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Passwort für Objektverwaltung";
            this.groupBoxOldPW.ResumeLayout(false);
            this.groupBoxOldPW.PerformLayout();
            this.groupBoxNewPW.ResumeLayout(false);
            this.groupBoxNewPW.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
