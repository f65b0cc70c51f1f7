using System.Collections.Generic;
using System.Linq;

namespace braraVia.SelraTix.XPlanGML.Schema
{
    /// <summary>
    /// Verwendung eines Schematyps (Spalte OBJ_TYPE von DEF_OBJNAME).
    /// </summary>
    public enum UsageType
    {
        Unknown = 0,
        Feature = 1,
        DataType = 2,
        Enumeration = 3,
        CodeList = 4
    }

    /// <summary>
    /// Ein Featuretyp des Schemas (eine Zeile von DEF_OBJNAME): Name, XSD-Typname und Basistyp, Topologie, Planart,
    /// Eigenschaften. Die Ids werden beim Anlegen fortlaufend vergeben (ResetId: wieder ab 1).
    /// </summary>
    public class FeatureType : DataType
    {
        private static int _Id;

        /// <summary>Der XSD-Typname, z.B. "BP_PlanType"</summary>
        public string TypeName { get; private set; }
        /// <summary>Der XSD-Typname des Basistyps</summary>
        public string BaseTypeName { get; private set; }
        public FeatureType BaseType { get; set; }
        public bool IsAbstract { get; private set; }
        /// <summary>Eindeutiger Schlüssel (der Name)</summary>
        public string Key { get { return Name; } }
        public Plan Plan { get; set; }
        public UsageType Usage { get; set; }
        public GeometryType Geometry { get; set; }
        /// <summary>Der Typ ist eine Basisebene (Flächenschluss) des Plans</summary>
        public bool IsBaseLayer { get; set; }
        /// <summary>Der Typ ist eine überlagernde Fläche</summary>
        public bool IsOverlay { get; set; }
        public string Description { get; set; }
        public List<FeatureAttribute> Properties { get; private set; }
        /// <summary>Die Eigenschaften der Basistypen (die des obersten zuerst) und die eigenen</summary>
        public FeatureAttributes AllProperties
        {
            get
            {
                var lst = new FeatureAttributes(this);
                if (BaseType != null) lst.AddRange(BaseType.AllProperties);
                lst.AddRange(Properties);
                return lst;
            }
        }

        public FeatureType(string name, string type, string basetype = null, bool isabstract = false)
        {
            Id = _Id = _Id + 1;
            Name = name;
            TypeName = type;
            BaseTypeName = basetype;
            IsAbstract = isabstract;
            Usage = UsageType.Feature;
            Geometry = GeometryType.UnknownOrFolder;
            Properties = new List<FeatureAttribute>();
        }

        /// <summary>Die Typen der Liste, deren Basistyp dieser Typ ist</summary>
        public IEnumerable<FeatureType> GetChilds(IEnumerable<FeatureType> types)
        {
            return types.Where(t => t.BaseType == this);
        }

        internal static void ResetId() { _Id = 0; }
    }

    /// <summary>Eingabeart eines Attributs (Spalte ATT_GRDTYPE)</summary>
    public enum InputType
    {
        Text = 0,
        Number = 1,
        List = 2
    }

    /// <summary>Kardinalität eines Attributs (Spalte ATT_CARD)</summary>
    public enum CardinalityType
    {
        Single = 0,
        OptionalVector = 1,
        ListOfFeature = 2,
        ArrayOfFeatures = 3
    }

    /// <summary>
    /// Eine Eigenschaft eines Featuretyps (eine Zeile von DEF_ATTNAME). Die Ids werden fortlaufend vergeben.
    /// </summary>
    public class FeatureAttribute : DataType
    {
        private static int _Id;

        public FeatureType Feature { get; private set; }
        public string Description { get; set; }
        public bool IsRelation { get; set; }
        /// <summary>Name der Eigenschaft im Baugrundstück (ATT_SBN)</summary>
        public string BuildingSitePropertyName { get; set; }
        public bool IsBaseIdentifier { get; set; }
        public bool IsDetailedIdentifier { get; set; }
        public InputType InputType { get; set; }
        public XFeatureAttributeType Type { get; set; }
        /// <summary>Die Werteliste</summary>
        public DataType Domain { get; set; }
        public int Position { get; set; }
        public CardinalityType Cardinality { get; set; }
        /// <summary>Der referenzierte Typ (ein Featuretyp bei Relationen)</summary>
        public DataType ReferenceType { get; set; }

        public FeatureAttribute(FeatureType feature, string name)
        {
            Id = _Id = _Id + 1;
            Feature = feature;
            Name = name;
        }

        internal static void ResetId() { _Id = 0; }
    }
}
