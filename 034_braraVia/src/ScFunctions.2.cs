/*
 * Exposes AutoCAD operations to AutoLISP as static functions of one partial class. Each entry
 * point logs its call through WriteLog and unpacks the ResultBuffer into a TypedValue array. It
 * then picks a case by argument count and type code, and hands the work to helpers such as Blocks,
 * ExtDic, TransientMarkers, Progress, Scales and VisualStyles. Database changes run inside a
 * transaction, either started directly or through TransactionHelper.Run. Unmatched argument shapes
 * give false or nil back to LISP. The private helpers at the end test type codes, wrap a number in
 * a buffer and remove transient markers.
 */
using System;
using System.Linq;
using System.Media;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Convert = System.Convert;
using braraVia.AutoCAD;
using braraVia.Common;

namespace braraVia
{
	public partial class ScFunctions : IExtensionApplication
	{
		/// <summary>
		/// Writes given symbols to a new DWG file and returns true, if successful.
		/// </summary>
		/// <param name="rb">A list, that contains a string as filename and as second argument:
		/// * a string, that defines a list of symbol names or
		/// * a selectionset of symbols or
		/// * a third argument point as base point or
		/// * a fourth argument boolean to add existing symbols to a new export, if they don't exist (True) or selected only (False).</param>
		/// <returns>True, if successful, otherwise False.</returns>
		[LispFunction("autocad_blocks_wblock")]
		public static bool LispScAutoCADBlocksWblock(ResultBuffer rb)
		{
			// Logging runs before any argument check, so calls with no arguments are recorded as
			// well.
			WriteLog("autocad_blocks_wblock", rb);
			if (!ReferenceEquals(rb, null))
			{
				// The first element must be the target file name as text; any other type ends the
				// call with false.
				TypedValue[] aValues = rb.AsArray();
				string strFileName = String.Empty;
				if (aValues[0].TypeCode == (short)LispDataType.Text)
					strFileName = aValues[0].Value.ToString();
				else
					return false;

				// With exactly two arguments, the second must be either a text of symbol names or
				// a selection set; every other type returns false.
				if (aValues.Length == 2)
				{
					// Name of symbols as list of names or a SelectionSet of symbols
					string strSymbols = String.Empty;
					if (aValues[1].TypeCode == (short)LispDataType.Text)
						strSymbols = aValues[1].Value.ToString();
					else if (aValues[1].TypeCode == (short)LispDataType.SelectionSet)
					{
						// A selection set is exported directly by its object ids, using neither a
						// base point nor the includeExisting flag.
						SelectionSet oSelectionSet = (SelectionSet)aValues[1].Value;
						if (!String.IsNullOrEmpty(strFileName))
							return Blocks.Wblock(strFileName, oSelectionSet.GetObjectIds());
						else
							return false;
					}
					else
						return false;

					// Symbol names given as text go to the string overload of Blocks.Wblock.
					if (!String.IsNullOrEmpty(strFileName) && !String.IsNullOrEmpty(strSymbols))
						return Blocks.Wblock(strFileName, strSymbols);
					else
						return false;
				}
				else if (aValues.Length > 2)
				{
					// Name of symbols as list of names or a SelectionSet of symbols
					// optionally a point as base point or boolean for includeExisting
					Point3d oBasePoint = Point3d.Origin;
					// oObjIds stays null unless a selection set or an id list is found, and a null
					// value makes the call return false.
					IEnumerable<ObjectId> oObjIds = null;
					bool includeExisting = false;
					// collect the arguments
					for (int i = 1; i < aValues.Length; i++)
					{
						// The remaining arguments are read in any order. A later selection set
						// replaces an earlier one, and a later point replaces an earlier point.
						if (aValues[i].TypeCode == (short)LispDataType.SelectionSet)
						{
							SelectionSet oSelectionSet = (SelectionSet)aValues[i].Value;
							oObjIds = oSelectionSet.GetObjectIds();
						}
						else if (aValues[i].TypeCode == (short)LispDataType.Point2d)
						{
							Point2d pnt = (Point2d)aValues[i].Value;
							// A 2D base point is lifted to z = 0.
							oBasePoint = new Point3d(pnt.X, pnt.Y, 0.0);
						}
						else if (aValues[i].TypeCode == (short)LispDataType.Point3d)
						{
							oBasePoint = (Point3d)aValues[i].Value;
						}
						else if (aValues[i].TypeCode == (short)LispDataType.Nil || aValues[i].TypeCode == (short)LispDataType.T_atom)
						{
							// Nil clears the flag and T sets it, so the last boolean argument
							// decides.
							includeExisting = aValues[i].TypeCode == (short)LispDataType.T_atom;
						}
						else if (aValues[i].TypeCode == (short)LispDataType.ListBegin)
						{
							// A list starting at index i is read as object ids. The break ends the
							// scan, so arguments after that list are never read.
							oObjIds = aValues.GetObjectIds(i);
							break;
						}
					}
					// export the given symbols
					if (!ReferenceEquals(null, oObjIds) && !String.IsNullOrEmpty(strFileName))
					{
						// The base point stays at the origin when no point argument was given.
						return Blocks.Wblock(strFileName, oBasePoint, oObjIds, includeExisting);
					}
					else
						return false;
				}
			}
			// A null buffer, a single argument and a first argument that is not text all end here.
			return false;
		}

		/// <summary>
		/// Shows context menu with keywords.
		/// </summary>
		/// <param name="rb">A list of strings.</param>
		/// <returns>True, if successful, otherwise false.</returns>
		[LispFunction("selratix_contextmenu_show")]
		public static bool LispScContextMenuShow(ResultBuffer rb)
		{
			WriteLog("selratix_contextmenu_show", rb);

			string[] aItems = rb.GetStrings(0);
			if (!ReferenceEquals(aItems, null) && aItems.Length > 0)
			{
				// Empty entries are removed only after the length check. A list made only of empty
				// strings still calls ShowCurrent with an empty array and returns true.
				aItems = aItems.Where(sItem => !String.IsNullOrEmpty(sItem)).ToArray();
				KeywordContextMenu.ShowCurrent(aItems);
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Check visibility of context menu.
		/// </summary>
		/// <param name="rb">Unused.</param>
		/// <returns>True, if context menu with keywords was shown, otherwise False.</returns>
		[LispFunction("selratix_contextmenu_isvisible")]
		public static bool LispScContextMenuIsVisible(ResultBuffer rb)
		{
			WriteLog("selratix_contextmenu_isvisible", rb);

			// The argument is ignored, and the visibility state is returned as it stands.
			return KeywordContextMenu.IsCurrentVisible;
		}

		/// <summary>
		/// Closes the context menu, if shown.
		/// </summary>
		/// <param name="rb">Unused.</param>
		/// <returns>True</returns>
		[LispFunction("selratix_contextmenu_close")]
		public static bool LispScContextMenuClose(ResultBuffer rb)
		{
			WriteLog("selratix_contextmenu_close", rb);

			// True is returned whether or not a menu was open.
			KeywordContextMenu.CloseCurrent();
			return true;
		}

		[LispFunction("autocad_dict_getorcreate")]
		public static object LispScDictsGetOrCreate(ResultBuffer rb)
		{
			WriteLog("autocad_dict_getorcreate", rb);
			// oRes stays null for every argument shape that is not handled, so LISP receives nil.
			object oRes = null;
			try
			{
				if (rb != null)
				{
					string strName = "";
					Database db = Docs.CurrentDb;
					TypedValue[] aArgs = rb.AsArray();
					// A single text argument names a dictionary that is fetched or created through
					// ExtDic.GetOrCreateDictionary.
					if (aArgs.Length == 1 && aArgs[0].TypeCode == (short)LispDataType.Text)
					{
						strName = aArgs[0].Value.ToString();
						Transaction oTrans = db.TransactionManager.StartTransaction();
						using (oTrans)
						{
							DBDictionary oExtDic = ExtDic.GetOrCreateDictionary(oTrans, strName);
							if (oExtDic != null)
								oRes = oExtDic.ObjectId;
							// The commit keeps a newly created dictionary; disposing an
							// uncommitted transaction would abort it.
							oTrans.Commit();
						}
					}
					else if (aArgs.Length == 2 && aArgs[1].TypeCode == (short)LispDataType.Text)
					{
						strName = aArgs[1].Value.ToString();
						ObjectId oParentId = ObjectId.Null;
						if (aArgs[0].TypeCode == (short)LispDataType.Text)
						{
							string strTopLevelExtensionDictName = aArgs[0].Value.ToString();
							Transaction oTrans = db.TransactionManager.StartTransaction();
							using (oTrans)
							{
								// The parent is fetched or created first, and the child is then
								// fetched or created inside it.
								DBDictionary oTopLevelExtensionDict = ExtDic.GetOrCreateDictionary(oTrans, strTopLevelExtensionDictName);
								if (oTopLevelExtensionDict != null)
								{
									DBDictionary oExtDic = ExtDic.GetOrCreateDictionary(oTrans, oTopLevelExtensionDict, strName);
									if (oExtDic != null)
										oRes = oExtDic.ObjectId;
								}
								oTrans.Commit();
							}
						}
						else if (aArgs[0].TypeCode == (short)LispDataType.ObjectId)
						{
							ObjectId oId = (ObjectId)aArgs[0].Value;
							// Only ids whose class is AcDbDictionary are used; any other id
							// returns nil without starting a transaction.
							if (oId.ObjectClass.Name == "AcDbDictionary")
							{
								Transaction oTrans = db.TransactionManager.StartTransaction();
								using (oTrans)
								{
									// The parent is opened for write so that a child entry can be
									// added to it.
									DBDictionary oParentExtDic = oTrans.GetObject(oId, OpenMode.ForWrite) as DBDictionary;
									if (oParentExtDic != null)
									{
										DBDictionary oExtDic = ExtDic.GetOrCreateDictionary(oTrans, oParentExtDic, strName);
										if (oExtDic != null)
											oRes = oExtDic.ObjectId;
									}
									oTrans.Commit();
								}
							}
						}
					}
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception acEx)
			{
				// Only AutoCAD runtime exceptions are caught and logged here; other exceptions
				// pass up to the caller.
				WriteLog("Fehler beim Erzeugen eines Dictionaries: " + acEx.Message, null);
			}
			return oRes;
		}

		[LispFunction("autocad_layer_createfilters")]
		public static object LispScAutoCADLayerCreateFilters(ResultBuffer rb)
		{
			WriteLog("autocad_layer_createfilters", rb);
			// Any arguments are ignored, and the result of CreateFilters goes straight back to
			// LISP.
			return LayerFilterDefinitons.CreateFilters();
		}

		/// <summary>
		/// Arguments: layer name or id, a percentage in 0..100, and an optional flag. Without the
		/// flag, or with T, the value is also stored in the layer's extension data.
		/// </summary>
		[LispFunction("autocad_layer_transparency")]
		public static bool LispScAutoCADLayerTransparency(ResultBuffer rb)
		{
			WriteLog("autocad_layer_transparency", rb);

			if (rb != null)
			{
				bool isSave;
				TransactionHandler oHandler = null;
				TypedValue[] arrArgs = rb.AsArray();
				if (arrArgs.Length == 2 || arrArgs.Length == 3)
				{
					// Only Int16 is accepted, and only values from 0 to 100 pass this range check.
					if (arrArgs[1].TypeCode == (int)LispDataType.Int16 && (short)arrArgs[1].Value <= 100 && (short)arrArgs[1].Value >= 0)
					{
						// Percent is mapped to an alpha byte, inverted: 0 gives 255 (opaque), 100
						// gives 0, 50 gives floor(127.5) = 127.
						byte nTrans = Convert.ToByte(Math.Floor(255.0 * ((100 - (short)arrArgs[1].Value) / 100.0)));
						bool isSuc = false;
						// Saving is on when there are only two arguments or the third is T; nil or
						// any other third value turns it off.
						isSave = arrArgs.Length == 2 || arrArgs[2].TypeCode == (int)LispDataType.T_atom;
						ObjectId nLayer = ObjectId.Null;
						// The layer must be given as a name or an ObjectId; any other type ends
						// with false.
						if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId || arrArgs[0].TypeCode == (int)LispDataType.Text)
						{
							Database oDb = Docs.CurrentDb;
							// The delegate sets the captured locals nLayer and isSuc, and both are
							// read after Run returns.
							TransactionHelper.Run(delegate(Transaction oTrans, Database db)
							{
								LayerTable oLayers = (LayerTable)oTrans.GetObject(oDb.LayerTableId, OpenMode.ForRead);
								if (arrArgs[0].TypeCode == (int)LispDataType.Text)
								{
									string strLayer = arrArgs[0].Value as string;
									// An unknown layer name leaves nLayer null, so nothing is
									// changed and the call returns false.
									if (oLayers.Has(strLayer))
									{
										nLayer = oLayers[strLayer];
									}
								}
								else if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
								{
									ObjectId nId = (ObjectId)arrArgs[0].Value;
									// Has(ObjectId) accepts the id only if it belongs to this
									// layer table.
									if (oLayers.Has(nId))
									{
										nLayer = nId;
									}
								}
								if (nLayer != ObjectId.Null)
								{
									LayerTableRecord oLayer = (LayerTableRecord)oTrans.GetObject(nLayer, OpenMode.ForWrite);
									oLayer.Transparency = new Transparency(nTrans);
									isSuc = true;
								}
							});
							// Saving runs in a second transaction and only after the layer itself
							// was updated.
							if (isSuc && isSave != false && nLayer != ObjectId.Null)
							{
								if (oHandler == null)
									oHandler = delegate(Transaction oTrans, Database db)
									{
										LayerTableRecord oLayer = (LayerTableRecord)oTrans.GetObject(nLayer, OpenMode.ForRead);
										// The same alpha value that was applied to the layer is
										// stored in its extension data under a fixed dictionary
										// and key.
										ExtDicData.SetValue(oLayer, "ColorResolutionManager", "Transparency", new Transparency(nTrans));
									};
								TransactionHelper.Run(oHandler);
							}
							// The result reports only the layer update, not whether saving
							// succeeded.
							return isSuc;
						}
					}
				}
			}
			return false;
		}

		[LispFunction("autocad_scalelist_get")]
		public static object LispScScaleListGet(ResultBuffer rb)
		{
			WriteLog("autocad_scalelist_get", rb);
			// The scale list is built only when no arguments are passed; any argument returns nil.
			if (ReferenceEquals(rb, null))
			{
				Scales oScales = new Scales(Docs.CurrentDb);
				rb = new ResultBuffer();
				// The result is one outer list of (name paperUnits drawingUnits) sublists, one for
				// each annotation scale.
				rb.BeginList();
				foreach (AnnotationScale oScale in oScales)
				{
					rb.BeginList();
					rb.Add(oScale.Name.ToTypedValue());
					rb.Add(oScale.PaperUnits.ToTypedValue());
					rb.Add(oScale.DrawingUnits.ToTypedValue());
					rb.EndList();
				}
				rb.EndList();
				return rb;
			}
			else
				return null;
		}

		[LispFunction("autocad_scalelist_set")]
		public static bool LispScScaleListSet(ResultBuffer rb)
		{
			WriteLog("autocad_scalelist_set", rb);
			if (!ReferenceEquals(rb, null))
			{
				TypedValue[] aValues = rb.AsArray();

				// A name and two numbers are required. For example ("1:50" 1 50) passes the name,
				// 1.0 and 50.0 to Scales.Add.
				if (aValues.Length == 3 && aValues[0].TypeCode == (short)LispDataType.Text &&
					 (aValues[1].TypeCode == (short)LispDataType.Double || aValues[1].TypeCode == (short)LispDataType.Int16 || aValues[1].TypeCode == (short)LispDataType.Int32) &&
					 (aValues[2].TypeCode == (short)LispDataType.Double || aValues[2].TypeCode == (short)LispDataType.Int16 || aValues[2].TypeCode == (short)LispDataType.Int32))
				{
					return Scales.Add(Docs.CurrentDb, aValues[0].Value.ToString(), Convert.ToDouble(aValues[1].Value), Convert.ToDouble(aValues[2].Value));
				}
			}
			return false;
		}

		[LispFunction("autocad_point_fromlist")]
		public static object LispScAutoCADPointFromList(ResultBuffer rb)
		{
			WriteLog("autocad_point_fromlist", rb);
			object oResult = null;
			if (!ReferenceEquals(rb, null))
			{
				int nColor = 1;
				double dSize = 30.0;
				string strPrompt = "\nWählen Sie den gewünschten Punkt: ";

				Point3dCollection lstPoints = new Point3dCollection();

				var aArgs = rb.AsArray();
				// i is declared outside the loop so that, after the scan, it shows how many
				// leading arguments were read.
				int i = 0;
				// The type of each of the first three arguments sets its role: an integer is the
				// color, a double is the marker size, text is the prompt, and points become
				// candidates. Any other type returns nil.
				for (; i < 3; i++)
				{
					if (aArgs.Length > i)
					{
						if (aArgs[i].TypeCode == (short)LispDataType.Int16)
							nColor = (aArgs[i].Value).ToInt();
						else if (aArgs[i].TypeCode == (short)LispDataType.Int32)
							nColor = (aArgs[i].Value).ToInt();
						else if (aArgs[i].TypeCode == (short)LispDataType.Double)
							dSize = (aArgs[i].Value).ToDouble();
						else if (aArgs[i].TypeCode == (short)LispDataType.Text)
							strPrompt = aArgs[i].Value.ToString();
						else if (aArgs[i].TypeCode == (short)LispDataType.Point3d)
							lstPoints.Add((Point3d)aArgs[i].Value);
						else if (aArgs[i].TypeCode == (short)LispDataType.Point2d)
							lstPoints.Add(Points.To3d((Point2d)aArgs[i].Value, 0.0));
						else if (aArgs[i].TypeCode == (short)LispDataType.ListBegin)
						{
							// A point list starting at i adds its points and ends the argument
							// scan.
							foreach (Point3d pnt3 in aArgs.GetPoints(i))
								lstPoints.Add(pnt3);
							break;
						}
						else
							return null;
					}
					else
						break;
				}
				// i exceeds 2 only when the first three slots held no list. A point list may then
				// follow at index 3; for example (1 30.0 "prompt" (p1 p2)) has ListBegin at index
				// 3 and a Point3d at index 4.
				if (i > 2 && aArgs.Length > 4 && aArgs[3].TypeCode == (short)LispDataType.ListBegin && aArgs[4].TypeCode == (short)LispDataType.Point3d)
				{
					foreach (Point3d pnt3 in aArgs.GetPoints(3))
						lstPoints.Add(pnt3);
				}

				// Two or more candidates start an interactive pick, a single candidate is returned
				// directly, and none gives nil.
				if (lstPoints.Count > 1)
				{
					Document oDoc = Docs.CurrentDoc;

					Point3d pnt = Point3d.Origin;
					bool isOk = false;
					ObjectId nMarker;
					Autodesk.AutoCAD.ApplicationServices.DocumentLock oL = oDoc.LockDocument();
					using (oL)
					{
						Transaction oTrans = oDoc.Database.TransactionManager.StartTransaction();
						using (oTrans)
						{
							Editor oEd = oDoc.Editor;
							// A cross symbol from the drawing is used as the marker block for
							// every candidate.
							nMarker = Symbols.GetOrCreateCross(oDoc.Database);
							TransientManager tm = TransientManager.CurrentTransientManager;

							List<long> lstMarkers = new List<long>();
							foreach (Point3d p in lstPoints)
								lstMarkers.Add(TransientMarkers.Add(p, nMarker, dSize, 0.0, nColor, true, "PointFromList"));

							PromptPointOptions opts = new PromptPointOptions(strPrompt);
							opts.AllowNone = true;
							opts.UseBasePoint = false;
							opts.UseDashedLine = false;
							// The zero-length line is used as a rubber band from the cursor to the
							// nearest candidate and is moved by the point monitor.
							var oLine = new Line(Point3d.Origin, Point3d.Origin);
							oLine.ColorIndex = nColor;
							var aViewports = braraVia.AutoCAD.View.GetViewportNumbers();
							// The line is drawn topmost in every viewport number returned by
							// View.GetViewportNumbers.
							tm.AddTransient(oLine, TransientDrawingMode.DirectTopmost, 128, aViewports);
							PointMonitorEventHandler oEvt = delegate(object oSender, PointMonitorEventArgs oArgs)
							{
								Point3d oRawPoint = oArgs.Context.RawPoint;
								// Each cursor move snaps the band's end to the candidate closest
								// to the raw cursor point.
								Point3d oPoint = Points.Nearest(lstPoints, oRawPoint);
								oLine.StartPoint = oRawPoint;
								oLine.EndPoint = oPoint;
								tm.UpdateTransient(oLine, aViewports);
							};
							oEd.PointMonitor += oEvt;
							SystemSounds.Asterisk.Play();
							// AllowNone lets the user press Enter. Any status other than OK leaves
							// isOk false, so the call returns nil.
							PromptPointResult oRes = oEd.GetPoint(opts);
							if (oRes.Status == PromptStatus.OK)
							{
								// The result is the candidate nearest to the picked point, not the
								// picked point itself.
								pnt = Points.Nearest(lstPoints, oRes.Value);
								isOk = true;
							}

							// Cleanup runs for every prompt result. The handler is detached so
							// that later prompts no longer update the disposed line.
							TransientMarkers.Remove(oDoc, lstMarkers, true);
							tm.EraseTransient(oLine, aViewports);
							oLine.Dispose();

							oEd.PointMonitor -= oEvt;
						}
					}
					if (isOk)
						return (object)pnt;
					else
						return null;
				}
				else if (lstPoints.Count == 1)
					return (object)lstPoints[0];
				else
					return null;
			}
			// This is reached only for a null buffer and returns null.
			return oResult;
		}

		[LispFunction("autocad_progress_active")]
		public static bool LispScAutoCADProgressActive(ResultBuffer rb)
		{
			WriteLog("autocad_progress_active", rb);
			// Any argument makes the call return false instead of the progress state.
			if (ReferenceEquals(rb, null))
				return Progress.Active;
			else
				return false;
		}

		[LispFunction("autocad_progress_start")]
		public static bool LispScAutoCADProgressStart(ResultBuffer rb)
		{
			WriteLog("autocad_progress_start", rb);
			if (ReferenceEquals(rb, null))
				return false;
			var aArgs = rb.AsArray();
			// The message text comes first, then an Int16 that is passed to Progress.Start; an
			// Int32 value or reversed arguments are rejected.
			if (aArgs.Length == 2 && aArgs[0].TypeCode == (int)LispDataType.Text && aArgs[1].TypeCode == (int)LispDataType.Int16)
			{
				int nMin = Convert.ToInt32(aArgs[1].Value);
				string strMessage = aArgs[0].Value.ToString();
				Progress.Start(strMessage, nMin);
				return true;
			}
			else
				return false;
		}

		[LispFunction("autocad_progress_continue")]
		public static bool LispScAutoCADProgressContinue(ResultBuffer rb)
		{
			WriteLog("autocad_progress_continue", rb);
			if (ReferenceEquals(rb, null))
				return Progress.Continue();
			else
				return false;
		}

		[LispFunction("autocad_progress_stop")]
		public static bool LispScAutoCADProgressStop(ResultBuffer rb)
		{
			WriteLog("autocad_progress_stop", rb);
			if (ReferenceEquals(rb, null))
			{
				Progress.Stop();
				return true;
			}
			else
				return false;
		}

		private static bool IsBoolean(TypedValue oVal)
		{
			// Only the T and nil type codes count as boolean.
			return oVal.TypeCode == (short)LispDataType.T_atom || oVal.TypeCode == (short)LispDataType.Nil;
		}

		private static bool IsTrue(TypedValue oVal)
		{
			// Every value other than the T atom, including numbers and text, counts as false.
			return oVal.TypeCode == (short)LispDataType.T_atom;
		}

		[LispFunction("visualstyles_listnames")]
		public static ResultBuffer LispScVisualStylesListNames(ResultBuffer rb)
		{
			WriteLog("visualstyles_listnames", rb);
			TypedValue[] aArgs;
			var nVisualStyles = VisualStyles.ListNames(null);
			// aArgs is read only when the buffer is non-null and not empty. A first argument of T
			// also lists styles that are for internal use only.
			bool isAll = rb != null && (aArgs = rb.AsArray()).Length > 0 && IsTrue(aArgs[0]);
			if (nVisualStyles != null)
			{
				if (!isAll)
					nVisualStyles = nVisualStyles.Where(oStyle => !oStyle.InternalUseOnly).ToList();
				rb = new ResultBuffer();
				foreach (braraVia.AutoCAD.VisualStyle oStyle in nVisualStyles)
					rb.AddDottedPair(oStyle.Name, oStyle.LocalName);
				return rb;
			}
			else
				return null;
		}

		[LispFunction("visualstyle_set")]
		public static bool LispScVisualStyleSet(ResultBuffer rb)
		{
			WriteLog("visualstyle_set", rb);
			bool isSuc = false;
			if (rb != null)
			{
				TypedValue[] aArgs = rb.AsArray();
				if (aArgs.Length == 1 && aArgs[0].TypeCode == (int)LispDataType.Text)
				{
					TransactionHandler oHandler = null;
					string strName = aArgs[0].Value.ToString();
					Document oDoc = Docs.CurrentDoc;
					Database oDb = oDoc.Database;
					Autodesk.AutoCAD.ApplicationServices.DocumentLock oL = oDoc.LockDocument();
					using (oL)
					{
						// The current view is written to the database before the viewport record
						// is edited, and it is read back afterwards so that the new style shows on
						// screen.
						oDoc.Editor.UpdateTiledViewportsInDatabase();
						if (oHandler == null)
							oHandler = delegate(Transaction oTrans, Database db)
							{
								DBDictionary oVisualStylesDict = (DBDictionary)oTrans.GetObject(oDb.VisualStyleDictionaryId, OpenMode.ForRead);
								// An unknown name or a style that is already current leaves isSuc
								// false, so setting the current style again returns false.
								if (oVisualStylesDict.Contains(strName) && !VisualStyles.IsCurrent(strName, oDb))
								{
									ViewportTableRecord oViewport = (ViewportTableRecord)oTrans.GetObject(oDoc.Editor.ActiveViewportId, OpenMode.ForWrite);
									oViewport.VisualStyleId = oVisualStylesDict.GetAt(strName);
									isSuc = true;
								}
							};
						TransactionHelper.Run(oHandler);
						oDoc.Editor.UpdateTiledViewportsFromDatabase();
					}
				}
			}
			return isSuc;
		}

		private static ResultBuffer LongToResultbuffer(long nRet)
		{
			// Only positive values produce a buffer, holding the number under the Double type
			// code; for example 42 gives one Double 42.0. Zero or a negative value gives null.
			if (nRet > 0)
			{
				ResultBuffer rb = new ResultBuffer();
				rb.Add(new TypedValue((int)LispDataType.Double, nRet));
				return rb;
			}
			return null;
		}

		private static bool IsLong(short nType)
		{
			// Double is accepted as well; Convert.ToInt64 later rounds it to the nearest whole
			// number, so 3.7 becomes 4.
			return nType == (int)LispDataType.Int32 || nType == (int)LispDataType.Int16 || nType == (int)LispDataType.Double;
		}

		/// <summary>
		/// Removes markers of one symbol type: with no arguments it removes all of them, otherwise
		/// it removes those selected by a point, a name, an id or a list of ids.
		/// </summary>
		private static bool RemoveMarker(ResultBuffer rb, Symbols.SymbolType nType)
		{
			var doc = Docs.CurrentDoc;
			bool bRes = false;
			// Nothing is removed, and the result is false, when the document or the symbol has no
			// markers.
			if (TransientMarkers.HasMarkers(doc))
			{
				var nSymbol = Symbols.GetOrCreateSymbol(nType);
				if (nSymbol != ObjectId.Null && TransientMarkers.HasMarkers(nSymbol))
				{
					if (rb == null)
					{
						TransientMarkers.Remove(nSymbol);
						bRes = true;
					}
					else
					{
						TypedValue[] aArgs = rb.AsArray();
						if (aArgs.Length == 1)
						{
							// A single argument decides the case: a point removes this symbol's
							// marker at that point, text removes by name and a number removes by
							// id.
							short nTyp = aArgs[0].TypeCode;
							object oVal = aArgs[0].Value;
							if (nTyp == (short)LispDataType.Point3d)
							{
								TransientMarkers.Remove(nSymbol, (Point3d)oVal);
								bRes = true;
							}
							else if (nTyp == (short)LispDataType.Text)
							{
								// Removal by name or id works on the whole document and is not
								// limited to markers of this symbol.
								TransientMarkers.Remove(doc, oVal.ToString());
								bRes = true;
							}
							else if (IsLong(nTyp))
							{
								TransientMarkers.Remove(doc, Convert.ToInt64(oVal));
								bRes = true;
							}
						}
						else if (aArgs[0].TypeCode == (short)LispDataType.ListBegin && aArgs[aArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd)
						{
							var alstMarkers = new List<long>();
							for (int i = 1; i < aArgs.Length - 1; i++)
							{
								if (IsLong(aArgs[i].TypeCode))
									alstMarkers.Add(Convert.ToInt64(aArgs[i].Value));
								else
								{
									alstMarkers.Clear();
									break;
								}
							}
							if (alstMarkers.Count > 0)
							{
								TransientMarkers.Remove(doc, alstMarkers, true);
								return true;
							}
							else
								return false;
						}
					}
				}
			}
			return bRes;
		}

		private static bool RemoveMarker(List<long> lstMarkers)
		{
			bool bRet = false;
			// An empty list returns false without calling TransientMarkers.Remove.
			if (lstMarkers.Count > 0)
			{
				TransientMarkers.Remove(Docs.CurrentDoc, lstMarkers, true);
				bRet = true;
			}
			return bRet;
		}
	}
}
