using System;
using System.Linq;

using braraVia.Resources;

using Autodesk.AutoCAD;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Static methods for working with extended entity data (EED).
	/// </summary>
	public static class EED
	{
		/// <summary>
		/// Strips the XData of each listed application from the entity. Assigning a buffer that
		/// holds only the application name removes that application's data. The open mode is
		/// restored afterwards, and any failure is swallowed and returns false.
		/// </summary>
		public static bool DeleteAllOfSc(Entity oEnt) {

			bool bSucc = false;
			// Remembers whether the entity was opened read-only, so that only an upgrade made here
			// gets downgraded in finally.
			bool bNotW = !oEnt.IsWriteEnabled;
			if (bNotW) oEnt.UpgradeOpen();
			try {
				String[] strRemove = {
						"SelraTix_NT",
						"SelraTix_OP",
						"SelraTix_GF",
						"SelraTix_OV",
						"SelraTix_TB",
						"UEBERL",
						"SC_FASSUNG",
						"SC_NUMMER"
					   };
				foreach (string strApp in strRemove) {
					if (oEnt.GetXDataForApplication(strApp) != null)
						oEnt.XData = new ResultBuffer(new TypedValue(1001, strApp));
				}
				bSucc = true;
			}
			catch { }
			finally {
				if (bNotW && oEnt.IsWriteEnabled) oEnt.DowngradeOpen();
			}

			return bSucc;
		}

		/// <summary>
		/// Deletes the extended entity data (EED) from an entity.
		/// </summary>
		/// <param name="strApp">Registered application from where to remove the xrecord.</param>
		public static bool Delete(Entity oEnt, String strApp) {

			bool bSucc = false;
			bool bNotW = !oEnt.IsWriteEnabled;
			if (bNotW) oEnt.UpgradeOpen();
			try {
				// A buffer holding only group code 1001 with the application name clears that
				// application's XData and leaves other applications' data untouched.
				ResultBuffer oRBuf = new ResultBuffer();
				oRBuf.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, strApp));
				oEnt.XData = oRBuf;
				bSucc = true;
			}
			catch { }
			finally {
				if (bNotW && oEnt.IsWriteEnabled) oEnt.DowngradeOpen();
			}

			return bSucc;
		}

		public static string FirstGC1000(ResultBuffer rb) {
			if (rb != null) {
				// FirstOrDefault on the struct TypedValue returns a default value with type code 0
				// when nothing matches, so the type code is checked again instead of testing for
				// null.
				TypedValue oTvr = rb.Cast<TypedValue>().Where(oVal => oVal.TypeCode == (int)DxfCode.ExtendedDataAsciiString).FirstOrDefault();
				if (oTvr.TypeCode == (int)DxfCode.ExtendedDataAsciiString)
					return oTvr.Value.ToString();
				else
					return null;
			}
				
			else return null;
		}
		public static string FirstGC1000(Entity oEnt, string strAppId) {
			return FirstGC1000(oEnt.GetXDataForApplication(strAppId));
		}

		/// <summary>
		/// Determines whether the entity has the registered application entry.
		/// </summary>
		/// <param name="strAppId">A string that represents the registered application ID.</param>
		/// <returns>True if the application has an entry, otherwise false.</returns>
		public static bool Has(Entity oEnt, String strAppId) {
			return oEnt.GetXDataForApplication(strAppId) != null;
		}

		/// <summary>
		/// Try and register a registered application ID.
		/// </summary>
		/// <param name="strAppId">A string that represents the registered application ID.</param>
		public static void RegApp(string strAppId) {
			RegApp(Docs.CurrentDoc, strAppId);
		}
		/// <summary>
		/// Adds strAppId to the drawing's registered-application table only if it is absent, so
		/// repeated calls are harmless. The table is returned to read mode afterwards.
		/// </summary>
		public static void RegApp(Document oDoc, string strAppId) {
			TransactionHelper.Run((_tr) => {
				using (RegAppTable rat = (RegAppTable)_tr.GetObject(oDoc.Database.RegAppTableId, OpenMode.ForRead)) {
					if (!rat.Has(strAppId)) {
						rat.UpgradeOpen();
						using (RegAppTableRecord ratr = new RegAppTableRecord()) {
							ratr.Name = strAppId;
							rat.Add(ratr);
							_tr.AddNewlyCreatedDBObject(ratr, true);
						}
						rat.DowngradeOpen();
					}
				}
			});
		}
	}
}
