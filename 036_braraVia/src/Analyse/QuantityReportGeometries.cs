using System.Collections.Generic;
using System.Data;

using braraVia.Common;
using System.Linq;

namespace braraVia.Analyse
{
    /// <summary>
    /// This class manage lists from QuantityReportGeometry objects.
    /// </summary>
    public class QuantityReportGeometries : List<QuantityReportGeometry>
    {
        #region Constructors
        /// <summary>
        /// Creates an empty geometry list.
        /// </summary>
        public QuantityReportGeometries()
        {
        }
        /// <summary>
        /// Creates a new geometry list with objects from an enumerable structure.
        /// </summary>
        public QuantityReportGeometries(IEnumerable<QuantityReportGeometry> lstObj) : this()
        {
            // List.AddRange throws ArgumentNullException on null, so a null source fails
            // construction instead of giving an empty list.
            AddRange(lstObj);
        }
        #endregion
        #region DataRecords
        /// <summary>
        /// Converts the geometry list as records
        /// </summary>
        public DataRecords AsRecords()
        {
            var lstRecords = new DataRecords();

            // Records keep the list order, one per geometry.
            ForEach(oItem => lstRecords.Add(oItem.AsRecord()));
            return lstRecords;
        }
        /// <summary>
        /// Converts the geometry list as map data
        /// </summary>
        public DataRecords AsMapData()
        {
            var lstRecords = new DataRecords();
            // One map data record is produced per geometry in list order; an empty list gives an
            // empty DataRecords, never null.
            lstRecords.AddRange(this.Select(oItem => oItem.AsMapData()));
            return lstRecords;
        }
        #endregion
        #region Public members
        /// <summary>
        /// Replaces the collection content with a new one
        /// </summary>
        public void Replace(IEnumerable<QuantityReportGeometry> lstObj)
        {
            var lstNew = lstObj.ToList();
            Clear();
            // The source is copied before clearing, so a source built over this same list is
            // read in full before the content is removed.
            AddRange(lstNew);
        }
        #endregion
    }
}
