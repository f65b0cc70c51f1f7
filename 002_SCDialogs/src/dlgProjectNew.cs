/*
 * Collects a project name and folder. On OK it checks both, creates the folders and inserts one
 * PROJEKTE row into SCProjekte.db under parent CParent. The folder box follows the name when
 * PROJEKTE/BASISVERZEICHNIS is set, and the browse button joins a chosen folder with the current
 * name. The form closes with OK only after the insert succeeded, and CNewProjectName then holds
 * the name. An exception while creating folders or writing the row is logged and shown, and the
 * form stays open.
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
    // Creates a project in the group CParent: a project folder (default: PROJEKTE/BASISVERZEICHNIS
    // plus the name) with one sub folder per tab page, stored in PROJEKTE.
    public class dlgProjectNew : Form
    {
        private readonly TextBox m_Name = new TextBox { Location = new Point(130, 12), Width = 342 };
        private readonly TextBox m_Folder = new TextBox { Location = new Point(130, 44), Width = 306 };
        /// <summary>
        /// No DialogResult on this button: buttonOK_Click sets it only after the checks and the
        /// insert, so a failed check keeps the form open.
        /// </summary>
        private readonly Button m_OK = new Button { Text = "OK", Location = new Point(316, 84), Enabled = false };
        private readonly string m_BaseDir = SCStd.GetUserSettingAsString("PROJEKTE", "BASISVERZEICHNIS");

        public dlgProjectNew()
        {
            Text = "Neues Projekt";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(484, 120);
            // Default parent "0"; it is parsed with Convert.ToInt32 on OK, so a non-numeric value
            // fails there and is reported through the catch block.
            CParent = "0";
            m_Name.TextChanged += (s, e) =>
            {
                m_OK.Enabled = m_Name.Text.Trim().Length > 0;
                // Each keystroke rewrites the folder, so a folder typed or browsed by hand is
                // replaced if the name changes afterwards; with no base directory the folder box
                // is left as it is.
                if (m_BaseDir.Length > 0) m_Folder.Text = Path.Combine(m_BaseDir, m_Name.Text.Trim());
            };
            m_OK.Click += buttonOK_Click;
            Button browse = new Button { Text = "...", Location = new Point(442, 43), Width = 30 };
            browse.Click += buttonFolder_Click;
            Button cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(397, 84) };
            Controls.AddRange(new Control[] {
                new Label { Text = "Projektname", Location = new Point(12, 15), AutoSize = true }, m_Name,
                new Label { Text = "Projektordner", Location = new Point(12, 47), AutoSize = true }, m_Folder, browse, m_OK, cancel });
            AcceptButton = m_OK;
            CancelButton = cancel;
        }

        public string CParent { get; set; }
        public string CNewProjectName { get; private set; } = string.Empty;

        private void buttonFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog { SelectedPath = m_BaseDir, Description = "Bitte wählen Sie den Ordner, in dem der Projektordner angelegt wird" })
            {
                // Example: chosen folder D:\Projekte and name "Bahnhof" give D:\Projekte\Bahnhof.
                if (dlg.ShowDialog(this) == DialogResult.OK) m_Folder.Text = Path.Combine(dlg.SelectedPath, m_Name.Text.Trim());
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string name = m_Name.Text.Trim(), folder = m_Folder.Text.Trim();
            // The name check comes first, so a duplicate name creates no folders.
            if (SCStd.ProjectExists(name))
            {
                MessageBox.Show("Es gibt bereits ein Projekt mit dem Namen " + name + ".", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (folder.Length == 0)
            {
                MessageBox.Show("Bitte geben Sie den Projektordner an.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // Z_PFAD .. M_PFAD follow the tab page order; slots without a tab page get the project folder.
                List<string> tabs = SCStd.GetTabPageNames();
                string[] paths = new string[6];
                // Example: tabs {"Zeichnungen","Raster"} and folder C:\P give C:\P\Zeichnungen and
                // C:\P\Raster, and C:\P for the other four slots; CreateDirectory also creates
                // C:\P itself and accepts folders that already exist.
                for (int i = 0; i < 6; i++)
                {
                    paths[i] = i < tabs.Count ? Path.Combine(folder, tabs[i]) : folder;
                    Directory.CreateDirectory(paths[i]);
                }
                using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(SCStd.GetProjectDBDir(), "SCProjekte.db"))))
                using (SQLiteCommand cm = new SQLiteCommand(cn))
                {
                    cn.Open();
                    // Machine and user fill both the editor and the creator columns, so a new
                    // project starts with the same editor and creator.
                    cm.CommandText = "insert into PROJEKTE (BEARBEITER,BEARB_NAME,ERZEUGER,ERZ_NAME,PARENT_ID,Z_PFAD,R_PFAD,S_PFAD,T_PFAD,K_PFAD,M_PFAD,NAME) values (@Machine,@User,@Machine,@User,@Parent,@P0,@P1,@P2,@P3,@P4,@P5,@Name)";
                    cm.Parameters.AddWithValue("@Machine", Environment.MachineName);
                    cm.Parameters.AddWithValue("@User", SCStd.ShortUserName());
                    cm.Parameters.AddWithValue("@Parent", Convert.ToInt32(CParent));
                    // Each stored path ends with a directory separator, e.g. C:\P\Raster\.
                    for (int i = 0; i < 6; i++) cm.Parameters.AddWithValue("@P" + i, paths[i] + Path.DirectorySeparatorChar);
                    cm.Parameters.AddWithValue("@Name", name);
                    // If the insert fails, the folders created above stay on disk.
                    cm.ExecuteNonQuery();
                }
                // Set only after a successful insert, so after Cancel or an error it stays empty.
                CNewProjectName = name;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler beim Anlegen des Projekts " + name);
                MessageBox.Show("Ich konnte das Projekt " + name + " nicht anlegen: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
