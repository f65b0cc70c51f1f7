using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;
using braraVia.Common;
using System.Linq;

namespace braraVia.Analyse
{
    /// <summary>
    /// List of analysed geometries with helpers for turning them into records.
    /// </summary>
    public class QuantityReportGeometries : List<QuantityReportGeometry>
    {
        public QuantityReportGeometries() { }

        /// <summary>
        /// Copies the items into a new list, so sorting or filtering it leaves the source list
        /// unchanged.
        /// </summary>
        public QuantityReportGeometries(IEnumerable<QuantityReportGeometry> lstObj) : this()
        {
            AddRange(lstObj);
        }

        public DataRecords AsRecords()
        {
            DataRecords lstRecords = new DataRecords();
            ForEach(oItem => lstRecords.Add(oItem.AsRecord()));
            return lstRecords;
        }

        public DataRecords AsMapData()
        {
            DataRecords lstRecords = new DataRecords();

            lstRecords.AddRange(this.Select(oItem => oItem.AsMapData()));

            return lstRecords;
        }

        /// <summary>
        /// Clears the list first and then adds the new items, so the result holds only lstObj.
        /// lstObj is read before clearing, so it may be a query over this list.
        /// </summary>
        public void Replace(IEnumerable<QuantityReportGeometry> lstObj)
        {
            var lstNew = lstObj.ToList();
            Clear();
            AddRange(lstNew);
        }
    }
}
