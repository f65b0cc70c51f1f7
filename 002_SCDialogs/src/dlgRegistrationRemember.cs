/*
 * Shows a licence reminder and offers three choices: start registration, be reminded at the next
 * start, or stop the reminders. Registration returns DialogResult Yes; both other choices return
 * No and write the chosen reminder value to REGISTRIERUNG/ERINNERUNG.
 */
using System;
using System.Windows.Forms;

namespace SCDialogs
{
    public partial class dlgRegistrationRemember : Form
    {
        private string info;
        private int m_Days;

        public dlgRegistrationRemember()
        {
            InitializeComponent();
            radioButtonStartRegistration.Checked = true;
        }

        public string Info
        {
            set
            {
                info = value;
                labelLicenceInfo.Text = info;
            }
        }

        public int Days
        {
            set
            {
                m_Days = value;
                // With fewer than 7 days, for example Days = 3, registration is preselected and
                // the option to stop reminders is disabled.
                if (m_Days < 7)
                {
                    radioButtonStartRegistration.Checked = true;
                    radioButtonSupress.Enabled = false;
                }
            }
        }

        private void buttonYes_Click(object sender, EventArgs e)
        {
            // No is the default result and covers both reminder choices.
            this.DialogResult = DialogResult.No;
            if (radioButtonStartRegistration.Checked)
            {
                this.DialogResult = DialogResult.Yes;
            }
            else if (radioButtonSupress.Checked)
            {
                // 99 stops the reminders; the remind branch below stores 1 instead.
                SCStandard.SCStd.SetUserSetting("REGISTRIERUNG", "ERINNERUNG", 99);
            }
            else
            {
                SCStandard.SCStd.SetUserSetting("REGISTRIERUNG", "ERINNERUNG", 1);
            }
            Close();
        }

    }
}
