/*
 * Exposes AutoLISP functions that check a ResultBuffer's arguments by position and type code and
 * then hand the work to helpers. These cover transient markers (arrow, cross, flag and triangle)
 * through Symbols and TransientMarkers, a transparency input dialog, plot parameter compression
 * through Plot, and polyline queries. Every entry point first passes its LISP name and raw buffer
 * to WriteLog. The polyline functions do their reads inside delegates given to
 * TransactionHelper.Run. Those delegates return true and write their real result into captured
 * locals, which the outer method returns after Run. Most argument lists that match no accepted
 * shape return nil or false.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using braraVia.AutoCAD;
using braraVia.Forms;

namespace braraVia
{
	// Common functions and constants
	public partial class ScFunctions : IExtensionApplication
	{
	#region ScHelper/VLR Functions

		/// <summary>
		/// Accepts (start end index size [flag]) and checks every position before casting anything,
		/// so any mismatch returns nil. The size may be an Int16 or a Double and is converted to
		/// double. The long returned by TransientMarkers.Add is wrapped by LongToResultbuffer.
		/// </summary>
		[LispFunction("marker_arrow_add")]
		public static ResultBuffer LispScMarkerArrowAdd(ResultBuffer rb)
		{
			WriteLog("marker_arrow_add", rb);

			if (rb != null)
			{
				TypedValue[] arrVals = rb.AsArray();

				int nLen = arrVals.Length;
				if ((nLen == 4 || nLen == 5) && arrVals[0].TypeCode == (int)LispDataType.Point3d &&
					arrVals[1].TypeCode == (int)LispDataType.Point3d && arrVals[2].TypeCode == (int)LispDataType.Int16 &&
					(arrVals[3].TypeCode == (int)LispDataType.Int16 || arrVals[3].TypeCode == (int)LispDataType.Double) &&
					(nLen == 4 || arrVals[4].TypeCode == (int)LispDataType.T_atom || arrVals[4].TypeCode == (int)LispDataType.Nil))
				{
					Point3d pStart = (Point3d)arrVals[0].Value;
					Point3d pEnd = (Point3d)arrVals[1].Value;
					int idx = Convert.ToInt32(arrVals[2].Value);
					double size = Convert.ToDouble(arrVals[3].Value);
					// A 2D marker is made only when a fifth value exists and is T; for example (p1
					// p2 1 2.5 nil) and the four-value form both give is2D false.
					bool is2D = (nLen == 5 && arrVals[4].TypeCode == (int)LispDataType.T_atom);
					// The arrow symbol is fetched without a database argument, while the cross and
					// triangle versions pass Docs.CurrentDb.
					ObjectId objSym = Symbols.GetOrCreateArrowOpen();
					return LongToResultbuffer(TransientMarkers.Add(pStart, pEnd, objSym, size, idx, is2D));
				}
			}
			return null;
		}

		/// <summary>
		/// The removal arguments are parsed by RemoveMarker; this method only adds the arrow symbol
		/// type.
		/// </summary>
		[LispFunction("marker_arrow_remove")]
		public static bool LispScMarkerArrowRemove(ResultBuffer rb)
		{
			WriteLog("marker_arrow_remove", rb);
			return (RemoveMarker(rb, Symbols.SymbolType.ARROW));
		}

		/// <summary>
		/// Only the insertion point is required and must come first. The other values are optional,
		/// can come in any order and are matched by type code. Without them the defaults are color
		/// 7, size 100, 3D and no name.
		/// </summary>
		[LispFunction("marker_cross_add")]
		public static ResultBuffer LispScMarkerCrossAdd(ResultBuffer rb)
		{
			WriteLog("marker_cross_add", rb);

			if (rb != null)
			{
				TypedValue[] arrVals = rb.AsArray();

				Point3d pIns = Point3d.Origin;
				string name = null;
				int tc = 7;
				double size = 100;
				bool is2D = false;

				int nLen = arrVals.Length;
				// A first value that is not a 3D point returns nil before any default is used.
				if (arrVals[0].TypeCode == (int)LispDataType.Point3d) pIns = (Point3d)arrVals[0].Value;
				else return null;

				// A later value of the same type overwrites an earlier one; for example (p 3 5)
				// leaves tc at 5. Point2d and Angle values are accepted and ignored. Other type
				// codes match no case and change nothing.
				for (int i = 1; i < nLen; i++)
				{
					TypedValue iVal = arrVals[i];
					Object obj = iVal.Value;
					switch (iVal.TypeCode)
					{
						case (int)LispDataType.Text:
							name = obj.ToString();
							break;
						case (int)LispDataType.Int16:
						case (int)LispDataType.Int32:
							tc = Convert.ToInt32(obj);
							break;
						case (int)LispDataType.Double:
							size = Convert.ToDouble(obj);
							break;
						case (int)LispDataType.T_atom:
							// Only T switches to 2D; nil has no case, so it neither sets nor
							// clears is2D.
							is2D = true;
							break;
						case (int)LispDataType.Point2d:
							break;
						case (int)LispDataType.Angle:
							break;
					}
				}

				Database db = Docs.CurrentDb;
				ObjectId objSym = Symbols.GetOrCreateCross(db);
				// With no text argument the overload without a name is used, with 0.0 passed ahead
				// of the color; a text argument selects the name overload instead.
				if (name == null) return LongToResultbuffer(TransientMarkers.Add(pIns, objSym, size, 0.0, tc, is2D));
				return LongToResultbuffer(TransientMarkers.Add(pIns, objSym, name, size, tc, is2D));
			}
			return null;
		}

		[LispFunction("marker_cross_remove")]
		public static bool LispScMarkerCrossRemove(ResultBuffer rb)
		{
			WriteLog("marker_cross_remove", rb);
			return (RemoveMarker(rb, Symbols.SymbolType.MARKER));
		}

		/// <summary>
		/// The flag's size and the other numeric parameters are fixed literals here; only the
		/// position and the 2D flag come from LISP.
		/// </summary>
		[LispFunction("marker_flag_add")]
		public static ResultBuffer LispScMarkerFlagAdd(ResultBuffer rb)
		{
			WriteLog("marker_flag_add", rb);

			if (rb != null)
			{
				// When the first value is not a 3D point idx stays -1, and that -1 is still
				// returned through LongToResultbuffer instead of nil.
				long idx = -1;
				TypedValue[] arrVals = rb.AsArray();

				if ((arrVals[0].TypeCode == (int)LispDataType.Point3d))
				{
					Point3d pStart = (Point3d)arrVals[0].Value;
					// Two values are needed for 2D, the second being T; a third value makes the
					// marker 3D.
					bool is2D = (arrVals.Length == 2) && (arrVals[1].TypeCode == (int)LispDataType.T_atom);
					ObjectId objSym = Symbols.GetOrCreateFlag();
					idx = TransientMarkers.Add(pStart, objSym, 15, 0, 1, is2D);
				}
				return LongToResultbuffer(idx);
			}
			return null;
		}

		[LispFunction("marker_flag_remove")]
		public static bool LispScMarkerFlagRemove(ResultBuffer rb)
		{
			WriteLog("marker_flag_remove", rb);
			return (RemoveMarker(rb, Symbols.SymbolType.FLAG));
		}

		/// <summary>
		/// Same validation pattern as marker_arrow_add but with a single point: (point index size
		/// [flag]), with size as Int16 or Double.
		/// </summary>
		[LispFunction("marker_triangle_add")]
		public static ResultBuffer LispScMarkerTriangleAdd(ResultBuffer rb)
		{
			WriteLog("marker_triangle_add", rb);

			if (rb != null)
			{
				TypedValue[] arrVals = rb.AsArray();

				int nLen = arrVals.Length;
				if ((nLen == 3 || nLen == 4) && arrVals[0].TypeCode == (int)LispDataType.Point3d &&
					arrVals[1].TypeCode == (int)LispDataType.Int16 &&
					(arrVals[2].TypeCode == (int)LispDataType.Int16 || arrVals[2].TypeCode == (int)LispDataType.Double) &&
					(nLen == 3 || arrVals[3].TypeCode == (int)LispDataType.T_atom || arrVals[3].TypeCode == (int)LispDataType.Nil))
				{
					bool is2D = (nLen == 4 && arrVals[3].TypeCode == (int)LispDataType.T_atom);
					Point3d pStart = (Point3d)arrVals[0].Value;
					int idx = Convert.ToInt32(arrVals[1].Value);
					double size = Convert.ToDouble(arrVals[2].Value);

					Database db = Docs.CurrentDb;
					ObjectId objSym = Symbols.GetOrCreateTriangle(db);
					return LongToResultbuffer(TransientMarkers.Add(pStart, objSym, size, 0, idx, is2D));
				}
			}
			return null;
		}

		[LispFunction("marker_triangle_remove")]
		public static bool LispScMarkerTriangleRemove(ResultBuffer rb)
		{
			WriteLog("marker_triangle_remove", rb);
			return (RemoveMarker(rb, Symbols.SymbolType.TRIANGLE));
		}

		/// <summary>
		/// Handles four shapes: no arguments, one 2D point, one 3D point, or a quoted list of
		/// integers. The coordinates of a point are read as marker indexes, not positions.
		/// </summary>
		[LispFunction("marker_remove")]
		public static bool LispScMarkerRemove(ResultBuffer rb)
		{
			WriteLog("marker_remove", rb);

			TypedValue[] arrVals;
			int nLen;
			List<long> listIdx = new List<long>();

			// With no arguments every marker is removed through CmdScRemoveMarker and T is
			// returned unconditionally.
			if (rb == null)
			{
				CmdScRemoveMarker();
				return (true);
			}
			else
			{
				arrVals = rb.AsArray();
				nLen = arrVals.Length;

				if (nLen == 1 && arrVals[0].TypeCode == (int)LispDataType.Point2d)
				{
					Point2d pPoint = ((Point2d)arrVals[0].Value);
					// Convert.ToInt64 rounds to the nearest integer, with halves going to the even
					// value. So (2.0 5.0) targets markers 2 and 5, and 2.5 becomes 2.
					listIdx.Add(Convert.ToInt64(pPoint.X));
					listIdx.Add(Convert.ToInt64(pPoint.Y));
					return (RemoveMarker(listIdx));
				}
				else if (nLen == 1 && arrVals[0].TypeCode == (int)LispDataType.Point3d)
				{
					Point3d pPoint = ((Point3d)arrVals[0].Value);
					listIdx.Add(Convert.ToInt64(pPoint.X));
					listIdx.Add(Convert.ToInt64(pPoint.Y));
					listIdx.Add(Convert.ToInt64(pPoint.Z));
					return (RemoveMarker(listIdx));
				}
				else if (nLen > 2 && arrVals[0].TypeCode == (int)LispDataType.ListBegin &&
						 arrVals[nLen - 1].TypeCode == (int)LispDataType.ListEnd)
				{
					// The copy drops the ListBegin and ListEnd entries so only the items inside
					// the list are left; nLen > 2 guarantees there is at least one item.
					List<TypedValue> tvList = new List<TypedValue>();
					tvList.AddRange(arrVals);
					tvList.RemoveAt(nLen - 1);
					tvList.RemoveAt(0);

					foreach (TypedValue val in tvList)
					{
						if (IsLong(val.TypeCode)) listIdx.Add(Convert.ToInt64(val.Value));
						else
						{
							// One item that is not a long empties the whole list, so RemoveMarker
							// gets an empty list instead of a partial one.
							listIdx.Clear();
							break;
						}
					}
					return (RemoveMarker(listIdx));
				}
			}
			// Reached for shapes not covered above, such as two loose integers, and returns nil to
			// LISP.
			return (false);
		}

		/// <summary>
		/// Only the first value is read; extra values are ignored. T, nil, 0 and 1 are accepted;
		/// anything else, such as 2, returns nil.
		/// </summary>
		[LispFunction("marker_setautoscale")]
		public static bool LispScMarkerAutoScale(ResultBuffer rb)
		{
			WriteLog("marker_setautoscale", rb);

			if (rb != null)
			{
				bool isScaled = false;
				TypedValue val = rb.AsArray()[0];
				if (val.TypeCode == (int)LispDataType.T_atom || val.TypeCode == (int)LispDataType.Nil ||
					(val.TypeCode == (int)LispDataType.Int16 && (Convert.ToInt16(val.Value) == 0 ||
						Convert.ToInt16(val.Value) == 1))
					)
				{
					bool isOn = (val.TypeCode == (int)LispDataType.T_atom ||
								(val.TypeCode == (int)LispDataType.Int16 && Convert.ToInt16(val.Value) == 1));

					// An accepted value returns T even when the current document has no markers,
					// in which case nothing is changed.
					if (TransientMarkers.HasMarkers(Docs.CurrentDoc))
						TransientMarkers.SetAutoScale(Docs.CurrentDoc, isOn);
					isScaled = true;
				}
				return (isScaled);
			}
			return (false);
		}

		/// <summary>
		/// Accepts (index color), (point color) with the point's coordinates used as indexes, or
		/// (list color) with a list of indexes. The color may be Int16 or Int32.
		/// </summary>
		[LispFunction("marker_setcolor")]
		public static bool LispScMarkerSetColor(ResultBuffer rb)
		{
			WriteLog("marker_setcolor", rb);

			if (rb != null)
			{
				TypedValue[] arrVals = rb.AsArray();
				int nLen = arrVals.Length;

				if (nLen == 2 && IsLong(arrVals[0].TypeCode) && (arrVals[1].TypeCode == (int)LispDataType.Int16 ||
					arrVals[1].TypeCode == (int)LispDataType.Int32))
					return (TransientMarkers.SetColor(Docs.CurrentDoc, Convert.ToInt64(arrVals[0].Value),
						Convert.ToInt32(arrVals[1].Value)));
				else if (nLen == 2 && (arrVals[0].TypeCode == (int)LispDataType.Point2d || arrVals[0].TypeCode == (int)LispDataType.Point3d) &&
						 (arrVals[nLen - 1].TypeCode == (int)LispDataType.Int16 || arrVals[nLen - 1].TypeCode == (int)LispDataType.Int32))
				{
					// A 2D point yields two indexes and a 3D point three, each rounded by
					// Convert.ToInt64.
					List<long> listIdx = new List<long>();
					if (arrVals[0].TypeCode == (int)LispDataType.Point2d)
					{
						Point2d pPoint = ((Point2d)arrVals[0].Value);
						listIdx.Add(Convert.ToInt64(pPoint.X));
						listIdx.Add(Convert.ToInt64(pPoint.Y));
					}
					else
					{
						Point3d pPoint = ((Point3d)arrVals[0].Value);
						listIdx.Add(Convert.ToInt64(pPoint.X));
						listIdx.Add(Convert.ToInt64(pPoint.Y));
						listIdx.Add(Convert.ToInt64(pPoint.Z));
					}
					return (TransientMarkers.SetColor(Docs.CurrentDoc, listIdx, Convert.ToInt32(arrVals[nLen - 1].Value)));
				}
				else if (nLen > 3 && arrVals[0].TypeCode == (int)LispDataType.ListBegin &&
						 arrVals[nLen - 2].TypeCode == (int)LispDataType.ListEnd &&
						 (arrVals[nLen - 1].TypeCode == (int)LispDataType.Int16 || arrVals[nLen - 1].TypeCode == (int)LispDataType.Int32))
				{
					// '(1 2) 3 arrives as ListBegin, 1, 2, ListEnd, 3. nLen is then 5 and the loop
					// reads positions 1 and 2, so at least one index is present whenever nLen > 3.
					List<long> listIdx = new List<long>();
					for (int i = 1; i < nLen - 2; i++)
					{
						if (IsLong(arrVals[i].TypeCode)) listIdx.Add(Convert.ToInt64(arrVals[i].Value));
						else
						{
							listIdx.Clear();
							break;
						}
					}
					// Unlike marker_remove, an index list emptied by a bad item returns false here
					// without calling SetColor.
					return ((listIdx.Count > 0) ? (TransientMarkers.SetColor(Docs.CurrentDoc, listIdx,
						Convert.ToInt32(arrVals[nLen - 1].Value))) : false);
				}
			}
			return (false);
		}

		/// <summary>
		/// Works only when called with no arguments; any argument returns false without updating.
		/// It returns true only when the current document has markers to update.
		/// </summary>
		[LispFunction("marker_update")]
		public static bool LispScMarkerUpdate(ResultBuffer rb)
		{
			WriteLog("marker_update", rb);

			if (rb == null)
			{
				bool isUpdated = false;
				if (TransientMarkers.HasMarkers(Docs.CurrentDoc))
				{
					TransientMarkers.Update(Docs.CurrentDoc);
					isUpdated = true;
				}
				return (isUpdated);
			}
			return (false);
		}

		/// <summary>
		/// Accepts an Int16 start value, a text title, or both in either order. A lone title starts
		/// the dialog at 0, and no arguments start it at 0 with the default title. The dialog opens
		/// only when nTransp ends up above -1.
		/// </summary>
		[LispFunction("autocad_transparency_select")]
		public static object LispScTransparencySelect(ResultBuffer rb)
		{
			WriteLog("autocad_transparency_select", rb);

			int nTransp = -1;
			string strTitle = "Neuer Transparenzwert";

			// Parameter in Abfragedialog uebergeben
			if (rb != null)
			{
				TypedValue[] arrVals = rb.AsArray();
				if (arrVals.Length == 1)
				{
					if (arrVals[0].TypeCode == (int)LispDataType.Int16) nTransp = Convert.ToInt32(arrVals[0].Value);
					else if (arrVals[0].TypeCode == (int)LispDataType.Text) { strTitle = arrVals[0].Value.ToString(); nTransp = 0; }
					else return null;
				}
				else if (arrVals.Length == 2)
				{
					// With two values of the same type the second wins. Two titles leave nTransp
					// at -1, so no dialog is shown and nil is returned.
					if (arrVals[0].TypeCode == (int)LispDataType.Int16) nTransp = Convert.ToInt32(arrVals[0].Value);
					else if (arrVals[0].TypeCode == (int)LispDataType.Text) strTitle = arrVals[0].Value.ToString();
					else return null;

					if (arrVals[1].TypeCode == (int)LispDataType.Int16) nTransp = Convert.ToInt32(arrVals[1].Value);
					else if (arrVals[1].TypeCode == (int)LispDataType.Text) strTitle = arrVals[1].Value.ToString();
					else return null;
				}
			}
			else nTransp = 0;

			// Dialog anzeigen
			if (nTransp > -1)
			{
				TransparencyInput frmInput = new TransparencyInput();
				frmInput.Transparency = nTransp;
				frmInput.Text = strTitle;

				DialogResult frmResult = frmInput.ShowDialog();
				// Cancel or close resets the value to -1, so only an OK result returns the integer
				// to LISP; every other result returns nil.
				if (frmResult == DialogResult.OK) nTransp = frmInput.Transparency;
				else nTransp = -1;

				// The chosen value has already been copied out of Transparency, so disposing the
				// form here does not affect the result.
				frmInput.Dispose();
				if (nTransp > -1) return nTransp;
				return null;
			}
			return null;
		}

	#endregion

	#region Plot Settings

		/// <summary>
		/// AutoLisp Function zur Dekomprimierung von Plotparamtern
		/// </summary>
		[LispFunction("plotparam_decompress")]
		public static string LispScPlotParamDecompress(ResultBuffer rb)
		{
			// One text argument returns the string from Plot.DecompressPlotParam. Two texts are
			// read as a file name and a target folder, and the folder is returned when the call
			// succeeds. Every other shape returns nil.
			WriteLog("plotparam_decompress", rb);

			if (rb != null)
			{
				TypedValue[] args = rb.AsArray();
				if (args.GetLength(0) == 1)
				{
					TypedValue arg = args[0];
					if (arg.TypeCode == (int)LispDataType.Text) return Plot.DecompressPlotParam(arg.Value.ToString());
					return null;
				}
				else if (args.GetLength(0) == 2)
				{
					TypedValue arg = args[0];
					TypedValue arg1 = args[1];

					if (arg.TypeCode == (int)LispDataType.Text && arg1.TypeCode == (int)LispDataType.Text)
					{
						string strFilename = arg.Value.ToString();
						string strTargetFolder = arg1.Value.ToString();
						if (Plot.DecompressPlotParam(strFilename, strTargetFolder)) return strTargetFolder;
						return null;
					}
					return null;
				}
				return null;
			}
			return null;
		}

		/// <summary>
		/// AutoLisp Function zur Komprimierung von Plotparamtern
		/// </summary>
		[LispFunction("plotparam_compress")]
		public static bool LispScPlotParamCompress(ResultBuffer rb)
		{
			// Exactly two text arguments are needed. The first must name a file that File.Exists
			// finds; otherwise false is returned without calling Plot.CompressPlotParam.
			WriteLog("plotparam_compress", rb);
			if (rb != null)
			{
				TypedValue[] args = rb.AsArray();

				if (args.GetLength(0) == 2)
				{
					TypedValue arg = args[0];
					TypedValue arg1 = args[1];

					// Nur Text Argumente
					if (arg.TypeCode == (int)LispDataType.Text && arg1.TypeCode == (int)LispDataType.Text && File.Exists(arg.Value.ToString()))
						return Plot.CompressPlotParam(arg.Value.ToString(), arg1.Value.ToString());
					return false;
				}
				return false;
			}
			return false;
		}

		#endregion // Plot Settings

		#region LISP-Functions

		/// <summary>
		/// Takes one ObjectId that is not erased and returns the ObjectId of a new polyline owned
		/// by the same owner as the source curve. Any failure returns nil.
		/// </summary>
		[LispFunction("polyline_createfromcurve")]
		public static object LispScPolylineCreateFromCurve(ResultBuffer rb)
		{
			WriteLog("polyline_createfromcurve", rb);
			if (rb != null)
			{
				TypedValue[] arrVals = rb.AsArray();
				if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId &&
					!Objects.Erased((ObjectId)arrVals[0].Value))
				{
					ObjectId nNew = ObjectId.Null;
					ObjectId nObj = (ObjectId)arrVals[0].Value;
					TransactionHelper.Run(delegate(Transaction tr)
					{
						Polyline pLine = null;
						Curve crv = DBObjects.Read(nObj) as Curve;
						if (crv != null)
						{
							// A Polyline source is only assigned here. No new object is added, so
							// nNew stays Null and the function returns nil for polyline input.
							if (crv is Polyline) pLine = (Polyline)crv;
							else
							{
								// Ellipses, splines, arcs and circles are exploded first and the
								// polyline is built from the pieces; every other curve is passed
								// to Polylines.Create directly.
								if (crv is Ellipse ||
									crv is Spline ||
									crv is Arc ||
									crv is Circle)
								{
									DBObjectCollection objCollection = new DBObjectCollection();
									crv.Explode(objCollection);
									pLine = Polylines.Create(objCollection);
								}
								else pLine = Polylines.Create(crv);

								if (pLine != null)
								{
									nNew = DBObjects.Add(pLine, crv.OwnerId, true);
									// pLine is disposed when the id returned by DBObjects.Add does
									// not read back to an object.
									if (DBObjects.Read(nNew) == null) pLine.Dispose();
								}
							}
						}
						// The delegate returns true whatever happened; the outcome leaves only
						// through nNew.
						return (true);
					});
					if (nNew != ObjectId.Null) return (nNew);
					return (null);
				}
				return (null);
			}
			return (null);
		}

		/// <summary>
		/// Takes an ObjectId and a 2D or 3D point; a 2D point is lifted to Z 0. The result is false
		/// when the arguments do not match or the object cannot be read.
		/// </summary>
		[LispFunction("polyline_containspoint")]
		public static bool LispScPolylineContainsPoint(ResultBuffer rb)
		{
			WriteLog("polyline_containspoint", rb);

			bool isIncluded = false;
			if (rb != null)
			{
				TypedValue[] arrVals = rb.AsArray();
				if (arrVals.Length == 2 && arrVals[0].TypeCode == (int)LispDataType.ObjectId &&
					(arrVals[1].TypeCode == (int)LispDataType.Point2d || arrVals[1].TypeCode == (int)LispDataType.Point3d))
				{
					ObjectId nObj = (ObjectId)arrVals[0].Value;
					Point3d pCoord;
					if (arrVals[1].TypeCode == (int)LispDataType.Point3d) pCoord = (Point3d)arrVals[1].Value;
					else pCoord = Points.To3d((Point2d)arrVals[1].Value, 0.0);
					TransactionHelper.Run(delegate(Transaction tr)
					{
						DBObject dbObj = DBObjects.Read(nObj);
						if (dbObj != null)
						{
							isIncluded = Polylines.ContainsPoint(dbObj, pCoord);
						}
						return (true);
					});
				}
			}
			return (isIncluded);
		}

		[LispFunction("polyline_getpoints")]
		public static ResultBuffer LispScPolylineGetPoints(ResultBuffer rb)
		{
			WriteLog("polyline_getpoints", rb);

			if (rb == null) return (null);
			TypedValue[] arrVals = rb.AsArray();
			int nLen = arrVals.Length;
			// Takes (id tolerance [flag]). The optional third value must be T or nil but is not
			// used. An Int16 tolerance is accepted and converted to double.
			if ((nLen == 2 || nLen == 3) && arrVals[0].TypeCode == (int)LispDataType.ObjectId &&
				(arrVals[1].TypeCode == (int)LispDataType.Double || arrVals[1].TypeCode == (int)LispDataType.Int16) &&
				(nLen == 2 || arrVals[2].TypeCode == (int)LispDataType.T_atom || arrVals[2].TypeCode == (int)LispDataType.Nil))
			{
				double tolerance = Convert.ToDouble(arrVals[1].Value);

				Point3dCollection lstPoints = null;
				TransactionHelper.Run(delegate(Transaction tr)
				{
					DBObject dbObject = DBObjects.Read((ObjectId)arrVals[0].Value);
					lstPoints = Polylines.GetPoints(dbObject, tolerance);
					return (true);
				});
				if (lstPoints != null && lstPoints.Count > 0)
				{
					// The points are returned as a flat sequence of 3D points with no list
					// markers; nil is returned when no points come back.
					ResultBuffer rbOut = new ResultBuffer();
					foreach (Point3d pPoint in lstPoints) rbOut.Add(new TypedValue((int)LispDataType.Point3d, pPoint));
					return (rbOut);
				}
				return (null);
			}
			return (null);
		}

		/// <summary>
		/// Returns ListBegin, the object id, a run of points and ListEnd, with inner vertices
		/// repeated so that consecutive pairs form segments. The forms are (id), (id start end),
		/// (id start end mid), (id start end dir) and (id T). rbRes is assigned only on success, so
		/// every failed path returns nil.
		/// </summary>
		[LispFunction("polyline_getsegments")]
		public static ResultBuffer LispScPolylineGetSegments(ResultBuffer rb)
		{
			WriteLog("polyline_getsegments", rb);
			if (rb != null)
			{
				ResultBuffer rbRes = null;
				TypedValue[] arrVals = rb.AsArray();
				int nLen = arrVals.Length;
				// With nLen equal to 1, this loop runs exactly once, on the single id.
				if (nLen == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId)
				{
					TransactionHandler cbStart = null;
					foreach (TypedValue arrVal in arrVals)
					{
						ObjectId nObj = (ObjectId)arrVal.Value;
						if (!Objects.Erased(nObj))
						{
							if (cbStart == null) cbStart = new TransactionHandler(delegate(Transaction tr)
							{
								// At least two points are needed at tolerance 0.5; otherwise rbRes
								// stays null.
								Point3dCollection lstPoints = Polylines.GetPoints(DBObjects.Read(nObj) as DBObject, 0.5);
								if (lstPoints != null && lstPoints.Count > 1)
								{
									ResultBuffer rbTmp1 = new ResultBuffer();

									TransactionHandler cbStart1 = null;
									for (int j = 1; j < lstPoints.Count; j++)
									{
										// The first segment is written together with the object
										// id, as id, p0, p1.
										if (j == 1)
										{
											if (cbStart1 == null) cbStart1 = new TransactionHandler(delegate(Transaction tr)
											{
												rbTmp1.Add(new TypedValue((int)LispDataType.ObjectId, nObj));
												rbTmp1.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[0]));
												rbTmp1.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[1]));
												return (true);
											});
											TransactionHelper.Run(cbStart1);
										}

										// Each pass adds the segment that follows vertex j, so
										// every segment of the polyline ends up in rbTmp1.
										if (lstPoints.Count > j)
										{
											int k = j + 1;

											TransactionHandler h1 = delegate(Transaction tr)
											{
												// j runs to Count-1, so k equals Count on the last
												// pass; that pass is only reached when the polyline
												// is closed, because the check below breaks out of
												// the loop first when it is open, and k then wraps
												// to the first vertex.
												if (lstPoints[j - 1] != lstPoints[j]) rbTmp1.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[j]));
												rbTmp1.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[k % lstPoints.Count]));
												return (true);
											};

											// Only a Polyline reports Closed; any other curve type
											// is treated as open. For an open three-point polyline
											// the output is id p0 p1 p1 p2. Closing the same
											// polyline adds p2 p0. When a vertex equals the one
											// before it, the repeated start point of that segment
											// is left out.
											Polyline pLine = DBObjects.Read(nObj) as Polyline;
											bool bClosed = (pLine != null) && pLine.Closed;

											if (k != lstPoints.Count || bClosed) TransactionHelper.Run(h1);
											else break;
										}
									}
									rbRes = new ResultBuffer();
									rbRes.Add(new TypedValue((int)LispDataType.ListBegin, -2));
									rbRes.Add(new TypedValue((int)LispDataType.ObjectId, nObj));
									int m = 0;

									// rbTmp1 holds the object id and the collected points, which
									// never equals nLen - 1 in this branch, so the values of rbTmp1
									// after its object id are appended inside the list markers.
									if (rbTmp1.Cast<TypedValue>().ToList().Count != nLen - 1) { foreach (TypedValue tv in rbTmp1.Cast<TypedValue>().Skip(1)) rbRes.Add(tv); }
									else while (m < nLen - 1)
										{
											rbRes.Add(rbTmp1.Cast<TypedValue>().ToList()[m]);
											rbRes.Add(rbTmp1.Cast<TypedValue>().ToList()[m + 1]);
											m += 2;
										}
									rbRes.Add(new TypedValue((int)LispDataType.ListEnd, -3));
								}
								return (true);
							});
							TransactionHelper.Run(cbStart);
						}
					}
				}
				else if (nLen == 3 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && arrVals[1].TypeCode == (int)LispDataType.Point3d &&
						 arrVals[2].TypeCode == (int)LispDataType.Point3d)
				{
					// GetCourseSegment maps each picked point to an index in lstPoints, or -1 on
					// failure, and replaces the point through its out parameter. Equal indexes, or
					// either index at -1, return nil.
					var nObj = (ObjectId)arrVals[0].Value;
					if (!Objects.Erased(nObj))
					{
						TransactionHandler cbStart2 = null;
						var ptStart = (Point3d)arrVals[1].Value;
						var ptEnd = (Point3d)arrVals[2].Value;
						if (cbStart2 == null) cbStart2 = new TransactionHandler(delegate(Transaction tr)
						{
							List<Point3d> lstPoints;
							int nStartIdx = Polylines.GetCourseSegment(DBObjects.Read(nObj) as DBObject, ptStart, out ptStart, out lstPoints);
							// The second call overwrites lstPoints from the first; both read the
							// same object, so the indexes refer to the latest list.
							int nEndIdx = Polylines.GetCourseSegment(DBObjects.Read(nObj) as DBObject, ptEnd, out ptEnd, out lstPoints);
							if (nStartIdx > -1 && nEndIdx > -1 && nStartIdx != nEndIdx)
							{
								// The indexes are put in ascending order, so the pick order does
								// not change the output direction. For example start 4 and end 1
								// give p1 p2 p2 p3 p3 p4.
								if (nStartIdx > nEndIdx)
								{
									int nIdx = nStartIdx;
									nStartIdx = nEndIdx;
									nEndIdx = nIdx;
								}

								rbRes = new ResultBuffer();
								rbRes.Add(new TypedValue((int)LispDataType.ListBegin, -2));
								rbRes.Add((TypedValue)new TypedValue((int)LispDataType.ObjectId, nObj));
								rbRes.Add((TypedValue)new TypedValue((int)LispDataType.Point3d, lstPoints[nStartIdx]));
								int k = 1;
								for (int i = nStartIdx + 1; i <= nEndIdx; i++)
								{
									rbRes.Add((TypedValue)new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
									if (i != nEndIdx) rbRes.Add((TypedValue)new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
									k++;
								}
								rbRes.Add(new TypedValue((int)LispDataType.ListEnd, -3));
							}
							return (true);
						});
						TransactionHelper.Run(cbStart2);
					}
				}
				else if (nLen == 4 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && arrVals[1].TypeCode == (int)LispDataType.Point3d &&
						 arrVals[2].TypeCode == (int)LispDataType.Point3d && arrVals[3].TypeCode == (int)LispDataType.Point3d)
				{
					// The mid point is inserted only when its index lies from the start index to
					// the end index inclusive; -1 falls outside. Because the loop begins after the
					// start index, a mid index equal to the start inserts nothing.
					var nObj = (ObjectId)arrVals[0].Value;
					if (!Objects.Erased(nObj))
					{
						TransactionHandler cbStart3 = null;
						var ptStart = (Point3d)arrVals[1].Value;
						var ptEnd = (Point3d)arrVals[2].Value;
						var ptMid = (Point3d)arrVals[3].Value;
						if (cbStart3 == null) cbStart3 = new TransactionHandler(delegate(Transaction tr)
						{
							List<Point3d> lstPoints;
							int nStartIdx = Polylines.GetCourseSegment(DBObjects.Read(nObj) as DBObject, ptStart, out ptStart, out lstPoints);
							int nEndIdx = Polylines.GetCourseSegment(DBObjects.Read(nObj) as DBObject, ptEnd, out ptEnd, out lstPoints);
							int nMidIdx = Polylines.GetCourseSegment(DBObjects.Read(nObj) as DBObject, ptMid, out ptMid, out lstPoints);
							if (nStartIdx > -1 && nEndIdx > -1 && nStartIdx != nEndIdx)
							{
								if (nStartIdx > nEndIdx)
								{
									int nIdx = nStartIdx;
									nStartIdx = nEndIdx;
									nEndIdx = nIdx;
								}

								bool isMidRight = !(nMidIdx < nStartIdx || nMidIdx > nEndIdx);

								rbRes = new ResultBuffer();
								rbRes.Add(new TypedValue((int)LispDataType.ListBegin, -2));
								rbRes.Add(new TypedValue((int)LispDataType.ObjectId, nObj));
								rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[nStartIdx]));
								int k = 1;

								if (isMidRight)
								{
									for (int i = nStartIdx + 1; i <= nEndIdx; i++)
									{
										if (i == nMidIdx)
										{
											if (i == nMidIdx)
											{
												// The vertex pair is emitted before the mid point,
												// and ptMid is the value returned by
												// GetCourseSegment. For example indexes 1, 3 and mid
												// 2 give p1 p2 p2 m m p3.
												rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
												rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));

												rbRes.Add(new TypedValue((int)LispDataType.Point3d, ptMid));
												rbRes.Add(new TypedValue((int)LispDataType.Point3d, ptMid));
											}
											else
											{
												rbRes.Add(new TypedValue((int)LispDataType.Point3d, ptMid));
												rbRes.Add(new TypedValue((int)LispDataType.Point3d, ptMid));

												rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
												rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
											}
										}
										else
										{
											rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
											if (i != nEndIdx) rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
										}
										k++;
									}
								}
								else
								{
									for (int i = nStartIdx + 1; i <= nEndIdx; i++)
									{
										rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
										if (i != nEndIdx) rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
										k++;
									}
								}
								rbRes.Add(new TypedValue((int)LispDataType.ListEnd, -3));
							}
							return (true);
						});
						TransactionHelper.Run(cbStart3);
					}
				}
				else if (nLen == 4 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && arrVals[1].TypeCode == (int)LispDataType.Point3d &&
						 arrVals[2].TypeCode == (int)LispDataType.Point3d && arrVals[3].TypeCode == (int)LispDataType.Int16)
				{
					var nObj = (ObjectId)arrVals[0].Value;
					if (!Objects.Erased(nObj))
					{
						TransactionHandler cbStart4 = null;
						var ptStart = (Point3d)arrVals[1].Value;
						var ptEnd = (Point3d)arrVals[2].Value;
						// The direct cast to short holds because the branch condition already
						// required Int16.
						var nDir = (short)arrVals[3].Value;
						if (cbStart4 == null) cbStart4 = new TransactionHandler(delegate(Transaction tr)
						{
							List<Point3d> lstPoints;
							int nStartIdx = Polylines.GetCourseSegment(DBObjects.Read(nObj) as DBObject, ptStart, out ptStart, out lstPoints);
							int nEndIdx = Polylines.GetCourseSegment(DBObjects.Read(nObj) as DBObject, ptEnd, out ptEnd, out lstPoints);
							if (nStartIdx > -1 && nEndIdx > -1 && nStartIdx != nEndIdx)
							{
								if (nStartIdx > nEndIdx)
								{
									int nIdx = nStartIdx;
									nStartIdx = nEndIdx;
									nEndIdx = nIdx;
								}

								rbRes = new ResultBuffer();
								rbRes.Add(new TypedValue((int)LispDataType.ListBegin, -2));
								rbRes.Add(new TypedValue((int)LispDataType.ObjectId, nObj));
								// The first point is lstPoints[nStartIdx] for Position and
								// lstPoints[nEndIdx] otherwise. For example indexes 1 and 3 in
								// reverse give p3 p2 p2 p1.
								rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[nDir == (short)eCurveDir.Position ? nStartIdx : nEndIdx]));
								int k = 1;

								// Only eCurveDir.Position walks forward. Any other value emits the
								// same range in reverse, from lstPoints[nEndIdx] down to lstPoints[nStartIdx].
								if (nDir == (short)eCurveDir.Position)
								{
									for (int i = nStartIdx + 1; i <= nEndIdx; i++)
									{
										rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
										if (i != nEndIdx) rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
										k++;
									}
								}
								else
								{
									for (int i = nEndIdx - 1; i >= nStartIdx; i--)
									{
										rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
										if (i != nStartIdx) rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
										k++;
									}
								}
								rbRes.Add(new TypedValue((int)LispDataType.ListEnd, -3));
							}
							return (true);
						});
						TransactionHelper.Run(cbStart4);
					}
				}
				else if (nLen == 2 && arrVals[0].TypeCode == (int)LispDataType.ObjectId &&
						 arrVals[1].TypeCode == (int)LispDataType.T_atom)
				{
					// Returns the whole polyline as segment pairs at tolerance 0.5. Unlike the
					// (id) form, Closed is not checked, so no closing segment is added; three
					// points give id p0 p1 p1 p2.
					var nObj = (ObjectId)arrVals[0].Value;
					if (!Objects.Erased(nObj))
					{
						TransactionHandler cbStart5 = null;
						if (cbStart5 == null) cbStart5 = new TransactionHandler(delegate(Transaction tr)
						{
							Point3dCollection lstPoints = Polylines.GetPoints(DBObjects.Read(nObj) as DBObject, 0.5);
							if (lstPoints != null && lstPoints.Count > 1)
							{
								rbRes = new ResultBuffer();
								rbRes.Add(new TypedValue((int)LispDataType.ListBegin, -2));
								rbRes.Add(new TypedValue((int)LispDataType.ObjectId, nObj));
								rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[0]));
								for (int i = 1; i < lstPoints.Count; i++)
								{
									rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
									if (i != lstPoints.Count - 1) rbRes.Add(new TypedValue((int)LispDataType.Point3d, lstPoints[i]));
								}
								rbRes.Add(new TypedValue((int)LispDataType.ListEnd, -3));
							}
							return (true);
						});
						TransactionHelper.Run(cbStart5);
					}
				}
				// Still null when no form matched, the object was erased, or a branch's index or
				// point-count check failed.
				return (rbRes);
			}
			return (null);
		}

		/// <summary>
		/// Takes an ObjectId, whose points are read at tolerance 0.5, or a quoted list of 2D or 3D
		/// points. Malformed input also returns false, so false does not by itself mean
		/// counter-clockwise.
		/// </summary>
		[LispFunction("polyline_isclockwise")]
		public static bool LispScPolylineIsClockwise(ResultBuffer rb)
		{
			WriteLog("polyline_isclockwise", rb);

			bool isClockwise = false;
			if (rb != null)
			{
				TransactionHandler cbStart = null;
				TypedValue[] arrVals = rb.AsArray();
				int nLen = arrVals.Length;

				if (nLen == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId)
				{
					if (cbStart == null) cbStart = new TransactionHandler(delegate(Transaction tr)
					{
						ObjectId nObj = (ObjectId)arrVals[0].Value;
						Point3dCollection lstPoints = Polylines.GetPoints(DBObjects.Read(nObj) as DBObject, 0.5);
						isClockwise = Points.IsClockwise(lstPoints);
						return (true);
					});
					TransactionHelper.Run(cbStart);
				}
				else if (nLen > 2 && arrVals[0].TypeCode == (int)LispDataType.ListBegin &&
						 arrVals[nLen - 1].TypeCode == (int)LispDataType.ListEnd)
				{
					bool isValid = true;
					int nPoint2d = (int)LispDataType.Point2d;
					int nPoint3d = (int)LispDataType.Point3d;
					Point3dCollection ptCollection = new Point3dCollection();
					// Only the items between ListBegin and ListEnd are read; one item that is not
					// a point stops the loop and leaves isClockwise false.
					for (int i = 1; i < nLen - 1; i++)
					{
						TypedValue arrVal = arrVals[i];
						// 2D points are lifted to Z 0 so they can join the same Point3dCollection
						// as 3D points.
						if (arrVal.TypeCode == nPoint2d) ptCollection.Add(Points.To3d((Point2d)arrVal.Value, 0.0));
						else if (arrVal.TypeCode == nPoint3d) ptCollection.Add((Point3d)arrVal.Value);
						else
						{
							isValid = false;
							break;
						}
					}
					if (isValid) isClockwise = Points.IsClockwise(ptCollection);
				}
			}
			return (isClockwise);
		}
		#endregion
	}
}
