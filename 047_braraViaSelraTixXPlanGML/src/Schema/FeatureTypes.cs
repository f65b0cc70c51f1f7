/*
 * Holds a schema's feature types as a list, found by name through SimilarTo. SetReferences must
 * run once all types are added: it builds the Plan list from non-abstract types ending in "_Plan",
 * links each type to its base type by type name, assigns plans, inherits geometry down the base
 * chain and derives overlay flags for polygon features. WriteToDatabase relies on those links. It
 * loads the existing schema tables into the DataSet, appends rows for plans, types, attributes,
 * attribute structures and inheritance, and inserts them. It then fills in plan object ids and
 * runs a query that copies references into DEF_OBJREFS_ALL.
 */
using braraVia.ADO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace braraVia.SelraTix.XPlanGML.Schema
{
    // Absicht: Erleichtert die Handhabung der Featuretypen (Suche, direktes Holen des Basistyps)
    public class FeatureTypes : List<FeatureType>
    {
        /// <summary>
        /// The filled DataTables take their columns from these select lists, and the rows built
        /// below use exactly these column names.
        /// </summary>
        private const string sqlSelObjects = "select ID, OBJ_NAME, OBJ_TYPE, OBJ_DESC, OBJ_ISOVL, OBJ_PLAN, OBJ_TOPOL from DEF_OBJNAME";
        private const string sqlSelPlans = "select ID, PLAN_NAME, PLAN_OBJID from CONV_PLANART";
        private const string sqlSelRefs = "select ID, OBJ_ID, REF_ID, POS_ID from DEF_OBJREFS";
        private const string sqlSelProps = "select ID, ATT_OBJ, ATT_NAME, ATT_DESC, ATT_ISREL, ATT_SBN, ATT_ISIDENT, ATT_ISSONDER, ATT_GRDTYPE, ATT_TYPE, ATT_LIST, ATT_POS, ATT_CARD from DEF_ATTNAME";
        private const string sqlSelStruc = "select ATT_ID, OBJ_ID from DEF_ATTSTRUC";
        private const string sqlInsRefs = "insert into DEF_OBJREFS_ALL (OBJ_ID, REF_ID, POS_ID) select OBJ_ID, REF_ID, POS_ID from qry_OBJREF_ORDERPARENT";

        /// <summary>
        /// Null until SetReferences runs, so WriteToDatabase must not be called before it.
        /// </summary>
        public List<Plan> Plans { get; set; }

        /// <summary>
        /// Returns the first type that SimilarTo accepts for name, or null if there is none.
        /// </summary>
        public FeatureType this[string name] { get { return base.Find(ftype => ftype.SimilarTo(name)); } }
        /// <summary>
        /// Duplicate names are not checked; the new type is appended and returned.
        /// </summary>
        public FeatureType Add(string name, string type, string basetype = null, bool isabstract = false)
        {
            FeatureType ftype = new FeatureType(name, type, basetype, isabstract);
            Add(ftype);
            return ftype;
        }
        /// <summary>
        /// Hides List.Contains(FeatureType) and matches by SimilarTo, just as the indexer does.
        /// </summary>
        public new bool Contains(string name)
        {
            return this.Any(ftype => ftype.SimilarTo(name));
        }
        public IEnumerable<FeatureType> GetChilds(FeatureType baseType)
        {
            return baseType.GetChilds(this);
        }

        // Absicht: Setzt den Basistyp und bei Bedarf noch den Element-Plan
        public void SetReferences()
        {
            // Rebuilt on each call, but Plan ids keep counting from Plan's static counter unless
            // it is reset.
            Plans = new List<Plan>();

            List<FeatureType> plans = this.Where(e => !e.IsAbstract && e.Name.EndsWith("_Plan")).ToList();
            Dictionary<string, string> sys = new Dictionary<string, string> {
                { "FP_Plan", "Flächennutzungsplan" }, { "BP_Plan", "Bebauungsplan" }, { "LP_Plan", "Landschaftsplan" }, { "RP_Plan", "Regionalplan" }, { "SO_Plan", "Sonstige Planwerke" }
            };
            foreach (string pname in sys.Keys)
            {
                // The names are compared case-insensitively through ToUpper. A matched type is
                // removed so that the loop below does not add it a second time.
                FeatureType f = plans.Find(plan => plan.Name.ToUpper() == pname.ToUpper());
                if (f != null)
                {
                    Plans.Add(new Plan(sys[pname], f));

                    plans.Remove(f);
                }
            }
            // Alle die nicht in den bekannten "Plänen" liegen
            if (plans.Count > 0)
            {
                // Any other plan type is named after itself, so a type "XY_Plan" becomes a Plan
                // named "XY_Plan".
                foreach (FeatureType f in plans) Plans.Add(new Plan(f.Name, f));
            }

            Dictionary<string, FeatureType> dict = new Dictionary<string, FeatureType>();
            // Dictionary.Add throws if two types share a TypeName.
            foreach (FeatureType f in this) dict.Add(f.TypeName, f);

            foreach (FeatureType f in this)
            {
                // A base name missing from this list leaves BaseType as it was.
                if (!string.IsNullOrEmpty(f.BaseTypeName) && dict.ContainsKey(f.BaseTypeName))
                    f.BaseType = dict[f.BaseTypeName];
            }

            foreach (FeatureType ftype in this.ToList())
            {
                // A type becomes linked to a plan only when it is that plan's own base type,
                // matched by Key.
                Plan p = Plans.Find(plan => plan.BaseType.Key == ftype.Key);
                if (p != null) ftype.Plan = p;
            }

            // Geometrietyp von den Basistypen, Basisebene-flag
            foreach (FeatureType f in this.Where(t => t.Usage == UsageType.Feature).ToList())
            {
                // The assignment in the condition copies each ancestor's geometry and stops at the
                // first known one. With f -> A (UnknownOrFolder) -> B (Polygon), f ends with
                // Polygon; if every ancestor is unknown, f ends with UnknownOrFolder. A feature
                // without a base type keeps its own geometry.
                FeatureType ftype = f.BaseType;
                while (ftype != null)
                {
                    if ((f.Geometry = ftype.Geometry) != GeometryType.UnknownOrFolder) break;
                    
                    ftype = ftype.BaseType;
                }
            }
            // Runs after geometry inheritance, so polygons inherited from a base count here.
            foreach (FeatureType f in this.Where(t => t.Usage == UsageType.Feature && t.Geometry == GeometryType.Polygon).ToList())
            {
                FeatureType ftype = f.BaseType;
                // A polygon feature with no base type, or whose chain has neither flag, counts as
                // an overlay.
                bool isOverlay = true;
                while (ftype != null)
                {
                    // Endet wenn eine Basisebene oder ein Overlay (= Plangeometrie) erreicht wird
                    if (ftype.IsBaseLayer) { isOverlay = false; break; }
                    // An overlay ancestor reached before any base layer keeps isOverlay true.
                    if (ftype.IsOverlay) break;

                    ftype = ftype.BaseType;
                }
                f.IsOverlay = isOverlay;
            }
        }

        // Absicht: Das gesamte Schema in die Datenbank schreiben
        public void WriteToDatabase(SQLiteConnection oConn, ref SQLiteDataAdapter oAdp, ref System.Data.DataSet oSet)
        {
            // Absicht: Als Tabellen auslesen und nach unten gebracht
            var oObject = oSet.Tables.Add("DEF_OBJNAME"); oAdp.SelectCommand = new SQLiteCommand(sqlSelObjects, oConn); oAdp.Fill(oSet, "DEF_OBJNAME");
            // The one adapter is reused, with SelectCommand swapped before each Fill, so every
            // table also holds its rows that already exist in the database.
            var aPlans = new SQLiteCommand(sqlSelPlans, oConn); var oPlan = oSet.Tables.Add("CONV_PLANART"); oAdp.SelectCommand = aPlans; oAdp.Fill(oSet, "CONV_PLANART");
            var aRefs = new SQLiteCommand(sqlSelRefs, oConn); var oRef = oSet.Tables.Add("DEF_OBJREFS"); oAdp.SelectCommand = aRefs; oAdp.Fill(oSet, "DEF_OBJREFS");
            var aProps = new SQLiteCommand(sqlSelProps, oConn); var oProps = oSet.Tables.Add("DEF_ATTNAME"); oAdp.SelectCommand = aProps; oAdp.Fill(oSet, "DEF_ATTNAME");
            var aStruc = new SQLiteCommand(sqlSelStruc, oConn); var oStruc = oSet.Tables.Add("DEF_ATTSTRUC"); oAdp.SelectCommand = aStruc; oAdp.Fill(oSet, "DEF_ATTSTRUC");

            foreach (Plan p in this.Plans)
            {
                // PLAN_OBJID is set only after the insert below.
                var row = oPlan.NewRow(); row["ID"] = p.Id; row["PLAN_NAME"] = p.Name; oPlan.Rows.Add(row);
            }

            foreach (FeatureType ftype in this)
            {
                var row = oObject.NewRow();
                row["ID"] = ftype.Id;
                row["OBJ_NAME"] = ftype.Name;
                row["OBJ_TYPE"] = (int)ftype.Usage;
                row["OBJ_TOPOL"] = (int)ftype.Geometry;
                // Optional columns stay DBNull when their values are empty.
                if (!string.IsNullOrEmpty(ftype.Description)) row["OBJ_DESC"] = ftype.Description;
                row["OBJ_ISOVL"] = ftype.IsOverlay ? 1 : 0;
                if (ftype.Plan != null) row["OBJ_PLAN"] = ftype.Plan.Id;
                oObject.Rows.Add(row);

                foreach (FeatureAttribute p in ftype.Properties)
                {
                    var prow = oProps.NewRow();
                    prow["ID"] = p.Id;
                    prow["ATT_OBJ"] = p.Feature.Id;
                    prow["ATT_NAME"] = p.Name;
                    prow["ATT_DESC"] = p.Description;
                    prow["ATT_ISREL"] = p.IsRelation;
                    if (!string.IsNullOrEmpty(p.BuildingSitePropertyName)) prow["ATT_SBN"] = p.BuildingSitePropertyName;
                    prow["ATT_ISIDENT"] = p.IsBaseIdentifier;
                    prow["ATT_ISSONDER"] = p.IsDetailedIdentifier;
                    prow["ATT_GRDTYPE"] = (int)p.InputType;
                    prow["ATT_TYPE"] = (int)p.Type;
                    if (p.Domain != null) prow["ATT_LIST"] = p.Domain.Id;
                    prow["ATT_POS"] = p.Position;
                    prow["ATT_CARD"] = (int)p.Cardinality;
                    oProps.Rows.Add(prow);

                    // The type check is exact, so only a reference whose runtime type is
                    // FeatureType itself gets a DEF_ATTSTRUC row.
                    if (p.ReferenceType != null && p.ReferenceType.GetType() == typeof(FeatureType))
                    {
                        var srow = oStruc.NewRow();
                        srow["ATT_ID"] = p.Id;
                        srow["OBJ_ID"] = ((FeatureType)p.ReferenceType).Id;
                        oStruc.Rows.Add(srow);
                    }
                }
            }

            // Vererbungsbeziehungen
            foreach (FeatureType ftype in this.Where(f => f.BaseType != null))
            {
                // ID is left null and POS_ID is always 1 for an inheritance row.
                oRef.Rows.Add(null, ftype.Id, ftype.BaseType.Id, 1);
            }

            // SQLiteAdapter
            oAdp.InsertCommand = ADO.SQLite.CreateInsertCommand(oConn, oPlan); oAdp.Update(oSet, "CONV_PLANART");
            oAdp.InsertCommand = ADO.SQLite.CreateInsertCommand(oConn, oObject); oAdp.Update(oSet, "DEF_OBJNAME");
            oAdp.InsertCommand = ADO.SQLite.CreateInsertCommand(oConn, oProps); oAdp.Update(oSet, "DEF_ATTNAME");
            oAdp.InsertCommand = ADO.SQLite.CreateInsertCommand(oConn, oStruc); oAdp.Update(oSet, "DEF_ATTSTRUC");
            // Update has accepted the inserted rows, so setting PLAN_OBJID now marks them
            // modified. Every row, including rows loaded by Fill, must match a plan by name, or p
            // is null.
            foreach (DataRow r in oPlan.Rows)
            {
                Plan p = Plans.Find(pl => pl.SimilarTo(r["PLAN_NAME"].ToString()));
                r["PLAN_OBJID"] = p.BaseType.Id;
            }
            // The command builder derives the UPDATE from this select, which has to include the
            // table's key column.
            oAdp.SelectCommand = aPlans;
            using (var obuilder = new SQLiteCommandBuilder(oAdp))
            {
                oAdp.UpdateCommand = obuilder.GetUpdateCommand();
                oAdp.Update(oPlan);
            }
            // The oRef rows added above are still pending, because oRef was not updated with the
            // other tables.
            oAdp.SelectCommand = aRefs;
            using (var obuilder = new SQLiteCommandBuilder(oAdp))
            {
                oAdp.InsertCommand = obuilder.GetInsertCommand();
                oAdp.Update(oRef);
            }

            // SQLiteCommand
            using (var o = new SQLiteCommand(sqlInsRefs, oConn)) o.ExecuteNonQuery();
        }
    }
}
