/*
 * Modal form that collects a drawing name and a template path; the template box starts with the
 * CAD/TEMPLATE user setting and can be replaced through a file dialog. OK stays disabled until the
 * trimmed name is non-empty. After ShowDialog returns OK, the caller reads NewDrawingName and
 * TemplateName, and the template text is returned as typed, without checking that the file exists.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SCStandard;

namespace SCDialogs
{
    // Asks for the name of a new drawing and the template it is made from (default: CAD/TEMPLATE).
    public class dlgDrawingNew : Form
    {
        private readonly TextBox m_Name = new TextBox { Location = new Point(120, 12), Width = 352 };
        private readonly TextBox m_Template = new TextBox { Location = new Point(120, 44), Width = 316 };
        /// <summary>
        /// Starts disabled because the name box starts empty; the TextChanged handler below is what
        /// enables it.
        /// </summary>
        private readonly Button m_OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(316, 84), Enabled = false };

        public dlgDrawingNew()
        {
            Text = "Neue Zeichnung";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(484, 120);
            m_Template.Text = SCStd.GetUserSettingAsString("CAD", "TEMPLATE");
            // A name of only spaces, e.g. "   ", trims to length 0 and keeps OK disabled.
            m_Name.TextChanged += (s, e) => m_OK.Enabled = m_Name.Text.Trim().Length > 0;
            Button browse = new Button { Text = "...", Location = new Point(442, 43), Width = 30 };
            browse.Click += buttonTemplate_Click;
            Button cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(397, 84) };
            Controls.AddRange(new Control[] {
                new Label { Text = "Zeichnungsname", Location = new Point(12, 15), AutoSize = true }, m_Name,
                new Label { Text = "Vorlage", Location = new Point(12, 47), AutoSize = true }, m_Template, browse, m_OK, cancel });
            AcceptButton = m_OK;
            CancelButton = cancel;
        }

        /// <summary>
        /// Trimmed, so leading and trailing spaces typed in the box never reach the caller.
        /// </summary>
        public string NewDrawingName => m_Name.Text.Trim();
        public string TemplateName => m_Template.Text;

        private void buttonTemplate_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = "Zeichnungsvorlage (*.dwt)|*.dwt|Zeichnung (*.dwg)|*.dwg", FileName = m_Template.Text })
            {
                // The start folder is set only when the current text names an existing file;
                // FileName set above preselects that file.
                if (File.Exists(m_Template.Text)) dlg.InitialDirectory = Path.GetDirectoryName(m_Template.Text);
                if (dlg.ShowDialog(this) == DialogResult.OK) m_Template.Text = dlg.FileName;
            }
        }
    }
}
