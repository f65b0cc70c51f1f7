/*
 * Keeps temporary marker graphics in AutoCAD drawings without writing them to the database. Each
 * marker is a block reference, optionally with a line from a base point and a text label, drawn
 * through the TransientManager on a list of viewport numbers. Markers are grouped per document in
 * a Hashtable of TransientMarkerCollection objects. The public static methods look up that
 * collection, refresh the shared TransientManager reference, then add, find, recolor, hide or
 * dispose markers by id, tag, position or block definition, handing callers only numeric ids. A
 * collection can subscribe to view or command events to rescale and counter-rotate its markers
 * when the view height changes, and it drops itself from the table once it is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using AApp = Autodesk.AutoCAD.ApplicationServices.Application;
using ADoc = Autodesk.AutoCAD.ApplicationServices.Document;
using ADocs = Autodesk.AutoCAD.ApplicationServices.DocumentCollection;
using ADocsEvent = Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler;
using ADocEvent = Autodesk.AutoCAD.ApplicationServices.DocumentBeginCloseEventHandler;
using ADocCmdEvent = Autodesk.AutoCAD.ApplicationServices.CommandEventHandler;
using ADocCmdEventArg = Autodesk.AutoCAD.ApplicationServices.CommandEventArgs;
using ADocVarEvent = Autodesk.AutoCAD.EditorInput.PointMonitorEventHandler;
using ADocVarEventArg = Autodesk.AutoCAD.EditorInput.PointMonitorEventArgs;

using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Static facade over per-document marker collections; every public entry point that draws or
    /// erases calls InitTransientManager first, because the nested classes use the shared
    /// _TransientManager field directly.
    /// </summary>
    public static class TransientMarkers
    {
        #region Private classes

        /// <summary>
        /// One marker: a block reference plus an optional line and an optional text, all shown in
        /// the same viewports. It never touches the database; it only adds, updates and erases
        /// transients.
        /// </summary>
        private class TransientMarker
        {
            #region Private properties
            /// <summary>
            /// Shared by all documents, so ids are unique across every document in the session.
            /// They start at 1, which means 0 is never handed out; a disposed marker reports -1.
            /// </summary>
            private static long _AutoInc = 1;
            #endregion
			
            #region Private auto properties
            private long _Id = 0;
            private bool _AutoScale = false;          
            private BlockReference _Block = null;
            private Line _Line = null;
            private DBText _Text = null;
            private double _Rotation = 0;
            private double _ScaleFactor = 1;
            private string _Tag = "";
            /// <summary>
            /// Viewport numbers the parts are drawn in; the same list must be passed to
            /// EraseTransient that was passed to AddTransient, so Show(IntegerCollection) hides
            /// before replacing it.
            /// </summary>
            private IntegerCollection _Views = new IntegerCollection(); 
            #endregion
			
            #region Public read-only properties
            public long Id { get { return _Id; } }
            public bool AutoScale { get { return _AutoScale; } }          
            public ObjectId BlockDefinition { get { return HasBlock ? _Block.BlockTableRecord : ObjectId.Null; } }
            public string BlockName { get { return HasBlock ? _Block.BlockName : null; } }
            public BlockReference BlockReference { get { return _Block; } }
            public Line Line { get { return _Line; } }
            public DBText Text { get { return _Text; } }
            #endregion
			
            #region Public read-write properties
            public int ColorIndex
            {
                // A marker with no block reports color 0 even if it has a line or text.
                get { return HasBlock ? _Block.ColorIndex : 0; }
                // The color goes to all present parts, then Refresh pushes the change to the
                // screen; without the refresh the transients keep the old color until redrawn.
                set { if (HasBlock) _Block.ColorIndex = value; if (HasLine) _Line.ColorIndex = value; if (HasText) _Text.ColorIndex = value; Refresh(); }
            }
            #endregion
			
            #region Public dependent read-only properties
            /// <summary>
            /// Read from the block definition's ObjectId, so a marker without a block has no
            /// database.
            /// </summary>
            public Database Database { get { return HasBlock ? BlockDefinition.Database : null; } }
            public bool HasBlock { get { return _Block != null; } }
            public bool HasLine { get { return _Line != null; } }
            public bool HasText { get { return _Text != null; } }
            /// <summary>
            /// Markers with no block report the origin; position filters can therefore match
            /// disposed markers only at the origin.
            /// </summary>
            public Point3d Position { get { return HasBlock ? _Block.Position : Point3d.Origin; } }
            /// <summary>
            /// The getter returns the angle stored at construction, while the setter only rotates
            /// the block and text. UpdateBlocks relies on this: it sets Rotation to the stored
            /// angle minus the view twist, so built with 0.5 rad under a twist of 0.2 the block
            /// ends at 0.3 rad, and later updates start from 0.5 again instead of accumulating.
            /// </summary>
            public double Rotation
            {
                get { return _Rotation; }
                set
                {
                    if (HasBlock)
                        _Block.Rotation = value;
                    if (HasText)
                        _Text.Rotation = value;
                }
            }
            /// <summary>
            /// As with Rotation, the getter keeps the constructor value and the setter only resizes
            /// the parts. Zero or negative values are ignored. For text, the height becomes the
            /// value and the text is placed that many units right of and above the block position,
            /// at Z 0.
            /// </summary>
            public double ScaleFactor
            {
                get { return _ScaleFactor; }
                set
                {
                    if (value > 0)
                    {
                        if (HasBlock)
                            _Block.ScaleFactors = new Scale3d(value);
                        if (HasText)
                        {
                            _Text.Height = value;
                            Point3d pos = Position;
                            pos = new Point3d(pos.X + value, pos.Y + value, 0);
                            _Text.Position = pos;
                            // With a non-left justification AutoCAD places text by AlignmentPoint,
                            // so both points are set to the same location to keep the offset
                            // consistent.
                            _Text.Justify = AttachmentPoint.BottomLeft;
                            _Text.AlignmentPoint = pos;
                        }
                    }
                }
            }
            /// <summary>
            /// Null is stored as an empty string, so tag filters never compare against null on a
            /// live marker.
            /// </summary>
            public string Tag { get { return _Tag; } set { _Tag = (value == null) ? "" : value; } }
            public IntegerCollection Views { get { return _Views; } }
            #endregion
			
            #region Public constructors
            /// <summary>
            /// Takes ownership of the block reference and copies the view numbers into its own
            /// list, so later changes to the caller's collection do not affect it. Show draws it at
            /// once, so _TransientManager must already be set.
            /// </summary>
            public TransientMarker(BlockReference oBlock, IntegerCollection oViews, double nScale = 1, double nRot = 0, bool doAutoScale = false, string sTag = "")
            {
                _Id = _AutoInc++;
                _Block = oBlock;
                _ScaleFactor = nScale;
                _Rotation = nRot;
                _AutoScale = doAutoScale;
                _Views.AddRange(oViews.ToArray());
                _Tag = (sTag == null) ? "" : sTag;
                Show();
            }
            /// <summary>
            /// Same as the block-only constructor but also owns a line; markers built this way are
            /// not counter-rotated by UpdateBlocks.
            /// </summary>
            public TransientMarker(BlockReference oBlock, Line oLine, IntegerCollection oViews, double nScale = 1, double nRot = 0, bool doAutoScale = false, string sTag = "")
            {
                _Id = _AutoInc++;
                _Block = oBlock;
                _Line = oLine;
                _ScaleFactor = nScale;
                _Rotation = nRot;
                _AutoScale = doAutoScale;
                _Views.AddRange(oViews.ToArray());
                _Tag = (sTag == null) ? "" : sTag;
                Show();
            }
            #endregion
			
            #region Public methods
            /// <summary>
            /// Erases each part from its viewports before disposing it, then clears the fields.
            /// HasBlock becomes false, which is what the collection's Purge uses to find markers to
            /// drop.
            /// </summary>
            public void Dispose()
            {
                if (HasBlock)
                {
                    _TransientManager.EraseTransient(_Block, _Views);
                    _Block.Dispose();
                    _Block = null;
                }
                if (HasLine)
                {
                    _TransientManager.EraseTransient(_Line, _Views);
                    _Line.Dispose();
                    _Line = null;
                }
                if (HasText)
                {
                    _TransientManager.EraseTransient(_Text, _Views);
                    _Text.Dispose();
                    _Text = null;
                }
                if (_Views != null)
                {
                    _Views.Clear();
                    _Views = null;
                }
                _Tag = null;
                _Id = -1;
            }
            /// <summary>
            /// Erases the parts from the screen but keeps them and their view list, so Show can
            /// draw them again.
            /// </summary>
            public void Hide()
            {
                if (HasBlock)
                    _TransientManager.EraseTransient(_Block, _Views);
                if (HasLine)
                    _TransientManager.EraseTransient(_Line, _Views);
                if (HasText)
                    _TransientManager.EraseTransient(_Text, _Views);
            }
            public void Refresh()
            {
                if (HasBlock)
                    _TransientManager.UpdateTransient(_Block, _Views);
                if (HasLine)
                    _TransientManager.UpdateTransient(_Line, _Views);
                if (HasText)
                    _TransientManager.UpdateTransient(_Text, _Views);
            }
            /// <summary>
            /// A null label does nothing. An existing text just gets the new string and a refresh;
            /// otherwise a new text is built with its height from View.CurrentSize applied to the
            /// stored scale factor. For a height of 2.5 at block position (10,20), the text sits at
            /// (12.5,22.5,0).
            /// </summary>
            public void SetText(string strLabel)
            {
                if (strLabel != null)
                {
                    if (HasText)
                    {
                        _Text.TextString = strLabel;
                        Refresh();
                    }
                    else
                    {
                        DBText oText = new DBText();
                        oText.TextString = strLabel;
                        double height = View.CurrentSize(_ScaleFactor);
                        oText.Height = height;
                        Point3d pos = Position;
                        pos = new Point3d(pos.X + height, pos.Y + height, 0);
                        oText.Position = pos;
                        oText.Justify = AttachmentPoint.BottomLeft;
                        oText.AlignmentPoint = pos;
                        _Text = oText;
                        // The new text is drawn only when a transient manager and a view list
                        // exist; otherwise it is kept and will appear on the next Show.
                        if (_TransientManager != null && _Views != null)
                        {
                            _TransientManager.AddTransient(_Text, TransientDrawingMode.DirectTopmost, 128, _Views);
                        }
                    }
                }
            }
            public void Show()
            {
                if (HasBlock)
                    _TransientManager.AddTransient(_Block, TransientDrawingMode.DirectTopmost, 128, _Views);
                if (HasLine)
                    _TransientManager.AddTransient(_Line, TransientDrawingMode.DirectTopmost, 128, _Views);
                if (HasText)
                    _TransientManager.AddTransient(_Text, TransientDrawingMode.DirectTopmost, 128, _Views);
            }
            /// <summary>
            /// Hides from the old viewports first, because EraseTransient needs the same view list
            /// that was used to add the transients.
            /// </summary>
            public void Show(IntegerCollection oViews)
            {
                Hide();
                _Views.Clear();
                _Views.AddRange(oViews.ToArray());
                Show();
            }
            #endregion
        }
        #endregion

        #region Private properties
        /// <summary>
        /// Keys are Document objects and values are TransientMarkerCollection instances; created
        /// lazily by DocumentMarkers.
        /// </summary>
        private static Hashtable _DocumentMarkers = null;
        /// <summary>
        /// Reassigned from TransientManager.CurrentTransientManager by InitTransientManager before
        /// most operations, rather than cached once.
        /// </summary>
        private static TransientManager _TransientManager = null;
        #endregion

        #region Private methods
        /// <summary>
        /// RemoveAll disposes every marker, and its Purge may already take the document out of the
        /// table; the later Hashtable.Remove then has nothing to remove. The close handler is
        /// unhooked with the same delegate instance the collection stored when subscribing.
        /// </summary>
        private static void CloseDocument(ADoc oDoc)
        {
            if (oDoc != null)
            {
                var oMarkers = Get(oDoc);
                if (oMarkers != null)
                {
                    oMarkers.RemoveAll();
                    oDoc.BeginDocumentClose -= oMarkers.CloseEvent;
                    DocumentMarkers.Remove(oDoc);
                }
                oMarkers = null;
                oDoc = null;
            }
        }
        private static Hashtable DocumentMarkers
        {
            get
            {
                if (_DocumentMarkers == null)
                    _DocumentMarkers = new Hashtable();
                return _DocumentMarkers;
            }
        }
        /// <summary>
        /// Returns null rather than creating a collection; only Current creates one.
        /// </summary>
        private static TransientMarkerCollection Get(ADoc oDoc)
        {
            return HasMarkers(oDoc) ? (DocumentMarkers[oDoc] as TransientMarkerCollection) : null;
        }
        /// <summary>
        /// Gets the current document's collection, creating and registering one if needed. All Add
        /// overloads file new markers here, under the current document.
        /// </summary>
        private static TransientMarkerCollection Current
        {
            get
            {
                ADoc oDoc = Docs.CurrentDoc;
                if (HasMarkers(oDoc))
                    return (DocumentMarkers[oDoc] as TransientMarkerCollection);
                else
                {
                    var oMarkers = new TransientMarkerCollection(oDoc);
                    DocumentMarkers.Add(oDoc, oMarkers);
                    return oMarkers;
                }
            }
        }
        private static void InitTransientManager()
        {
            _TransientManager = TransientManager.CurrentTransientManager;
        }
        #endregion

        #region Private event handlers
        /// <summary>
        /// Only an exact Document type is handled; any other sender is ignored.
        /// </summary>
        private static void _Document_BeginDocumentClose(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentBeginCloseEventArgs e)
        {
            if (sender.GetType() == typeof(ADoc))
                CloseDocument(sender as ADoc);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns ids only; an unknown document or one without markers gives an empty list rather
        /// than null.
        /// </summary>
        public static List<long> GetMarkers(ADoc oDoc)
        {
            return HasMarkers(oDoc) ? Get(oDoc).Cast<TransientMarker>().Select(oMarker => oMarker.Id).ToList() : new List<long>();
        }
        /// <summary>
        /// The document is found from the block definition's id through Docs.Get, then markers are
        /// filtered by that definition.
        /// </summary>
        public static List<long> GetMarkers(ObjectId nBlockDef)
        {
            ADoc oDoc = Docs.Get(nBlockDef);
            return HasMarkers(oDoc) ? Get(oDoc).GetMarkers(nBlockDef).Cast<TransientMarker>().Select(oMarker => oMarker.Id).ToList() : new List<long>();
        }
        /// <summary>
        /// Position match uses Point3d.IsEqualTo with its default tolerance, not exact equality.
        /// </summary>
        public static List<long> GetMarkers(ADoc oDoc, Point3d ptAtPosition)
        {
            return HasMarkers(oDoc) ? Get(oDoc).GetMarkers(ptAtPosition).Cast<TransientMarker>().Select(oMarker => oMarker.Id).ToList() : new List<long>();
        }
        public static List<long> GetMarkers(ADoc oDoc, string strTag)
        {
            return HasMarkers(oDoc) ? Get(oDoc).GetMarkers(strTag).Cast<TransientMarker>().Select(oMarker => oMarker.Id).ToList() : new List<long>();
        }
        public static bool HasMarkers(ADoc oDoc)
        {
            // Reads the field directly instead of DocumentMarkers, so a query never creates the
            // table; a null document, no table or an empty table all give false.
            return oDoc != null && _DocumentMarkers != null && _DocumentMarkers.Count > 0 ? _DocumentMarkers.ContainsKey(oDoc) : false;
        }
        public static bool HasMarkers(ObjectId nBlockDef)
        {
            ADoc oDoc = Docs.Get(nBlockDef);
            // Both checks use the document that owns the block definition.
            return HasMarkers(oDoc) ? (GetMarkers(nBlockDef).Count > 0) : false;
        }
        /// <summary>
        /// Adds one block marker with an explicit rotation to the current document and returns its
        /// id.
        /// </summary>
        public static long Add(Point3d ptPosition, ObjectId nBlockDef, double nSize, double nRotation, int nACIColor, bool doAutoScale, string strTag = "")
        {
            InitTransientManager();
            return Current.Add(ptPosition, nBlockDef, nSize, nRotation, nACIColor, doAutoScale, strTag);
        }
        /// <summary>
        /// Adds a block marker with a text label; the rotation is fixed at 0.
        /// </summary>
        public static long Add(Point3d ptPosition, ObjectId nBlockDef, string strText, double nSize, int nACIColor, bool doAutoScale, string strTag = "")
        {
            InitTransientManager();
            return Current.Add(ptPosition, nBlockDef, strText, nSize, nACIColor, doAutoScale, strTag);
        }
        /// <summary>
        /// Adds a block at ptPosition plus a line from ptBase to it; the block's rotation is the
        /// angle from ptBase to ptPosition as computed by Angle.Get.
        /// </summary>
        public static long Add(Point3d ptPosition, Point3d ptBase, ObjectId nBlockDef, double nSize, int nACIColor, bool doAutoScale, string strTag = "")
        {
            InitTransientManager();
            return Current.Add(ptPosition, ptBase, nBlockDef, nSize, nACIColor, doAutoScale, strTag);
        }
        /// <summary>
        /// An empty point collection returns an empty list without touching any collection;
        /// otherwise every point gets a block with the same size, rotation and color, and ids come
        /// back in point order.
        /// </summary>
        public static List<long> Add(Point3dCollection lstPoints, ObjectId nBlockDef, double nSize, double nRotation, int nACIColor, bool doAutoScale, string strTag = "", IntegerCollection oViews = null)
        {
            InitTransientManager();
            ADoc oDoc = Docs.Get(nBlockDef);
            List<long> nIds = new List<long>();
            if (lstPoints.Count > 0)
            {
                TransientMarkerCollection oMarkers = Current;
                nIds = oMarkers.Add(Points.AsList(lstPoints), nBlockDef, nSize, nRotation, nACIColor, doAutoScale, strTag, oViews);
            }
            return nIds;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Lets the collection drop disposed markers; if that retires the collection the document
        /// may already be gone, hence the second check before removing. Returns whether the
        /// document had markers at the start.
        /// </summary>
        private static bool Purge(ADoc oDoc)
        {
            bool doReturn = false;
            if (doReturn = HasMarkers(oDoc))
            {
                var oMarkers = Get(oDoc);
                oMarkers.Purge();
                if (HasMarkers(oDoc))
                    DocumentMarkers.Remove(oDoc);
            }
            return doReturn;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Copies the entries before clearing the table, because a Hashtable cannot be changed
        /// while it is enumerated. Each collection's markers are disposed and the collection
        /// cleared.
        /// </summary>
        public static void Remove()
        {
            if (DocumentMarkers.Count > 0)
            {
                try
                {
                    InitTransientManager();
                    List<DictionaryEntry> oDocMarkers = new List<DictionaryEntry>();
                    foreach (DictionaryEntry oEntry in DocumentMarkers)
                        oDocMarkers.Add(oEntry);
                    DocumentMarkers.Clear();
                    for (int i = oDocMarkers.Count - 1; i >= 0; i--)
                    {
                        DictionaryEntry oMarkers = oDocMarkers[i];
                        oMarkers.Key = null;
                        var oColl = (oMarkers.Value as TransientMarkerCollection);
                        if (oColl.Count > 0)
                            oColl.ForEach(oMarker => oMarker.Dispose());
                        oColl.Clear();
                        oColl = null;
                    }
                    oDocMarkers.Clear();
                }
                catch (Autodesk.AutoCAD.Runtime.Exception e)
                {
                    var msg = e.Message;
                }
            }
        }
        /// <summary>
        /// Disposes every marker of the document; the collection's Purge then removes it from the
        /// table.
        /// </summary>
        public static void Remove(ADoc oDoc)
        {
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                Get(oDoc).RemoveAll();
            }
        }
        /// <summary>
        /// Disposes one marker by id; an unknown id does nothing.
        /// </summary>
        public static void Remove(ADoc oDoc, long nMarker)
        {
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                Get(oDoc).Remove(nMarker, true);
            }
        }
        /// <summary>
        /// Disposes every marker with exactly this tag (ordinal compare).
        /// </summary>
        public static void Remove(ADoc oDoc, string strTag)
        {
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                Get(oDoc).Remove(strTag, true);
            }
        }
        public static void Remove(ADoc oDoc, Point3d ptAtPosition)
        {
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                Get(oDoc).Remove(ptAtPosition, true);
            }
        }
        /// <summary>
        /// Disposes all markers of one block definition in the document that owns it.
        /// </summary>
        public static void Remove(ObjectId nBlockDef)
        {
            ADoc oDoc = Docs.Get(nBlockDef);
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                Get(oDoc).Remove(nBlockDef, true);
            }
        }
        public static void Remove(ObjectId nBlockDef, Point3d ptAtPosition)
        {
            ADoc oDoc = Docs.Get(nBlockDef);
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                Get(oDoc).Remove(nBlockDef, ptAtPosition, true);
            }
        }
        /// <summary>
        /// Ids not found are skipped. With doDispose false the markers are only hidden and stay in
        /// the collection; either way Purge runs at the end, which drops disposed markers and
        /// retires the collection when it becomes empty.
        /// </summary>
        public static void Remove(ADoc oDoc, IEnumerable<long> lstMarkers, bool doDispose)
        {
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                var oMarkers = Get(oDoc);
                foreach (long nMarker in lstMarkers)
                {
                    var oMarker = oMarkers[nMarker];
                    if (oMarker != null)
                    {
                        if (doDispose)
                        {
                            oMarker.Dispose();
                            oMarkers.Remove(oMarker);
                        }
                        else
                            oMarker.Hide();
                        oMarker = null;
                    }
                }
                oMarkers.Purge();
            }
        }
        #endregion

        #region Get & Set methods
        /// <summary>
        /// Falls back to the active document and reports false when that document has no
        /// collection.
        /// </summary>
        public static bool GetAutoScale(ADoc oDoc = null)
        {
            InitTransientManager();
            if (oDoc == null)
                oDoc = Docs.CurrentDoc;
            return HasMarkers(oDoc) ? Get(oDoc).AutoScale : false;
        }
        /// <summary>
        /// Only changes an existing collection; it does not create one, so enabling auto scale
        /// before any marker is added has no effect.
        /// </summary>
        public static void SetAutoScale(ADoc oDoc = null, bool doAutoScale = true)
        {
            InitTransientManager();
            if (oDoc == null)
                oDoc = Docs.CurrentDoc;
            if (HasMarkers(oDoc))
                Get(oDoc).AutoScale = doAutoScale;
        }
        /// <summary>
        /// Returns true only when the marker is found and recolored. The default id 0 is never
        /// assigned by the id counter, so a call without an id finds nothing and returns false.
        /// </summary>
        public static bool SetColor(ADoc oDoc = null, long nId = 0, int nACI = 7)
        {
            bool retVal = false;
            InitTransientManager();
            if (HasMarkers(oDoc))
            {
                var oMarker = Get(oDoc)[nId];
                if (oMarker != null)
                {
                    oMarker.ColorIndex = nACI;
                    retVal = true;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Colors every marker it finds, but returns true only if the list is non-empty, the
        /// document has markers and every id was found; for ids [3, 99] with 99 unknown, marker 3
        /// is recolored and the result is false.
        /// </summary>
        public static bool SetColor(ADoc oDoc = null, List<long> lstMarkers = null, int nACI = 7)
        {
            bool retVal = true;
            if (lstMarkers != null && lstMarkers.Count > 0)
            {
                InitTransientManager();
                if (HasMarkers(oDoc))
                {
                    foreach (long nId in lstMarkers)
                    {
                        var oMarker = Get(oDoc)[nId];
                        if (oMarker != null)
                            oMarker.ColorIndex = nACI;
                        else
                            retVal = false;
                    }
                }
                else
                    retVal = false;
            }
            else
                retVal = false;
            return retVal;
        }
        /// <summary>
        /// When the given (or current) document has markers, the update runs on the current
        /// document's collection obtained through Current.
        /// </summary>
        public static void Update(ADoc oDoc= null)
        {
            InitTransientManager();
            if (oDoc == null)
                oDoc = Docs.CurrentDoc;
            if (HasMarkers(oDoc))
                Current.UpdateBlocks();
        }
        #endregion

        #region Private classes
        /// <summary>
        /// Markers of one document, plus the event wiring for auto scale. The staging fields below
        /// are filled by InitProperties and copied onto new entities by SetProperties, so each Add
        /// must call them in that order.
        /// </summary>
        private class TransientMarkerCollection : List<TransientMarker>
        {
            #region Private properties
            private ADoc _Document = null;
            /// <summary>
            /// View height seen at the last update; UpdateBlocks skips its work while the height is
            /// unchanged, and InitForceUpdate sets it to 0 to force the next run.
            /// </summary>
            private double _LastHeight = 0;           
            private bool _AutoScale = false;
            private int _BlockColor = 1;
            private ObjectId _BlockLinetype;
            private Transparency _BlockTrans = new Transparency(255);
            private LineWeight _BlockLineWeight = LineWeight.LineWeight000;
            private double _BlockRotation = 0;
            private Scale3d _BlockScale = new Scale3d(1);
            #endregion

            #region Private methods
            /// <summary>
            /// Subscribes one of two event pairs depending on AcadApp.AcadRel, then marks auto
            /// scale as on. EventRemove uses the same test so it unhooks exactly the pair that was
            /// hooked.
            /// </summary>
            private void EventCreate()
            {
                if (AcadApp.AcadRel < 18.1)
                    EventCreateOld();
                else
                    EventCreateNew();
                _AutoScale = true;
            }
            private void EventCreateOld()
            {
                // The point monitor fires on cursor movement; the height check in UpdateBlocks
                // keeps most of those calls cheap.
                _Document.Editor.PointMonitor += this.UpdateBlocks_PointMonitor;
                _Document.CommandEnded += this.UpdateBlocks_Command;
            }
            private void EventCreateNew()
            {
                _Document.ViewChanged += this.UpdateBlocks_ViewChanged;
                _Document.CommandEnded += this.UpdateBlocks_Regen;
            }
            private void EventRemove()
            {
                if (AcadApp.AcadRel < 18.1)
                    EventRemoveOld();
                else
                    EventRemoveNew();
                _AutoScale = false;
            }
            private void EventRemoveOld()
            {
                _Document.Editor.PointMonitor -= this.UpdateBlocks_PointMonitor;
                _Document.CommandEnded -= this.UpdateBlocks_Command;
            }
            private void EventRemoveNew()
            {
                _Document.ViewChanged -= this.UpdateBlocks_ViewChanged;
                _Document.CommandEnded -= this.UpdateBlocks_Regen;
            }
            #endregion

            #region Private auto properties
            private ADocEvent _CloseEvent = null;
            #endregion
            
            #region Private contructors
            private TransientMarkerCollection() { }
            #endregion

            #region Public constructors
            /// <summary>
            /// Records the current view height as the baseline, uses the document database's
            /// continuous linetype for new entities, and hooks the close event with a stored
            /// delegate so CloseDocument can unhook the same instance.
            /// </summary>
            public TransientMarkerCollection(ADoc oDoc)
            {
                _AutoScale = false;
                _Document = oDoc;
                _LastHeight = oDoc.Editor.GetCurrentView().Height;
                _BlockLinetype = SymbolUtilityServices.GetLinetypeContinuousId(oDoc.Database);
                _CloseEvent = new ADocEvent(_Document_BeginDocumentClose);
                oDoc.BeginDocumentClose += _CloseEvent;
            }
            #endregion
            
            #region Public read-only properties
            /// <summary>
            /// Subscribes or unsubscribes only on an actual change and only while a document is
            /// attached, which prevents hooking the same handlers twice.
            /// </summary>
            public bool AutoScale
            {
              get { return _AutoScale; }
              set
              {
                if (value != _AutoScale && IsValid)
                {
                    if (value)
                        EventCreate();
                    else
                        EventRemove();
                }
              }
            }
            public ADocEvent CloseEvent { get { return _CloseEvent; } }
            public ADoc Document { get { return _Document; } set { _Document = value; } }
            public bool IsValid { get { return _Document != null; } }
            #endregion

            #region Private methods
            /// <summary>
            /// Can switch auto scale on but never off; a marker added without auto scale leaves the
            /// current state as it is.
            /// </summary>
            private bool CheckAutoScale(bool doAutoScale)
            {
                if (doAutoScale && !this.AutoScale)
                    AutoScale = true;
                return AutoScale;
            }
            /// <summary>
            /// With auto scale the block scale is View.CurrentSize applied to nScale; otherwise
            /// nScale is used as the scale directly.
            /// </summary>
            private void InitProperties(double nScale = 1, double nRot = 0, int nACIColor = 1, bool doAutoScale = false)
            {
                _BlockColor = nACIColor;
                _BlockRotation = nRot;
                if (doAutoScale)
                    _BlockScale = new Scale3d(View.CurrentSize(nScale));
                else
                    _BlockScale = new Scale3d(nScale);
            }
            private void SetProperties(BlockReference oBlock)
            {
                oBlock.ScaleFactors = _BlockScale;
                oBlock.Rotation = _BlockRotation;
                oBlock.ColorIndex = _BlockColor;
                oBlock.LineWeight = _BlockLineWeight;
                oBlock.LinetypeId = _BlockLinetype;
                oBlock.Transparency = _BlockTrans;
            }
            private void SetProperties(Line oLine)
            {
                oLine.ColorIndex = _BlockColor;
                oLine.LineWeight = _BlockLineWeight;
                oLine.LinetypeId = _BlockLinetype;
                oLine.Transparency = _BlockTrans;
            }
            /// <summary>
            /// Null means the viewport numbers returned by View.GetViewportNumbers; a given list is
            /// used as is.
            /// </summary>
            private IntegerCollection GetViews(IntegerCollection oViews)
            {
                return oViews == null ? View.GetViewportNumbers() : oViews;
            }
            private long Add(BlockReference oBlock, double nScale, double nRot, bool doAutoScale, string sTag, IntegerCollection oViews)
            {
                // The marker is drawn in its constructor, then stored; this.Add with one argument
                // is List.Add.
                var marker = new TransientMarker(oBlock, GetViews(oViews), nScale, nRot, doAutoScale, sTag);
                this.Add(marker);
                return marker.Id;
            }
            private long Add(BlockReference oBlock, string strText, double nScale, bool doAutoScale, string sTag, IntegerCollection oViews)
            {
                // The text is added after the marker is shown, so SetText draws it itself when a
                // manager and views exist.
                var marker = new TransientMarker(oBlock, GetViews(oViews), nScale, 0, doAutoScale, sTag);
                marker.SetText(strText);
                this.Add(marker);
                return marker.Id;
            }
            private long Add(BlockReference oBlock, Line oLine, double nScale, double nRot, bool doAutoScale, string sTag, IntegerCollection oViews)
            {
                var marker = new TransientMarker(oBlock, oLine, GetViews(oViews), nScale, nRot, doAutoScale, sTag);
                this.Add(marker);
                return marker.Id;
            }
            #endregion

            #region Public methods                        
            /// <summary>
            /// Each public Add follows the same order: maybe enable auto scale, resolve views,
            /// stage properties, build and style the entity, then wrap it in a marker.
            /// </summary>
            public long Add(Point3d ptPosition, ObjectId nBlockDef, double nSize, double nRotation, int nACIColor, bool doAutoScale, string strTag = "", IntegerCollection oViews = null)
            {
                CheckAutoScale(doAutoScale);
                oViews = GetViews(oViews);
                InitProperties(nSize, nRotation, nACIColor, doAutoScale);
                var oBlock = new BlockReference(ptPosition, nBlockDef);
                SetProperties(oBlock);
                return Add(oBlock, nSize, nRotation, doAutoScale, strTag, oViews);
            }
            public long Add(Point3d ptPosition, ObjectId nBlockDef, string strText, double nSize, int nACIColor, bool doAutoScale, string strTag = "", IntegerCollection oViews = null)
            {
                CheckAutoScale(doAutoScale);
                oViews = GetViews(oViews);
                InitProperties(nSize, 0, nACIColor, doAutoScale);
                var oBlock = new BlockReference(ptPosition, nBlockDef);
                SetProperties(oBlock);
                return Add(oBlock, strText, nSize, doAutoScale, strTag, oViews);
            }
            public long Add(Point3d ptPosition, Point3d ptBase, ObjectId nBlockDef, double nSize, int nACIColor, bool doAutoScale, string strTag = "", IntegerCollection oViews = null)
            {
                CheckAutoScale(doAutoScale);
                oViews = GetViews(oViews);
                // The angle from base to position is used both for the staged block rotation and
                // as the marker's stored rotation.
                double nRot = Angle.Get(ptBase, ptPosition);
                InitProperties(nSize, nRot, nACIColor, doAutoScale);
                var oBlock = new BlockReference(ptPosition, nBlockDef);
                SetProperties(oBlock);
                var oLine = new Line(ptBase, ptPosition);
                // The line gets color, lineweight, linetype and transparency but no scale or
                // rotation.
                SetProperties(oLine);
                return Add(oBlock, oLine, nSize, nRot, doAutoScale, strTag, oViews);
            }
            /// <summary>
            /// Properties are staged once and shared by every block; the views list is resolved
            /// once so all markers use the same collection instance.
            /// </summary>
            public List<long> Add(List<Point3d> lstPoints, ObjectId nBlockDef, double nSize, double nRotation, int nACIColor, bool doAutoScale, string strTag = "", IntegerCollection oViews = null)
            {
                CheckAutoScale(doAutoScale);
                oViews = GetViews(oViews);
                InitProperties(nSize, nRotation, nACIColor, doAutoScale);
                List<long> nMarkers = new List<long>();
                foreach (Point3d ptPosition in lstPoints)
                {
                    var oBlock = new BlockReference(ptPosition, nBlockDef);
                    SetProperties(oBlock);
                    nMarkers.Add(Add(oBlock, nSize, nRotation, doAutoScale, strTag, oViews));
                }
                return nMarkers;
            }
            /// <summary>
            /// Linear search by id; returns null when no marker matches.
            /// </summary>
            public TransientMarker this[long nMarker]
            {
                get
                {
                    return this.Where(oMarker => oMarker.Id == nMarker).FirstOrDefault();
                }
            }
            public TransientMarker this[BlockReference oBlock]
            {
                get
                {
                    return this.Where(oMarker => oMarker.HasBlock && oMarker.BlockReference.Equals(oBlock)).FirstOrDefault();
                }
            }
            /// <summary>
            /// Disposed markers have a null tag, so they match no non-null tag.
            /// </summary>
            public List<TransientMarker> GetMarkers(string strTag)
            {
                return this.Where(oMarker => oMarker.Tag == strTag).ToList();
            }
            public List<TransientMarker> GetMarkers(Point3d ptPoint)
            {
                return this.Where(oMarker => oMarker.Position.IsEqualTo(ptPoint)).ToList();
            }
            public List<TransientMarker> GetMarkers(ObjectId nBlockDef)
            {
                return this.Where(oMarker => oMarker.BlockDefinition == nBlockDef).ToList();
            }
            public List<TransientMarker> GetMarkers(ObjectId nBlockDef, Point3d ptPoint)
            {
                return this.Where(oMarker => oMarker.BlockDefinition == nBlockDef && oMarker.Position.IsEqualTo(ptPoint)).ToList();
            }
            /// <summary>
            /// First drops markers whose block is gone, which are the disposed ones. The result is
            /// then overwritten: it is true only when the collection is empty and still attached,
            /// in which case auto scale is turned off (unhooking events), the entry leaves the
            /// table and the document link is cleared.
            /// </summary>
            public bool Purge()
            {
                bool retVal;
                if (retVal = this.Count(oMarker => !oMarker.HasBlock) > 0)
                {
                    foreach (TransientMarker oMarker in (this.FindAll(oMarker => !oMarker.HasBlock)))
                        this.Remove(oMarker);
                }
                if (retVal = (this.Count == 0 && this.IsValid))
                {
                    AutoScale = false;
                    if (HasMarkers(_Document))
                        DocumentMarkers.Remove(_Document);
                    this.Clear();
                    _Document = null;
                }
                return retVal;
            }
            /// <summary>
            /// Null is ignored. Disposing removes the marker from the list first; hiding keeps it
            /// listed so it can be shown again.
            /// </summary>
            public void Remove(TransientMarker oMarker, bool doDispose)
            {
                if (oMarker == null) return;
                if (doDispose)
                {
                    Remove(oMarker);
                    oMarker.Dispose();
                }
                else
                    oMarker.Hide();
            }
            public void Remove(BlockReference oBlock, bool doDispose = false)
            {
                 Remove(this[oBlock], doDispose);
            }
            public void Remove(long nMarker, bool doDispose = false)
            {
                Remove(this[nMarker], doDispose);
            }
            /// <summary>
            /// Null or empty lists do nothing. Disposal is followed by Purge, so removing the last
            /// markers retires the collection; hiding does not.
            /// </summary>
            public void Remove(List<TransientMarker> lstMarkers, bool doDispose = false)
            {
                if (lstMarkers == null || lstMarkers.Count == 0) return;
                if (!doDispose)
                    lstMarkers.ForEach(oMarker => oMarker.Hide());
                else
                {
                    foreach (TransientMarker oMarker in (lstMarkers))
                    {
                        oMarker.Dispose();
                        Remove(oMarker);
                    }
                    Purge();
                }
            }
            public void Remove(string strTag, bool doDispose = false)
            {
                Remove(GetMarkers(strTag), doDispose);
            }
            public void Remove(ObjectId nBlockDef, bool doDispose = false)
            {
                Remove(GetMarkers(nBlockDef), doDispose);
            }
            public void Remove(Point3d ptPoint, bool doDispose = false)
            {
                Remove(GetMarkers(ptPoint), doDispose);
            }
            public void Remove(ObjectId nBlockDef, Point3d ptPoint, bool doDispose = false)
            {
                Remove(GetMarkers(nBlockDef, ptPoint), doDispose);
            }
            /// <summary>
            /// Iterates a copy because each Remove changes the list; the final Purge always retires
            /// the collection, since it is then empty.
            /// </summary>
            public void RemoveAll()
            {
                foreach (TransientMarker oMarker in (this.ToList()))
                {
                    oMarker.Dispose();
                    Remove(oMarker);
                }
                Purge();
            }
            #endregion

            #region Public methods
            /// <summary>
            /// Skips everything while the view height equals the last seen height. Otherwise every
            /// marker with a block is refreshed: auto-scaled ones get scale = view height / stored
            /// scale (height 200 and stored 50 give 4), and those without a line get their stored
            /// rotation minus the view twist.
            /// </summary>
            public void UpdateBlocks()
            {
                var oView = _Document.Editor.GetCurrentView();
                double nHeight = oView.Height;
                if (nHeight == _LastHeight)
                    return;
                InitTransientManager();
                double nCurrentHeight = oView.Height;
                double nCurrentAngle = oView.ViewTwist;
                foreach (var marker in this)
                {
                    if (marker.HasBlock)
                    {
                        if (marker.AutoScale)
                            marker.ScaleFactor = (nCurrentHeight / marker.ScaleFactor);
                        if (!marker.HasLine)
                            marker.Rotation = marker.Rotation - nCurrentAngle;
                        marker.Refresh();
                    }
                }
                _LastHeight = nCurrentHeight;
            }
            private void UpdateBlocks_PointMonitor(object sender, ADocVarEventArg e)
            {
                UpdateBlocks();
            }
            /// <summary>
            /// Only commands that Lisp.IsZoomCmd accepts force an update; the reset makes
            /// UpdateBlocks run even if the height compare would skip it.
            /// </summary>
            private void UpdateBlocks_Command(object sender, ADocCmdEventArg e)
            {
                if (Lisp.IsZoomCmd(e.GlobalCommandName))
                {
                    InitForceUpdate();
                    UpdateBlocks();
                }
            }
            /// <summary>
            /// Same as the zoom handler but for commands accepted by Lisp.IsRegenCmd.
            /// </summary>
            private void UpdateBlocks_Regen(object sender, ADocCmdEventArg e)
            {
                if (Lisp.IsRegenCmd(e.GlobalCommandName))
                {
                    InitForceUpdate();
                    UpdateBlocks();
                }
            }
            private void UpdateBlocks_ViewChanged(object sender, EventArgs e)
            {
                UpdateBlocks();
            }
            /// <summary>
            /// Sets the last height to 0 so the next UpdateBlocks does not skip, unless the view
            /// height is itself 0.
            /// </summary>
            public void InitForceUpdate()
            {
                _LastHeight = 0;
            }
            #endregion
        }
        #endregion
    }
}
