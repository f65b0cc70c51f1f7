/*
 * Builds reusable symbol block definitions in an AutoCAD drawing database and returns their
 * ObjectIds. GetOrCreateSymbol maps a SymbolType value to one of the GetOrCreate methods. Each of
 * those opens the block table inside TransactionHelper.RunIn and returns the existing record when
 * its fixed block name is already there; otherwise it creates the record and fills it with lines,
 * polylines, an ellipse or solid hatches. Geometry goes in through AddToBlock and fills through
 * CreateSolid, while SetByBlock lets parts take layer, colour, linetype, lineweight and
 * transparency from the inserting block reference. Lookups are by name, so a later call for the
 * same symbol in the same database reuses the first definition instead of drawing it again.
 */
#region Imports

using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;

#endregion

namespace braraVia.AutoCAD
{
    #region Symbol
    /// <summary>
    /// Symboly
    /// </summary>
    public static class Symbols
    {
        #region Types

        /// <summary>
        /// The values are distinct powers of two, so they can be combined as flags, but
        /// GetOrCreateSymbol compares against single values only. None, ArrowFilled or a
        /// combination such as Square | Triangle (value 3) matches no case and yields
        /// ObjectId.Null.
        /// </summary>
        [Flags]
        public enum SymbolType
        {
            None = 0,
            Square = 1,
            Triangle = 2,
            Flag = 4,
            ArrowOpen = 8,
            Arrow = ArrowOpen,  // die Marker-Pfeile (marker_arrow_*) sind offene Pfeile
            ArrowFilled = 16,
            ErrorCross = 32,
            ErrorDouble = 64,   // AA050: chyba v odvětví - dvojitý kroužek
            Cross = 128,        // AA039: křížek pro souřadnice
        }

        #endregion

        #region Methods.Code

        #region AddToBlock
        /// <summary>
        /// Přidá entitu do bloku
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="_btr"></param>
        /// <param name="_db"></param>
        /// <param name="oEnt"></param>
        /// <param name="doSetByBock"></param>
        private static void AddToBlock(Transaction _tr, BlockTableRecord _btr, Database _db, Entity oEnt, bool doSetByBock = true)
        {
            // 29.11.2010, kvuli hromotlukovi pracujici v meritku 1:0
            if (doSetByBock)
                SetByBlock(_db, oEnt);

            // Přidám entitu do bloku
            _btr.AppendEntity(oEnt);
            // AppendEntity puts the entity into the block record first, then registering it with
            // the transaction makes it commit or roll back with that transaction. Callers passing
            // doSetByBock as false have already set fixed layer, colour, linetype, lineweight and
            // transparency, which SetByBlock would otherwise overwrite.
            _tr.AddNewlyCreatedDBObject(oEnt, true);
        }
        #endregion

        #region AddToBlock
        /// <summary>
        /// Přidá kolekci entit do bloku
        /// </summary>
        private static void AddToBlock(Transaction _tr, BlockTableRecord _btr, Database _db, IEnumerable<Entity> lstEnt)
        {
            // Unlike the single-entity overload, this one always applies the ByBlock properties.
            // The layer id, linetype id, lineweight and transparency are computed once before the
            // loop and assigned to every entity.
            ObjectId idLayer = _db.LayerZero;
            ObjectId idLineType = SymbolUtilityServices.GetLinetypeByBlockId(_db);
            LineWeight nLine = LineWeight.ByBlock;
            Transparency tr = new Transparency(TransparencyMethod.ByBlock);

            foreach (Entity oEnt in lstEnt)
            {
                oEnt.LayerId = idLayer;
                oEnt.LinetypeId = idLineType;
                oEnt.LineWeight = nLine;
                // Colour index 0 is ByBlock, so the entity is drawn in the colour of whichever
                // block reference inserts it.
                oEnt.ColorIndex = 0;
                oEnt.Transparency = tr;

                // Přidám entitu do bloku
                _btr.AppendEntity(oEnt);
                _tr.AddNewlyCreatedDBObject(oEnt, true);
            }
        }
        #endregion

        #region CreateSolid
        /// <summary>
        /// Vytvoření šrafy Solid, včetně sjednocení vlastností a posunutí pod jako první kreslený prvek
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="_btr"></param>
        /// <param name="_db"></param>
        /// <param name="lstBound"></param>
        /// <returns></returns>
        private static Hatch CreateSolid(Transaction _tr, BlockTableRecord _btr, Database _db, ObjectIdCollection lstBound)
        {
            // Šrafa
            Hatch hat = new Hatch();
            // The hatch is appended and registered before its pattern and loop are set, so it
            // already belongs to this block when its boundary and draw order are tied to other
            // objects below.
            _btr.AppendEntity(hat);
            _tr.AddNewlyCreatedDBObject(hat, true);

            // Nastaveni Setting Properties of Associative Hatch Fill
            hat.SetDatabaseDefaults();
            // The predefined Solid pattern fills the whole enclosed area instead of drawing hatch
            // lines.
            hat.SetHatchPattern(HatchPatternType.PreDefined, "Solid");
            // The boundary ids must refer to closed entities already added to this same block
            // record. Every caller first passes a closed polyline through AddToBlock and then
            // hands over its ObjectId.
            hat.AppendLoop(HatchLoopTypes.Outermost, lstBound);
            // This runs after SetDatabaseDefaults, so the ByBlock values replace the database
            // defaults. Callers that want a fixed colour overwrite them again on the returned
            // hatch.
            SetByBlock(_db, hat);

            // Přepošlu na začátek, aby nepřepisovala nastavení spádovaných poloh a dalších svislých značek s pozadím
            // Posun objektu pod
            DrawOrderTable draw = _tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
            // The hatch is moved below the first boundary entity in this block's draw order, so
            // the outline stays visible on top of the fill. Indexing lstBound[0] requires the
            // collection to hold at least one id.
            draw.MoveBelow(new ObjectIdCollection { hat.ObjectId }, lstBound[0]);

            // The hatch is returned still open in the transaction, so callers can change its
            // properties.
            return hat;
        }
        #endregion

        #region SetByBlock
        /// <summary>
        /// Layer 0 together with ByBlock linetype, lineweight, colour (index 0) and transparency
        /// lets each block reference decide how the entity looks, whatever layer and colour the
        /// reference itself carries.
        /// </summary>
        private static void SetByBlock(Database _db, Entity oEnt)
        {
            oEnt.LayerId = _db.LayerZero;
            oEnt.LinetypeId = SymbolUtilityServices.GetLinetypeByBlockId(_db);
            oEnt.LineWeight = LineWeight.ByBlock;         // Línie
            oEnt.ColorIndex = 0;                          // ByBlock
            oEnt.Transparency = new Transparency(TransparencyMethod.ByBlock);
        }

        /// <summary>
        /// Sets the same ByBlock values as the single-entity overload on every entity of the
        /// collection, reading the layer and linetype ids once. It does not add the entities to any
        /// block.
        /// </summary>
        private static void SetByBlock(Database _db, IEnumerable<Entity> lstEnt)
        {
            ObjectId idLayer = _db.LayerZero;
            ObjectId idLineType = SymbolUtilityServices.GetLinetypeByBlockId(_db);
            LineWeight nLine = LineWeight.ByBlock;
            Transparency tr = new Transparency(TransparencyMethod.ByBlock);

            foreach (Entity oEnt in lstEnt)
            {
                oEnt.LayerId = idLayer;
                oEnt.LinetypeId = idLineType;
                oEnt.LineWeight = nLine;
                oEnt.ColorIndex = 0;
                oEnt.Transparency = tr;
            }
        }
        #endregion

        #region GetOrCreateSymbol
        /// <summary>
        /// Vyhledá/vytvoří blok s danou značkou
        /// </summary>
        /// <param name="nSymbol"></param>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static ObjectId GetOrCreateSymbol(SymbolType nSymbol, Database _db = null)
        {
            // Tabulka definic
            ObjectId nDef = ObjectId.Null;
            // With no database given, the database from Docs.CurrentDb is used. Each GetOrCreate
            // method repeats this fallback for callers that use it directly.
            if (_db == null)
                _db = Docs.CurrentDb;

            // Arrow equals ArrowOpen, so both names reach the ArrowOpen case. Values with no case
            // leave nDef as ObjectId.Null.
            switch (nSymbol)
            {
                // AA050: Chyba v odvětví - symbol červeného křížku v podtržených bodech
                case SymbolType.ErrorCross:
                    nDef = GetOrCreateErrorCross(_db);
                    break;
                // AA050: Chyba v odvětví - symbol dvojitého kroužku v podtržených bodech
                case SymbolType.ErrorDouble:
                    nDef = GetOrCreateErrorDouble(_db);
                    break;
                case SymbolType.Flag:
                    nDef = GetOrCreateFlag(_db);
                    break;
                case SymbolType.Square:
                    nDef = GetOrCreateSquare(_db);
                    break;
                case SymbolType.Triangle:
                    nDef = GetOrCreateTriangle(_db);
                    break;
                case SymbolType.ArrowOpen:
                    nDef = GetOrCreateArrowOpen(_db);
                    break;
                // AA039: Symbol křížku pro souřadnice
                case SymbolType.Cross:
                    nDef = GetOrCreateCross(_db);
                    break;
            }

            return nDef;
        }
        #endregion

        #region GetOrCreateErrorCross
        /// <summary>
        /// AA050 - Symbol chybějícího odvětví. Vyhledá/vytvoří blok s danou značkou.
        /// </summary>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static ObjectId GetOrCreateErrorCross(Database _db = null)
        {
            // Stays ObjectId.Null until the transaction body assigns either the new record's id or
            // the existing one.
            ObjectId nDef = ObjectId.Null;

            if (_db == null)
                _db = Docs.CurrentDb;

            // All reads and writes of the block table happen inside the transaction that
            // TransactionHelper.RunIn passes in as _tr.
            TransactionHelper.RunIn(_db, (_tr) =>
            {
                // Tabulka definic
                BlockTable tb = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                // Rezim symbolu
                if (!tb.Has("ScErrorCross"))
                {

                    #region Definice a barvy

                    // The record gets its name and origin before tb.Add, so the name tested by Has
                    // is set when the record enters the table. The origin 0,0,0 is the base point
                    // for every piece drawn below.
                    BlockTableRecord btr = new BlockTableRecord();
                    btr.Name = "ScErrorCross";
                    Point3d pntCenter = Point3d.Origin;
                    btr.Origin = pntCenter;
                    nDef = tb.Add(btr);
                    _tr.AddNewlyCreatedDBObject(btr, true);

                    // Unlike the other symbols, this one uses fixed properties: ACI colour 250,
                    // transparency with alpha 255, lineweight 000, layer 0 and ByBlock linetype.
                    // Each part goes to AddToBlock with doSetByBock false so that these values are
                    // kept.
                    int nColor = 250;
                    Transparency tr = new Transparency(255);
                    LineWeight nLine = LineWeight.LineWeight000;
                    ObjectId idLayer = _db.LayerZero;
                    ObjectId idLineType = SymbolUtilityServices.GetLinetypeByBlockId(_db);

                    #endregion

                    #region Vyplňování symbolu

                    Line oLine;

                    // Vnitřní kříž
                    oLine = new Line(new Point3d(-0.1, -0.1, 0), new Point3d(0.1, 0.1, 0));
                    // The two lines span -0.1 to 0.1 on both axes, making a small X at the
                    // insertion point beneath the rounded outline.
                    oLine.LayerId = idLayer;
                    oLine.LinetypeId = idLineType;
                    oLine.LineWeight = nLine;
                    oLine.ColorIndex = nColor;
                    oLine.Transparency = tr;
                    AddToBlock(_tr, btr, _db, oLine, false);

                    oLine = new Line(new Point3d(-0.1, 0.1, 0), new Point3d(0.1, -0.1, 0));
                    oLine.LayerId = idLayer;
                    oLine.LinetypeId = idLineType;
                    oLine.LineWeight = nLine;
                    oLine.ColorIndex = nColor;
                    oLine.Transparency = tr;
                    AddToBlock(_tr, btr, _db, oLine, false);

                    // Vnitřní zaoblený
                    Polyline pl = new Polyline();

                    // A bulge of 0.57735 is tan(30°), and a bulge is the tangent of a quarter of
                    // the included angle, so each bulged vertex starts a 120° arc. The pairs
                    // (0.35,0.3)-(0.391506,0.328109), (0.0415064,1.078109)-(-0.0415064,1.078109)
                    // and (-0.391506,0.328109)-(-0.35,0.3) form the rounded corners, and the
                    // zero-bulge vertices start the straight sides between them.
                    pl.AddVertexAt(0, new Point2d(0.35, 0.3), 0.57735, 0, 0);
                    pl.AddVertexAt(1, new Point2d(0.391506, 0.328109), 0, 0, 0);

                    pl.AddVertexAt(2, new Point2d(0.0415064, 1.078109), 0.57735, 0, 0);
                    pl.AddVertexAt(3, new Point2d(-0.0415064, 1.078109), 0, 0, 0);
                    pl.AddVertexAt(4, new Point2d(-0.391506, 0.328109), 0.57735, 0, 0);
                    pl.AddVertexAt(5, new Point2d(-0.35, 0.3), 0, 0, 0);
                    // Closing adds the straight edge from (-0.35,0.3) back to (0.35,0.3), giving a
                    // closed rounded triangle that CreateSolid can use as a fill boundary.
                    pl.Closed = true;
                    // ConstantWidth 0.02 gives every segment a drawn width in block units,
                    // separate from the lineweight setting.
                    pl.ConstantWidth = 0.02;

                    pl.LayerId = idLayer;
                    pl.LinetypeId = idLineType;
                    pl.LineWeight = nLine;
                    pl.ColorIndex = nColor;
                    pl.Transparency = tr;
                    // The outline is added before CreateSolid so it has an ObjectId for the hatch
                    // loop. The fill made from it next is not given the fixed properties, so it
                    // keeps the ByBlock values from CreateSolid and takes its colour from the
                    // block reference.
                    AddToBlock(_tr, btr, _db, pl, false);

                    // Vnitřní zaoblená výplň
                    CreateSolid(_tr, btr, _db, new ObjectIdCollection { pl.ObjectId });

                    // Značka
                    pl = new Polyline();
                    // Two vertices, each with bulge 1 (a 180° arc), close into a full circle from
                    // (0.0475,0.4) to (-0.0475,0.4) and back: diameter 0.095, centred on (0,0.4).
                    pl.AddVertexAt(0, new Point2d(0.0475, 0.4), 1, 0, 0);
                    pl.AddVertexAt(1, new Point2d(-0.0475, 0.4), 1, 0, 0);

                    pl.Closed = true;
                    pl.ConstantWidth = 0.02;

                    pl.LayerId = idLayer;
                    pl.LinetypeId = idLineType;
                    pl.LineWeight = nLine;
                    pl.ColorIndex = nColor;
                    pl.Transparency = tr;
                    AddToBlock(_tr, btr, _db, pl, false);

                    // Unlike the first fill, this one is given the same fixed properties as the
                    // outlines, overwriting the ByBlock values CreateSolid set.
                    Entity ent = CreateSolid(_tr, btr, _db, new ObjectIdCollection { pl.ObjectId });
                    ent.LayerId = idLayer;
                    ent.LinetypeId = idLineType;
                    ent.LineWeight = nLine;
                    ent.ColorIndex = nColor;
                    ent.Transparency = tr;

                    pl = new Polyline();
                    // Straight edges run from (-0.05,0.8) down to the point (0,0.5) and back up to
                    // (0.05,0.8). The bulge of 1 on the last vertex closes the shape with a
                    // counter-clockwise half circle of radius 0.05 centred on (0,0.8). The result
                    // is a wedge with a rounded top above the small disc.
                    pl.AddVertexAt(0, new Point2d(-0.05, 0.8), 0, 0, 0);
                    pl.AddVertexAt(1, new Point2d(0, 0.5), 0, 0, 0);
                    pl.AddVertexAt(2, new Point2d(0.05, 0.8), 1, 0, 0);

                    pl.Closed = true;
                    pl.ConstantWidth = 0.02;

                    pl.LayerId = idLayer;
                    pl.LinetypeId = idLineType;
                    pl.LineWeight = nLine;
                    pl.ColorIndex = nColor;
                    pl.Transparency = tr;
                    AddToBlock(_tr, btr, _db, pl, false);

                    ent = CreateSolid(_tr, btr, _db, new ObjectIdCollection { pl.ObjectId });
                    ent.LayerId = idLayer;
                    ent.LinetypeId = idLineType;
                    ent.LineWeight = nLine;
                    ent.ColorIndex = nColor;
                    ent.Transparency = tr;

                    ent.Dispose();
                    pl.Dispose();
                    btr.Dispose();

                    #endregion
                }
                else
                    nDef = tb["ScErrorCross"];

                tb.Dispose();
            });

            return nDef;
        }
        #endregion

        #region GetOrCreateErrorDouble
        /// <summary>
        /// AA050 - Symbol chybějícího odvětví dvojité. Vyhledá/vytvoří blok s danou značkou.
        /// </summary>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static ObjectId GetOrCreateErrorDouble(Database _db = null)
        {
            // Builds the same entities, geometry, fixed properties and fills as
            // GetOrCreateErrorCross; only the block name ScErrorDouble differs. The two symbols
            // look alike but are separate definitions.
            ObjectId nDef = ObjectId.Null;

            if (_db == null)
                _db = Docs.CurrentDb;

            TransactionHelper.RunIn(_db, (_tr) =>
            {
                // Tabulka definic
                BlockTable tb = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                // Rezim symbolu
                if (!tb.Has("ScErrorDouble"))
                {

                    #region Definice a barvy

                    // This name must match the spellings in the Has check and the else-branch
                    // lookup. A mismatch would add a new record on every call, or make tb.Add fail
                    // once the name exists.
                    BlockTableRecord btr = new BlockTableRecord();
                    btr.Name = "ScErrorDouble";
                    Point3d pntCenter = Point3d.Origin;
                    btr.Origin = pntCenter;
                    nDef = tb.Add(btr);
                    _tr.AddNewlyCreatedDBObject(btr, true);

                    int nColor = 250;
                    Transparency tr = new Transparency(255);
                    LineWeight nLine = LineWeight.LineWeight000;
                    ObjectId idLayer = _db.LayerZero;
                    ObjectId idLineType = SymbolUtilityServices.GetLinetypeByBlockId(_db);

                    #endregion

                    #region Vyplňování symbolu

                    Line oLine;

                    // Vnitřní kříž
                    oLine = new Line(new Point3d(-0.1, -0.1, 0), new Point3d(0.1, 0.1, 0));
                    oLine.LayerId = idLayer;
                    oLine.LinetypeId = idLineType;
                    oLine.LineWeight = nLine;
                    oLine.ColorIndex = nColor;
                    oLine.Transparency = tr;
                    AddToBlock(_tr, btr, _db, oLine, false);

                    oLine = new Line(new Point3d(-0.1, 0.1, 0), new Point3d(0.1, -0.1, 0));
                    oLine.LayerId = idLayer;
                    oLine.LinetypeId = idLineType;
                    oLine.LineWeight = nLine;
                    oLine.ColorIndex = nColor;
                    oLine.Transparency = tr;
                    AddToBlock(_tr, btr, _db, oLine, false);

                    // Vnitřní zaoblený
                    Polyline pl = new Polyline();

                    pl.AddVertexAt(0, new Point2d(0.35, 0.3), 0.57735, 0, 0);
                    pl.AddVertexAt(1, new Point2d(0.391506, 0.328109), 0, 0, 0);

                    pl.AddVertexAt(2, new Point2d(0.0415064, 1.078109), 0.57735, 0, 0);
                    pl.AddVertexAt(3, new Point2d(-0.0415064, 1.078109), 0, 0, 0);
                    pl.AddVertexAt(4, new Point2d(-0.391506, 0.328109), 0.57735, 0, 0);
                    pl.AddVertexAt(5, new Point2d(-0.35, 0.3), 0, 0, 0);
                    pl.Closed = true;
                    pl.ConstantWidth = 0.02;

                    pl.LayerId = idLayer;
                    pl.LinetypeId = idLineType;
                    pl.LineWeight = nLine;
                    pl.ColorIndex = nColor;
                    pl.Transparency = tr;
                    AddToBlock(_tr, btr, _db, pl, false);

                    // Vnitřní zaoblená výplň
                    CreateSolid(_tr, btr, _db, new ObjectIdCollection { pl.ObjectId });

                    // Značka
                    pl = new Polyline();
                    pl.AddVertexAt(0, new Point2d(0.0475, 0.4), 1, 0, 0);
                    pl.AddVertexAt(1, new Point2d(-0.0475, 0.4), 1, 0, 0);

                    pl.Closed = true;
                    pl.ConstantWidth = 0.02;

                    pl.LayerId = idLayer;
                    pl.LinetypeId = idLineType;
                    pl.LineWeight = nLine;
                    pl.ColorIndex = nColor;
                    pl.Transparency = tr;
                    AddToBlock(_tr, btr, _db, pl, false);

                    // As in GetOrCreateErrorCross, only the second and third fills receive the
                    // fixed properties; the first fill keeps ByBlock.
                    Entity ent = CreateSolid(_tr, btr, _db, new ObjectIdCollection { pl.ObjectId });
                    ent.LayerId = idLayer;
                    ent.LinetypeId = idLineType;
                    ent.LineWeight = nLine;
                    ent.ColorIndex = nColor;
                    ent.Transparency = tr;

                    pl = new Polyline();
                    pl.AddVertexAt(0, new Point2d(-0.05, 0.8), 0, 0, 0);
                    pl.AddVertexAt(1, new Point2d(0, 0.5), 0, 0, 0);
                    pl.AddVertexAt(2, new Point2d(0.05, 0.8), 1, 0, 0);

                    pl.Closed = true;
                    pl.ConstantWidth = 0.02;

                    pl.LayerId = idLayer;
                    pl.LinetypeId = idLineType;
                    pl.LineWeight = nLine;
                    pl.ColorIndex = nColor;
                    pl.Transparency = tr;
                    AddToBlock(_tr, btr, _db, pl, false);

                    ent = CreateSolid(_tr, btr, _db, new ObjectIdCollection { pl.ObjectId });
                    ent.LayerId = idLayer;
                    ent.LinetypeId = idLineType;
                    ent.LineWeight = nLine;
                    ent.ColorIndex = nColor;
                    ent.Transparency = tr;

                    ent.Dispose();
                    pl.Dispose();
                    btr.Dispose();

                    #endregion
                }
                else
                    nDef = tb["ScErrorDouble"];

                tb.Dispose();
            });

            return nDef;
        }
        #endregion

        #region GetOrCreateArrowOpen
        /// <summary>
        /// Vyhledá/vytvoří blok s danou značkou
        /// </summary>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static ObjectId GetOrCreateArrowOpen(Database _db = null)
        {
            ObjectId nArrow = ObjectId.Null;

            if (_db == null)
                _db = Docs.CurrentDb;

            TransactionHelper.RunIn(_db, (_tr) =>
            {
                // Tabulka definic
                BlockTable tb = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                // Rezim symbolu
                if (!tb.Has("ScArrowOpen"))
                {
                    BlockTableRecord btr = new BlockTableRecord();
                    btr.Name = "ScArrowOpen";
                    Point3d pntCenter = Point3d.Origin;
                    // The end points come from Points.Polar with 165° and 195° (via Angle.Grd2Rad)
                    // at distance 2 from the origin. As polar offsets they lie 15° either side of
                    // the negative X axis, so the open tip sits on the insertion point.
                    Point3d pntEnd = Points.Polar(pntCenter, Angle.Grd2Rad(165), 2);
                    Point3d pntEnd2 = Points.Polar(pntCenter, Angle.Grd2Rad(195), 2);
                    btr.Origin = pntCenter;
                    nArrow = tb.Add(btr);
                    _tr.AddNewlyCreatedDBObject(btr, true);

                    Line line1 = new Line(pntCenter, pntEnd);
                    Line line2 = new Line(pntCenter, pntEnd2);

                    // Both lines go through the collection overload, so unlike the error symbols
                    // they get ByBlock layer, colour, linetype, lineweight and transparency.
                    AddToBlock(_tr, btr, _db, new Entity[] { line1, line2 });

                    line1.Dispose();
                    line2.Dispose();
                    btr.Dispose();
                }
                else
                    nArrow = tb["ScArrowOpen"];

                tb.Dispose();
            });

            return nArrow;
        }
        #endregion

        #region GetOrCreateCross
        /// <summary>
        /// AA039 - Symbol křížku pro souřadnice. Vyhledá/vytvoří blok s danou značkou.
        /// </summary>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static ObjectId GetOrCreateCross(Database _db = null)
        {
            ObjectId nCross = ObjectId.Null;

            if (_db == null)
                _db = Docs.CurrentDb;

            // If ScCross already exists, its id is read from the table and the lines are not drawn
            // again.
            TransactionHelper.RunIn(_db, (_tr) =>
            {
                // Tabulka definic
                BlockTable tb = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                // Nový symbol
                if (!tb.Has("ScCross"))
                {
                    BlockTableRecord btr = new BlockTableRecord();
                    btr.Name = "ScCross";
                    btr.Origin = Point3d.Origin;
                    nCross = tb.Add(btr);
                    _tr.AddNewlyCreatedDBObject(btr, true);

                    // Vytvoření čar
                    Line l = new Line(new Point3d(-.5, -.5, 0), new Point3d(.5, .5, 0));
                    // The two diagonals of the square from -0.5 to 0.5 cross at the origin, so the
                    // insertion point lies exactly at the crossing.
                    Line l2 = new Line(new Point3d(-.5, .5, 0), new Point3d(.5, -.5, 0));

                    AddToBlock(_tr, btr, _db, new Entity[] { l, l2 });

                    l.Dispose();
                    l2.Dispose();
                    btr.Dispose();
                }
                else
                    nCross = tb["ScCross"];

                tb.Dispose();
            });

            return nCross;
        }
        #endregion

        #region GetOrCreateFlag
        /// <summary>
        /// Vyhledá/vytvoří blok s danou značkou
        /// </summary>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static ObjectId GetOrCreateFlag(Database _db = null)
        {
            ObjectId nFlag = ObjectId.Null;

            if (_db == null)
                _db = Docs.CurrentDb;

            TransactionHelper.RunIn(_db, (_tr) =>
            {
                // Tabulka definic
                BlockTable tb = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                // Rezim symbolu
                if (!tb.Has("ScFlag"))
                {
                    BlockTableRecord btr = new BlockTableRecord();
                    btr.Name = "ScFlag";
                    Point3d ptO = Point3d.Origin;
                    // Taking Points.Polar as a polar offset, pt1 is 1 unit straight up at (0,1).
                    // pt2 is 0.4 from pt1 at 330°, about (0.346,0.8).
                    Point3d pt1 = Points.Polar(ptO, Math.PI * 0.5, 1);
                    // The start of l2, 0.4 from pt2 at 210°, lands back on the pole at about
                    // (0,0.6). Together, c1, l1 and l2 outline a triangle on the upper part of the
                    // pole.
                    Point3d pt2 = Points.Polar(pt1, Angle.Grd2Rad(330.0), 0.4);
                    btr.Origin = ptO;
                    nFlag = tb.Add(btr);
                    _tr.AddNewlyCreatedDBObject(btr, true);

                    // Vytvoření čar
                    Line c1 = new Line(ptO, pt1);
                    // Vytvoření čar
                    Line l1 = new Line(pt1, pt2);
                    // Vytvoření čar
                    Line l2 = new Line(Points.Polar(pt2, Angle.Grd2Rad(210.0), 0.4), pt2);
                    // Vytvoření čar
                    Line c2 = new Line(Points.Polar(ptO, Angle.Grd2Rad(210.0), 0.1), Points.Polar(ptO, Angle.Grd2Rad(30.0), 0.1));
                    // Vytvoření čar
                    Line c3 = new Line(Points.Polar(ptO, Angle.Grd2Rad(150.0), 0.1), Points.Polar(ptO, Angle.Grd2Rad(330.0), 0.1));

                    // Vytvoření elipsy
                    Ellipse oEl = new Ellipse(ptO, Angle.WCS.Normal, new Vector3d(0.111, 0.0, 0.0), 80.0 / 111.0, 0, 2 * Math.PI);

                    // c2 and c3 run 0.1 each way through the origin at 30°/210° and 150°/330°, a
                    // small X at the foot. The ellipse has a major radius of 0.111 along X and a
                    // ratio of 80/111, giving a minor radius of 0.08. All six entities get ByBlock
                    // properties.
                    AddToBlock(_tr, btr, _db, new Entity[] { c1, l1, l2, c2, c3, oEl });

                    c1.Dispose();
                    l1.Dispose();
                    l2.Dispose();
                    c2.Dispose();
                    c3.Dispose();
                    oEl.Dispose();
                    btr.Dispose();
                }
                else
                    nFlag = tb["ScFlag"];

                tb.Dispose();
            });

            return nFlag;
        }
        #endregion

        #region GetOrCreateSquare
        /// <summary>
        /// Vyhledá/vytvoří blok s danou značkou
        /// </summary>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static ObjectId GetOrCreateSquare(Database _db = null)
        {
            ObjectId nSquare = ObjectId.Null;

            if (_db == null)
                _db = Docs.CurrentDb;

            // The filled square is stored under ScFilledSquare, not under the enum name Square, so
            // other lookups must use that block name.
            TransactionHelper.RunIn(_db, (_tr) =>
            {
                // Tabulka definic
                BlockTable tb = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                // Rezim symbolu
                if (!tb.Has("ScFilledSquare"))
                {
                    BlockTableRecord btr = new BlockTableRecord();
                    btr.Name = "ScFilledSquare";
                    btr.Origin = Point3d.Origin;
                    nSquare = tb.Add(btr);
                    _tr.AddNewlyCreatedDBObject(btr, true);

                    // A closed square of side 1 centred on the origin, with corners at ±0.5.
                    Polyline pl = new Polyline();
                    pl.AddVertexAt(0, new Point2d(-0.5, -0.5), 0, 0, 0);
                    pl.AddVertexAt(1, new Point2d(-0.5, 0.5), 0, 0, 0);
                    pl.AddVertexAt(2, new Point2d(0.5, 0.5), 0, 0, 0);
                    pl.AddVertexAt(3, new Point2d(0.5, -0.5), 0, 0, 0);
                    pl.Closed = true;

                    // The default doSetByBock true makes the outline ByBlock, matching the fill
                    // that CreateSolid adds.
                    AddToBlock(_tr, btr, _db, pl);

                    // CreateSolid places the fill below this outline in the block's draw order.
                    Entity ent = CreateSolid(_tr, btr, _db, new ObjectIdCollection { pl.ObjectId });

                    ent.Dispose();
                    pl.Dispose();
                    btr.Dispose();
                }
                else
                    nSquare = tb["ScFilledSquare"];

                tb.Dispose();
            });

            return nSquare;
        }
        #endregion

        #region GetOrCreateTriangle
        /// <summary>
        /// Vyhledá/vytvoří blok s danou značkou
        /// </summary>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static ObjectId GetOrCreateTriangle(Database _db = null)
        {
            ObjectId nTriangle = ObjectId.Null;

            if (_db == null)
                _db = Docs.CurrentDb;

            TransactionHelper.RunIn(_db, (_tr) =>
            {
                // Tabulka definic
                BlockTable tb = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                // Rezim symbolu
                if (!tb.Has("ScFilledTriangle"))
                {
                    BlockTableRecord btr = new BlockTableRecord();
                    btr.Name = "ScFilledTriangle";
                    btr.Origin = Point3d.Origin;
                    nTriangle = tb.Add(btr);
                    _tr.AddNewlyCreatedDBObject(btr, true);

                    Polyline pl = new Polyline();
                    // Each AddVertexAt uses index 0, so every new vertex goes in front of the
                    // earlier ones. The final order is 330°, 210°, 90°, all 1 unit from the
                    // origin, which gives the same closed outline and fill.
                    pl.AddVertexAt(0, Points.Polar(Point2d.Origin, Math.PI * 0.5, 1), 0, 0, 0);
                    pl.AddVertexAt(0, Points.Polar(Point2d.Origin, Angle.Grd2Rad(210), 1), 0, 0, 0);
                    pl.AddVertexAt(0, Points.Polar(Point2d.Origin, Angle.Grd2Rad(330), 1), 0, 0, 0);
                    pl.Closed = true;

                    AddToBlock(_tr, btr, _db, pl);
                    Entity ent = CreateSolid(_tr, btr, _db, new ObjectIdCollection { pl.ObjectId });

                    ent.Dispose();
                    pl.Dispose();
                    btr.Dispose();
                }
                else
                    nTriangle = tb["ScFilledTriangle"];

                tb.Dispose();
            });

            // Returns the definition's id, whether it was just built or found by name.
            return nTriangle;
        }
        #endregion

        #endregion
    }
    #endregion
}
