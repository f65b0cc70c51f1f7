/*
 * Shows a Windows Forms open or save dialog for a single file and returns the chosen full path, or
 * null when the user cancels. Both methods preset the extension, file name and starting folder
 * from strPath, falling back to the current drawing's directory. Custom places always include the
 * user-data folder. They also add either that directory, when no project folders are found, or six
 * project folders looked up by the project name of the current file.
 */
using System.IO;
using System.Windows.Forms;
using braraVia.AutoCAD;
using Projects = braraVia.SelraTix.Projects;

namespace braraVia.SelraTix
{
	/// <summary>
	///     Verwaltung von Datei-Dialogen.
	/// </summary>
	public static class FileBrowser
	{
		/// <summary>
		///     Datei(en) öffnen.
		/// </summary>
		/// <param name="strTitle">Überschrift des Dialogs.</param>
		/// <param name="strPath">Verzeichnis.</param>
		/// <param name="strFilter">Mögliche Dateitypen.</param>
		/// <returns></returns>
		public static string Open(string strTitle, string strPath, string strFilter)
		{
			string strResult = null;

			using (OpenFileDialog oDialog = new OpenFileDialog())
			{
				// Project folders come from the current drawing's project name; IsEmpty decides
				// below which custom places are offered.
				ProjectFolders oFolders = Projects.GetProjectFolders(Projects.ProjectName(Docs.CurrentFile));

				string strCurrent = Docs.CurrentDocDir;

				// Einstellungen für handle: http://msdn.microsoft.com/de-de/library/system.windows.forms.openfiledialog(v=vs.90).aspx

				// Parameter in propertyGrid eingesetzt:
				oDialog.AddExtension = true;
				oDialog.AutoUpgradeEnabled = true;
				oDialog.CheckFileExists = true;
				oDialog.CheckPathExists = true;
				// For strPath "Plans\site.dwg" this sets DefaultExt ".dwg", FileName "site.dwg"
				// and InitialDirectory "Plans".
				if (Path.GetFileName(strPath) != "") oDialog.DefaultExt = Path.GetExtension(strPath);
				oDialog.DereferenceLinks = true;
				// A wildcard name such as "*.dwg" only sets the extension and leaves the file name
				// box empty.
				if ((Path.GetFileName(strPath) != "") && (Path.GetFileNameWithoutExtension(strPath) != "*"))
					oDialog.FileName = Path.GetFileName(strPath);
				oDialog.Filter = strFilter;
				// An empty strPath, or a bare name like "site.dwg" with no directory part, starts
				// the dialog in the current drawing's folder.
				if (strPath == "" || Path.GetDirectoryName(strPath) == "") oDialog.InitialDirectory = strCurrent;
				else oDialog.InitialDirectory = Path.GetDirectoryName(strPath);
				oDialog.Multiselect = false;
				oDialog.ShowHelp = false;
				oDialog.ShowReadOnly = false;
				oDialog.SupportMultiDottedExtensions = true;
				oDialog.Title = strTitle;

				// Eigene Erweiterungen:
				oDialog.CustomPlaces.Add(ScProduct.ScUserData);
				// Without project folders, only the drawing's own folder is added beside the
				// user-data place.
				if (oFolders.IsEmpty) oDialog.CustomPlaces.Add(strCurrent);
				else
				{
					oDialog.CustomPlaces.Add(oFolders.Plot);
					oDialog.CustomPlaces.Add(oFolders.JPG_PDF);
					oDialog.CustomPlaces.Add(oFolders.Verfahren);
					oDialog.CustomPlaces.Add(oFolders.Dokumentation);
					oDialog.CustomPlaces.Add(oFolders.Grundlagen);
					oDialog.CustomPlaces.Add(oFolders.Zeichnungen);
				}

				// Any result other than OK leaves strResult null.
				if (oDialog.ShowDialog() == DialogResult.OK)
					strResult = oDialog.FileName;
			}

			return strResult;
		}

		/// <summary>
		///     Datei speichern.
		/// </summary>
		/// <param name="strTitle">Überschrift des Dialogs.</param>
		/// <param name="strPath">Verzeichnis.</param>
		/// <param name="strFilter">Mögliche Dateitypen.</param>
		/// <returns></returns>
		public static string Save(string strTitle, string strPath, string strFilter)
		{
			string strResult = null;

			using (SaveFileDialog oDialog = new SaveFileDialog())
			{
				ProjectFolders oFolders = Projects.GetProjectFolders(Projects.ProjectName(Docs.CurrentFile));

				string strCurrent = Docs.CurrentDocDir;

				// Einstellungen für handle: http://msdn.microsoft.com/de-de/library/system.windows.forms.savefiledialog(v=vs.90).aspx

				// Parameter in propertyGrid eingesetzt:
				oDialog.AddExtension = true;
				oDialog.AutoUpgradeEnabled = true;
				oDialog.CreatePrompt = false;
				// Choosing an existing file asks before overwriting; a new file is accepted
				// without asking.
				oDialog.OverwritePrompt = true;
				// The extension, file name and folder presets follow the same rules as in Open,
				// e.g. "*.pdf" sets only the extension.
				if (Path.GetFileName(strPath) != "") oDialog.DefaultExt = Path.GetExtension(strPath);
				oDialog.DereferenceLinks = true;
				if ((Path.GetFileName(strPath) != "") && (Path.GetFileNameWithoutExtension(strPath) != "*"))
					oDialog.FileName = Path.GetFileName(strPath);
				oDialog.Filter = strFilter;
				if (strPath == "" || Path.GetDirectoryName(strPath) == "") oDialog.InitialDirectory = strCurrent;
				else oDialog.InitialDirectory = Path.GetDirectoryName(strPath);
				oDialog.ShowHelp = false;
				oDialog.SupportMultiDottedExtensions = true;
				oDialog.Title = strTitle;

				// Eigene Erweiterungen:
				oDialog.CustomPlaces.Add(ScProduct.ScUserData);
				if (oFolders.IsEmpty) oDialog.CustomPlaces.Add(strCurrent);
				else
				{
					oDialog.CustomPlaces.Add(oFolders.Plot);
					oDialog.CustomPlaces.Add(oFolders.JPG_PDF);
					oDialog.CustomPlaces.Add(oFolders.Verfahren);
					oDialog.CustomPlaces.Add(oFolders.Dokumentation);
					oDialog.CustomPlaces.Add(oFolders.Grundlagen);
					oDialog.CustomPlaces.Add(oFolders.Zeichnungen);
				}

				// Cancelling returns null, just as in Open.
				if (oDialog.ShowDialog() == DialogResult.OK)
					strResult = oDialog.FileName;
			}

			return strResult;
		}
	}
}
