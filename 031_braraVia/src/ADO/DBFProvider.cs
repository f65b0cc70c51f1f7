/*
 * Reads dBase III/IV tables. DBFReader parses the 32-byte file header and the field descriptors
 * once, in its constructor, then seeks to each fixed-length record on demand. DBFField knows each
 * field's byte offset and length and turns its raw bytes into int, double, DateTime, bool, string
 * or null. Records marked as deleted with '*' are skipped by every reading method. NextRecord
 * walks the file with its own row cursor and the fields chosen by SetSelectFields. The search
 * methods, GetValuesOfMany and GetTable start from the first row on each call and leave that
 * cursor untouched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using Common = braraVia.Common;

namespace braraVia.ADO.DBFProvider
{
    /// <summary>
    /// Fehler beim Lesen einer dBase-Datei
    /// </summary>
    public class DBFException : Exception
    {
        public DBFException(string strMessage) : base(strMessage) { }
        public DBFException(string strMessage, Exception oInner) : base(strMessage, oInner) { }
    }

    /// <summary>
    /// Feldbeschreibung einer dBase-Datei (32 Byte Feld-Deskriptor)
    /// </summary>
    public class DBFField
    {
        /// <summary>Feldname (max. 11 Zeichen)</summary>
        public string Name { get; private set; }
        /// <summary>Feldtyp: C, N, F, D, L, M</summary>
        public char Type { get; private set; }
        /// <summary>Feldlänge in Bytes</summary>
        public int Length { get; private set; }
        /// <summary>Anzahl der Nachkommastellen</summary>
        public int Decimals { get; private set; }
        /// <summary>Position des Feldes im Datensatz (nach dem Löschkennzeichen)</summary>
        internal int Offset { get; set; }

        /// <summary>
        /// Bytes 0 to 10 hold the name, which ends at the first zero byte or after 11 bytes. Byte
        /// 11 holds the type letter, byte 16 the length and byte 17 the decimal count. The type
        /// letter is upper-cased, so lower-case letters are treated the same.
        /// </summary>
        internal DBFField(byte[] aDescriptor, int nOffset)
        {
            int nEnd = Array.IndexOf(aDescriptor, (byte)0, 0, 11);
            Name = Encoding.ASCII.GetString(aDescriptor, 0, nEnd < 0 ? 11 : nEnd).Trim();
            Type = char.ToUpper((char)aDescriptor[11]);
            Length = aDescriptor[16];
            Decimals = aDescriptor[17];
            Offset = nOffset;
        }

        /// <summary>
        /// .NET-Typ der Werte dieses Feldes
        /// </summary>
        public Type DataType
        {
            get
            {
                switch (Type)
                {
                    case 'N':
                    case 'F':
                        // Whole numbers with fewer than 10 digits fit into an int. An N(9,0) field
                        // becomes int; N(10,0) or N(8,2) becomes double.
                        return Decimals == 0 && Length < 10 ? typeof(int) : typeof(double);
                    case 'D':
                        return typeof(DateTime);
                    case 'L':
                        return typeof(bool);
                    default:
                        return typeof(string);
                }
            }
        }

        /// <summary>
        /// Feldinformation mit den Schlüsseln NAME, TYPE, LEN und DEC
        /// </summary>
        public Common.DataRecord GetFieldInfo()
        {
            Common.DataRecord oInfo = new Common.DataRecord();
            oInfo.Add("NAME", Name);
            oInfo.Add("TYPE", Type.ToString());
            oInfo.Add("LEN", Length);
            oInfo.Add("DEC", Decimals);
            return oInfo;
        }

        /// <summary>
        /// Wandelt die Rohbytes des Feldes in den Wert; leere Felder ergeben null
        /// </summary>
        internal object Parse(byte[] aRecord, Encoding oEncoding)
        {
            // Every type decodes the same slice of the record, from Offset for Length bytes, using
            // the file's code page.
            string s = oEncoding.GetString(aRecord, Offset, Length);
            switch (Type)
            {
                case 'N':
                case 'F':
                    s = s.Trim();
                    // A blank field, or one filled only with '*', gives null instead of a parse
                    // error.
                    if (s.Length == 0 || s.Trim('*').Length == 0) return null;
                    double d = double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
                    // The value is parsed as a double even for int fields and then cast, so "12.0"
                    // in an N(5,0) field yields 12.
                    if (DataType == typeof(int)) return (int)d;
                    return d;
                case 'D':
                    s = s.Trim();
                    // Dates are stored as yyyyMMdd. A blank value, or one of zeros only such as
                    // "00000000", gives null. Other text that doesn't fit the pattern makes
                    // ParseExact throw FormatException.
                    if (s.Trim('0').Length == 0) return null;
                    return DateTime.ParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture);
                case 'L':
                    s = s.Trim().ToUpper();
                    // T or Y and F or N, in either case, map to true and false. Anything else,
                    // such as '?' or a blank, gives null.
                    if (s == "T" || s == "Y") return true;
                    if (s == "F" || s == "N") return false;
                    return null;
                case 'M':
                    s = s.Trim();
                    return s.Length == 0 ? null : s;
                default:
                    // Character fields keep their leading spaces and lose only trailing spaces and
                    // zero bytes.
                    return s.TrimEnd(' ', '\0');
            }
        }
    }

    /// <summary>
    /// Lesezugriff auf dBase III/IV-Dateien (.dbf)
    /// </summary>
    public class DBFReader : IDisposable
    {
        /// <summary>
        /// Open for the reader's whole lifetime. FileShare.ReadWrite lets other programs keep the
        /// file open for writing while it is read.
        /// </summary>
        private FileStream _Stream;
        private Encoding _Encoding;
        private int _HeaderLength;
        private int _RecordLength;
        private int _NumRows;
        /// <summary>
        /// Cursor of NextRecord. It counts physical rows, deleted ones included.
        /// </summary>
        private int _NextRow = 0;
        private DBFField[] _Fields;
        /// <summary>
        /// Fields returned by NextRecord, in this order. Until SetSelectFields is called, these are
        /// all fields.
        /// </summary>
        private DBFField[] _SelectFields;

        public DBFReader(string strFile)
        {
            _Stream = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                byte[] aHeader = ReadBytes(32);
                // The low three bits of the first header byte hold the version, and only 3 is
                // accepted.
                if ((aHeader[0] & 0x07) != 3)
                    throw new DBFException("Keine dBase III/IV-Datei: " + strFile);

                // The row count is a 32-bit value at byte 4. The header and record lengths are
                // 16-bit values at bytes 8 and 10. The language driver is at byte 29.
                _NumRows = BitConverter.ToInt32(aHeader, 4);
                _HeaderLength = BitConverter.ToUInt16(aHeader, 8);
                _RecordLength = BitConverter.ToUInt16(aHeader, 10);
                _Encoding = GetEncoding(aHeader[29]);

                // Feld-Deskriptoren bis zum Abschlusszeichen 0x0D
                List<DBFField> lstFields = new List<DBFField>();
                // Offsets start at 1 because byte 0 of each record is the deletion flag. Each
                // field starts where the previous one ends: lengths 10 and 8 give offsets 1 and
                // 11.
                int nOffset = 1;
                // The loop stops at the 0x0D terminator, or when no full 32-byte descriptor fits
                // before the header end, whichever comes first.
                while (_Stream.Position + 32 <= _HeaderLength)
                {
                    byte[] aDescriptor = ReadBytes(32);
                    if (aDescriptor[0] == 0x0D) break;
                    DBFField oField = new DBFField(aDescriptor, nOffset);
                    nOffset += oField.Length;
                    lstFields.Add(oField);
                }
                _Fields = lstFields.ToArray();
                _SelectFields = _Fields;
            }
            catch
            {
                // On an invalid or truncated header the caller gets no object to dispose, so the
                // stream is closed here before the exception is rethrown.
                Close();
                throw;
            }
        }

        /// <summary>
        /// Zeichensatz nach dem Language-Driver-Byte (ohne Angabe: Windows ANSI)
        /// </summary>
        private static Encoding GetEncoding(byte nLanguageDriver)
        {
            // Driver 0x01 gives code page 437 and 0x02 gives 850. Any other value, including 0,
            // gives 1252.
            switch (nLanguageDriver)
            {
                case 0x01: return Encoding.GetEncoding(437);
                case 0x02: return Encoding.GetEncoding(850);
                default: return Encoding.GetEncoding(1252);
            }
        }

        private byte[] ReadBytes(int nCount)
        {
            byte[] aBuffer = new byte[nCount];
            int nRead = 0;
            // Stream.Read may return fewer bytes than asked, so the loop repeats. A return of 0
            // before nCount bytes means the file ended early.
            while (nRead < nCount)
            {
                int n = _Stream.Read(aBuffer, nRead, nCount - nRead);
                if (n <= 0) throw new DBFException("Unerwartetes Dateiende");
                nRead += n;
            }
            return aBuffer;
        }

        /// <summary>
        /// Alle Felder der Datei
        /// </summary>
        public DBFField[] Fields
        {
            get { return _Fields; }
        }

        /// <summary>
        /// Alle Feldnamen der Datei
        /// </summary>
        public string[] FieldNames
        {
            get { return _Fields.Select(f => f.Name).ToArray(); }
        }

        /// <summary>
        /// Anzahl der Datensätze laut Dateikopf (einschließlich gelöschter)
        /// </summary>
        public int NumRows
        {
            get { return _NumRows; }
        }

        private DBFField GetField(string strName)
        {
            // Field names match regardless of case. An unknown name throws DBFException instead of
            // returning null.
            DBFField oField = _Fields.FirstOrDefault(f => string.Equals(f.Name, strName, StringComparison.OrdinalIgnoreCase));
            if (oField == null) throw new DBFException("Feld nicht gefunden: " + strName);
            return oField;
        }

        private DBFField[] GetFields(IEnumerable<string> lstFields)
        {
            // null selects all fields in file order. Otherwise the given names are used in the
            // given order, duplicates included.
            return lstFields == null ? _Fields : lstFields.Select(GetField).ToArray();
        }

        /// <summary>
        /// Legt die Felder (und ihre Reihenfolge) fest, die NextRecord liefert
        /// </summary>
        public void SetSelectFields(string[] aFields)
        {
            _SelectFields = GetFields(aFields);
        }

        /// <summary>
        /// Liest den nächsten nicht gelöschten Datensatz mit den ausgewählten Feldern; null am Dateiende
        /// </summary>
        public object[] NextRecord()
        {
            byte[] aRecord;
            // _NextRow grows for every row read, deleted or not, so the next call resumes after
            // the row just returned.
            while ((aRecord = ReadRecord(_NextRow++)) != null)
            {
                if (aRecord[0] != '*') return _SelectFields.Select(f => f.Parse(aRecord, _Encoding)).ToArray();
            }
            return null;
        }

        private byte[] ReadRecord(int nRow)
        {
            if (nRow >= _NumRows) return null;
            // Each row is located directly: header length plus row number times record length,
            // computed as a long. With a header of 97 bytes and a record length of 19, row 2
            // starts at 135.
            _Stream.Position = _HeaderLength + (long)nRow * _RecordLength;
            byte[] aRecord = new byte[_RecordLength];
            // A short read, or the 0x1A end-of-file marker at the start of a record, ends reading
            // even if the header counts more rows.
            if (_Stream.Read(aRecord, 0, _RecordLength) < _RecordLength || aRecord[0] == 0x1A) return null;
            return aRecord;
        }

        /// <summary>
        /// Alle nicht gelöschten Datensätze als Rohbytes
        /// </summary>
        private IEnumerable<byte[]> Records()
        {
            byte[] aRecord;
            // Starts at row 0 on every enumeration and seeks for each record, so NextRecord's
            // cursor is not moved. Because the enumeration is lazy, Find stops reading at the
            // first match.
            for (int nRow = 0; (aRecord = ReadRecord(nRow)) != null; nRow++)
            {
                if (aRecord[0] != '*') yield return aRecord;
            }
        }

        private static bool IsEqual(object uValue, object uSearch, bool asUpper)
        {
            // If either side is null, the result is true only when the field value is null and the
            // search value is null or empty. An empty field matches "", while a filled field never
            // matches null.
            if (uValue == null || uSearch == null) return uValue == null && (uSearch == null || uSearch.ToString() == "");
            // As soon as one side is a string, both are compared as trimmed invariant-culture
            // text. So int 5 matches "5" but not "5.0".
            if (uValue is string || uSearch is string)
                return string.Equals(System.Convert.ToString(uValue, CultureInfo.InvariantCulture).Trim(), System.Convert.ToString(uSearch, CultureInfo.InvariantCulture).Trim(),
                    asUpper ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
            // Numeric field values compare as doubles, so int 5 equals double 5.0.
            if (uValue is double || uValue is int)
                return System.Convert.ToDouble(uValue) == System.Convert.ToDouble(uSearch);
            return uValue.Equals(uSearch);
        }

        /// <summary>
        /// Erster Datensatz, dessen Suchfeld einen der Suchwerte enthält; null, wenn keiner passt
        /// </summary>
        private byte[] Find(string strSearchField, IEnumerable<object> lstSearchValues, bool asUpper)
        {
            DBFField oSearch = GetField(strSearchField);
            // For every record the search field is parsed again and compared with each search
            // value, until the first hit.
            return Records().FirstOrDefault(r => lstSearchValues.Any(v => IsEqual(oSearch.Parse(r, _Encoding), v, asUpper)));
        }

        private Common.DataRecord ToRecord(byte[] aRecord, IEnumerable<string> lstFields)
        {
            if (aRecord == null) return null;
            DBFField[] aFields = GetFields(lstFields);
            // The record is keyed by the field names as stored in the file, not as the caller
            // spelled them.
            return new Common.DataRecord(aFields.Select(f => f.Name).ToArray(), aFields.Select(f => f.Parse(aRecord, _Encoding)).ToArray());
        }

        private object ToValue(byte[] aRecord, string strDataField)
        {
            return aRecord == null ? null : GetField(strDataField).Parse(aRecord, _Encoding);
        }

        /// <summary>
        /// Prüft (ohne Beachtung der Groß-/Kleinschreibung), ob der Wert im Feld vorkommt
        /// </summary>
        public bool Any(string strField, object uValue)
        {
            // Text values are compared regardless of case. A null value matches the first record
            // whose field is empty.
            return Find(strField, new object[] { uValue }, true) != null;
        }

        public void GetValue(string strSearchField, string strSearchValue, bool asUpper, string strDataField, out object oValue)
        {
            // oValue is null both when no record matches and when the matching record's data field
            // is empty.
            oValue = ToValue(Find(strSearchField, new object[] { strSearchValue }, asUpper), strDataField);
        }

        public void GetValue(string strSearchField, IEnumerable<string> lstSearchValues, bool asUpper, string strDataField, out object oValue)
        {
            oValue = ToValue(Find(strSearchField, lstSearchValues.Cast<object>(), asUpper), strDataField);
        }

        public void GetValue(string strSearchField, object oSearchValue, string strDataField, out object oValue)
        {
            // An object search value is compared case-sensitively, because asUpper is false.
            oValue = ToValue(Find(strSearchField, new object[] { oSearchValue }, false), strDataField);
        }

        public Common.DataRecord GetValues(string strSearchField, string strSearchValue, bool asUpper, IEnumerable<string> lstFields)
        {
            return ToRecord(Find(strSearchField, new object[] { strSearchValue }, asUpper), lstFields);
        }

        public Common.DataRecord GetValues(string strSearchField, IEnumerable<string> lstSearchValues, bool asUpper, IEnumerable<string> lstFields)
        {
            return ToRecord(Find(strSearchField, lstSearchValues.Cast<object>(), asUpper), lstFields);
        }

        public Common.DataRecord GetValues(string strSearchField, object oSearchValue, IEnumerable<string> lstFields)
        {
            return ToRecord(Find(strSearchField, new object[] { oSearchValue }, false), lstFields);
        }

        /// <summary>
        /// Alle Datensätze (in Dateireihenfolge), deren Suchfeld einen der Suchwerte enthält
        /// </summary>
        public Common.DataRecords GetValuesOfMany(string strSearchField, IEnumerable<object> lstSearchValues, IEnumerable<string> lstFields)
        {
            DBFField oSearch = GetField(strSearchField);
            Common.DataRecords lstRet = new Common.DataRecords();
            foreach (byte[] aRecord in Records())
            {
                object uValue = oSearch.Parse(aRecord, _Encoding);
                // Unlike Find, this collects every match instead of the first, and always compares
                // case-sensitively.
                if (lstSearchValues.Any(v => IsEqual(uValue, v, false)))
                    lstRet.Add(ToRecord(aRecord, lstFields));
            }
            return lstRet;
        }

        /// <summary>
        /// Alle nicht gelöschten Datensätze als Tabelle (Name der Tabelle: Dateiname ohne Endung)
        /// </summary>
        public DataTable GetTable()
        {
            DataTable oTable = new DataTable(Path.GetFileNameWithoutExtension(_Stream.Name));
            foreach (DBFField oField in _Fields)
                oTable.Columns.Add(oField.Name, oField.DataType);
            foreach (byte[] aRecord in Records())
                oTable.Rows.Add(_Fields.Select(f => f.Parse(aRecord, _Encoding) ?? DBNull.Value).ToArray());
            return oTable;
        }

        public void Close()
        {
            // Setting the stream to null makes any further call do nothing.
            if (_Stream != null)
            {
                _Stream.Dispose();
                _Stream = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
