/*
 * Applies batch edits to the drawing entities behind the selected rows of lstObjectList, then
 * refreshes those rows in the list. Each public method sets pgProgress to the size of the
 * selection and runs its work in a delegate that CommonTasks.UnlockOnLayer calls with a
 * Transaction. Inside the delegate, the method maps each row to an ObjectId through GetObject,
 * usually looks up the matching ScStatisticObj in Current.Objects, changes the entity, and writes
 * new values into fixed sub-item columns of the row. Several methods unlock any locked layer of a
 * touched entity and lock it again after the loop. Deleting and removing update Current, drop rows
 * and set _HasDeletedObjects. Every method that gets past its empty check resets the progress bar
 * to zero at the end.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Security;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.ApplicationServices;
using braraVia.Analyse;
using braraVia.SelraTix;
using braraVia.AutoCAD;

namespace braraVia.Forms
{
    public partial class StatisticDetails : UserControl
    {
        /// <summary>
        /// Finds the row for a statistic object by the handle of its geometry, delegating to the
        /// string overload, so the result is null when no row carries that handle.
        /// </summary>
        private ListViewItem GetItem(ScStatisticObj oItem)
        {
            return this.GetItem(oItem.Geometry.Handle);
        }

        /// <summary>
        /// Scans every row and compares the handle string with the text of column 1. The cost grows
        /// with the list length, the first matching row wins if a handle appears more than once,
        /// and null comes back when nothing matches.
        /// </summary>
        private ListViewItem GetItem(string strHandle)
        {
            return(this.lstObjectList.Items.Cast<ListViewItem>()
                                      .FirstOrDefault(delegate(ListViewItem oItem) { return (oItem.SubItems[1].Text == strHandle); })
                               );
        }

        /// <summary>
        /// Calls EED.DeleteAllOfSc on the entity behind each given row. When that call reports
        /// true, the object is dropped from Current and its row is removed from the list. Returns
        /// false at once for an empty list; otherwise it returns the value of _HasDeletedObjects
        /// after the loop.
        /// </summary>
        public bool DeleteObject(List<ListViewItem> lstItems)
        {
            if (lstItems.Count <= 0)
                return false;
            // Maximum equals the item count and Value is bumped once per item. Starting from 0,
            // the bar therefore ends exactly at Maximum and never leaves the range that
            // ProgressBar accepts.
            this.pgProgress.Minimum = 0;
            this.pgProgress.Maximum = lstItems.Count;

            CommonTasks.UnlockOnLayer(delegate(Transaction _tr)
                {
                    // ids records every layer already handled in this run, so each layer is opened
                    // and checked only once. lockedLayers records only the layers this run
                    // unlocked, so a layer that was already unlocked stays unlocked afterwards.
                    List<ObjectId> ids = new List<ObjectId>();
                    List<ObjectId> lockedLayers = new List<ObjectId>();

                    // Walks the given items from the last entry down to the first.
                    for(int i = (lstItems.Count - 1); (i >= 0); i--)
                    {
                        ListViewItem oVorhItem = lstItems[i];
                        // The bar is advanced before the null check, so skipped rows still count
                        // and the bar still reaches Maximum.
                        this.pgProgress.Value++;
                        // GetObject yields either null or a value that is cast to ObjectId; rows
                        // that yield null are skipped.
                        object _oId = this.GetObject(oVorhItem);
                        if (_oId != null)
                        {
                            // The entity is opened for write in the shared transaction; an object
                            // that is not an Entity becomes null through the as cast and is
                            // skipped.
                            Entity _oEnt = _tr.GetObject((ObjectId)_oId, OpenMode.ForWrite) as Entity;
                            if (_oEnt != null)
                            {
                                // The first time a layer is met, it is opened for write and
                                // unlocked if locked, and the unlock is remembered for relocking.
                                // DowngradeOpen returns the record to read state before it is
                                // disposed.
                                if (!ids.Contains(_oEnt.LayerId))
                                {
                                    LayerTableRecord _oLayer = _tr.GetObject(_oEnt.LayerId, OpenMode.ForWrite) as LayerTableRecord;
                                    if (_oLayer.IsLocked)
                                    {
                                        _oLayer.IsLocked = false;
                                        lockedLayers.Add(_oEnt.LayerId);
                                    }
                                    ids.Add(_oEnt.LayerId);
                                    _oLayer.DowngradeOpen();
                                    _oLayer.Dispose();
                                }
                                // Only when EED.DeleteAllOfSc reports true is the object removed
                                // from Current, passing no transaction, and its row removed from
                                // the list. Otherwise the row stays and the flag is left
                                // unchanged.
                                if (EED.DeleteAllOfSc(_oEnt))
                                {
                                    this.Current.Remove((ObjectId)_oId, null);
                                    this.lstObjectList.Items.Remove(oVorhItem);
                                    this._HasDeletedObjects = true;
                                }
                                _oEnt.Dispose();
                            }
                        }
                    }
                    // After all entities are processed, every layer this run unlocked is locked
                    // again in the same transaction, restoring the lock state the drawing had
                    // before.
                    foreach (ObjectId oId in lockedLayers)
                    {
                        LayerTableRecord _oLayer = _tr.GetObject(oId, OpenMode.ForWrite) as LayerTableRecord;
                        _oLayer.IsLocked = true;
                        _oLayer.DowngradeOpen();
                        _oLayer.Dispose();
                    }
                });

            // The object counts, the polygon validity and Statistic.ReadErrors are refreshed only
            // when the flag is set.
            if (this._HasDeletedObjects)
            {
                this.UpdateCountObjects();
                this.UpdateValidPolygons();
                braraVia.Analyse.Statistic.ReadErrors = true;
            }
            // Resetting to zero lets the next batch count up from the start of the range again.
            this.pgProgress.Value = 0;
            return this._HasDeletedObjects;
        }


        /// <summary>
        /// func sets or updates new error text
        /// </summary>
        /// <param name="lstItems"></param>
        /// <param name="nKey"></param>
        /// <param name="strText"></param>
        public void SetErrorText(ListView.SelectedListViewItemCollection lstItems, int nKey, string strText)
        {
            // An empty selection returns before the progress bar or the drawing is touched.
            if (lstItems.Count <= 0)
                return;
            this.pgProgress.Minimum = 0;
            this.pgProgress.Maximum = lstItems.Count;
            
            CommonTasks.UnlockOnLayer(delegate(Transaction _tr)
            {
                List<ObjectId> ids = new List<ObjectId>();
                List<ObjectId> lockedLayers = new List<ObjectId>();

                // One buffer holds the application name UEBERL and nKey as text, and it is reused
                // for every entity. Assigning it as XData replaces only that application's data on
                // the entity and leaves XData of other applications in place.
                ResultBuffer rbX = new ResultBuffer();
                rbX.Add(new TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataRegAppName, "UEBERL"));
                rbX.Add(new TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataAsciiString, nKey.ToString()));

                // Walks the selection from the last row to the first, advancing the bar once per
                // row.
                for (int i = (lstItems.Count - 1); (i >= 0); i--)
                {
                    ListViewItem oVorhItem = lstItems[i];
                    this.pgProgress.Value++;
                    object _oId = this.GetObject(oVorhItem);
                    if (_oId != null)
                    {
                        // Only objects whose ScInfo is valid, and whose defined and actual
                        // geometry types are both Wohnflaeche, receive the key. Other rows are
                        // skipped but still counted on the bar.
                        ScStatisticObj stObj = this.Current.Objects[(ObjectId)_oId];
                        if (stObj.ScInfo.IsValid && stObj.ScInfo.GeomDef == GeometryType.Wohnflaeche
                            && stObj.Geometry.Type == GeometryType.Wohnflaeche)
                        {
                            Entity _oEnt = _tr.GetObject((ObjectId)_oId, OpenMode.ForWrite) as Entity;
                            if (_oEnt != null)
                            {
                                // The same once-per-layer unlock bookkeeping as in DeleteObject,
                                // so the lock is restored after the loop.
                                if (!ids.Contains(_oEnt.LayerId))
                                {
                                    LayerTableRecord _oLayer = _tr.GetObject(_oEnt.LayerId, OpenMode.ForWrite) as LayerTableRecord;
                                    if (_oLayer.IsLocked)
                                    {
                                        _oLayer.IsLocked = false;
                                        lockedLayers.Add(_oEnt.LayerId);
                                    }
                                    ids.Add(_oEnt.LayerId);
                                    _oLayer.DowngradeOpen();
                                    _oLayer.Dispose();
                                }
                                // Column 16 is updated only after the XData write succeeds. Any
                                // exception skips the column update and is swallowed, so the rest
                                // of the batch continues.
                                try
                                {
                                    _oEnt.XData = rbX;

                                    // update the existing item
                                    oVorhItem.SubItems[16].Text = strText;
                                }
                                catch
                                { }
                                _oEnt.Dispose();
                            }
                        }
                    }
                }
                // Relocking runs in try/finally so that each layer record is disposed even if
                // setting the lock or downgrading throws.
                foreach (ObjectId oId in lockedLayers)
                {
                    LayerTableRecord _oLayer = _tr.GetObject(oId, OpenMode.ForWrite) as LayerTableRecord;
                    try
                    {
                        _oLayer.IsLocked = true;
                        _oLayer.DowngradeOpen();
                    }
                    finally
                    {
                        _oLayer.Dispose();
                    }
                }
            });
            this.pgProgress.Value = 0;
        }


        /// <summary>
        /// func sets or updates new code or profile
        /// </summary>
        /// <param name="lstItems">list items of the objects</param>
        /// <param name="strProf">profile</param>
        /// <param name="strCode">code</param>
        public void SetScCode(List<ListViewItem> lstItems, string strProf, string strCode)
        {
            // An empty list returns before anything changes.
            if (lstItems.Count <= 0)
                return;
            this.pgProgress.Minimum = 0;
            this.pgProgress.Maximum = lstItems.Count;

            CommonTasks.UnlockOnLayer(delegate(Transaction _tr)
            {
                List<ObjectId> ids = new List<ObjectId>();
                List<ObjectId> lockedLayers = new List<ObjectId>();

                // rbX is built once for all entities and holds SelraTix_OP with strProf, followed
                // by SelraTix_NT with strCode.
                ResultBuffer rbX = new ResultBuffer();
                rbX.Add(new TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataRegAppName, "SelraTix_OP"));
                rbX.Add(new TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataAsciiString, strProf));
                ResultBuffer rbC = new ResultBuffer();
                rbX.Add(new TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataRegAppName, "SelraTix_NT"));
                rbX.Add(new TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataAsciiString, strCode));

                for (int i = (lstItems.Count - 1); (i >= 0); i--)
                {
                    ListViewItem oVorhItem = lstItems[i];
                    this.pgProgress.Value++;
                    object _oId = this.GetObject(oVorhItem);
                    // Entities whose ScInfo already has both the requested profile and the
                    // requested code are left untouched. A difference in either value is enough to
                    // rewrite the entity.
                    if (_oId != null
                         && (this.Current.Objects[(ObjectId)_oId].ScInfo.Profile != strProf
                                || this.Current.Objects[(ObjectId)_oId].ScInfo.Code != strCode))
                    {
                        Entity _oEnt = _tr.GetObject((ObjectId)_oId, OpenMode.ForWrite) as Entity;
                        if (_oEnt != null)
                        {
                            // Unlocks the entity's layer the first time it is seen and remembers
                            // it for relocking.
                            if (!ids.Contains(_oEnt.LayerId))
                            {
                                LayerTableRecord _oLayer = _tr.GetObject(_oEnt.LayerId, OpenMode.ForWrite) as LayerTableRecord;
                                if (_oLayer.IsLocked)
                                {
                                    _oLayer.IsLocked = false;
                                    lockedLayers.Add(_oEnt.LayerId);
                                }
                                ids.Add(_oEnt.LayerId);
                                _oLayer.DowngradeOpen();
                                _oLayer.Dispose();
                            }
                            // Failures while writing XData are swallowed per entity, so one bad
                            // entity does not stop the batch and no exception reaches the caller.
                            try
                            {
                                _oEnt.XData = rbX;
                                _oEnt.XData = rbC;
                            }
                            catch
                            { }
                            _oEnt.Dispose();
                        }
                    }
                }
                // Locks again every layer this batch unlocked; try/finally disposes each layer
                // record whatever happens.
                foreach (ObjectId oId in lockedLayers)
                {
                    LayerTableRecord _oLayer = _tr.GetObject(oId, OpenMode.ForWrite) as LayerTableRecord;
                    try
                    {
                        _oLayer.IsLocked = true;
                        _oLayer.DowngradeOpen();
                    }
                    finally
                    {
                        _oLayer.Dispose();
                    }
                }
            });
            this.pgProgress.Value = 0;
        }

        

        /// <summary>
        /// changes profile of config for selected items
        /// </summary>
        /// <param name="lstItems"></param>
        public void ChangeProfile(List<ListViewItem> lstItems, string strNewProf)
        {
            // An empty list returns before any registration or write takes place.
            if (lstItems.Count <= 0)
                return;
            this.pgProgress.Minimum = 0;
            this.pgProgress.Maximum = lstItems.Count;

            CommonTasks.UnlockOnLayer(delegate(Transaction _tr)
            {
                List<ObjectId> ids = new List<ObjectId>();
                List<ObjectId> lockedLayers = new List<ObjectId>();

                // The application name is passed to EED.RegApp before any XData naming it is
                // written. AutoCAD rejects XData whose application name is not registered in the
                // drawing.
                EED.RegApp("SelraTix_OP");
                // A single buffer carrying SelraTix_OP with the new profile is shared by every
                // entity in the batch.
                ResultBuffer rbX = new ResultBuffer();
                rbX.Add(new TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataRegAppName, "SelraTix_OP"));
                rbX.Add(new TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataAsciiString, strNewProf));

                // make changes
                for (int i = (lstItems.Count - 1); (i >= 0); i--)
                {
                    ListViewItem oVorhItem = lstItems[i];
                    this.pgProgress.Value++;
                    object _oId = this.GetObject(oVorhItem);
                    if (_oId != null)
                    {
                        ScStatisticObj stObj = this.Current.Objects[(ObjectId)_oId];
                        // An object is rewritten when its ScInfo is flagged IsOld, even if the
                        // profile already matches, or when its profile differs from strNewProf.
                        if (stObj.ScInfo.IsOld
                            || stObj.ScInfo.Profile != strNewProf)
                        {
                            Entity _oEnt = _tr.GetObject((ObjectId)_oId, OpenMode.ForWrite) as Entity;
                            if (_oEnt != null)
                            {
                                if (!ids.Contains(_oEnt.LayerId))
                                {
                                    LayerTableRecord _oLayer = _tr.GetObject(_oEnt.LayerId, OpenMode.ForWrite) as LayerTableRecord;
                                    if (_oLayer.IsLocked)
                                    {
                                        _oLayer.IsLocked = false;
                                        lockedLayers.Add(_oEnt.LayerId);
                                    }
                                    ids.Add(_oEnt.LayerId);
                                    _oLayer.DowngradeOpen();
                                    _oLayer.Dispose();
                                }
                                // XData write errors are swallowed so that the remaining entities
                                // are still processed.
                                try
                                {
                                    _oEnt.XData = rbX;
                                }
                                catch
                                { }
                                _oEnt.Dispose();
                            }
                        }
                    }
                }
                // Relocks the layers unlocked above; the using block disposes each layer record
                // when it ends.
                foreach (ObjectId oId in lockedLayers)
                {
                    LayerTableRecord _oLayer;
                    using (_oLayer = _tr.GetObject(oId, OpenMode.ForWrite) as LayerTableRecord)
                    {
                        _oLayer.IsLocked = true;
                        _oLayer.DowngradeOpen();
                    }
                }
            });
            this.pgProgress.Value = 0;
        }

        /// <summary>
        /// Moves each selected entity to strNewLayer through the SetLayer method of its geometry
        /// and, on success, mirrors the resulting Geometry.Layer in column 11. Returns false only
        /// for an empty selection and true otherwise, however many moves succeeded.
        /// </summary>
        public bool ChangeLayer(ListView.SelectedListViewItemCollection oColl, string strNewLayer)
        {
            if (oColl.Count <= 0)
                return false;

            this.pgProgress.Minimum = 0;
            this.pgProgress.Maximum = oColl.Count;

            CommonTasks.UnlockOnLayer(delegate(Transaction _tr)
            {
                // Rows are not removed here, so a forward foreach over the selection is used.
                foreach (ListViewItem oVorhItem in oColl)
                {
                    this.pgProgress.Value++;
                    object _oId = this.GetObject(oVorhItem);
                    if (_oId != null)
                    {
                        ScStatisticObj oObj = this.Current.Objects[(ObjectId)_oId];
                        // Rows whose id has no ScStatisticObj in Current.Objects are skipped.
                        if (oObj != null)
                        {
                            // The entity is opened only for read here, and SetLayer receives both
                            // the transaction and the entity.
                            Entity _oEnt = _tr.GetObject(oObj.Geometry.ObjectId, OpenMode.ForRead) as Entity;
                            if (_oEnt != null)
                            {
                                bool bSuccess = oObj.Geometry.SetLayer(_tr, _oEnt, strNewLayer);
                                // change also the value in the statistic
                                if(bSuccess)
                                    oVorhItem.SubItems[11].Text = oObj.Geometry.Layer;

                                _oEnt.Dispose();
                            }
                        }
                    }
                }
            });
            this.pgProgress.Value = 0;
            return true;
        }

        /// <summary>
        /// Recomputes the validity of the selected polygons and regenerates their error markers,
        /// then shows the new validity text in column 10.
        /// </summary>
        public void CheckClosedPolygon(ListView.SelectedListViewItemCollection oColl)
        {
            if (oColl.Count <= 0)
                return;

            this.pgProgress.Minimum = 0;
            this.pgProgress.Maximum = oColl.Count;

            CommonTasks.UnlockOnLayer(delegate(Transaction _tr)
            {
                // ReadErrors is forced on for the run and switched back off at the end only if it
                // was off before, so a caller that already had it on keeps it on.
                bool bIsRead = Statistic.ReadErrors;
                if (!bIsRead)
                    Statistic.ReadErrors = true;
                // PurgeOldErrors and InitMarkers run once, before any polygon is checked.
                Statistic.PurgeOldErrors();
                Statistic.InitMarkers();
                // Progress is shown by AutoCAD's ProgressMeter with the selection count as its
                // limit. pgProgress gets its range but is not advanced in this loop.
                ProgressMeter pm = new ProgressMeter();
                pm.SetLimit(oColl.Count);
                pm.Start("Ich generiere die Fehlermarkierungen...");

                foreach (ListViewItem oVorhItem in oColl)
                {
                    pm.MeterProgress();
                    object _oId = this.GetObject(oVorhItem);
                    if (_oId != null)
                    {
                        // The object is looked up in oStObjs here, not in Current.Objects as the
                        // other methods do.
                        ScStatisticObj oObj = this.oStObjs[(ObjectId)_oId];
                        // Only geometries of type ScStatPolygon are rechecked; every other row is
                        // skipped.
                        if (oObj.Geometry is ScStatPolygon)
                        {
                            // The entity is opened for read as a Curve; an object that is not a
                            // curve gives null and is skipped.
                            Curve _oCrv = _tr.GetObject((ObjectId)_oId, OpenMode.ForRead) as Curve;
                            if (_oCrv != null)
                            {
                                ((ScStatPolygon)oObj.Geometry).Update(_oCrv, true);
                                // Column 10 shows the validity text recomputed by the Update call
                                // on the polygon just above.
                                oVorhItem.SubItems[10].Text = oObj.TextValidPolygon;
                                _oCrv.Dispose();
                            }
                        }
                    }
                }

                // The meter is stopped and disposed after the loop, before ReadErrors is restored.
                pm.Stop();
                pm.Dispose();
                if (!bIsRead)
                    Statistic.ReadErrors = false;
                // Auto-scaling of markers is switched on for the current document only when any
                // markers exist.
                if (TransientMarkers.HasMarkers(Docs.CurrentDoc))
                    TransientMarkers.SetAutoScale(Docs.CurrentDoc, true);
            });
            this.pgProgress.Value = 0;
        }


        /// <summary>
        /// set the selected objects visible
        /// </summary>
        /// <param name="oColl"></param>
        public void SetVisible(ListView.SelectedListViewItemCollection oColl)
        {
            // An empty selection returns before anything changes.
            if (oColl.Count <= 0)
                return;
            this.pgProgress.Minimum = 0;
            this.pgProgress.Maximum = oColl.Count;

            CommonTasks.UnlockOnLayer(delegate(Transaction _tr)
            {
                foreach (ListViewItem oVorhItem in oColl)
                {
                    this.pgProgress.Value++;
                    object _oId = this.GetObject(oVorhItem);
                    ScStatisticObj oObj;
                    // The assignment happens inside the condition, so rows with no id, or with no
                    // matching object, are skipped.
                    if (_oId != null
                        && ((oObj = this.Current.Objects[(ObjectId)_oId]) != null))
                    {
                        Entity _oEnt = _tr.GetObject(oObj.Geometry.ObjectId, OpenMode.ForRead) as Entity;
                        // Column 14 is refreshed from TextVisible only when the entity was found
                        // and SetVisible reports success.
                        if (_oEnt != null
                            && oObj.Geometry.SetVisible(_tr, _oEnt))
                        {
                            oVorhItem.SubItems[14].Text = oObj.Geometry.TextVisible;
                            _oEnt.Dispose();
                        }
                    }
                }
            });
            this.pgProgress.Value = 0;
        }

        /// <summary>
        /// sets selected line to closed or not closed
        /// </summary>
        /// <param name="oColl"></param>
        public void SetClosed(ListView.SelectedListViewItemCollection oColl)
        {
            // An empty selection returns before anything changes.
            if (oColl.Count <= 0)
                return;
            this.pgProgress.Minimum = 0;
            this.pgProgress.Maximum = oColl.Count;

            CommonTasks.UnlockOnLayer(delegate(Transaction _tr)
            {
                foreach (ListViewItem oVorhItem in oColl)
                {
                    this.pgProgress.Value++;
                    object _oId = this.GetObject(oVorhItem);
                    ScStatisticObj oObj;
                    // Only objects whose geometry type is Line are handled; all other rows are
                    // skipped.
                    if (_oId != null
                        && ((oObj = this.Current.Objects[(ObjectId)_oId]) != null)
                        && oObj.Geometry.Type == GeometryType.Line)
                    {
                        Entity _oEnt = _tr.GetObject(oObj.Geometry.ObjectId, OpenMode.ForRead) as Entity;
                        if (_oEnt != null
                            && ScStatGeometry.SetClosed(_tr, _oEnt, oObj))
                        {
                            oVorhItem.ImageKey = oObj.TextImageKey;
                            oVorhItem.SubItems[2].Text = oObj.TextGeomTypeIs;
                            oVorhItem.SubItems[6].Text = oObj.TextLength;            // Laenge
                            oVorhItem.SubItems[7].Text = oObj.TextArea;              // Flaeche
                            oVorhItem.SubItems[10].Text = oObj.TextValidPolygon;    // Fehler
                            oVorhItem.SubItems[16].Text = oObj.TextOvlType;      // Ueberlappungstyp
                            oVorhItem.SubItems[17].Text = oObj.TextAreaReal;     // tats. Flaeche
                            oVorhItem.SubItems[18].Text = oObj.TextNumberIslands;    // Anz. Insel
                            oVorhItem.SubItems[19].Text = oObj.TextNumberIdentical;    // Anz. Dopp. Flaechen
                            oVorhItem.SubItems[20].Text = oObj.TextIslands;  // Inseln
                            oVorhItem.SubItems[21].Text = oObj.TextIdentical;    // Doppelte Flaeechen
                            oVorhItem.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window);
                            _oEnt.Dispose();
                        }
                    }
                }
            });
            this.pgProgress.Value = 0;
        }

        /// <summary>
        /// Takes the selected objects out of Current, passing the transaction, and removes their
        /// rows. Unlike DeleteObject, it does not call EED.DeleteAllOfSc and does not refresh
        /// counts or validity.
        /// </summary>
        public void RemoveObject(ListView.SelectedListViewItemCollection oColl)
        {
            if (oColl.Count <= 0)
                return;
            this.pgProgress.Minimum = 0;
            this.pgProgress.Maximum = oColl.Count;

            CommonTasks.UnlockOnLayer(delegate(Transaction _tr)
            {
                // Counts down because removing a row from the list view also drops it from the
                // selected collection. Going from the end keeps the indices of the rows still to
                // be visited unchanged.
                for (int i = (oColl.Count - 1); (i >= 0); i--)
                {
                    ListViewItem oVorhItem = oColl[i];
                    this.pgProgress.Value++;
                    object _oId = this.GetObject(oVorhItem);
                    if (_oId != null)
                    {
                        this.Current.Remove((ObjectId)_oId, _tr);
                        this.lstObjectList.Items.Remove(oVorhItem);
                        // The flag records that at least one object has left the list.
                        this._HasDeletedObjects = true;
                    }
                }
            });
            this.pgProgress.Value = 0;
        }

        /// <summary>
        /// Sets the text through the SetTypus method of each selected geometry and, on success,
        /// shows the resulting SpecialTypus in column 5.
        /// </summary>
        public void ChangeText(ListView.SelectedListViewItemCollection oColl, string strNewText)
        {
            if (oColl.Count <= 0)
                return;
            this.pgProgress.Minimum = 0;
            this.pgProgress.Maximum = oColl.Count;
            // The wait cursor is set on the list before the batch begins.
            this.lstObjectList.UseWaitCursor = true;

            CommonTasks.UnlockOnLayer(delegate(Transaction _tr)
            {
                foreach (ListViewItem oVorhItem in oColl)
                {
                    this.pgProgress.Value++;
                    object _oId = this.GetObject(oVorhItem);
                    ScStatisticObj oObj;
                    if (_oId != null
                        && ((oObj = this.Current.Objects[(ObjectId)_oId]) != null))
                    {
                        Entity _oEnt = _tr.GetObject(oObj.Geometry.ObjectId, OpenMode.ForRead) as Entity;
                        if (_oEnt != null)
                        {
                            // The column takes SpecialTypus as read back from the geometry, not
                            // strNewText as passed in.
                            bool bSuccess = oObj.Geometry.SetTypus(_tr, _oEnt, strNewText);
                            if (bSuccess)
                                oVorhItem.SubItems[5].Text = oObj.Geometry.SpecialTypus;
                            _oEnt.Dispose();
                        }
                    }
                }
            });
            this.pgProgress.Value = 0;
        }

    }
}
