#region "Imports"
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

using braraVia.AutoCAD;
using braraVia.SelraTix;

#endregion

namespace braraVia.Analyse
{
    /// <summary>
    /// Die Klasse bereitet die zu analysierende AutoCAD-Zeichnung auf und stellt die Methoden
    /// und Eigenschaften zur Verfügung, um die Zeichnung analysieren und mit Fehlermarkierungen
    /// versehen zu können.
    /// </summary>
    public class Statistic
    {

        #region Shared Properties and Methods (9)
        /// <summary>
        /// Bekommt/setzt den Flag, ob bei der Analyse die sonderbehandelten Polygone mitgezählt werden sollen.
        /// </summary>
        public static bool ReadSonder
        {
            // Only the stored value 1 means true. Any other integer means false.
            get { return _ReadSonder == 1; }
            set { ReadSonderSet(value); }
        }

        /// <summary>
        /// Bekommt/setzt den Flag, ob bei der Analyse die fehlerhafte Polygone erkannt werden sollen.
        /// </summary>
        public static bool ReadErrors
        {
            // Only the stored value 1 means true. Any other integer means false.
            get { return _ReadErrors == 1; }
            set { ReadErrorsSet(value); }
        }

        /// <summary>
        /// Setzt das Kennzeichen, ob bei der Analyse die sonderbehandelten Polygone mitgezählt werden sollen.
        /// </summary>
        /// <param name="doRead">
        /// Kennzeichen, ob sonderbehandelte Polyogne mitgezählt werden.
        /// </param>
        /// <returns>
        /// Gibt das Analysekennzeichen der sonderbehandelten Polygone wieder zurück.
        /// </returns>
        /// <remarks>
        /// Diese Methode überträgt die Bedeutung des Analysekennzeichens der sonderbehandelten Polygone von Boolean
        /// in einen Integer.
        /// </remarks>
        public static int ReadSonderSet(bool doRead)
        {
            // The value is written to the registry first and then cached, so the property getter
            // and the stored setting stay the same from then on.
            int nAnalyse = doRead ? 1 : 0;
            ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticAnalyseSpecialTypus", nAnalyse);
            _ReadSonder = nAnalyse;
            return nAnalyse;
        }

        /// <summary>
        /// Setzt das Kennzeichen, ob bei der Analyse die fehlerhafte Polygone erkannt werden sollen.
        /// </summary>
        /// <param name="doRead">
        /// Kennzeichen, ob fehlerhafte Polyogne erkannt werden.
        /// </param>
        /// <returns>
        /// Gibt das Analysekennzeichen der fehlerhaften Polygone wieder zurück.
        /// </returns>
        /// <remarks>
        /// Diese Methode überträgt die Bedeutung des Analysekennzeichens der fehlerhaften Polygone von Boolean
        /// in einen Integer.
        /// </remarks>
        public static int ReadErrorsSet(bool doRead)
        {
            // The value is written to the registry first and then cached, so the property getter
            // and the stored setting stay the same from then on.
            int nAnalyse = doRead ? 1 : 0;
            ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticAnalysePolygonGeometry", nAnalyse);
            _ReadErrors = nAnalyse;
            return nAnalyse;
        }

        /// <summary>
        /// Liest das Kennzeichen, ob bei der Analyse die sonderbehandelten Polygone mitgezählt werden sollen.
        /// </summary>
        /// <returns>
        /// Gibt das Analysekennzeichen der sonderbehandelten Polygone wieder zurück.
        /// </returns>
        public static int ReadSonderGet()
        {
            // A missing value, or one of another registry type such as a string, counts as 0,
            // which switches the option off.
            int nAnalyse = 0;
            object y =
                ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticAnalyseSpecialTypus");
            if (y != null)
                if (y.GetType() == typeof(int))
                    nAnalyse = Convert.ToInt32(y);
            return nAnalyse;
        }

        /// <summary>
        /// Liest das Kennzeichen, ob bei der Analyse die fehlerhafte Polygone erkannt werden sollen.
        /// </summary>
        /// <returns>
        /// Gibt das Analysekennzeichen der fehlerhaften Polygone wieder zurück.
        /// </returns>
        public static int ReadErrorsGet()
        {
            // A missing value, or one of another registry type such as a string, counts as 0,
            // which switches the option off.
            int nAnalyse = 0;
            object y =
                ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticAnalysePolygonGeometry");
            if (y != null)
                if (y.GetType() == typeof(int))
                    nAnalyse = Convert.ToInt32(y);
            return nAnalyse;
        }
        #endregion
        #region Shared Properties and Methods -> AutoCAD-Helper (5)

        /// <summary>
        /// Instanziiert die Marker-Blöcke für mögliche Fehlermarkierungen.
        /// </summary>
        public static void InitMarkers()
        {
            Database oDb =
                Docs.CurrentDb;

            BlockDefCrosses =
                Symbols.GetOrCreateErrorCross(oDb);

            BlockDefDoubles =
                Symbols.GetOrCreateErrorDouble(oDb);
        }

        /// <summary>
        /// Löscht alle Fehlermarkierungen in der aktuellen Zeichnung
        /// </summary>
        public static void PurgeOldErrors()
        {
            PlineErrorMarkerCollection.RemoveAll(Docs.CurrentDoc, true);
        }

        internal static Transaction CurrentTransaction { get; set; }

        /// <summary>
        /// ObjectId der Blockdefinition der Fehlermarkierung Kreuze
        /// </summary>
        internal static ObjectId BlockDefCrosses { get; set; }

        /// <summary>
        /// ObjectId der Blockdefinition der Fehlermarkierung Doppelpunkt
        /// </summary>
        internal static ObjectId BlockDefDoubles { get; set; }
        #endregion
        #region Constructor

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Statistic" />-Klasse.
        /// </summary>
        /// <param name="oDoc">Zeichnung aus dem AutoCAD-Umfeld, die analysiert werden soll als Parameter</param>
        public Statistic(Document oDoc)
            : base()
        {
            _AcadDoc = oDoc;

            // The whole analysis, with its selection and progress meter, runs inside the
            // constructor, so creating an instance is expensive. It works on the current editor
            // and document, not on the oDoc passed in.
            this.Analyse();
        }
        #endregion

        #region Protected Fields (4)

        private Document _AcadDoc;
        private ScStatisticObjs _Objects = new ScStatisticObjs();
        private ScStatisticObjDefs _Used = new ScStatisticObjDefs();
        private String _SelectedNode = null;
        #endregion

        #region Private Fields (2)

        /// <summary>
        /// These static fields are read from the registry once, when the type is first used. A
        /// value changed in the registry later is only seen through ReadSonderSet or ReadErrorsSet.
        /// </summary>
        private static int _ReadSonder = ReadSonderGet();
        private static int _ReadErrors = ReadErrorsGet();
        #endregion

        #region Properties (6)

        /// <summary>
        /// Gibt das Exemplar der Zeichnung wieder zurück.
        /// </summary>
        public Document AcadDoc
        {
            get { return _AcadDoc; }
        }

        /// <summary>
        /// Gibt den Status wieder, dass gültige SelraTix-Objekte in der Liste vorhanden sind.
        /// </summary>
        public Boolean HasScObjects
        {
            get { return this.Objects.Count > 0; }
        }

        /// <summary>
        /// Gibt die Liste der gefundenen SelraTix-Objekte wieder zurück.
        /// </summary>
        public ScStatisticObjs Objects
        {
            get { return _Objects; }
        }

        /// <summary>
        /// Bekommt/setzt die Repräsentation der ausgewählten Knoten in der Statistik als Description
        /// </summary>
        public String SelectedNode
        {
            set
            {
                this._SelectedNode = value;
            }
            get
            {
                return this._SelectedNode;
            }

        }

        /// <summary>
        /// Gibt die Liste der verwendeten ScStatisticObjDefs wieder zurück
        /// </summary>
        public ScStatisticObjDefs UsedDefinitions
        {
            get { return _Used; }
        }

        /// <summary>
        /// Gibt die Liste der verwendeten ScStatisticProfs wieder zurück
        /// </summary>
        public ScStatisticProfs UsedProfiles
        {
            // A new sorted list is built on every access, so callers should keep the result
            // instead of reading this property inside a loop.
            get { return this.ListOfUsedProfiles(); }
        }
        #endregion

        #region Private Methods (3)

        /// <summary>
        /// Liest die Daten der SelraTix-Objekte aus.
        /// </summary>
        /// <param name="oEnt">
        /// Das AutoCAD-Objekt.
        /// </param>
        /// <returns>
        /// Gibt das Eigenschaftenobjekt ScStatisticObj wieder zurück.
        /// </returns>
        private ScStatisticObj ObjectInfo(Entity oEnt)
        {
            // The definition is registered before the geometry is built, so it is listed as used
            // even if building the geometry throws.
            ScStatisticObjDef _ScObjectDef = _Used.Add(oEnt);

            // The type is compared by its short name. A subclass with another name falls through
            // to the generic ScStatGeometry.
            string _TypeName = oEnt.GetType().Name;

            ScStatGeometry oStatGeo = null;
            // Only a closed polyline whose definition has area geometry becomes a polygon. An open
            // area polyline, or a closed line-type one, is counted as a polyline.
            if (_TypeName == "Polyline" || _TypeName == "Polyline2d")
            {
                Curve c = oEnt as Curve;

                // The "as" cast cannot give null here, because both type names checked above are
                // Curve subclasses.
                if (c.Closed && _ScObjectDef.GeomDef == GeometryType.euFL)
                    oStatGeo = new ScStatPolygon(oEnt);
                else
                    oStatGeo = new ScStatPolyline(oEnt);
            }
            else if (_TypeName == "BlockReference")
                oStatGeo = new ScStatBlock(oEnt);
            else if (_TypeName == "DBPoint")
                oStatGeo = new ScStatPoint(oEnt);
            else
                oStatGeo = new ScStatGeometry(oEnt);

            return (_Objects.Add(oStatGeo, _ScObjectDef));
        }

        /// <summary>
        /// Analysiert die aktuelle Zeichnung auf SelraTix-Objekte.
        /// </summary>
        /// <remarks>
        /// Die aufgefundenen SelraTix-Objekte werden ausgelesen (ObjectInfo) und in Auflistungen zusammengefasst.
        /// </remarks>
        private void Analyse()
        {
            TransactionHelper.Run(delegate(Transaction _tr)
            {
                Statistic.CurrentTransaction = _tr;
                DateTime dStart = DateTime.Now;
                PromptSelectionResult oAll = Docs.CurrentEd.SelectAll(new SelectionFilter(Filter.AllScObj));
                SelectionSet oSet = null;
                int nCount = 0;
                // An empty drawing or a cancelled selection leaves both lists empty, writes no
                // duration message and does not touch existing markers.
                if (oAll.Status == PromptStatus.OK)
                    if ((nCount = (oSet = oAll.Value).Count) > 0)
                    {
                        ProgressMeter pm = new ProgressMeter();
                        pm.SetLimit(nCount);
                        pm.Start("Ich analysiere die SelraTix-Objekte ...");

                        // Old error markers are purged before the new marker block definitions are
                        // fetched, so the pass never shows markers left from an earlier analysis.
                        // If nothing is selected, both steps are skipped and old markers stay in
                        // place.
                        Statistic.PurgeOldErrors();
                        Statistic.InitMarkers();

                        #region read all SelraTix-Objects
                        // One unreadable object only writes its handle in hex and the exception
                        // message and does not stop the loop. The progress meter is advanced
                        // before the try, so it reaches its limit even when objects fail.
                        foreach (ObjectId _ObjectId in oSet.GetObjectIds())
                        {
                            pm.MeterProgress();
                            try
                            {
                                // The cast with "as" gives null for a non-entity; ObjectInfo then
                                // throws on it, and the catch below reports that object like any
                                // other read error.
                                Entity oEnt = Statistic.CurrentTransaction.GetObject(_ObjectId, OpenMode.ForRead) as Entity;
                                ScStatisticObj _ScObj = ObjectInfo(oEnt);

                                oEnt.Dispose();
                            }
                            catch (System.Exception e)
                            {
                                Docs.CurrentEd.WriteMessage("\r\nKann Objekt " + _ObjectId.Handle.Value.ToString("X") + " nicht auslesen: " + e.Message);
                            }
                        }
                        #endregion

                        if (TransientMarkers.HasMarkers(Docs.CurrentDoc))
                            TransientMarkers.SetAutoScale(Docs.CurrentDoc, true);
                        
                        pm.Stop();
                        pm.Dispose(); pm = null;

                        // Islands are only worked out after all objects have been collected, since
                        // this step needs the complete list.
                        if (Islands.ReadIslands)
                            this._Objects.UpdateIslands(CurrentTransaction);

                        int nSort = braraVia.Forms.StatisticPalette.DetailsLastSort;

                        // The sort order comes from the palette's last choice. A negative value
                        // means descending, so for example -2 is passed as -2 with ascending set
                        // to false.
                        this._Objects.Sort(nSort, (nSort >= 0));
                        // Definitions are always sorted by the first key in ascending order,
                        // whatever sort order the palette uses for the objects.
                        this._Used.Sort(0, true);

                        Docs.CurrentEd.WriteMessage("\n" + "Dauer der Analyse: " + DateTime.Now.Subtract(dStart).ToString(@"hh\:mm\:ss\.ff") + "\n");
                    }
                oSet = null;
            }
            );
        }


        /// <summary>
        /// Stellt die aktuell verwendeten Objektdefinitionen als ScStatisticProfs zurück
        /// </summary>
        /// <returns>
        /// Gibt die verwendeten ScStatisticProfs wieder zurück
        /// </returns>
        /// <remarks>
        /// Für jede Objektdefinition, die in der Verwendungsliste für die Statistik enthalten ist, wird ihr Profil eingetragen,
        /// für veraltete Objektdefinitionen wird null eingetragen.
        /// </remarks>
        private ScStatisticProfs ListOfUsedProfiles()
        {
            ScStatisticProfs _Profs = new ScStatisticProfs();
            // With no objects, the profile list is returned empty, though it is still sorted.
            if (HasScObjects && _Used.Count > 0)
            {
                foreach (ScStatisticObjDef _ScObjectDef in UsedDefinitions)
                {
                    // Outdated definitions add null. The comparer below reads oProf1.Name, so a
                    // null entry reaches the sort with no guard in front of it.
                    if (_ScObjectDef.IsOld)
                        _Profs.Add(null);
                    else
                        _Profs.Add(_ScObjectDef.Profile);
                }
            }
            _Profs.Sort(delegate(ScStatisticProf oProf1, ScStatisticProf oProf2) {
                return braraVia.Common.Convert.CompareTo(oProf1.Name, oProf2.Name, true); 
        });
            return _Profs;
        }

        /// <summary>
        /// Führt die Statistik erneut aus.
        /// </summary>
        public void Recalculate()
        {
            // Both lists are cleared before analysing again, because Analyse only adds entries and
            // would otherwise count every object twice.
            _Objects.Clear();
            _Used.Clear();
            this.Analyse();
        }

        /// <summary>
        /// Entfernt das als Parameter übergebene Objekt aus den Auflistungen der aktuell analysierten Statistikobjekte.
        /// </summary>
        /// <param name="oObj">
        /// Das ObjectId des zu entfernenden Statistikobjekts
        /// </param>
        /// <param name="_tr">
        /// In der Zeichnung geöffnete Dokumenttransaktion, die die Änderung im Dokument bewirkt.
        /// </param>
        /// <remarks>
        /// Die parametrisierte Dokumenttransaktion kommt nur zum Einsatz, wenn das Objekt auch in der Zeichnung
        /// gelöscht werden soll -- der Default "null" entfernt es nur aus den Auflistungen.
        /// </remarks>
        public void Remove(ObjectId oObj, Transaction _tr = null)
        {
            // An unknown id leaves the lists as they are, but with a transaction given, the object
            // is still erased from the drawing.
            ScStatisticObj _ScObj = _Objects[oObj];

            if (_ScObj != null)
            {
                // The definition entry is looked up by profile and code before the object is
                // removed, since the object's ScInfo supplies those keys.
                _Used.Remove(_ScObj.ScInfo.Profile, _ScObj.ScInfo.Code);
                _Objects.Remove(_ScObj);
            }

            if (_tr != null)
                braraVia.AutoCAD.Objects.Erase(_tr, oObj);
        }

        #endregion
    }
}
