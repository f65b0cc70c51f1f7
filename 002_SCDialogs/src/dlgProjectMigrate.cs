/*
 * Lets the user rewrite directory prefixes stored in the project database. On load, the search
 * list is filled with every directory level found in the configured path columns of the projekte
 * table. The replace list is filled with paths saved under the MIGRATION setting. The start button
 * is enabled only while both texts are set and the replacement directory exists. Starting runs one
 * SQLite update per ticked check box, optionally limited to rows the current user created, and
 * then stores the replacement path for next time.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using SelveDor;
using SCStandard;


namespace SCDialogs
{
    public partial class dlgProjectMigrate : Form
    {
        // Trennzeichen der Verzeichnisse ("\\" unter Windows)
        private static readonly string B = Path.DirectorySeparatorChar.ToString();

        public dlgProjectMigrate()
        {
            InitializeComponent();
            // Overrides the CenterParent position set in InitializeComponent, so these two calls
            // must stay in this order.
            StartPosition = FormStartPosition.CenterScreen;
        }

        private void dlgProjectMigrate_Load(object sender, EventArgs e)
        {
            chkbOnlyOwnProjects.Checked = true;
            // The first six names label chkb1 to chkb6 in order, and the list must hold at least
            // six entries or indexing throws. pbStart_Click pairs box x+1 with fields[x], so this
            // order must match the column order from GetProjectDirectoryFields.
            List<string> ls = SCStd.GetTabPageNames();
            for (int x = 0; x<6; x++)
            {
                Controls["chkb" + (x + 1).ToString()].Text = ls[x];
            }
            // Setting this after the labels fires chkAll_CheckedChanged, which ticks and locks all
            // six boxes.
            chkAll.Checked = true;
            InitCmbSearch();
            InitCmbReplace();
            // The search box is a drop-down list with nothing selected yet, so its text is empty
            // and the start button begins disabled.
            ChkPBStart();
            chkbOnlyOwnProjects.Text = chkbOnlyOwnProjects.Text + " (Benutzer " + SCStd.ShortUserName() + ")";
        }

        private void chkAll_CheckedChanged(object sender, EventArgs e)
        {
            chkb1.Enabled = !chkAll.Checked;
            chkb2.Enabled = !chkAll.Checked;
            chkb3.Enabled = !chkAll.Checked;
            chkb4.Enabled = !chkAll.Checked;
            chkb5.Enabled = !chkAll.Checked;
            chkb6.Enabled = !chkAll.Checked;

            // Unchecking only unlocks the boxes and leaves them ticked, so the user starts from
            // all columns and removes some.
            if (chkAll.Checked)
            {
                chkb1.Checked = true;
                chkb2.Checked = true;
                chkb3.Checked = true;
                chkb4.Checked = true;
                chkb5.Checked = true;
                chkb6.Checked = true;
            }
        }

        private void pbOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.None;
            this.Close();
        }

        private void pbDirectory_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog()
            {
                ShowNewFolderButton = true
            };
            if (fb.ShowDialog() == DialogResult.OK)
            {
                string s = fb.SelectedPath;
                // A trailing separator keeps the replacement in the same form as the search
                // entries, which all end with one.
                if (!(s.EndsWith(B)))
                {
                    s = s + B;
                }
                cmbReplace.Text = s;
            }
        }

        private void InitCmbSearch()
        {
            string sCon = SCStd.GetProjectDBDir() + "SCProjekte.db";
            string f = SCStd.GetProjectDirectoryFields();
            string[] fields = f.Split(',');
            if (File.Exists(sCon))
            {
                SQLiteConnection con = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(sCon));

                con.Open();

                if (con.State == System.Data.ConnectionState.Open)
                {
                    SQLiteCommand cmd = new SQLiteCommand(con)
                    {
                        CommandText = "select " + f + " from projekte"
                    };
                    SQLiteDataReader reader = cmd.ExecuteReader();
                    cmbSearch.BeginUpdate();
                    while (reader.Read())
                    {
                        foreach (string s in fields)
                        {
                            // NULL columns become empty strings and add nothing.
                            string s0 = reader[s] is DBNull ? "" : (string)reader[s];
                            // Drops one trailing separator so the loop below starts at the deepest
                            // directory.
                            if (s0.Length>0 && s0.LastIndexOf(B) == s0.Length-1)
                            {
                                s0 = s0.Substring(0, s0.LastIndexOf(B));
                            }
                            // Adds the path and each of its parents, each with a trailing
                            // separator, and skips any already listed. For C:\Proj\A\ this adds
                            // C:\Proj\A\, C:\Proj\ and C:\, then stops because C: has no separator
                            // left. For \\srv\x it stops once only a single backslash remains, so
                            // \\srv\ is the top entry.
                            while (s0.Length>0)
                            {
                                if (!cmbSearch.Items.Contains(s0 + B))
                                {
                                    cmbSearch.Items.Add(s0 + B);
                                }
                                if (s0.LastIndexOf(B)==-1)
                                {
                                    break;
                                }
                                s0 = s0.Substring(0, s0.LastIndexOf(B));
                                if (s0=="\\")
                                {
                                    break;
                                }
                            }
                        }
                    }
                    cmbSearch.EndUpdate();
                    
                    cmd.Dispose();
                    cmd = null;
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                    con.Close();
                    con.Dispose();
                    con = null;
                }
            }
            
        }

        private void InitCmbReplace()
        {
            // Entries saved by pbStart_Click under MIGRATION are offered again as replacement
            // targets.
            string[] sl = SCStd.GetUserSettingsAsList("MIGRATION");
            cmbReplace.BeginUpdate();
            foreach (string s in sl)
            {
                cmbReplace.Items.Add(s);
            }
            cmbReplace.EndUpdate();
        }

        private void cmbReplace_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChkPBStart();
        }

        private void ChkPBStart()
        {
            // Re-evaluated whenever the replace text or selection changes. For example, search
            // C:\Old\ with replacement D:\New\ enables the button only if D:\New\ exists on this
            // machine.
            pbStart.Enabled = cmbReplace.Text.Length > 0 && cmbSearch.Text.Length > 0 && Directory.Exists(cmbReplace.Text);
        }

        private void cmbReplace_TextChanged(object sender, EventArgs e)
        {
            ChkPBStart();
        }

        private void pbStart_Click(object sender, EventArgs e)
        {
            string un = SCStd.ShortUserName();
            string f = SCStd.GetProjectDirectoryFields();
            string[] fields = f.Split(',');
            if (Directory.Exists(cmbReplace.Text))
            {
                string sCon = SCStd.GetProjectDBDir() + "SCProjekte.db";
                if (File.Exists(sCon))
                {
                    SQLiteConnection con = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(sCon));

                    con.Open();

                    // Appended before the parameters are bound, so the replacement and the saved
                    // setting always end with a separator, like the search entries.
                    if (!(cmbReplace.Text.EndsWith(B)))
                    {
                        cmbReplace.Text = cmbReplace.Text + B;
                    }

                    if (con.State == System.Data.ConnectionState.Open)
                    {
                        SQLiteCommand cmd = new SQLiteCommand(con);
                        cmd.Parameters.AddWithValue("@search", cmbSearch.Text);
                        cmd.Parameters.AddWithValue("@replace", cmbReplace.Text);
                        // Both sides are upper-cased in the filter, so the creator match ignores
                        // case.
                        cmd.Parameters.AddWithValue("@user", un.ToUpper());
                        for (int x = 0; x<6; x++)
                        {
                            // Box chkb(x+1) selects fields[x]. Column names are joined into the
                            // SQL text, while the paths are bound as parameters.
                            if (((CheckBox)Controls["chkb" + (x + 1).ToString()]).Checked)
                            {
                                // SQLite replace() swaps every occurrence of the search text in
                                // the column. For example, C:\Old\Doc\ with search C:\Old\ and
                                // replacement D:\New\ becomes D:\New\Doc\. Without the where
                                // clause, every row is updated.
                                cmd.CommandText = "update projekte set " + fields[x] + "= replace("+ fields[x] +",@search,@replace)";
                                if (chkbOnlyOwnProjects.Checked)
                                {
                                    cmd.CommandText = cmd.CommandText + " where upper(ERZ_NAME)=@user";
                                }
                                cmd.ExecuteNonQuery();
                            }
                        }

                        cmd.Dispose();
                        cmd = null;
                    }
                    con.Close();
                    con.Dispose();
                    con = null;
                }

                // Saved even when the database file was missing, so the path appears in the
                // replace list next time.
                SCStd.SetUserSettingInList("MIGRATION", "PATH", cmbReplace.Text);

                MessageBox.Show("Ich habe in der Projektdatenbank " + cmbSearch.Text + " durch " + cmbReplace.Text + " ersetzt.", "Projektmigration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Clearing the text fires cmbReplace_TextChanged, which disables the start button
                // until a new target is entered.
                cmbReplace.Text = "";
            }
            
        }
    }

}
