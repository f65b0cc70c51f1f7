/*
 * Draws temporary marker symbols through the transient graphics manager and groups them per
 * document, so they can be found, recoloured, rescaled and removed by id, tag, position or block
 * definition. The static entry points look up, or lazily create, the current document's
 * TransientMarkerCollection in a Hashtable keyed by Document. That collection builds a
 * BlockReference, with an optional Line or DBText, styles it from its shared default fields and
 * wraps it in a TransientMarker. Each marker adds and erases its parts through the one static
 * _TransientManager, which the entry points refresh first. With auto scaling on, hooked events
 * drive a rescale when the view height has changed, and closing a document disposes its markers
 * and drops its entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Colors;
using Teigha.GraphicsInterface;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

namespace braraVia.AutoCAD
{
    public static class TransientMarkers
    {
        /// <summary>
        /// One marker: a block reference, optionally with a leader line from a base point and a
        /// text label, shown as transients in a fixed list of viewports. Every add, erase and
        /// update of its parts goes through the outer class's shared _TransientManager, using
        /// DirectShortTerm mode and the subdrawing-mode argument 128.
        /// </summary>
        private class TransientMarker
        {
            /// <summary>
            /// Shared by the markers of all documents, so ids are unique across documents while the
            /// class is loaded; they start at 1, so an id of 0 never belongs to a marker.
            /// </summary>
            private static long _AutoInc = 1;
            /// <summary>
            /// Dispose sets this to -1, so a disposed marker matches no lookup by id.
            /// </summary>
            private long _Id;
            private bool _AutoScale;
            private BlockReference _Block;
            private Line _Line;
            private DBText _Text;
            /// <summary>
            /// _Rotation and _ScaleFactor keep the values given to the constructor; the Rotation
            /// and ScaleFactor setters change the drawn parts but never write these fields back.
            /// </summary>
            private double _Rotation;
            private double _ScaleFactor;
            private string _Tag;
            private IntegerCollection _Views;

            public long Id => _Id;
            public bool AutoScale => _AutoScale;
            public ObjectId BlockDefinition => HasBlock ? _Block.BlockTableRecord : ObjectId.Null;
            public string BlockName => HasBlock ? _Block.BlockName : null;
            public BlockReference BlockReference => _Block;
            public Line Line => _Line;
            public DBText Text => _Text;
            public int ColorIndex
            {
                // Reports the block's colour, or 0 for a marker whose block has been disposed.
                get { return HasBlock ? _Block.ColorIndex : 0; }
                set
                {
                    // Recolours every part that is present and refreshes at once, so a SetColor
                    // call shows without a separate Update.
                    if (HasBlock)
                        _Block.ColorIndex = value;
                    if (HasLine)
                        _Line.ColorIndex = value;
                    if (HasText)
                        _Text.ColorIndex = value;
                    Refresh();
                }
            }
            /// <summary>
            /// Derived from the block definition's ObjectId, so a marker without a block reports
            /// null.
            /// </summary>
            public Database Database => HasBlock ? BlockDefinition.Database : null;
            public bool HasBlock => _Block != null;
            public bool HasLine => _Line != null;
            public bool HasText => _Text != null;
            /// <summary>
            /// A marker without a block reports the origin; text placement and position lookups
            /// both read this value.
            /// </summary>
            public Point3d Position => HasBlock ? _Block.Position : Point3d.Origin;
            /// <summary>
            /// The getter returns the stored constructor rotation, not the block's current one. So
            /// UpdateBlocks' Rotation -= twist yields the original rotation minus the current
            /// twist. For 0.5 rad and a twist of 0.2 the block gets 0.3, and a later twist of 0.1
            /// gives 0.4, not 0.2.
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
            /// Works like Rotation: the getter returns the constructor scale. UpdateBlocks' height
            /// / ScaleFactor therefore divides by the original value on every run instead of
            /// compounding.
            /// </summary>
            public double ScaleFactor
            {
                get { return _ScaleFactor; }
                set
                {
                    // Zero or negative values are ignored and leave block and text unchanged; this
                    // includes a quotient of 0 from UpdateBlocks.
                    if (value > 0)
                    {
                        if (HasBlock)
                            _Block.ScaleFactors = new Scale3d(value);
                        if (HasText)
                        {
                            // The text height follows the scale, and the text is placed diagonally
                            // from the block position by the same amount, with Z forced to 0. For
                            // example, scale 20 with the block at (100,50,7) puts the text at
                            // (120,70,0).
                            _Text.Height = value;
                            Point3d pt = Position;
                            pt = new Point3d(pt.X + value, pt.Y + value, 0);
                            _Text.Position = pt;
                            _Text.Justify = AttachmentPoint.BottomLeft;
                            _Text.AlignmentPoint = pt;
                        }
                    }
                }
            }
            /// <summary>
            /// While a marker is alive its tag is never null, so a search for "" finds untagged
            /// markers and a search for null finds none.
            /// </summary>
            public string Tag { get { return _Tag; } set { _Tag = value == null ? "" : value; } }
            public IntegerCollection Views => _Views;

            /// <summary>
            /// Refreshes the shared manager and takes a new id. It copies the view numbers, so
            /// later changes to the caller's collection do not affect this marker, and it shows the
            /// block at once. nScale and nRot are only recorded; the block already carries its
            /// style, so they matter only for later auto-scale updates. A failure to get the
            /// manager is rethrown as a plain System.Exception.
            /// </summary>
            public TransientMarker(BlockReference oBlock, IntegerCollection oViews, double nScale = 1.0, double nRot = 0.0, bool doAutoScale = false, string sTag = "")
            {
                try
                {
                    TransientMarkers._TransientManager = TransientManager.CurrentTransientManager;
                }
                catch (System.Exception e)
                {
                    throw new System.Exception();
                }
                _Id = _AutoInc++;
                _AutoScale = false;
                _Block = null;
                _Line = null;
                _Text = null;
                _Rotation = 0;
                _ScaleFactor = 1;
                _Tag = "";
                _Views = new IntegerCollection();
                _Block = oBlock;
                _ScaleFactor = nScale;
                _Rotation = nRot;
                _AutoScale = doAutoScale;
                // The collection passes oViews through GetViews, so this list is not null when a
                // marker is created there.
                _Views.AddRange(oViews.ToArray());
                _Tag = sTag == null ? "" : sTag;
                Show();
            }

            /// <summary>
            /// Same as the block-only constructor, but the marker also owns a leader line. Show,
            /// Hide, Refresh and Dispose treat the line like the block, and UpdateBlocks does not
            /// re-rotate markers that have one.
            /// </summary>
            public TransientMarker(BlockReference oBlock, Line oLine, IntegerCollection oViews, double nScale = 1.0, double nRot = 0.0, bool doAutoScale = false, string sTag = "")
            {
                try
                {
                    TransientMarkers._TransientManager = TransientManager.CurrentTransientManager;
                }
                catch (System.Exception e)
                {
                    throw new System.Exception();
                }
                _Id = _AutoInc++;
                _AutoScale = false;
                _Block = null;
                _Line = null;
                _Text = null;
                _Rotation = 0;
                _ScaleFactor = 1;
                _Tag = "";
                _Views = new IntegerCollection();
                _Block = oBlock;
                _Line = oLine;
                _ScaleFactor = nScale;
                _Rotation = nRot;
                _AutoScale = doAutoScale;
                _Views.AddRange(oViews.ToArray());
                _Tag = sTag == null ? "" : sTag;
                Show();
            }

            /// <summary>
            /// Erases each part from the views it was shown in, then disposes and nulls it, so
            /// HasBlock turns false and the collection's Purge drops the marker. The view list is
            /// cleared last because the erase calls still pass it. A second call finds nothing to
            /// do, since every part and the list are null-checked.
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
            /// Erases the parts from the display but keeps the objects and the view list, so Show
            /// can draw them again; the marker stays in its collection.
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

            /// <summary>
            /// Pushes changed properties of each part to the transient manager, then sets the
            /// editor's view to its own current view.
            /// </summary>
            public void Refresh()
            {
                if (HasBlock)
                    _TransientManager.UpdateTransient(_Block, _Views);
                if (HasLine)
                    _TransientManager.UpdateTransient(_Line, _Views);
                if (HasText)
                    _TransientManager.UpdateTransient(_Text, _Views);
                // Uses the active document's editor, not the document the marker's collection
                // belongs to.
                Application.DocumentManager.MdiActiveDocument.Editor.SetCurrentView(Application.DocumentManager.MdiActiveDocument.Editor.GetCurrentView());
            }

            /// <summary>
            /// A null label is ignored, and an existing label only gets its string replaced and
            /// refreshed. Otherwise a new DBText is built and offset up and to the right of the
            /// block by its own height. For example, a height of 5 at (10,10) puts it at (15,15,0).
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
                        DBText text = new DBText();
                        text.TextString = strLabel;
                        // The new label's height comes from View.CurrentSize of the stored
                        // constructor scale, while the ScaleFactor setter later uses the scale
                        // value itself as the height.
                        double height = View.CurrentSize(_ScaleFactor);
                        text.Height = height;
                        Point3d pt = Position;
                        pt = new Point3d(pt.X + height, pt.Y + height, 0);
                        text.Position = pt;
                        text.Justify = AttachmentPoint.BottomLeft;
                        text.AlignmentPoint = pt;
                        _Text = text;
                        // The marker constructor has already called Show before a label is set, so
                        // the new text is added here directly and only when a manager and a view
                        // list exist.
                        if (_TransientManager != null && _Views != null)
                            _TransientManager.AddTransient(_Text, TransientDrawingMode.DirectShortTerm, 128, _Views);
                    }
                }
            }

            /// <summary>
            /// Adds every part that is present as a transient in the stored views.
            /// </summary>
            public void Show()
            {
                if (HasBlock)
                    _TransientManager.AddTransient(_Block, TransientDrawingMode.DirectShortTerm, 128, _Views);
                if (HasLine)
                    _TransientManager.AddTransient(_Line, TransientDrawingMode.DirectShortTerm, 128, _Views);
                if (HasText)
                {
                    _TransientManager.AddTransient(_Text, TransientDrawingMode.DirectShortTerm, 128, _Views);
                }
            }

            /// <summary>
            /// Moves the marker to another set of viewports. It erases from the old views, copies
            /// the new numbers into the same collection object, and shows again. Hide must run
            /// first because it needs the old numbers.
            /// </summary>
            public void Show(IntegerCollection oViews)
            {
                Hide();
                _Views.Clear();
                _Views.AddRange(oViews.ToArray());
                Show();
            }
        }

        /// <summary>
        /// The markers of one document plus the default style that the public Add overloads copy
        /// onto each new block and line. The style covers colour, transparency, lineweight,
        /// linetype, rotation and scale. The collection also owns the document's close subscription
        /// and, while auto scaling is on, the event hooks that drive UpdateBlocks.
        /// </summary>
        private class TransientMarkerCollection : List<TransientMarker>
        {
            private Document _Document;
            private DocumentBeginCloseEventHandler _CloseEvent = null;
            private bool _AutoScale = false;
            /// <summary>
            /// View height seen by the last UpdateBlocks run; an update is skipped while the
            /// current height still equals it.
            /// </summary>
            private double _LastHeight;
            private int _BlockColor = 1;
            private Transparency _BlockTrans = new Transparency(255);
            private LineWeight _BlockLineWeight = LineWeight.LineWeight000;
            private double _BlockRotation = 0;
            private Scale3d _BlockScale = new Scale3d(1);
            /// <summary>
            /// Set in the constructor to the document database's Continuous linetype.
            /// </summary>
            private ObjectId _BlockLinetype;

            private TransientMarkerCollection() { } // NEVER (private)

            /// <summary>
            /// Records the current view height, so the first UpdateBlocks does work only after the
            /// view changes, and starts with auto scaling off and no view events hooked. The outer
            /// class's close handler is stored in _CloseEvent, so CloseDocument can unsubscribe the
            /// same delegate.
            /// </summary>
            public TransientMarkerCollection(Document oDoc)
            {
                _AutoScale = false;
                _Document = oDoc;
                _LastHeight = oDoc.Editor.GetCurrentView().Height;
                _BlockLinetype = SymbolUtilityServices.GetLinetypeContinuousId(oDoc.Database);
                _CloseEvent = _Document_BeginDocumentClose;
                oDoc.BeginDocumentClose += _CloseEvent;
            }

            public bool AutoScale
            {
                get { return _AutoScale; }
                set
                {
                    // Only a real change is acted on, and only while the collection has a
                    // document. EventCreate and EventRemove both hook or unhook the events and
                    // write the backing field, so on a detached collection the value stays as it
                    // was.
                    if (value != _AutoScale)
                    {
                        if (IsValid)
                        {
                            if (value)
                                EventCreate();
                            else
                                EventRemove();
                        }
                    }
                }
            }
            public DocumentBeginCloseEventHandler CloseEvent => _CloseEvent;
            public Document Document { get { return _Document; } set { _Document = value; } }

            public bool IsValid => _Document != null;

            /// <summary>
            /// Can only switch auto scaling on. An Add with doAutoScale true enables it for the
            /// whole collection, and a later Add with false leaves it on.
            /// </summary>
            private bool CheckAutoScale(bool doAutoScale)
            {
                if (doAutoScale && !AutoScale)
                    AutoScale = true;
                return AutoScale;
            }

            /// <summary>
            /// Below the release value 18.1 reported by AcadApp.AcadRel, it watches point
            /// monitoring and zoom commands; from 18.1 on, it watches regen commands only.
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
                // PointMonitor fires as the cursor moves, so UpdateBlocks is called often but
                // returns early while the view height is unchanged.
                Document.Editor.PointMonitor += new PointMonitorEventHandler(UpdateBlocks_PointMonitor);
                Document.CommandEnded += new CommandEventHandler(UpdateBlocks_Command);
            }

            private void EventCreateNew()
            {
                Document.CommandEnded += new CommandEventHandler(UpdateBlocks_Regen);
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
                // Unsubscribing with a new delegate works because delegates compare equal when
                // they wrap the same method on the same instance.
                Document.Editor.PointMonitor -= new PointMonitorEventHandler(UpdateBlocks_PointMonitor);
                Document.CommandEnded -= new CommandEventHandler(UpdateBlocks_Command);
            }

            private void EventRemoveNew()
            {
                Document.CommandEnded -= new CommandEventHandler(UpdateBlocks_Regen);
            }

            /// <summary>
            /// Sets the shared style fields that the following SetProperties calls copy onto each
            /// block. With auto scaling, the block scale is View.CurrentSize(nScale) instead of
            /// nScale. The fields persist between Add calls, so every Add sets them before styling
            /// its block.
            /// </summary>
            private void InitProperties(double nScale = 1.0, double nRot = 0.0, int nACIColor = 1, bool doAutoScale = false)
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
                oBlock.ScaleFactors         = _BlockScale;
                oBlock.Rotation             = _BlockRotation;
                oBlock.ColorIndex           = _BlockColor;
                oBlock.LineWeight           = _BlockLineWeight;
                oBlock.LinetypeId = _BlockLinetype;
                oBlock.Transparency = _BlockTrans;
            }

            /// <summary>
            /// Lines take the colour, lineweight, linetype and transparency, but not the scale or
            /// rotation.
            /// </summary>
            private void SetProperties(Line oLine)
            {
                oLine.ColorIndex = _BlockColor;
                oLine.LineWeight = _BlockLineWeight;
                oLine.LinetypeId = _BlockLinetype;
                oLine.Transparency = _BlockTrans;
            }

            /// <summary>
            /// A null list means the viewport numbers from View.GetViewportNumbers at the time of
            /// the Add.
            /// </summary>
            private IntegerCollection GetViews(IntegerCollection oViews)
            {
                if (oViews == null)
                    return View.GetViewportNumbers();
                else
                    return oViews;
            }

            /// <summary>
            /// Wraps a block that is already styled. The marker constructor shows it immediately,
            /// and the marker is appended only after construction succeeds.
            /// </summary>
            private long Add(BlockReference oBlock, double nScale, double nRot, bool doAutoScale, string sTag, IntegerCollection oViews)
            {
                TransientMarker oMarker = new TransientMarker(oBlock, GetViews(oViews), nScale, nRot, doAutoScale, sTag);
                base.Add(oMarker);
                return oMarker.Id;
            }

            /// <summary>
            /// Label markers always get rotation 0, and the label is attached after construction,
            /// so SetText is what draws it.
            /// </summary>
            private long Add(BlockReference oBlock, string strText, double nScale, bool doAutoScale, string sTag, IntegerCollection oViews)
            {
                TransientMarker oMarker = new TransientMarker(oBlock, GetViews(oViews), nScale, 0, doAutoScale, sTag);
                oMarker.SetText(strText);
                base.Add(oMarker);
                return oMarker.Id;
            }

            private long Add(BlockReference oBlock, Line oLine, double nScale, double nRot, bool doAutoScale, string sTag, IntegerCollection oViews)
            {
                TransientMarker oMarker = new TransientMarker(oBlock, oLine, GetViews(oViews), nScale, nRot, doAutoScale, sTag);
                base.Add(oMarker);
                return oMarker.Id;
            }

            /// <summary>
            /// Order matters here: auto scaling is enabled first, the views are resolved, and the
            /// shared style is set before the new block copies it.
            /// </summary>
            public long Add(Point3d ptPosition, ObjectId nBlockDef, double nSize, double nRotation, int nACIColor, bool doAutoScale, string strTag = "", IntegerCollection oViews = null)
            {
                CheckAutoScale(doAutoScale);
                oViews = GetViews(oViews);
                InitProperties(nSize, nRotation, nACIColor, doAutoScale);
                BlockReference oMarker = new BlockReference(ptPosition, nBlockDef);
                SetProperties(oMarker);
                return Add(oMarker, nSize, nRotation, doAutoScale, strTag, oViews);
            }

            public long Add(Point3d ptPosition, ObjectId nBlockDef, string strText, double nSize, int nACIColor, bool doAutoScale, string strTag = "", IntegerCollection oViews = null)
            {
                CheckAutoScale(doAutoScale);
                oViews = GetViews(oViews);
                InitProperties(nSize, 0, nACIColor, doAutoScale);
                BlockReference oMarker = new BlockReference(ptPosition, nBlockDef);
                SetProperties(oMarker);
                return Add(oMarker, strText, nSize, doAutoScale, strTag, oViews);
            }

            /// <summary>
            /// The rotation is the angle Angle.Get gives from ptBase to ptPosition, and the leader
            /// line runs from ptBase to the block's position.
            /// </summary>
            public long Add(Point3d ptPosition, Point3d ptBase, ObjectId nBlockDef, double nSize, int nACIColor, bool doAutoScale, string strTag = "", IntegerCollection oViews = null)
            {
                CheckAutoScale(doAutoScale);
                oViews = GetViews(oViews);
                double nRotation = Angle.Get(ptBase, ptPosition);
                InitProperties(nSize, nRotation, nACIColor, doAutoScale);
                BlockReference oMarker = new BlockReference(ptPosition, nBlockDef);
                SetProperties(oMarker);
                Line oLine = new Line(ptBase, ptPosition);
                SetProperties(oLine);
                return Add(oMarker, oLine, nSize, nRotation, doAutoScale, strTag, oViews);
            }

            /// <summary>
            /// The style is computed once for the batch, each point gets its own block and marker,
            /// and the returned ids follow the order of lstPoints. An empty list gives an empty
            /// result but can still switch auto scaling on.
            /// </summary>
            public List<long> Add(List<Point3d> lstPoints, ObjectId nBlockDef, double nSize, double nRotation, int nACIColor, bool doAutoScale, string strTag = "", IntegerCollection oViews = null)
            {
                CheckAutoScale(doAutoScale);
                oViews = GetViews(oViews);
                InitProperties(nSize, nRotation, nACIColor, doAutoScale);
                List<long> oIDs = new List<long>();
                foreach (Point3d point in lstPoints)
                {
                    BlockReference oMarker = new BlockReference(point, nBlockDef);
                    SetProperties(oMarker);
                    oIDs.Add(Add(oMarker, nSize, nRotation, doAutoScale, strTag, oViews));
                }
                return oIDs;
            }

            /// <summary>
            /// Linear search that yields null when no marker has the id; the Remove overloads treat
            /// null as nothing to do.
            /// </summary>
            public TransientMarker this[long nMarker] =>
                  this.Where(oMarker => oMarker.Id == nMarker)
                      .FirstOrDefault<TransientMarker>();

            /// <summary>
            /// Matches by Equals on the BlockReference object given.
            /// </summary>
            public TransientMarker this[BlockReference oBlock] =>
                  this.Where(oMarker => oMarker.HasBlock && oMarker.BlockReference.Equals(oBlock))
                      .FirstOrDefault<TransientMarker>();

            /// <summary>
            /// Exact, case-sensitive string equality on the tag.
            /// </summary>
            public List<TransientMarker> GetMarkers(string strTag) =>
                   this.Where(oMarker => oMarker.Tag == strTag).ToList<TransientMarker>();

            /// <summary>
            /// IsEqualTo compares within the default geometric tolerance, so nearly equal points
            /// also match.
            /// </summary>
            public List<TransientMarker> GetMarkers(Point3d ptPoint) =>
                   this.Where(oMarker => oMarker.Position.IsEqualTo(ptPoint)).ToList<TransientMarker>();

            public List<TransientMarker> GetMarkers(ObjectId nBlockDef) =>
                   this.Where(oMarker => oMarker.BlockDefinition == nBlockDef).ToList<TransientMarker>();

            public List<TransientMarker> GetMarkers(ObjectId nBlockDef, Point3d ptPoint) =>
                   this.Where(oMarker => oMarker.BlockDefinition == nBlockDef && oMarker.Position.IsEqualTo(ptPoint)).ToList<TransientMarker>();

            /// <summary>
            /// First drops markers whose block is gone. Then, if the list is empty and still
            /// attached, it turns auto scaling off to unhook events, removes this collection from
            /// the outer table, clears it and detaches from the document. It returns true only in
            /// that second case.
            /// </summary>
            public bool Purge()
            {
                bool doPurge = false;
                if (this.Count(oMarker => !oMarker.HasBlock) > 0)
                {
                    List<TransientMarker> oBad = FindAll(oMarker => !oMarker.HasBlock);
                    foreach (TransientMarker oMarker in oBad)
                        Remove(oMarker);
                }
                // The assignment inside the condition keeps the result. Once _Document is null,
                // IsValid is false and the collection is no longer in the outer table.
                if (doPurge = Count == 0 && IsValid)
                {
                    AutoScale = false;
                    if (TransientMarkers.HasMarkers(_Document))
                        TransientMarkers.DocumentMarkers.Remove(_Document);
                    Clear();
                    _Document = null;
                }
                return doPurge;
            }

            /// <summary>
            /// With doDispose, the marker leaves the list and is destroyed; without it, the marker
            /// is only hidden and stays listed. No Purge follows, so the collection stays
            /// registered even when it becomes empty.
            /// </summary>
            public void Remove(TransientMarker oMarker, bool doDispose)
            {
                if (oMarker == null)
                    return;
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
            /// The list comes from GetMarkers as a separate copy, so removing from this collection
            /// does not change the list being enumerated. With doDispose, a Purge follows and may
            /// detach the whole collection.
            /// </summary>
            public void Remove(List<TransientMarker> lstMarkers, bool doDispose = false)
            {
                if (lstMarkers == null || lstMarkers.Count == 0)
                    return;
                if (!doDispose)
                    lstMarkers.ForEach(oMarker => oMarker.Hide());
                else
                {
                    foreach (TransientMarker oMarker in lstMarkers)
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
            /// Loops over a copy because Remove changes this list. The closing Purge finds the list
            /// empty and detaches the collection from its document and from the outer table.
            /// </summary>
            public void RemoveAll()
            {
                foreach (TransientMarker oMarker in this.ToList<TransientMarker>())
                {
                    oMarker.Dispose();
                    Remove(oMarker);
                }
                Purge();
            }

            /// <summary>
            /// Works only when the view height differs from the last one seen. Each marker with a
            /// block is rescaled if it was added with auto scaling. Unless it has a leader line, it
            /// is set to its stored rotation minus the view twist, then refreshed.
            /// </summary>
            public void UpdateBlocks()
            {
                ViewTableRecord oView = _Document.Editor.GetCurrentView();
                if (oView.Height != _LastHeight)
                {
                    // Refreshes the shared manager here because this path is reached from events,
                    // not from a static entry point that would do it.
                    TransientMarkers._TransientManager = TransientManager.CurrentTransientManager;
                    double nHeight = oView.Height;
                    double nTwist = oView.ViewTwist;
                    foreach (TransientMarker oMarker in this)
                    {
                        if (oMarker.HasBlock)
                        {
                            if (oMarker.AutoScale)
                                oMarker.ScaleFactor = nHeight / oMarker.ScaleFactor;
                            if (!oMarker.HasLine)
                                oMarker.Rotation -= nTwist;
                            oMarker.Refresh();
                        }
                    }
                    // Storing the height means a repeated event without a view change does nothing
                    // until InitForceUpdate resets it.
                    _LastHeight = nHeight;
                }
            }

            private void UpdateBlocks_PointMonitor(object sender, PointMonitorEventArgs e)
            {
                UpdateBlocks();
            }

            private void UpdateBlocks_Command(object sender, CommandEventArgs e)
            {
                // Lisp.IsZoomCmd judges the command's global name. The forced update makes
                // UpdateBlocks run even when the height matches the stored one.
                if (Lisp.IsZoomCmd(e.GlobalCommandName))
                {
                    InitForceUpdate();
                    UpdateBlocks();
                }
            }

            private void UpdateBlocks_Regen(object sender, CommandEventArgs e)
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
            /// 0 differs from any non-zero view height, so the next UpdateBlocks does its work.
            /// </summary>
            public void InitForceUpdate()
            {
                _LastHeight = 0;
            }
        }

        // *********************************************************************

        private static Hashtable _DocumentMarkers = null;

        /// <summary>
        /// Created on first use. HasMarkers reads the backing field directly, so a query never
        /// creates the table.
        /// </summary>
        private static Hashtable DocumentMarkers =>
            _DocumentMarkers == null ? _DocumentMarkers = new Hashtable() : _DocumentMarkers;

        /// <summary>
        /// Returns the collection of Docs.CurrentDoc, creating and registering an empty one on
        /// first use. The static Add overloads and Remove(Document, IEnumerable) all work through
        /// here.
        /// </summary>
        private static TransientMarkerCollection Current
        {
            get
            {
                Document oDoc = Docs.CurrentDoc;
                if (HasMarkers(oDoc))
                    return DocumentMarkers[oDoc] as TransientMarkerCollection;
                TransientMarkerCollection oMarkers = new TransientMarkerCollection(oDoc);
                DocumentMarkers.Add(oDoc, oMarkers);
                return oMarkers;
            }
        }

        /// <summary>
        /// Unlike Current, this never creates a collection; it returns null when the document has
        /// none.
        /// </summary>
        private static TransientMarkerCollection Get(Document oDoc)
        {
            if (HasMarkers(oDoc))
                return DocumentMarkers[oDoc] as TransientMarkerCollection;
            return null;
        }

        // *********************************************************************

        private static void CloseDocument(Document oDoc)
        {
            // Disposes every marker and unsubscribes the stored close handler. RemoveAll already
            // purges the collection out of the table, so the later Hashtable.Remove finds no key
            // and does nothing.
            if (oDoc != null)
            {
                TransientMarkerCollection oMarkers = Get(oDoc);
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

        // *********************************************************************

        private static TransientManager _TransientManager = null;

        /// <summary>
        /// Refreshes the one manager every marker uses to add, erase and update its parts; the
        /// static entry points call this first.
        /// </summary>
        private static void InitTransientManager()
        {
            _TransientManager = TransientManager.CurrentTransientManager;
        }

        private static void _Document_BeginDocumentClose(object sender, DocumentBeginCloseEventArgs e)
        {
            // Only a sender whose runtime type is exactly Document is handled.
            if (sender.GetType() == typeof(Document))
                CloseDocument(sender as Document);
        }

        /// <summary>
        /// The lookups that take a document use that document's collection, and return an empty
        /// list when it has none.
        /// </summary>
        public static List<long> GetMarkers(Document oDoc) =>
               !HasMarkers(oDoc) ? new List<long>() : Get(oDoc).Select(oMarker => oMarker.Id)
                   .ToList<long>();

        /// <summary>
        /// The document is found from the block definition through Docs.Get, so this can query a
        /// document other than the current one.
        /// </summary>
        public static List<long> GetMarkers(ObjectId nBlockDef) =>
               !HasMarkers(Docs.Get(nBlockDef)) ? new List<long>() : Get(Docs.Get(nBlockDef)).GetMarkers(nBlockDef)
                   .Select(oMarker => oMarker.Id)
                   .ToList<long>();

        public static List<long> GetMarkers(Document oDoc, Point3d ptAtPosition) =>
               !HasMarkers(oDoc) ? new List<long>() : Get(oDoc).GetMarkers(ptAtPosition)
                   .Select(oMarker => oMarker.Id)
                   .ToList<long>();

        public static List<long> GetMarkers(Document oDoc, string strTag) =>
               !HasMarkers(oDoc) ? new List<long>() : Get(oDoc).GetMarkers(strTag)
                   .Select(oMarker => oMarker.Id)
                   .ToList<long>();

        /// <summary>
        /// A null document, or a table that has not been created yet, counts as having no markers.
        /// </summary>
        public static bool HasMarkers(Document oDoc) =>
               oDoc != null && _DocumentMarkers != null && _DocumentMarkers.Count > 0 && _DocumentMarkers.ContainsKey(oDoc);

        public static bool HasMarkers(ObjectId nBlockDef)
        {
            Document oDoc = Docs.Get(nBlockDef);
            // Both checks use the document that owns nBlockDef.
            return HasMarkers(oDoc) && GetMarkers(nBlockDef).Count > 0;
        }

        /// <summary>
        /// The marker goes into the current document's collection, whichever document owns
        /// nBlockDef.
        /// </summary>
        public static long Add(Point3d ptPosition, ObjectId nBlockDef, double nSize, double nRotation, int nACIColor, bool doAutoScale, string strTag = "")
        {
            InitTransientManager();
            return Current.Add(ptPosition, nBlockDef, nSize, nRotation, nACIColor, doAutoScale, strTag);
        }

        public static long Add(Point3d ptPosition, ObjectId nBlockDef, string strText, double nSize, int nACIColor, bool doAutoScale, string strTag = "")
        {
            InitTransientManager();
            return Current.Add(ptPosition, nBlockDef, strText, nSize, nACIColor, doAutoScale, strTag);
        }

        public static long Add(Point3d ptPosition, Point3d ptBase, ObjectId nBlockDef, double nSize, int nACIColor, bool doAutoScale, string strTag = "")
        {
            InitTransientManager();
            return Current.Add(ptPosition, ptBase, nBlockDef, nSize, nACIColor, doAutoScale, strTag);
        }

        /// <summary>
        /// With no points, no collection is created or touched and an empty list is returned.
        /// Otherwise the points go through Points.AsList and are added in order to the current
        /// document's collection.
        /// </summary>
        public static List<long> Add(Point3dCollection lstPoints, ObjectId nBlockDef, double nSize, double nRotation, int nACIColor, bool doAutoScale, string strTag = "", IntegerCollection oViews = null)
        {
            InitTransientManager();
            Document oDoc = Docs.Get(nBlockDef);
            List<long> oIDs = new List<long>();
            if (lstPoints.Count > 0)
            {
                TransientMarkerCollection oMarkers = Current;
                oIDs = oMarkers.Add(Points.AsList(lstPoints), nBlockDef, nSize, nRotation, nACIColor, doAutoScale, strTag, oViews);
            }
            return oIDs;
        }

        /// <summary>
        /// Returns whether the document had markers, not whether the collection was purged. If the
        /// collection is still registered after its own purge, it is removed here, so the document
        /// has no entry afterwards either way.
        /// </summary>
        private static bool Purge(Document oDoc)
        {
            bool doPurge = false;
            if (doPurge = HasMarkers(oDoc))
            {
                TransientMarkerCollection oMarkers = Get(oDoc);
                oMarkers.Purge();
                if (HasMarkers(oDoc))
                    DocumentMarkers.Remove(oDoc);
            }
            return doPurge;
        }

        /// <summary>
        /// Clears every document's markers. Entries are copied first because the table is emptied
        /// before the loop, then each collection's markers are disposed and the collection is
        /// cleared. A Teigha exception ends the loop and is caught, with only its message read.
        /// </summary>
        public static void Remove()
        {
            if (DocumentMarkers.Count > 0)
            {
                try
                {
                    InitTransientManager();
                    List<DictionaryEntry> lstCopy = new List<DictionaryEntry>();
                    foreach (DictionaryEntry oMarkers in DocumentMarkers)
                        lstCopy.Add(oMarkers);
                    DocumentMarkers.Clear();
                    for (int nIndex = lstCopy.Count - 1; nIndex >= 0; nIndex--)
                    {
                        DictionaryEntry oEntry = lstCopy[nIndex];
                        oEntry.Key = null;
                        TransientMarkerCollection oMarkers = oEntry.Value as TransientMarkerCollection;
                        if (oMarkers.Count > 0)
                            oMarkers.ForEach(oMarker => oMarker.Dispose());
                        oMarkers.Clear();
                        oMarkers = null;
                    }
                    lstCopy.Clear();
                }
                catch (Teigha.Runtime.Exception oException)
                {
                    string sMessage = oException.Message;
                }
            }
        }

        /// <summary>
        /// Removes every marker of the given document's collection.
        /// </summary>
        public static void Remove(Document oDoc)
        {
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                // RemoveAll ends with a purge, so the emptied collection is also dropped from the
                // table.
                Get(oDoc).RemoveAll();
            }
        }

        public static void Remove(Document oDoc, long nMarker)
        {
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                // Disposes one marker by id; unlike the tag and position overloads, no purge
                // follows, so an empty collection stays registered.
                Get(oDoc).Remove(nMarker, true);
            }
        }

        public static void Remove(Document oDoc, string strTag)
        {
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                // Goes through the list overload, which disposes all matches and then purges.
                Get(oDoc).Remove(strTag, true);
            }
        }

        public static void Remove(Document oDoc, Point3d ptAtPosition)
        {
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                Get(oDoc).Remove(ptAtPosition, true);
            }
        }

        public static void Remove(ObjectId nBlockDef)
        {
            // The owning document comes from the block definition, not from the current document.
            Document oDoc = Docs.Get(nBlockDef);
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                Get(oDoc).Remove(nBlockDef, true);
            }
        }

        public static void Remove(ObjectId nBlockDef, Point3d ptAtPosition)
        {
            Document oDoc = Docs.Get(nBlockDef);
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                Get(oDoc).Remove(nBlockDef, ptAtPosition, true);
            }
        }

        public static void Remove(Document oDoc, IEnumerable<long> lstMarkers, bool doDispose)
        {
            // oDoc only gates the call; the ids are looked up in Current, the current document's
            // collection. Ids that are not found are skipped, and a purge follows that can detach
            // the collection once it is empty.
            if (HasMarkers(oDoc))
            {
                InitTransientManager();
                TransientMarkerCollection oMarkers = Current;
                foreach (long nMarker in lstMarkers)
                {
                    TransientMarker oMarker = oMarkers[nMarker];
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

        /// <summary>
        /// With the default null document, HasMarkers is false and the result is false; only a
        /// document with a collection reports its setting.
        /// </summary>
        public static bool GetAutoScale(Document oDoc = null)
        {
            InitTransientManager();
            if (HasMarkers(oDoc))
                return Get(oDoc).AutoScale;
            return false;
        }

        /// <summary>
        /// Does nothing for a document without markers, including the default null.
        /// </summary>
        public static void SetAutoScale(Document oDoc = null, bool doAutoScale = true)
        {
            InitTransientManager();
            if (HasMarkers(oDoc))
                Get(oDoc).AutoScale = doAutoScale;
        }

        /// <summary>
        /// Ids start at 1, so the default nId 0 matches no marker and the call returns false.
        /// Otherwise it returns true once the marker is recoloured and refreshed.
        /// </summary>
        public static bool SetColor(Document oDoc = null, long nId = 0, int nACI = 7)
        {
            bool doSetColor = false;
            InitTransientManager();
            if (HasMarkers(oDoc))
            {
                TransientMarker oMarker = Get(oDoc)[nId];
                if (oMarker != null)
                {
                    oMarker.ColorIndex = nACI;
                    doSetColor = true;
                }
            }
            return doSetColor;
        }

        /// <summary>
        /// Returns true only if the list is non-empty, the document has markers and every id is
        /// found. Missing ids do not stop the others: for ids [3, 99] with only 3 present, marker 3
        /// is recoloured and the result is false.
        /// </summary>
        public static bool SetColor(Document oDoc = null, List<long> lstMarkers = null, int nACI = 7)
        {
            bool doSetColor = true;
            if (lstMarkers != null && lstMarkers.Count > 0)
            {
                InitTransientManager();
                if (HasMarkers(oDoc))
                {
                    foreach (long nMarker in lstMarkers)
                    {
                        TransientMarker oMarker = Get(oDoc)[nMarker];
                        if (oMarker != null)
                            oMarker.ColorIndex = nACI;
                        else
                            doSetColor = false;
                    }
                }
                else
                    doSetColor = false;
            }
            else
                doSetColor = false;
            return doSetColor;
        }

        /// <summary>
        /// A null document means the current one, but the update itself runs on Current's
        /// collection. No forced update is made, so nothing changes unless the view height differs
        /// from the last run.
        /// </summary>
        public static void Update(Document oDoc = null)
        {
            InitTransientManager();
            if (oDoc == null)
                oDoc = Docs.CurrentDoc;
            if (HasMarkers(oDoc))
                Current.UpdateBlocks();
        }

    }
}
