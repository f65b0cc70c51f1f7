/*
 * Builds AutoCAD selection-filter arrays of TypedValue pairs that pick entities carrying extended
 * data registered under "SelraTix_NT". Each property narrows that base test further, by layout
 * name, by entity type or by polyline flag bits. Every getter creates a new array on each access,
 * so a caller that edits the returned array does not affect later callers. No state is shared
 * between the properties.
 */
using System;

using braraVia.AutoCAD;
using braraVia.SelraTix;

using Ap = Autodesk.AutoCAD.ApplicationServices.Application;
using Atds = Autodesk.AutoCAD.DatabaseServices;


namespace braraVia.SelraTix
{
  /// <summary>
  /// Class for filtering SelraTix objects
  /// </summary>
  public static class Filter
  {

    #region Filter für AutoCAD Fence: Classes:
    /// <summary>
    /// Selection filter for every object that carries extended data registered under "SelraTix_NT".
    /// The XDataStart entry must come before the application name, otherwise the name is not read
    /// as an xdata filter.
    /// </summary>
    public static Atds.TypedValue[] AllScObj
    {
      get
      {
        // The XDataStart marker takes no value; the entry after it supplies the application name
        // to look for.
        Atds.TypedValue[] vResultBuffer = new Atds.TypedValue[]{new Atds.TypedValue((int)Atds.DxfCode.XDataStart) ,
                                                   new Atds.TypedValue((int)Atds.DxfCode.ExtendedDataRegAppName, "SelraTix_NT")};
        return vResultBuffer;
      }
    }

    /// <summary>
    /// Same xdata test as AllScObj, restricted to entities whose layout name is "Model". Top-level
    /// entries are combined with an implicit AND, so an entity must pass both the layout test and
    /// the xdata test.
    /// </summary>
    public static Atds.TypedValue[] AllScObjOfModelSpace
    {
      get
      {

        // The layout test comes first and the XDataStart/application pair last, keeping the xdata
        // pair adjacent as the filter requires.
        Atds.TypedValue[] vResultBuffer = new Atds.TypedValue[]{new Atds.TypedValue((int)Atds.DxfCode.LayoutName, "Model"),
                                         new Atds.TypedValue((int)Atds.DxfCode.XDataStart),
                                         new Atds.TypedValue((int)Atds.DxfCode.ExtendedDataRegAppName, "SelraTix_NT")};
        return vResultBuffer;
      }
    }

    /// <summary>
    /// Matches only block references (DXF entity type INSERT) that carry the "SelraTix_NT" xdata.
    /// </summary>
    public static Atds.TypedValue[] AllScBlocks
    {
      get
      {
        Atds.TypedValue[] vIlang = new Atds.TypedValue[] {  new Atds.TypedValue((int)Atds.DxfCode.Start, "INSERT"),
                                              new Atds.TypedValue((int)Atds.DxfCode.XDataStart),
                                              new Atds.TypedValue((int)Atds.DxfCode.ExtendedDataRegAppName, "SelraTix_NT")};
        return vIlang;
      }
    }

    /// <summary>
    /// Matches block references or point entities that carry the "SelraTix_NT" xdata.
    /// </summary>
    public static Atds.TypedValue[] AllScPoints
    {
      get
      {
        // The OR group is needed because top-level entries are ANDed. Two Start entries without it
        // would match nothing, since an entity has only one type.
        Atds.TypedValue[] vIlang = new Atds.TypedValue[]{new Atds.TypedValue((int)Atds.DxfCode.Operator, "<OR"),
                                          new Atds.TypedValue((int)Atds.DxfCode.Start, "INSERT"),
                                          new Atds.TypedValue((int)Atds.DxfCode.Start, "POINT"),
                                          new Atds.TypedValue((int)Atds.DxfCode.Operator, "OR>"),
                                          new Atds.TypedValue((int)Atds.DxfCode.XDataStart),
                                          new Atds.TypedValue((int)Atds.DxfCode.ExtendedDataRegAppName, "SelraTix_NT")};
        return vIlang;
      }
    }

    /// <summary>
    /// Selects closed outlines in model space with "SelraTix_NT" xdata. The OR group accepts any
    /// LWPOLYLINE, or a POLYLINE whose flag word (DXF 70) has none of the bits 8, 16, 32 or 64 set.
    /// Those bits mark 3D polylines, polygon meshes and polyface meshes, so only 2D polylines are
    /// left.
    /// </summary>
    public static Atds.TypedValue[] AllScPolygonsOfModelspace
    {
      get
      {
        // After the OR group, the "&=" test with Int16 1 requires bit 1 of the flag word, the
        // closed flag, to be set for LWPOLYLINE and POLYLINE alike. Example: a POLYLINE with flags
        // 9 (1 + 8) passes the closed test but fails the NOT test for bit 8, so it is dropped. An
        // LWPOLYLINE with flags 0 is open and fails the final test. An LWPOLYLINE with flags 1 is
        // selected.
        Atds.TypedValue[] vResultBuffer = new Atds.TypedValue[]{new Atds.TypedValue((int)Atds.DxfCode.LayoutName, "Model"), 
                                         new Atds.TypedValue((int)Atds.DxfCode.Operator, "<OR"), 
                                         new Atds.TypedValue((int)Atds.DxfCode.Start, "LWPOLYLINE"),

                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "<AND"), 
                              new Atds.TypedValue((int)Atds.DxfCode.Start, "POLYLINE"),
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "<NOT"), 
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "&="), 
                              new Atds.TypedValue((int)Atds.DxfCode.Int16, 8), 
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "NOT>"),

                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "<NOT"), 
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "&="), 
                              new Atds.TypedValue((int)Atds.DxfCode.Int16, 16), 
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "NOT>"),

                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "<NOT"), 
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "&="), 
                              new Atds.TypedValue((int)Atds.DxfCode.Int16, 32), 
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "NOT>"),

                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "<NOT"), 
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "&="), 
                              new Atds.TypedValue((int)Atds.DxfCode.Int16, 64), 
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "NOT>"),
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "AND>"),

                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "OR>"), 
                              new Atds.TypedValue((int)Atds.DxfCode.Operator, "&="), 
                              new Atds.TypedValue((int)Atds.DxfCode.Int16, 1), 

                              new Atds.TypedValue((int)Atds.DxfCode.XDataStart),
                              new Atds.TypedValue((int)Atds.DxfCode.ExtendedDataRegAppName, "SelraTix_NT")};
        // The array holds the layout test, the nested OR/AND/NOT group, the closed-flag test and
        // the xdata pair. Every "<" operator must keep its matching ">" entry, or the filter is
        // malformed.
        return vResultBuffer;
      }
    }
    #endregion
  }
}
