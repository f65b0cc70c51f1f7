/*
 * Reads and writes named string values stored on drawing objects, which are addressed by handle.
 * It builds Visual LISP vlax-ldata expressions and runs them through Lisp.VLispExecute. Every text
 * put into an expression first passes through ToLispText, so it stays a single Lisp string
 * literal. The "Sondertext" key has two readers: one goes through Lisp by handle, the other walks
 * the object's extension dictionary inside a caller's transaction.
 */
using System;
using System.Linq;

using Teigha.BoundaryRepresentation;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using AsBreps = Teigha.BoundaryRepresentation;

using braraVia.Common;
using Bricscad.Ribbon;

namespace braraVia.AutoCAD
{
  public static class LData
  {

    /// <summary>
    /// Backslashes are doubled before quotes are escaped; in the other order, the backslash added
    /// before each quote would be doubled as well. Example: a"b\ becomes a\"b\\.
    /// </summary>
    private static string ToLispText(string strValue)
    {
      if (strValue == null) return null;
      return strValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }

    /// <summary>
    /// handent turns the handle into an entity name and vlax-ldata-get reads the key; a non-null
    /// result is returned through ToString, and a null result as null.
    /// </summary>
    public static string GetString(string strHandle, string strKey)
    {
      string strRet = null;
      object ret = Lisp.VLispExecute("(vlax-ldata-get (vlax-ename->vla-object (handent \"" + ToLispText(strHandle) + "\")) \"" + ToLispText(strKey) + "\")");
      if (ret != null) strRet = ret.ToString();
      return strRet;
    }

    /// <summary>
    /// A null value deletes the key. Returns the stored string, "" when the delete succeeded, or
    /// null otherwise. A nil result from Lisp yields null.
    /// </summary>
    public static string SetString(string strHandle, string strKey, string strNewValue)
    {
      string strCmd;
      if (strNewValue == null)
        strCmd = "(vlax-ldata-delete (vlax-ename->vla-object (handent \"" + ToLispText(strHandle) + "\")) \"" + ToLispText(strKey) + "\")";
      else
        strCmd = "(vlax-ldata-put (vlax-ename->vla-object (handent \"" + ToLispText(strHandle) + "\")) \"" + ToLispText(strKey) + "\" \"" + ToLispText(strNewValue) + "\")";
      string strRet = null;
      object ret = Lisp.VLispExecute(strCmd);
      if (ret == null) return strRet;
      // Only a string or a true boolean produces a value; any other result type leaves null.
      if (ret.GetType() == typeof(String)) strRet = ret.ToString();
      else if (ret.GetType() == typeof(Boolean) && (Boolean)ret == true) strRet = "";      //Löschung wird mit '(vlax-ldata-delete (VLA-Object xxx)) (leer) berichtet; strRet = "" ...

      return strRet;
    }

    /// <summary>
    /// Needs an open transaction; returns null when there is no extension dictionary, no
    /// "Sondertext" entry, or the entry is not a VLO-VL object.
    /// </summary>
    public static string SpecialTypeGet(Transaction _tr, DBObject oObj)
    {
      string strSondertext = null;
      if (oObj.ExtensionDictionary != ObjectId.Null)
      {
        //Sondertext auslesen..
        DBDictionary _dx = _tr.GetObject(oObj.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
        if (_dx.Contains("Sondertext"))
        {
          ObjectId nST = (ObjectId)_dx["Sondertext"];
          DBObject o = _tr.GetObject(nST, OpenMode.ForRead);
          if (o.GetRXClass().DxfName == "VLO-VL")
          {
            // Takes the first group-code 300 value from the entry's data.
            strSondertext = Objects.EntGet(o).AsArray().ToList().Cast<TypedValue>().Where((TypedValue oVal) => oVal.TypeCode == 300).Select((TypedValue oVal) => oVal.Value.ToString()).FirstOrDefault();
            // Drops the first and last character, so "\"abc\"" (5 characters) becomes "abc";
            // values of two characters or fewer are returned unchanged.
            if (strSondertext != null && strSondertext.Length > 2) strSondertext = strSondertext.Substring(1, strSondertext.Length - 2);
          }
          o.Dispose();
        }
        _dx.Dispose();
      }
      return strSondertext;
    }

    public static string SpecialTypeGet(string strHandle)
    {
      return GetString(strHandle, "Sondertext");
    }

    /// <summary>
    /// With no text given the key is deleted, because SetString treats null as a delete.
    /// </summary>
    public static string SpecialTypeSet(string strHandle, string strNewText = null)
    {
      return SetString(strHandle, "Sondertext", strNewText);
    }

  }
}
