using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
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
