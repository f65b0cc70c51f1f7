/*
 * Reads layer filter definitions from an XML file and adds the missing ones as nested filters
 * under a product group filter in the current drawing's layer filter tree. CreateFilters finds or
 * creates the group filter, calls FromFile to deserialize the definitions and clean up their
 * filter texts, then adds each definition whose name is not yet present through CreateFilter. The
 * tree is written back to the database only when something was added.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.LayerManager;
using Autodesk.AutoCAD.Runtime;

using braraVia.Properties;
using braraVia.SelraTix;

namespace braraVia.AutoCAD
{
  [Serializable]
  [XmlRoot("ScLayerFilterDefinitionFile")]
  public class LayerFilterDefinitons
  {
    public const string FileName = "sc_layerfilter.xml";
    [XmlArray("ScLayerFilterDefinition", IsNullable = false)]
    [XmlArrayItem("ScLayerFilterColumn")]
    public List<LayerFilterDefinition> Items { get; set; }
    /// <summary>
    /// The file is always looked up under the directory that ScProduct.GetDir returns for "USR", so
    /// FromFile reads from that one location.
    /// </summary>
    public static string Location {
      get {
        return Path.Combine(ScProduct.GetDir("USR"), FileName);
      }
    }
    /// <summary>
    /// Es wird die XML Datei gelesen
    /// nicht vorhandene Layerfilter werden als Unterbaum von LayerFilter_ProductnameProduct angelegt
    /// </summary>
    public static bool CreateFilters() {
      // Set whenever the group filter or a nested filter is created, so the tree is only
      // reassigned after a real change.
      bool doDatabaseChanged = false;
      Database _db = Docs.CurrentDb;

      Autodesk.AutoCAD.LayerManager.LayerFilterTree layerFilterTree = _db.LayerFilters;
      Autodesk.AutoCAD.LayerManager.LayerFilterCollection rootFilters = layerFilterTree.Root.NestedFilters;
      Autodesk.AutoCAD.LayerManager.LayerFilter prodFilter = null;
      string sFilterName = Properties.Version.Name + "-Layer";
      // pruefen ob der SelraTix Gruppenfilter vorhanden ist
      foreach (Autodesk.AutoCAD.LayerManager.LayerFilter olayerfilters in rootFilters) {
        // This match is exact and case-sensitive, unlike the comparison of nested filter names
        // below.
        if (olayerfilters.Name == sFilterName) {
          prodFilter = olayerfilters;
          break;
        }
      }
      // Filter anlegen, wenn der Gruppenfilter fehlt
      if (prodFilter == null) {
        prodFilter = new LayerFilter();
        prodFilter.Name = sFilterName;
        rootFilters.Add(prodFilter);
        doDatabaseChanged = true;
      }

      // jetz einlesen was es an Filtern gibt
      LayerFilterDefinitons oLayerFilterDefs = LayerFilterDefinitons.FromFile(LayerFilterDefinitons.Location);

      // Filter anlegen wenn es den noch nicht gibt
      if (oLayerFilterDefs != null && oLayerFilterDefs.Items.Count > 0) {
        // Liste aller vorhandenen Filter aufbauen
        List<string> FilterNames = new List<string>();
        // Names are upper-cased here and at the check below, so "Walls" in the file and "WALLS" in
        // the drawing count as the same filter.
        foreach (Autodesk.AutoCAD.LayerManager.LayerFilter o in prodFilter.NestedFilters)
          FilterNames.Add(o.Name.ToUpper());
        // Filter (unter der Baugruppe) anlegen wen es den den Filter noch nicht gibt
        foreach (LayerFilterDefinition oLayerFilterDef in oLayerFilterDefs.Items) {
          if (!FilterNames.Contains(oLayerFilterDef.Name.ToUpper())) {
            prodFilter.NestedFilters.Add(oLayerFilterDef.CreateFilter());
            doDatabaseChanged = true;
          }
        }
      }
      // Assigning the changed tree back to LayerFilters is what stores the new filters in the
      // drawing.
      if (doDatabaseChanged)
        _db.LayerFilters = layerFilterTree;
      // The result is true whether or not anything was added.
      return true;
    }
    /// <summary>
    /// Liest die Layerfilterdefinitionen aus der angegebenen XML Datei
    /// null wenn die Datei fehlt oder nicht gelesen werden kann
    /// </summary>
    public static LayerFilterDefinitons FromFile(string strFile) {
      LayerFilterDefinitons oRoot = null;
      XmlReaderSettings readerSetting = Common.XmlBase.CreateNoDtd();
      try {
        if (File.Exists(strFile)) {
          // FileShare.ReadWrite lets the file be read while another process still has it open for
          // writing.
          using (FileStream oStream = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
            // With BOM detection on, a byte-order mark overrides Encoding.Default.
            using (TextReader oText = new StreamReader(oStream, Encoding.Default, true)) {
              using (XmlReader oXmlReader = XmlReader.Create(oText, readerSetting)) {
                XmlSerializer serializer = new XmlSerializer(typeof(LayerFilterDefinitons));
                object oRead = serializer.Deserialize(oXmlReader);
                if (oRead != null) {
                  oRoot = (LayerFilterDefinitons)oRead;
                  foreach (LayerFilterDefinition o in oRoot.Items) {
                    if (string.IsNullOrEmpty(o.Filter)) continue;
                    // Example: \"NAME==\"A*\"\" loses its backslashes to become "NAME=="A*"", then
                    // its leading quote, then one of the two trailing quotes, giving NAME=="A*".
                    string s = o.Filter.Replace("\\", "");
                    // Filter texts too short for these checks are left as they are.
                    if (s.Length > 0 && s[0] == '"') {
                      s = s.Substring(1);
                      if (s.Length >= 2 && s[s.Length - 1] == '"' && s[s.Length - 2] == '"')
                        s = s.Substring(0, s.Length - 1);
                    }
                    o.Filter = s;
                  }
                }
                oXmlReader.Close();
              }
              oText.Close();
            }
            oStream.Close();
          }
        }
      } catch (System.Exception e) {
        // Errors are swallowed, so a failure before deserialization yields null, while one after
        // it returns the already assigned oRoot.
        string msg = e.Message;
      }
      return oRoot;
    }
  }
  /// <summary>
  /// Each element's text is the filter expression, and its name and type attributes fill Name and
  /// Type.
  /// </summary>
  [XmlRoot("ScLayerFilterColumn", IsNullable = false)]
  public class LayerFilterDefinition
  {
    [XmlText()]
    public string Filter { get; set; }
    [XmlAttribute("name")]
    public string Name { get; set; }
    [XmlAttribute("type")]
    public int Type { get; set; }

    /// <summary>
    /// The filter is returned even when FilterExpression rejects the text, then carrying only its
    /// name.
    /// </summary>
    public Autodesk.AutoCAD.LayerManager.LayerFilter CreateFilter() {
      Autodesk.AutoCAD.LayerManager.LayerFilter oFilter = new Autodesk.AutoCAD.LayerManager.LayerFilter();
      oFilter.Name = Name;
      try {
        oFilter.FilterExpression = Filter;
      } catch (System.Exception e) {
        string s = e.Message;
      }
      return oFilter;
    }
    public override string ToString() {
      return Name + ": " + Filter;
    }
  }
}
