using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using SCStandard;

namespace Tests
{
    /// <summary>
    /// A fresh copy of the shipped SC databases (SCData/DBK, built from data/*.sql) as SCStd's data folder, found
    /// through selratix.xml next to SCStandard.dll as SCStd.GetDataDir reads it.
    /// </summary>
    public class SCDialogsEnv : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "scdata_" + Guid.NewGuid().ToString("N"));
        readonly string xml = Path.Combine(Path.GetDirectoryName(typeof(SCStd).Assembly.Location), "selratix.xml");

        public SCDialogsEnv()
        {
            string src = Path.Combine(Path.GetDirectoryName(typeof(SCDialogsEnv).Assembly.Location), "SCData");
            foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
            {
                string t = Path.Combine(Dir, f.Substring(src.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(t));
                File.Copy(f, t);
            }
            File.WriteAllText(xml, "<SelraTix><DataDir>" + Dir + "</DataDir></SelraTix>");
        }

        public string DBK => Path.Combine(Dir, "DBK");

        /// <summary>A dialog's (private) field.</summary>
        protected static T F<T>(object o, string n) => (T)o.GetType().GetField(n, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>Calls a dialog's private method, an event handler with (null, null) when no arguments are given.</summary>
        protected static void M(object o, string n, params object[] a) => o.GetType().GetMethod(n, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, a.Length > 0 ? a : new object[2]);

        /// <summary>Runs <c>sql</c> on DBK/<c>db</c> and returns the result.</summary>
        public DataTable Query(string db, string sql)
        {
            using (var c = new SQLiteConnection("Data Source=" + Path.Combine(DBK, db)))
            using (var a = new SQLiteDataAdapter(sql, c))
            {
                var t = new DataTable();
                a.Fill(t);
                return t;
            }
        }

        public object Scalar(string db, string sql) => Query(db, sql).Rows.Count == 0 ? null : Query(db, sql).Rows[0][0];

        public virtual void Dispose()
        {
            File.Delete(xml);
            SQLiteConnection.ClearAllPools();
            Directory.Delete(Dir, true);
        }
    }
}
