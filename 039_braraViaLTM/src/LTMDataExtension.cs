/*
 * Removes each soft-pointer entry whose id is null from a group-code value list, together with the
 * values after it, up to the next soft-pointer entry or the end of the list.
 */
using System;
using System.Linq;
using braraVia.AutoCAD;
using Teigha.DatabaseServices;

namespace braraVia.LTM {
  /// <summary>
  /// Extension-class for object LayerthemeData (Initially Xrecord).
  /// </summary>
  public static class LTMDataExtension {
    public static void RemoveMissingLayers(this GCValues values) {
      DxfCodeValue oIds = DxfCode.SoftPointerId.CreateValue(ObjectId.Null);
      while (values.Contains(oIds)) {
        var n0 = values.IndexOf(oIds);
        var n1 = values.IndexOf(DxfCode.SoftPointerId, n0 + 1);
        // Example: for entries [330 null, 62, 330 id], n0 is 0 and n1 is 2, so the first two
        // entries go and the next soft pointer stays.
        if (n1 >= 0) values.RemoveItems(n0, n1 - n0);
        else values.RemoveItems(n0, values.Count - n0);
      }
    }
  }

}
