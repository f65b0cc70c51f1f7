using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using braraVia.Common;

namespace braraVia.SelraTix.XPlanGML
{
	/// <summary>
	/// Eine Zuordnung eines SelraTix-Codes zu einem Konvertierungsfall: eine Zeile der Exporttabelle (CONV_EXPORT) oder,
	/// mit Importschema, der Importtabelle (CONV_IMPORT).
	/// </summary>
	public class XExchange
	{
		public int Id { get; private set; }
		/// <summary>Profil und Code; null, wenn die Importtabelle dem Fall keinen Code zuordnet</summary>
		public ScCode Code { get; private set; }
		public XCase Case { get; private set; }
		/// <summary>Das Importschema; null bei der Exporttabelle</summary>
		public XImportSchema Schema { get; private set; }

		public XExchange(int id, ScCode code, XCase xcase, XImportSchema schema)
		{
			Id = id;
			Code = code;
			Case = xcase;
			Schema = schema;
		}

		/// <summary>
		/// Die Zeile der Importtabelle des Schemas zum Fall (Code und Profil, wenn es eine gibt).
		/// </summary>
		public XExchange(SchemaVersion version, XImportSchema schema, XCase xcase)
			: this(0, null, xcase, schema)
		{
			if (schema != null)
			{
				DataRecord oRec = XDb.Select(version.DatabaseFile, "select ID, SC_PROF, SC_CODE from CONV_IMPORT where SCHEMA_ID = @p0 and CASE_ID = @p1 order by ID", schema.Id, xcase.Id).FirstOrDefault();
				if (oRec != null)
				{
					Id = oRec.GetInt("ID");
					Code = new ScCode(oRec.GetString("SC_PROF"), oRec.GetString("SC_CODE"));
				}
			}
		}

		/// <summary>
		/// Schema (SCHEMA_ID, SCHEMA_NAME), Fall (CASE_ID, CASE_DESC, OBJ_NAME, OBJ_TOPOL) und Zuordnung (ID, PROF, CODE).
		/// </summary>
		public DataRecord AsRecord()
		{
			var oRec = new DataRecord();
			oRec.Add("ID", Id);
			if (Schema != null)
			{
				oRec.Add("SCHEMA_ID", Schema.Id);
				oRec.Add("SCHEMA_NAME", Schema.Name);
			}
			oRec.Add("CASE_ID", Case.Id);
			oRec.Add("CASE_DESC", Case.Name);
			oRec.Add("OBJ_NAME", Case.Feature.Name);
			oRec.Add("OBJ_TOPOL", Case.GeometryType.ToInt());
			if (Code != null)
			{
				oRec.Add("PROF", Code.Prof);
				oRec.Add("CODE", Code.Code);
			}
			return oRec;
		}
	}

	public class XExchanges : List<XExchange>
	{
	}

	/// <summary>
	/// Ein Importschema (CONV_IMPORTSCHEMA der Standard-Schemaversion): eine benannte Importtabelle, die Konvertierungsfälle
	/// beim Einlesen von XPlanGML-Dateien SelraTix-Codes zuordnet.
	/// </summary>
	public class XImportSchema
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public string Description { get; private set; }

		/// <summary>
		/// Liest Name und Beschreibung aus der Datenbank der Version (ohne Version: der Standard-Version); leer, wenn es das
		/// Schema dort nicht gibt.
		/// </summary>
		public XImportSchema(int id, SchemaVersion version = null)
		{
			Id = id;
			Name = "";
			Description = "";
			DataRecord oRec = XDb.Select((version ?? SchemaVersion.Default).DatabaseFile, "select NAME, DESCRIPTION from CONV_IMPORTSCHEMA where ID = @p0", id).FirstOrDefault();
			if (oRec != null)
			{
				Name = oRec.GetString("NAME");
				Description = oRec.GetString("DESCRIPTION");
			}
		}

		/// <summary>Alle Importschemata der Version</summary>
		public static List<XImportSchema> All(SchemaVersion version)
		{
			return XDb.Select(version.DatabaseFile, "select ID from CONV_IMPORTSCHEMA order by ID").Select(r => new XImportSchema(r.GetInt("ID"), version)).ToList();
		}

		/// <summary>
		/// Lässt ein Importschema der Standard-Version in einer Liste wählen; null bei Abbruch.
		/// </summary>
		public static XImportSchema Select(IWin32Window owner)
		{
			using (var oForm = new braraVia.Forms.StdModal())
			{
				var lstSchemas = new ListBox { Dock = DockStyle.Top, Height = 96, DisplayMember = "Name" };
				lstSchemas.Items.AddRange(All(SchemaVersion.Default).ToArray());
				if (lstSchemas.Items.Count > 0) lstSchemas.SelectedIndex = 0;
				oForm.Text = "Importtabelle wählen";
				oForm.Controls.Add(lstSchemas);
				if (oForm.ShowDialog(owner) == DialogResult.OK)
					return lstSchemas.SelectedItem as XImportSchema;
			}
			return null;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
