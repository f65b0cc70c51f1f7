/*
 * Writes analysis results from the current drawing into SQLite files in the project's drawing data
 * directory, each named after the drawing file plus a fixed suffix. There are three exports: a
 * measurement table whose columns come from the data itself, a summary table built from the
 * drawing's objects, and an overlap table built from computed overlap areas. The summary path runs
 * through a chain of overloads: object ids become sorted ScCodes, then ScObj instances, then
 * DataRecords, and finally a file. Each export first deletes any existing file at the target path,
 * then creates a new database, runs a create statement and inserts the records. Each returns the
 * file path, or null when the database could not be created or there was nothing to export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;

using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;

using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix;
using braraVia.ADO;
using braraVia.Forms;

using braraVia.Properties;
using braraVia.Resources;

using Autodesk.AutoCAD.Runtime;

namespace braraVia.Analyse
{
    public static partial class Export
    {
        public static string UrbanMeasurementTablename
        {
            get { return Path.Combine(braraVia.SelraTix.Projects.GetDrawingDataDir(braraVia.AutoCAD.Docs.CurrentFile),
            String.Concat(Path.GetFileNameWithoutExtension(braraVia.AutoCAD.Docs.CurrentFile), "_nutzwert.sqlite")); }
        }

        /// <summary>
        /// The columns are taken from the keys of the first record only, each typed varchar2(255),
        /// after an autoincrement ID. For example, a first record with keys A and B gives "create
        /// table UrbanMeasurement (ID integer not null primary key autoincrement unique,A
        /// varchar2(255),B varchar2(255))". An empty list gives a table with only ID.
        /// </summary>
        public static string UrbanMeasurementDatabase(string strDestFile, DataRecords lstData)
        {
            if (string.IsNullOrEmpty(strDestFile)) strDestFile = UrbanMeasurementTablename;
            // Removing the old file means the create statement always runs against a new database,
            // so a table of the same name cannot already exist.
            if (File.Exists(strDestFile)) File.Delete(strDestFile);

            string strError;
            if (SQLite.Create(strDestFile))
            {
                string strStatement = "create table UrbanMeasurement (ID integer not null primary key autoincrement unique";
                if (lstData.Count > 0) foreach (var item in lstData[0]) strStatement += ("," + item.Key + " varchar2(255)");
                strStatement += ")";
                SQLite.Execute(strDestFile, strStatement, out strError);
                IEnumerable<int> arrErrors;
                SQLite.Insert(strDestFile, "UrbanMeasurement", lstData, out strError, out arrErrors);
                return strDestFile;
            }
            else
                return null;

        }

        #region Berichte

        /// <summary>
        /// The progress meter advances once per id. Ids for which GetScCode returns null are
        /// dropped, so the result can be shorter than the input. The result is sorted by Comb using
        /// the project's own comparison.
        /// </summary>
        public static ScCodes ReportSummary(ObjectId[] arrObjects)
        {
            ScCodes arrScCode = new ScCodes();

            ProgressMeter pm = new ProgressMeter();
            pm.Start(String.Concat("Ich analysiere ", arrObjects.Length, " ", braraVia.Properties.Version.Name, "-Objekte: "));
            pm.SetLimit(arrObjects.Length);

            foreach (ObjectId oid in arrObjects)
            {
                pm.MeterProgress();
                ScCode scCode = ScObj.GetScCode(oid);
                if (scCode != null) arrScCode.Add(scCode);
            }
            pm.Stop();
            pm.Dispose();

            arrScCode.Sort((Obj1, Obj2) => braraVia.Common.Convert.CompareTo(Obj1.Comb, Obj2.Comb));

            return arrScCode;
        }

        /// <summary>
        /// Selects every object in the current editor that matches Filter.AllScObj. A failed,
        /// cancelled or empty selection yields an empty list, never null.
        /// </summary>
        public static ScCodes ReportSummary()
        {
            ScCodes arrScCode = new ScCodes();
            // Selection set with all SelraTix objects.
            PromptSelectionResult selResult = Docs.CurrentEd.SelectAll(new SelectionFilter(Filter.AllScObj));
            if (selResult != null && selResult.Status == PromptStatus.OK && selResult.Value.Count > 0)
                arrScCode = ReportSummary(selResult.Value.GetObjectIds());
            return arrScCode;
        }


        #region SQLite

        public static string ReportSummaryDatabaseName
        {
            get { return Path.Combine(braraVia.SelraTix.Projects.GetDrawingDataDir(braraVia.AutoCAD.Docs.CurrentFile),
                String.Concat(Path.GetFileNameWithoutExtension(braraVia.AutoCAD.Docs.CurrentFile), "_stat_ov.sqlite")); }
        }

        /// <summary>
        /// Produces one record per object with nine fixed columns. If the profile id is not
        /// installed, both names get "Unbekannt..." placeholder text. If the profile is known but
        /// the object is not valid, only the object name gets the placeholder. A null or empty list
        /// returns null without touching any file.
        /// </summary>
        public static string ReportSummaryDatabase(string strDestFile, List<ScObj> lstObj)
        {
            if (lstObj != null && lstObj.Count > 0)
            {
                string strProfile, strObject;
                DataRecords lstData = new DataRecords();

                using (ProgressMeter pm = new ProgressMeter())
                {
                    pm.Start(String.Concat("Ich exportiere ", lstObj.Count, " Datensätze in die Datenbank: "));
                    pm.SetLimit(lstObj.Count);
                    foreach (ScObj obj in lstObj)
                    {
                        pm.MeterProgress();

                        DataRecord dicDataRecord = new DataRecord();
                        ObjectProfile prof = ObjectProfiles.Installed[obj.ScData.Prof];
                        if (prof != null)
                        {
                            strProfile = prof.Name;
                            strObject = obj.IsValid ? obj.Name : "Unbekanntes Objekt: " + obj.ScData.Code;
                        }
                        else
                        {
                            strProfile = "Unbekanntes Objektprofil: " + obj.ScData.Prof;
                            strObject = "Unbekanntes Objekt: " + obj.ScData.Code;
                        }

                        dicDataRecord.Add("PROF_ID", obj.ScData.Prof);
                        dicDataRecord.Add("PROF_NAME", strProfile);
                        dicDataRecord.Add("SC_ID", obj.ScData.Code);
                        dicDataRecord.Add("SC_NAME", strObject);
                        dicDataRecord.Add("CODE_SC7", obj.ScData.Comb);
                        dicDataRecord.Add("TOPOL", obj.Topology.ToInt());
                        dicDataRecord.Add("LEG1", obj.Legend1);
                        dicDataRecord.Add("LEG2", obj.Legend2);
                        dicDataRecord.Add("NUMBOFENT", obj.ScData.Count);
                        lstData.Add(dicDataRecord);
                    }
                    pm.Stop();
                }

                // Passes the destination unchanged; the DataRecords overload falls back to the
                // default summary file name when it is empty.
                return ReportSummaryDatabase(strDestFile, lstData);
            }
            else return null;
        }

        /// <returns>Ausgabedatei</returns>
        public static string ReportSummaryDatabase(string strDestFile, ScCodes lstCodes)
        {
            string strReturn = null;
            if (lstCodes.Count > 0)
            {
                // Sets the static ScObjData.UseList off before the objects are built from the
                // codes; this method leaves it off afterwards.
                ScObjData.UseList = false;
                List<ScObj> lstObj = new List<ScObj>();
                lstCodes.ForEach((oCode) => lstObj.Add(new ScObj(oCode)));
                strReturn = ReportSummaryDatabase(strDestFile,lstObj);
            }
            return strReturn;
        }


        /// <summary>
        /// A null array exports every matching object in the drawing; otherwise only the given ids
        /// are exported. Returns null when no codes were found.
        /// </summary>
        public static string ReportSummaryDatabase(string strDestFile, ObjectId[] arrObjects = null)
        {
            ScCodes lstSC;
            if (arrObjects == null)
                lstSC = ReportSummary();
            else
                lstSC = ReportSummary(arrObjects);

            if (lstSC != null && lstSC.Count > 0)
                return ReportSummaryDatabase(strDestFile, lstSC);
            else
                return null;
        }


        /// <summary>
        /// The table layout comes from the embedded CreateSummaryTable.sql resource. The insert
        /// targets the table "Summary", so that name and the record keys written above must match
        /// what the script creates.
        /// </summary>
        public static string ReportSummaryDatabase(string strDestFile, DataRecords lstData)
        {
            if (string.IsNullOrEmpty(strDestFile)) strDestFile = ReportSummaryDatabaseName;
            if (File.Exists(strDestFile)) File.Delete(strDestFile);

            string strError;
            if (SQLite.Create(strDestFile))
            {
                string strStatement = Resources.ResourceHelper.GetString("braraVia.Analyse.CreateSummaryTable.sql"); 
                SQLite.Execute(strDestFile, strStatement, out strError);
                IEnumerable<int> arrErrors;
                SQLite.Insert(strDestFile, "Summary", lstData, out strError, out arrErrors);
                return strDestFile;
            }
            else
                return null;
        }

        #endregion //of SQLite
        #endregion //Berichte



        #region Überlappungen

        /// <summary>
        /// Returns true if the file is absent afterwards. A failed delete, for example a locked
        /// file, is swallowed, so the caller gets false instead of an exception.
        /// </summary>
        public static bool ExportOverlapTableDelete(string strFile = null)
        {
            if (strFile == null) strFile = ExportOverlapTableName;
            if (!File.Exists(strFile)) return true;
            try
            {
                File.Delete(strFile);
            }
            catch { }
            if (!File.Exists(strFile)) return true;
            return false;
        }

        public static string ExportOverlapTableName
        {
            get { 
                return Path.Combine(braraVia.SelraTix.Projects.GetDrawingDataDir(braraVia.AutoCAD.Docs.CurrentFile),
                String.Concat(Path.GetFileNameWithoutExtension(braraVia.AutoCAD.Docs.CurrentFile), "_ovl.sqlite")); }
        }

        /// <summary>
        /// Each input record must carry the keys OV, O1, O2 and AREA. The output always goes to
        /// ExportOverlapTableName; there is no destination parameter.
        /// </summary>
        public static string ExportOverlapTable(DataRecords lstData)
        {
            if (lstData != null && lstData.Count > 0)
            {
                DataRecords lstRecords = new DataRecords();

                using (ProgressMeter pm = new ProgressMeter())
                {
                    pm.Start(String.Concat("Ich stelle die Daten von ", lstData.Count, " Ergebnisflächen zusammen: "));
                    pm.SetLimit(lstData.Count);
                    foreach (DataRecord rec in lstData)
                    {
                        pm.MeterProgress();
                        DataRecord dicRec = new DataRecord();

                        string ov = rec["OV"].ToString();
                        string o1 = rec["O1"].ToString();
                        string o2 = rec["O2"].ToString();
                        double area = System.Convert.ToDouble(rec["AREA"]);

                        // A remainder record keeps only the OV handle and a negative area. For
                        // example, AREA 12.5 becomes -12.5 here, while an overlap record keeps
                        // 12.5 and is stored as Math.Abs of its area.
                        if (o1 == "" || o2 == "") // Restiegel ist aktiv/berechnet
                        {
                            dicRec.Add("AREA", -1.0 * Math.Abs(area)); // -1 setzen, damit Leerflächen im layout_f nicht 99% betragen...
                            dicRec.Add("HANDLE_OVL", ov);
                        }
                        else // Die beiden Überlappungen
                        {
                            dicRec.Add("AREA", Math.Abs(area));
                            dicRec.Add("HANDLE_OVL", ov);
                            dicRec.Add("HANDLE_P1", o1);
                            dicRec.Add("HANDLE_P2", o2);

                            // Each part is resolved from its handle string to an ObjectId, so that
                            // its code, profile id, profile name and name can be stored alongside
                            // the handles.
                            ScObj oP1 = new ScObj(Objects.ToObjectId(o1));
                            ScObj oP2 = new ScObj(Objects.ToObjectId(o2));

                            dicRec.Add("CODE_NR_P1", oP1.ScData.Code);
                            dicRec.Add("CODE_NR_P2", oP2.ScData.Code);

                            dicRec.Add("ID_P1", oP1.ScData.Prof);
                            dicRec.Add("ID_P2", oP2.ScData.Prof);

                            dicRec.Add("PROFILE_P1", ObjectProfiles.NameOf(oP1.ScData.Prof));
                            dicRec.Add("PROFILE_P2", ObjectProfiles.NameOf(oP2.ScData.Prof));
                            dicRec.Add("TYPUS_P1", oP1.Name);
                            dicRec.Add("TYPUS_P2", oP2.Name);
                        }

                        lstRecords.Add(dicRec);

                    }
                    pm.Stop();
                }

                // The table comes from the CreateOverlapTable.sql resource, and the rows are
                // inserted into "OVL".
                string strDb = ExportOverlapTableName;
                if (File.Exists(strDb)) File.Delete(strDb);

                string strError;
                if (SQLite.Create(strDb))
                {
                    string strStatement = braraVia.Resources.ResourceHelper.GetString("braraVia.Analyse.CreateOverlapTable.sql"); ;
                    SQLite.Execute(strDb, strStatement, out strError);
                    IEnumerable<int> arrErrors;
                    SQLite.Insert(strDb, "OVL", lstRecords, out strError, out arrErrors);
                    return strDb;
                }
                else
                    return null;

            }
            else
            {
                ExportOverlapTableDelete(null); // Wenn alle OVLs entfernt wurden, muss die Datei auch gelöscht werden
                return null;
            }

        }

        #endregion //Überlappungen;
    }
}
