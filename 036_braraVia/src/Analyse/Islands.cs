/*
 * Static helpers around IslandData: a cached on/off flag for reading islands, kept in a product
 * setting, factory methods, the classification of one polygon against a source area, and the
 * pruning of islands nested inside larger ones. IslandData calls IsIslandOf for every selected
 * polygon and RemoveNested on the resulting island list.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using braraVia.Common;
using braraVia.SelraTix;

using braraVia.AutoCAD;

namespace braraVia.Analyse
{
  public static class Islands
  {
    /// <summary>
    /// Loaded once from the stored setting when the class is first used; the setter refreshes it.
    /// </summary>
    static private int _ReadIslands = Islands.ReadIslandsGet();

    static public bool ReadIslands
    {
      get { return _ReadIslands == 1; }
      set { Islands.ReadIslandsSet(value); }
    }

    static public int ReadIslandsGet()
    {
      int i = (int) 0;
      object oGet = ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticAnalyseIslands");
      // A stored value that is not exactly an int, or no value at all, counts as 0.
      if (oGet != null) if (oGet.GetType() == typeof (int)) i = System.Convert.ToInt32(oGet);
      return i;
    }

    static public int ReadIslandsSet(bool doRead)
    {
      int i = (int) (doRead ? 1 : 0);
      ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticAnalyseIslands", i);
      _ReadIslands = i;
      return i;
    }

    static public IslandData Get(Curve oCurve)
    {
      return new IslandData(oCurve);
    }

    static public IslandData Get(Curve oCurve, IslandSettings oSettings)
    {
      return new IslandData(oCurve, oSettings);
    }

    static public double GetArea(Curve oCurve)
    {
      return (new IslandData(oCurve)).Area;
    }

    /// <summary>
    /// Returns -2 for a null curve and 0 when the candidate is not smaller than the source area. It
    /// returns -1 when the candidate has no usable object data, and otherwise 1 for not an island,
    /// 2 for an island, and 3 or 4 for an island that is also excluded.
    /// </summary>
    static public int IsIslandOf(string strThisProf,
      string strThisCode,
      double reaThisArea,
      int intThisIslandType,
      Curve oCurve)
    {
      if (oCurve == null) return -2; // Fehler

      // Areas are compared at four decimals, so 100.00004 against 100.00001 counts as equal and
      // returns 0.
      if (Math.Round(reaThisArea, 4) > Math.Round(oCurve.Area, 4))
      {
        int i = -1;
        DataRecord oThisRec;
        string strIntoProf = ScObj.GetScProf(oCurve);
        string strIntoCode = ScObj.GetScCode(oCurve);
        // An empty profile does not fall back here and then fails the check below.
        if (strIntoProf == null) strIntoProf = ObjectProfiles.ActiveProfileID;

        if (strIntoProf != null && strIntoProf != "" && strIntoCode != null && strIntoCode != "" &&
            (oThisRec = ObjectManager.FieldsGet(strIntoProf, strIntoCode, new string[] { "INSEL_KENN", "FLAECHE" })) != null && oThisRec.Count == 2 &&
            oThisRec.ContainsKey("FLAECHE") && oThisRec["FLAECHE"] != null && oThisRec["FLAECHE"].ToString() == "1")
        {
          int inttype = ScObj.GetOvlType(oCurve);

          // With source island type 1, the candidate's overlay type decides; a type outside 0 to 3
          // leaves -1.
          if (intThisIslandType == 1)
          {
            switch (inttype)
            {
              case 0: i = 2; break; // alpha ist die Insel!
              case 1: i = 1; break;
              case 2: i = 3; break;
              case 3:
                {
                  // Also Code des Quellpolygons !!! ist. Ist das Zielobjekt völlig
                  // identisch mit dem Quellobjekt, wird es während des Intersects
                  // einfach gelöscht.
                  if ((strThisProf == strIntoProf) && (strThisCode == strIntoCode)) i = 3;
                  else i = 1;
                  break;
                }
            }
          }
          else
          {
            // Same profile and code gives 4 unless the source type is 0 and the candidate type is
            // 1; different object data maps candidate type 2 to 3 and anything else to 1.
            if ((strThisProf == strIntoProf) && (strThisCode == strIntoCode))
            { //Zielobjekt ist Quellobjekt
              if ((intThisIslandType == 0) && (inttype == 1)) i = 1;
              else i = 4;
            }
            else
            { //Zielobjekt ist größer
              switch (inttype)
              {
                case 1: 
                  i = 1;
                  break;
                case 2: 
                  i = 3;
                  break;
                default: 
                  i = 1;
                  break;
              }
            }
          }
        }
        return i;
      }
      else
        return 0;
    }

    /// <summary>
    /// Sorts by area, largest first. Each kept curve removes every smaller remaining curve for
    /// which Points.Contains reports containment within its points, and the next largest survivor
    /// is kept next. ObjectId.GetObject opens through the top transaction, so one must be active.
    /// </summary>
    static public ObjectIdCollection RemoveNested(ObjectIdCollection lstIslands)
    {
      if (lstIslands.Count > 1)
      {
        ObjectIdCollection oReliableOnes = new ObjectIdCollection();
        List<Curve> oSortedIslands = new List<Curve>();
        foreach (ObjectId oId in lstIslands)
          oSortedIslands.Add(oId.GetObject(OpenMode.ForRead) as Curve);
        oSortedIslands.Sort((o1, o2) => -o1.Area.CompareTo(o2.Area));

        Curve oBiggestIsland = oSortedIslands[0];
        oReliableOnes.Add(oBiggestIsland.ObjectId);
        oSortedIslands.Remove(oBiggestIsland);
        while (oSortedIslands.Count > 0)
        {
          Point3dCollection oIslandPoints = Pline.GetPoints(oBiggestIsland, 1);
          Curve[] oCurves = oSortedIslands.ToArray();
          foreach (Curve oCurve in oCurves)
            if (Points.Contains(oIslandPoints, Pline.GetPoints(oCurve, 1)))
            {
              oSortedIslands.Remove(oCurve);
              // Dropped curves are disposed at once; a kept curve is disposed when it is replaced
              // and after the loop.
              oCurve.Dispose();
            }
          if (oSortedIslands.Count > 0)
          {
            oBiggestIsland.Dispose();
            oBiggestIsland = null;
            oBiggestIsland = oSortedIslands[0];
            oSortedIslands.Remove(oBiggestIsland);
            oReliableOnes.Add(oBiggestIsland.ObjectId);
          }
        }
        if (oBiggestIsland != null) { oBiggestIsland.Dispose(); oBiggestIsland = null; }
        return oReliableOnes;
      }
      // A collection with zero or one id is returned unchanged, as the same object.
      return lstIslands;
    }


  }
}
