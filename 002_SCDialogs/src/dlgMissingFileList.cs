/*
 * Shows file paths with a single button that serves as both AcceptButton and CancelButton, so
 * Enter, Escape and a click all close the form with DialogResult.OK. FillList replaces the whole
 * content each time it is called.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SCDialogs
{
    // Lists the files that the project archive could not include.
    public class dlgMissingFileList : Form
    {
        private readonly ListBox m_List = new ListBox { Location = new Point(12, 12), Size = new Size(560, 300), Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom, HorizontalScrollbar = true };

        public dlgMissingFileList()
        {
            Text = "Fehlende Dateien";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(584, 360);
            Button close = new Button { Text = "Schließen", DialogResult = DialogResult.OK, Location = new Point(497, 324), Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            Controls.AddRange(new Control[] { m_List, close });
            AcceptButton = CancelButton = close;
        }

        public void FillList(List<string> Files)
        {
            m_List.Items.Clear();
            // Files must not be null; an empty list leaves the box empty.
            m_List.Items.AddRange(Files.ToArray());
        }
    }
}
