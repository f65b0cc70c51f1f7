#region ##### USINGS #####

using System;
using System.Linq;

using Teigha.DatabaseServices;
using Teigha.Runtime;

using braraVia.AutoCAD;

#endregion

namespace braraVia.LTM
{
   /// <summary>
   /// public collection of instances of themegroups and their assigned layers
   /// with ObjectId as key and strings lists (of layers) as value
   /// </summary>
   public class LayerGroupCollection : System.Collections.Hashtable
   {
      /// <summary>
      /// get the standard group id
      /// </summary>
      public ObjectId StandardGroup
      {
         get
         {
            string strName = LayerThemesManager.StandardLayerGroupName;
            // ContainsGroup upper-cases the name, so the lookup of the standard group is
            // case-insensitive.
            if (this.ContainsGroup(strName))
               return this[strName];
            return ObjectId.Null;
         }
      }
      /// <summary>
      /// index methode
      /// </summary>
      /// <param name="strGroupName"> the group name, to search in the collection</param>
      /// <returns> the group Id, if found or Null, if not</returns>
      public ObjectId this[string strGroupName] 
      {
         get
         {
            // Keys are always stored upper-cased, so "Walls" and "WALLS" address the same group;
            // an unknown name yields ObjectId.Null instead of throwing.
            if (this.ContainsKey(strGroupName.ToUpper()))
               return (ObjectId)base[strGroupName.ToUpper()];
            return ObjectId.Null;
         }
      }
      /// <summary>
      /// override the key/value adding methode, to use only valid values
      /// </summary>
      /// <param name="strName">key = name of layer group</param>
      /// <param name="nGroupId">valid values are only nor the object id and not null</param>
      private void Add(object strName, object nGroupId)
      { 
         // Silently ignores a non-string name, a non-ObjectId value or a null id, so only valid
         // pairs reach the table.
         if ((strName is string) && (nGroupId is ObjectId) && ((ObjectId) nGroupId) != ObjectId.Null)
            base.Add(strName.ToString().ToUpper(), nGroupId);
      }
      /// <summary>
      /// add a new layer group in the collection
      /// </summary>
      /// <param name="strName">the groups name</param>
      /// <param name="nGroupId">the groups object id</param>
      public void Add(string strName, ObjectId nGroupId)
      { 
         // A null id is skipped without error, but an existing name still makes the hashtable
         // throw on a duplicate key.
         if (nGroupId != ObjectId.Null)
            base.Add(strName.ToUpper(), nGroupId);
      }
      /// <summary>
      /// add a new layer group in the collection, or use (and add) it from the dictionary....
      /// </summary>
      /// <param name="strName">the groups name</param>
      /// <param name="oGroups">the dictionarry, that may contains the group</param>
      /// <param name="_tr"> the open transaction</param>
      public void Add(string strName, DBDictionary oGroups, Transaction _tr)
      { 
         // The xrecord is created in the dictionary when missing, so the group persists in the
         // drawing even if adding to this collection then fails.
         Xrecord oXrec = ExtDic.GetOrCreateXrecord(_tr, oGroups, strName);
         if (oXrec != null)
         { 
            // Throws if the upper-cased name is already present in the collection.
            base.Add(strName.ToUpper(), oXrec.ObjectId);
            oXrec.Dispose();
         }
      }
      /// <summary>
      /// checks, if the group is already exists
      /// </summary>
      /// <param name="strGroupName">the name of the group to check</param>
      /// <returns>true/false</returns>
      public bool ContainsGroup(string strGroupName)
      { 
         return base.ContainsKey(strGroupName.ToUpper());
      }
    }
}
