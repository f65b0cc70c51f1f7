/*
 * Reads and writes string values attached to drawing objects through AutoLISP ldata calls. It also
 * reads a "Sondertext" entry from an object's extension dictionary directly. The handle-based
 * methods build a vlax-ldata expression as text and evaluate it with Lisp.VLispExecute, so every
 * embedded value first passes through LispEscape. The transaction-based SpecialTypeGet reads the
 * stored entry's data without Lisp.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
	static public class LData
	{

		#region " passing string data "

		static private string LispEscape(string strValue)
		{
			// Backslashes are doubled before quotes are escaped; in the other order, the backslash
			// placed in front of each quote would be doubled as well. Example: a\b"c becomes
			// a\\b\"c. A null input stays null, and C# concatenation then inserts it as "".
			if (strValue == null)
				return strValue;
			return strValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
		}

		static public string GetString(string strHandle, string strKey)
		{
			string strRetVal = null;
			object oVal = Lisp.VLispExecute("(vlax-ldata-get (vlax-ename->vla-object (handent \"" + LispEscape(strHandle) + "\")) \"" + LispEscape(strKey) + "\")");
			if (oVal != null)
				strRetVal = oVal.ToString();
			return strRetVal;
		}

		static public string SetString(string strHandle, string strKey, string strNewValue)
		{
			string strLisp;
			string strRetVal = null;
			// A null value turns the call into vlax-ldata-delete, so removing an entry uses the
			// same method as setting it.
			if (strNewValue == null)
				strLisp = "(vlax-ldata-delete (vlax-ename->vla-object (handent \"" + LispEscape(strHandle) + "\")) \"" + LispEscape(strKey) + "\")";
			else
				strLisp = "(vlax-ldata-put (vlax-ename->vla-object (handent \"" + LispEscape(strHandle) + "\")) \"" + LispEscape(strKey) + "\" \"" + LispEscape(strNewValue) + "\")";
			object oVal = Lisp.VLispExecute(strLisp);
			// A null result from VLispExecute stays null. A string return passes
			// through; true becomes "", and any other result stays null.
			if (oVal != null && oVal.GetType() == typeof(string))
				strRetVal = oVal.ToString();
			else if (oVal != null && oVal.GetType() == typeof(bool))
				if ((bool)oVal)
					strRetVal = "";
			return strRetVal;
		}

		#endregion

		#region " for a special string in attached xdata "

		static public string SpecialTypeGet(Autodesk.AutoCAD.DatabaseServices.Transaction _tr, Autodesk.AutoCAD.DatabaseServices.DBObject oObj)
		{
			string sVal = null;
			// Returns null when the object has no extension dictionary, no "Sondertext" entry, an
			// entry of another DXF class, or no group 300 value.
			if (oObj.ExtensionDictionary != ObjectId.Null)
			{
				DBDictionary oExtDic = _tr.GetObject(oObj.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
				if (oExtDic.Contains("Sondertext"))
				{
					ObjectId nSonder = (ObjectId)oExtDic["Sondertext"];
					DBObject oSonder = _tr.GetObject(nSonder, OpenMode.ForRead);
					if (oSonder.GetRXClass().DxfName == "VLO-VL")
					{
						sVal = Objects.EntGet(oSonder).AsArray()
						.ToList()
						.Cast<Autodesk.AutoCAD.DatabaseServices.TypedValue>()
						.Where(oVal => oVal.TypeCode == 300)
						.Select(oVal => oVal.Value.ToString())
						.FirstOrDefault();
						// The first and last characters are cut off when the value is longer than
						// two characters, so a five-character value "Abc" including both quotes
						// gives Abc. Shorter values are returned as read.
						if (sVal != null && sVal.Length > 2) sVal = sVal.Substring(1, sVal.Length - 2);
					}
					oSonder.Dispose();
				}
				oExtDic.Dispose();
			}
			return sVal;
		}

		static public string SpecialTypeGet(string strHandle)
		{
			return LData.GetString(strHandle, "Sondertext");
		}

		/// <summary>
		/// Setzt den Sondertext (Linientypaddon) auf den übergebenen Text
		/// Wenn dieser null ist, dann wird die Eigenschaft gelöscht.
		/// </summary>
		static public string SpecialTypeSet(string strHandle, string strNewText = null)
		{
			return LData.SetString(strHandle, "Sondertext", strNewText);
		}
		#endregion

	}
}
