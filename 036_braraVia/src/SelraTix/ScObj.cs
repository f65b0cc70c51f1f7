using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using Atds = Autodesk.AutoCAD.DatabaseServices;
using Ge   = Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

using braraVia.AutoCAD;
using braraVia.SelraTix;

namespace braraVia.SelraTix
{
  /// <summary> 
  /// This class contains functions to deal with SelraTix objects in a general way.
  /// </summary> 
  public class ScObj : ScObjData
  {

    #region private members: 
    /// <summary>
    /// Set only when the ObjectId constructor reads an entity. It stays "" for objects built from a
    /// code alone.
    /// </summary>
    private string _ObjectName = ""; 
    private string _Number = ""; 
    /// <summary>
    /// Null means the object was not read from the drawing. DisplayName then falls back to Name.
    /// </summary>
    private string _SpecialName = null; 
    /// <summary>
    /// -1 means no valid overlay value was read. It stays -1 for non-area objects and for values
    /// outside _OvlAllowed.
    /// </summary>
    private int _OvlType = -1; 

    private bool _IsExclusion = false; 

    private ObjectId _ObjectId = ObjectId.Null; 

    /// <summary>
    /// Only these xdata values are turned into _OvlType. Anything else leaves _OvlType at -1.
    /// </summary>
    private static string[] _OvlAllowed = new string[] { "0", "1", "2", "3" };
    #endregion
    #region public properties: 
    /// <summary> 
    /// Returns the name which should be used for showing in interface - that contains useful information. 
    /// </summary> 
    public string DisplayName 
    { 
    #region Getter: 
      get
      {
        if (_SpecialName != null && _SpecialName != "")
        {
          return _SpecialName;
        }
        else
        {
          return this.Name;
        }
      }
    #endregion
    } 
    /// <summary> 
    /// Returns the handle string of the object 
    /// </summary> 
    public string Handle 
    { 
    #region Getter: 
      get
      {
        // Hexadecimal form of the handle. For an object built without an ObjectId this is the
        // handle of ObjectId.Null.
        return _ObjectId.Handle.Value.ToString("X");
      }
    #endregion
    } 
    /// <summary> 
    /// Returns a value indicating whether the object is of the type AcDbBlockReference 
    /// </summary> 
    public bool IsBlock 
    { 
    #region Getter: 
      get
      {
        return ObjectName == "AcDbBlockReference";
      }
    #endregion
    } 
    /// <summary>
    /// If the object is a SelraTix-Object, then returns True, when the SelraTix-feature Exclusion is set True.
    /// When the object is a SelraTix-Object, but the SelraTix-feature is not set, then returns False.
    /// Always returns False, for non SelraTix objects.
    /// </summary> 
    public bool IsExclusion 
    { 
    #region Getter: 
      get
      {
        return _IsExclusion;
      }
    #endregion
    } 
    public bool IsHatch 
    { 
    #region Getter: 
      get
      {
        return ObjectName == "AcDbHatch";
      }
    #endregion
    } 
    /// <summary>
    /// Returns a value indicating whether the SelraTix-object is a ForPresentationOnly - e.g.:
    /// Entity is an Insert, GeometryType = Area, and an symbol is defined in the ScCode.
    /// </summary>
    public bool IsForPresentation
    {
      #region Getter:
      get
      {
        // A block that represents an area and has a symbol counts as presentation-only.
        return this.IsBlock && this.Topology == GeometryType.Area && this.HasSymbol;
      }
      #endregion
    }
    /// <summary> 
    /// Returns a value indicating whether the object is of the type AcDbPoint 
    /// </summary> 
    public bool IsPoint 
    { 
    #region Getter: 
      get
      {
        return ObjectName == "AcDbPoint";
      }
    #endregion
    } 
    public bool IsPolyline 
    { 
    #region Getter: 
      get
      {
        return ObjectName == "AcDbPolyline" || ObjectName == "AcDb2dPolyline";
      }
    #endregion
    } 
    /// <summary> 
    /// Returns a value indicating whether the object is a symbol - an insert block or a point 
    /// </summary> 
    public bool IsSymbol 
    { 
    #region Getter: 
      get
      {
        return this.IsBlock || this.IsPoint;
      }
    #endregion
    }
    /// <summary>
    /// Returns a value indicating whether the SelraTix-Object is a symbol or a pPO (see IsForPresentation)
    /// </summary>
    public bool IsValidSymbolOrPPO
    {
      #region Getter:
      get
      {
        // && binds tighter than ||, so this reads (point topology and symbol) or
        // presentation-only.
        return this._Topology == GeometryType.Point && this.IsSymbol || this.IsForPresentation;
      }
      #endregion 
    }
    /// <summary>
    /// Returns a value indicating whether the SelraTix-Object is a symbol (IsValidSymbolOrPPO is True and IsForPresentation is False)
    /// </summary>
    public bool IsValidSymbol
    {
      #region Getter:
      get
      {
        return this._Topology == GeometryType.Point && this.IsSymbol;
      }
      #endregion 
    }

    /// <summary>
    /// Returns the Number of an object. The return value can be blank, but not Nothing!
    /// </summary>
    public string Number
    {
      #region Getter:
      get
      {
        return this._Number == null ? "" : this._Number;
      }
      #endregion 
    }
    /// <summary> 
    /// The AutoCAD-object's ObjectId.
    /// </summary>
    public ObjectId ObjectId 
    { 
    #region Getter: 
      get
      {
        return _ObjectId;
      }
    #endregion
    } 
    public string ObjectName 
    { 
    #region Getter: 
      get
      {
        return _ObjectName;
      }
    #endregion
    }
    /// <summary> 
    /// Returns a value indicating that the object is an overlay, which have to be cut away
    /// When True, then OvlType = -1, 0 or 2.
    /// </summary>
    public bool OvlSubtractFromIsland 
    { 
    #region Getter: 
      get
      {
        // Covers -1 (not set or invalid), 0 and 2, so an unset overlay is handled like an island.
        return this._Topology == GeometryType.Area && (this._OvlType == -1 || this._OvlType == 0 || this._OvlType == 2);
      }
    #endregion
    } 
    /// <summary>
    /// Returns a value indicating that the object is an overlay, which have not to be cut away
    /// When True, then OvlType = 1, 2 or 3.
    /// </summary>
    public bool OvlSubtractFromOverlay 
    { 
    #region Getter: 
      get
      {
        // Covers 1, 2 and 3. Value 2 is true here and in OvlSubtractFromIsland as well.
        return this._Topology == GeometryType.Area && this._OvlType >= 1;
      }
    #endregion
    }

    /// <summary>
    /// The value of the feature "Overlay", which is set for objects with GeometryType = Area (Polyline, Polygon, Hatch - not MText!).
    /// The value is -1, when the object is not of GeometryType = Area.
    /// </summary> 
    public int OvlType 
    { 
    #region Getter: 
      get
      {
        return _OvlType;
      }
    #endregion
    } 
    /// <summary>
    /// Returns the original, unformatted Name of an object (like Name, but without formatting here) 
    /// </summary>
    public string SpecialName
    {
      #region Getter:
      get
      {
        return this._SpecialName;
      }
      #endregion 
    }
    #endregion
    #region constructors: 
    /// <summary>
    /// Creates an SelraTix-object by using the passed code and the active profile. No AcadV18-object is used.
    /// </summary>
    /// <param name="strCode">
    /// The code, from wich the object should be created
    /// </param>
    public ScObj(String strCode)
      : this(null, strCode)
    {
    }

    /// <summary>
    /// Creates an SelraTix-object by using the passed profile and code. No AcadV18-object is used.
    /// </summary>
    public ScObj(string strProf, string strCode)
      : base(strProf, strCode)
    {
    }

    /// <summary>
    /// Creates an SelraTix-object by using the passed ScCode. No AcadV18-object is used.
    /// </summary>
    public ScObj(ScCode oScCode)
      : base(oScCode)
    {
    }

    /// <summary>
    /// Creates an SelraTix-object by reading the data of the passed AcadV18-object.
    /// </summary>
    public ScObj(ObjectId nObj)
    {
      // These buffers are filled inside the transaction and read after it has closed.
      ResultBuffer rbCode = null;
      ResultBuffer rbProf = null;
      ResultBuffer rbOvId = null;
      ResultBuffer rbNumb = null;

      _ObjectId = nObj;
      // A null or invalid id leaves every field at its default, and no base data check takes
      // place.
      if (!(nObj.IsNull) && nObj.IsValid)
      {
        TransactionHelper.RunIn(nObj.Database, delegate(Atds.Transaction _tr)
        {
          using (Atds.DBObject ent = _tr.GetObject(nObj, Atds.OpenMode.ForRead))
          {
            rbCode = ent.GetXDataForApplication("SelraTix_NT");
            rbProf = ent.GetXDataForApplication("SelraTix_OP");
            rbNumb = ent.GetXDataForApplication("SC_NUMMER");
            rbOvId = ent.GetXDataForApplication("UEBERL");
            _ObjectName = ent.GetRXClass().Name;
            _SpecialName = LData.SpecialTypeGet(_tr, ent);
          }
        });
        // The profile must be passed before the code. CheckData has to run before
        // ReadFromDatabase.
        base.CheckData(EED.FirstGC1000(rbProf), EED.FirstGC1000(rbCode));
        ReadFromDatabase();

        string strOvl = EED.FirstGC1000(rbOvId);
        // _Topology is only known after CheckData and ReadFromDatabase, so the overlay must be
        // read after them.
        if (_Topology == GeometryType.Area)
        {
          if (strOvl != null && _OvlAllowed.Contains(strOvl))
            _OvlType = braraVia.Common.Convert.ToInt(strOvl);
          // "1" and "3" mark an overlay, and "2" and "3" mark an exclusion. "3" sets both flags,
          // while "0" sets neither.
          _IsOverlayObject = strOvl != null && (strOvl == "1" || strOvl == "3");
          _IsExclusion = strOvl != null && (strOvl == "2" || strOvl == "3");
        }

        // _Number is never left null, so "" means the object has no number xdata.
        _Number = EED.FirstGC1000(rbNumb);
        if (_Number == null)
          _Number = "";
      }
    }
    #endregion

    #region public static readonly functions: 
    #region for using of ScObj:
    public static string GetScProf(Entity oEnt)
    {
      return EED.FirstGC1000(oEnt, "SelraTix_OP");
    }
    /// <summary>
    /// Returns the Code-string of the an AcadV18-object (passed as parameter), using a special subfunction
    /// </summary> 
    public static string GetScCode(Entity oEnt)
    {
      // Returns the Code-string of the an AcadV18-object (passed as parameter), using a special subfunction
      return EED.FirstGC1000(oEnt, "SelraTix_NT");
    } 

    /// <summary>
    /// Returns the ProfileID and Code of the an AcadV18-object (passed as parameter)
    /// </summary>
    public static ScCode GetScCode(ObjectId nObject)
    {
      string strCode;
      string strProf;

      // Returns null for a null or invalid id, unlike the ScObj constructor, which still builds an
      // object.
      if (!(nObject.IsNull) && nObject.IsValid)
      {
        ResultBuffer rbCode = null;
        ResultBuffer rbProf = null;

        TransactionHelper.RunIn(nObject.Database, delegate(Atds.Transaction _tr)
        {
          using (Atds.DBObject ent = _tr.GetObject(nObject, Atds.OpenMode.ForRead))
          {
            rbCode = ent.GetXDataForApplication("SelraTix_NT");
            rbProf = ent.GetXDataForApplication("SelraTix_OP");
          }
        });
        strCode = EED.FirstGC1000(rbCode);
        strProf = EED.FirstGC1000(rbProf);
        // A missing profile falls back to the active profile, and a missing code becomes "".
        if (strProf == null)
          strProf = ObjectProfiles.ActiveProfileID;
        return new ScCode(strProf, strCode == null ? "" : strCode);
      }
      return null;
    }
    #endregion
    #region for using of ScObj.AcadV18-objects:

    /// <summary>
    /// Returns the offset - direction depending on ovlType and orientation of the curve. 
    /// At overlays direction must be invert.
    /// </summary>
    public static int GetOffsetDir(Curve oCurve)
    {
      #region construct: 

      // Right offset is negative. Value 1 is handled like an island here, and only 2 and 3 flip
      // the direction. For example, a clockwise outline with value 3 gives -1, and a clockwise
      // island gives 1.
      int offsetDir = 0;
      int OvlType = GetOvlType(oCurve);
      bool isClockwise = Pline.IsClockwise(oCurve);

      // Negative Value produces an offset to the right of the Curve
      if (OvlType > 1)
        offsetDir = (isClockwise ? -1 : 1);
      else
        offsetDir = (isClockwise ? 1 : -1);

      return offsetDir;

      #endregion
    } 

    /// <summary>
    /// Returns the value of the feature "Overlay"
    /// </summary>
    public static int GetOvlType(Entity oEnt)
    {
      int intRt = 0;
      string strVal = EED.FirstGC1000(oEnt, "UEBERL");
      
      // Missing, empty or multi-character values give -1. A single character other than 1-3 gives
      // 0, so "0" and "x" both return 0.
      if (!ReferenceEquals(null, strVal) && strVal != "" && strVal.Length == 1)
      {
        switch (strVal)
        {
          case "1":
            intRt = 1;
            break;
          case "2":
            intRt = 2 ;
            break;
          case "3":
            intRt = 3;
            break;
          default:
            intRt = 0;
            break;
        }
      }
      else
        intRt = -1;

      return intRt;

    } 

    /// <summary>
    /// Returns a string fom a value of the feature "Overlay"
    /// </summary>
    public static string GetOvlText(int nKey)
    {
      // Keys from -1 to 3 have a label. Any other key gives "".
      switch (nKey)
      {
        case -1:
          return "Insel (Standard)" ;
        case 0:
          return "Insel" ;
        case 1:
          return "Überlagerung" ;
        case 2:
          return "Absolute Insel" ;
        case 3:
          return "Ausschlussfläche" ;
        default:
          return "" ;
      }
    } 
    /// <summary>
    /// Returns a string fom a value of the feature "Overlay"
    /// </summary>
    public static string GetOvlText(string sKey)
    {
      // Input that is not a number or is out of int range throws inside ToInt32 and gives "". Null
      // converts to 0, so it returns "Insel".
      int nKey = -2;
      try
      {
        nKey = System.Convert.ToInt32(sKey);
        return GetOvlText(nKey);
      }
      catch
      {
        return "";
      }
    }
    
    #endregion

    #region for using of predefined code in ExtendedEntityData:
    public static bool HasCode(Entity oEnt)
    {
      return EED.Has(oEnt, "SelraTix_NT");
    }
    #endregion
    
    /// <summary>
    /// Returns a list of ScObj with the codes of the passed objects.
    /// AcadV18-objects from passed list, which are not SelraTix-Objects, are not returned.
    /// N.B.: Every AcadV18-object creates a transaction, while reading the data from the drawing. The AutoCAD-reference passes before this function is called, are useless.
    /// </summary>
    public static List<ScObj> FromObjList(IEnumerable<Atds.ObjectId> lstObjects, out ScObjDatas lstScCodes)
    {
      List<ScObj> rt = new List<ScObj>();
      // While UseList is true, each ScObj is recorded in ScObjData.ReadedData. It is reset below,
      // but only if no exception occurs before that point.
      ScObjData.UseList = true;

      // Beim ResourceManager muß das destroying unterdrückt werden
      bool checkAvoidDestroy = DBServer.AvoidDestroy;
      // The earlier value is saved and restored afterwards, so an outer caller's setting survives.
      // DestroyInstance runs once after the loop instead of once per object.
      DBServer.AvoidDestroy = true;
      using (ProgressMeter oMeter = new ProgressMeter())
      {
        oMeter.SetLimit(Enumerable.Count(lstObjects));
        oMeter.Start("Ich lese die Daten aus der Datenbank...");
        
        foreach (Atds.ObjectId oId in lstObjects)
        {
          oMeter.MeterProgress();
          // Every id is added, including ids that are not SelraTix objects.
          rt.Add(new ScObj(oId));
        }
        oMeter.Stop();
      }

      // Destroying ist wieder erlaubt
      DBServer.AvoidDestroy = checkAvoidDestroy;
      DBServer.DestroyInstance();

      // Clone the ScData first, because they will be saved in the file: 
      lstScCodes = new ScObjDatas(ScObjData.ReadedData.Values);
      
      // reset UseList to default: 
      ScObjData.UseList = false; 
      
      // Both lists are sorted by the same Comb key, so entries that share a code appear in the
      // same order in each list.
      lstScCodes.Sort(delegate(ScObjData o1, ScObjData o2)
      {
        return o1.ScData.Comb.CompareTo(o2.ScData.Comb);
      });
      rt.Sort(delegate(ScObj o1, ScObj o2)
      {
        return o1.ScData.Comb.CompareTo(o2.ScData.Comb);
      });
      return rt;
    } 
    #endregion 
  }
}
