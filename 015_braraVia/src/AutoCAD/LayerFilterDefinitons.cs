/*
 * Loads layer filter definitions from an XML file in the user data folder and adds them to the
 * current drawing's layer filter tree. CreateFilters finds or creates a root filter named after
 * the product version name with "-Layer" appended. It then adds under that root each definition
 * whose name it does not already hold. FromFile deserializes the file and cleans each filter
 * expression; a missing file or a failed read gives null, which CreateFilters treats as nothing to
 * add.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using braraVia.AutoCAD;
using Teigha.LayerManager;

namespace braraVia.AutoCAD
{
  [Serializable]
  [XmlRoot("ScLayerFilterDefinitionFile")]
  public class LayerFilterDefinitons
  {
    public const string FileName = "sc_layerfilter.xml";

    public static string Location
    {
      get { return Path.Combine(SelraTix.ScProduct.ScUserData, FileName); }
    }

    public static bool CreateFilters()
    {
      bool isNew = false;
      Teigha.DatabaseServices.Database dwg = Docs.CurrentDb;
      LayerFilterTree oTree = dwg.LayerFilters;
      LayerFilterCollection arrFilters = oTree.Root.NestedFilters;
      LayerFilter oRootfilter = null;
      // Example: a version name "X" gives a root filter "X-Layer"; the lookup below is by exact,
      // case-sensitive name.
      string strRootFilterName = braraVia.Properties.Version.Name + "-Layer";
      foreach (LayerFilter lf in arrFilters)
      {
        if (lf.Name == strRootFilterName)
        {
          oRootfilter = lf; break;
        }
      }
      if ((oRootfilter == null))
      {
        oRootfilter = new LayerFilter();
        oRootfilter.Name = strRootFilterName;
        arrFilters.Add(oRootfilter);
        isNew = true;
      }

      LayerFilterDefinitons oFilters = FromFile(LayerFilterDefinitons.Location);
      // With no file or no items, only the root filter may be added.
      if (oFilters != null && oFilters.Items.Count > 0)
      {
        List<string> arrFilterNames = new List<string>();
        // Existing child names are compared in upper case, so a definition that differs only in
        // case is not added twice.
        foreach (LayerFilter lf in oRootfilter.NestedFilters) arrFilterNames.Add(lf.Name.ToUpper());
        foreach (LayerFilterDefinition oDef in oFilters.Items)
        {
          if (arrFilterNames.Contains(oDef.Name.ToUpper()) == false)
          {
            oRootfilter.NestedFilters.Add(oDef.CreateFilter());
            isNew = true;
          }
        }
      }

      // The tree is assigned back to the drawing only when something was added; this assignment is
      // what stores the new filters in the drawing.
      if (isNew) dwg.LayerFilters = oTree;

      // Returns true in every case, whether or not anything changed.
      return true;
    }

    public static LayerFilterDefinitons FromFile(string strFile)
    {
      LayerFilterDefinitons oFilters = null;
      System.Xml.XmlReaderSettings CC = braraVia.Common.XmlBase.CreateNoDtd();
      try
      {
        if (File.Exists(strFile))
        {
          using (FileStream oFS = new FileStream(strFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
          {
            // The encoding falls back to the system default, but a byte-order mark in the file
            // takes precedence.
            using (TextReader oTR = new StreamReader(oFS, System.Text.Encoding.Default, true))
            {
              using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(oTR, CC))
              {
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(LayerFilterDefinitons));
                object oObject = ser.Deserialize(xr);
                if (oObject != null)
                {
                  oFilters = (LayerFilterDefinitons)oObject;

                  foreach (LayerFilterDefinition oDef in oFilters.Items)
                  {
                    // Backslashes are removed and one leading quote is stripped. A trailing quote
                    // is dropped only when the string ends with two quotes, so "\"A\"\"" becomes
                    // "A\"". An empty Filter is left as it is.
                    if (string.IsNullOrEmpty(oDef.Filter)) continue;
                    string strFilter = oDef.Filter.Replace("\\", string.Empty);
                    if (strFilter[0] == '"')
                    {
                      strFilter = strFilter.Substring(1);
                      if (strFilter[strFilter.Length - 1] == '"' && strFilter[strFilter.Length - 2] == '"')
                        strFilter = strFilter.Substring(0, strFilter.Length - 1);
                    }
                    oDef.Filter = strFilter;
                  }
                }

                xr.Close();
              }

              oTR.Close();
            }

            oFS.Close();
          }

        }
      }
      catch (Exception e)
      {
        // Errors are swallowed. An error before deserialization finishes returns null, while one
        // during the cleanup loop returns the object read so far.
        string strMsg = e.Message;
      }
      return oFilters;
    }

    /// <summary>
    /// Serialized as a ScLayerFilterDefinition element that wraps one ScLayerFilterColumn element
    /// per definition.
    /// </summary>
    [XmlArray("ScLayerFilterDefinition", IsNullable = false)]
    [XmlArrayItem("ScLayerFilterColumn")]
    public List<LayerFilterDefinition> Items { get; set; }


  }
}
