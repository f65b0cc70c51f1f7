using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using braraVia.AutoCAD;


namespace braraVia.SelraTix
{
    /// <summary>
    /// XPlanGML settings: automatic ID assignment, plan type and version.
    /// Stored in a DBDictionary called "Global" inside "ScDbGlobals" in the provided Database using the keys
    /// XPLAN_ID, XPLAN_ART, XPLAN_VER
    /// </summary>
    public class XPlanGMLSettings
    {
        private bool _AutoAssign;
        private XPlanGMLPlanType _PlanType;
        private XPlanVersion _Version;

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

        /// <summary>
        /// Defaults used until Read finds stored values: auto assignment on, land-use plan, version
        /// 4.
        /// </summary>
        public XPlanGMLSettings()
        {
            _AutoAssign = true;
            _PlanType = XPlanGMLPlanType.FPlan;
            _Version = XPlanVersion.Version4;
        }
        /// <summary>
        /// Reads the specified Database or the current document's Database if no db is provided.
        /// </summary>
        /// <param name="_db">The opened Database if it shall not be the current document's Database.</param>
        public void Read(Database _db = null)
        {
            if (_db == null)
                _db = Docs.CurrentDb;
            TransactionHelper.RunIn(_db,
                                    delegate(Transaction _tr)
                                        {
                                            DBDictionary wdic = _tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                                            // Reading may create these dictionaries when they are
                                            // absent, so even a read can add entries to the
                                            // drawing.
                                            DBDictionary scdic = ExtDic.GetOrCreateDictionary(_tr, wdic, "ScDbGlobals");
                                            DBDictionary dic = ExtDic.GetOrCreateDictionary(_tr, scdic, "Global");
                                            // Stored as a short; only the value 1 counts as true,
                                            // so any other stored number turns auto assignment
                                            // off, while a missing key keeps the current value.
                                            _AutoAssign = Convert.ToInt32(ExtDic.GetFirstValue(_tr, dic, "XPLAN_ID", (_AutoAssign ? (short)1 : (short)0))) == Convert.ToInt32(true);
                                            // The current field value is passed as the fallback,
                                            // so a missing key keeps what the constructor or an
                                            // earlier read set. A stored number is cast without a
                                            // range check and may not match any plan type.
                                            _PlanType = (XPlanGMLPlanType)Convert.ToInt32(ExtDic.GetFirstValue(_tr, dic, "XPLAN_ART", (short)_PlanType));
                                            _Version = (XPlanVersion)Convert.ToInt32(ExtDic.GetFirstValue(_tr, dic, "XPLAN_VER", (short)_Version));
                                            // Disposed innermost first, mirroring the order in
                                            // which the dictionaries were obtained.
                                            dic.Dispose();
                                            scdic.Dispose();
                                            wdic.Dispose();
                                        });
        }

        /// <summary>
        /// Writes the settings to the specified Database or the current document's Database if no db is provided.
        /// </summary>
        /// <param name="_db">The opened Database if it shall not be the current document's Database.</param>
        /// <returns>True if write was successful and false if it is not.</returns>
        public bool Write(Database _db = null)
        {
            if (_db == null)
                _db = Docs.CurrentDb;
            bool isSuc = false;
            try
            {
                TransactionHelper.RunIn(_db, 
                                        delegate(Transaction _tr)
                                            {
                                                DBDictionary wdic = _tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                                                DBDictionary scdic = ExtDic.GetOrCreateDictionary(_tr, wdic, "ScDbGlobals");
                                                DBDictionary dic = ExtDic.GetOrCreateDictionary(_tr, scdic, "Global");
                                                // Written as 1 or 0 so that the read above, which
                                                // compares against 1, turns it back into the same
                                                // flag.
                                                ExtDic.SetFirstValue(_tr, dic, "XPLAN_ID", (_AutoAssign ? (short)1 : (short)0) );
                                                ExtDic.SetFirstValue(_tr, dic, "XPLAN_ART", (short)_PlanType);
                                                ExtDic.SetFirstValue(_tr, dic, "XPLAN_VER", (short)_Version);
                                                dic.Dispose();
                                                scdic.Dispose();
                                                wdic.Dispose();
                                                // Set last, so it is true only if all three values
                                                // were written without an exception.
                                                isSuc = true;
                                            });
            }
            catch
            {
                
            }
            return isSuc;
        }
    }
}
