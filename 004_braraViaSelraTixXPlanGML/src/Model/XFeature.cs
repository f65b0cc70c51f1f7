using System;
using System.Collections.Generic;
using System.Linq;

namespace braraVia.SelraTix.XPlanGML
{
	/// <summary>
	/// Eine Objektart (Featuretyp) des Schemas (DEF_OBJNAME) mit Topologie und Planart.
	/// </summary>
	public class XFeature
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public GeometryType GeometryType { get; private set; }
		public XPlan Plan { get; private set; }
		/// <summary>Die Version, aus deren Datenbank die Attribute gelesen werden</summary>
		public SchemaVersion Version { get; set; }

		public XFeature(int id, string name, GeometryType geometryType, XPlan plan)
		{
			Id = id;
			Name = name;
			GeometryType = geometryType;
			Plan = plan;
		}

		/// <summary>
		/// Die Attribute der Objektart und ihrer Basisarten (DEF_ATTNAME über DEF_OBJREFS_ALL), nach Position; leer ohne Version.
		/// </summary>
		public XFeatureAttributes Attributes
		{
			get
			{
				var lstAtts = new XFeatureAttributes();
				if (Version != null)
					foreach (var oRec in XDb.Select(Version.DatabaseFile, "select ID, ATT_NAME, ATT_DESC, ATT_TYPE from DEF_ATTNAME where ATT_OBJ = @p0 or ATT_OBJ in (select REF_ID from DEF_OBJREFS_ALL where OBJ_ID = @p0) order by ATT_POS, ID", Id))
						lstAtts.Add(new XFeatureAttribute(oRec.GetInt("ID"), oRec.GetString("ATT_NAME"), oRec.GetString("ATT_DESC"), oRec.GetInt("ATT_TYPE").ToAttributeType()));
				return lstAtts;
			}
		}

		/// <summary>
		/// Die Objektart mit dem Namen in der Version; null (oder mit throwOnError eine Ausnahme), wenn es keine gibt.
		/// </summary>
		public static XFeature ByName(SchemaVersion version, string name, bool throwOnError = false)
		{
			XFeature oFeature = version.GetFeatureByName(name);
			if (oFeature == null && throwOnError)
				throw new ArgumentException("Die Objektart " + name + " gibt es in der XPlanGML-Version " + version.ReleaseString + " nicht!");
			return oFeature;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// Ein Attribut einer Objektart (DEF_ATTNAME).
	/// </summary>
	public class XFeatureAttribute
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public string Description { get; private set; }
		public XFeatureAttributeType Type { get; private set; }

		public XFeatureAttribute(int id, string name, string description, XFeatureAttributeType type)
		{
			Id = id;
			Name = name;
			Description = description;
			Type = type;
		}
	}

	public class XFeatureAttributes : List<XFeatureAttribute>
	{
	}

	/// <summary>
	/// Datentyp eines Attributs (Spalte ATT_TYPE).
	/// </summary>
	public enum XFeatureAttributeType
	{
		Unknown = 0,
		String = 1,
		Double = 2,
		Integer = 3,
		Boolean = 4,
		Association = 5,
		Date = 6,
		Uri = 7,
		Length = 8,
		Angle = 9,
		Area = 10,
		Volume = 11,
		Measure = 12,
		Scalar = 13,
		Composition = 14,
		ArrayOfFeatures = 15
	}
}
