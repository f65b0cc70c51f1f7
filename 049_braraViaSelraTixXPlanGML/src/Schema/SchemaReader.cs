/*
 * Reads an XPlanGML XSD schema with its included files, code lists and enumeration definitions
 * into in-memory feature types, attributes and value lists, then writes them into a copy of an
 * existing schema database. The calls must come in the order GetSchemaFiles, ReadSchema,
 * WriteSchema. The first loads _Documents, the second builds FeatureTypes and Enumerations from
 * them, and the third needs the read Version and the source database. ReadSchema restarts the
 * static id counters, so the ids written for feature types, attributes and value lists begin at 1.
 * Progress and load errors are reported through ProgressChanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace braraVia.SelraTix.XPlanGML.Schema
{
    /// <summary>Meldung des Schemaimports für das Protokoll</summary>
    public class SchemaReaderEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public SchemaReaderEventArgs(string message)
        {
            Message = message;
        }
    }

    /// <summary>
    /// Liest ein XPlanGML-Schema (die Basis-Schemadatei und die von ihr mit xsd:include eingebundenen Dateien, die
    /// Codelisten und die Definitionen der Enumerationswerte) und schreibt es in eine neue Schemadatenbank
    /// XPlanGML.V&lt;Version&gt;.db neben der zu kopierenden Datenbank (die Version als Zahl wie in SchemaVersion, "6.0" ergibt V6). Die Adressen sind URLs oder lokale Pfade.
    /// Regeln des Einlesens:
    /// - Featuretypen sind die globalen Elemente, deren Typ ein complexType des Schemas ist; Basistyp ist die Basis der
    ///   extension, substitutionGroup gml:AbstractObject (oder keine) kennzeichnet einen Datentyp.
    /// - Die erste Geometrie-Eigenschaft (gml:...PropertyType) gibt die Topologie (Surface/Polygon: Fläche,
    ///   Curve/LineString: Linie, Point: Punkt, Geometry: beliebig) und wird kein Attribut.
    /// - Attribute sind die Elemente der sequence: Enumerationen (simpleType mit enumeration), Codelisten (gml:CodeType
    ///   mit appinfo targetCodeList) und boolean sind Wertelisten (Association), Verweise auf Featuretypen
    ///   (X_PropertyType oder gml:ReferenceType mit appinfo targetElement) Kompositionen bzw. Listen von Features.
    ///   maxOccurs &gt; 1 ergibt eine Liste, minOccurs="0" ein optionales Attribut. Enumerationen kennzeichnen einen
    ///   Konvertierungsfall (ATT_ISIDENT), Codelisten detailliert (ATT_ISSONDER).
    /// - Der Plan eines Featuretyps ist der Plan, dessen Featuretyp dasselbe Präfix (z.B. "BP_") hat.
    /// - Codelisten: &lt;Codelisten&gt;/&lt;Name&gt;.xml, Definitionen: &lt;Definitionen&gt;/&lt;Enumeration&gt;.xml, je ein
    ///   GML-Wörterbuch (dictionaryEntry: identifier = Schlüssel, name = Kurzwert, description = Wert).
    /// </summary>
    public class SchemaReader
    {
        /// <summary>
        /// Geometry, measure and reference types and the dictionary entries are recognized only in
        /// this GML namespace. Types from any other namespace take the final branch of
        /// ReadProperty.
        /// </summary>
        private static readonly XNamespace gml = "http://www.opengis.net/gml/3.2";

        /// <summary>
        /// Kept parallel to SchemaFiles, with the base file first; ReadSchema works only on these
        /// loaded documents.
        /// </summary>
        private readonly List<XDocument> _Documents = new List<XDocument>();

        public string SchemaUrl { get; set; }
        public string CodelistUrl { get; set; }
        public string DefinitionsUrl { get; set; }
        /// <summary>Die zu kopierende Schemadatenbank (XPlanGML.v*.db)</summary>
        public string SourceDatabasefile { get; set; }
        /// <summary>Die geschriebene Schemadatenbank (nach WriteSchema)</summary>
        public string Databasefile { get; private set; }
        /// <summary>Die Konvertierungsfälle (mit Gruppen und Attributwerten) der zu kopierenden Datenbank übernehmen</summary>
        public bool ImportCases { get; set; }
        /// <summary>Die Exporttabelle übernehmen (nur mit den Konvertierungsfällen)</summary>
        public bool ImportExporttable { get; set; }
        /// <summary>Die Importtabelle übernehmen (nur mit den Konvertierungsfällen)</summary>
        public bool ImportImporttable { get; set; }

        public event EventHandler<SchemaReaderEventArgs> ProgressChanged;

        /// <summary>Die Schemadateien (die Basis-Schemadatei zuerst)</summary>
        public List<string> SchemaFiles { get; private set; }
        /// <summary>Die Version des Schemas (Attribut version der Basis-Schemadatei), z.B. "5.2"</summary>
        public string Version { get; private set; }
        public FeatureTypes FeatureTypes { get; private set; }
        public List<Enumeration> Enumerations { get; private set; }
        public IEnumerable<string> EnumerationNames { get { return Enumerations.Select(e => e.Name); } }

        /// <summary>
        /// Lists are created here so the properties are never null before ReadSchema runs.
        /// </summary>
        public SchemaReader()
        {
            SchemaFiles = new List<string>();
            FeatureTypes = new FeatureTypes();
            Enumerations = new List<Enumeration>();
        }

        private void Report(string message)
        {
            // Without subscribers, messages are simply dropped.
            if (ProgressChanged != null) ProgressChanged(this, new SchemaReaderEventArgs(message));
        }

        #region Schemadateien

        /// <summary>
        /// Absolute non-file URIs are kept as they are. Anything else is taken as a local path, and
        /// relative paths are resolved against the current directory.
        /// </summary>
        private static Uri ToUri(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && !uri.IsFile) return uri;
            return new Uri(Path.GetFullPath(url));
        }

        private static string ToName(Uri uri)
        {
            // The result is both the address passed to XDocument.Load and the key SchemaFiles uses
            // to detect files already read.
            return uri.IsFile ? uri.LocalPath : uri.AbsoluteUri;
        }

        private static XDocument Load(Uri uri)
        {
            // Only local files get this check with its message; errors for remote addresses come
            // from XDocument.Load itself.
            if (uri.IsFile && !File.Exists(uri.LocalPath))
                throw new FileNotFoundException("Die Datei " + uri.LocalPath + " gibt es nicht.", uri.LocalPath);
            return XDocument.Load(ToName(uri), LoadOptions.SetBaseUri);
        }

        /// <summary>
        /// Sucht die Basis-Schemadatei und die mit xsd:include eingebundenen Dateien (xsd:import fremder Namensräume wie
        /// GML wird nicht gelesen). ArgumentNullException ohne Schemadatei oder Datenbank, FileNotFoundException, wenn
        /// eine Datei fehlt.
        /// </summary>
        public void GetSchemaFiles()
        {
            if (string.IsNullOrEmpty(SchemaUrl)) throw new ArgumentNullException("SchemaUrl");
            if (string.IsNullOrEmpty(SourceDatabasefile)) throw new ArgumentNullException("SourceDatabasefile");
            // Clearing both lists lets a repeated call start from scratch.
            SchemaFiles.Clear();
            _Documents.Clear();
            AddSchemaFile(ToUri(SchemaUrl));
        }

        private void AddSchemaFile(Uri uri)
        {
            string name = ToName(uri);
            // Returning on a known name stops include cycles and files included twice. The name is
            // added only after the load has succeeded.
            if (SchemaFiles.Contains(name)) return;
            XDocument doc = Load(uri);
            SchemaFiles.Add(name);
            _Documents.Add(doc);
            // Each schemaLocation is resolved against the including file's URI, so relative
            // includes work for URLs and paths alike. The recursion is depth first: base file,
            // first include and its includes, then the next include.
            foreach (XElement inc in doc.Root.Elements(Namespaces.xsd + "include"))
                AddSchemaFile(new Uri(uri, (string)inc.Attribute("schemaLocation")));
        }

        #endregion

        #region Schema lesen

        private static string Local(string qname)
        {
            // Example: "xplan:BP_Plan" gives "BP_Plan". Without a colon, IndexOf returns -1, the
            // substring starts at 0 and the whole name is returned.
            return qname == null ? null : qname.Substring(qname.IndexOf(':') + 1);
        }

        private static XNamespace NamespaceOf(XElement e, string qname)
        {
            int i = qname.IndexOf(':');
            // Without a prefix, the default namespace in scope at the element applies. An
            // undeclared prefix yields null, which matches none of the namespace branches.
            return i < 0 ? e.GetDefaultNamespace() : e.GetNamespaceOfPrefix(qname.Substring(0, i));
        }

        private static string Documentation(XElement e)
        {
            // Only the first documentation of a direct annotation child is used, trimmed.
            XElement doc = e.Elements(Namespaces.xsd + "annotation").Elements(Namespaces.xsd + "documentation").FirstOrDefault();
            return doc == null ? null : doc.Value.Trim();
        }

        private static string AppInfo(XElement e, string name)
        {
            // The appinfo child is matched by local name only, in any namespace.
            XElement info = e.Elements(Namespaces.xsd + "annotation").Elements(Namespaces.xsd + "appinfo").Elements().FirstOrDefault(a => a.Name.LocalName == name);
            return info == null ? null : info.Value.Trim();
        }

        /// <summary>
        /// Liest die Featuretypen, ihre Eigenschaften und die Wertelisten aus den Schemadateien (GetSchemaFiles zuerst).
        /// </summary>
        public void ReadSchema()
        {
            // Resetting all four counters makes a repeated read number its objects from 1 again.
            FeatureType.ResetId(); FeatureAttribute.ResetId(); Plan.ResetId(); Enumeration.ResetId();
            FeatureTypes = new FeatureTypes();
            Enumerations = new List<Enumeration>();

            // The version is required because WriteSchema builds the database file name from it.
            Version = _Documents.Count == 0 ? null : (string)_Documents[0].Root.Attribute("version");
            if (string.IsNullOrEmpty(Version))
                throw new Exception("Die Basis-Schemadatei nennt keine Version (Attribut version)!");

            List<XElement> roots = _Documents.Select(d => d.Root).ToList();
            // Keys are type names across all files. ToDictionary throws if two files declare the
            // same name or a type has no name.
            Dictionary<string, XElement> complex = roots.SelectMany(r => r.Elements(Namespaces.xsd + "complexType")).ToDictionary(c => (string)c.Attribute("name"));
            Dictionary<string, XElement> simple = roots.SelectMany(r => r.Elements(Namespaces.xsd + "simpleType")).ToDictionary(c => (string)c.Attribute("name"));

            // Enumerationen
            foreach (XElement s in simple.Values)
            {
                // simpleTypes without enumeration facets are not value lists. Enumerations are
                // created before the feature types so that ReadProperty can find them by name.
                List<XElement> values = s.Descendants(Namespaces.xsd + "enumeration").ToList();
                if (values.Count == 0) continue;
                var oEnum = new Enumeration((string)s.Attribute("name")) { Description = Documentation(s) };
                foreach (XElement v in values)
                    oEnum.Items.Add(new EnumerationItem((string)v.Attribute("value"), null, Documentation(v)));
                Enumerations.Add(oEnum);
            }

            // Featuretypen
            var elements = new List<KeyValuePair<FeatureType, XElement>>();
            // Only global elements count. Their type is looked up by local name, and elements
            // whose type is not a complexType of these files are skipped.
            foreach (XElement e in roots.SelectMany(r => r.Elements(Namespaces.xsd + "element")))
            {
                string type = Local((string)e.Attribute("type"));
                XElement c;
                if (type == null || !complex.TryGetValue(type, out c)) continue;
                // The first extension anywhere in the type supplies the base type name; without
                // one, BaseTypeName stays null.
                XElement ext = c.Descendants(Namespaces.xsd + "extension").FirstOrDefault();
                var ftype = FeatureTypes.Add((string)e.Attribute("name"), type, ext == null ? null : Local((string)ext.Attribute("base")), (string)e.Attribute("abstract") == "true");
                string group = Local((string)e.Attribute("substitutionGroup"));
                // The constructor sets Usage to Feature; it turns into DataType when there is no
                // substitution group or the group is AbstractObject.
                if (group == null || group == "AbstractObject") ftype.Usage = UsageType.DataType;
                // The element's documentation wins over that of its type.
                ftype.Description = Documentation(e) ?? Documentation(c);
                ftype.IsBaseLayer = ftype.Name.EndsWith("FlaechenschlussObjekt");
                ftype.IsOverlay = ftype.Name.EndsWith("UeberlagerungsObjekt");
                elements.Add(new KeyValuePair<FeatureType, XElement>(ftype, c));
            }
            Report(FeatureTypes.Count + " Featuretypen gefunden");

            // Eigenschaften
            foreach (KeyValuePair<FeatureType, XElement> pair in elements)
            {
                // Only the first sequence is read, and types without one get no own properties.
                // Properties are read only after every feature type exists, so a reference to a
                // type declared later can still be resolved.
                XElement seq = pair.Value.Descendants(Namespaces.xsd + "sequence").FirstOrDefault();
                if (seq == null) continue;
                foreach (XElement e in seq.Elements(Namespaces.xsd + "element"))
                    ReadProperty(pair.Key, e);
            }

            // Called only after all properties are read.
            FeatureTypes.SetReferences();
            // Types still without a plan get the first plan whose base type shares the prefix
            // before the first underscore. Example: "BP_BaugebietsTeilFlaeche" takes the plan
            // whose base type name starts with "BP_". Names without an underscore get null.
            foreach (FeatureType ftype in FeatureTypes.Where(f => f.Plan == null))
                ftype.Plan = FeatureTypes.Plans.FirstOrDefault(p => p.BaseType.Name.Split('_')[0] == ftype.Name.Split('_')[0] && ftype.Name.Contains("_"));

            // Werte der Enumerationen und Codelisten
            foreach (Enumeration oEnum in Enumerations.Where(e => e.Name != "Boolean"))
                ReadDictionary(oEnum, oEnum.IsCodeList ? CodelistUrl : DefinitionsUrl);
        }

        private Enumeration GetEnumeration(string name, bool iscodelist)
        {
            // Lookup by exact name, so each code list and the Boolean list exist only once however
            // many attributes use them.
            Enumeration oEnum = Enumerations.Find(e => e.Name == name);
            if (oEnum == null) Enumerations.Add(oEnum = new Enumeration(name, iscodelist));
            return oEnum;
        }

        private void ReadProperty(FeatureType ftype, XElement e)
        {
            // A missing type becomes "". It then matches no branch below, and the attribute keeps
            // its default type.
            string qtype = (string)e.Attribute("type") ?? "";
            XNamespace ns = NamespaceOf(e, qtype);
            string type = Local(qtype);
            string max = (string)e.Attribute("maxOccurs") ?? "1";
            // "unbounded" or a number above 1 makes a list, while "0" or "1" stay single. A
            // non-numeric value makes int.Parse throw FormatException.
            bool list = max == "unbounded" || int.Parse(max) > 1;

            // Examples: MultiSurfacePropertyType gives Polygon, MultiCurvePropertyType gives Line,
            // MultiPointPropertyType gives Point. Only the first recognized geometry sets the
            // topology; later ones are dropped without becoming attributes. Unrecognized gml
            // PropertyTypes fall through and become attributes.
            if (ns == gml && type.EndsWith("PropertyType") && type != "ReferenceType")
            {
                GeometryType geom = type.Contains("Surface") || type.Contains("Polygon") ? GeometryType.Polygon
                    : type.Contains("Curve") || type.Contains("LineString") ? GeometryType.Line
                    : type.Contains("Point") ? GeometryType.Point
                    : type == "GeometryPropertyType" ? GeometryType.Multi : GeometryType.UnknownOrFolder;
                if (geom != GeometryType.UnknownOrFolder)
                {
                    if (ftype.Geometry == GeometryType.UnknownOrFolder) ftype.Geometry = geom;
                    return;
                }
            }

            var p = new FeatureAttribute(ftype, (string)e.Attribute("name"));
            p.Description = Documentation(e);
            // Positions are 1-based in sequence order; geometry elements take no position.
            p.Position = ftype.Properties.Count + 1;
            // A list starts as ListOfFeature and becomes ArrayOfFeatures below when it references
            // a feature type.
            p.Cardinality = list ? CardinalityType.ListOfFeature : (string)e.Attribute("minOccurs") == "0" ? CardinalityType.OptionalVector : CardinalityType.Single;
            p.InputType = InputType.Text;
            ftype.Properties.Add(p);

            FeatureType reference = null;
            string codelist = AppInfo(e, "targetCodeList");
            // Built-in XSD types not listed here keep the default attribute type and Text input.
            if (ns == Namespaces.xsd)
            {
                switch (type)
                {
                    // All boolean attributes share one Boolean list. Its true/false items are
                    // added on first use only.
                    case "boolean":
                        p.Type = XFeatureAttributeType.Association; p.InputType = InputType.List;
                        p.Domain = GetEnumeration("Boolean", false);
                        if (((Enumeration)p.Domain).Items.Count == 0)
                        {
                            ((Enumeration)p.Domain).Items.Add(new EnumerationItem("true", "ja", "ja"));
                            ((Enumeration)p.Domain).Items.Add(new EnumerationItem("false", "nein", "nein"));
                        }
                        break;
                    case "string": case "normalizedString": case "token": p.Type = XFeatureAttributeType.String; break;
                    case "anyURI": p.Type = XFeatureAttributeType.Uri; break;
                    case "date": case "dateTime": p.Type = XFeatureAttributeType.Date; break;
                    case "decimal": case "double": case "float": p.Type = XFeatureAttributeType.Double; p.InputType = InputType.Number; break;
                    case "integer": case "int": case "long": case "short": case "nonNegativeInteger": case "positiveInteger":
                        p.Type = XFeatureAttributeType.Integer; p.InputType = InputType.Number; break;
                }
            }
            else if (ns == gml)
            {
                switch (type)
                {
                    case "LengthType": p.Type = XFeatureAttributeType.Length; p.InputType = InputType.Number; break;
                    case "AngleType": p.Type = XFeatureAttributeType.Angle; p.InputType = InputType.Number; break;
                    case "AreaType": p.Type = XFeatureAttributeType.Area; p.InputType = InputType.Number; break;
                    case "VolumeType": p.Type = XFeatureAttributeType.Volume; p.InputType = InputType.Number; break;
                    case "MeasureType": p.Type = XFeatureAttributeType.Measure; p.InputType = InputType.Number; break;
                    case "ScaleType": p.Type = XFeatureAttributeType.Scalar; p.InputType = InputType.Number; break;
                    case "CodeType":
                        // A CodeType without targetCodeList is plain text. With one, the attribute
                        // refers to the code list of that name and is marked as detailed
                        // identifier.
                        if (string.IsNullOrEmpty(codelist)) p.Type = XFeatureAttributeType.String;
                        else
                        {
                            p.Type = XFeatureAttributeType.Association; p.InputType = InputType.List;
                            p.Domain = GetEnumeration(codelist, true);
                            p.IsDetailedIdentifier = true;
                        }
                        break;
                    case "ReferenceType":
                        // The target comes from appinfo targetElement; a missing appinfo looks up
                        // "". If no feature type is found, reference stays null and the attribute
                        // keeps no type.
                        reference = FeatureTypes[Local(AppInfo(e, "targetElement")) ?? ""];
                        break;
                }
            }
            else
            {
                // A non-code-list enumeration of that name makes the attribute a base identifier,
                // which marks a conversion case. Otherwise X_PropertyType points to the feature
                // type whose TypeName is X_Type, e.g. BP_BereichPropertyType to BP_BereichType.
                Enumeration oEnum = Enumerations.Find(en => en.Name == type && !en.IsCodeList);
                if (oEnum != null)
                {
                    p.Type = XFeatureAttributeType.Association; p.InputType = InputType.List;
                    p.Domain = oEnum;
                    p.IsBaseIdentifier = true;
                }
                else if (type.EndsWith("PropertyType"))
                    reference = FeatureTypes.Find(f => f.TypeName == type.Substring(0, type.Length - "PropertyType".Length) + "Type");
            }

            // Only references to types used as features count as relations. A list becomes
            // ArrayOfFeatures in both type and cardinality, a single value becomes Composition.
            if (reference != null)
            {
                p.ReferenceType = reference;
                p.IsRelation = reference.Usage == UsageType.Feature;
                p.Type = list ? XFeatureAttributeType.ArrayOfFeatures : XFeatureAttributeType.Composition;
                if (list) p.Cardinality = CardinalityType.ArrayOfFeatures;
            }
        }

        /// <summary>Liest die Werte einer Werteliste aus ihrem GML-Wörterbuch &lt;Ordner&gt;/&lt;Name&gt;.xml</summary>
        private void ReadDictionary(Enumeration oEnum, string folder)
        {
            // Without a folder, the list keeps only the values taken from the XSD.
            if (string.IsNullOrEmpty(folder)) return;
            // Example: folder "C:\Def\" and list "XP_Rechtsstand" give
            // "C:\Def/XP_Rechtsstand.xml", which ToUri turns into a full local path.
            Uri uri = ToUri(folder.TrimEnd('/', '\\') + "/" + oEnum.Name + ".xml");
            XDocument doc;
            // A missing or unreadable dictionary is reported and skipped, so the remaining lists
            // are still read.
            try { doc = Load(uri); }
            catch (Exception ex)
            {
                Report((oEnum.IsCodeList ? "Codeliste " : "Definitionen ") + oEnum.Name + " nicht gelesen: " + ex.Message);
                return;
            }
            // Each child of a dictionaryEntry is one definition.
            foreach (XElement def in doc.Root.Elements(gml + "dictionaryEntry").Elements())
            {
                string key = (string)def.Element(gml + "identifier"), name = (string)def.Element(gml + "name"), desc = (string)def.Element(gml + "description");
                if (key == null) continue;
                // Keys are compared after trimming. Enumerations only update values already read
                // from the XSD; code lists add each new key.
                EnumerationItem item = oEnum.Items.Find(i => i.Key == key.Trim());
                if (item == null)
                {
                    if (!oEnum.IsCodeList) continue;
                    oEnum.Items.Add(item = new EnumerationItem(key.Trim()));
                }
                // A description wins for Value. Without one, an existing Value is kept, else the
                // short name is used: an entry with name "Sonstiges" and no description gets Value
                // "Sonstiges".
                if (name != null) item.ShortValue = name.Trim();
                if (desc != null) item.Value = desc.Trim();
                else if (item.Value == null) item.Value = item.ShortValue;
            }
            Report((oEnum.IsCodeList ? "Codeliste " : "Definitionen ") + oEnum.Name + ": " + oEnum.Items.Count + " Werte");
        }

        #endregion

        #region Datenbank schreiben

        private static DataTable Read(SQLiteConnection oConn, string sql)
        {
            var table = new DataTable();
            using (var adp = new SQLiteDataAdapter(sql, oConn)) adp.Fill(table);
            return table;
        }

        private static void Execute(SQLiteConnection oConn, string sql, params object[] values)
        {
            using (var cmd = new SQLiteCommand(sql, oConn))
            {
                // Null parameters become DBNull so SQLite stores NULL.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Schreibt das gelesene Schema in die neue Datenbank XPlanGML.V&lt;Version&gt;.db neben der zu kopierenden Datenbank
        /// (eine Kopie von ihr; ist es dieselbe Datei, wird sie neu geschrieben): Pläne, Featuretypen, Attribute,
        /// Vererbung, Wertelisten und die Version. Übernommen werden auf Wunsch die Konvertierungsfälle (mit Gruppen und
        /// Attributwerten), deren Featuretyp es im neuen Schema gibt, und mit ihnen die Export- und die Importtabelle.
        /// </summary>
        public void WriteSchema()
        {
            // The version is parsed and printed invariantly: "6.0" gives XPlanGML.V6.db and "5.2"
            // gives XPlanGML.V5.2.db, in the source file's folder.
            Databasefile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(SourceDatabasefile)), "XPlanGML.V" + double.Parse(Version, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ".db");
            Report("\r\nSchreibe Datenbank " + Databasefile);

            DataTable objs, atts, groups, cases, attribs, export, import;
            // All old rows are read before the copy, because when source and target are the same
            // file, the tables are emptied below.
            using (var oConn = ADO.SQLite.Open(SourceDatabasefile))
            {
                oConn.Open();
                objs = Read(oConn, "select ID, OBJ_NAME from DEF_OBJNAME");
                atts = Read(oConn, "select a.ID, a.ATT_NAME, o.OBJ_NAME from DEF_ATTNAME a join DEF_OBJNAME o on o.ID = a.ATT_OBJ");
                groups = Read(oConn, "select ID, NAME, PARENT_ID from CONV_GROUPS");
                cases = Read(oConn, "select ID, OBJ_ID, OBJ_PPOATTID, OBJ_TOPOL, OBJ_DESC, PARENT_ID from CONV_CASES");
                attribs = Read(oConn, "select CASE_ID, ATT_ID, ATT_VALID, ATT_VALUE from CONV_ATTRIBS");
                export = Read(oConn, "select SC_PROF, SC_CODE, SC_TEXT, CASE_ID from CONV_EXPORT");
                import = Read(oConn, "select SCHEMA_ID, SC_PROF, SC_CODE, SC_TEXT, CASE_ID from CONV_IMPORT");
            }
            // The full paths are compared as exact strings; on a difference, an existing target
            // file is overwritten.
            if (!string.Equals(Path.GetFullPath(SourceDatabasefile), Databasefile))
                File.Copy(SourceDatabasefile, Databasefile, true);

            using (var oConn = ADO.SQLite.Open(Databasefile))
            {
                oConn.Open();
                // Everything is written in one transaction. If anything fails before Commit,
                // disposing it rolls back the database changes, but the file copy stays.
                using (var trans = oConn.BeginTransaction())
                {
                    // Schema and conversion tables are emptied in the copy, so only the new schema
                    // and the taken-over cases remain.
                    foreach (string table in new[] { "CONV_PLANART", "DEF_OBJNAME", "DEF_ATTNAME", "DEF_ATTVALUE", "DEF_OBJREFS", "DEF_OBJREFS_ALL", "DEF_ATTSTRUC", "CONV_GROUPS", "CONV_CASES", "CONV_ATTRIBS", "CONV_EXPORT", "CONV_IMPORT", "conv_version" })
                        Execute(oConn, "delete from " + table);
                    // The version is stored as a number, e.g. 5.2.
                    Execute(oConn, "insert into conv_version (version) values (@p0)", double.Parse(Version, CultureInfo.InvariantCulture));

                    var oAdp = new SQLiteDataAdapter();
                    var oSet = new DataSet();
                    // Plans, feature types, attributes and inheritance are written by FeatureTypes
                    // on the same connection and transaction.
                    FeatureTypes.WriteToDatabase(oConn, ref oAdp, ref oSet);

                    // DEF_ATTVALUE ids run from 1 across all lists, and ATT_LIST is the list's id.
                    // Only Key and Value are written; ShortValue is not.
                    int nValue = 0;
                    foreach (Enumeration oEnum in Enumerations)
                        foreach (EnumerationItem item in oEnum.Items)
                            Execute(oConn, "insert into DEF_ATTVALUE (ID, ATT_LIST, ATT_VALUE, ATT_DESC) values (@p0, @p1, @p2, @p3)", ++nValue, oEnum.Id, item.Key, item.Value);
                    Report(FeatureTypes.Count + " Featuretypen, " + FeatureTypes.Sum(f => f.Properties.Count) + " Attribute, " + Enumerations.Count + " Wertelisten mit " + nValue + " Werten geschrieben");

                    // Old rows are matched to the new schema by name. Feature types map by
                    // OBJ_NAME, and attributes by feature type name plus attribute name, ignoring
                    // case and looking only at the type's own properties.
                    if (ImportCases)
                    {
                        // Featuretypen und Attribute über ihre Namen zuordnen
                        var objMap = new Dictionary<long, FeatureType>();
                        foreach (DataRow r in objs.Rows)
                        {
                            FeatureType f = FeatureTypes[r["OBJ_NAME"].ToString()];
                            if (f != null) objMap[System.Convert.ToInt64(r["ID"])] = f;
                        }
                        var attMap = new Dictionary<long, FeatureAttribute>();
                        foreach (DataRow r in atts.Rows)
                        {
                            FeatureType f = FeatureTypes[r["OBJ_NAME"].ToString()];
                            FeatureAttribute p = f == null ? null : f.Properties.Find(a => a.SimilarTo(r["ATT_NAME"].ToString()));
                            if (p != null) attMap[System.Convert.ToInt64(r["ID"])] = p;
                        }

                        // Groups are copied unchanged with their old ids.
                        foreach (DataRow r in groups.Rows)
                            Execute(oConn, "insert into CONV_GROUPS (ID, NAME, PARENT_ID) values (@p0, @p1, @p2)", r["ID"], r["NAME"], r["PARENT_ID"]);
                        var lstCases = new HashSet<long>();
                        // A case is taken over only if its feature type exists in the new schema.
                        // It keeps its id, and OBJ_ID becomes the new type id. OBJ_PPOATTID is
                        // mapped when the attribute is known; otherwise the old value, including
                        // NULL, is kept.
                        foreach (DataRow r in cases.Rows)
                        {
                            FeatureType f;
                            if (!objMap.TryGetValue(System.Convert.ToInt64(r["OBJ_ID"]), out f)) continue;
                            FeatureAttribute ppo;
                            object uPpo = r["OBJ_PPOATTID"] != DBNull.Value && attMap.TryGetValue(System.Convert.ToInt64(r["OBJ_PPOATTID"]), out ppo) ? (object)ppo.Id : r["OBJ_PPOATTID"];
                            Execute(oConn, "insert into CONV_CASES (ID, OBJ_ID, OBJ_PPOATTID, OBJ_TOPOL, OBJ_DESC, PARENT_ID) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                                r["ID"], f.Id, uPpo, r["OBJ_TOPOL"], r["OBJ_DESC"], r["PARENT_ID"]);
                            lstCases.Add(System.Convert.ToInt64(r["ID"]));
                        }
                        // Values are copied only for taken-over cases and mapped attributes, with
                        // ATT_ID replaced by the new attribute id.
                        foreach (DataRow r in attribs.Rows)
                        {
                            FeatureAttribute p;
                            if (lstCases.Contains(System.Convert.ToInt64(r["CASE_ID"])) && attMap.TryGetValue(System.Convert.ToInt64(r["ATT_ID"]), out p))
                                Execute(oConn, "insert into CONV_ATTRIBS (CASE_ID, ATT_ID, ATT_VALID, ATT_VALUE) values (@p0, @p1, @p2, @p3)", r["CASE_ID"], p.Id, r["ATT_VALID"], r["ATT_VALUE"]);
                        }
                        Report(lstCases.Count + " von " + cases.Rows.Count + " Konvertierungsfällen übernommen");

                        // Export and import rows follow only the taken-over cases. Without
                        // ImportCases, both flags have no effect.
                        if (ImportExporttable)
                            foreach (DataRow r in export.Rows.Cast<DataRow>().Where(r => lstCases.Contains(System.Convert.ToInt64(r["CASE_ID"]))))
                                Execute(oConn, "insert into CONV_EXPORT (SC_PROF, SC_CODE, SC_TEXT, CASE_ID) values (@p0, @p1, @p2, @p3)", r["SC_PROF"], r["SC_CODE"], r["SC_TEXT"], r["CASE_ID"]);
                        if (ImportImporttable)
                            foreach (DataRow r in import.Rows.Cast<DataRow>().Where(r => lstCases.Contains(System.Convert.ToInt64(r["CASE_ID"]))))
                                Execute(oConn, "insert into CONV_IMPORT (SCHEMA_ID, SC_PROF, SC_CODE, SC_TEXT, CASE_ID) values (@p0, @p1, @p2, @p3, @p4)", r["SCHEMA_ID"], r["SC_PROF"], r["SC_CODE"], r["SC_TEXT"], r["CASE_ID"]);
                    }
                    // Only now do the deletes and inserts become visible in the file.
                    trans.Commit();
                }
            }
        }

        #endregion
    }
}
