using braraVia.AutoCAD;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Bricscad.EditorInput;
using Teigha.Geometry;
using AcadApp = Bricscad.ApplicationServices.Application;

namespace braraVia.SelraTix.XPlanGML
{
    /// <summary>
    /// XPlan objects collected from a drawing for one schema version. OfType uses that version for
    /// feature hierarchy lookups.
    /// </summary>
    public class XEntities : List<XEntity>
    {
        /// <summary>
        /// Schemata-Version
        /// </summary>
        public SchemaVersion Schema { get; private set; }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="schema">Schema-Version</param>
        private XEntities(SchemaVersion schema)
        {
            Schema = schema;
        }

        /// <summary>
        /// Gibt den Datenbankfilter für SelectX zurück
        /// </summary>
        /// <param name="schema">Schemaversion, für die der Filter zurückgegeben wird.</param>
        /// <returns>Die TypedValues für den Datenbankfilter</returns>
        public static TypedValue[] GetFilter(SchemaVersion schema)
        {
            // Matches entities that carry XData registered under the schema's XData application
            // name.
            TypedValue[] tvs = new[]
            {
                new TypedValue((int)DxfCode.XDataStart),
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, schema.XDataName)
            };

            return tvs;
        }

        /// <summary>
        /// Auslesen der Objekte aus der aktuellen Zeichnung
        /// </summary>
        /// <returns>Die Liste aller erkannten XPlan-Objekte in der aktuellen Zeichnung</returns>
        /// <exception cref="System.Exception">Es ist ein Fehler beim Lesen eines Objektes aufgetreten</exception>
        public static XEntities Create()
        {
            Database db = Docs.CurrentDb;
            // The schema version comes from the settings stored in the drawing itself.
            return XEntities.Create(db, Settings.FromDrawing(db).Version);
        }

        /// <summary>
        /// Auslesen der Objekte aus der aktuellen Zeichnung
        /// </summary>
        /// <returns>Die Liste aller erkannten XPlan-Objekte in der aktuellen Zeichnung</returns>
        /// <exception cref="System.Exception">Es ist ein Fehler beim Lesen eines Objektes aufgetreten</exception>
        public static XEntities Create(SchemaVersion schema)
        {
            return XEntities.Create(Docs.CurrentDb, schema);
        }
        /// <summary>
        /// Auslesen der Objekte aus der aktuellen Zeichnung
        /// </summary>
        /// <returns>Die Liste aller erkannten XPlan-Objekte in der aktuellen Zeichnung</returns>
        /// <exception cref="System.Exception">Es ist ein Fehler beim Lesen eines Objektes aufgetreten</exception>
        public static XEntities Create(Database db)
        {
            return XEntities.Create(db, Settings.FromDrawing(db).Version);
        }

        /// <summary>
        /// Auslesen der Objekte aus einer Zeichnung
        /// </summary>
        /// <param name="db">Die zu untersuchende Zeichnung</param>
        /// <returns>Die Liste aller erkannten XPlan-Objekte in der Zeichnung</returns>
        /// <exception cref="System.Exception">Es ist ein Fehler beim Lesen eines Objektes aufgetreten</exception>
        public static XEntities Create(Database db, SchemaVersion schema)
        {
            XEntities result = new XEntities(schema);

            // For the active drawing the selection runs through the current document's editor;
            // any other database is read from its layout blocks in a transaction of its own.
            braraVia.AutoCAD.TransactionHelper.Run(trans =>
            {
                using (Transaction own = db == Docs.CurrentDb ? null : db.TransactionManager.StartTransaction())
                {
                    Transaction tr = own ?? trans;
                    List<ObjectId> ids = new List<ObjectId>();
                    if (own == null)
                    {
                        PromptSelectionResult psres = Docs.CurrentEd.SelectAll();
                        if (psres.Status == PromptStatus.OK)
                            ids.AddRange(psres.Value.GetObjectIds());
                    }
                    else
                    {
                        BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                        foreach (ObjectId btrId in bt)
                        {
                            BlockTableRecord btr = (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead);
                            if (btr.IsLayout)
                                foreach (ObjectId entId in btr)
                                    ids.Add(entId);
                        }
                    }
                    foreach (ObjectId id in ids)
                    {
                        try
                        {
                            // Erased objects are not opened. Objects on locked layers are
                            // force-opened.
                            Entity ent = tr.GetObject(id, OpenMode.ForRead, false, true) as Entity;
                            // Only entities with "SelraTix_NT" XData are read. Other entities are
                            // skipped silently.
                            if (ent.GetXDataForApplication("SelraTix_NT") != null)
                            {
                                result.Add(XEntity.Read(tr, ent, schema));
                                ent.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            Docs.CurrentEd.WriteMessage("\r\nKann Objekt " + id.Handle.Value.ToString("X") + " nicht auslesen: " + ex.Message);
                        }
                    }
                    // Objects stored directly in the named objects dictionary are appended after the
                    // drawing entities.
                    result.AddRange(XEntity.Read(tr, db.NamedObjectsDictionaryId, schema)); // falls es Daten direkt im NOD gibt
                    if (own != null)
                        own.Commit();
                }
            });

            return result;
        }

        /// <summary>
        /// Gibt alle Objekte zurück, die dem übergebenen Feature-Typ entsprechen
        /// </summary>
        /// <param name="ftype">Der gesuchte Objekttyp als XFeature-Datenobjekt</param>
        /// <param name="exact">Gibt an, ob nur das genaue Element zurückgegeben wird und nicht z.B. die spezialisierteren Werteausprägungen</param>
        /// <returns>IEnumerable&lt;XEntity&gt; entsprechender Objekte</returns>
        public IEnumerable<XEntity> OfType(XFeature ftype, bool exact)
        {
            if (exact)
            {
                // Matches by id or by name, so an entry whose id is unknown but whose name matches
                // is still found.
                return this.Where(e => (e.FeatureClassId == ftype.Id) || (e.FeatureClassName == ftype.Name));
            }
            else
            {
                // Includes all specialisations of the type from the schema, plus the type itself.
                var ftypes = new List<XFeature>(Schema.GetChildren(ftype));
                ftypes.Add(ftype);
                return this.Where(e => ftypes.Any(f => (f.Id == e.FeatureClassId) || (e.FeatureClassName == f.Name)));
            }
        }
    }
}
