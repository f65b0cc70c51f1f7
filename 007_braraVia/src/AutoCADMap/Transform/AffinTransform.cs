/*
 * Lets the user pick point files, then feeds every source/target coordinate pair from them to the
 * `_adersheet` command on the command line. `Run` shows the dialog and stops unless the `Reader`
 * it returns holds more than two vectors. On the Model tab, `Run` only queues the command strings.
 * In a layout, it first makes one floating viewport current in model space, unlocking that
 * viewport and the current layer, and places a helper `DBPoint` at the view centre. It then hooks
 * the document's command events. The handlers use the fields set in `Run` to erase the point,
 * restore the locks and return to paper space, and on success they re-centre the viewport on the
 * point's new position.
 */
using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using adb = Autodesk.AutoCAD.DatabaseServices;

using ate = Autodesk.AutoCAD.EditorInput;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

using braraVia.Common;

namespace braraVia.AutoCADMap.Transform
{
    class AffinTransform
    {
        /// <summary>
        /// Static, so it outlives each instance: a later `Run` opens the dialog with the files
        /// chosen before, and the value is only replaced when the dialog returns OK.
        /// </summary>
        static PointFileReader Reader = null;

        /// <summary>
        /// Id of the helper point placed at the viewport's view centre; the handlers erase it and,
        /// on success, read its final position first.
        /// </summary>
        adb.ObjectId LastPoint = adb.ObjectId.Null;

        /// <summary>
        /// Viewport being transformed; it stays `Null` on the Model tab or when the pick is
        /// cancelled, and the handlers then leave viewports alone.
        /// </summary>
        adb.ObjectId CViewport = adb.ObjectId.Null;

        /// <summary>
        /// Lock state the viewport had before `Run` unlocked it, so the handlers can lock it again
        /// afterwards.
        /// </summary>
        bool ViewportLocked = false;

        /// <summary>
        /// Lock state of the current layer before `Run` unlocked it; the handlers re-lock the layer
        /// only when this is true.
        /// </summary>
        bool LayerLocked = false;

        /// <summary>
        /// True when `Run` started in paper space; the handlers then switch back to paper space and
        /// reset the flag.
        /// </summary>
        bool PSActive = false;

        Document ActiveDocument
        {
            get;
            set;
        }

        public AffinTransform(Document doc)
        {
            ActiveDocument = doc;
        }

        public void Run()
        {
            System.Windows.Forms.DialogResult res = System.Windows.Forms.DialogResult.None;
            // If a reader is kept from an earlier run, it is passed in so the dialog shows its
            // files again.
            using (var dlg = Reader == null ? new ScAffinTransDialog() : new ScAffinTransDialog(Reader))
            {
                res = dlg.ShowDialog();
                if (res == System.Windows.Forms.DialogResult.OK)
                {
                    Reader = dlg.Reader;
                }
            }
            // At least three point pairs are required, matching the minimum of three points per
            // file that `PointFileReader.Read` checks.
            if (res == System.Windows.Forms.DialogResult.OK && Reader != null && Reader.Vectors.Count > 2)
            {
                // commandline
                Action sendCommands = () =>
                {
                    // The trailing space in each string acts as Enter on the command line. The
                    // strings are queued rather than run at once, which is why `Run` keeps its
                    // state in fields for the event handlers.
                    ActiveDocument.SendStringToExecute("_adersheet ", true, false, true);

                    // progressbar
                    using (var pm = new ProgressMeter())
                    {
                        pm.SetLimit(Reader.Vectors.Count);
                        pm.Start("Ich wende die Vektoren an...");
                        // add vectors to point stack
                        foreach (var v in Reader.Vectors)
                        {
                            // Each vector yields two inputs, source then target, so three vectors
                            // queue six coordinate entries after the command name.
                            ActiveDocument.SendStringToExecute(v.Source.AcadInput, true, false, true);
                            ActiveDocument.SendStringToExecute(v.Target.AcadInput, true, false, true);
                        }
                        pm.Stop();
                    }
                };

                // `TileMode` is true on the Model tab: the strings are sent at once, with no
                // viewport handling and no event handlers attached.
                if (ActiveDocument.Database.TileMode)
                {
                    sendCommands.Invoke();
                    ActiveDocument.SendStringToExecute(" _S _A ", true, false, true);
                }
                else
                {

                    // A layout needs a current viewport and a paper-space viewport record; without
                    // either, there is no viewport to work through.
                    if (ActiveDocument.Editor.CurrentViewportObjectId == adb.ObjectId.Null || ActiveDocument.Database.PaperSpaceVportId == adb.ObjectId.Null)
                    {
                        MsgBox.ShowError("Bitte erstellen Sie zunächst ein Papierbereichsansichtsfenster und aktivieren darin den verschiebbaren Modellbereich!", "Ansichtsfenster transformieren");
                        return;
                    }


                    // The current viewport equals the paper-space viewport when no floating
                    // viewport is active, so the user must pick one.
                    if (ActiveDocument.Editor.CurrentViewportObjectId == ActiveDocument.Database.PaperSpaceVportId) // Aktuell im PSP
                    {
                        CViewport = adb.ObjectId.Null;
                        PSActive = true;

                        var opt = new Autodesk.AutoCAD.EditorInput.PromptEntityOptions("\r\nZu transformierendes Ansichtsfenster wählen: ");
                        opt.SetRejectMessage("Objekt ist kein Papierbereichsansichtsfenster!");
                        opt.AddAllowedClass(typeof(adb.Viewport), false);
                        opt.AllowNone = false;
                        opt.AllowObjectOnLockedLayer = true;

                        var result = ActiveDocument.Editor.GetEntity(opt);
                        // No handlers are attached yet at this point, so only `PSActive` has to be
                        // reset before leaving.
                        if (result.Status != ate.PromptStatus.OK)
                        {
                            PSActive = false;
                            return;
                        }

                        if (result.Status == ate.PromptStatus.OK)
                        {
                            CViewport = result.ObjectId;
                            using (var t = ActiveDocument.Database.TransactionManager.StartTransaction())
                            {
                                var viewport = (t.GetObject(CViewport, adb.OpenMode.ForWrite) as adb.Viewport);

                                // The viewport is unlocked so that its view can be changed later;
                                // its former state is kept for re-locking.
                                ViewportLocked = viewport.Locked;
                                if (ViewportLocked)
                                {
                                    viewport.Locked = false;
                                }
                                ActiveDocument.Editor.SwitchToModelSpace();
                                // Setting `CVPORT` to the picked viewport's number makes it the
                                // active model-space viewport, so `VIEWCTR` below is read from it.
                                Application.SetSystemVariable("CVPORT", viewport.Number);
                                t.Commit();
                            }
                            ActiveDocument.Editor.UpdateScreen();
                        }
                    }
                    else
                    {
                        // aufs aktuelle Viewport
                        CViewport = ActiveDocument.Editor.CurrentViewportObjectId;

                        ActiveDocument.Editor.SwitchToPaperSpace();
                        ActiveDocument.Editor.UpdateScreen();

                        // unlock Viewport
                        using (var t = ActiveDocument.Database.TransactionManager.StartTransaction())
                        {
                            // The active floating viewport is opened and unlocked in the same way
                            // as a picked one.
                            var viewport = (t.GetObject(CViewport, adb.OpenMode.ForWrite) as adb.Viewport);

                            ViewportLocked = viewport.Locked;
                            if (ViewportLocked)
                            {
                                viewport.Locked = false;
                            }
                            ActiveDocument.Editor.SwitchToModelSpace();
                            ActiveDocument.Editor.UpdateScreen();

                            t.Commit();
                        }
                    }

                    // View centre of the now active model-space viewport; the helper point is
                    // created there.
                    var oldvc = Application.GetSystemVariable("VIEWCTR");

                    Point3d center = (Point3d)oldvc;
                    adb.DBPoint centerPointEnt = null;
                    adb.ObjectId centerPointId = adb.ObjectId.Null;

                    // add centerPoint 
                    using (var t = ActiveDocument.Database.TransactionManager.StartTransaction())
                    {
                        var bt = t.GetObject(ActiveDocument.Database.BlockTableId, adb.OpenMode.ForRead) as adb.BlockTable;
                        var ms = t.GetObject(bt[adb.BlockTableRecord.ModelSpace], adb.OpenMode.ForWrite) as adb.BlockTableRecord;
                        // The current layer is unlocked and its former state remembered; the
                        // handlers re-read `Clayer`, so they act on whichever layer is current
                        // then.
                        var ltr = t.GetObject(ActiveDocument.Database.Clayer, adb.OpenMode.ForWrite) as adb.LayerTableRecord;
                        // unlock layer
                        LayerLocked = ltr.IsLocked;
                        if (LayerLocked) ltr.IsLocked = false;

                        centerPointEnt = new adb.DBPoint((Point3d)oldvc);
                        // The id is kept so the handlers can find the helper point after the
                        // queued command has run.
                        LastPoint = ms.AppendEntity(centerPointEnt);
                        t.AddNewlyCreatedDBObject(centerPointEnt, true);
                        t.Commit();
                    }
                    // Handlers are attached before the strings are queued so they see the end of
                    // that command; a failed command is handled like a cancelled one.
                    ActiveDocument.CommandEnded += TransformCommandEnded;
                    ActiveDocument.CommandCancelled += new CommandEventHandler(TransformCommandCancelled);
                    ActiveDocument.CommandFailed += new CommandEventHandler(TransformCommandCancelled);
                    sendCommands.Invoke();
                    ActiveDocument.SendStringToExecute(" _S _A _L  ", true, false, true);
                }
            }
        }

        /// <summary>
        /// Runs for every cancelled or failed command but acts only on `ADERSHEET`. It detaches all
        /// three handlers, so the cleanup happens once per `Run`. It erases the helper point and
        /// re-locks the viewport and layer only if they were locked before and are unlocked now,
        /// leaving the view as it is.
        /// </summary>
        void TransformCommandCancelled(object sender, CommandEventArgs e)
        {
            if (e.GlobalCommandName == "ADERSHEET")
            {
                ActiveDocument.CommandEnded -= TransformCommandEnded;
                ActiveDocument.CommandCancelled -= TransformCommandCancelled;
                ActiveDocument.CommandFailed -= TransformCommandCancelled;

                // points unprotokollieren
                using (var t = ActiveDocument.Database.TransactionManager.StartTransaction())
                {
                    if (LastPoint != adb.ObjectId.Null && !LastPoint.IsErased)
                    {
                        var entity = t.GetObject(LastPoint, adb.OpenMode.ForWrite) as adb.DBPoint;
                        entity.Erase();
                    }
                    // Cleared even when the point was already erased, so a later event cannot
                    // touch it.
                    LastPoint = adb.ObjectId.Null;
                    // Viewport blocken
                    if (CViewport != adb.ObjectId.Null)
                    {
                        var viewport = (t.GetObject(CViewport, adb.OpenMode.ForWrite) as adb.Viewport);

                        if (ViewportLocked && !viewport.Locked)
                        {
                            viewport.Locked = true;
                        }
                        ViewportLocked = false;
                    }

                    // layer blocken
                    var ltr = t.GetObject(ActiveDocument.Database.Clayer, adb.OpenMode.ForWrite) as adb.LayerTableRecord;

                    if (LayerLocked && !ltr.IsLocked) ltr.IsLocked = true;

                    LayerLocked = false;
                    t.Commit();
                }

                if (PSActive)
                {
                    ActiveDocument.Editor.SwitchToPaperSpace();
                    PSActive = false;
                }
                ActiveDocument.Editor.UpdateScreen();
            }
        }

        /// <summary>
        /// On successful completion, the helper point's position after the command becomes the
        /// viewport's `ViewCenter`, with Z dropped. For example, a point placed at (100,200) that
        /// ends at (350,420) centres the viewport on (350,420). The cleanup then matches the cancel
        /// handler.
        /// </summary>
        void TransformCommandEnded(object sender, CommandEventArgs e)
        {
            if (e.GlobalCommandName == "ADERSHEET")
            {
                ActiveDocument.CommandEnded -= TransformCommandEnded;
                ActiveDocument.CommandCancelled -= TransformCommandCancelled;
                ActiveDocument.CommandFailed -= TransformCommandCancelled;

                // Erasing the point, re-centring and re-locking only happen while the helper point
                // still exists; otherwise only the handler removal and the return to paper space
                // below take effect.
                if (LastPoint != adb.ObjectId.Null && !LastPoint.IsErased)
                {
                    bool fscreen = false;
                    Point3d center = Point3d.Origin;

                    // points unprotokollieren
                    using (var t = ActiveDocument.Database.TransactionManager.StartTransaction())
                    {

                        var entity = t.GetObject(LastPoint, adb.OpenMode.ForWrite) as adb.DBPoint;
                        center = entity.Position;

                        entity.Erase();
                        LastPoint = adb.ObjectId.Null;

                        // Viewport blocken
                        if (CViewport != adb.ObjectId.Null)
                        {
                            var viewport = (t.GetObject(CViewport, adb.OpenMode.ForWrite) as adb.Viewport);
                            viewport.ViewCenter = new Point2d(center.X, center.Y);
                            fscreen = true;
                            if (ViewportLocked && !viewport.Locked)
                            {
                                viewport.Locked = true;
                            }
                            ViewportLocked = false;
                        }

                        // layer blocken
                        var ltr = t.GetObject(ActiveDocument.Database.Clayer, adb.OpenMode.ForWrite) as adb.LayerTableRecord;

                        if (LayerLocked && !ltr.IsLocked) ltr.IsLocked = true;

                        LayerLocked = false;

                        t.Commit();
                    }

                    // The screen is refreshed only when a viewport centre was changed.
                    if (fscreen) ActiveDocument.Editor.UpdateScreen();
                }

                if (PSActive)
                {
                    ActiveDocument.Editor.SwitchToPaperSpace();
                    PSActive = false;
                }
            }
        }
    }
}
