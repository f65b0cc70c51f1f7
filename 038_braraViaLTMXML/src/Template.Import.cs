using System;
using System.Linq;
using System.IO;

using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;
using System.Collections.Generic;

namespace braraVia.LTM.XML
{
    public static partial class Template
    {
        /// <summary>
        /// Import an LTM template from an XML file to a new layer theme in the current database
        /// </summary>
        /// <param name="strFileName">Name of the file to import</param>
        /// <param name="strNewName">Name of the new layer theme in database</param>
        /// <param name="strSourceName">Name of the theme in the file to import, if the file holds several</param>
        /// <returns>ObjectId of the newly imported theme</returns>
        public static ObjectId Import(string strFileName, string strNewName, string strSourceName = null)
        {
            ObjectId nNewTheme = ObjectId.Null;

            LTMExportFile oTbl = null;
            // An invalid, unreadable or empty template gives ObjectId.Null instead of an
            // exception.
            if (!File.Exists(strFileName) || ((oTbl = LTMExportFile.Open(strFileName)) == null) || oTbl.LayerThemes.Items.Count <= 0)
                return nNewTheme;

            ScDbLayerTheme oImportTheme;
            // The source name is honoured only when the file holds more than one theme and that
            // name is present; otherwise the first theme is used, so an unknown name falls back
            // silently.
            if (oTbl.LayerThemes.Items.Count > 1 && strSourceName != null && oTbl.LayerThemes.Contains(strSourceName))
                oImportTheme = oTbl.LayerThemes[strSourceName];
            else
                oImportTheme = oTbl.LayerThemes.Items[0];

            Database _db = Docs.CurrentDb;
            // Open a transaction within the database of the current document
            // and check if there is any record in the Named Objects Dictionary
            // which is used to store Layer Themes
            TransactionHelper.Run(delegate(Transaction _tr)
            {
                LayerThemesManager oThemes = LayerThemesManager.Get(_db);
                DBDictionary dbThemes = _tr.GetObject(oThemes.Themes, OpenMode.ForWrite) as DBDictionary;
                // An existing theme of the same name is left untouched and the method returns
                // ObjectId.Null.
                if (!dbThemes.Contains(strNewName))
                {
                    DBDictionary dbThemeStorage = ExtDic.GetOrCreateDictionary(_tr, dbThemes, strNewName);//create
                    if (dbThemeStorage != null)
                    {
                        nNewTheme = dbThemeStorage.ObjectId;
                        Xrecord properties = ExtDic.GetOrCreateXrecord(_tr, dbThemeStorage, "Properties");//create
                        DBDictionary oGroups = ExtDic.GetOrCreateDictionary(_tr, dbThemeStorage, "Groups");//create

                        //create the current layer state even if we don't need it now, in order that it get initialized correctly
                        ObjectId nStateDict = LayerState.Create(strNewName, _db, _tr);

                        // All groups are created before any properties are set, because a group's
                        // properties may refer to other groups through lstGroups.
                        LayerGroupCollection lstGroups = new LayerGroupCollection();
                        //create both std and spec layers
                        oImportTheme.Groups.Items.ForEach(oImportGroup => lstGroups.Add(oImportGroup.Name, oGroups, _tr));
                        //set their properties
                        oImportTheme.Groups.Items.ForEach(oImportGroup => oImportGroup.SetProperties(_tr, lstGroups));

                        // Every layer in the drawing is appended as a soft pointer to the standard
                        // group, keeping any data it already holds; a template without a standard
                        // group leaves the layers unassigned.
                        ObjectId nStdOId = lstGroups.StandardGroup;
                        if (nStdOId != ObjectId.Null)
                        {
                            Xrecord oXrecord = _tr.GetObject(nStdOId, OpenMode.ForWrite) as Xrecord;
                            ResultBuffer oRb = oXrecord.Data;
                            if (oRb == null)
                                oRb = new ResultBuffer();

                            foreach (ObjectId nLayer in braraVia.AutoCAD.Layer.ListOf(_db, _tr))
                                oRb.Add(new TypedValue((int)DxfCode.SoftPointerId, nLayer));

                            oXrecord.Data = oRb;
                            oXrecord.Dispose();
                            oRb.Dispose();
                        }

                        // The theme properties are built after the groups exist, since the
                        // conversion needs the layer state dictionary and the group collection.
                        ResultBuffer rb = oImportTheme.Properties.Items.ToResultBuffer(nStateDict, lstGroups);
                        // When the use-xref property is "1", the xref layer groups of the new
                        // theme are appended as soft pointers to its properties.
                        if (oImportTheme.Properties.Items.GetFirstOfGC(enumGroupCode.cUseXref).Value == "1")
                            foreach (ObjectId oId in XrefLayerGroup.List(nNewTheme, _tr))//add layers...
                                rb.Add(new TypedValue((int)DxfCode.SoftPointerId, oId));//... if xref inherited

                        properties.Data = rb;
                        rb.Dispose();
                        properties.Dispose();

                        oGroups.Dispose();

                        dbThemeStorage.Dispose();
                    }
                }
                dbThemes.Dispose();
            });

            return nNewTheme;
        }
    }
}
