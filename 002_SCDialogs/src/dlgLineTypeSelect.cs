/*
 * Lists line types in a sorted detail view: a fixed Continuous row, then each entry from
 * SCLineType.ReadLineTypes whose name is not already listed. CurrentLineType selects an entry by
 * name before the form is shown and returns the selected name afterwards. OK is enabled only while
 * a row is selected, and a double-click then acts like OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SCStandard;

namespace SCDialogs
{
    // Picks a line type from the .lin files of the CAD support path. CONTINUOUS is built into the
    // CAD and so always offered.
    public class dlgLineTypeSelect : Form
    {
        private readonly ListView m_List = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, Sorting = SortOrder.Ascending, Location = new Point(12, 12), Size = new Size(460, 320), Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom };
        private readonly Button m_OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(316, 344), Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Enabled = false };

        public dlgLineTypeSelect()
        {
            Text = "Linientyp auswählen";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(484, 380);
            m_List.Columns.Add("Linientyp", 140);
            m_List.Columns.Add("Beschreibung", 200);
            m_List.Columns.Add("Datei", 120);
            // The file column is empty because this row is not read from any file.
            m_List.Items.Add(new ListViewItem(new[] { "Continuous", "Durchgehend", "" }));
            foreach (SCLineType LT in SCLineType.ReadLineTypes())
            {
                // Find compares case-insensitively, so a CONTINUOUS entry from a file is dropped
                // in favour of the built-in row, and a name found in two files keeps the first one
                // read.
                if (Find(LT.Name) == null) m_List.Items.Add(new ListViewItem(new[] { LT.Name, LT.Comment, LT.FileName }));
            }
            m_List.SelectedIndexChanged += (s, e) => m_OK.Enabled = m_List.SelectedItems.Count > 0;
            // Checking m_OK.Enabled means a double-click while nothing is selected does nothing.
            m_List.DoubleClick += (s, e) => { if (m_OK.Enabled) { DialogResult = DialogResult.OK; Close(); } };
            Button cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(397, 344), Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            Controls.AddRange(new Control[] { m_List, m_OK, cancel });
            AcceptButton = m_OK;
            CancelButton = cancel;
        }

        // The name is matched without regard to case; an unknown name leaves nothing selected.
        public string CurrentLineType
        {
            // Returns the first column as listed, e.g. "Continuous", not the spelling that was
            // passed to the setter.
            get { return m_List.SelectedItems.Count > 0 ? m_List.SelectedItems[0].Text : string.Empty; }
            set
            {
                m_List.SelectedItems.Clear();
                ListViewItem item = Find(value);
                // Selecting raises SelectedIndexChanged, which enables OK; EnsureVisible scrolls
                // the sorted list so the row can be seen.
                if (item != null) { item.Selected = true; item.EnsureVisible(); }
            }
        }

        /// <summary>
        /// Linear scan over all rows that returns the first match, or null when none matches.
        /// </summary>
        private ListViewItem Find(string Name)
        {
            foreach (ListViewItem item in m_List.Items)
            {
                if (string.Equals(item.Text, Name, StringComparison.OrdinalIgnoreCase)) return item;
            }
            return null;
        }
    }
}
