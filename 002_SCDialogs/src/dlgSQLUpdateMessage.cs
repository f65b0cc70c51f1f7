/*
 * Message form without buttons or control box, so the user cannot close it. The caller sets title
 * and text through SetText, shows the form and closes it when the work is done.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SCDialogs
{
    // Wait message shown while a long database update runs; the caller closes it.
    public class dlgSQLUpdateMessage : Form
    {
        private readonly Label m_Message = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public dlgSQLUpdateMessage()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(360, 90);
            Controls.Add(m_Message);
        }

        /// <summary>
        /// Replaces both title and message; it can be called before or while the form is shown.
        /// </summary>
        public void SetText(string Title, string Message)
        {
            Text = Title;
            m_Message.Text = Message;
        }
    }
}
