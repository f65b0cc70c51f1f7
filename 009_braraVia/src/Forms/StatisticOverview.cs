/*
 * Shows, for the drawing's current statistic, one list row per used object definition, and exports
 * the same rows to a text file, a dBase file, Excel or OpenOffice Calc. The data always comes from
 * StatisticPalette.CurrentStatistic, which is read again through Current on each access, so it is
 * never cached here. Rebuild fills the list through Add, which relies on the image keys and
 * columns that OnLoad registers. A column click sorts the shared UsedDefinitions list, so later
 * exports follow the same order. After dialogs, exports and mouse leave, keyboard focus goes back
 * to AutoCAD.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;
using AcDb = Autodesk.AutoCAD.DatabaseServices;
using AcMgd = Autodesk.AutoCAD.Runtime;

using braraVia.Analyse;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.Office;
using braraVia.Properties;
using braraVia.SelraTix;

using Version = braraVia.Properties.Version;


namespace braraVia.Forms
{
	using Autodesk.AutoCAD.Geometry;
	using Common;
	using braraVia.Analyse;
	using Resources = braraVia.Properties.Resources;

	/// <summary>
	/// Dockable control: a toolbar on top, the list in the middle and a status strip with a
	/// progress bar at the bottom.
	/// </summary>
	public class StatisticOverview : UserControl
	{
		#region Private Properties
		private ImageList imgOverview;
		private ListView lstOverview;
		private ToolStrip buttonBar;
		private ToolStripButton pbText;
		private ToolStripButton pbdBase;
		private ToolStripButton pbExcel;
		private ToolStripButton pbOCalc;
		private ToolStripButton pbHelp;
		private ToolStripButton pbRebuild;
		private StatusStrip statusBar;
		private ToolStripStatusLabel txtInfo;
		private ToolStripProgressBar pgProgress;
		#endregion

		#region Private Variables
		/// <summary>
		/// Flipped on every column click before sorting, whichever column is clicked, so the first
		/// click passes false to Sort.
		/// </summary>
		private bool _Ascending = true;
		private int _LastColumn = 0;
		#endregion

		#region Private Properties
		/// <summary>
		/// May be null when the palette has no statistic; each export handler returns early in that
		/// case, but Rebuild and Add read it directly.
		/// </summary>
		private Statistic Current
		{
			get { return StatisticPalette.CurrentStatistic; }
		}
		#endregion

		#region Public Methods and Operators
		public StatisticOverview()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Only resets the display to the prompt text; the statistic itself is untouched.
		/// </summary>
		public void Clear()
		{
			txtInfo.Text = "Bitte klicken Sie auf die Schaltfläche Aktualisieren, um die Statistik für diese Zeichnung zu berechnen!";
			lstOverview.Items.Clear();
		}
		public void Rebuild()
		{
			// Pluralises both counts: 1 object gives "-Objekt", 3 give "-Objekte"; 1 definition
			// gives "Objektdefinition", 2 give "Objektdefinitionen". The text export later copies
			// this status text into its header.
			txtInfo.Text = Current.Objects.Count.ToString() + " " + Version.Name +
				"-Objekt" + (Current.Objects.Count == 1 ? "" : "e") + "; " +
				Current.UsedDefinitions.Count.ToString() + " Objektdefinition" + (Current.UsedDefinitions.Count == 1 ? "" : "en");

			// Cleared first so a repeated rebuild does not append duplicate rows.
			lstOverview.Items.Clear();
			foreach (ScStatisticObjDef oDef in Current.UsedDefinitions) Add(oDef);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Picks an image key from the definition's state, adds one row and returns the item count
		/// after adding; Rebuild ignores the return value.
		/// </summary>
		private int Add(ScStatisticObjDef oDef)
		{
			string sKind = "Error";
			// Either not-configured flag wins over every other bit and gives "Unknown"; any other
			// non-zero code stays "Error". Only a zero code falls through to the validity and
			// geometry checks.
			if ((oDef.ErrorCode & ScDataState.NotConfiguredIcadClass) == ScDataState.NotConfiguredIcadClass ||
				(oDef.ErrorCode & ScDataState.NotConfiguredProfile) == ScDataState.NotConfiguredProfile) sKind = "Unknown";
			else if (oDef.ErrorCode == 0)
			{
				if (oDef.IsValid)
				{
					// Any geometry type other than the three listed is shown with the folder icon.
					switch (oDef.GeomDef)
					{
						case GeometryType.Polygon:
							sKind = "Polygon";
							break;
						case GeometryType.Polyline:
							sKind = "Polyline";
							break;
						case GeometryType.Point:
							sKind = "Point";
							break;
						default:
							sKind = "Folder";
							break;
					}
				}
				else sKind = "Unknown";
			}
			
			// A null code is shown as an empty label.
			string sCode = oDef.Code ?? "";
			// The second argument is an image key and must match a key added to imgOverview in
			// OnLoad, otherwise the row shows no icon.
			ListViewItem item = new ListViewItem(sCode, sKind);

			// Sub-item order must match the columns added in OnLoad: key, profile, name, count.
			item.SubItems.Add(oDef.ProfileName);
			item.SubItems.Add(oDef.Typus);
			item.SubItems.Add(oDef.Count.ToString());
			lstOverview.Items.Add(item);
			return lstOverview.Items.Count;
		}
		protected override bool ProcessCmdKey(ref Message msgWin, Keys keyData)
		{
			// F5 only refills the list from the existing statistic, unlike pbRebuild, which asks
			// the palette to rebuild; the key is still passed on to the base handler.
			if (keyData == Keys.F5) Rebuild();
			return base.ProcessCmdKey(ref msgWin, keyData);
		}
		#endregion

		#region Event Handling
		private void OnLoad(object sender, EventArgs e)
		{
			// Hidden until an export runs; the designer's value of 50 is never shown.
			pgProgress.Visible = false;
			
			// These six keys are the only values Add assigns to sKind.
			imgOverview.Images.Add("Error", Resources.icoError);
			imgOverview.Images.Add("Unknown", Resources.icoQuest);
			imgOverview.Images.Add("Folder", Resources.icoFolderClosed);
			imgOverview.Images.Add("Polygon", Resources.icoPolygon);
			imgOverview.Images.Add("Polyline", Resources.icoLine);
			imgOverview.Images.Add("Point", Resources.icoPoint);

			pbHelp.Image = ImageFile.RessourceImage(Resources.icoHelp);
			pbHelp.ToolTipText = "Zeigt die Hilfe zur " + Version.Name + "-Statistik an";

			pbdBase.Image = ImageFile.RessourceImage(Resources.icoDatabase);
			pbdBase.ToolTipText = "Exportiert die Übersicht in eine dBase-Datenbank";

			// The Excel and Calc buttons appear only when the product is found, so their click
			// handlers rarely reach their own install checks.
			pbExcel.Visible = Excel.IsInstalled;
			if (pbExcel.Visible)
			{
				pbExcel.Image = ImageFile.RessourceImage(Resources.icoExcel);
				pbExcel.ToolTipText = "Exportiert die Übersicht in eine Microsoft " + Excel.ProductName + "-Tabelle";
			}

			pbOCalc.Visible = OOCalc.IsInstalled;
			if (pbOCalc.Visible)
			{
				pbOCalc.Image = ImageFile.RessourceImage(Resources.icoOoCalc);
				pbOCalc.ToolTipText = "Exportiert die Übersicht nach " + OOCalc.ProductName;
			}

			pbText.Image = ImageFile.RessourceImage(Resources.icoText);
			pbText.ToolTipText = "Exportiert die Übersicht in ein Text-Dokument";

			pbRebuild.Image = ImageFile.RessourceImage(Resources.icoRebuild);
			pbRebuild.ToolTipText = "Aktualisiert die Übersicht";

			// Column 2 ("Bezeichnung") is the one OnSizeChanged stretches; the other three keep
			// these widths.
			lstOverview.Columns.Add("Schlüssel", 75, HorizontalAlignment.Left);
			lstOverview.Columns.Add("Profil", 75, HorizontalAlignment.Left);
			lstOverview.Columns.Add("Bezeichnung", 200, HorizontalAlignment.Left);
			lstOverview.Columns.Add("Anzahl", 50, HorizontalAlignment.Right);
			lstOverview.ColumnClick += OnColumnClick;

			DisplayThemeExtension.ApplyTheme(this);
			// Subscribed, then called once so the initial size is applied as well.
			SizeChanged += OnSizeChanged;
			OnSizeChanged(sender, e);
		}
		/// <summary>
		/// Wired to MouseLeave; clears the palette's focus hold before handing focus back.
		/// </summary>
		private void OnMouseOff(object sender, EventArgs e)
		{
			if (StatisticPalette.KeepFocus) StatisticPalette.KeepFocus = false;
			AcadApp.SetFocusToAutoCAD();
		}
		/// <summary>
		/// Types are compared exactly, so only a plain ToolStripMenuItem, ListView or TreeView
		/// sender takes focus; any other sender is ignored.
		/// </summary>
		private void OnMouseEnter(object sender, EventArgs e)
		{
			Type tControl = sender.GetType();
			if (tControl == typeof(ToolStripMenuItem))
			{
				ToolStripMenuItem toolItem = sender as ToolStripMenuItem;
				if (toolItem != null && !toolItem.Owner.Focused) toolItem.Owner.Focus();
			}
			else if (tControl == typeof(ListView) || tControl == typeof(TreeView))
			{
				Control control = sender as Control;
				if (control != null && !control.Focused) control.Focus();
			}
		}
		/// <summary>
		/// ColumnClickEventArgs.Column is 0-based and Sort receives it plus one: clicking "Anzahl"
		/// (index 3) passes 4.
		/// </summary>
		private void OnColumnClick(object sender, ColumnClickEventArgs e)
		{
			int iColumn = e.Column + 1;
			this._Ascending = !this._Ascending;
			if (this._LastColumn != iColumn) this._LastColumn = iColumn;
			this.Current.UsedDefinitions.Sort(iColumn, this._Ascending);
			Rebuild();
		}
		private void OnSizeChanged(object sender, EventArgs e)
		{
			// Reserves 22 pixels for borders and scrollbar. With the designer width 393: 393 - 22
			// - (75 + 75 + 50) = 171 for column 2. Widths of 20 or less are not applied, so a very
			// narrow control keeps the old width.
			int iWidth = lstOverview.Size.Width - 22;
			int iWid0 = lstOverview.Columns[0].Width;
			int iWid1 = lstOverview.Columns[1].Width;
			int iWid2 = lstOverview.Columns[2].Width;
			int iWid3 = lstOverview.Columns[3].Width;
			iWidth -= (iWid0 + iWid1 + iWid3);
			if (iWidth > 20) lstOverview.Columns[2].Width = iWidth;
		}

		/// <summary>
		/// Writes a tab-separated file beside the drawing, with the drawing name and a .txt
		/// extension.
		/// </summary>
		private void pbText_Click(object sender, EventArgs e)
		{
			if (Current == null)
			{
				return;
			}
			else if (!Current.HasScObjects)
			{
				MsgBox.ShowHint("In dieser Zeichnung sind keine " + Version.Name + "-Objekte enthalten, " + ScProduct.ScUserName + "!",
					"Übersicht nach " + Excel.ProductName + " exportieren");
				AcadApp.SetFocusToAutoCAD();
				return;
			}

			// Kopfdaten erstellen
			string sSource = Current.AcadDoc.Name;
			string sDestination = FileSystem.FileNameReplaceExtension(sSource, ".txt");

			// Datei überschreiben?
			if (File.Exists(sDestination))
			{
				try
				{
					File.Delete(sDestination);
				}
				catch
				{
					MsgBox.ShowError("Ich kann die Datei " + sDestination + " nicht überschreiben, " + ScProduct.ScUserName + "!\n" +
						"Entweder ist sie schreibgeschützt oder aktuell in Benutzung!", "Übersicht in eine Textdatei exportieren");
					AcadApp.SetFocusToAutoCAD();
				}
			}

			// If the delete above failed, the file still exists, so this check skips the writing
			// and only the error message was shown.
			StreamWriter sw = null;
			if (!File.Exists(sDestination))
			{
				// Datei zum Schreiben öffnen; existierende Datei wird mit den neuen Daten überschrieben!
				try
				{
					sw = new StreamWriter(sDestination, false, Encoding.Default);

					sw.WriteLine("Übersicht über die verwendeten Planzeichen in der Zeichnungsdatei");
					sw.WriteLine(sSource);
					sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
					// Header repeats whatever the status label shows, normally the counts from the
					// last Rebuild.
					sw.WriteLine(txtInfo.Text);
					sw.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
					sw.WriteLine("Quellprofil" + "\t" + "Code" + "\t" + "Typ" + "\t" + "Anzahl" + "\t" + "Beschreibung");

					// Tabelle füllen
					foreach (ScStatisticObjDef oDef in Current.UsedDefinitions)
					{
						// Invalid definitions get an empty type column.
						string sTyp = "";
						if (oDef.IsValid) sTyp = GeometryTypeReader.DisplayName(oDef.GeomDef);

						sw.WriteLine(oDef.ProfileName.ToString() + "\t" + (oDef.Code ?? "") + "\t" + sTyp + "\t" +
							oDef.Count.ToString() + "\t" + oDef.Typus.ToString());
					}

					// Closed before the prompt so the file is flushed and released before it may
					// be opened.
					sw.Close();
					sw.Dispose();

					if (MsgBox.Ask("Ich habe die Übersicht in die Datei " + sDestination + " exportiert, " + ScProduct.ScUserName + ".\nSoll ich das Dokument jetzt öffnen?", Version.Name + "-Statistik", false))
						Windows.OpenFile(sDestination);

					AcadApp.SetFocusToAutoCAD();
				}
				catch
				{
					MsgBox.ShowError("Ich kann die Datei " + sDestination + " nicht zum Schreiben öffnen, " + ScProduct.ScUserName + "!\n" +
						"Wahrscheinlich verfügen Sie nicht über genügend Schreibrechte!", "Übersicht in eine Textdatei exportieren");
					AcadApp.SetFocusToAutoCAD();
				}
			}
		}
		/// <summary>
		/// Excel rows and columns are 1-based. Layout: title row 1, drawing name row 2, counts rows
		/// 3 and 4, blank row 5, column headers row 6, data from row 7.
		/// </summary>
		private void pbExcel_Click(object sender, EventArgs e)
		{
			if (Current == null)
			{
				return;
			}
			else if (!Current.HasScObjects)
			{
				MsgBox.ShowHint("In dieser Zeichnung sind keine " + Version.Name + "-Objekte enthalten, " + ScProduct.ScUserName + "!",
					"Übersicht exportieren");
				AcadApp.SetFocusToAutoCAD();
				return;
			}
			else if (!Excel.IsInstalled)
			{
				MsgBox.ShowError("Auf diesem Arbeitsplatz ist kein Microsoft Excel installiert, " + ScProduct.ScUserName + "!",
					"Übersicht exportieren");
				AcadApp.SetFocusToAutoCAD();
				return;
			}

			// Saved so the status text can be restored once the export finishes.
			string sOldInfo = txtInfo.Text;
			txtInfo.Text = "Ich exportiere die Übersicht nach Microsoft " + Excel.ProductName + "...";
			pgProgress.Minimum = 0;
			// Maximum equals the definition count and the loop adds 1 per definition, so the bar
			// ends exactly at Maximum.
			pgProgress.Maximum = Current.UsedDefinitions.Count;
			pgProgress.Value = 0;
			pgProgress.Visible = true;

			// Excel instanzieren
			var oExcel = Excel.GetOrCreateInstance();
			// Eine Tabelle holen und beschriften
			var oTable = Excel.GetOrCreateSingleWorksheet(oExcel, "Übersicht");
			// Zellen holen; für direkten Zugriff zum Setzen von Zellinhalten
			var oCells = Excel.Get(oTable, "Cells");

			// Format für Zellinhalte definieren
			Hashtable oOptions = Excel.FormatOptions(13, true);
			// Überschrift setzen
			int iRow = 1;
			Excel.SetCellContent(oCells, iRow, 1, "Übersicht über die " + Version.Name + "-Objekte", 1, oOptions);
			// oOptions is one shared table changed in place, so each change affects every later
			// call that passes it; rows 3 and 4 pass null instead.
			oOptions["Bold"] = false;
			iRow++;
			Excel.SetCellContent(oCells, iRow, 1, "für die Zeichnung " + Current.AcadDoc.Name, 1, oOptions);
			oOptions["Size"] = 11.0;
			iRow++;
			Excel.SetCellContent(oCells, iRow, 1, "Anzahl der " + Version.Name + "-Objekte: " + Current.Objects.Count, 3, null);
			iRow++;
			Excel.SetCellContent(oCells, iRow, 1, "Anzahl der verwendeten " + Version.Name + "-Planzeichen: " + Current.UsedDefinitions.Count, 3, null);

			iRow++;
			oOptions["Bold"] = true;
			iRow++;
			Excel.SetCellContent(oCells, iRow, 1, "Quellprofil", 1, oOptions);
			Excel.SetCellContent(oCells, iRow, 2, "Code", 1, oOptions);
			Excel.SetCellContent(oCells, iRow, 3, "Typ", 1, oOptions);
			Excel.SetCellContent(oCells, iRow, 4, "Anzahl", 1, oOptions);
			Excel.SetCellContent(oCells, iRow, 5, "Beschreibung", 1, oOptions);
			oOptions["Bold"] = false;
			iRow++;
			int iFirstRow = iRow;
			foreach (ScStatisticObjDef oDef in Current.UsedDefinitions)
			{
				pgProgress.Value += 1;
				string sTyp = "";
				if (oDef.IsValid) sTyp = GeometryTypeReader.DisplayName(oDef.GeomDef);

				Excel.SetCellContent(oCells, iRow, 1, oDef.ProfileName.ToString(), 3, oOptions);
				Excel.SetCellContent(oCells, iRow, 2, oDef.Code ?? "", 3, oOptions);
				Excel.SetCellContent(oCells, iRow, 3, sTyp, 1, oOptions);
				Excel.SetCellContent(oCells, iRow, 4, oDef.Count, 3, oOptions);
				Excel.SetCellContent(oCells, iRow, 5, oDef.Typus.ToString(), 3, oOptions);
				iRow++;
			}

			// Tabellenspalten verbreitern
			object oRange = Excel.Get(oCells, "Range", "A" + (iFirstRow - 1).ToString(), "E" + iRow.ToString());
			Excel.AutoFitRange(oRange);

			pgProgress.Value = 0;
			pgProgress.Visible = false;
			txtInfo.Text = sOldInfo;
			// COM objects are released in reverse order of acquisition.
			Excel.Release(oRange);
			Excel.Release(oCells);
			Excel.Release(oTable);
			Excel.Release(oExcel);

			MsgBox.ShowInfo("Ich habe die Übersicht nach Microsoft " + Excel.ProductName + " exportiert, " + ScProduct.ScUserName + ".", "");
			AcadApp.SetFocusToAutoCAD();
		}
		/// <summary>
		/// Same layout as the Excel export, but Calc rows and columns are 0-based: title row 0,
		/// column headers row 5, data from row 6.
		/// </summary>
		private void pbOCalc_Click(object sender, EventArgs e)
		{
			if (Current == null)
			{
				return;
			}
			else if (!Current.HasScObjects)
			{
				MsgBox.ShowHint("In dieser Zeichnung sind keine " + Version.Name + "-Objekte enthalten, " + ScProduct.ScUserName + "!", "Übersicht exportieren");
				AcadApp.SetFocusToAutoCAD();
				return;
			}
			else if (!OOCalc.IsInstalled)
			{
				MsgBox.ShowError("Auf diesem Arbeitsplatz ist kein OpenOffice StarCalc installiert, " + ScProduct.ScUserName + "!", "Übersicht exportieren");
				AcadApp.SetFocusToAutoCAD();
				return;
			}

			string sOldInfo = txtInfo.Text;
			txtInfo.Text = "Ich exportiere die Übersicht nach " + OOCalc.ProductName + "...";
			pgProgress.Minimum = 0;
			pgProgress.Maximum = Current.UsedDefinitions.Count;
			pgProgress.Value = 0;
			pgProgress.Visible = true;

			// Start or locate Calc and get a new document
			var oCalc = OOCalc.New();
			// Eine Tabelle holen und beschriften
			var oTable = OOCalc.GetOrCreateSingleWorksheet(oCalc, "Übersicht");

			// Format für Zellinhalte definieren
			Hashtable oOptions = OOCalc.FormatOptions(13, 150);
			// Überschrift setzen
			int iRow = 0;
			OOCalc.SetCellContent(oTable, iRow, 0, "Übersicht über die " + Version.Name + "-Objekte", true, oOptions);
			oOptions["CharWeight"] = 100.0;
			iRow++;
			OOCalc.SetCellContent(oTable, iRow, 0, "für die Zeichnung " + Current.AcadDoc.Name, true, oOptions);
			oOptions["CharHeight"] = 10.0;
			iRow++;
			OOCalc.SetCellContent(oTable, iRow, 0, "Anzahl der " + Version.Name + "-Objekte: " + Current.Objects.Count, true, oOptions);
			iRow++;
			OOCalc.SetCellContent(oTable, iRow, 0, "Anzahl der verwendeten " + Version.Name + "-Planzeichen: " + Current.UsedDefinitions.Count, true, oOptions);

			iRow++;
			oOptions["CharWeight"] = 150.0;
			iRow++;
			OOCalc.SetCellContent(oTable, iRow, 0, "Quellprofil", true, oOptions);
			OOCalc.SetCellContent(oTable, iRow, 1, "Code", true, oOptions);
			OOCalc.SetCellContent(oTable, iRow, 2, "Typ", true, oOptions);
			OOCalc.SetCellContent(oTable, iRow, 3, "Anzahl", true, oOptions);
			OOCalc.SetCellContent(oTable, iRow, 4, "Beschreibung", true, oOptions);
			oOptions["CharWeight"] = 100.0;
			iRow++;
			int iFirstRow = iRow;
			foreach (ScStatisticObjDef oDef in Current.UsedDefinitions)
			{
				pgProgress.Value += 1;
				string sTyp = "";
				if (oDef.IsValid) sTyp = GeometryTypeReader.DisplayName(oDef.GeomDef);

				OOCalc.SetCellContent(oTable, iRow, 0, oDef.ProfileName.ToString(), true, oOptions);
				OOCalc.SetCellContent(oTable, iRow, 1, oDef.Code ?? "", true, oOptions);
				OOCalc.SetCellContent(oTable, iRow, 2, sTyp, true, oOptions);
				OOCalc.SetCellContent(oTable, iRow, 3, oDef.Count, true, oOptions);
				OOCalc.SetCellContent(oTable, iRow, 4, oDef.Typus.ToString(), true, oOptions);
				iRow++;
			}

			// Tabellenspalten verbreitern
			object oCellRange = OOCalc.Do(oTable, "GetCellRangeByPosition", 0, iFirstRow, 4, iRow);
			OOCalc.AutoFitColumns(oCellRange, -1, -1);

			pgProgress.Value = 0;
			pgProgress.Visible = false;
			txtInfo.Text = sOldInfo;
			// Calc objects are released through the same Excel.Release helper.
			Excel.Release(oCellRange);
			Excel.Release(oTable);
			Excel.Release(oCalc);

			MsgBox.ShowInfo("Ich habe die Übersicht nach " + OOCalc.ProductName + " exportiert, " + ScProduct.ScUserName + ".", "");
			AcadApp.SetFocusToAutoCAD();
		}
		/// <summary>
		/// Unlike the other exports this one does not check HasScObjects; ReportSummaryDatabase
		/// returns the written path or null, and on null nothing more happens.
		/// </summary>
		private void pbdBase_Click(object sender, EventArgs e)
		{
			if (Current == null) return;

			string sDatabase = Export.ReportSummaryDatabase(null);
			if (sDatabase != null)
			{
				if (MsgBox.Ask("Ich habe die Übersicht in die Datei " + sDatabase + " exportiert, " + ScProduct.ScUserName + ".\n" +
					"Soll ich das Dokument jetzt öffnen?", Version.Name + "-Statistik", false))
					Windows.OpenFile(sDatabase);

				AcadApp.SetFocusToAutoCAD();
			}
		}
		/// <summary>
		/// Asks the palette to recompute the statistic; the list is refilled from there, not here.
		/// </summary>
		private void pbRebuild_Click(object sender, EventArgs e)
		{
			StatisticPalette.Rebuild(true);
		}
		private void pbHelp_Click(object sender, EventArgs e)
		{
			ScHelp.Show(this, "c_SCSTATISTIC");
		}
		#endregion

		#region Component Designer generated code
		private IContainer components = null;
		/// <summary>
		/// Standard designer disposal of the component container, which owns imgOverview.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer layout; the click, mouse and load handlers are all wired here, and MouseLeave
		/// on the control leads to OnMouseOff.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(StatisticOverview));
			this.imgOverview = new ImageList(this.components);
			this.lstOverview = new ListView();
			this.buttonBar = new ToolStrip();
			this.pbText = new ToolStripButton();
			this.pbdBase = new ToolStripButton();
			this.pbExcel = new ToolStripButton();
			this.pbOCalc = new ToolStripButton();
			this.pbHelp = new ToolStripButton();
			this.pbRebuild = new ToolStripButton();
			this.statusBar = new StatusStrip();
			this.txtInfo = new ToolStripStatusLabel();
			this.pgProgress = new ToolStripProgressBar();
			this.buttonBar.SuspendLayout();
			this.statusBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// imgOverview
			// 
			this.imgOverview.ColorDepth = ColorDepth.Depth8Bit;
			this.imgOverview.ImageSize = new Size(16, 16);
			this.imgOverview.TransparentColor = Color.Transparent;
			// 
			// lstOverview
			// 
			this.lstOverview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lstOverview.FullRowSelect = true;
			this.lstOverview.HideSelection = false;
			this.lstOverview.LabelWrap = false;
			this.lstOverview.Location = new Point(4, 28);
			this.lstOverview.MultiSelect = false;
			this.lstOverview.Name = "lstOverview";
			this.lstOverview.ShowItemToolTips = true;
			this.lstOverview.Size = new Size(393, 143);
			this.lstOverview.SmallImageList = this.imgOverview;
			this.lstOverview.TabIndex = 0;
			this.lstOverview.UseCompatibleStateImageBehavior = false;
			this.lstOverview.View = System.Windows.Forms.View.Details;
			this.lstOverview.MouseEnter += OnMouseEnter;
			// 
			// buttonBar
			// 
			this.buttonBar.GripStyle = ToolStripGripStyle.Hidden;
			this.buttonBar.Items.AddRange(new ToolStripItem[] { this.pbText, this.pbdBase, this.pbExcel, this.pbOCalc, this.pbHelp, this.pbRebuild });
			this.buttonBar.Location = new Point(0, 0);
			this.buttonBar.Name = "buttonBar";
			this.buttonBar.Size = new Size(400, 25);
			this.buttonBar.TabIndex = 8;
			// 
			// pbText
			// 
			this.pbText.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.pbText.Image = (Image)resources.GetObject("pbText.Image");
			this.pbText.ImageTransparentColor = Color.Magenta;
			this.pbText.Name = "pbText";
			this.pbText.Size = new Size(23, 22);
			this.pbText.Click += pbText_Click;
			this.pbText.MouseEnter += OnMouseEnter;
			// 
			// pbdBase
			// 
			this.pbdBase.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.pbdBase.Image = (Image)resources.GetObject("pbdBase.Image");
			this.pbdBase.ImageTransparentColor = Color.Magenta;
			this.pbdBase.Name = "pbdBase";
			this.pbdBase.Size = new Size(23, 22);
			this.pbdBase.Click += pbdBase_Click;
			this.pbdBase.MouseEnter += OnMouseEnter;
			// 
			// pbExcel
			// 
			this.pbExcel.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.pbExcel.Image = (Image)resources.GetObject("pbExcel.Image");
			this.pbExcel.ImageTransparentColor = Color.Magenta;
			this.pbExcel.Name = "pbExcel";
			this.pbExcel.Size = new Size(23, 22);
			this.pbExcel.Click += pbExcel_Click;
			this.pbExcel.MouseEnter += OnMouseEnter;
			// 
			// pbOCalc
			// 
			this.pbOCalc.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.pbOCalc.Image = (Image)resources.GetObject("pbOCalc.Image");
			this.pbOCalc.ImageTransparentColor = Color.Magenta;
			this.pbOCalc.Name = "pbOCalc";
			this.pbOCalc.Size = new Size(23, 22);
			this.pbOCalc.Click += pbOCalc_Click;
			this.pbOCalc.MouseEnter += OnMouseEnter;
			// 
			// pbHelp
			// 
			this.pbHelp.Alignment = ToolStripItemAlignment.Right;
			this.pbHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.pbHelp.Image = (Image)resources.GetObject("pbHelp.Image");
			this.pbHelp.ImageTransparentColor = Color.Magenta;
			this.pbHelp.Name = "pbHelp";
			this.pbHelp.Size = new Size(23, 22);
			this.pbHelp.Click += pbHelp_Click;
			this.pbHelp.MouseEnter += OnMouseEnter;
			// 
			// pbRebuild
			// 
			this.pbRebuild.Alignment = ToolStripItemAlignment.Right;
			this.pbRebuild.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.pbRebuild.Image = (Image)resources.GetObject("pbRebuild.Image");
			this.pbRebuild.ImageTransparentColor = Color.Magenta;
			this.pbRebuild.Name = "pbRebuild";
			this.pbRebuild.Size = new Size(23, 22);
			this.pbRebuild.Click += pbRebuild_Click;
			this.pbRebuild.MouseEnter += OnMouseEnter;
			// 
			// statusBar
			// 
			this.statusBar.Items.AddRange(new ToolStripItem[] { this.txtInfo, this.pgProgress });
			this.statusBar.Location = new Point(0, 178);
			this.statusBar.Name = "statusBar";
			this.statusBar.RenderMode = ToolStripRenderMode.ManagerRenderMode;
			this.statusBar.Size = new Size(400, 22);
			this.statusBar.TabIndex = 9;
			// 
			// txtInfo
			// 
			this.txtInfo.Name = "txtInfo";
			this.txtInfo.Size = new Size(0, 17);
			// 
			// pgProgress
			// 
			this.pgProgress.Name = "pgProgress";
			this.pgProgress.Size = new Size(100, 16);
			this.pgProgress.Style = ProgressBarStyle.Continuous;
			this.pgProgress.Value = 50;
			// 
			// StatisticOverview
			// 
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.buttonBar);
			this.Controls.Add(this.lstOverview);
			this.Name = "StatisticOverview";
			this.Size = new Size(400, 200);
			this.Load += OnLoad;
			this.MouseEnter += OnMouseEnter;
			this.MouseLeave += OnMouseOff;
			this.buttonBar.ResumeLayout(false);
			this.buttonBar.PerformLayout();
			this.statusBar.ResumeLayout(false);
			this.statusBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
