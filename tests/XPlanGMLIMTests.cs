using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using braraVia.SelraTix.XPlanGML;
using braraVia.SelraTix.XPlanGML.Schema;
using Xunit;

namespace Tests
{
  // The XPlanGML data model plug-in for the Map Industry Model (050, projects/XPlanGML.IM): its structure update run
  // through the stand-in stubs/MapIM (an IM database in a temp SQLite file), the user's part in 049's ImportDialog played
  // by a timer, on small XSD sets written here next to a temp copy of the shipped XPlanGML.V5.2.db.
  public class XPlanGMLIMTests : IDisposable
  {
    readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bvim-" + Guid.NewGuid().ToString("N"))).FullName;
    string Im => Path.Combine(_dir, "im.sqlite");

    public void Dispose() { braraVia.ADO.SQLite.ClearPool(); Directory.Delete(_dir, true); }

    static string Type(string name, string props) =>
      $"<element name='{name}' type='x:{name}Type' substitutionGroup='gml:AbstractFeature'/><complexType name='{name}Type'><complexContent><extension base='gml:AbstractFeatureType'><sequence>{props}</sequence></extension></complexContent></complexType>";
    static string Ref(string name, string target, string occurs = "") =>
      $"<element name='{name}' type='gml:ReferenceType' {occurs}><annotation><appinfo><targetElement>x:{target}</targetElement></appinfo></annotation></element>";
    static string Enum(string name, params string[] keys) =>
      $"<simpleType name='{name}'><restriction base='string'>" + string.Concat(keys.Select(k => $"<enumeration value='{k}'/>")) + "</restriction></simpleType>";
    static string Dict(params string[] entries) => "<Dictionary xmlns='http://www.opengis.net/gml/3.2'>" + string.Concat(entries.Select(e => e.Split('|')).Select(e =>
      $"<dictionaryEntry><Definition><description>{e[2]}</description><identifier>{e[0]}</identifier><name>{e[1]}</name></Definition></dictionaryEntry>")) + "</Dictionary>";

    // Writes XPlanGML.xsd (version 5.2), Codelists/, Definitions/ and runs the structure update on the IM database; the
    // timer fills the dialog like the user, clicks "Importieren" and closes it when the run has ended (import = false:
    // closes it at once). Returns the number of update steps run.
    int Update(string types, bool import = true, params string[] dicts)
    {
      Directory.CreateDirectory(Path.Combine(_dir, "Codelists")); Directory.CreateDirectory(Path.Combine(_dir, "Definitions"));
      File.WriteAllText(Path.Combine(_dir, "XPlanGML.xsd"), "<?xml version='1.0'?><schema xmlns='http://www.w3.org/2001/XMLSchema' xmlns:x='urn:x' xmlns:gml='http://www.opengis.net/gml/3.2' targetNamespace='urn:x' version='5.2'>" + types + "</schema>");
      foreach (string[] d in dicts.Select(d => d.Split(new[] { '=' }, 2))) File.WriteAllText(Path.Combine(_dir, d[0]), d[1]);
      string db = Path.Combine(_dir, "XPlanGML.V5.2.db");
      File.Copy(Path.Combine(Path.GetDirectoryName(typeof(SchemaReader).Assembly.Location), "SCData", "DBK", "XPlanGML.V5.2.db"), db, true);
      int n = 0;
      using (var t = new Timer { Interval = 200 })
      {
        t.Tick += (s, e) =>
        {
          var f = Application.OpenForms.OfType<ImportDialog>().FirstOrDefault();
          if (f == null) return;
          Control C(string name) => f.Controls.Find(name, true)[0];
          if (n++ == 0 && import)
          {
            C("edtSchema").Text = Path.Combine(_dir, "XPlanGML.xsd"); C("edtDatabase").Text = db;
            C("edtCodelists").Text = Path.Combine(_dir, "Codelists"); C("edtDef").Text = Path.Combine(_dir, "Definitions");
            ((Button)C("pbImport")).PerformClick();
          }
          else if (!import || n > 300 || C("edtInfo").Text.Contains("erfolgreich") || C("edtInfo").Text.Contains(" at ")) { t.Stop(); f.Close(); }
        };
        t.Start();
        using (var conn = new TBConnection(Im)) return new StructureUpdatePlugIn().Run(conn);
      }
    }

    string Q(string sql) => string.Join(";", braraVia.ADO.SQLite.Select(Im, sql, out _).Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray)));

    // Job: a plan with a list of references, an area type with an enumeration, a code list, a boolean, a number, a
    // reference to the plan -> value lists, feature classes, REL table, relations, forms, mapping tables, schema version.
    // Fails without the mend in Version10001 (049's dialog has no OK button: its result was never OK).
    [Fact]
    public void StructureUpdate_CreatesTheDataModelOfTheSchema()
    {
      Assert.Equal(1, Update(Type("BP_Plan", "<element name='name' type='string'/><element name='bereich' type='gml:GeometryPropertyType'/>"
          + "<element name='datum' type='date' minOccurs='0'/>" + Ref("teil", "BP_BaugebietsTeilFlaeche", "maxOccurs='unbounded'"))
        + Type("BP_BaugebietsTeilFlaeche", "<element name='position' type='gml:SurfacePropertyType'/><element name='allgArt' type='x:XP_AllgArt' minOccurs='0'/>"
          + "<element name='detailArt' type='gml:CodeType'><annotation><appinfo><targetCodeList>BP_DetailArt</targetCodeList></appinfo></annotation></element>"
          + "<element name='GFZ' type='decimal'/><element name='flaechenschluss' type='boolean'/>" + Ref("gehoertZuPlan", "BP_Plan"))
        + Enum("XP_AllgArt", "1000", "2000"), true,
        "Definitions/XP_AllgArt.xml=" + Dict("1000|WB|Wohnbaufläche", "2000|MB|Gemischte Baufläche"), "Codelists/BP_DetailArt.xml=" + Dict("WA|WAA|Wohngebiet A")));

      Assert.Equal("34.40.0|1.0.0", Q("select DM_CODE, VERSION from TB_DATAMODEL"));
      Assert.Equal("BP_PLAN|Multipolygon|BP_Plan;REL_PLANTEIL|Table|REL;BP_BAUGEBIETSTEILFLAECHE|Polygon|BP_Plan", Q("select F_CLASS_NAME, F_CLASS_TYPE, TOPIC_NAME from TB_DICTIONARY"));
      Assert.Equal("1000|WB|Wohnbaufläche;2000|MB|Gemischte Baufläche", Q("select ID, SHORT_VALUE, VALUE from XP_ALLGART"));
      Assert.Equal("DATUM", Q("select COLUMN_NAME from TB_ATTRIBUTE where TABLE_NAME = 'BP_PLAN' and NOT_NULL = 0 and DATA_TYPE <> 'GEOMETRY' and COLUMN_NAME <> 'AREA'"));
      Assert.Equal("BP_BAUGEBIETSTEILFLAECHE.FID>REL_PLANTEIL.FID_TEIL N;BP_DETAILART.ID>BP_BAUGEBIETSTEILFLAECHE.ID_DETAILART D;BP_PLAN.FID>BP_BAUGEBIETSTEILFLAECHE.FID_GEHOERTZUPLAN N;"
        + "BP_PLAN.FID>REL_PLANTEIL.FID_PARENT N;XP_ALLGART.ID>BP_BAUGEBIETSTEILFLAECHE.ID_ALLGART D",
        Q("select PARENT_TABLE || '.' || PARENT_COLUMN || '>' || CHILD_TABLE || '.' || CHILD_COLUMN || ' ' || TYPE from TB_RELATION order by 1"));
      Assert.Equal("GFZ|TextBoxControl|GFZ:|#,##0.00######;IS_FLAECHENSCHLUSS|CheckBoxControl|flaechenschluss:|;FID_GEHOERTZUPLAN|TextBoxControl|gehört zu Objekt-ID:|;$REF_REL_PLANTEIL|ReferenceControl|-> BP_Plan teil|",
        Q("select c.NAME, CONTROL_TYPE, CAPTION, FORMAT from TB_DIALOG_CONTROL c join TB_DIALOG d on d.ID = DIALOG_ID where TABLE_NAME = 'BP_BAUGEBIETSTEILFLAECHE' and c.NAME in ('GFZ', 'IS_FLAECHENSCHLUSS', 'FID_GEHOERTZUPLAN', '$REF_REL_PLANTEIL')"));
      Assert.Equal("gehört zu einem Objekt vom Typ BP_Plan", Q("select TOOLTIP from TB_DIALOG_CONTROL where NAME = 'FID_PARENT'"));
      Assert.Equal("ID;VALUE;SHORT_VALUE;COMMENTARY;$REF_BP_BAUGEBIETSTEILFLAECHE;$SQL_BP_BAUGEBIETSTEILFLAECHE", Q("select c.NAME from TB_DIALOG_CONTROL c join TB_DIALOG d on d.ID = DIALOG_ID where TABLE_NAME = 'XP_ALLGART'"));
      Assert.Equal("XP_ALLGART|XP_AllgArt;BP_DETAILART|BP_DetailArt;BP_PLAN|BP_Plan;BP_BAUGEBIETSTEILFLAECHE|BP_BaugebietsTeilFlaeche", Q("select TABLE_NAME, CLASS_NAME from XP_TABLEMAPPING order by ID"));
      Assert.Equal("BP_PLAN|FID_TEIL|teil", Q("select TABLE_NAME, FIELD_NAME, ATT_NAME from XP_FIELDMAPPING where ATT_NAME = 'teil'"));
      Assert.Equal("5.2", Q("select VALUE from TB_SETTINGS where SECTION = 'XPlanGML' and KEY = 'SchemaVersion'"));
    }

    // Job: the user closes the dialog without importing -> the data model code is removed, nothing is built.
    [Fact]
    public void StructureUpdate_DialogClosedWithoutImport_BuildsNothing()
    {
      Assert.Equal(1, Update(Type("BP_Plan", "<element name='name' type='string'/>"), false));
      Assert.Equal("0", Q("select (select count(*) from TB_DATAMODEL) + (select count(*) from TB_TOPIC) + (select count(*) from TB_DICTIONARY)"));
    }

    // Rules: value list names get "XP_" unless they carry a prefix and are cut to 24 characters; keys become IDs only when
    // all are numbers, else entries are numbered from 1; a list of values goes to a REL_ table whose long name is shrunk
    // (vowels dropped, 10 characters a part) and whose FID_PARENT is a number like the FID it links to; column names are cut
    // to 24 characters.
    [Fact]
    public void StructureUpdate_NamesAndIdsOfValueListsAndRelationTables()
    {
      Update(Type("BP_BaugebietsTeilFlaeche", "<element name='artDerFestlegung' type='x:ArtDerFestlegung'/><element name='zweck' type='x:XP_ZweckbestimmungDerGemeinbedarfsflaeche'/>"
        + "<element name='begruendungAbschnitt' type='string' maxOccurs='unbounded'/><element name='eineSehrLangeBezeichnungDerEigenschaft' type='string'/>")
        + Enum("ArtDerFestlegung", "A", "B") + Enum("XP_ZweckbestimmungDerGemeinbedarfsflaeche", "1000", "x"));

      Assert.Equal("XP_ARTDERFESTLEGUNG;XP_ZWECKBESTIMMUNGDERGEM", Q("select NAME from TB_DOMAIN"));
      Assert.Equal("1;2;2", Q("select ID from XP_ARTDERFESTLEGUNG") + ";" + Q("select max(ID) from XP_ZWECKBESTIMMUNGDERGEM"));
      Assert.Equal("FID;FID_PARENT;BEGRUENDUNGABSCHNITT", Q("select COLUMN_NAME from TB_ATTRIBUTE where TABLE_NAME = 'REL_BGBTSTLFLCBGRNDNGBSC' order by rowid"));
      Assert.Equal("NUMBER|10|0", Q("select DATA_TYPE, PRECISION, SCALE from TB_ATTRIBUTE where TABLE_NAME = 'REL_BGBTSTLFLCBGRNDNGBSC' and COLUMN_NAME = 'FID_PARENT'"));
      Assert.Equal("EINESEHRLANGEBEZEICHNUNG", Q("select COLUMN_NAME from TB_ATTRIBUTE where TABLE_NAME = 'BP_BAUGEBIETSTEILFLAECHE' and COLUMN_NAME like 'EINE%'"));
    }
  }
}
