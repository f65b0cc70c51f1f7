using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using braraVia.Common;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Summary description for Selection.
	/// </summary>
	public static class Selection
	{
		/// <summary>
		/// Selects a objects at a points. This method creates an ever increasing
		/// crosing selection window starting at 1/1000 of the current view size.
		///  step is increased by a factor of 1.75 until the view size / 100.
		/// </summary>
		/// <param name="ptPoint">Point of the real world to search at</param>
		/// <param name="oFilter">Optional FilterList to find objects</param>
		public static SelectionSet AtPoint(Point3d ptPoint, SelectionFilter oFilter = null)
		{
			// Window size is relative to the view, so the search radius follows the zoom level.
			double dblViewSize = View.CurrentSize();
			Editor oEd = Docs.CurrentEd;

			// Object snap and group picking are turned off so the window selects exactly what lies
			// under it; both are restored afterwards.
			object oOsMode = SysVar.Get("OSMODE");
			SysVar.Set("OSMODE", 0);
			object oPickStyle = SysVar.Get("PICKSTYLE");
			SysVar.Set("PICKSTYLE", 0);

			// With a view size of 1000 the window grows 1, 1.75, 3.06, 5.36, 9.38 and stops before
			// 16.41 exceeds 10, so at most five tries.
			double dblStep = (dblViewSize / 1000);
			double dblla = dblViewSize / 100;
			PromptSelectionResult oRes = null;
			SelectionSet ss = null;

			while (dblStep <= dblla)
			{
				// The square is centred on the point and takes its Z, so only X and Y grow.
				Point3d pt1 = new Point3d(ptPoint.X - (dblStep * 0.5), ptPoint.Y - (dblStep * 0.5), ptPoint.Z);
				Point3d pt2 = new Point3d(ptPoint.X + (dblStep * 0.5), ptPoint.Y + (dblStep * 0.5), ptPoint.Z);
				try
				{
					if (oFilter != null)
						oRes = oEd.SelectCrossingWindow(pt1, pt2, oFilter);
					else
						oRes = oEd.SelectCrossingWindow(pt1, pt2);
					if (oRes != null && oRes.Status == PromptStatus.OK)
						ss = oRes.Value;
				}
				catch (Autodesk.AutoCAD.Runtime.Exception e)
				{
					string strErr = e.Message;
					ss = null;
					// A selection error ends the search with null instead of trying larger
					// windows.
					break;
				}
				if (ss != null)
				{
					break;
				}
				dblStep *= 1.75;
			}
			// Reached on every path except an exception other than the caught type, which would
			// leave the system variables changed.
			SysVar.Set("OSMODE", oOsMode);
			SysVar.Set("PICKSTYLE", oPickStyle);
			return ss;
		} // end At
	} // end Selection
} // end namespace
