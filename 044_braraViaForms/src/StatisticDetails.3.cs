/*
 * Handles the menu commands of the statistic details control. Most handlers read the selected rows
 * of lstObjectList, map each row to a drawing ObjectId with GetObject, and change the matching
 * objects under a document lock inside a TransactionHelper run. Editing handlers share the
 * _SuppressRebuildTree, _SuppressRebuildList and _HasDeletedObjects flags: they clear the deletion
 * flag and raise tree suppression, run the transaction, rebuild the tree only if the flag is set
 * afterwards, and then reset both flags. The filter menus show a count for each criterion as they
 * open and pass clicks to UpdateFilter. A text export writes every list row to a tab-separated
 * file.
 */
#region Imports
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;

using _AcAp = Autodesk.AutoCAD.ApplicationServices.Application;
using _AcGi = Autodesk.AutoCAD.GraphicsInterface;
using _AcDb = Autodesk.AutoCAD.DatabaseServices;
using _AcGe = Autodesk.AutoCAD.Geometry;
using _Ed = Autodesk.AutoCAD.EditorInput;

using braraVia.AutoCAD;
using braraVia.Analyse;
using braraVia.Common;
using braraVia.SelraTix;

using _ScLib = braraVia.SelraTix;

using ListViewItemC = System.Windows.Forms.ListViewItem;
using ListViewItemsC = System.Windows.Forms.ListView.ListViewItemCollection;
using ListViewItems = System.Windows.Forms.ListView.SelectedListViewItemCollection;
using ListViewSubItem = System.Windows.Forms.ListViewItem.ListViewSubItem;

using Color = System.Drawing.Color;
#endregion

namespace braraVia.Forms
{
   public partial class StatisticDetails : UserControl
   {
      #region MENU ITEM VIEWERROR
      /// <summary>
      /// Removes the line error markers of every selected object whose geometry is a ScStatPolygon;
      /// other geometry types are passed over without a message.
      /// </summary>
      private void mnuViewError_Click( object sender, EventArgs e )
      {
         ListViewItems oColl = lstObjectList.SelectedItems;
         if ( oColl != null && oColl.Count > 0 )
         {
            TransactionHandler oTH = null;
            _AcDb.ObjectId? oId = null;
            // Current.Objects is indexed by ObjectId, and its entries are cast to ScStatisticObj
            // when they are read.
            var htStObjs = Current.Objects;
            // Suppresses tree rebuilds while the transaction runs, and clears the deletion flag so
            // that only a deletion reported during this run can trigger the rebuild below.
            _SuppressRebuildTree = true;
            _HasDeletedObjects = false;
            
            // The palette edits the database from outside a command, so the document must be
            // locked for the whole transaction.
            using ( Docs.CurrentDoc.LockDocument() )
            {
               oTH = new TransactionHandler( delegate( _AcDb.Transaction oT )
               {
                  foreach ( ListViewItemC oLVI in oColl )
                  {
                     // GetObject returns null for a row that maps to no drawing object, and such
                     // rows are skipped.
                     oId = GetObject( oLVI );
                     if ( oId != null )
                     {
                        ScStatisticObj oStObj = (ScStatisticObj)htStObjs[ (_AcDb.ObjectId)oId ];
                        if ( oStObj.Geometry is ScStatPolygon )
                        {
                           oStObj.RemoveLinesErrorMarker();
                        }
                     }
                  }
               } );
               TransactionHelper.Run( oTH );
            }
            // The tree is rebuilt once after the whole batch rather than once per object;
            // _SuppressRebuildList is raised only around this RebuildTree call.
            if ( _HasDeletedObjects )
            {
               _SuppressRebuildList = true;
               RebuildTree( true );
               _SuppressRebuildList = false;
               UpdateStatus();
            }
            _SuppressRebuildTree = false;
            _HasDeletedObjects = false;
         }
         else
         {
            ShowNoSelected();
         }

         // Redraws the screen so that removed markers disappear at once, then gives keyboard focus
         // back to the drawing window. This runs on both the empty and the non-empty path.
         StatisticPalette.CurrentStatistic.AcadDoc.Editor.UpdateScreen();
         AcadApp.SetFocusToAutoCAD();
      }
      #endregion
      #region MENU ITEM VIEWNOERROR
      /// <summary>
      /// Removes every polyline error marker in the current document, whatever the list selection
      /// is. The redraw happens after the lock is released.
      /// </summary>
      private void mnuViewNoError_Click( object sender, EventArgs e )
      {
         Autodesk.AutoCAD.ApplicationServices.Document oDoc = Docs.CurrentDoc;
         using ( oDoc.LockDocument() )
         {
            PlineErrorMarkerCollection.RemoveAll( oDoc, true );
         }
         oDoc.Editor.UpdateScreen();
         AcadApp.SetFocusToAutoCAD();
      }
      #endregion
      #region MENU FILTER HANDLER

      /// <summary>
      /// Refreshes the counts beside each filter entry each time the menu opens, so they match the
      /// objects of the node selected at that moment. For example, with 10 objects of which 3 have
      /// invalid data, the data entry shows "(3)" and the none entry shows "(10)".
      /// </summary>
      private void mnuViewFilter_DropDownOpening( object sender, EventArgs e )
      {
         // Count without arguments is the collection's own property. The calls with a predicate
         // below count only the objects that meet that filter's test.
         ScStatisticObjs oStObjs = AllOfSelectedNode();
         mnuViewFilterNone.ShortcutKeyDisplayString = "(" + oStObjs.Count + ")";
         mnuViewFilterData.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => !oStObj.ScInfo.IsValid ) + ")";
         mnuViewFilterProfile.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.ScInfo.IsOld ) + ")";
         // Counts the objects whose geometry lies on any layout other than model space.
         mnuViewFilterLayout.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.Geometry.Layout != "Model" ) + ")";
         mnuViewFilterTopol.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => !oStObj.ValidTopology ) + ")";
         mnuViewFilterOpen.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.IsOpenPolygon ) + ")";
         mnuViewFilterObject.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.Geometry.Type == GeometryType.ScStatObject ) + ")";
         mnuViewFilter2Points.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.IsTwoVertexPolygon ) + ")";
         mnuViewFilterSmallArea.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.IsTooSmall ) + ")";
         mnuViewFilterSmallLength.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.IsTooShort ) + ")";
         mnuViewFilterDoubled.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.HasIdenticWitouthOverlay ) + ")";
         mnuViewFilterInvalidPolygon.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.HasPolygonErrors ) + ")";
      }

      /// <summary>
      /// Applies the same twelve counts as the view filter menu to the matching status-bar
      /// drop-down entries. Any change to one criterion has to be made in both methods.
      /// </summary>
      private void mnuSBFilter_DropDownOpening( object sender, EventArgs e )
      {
         ScStatisticObjs oStObjs = AllOfSelectedNode();
         mnuSBNone.ShortcutKeyDisplayString = "(" + oStObjs.Count + ")";
         mnuSBData.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => !oStObj.ScInfo.IsValid ) + ")";
         mnuSBProfile.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.ScInfo.IsOld ) + ")";
         mnuSBLayout.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.Geometry.Layout != "Model" ) + ")";
         mnuSBTopol.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => !oStObj.ValidTopology ) + ")";
         mnuSBOpen.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.IsOpenPolygon ) + ")";
         mnuSBObject.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.Geometry.Type == GeometryType.ScStatObject ) + ")";
         mnuSB2Points.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.IsTwoVertexPolygon ) + ")";
         mnuSBSmallArea.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.IsTooSmall ) + ")";
         mnuSBSmallLength.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.IsTooShort ) + ")";
         mnuSBDoubled.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.HasIdenticWitouthOverlay ) + ")";
         mnuSBInvalidPolygon.ShortcutKeyDisplayString = "(" + oStObjs.Count( oStObj => oStObj.HasPolygonErrors ) + ")";
      }

      /// <summary>
      /// Each filter click passes one Filter value to UpdateFilter, which applies it to the list.
      /// </summary>
      private void mnuViewFilterNone_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.NONE );
      }

      private void mnuViewFilterData_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.DATA );
      }
      private void mnuViewFilterProfile_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.PROFILE );
      }

      private void mnuViewFilterLayout_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.LAYOUT );
      }

      private void mnuViewFilterTopol_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.TOPOL );
      }

      private void mnuViewFilterOpen_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.OPEN );
      }

      private void mnuViewFilterObject_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.OBJECT );
      }

      private void mnuViewFilter2Points_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.SMALL_2P );
      }

      private void mnuViewFilterSmallArea_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.SMALL_AREA );
      }

      private void mnuViewFilterSmallLength_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.SMALL_LENGTH );
      }

      private void mnuViewFilterDoubled_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.DOUBLED );
      }

      private void mnuViewFilterInvalidPolygon_Click( object sender, EventArgs e )
      {
         UpdateFilter( Filter.INVPOLY );
      }
      #endregion
      #region MENU ITEM MODLAYER
      /// <summary>
      /// Posts the layer-change command only when rows are selected. With an empty selection
      /// nothing happens and no hint is shown.
      /// </summary>
      private void mnuModLayer_Click( object sender, System.EventArgs e )
      {
         ListViewItems oLVIs = lstObjectList.SelectedItems;
         if ( oLVIs != null && oLVIs.Count > 0 )
         {
            Lisp.PostCmd( "ScStatisticChangeLayer " );
         }
      }
      #endregion
      #region MENU ITEM MODVISIBLE
      /// <summary>
      /// Makes the selected objects visible again. The progress bar runs from 0 to the number of
      /// selected rows.
      /// </summary>
      private void mnuModVisible_Click( object sender, System.EventArgs e )
      {
         ListViewItems oLVIs = lstObjectList.SelectedItems;
         if ( oLVIs != null && oLVIs.Count > 0 )
         {
            TransactionHandler oTH = null;
            _AcDb.ObjectId? oId = null;
            txtInfo.Text = "Ich mache die gewählten Objekte wieder sichtbar...";
            pgProgress.Minimum = 0;
            pgProgress.Value = 0;
            pgProgress.Maximum = oLVIs.Count;
            pgProgress.Visible = true;
            _SuppressRebuildTree = true;
            _HasDeletedObjects = false;
            using ( Docs.CurrentDoc.LockDocument() )
            {
               oTH = new TransactionHandler( delegate( _AcDb.Transaction oT )
               {
                  foreach ( ListViewItemC oLVI in oLVIs )
                  {
                     // The progress value is raised before the null check, so rows without an
                     // object still advance the bar and it ends at Maximum.
                     pgProgress.Value++;
                     oId = GetObject( oLVI );
                     if ( oId != null )
                     {
                        Statistic.SetObjectVisible( AcadDb, oId );
                     }
                  }
               } );
               TransactionHelper.Run( oTH );
            }
            if ( _HasDeletedObjects )
            {
               _SuppressRebuildList = true;
               RebuildTree( true );
               _SuppressRebuildList = false;
            }
            _SuppressRebuildTree = false;
            _HasDeletedObjects = false;
            // The progress bar is reset and hidden before UpdateStatus, whether or not a rebuild
            // took place.
            pgProgress.Value = 0;
            pgProgress.Visible = false;
            UpdateStatus();
         }
         else
         {
            ShowNoSelected();
         }
         AcadApp.SetFocusToAutoCAD();
      }
      #endregion
      #region MENU ITEM MODCLEAN
      /// <summary>
      /// Runs only if the AutoLISP command function C:PLCLEAN is defined. Otherwise an error
      /// message asks the user to restart the application.
      /// </summary>
      private void mnuModClean_Click( object sender, System.EventArgs e )
      {
         if ( Lisp.IsSym( "C:PLCLEAN" ) )
         {
            ListViewItems oLVIs = lstObjectList.SelectedItems;
            if ( oLVIs != null && oLVIs.Count > 0 )
            {
               List<_AcDb.ObjectId> oIds = new List<_AcDb.ObjectId>();
               TransactionHandler oTH = null;
               _AcDb.ObjectId? oId = null;
               ScStatisticObj oStObj = null;
               var htStObjs = Current.Objects;
               List<ListViewItem> lstItems = new List<ListViewItem>();
               _SuppressRebuildTree = true;
               _HasDeletedObjects = false;
               // The first pass happens outside any transaction. It collects the ids and rows of
               // the selected polygon objects only, and these two lists stay parallel.
               foreach ( ListViewItem oLVI in oLVIs )
               {
                  if ( ( oId = GetObject( oLVI ) ) != null )
                  {
                     oStObj = (ScStatisticObj)htStObjs[ (_AcDb.ObjectId)oId ];
                     if ( oStObj.Geometry is ScStatPolygon )
                     {
                        oIds.Add( (_AcDb.ObjectId)oId );
                        lstItems.Add( oLVI );
                     }
                  }
               }
               // With no polygons selected, neither the zoom nor the PLCLEAN command happens, but
               // the empty transaction below still runs.
               if ( oIds.Count > 0 )
               {
                  // Zooms to the collected objects with a factor of 1.3, then posts the clean
                  // command. The trailing space ends the command name, as it does when typed on
                  // the AutoCAD command line.
                  AutoCAD.View.ZoomToObj( oIds.ToArray(), 1.3, true );
                  Lisp.PostCmd( "PLCLEAN " );
               }
               using ( Docs.CurrentDoc.LockDocument() )
               {
                  oTH = new TransactionHandler( delegate( _AcDb.Transaction oT )
                  {
                     // The second pass walks only the rows kept in lstItems, looks up each object
                     // again, and cleans its geometry inside the transaction.
                     foreach ( ListViewItem oLVI in lstItems )
                     {
                        oId = GetObject( oLVI );
                        if ( oId != null )
                        {
                           oStObj = (ScStatisticObj)htStObjs[ (_AcDb.ObjectId)oId ];
                           if ( oStObj.Geometry is ScStatPolygon )
                           {
                              // The third argument equals IsOpenPolygon, because the enclosing
                              // check already ensures that the geometry is a ScStatPolygon.
                              oStObj.CleanGeo( oT, oLVI, ( oStObj.Geometry is ScStatPolygon && oStObj.IsOpenPolygon ), true );
                           }
                        }
                     }
                  } );
                  TransactionHelper.Run( oTH );
               }
               if ( _HasDeletedObjects )
               {
                  _SuppressRebuildList = true;
                  RebuildTree( true );
                  _SuppressRebuildList = false;
                  UpdateStatus();
               }
               _SuppressRebuildTree = false;
               _HasDeletedObjects = false;
            }
            else
            {
               ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
         }
         else
         {
            MsgBox.ShowError( "Ich kann die Funktion nicht ausführen, " + ScProduct.ScUserName + ", " +
                 "da ich eine wichtige Funktion nicht finden kann!\n" +
                 "Offensichtlich ist " + Properties.Version.Name + " nicht vollständig geladen! " +
                 "Bitte starten Sie " + Properties.Version.Name + " erneut!", "Fehler beim Starten der Bereinigung" );
         }
      }
      #endregion
      #region MENU ITEM MODCLOSE
      /// <summary>
      /// Closes the geometry of each selected object through Statistic.CloseGeometry. It uses the
      /// same progress and rebuild handling as the visibility command.
      /// </summary>
      private void mnuModClose_Click( object sender, System.EventArgs e )
      {
         ListViewItems oLVIs = lstObjectList.SelectedItems;
         if ( oLVIs != null && oLVIs.Count > 0 )
         {
            TransactionHandler oTH = null;
            _AcDb.ObjectId? oId = null;
            txtInfo.Text = "Ich schließe die gewählten Polylinien...";
            pgProgress.Minimum = 0;
            pgProgress.Value = 0;
            pgProgress.Maximum = oLVIs.Count;
            pgProgress.Visible = true;
            _SuppressRebuildTree = true;
            _HasDeletedObjects = false;
            using ( Docs.CurrentDoc.LockDocument() )
            {
               oTH = new TransactionHandler( delegate( _AcDb.Transaction oT )
               {
                  foreach ( ListViewItemC oLVI in oLVIs )
                  {
                     pgProgress.Value++;
                     oId = GetObject( oLVI );
                     if ( oId != null )
                     {
                        Statistic.CloseGeometry( AcadDb, oId );
                     }
                  }
               } );
               TransactionHelper.Run( oTH );
            }
            if ( _HasDeletedObjects )
            {
               _SuppressRebuildList = true;
               RebuildTree( true );
               _SuppressRebuildList = false;
            }
            _SuppressRebuildTree = false;
            _HasDeletedObjects = false;
            pgProgress.Value = 0;
            pgProgress.Visible = false;
            UpdateStatus();
         }
         else
         {
            ShowNoSelected();
         }
         AcadApp.SetFocusToAutoCAD();
      }
      #endregion
      #region MENU ITEM MODDEL
      /// <summary>
      /// Deletes the selected objects from the drawing, but only after the user confirms. If the
      /// user declines, nothing is changed and focus still goes back to the drawing.
      /// </summary>
      private void mnuModDel_Click( object sender, System.EventArgs e )
      {
         ListViewItems oLVIs = lstObjectList.SelectedItems;
         if ( oLVIs != null && oLVIs.Count > 0 )
         {
            if ( MsgBox.Ask( "Wollen Sie wirklich die gewählten " +
                 Properties.Version.Name + "-Objekte aus der Zeichnung löschen?\n" +
                 "Hinweis: die Geometrien werden aus der Zeichnung unwiederbringlich entfernt!",
                 Properties.Version.Name + "-Objekte löschen", true ) )
            {
               TransactionHandler oTH = null;
               _AcDb.ObjectId? oId = null;
               txtInfo.Text = "Ich lösche die gewählten Objekte ...";
               pgProgress.Minimum = 0;
               pgProgress.Value = 0;
               pgProgress.Maximum = oLVIs.Count;
               pgProgress.Visible = true;
               _SuppressRebuildTree = true;
               _HasDeletedObjects = false;
               using ( Docs.CurrentDoc.LockDocument() )
               {
                  oTH = new TransactionHandler( delegate( _AcDb.Transaction oT )
                  {
                     foreach ( ListViewItemC oLVI in oLVIs )
                     {
                        pgProgress.Value++;
                        oId = GetObject( oLVI );
                        if ( oId != null )
                        {
                           // Deletions can raise _HasDeletedObjects, which triggers the single
                           // tree rebuild after the transaction.
                           Statistic.DeleteObject( AcadDb, oId );
                        }
                     }
                  } );
                  TransactionHelper.Run( oTH );
               }
               if ( _HasDeletedObjects )
               {
                  _SuppressRebuildList = true;
                  RebuildTree( true );
                  _SuppressRebuildList = false;
               }
               _SuppressRebuildTree = false;
               _HasDeletedObjects = false;
               pgProgress.Value = 0;
               pgProgress.Visible = false;
               UpdateStatus();
            }
         }
         else
         {
            ShowNoSelected();
         }
         AcadApp.SetFocusToAutoCAD();
      }
      #endregion
      #region MENU ITEM DATA CODE
      /// <summary>
      /// Hands the items returned by GetListItems(true) to SetCode; the profile and delete-data
      /// commands below follow the same pattern.
      /// </summary>
      private void mnuDataCode_Click( object sender, System.EventArgs e )
      {
         SetCode( GetListItems( true ) );
      }
      #endregion
      #region MENU ITEM DATA PROF
      private void mnuDataProf_Click( object sender, System.EventArgs e )
      {
         SetProfile( GetListItems( true ) );
      }
      #endregion
      #region MENU ITEM DATA TEXT
      /// <summary>
      /// Sets one new differing area designation on every selected object. The input box starts
      /// with the text of subitem 5 of the first selected row, which the text export labels as that
      /// column.
      /// </summary>
      private void mnuDataText_Click( object sender, System.EventArgs e )
      {
         ListViewItems oLVIs = lstObjectList.SelectedItems;
         if ( oLVIs != null && oLVIs.Count > 0 )
         {
            string strNewText = TextInput.GetText( "Abweichende Gebietsbezeichnung", "Geben Sie eine neue abweichende Gebietsbezeichnung ein", oLVIs[ 0 ].SubItems[ 5 ].Text,
                 "d_BOXSONDER", true );
            // A null result from the input box skips all changes. Any other text is trimmed before
            // it is written, so input made only of blanks is stored as an empty text.
            if ( strNewText != null )
            {
               TransactionHandler oTH = null;
               _AcDb.ObjectId? oId = null;
               strNewText = strNewText.Trim();
               txtInfo.Text = "Ich weise den gewählten Objekten eine neue abweichende Gebietsbezeichnung zu...";
               pgProgress.Minimum = 0;
               pgProgress.Value = 0;
               pgProgress.Maximum = oLVIs.Count;
               pgProgress.Visible = true;
               // Repaints the status bar so that the info text and progress bar show before the
               // loop keeps the UI thread busy.
               statusBar.Refresh();
               _SuppressRebuildTree = true;
               _HasDeletedObjects = false;
               using ( Docs.CurrentDoc.LockDocument() )
               {
                  oTH = new TransactionHandler( delegate( _AcDb.Transaction oT )
                  {
                     foreach ( ListViewItemC oLVI in oLVIs )
                     {
                        pgProgress.Value++;
                        oId = GetObject( oLVI );
                        if ( oId != null )
                        {
                           Statistic.SetObjectText( AcadDb, oId, strNewText );
                        }
                     }
                  } );
                  TransactionHelper.Run( oTH );
               }
               if ( _HasDeletedObjects )
               {
                  _SuppressRebuildList = true;
                  RebuildTree( true );
                  _SuppressRebuildList = false;
               }
               _SuppressRebuildTree = false;
               _HasDeletedObjects = false;
               pgProgress.Value = 0;
               pgProgress.Visible = false;
               UpdateStatus();
            }
         }
         else
         {
            ShowNoSelected();
         }
         AcadApp.SetFocusToAutoCAD();
      }
      #endregion
      #region MENU ITEM DATA UEBERL
      /// <summary>
      /// The four overlay menu entries map directly to the key values 0 to 3 passed to SetOvlKey.
      /// </summary>
      private void mnuDataUeberl0_Click( object sender, System.EventArgs e )
      {
         SetOvlKey( 0 );
      }
      private void mnuDataUeberl1_Click( object sender, System.EventArgs e )
      {
         SetOvlKey( 1 );
      }
      private void mnuDataUeberl2_Click( object sender, System.EventArgs e )
      {
         SetOvlKey( 2 );
      }
      private void mnuDataUeberl3_Click( object sender, System.EventArgs e )
      {
         SetOvlKey( 3 );
      }
      #endregion
      #region MENU ITEM DATA DEL
      private void mnuDataDel_Click( object sender, System.EventArgs e )
      {
         SetNoSc( GetListItems( true ) );
      }
      #endregion
      #region MENU ITEM TEXT
      /// <summary>
      /// Exports every row currently in lstObjectList, not only the selected rows, to a text file
      /// the user chooses. The check only asks whether the current statistic has objects at all.
      /// </summary>
      private void mnuText_Click( object sender, System.EventArgs e )
      {
         string caption = "Details der " + Properties.Version.Name + "-Statistik exportieren";
         if ( Current.HasScObjects )
         {
            SaveFileDialog oDlgS = new SaveFileDialog();
            oDlgS.AddExtension = true;
            oDlgS.DefaultExt = ".txt";
            // The suggested file name and folder are derived from the current drawing path, with
            // the folder taken from the project setting named S_PFAD.
            oDlgS.FileName = Projects.GetExportFileName( Docs.CurrentFile, "txt" );
            oDlgS.Filter = "Textdateien (*.txt)|*.txt";
            oDlgS.InitialDirectory = Projects.GetProjectFolderByDrawingFolder( Docs.CurrentFile, "S_PFAD" );
            oDlgS.OverwritePrompt = true;
            oDlgS.ShowHelp = true;
            oDlgS.Title = caption;
            DialogResult oRes = oDlgS.ShowDialog();
            if ( oRes == System.Windows.Forms.DialogResult.OK )
            {
               string path = oDlgS.FileName;
               try
               {
                  // The false argument overwrites an existing file, which the dialog has already
                  // confirmed through OverwritePrompt. Encoding.Default writes in the system's
                  // default code page.
                  StreamWriter oSW = new StreamWriter( path, false, Encoding.Default );
                  oSW.WriteLine( "Detaillierte " + Properties.Version.Name + "-Statistik für die Datei " + Docs.CurrentFile );
                  oSW.WriteLine( "(aktuelles Objektprofil: " + ObjectProfiles.ActiveProfileName + ")" );
                  oSW.WriteLine();
                  // A header line with the column names comes first, then a separator line, and
                  // then one tab-separated line per row.
                  oSW.WriteLine( "Schlüssel\tHandle\tIst\tSoll\tBezeichnung\tAbweichende Gebietsbezeichnung\tLänge\tFläche\tBereich\tPunkte\tPolygon gültig\tLayer\tBlock\tObjektart\tSichtbar\tProfil\tInseltyp\tFläche m. Inseln\tInseln\tIdent. Flächen\tListe Inseln\tListe Ident. Flächen" );
                  oSW.WriteLine( "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~" );
                  string strItem;
                  foreach ( ListViewItemC oLVI in lstObjectList.Items )
                  {
                     strItem = "";
                     foreach ( ListViewSubItem oLVSI in oLVI.SubItems )
                     {
                        strItem += oLVSI.Text + "\t";
                     }
                     // Each subitem is followed by a tab, and the trailing tabs are trimmed. For
                     // example, cells "A", "B" become "A\tB\t" and then "A\tB". Empty cells at the
                     // end of a row are dropped as well.
                     oSW.WriteLine( strItem.TrimEnd( '\t' ) );
                  }
                  oSW.Close();
                  oSW.Dispose();
                  MsgBox.ShowInfo( "Ich habe die Details in die Datei \"" + path + "\" exportiert, " + ScProduct.ScUserName + "!", caption );
               }
               catch ( Exception exc )
               {
                  // A failure while opening or writing the file is reported with the exception
                  // message, and the handler goes on to dispose the dialog.
                  MsgBox.ShowError( "Beim Schreiben der Datei \"" + path + "\" ist ein Fehler aufgetreten, " + ScProduct.ScUserName + "!\n" + "Fehler: " + exc.Message, caption );
               }
            }
            oDlgS.Dispose();
         }
         else
         {
            MsgBox.ShowHint( "In der aktuellen Liste gibt es keine Objekte, die ich exportieren könnte, " + ScProduct.ScUserName + "!\n" +
                 "Wählen Sie zunächt einen anderen Filter oder eine Gruppe, die Objekte enthält!", caption );
         }
         // Every path, including the hint for an empty statistic, ends by giving keyboard focus
         // back to the drawing window.
         AcadApp.SetFocusToAutoCAD();
      }
      #endregion

   }
}
