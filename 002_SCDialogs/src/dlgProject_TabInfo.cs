/*
 * Shows and edits row 0 of the first table in the owning dlgProject's DbProjekte: the name, six
 * directory paths, the creation and change data, and a free-text description. The constructor
 * copies the row's values into the controls and the tab page names into the labels. The folder,
 * drive and base-directory buttons change only the path text boxes and enable pbSave. pbSave
 * writes the name and paths back, and pbSaveInfo writes the description; each then calls the
 * owner's SaveDB and disables itself again. Path column i, text box sleTab{i} and label ftTab{i}
 * are linked only by their position.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

#endregion

namespace SCDialogs
{
    public partial class dlgProject_TabInfo : UserControl
    {
        #region Member-Variablen

        /// <summary>
        /// Supplies the DbProjekte data set that is read and written here, and the SaveDB call that
        /// stores it.
        /// </summary>
        private dlgProject _oOwner;

        /// <summary>
        /// Column names in the order of sleTab0 to sleTab5; pbSave_Click reads six entries, so with
        /// fewer than six it throws.
        /// </summary>
        private string[] m_FieldNames;

        private List<string> _lstTabPageNames;

        #endregion
        #region Konstruktor

        public dlgProject_TabInfo(dlgProject oOwner)
        {
            InitializeComponent();

            _oOwner = oOwner;

            sleName.Text = (string)oOwner.DbProjekte.Tables[0].Rows[0]["NAME"];

            m_FieldNames = SCStandard.SCStd.GetProjectDirectoryFields().Split(',');

            _lstTabPageNames = SCStandard.SCStd.GetTabPageNames();

            // Must come after sleName is filled, because setting that text fires
            // sleName_TextChanged, which enables pbSave before any user edit.
            pbSave.Enabled = false;
            pbSaveInfo.Enabled = false;

            int i = 0;

            // With more fields than the six sleTab/ftTab controls, or more fields than tab page
            // names, this loop throws.
            foreach (string cField in m_FieldNames)
            {
                Controls["gbSystem"].Controls["sleTab" + Convert.ToString(i)].Text =
                    (string)oOwner.DbProjekte.Tables[0].Rows[0][cField];

                Controls["gbSystem"].Controls["ftTab" + Convert.ToString(i)].Text = 
                    _lstTabPageNames[i];

                ++i;
            }

            try
            {
                // A DBNull in any of these columns makes its cast throw.
                sleDateCreate.Text = ((DateTime)oOwner.DbProjekte.Tables[0].Rows[0]["FIRSTWRITE"]).ToShortDateString();
                sleTimeCreate.Text = ((DateTime)oOwner.DbProjekte.Tables[0].Rows[0]["FIRSTTIME"]).ToShortTimeString();

                sleDateChanged.Text = ((DateTime)oOwner.DbProjekte.Tables[0].Rows[0]["LASTWRITE"]).ToShortDateString();
                sleTimeChanged.Text = ((DateTime)oOwner.DbProjekte.Tables[0].Rows[0]["LASTTIME"]).ToShortTimeString();

                sleUserCreate.Text = (string)oOwner.DbProjekte.Tables[0].Rows[0]["ERZEUGER"] + " " + 
                    (string)oOwner.DbProjekte.Tables[0].Rows[0]["ERZ_NAME"];
                
                sleUserChanged.Text = (string)oOwner.DbProjekte.Tables[0].Rows[0]["BEARBEITER"] + " " + 
                    (string)oOwner.DbProjekte.Tables[0].Rows[0]["BEARB_NAME"];

                sleInfo.Text = (string)oOwner.DbProjekte.Tables[0].Rows[0]["INFO"];
            }
            finally
            {
            }
        }

        #endregion
        #region Tools

        private void pbTab_Click(object sender, EventArgs e)
        {
            // Takes the index from the button's name, e.g. "pbTab3" gives 3, so the buttons must
            // keep this naming.
            int iTab = Convert.ToInt32(((Button)sender).Name.Replace("pbTab", string.Empty));

            string cOldPath = Controls["gbSystem"].Controls["sleTab" + Convert.ToString(iTab)].Text;

            string cPath = GetNewPath(cOldPath);

            // A cancelled dialog yields an empty string, so the text box and pbSave stay
            // unchanged.
            if (cPath.Length > 0 && Directory.Exists(cPath))
            {
                Controls["gbSystem"].Controls["sleTab" + Convert.ToString(iTab)].Text =
                    cPath;

                pbSave.Enabled = true;
            }
        }

        /// <summary>
        /// Opens a folder browser at cStartPath and returns the chosen folder with a trailing
        /// backslash, e.g. "D:\Proj" becomes "D:\Proj\", or an empty string unless the dialog
        /// returns OK.
        /// </summary>
        private string GetNewPath(string cStartPath)
        {
            string cPath = string.Empty;

            FolderBrowserDialog oFolderBrowserDialog = new FolderBrowserDialog();

            oFolderBrowserDialog.ShowNewFolderButton = true;

            oFolderBrowserDialog.SelectedPath = cStartPath;

            oFolderBrowserDialog.Description = "Bitte wählen Sie ein Verzeichnis aus";

            if (oFolderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                cPath = oFolderBrowserDialog.SelectedPath + @"\";
            }

            return cPath;
        }

        #endregion
        #region Event-Handling

        #region Button

        private void pbSave_Click(object sender, EventArgs e)
        {
            _oOwner.DbProjekte.Tables[0].Rows[0]["NAME"] = sleName.Text;

            // Writes all six path columns, even when only one of them was changed.
            for (int i = 0; i < 6; ++i)
            {
                _oOwner.DbProjekte.Tables[0].Rows[0][m_FieldNames[i]] =
                    Controls["gbSystem"].Controls["sleTab" + Convert.ToString(i)].Text;
            }

            _oOwner.SaveDB();

            pbSave.Enabled = false;
        }

        private void pbSaveInfo_Click(object sender, EventArgs e)
        {
            _oOwner.DbProjekte.Tables[0].Rows[0]["INFO"] =
                Controls["gpInfo"].Controls["sleInfo"].Text;

            _oOwner.SaveDB();

            pbSaveInfo.Enabled = false;
        }

        private void sleName_TextChanged(object sender, EventArgs e)
        {
            pbSave.Enabled = true;
        }

        #endregion
        #region Button

        private void pbDrive_Click(object sender, EventArgs e)
        {
            List<string> lstDrive = new List<string>();
            
            DriveInfo[] allDrives = DriveInfo.GetDrives();

            foreach (DriveInfo d in allDrives)
            {
                if (d.IsReady && d.DriveType != DriveType.Removable)
                {
                    // Entries look like "C:\ - Label"; the code below cuts the first two
                    // characters as the drive.
                    lstDrive.Add(d.Name + " - " + d.VolumeLabel);
                }
            }

            dlgSearch oSearch = new dlgSearch("Laufwerk ändern",
                "Bitte wählen Sie ein Laufwerk aus der Liste aus", lstDrive);

            oSearch.ShowDialog();

            if (oSearch.DialogResult == DialogResult.OK)
            {
                string cDrive = oSearch.cSelection.Substring(0, 2);

                for (int i = 0; i < 6; ++i)
                {
                    // PadRight(2) keeps Substring from throwing on texts shorter than two
                    // characters, such as an empty path.
                    string cDriveOld = (Controls["gbSystem"].Controls["sleTab" + Convert.ToString(i)].Text
                        .PadRight(2).Substring(0, 2));

                    // Rewrites only paths that begin with a drive letter, e.g. selecting "D:\ -
                    // Data" turns "C:\Proj\Planung\" into "D:\Proj\Planung\".
                    if (cDriveOld.EndsWith(@":"))
                    {
                        Controls["gbSystem"].Controls["sleTab" + Convert.ToString(i)].Text =
                            cDrive + Controls["gbSystem"].Controls["sleTab" + Convert.ToString(i)].Text.Substring(2);
                    }
                }

                pbSave.Enabled = true;
            }
        }

        private void pbDirectory_Click(object sender, EventArgs e)
        {
            string cOldPath;

            // Gets the base directory by cutting the first tab page name, e.g. "C:\Proj\Planung\"
            // with name "Planung" gives "C:\Proj\". Replace removes every match, not only the one
            // at the end.
            if (sleTab0.Text.EndsWith(_lstTabPageNames[0] + @"\"))
            {
                cOldPath = sleTab0.Text.Replace(_lstTabPageNames[0] +  @"\", string.Empty);
            }
            else
            {
                cOldPath = sleTab0.Text;
            }

            string cPath = GetNewPath(cOldPath);

            // An empty old path is left out because String.Replace throws on an empty search
            // value.
            if (cPath.Length > 0 && Directory.Exists(cPath) && cOldPath.Length > 0)
            {
                for (int i = 0; i < 6; ++i)
                {
                    // Replaces the old base in all six paths, e.g. new base "E:\Neu\" turns
                    // "C:\Proj\Planung\" into "E:\Neu\Planung\".
                    Controls["gbSystem"].Controls["sleTab" + Convert.ToString(i)].Text =
                        Controls["gbSystem"].Controls["sleTab" + Convert.ToString(i)].Text.Replace
                        (cOldPath, cPath);
                }

                pbSave.Enabled = true;
            }
        }

        #endregion
        #region Text

        private void sleInfo_TextChanged(object sender, EventArgs e)
        {
            pbSaveInfo.Enabled = true;
        }

        #endregion

        #endregion
    }
}
