using System.Collections.Generic;
using System.Linq;

namespace braraVia.SelraTix
{
    using Common = braraVia.Common;
    using AutoCAD = braraVia.AutoCAD;

    /// <summary>
    /// A class that extends ScObjData to represent AutoCAD database objects with SelraTix information. It provides convenient 
    /// access to all relevant properties through variety providers.
    /// </summary>
    public class ScObj : ScObjData
    {
        #region old ScRef static methods
        /// <summary>
        /// Gets the SelraTix profile of an AutoCAD entity.
        /// </summary>
        /// <param name="oEnt">The entity for which to retrieve the SelraTix profile.</param>
        /// <returns>A string representing the SelraTix profile of the given entity.</returns>
        public static string GetScProf(Autodesk.AutoCAD.DatabaseServices.Entity oEnt) => AutoCAD.EED.FirstGC1000(oEnt, "SelraTix_OP");

        /// <summary>
        /// Gets the SelraTix code of an AutoCAD entity.
        /// </summary>
        public static string GetScCode(Autodesk.AutoCAD.DatabaseServices.Entity oEnt) => AutoCAD.EED.FirstGC1000(oEnt, "SelraTix_NT");

        /// <summary>
        /// Gets the SelraTix code of an AutoCAD entity.
        /// </summary>
        /// <param name="nObject">The object id of the entity.</param>
        public static ScCode GetScCode(Autodesk.AutoCAD.DatabaseServices.ObjectId nObject)
        {
            // Stays null when the id is null or no longer valid, so callers get null rather than
            // an empty code.
            ScCode lReturn = null;
            if (!nObject.IsNull && nObject.IsValid)
            {
                Autodesk.AutoCAD.DatabaseServices.ResultBuffer rbCode = null, rbProf = null;
                // The XData buffers are read inside the transaction and parsed after it; the
                // object is opened for read, and erased objects are opened too.
                AutoCAD.TransactionHelper.RunIn(nObject.Database, _tr => 
                    {
                        using (Autodesk.AutoCAD.DatabaseServices.DBObject oObj = _tr.GetObject(nObject, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false, true))
                        {
                            rbCode = oObj.GetXDataForApplication("SelraTix_NT");
                            rbProf = oObj.GetXDataForApplication("SelraTix_OP");
                        }
                    }
                );
                string strCode = AutoCAD.EED.FirstGC1000(rbCode);
                // An object without its own profile XData falls back to the currently active
                // profile.
                string strProf = AutoCAD.EED.FirstGC1000(rbProf) ?? ObjectProfiles.ActiveProfileID;
                // A missing code becomes an empty string, so the returned ScCode never carries a
                // null code.
                lReturn = new ScCode(strProf, strCode == null ? "" : strCode);
            }
            return lReturn;
        }
		
		/// <summary>
		/// Returns +1 or -1 as the offset side for the curve. Overlay types 2 and 3 take the
		/// opposite side from the other types for the same winding, and the result is never 0.
		/// </summary>
		public static int GetOffsetDir(Autodesk.AutoCAD.DatabaseServices.Curve oCurve)
        {
            int nReturn = 0;
            int nOvl = GetOvlType(oCurve);
            bool lOrientPos = AutoCAD.Pline.IsClockwise(oCurve);
            // With a clockwise curve, overlay type 2 or 3 gives -1 and every other type, including
            // -1 for an unset type, gives +1.
            if (nOvl > 1) nReturn = lOrientPos ? -1 : 1;
            else nReturn = lOrientPos ? 1 : -1;
            return nReturn;
        }

        /// <summary>
        /// Maps the "UEBERL" XData text to 1, 2 or 3. Any other text that passes the check gives 0,
        /// and -1 is meant for an unset value; GetOvlText names -1 as the default island.
        /// </summary>
        public static int GetOvlType(Autodesk.AutoCAD.DatabaseServices.Entity oEnt)
        {
            int nReturn = 0;
            string strOvlType = AutoCAD.EED.FirstGC1000(oEnt, "UEBERL");
            // Only a single character reaches the switch; a missing, empty or longer value gives -1.
            if (!(strOvlType == null || strOvlType == "") && strOvlType.Length == 1) switch (strOvlType)
                {
                    case "1":
                        nReturn = 1;
                        break;
                    case "2":
                        nReturn = 2;
                        break;
                    case "3":
                        nReturn = 3;
                        break;
                    // Text such as "0" or "9" falls through to 0, the plain island.
                    default:
                        nReturn = 0;
                        break;
                }
            else nReturn = -1;
            return nReturn;
        }
		
        public static string GetOvlText(int nKey)
        {
            switch (nKey)
            {
                case -1:
                    return "Insel (Standard)";
                case 0:
                    return "Insel";
                case 1:
                    return "Überlagerung";
                case 2:
                    return "Absolute Insel";
                case 3:
                    return "Ausschlussfläche";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Any text that does not parse as a 32-bit integer, including null, empty or out-of-range
        /// input, gives an empty string. A number outside -1..3 gives an empty string as well.
        /// </summary>
        public static string GetOvlText(string sKey)
        {
            int nKey = -2;
            try
            {
                nKey = System.Convert.ToInt32(sKey);
                return GetOvlText(nKey);
            }
            catch { return ""; }
        }

        public static bool HasCode(Autodesk.AutoCAD.DatabaseServices.Entity oEnt) => AutoCAD.EED.Has(oEnt, "SelraTix_NT");
		#endregion

		/// <summary>
        /// Returns a list that contains one ScObj for each ObjectId in the given list. 
        /// </summary>
        /// <remarks>Uses ScObjData.ReadedData</remarks>
        public static List<ScObj> FromObjList(IEnumerable<Autodesk.AutoCAD.DatabaseServices.ObjectId> lstObjects, out ScObjDatas lstScCodes)
        {
            List<ScObj> lstReturn = new List<ScObj>();
            UseList = true;
            using (Autodesk.AutoCAD.Runtime.ProgressMeter progress = new Autodesk.AutoCAD.Runtime.ProgressMeter())
            {
                // Count() enumerates the source once here and again in the loop, so a lazy
                // sequence is evaluated twice.
                progress.SetLimit(lstObjects.Count());
                progress.Start("Ich lese die Daten aus der Datenbank...");
                foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId id in lstObjects)
                {
                    progress.MeterProgress();
                    lstReturn.Add(new ScObj(id));
                }
                progress.Stop();
            }
            // Must run before UseList is reset, because ReadedData holds the values gathered while
            // the list mode was on.
            lstScCodes = new ScObjDatas(ReadedData.Values);
            UseList = false;
            // Both lists are ordered by the combined profile/code key, so results come out grouped
            // by code rather than in selection order.
            lstScCodes.Sort((o1, o2) => o1.ScData.Comb.CompareTo(o2.ScData.Comb));
            lstReturn.Sort((o1, o2) => o1.ScData.Comb.CompareTo(o2.ScData.Comb));
            return lstReturn;
        }
		
        #region fields
        /// <summary>
        /// Only these overlay ids are accepted into _OvlType. Any other value leaves it at -1.
        /// </summary>
        private static string[] _OvlAllowed = new string[] { "0", "1", "2", "3" };
        private string _ObjectName = "";
        private string _Number = "";
        private string _SpecialName = null;
        /// <summary>
        /// -1 means no overlay value was stored on an area object, or the object is not an area.
        /// </summary>
        private int _OvlType = -1;
        private bool _IsExclusion = false;
		private Autodesk.AutoCAD.DatabaseServices.ObjectId _ObjectId = Autodesk.AutoCAD.DatabaseServices.ObjectId.Null;
        #endregion

        /// <summary>
        /// Gets the name of the entity. If special name has been set, this name will be returned. 
        /// If not the default name will be returned.
        /// </summary>
        /// <value>
        /// The name of the entity.
        /// </value>
        public string DisplayName => _SpecialName != null && _SpecialName != "" ? _SpecialName : Name;
        /// <summary>
        /// Gets the handle of this entity as hexadecimal string.
        /// </summary>
        /// <value>
        /// The handle.
        /// </value>
        public string Handle => _ObjectId.Handle.Value.ToString("X");
        /// <summary>
        /// Gets a value indicating whether this entity is a block.
        /// </summary>
        /// <value>
        /// true if this instance is block; otherwise, false.
        /// </value>
        public bool IsBlock => ObjectName == "AcDbBlockReference";
        /// <summary>
        /// Gets a value indicating whether this polyline is an exclusion area.
        /// </summary>
        /// <value>
        /// true if this polygon is an exclusion area; otherwise, false.
        /// </value>
        public bool IsExclusion => _IsExclusion;
        /// <summary>
        /// Gets a value indicating whether this entity is a hatch.
        /// </summary>
        /// <value>
        /// true if this instance is a hatch; otherwise, false.
        /// </value>
        public bool IsHatch => ObjectName == "AcDbHatch";
        /// <summary>
        /// Gets a value indicating whether this instance is suitable for presentation.
        /// </summary>
        /// <value>
        /// true if this instance is symbole for presentation; otherwise, false.
        /// </value>
        public bool IsForPresentation => IsBlock && Topology == GeometryType.Area && HasSymbol;
        /// <summary>
        /// Gets a value indicating whether this instance is a point.
        /// </summary>
        /// <value>
        /// true if this instance is a point; otherwise, false.
        /// </value>
        public bool IsPoint => ObjectName == "AcDbPoint";
        /// <summary>
        /// Gets a value indicating whether this entity is a polyline.
        /// </summary>
        /// <value>
        /// true if this instance is a polyline; otherwise, false.
        /// </value>
        public bool IsPolyline => ObjectName == "AcDbPolyline" || ObjectName == "AcDb2dPolyline";
        /// <summary>
        /// Gets a value indicating whether this instance is a symbole (point or block), for presentation or not.
        /// </summary>
        /// <value>
        /// true if this instance is symbole; otherwise, false.
        /// </value>
        public bool IsSymbol => IsBlock || IsPoint;
        /// <summary>
        /// Gets a value indicating whether this entity is suitable for use an identifier (symbol or ppo).
        /// </summary>
        /// <value>
        /// true if this instance is usable as identifier; otherwise, false.
        /// </value>
        public bool IsValidSymbolOrPPO => (_Topology == GeometryType.Point && IsSymbol) || IsForPresentation;
        /// <summary>
        /// Gets a value indicating whether this instance is valid as an identifier for features.
        /// </summary>
        /// <value>
        /// true if this instance is valid symbole; otherwise, false.
        /// </value>
        public bool IsValidSymbol => _Topology == GeometryType.Point && IsSymbol;
        /// <summary>
        /// Gets this identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Number => _Number == null ? "" : _Number;
        /// <summary>
        /// Gets the object id.
        /// </summary>
        /// <value>
        /// The object id.
        /// </value>
        public Autodesk.AutoCAD.DatabaseServices.ObjectId ObjectId => _ObjectId;
        /// <summary>
        /// Gets the name of the object.
        /// </summary>
        /// <value>
        /// The name the object.
        /// </value>
        public string ObjectName => _ObjectName;
        /// <summary>
        /// Gets a value indicating whether this instance is used for subtraction from islands.
        /// </summary>
        /// <value>
        /// true if this instance is subtracted from islands; otherwise, false.
        /// </value>
        public bool OvlSubtractFromIsland => _Topology == GeometryType.Area && (OvlType == -1 || OvlType == 0 || OvlType == 2);
        /// <summary>
        /// Gets a value indicating whether this instance is subtracted from overlay profile.
        /// </summary>
        /// <value>
        /// true if this instance is subtracted from overlay profile; otherwise, false.
        /// </value>
        public bool OvlSubtractFromOverlay => _Topology == GeometryType.Area && OvlType >= 1;
        /// <summary>
        /// Gets the type of the overlay.
        /// </summary>
        /// <value>
        /// The type of the overlay.
        /// </value>
        public int OvlType => _OvlType;
        /// <summary>
        /// Gets the special name.
        /// </summary>
        /// <value>
        /// The special name.
        /// </value>
        public string SpecialName => _SpecialName;

        public ScObj(string strCode) : this(null, strCode) { }
        public ScObj(string strProf, string strCode) : base(strProf, strCode) { }
        public ScObj(ScCode oScCode) : base(oScCode) { }
        /// <summary>
        /// Reads the code, profile, number and overlay XData of a database object. Overlay flags
        /// are set only when the topology is Area; for other objects they keep their defaults.
        /// </summary>
        public ScObj(Autodesk.AutoCAD.DatabaseServices.ObjectId nObj)
        {
            Autodesk.AutoCAD.DatabaseServices.ResultBuffer rbCode = null, rbProf = null, rbOvId = null, rbNumb = null;
            _ObjectId = nObj;
            if (!nObj.IsNull && nObj.IsValid)
            {
                AutoCAD.TransactionHelper.RunIn(nObj.Database, _tr =>
                    {
                        using (Autodesk.AutoCAD.DatabaseServices.DBObject oObj = _tr.GetObject(nObj, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead))
                        {
                            rbCode = oObj.GetXDataForApplication("SelraTix_NT");
                            rbProf = oObj.GetXDataForApplication("SelraTix_OP");
                            rbNumb = oObj.GetXDataForApplication("SC_NUMMER");
                            rbOvId = oObj.GetXDataForApplication("UEBERL");
                            // The runtime class name (for example "AcDbPolyline") feeds the
                            // IsBlock, IsHatch, IsPoint and IsPolyline checks.
                            _ObjectName = oObj.GetRXClass().Name;
                            _SpecialName = AutoCAD.LData.SpecialTypeGet(_tr, oObj);
                        }
                    }
                );
                // CheckData must run before ReadFromDatabase, and _Topology is only known after
                // both. The overlay branch below depends on it.
                CheckData(AutoCAD.EED.FirstGC1000(rbProf), AutoCAD.EED.FirstGC1000(rbCode));
                ReadFromDatabase();
                string strOvlId = AutoCAD.EED.FirstGC1000(rbOvId);
                if (_Topology == GeometryType.Area)
                {
                    if (strOvlId != null && _OvlAllowed.Contains(strOvlId)) _OvlType = Common.Convert.ToInt(strOvlId);
                    // Ids "1" and "3" mark an overlay object; "2" and "3" mark an exclusion. So
                    // "3" is both, and "0" is neither.
                    _IsOverlayObject = strOvlId != null && (strOvlId == "1" || strOvlId == "3");
                    _IsExclusion = strOvlId != null && (strOvlId == "2" || strOvlId == "3");
                }
                _Number = AutoCAD.EED.FirstGC1000(rbNumb);
                // A missing number is stored as an empty string so that Number never returns null.
                if (_Number == null) _Number = "";
            }
        }
    }
}
