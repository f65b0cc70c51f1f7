using System.Collections.Generic;

namespace braraVia.Common
{
    /// <summary>
    /// Ein Datensatz: Feldname -> Wert, nach Feldnamen sortiert. Die Feldnamen unterscheiden
    /// Groß- und Kleinschreibung ("NAME" ist nicht "name").
    /// </summary>
    public class DataRecord : SortedList<string, object>
    {
        public DataRecord()
        {
        }

        public DataRecord(IDictionary<string, object> dctValues)
            : base(dctValues)
        {
        }

        /// <summary>
        /// Feldnamen und Werte paarweise in gleicher Reihenfolge.
        /// </summary>
        public DataRecord(string[] arrFields, object[] arrValues)
        {
            for (int i = 0; i < arrFields.Length; i++)
                this[arrFields[i]] = arrValues[i];
        }

        /// <summary>
        /// Id des zugehörigen Objekts (z.B. der Zeichnungsobjekt-Zeiger); 0, wenn keines.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Name der Tabelle, aus der bzw. in die der Datensatz gehört.
        /// </summary>
        public string Table { get; set; }

        /// <summary>
        /// Der Wert des Feldes als Zahl (Common.Convert.ToInt); 0, wenn das Feld fehlt oder leer ist.
        /// </summary>
        public int GetInt(string strField)
        {
            object uVal;
            return TryGetValue(strField, out uVal) ? Convert.ToInt(uVal) : 0;
        }

        /// <summary>
        /// Der Wert des Feldes als Text; "", wenn das Feld fehlt oder leer ist.
        /// </summary>
        public string GetString(string strField)
        {
            object uVal;
            return TryGetValue(strField, out uVal) && uVal != null ? uVal.ToString() : "";
        }

        /// <summary>
        /// true, wenn der Wert des Feldes eine Zahl ungleich 0 oder true ist.
        /// </summary>
        public bool GetBoolean(string strField)
        {
            return GetInt(strField) != 0;
        }
    }
}
