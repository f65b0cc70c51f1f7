using braraVia.AutoCAD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace braraVia.LTM {
  /// <summary>
  /// Einzelner LayerState in einem XRecord
  /// </summary>
  [Serializable]
  public class ScDbLayerState {
    /// <summary>
    /// Items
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
    public ScDbLayerState() {
      _Items = new LTMExportProperties();
    }
  }
  /// <summary>
  /// XrecordData
  /// </summary>
  [Serializable]
  public class ScDbLTMProperties {
    /// <summary>
    /// Items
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
    /// Konstruktor
    /// </summary>
    public ScDbLTMProperties() {
      _Items = new LTMExportProperties();
    }
  }
  /// <summary>
  /// ScDbLayerTheme Info zu einer LayerTheme
  /// </summary>
  [Serializable]
  public class ScDbThemeProperties {
    /// <summary>
    /// Items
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
    /// Konstruktor
    /// </summary>
    public ScDbThemeProperties() {
      _Items = new LTMExportProperties();
    }
  }
  /// <summary>
  /// ScDbLayerTheme
  /// </summary>
  [Serializable]
  public class ScDbLayerTheme {

    /// <summary>
    /// Name of Layertheme
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
    /// <summary>
    /// Theme has xrefs
    /// </summary>
    public bool HasXrefs {
      // Relies on Xrefs being non-null, which both constructors ensure.
      get { return Xrefs.Items.Count > 0; }
    }
    /// <summary>
    /// LayerthemenProperties
    /// </summary>
    [XmlElement("ThemeProperties")]
    public ScDbThemeProperties Properties { get; set; }
    /// <summary>
    /// Layerstate
    /// </summary>
    [XmlElement("ScDbLayerState")]
    public ScDbLayerState LayerStateData { get; set; }
    /// <summary>
    /// LayerGruppen
    /// </summary>
    [XmlElement("ScDbLayerGroups")]
    public ScDbLayerGroups Groups { get; set; }
    /// <summary>
    /// Theme-Xrefs
    /// </summary>
    [XmlElement("ScDbThemeXrefs")]
    public ScDbThemeXrefs Xrefs { get; set; }
    /// <summary>
    /// Konstruktor für die Serialisierung
    /// </summary>
    public ScDbLayerTheme() {
      // XmlSerializer calls this constructor before it sets the elements it finds, so a theme read
      // from a file that lacks an element still gets an empty collection instead of null.
      this.Properties = new ScDbThemeProperties();
      LayerStateData = new ScDbLayerState();
      Groups = new ScDbLayerGroups();
      Xrefs = new ScDbThemeXrefs();
    }
    /// <summary>
    /// Konstruktor
    /// </summary>
    public ScDbLayerTheme(string strName) {
      this.Name = strName;
      this.Properties = new ScDbThemeProperties();
      LayerStateData = new ScDbLayerState();
      Groups = new ScDbLayerGroups();
      Xrefs = new ScDbThemeXrefs();
    }
  }
  /// <summary>
  /// Sammlung von LayerThemen
  /// </summary>
  [Serializable]
  public class ScDbLayerThemes {
    /// <summary>
    /// Interne Collection für die einzelnen LayerThemen
    /// </summary>
    private List<ScDbLayerTheme> _Items;
    /// <summary>
    /// Treffer
    /// </summary>
    [XmlElement("ScDbLayerTheme")]
    public List<ScDbLayerTheme> Items {
      get { return _Items; }
      set { _Items = value; }
    }
    /// <summary>
    /// Konstruktor
    /// </summary>
    public ScDbLayerThemes() {
      _Items = new List<ScDbLayerTheme>();
    }
    /// <summary>
    /// Neue Layertheme mit Namen anlegen
    /// </summary>
    /// <param name="strName">Name der neuen Layerteme</param>
    /// <returns>Die neue Layertheme</returns>
    public ScDbLayerTheme Add(string strName) {
      // Names are not checked for duplicates. Because lookups ignore case, "Plan" and "PLAN" count
      // as the same theme, and the indexer returns the first one.
      var oGroup = new ScDbLayerTheme(strName);
      Items.Add(oGroup); // Ja hier wird Items verwendet
      return oGroup;
    }
    /// <summary>
    /// Prüft ob in der Collection die übergebene LayerTheme vorhanden ist, unabhängig von Groß/Kleinschrift
    /// </summary>
    /// <param name="strThemeName">Name der lokalen Layertheme</param>
    /// <returns>Gibt <see langword="true"/> zurück wenn Layertheme vorhanden ist, ansonsten <see langword="false"/></returns>
    public bool Contains(string strThemeName) {
      // Both the argument and every stored theme name must be non-null. ToUpper uses the current
      // culture.
      strThemeName = strThemeName.ToUpper();
      return _Items.Any(oTheme => oTheme.Name.ToUpper() == strThemeName);
    }
    /// <summary>
    /// Index über den Namen der Layertheme
    /// </summary>
    /// <param name="strThemeName">Name der Layertheme</param>
    /// <returns>Objekt</returns>
    public ScDbLayerTheme this[string strThemeName] {
      // Returns null for a name that is not present.
      get {
        if (this.Contains(strThemeName)) {
          strThemeName = strThemeName.ToUpper();
          return _Items.Cast<ScDbLayerTheme>().Where(oTheme => oTheme.Name.ToUpper() == strThemeName).FirstOrDefault();
        } else return null;
      }
    }
  }
}
