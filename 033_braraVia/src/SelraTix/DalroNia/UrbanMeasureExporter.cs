/*
 * Writes polygon shapes to <drawing>_nutzwerte.shp in the current document's folder, with
 * attribute columns taken from a name-to-type-code map instead of the base field set. AddObjects
 * runs in one transaction and, for each object id, writes the outline and islands read from the
 * drawing, then that object's DataRecord values as one record.
 */
using System.Collections.Generic;
using braraVia.AutoCAD;
using braraVia.EsriShape;
using braraVia.Common;
using Teigha.DatabaseServices;
using System.IO;

namespace braraVia.SelraTix.DalroNia
{
	internal class UrbanMeasureExporter : PolygonExporter
	{
		#region Properties (1) 

		private Dictionary<string, int> Fields { get; set; }

		#endregion Properties 

		#region Constructors (1) 

		public UrbanMeasureExporter(Dictionary<string, int> fields) : 
			base(
				Docs.CurrentDoc,
				Path.Combine(
					Docs.CurrentDocDir,
					Path.GetFileNameWithoutExtension(Docs.CurrentDoc.Name) + "_nutzwerte.shp"
				)
			)
		{ Fields = fields; }
		#endregion Constructors 

		#region Methods (3)

		// Protected Methods (1) 

		protected override void AddFields()
		{
			foreach (KeyValuePair<string, int> kvp in Fields)
			{
				// A type code other than these three adds no column for that name.
				switch (kvp.Value)
				{
					case (int)DataType.ftString:
						AddTextField(kvp.Key, 255);
						break;
					case (int)DataType.ftBoolean:
						AddIntegerField(kvp.Key, 10, 0);
						break;
					case (int)DataType.ftDouble:
						AddNumericField(kvp.Key, 20, 8);
						break;
				}
			}

			WriteFields();
		}

		// Public Methods (1) 

		public void AddObjects(Dictionary<ObjectId, DataRecord> objects)
		{
			TransactionHelper.RunIn(Document.Database,
				delegate(Transaction trans)
				{
					foreach (var entry in objects)
					{
						CreatePolygon(trans, entry.Key);
						AddObject(entry.Value);
					}
				}
			);
		}

		#endregion Methods 
	}
}
