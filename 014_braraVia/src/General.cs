using System;
using Microsoft.Win32;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;
using braraVia.SelraTix;
using System.Linq;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using static braraVia.AutoCAD.Docs;

#if LTM_SCASSEMBLY // one copy of ScAssembly: 032's is built
namespace braraVia
{
    class ScAssembly
    {

        public static void DllRegister(Assembly oAssembly)
        {
            // Get our attribute
            System.Attribute desc_attr = System.Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyDescriptionAttribute));

            // The key lives under the CAD product's registry root, in the Applications subkey,
            // named after the assembly.
            string regpath = AcadApp.AcadKey + "\\Applications\\" + oAssembly.GetName().Name;
            // This throws if the assembly has no AssemblyDescriptionAttribute, because the cast
            // result is null.
            string description = ((AssemblyDescriptionAttribute)desc_attr).Description;

            // User key stores overrides to machine key
            RegistryKey oMainKey = Registry.CurrentUser;
            RegistryKey subkey = oMainKey.OpenSubKey(regpath, true);
            if (subkey == null)
                subkey = oMainKey.CreateSubKey(regpath);

            subkey.SetValue("Description", description, RegistryValueKind.String);
            subkey.SetValue("LOADER", oAssembly.Location);
            // LOADCTRLS and MANAGED are the flags the host reads to load this as a managed
            // application.
            subkey.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
            subkey.SetValue("MANAGED", 1, RegistryValueKind.DWord);

            subkey.Close();
        }

        public static void DllUnRegister(Assembly oAssembly)
        {
            RegistryKey key = Registry.CurrentUser;
            string AcadKey = AcadApp.AcadKey;
            string assemblyName = oAssembly.GetName().Name;
            RegistryKey scApp = key.OpenSubKey(AcadKey + "\\Applications\\" + assemblyName);
            if (scApp != null)
            {
                // The key is opened read-only only to check that it exists. The parent is then
                // reopened writable so the subkey can be deleted.
                scApp.Close();
                scApp = key.OpenSubKey(AcadKey + "\\Applications", true);
                try
                {
                    scApp.DeleteSubKey(assemblyName);
                }
                catch
                {
                    //It's ok, the key is missing
                }
                scApp.Close();
            }
        }

    }
}
#endif

namespace braraVia.LTM
{
    /// <summary>
    /// Helper methods for LTM data in the GC Values.
    /// </summary>
    public static class LTMDataExtension
    {
        /// <summary>
        /// Remove missing layer ids.
        /// </summary>
        /// <param name="values">Data values.</param>
        public static void RemoveMissingLayers(this GCValues values)
        {
            DxfCodeValue nextObj = DxfCodeExtension.CreateValue(DxfCode.SoftPointerId, ObjectId.Null);
            // Each pass removes one run that starts at a null soft pointer (330) and ends before
            // the next 330 code, or at the end of the values when there is none. The loop ends
            // only once no null 330 value is left.
            while (values.Contains(nextObj))
            {
                int objcontIndex = values.IndexOf(nextObj);
                // The search starts after the null pointer, so the run ends before the next 330.
                int type330Index = values.IndexOf(DxfCode.SoftPointerId, objcontIndex + 1);
                if (type330Index >= 0) values.RemoveItems(objcontIndex, type330Index - objcontIndex);
                else values.RemoveItems(objcontIndex, values.Count - objcontIndex);
            }
        }
    }

    /// <summary>
    /// List of properties for LTM.
    /// </summary>
    public class LTMExportProperties : List<LTMExportProperty>
    {
        /// <summary>
        /// New instance.
        /// </summary>
        public LTMExportProperties() { }

        public void Add(int nGC, string strType, string strValue)
        {
            Add(new LTMExportProperty(nGC, strType, strValue));
        }

        /// <summary>
        /// Return all of a given group code.
        /// </summary>
        /// <param name="nGC">Group code.</param>
        /// <returns>Items.</returns>
        public List<LTMExportProperty> GetAllOfGC(int nGC)
        {
            return this.Cast<LTMExportProperty>().Where(oProp => oProp.GroupCode == nGC).ToList();
        }

        /// <summary>
        /// Return first item with given group code.
        /// </summary>
        /// <param name="nGC">Group code.</param>
        /// <returns>Item or null.</returns>
        public LTMExportProperty GetFirstOfGC(int nGC)
        {
            return this.Cast<LTMExportProperty>().Where(oProp => oProp.GroupCode == nGC).FirstOrDefault();
        }

        /// <summary>
        /// Return all of a given type.
        /// </summary>
        /// <param name="strType">Type.</param>
        /// <returns>Items.</returns>
        public List<LTMExportProperty> GetAllOfType(string strType)
        {
            return this.Cast<LTMExportProperty>().Where(oProp => oProp.Type == strType).ToList();
        }

        /// <summary>
        /// Return first item with given type.
        /// </summary>
        /// <param name="strType">Type.</param>
        /// <returns>Item or null.</returns>
        public LTMExportProperty GetFirstOfType(string strType)
        {
            return this.Cast<LTMExportProperty>().Where(oProp => oProp.Type == strType).FirstOrDefault();
        }

        /// <summary>
        /// New instance from data Xrecord.
        /// </summary>
        /// <param name="oRec">Export property set.</param>
        /// <param name="isTemplate">True if args are from template.</param>
        /// <param name="_tr">Transaction.</param>
        public LTMExportProperties(Xrecord oRec, bool isTemplate, Transaction _tr) : this()
        {
            ResultBuffer rb = oRec.Data;
            if (rb != null)
            {
                TypedValue[] tvs = rb.AsArray();
                if (tvs.Length > 0)
                {
                    foreach (TypedValue tv in tvs)
                    {
                        // Every typed value is added once, even when no branch below sets a type.
                        // Those entries keep type "" and are skipped or left unmatched on import.
                        // Template tags for layers, themes, states and xrefs are the only values
                        // dropped entirely.
                        short tc = tv.TypeCode;
                        object val = tv.Value;
                        string type = "";
                        string vals = "";

                        // check template args
                        if (isTemplate) if (tc == 330) type = "";

                        // Integer codes of any width are stored as "integer". AttachTo writes them
                        // back as Int32, except code 440, which goes back as Int64.
                        if (val is int || val is short || val is long)
                        {
                            type = "integer";
                            vals = val.ToString();
                        }
                        else if (val is double)
                        {
                            type = "double";
                            vals = val.ToString();
                        }
                        else if (val is string)
                        {
                            type = "char";
                            vals = val.ToString();
                        }
                        else if (val is ObjectId)
                        {
                            ObjectId oId = (ObjectId)val;
                            // Only the class name decides how an object id is turned into a name.
                            // Ids of any other class keep an empty type and value.
                            string name = oId.ObjectClass.Name;
                            if (name == "AcDbLayerTableRecord")
                            {
                                // skip template tags
                                if (isTemplate) continue;

                                type = "layer";
                                LayerTableRecord oLay = _tr.GetObject(oId, OpenMode.ForRead) as LayerTableRecord;
                                vals = oLay.Name;
                                oLay.Dispose(); oLay = null;
                            }
                            else if (name == "AcDbLinetypeTableRecord")
                            {
                                type = "ltype";
                                LinetypeTableRecord oLTyp = _tr.GetObject(oId, OpenMode.ForRead) as LinetypeTableRecord;
                                vals = oLTyp.Name;
                                oLTyp.Dispose(); oLTyp = null;
                            }
                            else if (name == "AcDbDictionary") // theme
                            {
                                // skip template tags
                                if (isTemplate) continue;

                                type = "theme";
                                DBDictionary oTheme = _tr.GetObject(oId, OpenMode.ForRead) as DBDictionary;
                                vals = oTheme.GetName();
                                oTheme.Dispose(); oTheme = null;
                            }
                            else if (!oId.IsErased && !oId.IsEffectivelyErased && (name == "AcDbXrecord"))
                            {
                                Xrecord oXr = _tr.GetObject(oId, OpenMode.ForRead) as Xrecord;
                                ObjectId idParent = oXr.OwnerId;
                                DBDictionary oDict = _tr.GetObject(idParent, OpenMode.ForRead) as DBDictionary;
                                vals = oDict.GetName();
                                // The owning dictionary's name tells a layer state
                                // (ACAD_LAYERSTATES) apart from an xref group (ScDbLayerthemes).
                                // Any other owner counts as a plain layer group.
                                if (vals == "ACAD_LAYERSTATES") // state
                                {
                                    // skip template tags
                                    if (isTemplate) continue;

                                    type = "state";
                                    vals = oXr.GetName();
                                }
                                else if (vals == "ScDbLayerthemes") // xref
                                {
                                    // skip template tags
                                    if (isTemplate) continue;

                                    type = "xref";
                                    vals = XrefLayerGroup.GetName(oXr, _tr);
                                }
                                else // Standardgruppe
                                {
                                    type = "group";
                                    vals = oXr.GetName();
                                }
                                oDict.Dispose();
                                oXr.Dispose();
                            }
                        }
                        Add(tc, type, vals);
                    }
                }
            }
        }

        /// <summary>
        /// New instance from data Xrecord.
        /// </summary>
        /// <param name="oRec">Export property set.</param>
        /// <param name="isTemplate">True if args are from template.</param>
        public static LTMExportProperties FromData(Xrecord oRec, bool isTemplate = false)
        {
            LTMExportProperties oProps = new LTMExportProperties();
            // The instance created first is returned unchanged if the delegate never runs.
            // Otherwise it is replaced by the one built inside the transaction, because the object
            // ids can only be resolved inside it.
            TransactionHelper.RunIn(oRec.Database, _tr =>
            {
                oProps = new LTMExportProperties(oRec, isTemplate, _tr);
            }
            );

            return oProps;
        }

        /// <summary>
        /// Return as TypedValues.
        /// </summary>
        /// <param name="nState">Id of state object.</param>
        /// <param name="lstGroups">List of availabe layer groups.</param>
        /// <returns>TypedValues.</returns>
        public TypedValueCollection AsTypedValues(ObjectId nState, LayerGroupCollection lstGroups)
        {
            TypedValueCollection coll = new TypedValueCollection();
            foreach (LTMExportProperty oProp in this)
            {
                // remove empty args
                if (oProp.Type == "") continue;

                // Code 341 is never taken from the stored value. It is always replaced by the id
                // of the state object given by the caller.
                if (oProp.GroupCode == 341) coll.Add(new TypedValue(341, nState)); // state handle

                else oProp.AttachTo(coll, lstGroups);
            }
            return coll;
        }

        /// <summary>
        /// Return as TypedValues without a state object (ignore 341).
        /// </summary>
        /// <param name="lstGroups">List of availabe layer groups.</param>
        /// <returns>TypedValues.</returns>
        public TypedValueCollection AsTypedValues(LayerGroupCollection lstGroups)
        {
            TypedValueCollection coll = new TypedValueCollection();
            // Unlike the overload above, empty types and code 341 get no special handling.
            // AttachTo just drops anything it cannot map.
            this.ForEach(oProp => oProp.AttachTo(coll, lstGroups));
            return coll;
        }

    }

    /// <summary>
    /// Holds a single property from an export xrecord data.
    /// </summary>
    [Serializable]
    public class LTMExportProperty
    {
        /// <summary>
        /// Group code.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("gc")]
        public int GroupCode { get; set; }

        /// <summary>
        /// String from xml.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("type")]
        public string Type { get; set; }

        /// <summary>
        /// Property value. String from xml.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Value { get; set; }

        [System.Xml.Serialization.XmlText]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string ValueData
        {
            // Ampersands are written as "#amp;" in the XML text and turned back on read. A literal
            // "#amp;" already in a value therefore comes back as "&". A null value is written as
            // empty text.
            get { return Value == null ? "" : Value.Replace("&", "#amp;"); }
            // A null or empty text is kept as it is, so no Replace is called on null when the
            // element has no text.
            set { Value = string.IsNullOrEmpty(value) ? value : value.Replace("#amp;", "&"); }
        }

        /// <summary>
        /// New instance.
        /// </summary>
        public LTMExportProperty() { }

        /// <summary>
        /// New instance.
        /// </summary>
        /// <param name="nGC">Group code.</param>
        /// <param name="strType">Type.</param>
        /// <param name="strValue">Value.</param>
        public LTMExportProperty(int nGC, string strType, string strValue)
        {
            GroupCode = nGC;
            Type = strType;
            Value = strValue;
        }

        /// <summary>
        /// Attach to TypedValueCollection.
        /// </summary>
        /// <param name="coll">TypedValueCollection to attach.</param>
        /// <param name="lstGroups">Collection of layer groups.</param>
        /// <returns>True if parameter was found and attached.</returns>
        public bool AttachTo(TypedValueCollection coll, LayerGroupCollection lstGroups)
        {
            bool fOk = true;
            // The order of these checks matters. "char" wins over any group code, and code 440 is
            // read as Int64 before the "integer" check would narrow it to Int32. Convert throws if
            // the value text is not a number.
            if (Type == "char") coll.Add(new TypedValue(GroupCode, Value));
            else if (GroupCode == 440) coll.Add(new TypedValue(440, Convert.ToInt64(Value)));
            else if (Type == "integer") coll.Add(new TypedValue(GroupCode, Convert.ToInt32(Value)));
            else if (Type == "double") coll.Add(new TypedValue(GroupCode, Convert.ToDouble(Value)));
            else if (GroupCode == 330 && lstGroups.ContainsGroup(Value)) coll.Add(new TypedValue(330, lstGroups[Value]));
            else fOk = false; // group name not found die komplett gruppe wurde nicht angelegt
            return fOk;
        }
    }

    /// <summary>
    /// Holds properties of a single Layergroup.
    /// </summary>
    [Serializable]
    public class ScDbLayerGroup
    {
        private LTMExportProperties _Items;

        [System.Xml.Serialization.XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Properties from Xrecord.
        /// </summary>
        [System.Xml.Serialization.XmlElement("property")]
        public LTMExportProperties Items 
        {
            get { return _Items; }
            set { _Items = value; }
        }

        /// <summary>
        /// New instance.
        /// </summary>
        public ScDbLayerGroup()
        {
            _Items = new LTMExportProperties();
        }

        /// <summary>
        /// New instance.
        /// </summary>
        /// <param name="strName">Layergroup name.</param>
        public ScDbLayerGroup(string strName)
        {
            Name = strName;
            _Items = new LTMExportProperties();
        }

        /// <summary>
        /// Set Xrecord properties.
        /// </summary>
        /// <param name="_tr">Transaction.</param>
        /// <param name="lstGroups">List of all available Layergroups.</param>
        public void SetProperties(Transaction _tr, LayerGroupCollection lstGroups)
        {
            // An empty property list leaves the existing xrecord data untouched instead of
            // clearing it.
            if (Items.Count > 0)
            {
                string strName = Name;
                // Groups not present in the drawing's collection are skipped without notice.
                if (lstGroups.ContainsGroup(strName))
                {
                    TypedValueCollection coll = new TypedValueCollection();
                    Items.ForEach(oProp => oProp.AttachTo(coll, lstGroups));
                    Xrecord oRec = _tr.GetObject(lstGroups[strName], OpenMode.ForWrite) as Xrecord;
                    // This replaces the whole data of the xrecord. Properties that could not be
                    // attached are lost.
                    oRec.Data = (ResultBuffer)coll;
                    oRec.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Holds all Layergroups in export.
    /// </summary>
    [Serializable]
    public class ScDbLayerGroups
    {
        private List<ScDbLayerGroup> _Items;        

        /// <summary>
        /// All Layergroups.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ScDbLayerGroup")]
        public List<ScDbLayerGroup> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        /// <summary>
        /// New instance.
        /// </summary>
        public ScDbLayerGroups()
        {
            _Items = new List<ScDbLayerGroup>();
        }

        /// <summary>
        /// Add a group.
        /// </summary>
        /// <param name="strName">Layergroup name to add.</param>
        /// <returns>New instance.</returns>
        public ScDbLayerGroup Add(string strName)
        {
            ScDbLayerGroup oGroup = new ScDbLayerGroup(strName);
            Items.Add(oGroup);
            return oGroup;
        }
    }

    /// <summary>
    /// Holds properties of a layerstate.
    /// </summary>
    [Serializable]
    public class ScDbLayerState
    {
        private LTMExportProperties _Items;

        /// <summary>
        /// Properties from Xrecord.
        /// </summary>
        [System.Xml.Serialization.XmlElement("property")]
        public LTMExportProperties Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        /// <summary>
        /// New instance.
        /// </summary>
        public ScDbLayerState()
        {
            _Items = new LTMExportProperties();
        }
    }

    /// <summary>
    /// Holds all data of a layer theme.
    /// </summary>
    [Serializable]
    public class ScDbLayerTheme
    {
        [System.Xml.Serialization.XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// True if layer theme does contain xrefs.
        /// </summary>
        public bool HasXrefs { get { return Xrefs.Items.Count > 0; } }

        /// <summary>
        /// Theme properties.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ThemeProperties")]
        public ScDbThemeProperties Properties { get; set; }

        /// <summary>
        /// Layerstate properties.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ScDbLayerState")]
        public ScDbLayerState LayerStateData { get; set; }

        /// <summary>
        /// Groups properties.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ScDbLayerGroups")]
        public ScDbLayerGroups Groups { get; set; }

        /// <summary>
        /// Xrefs properties.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ScDbThemeXrefs")]
        public ScDbThemeXrefs Xrefs { get; set; }

        /// <summary>
        /// New instance.
        /// </summary>
        public ScDbLayerTheme()
        {
            Properties = new ScDbThemeProperties();
            LayerStateData = new ScDbLayerState();
            Groups = new ScDbLayerGroups();
            Xrefs = new ScDbThemeXrefs();
        }

        /// <summary>
        /// New instance.
        /// </summary>
        /// <param name="strName">Theme name.</param>
        public ScDbLayerTheme(string strName)
        {
            Name = strName;
            Properties = new ScDbThemeProperties();
            LayerStateData = new ScDbLayerState();
            Groups = new ScDbLayerGroups();
            Xrefs = new ScDbThemeXrefs();
        }
    }

    /// <summary>
    /// Holds ALL data of ALL layer themes.
    /// </summary>
    [Serializable]
    public class ScDbLayerThemes
    {
        private List<ScDbLayerTheme> _Items;

        /// <summary>
        /// All Layerthemes.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ScDbLayerTheme")]
        public List<ScDbLayerTheme> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        /// <summary>
        /// New instance.
        /// </summary>
        public ScDbLayerThemes()
        {
            _Items = new List<ScDbLayerTheme>();
        }

        /// <summary>
        /// Adds a new layer theme.
        /// </summary>
        /// <param name="strName">Layertheme name.</param>
        /// <returns>New instance.</returns>
        public ScDbLayerTheme Add(string strName)
        {
            ScDbLayerTheme oTheme = new ScDbLayerTheme(strName);
            Items.Add(oTheme);
            return oTheme;
        }

        /// <summary>
        /// True if theme is found.
        /// </summary>
        public bool Contains(string strThemeName)
        {
            // Theme names are compared upper-cased. A null name, either as the argument or on a
            // stored theme, throws here.
            strThemeName = strThemeName.ToUpper();
            return _Items.Any(oTheme => oTheme.Name.ToUpper() == strThemeName);
        }

        /// <summary>
        /// Return a single theme.
        /// </summary>
        /// <param name="strThemeName"></param>
        /// <returns>Layer theme or null if not found.</returns>
        public ScDbLayerTheme this[string strThemeName]
        {
            get
            {
                if (Contains(strThemeName))
                {
                    strThemeName = strThemeName.ToUpper();
                    return _Items.Where(oTheme => oTheme.Name.ToUpper() == strThemeName).FirstOrDefault();
                }
                else return null;
            }
        }
    }

    /// <summary>
    /// Holds exported Data for LTM.
    /// </summary>
    [Serializable]
    public class ScDbLTMProperties
    {
        private LTMExportProperties _Items;

        /// <summary>
        /// Properties from Xrecord.
        /// </summary>
        [System.Xml.Serialization.XmlElement("property")]
        public LTMExportProperties Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        /// <summary>
        /// New instance.
        /// </summary>
        public ScDbLTMProperties()
        {
            _Items = new LTMExportProperties();
        }
    }

    /// <summary>
    /// Holds properties of a single theme.
    /// </summary>
    [Serializable]
    public class ScDbThemeProperties
    {
        private LTMExportProperties _Items;

        /// <summary>
        /// Properties from Xrecord.
        /// </summary>
        [System.Xml.Serialization.XmlElement("property")]
        public LTMExportProperties Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        /// <summary>
        /// New instance.
        /// </summary>
        public ScDbThemeProperties()
        {
            _Items = new LTMExportProperties();
        }
    }

    /// <summary>
    /// Holds properties of a single xref.
    /// </summary>
    [Serializable]
    public class ScDbThemeXref
    {
        private LTMExportProperties _Items;

        [System.Xml.Serialization.XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Properties from Xrecord.
        /// </summary>
        [System.Xml.Serialization.XmlElement("property")]
        public LTMExportProperties Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        /// <summary>
        /// New instance.
        /// </summary>
        public ScDbThemeXref()
        {
            _Items = new LTMExportProperties();
        }

        /// <summary>
        /// New instance.
        /// </summary>
        /// <param name="strName">Xref name.</param>
        public ScDbThemeXref(string strName)
        {
            Name = strName;
            _Items = new LTMExportProperties();
        }
    }

    /// <summary>
    /// Holds all Xrefs in export.
    /// </summary>
    [Serializable]
    public class ScDbThemeXrefs
    {
        private List<ScDbThemeXref> _Items;

        /// <summary>
        /// All Xrefs.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ScDbThemeXref")]
        public List<ScDbThemeXref> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        /// <summary>
        /// New instance.
        /// </summary>
        public ScDbThemeXrefs()
        {
            _Items = new List<ScDbThemeXref>();
        }

        /// <summary>
        /// Add a xref.
        /// </summary>
        /// <param name="strName">Xref name to add.</param>
        /// <returns>New instance.</returns>
        public ScDbThemeXref Add(string strName)
        {
            ScDbThemeXref oXref = new ScDbThemeXref(strName);
            Items.Add(oXref);
            return oXref;
        }
    }

    /// <summary>
    /// IxvaTro extension class.
    /// </summary>
    public class IxvaTroExtension : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        [CommandMethod("IxvaTroTest")]
        public static void CmdTestLTM()
        {
        }

        [CommandMethod("IxvaTroRegister", CommandFlags.NoHistory)]
        public static void CmdScDllRegister()
        {
            ScAssembly.DllRegister(Assembly.GetExecutingAssembly());
        }

        [CommandMethod("IxvaTroUnRegister", CommandFlags.NoHistory)]
        public static void CmdScDllUnRegister()
        {
            ScAssembly.DllUnRegister(Assembly.GetExecutingAssembly());
        }

        [LispFunction("ltm_register")]
        public static void LispScDllRegister(ResultBuffer rb)
        {
            CmdScDllRegister();
        }

        [LispFunction("ltm_unregister")]
        public static void LispScDllUnRegister(ResultBuffer rb)
        {
            CmdScDllUnRegister();
        }

        public void Initialize()
        {
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage("\n" + braraVia.Properties.Version.Name + "-Layerthemen-Manager wird geladen...");
        }

        public void Terminate()
        {
        }
        static void WriteLog(string strLisp, ResultBuffer rb)
        {
            ScError.AddLisp(strLisp, rb == null ? "<leer>" : rb.AsString());

        }


        [LispFunction("ltm_import_getnames")]
        public static ResultBuffer LispLTMGetNames(ResultBuffer rb)
        {
            WriteLog("ltm_import_getnames", rb);
            if (rb != null)
            {
                TypedValue[] tvs = rb.AsArray();
                // Expects exactly one text argument, the file name. Any other argument shape, or a
                // missing file, returns nil.
                if (tvs.Length == 1 && tvs[0].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = tvs[0].Value.ToString();
                    if (System.IO.File.Exists(strFilename))
                    {
                        IEnumerable<string> lstThemes = LTMExportFile.GetNames(strFilename);
                        // An empty list of names returns nil instead of an empty list.
                        if (lstThemes != null && lstThemes.Count() > 0) return lstThemes.CreateResultBuffer();
                        else return null;
                    }
                    else return null;
                }
                else return null;
            }
            else
                return null;
        }

        [LispFunction("ltm_export_template")]
        public static bool LispLTMExportTemplate(ResultBuffer rb)
        {
            WriteLog("ltm_export_template", rb);
            if (rb != null)
            {
                TypedValue[] args = rb.AsArray();
                // Arguments are (theme, file). The theme is given either by name or as a
                // dictionary ObjectId.
                if (args.Length == 2 && args[1].TypeCode == (int)LispDataType.Text && (args[0].TypeCode == (int)LispDataType.Text || args[0].TypeCode == (int)LispDataType.ObjectId))
                {
                   
                    string strFile = args[1].Value.ToString();
                    ObjectId oIdTheme = ObjectId.Null;
                    if (args[0].TypeCode == (int)LispDataType.Text) oIdTheme = LayerThemesManager.GetTheme(args[0].Value.ToString());
                    else if (((ObjectId)args[0].Value).ObjectClass.Name == "AcDbDictionary") oIdTheme = (ObjectId)args[0].Value;
                    if (oIdTheme != ObjectId.Null) return LTMExportFile.Export(oIdTheme, strFile);
                    else return false;
                }
                else return false;
            }
            else
                return false;

        }

        [LispFunction("ltm_import_template")]
        public static object LispLTMImportTemplate(ResultBuffer rb)
        {
            WriteLog("ltm_import_template", rb);
            if (rb != null)
            {
                TypedValue[] args = rb.AsArray();
                int nArgs;
                // Arguments are (file, theme name) plus an optional third text argument that is
                // passed on to Import.
                if ((nArgs = args.Length) == 2 || nArgs == 3) if (args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text && (nArgs == 2 || args[2].TypeCode == (int)LispDataType.Text)) // filename, nameTheme
                    {
                        string strFile = args[0].Value.ToString();
                        string strNameTheme = args[1].Value.ToString();
                        ObjectId oIdTheme;

                        // The document has to be locked because this runs from a Lisp call that
                        // changes the database.
                        using (CurrentDoc.LockDocument())
                        {
                            if (nArgs == 2) oIdTheme = LTMExportFile.Import(strFile, strNameTheme);
                            else oIdTheme = LTMExportFile.Import(strFile, strNameTheme, args[2].Value.ToString());
                        }

                        if (oIdTheme != ObjectId.Null) return oIdTheme;
                        else return null;
                    }
                    else return null;
                else return null;
            }
            else
                return null;
        }

        [LispFunction("ltm_data_set")]
        public static bool LispLTMDataSet(ResultBuffer rb)
        {
            bool fOk = false;

            if (rb != null)
            {
                TypedValue[] args = rb.AsArray();
                if (args.Length>0 && args[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    ObjectId oId = (ObjectId)args[0].Value;
                    // Only XRECORD objects are written. The values are read from index 1 onward,
                    // after the object id.
                    if (oId.ObjectClass.DxfName == "XRECORD")
                    {
                        int i = 0;
                        GCValues oValues = args.GetGCValues(out i, 1);
                        using (CurrentDoc.LockDocument())
                        using (Transaction _tr = CurrentDb.TransactionManager.StartTransaction())
                        {
                            Xrecord oRec = _tr.GetObject(oId, OpenMode.ForWrite) as Xrecord;
                            if (oRec != null)
                            {
                                try
                                {
                                    // When no values are parsed, the data is cleared to an empty
                                    // buffer.
                                    oRec.Data = oValues != null ? oValues.ToResultBuffer() : new ResultBuffer();
                                    _tr.Commit();
                                    fOk = true;
                                }
                                catch (Autodesk.AutoCAD.Runtime.Exception e)
                                {
                                    string strValues = string.Empty;
                                    if (oValues != null) strValues = oValues.ToString();
                                    string strMessage = "Kann XRecordData nicht an das Objekt " + oRec.Handle.Value.ToString("X") + " schreiben (" + strValues + "): " + e.Message;
                                    ScError.Add("ltm_data_set", strMessage, "Meldung");
                                    CurrentEd.WriteMessage("\r\n" + strMessage);
                                }
                            }
                        }
                    }
                }
            }
            return fOk;
        }
    }
    
    /// <summary>
    /// Keys are always stored upper-cased, which makes every lookup case-insensitive. Null ids are
    /// never stored.
    /// </summary>
    public class LayerGroupCollection : Hashtable
    {
        /// <summary>
        /// Get the standard Layergroup Id. If there isn't an above a null Id will be returned.
        /// </summary>
        public ObjectId StandardGroup
        {
            get
            {
                string strGroup = LayerThemesManager.StandardLayerGroupName;
                if (ContainsGroup(strGroup)) return this[strGroup];
                else return ObjectId.Null;
            }
        }

        /// <summary>
        /// Return a single group.
        /// </summary>
        /// <param name="strGroupName">Name of the group.</param>
        /// <returns>Id or null if not found.</returns>
        public new ObjectId this[string strGroupName]
        {
            get
            {
                // The name is upper-cased before lookup. A missing group gives ObjectId.Null
                // instead of null.
                if (ContainsKey(strGroupName.ToUpper())) return (ObjectId)base[strGroupName.ToUpper()];
                else return ObjectId.Null;
            }
        }

        private void Add(object strName, object nGroupId)
        {
            // Values that are not a string and a non-null ObjectId are ignored silently instead of
            // being added.
            if (strName is string && nGroupId is ObjectId && (ObjectId)nGroupId != ObjectId.Null) base.Add(strName.ToString().ToUpper(), nGroupId);
        }

        /// <summary>
        /// Add a new group to List.
        /// </summary>
        /// <param name="strName">Group name.</param>
        /// <param name="nGroupId">Id of Xrecord.</param>
        public void Add(string strName, ObjectId nGroupId)
        {
            // The Hashtable throws on a duplicate name, including names that differ only in case.
            if (nGroupId != ObjectId.Null) base.Add(strName.ToUpper(), nGroupId);
        }

        /// <summary>
        /// Add a new group to List.
        /// </summary>
        /// <param name="strName">Name of the group.</param>
        /// <param name="oGroups">Group dictionary.</param>
        /// <param name="_tr">Transaction.</param>
        public void Add(string strName, DBDictionary oGroups, Transaction _tr)
        {
            // Creates the xrecord if it is missing. Like the other Add overloads, it throws when
            // the name is already in the collection.
            Xrecord oRec = ExtDic.GetOrCreateXrecord(_tr, oGroups, strName);
            if (oRec != null)
            {
                base.Add(strName.ToUpper(), oRec.ObjectId);
                oRec.Dispose();
            }
        }

        /// <summary>
        /// True if a group is found.
        /// </summary>
        /// <param name="strGroupName">Name of the groiup.</param>
        /// <returns>True if found, false if not.</returns>
        public bool ContainsGroup(string strGroupName)
        {
            return ContainsKey(strGroupName.ToUpper());
        }
    }

}
