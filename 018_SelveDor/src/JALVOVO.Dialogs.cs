using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace SelveDor
{
    public partial class JALVOVO
    {
        // Liefert die Felder des Primärschlüssels der Tabelle in ihrer Reihenfolge im Schlüssel.
        // Jeder Eintrag ist ein string[] mit [0]=Feldname, [1]=Feldtyp (wie GetStructure).
        public static List<string[]> GetPrimaryKey(string DataBase, string Table)
        {
            List<string[]> Keys = new List<string[]>();
            DataBase = ChkDBFileName(DataBase);
            if (File.Exists(DataBase))
            {
                using (SQLiteConnection o = new SQLiteConnection("Data Source=" + DataBase))
                {
                    o.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand("select NAME,TYPE from pragma_table_info(@Table) where PK>0 order by PK", o))
                    {
                        cmd.Parameters.AddWithValue("@Table", Table);
                        using (SQLiteDataReader r = cmd.ExecuteReader())
                        {
                            while (r.Read())
                                Keys.Add(new string[] { r.GetString(0), r.GetString(1).ToUpper() });
                        }
                    }
                }
            }
            return Keys;
        }

        // Filtere Tabelle, fasse nach cGroup zusammen und sortiere nach cOrder
        public DataTable GetDataTable(string cFields, string WhereClause, string cOrder, string cGroup)
        {
            string cSelect = "select " + cFields + " from " + _cTable;
            if (WhereClause != "")
                cSelect += " where " + WhereClause;
            cSelect += " group by " + cGroup + " order by " + cOrder;
            return GetDataSet(cSelect).Tables[_cTable];
        }

        // Führt alle SQL-Befehle über eine Verbindung in einer Transaktion aus: entweder alle oder
        // (bei einem Fehler, der an den Aufrufer geht) keiner.
        public void Execute(string[] cSQLCommands)
        {
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + ChkDBFileName(_cDataBaseFile)))
            {
                cn.Open();
                _ConnectionState = cn.State;
                using (SQLiteTransaction tr = cn.BeginTransaction())
                {
                    foreach (string cSQLCommand in cSQLCommands)
                    {
                        using (SQLiteCommand cm = new SQLiteCommand(cSQLCommand, cn, tr))
                            cm.ExecuteNonQuery();
                    }
                    tr.Commit();
                }
            }
        }
    }
}
