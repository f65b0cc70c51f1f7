/*
 * Exports one layer theme from the database that owns it into an XML file. Inside a transaction it
 * reads the theme dictionary's "Properties" Xrecord and each entry of its "Groups" dictionary.
 * From these it builds an LTMExportFile object graph, which XmlSerializer then writes out. Group
 * entries that XrefLayerGroup.GetName resolves to a name are stored as xref entries, and the rest
 * become named layer groups. The result flag is set only after the file has been written and found
 * on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;

namespace braraVia.LTM.XML
{
    public static partial class Template
    {
        /// <summary>
        /// Export a layer theme to the file specified by the file name
        /// </summary>
        /// <param name="nSourceTheme">Object id of the source theme in the database dictionary</param>
        /// <param name="strFileName">Name of the XML file to export to</param>
        /// <returns>Export was successfull or not</returns>
        public static bool Export(ObjectId nSourceTheme, string strFileName)
        {
            bool isSuc = false;

            // The database comes from the ObjectId itself, so the theme may belong to any open
            // drawing, not only the current one; its document's full name is handed to the export
            // file.
            Database db = nSourceTheme.Database;
            Document oDoc = Docs.Get(db);

            TransactionHelper.RunIn(db, delegate(Transaction _tr)
            {
                LTMExportFile oExpFile = new LTMExportFile(Docs.FullName(oDoc));

                DBDictionary oThemeSource = _tr.GetObject(nSourceTheme, OpenMode.ForRead) as DBDictionary;

                // The theme keeps its dictionary name in the export, which Import can later match
                // by source name.
                ScDbLayerTheme oTheme = oExpFile.LayerThemes.Add(ExtDic.GetName(oThemeSource));

                Xrecord xrProperties = ExtDic.GetXrecord(_tr, oThemeSource, "Properties");
                // A theme without a "Properties" record is still exported, just with an empty
                // property list.
                if (xrProperties != null)
                    oTheme.Properties.Items.AddRange(LTMExportProperties.FromData(xrProperties, false));

                DBDictionary oGroups = ExtDic.GetDictionary(_tr, oThemeSource, "Groups");
                if (oGroups != null)
                {
                    ScDbThemeXrefs oXrefs = oTheme.Xrefs;
                    ScDbLayerGroups oScGroups = oTheme.Groups;
                    foreach (DBDictionaryEntry entry in oGroups)
                    {
                        string strName = XrefLayerGroup.GetName(entry.Value, _tr);       //get name
                        // A non-null name marks an xref group, whose properties go under Xrefs
                        // instead of Groups.
                        if (strName != null)                                              //is it xref?
                        {
                            ScDbThemeXref xref = oXrefs.Add(strName);           //add
                            Xrecord xr = _tr.GetObject(entry.Value, OpenMode.ForRead) as Xrecord;   //open
                            xref.Items.AddRange(LTMExportProperties.FromData(xr, true));//read
                            xr.Dispose();                                       //close
                        }
                        else
                        {
                            Xrecord xr = _tr.GetObject(entry.Value, OpenMode.ForRead) as Xrecord;   //open
                            strName = ExtDic.GetName(xr);                       //get name
                            ScDbLayerGroup group = oScGroups.Add(strName);      //add
                            group.Items.AddRange(LTMExportProperties.FromData(xr, true));//read
                            xr.Dispose();                                       //close
                        }
                    }
                }

                try
                {
                    // FileMode.Create replaces any existing file of that name.
                    using (FileStream theWriter = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        using (TextWriter writer = new StreamWriter(theWriter))
                        {
                            XmlSerializer xWriter = new XmlSerializer(typeof(LTMExportFile));
                            xWriter.Serialize(writer, oExpFile);

                            writer.Close();
                        }
                        theWriter.Close();
                    }

                    // Any exception during writing is caught below, leaving isSuc false.
                    isSuc = File.Exists(strFileName);
                }
                catch (Exception ex)
                {
                    string strError = ex.Message;
                }
            });

            return isSuc;
        }
    }
}
