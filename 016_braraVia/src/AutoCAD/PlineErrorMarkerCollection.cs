/*
 * Keeps a process-wide registry of curves whose self-intersections and doubled points are shown as
 * transient markers, with one PlineErrorMarker per curve ObjectId. Add either builds a new marker
 * or refreshes the existing one. Building one computes PlineErrorData, draws the markers in the
 * current viewports and subscribes to the curve's Modified event, so the markers are rebuilt
 * whenever the curve changes. Each document holding a marker is tracked in _Documents with a
 * BeginDocumentClose handler, so closing a drawing clears its markers. Purge and both RemoveAll
 * overloads detach that handler again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using acApp = Autodesk.AutoCAD.ApplicationServices;


using acDBEntities = Autodesk.AutoCAD.DatabaseServices;

using acEditors = Autodesk.AutoCAD.EditorInput;

using acGeom = Autodesk.AutoCAD.Geometry;

using acPerm = Autodesk.AutoCAD.Internal;

using acRunTime = Autodesk.AutoCAD.Runtime;



namespace braraVia.AutoCAD
{
    public static class PlineErrorMarkerCollection
    {
        /// <summary>
        /// Documents that currently have OnClose attached; Init checks this list so the handler is
        /// added at most once per document.
        /// </summary>
        private static List<acApp.Document> _Documents = new List<acApp.Document>();

        /// <summary>
        /// All live markers across all documents; each marker takes itself out of this list in its
        /// Remove methods.
        /// </summary>
        private static List<PlineErrorMarker> _Polylines = new List<PlineErrorMarker>();
        
              
        /// <summary>
        /// Colour value passed to TransientMarkers.Add for self-intersection markers.
        /// </summary>
        private static int _ColorCrosses = 20;

        /// <summary>
        /// Colour value passed to TransientMarkers.Add for doubled-point markers.
        /// </summary>
        private static int _ColorDoubles = 51;

        /// <summary>
        /// Marker size passed to TransientMarkers.Add for both kinds of marker.
        /// </summary>
        private static double _Size = 20;



        /// <summary>
        /// Passes false, so the closing drawing's markers are dropped without opening a transaction
        /// or touching the curves themselves.
        /// </summary>
        private static void OnClose(object sender, acApp.DocumentBeginCloseEventArgs e)
        {
            if (sender != null)
            {
                acApp.Document oDoc = sender as acApp.Document;
                PlineErrorMarkerCollection.RemoveAll(oDoc, false);
            }
        }

        /// <summary>
        /// Auto-scaling is switched on only when the new marker actually drew something; OnClose is
        /// subscribed the first time a document is seen.
        /// </summary>
        private static void Init(PlineErrorMarker oMarker)
        {
            _Polylines.Add(oMarker);
            acApp.Document oDoc = Docs.Get(oMarker.Polyline);
            if (oMarker.Markers.Count > 0) TransientMarkers.SetAutoScale(oDoc, true);
            if (!_Documents.Contains(oDoc)) 
            {
                _Documents.Add(oDoc);
                oDoc.BeginDocumentClose += new acApp.DocumentBeginCloseEventHandler(PlineErrorMarkerCollection.OnClose);
            }
        }



        /// <summary>
        /// For a new curve the marker fetches or creates the cross and double block definitions in
        /// the curve's database; for a known curve the data is recomputed and the markers redrawn.
        /// </summary>
        public static PlineErrorData Add(acDBEntities.Curve oPoly)
        {
            if (!Has(oPoly)) 
            { 
                PlineErrorMarker oPlineMarker = new PlineErrorMarker(oPoly);
                Init(oPlineMarker);
                return oPlineMarker.Data;
            }
            else 
            { 
                PlineErrorMarker oErrMarker = Get(oPoly);
                oErrMarker.Update();
                return oErrMarker.Data;
            }
        }

        /// <summary>
        /// Same as the other Add, but uses the caller's block ids for the cross and double markers.
        /// </summary>
        public static PlineErrorData Add(acDBEntities.Curve oPoly, acDBEntities.ObjectId nCrosses, acDBEntities.ObjectId nDoubles)
        {
            if (!Has(oPoly)) 
            { 
                PlineErrorMarker oPlineMarker = new PlineErrorMarker(oPoly, nCrosses, nDoubles);
                Init(oPlineMarker);
                return oPlineMarker.Data;
            }
            else
            { 
                PlineErrorMarker oMarker = Get(oPoly);
                oMarker.Update(nCrosses, nDoubles);
                return oMarker.Data;
            }
        }

        /// <summary>
        /// Lazily filtered; callers take a ToList copy before removing, because each Remove changes
        /// _Polylines.
        /// </summary>
        private static IEnumerable<PlineErrorMarker> Get(acApp.Document oDoc)
        {
            return _Polylines.Cast<PlineErrorMarker>().Where(oItem => oItem.Document == oDoc);               
        }

        /// <summary>
        /// Returns null when no marker is registered for the curve's ObjectId.
        /// </summary>
        private static PlineErrorMarker Get(acDBEntities.Curve oPoly)
        {
            acDBEntities.ObjectId nPoly = oPoly.ObjectId;
            if (_Polylines.Count == 0) return null;
            return _Polylines.Cast<PlineErrorMarker>().Where(oItem => oItem.Polyline == nPoly).FirstOrDefault();
        }

        public static bool Has(acApp.Document oDoc)
        {
            return _Polylines.Exists(oItem => oItem.Document == oDoc);
        }

        public static bool Has(acDBEntities.Curve oPoly)
        {
            acDBEntities.ObjectId nPoly = oPoly.ObjectId;
            return _Polylines.Exists(oItem => oItem.Polyline == nPoly);
        }
        
        /// <summary>
        /// Acts only when no marker for the document remains; while markers exist, the close
        /// handler stays attached.
        /// </summary>
        public static void Purge(acApp.Document oDoc)
        {
            if (!PlineErrorMarkerCollection.Has(oDoc)) 
            { 
                oDoc.BeginDocumentClose -= new acApp.DocumentBeginCloseEventHandler(PlineErrorMarkerCollection.OnClose);
                _Documents.Remove(oDoc);
            }
        }

        /// <summary>
        /// Removes the marker and its Modified subscription, then purges the document if that was
        /// its last marker.
        /// </summary>
        public static void Remove(acDBEntities.Curve oPoly)
        {
            if (PlineErrorMarkerCollection.Has(oPoly)) PlineErrorMarkerCollection.Get(oPoly).Remove(oPoly);
            Purge(Docs.Get(oPoly));
        }

        /// <summary>
        /// With doRemoveEvents true, each curve is opened for read inside a transaction so its
        /// marker can also unsubscribe from Modified; with false, only the transients are erased.
        /// In both cases the close handler is detached afterwards, even when the document had no
        /// markers.
        /// </summary>
        public static void RemoveAll(acApp.Document oDoc, bool doRemoveEvents)
        {
            if (PlineErrorMarkerCollection.Has(oDoc))
            {            
                if (doRemoveEvents) 
                {
                    TransactionHelper.RunIn(oDoc.Database, delegate(acDBEntities.Transaction _tr)
                    {
						// Copy needed: each oMarker.Remove deletes itself from _Polylines while
						// this loop runs.
						List<PlineErrorMarker> lstItems = PlineErrorMarkerCollection.Get(oDoc).ToList();
						using (acRunTime.ProgressMeter oMeter = new acRunTime.ProgressMeter())
						{
							oMeter.SetLimit(lstItems.Count);
							oMeter.Start("Ich entferne die Fehlermarkierungen aus der Zeichnung...");
							foreach(PlineErrorMarker oMarker in lstItems ) 
							{
								oMeter.MeterProgress();
		                        using (acDBEntities.Curve oPoly = _tr.GetObject(oMarker.Polyline, acDBEntities.OpenMode.ForRead) as acDBEntities.Curve)
                                    oMarker.Remove(oPoly);
							}
							lstItems.Clear();
							lstItems = null;
							oMeter.Stop();
						}  
                    });  
                }
                else
                {
					List<PlineErrorMarker> lstItems = PlineErrorMarkerCollection.Get(oDoc).ToList();
					acRunTime.ProgressMeter oMeter = new acRunTime.ProgressMeter();
					oMeter.SetLimit(lstItems.Count);
					oMeter.Start("Ich entferne die Fehlermarkierungen aus der Zeichnung...");
					foreach(PlineErrorMarker oMarker in lstItems ) 
					{
						oMeter.MeterProgress();
						oMarker.Remove();
					}
					lstItems.Clear();
					lstItems = null;
					oMeter.Stop();
					oMeter.Dispose();
                }
            }
            if (_Documents.Contains(oDoc)) 
            {
                oDoc.BeginDocumentClose -= new acApp.DocumentBeginCloseEventHandler(PlineErrorMarkerCollection.OnClose);
                _Documents.Remove(oDoc);
            }
        }

        public static void RemoveAll()
        {
            // Iterates over a copy because each Remove deletes the marker from _Polylines. Modified
            // handlers are detached per open document first.
            foreach (acApp.Document oDoc in _Documents.ToList()) RemoveAll(oDoc, true);
            // Removes any markers still registered after the per-document pass, without touching
            // their curves' events.
            foreach (PlineErrorMarker oPlineErr in _Polylines.ToList()) oPlineErr.Remove();
            _Polylines.Clear();
            foreach (acApp.Document oDoc in _Documents.ToList()) oDoc.BeginDocumentClose -= new acApp.DocumentBeginCloseEventHandler(PlineErrorMarkerCollection.OnClose);
            _Documents.Clear();
        }

        

        /// <summary>
        /// Binds one curve to the ids of its transient markers and to the error data last computed
        /// for it.
        /// </summary>
        private class PlineErrorMarker
        {
            private acDBEntities.ObjectId  _Polyline = acDBEntities.ObjectId.Null;

            /// <summary>
            /// Ids returned by TransientMarkers.Add; required later to erase exactly these
            /// transients.
            /// </summary>
            private List<long>          _Markers = new List<long>();

            private PlineErrorData      _Data;

            /// <summary>
            /// Viewport numbers read at each build and passed to TransientMarkers.Add.
            /// </summary>
            private acGeom.IntegerCollection _VPorts = null;



            /// <summary>
            /// Looks up or creates the double and cross block definitions in the curve's own
            /// database.
            /// </summary>
            public PlineErrorMarker(acDBEntities.Curve oPoly) 
            {
                acDBEntities.ObjectId nDoubles = acDBEntities.ObjectId.Null;
                acDBEntities.ObjectId nCrosses = acDBEntities.ObjectId.Null;

                acDBEntities.Database oDb = oPoly.Database;
                nDoubles = Symbols.GetOrCreateErrorDouble(oDb);
                nCrosses = Symbols.GetOrCreateErrorCross(oDb);                

                Init(oPoly, nCrosses, nDoubles);
            }

            public PlineErrorMarker(acDBEntities.Curve oPoly, acDBEntities.ObjectId nCrosses, acDBEntities.ObjectId nDoubles) 
            {
                Init(oPoly, nCrosses, nDoubles);
            }

            
            #region Events

            /// <summary>
            /// The sender is the modified curve, which is already open, so the private Update
            /// overload is used and no transaction is started.
            /// </summary>
            private void OnModified(object sender, System.EventArgs e)
            {
                Update(sender as acDBEntities.Curve);
            }

            #endregion



            /// <summary>
            /// strN is the curve handle as hexadecimal text and is passed along with every marker.
            /// Doubled points are drawn from the distinct list, while only the raw list is checked
            /// for being non-empty.
            /// </summary>
            private void CreateMarkers(acDBEntities.ObjectId nCrosses, acDBEntities.ObjectId nDoubles)
            {
                string strN = _Polyline.Handle.Value.ToString("X");

				if (_Data.ListOfDoubledPoints != null && _Data.ListOfDoubledPoints.Count > 0)
				    _Markers.AddRange(TransientMarkers.Add(_Data.ListOfDistinctedDoubledPoints, nDoubles, PlineErrorMarkerCollection._Size, 0d, PlineErrorMarkerCollection._ColorDoubles, true, strN, _VPorts));

				if (_Data.ListOfSelfIntersectionPoints != null && _Data.ListOfSelfIntersectionPoints.Count > 0)
				    _Markers.AddRange(TransientMarkers.Add(_Data.ListOfSelfIntersectionPoints, nCrosses, PlineErrorMarkerCollection._Size, 0d, PlineErrorMarkerCollection._ColorCrosses, true, strN, _VPorts));
            }

            /// <summary>
            /// Order matters: _Polyline, _Data and _VPorts must be set before CreateMarkers reads
            /// them, and the Modified subscription comes last.
            /// </summary>
            private void Init(acDBEntities.Curve oPoly, acDBEntities.ObjectId nCrosses, acDBEntities.ObjectId nDoubles)
            {
                _Polyline = oPoly.ObjectId;
                _Data = new PlineErrorData(oPoly);      
                _VPorts = View.GetViewportNumbers();
                CreateMarkers(nCrosses, nDoubles);
                oPoly.Modified += new System.EventHandler(this.OnModified);
            }




            public PlineErrorData Data
            {
                get
                {
                    return _Data;
                }
            }

            /// <summary>
            /// Resolved from the ObjectId on every call; once Remove has run, _Polyline is Null.
            /// </summary>
            public acApp.Document Document
            {
                get
                {
                    return Docs.Get(_Polyline);
                }
            }

            public acDBEntities.ObjectId Polyline
            {
                get
                {
                    return _Polyline;
                }
            }

            public List<long> Markers
            {
                get
                {
                    return _Markers;
                }
            }


            /// <summary>
            /// Re-resolves the block ids from the curve's database, then rebuilds through the
            /// transactional overload.
            /// </summary>
            public PlineErrorData Update()
            {
                acDBEntities.Database oDb = _Polyline.Database;
                return Update(Symbols.GetOrCreateErrorCross(oDb), Symbols.GetOrCreateErrorDouble(oDb));
            }

            /// <summary>
            /// Does nothing and returns the old data when the marker was already removed (_Polyline
            /// is Null); otherwise the curve is opened for read and rebuilt.
            /// </summary>
            public PlineErrorData Update(acDBEntities.ObjectId nCrosses, acDBEntities.ObjectId nDoubles)
            {
                if (_Polyline != acDBEntities.ObjectId.Null) TransactionHelper.RunIn(_Polyline.Database, delegate(acDBEntities.Transaction _tr)
                {
                    using (acDBEntities.Curve oPoly = _tr.GetObject(_Polyline, acDBEntities.OpenMode.ForRead) as acDBEntities.Curve)
                        _Data = Update(oPoly, nCrosses, nDoubles);
                });
                return _Data;
            }
            
            private void Update(acDBEntities.Curve oPoly)
            {
                acDBEntities.Database oDb = _Polyline.Database;
                Update(oPoly, Symbols.GetOrCreateErrorCross(oDb), Symbols.GetOrCreateErrorDouble(oDb));
            }

            /// <summary>
            /// Old transients are erased before recomputing, so _Markers only ever holds the
            /// current set.
            /// </summary>
            private PlineErrorData Update(acDBEntities.Curve oPoly, acDBEntities.ObjectId nCrosses, acDBEntities.ObjectId nDoubles)
            {
                if (_Markers.Count > 0) TransientMarkers.Remove(Document, _Markers, true);
                _Markers.Clear();
                _Data = new PlineErrorData(oPoly);
                _VPorts = View.GetViewportNumbers();
                CreateMarkers(nCrosses, nDoubles);
                TransientMarkers.SetAutoScale(Document, true); 
                return _Data;
            }


            /// <summary>
            /// Erases the transients and deregisters the marker without unsubscribing from
            /// Modified; Remove(Curve) also detaches that handler. After either call, _Markers is
            /// null, so the object must not be used again.
            /// </summary>
            public void Remove()
            {
	            if (_Markers.Count > 0) 
	                TransientMarkers.Remove(Document, _Markers, true);
                _Markers.Clear();
                _Markers = null;
                _VPorts = null;
                _Polyline = acDBEntities.ObjectId.Null;
	            PlineErrorMarkerCollection._Polylines.Remove(this);
            }

            public void Remove(acDBEntities.Curve oPoly)
            {
	            // The HasMarkers test skips the erase when the document holds no transients.
	            if (_Markers.Count > 0 && TransientMarkers.HasMarkers(Document)) 
	                TransientMarkers.Remove(Document, _Markers, true);
                _Markers.Clear();
                _Markers = null;
                _VPorts = null;
                oPoly.Modified -= new System.EventHandler(OnModified);
                _Polyline = acDBEntities.ObjectId.Null;
	            PlineErrorMarkerCollection._Polylines.Remove(this);
            }
        }
    }
}
