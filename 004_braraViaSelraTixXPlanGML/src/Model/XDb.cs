using System.Data.SQLite;
using braraVia.Common;

namespace braraVia.SelraTix.XPlanGML
{
	/// <summary>
	/// Abfragen der XPlanGML-Schemadatenbank mit Parametern (@p0, @p1, ... in der Reihenfolge der Werte);
	/// Feldnamen der Datensätze in Großbuchstaben, DBNull wird null.
	/// </summary>
	internal static class XDb
	{
		private static SQLiteCommand Command(SQLiteConnection oConn, string strSQL, object[] values)
		{
			var oCmd = new SQLiteCommand(strSQL, oConn);
			for (int i = 0; i < values.Length; i++)
				oCmd.Parameters.AddWithValue("@p" + i, values[i]);
			return oCmd;
		}

		public static DataRecords Select(string strFile, string strSQL, params object[] values)
		{
			return Projects.Read(strFile, strSQL, values);
		}

		public static object Scalar(string strFile, string strSQL, params object[] values)
		{
			using (var oConn = ADO.SQLite.Open(strFile))
			{
				oConn.ConnectionString += "FailIfMissing=True;"; // liest nur eine vorhandene Datei, legt keine an
				oConn.Open();
				using (var oCmd = Command(oConn, strSQL, values))
				{
					object uVal = oCmd.ExecuteScalar();
					return uVal == System.DBNull.Value ? null : uVal;
				}
			}
		}

		/// <summary>
		/// Führt die Anweisung aus und gibt die Id der zuletzt eingefügten Zeile zurück.
		/// </summary>
		public static int Execute(string strFile, string strSQL, params object[] values)
		{
			using (var oConn = ADO.SQLite.Open(strFile))
			{
				oConn.Open();
				using (var oCmd = Command(oConn, strSQL, values))
					oCmd.ExecuteNonQuery();
				return (int)oConn.LastInsertRowId;
			}
		}
	}
}
