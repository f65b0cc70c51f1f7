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
    }
}
