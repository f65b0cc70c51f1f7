/*
 * Keeps three drawing-wide settings (an auto-assign flag, a plan type and a schema version) and
 * moves them between memory and a "Global" dictionary under "ScDbGlobals" in a drawing's named
 * objects dictionary. The constructor sets defaults, and Read writes over them with whatever the
 * drawing stores. Write stores the same three keys in the same encodings, so values round-trip.
 * Read and Write use the current drawing when no database is passed, and FromDrawing combines
 * construction with Read.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;

namespace braraVia.SelraTix.XPlanGML
{
	public class Settings
	{
		private bool _AutoAssign;
		private PlanType _PlanType;
		private SchemaVersion _Version;

		public bool AutoAssign
		{
			get
			{
				return this._AutoAssign;
			}
		}

		public PlanType PlanType
		{
			get
			{
				return this._PlanType;
			}
		}

		public SchemaVersion Version
		{
			get
			{
				return this._Version;
			}
		}

		public Settings()
		{
			this._AutoAssign = true;
			this._PlanType = PlanType.BPlan;
			this._Version = SchemaVersion.Default;
		}

		/// <summary>
		/// Each fallback passed to GetFirstValue is the field's present value, so on a fresh
		/// instance the constructor defaults stand in for absent keys.
		/// </summary>
		public void Read(Database _db = null)
		{
			if (_db == null)
				_db = Docs.CurrentDb;
			TransactionHelper.RunIn(_db, (Transaction _tr) => {
				DBDictionary oDbDic = _tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;

				DBDictionary oExtDic = ExtDic.GetOrCreateDictionary(_tr, oDbDic, "ScDbGlobals");
				DBDictionary oGlobDic = ExtDic.GetOrCreateDictionary(_tr, oExtDic, "Global");

				// Only a stored 1 turns auto-assign on; a missing key keeps the current value.
				this._AutoAssign = (Convert.ToInt32(ExtDic.GetFirstValue(_tr, oGlobDic, "XPLAN_ID", (short)(this._AutoAssign ? 1 : 0))) == 1);
				// The plan type is stored as a short and cast back to the enum.
				this._PlanType = (PlanType)Convert.ToInt32(ExtDic.GetFirstValue(_tr, oGlobDic, "XPLAN_ART", (short)this._PlanType));
				// The version is stored as its Release number and mapped back to a SchemaVersion
				// through SchemaVersion.Get.
				double version = Convert.ToDouble(ExtDic.GetFirstValue(_tr, oGlobDic, "XPLAN_VER", this._Version.Release));
				this._Version = SchemaVersion.Get(version);

				oGlobDic.Dispose();
				oExtDic.Dispose();
				oDbDic.Dispose();
			});
		}

		/// <summary>
		/// Returns true only if the lambda reaches its last step; any exception from RunIn or the
		/// lambda is swallowed and yields false.
		/// </summary>
		public bool Write(Database _db = null)
		{
			bool isSuc = false;
			if (_db == null)
				_db = Docs.CurrentDb;
			try {
				TransactionHelper.RunIn(_db, (Transaction _tr) => {
					DBDictionary oDbDic = _tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;

					DBDictionary oExtDic = ExtDic.GetOrCreateDictionary(_tr, oDbDic, "ScDbGlobals");
					DBDictionary oGlobDic = ExtDic.GetOrCreateDictionary(_tr, oExtDic, "Global");

					// The flag is written as a short 1 or 0, matching the check in Read, which
					// accepts only 1 as true.
					ExtDic.SetFirstValue(_tr, oGlobDic, "XPLAN_ID", (short)(this._AutoAssign ? 1 : 0));
					ExtDic.SetFirstValue(_tr, oGlobDic, "XPLAN_ART", (short)this._PlanType);
					ExtDic.SetFirstValue(_tr, oGlobDic, "XPLAN_VER", this._Version.Release);

					oGlobDic.Dispose();
					oExtDic.Dispose();
					oDbDic.Dispose();
					
					isSuc = true;
				});
			}
			catch {
			}
			
			return isSuc;
		}

		public static Settings FromDrawing()
		{
			return FromDrawing(Docs.CurrentDb);
		}

		/// <summary>
		/// A new instance is used, so keys missing from the drawing come back as true, BPlan and
		/// SchemaVersion.Default.
		/// </summary>
		public static Settings FromDrawing(Database dwgDb)
		{
			var settings = new Settings();

			settings.Read(dwgDb);

			return settings;
		}
	}
}
