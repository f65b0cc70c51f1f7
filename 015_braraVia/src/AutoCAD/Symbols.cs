/*
 * Builds a set of marker symbols as named block definitions in a drawing database, creating each
 * one only when no block of that name already exists, and returns the definition's ObjectId. Each
 * public GetOrCreate method resolves the database (falling back to Docs.CurrentDb), runs one
 * callback through TransactionHelper.RunIn, opens the block table for write, and either returns
 * the existing record or adds a new record and fills it with lines, polylines, an ellipse or solid
 * hatches. The private helpers append entities to the new record, register them with the
 * transaction and reset their layer, linetype, lineweight, color and transparency to layer 0 or
 * ByBlock so that inserts take those properties from the block reference. GetOrCreateSymbol maps a
 * SymbolType value to the matching builder.
 */
using System;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.AutoCAD
{
	public static class Symbols
	{
		/// <summary>
		/// ACI color index 0 is the ByBlock color, so entities given this index take their color
		/// from the block reference they are inserted with.
		/// </summary>
		private const int ColorIndexByBlock = 0;

		/// <summary>
		/// Appends one entity to the block record and registers it with the transaction; passing
		/// false for doSetByBock keeps whatever layer, color and other properties the caller
		/// already assigned.
		/// </summary>
		private static void AddToBlock(Transaction _tr, BlockTableRecord _btr, Database _db, Entity oEnt, bool doSetByBock = true)
		{
			if (doSetByBock)
				SetByBlock(_db, oEnt);
			_btr.AppendEntity(oEnt);
			_tr.AddNewlyCreatedDBObject(oEnt, true);
		}

		/// <summary>
		/// Same work as the single-entity overload with doSetByBock left true, but the ByBlock
		/// linetype id and transparency are looked up once and reused for every entity in the
		/// sequence.
		/// </summary>
		private static void AddToBlock(Transaction _tr, BlockTableRecord _btr, Database _db, System.Collections.Generic.IEnumerable<Entity> lstEnt)
		{
			ObjectId id_Layer = _db.LayerZero;
			ObjectId id_LinetypeID = SymbolUtilityServices.GetLinetypeByBlockId(_db);
			LineWeight nLineWeight = LineWeight.ByBlock;
			Transparency nTransparency = new Transparency(TransparencyMethod.ByBlock);
			foreach (Entity oEnt in lstEnt)
			{
				oEnt.LayerId = id_Layer;
				oEnt.LinetypeId = id_LinetypeID;
				oEnt.LineWeight = nLineWeight;
				oEnt.ColorIndex = ColorIndexByBlock;
				oEnt.Transparency = nTransparency;
				_btr.AppendEntity(oEnt);
				_tr.AddNewlyCreatedDBObject(oEnt, true);
			}
		}

		/// <summary>
		/// Creates a solid-fill hatch inside the block whose outer loop follows the given boundary
		/// entities, which must already be appended to the block so their ObjectIds are valid.
		/// </summary>
		private static Hatch CreateSolid(Transaction _tr, BlockTableRecord _btr, Database _db, ObjectIdCollection lstBound)
		{
			Hatch oHatch = new Hatch();
			_btr.AppendEntity(oHatch);
			_tr.AddNewlyCreatedDBObject(oHatch, true);
			// SetDatabaseDefaults assigns the database's current layer, color and linetype, so
			// SetByBlock has to run after it for the ByBlock values to win.
			oHatch.SetDatabaseDefaults();
			oHatch.SetHatchPattern(HatchPatternType.PreDefined, "Solid");
			oHatch.AppendLoop(HatchLoopTypes.Outermost, lstBound);
			SetByBlock(_db, oHatch);
			// The hatch is moved below the first boundary id only, so the outline draws on top of
			// the fill; if MoveBelow throws, the exception is discarded and the hatch keeps its
			// default draw order.
			DrawOrderTable oDrawOrder = _tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
			try
			{
				oDrawOrder.MoveBelow(new ObjectIdCollection(new[] { oHatch.ObjectId }), lstBound[0]);
			}
			catch
			{ }
			return oHatch;
		}

		/// <summary>
		/// Puts an entity on layer 0 with ByBlock linetype, lineweight, color and transparency, so
		/// its look follows the block reference rather than its own settings.
		/// </summary>
		private static void SetByBlock(Database _db, Entity oEnt)
		{
			oEnt.LayerId = _db.LayerZero;
			oEnt.LinetypeId = SymbolUtilityServices.GetLinetypeByBlockId(_db);
			oEnt.LineWeight = LineWeight.ByBlock;
			oEnt.ColorIndex = ColorIndexByBlock;
			oEnt.Transparency = new Transparency(TransparencyMethod.ByBlock);
		}

		/// <summary>
		/// Applies the same settings as the single-entity overload to a sequence, reading the
		/// ByBlock linetype id once for the whole loop.
		/// </summary>
		private static void SetByBlock(Database _db, System.Collections.Generic.IEnumerable<Entity> lstEnt)
		{
			ObjectId id_Layer = _db.LayerZero;
			ObjectId id_LinetypeID = SymbolUtilityServices.GetLinetypeByBlockId(_db);
			LineWeight nLineWeight = LineWeight.ByBlock;
			Transparency nTransparency = new Transparency(TransparencyMethod.ByBlock);
			foreach (Entity oEnt in lstEnt)
			{
				oEnt.LayerId = id_Layer;
				oEnt.LinetypeId = id_LinetypeID;
				oEnt.LineWeight = nLineWeight;
				oEnt.ColorIndex = ColorIndexByBlock;
				oEnt.Transparency = nTransparency;
			}
		}

		/// <summary>
		/// A null database means the current document's database, and that resolved database is
		/// passed to whichever builder matches.
		/// </summary>
		public static ObjectId GetOrCreateSymbol(SymbolType nSymbol, Database _db = null)
		{
			ObjectId id_nResult = ObjectId.Null;
			if (_db == null)
				_db = Docs.CurrentDb;
			// Values are matched exactly, so None, ArrowFilled or any OR-combination of the flag
			// values matches no case and the method returns ObjectId.Null.
			switch (nSymbol)
			{
				case SymbolType.ErrorCross:
					id_nResult = GetOrCreateErrorCross(_db);
					break;
				case SymbolType.ErrorDouble:
					id_nResult = GetOrCreateErrorDouble(_db);
					break;
				case SymbolType.Flag:
					id_nResult = GetOrCreateFlag(_db);
					break;
				case SymbolType.Square:
					id_nResult = GetOrCreateSquare(_db);
					break;
				case SymbolType.Triangle:
					id_nResult = GetOrCreateTriangle(_db);
					break;
				case SymbolType.ArrowOpen:
					id_nResult = GetOrCreateArrowOpen(_db);
					break;
				case SymbolType.Cross:
					id_nResult = GetOrCreateCross(_db);
					break;
			}
			return id_nResult;
		}

		/// <summary>
		/// Returns the ScErrorCross block definition, building it on first use from two crossing
		/// lines, a rounded outline, a small circle and a wedge, each closed shape given a solid
		/// fill.
		/// </summary>
		public static ObjectId GetOrCreateErrorCross(Database _db = null)
		{
			ObjectId id_nDef = ObjectId.Null;
			if (_db == null)
				_db = Docs.CurrentDb;
			// The result is captured by the callback; it stays ObjectId.Null unless the callback
			// reaches one of the assignments below.
			TransactionHelper.RunIn(_db, _tr =>
			{
				BlockTable oBlockTable = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
				// An existing block with this name is returned as it is; its contents are not
				// checked or rebuilt.
				if (oBlockTable.Has("ScErrorCross"))
					id_nDef = oBlockTable["ScErrorCross"];
				else
				{
					BlockTableRecord oBTR = new BlockTableRecord();
					oBTR.Name = "ScErrorCross";
					oBTR.Origin = Point3d.Origin;
					// The record is added to the block table before any entity is appended, so the
					// appended entities become database-resident and receive ObjectIds that
					// CreateSolid can use as hatch boundaries.
					id_nDef = oBlockTable.Add(oBTR);
					_tr.AddNewlyCreatedDBObject(oBTR, true);

					//define symbol's general properties
					int nColorIndexBlock = 250;
					// A transparency alpha of 255 with explicit color 250 fixes these entities'
					// look instead of using ByBlock, so the symbol does not follow the color of
					// its insert.
					Transparency nTransparency = new Transparency(255);
					LineWeight nLineWeight = LineWeight.LineWeight000;
					ObjectId id_Layer = _db.LayerZero;
					ObjectId id_LinetypeID = SymbolUtilityServices.GetLinetypeByBlockId(_db);

					Line line1 = new Line(new Point3d(-0.1, -0.1, 0), new Point3d(0.1, 0.1, 0));
					line1.LayerId = id_Layer;
					line1.LinetypeId = id_LinetypeID;
					line1.LineWeight = nLineWeight;
					line1.ColorIndex = nColorIndexBlock;
					line1.Transparency = nTransparency;
					// false keeps the explicit color, lineweight and transparency assigned just
					// above.
					AddToBlock(_tr, oBTR, _db, line1, false);

					Line line2 = new Line(new Point3d(-0.1, 0.1, 0), new Point3d(0.1, -0.1, 0));
					line2.LayerId = id_Layer;
					line2.LinetypeId = id_LinetypeID;
					line2.LineWeight = nLineWeight;
					line2.ColorIndex = nColorIndexBlock;
					line2.Transparency = nTransparency;
					AddToBlock(_tr, oBTR, _db, line2, false);

					Polyline oPoly = new Polyline();
					// A bulge of 0.57735 is tan(30°), which makes the segment leaving that vertex
					// an arc of 120°; vertices 0, 2 and 4 carry it, so the three segments 0→1, 2→3
					// and 4→5 are arcs and the other three are straight.
					oPoly.AddVertexAt(0, new Point2d(0.35, 0.3), 0.57735, 0, 0);
					oPoly.AddVertexAt(1, new Point2d(0.391506, 0.328109), 0, 0, 0);
					oPoly.AddVertexAt(2, new Point2d(0.0415064, 1.078109), 0.57735, 0, 0);
					oPoly.AddVertexAt(3, new Point2d(-0.0415064, 1.078109), 0, 0, 0);
					oPoly.AddVertexAt(4, new Point2d(-0.391506, 0.328109), 0.57735, 0, 0);
					oPoly.AddVertexAt(5, new Point2d(-0.35, 0.3), 0, 0, 0);
					oPoly.Closed = true;
					oPoly.ConstantWidth = 0.02;
					oPoly.LayerId = id_Layer;
					oPoly.LinetypeId = id_LinetypeID;
					oPoly.LineWeight = nLineWeight;
					oPoly.ColorIndex = nColorIndexBlock;
					oPoly.Transparency = nTransparency;
					AddToBlock(_tr, oBTR, _db, oPoly, false);
					// This first hatch keeps the layer-0 and ByBlock properties set inside
					// CreateSolid, whereas the two later hatches are given the explicit color and
					// transparency afterwards.
					Hatch oHatch = CreateSolid(_tr, oBTR, _db, new ObjectIdCollection() { oPoly.ObjectId });

					oPoly = new Polyline();
					// Two vertices each with bulge 1 give two semicircles, which together close
					// into a full circle of diameter 0.095 centered at (0, 0.4).
					oPoly.AddVertexAt(0, new Point2d(0.0475, 0.4), 1, 0, 0);
					oPoly.AddVertexAt(1, new Point2d(-0.0475, 0.4), 1, 0, 0);
					oPoly.Closed = true;
					oPoly.ConstantWidth = 0.02;
					oPoly.LayerId = id_Layer;
					oPoly.LinetypeId = id_LinetypeID;
					oPoly.LineWeight = nLineWeight;
					oPoly.ColorIndex = nColorIndexBlock;
					oPoly.Transparency = nTransparency;
					AddToBlock(_tr, oBTR, _db, oPoly, false);
					oHatch = CreateSolid(_tr, oBTR, _db, new ObjectIdCollection() { oPoly.ObjectId });
					// The fill is reassigned the symbol's explicit properties, replacing the
					// ByBlock values CreateSolid applied.
					oHatch.LayerId = id_Layer;
					oHatch.LinetypeId = id_LinetypeID;
					oHatch.LineWeight = nLineWeight;
					oHatch.ColorIndex = nColorIndexBlock;
					oHatch.Transparency = nTransparency;

					oPoly = new Polyline();
					// Two straight edges meet at (0, 0.5); the closing segment from (0.05, 0.8)
					// back to (-0.05, 0.8) has bulge 1, a counterclockwise semicircle over the 0.1
					// chord, so the shape is capped by an arc that peaks at (0, 0.85).
					oPoly.AddVertexAt(0, new Point2d(-0.05, 0.8), 0, 0, 0);
					oPoly.AddVertexAt(1, new Point2d(0, 0.5), 0, 0, 0);
					oPoly.AddVertexAt(2, new Point2d(0.05, 0.8), 1, 0, 0);
					oPoly.Closed = true;
					oPoly.ConstantWidth = 0.02;
					oPoly.LayerId = id_Layer;
					oPoly.LinetypeId = id_LinetypeID;
					oPoly.LineWeight = nLineWeight;
					oPoly.ColorIndex = nColorIndexBlock;
					oPoly.Transparency = nTransparency;
					AddToBlock(_tr, oBTR, _db, oPoly, false);
					oHatch = CreateSolid(_tr, oBTR, _db, new ObjectIdCollection() { oPoly.ObjectId });
					oHatch.LayerId = id_Layer;
					oHatch.LinetypeId = id_LinetypeID;
					oHatch.LineWeight = nLineWeight;
					oHatch.ColorIndex = nColorIndexBlock;
					oHatch.Transparency = nTransparency;

					oHatch.Dispose();
					oPoly.Dispose();
					oBTR.Dispose();
				}
				oBlockTable.Dispose();
			});
			return id_nDef;
		}

		/// <summary>
		/// Returns the ScErrorDouble block definition; its geometry and properties are the same as
		/// those built by GetOrCreateErrorCross, and only the block name differs.
		/// </summary>
		public static ObjectId GetOrCreateErrorDouble(Database _db = null)
		{
			ObjectId id_nDef = ObjectId.Null;
			if (_db == null)
				_db = Docs.CurrentDb;
			TransactionHelper.RunIn(_db, _tr =>
			{
				BlockTable oBlockTable = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
				if (oBlockTable.Has("ScErrorDouble"))
					id_nDef = oBlockTable["ScErrorDouble"];
				else
				{
					BlockTableRecord oBTR = new BlockTableRecord();
					oBTR.Name = "ScErrorDouble";
					oBTR.Origin = Point3d.Origin;
					id_nDef = oBlockTable.Add(oBTR);
					_tr.AddNewlyCreatedDBObject(oBTR, true);

					//define symbol's general properties
					int nColorIndexBlock = 250;
					Transparency nTransparency = new Transparency(255);
					LineWeight nLineWeight = LineWeight.LineWeight000;
					ObjectId id_Layer = _db.LayerZero;
					ObjectId id_LinetypeID = SymbolUtilityServices.GetLinetypeByBlockId(_db);

					Line line1 = new Line(new Point3d(-0.1, -0.1, 0), new Point3d(0.1, 0.1, 0));
					line1.LayerId = id_Layer;
					line1.LinetypeId = id_LinetypeID;
					line1.LineWeight = nLineWeight;
					line1.ColorIndex = nColorIndexBlock;
					line1.Transparency = nTransparency;
					AddToBlock(_tr, oBTR, _db, line1, false);

					Line line2 = new Line(new Point3d(-0.1, 0.1, 0), new Point3d(0.1, -0.1, 0));
					line2.LayerId = id_Layer;
					line2.LinetypeId = id_LinetypeID;
					line2.LineWeight = nLineWeight;
					line2.ColorIndex = nColorIndexBlock;
					line2.Transparency = nTransparency;
					AddToBlock(_tr, oBTR, _db, line2, false);

					Polyline oPoly = new Polyline();
					oPoly.AddVertexAt(0, new Point2d(0.35, 0.3), 0.57735, 0, 0);
					oPoly.AddVertexAt(1, new Point2d(0.391506, 0.328109), 0, 0, 0);
					oPoly.AddVertexAt(2, new Point2d(0.0415064, 1.078109), 0.57735, 0, 0);
					oPoly.AddVertexAt(3, new Point2d(-0.0415064, 1.078109), 0, 0, 0);
					oPoly.AddVertexAt(4, new Point2d(-0.391506, 0.328109), 0.57735, 0, 0);
					oPoly.AddVertexAt(5, new Point2d(-0.35, 0.3), 0, 0, 0);
					oPoly.Closed = true;
					oPoly.ConstantWidth = 0.02;
					oPoly.LayerId = id_Layer;
					oPoly.LinetypeId = id_LinetypeID;
					oPoly.LineWeight = nLineWeight;
					oPoly.ColorIndex = nColorIndexBlock;
					oPoly.Transparency = nTransparency;
					AddToBlock(_tr, oBTR, _db, oPoly, false);
					Hatch oHatch = CreateSolid(_tr, oBTR, _db, new ObjectIdCollection() { oPoly.ObjectId });

					oPoly = new Polyline();
					oPoly.AddVertexAt(0, new Point2d(0.0475, 0.4), 1, 0, 0);
					oPoly.AddVertexAt(1, new Point2d(-0.0475, 0.4), 1, 0, 0);
					oPoly.Closed = true;
					oPoly.ConstantWidth = 0.02;
					oPoly.LayerId = id_Layer;
					oPoly.LinetypeId = id_LinetypeID;
					oPoly.LineWeight = nLineWeight;
					oPoly.ColorIndex = nColorIndexBlock;
					oPoly.Transparency = nTransparency;
					AddToBlock(_tr, oBTR, _db, oPoly, false);
					oHatch = CreateSolid(_tr, oBTR, _db, new ObjectIdCollection() { oPoly.ObjectId });
					oHatch.LayerId = id_Layer;
					oHatch.LinetypeId = id_LinetypeID;
					oHatch.LineWeight = nLineWeight;
					oHatch.ColorIndex = nColorIndexBlock;
					oHatch.Transparency = nTransparency;

					oPoly = new Polyline();
					oPoly.AddVertexAt(0, new Point2d(-0.05, 0.8), 0, 0, 0);
					oPoly.AddVertexAt(1, new Point2d(0, 0.5), 0, 0, 0);
					oPoly.AddVertexAt(2, new Point2d(0.05, 0.8), 1, 0, 0);
					oPoly.Closed = true;
					oPoly.ConstantWidth = 0.02;
					oPoly.LayerId = id_Layer;
					oPoly.LinetypeId = id_LinetypeID;
					oPoly.LineWeight = nLineWeight;
					oPoly.ColorIndex = nColorIndexBlock;
					oPoly.Transparency = nTransparency;
					AddToBlock(_tr, oBTR, _db, oPoly, false);
					oHatch = CreateSolid(_tr, oBTR, _db, new ObjectIdCollection() { oPoly.ObjectId });
					oHatch.LayerId = id_Layer;
					oHatch.LinetypeId = id_LinetypeID;
					oHatch.LineWeight = nLineWeight;
					oHatch.ColorIndex = nColorIndexBlock;
					oHatch.Transparency = nTransparency;

					oHatch.Dispose();
					oPoly.Dispose();
					oBTR.Dispose();
				}
				oBlockTable.Dispose();
			});
			return id_nDef;
		}

		/// <summary>
		/// Returns the ScArrowOpen block definition: two lines of length 2 leaving the origin, with
		/// every entity set to layer 0 and ByBlock.
		/// </summary>
		public static ObjectId GetOrCreateArrowOpen(Database _db = null)
		{
			ObjectId id_nArrow = ObjectId.Null;
			if (_db == null)
				_db = Docs.CurrentDb;
			TransactionHelper.RunIn(_db, _tr =>
			{
				BlockTable oBlockTable = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
				if (oBlockTable.Has("ScArrowOpen"))
					id_nArrow = oBlockTable["ScArrowOpen"];
				else
				{
					BlockTableRecord oBTR = new BlockTableRecord();
					oBTR.Name = "ScArrowOpen";
					oBTR.Origin = Point3d.Origin;
					// The directions 165° and 195° lie 15° either side of 180°, so the two lines
					// open toward the negative X side with the tip at the block origin.
					Point3d pt_R = Points.Polar(oBTR.Origin, Angle.Grd2Rad(165), 2);
					Point3d pt_L = Points.Polar(oBTR.Origin, Angle.Grd2Rad(195), 2);
					id_nArrow = oBlockTable.Add(oBTR);
					_tr.AddNewlyCreatedDBObject(oBTR, true);
					Line oLine1 = new Line(oBTR.Origin, pt_R);
					Line oLine2 = new Line(oBTR.Origin, pt_L);
					AddToBlock(_tr, oBTR, _db, new Entity[] { oLine1, oLine2 });
					oLine1.Dispose();
					oLine2.Dispose();
					oBTR.Dispose();
				}
				oBlockTable.Dispose();
			});
			return id_nArrow;
		}

		/// <summary>
		/// Returns the ScCross block definition: two diagonals of a unit square centered on the
		/// origin, with every entity set to ByBlock.
		/// </summary>
		public static ObjectId GetOrCreateCross(Database _db = null)
		{
			ObjectId id_nCross = ObjectId.Null;
			if (_db == null)
				_db = Docs.CurrentDb;
			TransactionHelper.RunIn(_db, _tr =>
			{
				BlockTable oBlockTable = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
				if (oBlockTable.Has("ScCross"))
					id_nCross = oBlockTable["ScCross"];
				else
				{
					BlockTableRecord oBTR = new BlockTableRecord();
					oBTR.Name = "ScCross";
					oBTR.Origin = Point3d.Origin;
					id_nCross = oBlockTable.Add(oBTR);
					_tr.AddNewlyCreatedDBObject(oBTR, true);
					Line oLine1 = new Line(new Point3d(-.5, -.5, 0), new Point3d(.5, .5, 0));
					Line oLine2 = new Line(new Point3d(-.5, .5, 0), new Point3d(.5, -.5, 0));
					AddToBlock(_tr, oBTR, _db, new Entity[] { oLine1, oLine2 });
					oLine1.Dispose();
					oLine2.Dispose();
					oBTR.Dispose();
				}
				oBlockTable.Dispose();
			});
			return id_nCross;
		}

		/// <summary>
		/// Returns the ScFlag block definition, built from five lines and an ellipse at the origin,
		/// all set to layer 0 and ByBlock.
		/// </summary>
		public static ObjectId GetOrCreateFlag(Database _db = null)
		{
			ObjectId id_nFlag = ObjectId.Null;
			if (_db == null)
				_db = Docs.CurrentDb;
			TransactionHelper.RunIn(_db, _tr =>
			{
				BlockTable oBlockTable = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
				if (oBlockTable.Has("ScFlag"))
					id_nFlag = oBlockTable["ScFlag"];
				else
				{
					BlockTableRecord oBTR = new BlockTableRecord();
					oBTR.Name = "ScFlag";
					oBTR.Origin = Point3d.Origin;
					Point3d ptUp = Points.Polar(oBTR.Origin, Math.PI / 2, 1);
					Point3d ptDown = Points.Polar(ptUp, Math.PI * 11 / 6, 0.4);
					id_nFlag = oBlockTable.Add(oBTR);
					_tr.AddNewlyCreatedDBObject(oBTR, true);
					Line oLine1 = new Line(oBTR.Origin, ptUp);
					Line oLine2 = new Line(ptUp, ptDown);
					Line oLine3 = new Line(Points.Polar(ptDown, Math.PI * 7 / 6, 0.4), ptDown);
					// Lines four and five each join two points 0.1 from the origin at opposite
					// angles (7π/6 with π/6, 5π/6 with 11π/6), so both pass through the origin.
					Line oLine4 = new Line(Points.Polar(oBTR.Origin, Math.PI * 7 / 6, 0.1), Points.Polar(oBTR.Origin, Math.PI / 6, 0.1));
					Line oLine5 = new Line(Points.Polar(oBTR.Origin, Math.PI * 5 / 6, 0.1), Points.Polar(oBTR.Origin, Math.PI * 11 / 6, 0.1));
					// The major radius is 0.111 along X, and the ratio 0.7207… gives a minor
					// radius of 0.111 × 0.7207207 = 0.08; the 0 to 2π parameter range makes the
					// ellipse closed.
					Ellipse oEllipse = new Ellipse(oBTR.Origin, Angle.WCS.Normal, new Vector3d(0.111, 0, 0), 0.7207207207207207, 0, Math.PI * 2);
					AddToBlock(_tr, oBTR, _db, new Entity[] { oLine1, oLine2, oLine3, oLine4, oLine5, oEllipse });
					oLine1.Dispose();
					oLine2.Dispose();
					oLine3.Dispose();
					oLine4.Dispose();
					oLine5.Dispose();
					oEllipse.Dispose();
					oBTR.Dispose();
				}
				oBlockTable.Dispose();
			});
			return id_nFlag;
		}

		/// <summary>
		/// Returns the ScFilledSquare block definition: a closed 1×1 polyline centered on the
		/// origin with a solid fill, both set to ByBlock.
		/// </summary>
		public static ObjectId GetOrCreateSquare(Database _db = null)
		{
			ObjectId id_nSquare = ObjectId.Null;
			if (_db == null)
				_db = Docs.CurrentDb;
			TransactionHelper.RunIn(_db, _tr =>
			{
				BlockTable oBlockTable = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
				if (oBlockTable.Has("ScFilledSquare"))
					id_nSquare = oBlockTable["ScFilledSquare"];
				else
				{
					BlockTableRecord oBTR = new BlockTableRecord();
					oBTR.Name = "ScFilledSquare";
					oBTR.Origin = Point3d.Origin;
					id_nSquare = oBlockTable.Add(oBTR);
					_tr.AddNewlyCreatedDBObject(oBTR, true);
					Polyline oPolyline = new Polyline();
					// The polyline is appended before CreateSolid because the hatch loop refers to
					// it by its ObjectId.
					oPolyline.AddVertexAt(0, new Point2d(-.5, -.5), 0, 0, 0);
					oPolyline.AddVertexAt(1, new Point2d(-.5, .5), 0, 0, 0);
					oPolyline.AddVertexAt(2, new Point2d(.5, .5), 0, 0, 0);
					oPolyline.AddVertexAt(3, new Point2d(.5, -.5), 0, 0, 0);
					oPolyline.Closed = true;
					AddToBlock(_tr, oBTR, _db, oPolyline);
					Hatch oHatch = CreateSolid(_tr, oBTR, _db, new ObjectIdCollection() { oPolyline.ObjectId });
					oHatch.Dispose();
					oPolyline.Dispose();
					oBTR.Dispose();
				}
				oBlockTable.Dispose();
			});
			return id_nSquare;
		}

		/// <summary>
		/// Returns the ScFilledTriangle block definition: a closed three-vertex polyline with a
		/// solid fill, all set to ByBlock.
		/// </summary>
		public static ObjectId GetOrCreateTriangle(Database _db = null)
		{
			ObjectId id_nTriangle = ObjectId.Null;
			if (_db == null)
				_db = Docs.CurrentDb;
			TransactionHelper.RunIn(_db, _tr =>
			{
				BlockTable oBlockTable = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
				if (oBlockTable.Has("ScFilledTriangle"))
					id_nTriangle = oBlockTable["ScFilledTriangle"];
				else
				{
					BlockTableRecord oBTR = new BlockTableRecord();
					oBTR.Name = "ScFilledTriangle";
					oBTR.Origin = Point3d.Origin;
					id_nTriangle = oBlockTable.Add(oBTR);
					_tr.AddNewlyCreatedDBObject(oBTR, true);
					Polyline oPolyline = new Polyline();
					// Each vertex is inserted at index 0, so the order is reversed and the point
					// at angle 11π/6 ends up as vertex 0, followed by 7π/6 and then π/2.
					oPolyline.AddVertexAt(0, Points.Polar(Point2d.Origin, Math.PI / 2, 1), 0, 0, 0);
					oPolyline.AddVertexAt(0, Points.Polar(Point2d.Origin, Math.PI * 7 / 6, 1), 0, 0, 0);
					oPolyline.AddVertexAt(0, Points.Polar(Point2d.Origin, Math.PI * 11 / 6, 1), 0, 0, 0);
					oPolyline.Closed = true;
					AddToBlock(_tr, oBTR, _db, oPolyline);
					Hatch oHatch = CreateSolid(_tr, oBTR, _db, new ObjectIdCollection() { oPolyline.ObjectId });
					oHatch.Dispose();
					oPolyline.Dispose();
					oBTR.Dispose();
				}
				oBlockTable.Dispose();
			});
			return id_nTriangle;
		}

		/// <summary>
		/// The values are powers of two, but GetOrCreateSymbol compares them one at a time, so a
		/// combined value builds no symbol.
		/// </summary>
		public enum SymbolType
		{
			None = 0,
			Square = 1,
			Triangle = 2,
			Flag = 4,
			ArrowOpen = 8,
			ArrowFilled = 16,
			ErrorCross = 32,
			ErrorDouble = 64,
			Cross = 128
		}
	}
}
