using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

using Microsoft.Win32;

namespace braraVia.Office
{
	/// <summary>
	/// Microsoft Excel über spätes Binden (COM "Excel.Application"): Instanz holen, eine Arbeitsmappe
	/// mit einem Blatt anlegen, Zellen beschreiben und formatieren, Spalten verbreitern.
	/// Zeilen und Spalten zählen ab 1.
	/// </summary>
	public static class Excel
	{
		private const string ProgId = "Excel.Application";
		// Methoden und Eigenschaften wie bei VB: COM-Namen ohne Rücksicht auf Groß-/Kleinschreibung
		internal const BindingFlags GetFlags = BindingFlags.GetProperty | BindingFlags.InvokeMethod | BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance;
		internal const BindingFlags SetFlags = BindingFlags.SetProperty | BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance;

		/// <summary>
		/// Excel ist installiert, wenn seine ProgId registriert ist.
		/// </summary>
		public static bool IsInstalled
		{
			get { return IsRegistered(ProgId); }
		}

		/// <summary>
		/// Die ProgId eines COM-Servers ist unter HKCR eingetragen.
		/// </summary>
		internal static bool IsRegistered(string strProgId)
		{
			using (RegistryKey oKey = Registry.ClassesRoot.OpenSubKey(strProgId))
				return oKey != null;
		}

		/// <summary>
		/// "Excel" mit der Version aus CurVer der ProgId (z. B. "Excel.Application.16" = "Excel 2016").
		/// </summary>
		public static string ProductName
		{
			get
			{
				string sCurVer = null;
				using (RegistryKey oKey = Registry.ClassesRoot.OpenSubKey(ProgId + "\\CurVer"))
					if (oKey != null) sCurVer = oKey.GetValue("") as string;
				string sVersion;
				if (sCurVer != null && Versions.TryGetValue(sCurVer.Substring(sCurVer.LastIndexOf('.') + 1), out sVersion))
					return "Excel " + sVersion;
				return "Excel";
			}
		}
		private static readonly Dictionary<string, string> Versions = new Dictionary<string, string>
		{
			{ "8", "97" }, { "9", "2000" }, { "10", "XP" }, { "11", "2003" }, { "12", "2007" }, { "14", "2010" }, { "15", "2013" }, { "16", "2016" }
		};

		/// <summary>
		/// Holt das laufende Excel oder startet es und macht es sichtbar; null, wenn das nicht geht.
		/// </summary>
		public static object GetOrCreateInstance()
		{
			object oApp = null;
			try { oApp = Marshal.GetActiveObject(ProgId); }
			catch { }
			if (oApp == null)
			{
				try { oApp = Microsoft.VisualBasic.Interaction.CreateObject(ProgId); }
				catch { return null; }
			}
			Set(oApp, "Visible", true);
			return oApp;
		}

		/// <summary>
		/// Legt eine neue Arbeitsmappe mit einem einzigen Tabellenblatt an (xlWBATWorksheet),
		/// benennt das Blatt und gibt es zurück.
		/// </summary>
		public static object GetOrCreateSingleWorksheet(object oApp, string sName)
		{
			object oBooks = Get(oApp, "Workbooks");
			object oBook = Get(oBooks, "Add", -4167);
			object oSheets = Get(oBook, "Worksheets");
			object oSheet = Get(oSheets, "Item", 1);
			Set(oSheet, "Name", sName);
			Release(oSheets);
			Release(oBook);
			Release(oBooks);
			return oSheet;
		}

		/// <summary>
		/// Liest eine Eigenschaft (auch mit Parametern, z. B. "Range", "A1", "E9") oder ruft eine Methode auf.
		/// </summary>
		public static object Get(object oObject, string sName, params object[] oArgs)
		{
			return oObject.GetType().InvokeMember(sName, GetFlags, null, oObject, oArgs);
		}

		/// <summary>
		/// Setzt eine Eigenschaft.
		/// </summary>
		public static void Set(object oObject, string sName, object oValue)
		{
			oObject.GetType().InvokeMember(sName, SetFlags, null, oObject, new object[] { oValue });
		}

		/// <summary>
		/// Schriftformat für SetCellContent: Schlüssel sind die Eigenschaften von Excel's Font.
		/// </summary>
		public static Hashtable FormatOptions(double dSize, bool bBold)
		{
			Hashtable oOptions = new Hashtable();
			oOptions["Size"] = dSize;
			oOptions["Bold"] = bBold;
			return oOptions;
		}

		/// <summary>
		/// Schreibt einen Wert in die Zelle (nRow, nCol) und richtet ihn aus
		/// (1 = links, 2 = rechts, 3 = zentriert, sonst Standard); oOptions (oder null) setzt die Schrift.
		/// </summary>
		public static void SetCellContent(object oCells, int nRow, int nCol, object oValue, int nAlignment, Hashtable oOptions)
		{
			object oCell = Get(oCells, "Item", nRow, nCol);
			Set(oCell, "Value", oValue);
			// xlLeft, xlRight, xlCenter, xlGeneral
			Set(oCell, "HorizontalAlignment", nAlignment == 1 ? -4131 : nAlignment == 2 ? -4152 : nAlignment == 3 ? -4108 : 1);
			if (oOptions != null)
			{
				object oFont = Get(oCell, "Font");
				foreach (DictionaryEntry oOption in oOptions) Set(oFont, (string)oOption.Key, oOption.Value);
				Release(oFont);
			}
			Release(oCell);
		}

		/// <summary>
		/// Passt die Spalten des Bereichs an ihren Inhalt an.
		/// </summary>
		public static void AutoFitRange(object oRange)
		{
			object oColumns = Get(oRange, "Columns");
			Get(oColumns, "AutoFit");
			Release(oColumns);
		}

		/// <summary>
		/// Passt die Spalten nFirst bis nLast an ihren Inhalt an.
		/// </summary>
		public static void AutoFitColumns(object oCells, int nFirst, int nLast)
		{
			object oColumns = Get(oCells, "Columns");
			for (int nCol = nFirst; nCol <= nLast; nCol++)
			{
				object oColumn = Get(oColumns, "Item", nCol);
				Get(oColumn, "AutoFit");
				Release(oColumn);
			}
			Release(oColumns);
		}

		/// <summary>
		/// Gibt ein COM-Objekt frei (andere Objekte bleiben unberührt).
		/// </summary>
		public static void Release(object oObject)
		{
			if (oObject != null && Marshal.IsComObject(oObject)) Marshal.ReleaseComObject(oObject);
		}
	}

	/// <summary>
	/// OpenOffice / LibreOffice Calc über spätes Binden (UNO-Automation "com.sun.star.ServiceManager"):
	/// neues Dokument, ein Blatt, Zellen beschreiben und formatieren, Fenster teilen, Spalten verbreitern.
	/// Zeilen und Spalten zählen ab 0.
	/// </summary>
	public static class OOCalc
	{
		private const string ProgId = "com.sun.star.ServiceManager";

		/// <summary>
		/// Calc ist installiert, wenn der UNO-ServiceManager registriert ist.
		/// </summary>
		public static bool IsInstalled
		{
			get { return Excel.IsRegistered(ProgId); }
		}

		/// <summary>
		/// "LibreOffice Calc", wenn der eingetragene Server (LocalServer32 der CLSID) LibreOffice ist, sonst "OpenOffice Calc".
		/// </summary>
		public static string ProductName
		{
			get
			{
				string sServer = "";
				using (RegistryKey oKey = Registry.ClassesRoot.OpenSubKey(ProgId + "\\CLSID"))
					if (oKey != null)
						foreach (string sRoot in new string[] { "CLSID\\", "WOW6432Node\\CLSID\\" })
							using (RegistryKey oServer = Registry.ClassesRoot.OpenSubKey(sRoot + oKey.GetValue("") + "\\LocalServer32"))
								if (oServer != null) sServer += oServer.GetValue("");
				return (sServer.Contains("Libre") ? "LibreOffice" : "OpenOffice") + " Calc";
			}
		}

		/// <summary>
		/// Startet Calc (oder verbindet sich) und öffnet ein neues Tabellendokument; null, wenn das nicht geht.
		/// </summary>
		public static object New()
		{
			try
			{
				object oManager = Microsoft.VisualBasic.Interaction.CreateObject(ProgId);
				object oDesktop = Do(oManager, "createInstance", "com.sun.star.frame.Desktop");
				return Do(oDesktop, "loadComponentFromURL", "private:factory/scalc", "_blank", 0, new object[0]);
			}
			catch { return null; }
		}

		/// <summary>
		/// Ruft eine Methode auf (z. B. "GetCellRangeByPosition", 0, 1, 4, 9).
		/// </summary>
		public static object Do(object oObject, string sMethod, params object[] oArgs)
		{
			return oObject.GetType().InvokeMember(sMethod, Excel.GetFlags, null, oObject, oArgs);
		}

		/// <summary>
		/// Gibt das Blatt sName des Dokuments zurück (sonst wird das erste so benannt) und entfernt alle anderen.
		/// </summary>
		public static object GetOrCreateSingleWorksheet(object oDocument, string sName)
		{
			object oSheets = Do(oDocument, "getSheets");
			object oSheet;
			if ((bool)Do(oSheets, "hasByName", sName))
				oSheet = Do(oSheets, "getByName", sName);
			else
			{
				oSheet = Do(oSheets, "getByIndex", 0);
				Do(oSheet, "setName", sName);
			}
			foreach (object oName in (object[])Do(oSheets, "getElementNames"))
				if ((string)oName != sName) Do(oSheets, "removeByName", oName);
			return oSheet;
		}

		/// <summary>
		/// Schriftformat für SetCellContent: Schlüssel sind Zelleigenschaften (Zeichenhöhe, Zeichengewicht: 150 fett, 100 normal).
		/// </summary>
		public static Hashtable FormatOptions(double dHeight, double dWeight)
		{
			Hashtable oOptions = new Hashtable();
			oOptions["CharHeight"] = dHeight;
			oOptions["CharWeight"] = dWeight;
			return oOptions;
		}

		/// <summary>
		/// Schreibt einen Text oder eine Zahl in die Zelle (nRow, nCol), zentriert sie bei bCenter
		/// und setzt die Eigenschaften aus oOptions (oder null).
		/// </summary>
		public static void SetCellContent(object oSheet, int nRow, int nCol, object oValue, bool bCenter, Hashtable oOptions)
		{
			object oCell = Do(oSheet, "getCellByPosition", nCol, nRow);
			if (oValue is string) Do(oCell, "setString", oValue);
			else Do(oCell, "setValue", System.Convert.ToDouble(oValue));
			// Eigenschaften über die Automation-Brücke setzen (sie wandelt in den Typ der Eigenschaft);
			// com.sun.star.table.CellHoriJustify.CENTER
			if (bCenter) Excel.Set(oCell, "HoriJustify", 2);
			if (oOptions != null)
				foreach (DictionaryEntry oOption in oOptions) Excel.Set(oCell, (string)oOption.Key, oOption.Value);
		}

		/// <summary>
		/// Teilt das Fenster des Dokuments an der Pixelposition (nX, nY).
		/// </summary>
		public static void Split(object oDocument, int nX, int nY)
		{
			object oController = Do(oDocument, "getCurrentController");
			Do(oController, "splitAtPosition", nX, nY);
		}

		/// <summary>
		/// Setzt die Spalten nFirst bis nLast des Blatts oder Bereichs auf optimale Breite; -1, -1 = alle Spalten.
		/// </summary>
		public static void AutoFitColumns(object oRange, int nFirst, int nLast)
		{
			object oColumns = Do(oRange, "getColumns");
			if (nFirst < 0) nFirst = 0;
			if (nLast < 0) nLast = (int)Do(oColumns, "getCount") - 1;
			for (int nCol = nFirst; nCol <= nLast; nCol++)
				Excel.Set(Do(oColumns, "getByIndex", nCol), "OptimalWidth", true);
		}
	}
}
