using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace braraVia.Common
{
    /// <summary>
    /// Liste von Datensätzen.
    /// </summary>
    public class DataRecords : List<DataRecord>
    {
        public DataRecords()
        {
        }

        /// <summary>
        /// Ein Datensatz je Tabellenzeile mit den Spaltennamen als Feldnamen; DBNull wird null.
        /// </summary>
        public DataRecords(DataRow[] arrRows)
        {
            foreach (DataRow oRow in arrRows)
            {
                DataRecord oRec = new DataRecord();
                foreach (DataColumn oCol in oRow.Table.Columns)
                    oRec.Add(oCol.ColumnName, oRow[oCol] == DBNull.Value ? null : oRow[oCol]);
                Add(oRec);
            }
        }

        /// <summary>
        /// Fügt die Feldwerte als neuen Datensatz an.
        /// </summary>
        public void Add(Dictionary<string, object> dctValues)
        {
            Add(new DataRecord(dctValues));
        }

        /// <summary>
        /// Fügt Feldnamen und Werte (paarweise in gleicher Reihenfolge) als neuen Datensatz an.
        /// </summary>
        public void Add(string[] arrFields, object[] arrValues)
        {
            Add(new DataRecord(arrFields, arrValues));
        }

        /// <summary>
        /// Sortiert nach dem Wert des Feldes strField (null-Werte zuerst).
        /// </summary>
        public void Sort(string strField)
        {
            Sort((a, b) => Comparer.Default.Compare(a[strField], b[strField]));
        }
    }
}
