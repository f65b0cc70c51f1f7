using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using braraVia.SelraTix;
using braraVia.SelraTix.XPlanGML;
using braraVia.SelraTix.XPlanGML.Schema;
using Xunit;

namespace Tests
{
  // The XPlanGML schema import program (049, projects/XPlanGMLImport) run through its Main, and its SchemaReader, on a small
  // XSD set written here (a plan, an abstract area type with two subtypes, an enumeration, a code list) and a temp copy of
  // the shipped XPlanGML.V5.2.db (CAT's CatalogueEnv).
  public class XPlanGMLImportTests : IDisposable
  {
    readonly CatalogueEnv _env = new CatalogueEnv();
    string Db => Path.Combine(_env.Dir, "DBK", "XPlanGML.V5.2.db");

    public void Dispose()
    {
      foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
      _env.Dispose();
    }

    const string Head = "<?xml version='1.0'?><schema xmlns='http://www.w3.org/2001/XMLSchema' xmlns:x='urn:x' xmlns:gml='http://www.opengis.net/gml/3.2' targetNamespace='urn:x'";
    static string Type(string name, string bas, string props, string abs = "false", string group = "gml:AbstractFeature") =>
      $"<element name='{name}' type='x:{name}Type' abstract='{abs}' substitutionGroup='{group}'/><complexType name='{name}Type'><complexContent><extension base='{bas}'><sequence>{props}</sequence></extension></complexContent></complexType>";
    static string Dict(string entries) => "<Dictionary xmlns='http://www.opengis.net/gml/3.2'>" + string.Concat(entries.Split(';').Select(e => e.Split('|')).Select(e =>
      $"<dictionaryEntry><Definition><description>{e[2]}</description><identifier>{e[0]}</identifier><name>{e[1]}</name></Definition></dictionaryEntry>")) + "</Dictionary>";

    // XPlanGML.xsd (version 5.3, imports GML, includes BPlan.xsd), Codelists/, Definitions/; returns the base schema file.
    string WriteSchema()
    {
      string dir = Directory.CreateDirectory(Path.Combine(_env.Dir, "xsd")).FullName;
      Directory.CreateDirectory(Path.Combine(dir, "Codelists")); Directory.CreateDirectory(Path.Combine(dir, "Definitions"));
      File.WriteAllText(Path.Combine(dir, "XPlanGML.xsd"), Head + " version='5.3'><import namespace='http://www.opengis.net/gml/3.2' schemaLocation='http://schemas.opengis.net/gml/3.2.1/gml.xsd'/><include schemaLocation='BPlan.xsd'/></schema>");
      File.WriteAllText(Path.Combine(dir, "BPlan.xsd"), Head + ">"
        + Type("BP_Plan", "gml:AbstractFeatureType", "<element name='name' type='string'/><element name='raeumlicherGeltungsbereich' type='gml:MultiSurfacePropertyType'/>")
        + Type("BP_FlaechenschlussObjekt", "gml:AbstractFeatureType", "<element name='position' type='gml:SurfacePropertyType'/><element name='flaechenschluss' type='boolean'/>", "true")
        + Type("BP_BaugebietsTeilFlaeche", "x:BP_FlaechenschlussObjektType", "<element name='allgArtDerBaulNutzung' type='x:XP_AllgArt' minOccurs='0'/>"
          + "<element name='detaillierteArtDerBaulNutzung' type='gml:CodeType' maxOccurs='unbounded'><annotation><appinfo><targetCodeList>BP_DetailArt</targetCodeList></appinfo></annotation></element>"
          + "<element name='GRZ' type='decimal'/><element name='gehoertZuPlan' type='gml:ReferenceType'><annotation><appinfo><targetElement>x:BP_Plan</targetElement></appinfo></annotation></element>", "false", "x:BP_FlaechenschlussObjekt")
        + Type("BP_UeberbaubareFlaeche", "x:BP_FlaechenschlussObjektType", "")
        + "<simpleType name='XP_AllgArt'><restriction base='string'><enumeration value='1000'/><enumeration value='2000'/></restriction></simpleType></schema>");
      File.WriteAllText(Path.Combine(dir, "Codelists", "BP_DetailArt.xml"), Dict("WA-A|WAA|Wohngebiet A"));
      File.WriteAllText(Path.Combine(dir, "Definitions", "XP_AllgArt.xml"), Dict("1000|WohnBauflaeche|Wohnbaufläche;2000|GemischteBauflaeche|Gemischte Baufläche"));
      return Path.Combine(dir, "XPlanGML.xsd");
    }

    // Main opens the dialog; a timer fills it like the user, clicks "Importieren" and closes it once the run has ended. Without
    // db the database is chosen with "Durchsuchen...": the file dialog is led to the DBK folder and takes the one file it lists.
    // Returns the message boxes seen (title|text) and the log.
    string RunProgram(string schema, string db = null, bool cases = true)
    {
      string log = null; int n = 0; bool led = false;
      using (var boxes = new Boxes())
      using (var t = new Timer { Interval = 200 })
      {
        t.Tick += (s, e) =>
        {
          var f = Application.OpenForms.OfType<ImportDialog>().FirstOrDefault();
          var fd = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.GetType().Name == "DialogForm");
          if (f == null) return;
          Control C(string name) => f.Controls.Find(name, true)[0];
          if (fd != null)
          {
            var all = Descendants(fd).ToList();
            var lv = all.OfType<ListView>().First();
            if (!led)
            {
              led = true;
              all.OfType<ComboBox>().First(c => c.Text == "XPlanGML.V*.db").Text = Path.Combine(_env.Dir, "DBK");
              all.OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
              return;
            }
            var d = (FileDialog)fd.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fd);
            d.FileName = Path.Combine(_env.Dir, "DBK", lv.Items.Count == 1 ? lv.Items[0].Text : "-");
            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(d, true);
            fd.DialogResult = DialogResult.OK;
            return;
          }
          if (n++ == 0)
          {
            C("edtSchema").Text = schema;
            string dir = Path.Combine(_env.Dir, "xsd");
            C("edtCodelists").Text = Path.Combine(dir, "Codelists/"); C("edtDef").Text = Path.Combine(dir, "Definitions");
            ((CheckBox)C("chbCases")).Checked = cases;
            if (db != null) C("edtDatabase").Text = db;
            // outside the tick: Mono's timer does not tick again while its handler waits in a modal dialog
            f.BeginInvoke((MethodInvoker)(() => { if (db == null) ((Button)C("pbDatabase")).PerformClick(); ((Button)C("pbImport")).PerformClick(); }));
            return;
          }
          string text = C("edtInfo").Text;
          if (n > 300 || text.Contains("erfolgreich") || text.Contains(" at ") || !text.Contains("gestartet")) { log = text; t.Stop(); f.Close(); }
        };
        t.Start();
        typeof(ImportDialog).Assembly.GetType("braraVia.SelraTix.XPlanGML.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        return string.Concat(boxes.Seen) + log; // a message box's title|text, then the log
      }
    }

    static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Descendants(k)));

    static string Query(string db, string sql) =>
      string.Join(";", braraVia.ADO.SQLite.Select(db, sql, out _).Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray)));

    [Fact]
    public void Program_ImportsSchema_NewDatabaseHoldsIt()
    {
      string log = RunProgram(WriteSchema()); // the database chosen with "Durchsuchen..." (its pattern "XPlanGML.v*.db" hid it)
      Assert.Contains("Import erfolgreich abgeschlossen!", log);
      Assert.Contains("3 Enumerationen eingelesen:\r\nBoolean\r\nBP_DetailArt\r\nXP_AllgArt", log);
      // read back the way the XPlanGML extension reads it
      Assert.Contains(5.3, SchemaVersion.AvailableVersions);
      SchemaVersion v = SchemaVersion.Get(5.3);
      XFeature f = v.GetFeatureByName("BP_BaugebietsTeilFlaeche");
      Assert.Equal(GeometryType.Polygon, f.GeometryType);
      Assert.Equal("Bebauungsplan", f.Plan.Name);
      // both subtypes of the abstract area type (DEF_OBJREFS rows used to clash on ID 0)
      Assert.Equal(new[] { "BP_BaugebietsTeilFlaeche", "BP_UeberbaubareFlaeche" }, v.GetChildren(v.GetFeatureByName("BP_FlaechenschlussObjekt")).Select(c => c.Name).OrderBy(c => c));
      string db = v.DatabaseFile;
      Assert.Equal("5.3", Query(db, "select version from conv_version"));
      Assert.Equal("allgArtDerBaulNutzung|1000|Wohnbaufläche;allgArtDerBaulNutzung|2000|Gemischte Baufläche;detaillierteArtDerBaulNutzung|WA-A|Wohngebiet A;flaechenschluss|false|nein;flaechenschluss|true|ja",
        Query(db, "select a.ATT_NAME, v.ATT_VALUE, v.ATT_DESC from DEF_ATTNAME a join DEF_ATTVALUE v on v.ATT_LIST = a.ATT_LIST order by 1, 2"));
      Assert.Equal("gehoertZuPlan|BP_Plan", Query(db, "select a.ATT_NAME, o.OBJ_NAME from DEF_ATTSTRUC s join DEF_ATTNAME a on a.ID = s.ATT_ID join DEF_OBJNAME o on o.ID = s.OBJ_ID"));
      // the cases of the kept feature type with their GRZ value, its export and import rows
      Assert.Equal("1|Baugebietsteilfläche|GRZ|0.4;2|Mischgebiet||", Query(db, "select c.ID, c.OBJ_DESC, a.ATT_NAME, a.ATT_VALUE from CONV_CASES c left join qry_CASE_ATTRIBS a on a.CASE_ID = c.ID order by 1"));
      Assert.Equal("2|1;1|1", Query(db, "select count(*), 1 from CONV_EXPORT union all select count(*), 1 from CONV_IMPORT"));
    }

    [Fact]
    public void Program_EmptyOrWrongSchemaPath_ShowsOwnMessage()
    {
      Assert.Equal("XPlanGML-Schemaimport|Bitte geben Sie die URL der Basis-Schemadatei an!", RunProgram("", Db));
      string wrong = Path.Combine(_env.Dir, "none", "XPlanGML.xsd");
      Assert.Contains("Ich kann die Datei " + wrong + " nicht finden!", RunProgram(wrong, Db));
      Assert.False(File.Exists(Path.Combine(_env.Dir, "DBK", "XPlanGML.V5.3.db")));
    }

    [Fact]
    public void Program_WithoutCases_KeepsNoExportTable()
    {
      // the export and import boxes stay checked when the cases box is cleared; the reader keeps them only with the cases
      Assert.Contains("erfolgreich", RunProgram(WriteSchema(), Db, cases: false));
      Assert.Equal("0|0|0", Query(Path.Combine(_env.Dir, "DBK", "XPlanGML.V5.3.db"), "select (select count(*) from CONV_CASES), (select count(*) from CONV_EXPORT), (select count(*) from CONV_IMPORT)"));
    }

    [Fact]
    public void SchemaReader_ReadingRules()
    {
      var r = new SchemaReader { SchemaUrl = WriteSchema(), SourceDatabasefile = Db, CodelistUrl = Path.Combine(_env.Dir, "xsd", "Codelists") };
      r.GetSchemaFiles();
      Assert.Equal(2, r.SchemaFiles.Count); // xsd:include is followed, the GML import is not
      r.ReadSchema();
      Assert.Equal("5.3", r.Version);
      FeatureType baseType = r.FeatureTypes["BP_FlaechenschlussObjekt"], area = r.FeatureTypes["BP_BaugebietsTeilFlaeche"];
      Assert.True(baseType.IsAbstract && baseType.IsBaseLayer);
      Assert.Same(baseType, area.BaseType);
      Assert.Equal(GeometryType.Polygon, area.Geometry); // inherited; the geometry property is no attribute
      Assert.False(area.IsOverlay);
      Assert.Equal("BP_Plan", area.Plan.BaseType.Name); // plan by the name's prefix
      Assert.Equal("flaechenschluss:Association:Single:Boolean|allgArtDerBaulNutzung:Association:OptionalVector:XP_AllgArt|detaillierteArtDerBaulNutzung:Association:ListOfFeature:BP_DetailArt|GRZ:Double:Single:|gehoertZuPlan:Composition:Single:",
        string.Join("|", area.AllProperties.Select(p => $"{p.Name}:{p.Type}:{p.Cardinality}:{p.Domain}")));
      FeatureAttribute plan = area.AllProperties["gehoertzuplan"];
      Assert.True(plan.IsRelation && plan.ReferenceType == r.FeatureTypes["BP_Plan"]);
      Assert.True(area.AllProperties["allgArtDerBaulNutzung"].IsBaseIdentifier && area.AllProperties["detaillierteArtDerBaulNutzung"].IsDetailedIdentifier);
      // enumeration keys from the XSD; without a definitions folder no texts; the code list's values from its dictionary
      Assert.Equal("1000::", r.Enumerations.Single(e => e.Name == "XP_AllgArt").Items.Select(i => $"{i.Key}:{i.ShortValue}:{i.Value}").First());
      Assert.Equal("WA-A:WAA:Wohngebiet A", r.Enumerations.Single(e => e.IsCodeList).Items.Select(i => $"{i.Key}:{i.ShortValue}:{i.Value}").Single());
    }
  }
}
