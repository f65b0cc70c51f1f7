// Stand-in for the AutoCAD Map 3D Industry Model data API (Autodesk.Map.IM.Data): the connection to an IM database
// and the objects of its data model. The database is a SQLite file; the system tables TB_* record what a structure
// update creates (topics, feature classes, domains, fields, relations, forms, settings, data model codes), the
// feature classes, domains and plain tables are real SQLite tables. Called members only.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Provider;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MapIMAdmin")]

namespace Autodesk.Map.IM.Data
{
    /// <summary>Code of a data model (e.g. 34.40.0), kept in TB_DATAMODEL.</summary>
    public class DMCodeNumber
    {
        public DMCodeNumber(int major, int minor, int revision) { Major = major; Minor = minor; Revision = revision; }
        public int Major { get; }
        public int Minor { get; }
        public int Revision { get; }
        public override string ToString() { return Major + "." + Minor + "." + Revision; }
    }

    /// <summary>Version of a structure update step (e.g. 1.0.0).</summary>
    public class VersionNumber : IComparable<VersionNumber>
    {
        public VersionNumber(int major, int minor, int revision) { Major = major; Minor = minor; Revision = revision; }
        public int Major { get; }
        public int Minor { get; }
        public int Revision { get; }
        public int CompareTo(VersionNumber other)
        {
            int c = Major.CompareTo(other.Major);
            if (c == 0) c = Minor.CompareTo(other.Minor);
            return c == 0 ? Revision.CompareTo(other.Revision) : c;
        }
        public static VersionNumber Parse(string text)
        {
            int[] p = text.Split('.').Select(int.Parse).ToArray();
            return new VersionNumber(p[0], p[1], p[2]);
        }
        public override string ToString() { return Major + "." + Minor + "." + Revision; }
    }

    public enum DataType { Long, Double, String, Date }

    public enum FeatureClassType { Table, Point, Polyline, Polygon, Multipolygon }

    /// <summary>Which database the connection talks to.</summary>
    public class ConnectionIdentifier
    {
        internal ConnectionIdentifier(string databaseType) { DatabaseType = databaseType; }
        /// <summary>"SQLite" for this stand-in ("Oracle" or "SQL Server" in the product).</summary>
        public string DatabaseType { get; }
    }

    /// <summary>Connection to an IM database: a SQLite file with the system tables TB_*.</summary>
    public class TBConnection : IDisposable
    {
        private const string SystemTables =
            "create table if not exists TB_DATAMODEL (DM_CODE text primary key, DM_TEXT text, VERSION text);" +
            "create table if not exists TB_TOPIC (NAME text primary key, CAPTION text);" +
            "create table if not exists TB_DICTIONARY (F_CLASS_NAME text primary key, CAPTION text, F_CLASS_TYPE text, TOPIC_NAME text);" +
            "create table if not exists TB_DOMAIN (NAME text primary key, CAPTION text);" +
            "create table if not exists TB_ATTRIBUTE (TABLE_NAME text, COLUMN_NAME text, DATA_TYPE text, LENGTH integer, PRECISION integer, SCALE integer, " +
            "CAPTION text, DESCRIPTION text, UNIT text, NOT_NULL integer, primary key (TABLE_NAME, COLUMN_NAME));" +
            "create table if not exists TB_RELATION (ID integer primary key autoincrement, PARENT_TABLE text, PARENT_COLUMN text, CHILD_TABLE text, CHILD_COLUMN text, TYPE text);" +
            "create table if not exists TB_DIALOG (ID integer primary key autoincrement, TABLE_NAME text, NAME text);" +
            "create table if not exists TB_DIALOG_CONTROL (ID integer primary key autoincrement, DIALOG_ID integer, NAME text, CONTROL_TYPE text, COLUMN_NAME text, " +
            "CAPTION text, TOOLTIP text, POS_TOP integer, POS_LEFT integer, WIDTH integer, HEIGHT integer, COL_WIDTH integer, MULTILINE integer, WORDWRAP integer, " +
            "DETAIL_TABLE text, DETAIL_FIELD text, MASTER_FIELD text, FILTER text, ALLOW_REFERENCE integer, BASE_VISIBILITY integer, PROJECTION_BUTTON integer, " +
            "REFERENCE_BUTTON integer, VALUE_CHECKED text, VALUE_UNCHECKED text, FORMAT text);" +
            "create table if not exists TB_SETTINGS (SECTION text, KEY text, USER_NAME text, DESCRIPTION text, VALUE text);";

        internal SQLiteConnection Sql { get; }

        /// <summary>Opens (or creates) the IM database file.</summary>
        public TBConnection(string file)
        {
            Sql = new SQLiteConnection("Data Source=" + file);
            Sql.Open();
            ExecuteNonQuery(SystemTables);
            Identifier = new ConnectionIdentifier("SQLite");
            DialogList = new DialogCollection(this);
            TbSettings = new TbSettingCollection(this);
        }

        public ConnectionIdentifier Identifier { get; }
        public DialogCollection DialogList { get; }
        public TbSettingCollection TbSettings { get; }

        public FeatureClassCollection FeatureClasses
        {
            get
            {
                var list = new FeatureClassCollection();
                foreach (object[] r in Query("select F_CLASS_NAME, CAPTION, F_CLASS_TYPE, TOPIC_NAME from TB_DICTIONARY order by rowid"))
                    list.Add(new FeatureClass((string)r[0], (string)r[1], (FeatureClassType)Enum.Parse(typeof(FeatureClassType), (string)r[2]), (string)r[3]));
                return list;
            }
        }

        public DomainCollection Domains
        {
            get
            {
                var list = new DomainCollection();
                foreach (object[] r in Query("select NAME, CAPTION from TB_DOMAIN order by rowid"))
                    list.Add(new Domain((string)r[0], (string)r[1]));
                return list;
            }
        }

        public List<Relation> Relations
        {
            get
            {
                FeatureClassCollection classes = FeatureClasses;
                return Query("select ID, PARENT_TABLE, PARENT_COLUMN, CHILD_TABLE, CHILD_COLUMN, TYPE from TB_RELATION order by ID")
                    .Select(r => new Relation(Convert.ToInt64(r[0]), (string)r[1], (string)r[2], (string)r[3], (string)r[4], (string)r[5], classes[(string)r[3]])).ToList();
            }
        }

        public Command CreateCommand() { return new Command(this); }

        public int ExecuteNonQuery(string sql, params DataParameter[] parameters)
        {
            using (SQLiteCommand cmd = Prepare(sql, parameters)) return cmd.ExecuteNonQuery();
        }

        internal SQLiteCommand Prepare(string sql, IEnumerable<DataParameter> parameters)
        {
            var cmd = new SQLiteCommand(sql, Sql);
            if (parameters != null)
                foreach (DataParameter p in parameters) cmd.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
            return cmd;
        }

        internal List<object[]> Query(string sql, params DataParameter[] parameters)
        {
            var rows = new List<object[]>();
            using (SQLiteCommand cmd = Prepare(sql, parameters))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
                }
            return rows;
        }

        internal object Scalar(string sql, params DataParameter[] parameters)
        {
            using (SQLiteCommand cmd = Prepare(sql, parameters))
            {
                object v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        /// <summary>The recorded columns of a table (TB_ATTRIBUTE), in the order they were added.</summary>
        internal List<Attribute> AttributesOf(string table)
        {
            return Query("select TABLE_NAME, COLUMN_NAME, DATA_TYPE, LENGTH, PRECISION, SCALE, CAPTION, DESCRIPTION, UNIT, NOT_NULL from TB_ATTRIBUTE where TABLE_NAME = @t order by rowid",
                new DataParameter("@t", table)).Select(r => new Attribute(r)).ToList();
        }

        internal bool TableExists(string table)
        {
            return Scalar("select count(*) from sqlite_master where type = 'table' and upper(name) = upper(@t)", new DataParameter("@t", table)).ToString() != "0";
        }

        /// <summary>Adds a column to a real table and records it in TB_ATTRIBUTE; an existing column is returned as it is.</summary>
        internal Attribute AddColumn(string table, string column, string dataType, int length, int precision, int scale, string caption, string description, string unit, bool notNull)
        {
            if (!TableExists(table)) throw new ArgumentException("Die Tabelle " + table + " existiert nicht.", nameof(table));
            Attribute a = AttributesOf(table).FirstOrDefault(x => string.Equals(x.Name, column, StringComparison.OrdinalIgnoreCase));
            if (a != null) return a;
            // SQLite accepts any declared type name such as VARCHAR2(20), NUMBER(10,8) or DATE and
            // uses it only to pick the column's type affinity. Unlike Oracle, it does not enforce
            // the length, precision or scale written into the type, so a value too long or too
            // precise is stored as it is.
            string sqlType = dataType == "VARCHAR2" ? "VARCHAR2(" + length + ")" : dataType == "NUMBER" ? "NUMBER(" + precision + "," + scale + ")" : dataType;
            ExecuteNonQuery("alter table " + table + " add column " + column + " " + sqlType);
            ExecuteNonQuery("insert into TB_ATTRIBUTE (TABLE_NAME, COLUMN_NAME, DATA_TYPE, LENGTH, PRECISION, SCALE, CAPTION, DESCRIPTION, UNIT, NOT_NULL) " +
                "values (@t, @c, @d, @l, @p, @s, @cap, @desc, @u, @n)",
                new DataParameter("@t", table), new DataParameter("@c", column), new DataParameter("@d", dataType), new DataParameter("@l", length),
                new DataParameter("@p", precision), new DataParameter("@s", scale), new DataParameter("@cap", caption), new DataParameter("@desc", description),
                new DataParameter("@u", unit), new DataParameter("@n", notNull ? 1 : 0));
            return AttributesOf(table).First(x => x.Name == column);
        }

        public void Dispose() { Sql.Dispose(); }
    }

    /// <summary>A field of a table as recorded in TB_ATTRIBUTE.</summary>
    public class Attribute
    {
        internal Attribute(object[] r)
        {
            TableName = (string)r[0]; Name = (string)r[1]; DataType = (string)r[2];
            Length = Convert.ToInt32(r[3] ?? 0); Precision = Convert.ToInt32(r[4] ?? 0); Scale = Convert.ToInt32(r[5] ?? 0);
            Caption = (string)r[6]; Description = (string)r[7]; Unit = (string)r[8]; NotNull = Convert.ToInt32(r[9] ?? 0) != 0;
        }
        public string TableName { get; }
        public string Name { get; }
        /// <summary>NUMBER, VARCHAR2, DATE or GEOMETRY</summary>
        public string DataType { get; }
        public int Length { get; }
        public int Precision { get; }
        public int Scale { get; }
        public string Caption { get; }
        public string Description { get; }
        public string Unit { get; }
        public bool NotNull { get; }
    }

    public class FeatureClass
    {
        internal FeatureClass(string name, string caption, FeatureClassType type, string topic) { Name = name; Caption = caption; Type = type; TopicName = topic; }
        public string Name { get; }
        public string Caption { get; }
        public FeatureClassType Type { get; }
        public string TopicName { get; }
        public override string ToString() { return Caption ?? Name; }
    }

    public class FeatureClassCollection : List<FeatureClass>
    {
        public FeatureClass this[string name] { get { return Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)); } }
        public bool Contains(string name) { return this[name] != null; }
    }

    /// <summary>A value list (domain) table: ID, VALUE, SHORT_VALUE, COMMENTARY and the administrative fields.</summary>
    public class Domain
    {
        internal Domain(string name, string caption) { Name = name; Caption = caption; }
        public string Name { get; }
        public string Caption { get; }
        public override string ToString() { return Caption ?? Name; }
    }

    public class DomainCollection : List<Domain>
    {
        public Domain this[string name] { get { return Find(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)); } }
        public bool Contains(string name) { return this[name] != null; }
    }

    /// <summary>A relation between a parent table's column and a child table's column (TB_RELATION).</summary>
    public class Relation
    {
        internal Relation(long id, string parentTable, string parentColumn, string childTable, string childColumn, string type, FeatureClass childClass)
        {
            Id = id; ParentTableName = parentTable; ParentColumnName = parentColumn; ChildTableName = childTable; ChildColumnName = childColumn; Type = type;
            ChildFeatureClass = childClass;
        }
        public long Id { get; }
        public string ParentTableName { get; }
        public string ParentColumnName { get; }
        public string ChildTableName { get; }
        public string ChildColumnName { get; }
        /// <summary>"N", "L" (attribute relations) or "D" (relation to a domain)</summary>
        public string Type { get; }
        public FeatureClass ChildFeatureClass { get; }
        public override bool Equals(object obj) { return obj is Relation r && r.Id == Id; }
        public override int GetHashCode() { return Id.GetHashCode(); }
    }

    /// <summary>A plain table (no feature class) with its key column.</summary>
    public class DBTable
    {
        private readonly TBConnection _conn;
        internal DBTable(TBConnection conn, string name, string keyColumn)
        {
            _conn = conn; Name = name; KeyColumn = keyColumn;
            Attributes = new AttributeCollection(conn, name);
        }
        public string Name { get; }
        public string KeyColumn { get; }
        public AttributeCollection Attributes { get; }

        public int DeleteRows(string where, List<DataParameter> parameters)
        {
            return _conn.ExecuteNonQuery("delete from " + Name + " where " + where, parameters.ToArray());
        }

        public Row CreateRow() { return new Row(_conn.AttributesOf(Name).Select(a => a.Name)); }

        public void InsertRow(ref Row row)
        {
            Row r = row;
            List<string> cols = r.Attributes.Names.ToList();
            _conn.ExecuteNonQuery("insert into " + Name + " (" + string.Join(", ", cols) + ") values (" + string.Join(", ", cols.Select((c, i) => "@p" + i)) + ")",
                cols.Select((c, i) => new DataParameter("@p" + i, r.Attributes[c].Value)).ToArray());
        }
    }

    public class AttributeCollection : IEnumerable<Attribute>
    {
        private readonly TBConnection _conn;
        private readonly string _table;
        internal AttributeCollection(TBConnection conn, string table) { _conn = conn; _table = table; }

        public bool Contains(string name) { return this.Any(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)); }

        public Attribute Add(string name, DataType type, int length, bool notNull)
        {
            switch (type)
            {
                case DataType.String: return _conn.AddColumn(_table, name, "VARCHAR2", length, 0, 0, name, null, null, notNull);
                case DataType.Date: return _conn.AddColumn(_table, name, "DATE", 0, 0, 0, name, null, null, notNull);
                case DataType.Double: return _conn.AddColumn(_table, name, "NUMBER", 0, length, 8, name, null, null, notNull);
                default: return _conn.AddColumn(_table, name, "NUMBER", 0, length, 0, name, null, null, notNull);
            }
        }

        public IEnumerator<Attribute> GetEnumerator() { return _conn.AttributesOf(_table).GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A new row of a table: one value per column.</summary>
    public class Row
    {
        internal Row(IEnumerable<string> columns) { Attributes = new RowAttributeCollection(columns); }
        public RowAttributeCollection Attributes { get; }
    }

    public class RowAttributeCollection
    {
        private readonly Dictionary<string, RowAttribute> _items = new Dictionary<string, RowAttribute>(StringComparer.OrdinalIgnoreCase);
        internal RowAttributeCollection(IEnumerable<string> columns) { foreach (string c in columns) _items[c] = new RowAttribute(c); }
        public RowAttribute this[string name] { get { return _items[name]; } }
        internal IEnumerable<string> Names { get { return _items.Keys; } }
    }

    public class RowAttribute
    {
        internal RowAttribute(string name) { Name = name; }
        public string Name { get; }
        public object Value { get; set; }
    }
}

namespace Autodesk.Map.IM.Data.UnitSupport
{
    public enum MeasuringUnit { None, Meter, Grad, SquareMeter, CubicMeter }
}

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>A setting of the IM document (TB_SETTINGS).</summary>
    public class TbSetting
    {
        public TbSetting(string section, string key, string userName, string description, object value)
        {
            Section = section; Key = key; UserName = userName; Description = description; Value = value;
        }
        public string Section { get; }
        public string Key { get; }
        public string UserName { get; }
        public string Description { get; }
        public object Value { get; }
    }

    public class TbSettingCollection
    {
        private readonly TBConnection _conn;
        internal TbSettingCollection(TBConnection conn) { _conn = conn; }

        /// <summary>Stores the setting; an earlier value of the same section, key and user is replaced.</summary>
        public void Add(TbSetting setting)
        {
            var p = new[] { new DataParameter("@s", setting.Section), new DataParameter("@k", setting.Key), new DataParameter("@u", setting.UserName),
                new DataParameter("@d", setting.Description), new DataParameter("@v", setting.Value == null ? null : setting.Value.ToString()) };
            _conn.ExecuteNonQuery("delete from TB_SETTINGS where SECTION = @s and KEY = @k and USER_NAME = @u", p);
            _conn.ExecuteNonQuery("insert into TB_SETTINGS (SECTION, KEY, USER_NAME, DESCRIPTION, VALUE) values (@s, @k, @u, @d, @v)", p);
        }

        public string this[string section, string key]
        {
            get { return (string)_conn.Scalar("select VALUE from TB_SETTINGS where SECTION = @s and KEY = @k", new DataParameter("@s", section), new DataParameter("@k", key)); }
        }
    }
}
