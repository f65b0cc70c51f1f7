/*
 * Builds named AutoCAD block definitions for small drawing symbols and returns their ObjectIds,
 * creating a definition only when the block table has no record by that name. GetOrCreateSymbol
 * maps a SymbolType to one of the per-symbol GetOrCreate methods. Each of those runs inside a
 * transaction supplied by RunIn and either returns the existing record's id or adds a new
 * BlockTableRecord filled with lines, polylines, an ellipse or solid hatches. The AddToBlock,
 * SetByBlock and CreateSolid helpers put new entities on layer 0 with ByBlock linetype,
 * lineweight, color and transparency, so an insert takes those from its block reference. The two
 * error symbols instead set fixed values on most of their entities.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;

using Autodesk.AutoCAD.Geometry;

using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;

using Autodesk.AutoCAD.PlottingServices;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// доступные элементы символов
    /// </summary>
	public static class Symbols
	{
        #region Enum
        /// <summary>
        /// продопустимые символы
        /// </summary>
		public enum SymbolType
		{
			/// <summary>
			/// Each value is a distinct power of two, but GetOrCreateSymbol matches single values
			/// only, so None, ArrowFilled or any bitwise combination falls through and yields
			/// ObjectId.Null.
			/// </summary>
			None = 0,
            /// <summary>
            /// квадрат
            /// </summary>
			Square = 1,
            /// <summary>
            /// треугольник
            /// </summary>
			Triangle = 2,
            /// <summary>
            /// флажек
            /// </summary>
			Flag = 4,
            /// <summary>
            /// стрелка разъемная
            /// </summary>
			ArrowOpen = 8,
            /// <summary>
            /// стрелка с закраской
            /// </summary>
			ArrowFilled = 16,
            /// <summary>
            /// Ошибка (крест)
            /// </summary>
			ErrorCross = 32,
            /// <summary>
            /// Ошибка (дважды перечиркнутый круг)
            /// </summary>
			ErrorDouble = 64,
            /// <summary>
            /// крест
            /// </summary>
            Cross = 128
        }
		#endregion

        #region Block Symbols
        /// <summary>
        /// Добавляет объект к блоку и устанавливает привязку к блоку
        /// </summary>
        /// <param name="_tr">транзакция</param>
        /// <param name="_btr">блок</param>
        /// <param name="_db">база данных</param>
        /// <param name="oEnt">объект</param>
        /// <param name="doSetByBock">если объект создался с разиным слоем/типом линии/толщиной линии/цветом/прозрачностью - привязываем к блоку</param>
        private static void AddToBlock(Transaction _tr, BlockTableRecord _btr, Database _db, Entity oEnt, bool doSetByBock = true)
        {
            //доп. защита
            if (doSetByBock) SetByBlock(_db, oEnt);
            // The entity is appended to the record first and then registered with the transaction,
            // so it is committed or discarded together with the rest of the block; with
            // doSetByBock false the caller's layer, color and other settings are kept unchanged.
            _btr.AppendEntity(oEnt);
            _tr.AddNewlyCreatedDBObject(oEnt, true);
        }
        /// <summary>
        /// Добавляет объект к блоку и устанавливает привязку к блоку
        /// </summary>
        /// <param name="_tr">транзакция</param>
        /// <param name="_btr">блок</param>
        /// <param name="_db">база данных</param>
        /// <param name="lstEnt">объекты</param>
        private static void AddToBlock(Transaction _tr, BlockTableRecord _btr, Database _db, IEnumerable<Entity> lstEnt)
        {
            // Repeats SetByBlock's assignments inline so the layer 0 id and the ByBlock linetype
            // id are looked up once for the whole sequence; despite its name, objId_ByLayer holds
            // layer 0.
            ObjectId objId_ByLayer = _db.LayerZero;
            ObjectId objId_ByBlock = SymbolUtilityServices.GetLinetypeByBlockId(_db);

            LineWeight lWByBlock = LineWeight.ByBlock;
            Transparency transparancyByBlock = new Transparency(TransparencyMethod.ByBlock);

            // Each entity is styled before it is appended, and an empty sequence adds nothing to
            // the record.
            foreach (Entity oEnt in lstEnt)
            {
                oEnt.LayerId = objId_ByLayer;
                oEnt.LinetypeId = objId_ByBlock;
                oEnt.LineWeight = lWByBlock;
                oEnt.ColorIndex = 0; //ByBlock
                oEnt.Transparency = transparancyByBlock;
                _btr.AppendEntity(oEnt);
                _tr.AddNewlyCreatedDBObject(oEnt, true);
            }
        }

        /// <summary>
        /// Создает Hatch из объектов, с типом SOLID
        /// </summary>
        /// <param name="_tr">транзакция</param>
        /// <param name="_btr">блок</param>
        /// <param name="_db">база данных</param>
        /// <param name="lstBound">объекты</param>
        private static Hatch CreateSolid(Transaction _tr, BlockTableRecord _btr, Database _db, ObjectIdCollection lstBound)
        {
            // The hatch is appended and registered before its pattern and loop are set, so it
            // already has an ObjectId when the draw order table is changed below.
            Hatch oHatch = new Hatch();
            _btr.AppendEntity(oHatch);
            _tr.AddNewlyCreatedDBObject(oHatch, true);

            // SetDatabaseDefaults applies the database's current layer, color and similar
            // settings, which SetByBlock then overwrites at the end; the order keeps those
            // defaults from surviving.
            oHatch.SetDatabaseDefaults();
            // The predefined Solid pattern gives a full fill rather than line hatching.
            oHatch.SetHatchPattern(HatchPatternType.PreDefined, "Solid");

            // The boundary is passed as ObjectIds, so each boundary entity must already be
            // appended; every caller appends its polyline before calling here.
            oHatch.AppendLoop(HatchLoopTypes.Outermost, lstBound);

            SetByBlock(_db, oHatch);
            
            //для растра переносим хатч в самый низ
            DrawOrderTable oDrawOrder = _tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
            try
            {
                // The hatch is placed under the first boundary object so the outline draws over
                // the fill; any exception from this move is swallowed and the hatch is still
                // returned.
                oDrawOrder.MoveBelow(new ObjectIdCollection() { oHatch.ObjectId }, lstBound[0]);
            }
            catch
            {
            }
            
            // Callers may restyle the returned hatch; two of the three hatches in each error
            // symbol get color 250 and fixed transparency after this returns.
            return oHatch;
        }

        /// <summary>
        /// Устанавливает к объекту поведение ByBlock
        /// </summary>
        /// <param name="_db">база данных</param>
        /// <param name="oEnt">объект</param>
        private static void SetByBlock(Database _db, Entity oEnt)
        {
            // Layer 0 plus ByBlock linetype, lineweight, color index 0 and ByBlock transparency
            // make the entity inside a block follow the properties of the block reference.
            oEnt.LayerId = _db.LayerZero;
            oEnt.LinetypeId = SymbolUtilityServices.GetLinetypeByBlockId(_db);
            oEnt.LineWeight = LineWeight.ByBlock;
            oEnt.ColorIndex = 0; //ByBlock
            oEnt.Transparency = new Transparency(TransparencyMethod.ByBlock);
        }
        /// <summary>
        /// Устанавливает к объекту поведение ByBlock
        /// </summary>
        /// <param name="_db">база данных</param>
        /// <param name="lstEnt">объекты</param>
        private static void SetByBlock(Database _db, IEnumerable<Entity> lstEnt)
        {
            // Same assignments as the single-entity overload, but nothing is appended; the shared
            // ids and values are built once before the loop.
            ObjectId objId_ByLayer = _db.LayerZero;
            ObjectId objId_ByBlock = SymbolUtilityServices.GetLinetypeByBlockId(_db);

            LineWeight lWByBlock = LineWeight.ByBlock;
            Transparency transparancyByBlock = new Transparency(TransparencyMethod.ByBlock);

            foreach (Entity oEnt in lstEnt)
            {
                oEnt.LayerId = objId_ByLayer;
                oEnt.LinetypeId = objId_ByBlock;
                oEnt.LineWeight = lWByBlock;
                oEnt.ColorIndex = 0; //ByBlock
                oEnt.Transparency = transparancyByBlock;
            }
        }
        #endregion

        #region Base Symbols
        /// <summary>
        /// Создает или возвращает блок - символ
        /// </summary>
        /// <param name="nSymbol">тип символика</param>
        /// <param name="_db">база данных</param>
        /// <returns></returns>
        public static ObjectId GetOrCreateSymbol(SymbolType nSymbol, Database _db = null)
		{
			// Stays ObjectId.Null for any value that has no case below.
			ObjectId nDef = ObjectId.Null;
			// The null-database fallback is applied here, so each callee always receives a
			// non-null database from this path.
			if (_db == null) _db = Docs.CurrentDb;
			switch (nSymbol)
			{
				case SymbolType.ErrorCross:
					nDef = GetOrCreateErrorCross(_db);
					break;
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
				case SymbolType.Cross:
					nDef = GetOrCreateCross(_db);
					break;
			}
			return nDef;
        }
        /// <summary>
        /// Создает или возвращает блок - символ
        /// </summary>
        /// <param name="_db">база данных</param>
        /// <returns></returns>
        public static ObjectId GetOrCreateErrorCross(Database _db = null)
        {
            ObjectId nDef = ObjectId.Null;
            if (_db == null) _db = Docs.CurrentDb;
            // The lookup or creation runs inside the transaction handed to the lambda, and nDef is
            // captured by the lambda to carry the id out.
            _db.RunIn((Transaction _tr) =>
            {
                // Opened for write because a new record may be added to the table.
                BlockTable oBt = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                //если есть - возвращаем
                if (oBt.Has("ScErrorCross"))
                {
                    // Only the name is checked, so an existing ScErrorCross is returned as it is,
                    // whatever entities it holds.
                    nDef = oBt["ScErrorCross"];
                }
                else
                {
                    BlockTableRecord oBtr = new BlockTableRecord();
                    oBtr.Name = "ScErrorCross";
                    oBtr.Origin = Point3d.Origin;
                    // Add assigns the id that the method returns; the record is then registered
                    // with the transaction so it is committed with it.
                    nDef = oBt.Add(oBtr);
                    _tr.AddNewlyCreatedDBObject(oBtr, true);

                    // These fixed values replace ByBlock on most entities here: color index 250, a
                    // Transparency built from alpha 255, which is fully opaque, and a lineweight
                    // of 0.00 mm, while layer stays 0 and linetype stays ByBlock.
                    int nIndex = 250;
                    Transparency transparancyIndex = new Transparency(255);
                    LineWeight lineWeightIndex = LineWeight.LineWeight000;

                    ObjectId oLayZero = _db.LayerZero;
                    ObjectId oLinetype = SymbolUtilityServices.GetLinetypeByBlockId(_db);

                    //сам символ
                    Line oLine = new Line(new Point3d(-0.1, -0.1, 0), new Point3d(0.1, 0.1, 0));
                    oLine.LayerId = oLayZero;
                    oLine.LinetypeId = oLinetype;
                    oLine.LineWeight = lineWeightIndex;
                    oLine.ColorIndex = nIndex;
                    oLine.Transparency = transparancyIndex;
                    // Passing false keeps the style just assigned; true would reset the line to
                    // ByBlock.
                    AddToBlock(_tr, oBtr, _db, oLine, false);

                    // Together the two lines form an X spanning -0.1 to 0.1 on both axes around
                    // the block origin.
                    oLine = new Line(new Point3d(-0.1, 0.1, 0), new Point3d(0.1, -0.1, 0));
                    oLine.LayerId = oLayZero;
                    oLine.LinetypeId = oLinetype;
                    oLine.LineWeight = lineWeightIndex;
                    oLine.ColorIndex = nIndex;
                    oLine.Transparency = transparancyIndex;
                    AddToBlock(_tr, oBtr, _db, oLine, false);
                    
                    Polyline oPoly = new Polyline();
                    
                    // A bulge of 0.57735, which is tan 30°, makes the segment after this vertex a
                    // 120° arc, because a bulge is the tangent of a quarter of the included angle;
                    // the three bulged segments round the corners of a closed triangle with its
                    // base at y 0.3 and its top near y 1.08.
                    oPoly.AddVertexAt(0, new Point2d(0.35, 0.3), 0.57735, 0, 0);
                    oPoly.AddVertexAt(1, new Point2d(0.391506, 0.328109), 0, 0, 0);
                    oPoly.AddVertexAt(2, new Point2d(0.0415064, 1.078109), 0.57735, 0, 0);
                    oPoly.AddVertexAt(3, new Point2d(-0.0415064, 1.078109), 0, 0, 0);
                    oPoly.AddVertexAt(4, new Point2d(-0.391506, 0.328109), 0.57735, 0, 0);
                    oPoly.AddVertexAt(5, new Point2d(-0.35, 0.3), 0, 0, 0);
                    oPoly.Closed = true;
                    // ConstantWidth 0.02 gives the outline a drawn thickness of its own,
                    // independent of the zero lineweight.
                    oPoly.ConstantWidth = 0.02;
                    oPoly.LayerId = oLayZero;
                    oPoly.LinetypeId = oLinetype;
                    oPoly.LineWeight = lineWeightIndex;
                    oPoly.ColorIndex = nIndex;
                    oPoly.Transparency = transparancyIndex;
                    AddToBlock(_tr, oBtr, _db, oPoly, false);
                    // This first hatch keeps the ByBlock settings that CreateSolid applies, since
                    // its return value is not restyled, unlike the two hatches below.
                    CreateSolid(_tr, oBtr, _db, new ObjectIdCollection() { oPoly.ObjectId });

                    oPoly = new Polyline();
                    // Two vertices with bulge 1 each make two semicircles, so the closed polyline
                    // is a circle of diameter 0.095 centred at (0, 0.4).
                    oPoly.AddVertexAt(0, new Point2d(0.0475, 0.4), 1, 0, 0);
                    oPoly.AddVertexAt(1, new Point2d(-0.0475, 0.4), 1, 0, 0);
                    oPoly.Closed = true;
                    oPoly.ConstantWidth = 0.02;
                    oPoly.LayerId = oLayZero;
                    oPoly.LinetypeId = oLinetype;
                    oPoly.LineWeight = lineWeightIndex;
                    oPoly.ColorIndex = nIndex;
                    oPoly.Transparency = transparancyIndex;
                    AddToBlock(_tr, oBtr, _db, oPoly, false);
                    Hatch oHatch = CreateSolid(_tr, oBtr, _db, new ObjectIdCollection() { oPoly.ObjectId });
                    // The hatch is restyled after CreateSolid returns because CreateSolid ends by
                    // setting ByBlock.
                    oHatch.LayerId = oLayZero;
                    oHatch.LinetypeId = oLinetype;
                    oHatch.LineWeight = lineWeightIndex;
                    oHatch.ColorIndex = nIndex;
                    oHatch.Transparency = transparancyIndex;

                    oPoly = new Polyline();
                    // Straight edges run from (-0.05, 0.8) down to (0, 0.5) and back up to (0.05,
                    // 0.8); the bulge 1 on the last vertex closes the shape with a
                    // counterclockwise semicircle of diameter 0.1 that rises to y 0.85.
                    oPoly.AddVertexAt(0, new Point2d(-0.05, 0.8), 0, 0, 0);
                    oPoly.AddVertexAt(1, new Point2d(0, 0.5), 0, 0, 0);
                    oPoly.AddVertexAt(2, new Point2d(0.05, 0.8), 1, 0, 0);
                    oPoly.Closed = true;
                    oPoly.ConstantWidth = 0.02;
                    oPoly.LayerId = oLayZero;
                    oPoly.LinetypeId = oLinetype;
                    oPoly.LineWeight = lineWeightIndex;
                    oPoly.ColorIndex = nIndex;
                    oPoly.Transparency = transparancyIndex;
                    AddToBlock(_tr, oBtr, _db, oPoly, false);
                    oHatch = CreateSolid(_tr, oBtr, _db, new ObjectIdCollection() { oPoly.ObjectId });
                    oHatch.LayerId = oLayZero;
                    oHatch.LinetypeId = oLinetype;
                    oHatch.LineWeight = lineWeightIndex;
                    oHatch.ColorIndex = nIndex;
                    oHatch.Transparency = transparancyIndex;

                    oHatch.Dispose();
                    oPoly.Dispose();

                    oBtr.Dispose();
                }
                oBt.Dispose();
            });
            return nDef;
        }
        /// <summary>
        /// Создает или возвращает блок - символ
        /// </summary>
        /// <param name="_db">база данных</param>
        /// <returns></returns>
        public static ObjectId GetOrCreateErrorDouble(Database _db = null)
        {
            // Builds the same entities as GetOrCreateErrorCross, with identical coordinates and
            // fixed style, under the block name ScErrorDouble, so editing one method leaves the
            // other symbol unchanged.
            ObjectId nDef = ObjectId.Null;
            if (_db == null) _db = Docs.CurrentDb;
            _db.RunIn((Transaction _tr) =>
            {
                BlockTable oBt = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                //если есть - возвращаем
                if (oBt.Has("ScErrorDouble"))
                {
                    // As with the error cross, only the name is compared, and an existing record
                    // is returned untouched.
                    nDef = oBt["ScErrorDouble"];
                }
                else
                {
                    BlockTableRecord oBtr = new BlockTableRecord();
                    oBtr.Name = "ScErrorDouble";
                    oBtr.Origin = Point3d.Origin;
                    nDef = oBt.Add(oBtr);
                    _tr.AddNewlyCreatedDBObject(oBtr, true);

                    // The same fixed style as the error cross: color 250, opaque transparency and
                    // zero lineweight, with layer 0 and ByBlock linetype.
                    int nIndex = 250;
                    Transparency transparancyIndex = new Transparency(255);
                    LineWeight lineWeightIndex = LineWeight.LineWeight000;

                    ObjectId oLayZero = _db.LayerZero;
                    ObjectId oLinetype = SymbolUtilityServices.GetLinetypeByBlockId(_db);

                    //сам символ
                    Line oLine = new Line(new Point3d(-0.1, -0.1, 0), new Point3d(0.1, 0.1, 0));
                    oLine.LayerId = oLayZero;
                    oLine.LinetypeId = oLinetype;
                    oLine.LineWeight = lineWeightIndex;
                    oLine.ColorIndex = nIndex;
                    oLine.Transparency = transparancyIndex;
                    AddToBlock(_tr, oBtr, _db, oLine, false);

                    oLine = new Line(new Point3d(-0.1, 0.1, 0), new Point3d(0.1, -0.1, 0));
                    oLine.LayerId = oLayZero;
                    oLine.LinetypeId = oLinetype;
                    oLine.LineWeight = lineWeightIndex;
                    oLine.ColorIndex = nIndex;
                    oLine.Transparency = transparancyIndex;
                    AddToBlock(_tr, oBtr, _db, oLine, false);

                    Polyline oPoly = new Polyline();

                    oPoly.AddVertexAt(0, new Point2d(0.35, 0.3), 0.57735, 0, 0);
                    oPoly.AddVertexAt(1, new Point2d(0.391506, 0.328109), 0, 0, 0);
                    oPoly.AddVertexAt(2, new Point2d(0.0415064, 1.078109), 0.57735, 0, 0);
                    oPoly.AddVertexAt(3, new Point2d(-0.0415064, 1.078109), 0, 0, 0);
                    oPoly.AddVertexAt(4, new Point2d(-0.391506, 0.328109), 0.57735, 0, 0);
                    oPoly.AddVertexAt(5, new Point2d(-0.35, 0.3), 0, 0, 0);
                    oPoly.Closed = true;
                    oPoly.ConstantWidth = 0.02;
                    oPoly.LayerId = oLayZero;
                    oPoly.LinetypeId = oLinetype;
                    oPoly.LineWeight = lineWeightIndex;
                    oPoly.ColorIndex = nIndex;
                    oPoly.Transparency = transparancyIndex;
                    AddToBlock(_tr, oBtr, _db, oPoly, false);
                    // Like its twin, this first hatch stays ByBlock, while the next two get the
                    // fixed style.
                    CreateSolid(_tr, oBtr, _db, new ObjectIdCollection() { oPoly.ObjectId });

                    oPoly = new Polyline();
                    oPoly.AddVertexAt(0, new Point2d(0.0475, 0.4), 1, 0, 0);
                    oPoly.AddVertexAt(1, new Point2d(-0.0475, 0.4), 1, 0, 0);
                    oPoly.Closed = true;
                    oPoly.ConstantWidth = 0.02;
                    oPoly.LayerId = oLayZero;
                    oPoly.LinetypeId = oLinetype;
                    oPoly.LineWeight = lineWeightIndex;
                    oPoly.ColorIndex = nIndex;
                    oPoly.Transparency = transparancyIndex;
                    AddToBlock(_tr, oBtr, _db, oPoly, false);
                    Hatch oHatch = CreateSolid(_tr, oBtr, _db, new ObjectIdCollection() { oPoly.ObjectId });
                    oHatch.LayerId = oLayZero;
                    oHatch.LinetypeId = oLinetype;
                    oHatch.LineWeight = lineWeightIndex;
                    oHatch.ColorIndex = nIndex;
                    oHatch.Transparency = transparancyIndex;

                    oPoly = new Polyline();
                    oPoly.AddVertexAt(0, new Point2d(-0.05, 0.8), 0, 0, 0);
                    oPoly.AddVertexAt(1, new Point2d(0, 0.5), 0, 0, 0);
                    oPoly.AddVertexAt(2, new Point2d(0.05, 0.8), 1, 0, 0);
                    oPoly.Closed = true;
                    oPoly.ConstantWidth = 0.02;
                    oPoly.LayerId = oLayZero;
                    oPoly.LinetypeId = oLinetype;
                    oPoly.LineWeight = lineWeightIndex;
                    oPoly.ColorIndex = nIndex;
                    oPoly.Transparency = transparancyIndex;
                    AddToBlock(_tr, oBtr, _db, oPoly, false);
                    oHatch = CreateSolid(_tr, oBtr, _db, new ObjectIdCollection() { oPoly.ObjectId });
                    oHatch.LayerId = oLayZero;
                    oHatch.LinetypeId = oLinetype;
                    oHatch.LineWeight = lineWeightIndex;
                    oHatch.ColorIndex = nIndex;
                    oHatch.Transparency = transparancyIndex;

                    oHatch.Dispose();
                    oPoly.Dispose();

                    oBtr.Dispose();
                }

                oBt.Dispose();
            });
			return nDef;
        }
        /// <summary>
        /// Создает или возвращает блок - символ
        /// </summary>
        /// <param name="_db">база данных</param>
        /// <returns></returns>
        public static ObjectId GetOrCreateArrowOpen(Database _db = null)
        {
            ObjectId nArrow = ObjectId.Null;
            if (_db == null) _db = Docs.CurrentDb;
            _db.RunIn((Transaction _tr) =>
            {
                BlockTable oBt = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                //если есть - возвращаем
                if (oBt.Has("ScArrowOpen"))
                {
                    // Name-only check: an existing ScArrowOpen is reused whatever it contains.
                    nArrow = oBt["ScArrowOpen"];
                }
                else
                {
                    BlockTableRecord oBtr = new BlockTableRecord();
                    oBtr.Name = "ScArrowOpen";
                    Point3d pnt1 = Point3d.Origin;
                    // pnt2 and pnt3 are built by Polar from the origin, at 165 and 195 converted
                    // by Grd2Rad, with length 2; both lines start at the origin, which is also the
                    // block's base point.
                    Point3d pnt2 = pnt1.Polar(Angle.Grd2Rad(165), 2);
                    Point3d pnt3 = pnt1.Polar(Angle.Grd2Rad(195), 2);
                    oBtr.Origin = pnt1;
                    nArrow = oBt.Add(oBtr);
                    _tr.AddNewlyCreatedDBObject(oBtr, true);

                    Line oLine1 = new Line(pnt1, pnt2);
                    Line oLine2 = new Line(pnt1, pnt3);
                    // The array overload sets both lines to layer 0 and ByBlock, so the arrow
                    // takes its color, linetype and lineweight from the insert.
                    AddToBlock(_tr, oBtr, _db, new Line[] { oLine1, oLine2 });

                    oLine1.Dispose();
                    oLine2.Dispose();

                    oBtr.Dispose();
                }

                oBt.Dispose();
            });
			return nArrow;
        }
        /// <summary>
        /// Создает или возвращает блок - символ
        /// </summary>
        /// <param name="_db">база данных</param>
        /// <returns></returns>
        public static ObjectId GetOrCreateCross(Database _db = null)
        {
            ObjectId nCross = ObjectId.Null;
            if (_db == null) _db = Docs.CurrentDb;
            _db.RunIn((Transaction _tr) =>
            {
                BlockTable oBt = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                //если есть - возвращаем
                if (oBt.Has("ScCross"))
                {
                    // Name-only check: an existing ScCross is returned as is.
                    nCross = oBt["ScCross"];
                }
                else
                {
                    BlockTableRecord oBtr = new BlockTableRecord();
                    oBtr.Name = "ScCross";
                    Point3d pnt1 = Point3d.Origin;
                    oBtr.Origin = pnt1;
                    nCross = oBt.Add(oBtr);
                    _tr.AddNewlyCreatedDBObject(oBtr, true);

                    // The two diagonals from -0.5 to 0.5 make an X one unit wide centred on the
                    // base point; like the arrow, they are styled ByBlock by the array overload.
                    Line oLine1 = new Line(new Point3d(-0.5, -0.5, 0), new Point3d(0.5, 0.5, 0));
                    Line oLine2 = new Line(new Point3d(-0.5, 0.5, 0), new Point3d(0.5, -0.5, 0));
                    AddToBlock(_tr, oBtr, _db, new Line[] { oLine1, oLine2 });

                    oLine1.Dispose();
                    oLine2.Dispose();

                    oBtr.Dispose();
                }

                oBt.Dispose();
            });
			return nCross;
        }
        /// <summary>
        /// Создает или возвращает блок - символ
        /// </summary>
        /// <param name="_db">база данных</param>
        /// <returns></returns>
        public static ObjectId GetOrCreateFlag(Database _db = null)
		{
            ObjectId nFlag = ObjectId.Null;
            if (_db == null) _db = Docs.CurrentDb;
            _db.RunIn((Transaction _tr) =>
            {
                BlockTable oBt = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                // Name-only check: an existing ScFlag is returned as is.
                if (oBt.Has("ScFlag"))
                {
                    nFlag = oBt["ScFlag"];
                }
                else
                {
                    BlockTableRecord oBtr = new BlockTableRecord();
                    oBtr.Name = "ScFlag";
                    Point3d pnt1 = Point3d.Origin;
                    // pnt2 comes from Polar on the origin with Angle.HalfPI and length 1, and pnt3
                    // from Polar on pnt2 at 330 converted by Grd2Rad with length 0.4; oLine1 runs
                    // from the base point to pnt2 and oLine2 from pnt2 to pnt3.
                    Point3d pnt2 = pnt1.Polar(Angle.HalfPI, 1);
                    Point3d pnt3 = pnt2.Polar(Angle.Grd2Rad(330), 0.4);
                    oBtr.Origin = pnt1;
                    nFlag = oBt.Add(oBtr);
                    _tr.AddNewlyCreatedDBObject(oBtr, true);

                    Line oLine1 = new Line(pnt1, pnt2);
                    Line oLine2 = new Line(pnt2, pnt3);
                    // oLine3 ends at pnt3 and starts at pnt3 offset by Polar at 210 with length
                    // 0.4; oLine4 and oLine5 each join two points offset 0.1 from the base point
                    // at 210/30 and 150/330.
                    Line oLine3 = new Line(pnt3.Polar(Angle.Grd2Rad(210), 0.4), pnt3);
                    Line oLine4 = new Line(pnt1.Polar(Angle.Grd2Rad(210), 0.1), pnt1.Polar(Angle.Grd2Rad(30), 0.1));
                    Line oLine5 = new Line(pnt1.Polar(Angle.Grd2Rad(150), 0.1), pnt1.Polar(Angle.Grd2Rad(330), 0.1));

                    // The major axis vector (0.111, 0, 0) gives a major radius of 0.111 along X,
                    // and the ratio 0.08 / 0.111 ≈ 0.7207 makes the minor radius 0.08; the
                    // parameters 0 to 2π give a closed ellipse centred on the base point.
                    Ellipse oEllipse = new Ellipse(pnt1, Angle.WCS.Normal, new Vector3d(0.111, 0, 0), (0.08 / 0.111), 0, 2 * Math.PI);

                    // All six entities, the ellipse included, go through the array overload and
                    // receive ByBlock styling.
                    AddToBlock(_tr, oBtr, _db, new Entity[] { oLine1, oLine2, oLine3, oLine4, oLine5, oEllipse });

                    oLine1.Dispose();
                    oLine2.Dispose();
                    oLine3.Dispose();
                    oLine4.Dispose();
                    oLine5.Dispose();
                    oEllipse.Dispose();

                    oBtr.Dispose();
                }
                oBt.Dispose();
            });
			return nFlag;
        }
        /// <summary>
        /// Создает или возвращает блок - символ
        /// </summary>
        /// <param name="_db">база данных</param>
        /// <returns></returns>
        public static ObjectId GetOrCreateSquare(Database _db = null)
		{
            ObjectId nSquare = ObjectId.Null;
            if (_db == null) _db = Docs.CurrentDb;
            _db.RunIn((Transaction _tr) =>
            {
                BlockTable oBt = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                if (oBt.Has("ScFilledSquare"))
                {
                    // The block name is ScFilledSquare, so SymbolType.Square resolves to this
                    // record.
                    nSquare = oBt["ScFilledSquare"];
                }
                else
                {
                    BlockTableRecord oBtr = new BlockTableRecord();
                    oBtr.Name = "ScFilledSquare";
                    oBtr.Origin = Point3d.Origin;
                    nSquare = oBt.Add(oBtr);
                    _tr.AddNewlyCreatedDBObject(oBtr, true);

                    Polyline oPoly = new Polyline();
                    // Four corners at ±0.5 give a closed square one unit wide centred on the base
                    // point.
                    oPoly.AddVertexAt(0, new Point2d(-0.5, - 0.5), 0, 0, 0);
                    oPoly.AddVertexAt(1, new Point2d(- 0.5, 0.5), 0, 0, 0);
                    oPoly.AddVertexAt(2, new Point2d(0.5, 0.5), 0, 0, 0);
                    oPoly.AddVertexAt(3, new Point2d(0.5, - 0.5), 0, 0, 0);
                    oPoly.Closed = true;
                    // true makes AddToBlock apply ByBlock styling before appending the outline.
                    AddToBlock(_tr, oBtr, _db, oPoly, true);

                    // The square is already appended, so its ObjectId can serve as the hatch
                    // boundary; the fill sits under the outline and follows the insert's color.
                    Hatch oHatch = CreateSolid(_tr, oBtr, _db, new ObjectIdCollection() { oPoly.ObjectId });

                    oHatch.Dispose();
                    oPoly.Dispose();

                    oBtr.Dispose();
                }
                oBt.Dispose();
            });
			return nSquare;
        }
        /// <summary>
        /// Создает или возвращает блок - символ
        /// </summary>
        /// <param name="_db">база данных</param>
        /// <returns></returns>
        public static ObjectId GetOrCreateTriangle(Database _db = null)
		{
            ObjectId nTriangle = ObjectId.Null;
            if (_db == null) _db = Docs.CurrentDb;
            _db.RunIn((Transaction _tr) =>
            {
                BlockTable oBt = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                if (oBt.Has("ScFilledTriangle"))
                {
                    // The block name is ScFilledTriangle, so SymbolType.Triangle resolves to this
                    // record.
                    nTriangle = oBt["ScFilledTriangle"];
                }
                else
                {
                    BlockTableRecord oBtr = new BlockTableRecord();
                    oBtr.Name = "ScFilledTriangle";
                    oBtr.Origin = Point3d.Origin;
                    nTriangle = oBt.Add(oBtr);
                    _tr.AddNewlyCreatedDBObject(oBtr, true);

                    Polyline oPoly = new Polyline();
                    // Each AddVertexAt inserts at index 0, so later vertices go in front: after
                    // the three calls the order is the 330, 210 and HalfPI points, built by Polar
                    // from Point2d.Origin with length 1, which still form the same closed
                    // triangle.
                    oPoly.AddVertexAt(0, Point2d.Origin.Polar(Angle.HalfPI, 1), 0, 0, 0);
                    oPoly.AddVertexAt(0, Point2d.Origin.Polar(Angle.Grd2Rad(210), 1), 0, 0, 0);
                    oPoly.AddVertexAt(0, Point2d.Origin.Polar(Angle.Grd2Rad(330), 1), 0, 0, 0);
                    oPoly.Closed = true;
                    AddToBlock(_tr, oBtr, _db, oPoly, true);

                    // Solid fill from the triangle outline; CreateSolid styles it ByBlock, so the
                    // symbol fills in the insert's color.
                    Hatch oHatch = CreateSolid(_tr, oBtr, _db, new ObjectIdCollection() { oPoly.ObjectId });

                    oHatch.Dispose();
                    oPoly.Dispose();

                    oBtr.Dispose();
                }
                oBt.Dispose();
            });
			return nTriangle;
        }
        #endregion
    }
}
