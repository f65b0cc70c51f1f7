using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using braraVia.Common;

namespace braraVia.SelraTix.XPlanGML
{
	/// <summary>
	/// Eine XPlanGML-Schemaversion und ihre Datenbank &lt;DataDir&gt;/DBK/XPlanGML.V&lt;Version&gt;.db (Pläne, Objektarten,
	/// Attribute, Konvertierungsfälle, Export- und Importtabellen). Je Version gibt es eine gemeinsame Instanz (Get).
	/// </summary>
	public class SchemaVersion
	{
		private static readonly Dictionary<double, SchemaVersion> _Versions = new Dictionary<double, SchemaVersion>();

		/// <summary>Fehler beim Import der Export-Zuordnungen (je Zuordnung einer)</summary>
		public event ErrorEventHandler ErrorOccured;
		/// <summary>Fortschritt des Imports der Export-Zuordnungen in Prozent</summary>
		public event ProgressChangedEventHandler ProgressChanged;

		/// <summary>Bricht einen laufenden Import nach der aktuellen Zuordnung ab</summary>
		public bool CancelOperation { get; set; }

		public double Release { get; private set; }

		/// <summary>Die Version als Text mit Punkt, z.B. "5.2" (Name der Datenbank und der Attribut-Wörterbücher)</summary>
		public string ReleaseString { get { return Release.ToString(CultureInfo.InvariantCulture); } }

		/// <summary>Name der XData-Anwendung, unter der die Zeichnungsobjekte dieser Version markiert sind</summary>
		public string XDataName { get { return "SelraTix_XP" + ReleaseString; } }

		public string DatabaseFile { get { return Path.Combine(ScProduct.ScProductDb, "XPlanGML.V" + ReleaseString + ".db"); } }

		private SchemaVersion(double release)
		{
			Release = release;
		}

		/// <summary>
		/// Die Versionen, für die eine Schemadatenbank XPlanGML.V&lt;Version&gt;.db im Datenbankordner liegt.
		/// </summary>
		public static List<double> AvailableVersions
		{
			get
			{
				var lstVersions = new List<double>();
				if (Directory.Exists(ScProduct.ScProductDb))
					foreach (string strFile in Directory.GetFiles(ScProduct.ScProductDb, "XPlanGML.V*.db"))
					{
						double nVersion;
						string strName = Path.GetFileNameWithoutExtension(strFile).Substring("XPlanGML.V".Length);
						if (double.TryParse(strName, NumberStyles.Number, CultureInfo.InvariantCulture, out nVersion))
							lstVersions.Add(nVersion);
					}
				lstVersions.Sort();
				return lstVersions;
			}
		}

		/// <summary>Die neueste vorhandene Version (5.2, wenn keine Schemadatenbank vorhanden ist)</summary>
		public static SchemaVersion Default
		{
			get { return Get(AvailableVersions.DefaultIfEmpty(5.2).Max()); }
		}

		public static SchemaVersion Get(double release)
		{
			lock (_Versions)
			{
				SchemaVersion oVersion;
				if (!_Versions.TryGetValue(release, out oVersion))
					_Versions.Add(release, oVersion = new SchemaVersion(release));
				return oVersion;
			}
		}

		#region Objektarten

		private const string SqlFeature = "select o.ID, o.OBJ_NAME, o.OBJ_TOPOL, p.ID as PLAN_ID, p.PLAN_NAME from DEF_OBJNAME o left join CONV_PLANART p on p.ID = o.OBJ_PLAN";

		private XFeature ToFeature(DataRecord oRec)
		{
			XPlan oPlan = oRec["PLAN_ID"] == null ? null : new XPlan(oRec.GetInt("PLAN_ID"), oRec.GetString("PLAN_NAME"));
			return new XFeature(oRec.GetInt("ID"), oRec.GetString("OBJ_NAME"), oRec.GetInt("OBJ_TOPOL").ToGeometryType(), oPlan) { Version = this };
		}

		/// <summary>Die Objektart mit dem Namen (ohne Beachtung der Groß-/Kleinschreibung); null, wenn es keine gibt</summary>
		public XFeature GetFeatureByName(string name)
		{
			return XDb.Select(DatabaseFile, SqlFeature + " where upper(o.OBJ_NAME) = upper(@p0)", name).Select(ToFeature).FirstOrDefault();
		}

		/// <summary>Die Objektart mit der Id; null, wenn es keine gibt</summary>
		public XFeature GetFeatureById(int id)
		{
			return XDb.Select(DatabaseFile, SqlFeature + " where o.ID = @p0", id).Select(ToFeature).FirstOrDefault();
		}

		/// <summary>Alle von der Objektart abgeleiteten Objektarten (alle Ebenen, DEF_OBJREFS_ALL)</summary>
		public IEnumerable<XFeature> GetChildren(XFeature feature)
		{
			return XDb.Select(DatabaseFile, SqlFeature + " where o.ID in (select OBJ_ID from DEF_OBJREFS_ALL where REF_ID = @p0)", feature.Id).Select(ToFeature).ToList();
		}

		/// <summary>Die Id der Objektart mit dem Namen; 0, wenn es keine gibt</summary>
		public int GetObjIdFromObjName(string name)
		{
			XFeature oFeature = GetFeatureByName(name);
			return oFeature == null ? 0 : oFeature.Id;
		}

		/// <summary>Die Objektarten (Id, Name), für die Konvertierungsfälle angelegt werden können: Features mit Geometrie</summary>
		public Dictionary<int, string> ObjectsForCases
		{
			get
			{
				return XDb.Select(DatabaseFile, "select ID, OBJ_NAME from DEF_OBJNAME where OBJ_TYPE = @p0 and OBJ_TOPOL > 0", (int)Schema.UsageType.Feature)
					.ToDictionary(r => r.GetInt("ID"), r => r.GetString("OBJ_NAME"));
			}
		}

		#endregion

		#region Export-Zuordnungen als XML

		/// <summary>
		/// Schreibt die Zuordnungen der Exporttabelle (alle, oder die des Profils) als XML-Datei:
		/// &lt;XPlanExportAssigns version="5.2"&gt;&lt;Assign prof code text case feature desc /&gt;...
		/// </summary>
		public bool ExportFromExportTable(string file, string profile)
		{
			try
			{
				var lstRows = XDb.Select(DatabaseFile, "select SC_PROF, SC_CODE, SC_TEXT, CASE_ID, OBJ_NAME, OBJ_DESC from qry_EXPORT where @p0 is null or SC_PROF = @p0 order by SC_PROF, SC_CODE", profile);
				new XDocument(new XElement("XPlanExportAssigns", new XAttribute("version", ReleaseString),
					lstRows.Select(r => new XElement("Assign", new XAttribute("prof", r.GetString("SC_PROF")), new XAttribute("code", r.GetString("SC_CODE")),
						new XAttribute("text", r.GetString("SC_TEXT")), new XAttribute("case", r.GetInt("CASE_ID")),
						new XAttribute("feature", r.GetString("OBJ_NAME")), new XAttribute("desc", r.GetString("OBJ_DESC")))))).Save(file);
				return true;
			}
			catch (Exception ex)
			{
				ScError.Add("braraVia.SelraTix.XPlanGML.SchemaVersion.ExportFromExportTable", ex.Message, "Meldung");
				return false;
			}
		}

		/// <summary>
		/// Liest die Zuordnungen einer mit ExportFromExportTable geschriebenen Datei in die Exporttabelle: je Profil, Code
		/// und Plan eine Zeile (eine vorhandene erhält den neuen Fall). Zuordnungen, deren Fall in dieser Version fehlt oder
		/// zu einer anderen Objektart gehört, melden ErrorOccured; eine Datei einer anderen Version ergibt keine Zuordnung.
		/// </summary>
		/// <returns>die übernommenen Zuordnungen</returns>
		public IEnumerable<XExchange> ImportToExportTable(string file)
		{
			var lstDone = new List<XExchange>();
			CancelOperation = false;
			XElement oRoot = XDocument.Load(file).Root;
			if (oRoot.Name.LocalName != "XPlanExportAssigns" || (string)oRoot.Attribute("version") != ReleaseString)
				return lstDone;

			var lstItems = oRoot.Elements("Assign").ToList();
			for (int i = 0; i < lstItems.Count && !CancelOperation; i++)
			{
				XElement oItem = lstItems[i];
				string strProf = (string)oItem.Attribute("prof"), strCode = (string)oItem.Attribute("code"), strFeature = (string)oItem.Attribute("feature");
				int nCase = (int?)oItem.Attribute("case") ?? 0;
				DataRecord oCase = XDb.Select(DatabaseFile, "select c.ID, c.OBJ_DESC, c.OBJ_TOPOL, o.ID as OBJ_ID, o.OBJ_NAME, o.OBJ_PLAN, p.PLAN_NAME from CONV_CASES c join DEF_OBJNAME o on o.ID = c.OBJ_ID left join CONV_PLANART p on p.ID = o.OBJ_PLAN where c.ID = @p0", nCase).FirstOrDefault();
				if (oCase == null || oCase.GetString("OBJ_NAME") != strFeature || string.IsNullOrEmpty(strProf) || string.IsNullOrEmpty(strCode))
				{
					if (ErrorOccured != null)
						ErrorOccured(this, new ErrorEventArgs(new Exception("Zuordnung " + strProf + "|" + strCode + ": Fall " + nCase + " (" + strFeature + ") gibt es in der Version " + ReleaseString + " nicht")));
				}
				else
				{
					object uId = XDb.Scalar(DatabaseFile, "select EXPORT_ID from qry_EXPORT where SC_PROF = @p0 and SC_CODE = @p1 and OBJ_PLAN = @p2", strProf, strCode, oCase.GetInt("OBJ_PLAN"));
					int nId;
					if (uId == null)
						nId = XDb.Execute(DatabaseFile, "insert into CONV_EXPORT (SC_PROF, SC_CODE, SC_TEXT, CASE_ID) values (@p0, @p1, @p2, @p3)", strProf, strCode, (string)oItem.Attribute("text"), nCase);
					else
					{
						nId = System.Convert.ToInt32(uId);
						XDb.Execute(DatabaseFile, "update CONV_EXPORT set SC_TEXT = @p0, CASE_ID = @p1 where ID = @p2", (string)oItem.Attribute("text"), nCase, nId);
					}
					var oPlan = new XPlan(oCase.GetInt("OBJ_PLAN"), oCase.GetString("PLAN_NAME"));
					var oFeature = new XFeature(oCase.GetInt("OBJ_ID"), strFeature, oCase.GetInt("OBJ_TOPOL").ToGeometryType(), oPlan) { Version = this };
					lstDone.Add(new XExchange(nId, new ScCode(strProf, strCode), new XCase(nCase, oCase.GetString("OBJ_DESC"), oFeature.GeometryType, oFeature, null), null));
				}
				if (ProgressChanged != null)
					ProgressChanged(this, new ProgressChangedEventArgs((i + 1) * 100 / lstItems.Count, null));
			}
			return lstDone;
		}

		#endregion

		public override string ToString()
		{
			return ReleaseString;
		}
	}
}
