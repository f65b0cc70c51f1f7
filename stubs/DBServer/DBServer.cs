// Stand-in for the SelraTix DB server COM object ("SelraTix.DBServer.Application", reached late-bound through
// InvokeMember; found by Microsoft.VisualBasic.Interaction.CreateObject through its ProgId): it opens dBase III/IV
// and FoxPro .dbf tables (memo texts from the .fpt beside them) and walks them as a record cursor; records are
// appended and fields written (no memo fields) in memory, and the table file is rewritten when it is closed.
// Only the members the SC dialogs call. Deleted records are skipped (SET DELETED ON); no index files are read, so
// seek looks for the key in the character fields. COM names are case-insensitive: where the callers spell a member
// differently, both spellings are here. braraVia's DBServer wrapper reaches it under the versioned ProgId
// (SelraTix.DBServer.Application.18) and tests every call's result, so the cursor moves return true.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace SelraTix.DBServer
{
    [ProgId("SelraTix.DBServer.Application")]
    [ComVisible(true)]
    public class Application
    {
        public DBTable OpenDB(string file) => new DBTable(file);

        // The folder the server runs from.
        public string FullNameDirectory => Path.GetDirectoryName(typeof(Application).Assembly.Location);
    }

    [ProgId("SelraTix.DBServer.Application.18")]
    [ComVisible(true)]
    public class Application18 : Application
    {
    }

    [ComVisible(true)]
    public class DBTable
    {
        static readonly Encoding Ansi = Encoding.GetEncoding(1252);
        readonly string file;
        byte[] dbf;
        readonly byte[] fpt;
        bool dirty;
        readonly string[] names;
        readonly char[] types;
        readonly int[] offs, lens, decs;
        int count;
        readonly int start, size;
        int rec;

        public DBTable(string file)
        {
            this.file = file;
            dbf = File.ReadAllBytes(file);
            string memo = Path.ChangeExtension(file, ".FPT");
            if (File.Exists(memo)) fpt = File.ReadAllBytes(memo);
            count = BitConverter.ToInt32(dbf, 4);
            start = BitConverter.ToInt16(dbf, 8);
            size = BitConverter.ToInt16(dbf, 10);
            int n = 0;
            while (dbf[32 + n * 32] != 0x0D) n++;
            names = new string[n]; types = new char[n]; offs = new int[n]; lens = new int[n]; decs = new int[n];
            for (int i = 0, o = 1; i < n; o += lens[i++])
            {
                int p = 32 + i * 32;
                names[i] = Encoding.ASCII.GetString(dbf, p, 11).TrimEnd('\0', ' ');
                types[i] = (char)dbf[p + 11];
                offs[i] = o;
                lens[i] = dbf[p + 16];
                decs[i] = dbf[p + 17];
            }
            GoTop();
        }

        public bool EOF => rec >= count;
        public bool EoF => EOF;
        public bool eof => EOF;
        public int Reccount => count;
        public int FCount => names.Length;

        // false once the table is closed.
        public bool Used => !closed;
        bool closed;

        public bool GoTop() { rec = -1; return Skip(); }
        public bool Skip() { skip(1); return true; }
        public void skip(int n)
        {
            for (; n > 0 && rec < count; n--)
                do rec++; while (rec < count && dbf[start + rec * size] == '*');
        }

        public bool seek(string key)
        {
            for (GoTop(); !EOF; Skip())
                for (int i = 0; i < names.Length; i++)
                    if (types[i] == 'C' && Raw(i).TrimEnd() == key) return true;
            return false;
        }

        public int FieldPos(string name) => Array.FindIndex(names, f => string.Equals(f, name, StringComparison.OrdinalIgnoreCase)) + 1;

        // 1 = name, 2 = type, 3 = length, 4 = decimals of the 1-based field (or of the field of that name).
        public string FieldInfo(int kind, int field) => kind == 1 ? names[field - 1] : kind == 2 ? types[field - 1].ToString() : kind == 3 ? lens[field - 1].ToString() : kind == 4 ? decs[field - 1].ToString() : throw new ArgumentException("FieldInfo " + kind);
        public string FieldInfo(int kind, string name) => FieldInfo(kind, Index(name) + 1);

        // The value as dBase types it: text (padded), number, logic, date (DBNull when empty) or memo text.
        public object Fieldget(string name) => FieldGet(name);
        public object FieldGet(string name)
        {
            int i = Index(name);
            string s = Raw(i);
            switch (types[i])
            {
                case 'N': case 'F': return s.Trim() == "" ? 0L : s.Contains(".") ? (object)double.Parse(s, CultureInfo.InvariantCulture) : long.Parse(s);
                case 'L': return "TtYy".Contains(s[0]);
                case 'D': return s.Trim() == "" ? DBNull.Value : (object)DateTime.ParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture);
                case 'M': return Memo(i);
                default: return s;
            }
        }

        // The value as text: numbers as stored (trimmed), dates as dd.MM.yyyy, logic as T/F, memos as their text.
        public string FieldGetEx(string name)
        {
            object v = FieldGet(name);
            int i = Index(name);
            return types[i] == 'N' || types[i] == 'F' ? Raw(i).Trim() : v is DateTime d ? d.ToString("dd.MM.yyyy") : v is bool b ? (b ? "T" : "F") : v.ToString();
        }

        // COPY TO <file> DELIMITED WITH <delim>: one line per record, fields comma-separated, text trimmed and in
        // delimiters, numbers trimmed, logic T/F, dates yyyyMMdd, memo fields left out.
        public bool CopyDelimited(string file, string delim)
        {
            using (var w = new StreamWriter(file, false, Encoding.Default))
                for (GoTop(); !EOF; Skip())
                    w.WriteLine(string.Join(",", Enumerable.Range(0, names.Length).Where(i => types[i] != 'M').Select(i =>
                        types[i] == 'C' ? delim + Raw(i).TrimEnd() + delim : types[i] == 'L' ? FieldGetEx(names[i]) : Raw(i).Trim())));
            GoTop();
            return true;
        }

        public void Close()
        {
            if (dirty && !closed)
            {
                Array.Copy(BitConverter.GetBytes(count), 0, dbf, 4, 4);
                dbf[start + count * size] = 0x1A;
                using (var f = File.Create(file)) f.Write(dbf, 0, start + count * size + 1);
            }
            rec = count; closed = true;
        }

        // APPEND BLANK: a new record of blanks, made the current one.
        public bool Append()
        {
            if (dbf.Length < start + (count + 1) * size + 1) Array.Resize(ref dbf, start + (count + 1) * size + 1);
            for (int p = start + count * size; p < start + (count + 1) * size; p++) dbf[p] = (byte)' ';
            rec = count++;
            return dirty = true;
        }

        // REPLACE field WITH value in the current record: text left-aligned, numbers right-aligned with the field's
        // decimals, dates yyyyMMdd, logic T/F; cut to the field's length.
        public bool Fieldput(string name, object value)
        {
            int i = Index(name);
            if (EOF) return false;
            string s = value is DateTime d ? d.ToString("yyyyMMdd") : value is bool b ? (b ? "T" : "F")
                : types[i] == 'N' || types[i] == 'F' ? System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("F" + decs[i], CultureInfo.InvariantCulture).PadLeft(lens[i])
                : System.Convert.ToString(value, CultureInfo.InvariantCulture);
            byte[] v = Ansi.GetBytes(s.PadRight(lens[i]));
            Array.Copy(v, 0, dbf, start + rec * size + offs[i], lens[i]);
            return dirty = true;
        }

        // No index files are read: the records stay in their natural order under any tag.
        public bool SetOrder(string tag) => true;

        int Index(string name) => FieldPos(name) - 1 is int i && i >= 0 ? i : throw new ArgumentException("Feld " + name + " nicht gefunden");

        string Raw(int i) => EOF ? new string(' ', lens[i]) : Ansi.GetString(dbf, start + rec * size + offs[i], lens[i]);

        // FoxPro memo: the field holds the block number (10 digits, or 4 bytes in Visual FoxPro); the block starts
        // with type and length (big-endian) before the text.
        string Memo(int i)
        {
            int p = start + rec * size + offs[i];
            int blk = lens[i] == 4 ? BitConverter.ToInt32(dbf, p) : int.TryParse(Raw(i).Trim(), out int b) ? b : 0;
            if (blk == 0 || fpt == null || EOF) return "";
            int at = blk * (fpt[6] << 8 | fpt[7]);
            return Ansi.GetString(fpt, at + 8, fpt[at + 4] << 24 | fpt[at + 5] << 16 | fpt[at + 6] << 8 | fpt[at + 7]);
        }
    }
}
