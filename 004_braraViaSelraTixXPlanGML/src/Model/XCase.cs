/*
 * Finds or stores a conversion case in the schema database of a version: a feature with a topology
 * and fixed attribute values. GetOrCreateFor compares each stored case of the feature by its
 * attributes. If none matches, it inserts one CONV_CASES row and then one CONV_ATTRIBS row per
 * attribute, keyed by the new case id.
 */
using System.Collections.Generic;
using System.Linq;

namespace braraVia.SelraTix.XPlanGML
{
	/// <summary>
	/// Ein Konvertierungsfall (CONV_CASES): eine Objektart mit Topologie und festen Attributwerten (CONV_ATTRIBS).
	/// </summary>
	public class XCase
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public GeometryType GeometryType { get; private set; }
		public XFeature Feature { get; private set; }
		public XCaseAttributes Attributes { get; private set; }

		public XCase(int id, string name, GeometryType geometryType, XFeature feature, XCaseAttributes attributes)
		{
			Id = id;
			Name = name;
			GeometryType = geometryType;
			Feature = feature;
			// A null attribute list becomes an empty one, so Attributes is never null after
			// construction.
			Attributes = attributes ?? new XCaseAttributes();
		}

		/// <summary>
		/// Der Fall der Objektart, dessen Topologie (Unknown: jede) und Attributwerte genau passen (gleiche Attribute mit
		/// gleichen Werten); gibt es keinen, wird er angelegt (Bezeichnung: Objektart und Werte, Topologie: die der
		/// Objektart, wenn Unknown).
		/// </summary>
		public static XCase GetOrCreateFor(SchemaVersion version, XFeature feature, GeometryType geometryType, XCaseAttributes attributes)
		{
			string strDb = version.DatabaseFile;
			// Each attribute becomes an "id=value" key and the keys are sorted, so attribute order
			// does not matter. For example, (7,"b") and (3,"a") give ["3=a","7=b"].
			var lstWanted = attributes.Select(a => a.Attribute.Id + "=" + a.Value).OrderBy(s => s).ToList();
			// A topology parameter of 0 matches every stored topology. With "order by ID", the
			// oldest matching case wins.
			foreach (var oRec in XDb.Select(strDb, "select ID, OBJ_DESC, OBJ_TOPOL from CONV_CASES where OBJ_ID = @p0 and (@p1 = 0 or OBJ_TOPOL = @p1) order by ID", feature.Id, (int)geometryType))
			{
				var lstHas = XDb.Select(strDb, "select ATT_ID, ATT_VALUE from CONV_ATTRIBS where CASE_ID = @p0", oRec.GetInt("ID"))
					.Select(a => a.GetInt("ATT_ID") + "=" + a.GetString("ATT_VALUE")).OrderBy(s => s).ToList();
				// SequenceEqual also compares counts, so a stored case with extra or fewer
				// attributes does not match. The returned case keeps the stored name and topology.
				if (lstHas.SequenceEqual(lstWanted))
					return new XCase(oRec.GetInt("ID"), oRec.GetString("OBJ_DESC"), oRec.GetInt("OBJ_TOPOL").ToGeometryType(), feature, attributes);
			}

			// A new case never keeps Unknown as its requested topology; it takes the feature's
			// instead.
			if (geometryType == GeometryType.Unknown) geometryType = feature.GeometryType;
			// For a feature "X" with attributes a=1 and b=2, the name is "X (a=1, b=2)". Without
			// attributes it is just "X".
			string strName = feature.Name + (attributes.Count > 0 ? " (" + string.Join(", ", attributes.Select(a => a.Attribute.Name + "=" + a.Value)) + ")" : "");
			// Execute returns the id of the row it just inserted, which the attribute rows below
			// use as CASE_ID.
			int nId = XDb.Execute(strDb, "insert into CONV_CASES (OBJ_ID, OBJ_TOPOL, OBJ_DESC) values (@p0, @p1, @p2)", feature.Id, (int)geometryType, strName);
			foreach (XCaseAttribute oAtt in attributes)
				XDb.Execute(strDb, "insert into CONV_ATTRIBS (CASE_ID, ATT_ID, ATT_VALUE) values (@p0, @p1, @p2)", nId, oAtt.Attribute.Id, oAtt.Value);
			return new XCase(nId, strName, geometryType, feature, attributes);
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// Ein fester Attributwert eines Konvertierungsfalls.
	/// </summary>
	public class XCaseAttribute
	{
		public SchemaVersion Version { get; private set; }
		public XFeatureAttribute Attribute { get; private set; }
		public string Value { get; private set; }

		public XCaseAttribute(SchemaVersion version, XFeatureAttribute attribute, string value)
		{
			Version = version;
			Attribute = attribute;
			Value = value;
		}
	}

	public class XCaseAttributes : List<XCaseAttribute>
	{
	}
}
