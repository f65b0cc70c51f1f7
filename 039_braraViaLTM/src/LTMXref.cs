using braraVia.AutoCAD;
using System;
using System.Xml.Serialization;

namespace braraVia.LTM {
  /// <summary>
  /// Objekt für die Serialisierung der XrefData in LTM
  /// </summary>
  [Serializable]
  public class ScDbThemeXref {
    /// <summary>
    /// Name of Xref
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
    /// <summary>
    /// Properties
    /// </summary>
    private LTMExportProperties _Items;
    /// <summary>
    /// Collection der Items - notwendig für die Serialisierung
    /// </summary>
    [XmlElement("property")]
    public LTMExportProperties Items {
      get { return _Items; }
      set { _Items = value; }
    }
    /// <summary>
    /// Konstruktor für die Serialisierung
    /// </summary>
    public ScDbThemeXref() {
      // Both constructors create Items, so it is never null after construction.
      _Items = new LTMExportProperties();
    }
    /// <summary>
    /// Konstruktor
    /// </summary>
    public ScDbThemeXref(string strName) {
      this.Name = strName;
      _Items = new LTMExportProperties();
    }
  }
  /// <summary>
  /// Objekt für die Serialisierung der ThemeXrefs in LTM
  /// </summary>
  [Serializable]
  public class ScDbThemeXrefs {
    /// <summary>
    /// Interne Collection für die einzelnen ThemeXrefs
    /// </summary>
    private System.Collections.Generic.List<ScDbThemeXref> _Items;
    /// <summary>
    /// Eine Liste von ThemeXrefs
    /// </summary>
    [XmlElement("ScDbThemeXref")]
    public System.Collections.Generic.List<ScDbThemeXref> Items {
      get { return _Items; }
      set { _Items = value; }
    }
    /// <summary>
    /// Konstruktor
    /// </summary>
    public ScDbThemeXrefs() {
      _Items = new System.Collections.Generic.List<ScDbThemeXref>();
    }
    /// <summary>
    /// Neue ThemeXrefs mit Namen erzeugen
    /// </summary>
    /// <param name="strName">Name des ThemeXrefs</param>
    /// <returns>gibt die neue ThemeXrefs zurück</returns>
    public ScDbThemeXref Add(string strName) {
      // Appends without checking names, so duplicate xref names are possible.
      var oThemeXref = new ScDbThemeXref(strName);
      Items.Add(oThemeXref); // Ja hier wird Items verwendet
      return oThemeXref;
    }
  }
}
