using System;
using System.Collections;
using System.Collections.Generic;

// ObjektArx-Dll
using Teigha;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.AutoCAD
{
	#region Class VisualStyles
	/// <summary>
	/// Verwendbare Visual-Styles am aktuellen Dokument.
	/// </summary>
	public static class VisualStyles
	{
		/// <summary>
		/// Always returns a new, empty table, so LocalName always equals the internal name.
		/// </summary>
		private static Hashtable VisualStyleNames
        {
            get
            {
                Hashtable oRes = new Hashtable();
                return oRes;
            }
        }

		/// <summary>
		/// Liste von verwendbaren Visual-Styles lesen.
		/// </summary>
		/// <param name="oDb"></param>
		/// <returns></returns>
		public static List<VisualStyle> ListNames(Database oDb = null)
		{
			// Without an argument, the current drawing is used.
			if (oDb == null) oDb = Docs.CurrentDb;

			List<VisualStyle> lstStyles = new List<VisualStyle>();

			// Transaction starten, um die Daten zu lesen
			TransactionHelper.RunIn(oDb, delegate (Transaction oTrans)
			{
				// VisualStyle - Dictionary auslesen
				using (DBObject oObj = oTrans.GetObject(oDb.VisualStyleDictionaryId, OpenMode.ForRead))
				{
					if (oObj != null) // SC1520091: object null
					{
						// VisualStyle - Dictionary ist ein DBDictionary ?
						if (oObj is DBDictionary)
						{
							DBDictionary oDict = oObj as DBDictionary;

							int nCount = oDict.Count;
							if (nCount > 0)
							{
								Hashtable oHash = VisualStyleNames;

								// Alles VisualStylenames aufzählen
								foreach (DBDictionaryEntry oDictEntry in oDict)
								{
									// Entries that are not visual styles are skipped.
									DBVisualStyle oStyle = oTrans.GetObject(oDictEntry.Value, OpenMode.ForRead) as DBVisualStyle;
									if (oStyle != null) // SC1520091: object null
									{
										string sKey = oDictEntry.Key;
										// InternalUseOnly is passed on so that callers can filter
										// out styles that are meant for the system only.
										lstStyles.Add(new VisualStyle(sKey, oHash.ContainsKey(sKey) ? oHash[sKey].ToString() : sKey, oStyle.InternalUseOnly));
										oStyle.Dispose();
									}
								}
							}
							oDict.Dispose();
						}
						oObj.Dispose();
					}
				}
				// nur Datei geöffnet --> kein Kommit notwendig
			});

			return lstStyles;
		}
	}
	#endregion

	#region Struct VisualStyle
	/// <summary>
	/// VisualStyle-Struct, ModelView.
	/// </summary>
	public struct VisualStyle
	{
		/// <summary>
		/// Der Name für BricsCAD.
		/// </summary>
		public string Name { get; private set; }
		/// <summary>
		/// Der lokale Bezeichner.
		/// </summary>
		public string LocalName { get; private set; }
		/// <summary>
		/// True wenn intern verwendet.
		/// </summary>
		public bool InternalUseOnly { get; private set; }

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="sName"></param>
		public VisualStyle(string sName, bool intern = false)
			: this()
		{
			this.Name = sName;
			this.InternalUseOnly = intern;
		}

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="sLocal"></param>
		public VisualStyle(string sName, string sLocal, bool intern = false)
			: this(sName,intern)
		{
			this.LocalName = sLocal;
		}

		/// <summary>
		/// Setzt den angegebenen Style der aktuellen Ansicht zu.
		/// </summary>
		public void Apply()
		{
			Apply(this.Name);
		}

		/// <summary>
		/// Setzt den angegebenen Style der aktuellen Ansicht zu.
		/// </summary>
		public static void Apply(string sVisualStyleName)
		{
			Database oDb = Docs.CurrentDb;

			TransactionHelper.RunIn(oDb, delegate (Transaction oTrans)
            {
                DBDictionary oDic;
				oDic = (DBDictionary) oTrans.GetObject(oDb.VisualStyleDictionaryId, OpenMode.ForRead);

				// An unknown name leaves the view unchanged and raises no error.
				if (oDic.Contains(sVisualStyleName))
				{
					// Viewport-Table auslesen
					ViewportTable oVpTable;
                    oVpTable = (ViewportTable)oTrans.GetObject(oDb.ViewportTableId, OpenMode.ForRead);

					// Aktive View als ViewportTableRecord auslesen
					ViewportTableRecord oVpActive;
                    // "*Active" is the record of the active tiled viewport in model space.
                    oVpActive = (ViewportTableRecord)oTrans.GetObject(oVpTable["*Active"], OpenMode.ForWrite);

					// View Visual-Style ändern
					oVpActive.VisualStyleId = oDic.GetAt(sVisualStyleName);
				}
			});

			// This makes the change to the record visible on screen.
			Docs.CurrentEd.UpdateTiledViewportsFromDatabase();
		}
	}
	#endregion
}
