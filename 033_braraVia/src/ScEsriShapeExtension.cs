using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Windows;
using braraVia.Properties;
using braraVia.AutoCAD;
using braraVia.Analyse;
using braraVia.Common;
using braraVia.SelraTix;
using braraVia.SelraTix.DalroNia;

namespace braraVia
{
	public class ScEsriShapeExtension : IExtensionApplication
	{

		#region Functions (5) 

		// Define a Lisp function.
		[LispFunction("selratix_nutzwert_export")]
		public static Object LispScNutzwertExport(ResultBuffer rbArgs)
		{
			// Lisp entry point. Returns the path of the written shapefile, or null when the
			// arguments are missing or malformed, or when no fields or objects were read.
			WriteLog("selratix_nutzwert_export", rbArgs);

			if (rbArgs == null) return null;

			// Die erste Liste hat diese Struktur:
			// ((MEASURES . ( (<feldname1> . <feldtyp1>) (<feldname2> . <feldtyp2>) ...) )
			// Also: zwei mal CONS/Schwanzpunktpaar, Symbolnamen und Liste mit Schwanzpunktpaar
			// Je nach Feldtyp kommt dann die Feldbreite noch dazu
			// Wir brauchen einen Ganzzahlwert als DxfCode = 5003, der jeweils auf einen String als Feldname
			// als DxfCode = 5005 folgt.
			// Die Liste besteht also aus abwechselnd DxfCode = 5003, Integer und DxfCode = 5005, String
			TypedValue[] rgArgs = rbArgs.AsArray();
			// Maps field name to type code. Add throws on a duplicate field name.
			Dictionary<string, int> dicFields = new Dictionary<string,int>();

			// i is shared by both loops, so the second list is read from where the first one
			// stopped.
			int i = 0;
			// iIn counts open lists. Each loop ends when it drops back to zero.
			int iIn = 0;
			int iF = 0;
			string strF = null;
			do
			{
				TypedValue oArg = rgArgs[i++];
				if (oArg.TypeCode == (int)LispDataType.ListBegin)
					iIn++;
				else if (oArg.TypeCode == (int)LispDataType.Text)
					strF = oArg.Value.ToString();
				else if (oArg.TypeCode == (int)LispDataType.Int16)
					iF = Convert.ToInt32(oArg.Value);
				else if (oArg.TypeCode == (int)LispDataType.ListEnd)
					iIn--;
				else if (oArg.TypeCode == (int)LispDataType.DottedPair)
				{
					// A pair is kept only with a non-empty name and a positive type code.
					// Otherwise it is dropped without notice.
					if (!string.IsNullOrEmpty(strF) && iF > 0)
						dicFields.Add(strF, iF);

					strF = null;
					// The dotted-pair end also closes its sublist, so it lowers the depth like a
					// list end.
					iIn--;
					iF = 0;
				}
			} while (iIn > 0);

			// Die zweite Liste hat da drin so viele Sublisten, wie es Polygone gibt, ansonsten dir selbe Stuktur wie
			// beim ersten Mal, also Namen und Liste mit Schwanzpunktpaar. 
			// Wir legen die Polygonobjektid vorher fest.

			// Einlesen mit TypeCode 5006, dann ObjectId, TC = 5016 für Liste, TC = 5005, String für Feldname,
			// TC = 5001, Zahl oder TC = 5006, dann ObjectId für Polygonobjekt.
			// Listenende für ganze Liste: 5017, Punktpaarende 5018 (Ergebis: Wert oder TC = 5019 wenn kein Wert)

			Dictionary<ObjectId, DataRecord> dicObjects = new Dictionary<ObjectId, DataRecord>();
			string strName = null;
			object oValue = null;
			ObjectId nObj = ObjectId.Null;
			DataRecord dtFields = null;
			do
			{
				TypedValue oArg = rgArgs[i++];
				if (oArg.TypeCode == (int)LispDataType.ListBegin)
					iIn++;
				else if (oArg.TypeCode == (int)LispDataType.ObjectId)
				{
					// An object id is accepted only at depth 2, at the start of an object's
					// sublist. Anywhere else the whole call returns null.
					if (iIn == 2)
					{
						nObj = (ObjectId)oArg.Value;
						dtFields = new DataRecord();
					}
					else
						return null;
				}
				else if (iIn == 3 && oArg.TypeCode == (int)LispDataType.Text)
				{
					strName = oArg.Value.ToString();
					// Depth 4 marks "name read, value expected". The value, or a list end without
					// a value, brings it back to 3.
					iIn++;
				}
				else if (iIn == 4 && (oArg.TypeCode == (int)LispDataType.Text ||
								oArg.TypeCode == (int)LispDataType.Int16 ||
								oArg.TypeCode == (int)LispDataType.Double ||
								oArg.TypeCode == (int)LispDataType.Nil))
				{
					// Nil leaves oValue null, so the field is skipped when the pair closes.
					if (oArg.TypeCode != (int)LispDataType.Nil)
						oValue = oArg.Value;
					iIn--;
				}
				else if (oArg.TypeCode == (int)LispDataType.DottedPair ||
						(oArg.TypeCode == (int)LispDataType.ListEnd && iIn == 4))
				{
					// Fields without a value are not added to the record.
					if (nObj != ObjectId.Null && !string.IsNullOrEmpty(strName) && oValue != null)
						dtFields.Add(strName, oValue);

					strName = null;
					iIn--;
					// A list end without a value also closes the field sublist itself.
					if (oArg.TypeCode == (int)LispDataType.ListEnd)
						iIn--;
					oValue = null;
				}
				else if (oArg.TypeCode == (int)LispDataType.ListEnd)
				{
					iIn--;
					// Depth 1 means an object's sublist has just closed. Add throws if the same
					// object id appears twice.
					if (iIn == 1)
					{
						dicObjects.Add(nObj, dtFields);
						dtFields = null;
						nObj = ObjectId.Null;
					}
				}
				else if (iIn == 3 || iIn == 4)
					return null;

			} while (iIn > 0);

			// Nothing is written unless at least one field and one object were read.
			if (dicFields.Count > 0 && dicObjects.Count > 0)
			{
				string file = string.Empty;
				// Open must come before AddObjects, because Open creates the file and writes the
				// field definitions from dicFields.
				using (UrbanMeasureExporter oExporter = new UrbanMeasureExporter(dicFields))
				{
					oExporter.Open();
					file = oExporter.Filename;
					oExporter.AddObjects(dicObjects);
					oExporter.Close();
				}

				return file;
			}
			else
				return null;
		}

		public void Initialize()
		{
			// Den grafischen Editor holen.
			Document doc = Docs.CurrentDoc;
			Editor oEd = doc.Editor;

			oEd.WriteMessage("\n" + Properties.Version.Name + "-Erweiterung für ESRI Shape-Export wird geladen...");
		}

		public void Terminate()
		{
			// Nothing is done here for the moment...
		}

		static private void WriteLog(string strLisp, ResultBuffer rb)
		{
			ScError.AddLisp(strLisp, rb == null ? "<leer>" : rb.AsString());
		}

		/// <summary>
		/// Exports the selection into up to three shapefiles (areas, lines, symbols), plus a DWG
		/// and a DXF of the objects that could not be converted, then opens the folder of the first
		/// file.
		/// </summary>
		[CommandMethod("Sc2Shape")]
		[CommandMethod("hippo-zu-esri")]
		public static void CmdSc2Shape()
		{
			PromptSelectionResult pr = Docs.CurrentEd.GetSelection();
			if (pr.Status != PromptStatus.OK || pr.Value.Count == 0)
				return;

			QuantityReport qty = new QuantityReport(Docs.CurrentDoc);
			qty.Analyse(pr.Value.GetObjectIds());
			if (qty.HasResult == false)
				return;

			using (ProgressMeter oMeter = new ProgressMeter())
			{
				List<string> files = new List<string>();
				try
				{
					// Gültige Flächenobjekte ermitteln
					if (qty.ValidPolygons.Count > 0)
					{
						oMeter.SetLimit(qty.ValidPolygons.Count);
						oMeter.Start("Ich exportiere die Polygone...");

						using (PolygonExporter oExporter = new PolygonExporter(Docs.CurrentDoc))
						{
							oExporter.Open();
							files.Add(oExporter.Filename);

							foreach (QuantityReportGeometry poly in qty.ValidPolygons)
							{
								oMeter.MeterProgress();
								oExporter.AddObject(poly);
							}

							oExporter.Close();
						}

						oMeter.Stop();
					}

					// Gültige Linienobjekte ermitteln
					if (qty.ValidPolylines.Count > 0)
					{
						oMeter.SetLimit(qty.ValidPolylines.Count);
						oMeter.Start("Ich exportiere die Polylinien...");

						using (PolylineExporter oExporter = new PolylineExporter(Docs.CurrentDoc))
						{
							oExporter.Open();
							files.Add(oExporter.Filename);

							foreach (QuantityReportGeometry line in qty.ValidPolylines)
							{
								oMeter.MeterProgress();
								oExporter.AddObject(line);
							}

							oExporter.Close();
						}

						oMeter.Stop();
					}

					// Gültige Punkt-/Symbolobjekte ermitteln
					if (qty.ValidSymbolsOrPPOs.Count > 0)
					{
						oMeter.SetLimit(qty.ValidSymbolsOrPPOs.Count);
						oMeter.Start("Ich exportiere die Symbole...");

						using (PointExporter oExporter = new PointExporter(Docs.CurrentDoc))
						{
							oExporter.Open();
							files.Add(oExporter.Filename);

							foreach (QuantityReportGeometry symbol in qty.ValidSymbolsOrPPOs)
							{
								oMeter.MeterProgress();
								oExporter.AddObject(symbol);
							}

							oExporter.Close();
						}

						oMeter.Stop();
					}

					// Ungültige Objekte ermitteln
					if (qty.GraphicObjects.Count > 0)
					{
						// An unsaved drawing has no directory in its name, so DWGPREFIX is used
						// instead.
						string path = Path.GetDirectoryName(qty.Document.Name);
						if (string.IsNullOrEmpty(path))
							path = Application.GetSystemVariable("DWGPREFIX").ToString();

						string file = Path.Combine(path, Path.GetFileNameWithoutExtension(qty.Document.Name) + "_rest.dwg");
						files.Add(file);

						ObjectIdCollection ids = new ObjectIdCollection(qty.GraphicObjects.Select(o => o.ScObj.ObjectId).ToArray());
						// New database without a document. Wblock copies only the listed objects
						// into it. Example: "plan.dwg" gives "plan_rest.dwg".
						using (Database oDwg = new Database(true, false))
						{
							qty.Document.Database.Wblock(oDwg, ids, Point3d.Origin, DuplicateRecordCloning.Ignore);
							oDwg.SaveAs(file, true, DwgVersion.Current, null);
						}

						// The DXF is produced from the saved DWG, so it is only written if that
						// file exists.
						if (File.Exists(file))
						{
							using (Database oDwg = new Database(false, true))
							{
								string outfile = Path.ChangeExtension(file, "dxf");
								// CloseInput(true) reads the whole file into memory and releases
								// the DWG before the DXF is written next to it.
								oDwg.ReadDwgFile(file, FileOpenMode.OpenTryForReadShare, true, null);
								oDwg.CloseInput(true);
								// R12 format (AC1009) with 8 decimal places.
								oDwg.DxfOut(outfile, 8, DwgVersion.AC1009);
								files.Add(outfile);
							}
						}
					}

					if (files.Count > 0)
					{
						qty.Document.Editor.WriteMessage("\r\n"
							+ "Ich habe die folgenden Dateien erzeugt: \r\n"
							+ "- " + string.Join("\r\n- ", files.ToArray())
						);
						// files[0] is the first file written. All outputs here go to the drawing's
						// folder.
						Process.Start(Path.GetDirectoryName(files[0]));
					}
				}
				catch (System.Exception ex)
				{ qty.Document.Editor.WriteMessage("\nFehler: " + ex.Message); }
				finally { oMeter.Stop(); }
			}
		}

		#endregion Functions 
	}
}
