using System;
using System.Linq;

using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
  public static class LData
  {
    /// <summary>
    /// Maskiert Anfuehrungszeichen und Backslashes fuer einen LISP String
    /// </summary>
    private static string LispEscape(string strValue) {
      if (strValue == null)
        return strValue;
      return strValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }
    /// <summary>
    /// Liest den Wert der angegebenen Extension Dictionary Komponenten als string aus
    /// null wird im Fehlerfall oder wenn es die Extension nicht gibt zurueckgegeben
    /// </summary>
    public static string GetString(string strHandle, string strKey) {
      string retVal = null;
      object oRes = Lisp.VLispExecute(
        "(vlax-ldata-get (vlax-ename->vla-object (handent \""
        + LispEscape(strHandle) + "\")) \"" + LispEscape(strKey) + "\")");
      if (oRes != null)
        retVal = oRes.ToString();
      return retVal;
    }
    /// <summary>
    /// schreibt den string strNewValue in die Extension Dictionary Komponenten
    /// wenn strNewValue null ist, dann wird der Wert geloescht
    /// </summary>
    public static string SetString(string strHandle, string strKey, string strNewValue) {
      string strRet = null;
      string command = null;
      if (strNewValue == null)
        command = "(vlax-ldata-delete (vlax-ename->vla-object (handent \"" + LispEscape(strHandle) + "\")) \"" + LispEscape(strKey) + "\")";
      else
        command = "(vlax-ldata-put (vlax-ename->vla-object (handent \"" + LispEscape(strHandle) + "\")) \"" + LispEscape(strKey) + "\" \"" + LispEscape(strNewValue) + "\")";
      object oRes = Lisp.VLispExecute(command);
      // A string result is the stored value; true from delete or put gives "", anything else gives
      // null. oRes may be null here.
      if (oRes is string)
        strRet = oRes.ToString();
      else if (oRes is bool && (bool)oRes)
        strRet = "";
      return strRet;
    }

    /// <summary>
    /// Liest den Wert 'Sondertext' der LData Komponente des DBO Objectes oObj als string aus
    /// null wird im Fehlerfall oder wenn es die String gibt oder der Wert den vorgeschriebenen Klammern nicht hat zurueckgegeben
    /// </summary>
    public static string SpecialTypeGet(Transaction _tr, DBObject oObj) {
      string strRes = null;
      if (oObj.ExtensionDictionary != ObjectId.Null) {
        DBDictionary od = _tr.GetObject(oObj.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
        if (od.Contains("Sondertext")) {
          ObjectId oid = (ObjectId)od["Sondertext"];
          DBObject odo = _tr.GetObject(oid, OpenMode.ForRead);
          // VLO-VL is the object class that vlax-ldata stores its data in; other entries under
          // this key are ignored.
          if (odo.GetRXClass().DxfName == "VLO-VL") {
            strRes = Objects.EntGet(odo).AsArray().ToList().Cast<TypedValue>()
             .Where(oVal => oVal.TypeCode == (short)DxfCode.XTextString)
             .Select(oVal => oVal.Value.ToString()).FirstOrDefault();
            // Removes the first and last character of the stored text, the enclosing pair; texts
            // of two characters or fewer are returned unchanged.
            if (strRes != null && strRes.Length > 2)
              strRes = strRes.Substring(1, strRes.Length - 2);
          }
          odo.Dispose();
        }
        od.Dispose();
      }
      return strRes;
    }
    /// <summary>
    /// Liest den Wert 'Sondertext' der LData Komponente der EntityId als string aus
    /// null wird im Fehlerfall oder wenn es die String gibt oder der Wert den vorgeschriebenen Klammern nicht hat zurueckgegeben
    /// </summary>
    public static string SpecialTypeGet(string strHandle) {
      return GetString(strHandle, "Sondertext");
    }
    /// <summary>
    /// schreibt den string strNewText in den 'Sondertext' der LData Komponente 
    /// wenn strNewText null ist, dann wird dieser Wert geloescht
    /// </summary>
    public static string SpecialTypeSet(string strHandle, string strNewText = null) {
      return SetString(strHandle, "Sondertext", strNewText);
    }
  }
}
