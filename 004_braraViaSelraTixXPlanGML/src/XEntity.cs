/*
 * Describes one XPlanGML-tagged item: an id, the object it belongs to, the dictionary record that
 * holds its attributes, and its feature class name and number as resolved by the schema.
 * Attributes sit under the path ScXPlanGML / Attribs / release string / feature class name, either
 * in an entity's extension dictionary or in the named objects dictionary. The entity reader takes
 * the first feature class it finds. The dictionary readers make one entry for each record under
 * each class, in both "Attribs" and "Images". The id is the first string value in the record's
 * SelraTix_XP extended data.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;

namespace braraVia.SelraTix.XPlanGML
{
	public struct XEntity
	{
		public string Id { get; private set; }

		public ObjectId ObjectId { get; private set; }

		public ObjectId Attributes { get; private set; }

		public SchemaVersion Schema { get; private set; }

		public string FeatureClassName { get; private set; }

		public int FeatureClassId { get; private set; }

		public bool HasFeature
		{
			get
			{
				return !String.IsNullOrEmpty(this.FeatureClassName);
			}
		}

		public bool HasId
		{
			get
			{
				return !String.IsNullOrEmpty(this.Id);
			}
		}

		/// <summary>
		/// : this() is required so that a struct can assign its auto-properties. FeatureClassId is
		/// resolved only when a class name is given, and otherwise stays 0.
		/// </summary>
		public XEntity(string id, ObjectId obj, ObjectId att, SchemaVersion schema, string fclass)
			: this()
		{
			this.Id = id;
			this.ObjectId = obj;
			this.Attributes = att;
			this.Schema = schema;

			this.FeatureClassName = fclass;
			if (!String.IsNullOrEmpty(fclass))
				this.FeatureClassId = schema.GetObjIdFromObjName(fclass);
		}

		/// <summary>
		/// If any dictionary on the path is missing, the entry comes back with only ObjectId and
		/// Schema set, so HasFeature and HasId are both false.
		/// </summary>
		public static XEntity Read(Transaction trans, Entity obj, SchemaVersion schema)
		{
			var entry = new XEntity();

			entry.ObjectId = obj.ObjectId;
			entry.Schema = schema;

			if (obj.ExtensionDictionary != ObjectId.Null) {
				var extDic = trans.GetObject(obj.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
				if (extDic.Contains("ScXPlanGML")) {
					var xplanDic = trans.GetObject((ObjectId)extDic["ScXPlanGML"], OpenMode.ForRead) as DBDictionary;
					if (xplanDic.Contains("Attribs")) {
						var attribsDic = trans.GetObject((ObjectId)xplanDic["Attribs"], OpenMode.ForRead) as DBDictionary;
						if (attribsDic.Contains(schema.ReleaseString)) {
							var versionDic = trans.GetObject((ObjectId)attribsDic[schema.ReleaseString], OpenMode.ForRead) as DBDictionary;
							using (DbDictionaryEnumerator iter = versionDic.GetEnumerator()) {
								// The break after the first item means only the first feature
								// class key under the release is used, even when there are more.
								while (iter.MoveNext()) {
									entry.FeatureClassName = iter.Current.Key;
									entry.FeatureClassId = schema.GetObjIdFromObjName(iter.Current.Key);

									var attr = trans.GetObject(iter.Current.Value, OpenMode.ForRead);
									// Attributes points at the class record in the extension
									// dictionary, not at the entity itself.
									entry.Attributes = iter.Current.Value;

									// The Id is the first string value (type code 1000) of the
									// SelraTix_XP extended data; First throws if that data holds
									// no string.
									var data = attr.GetXDataForApplication("SelraTix_XP");
									if (data != null)
										entry.Id = data.AsArray().Where((TypedValue i) => i.TypeCode == 1000).First().Value.ToString();

									break;
								}
							}
						}
					}
				}
			}

			return entry;
		}

		/// <summary>
		/// A null id gives an empty list. The "Attribs" entries come before the "Images" entries.
		/// </summary>
		public static IEnumerable<XEntity> Read(Transaction trans, ObjectId nameddic, SchemaVersion schema)
		{
			var entries = new List<XEntity>();

			if (nameddic != ObjectId.Null) {
				var rootDic = trans.GetObject(nameddic, OpenMode.ForRead) as DBDictionary;
				if (rootDic.Contains("ScXPlanGML")) {
					var xplanDic = trans.GetObject((ObjectId)rootDic["ScXPlanGML"], OpenMode.ForRead) as DBDictionary;

					entries.AddRange(XEntity.Read(trans, xplanDic, "Attribs", schema));
					entries.AddRange(XEntity.Read(trans, xplanDic, "Images", schema));
				}
			}

			return entries;
		}

		/// <summary>
		/// The release dictionary holds one dictionary per feature class, and each of those holds
		/// one record per item. For example, class A with two records and class B with one give
		/// three entries, two of them named A.
		/// </summary>
		private static IEnumerable<XEntity> Read(Transaction trans, DBDictionary xpDic, string name, SchemaVersion schema)
		{
			var oList = new List<XEntity>();
			if (xpDic.Contains(name)) {
				var attrDic = trans.GetObject((ObjectId)xpDic[name], OpenMode.ForRead) as DBDictionary;
				if (attrDic.Contains(schema.ReleaseString)) {
					var versionDic = trans.GetObject((ObjectId)attrDic[schema.ReleaseString], OpenMode.ForRead) as DBDictionary;
					using (DbDictionaryEnumerator classIter = versionDic.GetEnumerator()) {
						while (classIter.MoveNext()) {
							// The key is passed as the class name to the constructor, which
							// resolves it to the class number.
							var attrName = classIter.Current.Key;
							var idDic = trans.GetObject(classIter.Current.Value, OpenMode.ForRead) as DBDictionary;
							using (DbDictionaryEnumerator idIter = idDic.GetEnumerator()) {
								while (idIter.MoveNext()) {
									// Each record gets its own entry, with the record itself as
									// ObjectId and Attributes.
									var attr = trans.GetObject(idIter.Current.Value, OpenMode.ForRead);
									var data = attr.GetXDataForApplication("SelraTix_XP");
									// Id stays null when the record has no SelraTix_XP data, so
									// HasId is false.
									string id = null;
									if (data != null)
										id = data.AsArray().Where((TypedValue i) => i.TypeCode == 1000).First().Value.ToString();

									oList.Add(new XEntity(id, idIter.Current.Value, idIter.Current.Value, schema, attrName));
								}
							}
						}
					}
				}
			}
			return oList;
		}
	}
}
