/*
 * Keeps three XPlan export settings for a drawing: an automatic-assignment flag, the plan type and
 * the schema version. The values live under the "ScDbGlobals" → "Global" dictionary of the
 * drawing's named objects dictionary. Read pulls them out, Write stores them back, and FromDrawing
 * builds defaults and then reads over them.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Bricscad.EditorInput;
using Teigha.Geometry;
using braraVia.AutoCAD;
using System;
using System.Linq;
using AcadApp = Bricscad.ApplicationServices.Application;

namespace braraVia.SelraTix.XPlanGML
{
    public class Settings
    {

        #region "Properties"

        private bool _AutoAssign;
        public bool AutoAssign { get { return _AutoAssign; } }

        private PlanType _PlanType;
        public PlanType PlanType { get { return _PlanType; } }

        private SchemaVersion _Version;
        public SchemaVersion Version { get { return _Version; } }

        #endregion

        #region "CTOR"

        /// <summary>
        /// These defaults are the starting values that Read passes to GetFirstValue for each key.
        /// </summary>
        public Settings()
        {
            _AutoAssign = true;
            _PlanType = PlanType.Bauleitplan;
            _Version = SchemaVersion.Default;
        }

        #endregion

        #region "Methods"

        public void Read(Database _db = null)
        {
            // Omitting the database means the current drawing is used; Write and FromDrawing
            // follow the same rule.
            if (_db == null) _db = Docs.CurrentDb;

            braraVia.AutoCAD.TransactionHelper.RunIn(_db, _tr => 
            {
                // Read settings from drawing
                DBDictionary dict = _tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                DBDictionary gl = ExtDic.GetOrCreateDictionary(_tr, dict, "ScDbGlobals");
                DBDictionary settings = ExtDic.GetOrCreateDictionary(_tr, gl, "Global");
                // The flag is stored as a short 1 or 0 and read back with "== 1", so a stored 1
                // gives true and any other number gives false.
                _AutoAssign = Convert.ToInt32(ExtDic.GetFirstValue(_tr, settings, "XPLAN_ID", (short)(_AutoAssign ? 1 : 0))) == 1;
                _PlanType = (PlanType)Convert.ToInt32(ExtDic.GetFirstValue(_tr, settings, "XPLAN_ART", (short)_PlanType));
                // The version is stored as its Release number, and SchemaVersion.Get turns that
                // double back into a SchemaVersion.
                double ver = Convert.ToDouble(ExtDic.GetFirstValue(_tr, settings, "XPLAN_VER", _Version.Release));
                _Version = SchemaVersion.Get(ver);
                settings.Dispose();
                gl.Dispose();
                dict.Dispose();
            });
        }

        /// <summary>
        /// Schreibe Einstellungen in Zeichnung
        /// </summary>
        /// <param name="_db">Zieldatenbank</param>
        /// <returns>Erfolg</returns>
        public bool Write(Database _db = null)
        {
            if (_db == null) _db = Docs.CurrentDb;
            bool isSuc = false;
            try
            {
                braraVia.AutoCAD.TransactionHelper.RunIn(_db, _tr => 
                {
                    DBDictionary dict = _tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                    DBDictionary gl = ExtDic.GetOrCreateDictionary(_tr, dict, "ScDbGlobals");
                    DBDictionary settings = ExtDic.GetOrCreateDictionary(_tr, gl, "Global");
                    ExtDic.SetFirstValue(_tr, settings, "XPLAN_ID", (short)(_AutoAssign ? 1 : 0));
                    ExtDic.SetFirstValue(_tr, settings, "XPLAN_ART", (short)_PlanType);
                    ExtDic.SetFirstValue(_tr, settings, "XPLAN_VER", _Version.Release);
                    settings.Dispose();
                    gl.Dispose();
                    dict.Dispose();

                    // This line is reached only after all three values have been written inside
                    // the transaction.
                    isSuc = true;
                });

            }
            catch
            {
            }
            // An exception anywhere in the transaction is swallowed, so the caller sees false
            // instead of an error.
            return isSuc;
        }

        #endregion

        public static Settings FromDrawing()
        {
            Database _db = Docs.CurrentDb;
            return FromDrawing(_db);
        }

        public static Settings FromDrawing(Database dwgDb)
        {
            // Keys that Read does not load keep the constructor defaults.
            Settings ret = new Settings();
            ret.Read(dwgDb);
            return ret;
        }

    }
}
