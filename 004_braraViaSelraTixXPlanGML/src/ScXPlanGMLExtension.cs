/*
 * Exposes XPlanGML features to AutoCAD users and AutoLISP: commands that open table export/import
 * dialogs and register the assembly, and Lisp functions that list drawing entities, look up
 * geometry cases, read plan files, convert between drawing geometry and GML strings, list schema
 * databases and pick a city. Every Lisp function first logs its arguments through WriteLog. It
 * then reads the ResultBuffer by type code into one of a few accepted argument shapes and passes
 * the values on to settings, schema, reader/writer or dialog classes. The result goes back as a
 * nested list built with TypedValueCollection, and most functions return nil when the arguments
 * don't match. Cached object data in ScObjDataXPlan is shared state: it is cleared after an export
 * dialog reports changed relations, or by xplangml_data_reset.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using braraVia.ADO;
using braraVia.AutoCAD;
using braraVia.Properties;
using braraVia.Common;
using braraVia.SelraTix;

using AcRxClass = Autodesk.AutoCAD.Runtime;
using AcEd = Autodesk.AutoCAD.EditorInput;
using AcDb = Autodesk.AutoCAD.DatabaseServices;
using AcGeo = Autodesk.AutoCAD.Geometry;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core;

namespace braraVia.SelraTix.XPlanGML
{
	/// <summary>
	/// ScExtension inkl. der ein/auszuführenden Befehle
	/// </summary>
	public class ScXPlanGMLExtension : AcRxClass.IExtensionApplication
	{
		#region Initialize, Terminate

		/// <summary>
		/// Start SelraTix
		/// </summary>
		public void Initialize()
		{
			// The null-conditional skips the message when no document is active, so loading with
			// no drawing open does not throw.
			AcApp.Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage("\n" + braraVia.Properties.Version.Name + "-Erweiterung für XPlanGML wird geladen...");
		}

		/// <summary>
		/// Schließe SelraTix
		/// </summary>
		public void Terminate()
		{
		}

		/// <summary>
		/// Registriert die SelraTix-DLLs
		/// </summary>
		[AcRxClass.CommandMethod("ScXPlanGMLRegister", AcRxClass.CommandFlags.NoHistory)]
		public static void CmdScDllRegister()
		{
			// Registers the executing assembly itself, so this command registers exactly the DLL
			// it lives in.
			ScAssembly.DllRegister(System.Reflection.Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Lö#scht die Registrierung der SelraTix-DLLs
		/// </summary>
		[AcRxClass.CommandMethod("ScXPlanGMLUnRegister", AcRxClass.CommandFlags.NoHistory)]
		public static void CmdScDllUnRegister()
		{
			// Mirrors the register command by removing the registration of this same assembly.
			ScAssembly.DllUnRegister(System.Reflection.Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Schreibt die Meldung aus einem Lisp-Aufruf ins Logfile (wenn die Protokollierung aktiv ist) 
		/// </summary>
		/// <param name="strLisp">Lisp-Funktion</param>
		/// <param name="rb">Argument aus dem Lisp-Aufruf</param>
		private static void WriteLog(string strLisp, AcDb.ResultBuffer rb)
		{
			// A call without arguments gives a null buffer, which is logged as the placeholder
			// text instead of failing in AsString.
			ScError.AddLisp(strLisp, (rb == null ? "<leer>" : rb.AsString()));
		}

		#endregion

		#region *_ExportTable (Lisp|Command)

		/// <summary>
		/// Öffnet den TableExportDialog
		/// </summary>
		[AcRxClass.CommandMethod("ScXPlanExportTable")]
		public static void ScXPlanExportTable()
		{
			using (Forms.ExportTableDialog dlgExportTable = new Forms.ExportTableDialog())
			{
				// The dialog starts on the schema version stored in the current drawing's
				// settings.
				dlgExportTable.Version = XPlanGML.Settings.FromDrawing().Version;
				dlgExportTable.ShowDialog();

				// When the dialog changed table relations, the cached object data is dropped so
				// later lookups such as xplangml_data_getcase read the new relations.
				if (dlgExportTable.RelationsModified == true)
					ScObjDataXPlan.Reset();
			}
		}

		/// <summary>
		/// Öffnet den TableImportDialog
		/// </summary>
		[AcRxClass.CommandMethod("ScXPlanImportTable")]
		public static void ScXPlanImportTable()
		{
			using (Forms.ImportTableDialog dlgImportTable = new Forms.ImportTableDialog())
			{
				dlgImportTable.Version = XPlanGML.Settings.FromDrawing().Version;
				// Preselects import schema id 1 as the starting choice; unlike the Lisp variant,
				// the user's final choice is not read back.
				dlgImportTable.SelectedSchema = new XImportSchema(1);
				dlgImportTable.ShowDialog();
			}
		}

		/// <summary>
		/// Importiert die Städte
		/// </summary>
		[AcRxClass.CommandMethod("ScXPlanImportCities")]
		public static void ScXPlanImportCities()
		{
			City.CityRowItems.Import();
		}

		#endregion

		#region xplangml_getobjects

		/// <summary>
		/// Gibt alle Objekt entsprechend der Filterung zurück
		/// [Auswahl] = "xplangml_getobjects"
		/// </summary>
		/// <param name="rb">Übergabeargumente</param>
		/// <returns>Selektierte Objekte</returns>
		[AcRxClass.LispFunction("xplangml_getobjects")]
		public static AcDb.ResultBuffer LispScXPlanGMLGetObjects(AcDb.ResultBuffer rb)
		{
			// Default filter is every entity of the drawing's schema version; the arguments below
			// can narrow it.
			WriteLog("xplangml_getobjects", rb);
			SchemaVersion av = Settings.FromDrawing().Version;
			XFeature xf = null;
			bool subtypes = true;

			if (rb != null)
			{
				AcDb.TypedValue[] tvs = rb.AsArray();

				// A leading number selects the schema version, e.g. (5.4 ...) makes
				// SchemaVersion.Get(5.4) the version used for the feature lookup and entity list.
				if (tvs[0].TypeCode == (short)AcRxClass.LispDataType.Int16 | tvs[0].TypeCode == (short)AcRxClass.LispDataType.Int32 | tvs[0].TypeCode == (short)AcRxClass.LispDataType.Double)
					// Version Id
					av = SchemaVersion.Get(System.Convert.ToDouble(tvs[0].Value));

				// Accepted shapes are (name), (version name) and (version id). With a text first
				// argument the drawing's version is kept and the name is looked up in it; any
				// other shape leaves xf null, so all entities are returned.
				if (tvs[0].TypeCode == (short)AcRxClass.LispDataType.Text)
					// FeatureClassName
					xf = av.GetFeatureByName((tvs[0].Value).ToString());
				else if (tvs.Length > 1 && tvs[1].TypeCode == (short)AcRxClass.LispDataType.Text)
					// Version Id | FeatureClassName
					xf = av.GetFeatureByName((tvs[1].Value).ToString());
				else if (tvs.Length > 1 && (tvs[1].TypeCode == (short)AcRxClass.LispDataType.Int16 | tvs[1].TypeCode == (short)AcRxClass.LispDataType.Int32))
					// Version Id | FeatureClassId
					xf = av.GetFeatureById(System.Convert.ToInt32(tvs[1].Value));

				// A T atom as third argument switches subtypes off; it only counts when two
				// arguments come before it.
				if (tvs.Length > 2 && tvs[2].TypeCode == (short)AcRxClass.LispDataType.T_atom)
					// Subtypes nicht mit anzeigen
					subtypes = false;
			}

			// Entities are gathered for the chosen version, so a version argument changes which
			// objects are found as well as how features resolve.
			XEntities ens = XEntities.Create(av);

			// With a feature, OfType filters to that class; its second argument is true when
			// subtypes must be excluded.
			IEnumerable<XEntity> items = (xf == null ? ens : ens.OfType(xf, !subtypes));
			var result = new TypedValueCollection();
			result.AddListBegin();
			foreach (XEntity item in items)
			{
				// Each entity becomes a five-element sublist: object id, attributes, id, feature
				// class name, feature class id, all wrapped in one outer list (an empty outer list
				// if nothing matches).
				result.AddListBegin();
				result.Add(item.ObjectId);
				result.Add(item.Attributes);
				result.Add(item.Id);
				result.Add(item.FeatureClassName);
				result.Add(item.FeatureClassId);
				result.AddListEnd();
			}
			result.AddListEnd();

			return result.ToResultBuffer();
		}

		#endregion

		#region xplangml_data_*

		/// <summary>
		/// Gibt den Geometrie-Fall zurück
		/// [XPlanGML-Fall] = "xplangml_data_getcase"
		/// </summary>
		/// <param name="rb">Übergabeargumente</param>
		/// <returns>ResultBuffer des Falls</returns>
		[AcRxClass.LispFunction("xplangml_data_getcase")]
		public static Object LispScXPlanGMLDataGetCase(AcDb.ResultBuffer rb)
		{
			WriteLog("xplangml_data_getcase", rb);
			double version = 0;
			string profile = "";
			string code = "";

			// With no arguments the user picks an entity interactively; Enter or a rejected pick
			// leaves profile and code empty, so the function ends with nil.
			if (rb == null)
			{
				// Standardaufruf, der nach dem Code/Profil und der Version fragt
				AcEd.PromptEntityOptions ent_opts = new AcEd.PromptEntityOptions("\nWählen Sie ein SelraTix-Objekt: ");
				ent_opts.AllowNone = true;
				ent_opts.AllowObjectOnLockedLayer = true;
				ent_opts.SetRejectMessage("Ungültiges Objekt!");
				// The second argument true also admits classes derived from the listed entity
				// types.
				ent_opts.AddAllowedClass(typeof(AcDb.Polyline), true);
				ent_opts.AddAllowedClass(typeof(AcDb.Polyline2d), true);
				ent_opts.AddAllowedClass(typeof(AcDb.DBPoint), true);
				ent_opts.AddAllowedClass(typeof(AcDb.BlockReference), true);

				AcEd.PromptEntityResult ent_res = Docs.CurrentEd.GetEntity(ent_opts);

				if (ent_res.Status == AcEd.PromptStatus.OK &&
					ent_res.ObjectId != AcDb.ObjectId.Null)
				{
					// Settings come from the picked entity's own database, not necessarily the
					// active drawing, so the version matches the object's drawing.
					Settings stCAD = Settings.FromDrawing(ent_res.ObjectId.Database);
					ScCode data = new ScObj(ent_res.ObjectId).ScData;
					profile = data.Prof;
					code = data.Code;
					version = stCAD.Version.Release;
				}
			}
			else
			{
				// Call durch einen Lisp-Aufruf mit ObjectId|Code, [Profil|Code], [Code|Version], [ObjectId|Version], [Profil|Code|Version]
				AcDb.TypedValue[] tvs = rb.AsArray();
				// A single argument is either an ObjectId (profile and code read from the object)
				// or a code text (profile taken from the active profile); the version is always
				// the drawing's.
				if (tvs.Length == 1)
				{
					Settings stCAD = Settings.FromDrawing();

					if (tvs[0].TypeCode == (short)AcRxClass.LispDataType.ObjectId)
					{
						// Erstes Argument ist die ObjectId
						AcDb.ObjectId oId = (AcDb.ObjectId)tvs[0].Value;
						ScCode data = new ScObj(oId).ScData;
						profile = data.Prof;
						code = data.Code;
						version = stCAD.Version.Release;
					}
					else if (tvs[0].TypeCode == (short)AcRxClass.LispDataType.Text)
					{
						// A bare code is paired with the currently active object profile, so the
						// result depends on which profile is active.
						profile = ObjectProfiles.ActiveProfileID;
						code = tvs[0].Value.ToString();
						version = stCAD.Version.Release;
					}
				}
				else if (tvs.Length == 2)
				{
					// With two arguments the type pattern decides: text+text is profile and code,
					// text+number is code and version, ObjectId+number is object and explicit
					// version. Other pairs leave the values empty and end in nil.
					if (tvs[0].TypeCode == (short)AcRxClass.LispDataType.Text &&
						tvs[1].TypeCode == (short)AcRxClass.LispDataType.Text)
					{
						// Erstes Argument ist das Profil, das Zweite der Code
						Settings stCAD = Settings.FromDrawing();
						profile = tvs[0].Value.ToString();
						code = tvs[1].Value.ToString();
						version = stCAD.Version.Release;
					}
					else if (tvs[0].TypeCode == (short)AcRxClass.LispDataType.Text &&
						(tvs[1].TypeCode == (short)AcRxClass.LispDataType.Int16 ||
						 tvs[1].TypeCode == (short)AcRxClass.LispDataType.Int32 ||
						 tvs[1].TypeCode == (short)AcRxClass.LispDataType.Double))
					{
						// Erstes Argument ist der Code, das Zweite die Version
						profile = ObjectProfiles.ActiveProfileID;
						code = tvs[0].Value.ToString();
						version = braraVia.Common.Convert.ToDouble(tvs[1].Value);
					}
					else if (tvs[0].TypeCode == (short)AcRxClass.LispDataType.ObjectId &&
						(tvs[1].TypeCode == (short)AcRxClass.LispDataType.Int16 ||
						 tvs[1].TypeCode == (short)AcRxClass.LispDataType.Int32 ||
						 tvs[1].TypeCode == (short)AcRxClass.LispDataType.Double))
					{
						// Erstes Argument ist die ObjectId, das Zweite die Version
						AcDb.ObjectId oId = (AcDb.ObjectId)tvs[0].Value;
						ScCode data = new ScObj(oId).ScData;
						profile = data.Prof;
						code = data.Code;
						version = braraVia.Common.Convert.ToDouble(tvs[1].Value);
					}
				}
				else if (tvs.Length == 3)
				{
					// Only profile, code and numeric version in that order is accepted for three
					// arguments; four or more return nil at once.
					if (tvs[0].TypeCode == (short)AcRxClass.LispDataType.Text &&
						tvs[1].TypeCode == (short)AcRxClass.LispDataType.Text &&
						(tvs[2].TypeCode == (short)AcRxClass.LispDataType.Int16 ||
						 tvs[2].TypeCode == (short)AcRxClass.LispDataType.Int32 ||
						 tvs[2].TypeCode == (short)AcRxClass.LispDataType.Double))
					{
						// Das erste Argument ist das Profil, das zweite der Code, das dritte die Version
						profile = tvs[0].Value.ToString();
						code = tvs[1].Value.ToString();
						version = braraVia.Common.Convert.ToDouble(tvs[2].Value);
					}
				}
				else
					return null;
			}

			// The version must be one of SchemaVersion.AvailableVersions, so e.g. (\"code\" 9.9)
			// returns nil unless 9.9 is listed there, even if profile and code are known.
			if (profile != "" && code != "" && SchemaVersion.AvailableVersions.Contains(version))
			{
				ScObjDataXPlan data = ScObjDataXPlan.GetData(profile, code);

				var ret = new TypedValueCollection();
				ret.AddListBegin();
				ret.AddDottedPair("PROF", profile);
				ret.AddDottedPair("CODE", code);
				// VALID is 1 only for validation state Normal, otherwise 0; MITSYMB likewise maps
				// HasSymbol to 1/0.
				ret.AddDottedPair("VALID", (data.ValidationState == ScDataState.Normal ? 1 : 0));
				ret.AddDottedPair("FLAECHE", data.Topology.ToInt());
				ret.AddDottedPair("MITSYMB", (data.HasSymbol ? 1 : 0));
				// CASE_ID depends on the requested version, which is why the version is collected
				// along with profile and code.
				ret.AddDottedPair("CASE_ID", data.GetIdForSchema(version));
				ret.AddListEnd();

				return ret.ToResultBuffer();
			}

			return null;
		}

		/// <summary>
		/// Löscht die im SC.Data gecachten Objektdaten
		/// [Reset] = "xplangml_data_reset"
		/// </summary>
		/// <param name="rb">Übergabeargumente (leeres resultbuffer)</param>
		[AcRxClass.LispFunction("xplangml_data_reset")]
		public static Object LispScXPlanGMLDataReset(AcDb.ResultBuffer rb)
		{
			WriteLog("xplangml_data_reset", rb);
			// Only a call without arguments clears the cache; any argument makes the call do
			// nothing but log.
			if (rb == null)
				ScObjDataXPlan.Reset();
			return null;
		}

		#endregion

		#region xplangml_file_info

		/// <summary>
		/// Gibt den Dateinamen, die XPlanGML-Version, die Planart und alle Attribute des Planes zurück
		/// [XPlanGML-Datei lesen] = "xplangml_file_info"
		/// </summary>
		/// <param name="rb">Übergabeargumente (Dateiname)</param>
		/// <returns>Dateiname, Version, Planart, Attribute oder eine Fehlermeldung</returns>
		[AcRxClass.LispFunction("xplangml_file_info")]
		public static Object LispScXPlanFileInfo(AcDb.ResultBuffer rb)
		{
			WriteLog("xplangml_file_info", rb);
			double xpVersion;
			if (rb != null)
			{
				string plantype = string.Empty;
				var attributes = new Dictionary<string, string>();

				var intBuf = new TypedValueCollection(rb);
				// Exactly one text argument, the file path, is expected; anything else returns
				// nil, and an empty path also returns nil.
				if (intBuf.Count == 1 && intBuf[0].IsTypeOf(AcRxClass.LispDataType.Text))
				{
					string filename = intBuf[0].Value.ToString();

					if (string.IsNullOrEmpty(filename))
						return null;

					// Error conditions are returned as plain message strings instead of nil, so
					// callers must check whether the result is a list or a string.
					if (!File.Exists(filename))
						return "Datei existiert nicht!";

					XDocument gmlDoc;
					// FileShare.ReadWrite lets the file be read even while another process has it
					// open for writing.
					using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						try
						{
							gmlDoc = XDocument.Load(fs);
						}
						catch
						{
							return "Datei ist keine XML-Datei!";
						}

						// Only documents whose root element's local name is XPlanAuszug are
						// accepted, whatever the namespace.
						if (gmlDoc.Root.Name.LocalName != "XPlanAuszug")
							return "Datei ist kein XPlanAuszug!";

						try
						{
							// The version is the root namespace text after the fixed prefix with
							// slashes turned into dots, e.g. a trailing \"5/4\" becomes \"5.4\"
							// and parses invariantly to 5.4; a missing prefix or a non-number ends
							// in the message below.
							string VersionString = gmlDoc.Root.Name.Namespace.NamespaceName.Substring("http://www.xplanung.de/xplangml/".Length).Replace('/', '.');
							xpVersion = double.Parse(VersionString, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture);
						}
						catch
						{
							return "Kann die XPlanGML-Schema-Version nicht auslesen!";
						}

						try
						{
							// Suche nach dem ersten Plan
							XNamespace nsgml = gmlDoc.Root.Elements().First().Name.Namespace;
							// The first featureMember whose first child's local name ends in
							// \"_Plan\" is taken as the plan; if none matches, plantype stays
							// empty and no attributes are read.
							XElement planElement = gmlDoc.Root.Elements(nsgml + "featureMember").Where(m => m.Elements().First().Name.LocalName.EndsWith("_Plan")).FirstOrDefault();

							// Wenn es ein Planobjekt ist
							if (planElement != null)
							{
								planElement = planElement.Elements().First();
								plantype = planElement.Name.LocalName;

								// Lese die Eigenschaften des Planes
								foreach (XElement plandata in planElement.Elements())
								{
									// Empty elements are skipped, and repeated element names are
									// joined, e.g. two children named x with values A and B give x
									// = \"A; B\".
									if (!string.IsNullOrEmpty(plandata.Value))
									{
										string key = plandata.Name.LocalName;
										if (attributes.ContainsKey(key))
											attributes[key] += "; " + plandata.Value;
										else
											attributes.Add(key, plandata.Value);
									}
								}
							}
						}
						catch
						{
							return "Kann die Planart nicht ermittelt oder es ist kein Planobjekt dabei!";
						}
					}

					// The argument buffer is reused for the result, giving (filename version
					// plantype attributes).
					intBuf.Clear();
					intBuf.AddListBegin();
					intBuf.Add(filename);
					intBuf.Add(xpVersion);
					intBuf.Add(plantype);

					// Attribute des Planes als Liste einfügen
					if (attributes.Count > 0)
					{
						intBuf.AddListBegin();
						foreach (KeyValuePair<string, string> attribute in attributes)
							intBuf.AddDottedPair(attribute.Key, attribute.Value);
						intBuf.AddListEnd();
					}
					else
						intBuf.AddNil();

					intBuf.AddListEnd();

					return intBuf.ToResultBuffer();
				}
			}
			return null;
		}
		
		#endregion

		#region Geom-Wandlung

		/// <summary>
		/// Konvertiert die Geometrie-Objekte bzw. eine Position in einen GML-String
		/// [Geom -> GML-String] = "xplangml_geom_asgml"
		/// </summary>
		/// <param name="rb">Eintragsliste als ResultBuffer</param>
		[AcRxClass.LispFunction("xplangml_geom_asgml")]
		public static Object LispScXPlanGMLGeomAsGml(AcDb.ResultBuffer rb)
		{
			WriteLog("xplangml_geom_asgml", rb);
			if (rb != null)
			{
				var buf = new TypedValueCollection(rb);
				AcDb.ObjectIdCollection geoms = new AcDb.ObjectIdCollection();
				// Defaults are 2 for pDim and 3 for zDim; integer arguments can override them.
				int zDim = 3;
				int pDim = 2;
				int paraIndex = 0;
				GeometryType gtype = GeometryType.Unknown;
				string srsName = null;
				string freeString = null;
				AcGeo.Point3d pos = AcGeo.Point3d.Origin;
				// Each collected object sets gtype from its DXF class, so with mixed objects the
				// last one decides. Dictionaries are kept with type Unknown, and any other class
				// aborts the whole call with an exception.
				Action<AcDb.ObjectId> checkMember = delegate(AcDb.ObjectId geom)
				{
					switch (geom.ObjectClass.DxfName)
					{
						case "DICTIONARY":
							gtype = GeometryType.Unknown;
							break;
						case "MTEXT":
						case "TEXT":
						case "POINT":
						case "INSERT":
							gtype = GeometryType.Point;
							break;
						case "LINE":
						case "2DPOLYLINE":
						case "POLYLINE":
						case "LWPOLYLINE":
						case "DIMENSION":
							gtype = GeometryType.Polyline;
							break;
						default:
							throw new ArgumentException("Die Art der Geometrie kann nicht verarbeitet werden: " + geom.ObjectClass.DxfName + "!");
					}
					geoms.Add(geom);
				};
				for (int pos_i = 0; pos_i < buf.Count; pos_i++)
				{
					AcDb.TypedValue elem = buf[pos_i];
					if (elem.IsTypeOf(AcRxClass.LispDataType.ObjectId))
					{
						checkMember((AcDb.ObjectId)elem.Value);
					}
					else if (elem.IsTypeOf(AcRxClass.LispDataType.ListBegin))
					{
						// Inside a nested list only ObjectIds are collected; other items are
						// skipped until the list end.
						do
						{
							pos_i++;
							if (buf[pos_i].IsTypeOf(AcRxClass.LispDataType.ObjectId))
								checkMember((AcDb.ObjectId)buf[pos_i].Value);
						}
						while (!buf[pos_i].IsTypeOf(AcRxClass.LispDataType.ListEnd));
					}
					else if (elem.IsTypeOf(AcRxClass.LispDataType.Point3d))
					{
						// A 3D or 2D point sets the position and forces point type; a 2D point
						// gets Z = 0.
						pos = (AcGeo.Point3d)elem.Value;
						gtype = GeometryType.Point;
					}
					else if (elem.IsTypeOf(AcRxClass.LispDataType.Point2d))
					{
						AcGeo.Point2d value = (AcGeo.Point2d)elem.Value;
						pos = new AcGeo.Point3d(value.X, value.Y, 0);
						gtype = GeometryType.Point;
					}
					else if (elem.IsTypeOf(AcRxClass.LispDataType.Text))
					{
						string s = (elem.Value).ToString().Trim();
						// Text starting with URN: or EPSG: is taken as the SRS name as is,
						// SRSNAME=... has its quoted value extracted, and any other text is taken
						// as the gml:id.
						if (s.ToUpper().StartsWith("URN:") || s.ToUpper().StartsWith("EPSG:"))
							srsName = s;
						else if (s.ToUpper().StartsWith("SRSNAME="))
							srsName = s.Split('=')[1].Trim('"');
						else
							freeString = s;
					}
					else if (buf[pos_i].IsTypeOf(AcRxClass.LispDataType.Int16) || buf[pos_i].IsTypeOf(AcRxClass.LispDataType.Int32))
					{
						// Integers are positional: the first is the geometry type code, the second
						// pDim, the third zDim. Further integers only raise the counter and are
						// ignored.
						int val = System.Convert.ToInt32(elem.Value);
						if (paraIndex == 0) gtype = (GeometryType)val;
						else if (paraIndex == 1) pDim = val;
						else if (paraIndex == 2) zDim = val;
						paraIndex++;
					}
					else
						throw new ArgumentException("Das Argument ist ungültig: " + ((elem.Value) == null ? "null" : (elem.Value).ToString()) + "!");
				}

				// 2. gibt es Geometrie-Objekte? Wenn ja, dann erstelle daraus die Koordinaten
				string ret = null;
				// Collected objects take precedence over a position; a point position is used only
				// when no object was given. Otherwise the result is nil.
				if (geoms.Count > 0)
				{
					ret = GMLWriter.Get(geoms, gtype, srsName, freeString, pDim, zDim);
				}
				// 3. gibt es eine Position?
				else if (gtype == GeometryType.Point)
				{
					ret = GMLWriter.Get(pos, srsName, freeString, pDim, zDim);
				}
				return ret;
			}
			return null;
		}

		/// <summary>
		/// Parst einen GML-String und erzeugt ein ResultBuffer daraus
		/// [GML-String -> Geom] = "xplangml_geom_fromgml"
		/// </summary>
		/// <param name="rb">GML-String und optional "T"-Atom, wenn die Punkte auch erzeugt werden sollen</param>
		/// <returns>Wenn drawdata nicht gesetzt wurde, dann wird die Struktur [GeometryType,[Position],[Kurvensegment1],[Kurvensegment2],[...]] zurückgegeben</returns>
		[AcRxClass.LispFunction("xplangml_geom_fromgml")]
		public static Object LispScXPlanGMLGeomFromGml(AcDb.ResultBuffer rb)
		{
			WriteLog("xplangml_geom_fromgml", rb);
			var buf = new TypedValueCollection(rb);

			bool drawdata = false;
			// The T test runs only in the two-argument case, so drawdata is true only for (gml T);
			// any other shape returns nil.
			if ((buf.Count == 1 && buf[0].IsTypeOf(AcRxClass.LispDataType.Text)) || (buf.Count == 2 && buf[0].IsTypeOf(AcRxClass.LispDataType.Text) && (drawdata = buf[1].IsTypeOf(AcRxClass.LispDataType.T_atom))))
			{
				// Ist das 2. Argument T, dann werden die Objekte gezeichnet
				var reader = new GMLReader((buf[0].Value).ToString());
				// An unparsable GML string returns nil before anything is drawn.
				if (!reader.IsValid)
					return null;

				if (drawdata)
				{
					TypedValueCollection result = new TypedValueCollection();
					TransactionHelper.Run(delegate(AcDb.Transaction oTrans)
					{
						// Model space is opened for write inside one transaction, so all new
						// entities are committed together or not at all.
						AcDb.BlockTable tt = oTrans.GetObject(Docs.CurrentDb.BlockTableId, AcDb.OpenMode.ForRead) as AcDb.BlockTable;
						AcDb.BlockTableRecord ms = oTrans.GetObject(tt[AcDb.BlockTableRecord.ModelSpace], AcDb.OpenMode.ForWrite) as AcDb.BlockTableRecord;

						// Punkt
						if (reader.GeometryType == GeometryType.Point)
						{
							// A point is drawn as a circle of radius 5 around the position, and
							// its object id is returned.
							AcDb.Circle c = new AcDb.Circle(reader.Position, AcGeo.Vector3d.ZAxis, 5);
							result.Add(ms.AppendEntity(c));
							oTrans.AddNewlyCreatedDBObject(c, true);
						}
						// Polylinie
						else
						{
							foreach (PlineSegmentCollection pslist in reader.Curves)
								result.Add(pslist.Draw(oTrans));
						}
					});
					return result.ToResultBuffer();
				}
				else
				{
					var ret = new TypedValueCollection();
					ret.AddListBegin();

					// Without drawing, the list starts with the numeric geometry type, followed by
					// the position for points or one sublist per curve for polylines and polygons.
					ret.Add((int)reader.GeometryType);

					// Erstelle die GeometrieKoordinaten
					if (reader.GeometryType == GeometryType.Point)
						ret.Add(reader.Position);

					if (reader.GeometryType == GeometryType.Polyline || reader.GeometryType == GeometryType.Polygon)
					{
						foreach (PlineSegmentCollection pslist in reader.Curves)
						{
							ret.AddListBegin();
							ret.AddRange(pslist.AsList());
							// AsList gives segments by their start points, so a closed curve gets
							// its end point again with bulge 0 to repeat the closing vertex
							// explicitly.
							if (pslist.Closed) // Ist eine Polylinie geschlossen, dann muss der letzte Punkt noch einmal angefügt werden
							{
								ret.AddListBegin();
								// Group code XCoordinate with a following 42 (bulge) pair matches
								// the per-vertex shape that AsList produces.
								ret.Add(new AcDb.TypedValue((int)AcDb.DxfCode.XCoordinate, pslist.Last.End));	// Endpunkt
								ret.Add(new AcDb.TypedValue(42, 0.0));	// bulge
								ret.AddListEnd();
							}
							ret.AddListEnd();
						}
					}

					ret.AddListEnd();

					return (rb = ret.ToResultBuffer());
				}
			}

			return null;
		}

		#endregion

		#region xplangml_schema_list

		/// <summary>
		/// Gibt für jede XPlanGML-Datenbank den Dateinamen, die Version und die Pläne zurück
		/// [Schemaliste] = "xplangml_schema_list"
		/// </summary>
		/// <param name="rb">Übergabeargumente (leeres resultbuffer)</param>
		/// <returns>Je Datenbank: Dateiname, Version, alle Pläne</returns>
		[AcRxClass.LispFunction("xplangml_schema_list")]
		public static AcDb.ResultBuffer LispScXPlanGMLSchemaList(AcDb.ResultBuffer rb)
		{
			WriteLog("xplangml_schema_list", rb);
			// Works only without arguments; any argument returns nil.
			if (rb == null)
			{
				// Only database files directly in the product database folder matching
				// XPlanGML.V*.db are listed; files whose version query fails are left out.
				string[] files = Directory.GetFiles(ScProduct.ScProductDb, "XPlanGML.V*.db", SearchOption.TopDirectoryOnly);
				if (files != null && files.Length > 0)
				{
					var result = new TypedValueCollection();
					result.AddListBegin();
					string err;
					foreach (var file in files)
					{
						// A file is listed only if the version query returns a value without an
						// error text; other files are skipped silently.
						object obj = SQLite.ExecuteScalar(file, "select version from conv_version limit 1", out err);
						if (obj != null && string.IsNullOrEmpty(err))
						{
							result.AddListBegin();
							result.Add(file);
							result.Add(System.Convert.ToDouble(obj));

							// The plan rows are appended as records only when the query returns at
							// least one row; otherwise the sublist holds just file and version.
							System.Data.DataTable tbl = SQLite.Select(file, "select * from qry_PLANS", out err);
							if (tbl != null && tbl.Rows.Count > 0)
								result.AddRecords(tbl);

							result.AddListEnd();
						}
					}
					result.AddListEnd();

					// More than two items means at least one database sublist sits between the
					// outer list markers; an outer list with nothing in it returns nil.
					if (result.Count > 2)
					{
						rb = result.ToResultBuffer();
						return rb;
					}
				}
			}
			return null;
		}

		#endregion

		#region xplangml_export_table, xplangml_import_table

		/// <summary>
		/// Öffnet den TableExportDialog
		/// [TableExportDialog] = "xplangml_export_table"
		/// </summary>
		/// <param name="rb">Übergabeargumente</param>
		[AcRxClass.LispFunction("xplangml_export_table")]
		public static void LispScXPlanGMLExportTable(AcDb.ResultBuffer rb)
		{
			WriteLog("xplangml_export_table", rb);
			// With arguments the start value is SchemaVersion.Default, not the drawing's version,
			// and only a single numeric argument replaces it.
			SchemaVersion version = SchemaVersion.Default;

			if (rb == null)
				version = Settings.FromDrawing().Version;
			else
			{
				AcDb.TypedValue[] tvs = rb.AsArray();
				if (tvs.Length == 1 && (tvs[0].TypeCode == (short)AcRxClass.LispDataType.Int16 || tvs[0].TypeCode == (short)AcRxClass.LispDataType.Int32 || tvs[0].TypeCode == (short)AcRxClass.LispDataType.Double))
				{
					// Erstes Argument ist die Version
					version = SchemaVersion.Get(System.Convert.ToDouble(tvs[0].Value));
				}
			}

			using (Forms.ExportTableDialog dlgExportTable = new Forms.ExportTableDialog())
			{
				dlgExportTable.Version = version;
				dlgExportTable.ShowDialog();

				// As with the command, changed relations invalidate the cached object data.
				if (dlgExportTable.RelationsModified)
					ScObjDataXPlan.Reset();
			}
		}

		/// <summary>
		/// Öffnet den TableImportDialog
		/// [TableImportDialog] = "xplangml_import_table"
		/// </summary>
		/// <param name="rb">Übergabeargumente</param>
		[AcRxClass.LispFunction("xplangml_import_table")]
		public static AcDb.ResultBuffer LispScXPlanGMLImportTable(AcDb.ResultBuffer rb)
		{
			WriteLog("xplangml_import_table", rb);
			SchemaVersion version = SchemaVersion.Default;
			// Import schema id 1 is the default unless a second numeric argument gives another id;
			// a version argument without a schema id keeps that default.
			XImportSchema exchangeSchema = new XImportSchema(1);

			if (rb == null)
				version = Settings.FromDrawing().Version;
			else
			{
				AcDb.TypedValue[] tvs = rb.AsArray();
				// Only one or two arguments are read; longer lists keep the defaults and still
				// open the dialog.
				if (tvs.Length == 1 || tvs.Length == 2)
				{
					if (tvs[0].TypeCode == (short)AcRxClass.LispDataType.Int16 || tvs[0].TypeCode == (short)AcRxClass.LispDataType.Int32 || tvs[0].TypeCode == (short)AcRxClass.LispDataType.Double)
					{
						// Erstes Argument ist die Version
						version = SchemaVersion.Get(System.Convert.ToDouble(tvs[0].Value));
					}

					if (tvs.Length == 2 && (tvs[1].TypeCode == (short)AcRxClass.LispDataType.Int16 || tvs[1].TypeCode == (short)AcRxClass.LispDataType.Int32 || tvs[1].TypeCode == (short)AcRxClass.LispDataType.Double))
					{
						// Zweites Argument ist die Schema-Id
						exchangeSchema = new XImportSchema(System.Convert.ToInt32(tvs[1].Value));
					}
				}
			}

			using (Forms.ImportTableDialog dlgImportTable = new Forms.ImportTableDialog())
			{
				dlgImportTable.Version = version;
				dlgImportTable.SelectedSchema = exchangeSchema;
				dlgImportTable.ShowDialog();

				// The schema chosen in the dialog is read back and returned as an ID/NAME/DESC
				// record, whatever way the dialog was closed.
				exchangeSchema = dlgImportTable.SelectedSchema;

				var result = new DataRecord();
				result.Add("ID", exchangeSchema.Id);
				result.Add("NAME", exchangeSchema.Name);
				result.Add("DESC", exchangeSchema.Description);

				var tvc = new TypedValueCollection();
				tvc.AddRecord(result);
				return tvc.ToResultBuffer();
			}
		}

		#endregion

		#region xplangml_import_getcase

		/// <summary>
		/// Gibt den Geometrie-Fall einer Importtabelle zurück
		/// [xplangml_import_getcase] = "xplangml_import_getcase"
		/// </summary>
		/// <param name="rb">Übergabeargumente</param>
		/// <returns>ResultBuffer des Falls</returns>
		[AcRxClass.LispFunction("xplangml_import_getcase")]
		public static AcDb.ResultBuffer LispScXPlanGMLImportGetCase(AcDb.ResultBuffer rb)
		{
			AcDb.ResultBuffer result = null;
			WriteLog("xplangml_import_getcase", rb);
			SchemaVersion version = null;
			XImportSchema exchangeSchema = null;
			XFeature featureType = null;
			XCaseAttributes attributes = new XCaseAttributes();
			GeometryType geometryType = GeometryType.Unknown;

			// Lisp Funktion parst die Gemetrie-Typen und die entsprechenden Zuordnungen.
			// ( Versionsnr ImportSchemaId Featuertypname Gemetrietypcode ( FID FNAME | FID FVAL | ...) )
			if (!object.ReferenceEquals(rb, null))
			{
				var para = new TypedValueCollection(rb);
				if (para.Count > 0 && para.IsNumber(0))
					version = SchemaVersion.Get(System.Convert.ToDouble((para[0].Value)));
				else
					return null;
				// ImportschemaId
				int? importId = para.GetInt(1);
				if (importId != null)
					exchangeSchema = new XImportSchema(importId.Value);
				// FeaturetypName
				try
				{
					// With throwOnError an unknown feature name raises an exception; its message
					// goes to the command line and nil is returned.
					if ((para[2]).IsTypeOf(AcRxClass.LispDataType.Text))
						featureType = XFeature.ByName(version, (para[2]).Value.ToString(), throwOnError: true);

				}
				catch (Exception e)
				{
					Docs.CurrentEd.WriteMessage("\r\n" + e.Message);
					return null;
				}
				if (object.ReferenceEquals(featureType, null))
					return null;
				// Only features registered in the version's ObjectsForCases can have a case;
				// others return nil.
				if (!version.ObjectsForCases.Values.Contains(featureType.Name))
					return null;

				// GeometriterTyp
				int? geoType = para.GetInt(3);
				if (geoType.HasValue)
					geometryType = geoType.Value.ToGeometryType();
				
				// Attributliste
				int paraIndex = para.FindIndex(v => v.IsTypeOf(AcRxClass.LispDataType.ListBegin));
				if (paraIndex > 0)
				{
					string attname = null;
					string attvalue = null;
					int listeLevel = 1;
					Func<XFeatureAttribute, bool> attNameFunc = null;
					do
					{
						paraIndex++;
						var item = para[paraIndex];
						if (item.IsTypeOf(AcRxClass.LispDataType.ListEnd) || item.IsTypeOf(AcRxClass.LispDataType.DottedPair))
						{
							// An attribute is added only when both name and value have more than
							// one character; closing a pair or list then resets both for the next
							// entry.
							if (item.IsTypeOf(AcRxClass.LispDataType.DottedPair) && 
								!object.ReferenceEquals(attname,null) && attname.Length > 1 &&
								!object.ReferenceEquals(attvalue, null) && attvalue.Length > 1)
							{
								// Suche nach dem ersten Auftreten
								XFeatureAttributes atts = featureType.Attributes;
								if (attNameFunc == null)
									attNameFunc = ((a) => { return a.Name.ToUpper() == attname.ToUpper(); });

								// Only attributes that exist on the feature are kept; unknown
								// names are dropped without an error.
								XFeatureAttribute att = atts.FirstOrDefault(attNameFunc);
								if (!object.ReferenceEquals(att, null))
								attributes.Add(new XCaseAttribute(version, att, attvalue));
							}
							listeLevel--;
							attname = null;
							attvalue = null;
						}
						else if (item.IsTypeOf(AcRxClass.LispDataType.ListBegin))
							listeLevel++;
						else if (item.IsTypeOf(AcRxClass.LispDataType.Text) && listeLevel == 2 && object.ReferenceEquals(attname, null))
						{
							attname = (item.Value).ToString();
							// A prefix before the last colon is removed, e.g. \"ns:name\" becomes
							// \"name\", so prefixed and plain names match the same feature
							// attribute.
							if (attname.Contains(':'))
								attname = attname.Split(':').Last();
						}
						else if (item.IsTypeOf(AcRxClass.LispDataType.Text) && listeLevel == 2 &&
							!object.ReferenceEquals(attname, null) && attname.Length > 1 && object.ReferenceEquals(attvalue, null))
						{
							attvalue = (item.Value).ToString();
						}

					}
					while (listeLevel > 0);
				}

				try
				{
					// Geometriefall suchen 
					XCase theCase = XCase.GetOrCreateFor(version, featureType, geometryType, attributes);

					if (theCase != null && theCase.Id > 0)
					{
						// wenn ein Geometriefall gefunden wurde ist die exchangeSchema definiert
						var exchange = new XExchange(version, exchangeSchema, theCase);

						// Schemabeschreibung und Geometriefallbeschreibung in einen ResultBuffer verpacken
						var ret = new TypedValueCollection(exchange.AsRecord());
						result = ret.ToResultBuffer();
					}
				}
				catch (Exception e)
				{
					// Errors are printed and also logged through ScError, then nil is returned
					// because result is still null.
					Docs.CurrentEd.WriteMessage(e.Message + "\r\n" + e.StackTrace);
					ScError.Add("LispScXPlanGMLImportGetCase", e.Message + "\r\n" + e.StackTrace, "Meldung");
				}
				

				return result;
			}
			return null;
		}

		#endregion

		#region xplangml_selectcity

		/// <summary>
		/// Opens the city selection dialog, only when called without arguments. If the user
		/// confirms with OK and the chosen city is valid, the city is returned as a list built from
		/// its dictionary; otherwise nil.
		/// </summary>
		[AcRxClass.LispFunction("xplangml_selectcity")]
		public static AcDb.ResultBuffer LispScXPlanGMLSelectCity(AcDb.ResultBuffer rb)
		{
			WriteLog("xplangml_selectcity", rb);
			if (rb == null)
			{
				using (City.CityItemSelectionDialog form = new City.CityItemSelectionDialog())
				{
					if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						City.CityItem ci = form.SelectedCity;
						if (ci.IsValid)
						{
							rb = ci.AsDictionary().CreateResultBuffer();
							return rb;
						}
					}
				}
			}
			return null;
		}

		#endregion
	}
}
