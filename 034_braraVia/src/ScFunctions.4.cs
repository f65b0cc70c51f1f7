// Module: 	ScFunctions
// Type: 		Class
// Purpose: Definition of additional lisp and .NET functions

using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

using braraVia.Analyse;
using braraVia.Common;
using braraVia.AutoCAD;

namespace braraVia
{
	/// <summary>
	/// Class ScFunctions
	/// </summary>
	public partial class ScFunctions : IExtensionApplication
	{
		/// <summary>
		/// Lisp function polyline_select
		/// </summary>
		[LispFunction("polyline_select")]
		public static object LispScPolylineSelect(ResultBuffer rb)
		{
			// Passes the function name and the raw arguments to WriteLog before any argument
			// check, so rejected calls reach it too.
			WriteLog("polyline_select", rb);

			// Stays null unless the local Action runs. Action captures this variable, so the
			// export result it assigns is the value returned below.
			object oRet = null;

			// Argument ?

			if (rb != null)
			{
				// Type code 5007 is the Lisp selection-set code and 5005 the Lisp text code, the
				// same values as LispDataType.SelectionSet and LispDataType.Text used elsewhere in
				// this class.
				TypedValue[] tvs = rb.AsArray();
				
				// Transaction

				TransactionHandler th = null;

				// Arguments

				ObjectId[] lstObj = new ObjectId[] {};

				// Passed on empty to the export when no text argument is recognised.
				string sCode = "";

				// Four argument shapes are accepted: a lone selection set; a selection set and a
				// text in either order; a leading text followed by object ids; or object ids,
				// optionally with a text as the last element.
				if (tvs.Length == 1 && tvs[0].TypeCode == 5007)
				{
					// List of Entities

					lstObj = ((Autodesk.AutoCAD.EditorInput.SelectionSet)tvs[0].Value).GetObjectIds();
				}
				else if (tvs.Length == 2 && ((tvs[0].TypeCode == 5007 && tvs[1].TypeCode == 5005) ||
										    (tvs[1].TypeCode == 5007 && tvs[0].TypeCode == 5005)))
				{
					// List of Entities + Code

					int iSelectionSetIndex = (tvs[0].TypeCode == 5007) ? 0 : 1;

					// The text is taken from the other of the two slots. For example, with ("ABC"
					// ss) the set index is 1, so the code comes from tvs[0].
					lstObj = ((Autodesk.AutoCAD.EditorInput.SelectionSet)tvs[iSelectionSetIndex].Value).GetObjectIds();
					sCode = tvs[(iSelectionSetIndex == 1) ? 0 : 1].Value.ToString();
				}
				else if (tvs[0].TypeCode == 5005)
				{
					// Code + maybe many ObjectIds of Entities

					sCode = tvs[0].Value.ToString();
					// Reading starts at index 1, so the leading code text is not read as an id.
					lstObj = tvs.GetObjectIds(1);
				}
				else 
				{
					// maybe many ObjectIds of Entities + maybe Code

					lstObj = tvs.GetObjectIds(0);
					// A text is taken as the code only when it is the final element. A text
					// anywhere else is not used as the code.
					if (tvs[tvs.Length - 1].TypeCode == 5005) sCode = tvs[tvs.Length - 1].Value.ToString();
				}

				// Execute

				if (lstObj.Length > 0)
				{
					// The lock is held across both the filtering and the transaction, so the
					// entities are checked and exported under one document lock.
					using (DocumentLock dl = Docs.CurrentDoc.LockDocument())
					{
						// Keeps only the ids that PlineSegmentCollection.Applicable accepts. If
						// none remain, no transaction runs and null is returned.
						lstObj = lstObj.ToList().FindAll(nObj => braraVia.AutoCAD.PlineSegmentCollection.Applicable(nObj)).ToArray();
						if (lstObj != null && lstObj.Length > 0)
						{
							if (th == null) th = new TransactionHandler(Action);

							// Run receives the handler that wraps the local Action. The export
							// result reaches oRet only through that Action.
							TransactionHelper.Run(th);
						}
					}
				}
				
				// Null means one of three things: no usable ids, no id passed the Applicable
				// filter, or the export itself returned null.
				return oRet;

				// Local

				void Action(TransactionHandle transactionHandle)
				{
					// The export parameter is built on the transaction that the running handle
					// supplies.
					ExportParameter oExportParameter = new ExportParameter(transactionHandle.Tr);
				
					// Assigning the captured oRet is the only way the export result leaves this
					// local function.
					oRet = braraVia.AutoCAD.PlineSegmentCollection.ExportPlineSegments(lstObj, 
																					  sCode, 
																					  oExportParameter);
				}
			}
			else
			{
				// No arguments gives nil in Lisp.
				return null;
			}
		}

		/// <summary>
		/// Lisp function polyline_showerrors
		/// </summary>
		[LispFunction("polyline_showerrors")]
		public static object LispScPolylineShowErrors(ResultBuffer rb)
		{
			WriteLog("polyline_showerrors", rb);
			
			// Never filled. It is returned only by the single-id form, as a non-null result after
			// that form's transaction has run.
			ResultBuffer rbRes = new ResultBuffer();

			ObjectIdCollection lstObj = new ObjectIdCollection();

			// Two shapes are accepted. One is exactly one item, read as an object id. The other is
			// more than two items forming a list; a one-id list counts three items: ListBegin, the
			// id, ListEnd. Exactly two items gives null.
			if (rb != null && rb.Count() == 1)
			{
				// A null value ends the call with nil. Unlike the list form, this single id is not
				// checked for entity class or erasure.
				object oVal = rb.GetItemValue(0, LispDataType.ObjectId);
				if (oVal != null)
				{
					lstObj.Add((ObjectId)oVal);

					// Action reads lstObj from the enclosing method, so the id must be added
					// before Run is called.
					TransactionHandler th = new TransactionHandler(Action);
					TransactionHelper.Run(th);

					return rbRes;	// Return valid ResultBuffer
				}

				return null;
			}
			else if (rb != null && rb.Count() > 2)
			{
				// show errors for one or many polylines/errorcodes or remove all

				TypedValue[] atv = rb.AsArray();
				// Only the items between the outer ListBegin and ListEnd codes are inspected.
				if (atv[0].TypeCode == (int)LispDataType.ListBegin &&
					atv[atv.Length - 1].TypeCode == (int)LispDataType.ListEnd)
				{
					// Transaction

					TransactionHandler th = null;

					// Get Entities

					for (int i = 1; i < atv.Length - 1; i++)
					{
						TypedValue tv = atv[i];
						if (tv.TypeCode == (int)LispDataType.ObjectId)
						{
							ObjectId nObj = (ObjectId)tv.Value;
							// Each id must be a lightweight polyline (AcDbPolyline) or a 2D
							// polyline (AcDb2dPolyline) and must not be erased. One non-matching
							// entity or non-id item rejects the whole call with null, and nothing
							// is exported.
							if ((nObj.ObjectClass.Name == "AcDbPolyline" || nObj.ObjectClass.Name == "AcDb2dPolyline") && !nObj.Erased())
							{
								lstObj.Add(nObj);
							}
							else
							{
								return null;
							}
						}
						else
						{
							return null;
						}
					}

					// Execute

					if (lstObj.Count > 0)
					{
						// Returns true (T in Lisp) rather than a buffer. This differs from the
						// single-id form, which returns the empty result buffer.
						if (th == null) th = new TransactionHandler(Action);
						TransactionHelper.Run(th);
						return true;
					}
				}

				// Return error
				
				return null;
			}
			else
			{
				// One item that is not an id is handled above. Zero or two items, or a null rb,
				// end here.
				return null;	// Return error
			}
			
			// Local

			void Action(TransactionHandle transactionHandle)
			{
				// Shared by both accepted forms. It works on whatever lstObj holds when Run
				// invokes it.
				ExportParameter oExportParameter = new ExportParameter(transactionHandle.Tr);
			
				// The error export gets the same transaction-bound parameter object that the
				// segment export uses.
				Pline.ExportPolylineErrors(lstObj, oExportParameter);
			}
		}

		/// <summary>
		/// Lisp function polygon_showerrors
		/// </summary>
		[LispFunction("polygon_showerrors")]
		public static object LispScPolygonShowErrors(ResultBuffer rb)
		{
			WriteLog("polygon_showerrors", rb);

			ResultBuffer rbLine = new ResultBuffer();

			// The list is validated the same way as in polyline_showerrors, but there is no
			// single-id form and no transaction is started here.
			if (rb != null && rb.Count() > 2)
			{
				// Show errors for one or many polylines/errorcodes or remove all

				TypedValue[] atv = rb.AsArray();
				if (atv[0].TypeCode == (int)LispDataType.ListBegin &&
					atv[atv.Length - 1].TypeCode == (int)LispDataType.ListEnd)
				{
					// Get Entities

					ObjectIdCollection lstObj = new ObjectIdCollection();

					for (int i = 1; i < atv.Length - 1; i++)
					{
						TypedValue tv = atv[i];
						if (tv.TypeCode == (int)LispDataType.ObjectId)
						{
							ObjectId nObj = (ObjectId)tv.Value;
							// Any entity that is not an unerased AcDbPolyline or AcDb2dPolyline
							// aborts the whole call with null.
							if ((nObj.ObjectClass.Name == "AcDbPolyline" || nObj.ObjectClass.Name == "AcDb2dPolyline") && !nObj.Erased())
							{
								lstObj.Add(nObj);
							}
							else
							{
								return null;
							}
						}
						else
						{
							return null;
						}
					}

					// Execute

					if (lstObj.Count > 0)
					{
						// Whatever ExportPolygonErrors returns is handed straight back to Lisp.
						return Pline.ExportPolygonErrors(lstObj);
					}
				}

				// Return error
				
				return null;
			}
			else
			{
				return null;	// Return error
			}
		}

		// SHX
				
		/// <summary>
		/// Lisp Function shx_get_names
		/// </summary>
		[LispFunction("shx_get_names")]
		public static ResultBuffer LispScSHXGetNames(ResultBuffer rb)
		{
			WriteLog("shx_get_names", rb);
			
			if (rb != null)
			{
				// Argument

				TypedValue[] tvs = rb.AsArray();
				// Exactly one argument is required; anything else returns nil.
				if (tvs.GetLength(0) == 1)
				{
					TypedValue tv = tvs[0];
					// The text goes to SHX.GetShapeNamesFromSHX. A null result or an empty list
					// both give nil, because the type pattern fails on null and the count test
					// fails on empty.
					if (tv.TypeCode == (int)LispDataType.Text && braraVia.AutoCAD.SHX.GetShapeNamesFromSHX(tv.Value.ToString()) is List<string> lst && lst.Count > 0)
					{
						ResultBuffer rbTV = new ResultBuffer();
						// All shape names are wrapped in one Lisp list of strings.
						rbTV.BeginList();
						foreach (string sVal in lst) rbTV.Add(new TypedValue((int)LispDataType.Text, sVal));
						rbTV.EndList();

						return rbTV;
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Lisp Function autocad_caption
		/// </summary>
		[LispFunction("autocad_caption")]
		public static bool LispScAutoCADCaption(ResultBuffer rb)
		{
			WriteLog("autocad_caption", rb);
			
			TypedValue[] tvs;
			
			// AsArray is evaluated only when rb is non-null. An empty text is rejected, so the
			// caption is only set to a non-empty value.
			if (rb != null && 
				(tvs = rb.AsArray()).Length == 1 && 
				tvs[0].TypeCode == (int)LispDataType.Text && 
				tvs[0].Value.ToString() != "") // Argument?
			{
				// After setting the caption, the main window is disabled and then re-enabled,
				// which leaves it enabled.
				AcadApp.SetAcadCaption(tvs[0].Value.ToString());
				Windows.SetWindowEnabled(AcadApp.AcadIntPtr, false);
				Windows.SetWindowEnabled(AcadApp.AcadIntPtr, true);
				return true;
			}
			else
			{
				return false;
			}
		}
	
		/// <summary>
		/// Lisp Function autocad_modules
		/// </summary>
		[LispFunction("autocad_modules")]
		public static ResultBuffer LispScAppModules(ResultBuffer rb)
		{
			WriteLog("autocad_modules", rb);
			
			// Accepts no arguments only. The module names are added as a flat sequence, not
			// wrapped in a list like the file lists below.
			if (rb == null)
			{
				rb = new ResultBuffer();
				foreach (string sModule in AcadApp.AcadModules)
					rb.Add(sModule.ToTypedValue());
				return rb;
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Lisp Function autocad_statustext
		/// </summary>
		[LispFunction("autocad_statustext")]
		public static bool LispScAutoCADStatusText(ResultBuffer rb)
		{
			WriteLog("autocad_statustext", rb);

			// No argument, or a single non-text argument, clears the status text by showing an
			// empty string. Two or more arguments return false and leave the status text
			// unchanged.
			if (rb == null)
			{
				AppStatusBar.StatusText.Show(""); // Show text in status bar
				return true;
			}
			else if (rb != null && rb.Count() == 1)
			{
				TypedValue tv = rb.AsArray()[0];
				if (tv.TypeCode == (int)LispDataType.Text)  
					AppStatusBar.StatusText.Show(tv.Value.ToString()); // Show text in status bar
				else
					AppStatusBar.StatusText.Show("");

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Lisp Function autocad_theme_showcolors
		/// </summary>
		[LispFunction("autocad_theme_showcolors")]
		public static string LispScAutoCADThemeShowColors(ResultBuffer rb)
		{
			WriteLog("autocad_theme_showcolors", rb);

			if (rb == null)
			{
				DisplayTheme oTheme = AcadApp.GetActiveTheme();

				// The path returned by CreateWebDocument is opened with Windows.OpenURL and then
				// returned to Lisp.
				string sPath = oTheme.CreateWebDocument();
				
				Windows.OpenURL(sPath);
				
				return sPath;
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Lisp Function autocad_theme_getnames
		/// </summary>
		[LispFunction("autocad_theme_getnames")]
		public static ResultBuffer LispScAutoCADThemeNames(ResultBuffer rb)
		{
			WriteLog("autocad_theme_getnames", rb);

			if (rb == null)
			{
				DisplayTheme oTheme = AcadApp.GetActiveTheme();
				
				// Only the theme's key names are returned. Colours come from the getcolor
				// functions.
				return oTheme.Keys.CreateResultBuffer();
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Lisp Function autocad_theme_getcolor
		/// </summary>
		[LispFunction("autocad_theme_getcolor")]
		public static object LispScAutoCADThemeColor(ResultBuffer rb)
		{
			WriteLog("autocad_theme_getcolor", rb);
			
			if (rb != null)
			{
				// Only the first string is used. A missing string or a key the theme lacks gives
				// nil.
				string[] asKeyName = rb.GetStrings(0);
				if (asKeyName != null && asKeyName.Length > 0)
				{
					DisplayTheme oTheme = AcadApp.GetActiveTheme();
					// The colour is returned as a System.Drawing ARGB integer.
					if (oTheme.Has(asKeyName[0])) return oTheme[asKeyName[0]].ToArgb();
				}
			}
			
			return null;

		}
		
		/// <summary>
		/// Lisp Function autocad_theme_getcolors
		/// </summary>
		[LispFunction("autocad_theme_getcolors")]
		public static object LispScAutoCADThemeColors(ResultBuffer rb)
		{
			WriteLog("autocad_theme_getcolors", rb);

			// Without arguments, every theme entry is returned as a dotted pair of name and ARGB
			// integer.
			if (rb == null)
			{
				DisplayTheme oTheme = AcadApp.GetActiveTheme();

				rb = new ResultBuffer();
				foreach (KeyValuePair<string, Color> kvp in oTheme.Values)
				{
					rb.AddDottedPair(kvp.Key, kvp.Value.ToArgb());
				}

				return rb;
			}
			else
			{
				string[] asKeyName = rb.GetStrings(0);
				if (asKeyName != null && asKeyName.Length > 0)
				{
					DisplayTheme oTheme = AcadApp.GetActiveTheme();
					
					rb = new ResultBuffer();
					// Names the theme lacks are skipped. A list of only unknown names therefore
					// yields an empty buffer rather than nil.
					foreach (string sKeyName in asKeyName)
						if (oTheme.Has(sKeyName)) rb.AddDottedPair(sKeyName, oTheme[sKeyName].ToArgb());
							
					return rb;
				}
				else
				{
						return null;
				}
			}
		}
		
		/// <summary>
		/// Lisp Function autocad_transactioncommitting
		/// </summary>
		[LispFunction("autocad_transactioncommitting")]
		public static bool LispScAutoCADTransactionCommitting(ResultBuffer rb)
		{
			// No argument in this time
			
			if (rb == null)
				return TransactionHelper.CommittingInProgress;
			else
				return false;
		}

		/// <summary>
		/// Lisp Function autocad_transactionstarted
		/// </summary>
		[LispFunction("autocad_transactionstarted")]
		public static bool LispScAutoCADTransactionStarted(ResultBuffer rb)
		{
			// No argument in this time
			
			if (rb == null)
				return TransactionHelper.TransactionStarted;
			else
				return false;
		}

		/// <summary>
		/// Lisp Function autocad_linetypefiles
		/// </summary>
		[LispFunction("autocad_linetypefiles")]
		public static ResultBuffer LispScAutoCADLinetypeFiles(ResultBuffer rb)
		{
			WriteLog("autocad_linetypefiles", rb);

			if (rb == null)
			{
				ResultBuffer rbRes = new ResultBuffer();
				// All linetype file names are wrapped in one outer list.
				rbRes.BeginList();
				foreach (string sLinetypeFile in Linetypes.LinetypeFiles)
					rbRes.Add(sLinetypeFile.ToTypedValue());
				rbRes.EndList();

				return rbRes;
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Lisp Function autocad_linetypepatterns
		/// </summary>
		[LispFunction("autocad_linetypepatterns")]
		public static ResultBuffer LispScAutoCADLinetypePatterns(ResultBuffer rb)
		{
			WriteLog("autocad_linetypepatterns", rb);

			if (rb == null)
			{
				ResultBuffer rbRes = new ResultBuffer();
				rbRes.BeginList();
				
				// Read once into a local. Its count sets the meter limit, and each loop pass
				// advances the meter exactly once.
				List<LinetypeDefinition> lLinetypes = Linetypes.LinetypePatterns;
				
				using (ProgressMeter pm = new ProgressMeter())
				{
					pm.SetLimit(lLinetypes.Count);
					pm.Start("Ich suche Linientypen...");
					
					foreach (LinetypeDefinition linetypeDefinition in lLinetypes)
					{
						pm.MeterProgress();
				
						// Each pattern becomes a sublist keyed 1 to 4, for example ((1 . name) (2
						// . description) (3 . file) (4 . definition)).
						rbRes.BeginList();
						rbRes.AddDottedPair(1, linetypeDefinition.PatternName);
						rbRes.AddDottedPair(2, linetypeDefinition.Description);
						rbRes.AddDottedPair(3, linetypeDefinition.FileName);
						rbRes.AddDottedPair(4, linetypeDefinition.Definition);
						rbRes.EndList();
					}
					
					pm.Stop();
				}
				
				// The outer list is closed after the meter block, so it wraps every pattern
				// sublist.
				rbRes.EndList();
				
				return rbRes;
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Lisp Function autocad_hatchpatternfiles
		/// </summary>
		[LispFunction("autocad_hatchpatternfiles")]
		public static ResultBuffer LispScAutoCADHatchPatternFiles(ResultBuffer rb)
		{
			WriteLog("autocad_hatchpatternfiles", rb);

			if (rb == null)
			{
				ResultBuffer rbRes = new ResultBuffer();
				rbRes.BeginList();
				// File names are collected inside one list, like the linetype files.
				Hatches.HatchFiles.ForEach(delegate(string sHatchFile)
				{
					rbRes.Add(sHatchFile.ToTypedValue());
				});
				rbRes.EndList();
				return rbRes;
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Lisp Function autocad_hatchpatterns
		/// </summary>
		[LispFunction("autocad_hatchpatterns")]
		public static ResultBuffer LispScAutoCADHatchPatterns(ResultBuffer rb)
		{
			WriteLog("autocad_hatchpatterns", rb);

			if (rb == null)
			{
				ResultBuffer rbRes = new ResultBuffer();
				List<HatchPatternName> lHatchPatterns = Hatches.HatchPatterns;
				
				rbRes.BeginList();
				
				using (ProgressMeter pm = new ProgressMeter())
				{
					pm.SetLimit(lHatchPatterns.Count);
					pm.Start("Ich suche Schraffurmuster...");

					foreach (HatchPatternName hatchPatternName in lHatchPatterns)
					{
						pm.MeterProgress();
				
						// Same layout as the linetype sublists, but with keys 1 to 3 only and no
						// definition entry.
						rbRes.BeginList();
						rbRes.AddDottedPair(1, hatchPatternName.PatternName);
						rbRes.AddDottedPair(2, hatchPatternName.Description);
						rbRes.AddDottedPair(3, hatchPatternName.FileName);
						rbRes.EndList();
					}
					
					pm.Stop();
				}
				
				rbRes.EndList();
				
				return rbRes;
			}
			else
			{
				return null;
			}
		}
				
		/// <summary>
		/// Lisp Function view_ensurevisible
		/// </summary>
		[LispFunction("view_ensurevisible")]
		public static void LispScViewEnsureVisible(ResultBuffer rb)
		{
			WriteLog("view_ensurevisible", rb);

			if (rb != null)
			{
				TypedValue[] atv = rb.AsArray();
				TypedValue tv;
				// When the arguments form a list, item 0 is ListBegin, so none of the typed
				// branches match and control reaches the final else.
				if (atv.Length == 1 || atv[0].TypeCode == (int)LispDataType.ListBegin)
				{
					tv = atv[0];
					if (tv.TypeCode == (int)LispDataType.Point3d) View.EnsureVisible((Point3d)tv.Value);
					else if (tv.TypeCode == (int)LispDataType.Point2d) View.EnsureVisible((Point2d)tv.Value);
					else if (tv.TypeCode == (int)LispDataType.ObjectId)
					{
						ObjectId[] anObj = new ObjectId[] { (ObjectId)tv.Value };  
						View.EnsureVisible(anObj);
					}
					else if (tv.TypeCode == (int)LispDataType.SelectionSet) View.EnsureVisible(((Autodesk.AutoCAD.EditorInput.SelectionSet)tv.Value).GetObjectIds()); 
					else if (tv.TypeCode == (int)LispDataType.Text)
					{
						// A text argument is turned into an object id with the ToObjectId
						// extension before the view is adjusted.
						ObjectId[] anObj = new ObjectId[] { tv.Value.ToString().ToObjectId() };  
						View.EnsureVisible(anObj);
					}
					else  
					{
						ObjectId[] anObj = null;
						// With several arguments that do not form a list nothing happens; a list argument is read first as
						// object ids and only then as points.
						if (atv.ContainsList() && (anObj = atv.GetObjectIds(0)) != null && anObj.Length > 0) View.EnsureVisible(anObj); else
						{
							Point3d[] anPnt = null;
							if (atv.ContainsList() && (anPnt = atv.GetPoints(0)) != null && anPnt.Length > 0) View.EnsureVisible(anPnt); 
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Lisp Function view_pointisvisible
		/// </summary>
		[LispFunction("view_pointisvisible")]
		public static bool LispScViewIsVisible(ResultBuffer rb)
		{
			WriteLog("view_pointisvisible", rb);

			if (rb != null)
			{
				TypedValue[] atv = rb.AsArray();
				// Exactly one 2D or 3D point is required. Every other input returns false.
				if (atv.Length == 1 && 
					((atv[0].TypeCode == (int)LispDataType.Point2d) || 
					(atv[0].TypeCode == (int)LispDataType.Point3d)))
				{
					TypedValue tv = atv[0];
					if (tv.TypeCode == (int)LispDataType.Point3d) return View.IsVisible((Point3d)tv.Value);
					else return View.IsVisible((Point2d)tv.Value);
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Lisp Function view_extents
		/// </summary>
		[LispFunction("view_extents")]
		public static ResultBuffer LispScViewExtents(ResultBuffer rb)
		{
			WriteLog("view_extents", rb);
			
			// Get current view extents 2d

			if (rb == null)
			{
				ResultBuffer rbRes = new ResultBuffer();
				// Returns the current view's 2D extents as a two-point list, minimum corner first,
				// then maximum corner.
				Extents2d e = View.GetCurrentViewExtents();
				rbRes.BeginList();
				rbRes.Add(new TypedValue((int)LispDataType.Point2d, e.MinPoint));
				rbRes.Add(new TypedValue((int)LispDataType.Point2d, e.MaxPoint));
				rbRes.EndList();

				return rbRes;
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Lisp Function autocad_ismap
		/// </summary>
		[LispFunction("autocad_ismap")]
		public static bool LispScAutoCADIsMap(ResultBuffer rb)
		{
			WriteLog("autocad_ismap", rb);

			// Any arguments are ignored.
			return AcadApp.AcadIsMap;
		}

		/// <summary>
		/// Lisp Function autocad_searchpaths
		/// </summary>
		[LispFunction("autocad_searchpaths")]
		public static ResultBuffer LispScAutoCADSearchPaths(ResultBuffer rb)
		{
			WriteLog("autocad_searchpaths", rb);
			
			TypedValue[] atv;
			
			// No argument, or a single nil, returns the support paths. A single T returns the
			// search paths.
			if (rb == null || ((atv = rb.AsArray()).Length == 1 && atv[0].TypeCode == (int)LispDataType.Nil))
			{
				ResultBuffer rbRes = new ResultBuffer();
				AcadApp.AcadSupportPaths.ForEach(delegate(string s)
				{
					rbRes.Add(s.ToTypedValue());
				});
				return rbRes;
			}
			else if ((atv = rb.AsArray()).Length == 1 && atv[0].TypeCode == (int)LispDataType.T_atom)
			{
				ResultBuffer rbRes = new ResultBuffer();
				AcadApp.AcadSearchPaths.ForEach(delegate(string s)
				{
					rbRes.Add(s.ToTypedValue());
				});
				return rbRes;
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Lisp Function autocad_product_key
		/// </summary>
		[LispFunction("autocad_product_key")]
		public static string LispScAutoCADProductKey(ResultBuffer rb)
		{
			// Any arguments are ignored, and unlike most functions here this one makes no WriteLog
			// call.
			return AcadApp.AcadKey;
		}

		/// <summary>
		/// Lisp Function autocad_windowtotop
		/// </summary>
		[LispFunction("autocad_windowtotop")]
		public static bool LispScAutoCADWindowToTop(ResultBuffer rb)
		{
			WriteLog("autocad_windowtotop", rb);

			if (rb == null)
			{
				// The window is brought to the top before focus is set to AutoCAD. Any argument
				// returns false without doing either.
				Windows.WindowToTop(AcadApp.AcadIntPtr);
				AcadApp.SetFocusToAutoCAD();
				return true;
			}
			else
			{
				return false;
			}
		}

		//
		// Reports
		//

		/// <summary>
		/// CmdScReportSummary
		/// </summary>
		[CommandMethod("ScReportSummary")]
		public static void CmdScReportSummary()
		{
			// Actual entities of the active document
			ObjectId[] anObj = null;
			
			// Create
			string sRes = Analyse.Export.ReportSummaryDatabase(null, anObj);
			
			// The report result is used only when it is the path of an existing file. That path is
			// then passed to Process.Start.
			if (sRes != null && File.Exists(sRes)) Process.Start(sRes);
		}
	}
}
