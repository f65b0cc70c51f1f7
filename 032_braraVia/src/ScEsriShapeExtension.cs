using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using braraVia.Analyse;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix;
using braraVia.SelraTix.DalroNia;

using braraVia.Properties;

namespace braraVia
{
    // Die Application definieren
    public class ScEsriShapeExtension : IExtensionApplication
    {
        //***************************************************************************
        //  die AutoCAD IExtensionApplication interfaces
        //  Terminate und Initialize
        //***************************************************************************
        //Funktion Initialisieren
        public void Initialize()
        {
            Docs.CurrentDoc.Editor.WriteMessage("\n" + Properties.Version.Name + "-Erweiterung für ESRI Shape-Export wird geladen...");
        }
        // Funktion Terminate
        public void Terminate()
        {
        }

        // LISP-Funktionen protokollieren
        private static void WriteLog(string strLisp, ResultBuffer rb)
        {
            // LISP-Funktion protokollieren
            ScError.AddLisp(strLisp, rb == null ? "<leer>" : rb.AsString());
        }
        
        /// <summary>
        /// Exports the selection to up to three shapefiles (areas, lines, symbols). All other
        /// graphic objects go to a DWG and DXF pair. Every file written is listed, and the folder
        /// of the first one is opened.
        /// </summary>
        [CommandMethod("Sc2Shape")]
        [CommandMethod("hippo-zu-esri")]
        public static void CmdSc2Shape()
        {
            // Auswahl ermitteln
            var SelRes = Docs.CurrentEd.GetSelection();

            // Wenn eine Auswahl vorhanden ist ...
            if ((SelRes.Status == PromptStatus.OK) && (SelRes.Value.Count > 0))
            {
                // Mengenauswertung anlegen
                var qr = new QuantityReport(Docs.CurrentDoc);

                // Auswahl analysieren starten
                qr.Analyse(SelRes.Value.GetObjectIds());

                // Wenn etwas zu berichten ist ...
                if (qr.HasResult == true)
                {
                    // Fortschrittsmeter erzeugen
                    using (var pm = new ProgressMeter())
                    {
                        // Output paths are kept in the order they are written. The first entry
                        // decides which folder is opened in Explorer.
                        var lstFiles = new List<string>();
                        try
                        {
                            // Wenn Polygone vorhanden sind ...
                            if (qr.ValidPolygons.Count > 0)
                            {
                                // Fortschrittanzeige für Polygone konfigurieren
                                pm.SetLimit(qr.ValidPolygons.Count);
                                // One meter is reused for every group. SetLimit comes before Start
                                // so the bar matches that group's count.
                                pm.Start("Ich exportiere die Polygone...");

                                // Alle Polygone exportieren
                                using (var PolExp = new PolygonExporter(Docs.CurrentDoc))
                                {
                                    // Open creates the shapefile and defines its fields, so this
                                    // must happen before the first AddObject.
                                    PolExp.Open();
                                    lstFiles.Add(PolExp.Filename);

                                    foreach (QuantityReportGeometry poly in qr.ValidPolygons)
                                    {
                                        pm.MeterProgress();
                                        PolExp.AddObject(poly);
                                    }

                                    PolExp.Close();
                                }
                                pm.Stop();
                            }

                            // Wenn Linien vorhanden sind ...
                            if (qr.ValidPolylines.Count > 0)
                            {
                                // Fortschrittanzeige für Polylinien konfigurieren
                                pm.SetLimit(qr.ValidPolylines.Count);
                                pm.Start("Ich exportiere die Polylinien...");

                                // Alle Linien exportieren
                                using (var LinExp = new PolylineExporter(Docs.CurrentDoc))
                                {
                                    LinExp.Open();
                                    lstFiles.Add(LinExp.Filename);

                                    foreach (QuantityReportGeometry line in qr.ValidPolylines)
                                    {
                                        pm.MeterProgress();
                                        LinExp.AddObject(line);
                                    }

                                    LinExp.Close();
                                }
                                pm.Stop();
                            }

                            // Wenn Symbole vorhanden sind ...
                            if (qr.ValidSymbolsOrPPOs.Count > 0)
                            {
                                // Fortschrittanzeige für Symbole konfigurieren
                                pm.SetLimit(qr.ValidSymbolsOrPPOs.Count);
                                pm.Start("Ich exportiere die Symbole...");

                                // Alle Symbole exportieren
                                using (var PntExp = new PointExporter(Docs.CurrentDoc))
                                {
                                    PntExp.Open();
                                    lstFiles.Add(PntExp.Filename);

                                    foreach (QuantityReportGeometry pnt in qr.ValidSymbolsOrPPOs)
                                    {
                                        pm.MeterProgress();
                                        PntExp.AddObject(pnt);
                                    }

                                    PntExp.Close();
                                }
                                pm.Stop();
                            }

                            // Wenn andere Objekte vorhanden sind ...
                            if (qr.GraphicObjects.Count > 0)
                            {
                                // Ausgabeverzeichnis bestimmen
                                string dir = Path.GetDirectoryName(qr.Document.Name);
                                // A drawing that was never saved has no folder in its name, so
                                // DWGPREFIX supplies the folder instead.
                                if (String.IsNullOrEmpty(dir)) dir = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("DWGPREFIX").ToString();
                                // Example: Plan.dwg gives Plan_rest.dwg in the same folder.
                                string sFile = Path.Combine(dir, Path.GetFileNameWithoutExtension(qr.Document.Name) + "_rest.dwg");
                                lstFiles.Add(sFile);

                                // Only these ids are copied into the new database by Wblock.
                                var ids = new ObjectIdCollection(qr.GraphicObjects.Select(o => o.ScObj.ObjectId).ToArray());

                                // andere Objekte in eigenes Projekt exportieren
                                using (var db = new Database(true, false))
                                {
                                    // Origin as base point keeps the coordinates unchanged. With
                                    // Ignore, records that already exist in the target keep their
                                    // definition.
                                    qr.Document.Database.Wblock(db, ids, Point3d.Origin, DuplicateRecordCloning.Ignore);
                                    db.SaveAs(sFile, true, DwgVersion.AC1032, null);
                                }
                                // exportiertes Projekt einlesen, um es für andere Schnittstellen zu nutzen
                                if (File.Exists(sFile) == true)
                                {
                                    //Dokument laden, um ggf. schon Fehler anzuzeigen
                                    using (var db = new Database(false, true))
                                    {
                                        string dxfFile = Path.ChangeExtension(sFile, "dxf");
                                        // The file just written is read back, so an error in it
                                        // surfaces here and ends up in the catch below.
                                        // CloseInput(true) loads everything and releases the file
                                        // before the DXF is written.
                                        db.ReadDwgFile(sFile, FileOpenMode.OpenForReadAndAllShare, true, null);
                                        db.CloseInput(true);
                                        // in DXF-Projekt exportieren, was die "kleinste" ASCII-Version ist ...
                                        db.DxfOut(dxfFile, 8, DwgVersion.AC1009);
                                        lstFiles.Add(dxfFile);
                                    }
                                }
                            }

                            // Wenn Dateien erzeugt wurden, diese anzeigen ...
                            if (lstFiles.Count > 0)
                            {
                                qr.Document.Editor.WriteMessage("\r\nIch habe die folgenden Dateien erzeugt: \r\n- " + String.Join("\r\n- ", lstFiles.ToArray()));
                                // Ausgabeverzeichnis im Windows Explorer öffnen ...
                                Process.Start(Path.GetDirectoryName(lstFiles[0]));
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // An error aborts the remaining groups. Files already written stay on
                            // disk but are not listed.
                            qr.Document.Editor.WriteMessage("\nFehler: " + ex.Message);
                        }
                        finally
                        {
                            // Stops the meter even after an error, in addition to the Stop at the
                            // end of each group.
                            pm.Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lisp-Funktion für Nutzwertausweisung.
        /// </summary>
        /// <param name="rbArgs"> Liste mit Fächerzählung (String) und Zone mit Object und DataRecord (Liste)
        /// <code>
        /// ( ("A" 1) ("B" 2) ) ( ("Zone" 42 ("Wert1" 47.11) ("Wert2" 0.99)) ("Zone" 43 ("Wert1" 07.11) ("Wert2" 1.99)) )
        /// </code></param>
        /// <returns>Dateiname</returns>
        [LispFunction("selratix_nutzwert_export")]
        public static object LispScNutzwertExport(ResultBuffer rbArgs)
        {
            // Log schreiben
            WriteLog("selratix_nutzwert_export", rbArgs);

            // Leere Argumentliste ignorieren.
            if (rbArgs == null) return null;

            // The arguments arrive as a flat array. In the code below, 5016 raises the nesting
            // level and 5017 lowers it, so level counts how many lists are open.
            TypedValue[] tvs = rbArgs.AsArray();
            // Fächer-Dictionary: Name / Anzahl
            var dFachers = new Dictionary<string, int>();
            // i runs across both loops: the second loop continues exactly where the first one
            // stopped.
            int i = 0;
            int level = 0;
            int fanzahl = 0;
            string fname = null;
            // Zonen-Dictionary: Object / DataRecord
            Dictionary<ObjectId, DataRecord> dZones;
            {
                // 
                // Erst Fächerzählung eintragen
                //
                do
                {
                    // The input must close every list it opens, because reading goes on until
                    // level is back at zero. That ends the first argument, the list of name/count
                    // pairs.
                    TypedValue tv = tvs[i++];
                    if (tv.TypeCode == 5016) ++level;
                    // Fächername
                    else if (tv.TypeCode == 5005) fname = tv.Value.ToString();
                    // Anzahl der Geometrien pro Fach
                    else if (tv.TypeCode == 5003) fanzahl = System.Convert.ToInt32(tv.Value);
                    // Ende der Fachliste (Liste oder gepunktetes Paar) oder der Liste, gefundene Daten am Dictionary hinterlegen
                    else if (tv.TypeCode == 5017 || tv.TypeCode == 5018)
                    {
                        // An entry is stored when the pair ends and has a name and a count above
                        // zero. A repeated name makes Add throw.
                        if (!String.IsNullOrEmpty(fname) && fanzahl > 0) dFachers.Add(fname, fanzahl);
                        --level;
                        fanzahl = 0;
                        fname = null;
                    }
                }
                while (level > 0);

                // Second argument: a list of zones, each holding an object id followed by field
                // pairs. Levels: 1 is the outer list, 2 a zone, 3 a field pair, and 4 means a name
                // was read and a value is expected.
                dZones = new Dictionary<ObjectId, DataRecord>();
                object oValue = null;
                ObjectId nZone = ObjectId.Null;
                DataRecord dZone = null;
                do
                {
                    TypedValue tv = tvs[i++];
                    // LevelUp
                    if (tv.TypeCode == 5016)
                    {
                        ++level;
                    }
                    // Objekt gefunden
                    else if (tv.TypeCode == 5006)
                    {
                        // Wenn wir zweiten Level sind, dann ist jetzt eine Zone dran.
                        if (level == 2)
                        {
                            // An object id is accepted only directly inside a zone. Anywhere else,
                            // the whole input is rejected with null.
                            nZone = (ObjectId)tv.Value;
                            dZone = new DataRecord();
                        }
                        // Sonst ist hier etwas nicht in Ordnung!
                        else return null;
                    }
                    // Feldname
                    else if ((level == 3) && (tv.TypeCode == 5005))
                    {
                        // Raising the level after the name is what lets the next token be read as
                        // the value.
                        fname = tv.Value.ToString();
                        ++level;
                    }
                    // Feldwert
                    else if ((level == 4) && (tv.TypeCode == 5005 || tv.TypeCode == 5003 || tv.TypeCode == 5001 || tv.TypeCode == 5019))
                    {
                        // A 5019 value leaves oValue null, so that field is dropped below. A 5003
                        // integer arrives as Int16 and is kept as the Int32 the exporter writes.
                        if (tv.TypeCode != 5019) oValue = tv.TypeCode == 5003 ? System.Convert.ToInt32(tv.Value) : tv.Value;
                        --level;
                    }
                    // Wenn das Objekt endet
                    else if ((tv.TypeCode == 5018) || ((tv.TypeCode == 5017) && (level == 3 || level == 4)))
                    {
                        // Wenn alle Daten am Dictionary ablegbar sind ...
                        if (nZone != ObjectId.Null && !String.IsNullOrEmpty(fname) && oValue != null)
                            dZone.Add(fname, oValue);
                        fname = null;
                        if ((tv.TypeCode == 5017) && (level == 4)) --level;
                        --level;
                        oValue = null;
                    }
                    // Wenn das Datenobjekt endet
                    else if (tv.TypeCode == 5017)
                    {
                        --level;
                        // Closing a zone list brings the level back to 1, and the zone is stored
                        // then. A repeated object id makes Add throw.
                        if (level == 1)
                        {
                            dZones.Add(nZone, dZone);
                            dZone = null;
                            nZone = ObjectId.Null;
                        }
                    }
                    else if ((level == 3) || (level == 4)) return null;
                }
                while (level > 0);
            }

            // Nothing is written unless there is at least one field definition and at least one
            // zone.
            if (dFachers.Count > 0 && dZones.Count > 0)
            {
                string sFile = String.Empty;
                using (var usme = new UrbanMeasureExporter(dFachers))
                {
                    usme.Open();
                    // The path is fixed in the constructor, so reading it before Close is fine.
                    sFile = usme.Filename;
                    usme.AddObjects(dZones);
                    usme.Close();
                }
                // The shapefile path goes back to LISP. The other paths return null.
                return sFile;
            }
            else return null;
        }
    }
}
