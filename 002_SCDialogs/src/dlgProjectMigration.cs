/*
 * Sets up a search-and-replace dialog for project directories. The constructor labels directory
 * check boxes from the PROJEKTMAPPE_NAMEN setting list and then ticks the all box, whose handler
 * locks or unlocks those boxes. The Fertig button only closes the form.
 */
using System;
using System.Windows.Forms;
using SCStandard;

namespace SCDialogs
{
    public partial class dlgProjectMigration : Form
    {
        public dlgProjectMigration()
        {
            InitializeComponent();
            InitCheckBoxes();
        }

        private void InitCheckBoxes()
        {
            string[] s =  SCStd.GetUserSettingsAsList("PROJEKTMAPPE_NAMEN");
            for (int i = 1; i < 7; i++)
            {
                // A control found under the name Dir plus 1 to 6 takes the setting entry at i-1,
                // and a lookup that returns null is skipped.
                CheckBox c = (CheckBox)Controls["Dir" + i.ToString()];
                if (c != null)
                {
                    c.Text = s[i - 1];
                }
            }
            checkBoxAll.Checked = true;
        }


        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void checkBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 1; i < 7; i++)
            {
                CheckBox c = (CheckBox)Controls["Dir" + i.ToString()];
                if (c != null)
                {
                    c.Enabled = !checkBoxAll.Checked;
                }
            }
        }
    }
}
