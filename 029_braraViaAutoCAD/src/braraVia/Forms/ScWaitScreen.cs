using System.Drawing;
using System.Windows.Forms;

namespace braraVia.Forms
{
    /// <summary>
    /// Hinweisfenster "bitte warten" ohne Schaltflächen, das nicht modal über allen Fenstern steht, bis der
    /// Aufrufer es schließt (z.B. über <see cref="SelraTix.ScTimer"/>).
    /// </summary>
    public class ScWaitScreen : Form
    {
        private Label lblMessage;

        private ScWaitScreen(string strMessage)
        {
            this.lblMessage = new Label();
            this.SuspendLayout();
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Padding = new Padding(12);
            this.lblMessage.Text = strMessage;
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.BackColor = SystemColors.Info;
            this.ClientSize = new Size(360, 80);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Properties.Version.Name;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// zeigt das Fenster mit der Meldung und gibt es zurück
        /// </summary>
        public static ScWaitScreen Display(string strMessage)
        {
            ScWaitScreen oForm = new ScWaitScreen(strMessage);
            oForm.Show();
            oForm.Refresh();
            return oForm;
        }
    }
}
