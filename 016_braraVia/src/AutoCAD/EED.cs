/*
 * Reads, removes and registers extended entity data (XData) on AutoCAD entities, keyed by
 * registered application name. The delete methods open the entity for write only when needed and
 * return it to read access afterwards. They swallow any exception and report it as false. Reading
 * returns the first ASCII string value in an application's XData. RegApp adds a name to the
 * drawing's application table so that XData under that name can be stored.
 */
namespace braraVia.AutoCAD
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using System;
    using System.Linq;

    public static class EED
	{
		/// <summary>
		/// Assigning a buffer that holds only the application name group removes that application's
		/// XData and leaves other applications' data in place; a throwing write returns false.
		/// </summary>
		public static Boolean Delete(Entity oEnt, String strApp)
		{
			Boolean b = false;
			Boolean b1 = !oEnt.IsWriteEnabled;
			if (b1)
				oEnt.UpgradeOpen();
			try
			{
				TypedValueCollection tvs = new TypedValueCollection();
				tvs.Add(new TypedValue((Int32)DxfCode.ExtendedDataRegAppName, strApp));
				oEnt.XData = (ResultBuffer)tvs;
				b = true;
			}
			catch { }
			finally
			{
				// Downgrades only when this method did the upgrade, so an entity passed in already
				// open for write stays open for write.
				if (b1 && oEnt.IsWriteEnabled)
					oEnt.DowngradeOpen();
			}
			return b;
		}

		public static Boolean DeleteAllOfSc(Entity oEnt)
		{
			Boolean b = false;
			Boolean b1 = !oEnt.IsWriteEnabled;
			if (b1)
				oEnt.UpgradeOpen();
			try
			{
				string[] strApps = new string[] { "SelraTix_NT", "SelraTix_OP", "SelraTix_GF", "SelraTix_OV", "SelraTix_TB", "UEBERL", "SC_FASSUNG", "SC_NUMMER" };
				foreach (string strApp in strApps)
				{
					// Names with no XData on this entity are skipped, so the list may hold
					// applications never attached to it.
					if (oEnt.GetXDataForApplication(strApp) != null)
						oEnt.XData = new ResultBuffer(new TypedValue[] { new TypedValue((Int32)DxfCode.ExtendedDataRegAppName, strApp) });
				}
				b = true;
			}
			catch { }
			finally
			{
				if (b1 && oEnt.IsWriteEnabled)
					oEnt.DowngradeOpen();
			}
			return b;
		}

		public static String FirstGC1000(ResultBuffer rb)
		{
			if (rb != null)
			{
				TypedValue tvXg = rb.AsArray().Where<TypedValue>(delegate(TypedValue oVal)
				{
					return oVal.TypeCode == (Int16)DxfCode.ExtendedDataAsciiString;
				}).FirstOrDefault<TypedValue>();
				// FirstOrDefault on the TypedValue struct yields a default value with type code 0
				// when nothing matches, so this test tells a real hit from an empty result.
				if (tvXg.TypeCode == (Int16)DxfCode.ExtendedDataAsciiString)
					return tvXg.Value.ToString();
				else
					return null;
			}
			else
				return null;
		}

		public static String FirstGC1000(Entity oEnt, String strAppId)
		{
			return FirstGC1000(oEnt.GetXDataForApplication(strAppId));
		}

		public static Boolean Has(Entity oEnt, String strAppId)
		{
			return oEnt.GetXDataForApplication(strAppId) != null;
		}

		public static void RegApp(String strAppId)
		{
			RegApp(Docs.CurrentDoc, strAppId);
		}

		public static void RegApp(Document oDoc, String strAppId)
		{
			TransactionHelper.Run(delegate(Transaction _tr)
			{
				//Regapp Tabelle holen
				using (RegAppTable regAppTable = _tr.GetObject(oDoc.Database.RegAppTableId, OpenMode.ForRead) as RegAppTable)
				{
					// A name is added only once, and the table is opened for write just for the
					// add.
					if (!regAppTable.Has(strAppId))
					{
						//upgrade
						regAppTable.UpgradeOpen();
						using (RegAppTableRecord regAppTableRecord = new RegAppTableRecord())
						{
							regAppTableRecord.Name = strAppId;
							regAppTable.Add(regAppTableRecord);
							_tr.AddNewlyCreatedDBObject(regAppTableRecord, true);
						}
						//downgrade
						regAppTable.DowngradeOpen();
					}
				}
			});
		}
	}
}
