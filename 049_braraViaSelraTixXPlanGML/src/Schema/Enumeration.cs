using System.Collections.Generic;

namespace braraVia.SelraTix.XPlanGML.Schema
{
    /// <summary>
    /// Eine Werteliste des Schemas: eine Enumeration der XSD-Dateien oder eine Codeliste (Ordner der Codelisten).
    /// Die Ids (Spalte ATT_LIST von DEF_ATTNAME und DEF_ATTVALUE) werden beim Anlegen fortlaufend vergeben.
    /// </summary>
    public class Enumeration : DataType
    {
        private static int _Id;

        /// <summary>Die Werteliste ist eine Codeliste (Werte aus dem Ordner der Codelisten)</summary>
        public bool IsCodeList { get; private set; }
        public string Description { get; set; }
        public List<EnumerationItem> Items { get; private set; }

        public Enumeration(string name, bool iscodelist = false)
        {
            Id = _Id = _Id + 1;
            Name = name;
            IsCodeList = iscodelist;
            Items = new List<EnumerationItem>();
        }

        internal static void ResetId() { _Id = 0; }
    }

    /// <summary>
    /// Ein Wert einer Werteliste (eine Zeile von DEF_ATTVALUE): Key ist der Schlüssel im GML (ATT_VALUE), z.B. "1000",
    /// ShortValue der Kurzname, z.B. "WohnBauflaeche", Value die Beschreibung (ATT_DESC), z.B. "Wohnbaufläche".
    /// </summary>
    public class EnumerationItem
    {
        public string Key { get; private set; }
        public string ShortValue { get; set; }
        public string Value { get; set; }

        public EnumerationItem(string key, string shortvalue = null, string value = null)
        {
            Key = key;
            ShortValue = shortvalue;
            Value = value;
        }

        public override string ToString()
        {
            return Key;
        }
    }
}
