/*
 * Builds a list of XEntity entries for one schema version from a drawing. The entries come from
 * two places: entities that carry extended data under the schema's XDataName, and records kept in
 * the named objects dictionary. The Create overloads fill in the current drawing when no database
 * is given, and the version stored in that drawing's Settings when no schema is given. The list
 * keeps its schema so that OfType can widen a feature class to include its children.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using braraVia.AutoCAD;

namespace braraVia.SelraTix.XPlanGML
{
	public class XEntities : List<XEntity>
	{
		public SchemaVersion Schema { get; private set; }

		private XEntities(SchemaVersion schema)
		{
			this.Schema = schema;
		}

		/// <summary>
		/// A selection filter that matches objects with extended data registered under the schema's
		/// XDataName; only the current-drawing branch of Create uses it.
		/// </summary>
		public static TypedValue[] GetFilter(SchemaVersion schema)
		{
			TypedValue[] values = 
			{
					new TypedValue((int)DxfCode.XDataStart),
					new TypedValue((int)DxfCode.ExtendedDataRegAppName, schema.XDataName)
			};

			return values;
		}

		public static XEntities Create()
		{
			Database db = Docs.CurrentDb;
			return XEntities.Create(db, Settings.FromDrawing(db).Version);
		}

		public static XEntities Create(SchemaVersion schema)
		{
			return XEntities.Create(Docs.CurrentDb, schema);
		}

		public static XEntities Create(Database db)
		{
			return XEntities.Create(db, Settings.FromDrawing(db).Version);
		}

		/// <summary>
		/// The whole scan runs in one transaction, and each entry is read through that transaction.
		/// </summary>
		public static XEntities Create(Database db, SchemaVersion schema)
		{
			XEntities entities = new XEntities(schema);
			TransactionHelper.RunIn(db, (Transaction trans) => {
				// The editor selects in the active drawing only; the objects of another database
				// are read from its layouts.
				ObjectId[] ids = null;
				if (db == Docs.CurrentDb)
				{
					PromptSelectionResult psr = Docs.CurrentEd.SelectAll(new SelectionFilter(XEntities.GetFilter(schema)));
					if (psr.Status == PromptStatus.OK) ids = psr.Value.GetObjectIds();
				}
				else
					ids = ((BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead)).Cast<ObjectId>()
						.Select((ObjectId btrId) => (BlockTableRecord)trans.GetObject(btrId, OpenMode.ForRead)).Where((BlockTableRecord btr) => btr.IsLayout).SelectMany((BlockTableRecord btr) => btr.Cast<ObjectId>())
						.Where((ObjectId objId) => trans.GetObject(objId, OpenMode.ForRead).GetXDataForApplication(schema.XDataName) != null).ToArray();

				// ids stays null when SelectAll does not return OK, for example when nothing
				// matches; then only the dictionary records are added.
				if (ids != null)
				{
					foreach (ObjectId objId in ids)
					{
						// A failure on one object is reported and skipped, so the scan carries on
						// with the remaining ids.
						try {
							var obj = trans.GetObject(objId, OpenMode.ForRead) as Entity;
							entities.Add(XEntity.Read(trans, obj, schema));
							obj.Dispose();
						}
						catch (Exception e) {
							// The handle is printed in hexadecimal so the object can be found in
							// the drawing.
							Docs.CurrentEd.WriteMessage("\r\nKann Objekt " + objId.Handle.Value.ToString("X") + " nicht auslesen: " + e.Message);
						}
					}
				}

				// Dictionary records always follow the entity entries, whatever the selection
				// returned.
				entities.AddRange(XEntity.Read(trans, db.NamedObjectsDictionaryId, schema));
			});

			return entities;
		}

		/// <summary>
		/// With exact set, an entry matches when its class number or class name equals the
		/// feature's. Otherwise the children from Schema.GetChildren also match; for a feature with
		/// two children, entries of any of the three classes pass. The Where is lazy, so it
		/// reflects the list at the time of enumeration.
		/// </summary>
		public IEnumerable<XEntity> OfType(XFeature ftype, bool exact)
		{
			if (exact)
				return this.Where((XEntity e) => e.FeatureClassId == ftype.Id || e.FeatureClassName == ftype.Name);
			else {
				var ftypes = new List<XFeature>(this.Schema.GetChildren(ftype));
				ftypes.Add(ftype);
				return this.Where((XEntity e) => ftypes.Any((XFeature f) => f.Id == e.FeatureClassId || e.FeatureClassName == f.Name));
			}
		}
	}
}
