/*
 * Editor filter dialog. The constructor reads the saved names and fills the list with each
 * distinct non-empty BEARB_NAME from SCProjekte.db, checking those whose upper-case form is among
 * the saved ones. It then restores the on/off switch. OK writes both settings back, Cancel writes
 * nothing, and the name list is enabled only while the filter is switched on.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SCStandard;
using SelveDor;

namespace SCDialogs
{
    // Chooses the editors (PROJEKTE.BEARB_NAME) whose projects the project explorer shows:
    // PROJEKTEXPLORER/SHOWUSERFILTER switches the filter, USERFILTERNAMES holds the names, ";"-separated.
    public class dlgUserFilter : Form
    {
        private readonly CheckBox m_Active = new CheckBox { Text = "Nur Projekte dieser Bearbeiter anzeigen", Location = new Point(12, 12), AutoSize = true };
        private readonly CheckedListBox m_Names = new CheckedListBox { Location = new Point(12, 40), Size = new Size(300, 220), CheckOnClick = true, Sorted = true };

        public dlgUserFilter()
        {
            Text = "Benutzerfilter";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(324, 304);
            Button ok = new Button { Text = "OK", Location = new Point(156, 268) };
            ok.Click += buttonOK_Click;
            Button cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(237, 268) };
            m_Active.CheckedChanged += (s, e) => m_Names.Enabled = m_Active.Checked;
            Controls.AddRange(new Control[] { m_Active, m_Names, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;

            // Upper-casing both sides makes the match case-insensitive, e.g. saved "MEIER;schulz"
            // checks database names "Meier" and "Schulz"; an empty setting splits into one empty
            // entry, which never matches because the query excludes empty names.
            List<string> chosen = new List<string>(SCStd.GetUserSettingAsString("PROJEKTEXPLORER", "USERFILTERNAMES").ToUpper().Split(';'));
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(SCStd.GetProjectDBDir(), "SCProjekte.db"))))
            using (SQLiteCommand cm = new SQLiteCommand("select distinct BEARB_NAME from PROJEKTE where BEARB_NAME is not null and BEARB_NAME<>''", cn))
            {
                cn.Open();
                using (SQLiteDataReader r = cm.ExecuteReader())
                {
                    while (r.Read())
                    {
                        string name = r.GetString(0);
                        m_Names.Items.Add(name, chosen.Contains(name.ToUpper()));
                    }
                }
            }
            // Only 1 counts as on; the next line sets Enabled itself because CheckedChanged does
            // not fire when the box stays unchecked.
            m_Active.Checked = SCStd.GetUserSettingAsInt("PROJEKTEXPLORER", "SHOWUSERFILTER") == 1;
            m_Names.Enabled = m_Active.Checked;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            List<string> names = new List<string>();
            // Names are saved in their database spelling and in the sorted order of the list.
            foreach (object item in m_Names.CheckedItems) names.Add((string)item);
            SCStd.SetUserSetting("PROJEKTEXPLORER", "SHOWUSERFILTER", m_Active.Checked ? "1" : "0");
            // Names are saved even with the filter off, so switching it on later restores the
            // choice.
            SCStd.SetUserSetting("PROJEKTEXPLORER", "USERFILTERNAMES", string.Join(";", names));
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
