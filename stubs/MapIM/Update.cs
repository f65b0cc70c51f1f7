// Stand-in for the AutoCAD Map 3D Industry Model structure update (Autodesk.Map.IM.Update): a data model plug-in
// (DocumentStructureUpdatePlugIn) with its version steps (DocumentStructureUpdateVersionBase), which create topics,
// feature classes, domains, fields, relations and tables in the IM database. Called members only, plus Run(), which
// does what the Infrastructure Administrator does on "update data model": register the data model code, then run
// the steps newer than the recorded version, in version order.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Update
{
    public enum StructureUpdateExceptionHandling { Throw, Ignore }

    public enum CategoryType { DataModel, Application }

    public abstract class DocumentStructureUpdatePlugIn
    {
        public abstract DMCodeNumber DataModelCode { get; }
        public abstract string DataModelCodeText { get; }
        public abstract CategoryType Category();
        public abstract bool LicenseAvailable();
        protected abstract List<DocumentStructureUpdateVersionBase> GetRawVersionSteps();

        /// <summary>The messages the steps sent (SendUpdateInfoMessage).</summary>
        public List<string> Messages { get; } = new List<string>();

        /// <summary>Every concrete version step class of the plug-in's assembly, one instance each.</summary>
        protected List<DocumentStructureUpdateVersionBase> CollectAllStructureUpdateClasses()
        {
            return GetType().Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(DocumentStructureUpdateVersionBase).IsAssignableFrom(t))
                .Select(t => (DocumentStructureUpdateVersionBase)Activator.CreateInstance(t)).ToList();
        }

        /// <summary>
        /// Updates the data model of the document: registers the data model code (TB_DATAMODEL), runs each step whose
        /// version is newer than the recorded one and whose UpdateCondition holds, in version order, and records the
        /// step's version. A step that deletes the code information ends the update. Returns the number of steps run.
        /// </summary>
        public int Run(TBConnection connection)
        {
            if (!LicenseAvailable()) throw new InvalidOperationException("Keine Lizenz für " + DataModelCodeText);
            string code = DataModelCode.ToString();
            var p = new DataParameter("@c", code);
            if (connection.Scalar("select count(*) from TB_DATAMODEL where DM_CODE = @c", p).ToString() == "0")
                connection.ExecuteNonQuery("insert into TB_DATAMODEL (DM_CODE, DM_TEXT, VERSION) values (@c, @t, '0.0.0')", p, new DataParameter("@t", DataModelCodeText));
            VersionNumber current = VersionNumber.Parse((string)connection.Scalar("select VERSION from TB_DATAMODEL where DM_CODE = @c", p));
            int run = 0;
            foreach (DocumentStructureUpdateVersionBase step in GetRawVersionSteps().OrderBy(s => s.Version))
            {
                if (step.Version.CompareTo(current) <= 0 || !step.UpdateCondition) continue;
                step.PlugIn = this;
                step.TBConnection = connection;
                step.UpdateStructure();
                run++;
                if (connection.Scalar("select count(*) from TB_DATAMODEL where DM_CODE = @c", p).ToString() == "0") break;
                connection.ExecuteNonQuery("update TB_DATAMODEL set VERSION = @v where DM_CODE = @c", p, new DataParameter("@v", step.Version.ToString()));
            }
            return run;
        }
    }

    /// <summary>One version step of a data model; UpdateStructure builds the structure through the Add... methods.</summary>
    public abstract class DocumentStructureUpdateVersionBase
    {
        public abstract VersionNumber Version { get; }
        public abstract string Commentary { get; }
        public abstract bool UpdateCondition { get; }
        public abstract void UpdateStructure();

        public TBConnection TBConnection { get; internal set; }
        public DocumentStructureUpdatePlugIn PlugIn { get; internal set; }

        private T Do<T>(StructureUpdateExceptionHandling handling, Func<T> action) where T : class
        {
            try { return action(); }
            catch (Exception) when (handling != StructureUpdateExceptionHandling.Throw) { return null; }
        }

        private static DataParameter P(string name, object value) { return new DataParameter(name, value); }

        private void RequireTable(string table)
        {
            if (!TBConnection.TableExists(table)) throw new ArgumentException("Die Tabelle " + table + " existiert nicht.");
        }

        public void SendUpdateInfoMessage(string message)
        {
            PlugIn?.Messages.Add(message);
            Console.WriteLine(message);
        }

        public void AddTopic(StructureUpdateExceptionHandling handling, string name, string caption)
        {
            Do(handling, () => (object)TBConnection.ExecuteNonQuery("insert or ignore into TB_TOPIC (NAME, CAPTION) values (@n, @c)", P("@n", name), P("@c", caption)));
        }

        /// <summary>Creates a value list table (ID, VALUE, SHORT_VALUE, COMMENTARY, DATE_OF_CREATION, DESIGNER, PRIORITY, ACTIVE).</summary>
        public Domain AddDomainTable(StructureUpdateExceptionHandling handling, string name, string caption)
        {
            return Do(handling, () =>
            {
                if (!TBConnection.Domains.Contains(name))
                {
                    if (TBConnection.TableExists(name)) throw new ArgumentException("Die Tabelle " + name + " existiert bereits.");
                    TBConnection.ExecuteNonQuery("create table " + name + " (ID NUMBER(10,0) primary key)");
                    TBConnection.ExecuteNonQuery("insert into TB_DOMAIN (NAME, CAPTION) values (@n, @c)", P("@n", name), P("@c", caption));
                    TBConnection.ExecuteNonQuery("insert into TB_ATTRIBUTE (TABLE_NAME, COLUMN_NAME, DATA_TYPE, PRECISION, SCALE, CAPTION, NOT_NULL) values (@t, 'ID', 'NUMBER', 10, 0, 'ID', 1)", P("@t", name));
                    TBConnection.AddColumn(name, "VALUE", "VARCHAR2", 255, 0, 0, "Wert", null, null, false);
                    TBConnection.AddColumn(name, "SHORT_VALUE", "VARCHAR2", 30, 0, 0, "Kurzwert", null, null, false);
                    TBConnection.AddColumn(name, "COMMENTARY", "VARCHAR2", 4000, 0, 0, "Kommentar", null, null, false);
                    TBConnection.AddColumn(name, "DATE_OF_CREATION", "DATE", 0, 0, 0, "Erstellt am", null, null, false);
                    TBConnection.AddColumn(name, "DESIGNER", "VARCHAR2", 30, 0, 0, "Bearbeiter", null, null, false);
                    TBConnection.AddColumn(name, "PRIORITY", "NUMBER", 0, 10, 0, "Priorität", null, null, false);
                    TBConnection.AddColumn(name, "ACTIVE", "NUMBER", 0, 1, 0, "Aktiv", null, null, false);
                }
                return TBConnection.Domains[name];
            });
        }

        /// <summary>Writes one entry of a value list (an entry with the same ID is replaced).</summary>
        public void AddDomainEntry(StructureUpdateExceptionHandling handling, string table, long id, string value, string shortValue, string commentary, bool active)
        {
            Do(handling, () =>
            {
                if (!TBConnection.Domains.Contains(table)) throw new ArgumentException("Die Werteliste " + table + " existiert nicht.");
                return (object)TBConnection.ExecuteNonQuery("insert or replace into " + table + " (ID, VALUE, SHORT_VALUE, COMMENTARY, DATE_OF_CREATION, DESIGNER, ACTIVE) " +
                    "values (@i, @v, @s, @c, @d, @u, @a)", P("@i", id), P("@v", value), P("@s", shortValue), P("@c", commentary),
                    P("@d", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), P("@u", Environment.UserName), P("@a", active ? 1 : 0));
            });
        }

        /// <summary>
        /// Creates a feature class in a topic: FID, and for a geometry type GEOM plus ORIENTATION (point), LENGTH (line)
        /// or AREA (polygon).
        /// </summary>
        public FeatureClass AddFeatureClass(StructureUpdateExceptionHandling handling, string topic, string name, string caption, FeatureClassType type)
        {
            return Do(handling, () =>
            {
                if (!TBConnection.FeatureClasses.Contains(name))
                {
                    if (TBConnection.Scalar("select count(*) from TB_TOPIC where NAME = @n", P("@n", topic)).ToString() == "0")
                        throw new ArgumentException("Das Thema " + topic + " existiert nicht.");
                    if (TBConnection.TableExists(name)) throw new ArgumentException("Die Tabelle " + name + " existiert bereits.");
                    TBConnection.ExecuteNonQuery("create table " + name + " (FID NUMBER(10,0) primary key)");
                    TBConnection.ExecuteNonQuery("insert into TB_DICTIONARY (F_CLASS_NAME, CAPTION, F_CLASS_TYPE, TOPIC_NAME) values (@n, @c, @t, @p)",
                        P("@n", name), P("@c", caption), P("@t", type.ToString()), P("@p", topic));
                    TBConnection.ExecuteNonQuery("insert into TB_ATTRIBUTE (TABLE_NAME, COLUMN_NAME, DATA_TYPE, PRECISION, SCALE, CAPTION, NOT_NULL) values (@t, 'FID', 'NUMBER', 10, 0, 'FID', 1)", P("@t", name));
                    if (type != FeatureClassType.Table) TBConnection.AddColumn(name, "GEOM", "GEOMETRY", 0, 0, 0, "Geometrie", null, null, false);
                    if (type == FeatureClassType.Point) TBConnection.AddColumn(name, "ORIENTATION", "NUMBER", 0, 20, 8, "Orientierung", null, MeasuringUnit.Grad.ToString(), false);
                    if (type == FeatureClassType.Polyline) TBConnection.AddColumn(name, "LENGTH", "NUMBER", 0, 20, 8, "Länge", null, MeasuringUnit.Meter.ToString(), false);
                    if (type == FeatureClassType.Polygon || type == FeatureClassType.Multipolygon)
                        TBConnection.AddColumn(name, "AREA", "NUMBER", 0, 20, 8, "Fläche", null, MeasuringUnit.SquareMeter.ToString(), false);
                }
                return TBConnection.FeatureClasses[name];
            });
        }

        /// <summary>Adds a text field (VARCHAR2) to a feature class; new fields are mandatory (NOT_NULL) until ModifyColumn.</summary>
        public Data.Attribute AddFeatureClassAttributeVarchar2(StructureUpdateExceptionHandling handling, string table, string column, int length, string caption, string description)
        {
            return Do(handling, () => TBConnection.AddColumn(table, column, "VARCHAR2", length, 0, 0, caption, description, null, true));
        }

        public Data.Attribute AddFeatureClassAttributeDate(StructureUpdateExceptionHandling handling, string table, string column, string caption, string description)
        {
            return Do(handling, () => TBConnection.AddColumn(table, column, "DATE", 0, 0, 0, caption, description, null, true));
        }

        public Data.Attribute AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling handling, string table, string column, int precision, int scale,
            string caption, string description, MeasuringUnit unit)
        {
            return Do(handling, () => TBConnection.AddColumn(table, column, "NUMBER", 0, precision, scale, caption, description, unit.ToString(), true));
        }

        /// <summary>Sets whether a field is mandatory (NOT_NULL).</summary>
        public void ModifyColumn(StructureUpdateExceptionHandling handling, string table, string column, bool notNull)
        {
            Do(handling, () =>
            {
                if (TBConnection.ExecuteNonQuery("update TB_ATTRIBUTE set NOT_NULL = @n where upper(TABLE_NAME) = upper(@t) and upper(COLUMN_NAME) = upper(@c)",
                    P("@n", notNull ? 1 : 0), P("@t", table), P("@c", column)) == 0)
                    throw new ArgumentException("Das Feld " + table + "." + column + " existiert nicht.");
                return (object)null;
            });
        }

        /// <summary>Relation of type "N" from a child field to a parent field.</summary>
        public void AddAttributeRelation(string childTable, string childColumn, string parentTable, string parentColumn)
        {
            AddAttributeRelation(StructureUpdateExceptionHandling.Throw, childTable, childColumn, parentTable, parentColumn, "N");
        }

        /// <summary>Relation of the given type ("N" or "L") from a child field to a parent field; both fields must exist.</summary>
        public void AddAttributeRelation(StructureUpdateExceptionHandling handling, string childTable, string childColumn, string parentTable, string parentColumn, string type)
        {
            Do(handling, () => (object)AddRelation(parentTable, parentColumn, childTable, childColumn, type));
        }

        /// <summary>Relation from a value list's ID to a child field (type "D").</summary>
        public void AddRelationToDomain(StructureUpdateExceptionHandling handling, string domainTable, string childTable, string childColumn)
        {
            Do(handling, () =>
            {
                if (!TBConnection.Domains.Contains(domainTable)) throw new ArgumentException("Die Werteliste " + domainTable + " existiert nicht.");
                return (object)AddRelation(domainTable, "ID", childTable, childColumn, "D");
            });
        }

        private int AddRelation(string parentTable, string parentColumn, string childTable, string childColumn, string type)
        {
            foreach (var f in new[] { new[] { parentTable, parentColumn }, new[] { childTable, childColumn } })
                if (!TBConnection.AttributesOf(f[0]).Any(a => string.Equals(a.Name, f[1], StringComparison.OrdinalIgnoreCase)))
                    throw new ArgumentException("Das Feld " + f[0] + "." + f[1] + " existiert nicht.");
            var p = new[] { P("@pt", parentTable), P("@pc", parentColumn), P("@ct", childTable), P("@cc", childColumn), P("@ty", type) };
            if (TBConnection.Scalar("select count(*) from TB_RELATION where PARENT_TABLE = @pt and PARENT_COLUMN = @pc and CHILD_TABLE = @ct and CHILD_COLUMN = @cc", p).ToString() != "0")
                return 0;
            return TBConnection.ExecuteNonQuery("insert into TB_RELATION (PARENT_TABLE, PARENT_COLUMN, CHILD_TABLE, CHILD_COLUMN, TYPE) values (@pt, @pc, @ct, @cc, @ty)", p);
        }

        /// <summary>Creates a plain table with its key field (an existing table is returned).</summary>
        public DBTable AddDBTable(StructureUpdateExceptionHandling handling, string name, string keyColumn, DataType keyType)
        {
            return Do(handling, () =>
            {
                if (!TBConnection.TableExists(name))
                {
                    string sqlType = keyType == DataType.String ? "VARCHAR2(255)" : keyType == DataType.Date ? "DATE" : "NUMBER(10,0)";
                    TBConnection.ExecuteNonQuery("create table " + name + " (" + keyColumn + " " + sqlType + " primary key)");
                    TBConnection.ExecuteNonQuery("insert into TB_ATTRIBUTE (TABLE_NAME, COLUMN_NAME, DATA_TYPE, PRECISION, SCALE, CAPTION, NOT_NULL) values (@t, @c, @d, 10, 0, @c, 1)",
                        P("@t", name), P("@c", keyColumn), P("@d", keyType == DataType.String ? "VARCHAR2" : keyType == DataType.Date ? "DATE" : "NUMBER"));
                }
                return new DBTable(TBConnection, name, keyColumn);
            });
        }

        /// <summary>Removes the data model code's entry (TB_DATAMODEL); the update ends after this step.</summary>
        public void DeleteDataModelCodeInformation(DMCodeNumber code)
        {
            TBConnection.ExecuteNonQuery("delete from TB_DATAMODEL where DM_CODE = @c", P("@c", code.ToString()));
        }
    }
}
