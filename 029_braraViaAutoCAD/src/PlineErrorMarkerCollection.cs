/*
 * Keeps one static list of PlineErrorMarker entries, each tying a curve's ObjectId to the
 * transient markers drawn at its doubled vertices and self-intersection points. Add either creates
 * an entry or, if the curve already has one, rebuilds that entry's markers. A new entry computes
 * PlineErrorData, draws markers through TransientMarkers and hooks the curve's Modified event so
 * the markers are redrawn after each change. Each document holding entries is recorded in
 * _Documents once and gets a BeginDocumentClose handler that drops its entries without opening a
 * transaction. Remove and RemoveAll erase markers, drop entries from _Polylines and detach the
 * close handler from documents they clear.
 */
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;

namespace braraVia.AutoCAD
{
public static class PlineErrorMarkerCollection
{
  /// <summary>
  /// Documents that already carry the OnClose handler; Init checks this list so the handler is
  /// attached at most once per document.
  /// </summary>
  private static List<Document> _Documents = new List<Document>();

  /// <summary>
  /// Passes false, so the closing document's entries are dropped through the Remove overload that
  /// needs no curve object and no transaction.
  /// </summary>
  private static void OnClose(object sender, DocumentBeginCloseEventArgs e)
  {
    if (sender != null)
    {
      Document doc = sender as Document;
      RemoveAll(doc, false);
    }
  }

  /// <summary>
  /// One curve's error state: its ObjectId, the latest PlineErrorData, and the ids returned by
  /// TransientMarkers.Add for the markers drawn for it.
  /// </summary>
  private class PlineErrorMarker
  {

#region Properties

    private ObjectId _Polyline = ObjectId.Null;

    /// <summary>
    /// Resolved from the stored curve id on every read, not cached.
    /// </summary>
    public Document Document => Docs.Get(_Polyline);

    public List<long> Markers => _Markers;

    private PlineErrorData _Data;

    public PlineErrorData Data => _Data;

    private List<long> _Markers = new List<long>();

    /// <summary>
    /// Viewport numbers read just before each marker build and handed to TransientMarkers.Add.
    /// </summary>
    private IntegerCollection _VPorts = null;

    public ObjectId Polyline => _Polyline;
#endregion


#region constructor and helper methods

    /// <summary>
    /// Both marker sets are labelled with the curve handle in hex, e.g. handle 255 gives "FF". The
    /// doubled-point branch tests ListOfDoubledPoints but draws the points in
    /// ListOfDistinctedDoubledPoints.
    /// </summary>
    private void CreateMarkers(ObjectId nCrosses, ObjectId nDoubles)
    {
      string strName = _Polyline.Handle.Value.ToString("X");
      if (_Data.ListOfDoubledPoints != null && _Data.ListOfDoubledPoints.Count > 0)
        _Markers.AddRange(TransientMarkers.Add(_Data.ListOfDistinctedDoubledPoints, nDoubles, PlineErrorMarkerCollection._Size, 0, _ColorDoubles, true, strName, _VPorts));
      if (_Data.ListOfSelfIntersectionPoints != null && _Data.ListOfSelfIntersectionPoints.Count > 0)
        _Markers.AddRange(TransientMarkers.Add(_Data.ListOfSelfIntersectionPoints, nCrosses, PlineErrorMarkerCollection._Size, 0, _ColorCrosses, true, strName, _VPorts));
    }

    /// <summary>
    /// The id must be set before CreateMarkers, which reads its handle; Modified is hooked last,
    /// after the first markers exist.
    /// </summary>
    private void Init(Curve oPoly, ObjectId nCrosses, ObjectId nDoubles)
    {
      _Polyline = oPoly.ObjectId;
      _Data = new PlineErrorData(oPoly);
      _VPorts = View.GetViewportNumbers();
      CreateMarkers(nCrosses, nDoubles);
      oPoly.Modified += new EventHandler(OnModified);
    }

    /// <summary>
    /// Looks up or creates the two marker symbols in the curve's own database.
    /// </summary>
    public PlineErrorMarker(Curve oPoly)
    {
      Database oDb = oPoly.Database;
      ObjectId nDoubles = Symbols.GetOrCreateErrorDouble(oDb);
      ObjectId nCrosses = Symbols.GetOrCreateErrorCross(oDb);
      Init(oPoly, nCrosses, nDoubles);
    }

    public PlineErrorMarker(Curve oPoly, ObjectId nCrosses, ObjectId nDoubles)
    {
      Init(oPoly, nCrosses, nDoubles);
    }

    /// <summary>
    /// Runs on each change of the curve and rebuilds its markers from the object passed in, without
    /// opening a transaction.
    /// </summary>
    private void OnModified(object sender, EventArgs e)
    {
      Update(sender as Curve);
    }
    
    public PlineErrorData Update()
    {
      Database oDb = _Polyline.Database;
      ObjectId nDoubles = Symbols.GetOrCreateErrorDouble(oDb);
      ObjectId nCrosses = Symbols.GetOrCreateErrorCross(oDb);
      return Update(nCrosses, nDoubles);
    }

    /// <summary>
    /// Opens the curve for read inside a transaction run by RunIn. Once Remove has cleared the id,
    /// nothing runs and the last stored data is returned.
    /// </summary>
    public PlineErrorData Update(ObjectId nCrosses, ObjectId nDoubles)
    {
      TransactionHandler doExecute = null;
      
      if(_Polyline != ObjectId.Null)
      {
        doExecute = delegate(Transaction _tr)
        {
          using (Curve oPoly = _tr.GetObject(_Polyline, OpenMode.ForRead) as Curve)
          {
            _Data = Update(oPoly, nCrosses, nDoubles);
          }                
        };
      
        _Polyline.Database.RunIn(doExecute);
      }
      
      return _Data;
    }
    
    private void Update(Curve oPoly)
    {
      Database oDb = _Polyline.Database;
      ObjectId nDoubles = Symbols.GetOrCreateErrorDouble(oDb);
      ObjectId nCrosses = Symbols.GetOrCreateErrorCross(oDb);
      Update(oPoly, nCrosses, nDoubles);
    }
    
    /// <summary>
    /// Shared rebuild step: old markers are erased before new ones are drawn, so repeated updates
    /// do not stack markers, then data and viewports are read afresh.
    /// </summary>
    private PlineErrorData Update(Curve oPoly, ObjectId nCrosses, ObjectId nDoubles)
    {
      if (_Markers.Count > 0) TransientMarkers.Remove(this.Document, _Markers, true);
      _Markers.Clear();

      _Data = new PlineErrorData(oPoly);
      _VPorts = View.GetViewportNumbers();
      CreateMarkers(nCrosses, nDoubles);
      TransientMarkers.SetAutoScale(this.Document, true);
      return _Data;
    }

    /// <summary>
    /// Erases markers and leaves _Polylines without touching the curve, so its Modified handler
    /// stays attached.
    /// </summary>
    public void Remove()
    {
      if (_Markers.Count > 0)
        TransientMarkers.Remove(this.Document, _Markers, true);
      _Markers.Clear();
      _Markers = null;
      _VPorts = null;
      _Polyline = ObjectId.Null;
      PlineErrorMarkerCollection._Polylines.Remove(this);
    }

    /// <summary>
    /// Unlike Remove(), also unhooks OnModified, and erases markers only if the document still
    /// reports any.
    /// </summary>
    public void Remove(Curve oPoly)
    {
      if (_Markers.Count > 0 && TransientMarkers.HasMarkers(this.Document))
        TransientMarkers.Remove(this.Document, _Markers, true);
      _Markers.Clear();
      _Markers = null;
      _VPorts = null;
      // A new delegate with the same target and method compares equal, so this detaches the
      // handler added in Init.
      oPoly.Modified -= new EventHandler(OnModified);
      _Polyline = ObjectId.Null;
      PlineErrorMarkerCollection._Polylines.Remove(this);
    }

    #endregion
  }

    #region members
    
    /// <summary>
    /// Entries across all documents; Add reuses an existing entry, so each curve id appears at most
    /// once.
    /// </summary>
    private static List<PlineErrorMarker> _Polylines = new List<PlineErrorMarker>();
    
    private static int _ColorCrosses = 20;
    
    private static int _ColorDoubles = 51;

    /// <summary>
    /// Marker size used for both marker kinds.
    /// </summary>
    private static double _Size = 20;

    #endregion


    #region marker management

    /// <summary>
    /// Registers a new entry; the first entry of a document also attaches OnClose to it.
    /// </summary>
    private static void Init(PlineErrorMarker oMarker)
    {
      _Polylines.Add(oMarker);
      Document oDoc = Docs.Get(oMarker.Polyline);
      if (oMarker.Markers.Count > 0) TransientMarkers.SetAutoScale(oDoc, true);
      if (!_Documents.Contains(oDoc))
      {
        _Documents.Add(oDoc);
        oDoc.BeginDocumentClose += new DocumentBeginCloseEventHandler(OnClose);
      }
    }
    
    /// <summary>
    /// Returns fresh data in both branches; a second call for the same curve rebuilds its markers
    /// instead of adding a second entry.
    /// </summary>
    public static PlineErrorData Add(Curve oPoly)
    {
      PlineErrorMarker oMarker;
      if (!Has(oPoly))
      {
        oMarker = new PlineErrorMarker(oPoly);
        Init(oMarker);
        return oMarker.Data;
        
      }
      else
      {
        oMarker = Get(oPoly);
        oMarker.Update();
        return oMarker.Data;
      }
    }

    public static PlineErrorData Add(Curve oPoly, ObjectId nCrosses, ObjectId nDoubles)
    {
      PlineErrorMarker oMarker;
      if (!Has(oPoly))
      {
        oMarker = new PlineErrorMarker(oPoly, nCrosses, nDoubles);
        Init(oMarker);
        return oMarker.Data;
      }
      else
      {
        oMarker = Get(oPoly);
        oMarker.Update(nCrosses, nDoubles);
        return oMarker.Data;
      }
    }


    /// <summary>
    /// Deferred query over _Polylines; callers call ToList first because removing entries changes
    /// that list.
    /// </summary>
    private static IEnumerable<PlineErrorMarker> Get(Document oDoc)
    {
      return _Polylines.Cast<PlineErrorMarker>().Where(oItem => oItem.Document == oDoc);
    }

    /// <summary>
    /// Returns null when no entry matches the curve's id.
    /// </summary>
    private static PlineErrorMarker Get(Curve oPoly)
    {
      if (_Polylines.Count == 0) return null;
      ObjectId nPoly = oPoly.ObjectId;
      return _Polylines.Cast<PlineErrorMarker>().Where(oItem => oItem.Polyline == nPoly).FirstOrDefault();
    }
    
    
    public static bool Has(Document oDoc)
    {
      return _Polylines.Exists(oItem => oItem.Document == oDoc);
    }

    public static bool Has(Curve oPoly)
    {
      ObjectId nPoly = oPoly.ObjectId;
      return _Polylines.Exists(oItem => oItem.Polyline == nPoly);
    }
    
    /// <summary>
    /// Unhooks the close handler only once the document has no entries left.
    /// </summary>
    public static void Purge(Document oDoc)
    {
      if (!Has(oDoc))
      {
        oDoc.BeginDocumentClose -= new DocumentBeginCloseEventHandler(OnClose);
        _Documents.Remove(oDoc);
      }
    }

    /// <summary>
    /// Purge runs even when the curve has no entry.
    /// </summary>
    public static void Remove(Curve oPoly)
    {
      if (Has(oPoly)) Get(oPoly).Remove(oPoly);
      PlineErrorMarkerCollection.Purge(Docs.Get(oPoly));
    }
    
    /// <summary>
    /// With doRemoveEvents true, every curve is opened in one transaction so its Modified handler
    /// can be detached; with false, entries are only dropped. The close handler is detached at the
    /// end whether or not the document had entries.
    /// </summary>
    public static void RemoveAll(Document oDoc, bool doRemoveEvents)
    {
      if (Has(oDoc))
      {
        if (doRemoveEvents)
        {
          TransactionHandler doExecute = delegate(Transaction _tr)
          {
            List<PlineErrorMarker> lstAffectedMarkers = Get(oDoc).ToList();
            using (ProgressMeter meter = new ProgressMeter())
            {
              meter.SetLimit(lstAffectedMarkers.Count);
              meter.Start("Ich entferne die Fehlermarkierungen aus der Zeichnung...");
              foreach (PlineErrorMarker oMarker in lstAffectedMarkers)
              {
                meter.MeterProgress();
                Curve oPoly = _tr.GetObject(oMarker.Polyline, OpenMode.ForRead) as Curve;
                try
                {
                  oMarker.Remove(oPoly);
                }
                finally
                {
                  // The curve is disposed even if Remove throws.
                  if (oPoly != null) oPoly.Dispose();
                }
              }
              lstAffectedMarkers.Clear();
              lstAffectedMarkers = null;
              meter.Stop();
            }
          };

          oDoc.Database.RunIn(doExecute);
        }
        else
        {
          List<PlineErrorMarker> lstAffectedMarkers = Get(oDoc).ToList();
          using (ProgressMeter meter = new ProgressMeter())
          {
            meter.SetLimit(lstAffectedMarkers.Count);
            meter.Start("Ich entferne die Fehlermarkierungen aus der Zeichnung...");
            foreach (PlineErrorMarker oMarker in lstAffectedMarkers)
            {
              meter.MeterProgress();
              oMarker.Remove();
            }
            lstAffectedMarkers.Clear();
            lstAffectedMarkers = null;
            meter.Stop();
          }
        }
      }
      if (_Documents.Contains(oDoc))
      {
        oDoc.BeginDocumentClose -= new DocumentBeginCloseEventHandler(OnClose);
        _Documents.Remove(oDoc);
      }
    }

    public static void RemoveAll()
    {
      // Iterates over a copy because Remove changes _Polylines. Modified handlers are detached
      // per open document first.
      foreach (Document oDoc in _Documents.ToList()) RemoveAll(oDoc, true);
      // Entries left after the first loop, those whose document was not in _Documents, are dropped
      // without a transaction.
      foreach (PlineErrorMarker oPolyline in _Polylines.ToList()) oPolyline.Remove();
      _Polylines.Clear();
      foreach(Document oDoc in _Documents.ToList()) oDoc.BeginDocumentClose -= new DocumentBeginCloseEventHandler(OnClose);
      _Documents.Clear();
    }

    #endregion

  }
}
