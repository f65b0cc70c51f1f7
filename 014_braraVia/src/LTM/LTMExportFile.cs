/*
 * Moves one layer theme between a drawing and an XML file. Export reads a theme dictionary inside
 * a transaction on that theme's database and copies its Properties Xrecord and each entry of its
 * Groups dictionary into an in-memory LTMExportFile. Group entries are split into xref entries and
 * ordinary groups before the object is written with XmlSerializer. Open reads such a file back,
 * GetNames lists its theme names without deserializing, and Import calls Open, picks one theme and
 * rebuilds it in the current database under a new name.
 */
using braraVia.Common;
using braraVia.AutoCAD;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace braraVia.LTM
{
  /// <summary>
  /// The XML root element is named differently from the class, so files written here are read back
  /// only through this type's serializer or by matching that root name.
  /// </summary>
  [Serializable()]
  [XmlRoot("IxvaTroExportFile")]
  public class LTMExportFile
  {
    /// <summary>
    /// A new export starts as format version "3.0" with empty property and theme containers. It is
    /// stamped with the local time as year-month-day hours:minutes:seconds, and the quoted
    /// separators keep the culture's own date and time separators out of the text.
    /// </summary>
    public LTMExportFile()
    {
      Version = "3.0";
      Properties = new ScDbLTMProperties();
      LayerThemes = new ScDbLayerThemes();
      Created = DateTime.Now.ToString("yyyy'-'MM'-'dd HH':'mm':'ss");
    }
    /// <summary>
    /// Source holds the drawing's full name as returned by Docs.FullName.
    /// </summary>
    public LTMExportFile(string strDWG) : this()
    {
      Source = strDWG;
    }

    #region XML properties
    [XmlAttribute("version")]
    public string Version { get; set; }
    [XmlAttribute("created")]
    public string Created { get; set; }
    [XmlAttribute("source")]
    public string Source { get; set; }
    [XmlElement("ScDbLTMProperties")]
    public ScDbLTMProperties Properties { get; set; }
    [XmlElement("ScDbLayerThemes")]
    public ScDbLayerThemes LayerThemes { get; set; }
    #endregion


    /// <summary>
    /// Returns true only if the target file exists once writing ends. Exceptions thrown while
    /// writing are swallowed and show up as false, but errors raised while reading the theme are
    /// not caught here.
    /// </summary>
    public static bool Export(ObjectId nSourceTheme, string strFileName)
    {
      bool isSuc = false;
      Database db = nSourceTheme.Database;
      var oDoc = Docs.Get(db);
      TransactionHelper.RunIn(db, (_tr) =>
       {
         LTMExportFile oExportFile = new LTMExportFile(Docs.FullName(oDoc));
         DBDictionary oSourceTheme = _tr.GetObject(nSourceTheme, OpenMode.ForRead) as DBDictionary;
         ScDbLayerTheme oTheme = oExportFile.LayerThemes.Add(ExtDic.GetName(oSourceTheme));
         Xrecord oProperties = ExtDic.GetXrecord(_tr, oSourceTheme, "Properties");
         if (oProperties != null)
         {
           oTheme.Properties.Items.AddRange(LTMExportProperties.FromData(oProperties, false));
         }
         DBDictionary oGroups = ExtDic.GetDictionary(_tr, oSourceTheme, "Groups");
         if (oGroups != null)
         {
           ScDbThemeXrefs oXrefs = oTheme.Xrefs;
           ScDbLayerGroups oDefGroups = oTheme.Groups;
           foreach (DBDictionaryEntry entry in oGroups)
           {
             // A non-null name marks an entry as an xref group, which is stored under that name in
             // Xrefs. Any other entry goes to Groups under its own dictionary name.
             string str = XrefLayerGroup.GetName(entry.Value, _tr);
             if (str != null)
             {
               ScDbThemeXref oXref = oXrefs.Add(str);
               Xrecord oGroup = _tr.GetObject(entry.Value, OpenMode.ForRead) as Xrecord;
               oXref.Items.AddRange(LTMExportProperties.FromData(oGroup, true));
               oGroup.Dispose();
             }
             else
             {
               Xrecord oGroup = _tr.GetObject(entry.Value, OpenMode.ForRead) as Xrecord;
               str = ExtDic.GetName(oGroup);
               ScDbLayerGroup oDefGroup = oDefGroups.Add(str);
               oDefGroup.Items.AddRange(LTMExportProperties.FromData(oGroup, true));
               oGroup.Dispose();
             }
           }
         }
         try
         {
           // FileMode.Create truncates an existing file of the same name rather than appending to
           // it.
           using (FileStream oFileStream = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
           {
             using (TextWriter oTextWriter = new StreamWriter(oFileStream))
             {
               XmlSerializer oSerializer = new XmlSerializer(typeof(LTMExportFile));
               oSerializer.Serialize(oTextWriter, oExportFile);
               oTextWriter.Close();
             }
             oFileStream.Close();
           }
           isSuc = File.Exists(strFileName);
         }
         catch (Exception ex)
         {
           string strEx = ex.Message;
         }
       });
      return isSuc;
    }

    /// <summary>
    /// Returns ObjectId.Null when the file is missing, cannot be deserialized or holds no theme,
    /// and also when strNewName is already taken.
    /// </summary>
    public static ObjectId Import(string strFileName, string strNewName, string strSourceName = null)
    {
      ObjectId nNewTheme = ObjectId.Null;
      LTMExportFile oFile;
      if (File.Exists(strFileName) && (oFile = Open(strFileName)) != null && oFile.LayerThemes.Items.Count > 0)
      {
        ScDbLayerTheme oImportTheme;
        // strSourceName is only honoured when the file holds more than one theme. For example,
        // with themes A and B, asking for "B" imports B; with only A, asking for "B" still imports
        // A.
        if (oFile.LayerThemes.Items.Count > 1 && strSourceName != null && oFile.LayerThemes.Contains(strSourceName))
        {
          oImportTheme = oFile.LayerThemes[strSourceName];
        }
        else
        {
          oImportTheme = oFile.LayerThemes.Items[0];
        }
        var _db = Docs.CurrentDb;
        TransactionHelper.Run((_tr) =>
        {
          LayerThemesManager oManager = LayerThemesManager.Get(_db);
          DBDictionary oThemes = _tr.GetObject(oManager.Themes, OpenMode.ForWrite) as DBDictionary;
          // An existing theme of the same name is left untouched, and nNewTheme stays Null.
          if (!oThemes.Contains(strNewName))
          {
            DBDictionary oTheme = ExtDic.GetOrCreateDictionary(_tr, oThemes, strNewName);
            if (oTheme != null)
            {
              nNewTheme = oTheme.ObjectId;
              Xrecord oProperties = ExtDic.GetOrCreateXrecord(_tr, oTheme, "Properties");
              DBDictionary oGroups = ExtDic.GetOrCreateDictionary(_tr, oTheme, "Groups");
              ObjectId nLayerState = LayerState.Create(strNewName, _db, _tr);
              LayerGroupCollection lstGroups = new LayerGroupCollection();
              // Two passes are used so that every group is already in lstGroups before any
              // SetProperties call receives the collection.
              oImportTheme.Groups.Items.ForEach((oImportGroup) => lstGroups.Add(oImportGroup.Name, oGroups, _tr));
              oImportTheme.Groups.Items.ForEach((oImportGroup) => oImportGroup.SetProperties(_tr, lstGroups));
              ObjectId nStdGrp = lstGroups.StandardGroup;
              TypedValueCollection oList;
              // When the group set has a standard group, a soft pointer to every layer in the
              // database is appended after whatever data that Xrecord already holds.
              if (nStdGrp != ObjectId.Null)
              {
                Xrecord oStdGrp = _tr.GetObject(nStdGrp, OpenMode.ForWrite) as Xrecord;
                ResultBuffer oDataStdGrp = null;
                // Reading Data on a fresh Xrecord can throw InvalidOperationException; that case
                // is treated as having no existing data.
                try { oDataStdGrp = oStdGrp.Data; } catch (InvalidOperationException ex)
                {
                  string strEx = ex.Message;
                }
                oList = oDataStdGrp != null ? new TypedValueCollection(oDataStdGrp) : new TypedValueCollection(); // Fresh Xrecord
                foreach (var oLayer in Layer.ListOf(_db, _tr))
                {
                  oList.Add(new TypedValue((int)DxfCode.SoftPointerId, oLayer));
                }
                oStdGrp.Data = oList;
                oStdGrp.Dispose();
                if (oDataStdGrp != null) oDataStdGrp.Dispose();
              }
              // The theme properties are turned into typed values, with the new layer state and
              // the created groups passed in.
              oList = oImportTheme.Properties.Items.AsTypedValues(nLayerState, lstGroups);
              var oRefMode = oImportTheme.Properties.Items.GetFirstOfGC(72);
              // When the first group code 72 value is "1", soft pointers to the new theme's xref
              // groups are appended to the property data.
              if (oRefMode.Value == "1")
              {
                foreach (ObjectId nXRef in XrefLayerGroup.List(nNewTheme, _tr))
                {
                  oList.Add(new TypedValue((int)DxfCode.SoftPointerId, nXRef));
                }
              }
              oProperties.Data = oList;
              oProperties.Dispose();
              oGroups.Dispose();
              oTheme.Dispose();
            }
          }
          oThemes.Dispose();
        });
        oFile = null;
      }
      return nNewTheme;
    }

    /// <summary>
    /// Collects the name attribute of each ScDbLayerTheme element. Any error, such as a missing
    /// file, malformed XML or a theme without a name, ends the scan and returns whatever names were
    /// gathered so far, possibly none.
    /// </summary>
    public static IEnumerable<string> GetNames(string strFile)
    {
      List<string> lstReturn = new List<string>();
      try
      {
        var _o = XmlBase.CreateNoDtd();
        // Disabling character checking lets files containing characters that are not valid XML
        // still load.
        _o.CheckCharacters = false;
        using (var oStream = System.Xml.XmlReader.Create(strFile, _o))
        {
          System.Xml.XmlDocument oDoc = new System.Xml.XmlDocument();
          oDoc.Load(oStream);
          foreach (System.Xml.XmlNode oNode in oDoc.GetElementsByTagName("ScDbLayerTheme"))
          {
            lstReturn.Add(oNode.Attributes["name"].Value);
          }
          oDoc = null;
          oStream.Close();
        }
      }
      catch { }
      return lstReturn;
    }

    /// <summary>
    /// Returns null when the file is missing or cannot be deserialized. Opening with
    /// FileShare.ReadWrite allows reading a file that another process has open for writing.
    /// </summary>
    public static LTMExportFile Open(string strFile)
    {
      if (File.Exists(strFile))
      {
        LTMExportFile oExportFile = null;
        using (var oStream = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
          var _o = XmlBase.CreateNoDtd();
          _o.CheckCharacters = false;
          using (var oFile = System.Xml.XmlReader.Create(oStream, _o))
          {
            try
            {
              XmlSerializer oXml = new XmlSerializer(typeof(LTMExportFile));
              oExportFile = (LTMExportFile)oXml.Deserialize(oFile);
            }
            catch (Exception ex)
            {
              string strEx = ex.Message;
            }
            oFile.Close();
          }
          oStream.Close();
        }
        return oExportFile;
      }
      else return null;
    }
  }
}
