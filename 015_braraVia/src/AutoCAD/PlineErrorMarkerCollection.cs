/*
 * Keeps a static registry of transient error markers: one PlineErrorMarker per polyline ObjectId,
 * plus the documents whose close event is hooked. Add computes the curve's PlineErrorData and
 * draws markers at doubled points and crossings through TransientMarkers. It also subscribes to
 * the curve's Modified event, so the markers are rebuilt after each edit. A second Add on the same
 * curve refreshes the existing entry instead of adding another. Remove and RemoveAll take markers
 * off the drawing and drop their entries, and a document's close handler is unhooked once it no
 * longer needs one. Closing a document drops its markers without opening the curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using braraVia.SelraTix;
using Alg = System.Linq.Enumerable;
using List = System.Collections.Generic.List<long>;
using ObjectIdCollection = Teigha.DatabaseServices.ObjectIdCollection;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace braraVia.AutoCAD
{
  public static class PlineErrorMarkerCollection
  {
    #region Members

    /// <summary>
    /// Documents with the OnClose handler attached; Init adds each one only once.
    /// </summary>
    static List<Document> _Documents = new List<Document> ();
    /// <summary>
    /// One entry per registered polyline; entries remove themselves through
    /// PlineErrorMarker.Remove.
    /// </summary>
    static List<PlineErrorMarker> _Polylines = new List<PlineErrorMarker> ();
    /// <summary>
    /// Color numbers and marker size passed to TransientMarkers.Add for crossing and doubled-point
    /// markers.
    /// </summary>
    static int _ColorCrosses = 20;
    static int _ColorDoubles = 51;
    static double _Size = 20.0;
    #endregion

    #region Public methods

    /// <summary>
    /// Handle document close event
    /// </summary>
    static void OnClose (object sender, Bricscad.ApplicationServices.DocumentBeginCloseEventArgs e)
    {
      // The sender is the closing document. Passing false drops its markers without opening the
      // curves, so their Modified handlers stay attached.
      if (sender != null)
      {
        Document oDoc = (sender as Document);
        PlineErrorMarkerCollection.RemoveAll (oDoc, false);
      }
    }

    #region Helper methods

    /// <summary>
    /// Registers the marker and turns on auto-scaling when it drew at least one marker. The close
    /// event is hooked only the first time a document appears, so the handler is attached once per
    /// document.
    /// </summary>
    static void Init (PlineErrorMarker oMarker)
    {
      _Polylines.Add (oMarker);

      Document oDoc = Docs.Get (oMarker.Polyline);

      if (oMarker.Markers.Count > 0)
        TransientMarkers.SetAutoScale (oDoc, true);

      if (!_Documents.Contains (oDoc))
      {
        _Documents.Add (oDoc);
        oDoc.BeginDocumentClose += new Bricscad.ApplicationServices.DocumentBeginCloseEventHandler (OnClose);
      }
    }
    #endregion

    /// <summary>
    /// Setze einen Fehlermarkierer an eine Polylinie.
    /// Vorhandene Objekte und Marker werden aktualisiert.
    /// </summary>
    /// <param name="oPoly"></param>
    /// <returns></returns>
    public static PlineErrorData Add (Curve oPoly)
    {
      // Has and Get match entries by ObjectId, so a refreshed curve object still finds its
      // existing entry.
      if (!Has (oPoly))
      {
        PlineErrorMarker oMarker = new PlineErrorMarker (oPoly);
        Init (oMarker);
        return oMarker.Data;
      }
      else
      {
        PlineErrorMarker oMarker = Get (oPoly);
        oMarker.Update ();
        return oMarker.Data;
      }
    }


    /// <summary>
    /// Setze einen Fehlermarkierer mit vorbereiteten Symbolen
    /// </summary>
    /// <param name="oPoly"></param>
    /// <param name="nCrosses"></param>
    /// <param name="nDoubles"></param>
    /// <returns></returns>
    public static PlineErrorData Add (Curve oPoly, ObjectId nCrosses, ObjectId nDoubles)
    {
      // The given symbol ids are used as they are instead of being looked up in the database.
      if (!Has (oPoly))
      {
        PlineErrorMarker oMarker = new PlineErrorMarker (oPoly, nCrosses, nDoubles);
        Init (oMarker);
        return oMarker.Data;
      }
      else
      {
        PlineErrorMarker oMarker = Get (oPoly);
        oMarker.Update (nCrosses, nDoubles);
        return oMarker.Data;
      }
    }


    /// <summary>
    /// Lazy query over the live list; callers that remove entries take a ToList copy first.
    /// </summary>
    static IEnumerable<PlineErrorMarker> Get (Document oDoc)
    { return _Polylines.Cast<PlineErrorMarker> ().Where ((PlineErrorMarker oItem) => oItem.Document == oDoc); }


    static PlineErrorMarker Get (Curve oPoly)
    {
      ObjectId nPoly = oPoly.ObjectId;
      return (_Polylines.Count == 0 ? null : _Polylines.Cast<PlineErrorMarker> ().Where ((PlineErrorMarker oItem) => oItem.Polyline == nPoly).FirstOrDefault ());
    }


    public static bool Has (Document oDoc)
    { return _Polylines.Exists ((PlineErrorMarker oItem) => oItem.Document == oDoc); }


    public static bool Has (Curve oPoly)
    {
      ObjectId nPoly = oPoly.ObjectId;
      return _Polylines.Exists ((PlineErrorMarker oItem) => oItem.Polyline == nPoly);
    }


    /// <summary>
    /// Unhooks the close event only when no marker of the document remains; otherwise nothing
    /// changes.
    /// </summary>
    public static void Purge (Document oDoc)
    {
      if (!PlineErrorMarkerCollection.Has (oDoc))
      {
        oDoc.BeginDocumentClose -= new Bricscad.ApplicationServices.DocumentBeginCloseEventHandler (OnClose);
        _Documents.Remove (oDoc);
      }
    }


    /// <summary>
    /// Entferne den Fehlermarkierer von einer Polylinie
    /// </summary>
    /// <param name="oPoly"></param>
    public static void Remove (Curve oPoly)
    {
      // The marker's Remove detaches the curve's Modified handler and drops its entry before Purge
      // checks the document.
      if (PlineErrorMarkerCollection.Has (oPoly))
        PlineErrorMarkerCollection.Get (oPoly).Remove (oPoly);
      PlineErrorMarkerCollection.Purge (Docs.Get (oPoly));
    }


    /// <summary>
    /// Entferne alle Fehlermarkierer eines Dokumentes
    /// </summary>
    /// <param name="oDoc"></param>
    /// <param name="doRemoveEvents"></param>
    public static void RemoveAll (Document oDoc, bool doRemoveEvents)
    {
      // With doRemoveEvents every curve is opened in one transaction so its Modified handler can
      // be detached. Without it, only the markers and entries are dropped.
      if (PlineErrorMarkerCollection.Has (oDoc))
      {
        if (doRemoveEvents)
        {
          TransactionHelper.RunIn (oDoc.Database, (Transaction _tr) =>
          {
            // The copy is needed because each o.Remove deletes its entry from _Polylines while the
            // loop is running.
            List<PlineErrorMarker> lstMarkers = PlineErrorMarkerCollection.Get (oDoc).ToList ();
            using (ProgressMeter meter = new ProgressMeter ())
            {
              meter.SetLimit (lstMarkers.Count);
              meter.Start ("Ich entferne die Fehlermarkierungen aus der Zeichnung...");
              foreach (PlineErrorMarker o in lstMarkers)
              {
                meter.MeterProgress ();
                using (Curve oCurve = _tr.GetObject (o.Polyline, OpenMode.ForRead) as Curve)
                {
                  o.Remove (oCurve);
                }
              }
              lstMarkers.Clear ();
              lstMarkers = null;
              meter.Stop ();
            }
          });
        }
        else
        {
          List<PlineErrorMarker> lstMarkers = PlineErrorMarkerCollection.Get (oDoc).ToList ();
          using (ProgressMeter meter = new ProgressMeter ())
          {
            meter.SetLimit (lstMarkers.Count);
            meter.Start ("Ich entferne die Fehlermarkierungen aus der Zeichnung...");
            foreach (PlineErrorMarker o in lstMarkers)
            {
              meter.MeterProgress ();
              o.Remove ();
            }
            lstMarkers.Clear ();
            lstMarkers = null;
            meter.Stop ();
          }
        }
      }

      // Runs whether or not markers existed, so the close handler is gone after this call.
      if (_Documents.Contains (oDoc))
      {
        oDoc.BeginDocumentClose -= new Bricscad.ApplicationServices.DocumentBeginCloseEventHandler (OnClose);
        _Documents.Remove (oDoc);
      }
    }


    /// <summary>
    /// Entferne alle Fehlermarkierungen aus der Zeichnung
    /// </summary>
    public static void RemoveAll ()
    {
      // Works on a copy and opens each curve in its own transaction on that curve's database, then
      // clears both lists.
      foreach (PlineErrorMarker o in _Polylines.ToList ())
        TransactionHelper.RunIn (o.Polyline.Database, (Transaction _tr) =>
        {
          using (Curve oCurve = _tr.GetObject (o.Polyline, OpenMode.ForRead) as Curve)
          {
            o.Remove (oCurve);
          }
        });
      _Polylines.Clear ();

      foreach (Document oDoc in _Documents.ToList ())
        oDoc.BeginDocumentClose -= new Bricscad.ApplicationServices.DocumentBeginCloseEventHandler (OnClose);
      _Documents.Clear ();
    }
    #endregion

    #region PlineErrorMarker

    private class PlineErrorMarker
    {
      PlineErrorData _Data;
      ObjectId _Polyline = ObjectId.Null;
      List _Markers = new List ();
      IntegerCollection _VPorts = null;
      /// <summary>
      /// Doubled points are de-duplicated first, so a point listed several times gets one marker.
      /// The polyline handle in hex is passed along with every marker, and the returned ids are
      /// collected in _Markers so they can be removed later.
      /// </summary>
      void CreateMarkers (ObjectId nCrosses, ObjectId nDoubles)
      {
        string sHandle = _Polyline.Handle.Value.ToString ("X");
        if (_Data.ListOfDoubledPoints != null && _Data.ListOfDoubledPoints.Count > 0)
          _Markers.AddRange (TransientMarkers.Add (_Data.ListOfDistinctedDoubledPoints, nDoubles, _Size, 0.0, _ColorDoubles, true, sHandle, _VPorts));
        if (_Data.ListOfSelfIntersectionPoints != null && _Data.ListOfSelfIntersectionPoints.Count > 0)
          _Markers.AddRange (TransientMarkers.Add (_Data.ListOfSelfIntersectionPoints, nCrosses, _Size, 0.0, _ColorCrosses, true, sHandle, _VPorts));
      }
      void Init (Curve oPoly, ObjectId nCrosses, ObjectId nDoubles)
      {
        _Polyline = oPoly.ObjectId;
        _Data = new PlineErrorData (oPoly);
        // Viewport numbers are read again on every rebuild.
        _VPorts = View.GetViewportNumbers ();
        CreateMarkers (nCrosses, nDoubles);

        // From here on every change to the curve calls Update(Curve), which redraws the markers.
        oPoly.Modified += new EventHandler (OnModified);
      }
      void OnModified (object sender, EventArgs e)
      { Update (sender as Curve); }

      // Konstruktoren
      public PlineErrorMarker (Curve oPoly)
      {
        // The error symbols are looked up in, or created in, the curve's own database.
        Database oDb = oPoly.Database;
        ObjectId nDoubles = Symbols.GetOrCreateErrorDouble (oDb);
        ObjectId nCrosses = Symbols.GetOrCreateErrorCross (oDb);
        Init (oPoly, nCrosses, nDoubles);
      }
      public PlineErrorMarker (Curve oPoly, ObjectId nCrosses, ObjectId nDoubles)
      { Init (oPoly, nCrosses, nDoubles); }

      public PlineErrorData Data
      { get { return _Data; } }


      /// <summary>
      /// The document is found again from the ObjectId each time it is read.
      /// </summary>
      public Document Document
      {
        get
        {
          if (_Polyline != null)
          {
            return Docs.Get (_Polyline);
          }
          return null;
        }
      }


      public List<long> Markers
      { get { return _Markers; } }


      public ObjectId Polyline
      { get { return _Polyline; } }


      /// <summary>
      /// Looks up the symbol ids in the polyline's database, then rebuilds through the overload
      /// below.
      /// </summary>
      public PlineErrorData Update ()
      {
        Database oDb = _Polyline.Database;
        ObjectId nDoubles = Symbols.GetOrCreateErrorDouble (oDb);
        ObjectId nCrosses = Symbols.GetOrCreateErrorCross (oDb);
        return Update (nCrosses, nDoubles);
      }


      public PlineErrorData Update (ObjectId nCrosses, ObjectId nDoubles)
      {
        // After Remove the id is Null, so this returns the last data unchanged without opening
        // anything.
        if (_Polyline != ObjectId.Null)
        {
          TransactionHelper.RunIn (_Polyline.Database, (Transaction _tr) =>
          {
            using (Curve oCurve = _tr.GetObject (_Polyline, OpenMode.ForRead) as Curve)
            {
              _Data = Update (oCurve, nCrosses, nDoubles);
            }
          });
        }
        return _Data;
      }


      void Update (Curve oPoly)
      {
        Database oDb = _Polyline.Database;
        ObjectId nDoubles = Symbols.GetOrCreateErrorDouble (oDb);
        ObjectId nCrosses = Symbols.GetOrCreateErrorCross (oDb);
        Update (oPoly, nCrosses, nDoubles);
      }


      /// <summary>
      /// Old markers are removed before new ones are drawn, so repeated updates do not pile up
      /// markers.
      /// </summary>
      PlineErrorData Update (Curve oPoly, ObjectId nCrosses, ObjectId nDoubles)
      {
        if (_Markers.Count > 0)
          TransientMarkers.Remove (Document, _Markers);
        _Markers.Clear ();
        _Data = new PlineErrorData (oPoly);
        _VPorts = View.GetViewportNumbers ();
        CreateMarkers (nCrosses, nDoubles);

        // Beides nach Abschluss der Transaction:
        TransientMarkers.SetAutoScale (Document, true);
        return _Data;
      }


      // Remove
      public void Remove ()
      {
        if (_Markers.Count > 0)
          TransientMarkers.Remove (Document, _Markers);
        _Markers.Clear ();
        _Markers = null;
        _VPorts = null;
        _Polyline = ObjectId.Null;
        PlineErrorMarkerCollection._Polylines.Remove (this);
      }


      public void Remove (Curve oPoly)
      {
        // Markers are removed only while the document still holds any.
        if (_Markers.Count > 0)
          if (TransientMarkers.HasMarkers (Document))
            TransientMarkers.Remove (Document, _Markers);
        _Markers.Clear ();
        _Markers = null;
        _VPorts = null;

        // Detaching the handler needs the curve object, which is why this overload takes one.
        oPoly.Modified -= new EventHandler (OnModified);
        _Polyline = ObjectId.Null;
        PlineErrorMarkerCollection._Polylines.Remove (this);
      }
    }
    #endregion
  }
}
