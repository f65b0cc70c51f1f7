/*
 * Saves a drawing's current layer settings as a hidden, named layer state for a theme and returns
 * that state's object id. Create builds the name and saves the state through a LayerStateManager
 * with the mask from Mask, which always asks GetMask for the hidden flag. It then reads the new
 * entry's id from the layer-states dictionary, using the caller's open transaction.
 */
#region ##### USINGS #####

using System;

using TDBT = Teigha.BoundaryRepresentation;
using TDCT = Teigha.Colors;
using TDDB = Teigha.DatabaseServices;
using TDGE = Teigha.GraphicsInterface;
using TDGI = Teigha.GraphicsSystem;
using TDRT = Teigha.Runtime;

#endregion
namespace braraVia.LTM
{

   /// <summary>
   /// verwaltet die layerzustände für themen
   /// </summary>
   public static class LayerState
   { 
      /// <summary>
      /// Rückgabe der Maskerung
      /// </summary>
	   public static TDDB.LayerStateMasks Mask
		{ 
         get { return LayerState.GetMask(true);}
		}
      public static TDDB.ObjectId Create(string strThemeName, TDDB.Database _db, TDDB.Transaction _tr)
      {
         // Stays Null unless the dictionary lookup below finds the saved state.
         TDDB.ObjectId nLayerStateId = TDDB.ObjectId.Null;
         // The prefix keeps theme states apart from user layer states; theme "Walls" gives
         // "IXVATRO_Walls".
         string strStateName = "IXVATRO_" + strThemeName;
         using (TDDB.LayerStateManager _lsMngr = new TDDB.LayerStateManager(_db))
         { 
            // Passing true creates the layer-states dictionary if it is missing, so the later
            // lookup has a dictionary to open.
            TDDB.ObjectId nLayerStatesDict = _lsMngr.LayerStatesDictionaryId(true);
            _lsMngr.SaveLayerState(strStateName, LayerState.Mask, TDDB.ObjectId.Null);
            _lsMngr.SetLayerStateDescription(strStateName, "Layerstatus aus Layerthemen-Manager");
            TDDB.DBDictionary oLayerStates = _tr.GetObject(nLayerStatesDict, TDDB.OpenMode.ForRead) as TDDB.DBDictionary;
            // A missing name, or an entry that is not an ObjectId, leaves the result Null.
            if (oLayerStates.Contains(strStateName) && oLayerStates[strStateName] is TDDB.ObjectId)
               nLayerStateId = (TDDB.ObjectId)oLayerStates[strStateName];
            oLayerStates.Dispose();
         }
         return nLayerStateId;
      }
	   /// <summary>
	   /// Mask Rückgabe der Maskerung -- Bitmaske der in Layerstate-Objekten enthaltenen Layerinformationen
	   /// </summary>
      public static TDDB.LayerStateMasks GetMask(bool isHidden = true) 
		{
         TDDB.LayerStateMasks nMask = TDDB.LayerStateMasks.On | TDDB.LayerStateMasks.Frozen
             | TDDB.LayerStateMasks.Locked
             | TDDB.LayerStateMasks.Plot
             | TDDB.LayerStateMasks.NewViewport
             | TDDB.LayerStateMasks.Color
             | TDDB.LayerStateMasks.LineType
             | TDDB.LayerStateMasks.LineWeight
             | TDDB.LayerStateMasks.PlotStyle
             | TDDB.LayerStateMasks.CurrentViewport;
         // Without the hidden flag, the saved state is not marked hidden.
         if (isHidden) 
            return nMask | TDDB.LayerStateMasks.StateIsHidden;
         return nMask;
		}
   }
}
