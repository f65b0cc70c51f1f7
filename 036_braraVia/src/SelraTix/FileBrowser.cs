/*
 * Shows Windows Forms open and save dialogs preset from a path hint and the current drawing's
 * project. Both methods fill the dialog the same way: the hint gives the default extension, the
 * file name and the start folder. The sidebar lists the USR product folder, followed either by the
 * drawing's folder or by six folders of the project found from the current file name.
 */
using System.Windows.Forms;
using braraVia.AutoCAD;
namespace braraVia.SelraTix
{
    public static class FileBrowser
    {
        /// <summary>
        /// FileOpenDialog. Gibt NULL zurck, wenn abgebrochen wurde...
        /// </summary>
         public static string Open(string strTitle, string strPath, string strFilter)
        {
            string strDataFile = null;

            using (OpenFileDialog oFileDialog = new OpenFileDialog())
            {
                // Project folders are looked up by the project name derived from the current
                // drawing file. IsEmpty selects the single fallback sidebar entry below.
                ProjectFolders oPFs = Projects.GetProjectFolders(Projects.ProjectName(braraVia.AutoCAD.Docs.CurrentFile));
                string strLastDir = braraVia.AutoCAD.Docs.CurrentDocDir;

                oFileDialog.AddExtension = true;
                oFileDialog.AutoUpgradeEnabled = true;
                oFileDialog.CheckFileExists = true;
                oFileDialog.CheckPathExists = true;
                // The extension becomes the default only when strPath names a file: "plans\*.csv"
                // takes ".csv", while a bare folder hint sets nothing.
                if (System.IO.Path.GetFileName(strPath) != "") oFileDialog.DefaultExt = System.IO.Path.GetExtension(strPath);
                // A wildcard name such as "*.csv" supplies only the extension and is not put into
                // the file-name box; a real name like "plan.csv" is.
                oFileDialog.DereferenceLinks = true;                if (System.IO.Path.GetFileName(strPath) != "" && System.IO.Path.GetFileNameWithoutExtension(strPath) != "*") oFileDialog.FileName = System.IO.Path.GetFileName(strPath);
                // The empty check runs before GetDirectoryName. A hint without a folder part, like
                // "plan.csv", starts in the current drawing's folder, while "plans\*.csv" starts
                // in "plans".
                oFileDialog.Filter = strFilter;                if (strPath == "" || System.IO.Path.GetDirectoryName(strPath) == "") oFileDialog.InitialDirectory = strLastDir;
                else oFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(strPath);
                oFileDialog.Multiselect = false;
                oFileDialog.ShowHelp = false;
                oFileDialog.ShowReadOnly = false;
                oFileDialog.SupportMultiDottedExtensions = true;
                oFileDialog.Title = strTitle;

                // The USR product folder is the first sidebar entry in every case.
                oFileDialog.CustomPlaces.Add(ScProduct.GetDir("USR"));
                // Projektordner
                if (oPFs.IsEmpty) oFileDialog.CustomPlaces.Add(strLastDir);
                else
                {
                    oFileDialog.CustomPlaces.Add(oPFs.Plot);
                    oFileDialog.CustomPlaces.Add(oPFs.JPG_PDF);
                    oFileDialog.CustomPlaces.Add(oPFs.Verfahren);
                    oFileDialog.CustomPlaces.Add(oPFs.Dokumentation);
                    oFileDialog.CustomPlaces.Add(oPFs.Grundlagen);
                    oFileDialog.CustomPlaces.Add(oPFs.Zeichnungen);
                }

                if (oFileDialog.ShowDialog() == DialogResult.OK) strDataFile = oFileDialog.FileName;
            }

            return (strDataFile);
        }

        /// <summary>
        /// FileSaveDialog. Gibt NULL zurck, wenn abgebrochen wurde...
        /// </summary>
        public static string Save(string strTitle, string strPath, string strFilter)
        {
            string strDataFile = null;
            // Set up like Open, except that choosing an existing name asks before overwriting and
            // a new name is accepted without confirmation. This dialog does not set
            // CheckFileExists.
            using (SaveFileDialog oFileDialog = new SaveFileDialog())
            {
                ProjectFolders oPFs = Projects.GetProjectFolders(Projects.ProjectName(braraVia.AutoCAD.Docs.CurrentFile));
                string strLastDir = braraVia.AutoCAD.Docs.CurrentDocDir;
                oFileDialog.AddExtension = true;
                oFileDialog.AutoUpgradeEnabled = true;
                oFileDialog.CreatePrompt = false;
                oFileDialog.OverwritePrompt = true;
                if (System.IO.Path.GetFileName(strPath) != "") oFileDialog.DefaultExt = System.IO.Path.GetExtension(strPath);
                oFileDialog.DereferenceLinks = true;                if (System.IO.Path.GetFileName(strPath) != "" && System.IO.Path.GetFileNameWithoutExtension(strPath) != "*") oFileDialog.FileName = System.IO.Path.GetFileName(strPath);
                oFileDialog.Filter = strFilter;                if (strPath == "" || System.IO.Path.GetDirectoryName(strPath) == "") oFileDialog.InitialDirectory = strLastDir;
                else oFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(strPath);
                oFileDialog.ShowHelp = false;
                oFileDialog.SupportMultiDottedExtensions = true;
                oFileDialog.Title = strTitle;

                oFileDialog.CustomPlaces.Add(ScProduct.GetDir("USR"));
                // Projektordner
                if (oPFs.IsEmpty) oFileDialog.CustomPlaces.Add(strLastDir);
                else
                {
                    oFileDialog.CustomPlaces.Add(oPFs.Plot);
                    oFileDialog.CustomPlaces.Add(oPFs.JPG_PDF);
                    oFileDialog.CustomPlaces.Add(oPFs.Verfahren);
                    oFileDialog.CustomPlaces.Add(oPFs.Dokumentation);
                    oFileDialog.CustomPlaces.Add(oPFs.Grundlagen);
                    oFileDialog.CustomPlaces.Add(oPFs.Zeichnungen);
                }

                // FileName is read only when the result is OK, so any other dialog result leaves
                // strDataFile null.
                if (oFileDialog.ShowDialog() == DialogResult.OK) strDataFile = oFileDialog.FileName;
            }

            return (strDataFile);
        }
    }
}
