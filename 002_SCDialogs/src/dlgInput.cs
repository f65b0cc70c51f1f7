/*
 * Single-line text prompt whose title and prompt come from the constructor; Input presets and
 * returns the text, and OK or Cancel closes the form with the matching DialogResult. The
 * two-argument constructor passes an empty ValidChars text to the three-argument one.
 */
using System.Drawing;
using System.Windows.Forms;
using HPControls;

namespace SCDialogs
{
    // Asks for one line of text; an optional list of valid characters limits the typing.
    public class dlgInput : Form
    {
        private readonly HPTextbox m_Text = new HPTextbox { Location = new Point(12, 52), Width = 360, Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top };

        public dlgInput(string Title, string Prompt) : this(Title, Prompt, "") { }

        public dlgInput(string Title, string Prompt, string ValidChars)
        {
            Text = Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(384, 124);
            m_Text.ValidChars = ValidChars;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(216, 88) };
            Button cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(297, 88) };
            Controls.AddRange(new Control[] { new Label { Text = Prompt, Location = new Point(12, 12), Size = new Size(360, 36) }, m_Text, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Returns the raw text, not trimmed; setting it before ShowDialog gives the box a default
        /// value.
        /// </summary>
        public string Input
        {
            get { return m_Text.Text; }
            set { m_Text.Text = value; }
        }
    }
}
