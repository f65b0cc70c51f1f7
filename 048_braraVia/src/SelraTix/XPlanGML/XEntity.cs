using System;
using System.Collections.Generic;
using System.Linq;

namespace braraVia.SelraTix.XPlanGML
{
  using Teigha.DatabaseServices;

  using TypedValue = Teigha.DatabaseServices.TypedValue;

  /// <summary>
  /// Class to gather all important aspects for a XP entity
  /// </summary>
  public struct XEntity
  {
    /// <summary>
    /// Id of the feature in the database
    /// </summary>
    public string Id { get; private set; }
    /// <summary>
    /// Drawing entity id <seealso cref="Teigha.DatabaseServices.ObjectId"/>
    /// </summary>
    public ObjectId ObjectId { get; private set; }
    /// <summary>
    /// Attribute Id <seealso cref="Teigha.DatabaseServices.ObjectId"/>
    /// </summary>
    public ObjectId Attributes { get; private set; }
    /// <summary>
    /// The actual schema <seealso cref="SchemaVersion"/>
    /// </summary>
    public SchemaVersion Schema { get; private set; }
    /// <summary>
    /// Class name of the feature <seealso cref="FeatureClass"/>
    /// </summary>
    public string FeatureClassName { get; private set; }
    /// <summary>
    /// Class Id of the feature <seealso cref="FeatureClass"/>
    /// </summary>
    public int FeatureClassId { get; private set; }
    /// <summary>
    /// Returns true if a feature is linked
    /// </summary>
    public bool HasFeature { get { return string.IsNullOrEmpty(this.FeatureClassName) == false; } }
    /// <summary>
    /// Returns true if the <seealso cref="Id"/> is set
    /// </summary>
    public bool HasId { get { return string.IsNullOrEmpty(this.Id) == false; } }

    /// <summary>
    /// Chaining to this() zero-initialises the struct so the auto-property setters can be called in
    /// the constructor.
    /// </summary>
    public XEntity(string id, ObjectId obj, ObjectId att, SchemaVersion schema, string fclass)
      : this()
    {
      this.Id = id;
      this.ObjectId = obj;
      this.Attributes = att;
      this.Schema = schema;
      this.FeatureClassName = fclass;
      // Without a class name, FeatureClassId keeps its default of 0.
      if (string.IsNullOrEmpty(fclass) == false)
        this.FeatureClassId = schema.GetObjIdFromObjName(fclass);
    }

    /// <summary>
    /// Reads the Entity
    /// </summary>
    /// <param name="trans">The current transaction</param>
    /// <param name="obj">The Entity with a XP pointer</param>
    /// <param name="schema">The current schema version</param>
    public static XEntity Read(Transaction trans, Entity obj, SchemaVersion schema)
    {
      // If any dictionary level is missing, the result keeps only ObjectId and Schema, so
      // HasFeature and HasId are false.
      XEntity xEntity = new XEntity();
      xEntity.ObjectId = obj.ObjectId;
      xEntity.Schema = schema;

      if (obj.ExtensionDictionary != ObjectId.Null)
      {
        DBDictionary xdic = trans.GetObject(obj.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
        if (xdic.Contains("ScXPlanGML"))
        {
          DBDictionary xpdic = trans.GetObject(xdic["ScXPlanGML"], OpenMode.ForRead) as DBDictionary;
          if (xpdic.Contains("Attribs"))
          {
            DBDictionary attribs = trans.GetObject(xpdic["Attribs"], OpenMode.ForRead) as DBDictionary;
            // Only records stored for this schema release are found; other releases are skipped.
            if (attribs.Contains(schema.ReleaseString))
            {
              DBDictionary attriblist = trans.GetObject(attribs[schema.ReleaseString], OpenMode.ForRead) as DBDictionary;
              foreach (DBDictionaryEntry entr in attriblist)
              {
                xEntity.FeatureClassName = entr.Key;
                xEntity.FeatureClassId = schema.GetObjIdFromObjName(entr.Key);
                var attrc = trans.GetObject(entr.Value, OpenMode.ForRead);
                xEntity.Attributes = entr.Value;
                var rb = attrc.GetXDataForApplication("SelraTix_XP");
                if (rb != null)
                  xEntity.Id = rb.AsArray().Where(i => i.TypeCode == 1000).First().Value.ToString();
                // Only the first feature class under the release is read; any further classes
                // stored for the same entity are ignored.
                break;
              }
            }
          }
        }
      }
      return xEntity;
    }

    /// <summary>
    /// Reads all the Entities in the XdataRecord with a XP pointer
    /// </summary>
    /// <param name="trans">The current transaction</param>
    /// <param name="nameddic">The named objects dictionary</param>
    /// <param name="schema">The current schema version</param>
    public static IEnumerable<XEntity> Read(Transaction trans, ObjectId nameddic, SchemaVersion schema)
    {
      var syms = new List<XEntity>();
      // A null dictionary id gives an empty list.
      if (nameddic != ObjectId.Null)
      {
        DBDictionary nod = trans.GetObject(nameddic, OpenMode.ForRead) as DBDictionary;
        if (nod.Contains("ScXPlanGML"))
        {
          DBDictionary xpdic = trans.GetObject(nod["ScXPlanGML"], OpenMode.ForRead) as DBDictionary;
          // Attribs entries come before Images entries in the result.
          syms.AddRange(Read(trans, xpdic, "Attribs", schema));
          syms.AddRange(Read(trans, xpdic, "Images", schema));
        }
      }
      return syms;
    }

    private static IEnumerable<XEntity> Read(Transaction trans, DBDictionary xpDic, string name, SchemaVersion schema)
    {
      var syms = new List<XEntity>();
      if (xpDic.Contains(name))
      {
        // Nesting is name, then release, then feature class, then one record per entity, and each
        // record yields one XEntity.
        DBDictionary r2010 = trans.GetObject(xpDic[name], OpenMode.ForRead) as DBDictionary;
        if (r2010.Contains(schema.ReleaseString))
        {
          DBDictionary r20101 = trans.GetObject(r2010[schema.ReleaseString], OpenMode.ForRead) as DBDictionary;
          foreach (DBDictionaryEntry entr in r20101)
          {
            string classname = entr.Key;
            DBDictionary nod2 = trans.GetObject(entr.Value, OpenMode.ForRead) as DBDictionary;
            foreach (DBDictionaryEntry ent in nod2)
            {
              DBObject attrc = trans.GetObject(ent.Value, OpenMode.ForRead);
              var rb = attrc.GetXDataForApplication("SelraTix_XP");
              string id = null;
              if (rb != null)
                id = rb.AsArray().Where(i => i.TypeCode == 1000).First().Value.ToString();
              syms.Add(new XEntity(id, ent.Value, ent.Value, schema, classname));
            }
          }
        }
      }
      return syms;
    }
  }
}
