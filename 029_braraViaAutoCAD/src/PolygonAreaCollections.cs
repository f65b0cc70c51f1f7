using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Summary description for PolygonsAreaCollections.
	/// </summary>
	public class PolygonAreaCollections : Dictionary<ObjectId, double>
	{
		/// <summary>
		/// Hides the base indexer for reads, so an id that was never added yields 0.0 instead of
		/// throwing KeyNotFoundException.
		/// </summary>
		public double this[ObjectId oObj] => ContainsKey(oObj) ? Convert.ToDouble(base[oObj]) : 0.0;
	} // end class PolygonAreaCollections
} // end namespace
