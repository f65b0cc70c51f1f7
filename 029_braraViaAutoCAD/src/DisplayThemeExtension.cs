/*
 * Recolors WinForms dialogs with a fixed dark palette and wraps AutoCAD's document manager in
 * static lookups. ApplyTheme on a form sets the form's background and hands its control collection
 * to the collection overload, which recolors each control by type and recurses into nested
 * containers. All theming is gated by ThemeAvailable. Docs resolves documents from databases,
 * object ids, objects or hash codes. It builds full drawing paths and falls back to the DWGPREFIX
 * system variable for names without a directory.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace braraVia.AutoCAD
{
	public static class DisplayThemeExtension
	{
        static Color bgcolor = System.Drawing.Color.FromArgb(92, 92, 92);
        static Color edcolor = System.Drawing.Color.FromArgb(102, 102, 102);
        static Color txcolor = System.Drawing.Color.FromArgb(255, 255, 255);

		const bool isAvailable = false;
		public static bool ThemeAvailable {
			// True only when AcadRel is at least 1800 and the isAvailable flag is set; otherwise
			// every ApplyTheme call returns with nothing changed.
			get { return AcadApp.AcadRel >= 1800 && isAvailable; }
		}
		public static void ApplyTheme(this ContainerControl oForm) {
			if (ThemeAvailable) {
				DisplayTheme odt = AcadApp.GetActiveTheme();
				oForm.BackColor = bgcolor;
				oForm.Controls.ApplyTheme();
			}
		}
		public static void ApplyTheme(this Control.ControlCollection oColl) {
			if (ThemeAvailable) {
				foreach (Control oCtrl in oColl) {
					if (oCtrl is Button) {
						Button oBtn = (Button)oCtrl;
						oBtn.UseVisualStyleBackColor = false;
						// Buttons are recolored only while they still carry the system default
						// colors, so colors set explicitly elsewhere survive. Turning off
						// UseVisualStyleBackColor lets the BackColor show.
						if (oCtrl.BackColor == System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control)) oCtrl.BackColor = bgcolor;
						if (oCtrl.ForeColor == System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ControlText)) oCtrl.ForeColor = txcolor;
						oBtn.UseVisualStyleBackColor = false;
					}
					else if (oCtrl is DataGridView) {
						DataGridView oGrd = (DataGridView)oCtrl;
						oGrd.BackgroundColor = bgcolor;
						oGrd.GridColor = edcolor;
						oGrd.ForeColor = txcolor;
					}
					else if (oCtrl is TextBox) {
						TextBox oTxt = (TextBox)oCtrl;
						oTxt.BackColor = edcolor;
						oTxt.ForeColor = txcolor;
					}
					else {
						// Default control surfaces take the background tone and default window
						// surfaces take the lighter edit tone. Only controls in this branch are
						// recursed into, so children of buttons, grids or text boxes keep their
						// colors.
						if (oCtrl.BackColor == System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control)) oCtrl.BackColor = bgcolor;
						else if (oCtrl.BackColor == System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window)) oCtrl.BackColor = edcolor;
						if (oCtrl.ForeColor == System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ControlText)) oCtrl.ForeColor = txcolor;
						if (oCtrl.Controls != null && oCtrl.Controls.Count > 0) {
							oCtrl.Controls.ApplyTheme();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Static methods for handling the currently loaded CAD documents.
	/// </summary>
	public static class Docs
	{
		#region Getter Methods
		public static Document Get(Database oDb) {
			return Application.DocumentManager.GetDocument(oDb);
		}
		public static Document Get(ObjectId nObj) {
			if (nObj != ObjectId.Null && nObj.Database != null)
				return Get(nObj.Database);
			return null;
		}
		public static Document Get(DBObject oObj) {
			if (oObj != null && oObj.Database != null)
				return Get(oObj.Database);
			return null;
		}
		/// <summary>
		/// Scans every open document and returns the last one whose hash code matches, or null when
		/// none does.
		/// </summary>
		public static Document Get(int nHashCode) {
			Document oDoc = null;
			System.Collections.IEnumerator oEnu = Application.DocumentManager.GetEnumerator();
			while (oEnu.MoveNext())
				if (((Document)oEnu.Current).GetHashCode() == nHashCode) oDoc = (Document)oEnu.Current;
			return oDoc;
		}
		public static string FullName(Document oDoc) {
			return Docs.FullName(oDoc.Name);
		}
		/// <summary>
		/// A name with no directory part is prefixed with DWGPREFIX, adding a separator if one is
		/// missing, so "Plan.dwg" becomes DWGPREFIX, then a separator, then "Plan.dwg". A name that
		/// has a directory comes back unchanged.
		/// </summary>
		public static string FullName(String strName) {
			if (System.IO.Path.GetDirectoryName(strName) == "") {
				string strDir = Application.GetSystemVariable("DWGPREFIX").ToString();
				if (strDir.Substring(strDir.Length - 1) != System.IO.Path.DirectorySeparatorChar.ToString()) strDir += System.IO.Path.DirectorySeparatorChar;
				strName = strDir + strName;
			}
			return strName;
		}
		public static DocumentLock Lock(Database oDb) {
			return Get(oDb).LockDocument();
		}
		#endregion

		#region Properties
		public static int Count {
			get { return Application.DocumentManager.Count; }
		}
		/// <summary>
		/// The working database can differ from the active document's database, so CurrentDb and
		/// CurrentDoc.Database are not interchangeable.
		/// </summary>
		public static Database CurrentDb {
			get { return HostApplicationServices.WorkingDatabase; }
		}
		public static Document CurrentDoc {
			get { return Application.DocumentManager.MdiActiveDocument; }
		}
		public static string CurrentDocDir {
			get {
				String strDir = System.IO.Path.GetDirectoryName(CurrentDoc.Name);
				// Falls back to DWGPREFIX when the active document has no directory part. The
				// result always ends in a directory separator.
				if (strDir == "") strDir = Application.GetSystemVariable("DWGPREFIX").ToString();
				if (strDir.Substring(strDir.Length - 1) != System.IO.Path.DirectorySeparatorChar.ToString()) strDir += System.IO.Path.DirectorySeparatorChar;
				return strDir;
			}
		}
		public static Editor CurrentEd {
			get { return CurrentDoc.Editor; }
		}
		public static string CurrentFile {
			get { return Docs.FullName(CurrentDoc.Name); }
		}
		/// <summary>
		/// True when exactly one document is open.
		/// </summary>
		public static bool IsLast {
			get {
				return Docs.Count == 1;
			}
		}

		#endregion
	}
}
