/*
 * Exposes LISP functions to the CAD host (registered through LispFunction) that turn AutoLISP
 * argument buffers into profile IDs, unique IDs and field names, pass them to ObjectManager and
 * ObjectProfiles, and turn the answers back into ResultBuffers, often as lists of dotted pairs.
 * Every entry point first logs its call through WriteLog. When a caller gives no profile,
 * ObjectProfiles.ActiveProfileID is used. Most object-manager functions wrap their query between
 * ProtocolInit and ProtocolPrint, which share the static _Start timestamp to report the query time
 * in the editor when _PrintProtocol is set. A SQLite query function and two file-dialog functions
 * sit beside the object-manager API.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using braraVia.ADO.MSSQL;
using braraVia.AutoCAD;
using braraVia.SelraTix;
using braraVia.SelraTix.OD;
using braraVia.Common;
using Teigha.Runtime;
using Bricscad.Runtime;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
    #region ==================================================  API-Funktionen für AutoLISP  ==================================================

    #region  DB-Abfragen

    /// <summary>
    /// Takes exactly two text arguments, a database path and an SQL statement, and returns the
    /// resulting values as a ResultBuffer; any other argument shape, or an empty or null result,
    /// returns nil.
    /// </summary>
    [LispFunction("sqlite_values")]
    public static ResultBuffer LispSQLiteValues(ResultBuffer rb)
    {
      WriteLog("sqlite_values", rb);
      ResultBuffer rc = null;
      if(rb != null)
      {
        TypedValue[] tvs = rb.AsArray();
        if(tvs.Length == 2 && tvs[0].TypeCode == (short)LispDataType.Text && tvs[1].TypeCode == (short)LispDataType.Text)
        {
          string path = tvs[0].Value.ToString();
          string sql = tvs[1].Value.ToString();
          string errMessage = "";
          object[] arr = ADO.SQLite.Values(path, sql, out errMessage);
          // The values are only converted when ShowError returns true for this call; otherwise rc
          // stays null and nil is returned.
          if(ShowError("sqlite_values", path))
          {
            if(arr != null && arr.Length > 0)
              rc = arr.CreateResultBuffer();
          }
        }
      }
      return rc;
    }

    #endregion

    #region  SC-Funktionen

    /// <summary>
    /// Öffnet den Windows-Datei-Dialog zum Öffnen einer Datei
    /// </summary>
    [LispFunction("selratix_getfile_open")]
    public static string LispScGetFileOpen(ResultBuffer rb)
    {
      WriteLog("selratix_getfile_open", rb);
      return GetFile(rb);
    }

    /// <summary>
    /// Öffnet den Windows-Datei-Dialog zum Speichern einer Datei
    /// </summary>
    [LispFunction("selratix_getfile_write")]
    public static string LispScGetFileWrite(ResultBuffer rb)
    {
      WriteLog("selratix_getfile_write", rb);
      return GetFile(rb, true);
    }

    #region  Objekt-Manager

    /// <summary>
    /// Builds title, start file and filter for the file dialog from one to four non-empty strings;
    /// with no usable strings it opens at "C:\" with "*.*" and the "all files" filter. Example with
    /// two strings ("Plan", "C:\Daten\plan.DWG"): title "Plan", path "C:\Daten", ext "dwg", filter
    /// "dwg-Dateien (*.dwg)|*.dwg".
    /// </summary>
    static string GetFile(ResultBuffer rb, bool doWrite = false)
    {
      string file = null;
      string ext = "*";
      string path = "C:\\";
      string fileName = "*.*";
      string extList = "Alle Dateien (*.*)|*.*";
      string title = "Datei wählen";

      string[] vals = null;
      if(rb != null && (vals = rb.GetStrings()) != null)
      {
        // remove empty items
        vals = vals.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
        // The count is taken after empty strings are removed, so ("", "C:\x.txt") is handled as
        // the one-value case; zero or more than four values keep all defaults.
        switch(vals.Length)
        {
          // A single value is a full path; when it ends in a separator, GetFileName returns "" and
          // the "*.*" pattern stays, so the dialog opens in that folder.
          case 1:
            path = Path.GetDirectoryName(vals[0]);
            if(Path.GetFileName(vals[0]) != "")
              fileName = vals[0];
            break;

          case 2:
            title = vals[0];
            path = Path.GetDirectoryName(vals[1]);
            fileName = vals[1];
            ext = Path.GetExtension(vals[1]).TrimStart('.').ToLower();
            extList = ext + "-Dateien (*." + ext + ")|*." + ext;
            break;

          // Three values: title, start file and a filter string already in "Description|*.ext"
          // form.
          case 3:
            title = vals[0];
            path = Path.GetDirectoryName(vals[1]);
            fileName = vals[1];
            extList = vals[2];
            break;

          // Four values: title, a path whose directory is used, a separate file name and a filter
          // string.
          case 4:
            path = Path.GetDirectoryName(vals[1]);
            fileName = vals[2];
            title = vals[0];
            extList = vals[3];
            break;
        }
      }

      // When fileName is already a rooted path (cases 1 to 3), Path.Combine returns it unchanged,
      // so the directory only matters for a relative name such as the "*.*" default or the fourth
      // case.
      if(doWrite)
        file = FileBrowser.Save(title, Path.Combine(path, fileName), extList);
      else
        file = FileBrowser.Open(title, Path.Combine(path, fileName), extList);

      // Return selected file
      return file;
    }

    /// <summary>
    /// Accepts an optional leading text item as the profile ID, followed by the record data;
    /// without it the active profile is used and the record is read from the first item.
    /// </summary>
    [LispFunction("selratix_objmanager_addorupdate")]
    public static bool LispScObjManagerAddOrUpdate(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_addorupdate", rb);
      ProtocolInit();

      DataRecord dbNew = null;
      string profileID = null;
      if(rb != null)
      {
        int index = 0;
        TypedValue[] tvs = rb.AsArray();
        if(tvs[0].TypeCode == (short)LispDataType.Text)
        {
          profileID = tvs[0].Value.ToString();
          index = 1;
        }
        else
          profileID = ObjectProfiles.ActiveProfileID;
        // GetRecord starts reading at index, so the profile ID, when given, is not part of the
        // record.
        dbNew = tvs.GetRecord(index);
      }
      // A record without a UNIQUEID key gets the profile ID under that key before it is stored.
      if(!dbNew.ContainsKey("UNIQUEID"))
        dbNew.Add("UNIQUEID", profileID);
      var rc = ObjectManager.AppendOrUpdate(profileID, dbNew);
      ProtocolPrint(rb);
      return rc;
    }

    /// <summary>
    /// One argument is a unique ID deleted with no profile; two arguments are a profile and a
    /// unique ID. Any other count returns false without timing output.
    /// </summary>
    [LispFunction("selratix_objmanager_delete")]
    public static bool LispScObjManagerDelete(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_delete", rb);
      ProtocolInit();

      if(rb.Count() == 1)
      {
        var uniqueID = rb.GetItemValue(0, LispDataType.Text);
        // GetItemValue returns null for a non-text item, which short-circuits to false before any
        // delete.
        var rc = uniqueID != null && ObjectManager.Delete(null, uniqueID.ToString());
        ProtocolPrint(rb);
        return rc;
      }
      else if(rb.Count() == 2)
      {
        var profileID = rb.GetItemValue(0, LispDataType.Text);
        var uniqueID = rb.GetItemValue(1, LispDataType.Text);
        // The profile must exist in ObjectProfiles; an unknown profile returns false and Delete is
        // never called.
        var rc = profileID != null && uniqueID != null && ObjectProfiles.Exists(profileID.ToString()) && ObjectManager.Delete(profileID.ToString(), uniqueID.ToString());
        ProtocolPrint(rb);
        return rc;
      }
      else
        return false;
    }

    /// <summary>
    /// Takes one or two strings; empty strings are removed after the count is checked, so ("",
    /// "K1") deletes category "K1" under the active profile.
    /// </summary>
    [LispFunction("selratix_objmanager_deletecategory")]
    public static bool LispScObjManagerDeleteCategory(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_deletecategory", rb);
      ProtocolInit();

      string parentUid = null;
      string uniqueID = null;
      string[] vals = rb.GetStrings(0);
      if(vals != null && (vals.Length == 1 || vals.Length == 2))
      {
        // remove empty items
        vals = vals.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
        if(vals.Length == 1)
        {
          parentUid = ObjectProfiles.ActiveProfileID;
          uniqueID = vals[0];
        }
        else
        {
          parentUid = vals[0];
          uniqueID = vals[1];
        }
        var rc = ObjectManager.DeleteCategory(parentUid, uniqueID);
        ProtocolPrint(rb);
        return rc;
      }
      return false;
    }

    [LispFunction("selratix_objmanager_exists")]
    public static bool LispScObjManagerExists(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_exists", rb);
      ProtocolInit();

      // Same argument rules as selratix_objmanager_delete: one value is a unique ID with no
      // profile, two values are a profile and an ID.
      if(rb.Count() == 1)
      {
        var uniqueID = rb.GetItemValue(0, LispDataType.Text);
        // A non-text argument gives false without asking ObjectManager.
        var rc = uniqueID != null && ObjectManager.Exists(null, uniqueID.ToString());
        ProtocolPrint(rb);
        return rc;
      }
      else if(rb.Count() == 2)
      {
        var profileID = rb.GetItemValue(0, LispDataType.Text);
        var uniqueID = rb.GetItemValue(1, LispDataType.Text);
        bool rc = profileID != null && uniqueID != null && ObjectProfiles.Exists(profileID.ToString()) && ObjectManager.Exists(profileID.ToString(), uniqueID.ToString());
        ProtocolPrint(rb);
        return rc;
      }
      else
        return false;
    }

    /// <summary>
    /// Only answers when called with no arguments; any argument returns nil and prints no timing.
    /// </summary>
    [LispFunction("selratix_objmanager_fieldlist")]
    public static ResultBuffer LispScObjManagerFieldList(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_fieldlist", rb);
      ProtocolInit();

      if(rb == null)
      {
        var rc = ObjectManager.FieldInfo().CreateResultBuffer();
        ProtocolPrint(rb);
        return rc;
      }
      return null;
    }

    /// <summary>
    /// Same no-argument rule as fieldlist, but without timing output.
    /// </summary>
    [LispFunction("selratix_objmanager_fieldnames")]
    public static ResultBuffer LispScObjManagerFieldNames(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_fieldnames", rb);
      return (rb == null ? ObjectProfiles.FieldNames.CreateResultBuffer() : null);
    }

    /// <summary>
    /// Three call shapes: a trailing T asks for the whole record ((id T) or (profile id T)); a
    /// nested list asks for named fields ((id (f1 f2)) or (profile id (f1 f2))); plain strings ask
    /// for one field ((id field) or (profile id field)).
    /// </summary>
    [LispFunction("selratix_objmanager_getfields")]
    public static object LispScObjManagerGetFields(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_getfields", rb);
      ProtocolInit();

      if(rb == null)
        return null;

      var rbCount = rb.Count();
      var tvs = rb.AsArray();
      var tvLast = tvs[tvs.Length - 1];
      var listIdx = 0;
      // Two or three items ending in T select the whole-record form.
      if(rbCount > 1 && rbCount <= 3 && tvLast.TypeCode == (short)LispDataType.T_atom)
      {
        string profileID = null;
        string uniqueID = null;
        // With two items the first is the unique ID and the profile is the active one; with three,
        // the profile comes first and the ID second.
        if(rbCount == 2)
        {
          profileID = ObjectProfiles.ActiveProfileID;
          listIdx = 0;
        }
        else
        {
          var profile = tvs.GetItemValue(0, LispDataType.Text);
          if(profile != null)
            profileID = profile.ToString();
          listIdx = 1;
        }
        var val = tvs.GetItemValue(listIdx, LispDataType.Text);
        if(val != null)
          uniqueID = val.ToString();

        if(profileID != null && uniqueID != null)
        {
          var rc = ObjectManager.FieldsGet(profileID, uniqueID).CreateResultBuffer();
          ProtocolPrint(rb);
          return rc;
        }
        else
          return null;
      }
      else if(rbCount >= 2)
      {
        // Liste enthalten?
        if(tvs.ContainsList())
        {
          // The list must start at position 1 (ID only) or 2 (profile and ID); any other position,
          // or a non-text item before it, returns nil.
          int listStartIndex = tvs.IndexOfListBegin();
          var item1 = tvs[0];
          var item2 = tvs[1];
          string uniqueID = null;
          string profileID = null;

          // nur Liste oder Profil und Liste
          if(listStartIndex == 1 && item1.TypeCode == (short)LispDataType.Text)
          {
            uniqueID = item1.Value.ToString();
            profileID = ObjectProfiles.ActiveProfileID;
          }
          else if(listStartIndex == 2 && item1.TypeCode == (short)LispDataType.Text && item2.TypeCode == (short)LispDataType.Text)
          {
            profileID = item1.Value.ToString();
            uniqueID = item2.Value.ToString();
          }
          else
            return null;
            
          // Both branches above already ensure listStartIndex is 1 or 2, so the check only guards
          // the IDs.
          if(uniqueID != null && profileID != null && listStartIndex > 0)
          {
            var fieldNames = tvs.GetStrings(listStartIndex);
            if(fieldNames != null && fieldNames.Length > 0)
            {
              // remove empty items
              fieldNames = fieldNames.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
              DataRecord rec = ObjectManager.FieldsGet(profileID, uniqueID, fieldNames, ignoreMissingFields: false);
              ProtocolPrint(rb);
              if(rec != null && rec.Count > 0)
              {
                var oRb = new TypedValueCollection();
                oRb.AddListBegin();
                // Output follows the requested order with names upper-cased, and fields absent
                // from the record give nil. Example: asking for ("typus" "x") when only TYPUS is
                // found yields (("TYPUS" . value) ("X" . nil)).
                foreach(var fieldName in fieldNames)
                {
                  var name = fieldName.ToUpper();
                  if(rec.ContainsKey(name))
                    oRb.AddDottedPair(name, rec[name]);
                  else
                    oRb.AddDottedPair(name, null);
                }
                oRb.AddListEnd();
                return oRb.ToResultBuffer();
              }
              else
                return null;
            }
            else
              return null;
          }
          else
            return null;
        }
        else
        {
          // Without a list, two strings read one field with a null profile and three strings read
          // it with the given profile; other counts return nil after the timing output.
          var vals = tvs.GetStrings(0);
          object oVal = null;
          if(vals.Length == 2)
            oVal = ObjectManager.FieldGet(null, vals[0], vals[1]);
          else if(vals.Length == 3)
            oVal = ObjectManager.FieldGet(vals[0], vals[1], vals[2]);
          ProtocolPrint(rb);
          return oVal;
        }
      }
      else
        return null;
    }

    /// <summary>
    /// Like getfields, but all values come back as strings. A trailing T, or a single text item,
    /// returns the whole record; two or three strings return one field; a nested list returns the
    /// named fields.
    /// </summary>
    [LispFunction("selratix_objmanager_getfieldsasstring")]
    public static object LispScObjManagerGetFieldsAsString(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_getfieldsasstring", rb);
      ProtocolInit();

      if(rb == null)
        return null;

      TypedValue[] values = rb.AsArray();
      string uid = null;
      string profileID = null;
      if(values.ContainsType(LispDataType.T_atom) || (values.Length == 1 && values[0].TypeCode == (short)LispDataType.Text))
      {
        // Because && binds tighter than ||, this accepts a single item (which the outer test has
        // already required to be text) or the pair (id T).
        if(values.Length == 1 || values.Length == 2 && values[0].TypeCode == (short)LispDataType.Text && values[1].TypeCode == (short)LispDataType.T_atom)
        {
          profileID = ObjectProfiles.ActiveProfileID;
          uid = values[0].Value.ToString();
        }
        else if(values.Length == 3 && values[0].TypeCode == (short)LispDataType.Text && values[1].TypeCode == (short)LispDataType.Text && values[2].TypeCode == (short)LispDataType.T_atom)
        {
          profileID = values[0].Value.ToString();
          uid = values[1].Value.ToString();
        }
        if(profileID != null && uid != null)
        {
          var oRb = new TypedValueCollection();
          oRb.AddListBegin();
          // The UNIQUEID pair carries the profile ID, matching the default that addorupdate
          // stores.
          oRb.AddDottedPair("UNIQUEID", profileID);
          var rec = ObjectManager.FieldsGet(profileID, uid);
          ProtocolPrint(rb);
          // When no record is found, the list still holds UNIQUEID plus a CODE_NR pair with the
          // requested ID, so the caller always receives a list in this form.
          if(rec != null && rec.Count > 0)
          {
            foreach(var keyVal in rec)
              oRb.AddDottedPair(keyVal.Key, keyVal.Value.ToString());
          }
          else
            oRb.AddDottedPair("CODE_NR", uid);
          
          oRb.AddListEnd();
          return oRb.ToResultBuffer();
        }
        else
          return null;
      }
      else
      {
        // Two or three strings: (id field) with the active profile, or (profile id field); empty
        // strings are removed after the count check.
        string[] vals = rb.GetStrings(0);
        // erste und zweite Listenwert müssen String sein, drritter optional
        if(vals != null && (vals.Length == 2 || vals.Length == 3))
        {
          // leere Einträge entfernen
          vals = vals.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
          string fieldName = null;
          if(vals.Length == 2)
          {
            profileID = ObjectProfiles.ActiveProfileID;
            uid = vals[0];
            fieldName = vals[1];
          }
          else
          {
            profileID = vals[0];
            uid = vals[1];
            fieldName = vals[2];
          }
          if(profileID != null && uid != null && fieldName != null)
          {
            var val = ObjectManager.FieldGet(profileID, uid, fieldName);
            ProtocolPrint(rb);
            // The field value is returned as text, or nil when FieldGet finds nothing.
            return (val == null ? null : val.ToString());
          }
          else
            return null;
        }
        else if(rb.ContainsList())
        {
          int listStart = values.IndexOfListBegin();

          if(listStart == 1)
          {
            profileID = ObjectProfiles.ActiveProfileID;
            var val = rb.GetItemValue(0, LispDataType.Text);
            if(val != null)
              uid = val.ToString();
          }
          else
          {
            var val = rb.GetItemValue(0, LispDataType.Text);
            if(val != null)
              profileID = val.ToString();
            val = rb.GetItemValue(1, LispDataType.Text);
            if(val != null)
              uid = val.ToString();
          }

          vals = values.GetStrings(listStart);
          if(profileID != null && uid != null && vals != null && vals.Length > 0)
          {
            // leere Einträge entfernen
            vals = vals.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
            DataRecord rec = ObjectManager.FieldsGet(profileID, uid, vals, ignoreMissingFields: false);
            ProtocolPrint(rb);
            if(rec != null && rec.Count > 0)
            {
              // Rückgabe soll immer als DottedPair erfolgen
              TypedValueCollection oRb = new TypedValueCollection();
              oRb.AddListBegin();
              // Unlike getfields, the record is looked up with the field name as given and only
              // the output key is upper-cased; missing fields give an empty string instead of nil.
              foreach(string field in vals)
              {
                if(rec.ContainsKey(field))
                  oRb.AddDottedPair(field.ToUpper(), rec[field].ToString());
                else
                  oRb.AddDottedPair(field.ToUpper(), "");
              }
              oRb.AddListEnd();
              return oRb.ToResultBuffer();
            }
            else
              return null;
          }
          else
            return null;
        }
        else
          return null;
      }
    }

    /// <summary>
    /// With no arguments the active profile is listed; a leading text item names the profile;
    /// anything else returns nil. The descriptions come back as a list of strings, or nil when the
    /// profile yields none.
    /// </summary>
    [LispFunction("selratix_objmanager_list")]
    public static ResultBuffer LispScObjManagerList(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_list", rb);
      ProtocolInit();

      string profileID = null;
      object o = null;
      if(rb == null)
        profileID = ObjectProfiles.ActiveProfileID;
      else if((o = rb.GetItemValue(0, LispDataType.Text)) != null)
        profileID = o.ToString();

      if(profileID != null)
      {
        var list = ObjectManager.List(profileID);
        ProtocolPrint(rb);
        if(list.Count > 0)
        {
          var oRb = new TypedValueCollection();
          oRb.AddListBegin();

          foreach(string descr in list)
            oRb.Add(new TypedValue((int)LispDataType.Text, descr));

          oRb.AddListEnd();
          return oRb.ToResultBuffer();
        }
        else
          return null;
      }
      else
        return null;
    }

    /// <summary>
    /// Returns the TYPUS field of an object, or "Unbekanntes Objekt" when it has none. The object
    /// is given as (profile id), as a single unique ID for the active profile, or as a single
    /// entity ObjectId whose IDs are read from its extended data.
    /// </summary>
    [LispFunction("selratix_objmanager_name")]
    public static string LispScObjManagerName(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_name", rb);
      ProtocolInit();

      int valCount;
      if(rb != null && (valCount = rb.Count()) > 0 && valCount <= 2)
      {
        object oVal = null;

        if(valCount == 2)
        {
          // With two items both are read as strings, first the profile and then the unique ID.
          string[] vals = rb.GetStrings(0);
          if(vals != null)
          {
            string profileID = vals[0];
            string uniqueID = vals[1];
            oVal = ObjectManager.FieldGet(profileID, uniqueID, "TYPUS");
            ProtocolPrint(rb);
            if(oVal != null)
              return oVal.ToString();
            else
              return "Unbekanntes Objekt";
          }
          else
            return null;
        }

        // ==========  valCount == 1  ==========

        else if((oVal = rb.GetItemValue(0, LispDataType.Text)) != null)
        {
          var uniqueID = oVal.ToString();
          oVal = ObjectManager.FieldGet(ObjectProfiles.ActiveProfileID, uniqueID, "TYPUS");
          ProtocolPrint(rb);
          if(oVal != null)
            return oVal.ToString();
          else
            return "Unbekanntes Objekt";
        }

        // einzelner ObjectID - Wert
        else if((oVal = rb.GetItemValue(0, LispDataType.ObjectId)) != null)
        {
          string uniqueID = null;
          string profileID = null;
          ResultBuffer rbProf = null;
          ResultBuffer rbCode = null;
          // The extended data of the two application names is read inside a transaction; the
          // delegate stores both buffers in outer variables, which are only evaluated after
          // TransactionHelper.Run returns.
          var tr = new TransactionHandler(
              delegate(Transaction _tr)
              {
                var id = (ObjectId)oVal;
                using(var obj = _tr.GetObject(id, OpenMode.ForRead))
                {
                  rbProf = obj.GetXDataForApplication("SelraTix_OP");
                  rbCode = obj.GetXDataForApplication("SelraTix_NT");
                }
              });
          TransactionHelper.Run(tr);

          // An entity without a code in SelraTix_NT gives nil; a missing profile entry in
          // SelraTix_OP falls back to the active profile.
          if((uniqueID = EED.FirstGC1000(rbCode)) == null)
            return null;
          if((profileID = EED.FirstGC1000(rbProf)) == null)
            profileID = ObjectProfiles.ActiveProfileID;

          if(profileID != null && uniqueID != null)
          {
            oVal = ObjectManager.FieldGet(profileID, uniqueID, "TYPUS");
            ProtocolPrint(rb);
            if(oVal != null)
              return oVal.ToString();
            else
              return "Unbekanntes Objekt";
          }
          else
            return null;
        }
        else
          return null;
      }
      else
        return null;
    }

    /// <summary>
    /// Accepted forms are (category), (category T|nil), (profile category) and (profile category
    /// T|nil); the T or nil flag sets includeAttributes, which otherwise stays true. With no
    /// arguments the active profile, an empty category and attributes are used. Any other shape
    /// returns nil.
    /// </summary>
    [LispFunction("selratix_objmanager_new")]
    public static ResultBuffer LispScObjManagerNew(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_new", rb);
      ProtocolInit();

      string[] arr = null;
      if(rb != null)
      {
        string profileID = null;
        string category = "";
        bool includeAttributes = true;

        bool doProcess = false;
        TypedValue[] val = rb.AsArray();
        int valCount = val.Length;
        // Two items are told apart by the type of the second: text means profile and category, T
        // or nil means category and attribute flag.
        if(valCount == 1 && val[0].TypeCode == (short)LispDataType.Text)
        {
          category = val[0].Value.ToString();
          doProcess = true;
        }
        else if(valCount == 2 && val[0].TypeCode == (short)LispDataType.Text && (val[1].TypeCode == (short)LispDataType.T_atom || val[1].TypeCode == (short)LispDataType.Nil))
        {
          category = val[0].Value.ToString();
          includeAttributes = (val[1].TypeCode == (short)LispDataType.T_atom);
          doProcess = true;
        }
        else if(valCount == 2 && val[0].TypeCode == (short)LispDataType.Text && val[1].TypeCode == (short)LispDataType.Text)
        {
          profileID = val[0].Value.ToString();
          category = val[1].Value.ToString();
          doProcess = true;
        }
        else if(valCount == 3 && val[0].TypeCode == (short)LispDataType.Text && val[1].TypeCode == (short)LispDataType.Text && (val[2].TypeCode == (short)LispDataType.T_atom || val[2].TypeCode == (short)LispDataType.Nil))
        {
          profileID = val[0].Value.ToString();
          category = val[1].Value.ToString();
          includeAttributes = (val[2].TypeCode == (short)LispDataType.T_atom);
          doProcess = true;
        }

        if(doProcess)
        {
          // A missing or empty profile ID falls back to the active profile.
          if(profileID == null || profileID == "")
            profileID = ObjectProfiles.ActiveProfileID;
          arr = ObjectManager.SelectNewCode(profileID, category, includeAttributes);
        }
      }
      else
        arr = ObjectManager.SelectNewCode(ObjectProfiles.ActiveProfileID, "", true);

      // The result is only returned when SelectNewCode yields exactly three strings, which become
      // the PROFILE, CODE_NR and PARENT_ID pairs in that order.
      if(arr != null && arr.Length == 3)
      {
        TypedValueCollection oRb = new TypedValueCollection();
        oRb.AddListBegin();
        oRb.AddDottedPair("PROFILE", arr[0]);
        oRb.AddDottedPair("CODE_NR", arr[1]);
        oRb.AddDottedPair("PARENT_ID", arr[2]);
        oRb.AddListEnd();
        return oRb.ToResultBuffer();
      }
      else
        return null;
    }

    /// <summary>
    /// Takes (category) for the active profile or (profile category) and returns the new code from
    /// GetNewCode; other shapes return nil, but still print the timing.
    /// </summary>
    [LispFunction("selratix_objmanager_next")]
    public static string LispScObjManagerNext(ResultBuffer rb)
    {
      WriteLog("selratix_objmanager_next", rb);
      ProtocolInit();

      string rc = null;
      if(rb != null)
      {
        TypedValue[] val = rb.AsArray();
        int valCount = val.Length;
        if(valCount == 1 && val[0].TypeCode == (short)LispDataType.Text)
          rc = ObjectManager.GetNewCode(ObjectProfiles.ActiveProfileID, val[0].Value.ToString());
        else if(valCount == 2 && val[0].TypeCode == (short)LispDataType.Text && val[1].TypeCode == (short)LispDataType.Text)
          rc = ObjectManager.GetNewCode(val[0].Value.ToString(), val[1].Value.ToString());

        ProtocolPrint(rb);
        return rc;
      }
      else
        return null;
    }

    /// <summary>
    /// Stores the start time in the shared static _Start; each query calls this before its
    /// ObjectManager call so ProtocolPrint can measure from it.
    /// </summary>
    static void ProtocolInit()
    {
      _Start = DateTime.Now;
    }

    /// <summary>
    /// Writes the arguments (or "&lt;leer&gt;" for none) and the time since the last ProtocolInit,
    /// only when _PrintProtocol is set.
    /// </summary>
    static void ProtocolPrint(ResultBuffer rb)
    {
      if(_PrintProtocol)
        Docs.CurrentEd.WriteMessage($"\n - Abfrage ({(rb == null ? "<leer>" : rb.ToString())})\n   Dauer der Abfrage: {(DateTime.Now - _Start).ToString()}\n");
    }

    #endregion

    #endregion

    #endregion
  }
}
