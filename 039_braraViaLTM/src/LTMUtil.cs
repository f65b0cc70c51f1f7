using braraVia.AutoCAD;
using braraVia.LTM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Teigha.DatabaseServices;

namespace braraVia.LTM {

  /// <summary>
  /// Sammlung der einzelnen EProperties. Dient u.a. zum befüllen eines Xrecords.
  /// </summary>
  public class LTMExportProperties : List<LTMExportProperty> {

    /// <summary>
    /// Konstruktor
    /// </summary>
    public LTMExportProperties() {
    }
    /// <summary>
    /// Einen neuen EProperty zur Liste hinzufügen
    /// </summary>
    /// <param name="nGC">Group-Code</param>
    /// <param name="strType">Datentyp</param>
    /// <param name="strValue">Wert</param>
    public void Add(int nGC, string strType, string strValue) {
      this.Add(new LTMExportProperty(nGC, strType, strValue));
    }
    /// <summary>
    /// REturn all properties with the same GroupCode
    /// </summary>
    /// <param name="nGC">GroupCode</param>
    public List<LTMExportProperty> GetAllOfGC(int nGC) {
      return this.Cast<LTMExportProperty>().Where(oProp => oProp.GroupCode == nGC).ToList();
    }
    /// <summary>
    /// Return the first Property of a special GC
    /// </summary>
    public LTMExportProperty GetFirstOfGC(int nGC) {
      return this.Cast<LTMExportProperty>().Where(oProp => oProp.GroupCode == nGC).FirstOrDefault();
    }
    /// <summary>
    /// Get all Properties with Type
    /// </summary>
    public List<LTMExportProperty> GetAllOfType(string strType) {
      return this.Cast<LTMExportProperty>().Where(oProp => oProp.Type == strType).ToList();
    }
    /// <summary>
    /// GetFirstOfType
    /// </summary>
    public LTMExportProperty GetFirstOfType(string strType) {
      return this.Cast<LTMExportProperty>().Where(oProp => oProp.Type == strType).FirstOrDefault();
    }
    /// <summary>
    /// Constructor
    /// </summary>
    public LTMExportProperties(Xrecord oRec, bool isTemplate, Transaction _tr) : this() {

      // Turns every typed value of the record into a group code, type and text triple. Object ids
      // are written as the name of the referenced object, because an ObjectId is only valid inside
      // one open database.
      var rb = oRec.Data;
      if (rb != null) {
        var values = rb.AsArray();
        if (values.Length > 0) {
          foreach (var item in values) {
            var nGC = item.TypeCode;
            var value = item.Value;
            // A value that matches no branch keeps an empty type and value and is still added. The
            // overload of AsTypedValues that takes a state id skips these entries as placeholders.
            string cType = ""; string cValue = "";
            if (isTemplate && nGC == 330) cType = "";
            // Int16, Int32 and Int64 are all written as "integer". On load, AttachTo reads them
            // back as Int32, except group code 440, which is read back as Int64.
            if (value is int || value is Int16 || value is Int64) {
              cType = "integer"; cValue = value.ToString();
            } else if (value is double) {
              cType = "double"; cValue = value.ToString();
            } else if (value is string) {
              cType = "char"; cValue = value.ToString();
            } else if (value is ObjectId) {
              var oid = (ObjectId)value;
              string dxfName = oid.ObjectClass.Name;
              switch (dxfName) {
                case "AcDbLayerTableRecord":
                  // In template mode, layer, theme, layer state and xref references are dropped
                  // completely. Unknown values are kept as empty placeholders instead.
                  if (isTemplate) continue;
                  cType = "layer";
                  using (var oLayer = _tr.GetObject(oid, OpenMode.ForRead) as LayerTableRecord) {
                    cValue = oLayer.Name;
                  }
                  break;
                case "AcDbLinetypeTableRecord":
                  cType = "ltype";
                  using (var oLType = _tr.GetObject(oid, OpenMode.ForRead) as LinetypeTableRecord) {
                    cValue = oLType.Name;
                  }
                  break;
                case "AcDbDictionary":
                  if (isTemplate) continue;
                  cType = "theme";
                  using (var oDict = _tr.GetObject(oid, OpenMode.ForRead) as DBDictionary) {
                    cValue = oDict.GetName();
                  }
                  break;
                default:
                  // Erased records and any other object class leave the type empty, so they end up
                  // as placeholders.
                  if (!oid.IsErased && !oid.IsEffectivelyErased && dxfName == "AcDbXrecord") {
                    using (var oxRec = _tr.GetObject(oid, OpenMode.ForRead) as Xrecord) {
                      var oOwnerId = oxRec.OwnerId;
                      // The owning dictionary decides the kind: ACAD_LAYERSTATES gives "state",
                      // ScDbLayerthemes gives "xref", and any other owner gives "group".
                      using (var oDict = _tr.GetObject(oOwnerId, OpenMode.ForRead) as DBDictionary) {
                        cValue = oDict.GetName();
                        if (cValue == "ACAD_LAYERSTATES") {
                          if (isTemplate) continue;
                          cType = "state";
                          cValue = oxRec.GetName();
                        } else if (cValue == "ScDbLayerthemes") {
                          if (isTemplate) continue;
                          cType = "xref";
                          cValue = XrefLayerGroup.GetName(oxRec, _tr);
                        } else {
                          cType = "group";
                          cValue = oxRec.GetName();
                        }
                      }
                    }
                  }
                  break;
              }
            }
            this.Add(nGC, cType, cValue);
          }
        }
      }
    }
    /// <summary>
    /// Static extension-method
    /// </summary>
    public static LTMExportProperties FromData(Xrecord oRec, bool isTemplate = false) {
      LTMExportProperties oProps = new LTMExportProperties();
      // The properties are built inside a transaction because the constructor opens the referenced
      // objects through it.
      oRec.Database.RunIn((_tr) => {
        oProps = new LTMExportProperties(oRec, isTemplate, _tr);
      });
      return oProps;
    }
    /// <summary>
    /// Entries with group code 341 are replaced by the given state id rather than looked up by
    /// name. Entries with an empty type are skipped.
    /// </summary>
    public TypedValueCollection AsTypedValues(ObjectId nState, LayerGroupCollection lstGroups) {
      var values = new TypedValueCollection();
      foreach (var oProp in this) {
        if (oProp.Type == "") continue; // Dummy
        else if (oProp.GroupCode == 341)
          values.Add(new TypedValue(341, nState));
        else oProp.AttachTo(values, lstGroups);
      }
      return values;
    }
    /// <summary>
    /// Entries that AttachTo cannot convert add nothing, so the result can be shorter than this
    /// list.
    /// </summary>
    public TypedValueCollection AsTypedValues(LayerGroupCollection lstGroups) {
      var coll = new TypedValueCollection();
      this.ForEach((LTMExportProperty oProp) => {
        oProp.AttachTo(coll, lstGroups);
      });
      return coll;
    }
  }
  /// <summary>
  /// Diese Klasse ist für die Serialisierung des LTM-Files zuständig. Die Klasse muß wird mit
  /// der Erweiterung "ExportProperty" genutzt.
  /// </summary>
  [Serializable]
  public class LTMExportProperty {
    /// <summary>
    /// Aktueller GroupCode
    /// </summary>
    [XmlAttribute("gc")]
    public int GroupCode { get; set; }
    /// <summary>
    /// Aktueller Datentyp
    /// </summary>
    [XmlAttribute("type")]
    public string Type { get; set; }
    /// <summary>
    /// Property kann auch gesetzt werden ohne daß eine XML-File geschrieben werden soll.
    /// </summary>
    [XmlIgnore()]
    public string Value { get; set; }
    /// <summary>
    /// Daten zur Serialisierung (undokumentiert: wegen eventuell ampersands im String).
    /// </summary>
    [XmlText()]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string ValueData {
      get {
        // An ampersand is written as "#amp;", so "R&D" is stored as "R#amp;D".
        return Value == null ? "" : Value.Replace("&", "#amp;");
      }
      set {
        // Null and empty strings pass through unchanged. Literal text "#amp;" in the file is
        // always read back as "&".
        Value = string.IsNullOrEmpty(value) ? value : value.Replace("#amp;", "&");
      }
    }
    /// <summary>
    /// Serialisierungs-Konstruktor
    /// </summary>
    public LTMExportProperty() {
    }
    /// <summary>
    /// normaler Konstruktor
    /// </summary>
    /// <param name="nGC">Group-Code</param>
    /// <param name="strType">Datentyp</param>
    /// <param name="strValue">Wert</param>
    public LTMExportProperty(int nGC, string strType, string strValue) {
      GroupCode = nGC;
      Type = strType;
      Value = strValue;
    }
    /// <summary>
    /// An TypedValueCollection anhängen
    /// </summary>
    /// <param name="coll">Sammlung (Referenz)</param>
    /// <param name="lstGroups">Gruppen</param>
    public bool AttachTo(TypedValueCollection coll, LayerGroupCollection lstGroups) {
      // The order of the tests matters. A "char" entry stays a string even with code 440. Any
      // other 440 entry becomes Int64 whatever its type. A soft pointer is resolved by group name
      // through lstGroups. Layer, linetype, state and theme names are not resolved here.
      bool success = true;
      if (this.Type == "char")
        coll.Add(new TypedValue((int)GroupCode, (object)Value));
      else if (GroupCode == 440)
        coll.Add(new TypedValue((int)GroupCode, (object)Convert.ToInt64(Value)));
      else if (this.Type == "integer")
        coll.Add(new TypedValue((int)GroupCode, (object)Convert.ToInt32(Value)));
      else if (this.Type == "double")
        coll.Add(new TypedValue((int)GroupCode, (object)Convert.ToDouble(Value)));
      else if (GroupCode == (int)DxfCode.SoftPointerId && lstGroups.ContainsGroup(Value))
        coll.Add(new TypedValue((int)DxfCode.SoftPointerId, lstGroups[Value]));
      else success = false;
      // Returns false when nothing was appended to coll.
      return success;
    }
  }
  /// <summary>
  /// Einzelne Layergruppe
  /// </summary>
  [Serializable]
  public class ScDbLayerGroup {
    /// <summary>
    /// Names of the layer group
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
    /// <summary>
    /// Items
    /// </summary>
    private LTMExportProperties _Items;
    /// <summary>
    /// Get or sets the items.
    /// </summary>
    [XmlElement("property")]
    public LTMExportProperties Items {
      get { return _Items; }
      set { _Items = value; }
    }
    /// <summary>
    /// Constructor
    /// </summary>
    public ScDbLayerGroup() {
      _Items = new LTMExportProperties();
    }
    /// <summary>
    /// Constructor
    /// </summary>
    public ScDbLayerGroup(string strName) {
      this.Name = strName;
      _Items = new LTMExportProperties();
    }
    /// <summary>
    /// Set Properties invoked on transient loaded properties
    /// </summary>
    /// <param name="_tr"><see cref="Transaction"/>to work at.</param>
    /// <param name="lstGroups">List of groups to search the matching group</param>
    public void SetProperties(Transaction _tr, LayerGroupCollection lstGroups) {
      // Writes only when there are items and a group with this name exists in lstGroups; otherwise
      // nothing happens. The record's data is replaced as a whole, not merged.
      if (Items.Count > 0) {
        string strName = Name;
        if (lstGroups.ContainsGroup(strName)) {
          var values = new TypedValueCollection();
          Items.ForEach((LTMExportProperty oProp) => oProp.AttachTo(values, lstGroups));
          // If the object is not an Xrecord, the cast yields null.
          using (var oRecord = _tr.GetObject(lstGroups[strName], OpenMode.ForWrite) as Xrecord) {
            oRecord.Data = values;
          }
        }
      }
    }
  }
  /// <summary>
  /// Sammlung von LayerGruppen
  /// </summary>
  [Serializable]
  public class ScDbLayerGroups {
    /// <summary>
    /// Interne Collection für die einzelnen Layergruppen
    /// </summary>
    private List<ScDbLayerGroup> _Items;
    /// <summary>
    /// Treffer
    /// </summary>
    [XmlElement("ScDbLayerGroup")]
    public List<ScDbLayerGroup> Items {
      get { return _Items; }
      set { _Items = value; }
    }
    /// <summary>
    /// Konstruktor
    /// </summary>
    public ScDbLayerGroups() {
      _Items = new List<ScDbLayerGroup>();
    }
    /// <summary>
    /// Neue Layer-Gruppe mit Namen anlegen
    /// </summary>
    /// <param name="strName">Name der neuen LayerGruppe</param>
    /// <returns>Die neue Gruppe</returns>
    public ScDbLayerGroup Add(string strName) {
      // No check for duplicate names; a second group with the same name is simply appended.
      var oGroup = new ScDbLayerGroup(strName);
      Items.Add(oGroup); // Ja hier wird Items verwendet
      return oGroup;
    }
  }
}
