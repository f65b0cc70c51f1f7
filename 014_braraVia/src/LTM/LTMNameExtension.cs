using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;

namespace braraVia.LTM
{
    /// <summary>
    /// Name of a dictionary or Xrecord under its owning dictionary, as extension methods
    /// (oTheme.GetName(), oXr.GetName()) over ExtDic.GetName; null when the owner is no dictionary.
    /// </summary>
    public static class LTMNameExtension
    {
        public static string GetName(this DBDictionary oDic) { return ExtDic.GetName(oDic); }

        public static string GetName(this Xrecord oRec) { return ExtDic.GetName(oRec); }
    }
}
