/*
 * Loads the proxy settings from the ONLINE section of the user settings into ctrlProxySettings,
 * lets the user edit them, and writes them back when Save is clicked. Reads and writes all use one
 * key, m_UserName, which InitValues sets once to either "ALLUSERS" or the current short user name.
 * Change events from the control and from the check box all go to ChkButtonSave. The password is
 * stored only in HP_Crypt form: it is decrypted on load and encrypted on save with the same
 * arguments.
 */
using System;
using System.Windows.Forms;
using SCStandard;
using HPCrypt;

namespace SCDialogs
{
    public partial class dlgProxySettings : Form
    {
        /// <summary>
        /// The handlers are attached and m_IsAdmin is set before InitValues runs, because
        /// InitValues needs m_IsAdmin to choose the settings key.
        /// </summary>
        public dlgProxySettings(bool RunAsAdmin = false)
        {
            InitializeComponent();
            ctrlProxySettings.TextChanged +=new EventHandler(ctrlProxySettings_TextChanged);
            ctrlProxySettings.CheckedChanged += new EventHandler(ctrlProxySettings_CheckedChanged);
            m_IsAdmin = RunAsAdmin;
            checkBoxAllUsers.Visible = m_IsAdmin;
            InitValues();
        }

        private string m_UserName = String.Empty;
        private bool m_IsAdmin = false;

        private void InitValues()
        {
            // The check box can be used only while shared settings are on, which means
            // PROXYALLUSERS under "ALLUSERS" reads "1".
            checkBoxAllUsers.Enabled = SCStd.GetUserSettingAsString("ONLINE", "PROXYALLUSERS", "ALLUSERS") == "1";
            // While shared settings are on, only an admin may edit them; otherwise every user may.
            ctrlProxySettings.Enabled = (SCStd.GetUserSettingAsString("ONLINE", "PROXYALLUSERS", "ALLUSERS") != "1" || m_IsAdmin);
            // Example: a non-admin with PROXYALLUSERS "1" reads and writes the "ALLUSERS" values,
            // and with any other value reads and writes the values under their own short name.
            m_UserName = (m_IsAdmin || checkBoxAllUsers.Enabled) ? "ALLUSERS" : SCStd.ShortUserName(true);
            this.Text = this.Text + (m_IsAdmin?" (für alle Benutzer)":"");
            ctrlProxySettings.ProxyChecked = (SCStd.GetUserSettingAsString("ONLINE", "PROXYVERWENDEN", m_UserName) == "1");
            ctrlProxySettings.DefaultProxyChecked = (SCStd.GetUserSettingAsString("ONLINE", "DEFAULTPROXYVERWENDEN", m_UserName) == "1");
            ctrlProxySettings.ProxyName = SCStd.GetUserSettingAsString("ONLINE", "PROXYNAME", m_UserName) ;            
            ctrlProxySettings.ProxyUser = SCStd.GetUserSettingAsString("ONLINE", "PROXYUSER", m_UserName);
            ctrlProxySettings.ProxyPassword =   HP_Crypt.Decrypt(SCStd.GetUserSettingAsString("ONLINE", "PROXYPASSWORD",m_UserName), "<PASSPHRASE>", "<SALT>", "MD5", 1, "<IV_PLACEHOLDER>", 256);
            ctrlProxySettings.ProxyPort = SCStd.GetUserSettingAsString("ONLINE", "PROXYPORT", m_UserName);
            // Save is disabled last, after all values are loaded, so it stays off until the next
            // change event calls ChkButtonSave.
            buttonSave.Enabled = false;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (m_IsAdmin)
            {
                // Only an admin writes this flag. A checked and enabled box stores "0", which
                // turns shared settings off; any other state stores "1".
                SCStd.SetUserSetting("ONLINE", "PROXYALLUSERS", (checkBoxAllUsers.Checked&&checkBoxAllUsers.Enabled) ? "0" : "1", m_UserName);
            }
            SCStd.SetUserSetting("ONLINE", "PROXYVERWENDEN", ctrlProxySettings.ProxyChecked ? "1" : "0", m_UserName);
            SCStd.SetUserSetting("ONLINE", "DEFAULTPROXYVERWENDEN", ctrlProxySettings.DefaultProxyChecked ? "1" : "0", m_UserName);
            SCStd.SetUserSetting("ONLINE", "PROXYNAME", ctrlProxySettings.ProxyName, m_UserName);
            SCStd.SetUserSetting("ONLINE", "PROXYUSER", ctrlProxySettings.ProxyUser, m_UserName);
            SCStd.SetUserSetting("ONLINE", "PROXYPASSWORD",   HP_Crypt.Encrypt(ctrlProxySettings.ProxyPassword, "<PASSPHRASE>", "<SALT>", "MD5", 1, "<IV_PLACEHOLDER>", 256), m_UserName);
            SCStd.SetUserSetting("ONLINE", "PROXYPORT", ctrlProxySettings.ProxyPort, m_UserName);
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        public void ChkButtonSave()
        {
            // Save is allowed when the proxy is off, or when it is on with a non-empty name and a
            // non-empty port. For example, proxy on with name "srv" and an empty port keeps Save
            // disabled.
            buttonSave.Enabled = ((ctrlProxySettings.ProxyChecked)&&(ctrlProxySettings.ProxyName.Length>0)&&(ctrlProxySettings.ProxyPort.Length>0)
                                   )|| !(ctrlProxySettings.ProxyChecked);
        }

        protected void ctrlProxySettings_TextChanged(Object sender, EventArgs e)
        {
            ChkButtonSave();
        }

        protected void ctrlProxySettings_CheckedChanged(Object sender, EventArgs e)
        {
            ChkButtonSave();
        }

        private void checkBoxAllUsers_CheckedChanged(object sender, EventArgs e)
        {
            ChkButtonSave();
        }
    }
}
