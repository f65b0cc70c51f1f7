using System.Collections.Generic;
using System.Linq;
using braraVia.Common;

namespace braraVia.Analyse
{
    /// <summary>
    /// The order of items is kept in every record list produced.
    /// </summary>
    public class QuantityReportGeometries : List<QuantityReportGeometry>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public QuantityReportGeometries(){}

        /// <summary>
        /// Constructor for given list.
        /// </summary>
        /// <param name="lstObj">Collection with objects.</param>
        public QuantityReportGeometries(IEnumerable<QuantityReportGeometry> lstObj) : this()
        {
            // AddRange throws on a null collection, so this constructor needs a non-null source.
            AddRange(lstObj);
        }

        /// <summary>
        /// Gets all geometries as records.
        /// </summary>
        public DataRecords AsRecords()
        {
            DataRecords lstRecords = new DataRecords();
            // The cast to List<DataRecord> is needed because DataRecords adds members of its own;
            // calling Add through the base type keeps this on the plain list insert. Records keep
            // the order of the geometries.
            ForEach(oItem => ((List<DataRecord>)lstRecords).Add(oItem.AsRecord()));
            return lstRecords;
        }

        /// <summary>
        /// Gets all geometries as map records.
        /// </summary>
        public DataRecords AsMapData()
        {
            DataRecords lstRecords = new DataRecords();
            ((List<DataRecord>)lstRecords).AddRange(this.Select(oItem => oItem.AsMapData()));
            return lstRecords;
        }

        /// <summary>
        /// Replaces the elements.
        /// </summary>
        /// <param name="lstObj">Collection with objects.</param>
        public void Replace(IEnumerable<QuantityReportGeometry> lstObj)
        {
            // The old contents are always discarded first, so passing this list itself leaves it
            // empty.
            Clear();
            AddRange(lstObj);
        }
    }
}
