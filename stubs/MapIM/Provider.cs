// Stand-in for the AutoCAD Map 3D Industry Model data provider (Autodesk.Map.IM.Data.Provider): commands and readers
// on the IM database (here the SQLite file of the TBConnection). Called members only.
using System;
using System.Data.SQLite;

namespace Autodesk.Map.IM.Data.Provider
{
    /// <summary>A named value of a statement ("@name").</summary>
    public class DataParameter
    {
        public DataParameter(string name, object value) { Name = name; Value = value; }
        public string Name { get; }
        public object Value { get; }
    }

    public class Command
    {
        private readonly TBConnection _conn;
        internal Command(TBConnection conn) { _conn = conn; }
        public string CommandText { get; set; }

        public DataReader ExecuteReader()
        {
            SQLiteCommand cmd = _conn.Prepare(CommandText, null);
            return new DataReader(cmd, cmd.ExecuteReader());
        }
    }

    public class DataReader : IDisposable
    {
        private readonly SQLiteCommand _cmd;
        private readonly SQLiteDataReader _reader;
        internal DataReader(SQLiteCommand cmd, SQLiteDataReader reader) { _cmd = cmd; _reader = reader; }
        public bool Read() { return _reader.Read(); }
        public string GetString(int i) { return _reader.IsDBNull(i) ? null : Convert.ToString(_reader.GetValue(i)); }
        public void Dispose() { _reader.Dispose(); _cmd.Dispose(); }
    }
}
