/*
 * Stores municipalities in a SQLite file in the product database folder and reads them back sorted
 * by name and district. Load returns an empty list when that file is missing; Import creates it if
 * needed. Import asks the editor for a UTF-8 semicolon file, keeps rows that are valid and whose
 * key is all digits, and replaces the whole table with them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.EditorInput;
using braraVia.AutoCAD;

namespace braraVia.SelraTix.XPlanGML.City
{
	/// <summary>
	/// Die Gemeinden der Datenbank &lt;DataDir&gt;/DBK/XPlanGMLCities.db (Tabelle CITIES), nach Name und Ortsteil.
	/// </summary>
	public class CityRowItems : List<CityItem>
	{
		public static string Database
		{
			get { return Path.Combine(ScProduct.ScProductDb, "XPlanGMLCities.db"); }
		}

		private const string SqlCreate = "create table if not exists CITIES (ID INTEGER PRIMARY KEY AUTOINCREMENT, AGS TEXT, RS TEXT, NAME TEXT, DISTRICT TEXT)";

		/// <summary>Alle Gemeinden; leer, wenn noch keine eingelesen sind</summary>
		public static CityRowItems Load()
		{
			var lstItems = new CityRowItems();
			if (File.Exists(Database))
			{
				// Creating the table if absent lets the select succeed on a file that has no
				// CITIES table yet.
				XDb.Execute(Database, SqlCreate);
				lstItems.AddRange(XDb.Select(Database, "select AGS, RS, NAME, DISTRICT from CITIES order by NAME, DISTRICT")
					.Select(r => new CityItem { Ags = r.GetString("AGS"), Rs = r.GetString("RS"), Name = r.GetString("NAME"), District = r.GetString("DISTRICT") }));
			}
			return lstItems;
		}

		/// <summary>
		/// Fragt nach einer Textdatei (UTF-8, je Zeile "AGS;RS;Gemeinde;Ortsteil"; Zeilen ohne Gemeindeschlüssel und Namen,
		/// z.B. die Kopfzeile, werden übergangen) und ersetzt damit die Gemeinden der Datenbank.
		/// </summary>
		public static int Import()
		{
			var oOpts = new PromptStringOptions("\nDatei mit den Gemeinden (AGS;RS;Gemeinde;Ortsteil): ") { AllowSpaces = true };
			PromptResult oRes = Docs.CurrentEd.GetString(oOpts);
			if (oRes.Status != PromptStatus.OK || string.IsNullOrEmpty(oRes.StringResult)) return 0;
			// Removes surrounding double quotes, as in a pasted path, before the existence check.
			string strFile = oRes.StringResult.Trim('"');
			if (!File.Exists(strFile))
			{
				Docs.CurrentEd.WriteMessage("\nDie Datei " + strFile + " gibt es nicht!");
				return 0;
			}

			// The four padding fields keep short lines indexable: "123;;Ort" gives District ""
			// instead of an index error.
			var lstItems = File.ReadAllLines(strFile, Encoding.UTF8)
				.Select(l => l.Split(';').Select(s => s.Trim()).Concat(new[] { "", "", "", "" }).ToArray())
				.Select(a => new CityItem { Ags = a[0], Rs = a[1], Name = a[2], District = a[3] })
				.Where(c => c.IsValid && c.Ags.All(char.IsDigit)).ToList();

			if (!File.Exists(Database)) ADO.SQLite.Create(Database);
			XDb.Execute(Database, SqlCreate);
			// Clearing before inserting makes the import a replacement; a file with no valid rows
			// empties the table.
			XDb.Execute(Database, "delete from CITIES");
			foreach (CityItem oItem in lstItems)
				XDb.Execute(Database, "insert into CITIES (AGS, RS, NAME, DISTRICT) values (@p0, @p1, @p2, @p3)", oItem.Ags, oItem.Rs, oItem.Name, oItem.District);
			Docs.CurrentEd.WriteMessage("\n" + lstItems.Count + " Gemeinden eingelesen.");
			// Returns 0 as well when the prompt is cancelled or the file does not exist.
			return lstItems.Count;
		}
	}
}
