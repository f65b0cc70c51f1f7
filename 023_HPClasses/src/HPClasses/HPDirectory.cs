using System;
using System.Windows.Forms;
using System.IO;

namespace HPClasses
{
    public class HPDirectory
    {
        // Erstellt ein neues Standardverzeichnis
        public static string CreateNewTempDirName()
        {
            // The name comes from the current date and time with dots and colons removed, so two
            // calls in the same second give the same name.
            string cTemp = "IXVEVO" + DateTime.Now.ToShortDateString() + DateTime.Now.ToLongTimeString();
            cTemp = cTemp.Replace(".", string.Empty);
            cTemp = cTemp.Replace(":", string.Empty);
            // The path ends with a separator, so callers can append file names directly.
            cTemp = Path.GetTempPath() + cTemp + Path.DirectorySeparatorChar;
            return cTemp;
        }

        // Erstellt ein neues Standardverzeichnis
        public static string CreateNewTempDir()
        {
            string cTemp = CreateNewTempDirName();
            // CreateDirectory also succeeds if the directory already exists, so a repeated name is
            // reused instead of failing.
            if (Directory.CreateDirectory(cTemp).Exists)
            {
                return cTemp;
            }
            else
            {
                return string.Empty;
            }
        }

        // Ergänzt einen anzugebenden Verzeichnis-Pfad um einen Backslash am Ende, falls noch nicht vorhanden
        public static string CompletePath(string Path)
        {
            // An empty path becomes a lone separator.
            if (!Path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                Path += System.IO.Path.DirectorySeparatorChar;
            }
            return Path;
        }

        // Lässt einem Benutzer einen Ordner auswählen: Anzuzeigende Meldung, Startverzeichnis als Parameter
        public static string GetFolder(string Message)
        {
            // An empty BaseDir means no initial folder is preselected.
            return GetFolder(Message, string.Empty);
        }
        public static string GetFolder(string Message, string BaseDir)
        {
            FolderBrowserDialog FolderBrowserDialog1 = new FolderBrowserDialog();

            // Der PC als Ausgangsverzeichnis
            FolderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;

            // Neue Ordner dürfen erstellt werden
            FolderBrowserDialog1.ShowNewFolderButton = true;

            // Die anzuzeigende Nachricht
            FolderBrowserDialog1.Description = Message;

            // Der Anfangsordner, falls einer angegeben wurde
            if (BaseDir != string.Empty)
            {
                FolderBrowserDialog1.SelectedPath = BaseDir;
            }

            // Dialog anzeigen
            if (FolderBrowserDialog1.ShowDialog() != DialogResult.OK)
            {
                return string.Empty;
            }

            string cFolder = FolderBrowserDialog1.SelectedPath;
            // An empty selection stays empty instead of becoming a lone separator.
            if (cFolder != string.Empty)
            {
                cFolder = CompletePath(cFolder);
            }

            FolderBrowserDialog1 = null;

            return cFolder;
        }
    }
}
