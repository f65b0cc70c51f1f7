/*
 * A BricsCAD extension application that exposes XPlanGML work as commands and as LISP functions.
 * The commands register or unregister the assembly, open the table export and import dialogs, and
 * import city tables. The LISP functions list drawing entities by feature class and look up case
 * data for a profile and code. They also read the header of an XPlanAuszug file, convert between
 * drawing geometry and GML text, list schema databases, and map imported attributes to a case.
 * Every LISP function first logs its raw arguments through WriteLog, reads the ResultBuffer by
 * position and type code, and returns a TypedValueCollection turned into a ResultBuffer, or null
 * when the arguments fit no accepted form. The schema version comes from the drawing's Settings
 * unless a number is passed, and ScObjDataXPlan.Reset is called whenever a dialog reports changed
 * relations.
 */
using Teigha.Runtime;
using Bricscad.Runtime;
using Bricscad.Ribbon;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

using braraVia.SelraTix;
using braraVia.Common;
using braraVia.AutoCAD;
using braraVia.SelraTix.XPlanGML;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace braraVia.SelraTix.XPlanGML {
	public class ScXPlanGMLExtension : IExtensionApplication {
		public void Initialize() {
			// Writes to the editor of whichever drawing is active when the host loads the
			// assembly.
			Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + braraVia.Properties.Version.Name + @"-Erweiterung für XPlanGML wird geladen...");
		}
		/// <summary>
		/// Nothing is held by this class, so unloading needs no cleanup.
		/// </summary>
		public void Terminate() {
		}
		/// <summary>
		/// CommandFlags.Session runs the command in application context rather than in a single
		/// document.
		/// </summary>
		[CommandMethod("ScXPlanGMLRegister", CommandFlags.Session)]
		public static void CmdScDllRegister() {
			// Passes the assembly containing this class, so the registration applies to this
			// extension and CmdScDllUnRegister undoes it the same way.
			ScAssembly.DllRegister(System.Reflection.Assembly.GetExecutingAssembly());
		}
		[CommandMethod("ScXPlanGMLUnRegister", CommandFlags.Session)]
		public static void CmdScDllUnRegister() {
			ScAssembly.DllUnRegister(System.Reflection.Assembly.GetExecutingAssembly());
		}
		/// <summary>
		/// Every LISP entry point passes its name here; a null buffer is logged as "&lt;leer&gt;"
		/// so calls without arguments still show up in the log.
		/// </summary>
		private static void WriteLog(string strLisp, ResultBuffer rb) {
			ScError.AddLisp(strLisp, rb == null ? "<leer>" : rb.AsString());
		}
		/// <summary>
		/// Starts the SelraTix Dialog for Table Export
		/// </summary>
		[CommandMethod("ScXPlanExportTable")]
		public static void ScXPlanExportTable() {
			// The dialog is disposed by the using block once ShowDialog returns.
			using(Forms.ExportTableDialog dlg = new Forms.ExportTableDialog()) {
				dlg.Version = Settings.FromDrawing().Version;
				dlg.ShowDialog();
				// Reset only when the dialog reports changed relations; xplangml_export_table
				// follows the same rule.
				if(dlg.RelationsModified) ScObjDataXPlan.Reset();
			}
		}
		/// <summary>
		/// Starts the SelraTix Dialog for Table Import
		/// </summary>
		[CommandMethod("ScXPlanImportTable")]
		public static void ScXPlanImportTable() {
			using(Forms.ImportTableDialog dlg = new Forms.ImportTableDialog()) {
				dlg.Version = Settings.FromDrawing().Version;
				// Import schema 1 is the preset, the same default that xplangml_import_table uses.
				dlg.SelectedSchema = new XImportSchema(1);
				dlg.ShowDialog();
			}
		}
		/// <summary>
		/// Start Import of City-Tables
		/// </summary>
		[CommandMethod("ScXPlanImportCities")]
		public static void ScXPlanImportCities() {
			City.CityRowItems.Import();
		}

		/// <summary>
		/// Accepted arguments: an optional version number first, then a feature class as text name
		/// or integer id, then an optional T. For example, (xplangml_getobjects "Name") keeps the
		/// drawing's version, while (xplangml_getobjects v 12) uses version v and feature id 12.
		/// </summary>
		[LispFunction("xplangml_getobjects")]
		public static ResultBuffer LispScXPlanGMLGetObjects(ResultBuffer rb) {
			WriteLog("xplangml_getobjects", rb);
			SchemaVersion version = Settings.FromDrawing().Version;
			XFeature feature = null;
			bool checkPoll = true;
			if(rb != null) {
				var args = rb.AsArray();
				// Only a numeric first argument replaces the drawing's version; a Double is
				// converted before SchemaVersion.Get.
				if(args[0].TypeCode == (int)LispDataType.Int16 || args[0].TypeCode == (int)LispDataType.Int32 || args[0].TypeCode == (int)LispDataType.Double) version = SchemaVersion.Get(System.Convert.ToDouble(args[0].Value));
				// When the first argument is text it is taken as the feature name and the second
				// argument is ignored; otherwise the second argument may give the feature by name
				// or by id.
				if(args[0].TypeCode == (int)LispDataType.Text) feature = version.GetFeatureByName(args[0].Value.ToString());
				else if(args.Length > 1 && args[1].TypeCode == (int)LispDataType.Text) feature = version.GetFeatureByName(args[1].Value.ToString());
				else if(args.Length > 1 && (args[1].TypeCode == (int)LispDataType.Int16 || args[1].TypeCode == (int)LispDataType.Int32)) feature = version.GetFeatureById(System.Convert.ToInt32(args[1].Value));
				// Only a T atom in third position turns checkPoll off; any other value keeps the
				// default true.
				if(args.Length > 2 && args[2].TypeCode == (int)LispDataType.T_atom) checkPoll = false;
			}

			XEntities xe = XEntities.Create(version);
			// With no feature, every entity from XEntities.Create is returned; checkPoll only
			// applies when filtering by feature.
			var coll = feature == null ? xe : xe.OfType(feature, checkPoll);
			TypedValueCollection result = new TypedValueCollection();
			// The result is one outer list holding a five-item list per entity (ObjectId,
			// Attributes, Id, FeatureClassName, FeatureClassId); with no matches it is an empty
			// list, not nil.
			result.AddListBegin();
			foreach(var entity in coll) {
				result.AddListBegin();
				result.Add(entity.ObjectId);
				result.Add(entity.Attributes);
				result.Add(entity.Id);
				result.Add(entity.FeatureClassName);
				result.Add(entity.FeatureClassId);
				result.AddListEnd();
			}
			result.AddListEnd();
			return result.ToResultBuffer();
		}

		/// <summary>
		/// Accepted forms: no arguments (pick an object), (objId), (code), (prof code), (code
		/// version), (objId version) and (prof code version). Any form that leaves the profile or
		/// code empty ends in nil.
		/// </summary>
		[LispFunction("xplangml_data_getcase")]
		public static object LispScXPlanGMLDataGetCase(ResultBuffer rb) {
			WriteLog("xplangml_data_getcase", rb);
			double version = 0.0;
			string prof = "";
			string code = "";
			if(rb == null) {
				PromptEntityOptions peo = new PromptEntityOptions("\nWählen Sie ein SelraTix-Objekt: ");
				// Pressing Enter gives a status other than OK, so prof and code stay empty and the
				// function returns nil.
				peo.AllowNone = true;
				peo.AllowObjectOnLockedLayer = true;
				peo.SetRejectMessage("Ungültiges Objekt!");
				// The second argument true restricts picking to exactly these four classes, not
				// classes derived from them.
				peo.AddAllowedClass(typeof(Polyline), true);
				peo.AddAllowedClass(typeof(Polyline2d), true);
				peo.AddAllowedClass(typeof(DBPoint), true);
				peo.AddAllowedClass(typeof(BlockReference), true);
				PromptEntityResult per = Docs.CurrentEd.GetEntity(peo);
				if(per.Status == PromptStatus.OK && per.ObjectId != ObjectId.Null) {
					// Settings are read from the picked object's own database rather than the
					// current drawing.
					Settings st = Settings.FromDrawing(per.ObjectId.Database);
					var o = new ScObj(per.ObjectId).ScData;
					prof = o.Prof;
					code = o.Code;
					version = st.Version.Release;
				}
			} else {
				var args = rb.AsArray();
				if(args.Length == 1) {
					var st = Settings.FromDrawing();
					if(args[0].TypeCode == (int)LispDataType.ObjectId) {
						var objId = (ObjectId)args[0].Value;
						var o = new ScObj(objId).ScData;
						prof = o.Prof;
						code = o.Code;
						version = st.Version.Release;
					} else if(args[0].TypeCode == (int)LispDataType.Text) {
						// A lone text argument is the code, paired with the currently active
						// profile.
						prof = ObjectProfiles.ActiveProfileID;
						code = args[0].Value.ToString();
						version = st.Version.Release;
					}
				} else if(args.Length == 2) {
					if(args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text) {
						var st = Settings.FromDrawing();
						prof = args[0].Value.ToString();
						code = args[1].Value.ToString();
						version = st.Version.Release;
					} else if(args[0].TypeCode == (int)LispDataType.Text && (args[1].TypeCode == (int)LispDataType.Int16 || args[1].TypeCode == (int)LispDataType.Int32 || args[1].TypeCode == (int)LispDataType.Double)) {
						prof = ObjectProfiles.ActiveProfileID;
						code = args[0].Value.ToString();
						version = Common.Convert.ToDouble(args[1].Value);
					} else if(args[0].TypeCode == (int)LispDataType.ObjectId && (args[1].TypeCode == (int)LispDataType.Int16 || args[1].TypeCode == (int)LispDataType.Int32 || args[1].TypeCode == (int)LispDataType.Double)) {
						var objId = (ObjectId)args[0].Value;
						var o = new ScObj(objId).ScData;
						prof = o.Prof;
						code = o.Code;
						version = Common.Convert.ToDouble(args[1].Value);
					}
				} else if(args.Length == 3 && (args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text && (args[2].TypeCode == (int)LispDataType.Int16 || args[2].TypeCode == (int)LispDataType.Int32 || args[2].TypeCode == (int)LispDataType.Double))) {
					prof = args[0].Value.ToString();
					code = args[1].Value.ToString();
					version = Common.Convert.ToDouble(args[2].Value);
				} else return null;
			}

			// The version must equal one of AvailableVersions exactly as a double, so an integer
			// argument 3 only matches an available 3.0.
			if(prof != "" && code != "" && SchemaVersion.AvailableVersions.Contains(version)) {
				var obj = ScObjDataXPlan.GetData(prof, code);

				TypedValueCollection result = new TypedValueCollection();
				result.AddListBegin();
				result.AddDottedPair("PROF", prof);
				result.AddDottedPair("CODE", code);
				// VALID is 1 only for ScDataState.Correct, and MITSYMB is 1 when the data has a
				// symbol. FLAECHE is the topology converted by GeometryTypeReader.ToInt, and
				// CASE_ID is the case id for the requested version.
				result.AddDottedPair("VALID", obj.ValidationState == ScDataState.Correct ? 1 : 0);
				result.AddDottedPair("FLAECHE", GeometryTypeReader.ToInt(obj.Topology));
				result.AddDottedPair("MITSYMB", obj.HasSymbol ? 1 : 0);
				result.AddDottedPair("CASE_ID", obj.GetIdForSchema(version));
				result.AddListEnd();
				return result.ToResultBuffer();
			}

			return null;
		}

		[LispFunction("xplangml_data_reset")]
		public static object LispScXPlanGMLDataReset(ResultBuffer rb) {
			WriteLog("xplangml_data_reset", rb);
			// Any argument turns this into a no-op; only a call without arguments resets.
			if(rb == null) ScObjDataXPlan.Reset();
			return null;
		}

		/// <summary>
		/// Expects one non-empty text path. Failures return a German message string instead of nil,
		/// so callers must tell a string apart from the result list (filename version planName
		/// props).
		/// </summary>
		[LispFunction("xplangml_file_info")]
		public static object LispScXPlanFileInfo(ResultBuffer rb) {
			WriteLog("xplangml_file_info", rb);
			if(rb != null) {
				string filename = null, planNameShort = string.Empty;
				double version = 0.0;
				Dictionary<string, string> planProps = new Dictionary<string, string>();

				TypedValueCollection args = new TypedValueCollection(rb);
				if(args.Count == 1 && args[0].IsTypeOf(LispDataType.Text) && !string.IsNullOrEmpty(filename = args[0].Value.ToString())) {
					if(!File.Exists(filename)) return "Datei existiert nicht!";

					// FileShare.ReadWrite lets the file be read while another program has it open;
					// the stream is disposed in the finally block.
					FileStream oFile = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					try {
						XDocument xdoc;
						// DTDs are ignored and no resolver is set, so no external resources are
						// fetched; any load error becomes the "keine XML-Datei" message.
						try { xdoc = XDocument.Load(XmlReader.Create(oFile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })); } 
						catch { return "Datei ist keine XML-Datei!"; }
						if(xdoc.Root.Name.LocalName != "XPlanAuszug") return "Datei ist kein XPlanAuszug!";

						try {
							// The version is whatever follows the XPlanGML namespace prefix, with
							// slashes turned into dots and parsed with invariant culture: a
							// namespace ending in "9/2" yields "9.2" and 9.2.
							string versionString = xdoc.Root.Name.Namespace.NamespaceName.Substring(@"http://www.xplanung.de/xplangml/".Length).Replace('/', '.');
							version = double.Parse(versionString, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture);
						} catch {
							return "Kann die XPlanGML-Schema-Version nicht auslesen!";
						}

						try {
							// The namespace of the root's first child is used for the
							// featureMember lookup; a root without children throws here and
							// returns the plan-type message.
							XNamespace ns = xdoc.Root.Elements().First().Name.Namespace;
							// Takes the first featureMember whose first child's local name ends in
							// "_Plan"; if none exists, the plan name stays empty and no error is
							// returned.
							var planElement = xdoc.Root.Elements(ns + "featureMember").Where(m => m.Elements().First().Name.LocalName.EndsWith("_Plan")).FirstOrDefault();
							if(planElement != null) {
								planElement = planElement.Elements().First();
								planNameShort = planElement.Name.LocalName;

								foreach(var e in planElement.Elements()) {
									if(!string.IsNullOrEmpty(e.Value)) {
										string elemName = e.Name.LocalName;
										// Repeated child elements are joined, so two "name"
										// elements with "A" and "B" give "A; B"; children with
										// empty Value are skipped.
										if(planProps.ContainsKey(elemName)) planProps[elemName] += "; " + e.Value;
										else planProps.Add(elemName, e.Value);
									}
								}
							}
						} catch {
							return "Kann die Planart nicht ermittelt oder es ist kein Planobjekt dabei!";
						}
					} finally {
						if(oFile != null) oFile.Dispose();
					}

					// The argument collection is cleared and reused to build the result.
					args.Clear();
					args.AddListBegin();
					args.Add(filename);
					args.Add(version);
					args.Add(planNameShort);
					if(planProps.Count > 0) {
						args.AddListBegin();
						foreach(var entry in planProps) args.AddDottedPair(entry.Key, entry.Value);
						args.AddListEnd();
					}
					else args.AddNil();
					args.AddListEnd();
					return args.ToResultBuffer();
				}
			}
			return null;
		}

		/// <summary>
		/// Arguments may be mixed: ObjectIds or lists of them, a 2D or 3D point, SRS or position
		/// text, and up to three integers. Returns the GML string or nil.
		/// </summary>
		[LispFunction("xplangml_geom_asgml")]
		public static object LispScXPlanGMLGeomAsGml(ResultBuffer rb) {
			WriteLog("xplangml_geom_asgml", rb);
			if(rb != null) {
				TypedValueCollection args = new TypedValueCollection(rb);
				var geometries = new ObjectIdCollection();
				int coordDim = 3, coordNum = 2, gm_idx = 0;
				GeometryType gt = GeometryType.Unknown;
				string srsname = null, gmlPos = null, coords = null;
				Point3d pos = Point3d.Origin;
				// Each added object overwrites gt, so the last geometry decides the type. A
				// DICTIONARY sets Unknown, and any DXF class not listed throws ArgumentException.
				System.Action<ObjectId> addGeometry = (geom) => {
					switch(geom.ObjectClass.DxfName) {
						case "DICTIONARY": gt = GeometryType.Unknown; break;
						case "POINT":
						case "INSERT":
						case "MTEXT":
						case "TEXT": gt = GeometryType.Point; break;
						case "DIMENSION":
						case "LWPOLYLINE":
						case "POLYLINE":
						case "2DPOLYLINE":
						case "LINE": gt = GeometryType.Line; break;
						default: throw new System.ArgumentException(@"Die Art der Geometrie kann nicht verarbeitet werden: " + geom.ObjectClass.DxfName + @"!");
					}
					geometries.Add(geom);
				};

				for(int i = 0; i < args.Count; i++) {
					var o = args[i];
					if(o.IsTypeOf(LispDataType.ObjectId)) addGeometry((ObjectId)o.Value);
					else if(o.IsTypeOf(LispDataType.ListBegin)) {
						// Inside a sublist only ObjectIds are used and other items are skipped
						// until the matching ListEnd.
						while(!args[++i].IsTypeOf(LispDataType.ListEnd)) {
							if(args[i].IsTypeOf(LispDataType.ObjectId)) addGeometry((ObjectId)args[i].Value);
						}
					} else if(o.IsTypeOf(LispDataType.Point3d)) {
						pos = (Point3d)o.Value;
						gt = GeometryType.Point;
					} else if(o.IsTypeOf(LispDataType.Point2d)) {
						var pos2 = (Point2d)o.Value;
						pos = new Point3d(pos2.X, pos2.Y, 0.0);
						gt = GeometryType.Point;
					} else if(o.IsTypeOf(LispDataType.Text)) {
						var s = o.Value.ToString().Trim();
						// Text starting with URN: or EPSG: (any case) is the SRS name;
						// srsName="EPSG:x" yields EPSG:x with the quotes trimmed; any other text
						// becomes gmlPos.
						if(s.ToUpper().StartsWith("URN:") || s.ToUpper().StartsWith("EPSG:")) srsname = s;
						else if(s.ToUpper().StartsWith("SRSNAME=")) srsname = s.Split(new char[] { '=' })[1].Trim(new char[] { '"' });
						else gmlPos = s;
					} else if(args[i].IsTypeOf(LispDataType.Int16) || args[i].IsTypeOf(LispDataType.Int32)) {
						var v = System.Convert.ToInt32(o.Value);
						// Integers are positional: the first is the geometry type, the second
						// coordNum, the third coordDim, and further integers are counted but
						// ignored. Without them the defaults are coordNum 2 and coordDim 3.
						if(gm_idx == 0) gt = (GeometryType)v;
						else if(gm_idx == 1) coordNum = v;
						else if(gm_idx == 2) coordDim = v;
						gm_idx++;
					} else throw new System.ArgumentException("Das Argument ist ungültig: " + (object.ReferenceEquals(o.Value, null) ? "null" : o.Value.ToString()) + @"!");
				}

				// Drawing objects take precedence over a point; with neither objects nor a Point
				// type, the result is nil.
				if(geometries.Count > 0) {
					coords = GMLWriter.Get(geometries, gt, srsname, gmlPos, coordNum, coordDim);
				} else if(gt == GeometryType.Point) {
					coords = GMLWriter.Get(pos, srsname, gmlPos, coordNum, coordDim);
				}
				return coords;
			}
			return null;
		}

		/// <summary>
		/// With only a GML string it returns a description list; with a trailing T it draws the
		/// geometry into model space and returns the new ObjectIds.
		/// </summary>
		[LispFunction("xplangml_geom_fromgml")]
		public static object LispScXPlanGMLGeomFromGml(ResultBuffer rb) {
			WriteLog("xplangml_geom_fromgml", rb);
			TypedValueCollection args = new TypedValueCollection(rb);
			if(
				(args.Count == 1 && args[0].IsTypeOf(LispDataType.Text)) ||
				(args.Count == 2 && args[0].IsTypeOf(LispDataType.Text) && args[1].IsTypeOf(LispDataType.T_atom))
			) {
				var reader = new GMLReader(args[0].Value.ToString());
				// Unreadable GML yields nil.
				if(!reader.IsValid) return null;
				if(args.Count == 2) {
					TypedValueCollection result = new TypedValueCollection();
					TransactionHelper.Run((t) => {
						var bt = (BlockTable)t.GetObject(Docs.CurrentDb.BlockTableId, OpenMode.ForRead);
						// Model space is opened for write inside the transaction supplied by
						// TransactionHelper.Run.
						var btr = (BlockTableRecord)t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
						if(reader.GeometryType == GeometryType.Point) {
							// A point is drawn as a circle of radius 5 around the position, with
							// the Z axis as normal.
							var circ = new Circle(reader.Position, Vector3d.ZAxis, 5);
							result.Add(btr.AppendEntity(circ));
							t.AddNewlyCreatedDBObject(circ, true);
						} else {
							// Each curve draws itself in the same transaction and returns its
							// ObjectId.
							foreach(PlineSegmentCollection curve in reader.Curves) result.Add(curve.Draw(t));
						}
					});
					return result.ToResultBuffer();
				} else {
					TypedValueCollection result = new TypedValueCollection();
					result.AddListBegin();
					// The first item is the geometry type as an integer, followed by the position
					// for points or one list per curve for lines and surfaces.
					result.Add((int)reader.GeometryType);
					if(reader.GeometryType == GeometryType.Point) result.Add(reader.Position);
					if(reader.GeometryType == GeometryType.Line || reader.GeometryType == GeometryType.Surface) {
						foreach(PlineSegmentCollection curve in reader.Curves) {
							result.AddListBegin();
							result.AddRange(curve.AsList());
							// Closed curves get an extra sublist with the last segment's end point
							// under group 10 and 0.0 under group 42.
							if(curve.Closed) {
								result.AddListBegin();
								result.Add(new TypedValue(10, curve.Last.End));
								result.Add(new TypedValue(42, 0.0));
								result.AddListEnd();
							}
							result.AddListEnd();
						}
					}
					result.AddListEnd();
					rb = result.ToResultBuffer();
					return rb;
				}
			}
			return null;
		}

		/// <summary>
		/// Only a call without arguments scans the product database folder, top level only, for
		/// files named XPlanGML.v*.db.
		/// </summary>
		[LispFunction("xplangml_schema_list")]
		public static ResultBuffer LispScXPlanGMLSchemaList(ResultBuffer rb) {
			WriteLog("xplangml_schema_list", rb);
			if(rb == null) {
				var files = Directory.GetFiles(ScProduct.ScProductDb, @"XPlanGML.v*.db", SearchOption.TopDirectoryOnly);
				if(files != null && files.Length > 0) {
					string mssg = null;
					TypedValueCollection result = new TypedValueCollection();
					result.AddListBegin();
					foreach(var file in files) {
						object oResult = ADO.SQLite.ExecuteScalar(file, "select version from conv_version limit 1", ref mssg);
						// Files whose conv_version query gives no value or an error message are
						// left out of the list.
						if(oResult != null && string.IsNullOrEmpty(mssg)) {
							result.AddListBegin();
							result.Add(file);
							result.Add(System.Convert.ToDouble(oResult));
							var dttPlans = ADO.SQLite.Select(file, "select * from qry_PLANS", ref mssg);
							// The plan rows from qry_PLANS are appended as records only when there
							// are any.
							if(dttPlans != null && dttPlans.Rows.Count > 0) result.AddRecords(dttPlans);
							result.AddListEnd();
						}
					}
					result.AddListEnd();
					// A count above 2 means the list holds more than its own begin and end
					// markers, so at least one database was listed; otherwise nil.
					if(result.Count > 2) {
						rb = result.ToResultBuffer();
						return rb;
					}
				}
			}
			return null;
		}

		[LispFunction("xplangml_export_table")]
		public static void LispScXPlanGMLExportTable(ResultBuffer rb) {
			WriteLog("xplangml_export_table", rb);
			SchemaVersion version = SchemaVersion.Default;
			// Without arguments the drawing's version is used; a single numeric argument picks a
			// version, and any other arguments leave SchemaVersion.Default.
			if(rb == null) version = Settings.FromDrawing().Version;
			else {
				var args = rb.AsArray();
				if(args.Length == 1 && (args[0].TypeCode == (int)LispDataType.Int16 || args[0].TypeCode == (int)LispDataType.Int32 || args[0].TypeCode == (int)LispDataType.Double)) {
					version = SchemaVersion.Get(System.Convert.ToDouble(args[0].Value));
				}
			}
			using(Forms.ExportTableDialog dlg = new Forms.ExportTableDialog()) {
				dlg.Version = version;
				dlg.ShowDialog();
				if(dlg.RelationsModified) ScObjDataXPlan.Reset();
			}
		}

		[LispFunction("xplangml_import_table")]
		public static ResultBuffer LispScXPlanGMLImportTable(ResultBuffer rb) {
			WriteLog("xplangml_import_table", rb);
			SchemaVersion version = SchemaVersion.Default;
			XImportSchema importSchema = new XImportSchema(1);
			if(rb == null) version = Settings.FromDrawing().Version;
			else {
				var args = rb.AsArray();
				if(args.Length == 1 || args.Length == 2) {
					if(args[0].TypeCode == (int)LispDataType.Int16 || args[0].TypeCode == (int)LispDataType.Int32 || args[0].TypeCode == (int)LispDataType.Double) {
						version = SchemaVersion.Get(System.Convert.ToDouble(args[0].Value));
					}
					if(args.Length == 2 && (args[1].TypeCode == (int)LispDataType.Int16 || args[1].TypeCode == (int)LispDataType.Int32 || args[1].TypeCode == (int)LispDataType.Double)) {
						// A second numeric argument selects the import schema by id, replacing the
						// preset id 1.
						importSchema  = new XImportSchema(System.Convert.ToInt32(args[1].Value));
					}
				}
			}
			using(Forms.ImportTableDialog dlg = new Forms.ImportTableDialog()) {
				dlg.Version = version;
				dlg.SelectedSchema = importSchema;
				dlg.ShowDialog();
				// The schema left selected in the dialog is returned as an ID/NAME/DESC record,
				// however the dialog was closed.
				importSchema = dlg.SelectedSchema;
				DataRecord record = new DataRecord();
				record.Add("ID", importSchema.Id);
				record.Add("NAME", importSchema.Name);
				record.Add("DESC", importSchema.Description);
				TypedValueCollection result = new TypedValueCollection();
				result.AddRecord(record);
				return result.ToResultBuffer();
			}
		}
		/// <summary>
		/// Expects a version number, an import schema id, a feature class name, a geometry type
		/// integer and a list of attribute pairs. Returns the exchange record of the matching case
		/// or nil.
		/// </summary>
		[LispFunction("xplangml_import_getcase")]
		public static ResultBuffer LispScXPlanGMLImportGetCase(ResultBuffer rb) {
			ResultBuffer lispRb = null;
			WriteLog("xplangml_import_getcase", rb);
			SchemaVersion version = null;
			XImportSchema importSchema = null;
			XFeature feature = null;
			XCaseAttributes attributes = new XCaseAttributes();
			GeometryType geomType = GeometryType.Unknown;
			if (object.ReferenceEquals(rb, null)) {
				// keine Argumente - Lisp-Routine sollte nie ohne Argument aufgerufen werden
			} else {
				TypedValueCollection args = new TypedValueCollection(rb);

				if (args.Count > 0 && args.IsNumber(0)) version = SchemaVersion.Get(System.Convert.ToDouble(args[0].Value));
				else {
					// erstes Argument ist keine Zahl - Version kann nicht ermittelt werden
					return null;
				}

				// A non-integer second argument leaves importSchema null, and it is passed on as
				// null to XExchange.
				int? importSchemaId = args.GetInt(1);
				if (importSchemaId.HasValue) importSchema = new XImportSchema(importSchemaId.Value);

				try {
					// A failed feature lookup is printed and gives nil; an argument that is not
					// text leaves feature null, and the result stays nil.
					if (args[2].IsTypeOf(LispDataType.Text)) feature = XFeature.ByName(version, args[2].Value.ToString(), true);
				} catch (System.Exception exc) {
					Docs.CurrentEd.WriteMessage("\r\n" + exc.Message);
					// Wenn die FeatureClass im Kontext des ersten Zahlenwertes nicht ermittelt werden kann
					return null;
				}
				if (object.ReferenceEquals(feature, null)) {
					// FeatureClass ist null - keine FeatureKlasse, Datenstruktur geändert?
				} else {
					// The feature class must be one of the values in version.ObjectsForCases.
					if (!version.ObjectsForCases.Values.Contains(feature.Name)) {
						// Feature nicht in Liste der implementierten FeatureKlassen
						return null;
					}
					int? iGeomType = args.GetInt(3);
					if (iGeomType.HasValue) geomType = iGeomType.Value.ToGeometryType();

					// The first ListBegin starts the attribute list; index 0 is not accepted
					// because position 0 holds the version.
					int index = args.FindIndex(v => v.IsTypeOf(LispDataType.ListBegin));
					if (index > 0) {
						string attname = null;
						string value = null;
						int open = 1;

						// open counts nesting from 1. At depth 2, the first text is the attribute
						// name and the second is its value. For example, (("ns:name" . "val"))
						// sets open to 2, takes "name" after the last colon, takes "val", and adds
						// the pair on the DottedPair marker.
						do {
							index++;
							var item = args[index];
							if (item.IsTypeOf(LispDataType.ListEnd) || item.IsTypeOf(LispDataType.DottedPair)) {
								// Only dotted pairs are stored, never plain two-item lists. The
								// name and value must each be longer than one character, and the
								// name must match a feature attribute regardless of case.
								if (item.IsTypeOf(LispDataType.DottedPair) && !object.ReferenceEquals(attname, null) && attname.Length > 1 && !object.ReferenceEquals(value, null) && value.Length > 1) {
									var attFeature = feature.Attributes.FirstOrDefault(a => a.Name.ToUpper() == attname.ToUpper());
									if (!object.ReferenceEquals(attFeature, null)) attributes.Add(new XCaseAttribute(version, attFeature, value));
								}

								open--;
								attname = null;
								value = null;
							} else if (item.IsTypeOf(LispDataType.ListBegin)) {
								open++;
							} else if (item.IsTypeOf(LispDataType.Text) && open == 2 && (object.ReferenceEquals(attname, null))) {
								attname = item.Value.ToString();
								if (attname.Contains(':')) attname = attname.Split(':').Last();
							} else if (item.IsTypeOf(LispDataType.Text) && open == 2 && !object.ReferenceEquals(attname, null) && attname.Length > 1 && (object.ReferenceEquals(value, null))) {
								value = item.Value.ToString();
							}
						} while (open > 0);
					}
					try {
						// A case is returned only when it has a positive Id; exceptions are shown
						// in the editor and logged through ScError.Add, and the function then
						// returns nil.
						XCase co = XCase.GetOrCreateFor(version, feature, geomType, attributes);
						if (co != null && co.Id > 0) {
							XExchange exch = new XExchange(version, importSchema, co);
							TypedValueCollection result = new TypedValueCollection(exch.AsRecord());
							lispRb = result.ToResultBuffer();
						}
					} catch (System.Exception exc) {
						Docs.CurrentEd.WriteMessage(exc.Message + "\r\n" + exc.StackTrace);
						ScError.Add("LispScXPlanGMLImportGetCase", exc.Message + "\r\n" + exc.StackTrace, "Meldung");
					}
				}
			}
			return lispRb;
		}
		[LispFunction("xplangml_selectcity")]
		public static ResultBuffer LispScXPlanGMLSelectCity(ResultBuffer rb) {
			WriteLog("xplangml_selectcity", rb);
			if (rb == null) {
				// Returns the selected city as key/value pairs only after OK and a valid
				// selection; any argument, cancel or invalid city gives nil.
				using (var dlg = new City.CityItemSelectionDialog()) {
					if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
						City.CityItem selCity = dlg.SelectedCity;
						if (selCity.IsValid) {
							rb = selCity.AsDictionary().CreateResultBuffer<KeyValuePair<string, string>>();
							return rb;
						}
					}
				}
			}
			return null;
		}

	}
}
