/*
 * A list of curve snapshots with a lookup by ObjectId that returns the first match, or a new
 * PlineGeometryData.Null when the list is empty or nothing matches.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace braraVia.AutoCAD
{
  public class PlineGeometryDataCollection : List<PlineGeometryData>
  { 
    
    public PlineGeometryData this[ObjectId nObj]
    {
      get
      {
        if (this.Count > 0 && this.Any(oItem => oItem.ObjectId == nObj))
          return this.Cast<PlineGeometryData>().Where(oItem => oItem.ObjectId == nObj).FirstOrDefault();
        else return PlineGeometryData.Null;
      }
    }
  }
}
