using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Kapselt Block-spezifische Funktionalität.
	/// </summary>
	public static class Blocks
	{
		/// <summary>
		/// Native preview builder exported by acblock.arx; it takes the unmanaged database pointer,
		/// so the managed Database must stay alive for the duration of the call.
		/// </summary>
		[DllImport("acblock.arx", CallingConvention = CallingConvention.Cdecl)]
		private static extern int acdbMakeDrawingPreview(IntPtr db, [MarshalAs(UnmanagedType.U1)] bool bUnused);
		/// <summary>
		/// Set only while GetReferences runs inside its transaction and reset to null afterwards.
		/// </summary>
		private static Transaction _StaticTransaction = null;
		/// <summary>
		/// Block definition that SelectionAdded filters against; it only holds a value while
		/// GetSelection is running.
		/// </summary>
		private static ObjectId _BlockId;
		private static Editor _Editor;

		/// <summary>
		/// Anzahl der Objekte im Block ermitteln.
		/// </summary>
		/// <param name="oBlock">Ein Block.</param>
		/// <returns>Anzahl der Objekte.</returns>
		public static int Count(BlockTableRecord oBlock)
		{
			int _Result = 0;
			// Counts every entity in the definition by walking the enumerator, since a block
			// record exposes no count property.
			BlockTableRecordEnumerator oEnum = oBlock.GetEnumerator();
			while (oEnum.MoveNext())
				_Result++;
			return _Result;
		}

		/// <summary>
		/// Zeichnungsvorschau erzeugen.
		/// </summary>
		/// <param name="oDb">Datenbank.</param>
		/// <param name="isUnused">Leerräume anzeigen.</param>
		/// <returns>Fehlernummer</returns>
		public static int CreateDrawingPreview(Database oDb, bool isUnused)
		{
			return acdbMakeDrawingPreview(oDb.UnmanagedObject, isUnused);
		}

		/// <summary>
		/// Blockname ermitteln (normal oder anonym).
		/// </summary>
		/// <param name="oBlockRef">Blockreferenz.</param>
		/// <returns>Name des Blocks (auch bei anonymen Blöcken).</returns>
		public static string GetEffectiveBlockName(BlockReference oBlockRef)
		{
			string _Result = oBlockRef.Name;
			// A dynamic block reference points to an anonymous definition, so its own name is not
			// the user-visible one; the dynamic block record carries the real name.
			if (oBlockRef.IsDynamicBlock)
			{
				ObjectId nBlock = oBlockRef.DynamicBlockTableRecord;
				// Needs an active transaction or open context from the caller, because GetObject
				// is called on the id directly.
				BlockTableRecord oBlock = (nBlock.GetObject(OpenMode.ForRead) as BlockTableRecord);
				if (oBlock != null)
				{
					_Result = oBlock.Name;
					oBlock.Dispose();
					oBlock = null;
				}
				else
					_Result = "Unbekannt";
			}
			return _Result;
		}

		/// <summary>
		/// Objektreferenz des effektiven BlockTableRecords (normal oder anonym) ermitteln.
		/// </summary>
		/// <param name="oBlockRef">Blockreferenz.</param>
		/// <returns>Objektreferenz.</returns>
		public static ObjectId GetEffectiveBlockTableRecord(BlockReference oBlockRef)
		{
			ObjectId _Result = ObjectId.Null;
			// Dynamic references map to their dynamic definition so that every variant compares
			// equal to the same block id.
			if (oBlockRef.IsDynamicBlock)
				_Result = oBlockRef.DynamicBlockTableRecord;
			else
				_Result = oBlockRef.BlockTableRecord;
			return _Result;
		}

		/// <summary>
		/// Objektreferenz des effektiven BlockTableRecords (normal oder anonym) ermitteln.
		/// </summary>
		/// <param name="nBlockRef">Objektreferenz einer Blockreferenz.</param>
		/// <returns>Objektreferenz.</returns>
		public static ObjectId GetEffectiveBlockTableRecord(ObjectId nBlockRef)
		{
			ObjectId _Result = ObjectId.Null;
			// Returns ObjectId.Null for ids that are not block references, so callers can compare
			// the result without a type check.
			BlockReference oBlockRef = (nBlockRef.GetObject(OpenMode.ForRead) as BlockReference);
			if (oBlockRef != null)
			{
				_Result = GetEffectiveBlockTableRecord(oBlockRef);
				oBlockRef.Dispose();
				oBlockRef = null;
			}
			return _Result;
		}

		/// <summary>
		/// Block in der aktuellen Datenbank suchen oder erzeugen.
		/// </summary>
		/// <param name="sName">Blockname in Großbuchstaben.</param>
		/// <returns>Referenz auf den Block.</returns>
		public static ObjectId GetOrCreate(string sName)
		{
			ObjectId _Result = ObjectId.Null;
			TransactionHelper.Run(delegate(Transaction _tr)
			{
				_Result = Blocks.GetOrCreate(sName, _tr).ObjectId;
			});
			return _Result;
		}

		/// <summary>
		/// Gibt einen nach Namen gesuchten Block zurück.
		/// </summary>
		/// <param name="sName">Der zu suchende Block.</param>
		/// <param name="oTrans">Transaktion.</param>
		/// <returns>Blocktabelleneintrag</returns>
		public static BlockTableRecord GetOrCreate(string sName, Transaction oTrans)
		{
			BlockTableRecord _Result = null;
			// Returns null when there is no transaction; the overload without a transaction would
			// then throw on .ObjectId.
			if (oTrans != null)
			{
				// Opened for write because a missing name leads to Add on this table.
				BlockTable oBt = oTrans.GetObject(Docs.CurrentDb.BlockTableId, OpenMode.ForWrite) as BlockTable;
				// Lookup follows the block table's name matching; the summary asks callers to pass
				// the name in uppercase.
				if (oBt.Has(sName))
					_Result = oTrans.GetObject(oBt[sName], OpenMode.ForWrite) as BlockTableRecord;
				else
				{
					// Create
					_Result = new BlockTableRecord();
					_Result.Name = sName;
					_Result.Origin = new global::Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0);
					oBt.Add(_Result);
					// The new record must be registered with the transaction, otherwise it is not
					// committed and not closed when the transaction ends.
					oTrans.AddNewlyCreatedDBObject(_Result, true);
				}
			}
			return _Result;
		}

		/// <summary>
		/// Ermittelt eine Liste von Objektreferenzen auf einen Block
		/// innerhalb einer einstellbaren Selektionsmenge.
		/// </summary>
		/// <param name="strPrompt">Hinweis oder NULL für Standard.</param>
		/// <param name="strBlockName">der Blockname</param>
		/// <param name="getAllReferences">TRUE==Alle Blockreferenzen werden abgefragt.<br/>FALSE==Bestimmte Blockreferenzen werden abgefragt.</param>
		/// <param name="arrFilter">Selektionsfilter um eine Vorauswahl zu ermöglichen oder NULL für keine.</param>
		/// <returns>Das Ergebnis</returns>
		public static ObjectIdCollection GetReferences(string strPrompt, string strBlockName, bool getAllReferences, TypedValue[] arrFilter)
		{
			ObjectIdCollection lstObjects = new ObjectIdCollection();
			Database db = Docs.CurrentDb;
			Editor ed = Docs.CurrentEd;
			ObjectId _btId = db.BlockTableId;
			TransactionHelper.RunIn(db, delegate(Transaction _tr)
			{
				BlockTable _bt = (_tr.GetObject(_btId, OpenMode.ForRead) as BlockTable);
				// An unknown block name returns an empty collection and prompts nothing.
				if (_bt.Has(strBlockName))
				{
					_StaticTransaction = _tr;
					ObjectId nBlock = _bt[strBlockName];
					if ((arrFilter == null) || (arrFilter.Length == 0))
						arrFilter = new TypedValue[] { new TypedValue((int)DxfCode.Start, "INSERT") };
					SelectionFilter oFilter = new SelectionFilter(arrFilter);
					if (getAllReferences)
					{
						try
						{
							// SelectAll cannot filter by effective block, so anonymous dynamic
							// variants are matched afterwards through
							// GetEffectiveBlockTableRecord.
							PromptSelectionResult oPsr = ed.SelectAll(oFilter);
							int nCount = 0;
							if ((oPsr.Status == PromptStatus.OK) && (oPsr.Value != null) && ((nCount = oPsr.Value.Count) > 0))
							{
								SelectionSet oResultSet = oPsr.Value;
								for (int n = 0; n < nCount; n++)
									if (Blocks.GetEffectiveBlockTableRecord(oResultSet[n].ObjectId) == nBlock)
										lstObjects.Add(oResultSet[n].ObjectId);
							}
						}
						catch { }
					}
					else
					{
						try
						{
							PromptSelectionOptions oOptions = new PromptSelectionOptions();
							oOptions.AllowDuplicates = false;
							oOptions.AllowSubSelections = false;
							if (strPrompt == null)
								oOptions.MessageForAdding = "\nBlockreferenzen mit dem Namen \"" + strBlockName + "\" auswählen: ";
							else
								oOptions.MessageForAdding = strPrompt;
							oOptions.MessageForRemoval = "\nBlockreferenzen mit dem Namen \"" + strBlockName + "\" entfernen: ";
							// SelectionAdded is a static handler and reads the target block and
							// editor from these fields.
							Blocks._BlockId = nBlock;
							Blocks._Editor = ed;
							// The handler prunes non-matching objects while the user picks, so
							// only references of this block reach the result.
							ed.SelectionAdded += Blocks.SelectionAdded;
							PromptSelectionResult oPsr = ed.GetSelection(oOptions, oFilter);
							if ((oPsr.Status == PromptStatus.OK) && (oPsr.Value != null) && (oPsr.Value.Count > 0))
							{
								int nCount = oPsr.Value.Count;
								for (int n = 0; n < nCount; n++)
								{
									ObjectId nObjectId = oPsr.Value[n].ObjectId;
									if (nObjectId != ObjectId.Null)
										lstObjects.Add(nObjectId);
								}
							}
							Blocks._Editor = null;
							Blocks._BlockId = ObjectId.Null;
						}
						finally
						{
							// Unhooked in finally so a failed prompt cannot leave the filter
							// attached to later selections.
							ed.SelectionAdded -= Blocks.SelectionAdded;
						}
					}
					Blocks._StaticTransaction = null;
				}
			});
			return lstObjects;
		}

		private static void SelectionAdded(object sender, SelectionAddedEventArgs e)
		{
			if ((e.AddedObjects != null) && (e.AddedObjects.Count > 0))
			{
				int rem = 0;
				var ss = e.AddedObjects;
				// Iterates backwards because e.Remove(n) shifts the indices of the following
				// entries.
				for (int n = ss.Count - 1; n >= 0; n--)
				{
					ObjectId id = Blocks.GetEffectiveBlockTableRecord(ss[n].ObjectId);
					// Null covers picked objects that are not block references.
					if (id.IsNull || id != _BlockId)
					{
						rem++;
						e.Remove(n);
					}
				}
				if (rem > 0)
					_Editor.WriteMessage("\n" + (rem == 1 ? "Ein Objekt" : rem.ToString() + " Objekte") + " ausgefiltert...");
			}
		}

		/// <summary>
		/// Schreibt alle Objekte einer Liste in eine Datei.
		/// </summary>
		/// <param name="strFile">Der Dateiname.</param>
		/// <param name="lstObj">Die Liste mit allen Entities.</param>
		/// <param name="showUnusedSpace">Leerraum anzeigen?</param>
		/// <returns>TRUE==Erfolg, FALSE==Fehler</returns>
		public static bool Wblock(string strFile, IEnumerable<ObjectId> lstObj, bool showUnusedSpace = false)
		{
			return Wblock(strFile, Point3d.Origin, lstObj, showUnusedSpace);
		}

		/// <summary>
		/// Schreibt alle Objekte einer Liste in eine Datei.
		/// </summary>
		/// <param name="strFile">Der Dateiname.</param>
		/// <param name="ptPoint">Der Einfügepunkt.</param>
		/// <param name="lstObj">Die Liste mit allen Entities.</param>
		/// <param name="showUnusedSpace">Leerraum anzeigen?</param>
		/// <returns>TRUE==Erfolg, FALSE==Fehler</returns>
		public static bool Wblock(string strFile, Point3d ptPoint, IEnumerable<ObjectId> lstObj, bool showUnusedSpace = false)
		{
			// Die lstObj Collection in neues ObjectIdCollection Objekt umwandeln
			ObjectIdCollection idCollection = new ObjectIdCollection();

			// Die lstObj Collection in neues ObjectIdCollection Objekt umwandeln
			foreach (ObjectId id in lstObj)
				idCollection.Add(id);

			// Die Objekte in eine Datei schreiben
			return Wblock(strFile, ptPoint, idCollection, showUnusedSpace);
		}

		/// <summary>
		/// Schreibt alle Objekte einer Liste in eine Datei.
		/// </summary>
		/// <param name="strFile">Der Dateiname.</param>
		/// <param name="lstObj">Die Liste mit allen Entities.</param>
		/// <param name="showUnusedSpace">Leerräume zeigen.</param>
		/// <returns>TRUE==Erfolg, FALSE==Fehler</returns>
		public static bool Wblock(string strFile, ObjectIdCollection lstObj, bool showUnusedSpace = false)
		{
			return Wblock(strFile, Point3d.Origin, lstObj, showUnusedSpace);
		}

		/// <summary>
		/// Schreibt alle Objekte einer Liste in eine Datei.
		/// </summary>
		/// <param name="strFile">Der Dateiname.</param>
		/// <param name="ptPoint">Der Einfügepunkt.</param>
		/// <param name="lstObj">Die Liste mit allen Entities.</param>
		/// <param name="showUnusedSpace">Leerräume zeigen.</param>
		/// <returns>TRUE==Erfolg, FALSE==Fehler</returns>
		public static bool Wblock(string strFile, Point3d ptPoint, ObjectIdCollection lstObj, bool showUnusedSpace = false)
		{
			bool _Result = false;
			// An empty list writes no file and returns false; its first id supplies the source
			// database.
			if (lstObj.Count > 0)
			{
				// DataBase holen
				Database _Db = lstObj[0].Database;
				try
				{
					// Neue (temporäre) Datenbank anlegen
					using (Database oNewDb = new Database(true, false))
					{
						// Mit .Wblock Komplette Datenbank kopieren
						_Db.Wblock(oNewDb, lstObj, ptPoint, DuplicateRecordCloning.Ignore /* Ignore, do not clone an object whose owner has also been cloned */);
						// Zooming needs the new database's objects opened inside a transaction of
						// that database.
						TransactionHelper.RunIn(oNewDb, delegate(Transaction oTrans)
						{
							// Alle Objekte sichtbar machen
							View.ZoomExtents(oNewDb, 1.05);
						});
						// The preview is built after the zoom so that the thumbnail shows the
						// zoomed extents; this overload always passes false and ignores
						// showUnusedSpace.
						CreateDrawingPreview(oNewDb, false);
						// Zeichnung mit den neuen Objekten abspeichern
						oNewDb.SaveAs(strFile, DwgVersion.Current);
					}
					_Result = true;
				}
				catch { }
			}
			return _Result;
		}

		/// <summary>
		/// Einen Block (Blockdefinition) als eigenständige DWG (Wblock) speichern (Tiefe Kopie wg. Textstyles).
		/// </summary>
		/// <param name="strFile">Die Zieldatei.</param>
		/// <param name="strBlock">Der zu klonende Block (Name).</param>
		/// <param name="showUnusedSpace">Leerraum anzeigen?</param>
		/// <returns>TRUE==Erfolg, FALSE==Fehler</returns>
		public static bool Wblock(string strFile, string strBlock, bool showUnusedSpace = false)
		{
			bool isSuc = false;
			Database oDb = Docs.CurrentDb;
			TransactionHelper.RunIn(oDb, delegate(Transaction oTrans)
			{
				BlockTable oBt = oTrans.GetObject(oDb.BlockTableId, OpenMode.ForRead) as BlockTable;
				// An unknown block name returns false without creating a file.
				if (oBt.Has(strBlock))
				{
					isSuc = Blocks.Wblock(strFile, oBt[strBlock], showUnusedSpace);
				}
			});
			return isSuc;
		}

		/// <summary>
		/// Einen Block (Blockdefinition) als eigenständige DWG (Wblock) speichern (Tiefe Kopie wg. Textstyles).
		/// </summary>
		/// <param name="strFile">Die Zieldatei.</param>
		/// <param name="idBlock">Der zu klonende Block (ObjId).</param>
		/// <param name="showUnusedSpace">Leerräume anzeigen?</param>
		/// <returns>TRUE==Erfolg, FALSE==Fehler</returns>
		public static bool Wblock(string strFile, ObjectId idBlock, bool showUnusedSpace = false)
		{
			bool isSuc = false;
			try
			{
				// Wblock on a definition id produces a drawing whose model space holds the block
				// contents, together with the styles they reference.
				using (Database oNewDb = idBlock.Database.Wblock(idBlock))
				{
					TransactionHelper.RunIn(oNewDb, delegate(Transaction oTrans)
					{
						// Alle Objekte sichtbar machen
						View.ZoomExtents(oNewDb, 1.05);
					});
					CreateDrawingPreview(oNewDb, showUnusedSpace);
					// The source database's security parameters are passed along so the export
					// keeps the same protection.
					oNewDb.SaveAs(strFile, true, DwgVersion.Current, idBlock.Database.SecurityParameters);
				}
				isSuc = true;
			}
			catch { }

			return isSuc;
		}
	}
}
