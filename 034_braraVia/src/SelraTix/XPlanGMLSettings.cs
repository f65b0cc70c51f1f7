/*
 * Holds three XPlanGML options (automatic assignment, plan type and version) and stores them as
 * short values in the "Global" dictionary, which sits under "ScDbGlobals" in a drawing's named
 * objects dictionary. The constructor sets defaults, Read loads the stored values over them and
 * Write saves them back. Both Read and Write use the current document's database when none is
 * passed, and both create the two dictionaries if they are missing.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Speichert die Einstellungen für XPGML.
    /// Ohne Angabe wird die aktuell geöffnete Datenbank verwendet.
    /// </summary>
    public class XPlanGMLSettings
    {
        bool _AutoAssign;
        XPlanGMLPlanType _PlanType;
        XPlanVersion _Version;

        public bool AutoAssign
        {
            get { return _AutoAssign; }
        }

        public XPlanGMLPlanType PlanType
        {
            get { return _PlanType; }
        }

        public XPlanVersion Version
        {
            get { return _Version; }
        }

        public XPlanGMLSettings()
        {
            // Standardwerte
            _AutoAssign = true;
            _PlanType = XPlanGMLPlanType.Bp_Plan;
            _Version = XPlanVersion.V_4_0;
        }
        
        public void Read(Database _db = null)
        {
            if (_db == null)
                _db = Docs.CurrentDb;

            TransactionHelper.RunIn(_db, delegate(Transaction _tr)
            {
                DBDictionary namedObjs = _tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;

                DBDictionary Global = ExtDic.GetOrCreateDictionary(_tr, namedObjs, "ScDbGlobals");
                DBDictionary baseDlg = ExtDic.GetOrCreateDictionary(_tr, Global, "Global");

                // The flag is stored as 1 or 0. Any other stored value, including the fallback 0
                // used when the entry is missing, gives false.
                _AutoAssign = ((int)Convert.ToInt32(ExtDic.GetFirstValue(_tr, baseDlg, "XPLAN_ID", (short)0)) == 1);
                // The current field value is passed as the default, so a missing entry keeps what
                // was there before, for example the constructor's Bp_Plan.
                _PlanType = (XPlanGMLPlanType)Convert.ToInt32(ExtDic.GetFirstValue(_tr, baseDlg, "XPLAN_ART", (short)_PlanType));
                _Version = (XPlanVersion)Convert.ToInt32(ExtDic.GetFirstValue(_tr, baseDlg, "XPLAN_VER", (short)_Version));
            });
        }

        public bool Write(Database _db = null)
        {
            if (_db == null)
                _db = Docs.CurrentDb;

            bool isSuc = false;
            // Any exception from the transaction is turned into a false result here, whereas Read
            // lets exceptions propagate to its caller.
            try
            {
                TransactionHelper.RunIn(_db, (_tr) =>
                {
                    DBDictionary namedObjs = _tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;

                    DBDictionary Global = ExtDic.GetOrCreateDictionary(_tr, namedObjs, "ScDbGlobals");
                    DBDictionary baseDlg = ExtDic.GetOrCreateDictionary(_tr, Global, "Global");

                    ExtDic.SetFirstValue(_tr, baseDlg, "XPLAN_ID", (short)(_AutoAssign ? 1 : 0));
                    ExtDic.SetFirstValue(_tr, baseDlg, "XPLAN_ART", (short)_PlanType);
                    ExtDic.SetFirstValue(_tr, baseDlg, "XPLAN_VER", (short)_Version);
                });

                isSuc = true;
            }
            catch { }

            return isSuc;
        }
    }
}
