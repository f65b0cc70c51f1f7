using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using SelveDor;

namespace SCStandard
{
  // Die Funktionen, die die SC-Dialoge (SCDialogs) von SCStd brauchen.
  public partial class SCStd
  {
    public enum WM { WM_HSCROLL = 0x114 }
    public enum SB { SB_LEFT = 6 }

    [DllImport("user32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

    // wie GetUserSettingAsString, liefert aber DefaultValue, wenn die Einstellung leer ist oder fehlt
    public static string GetDefaultUserSettingAsString(string cCategorie, string cName, string DefaultValue)
    {
      string rt = GetUserSettingAsString(cCategorie, cName);
      return rt.Length > 0 ? rt : DefaultValue;
    }

    // Die beiden Namen der Visualisierungstypen eines Objektprofils (PROFILE.VISUALISIERUNG1/2),
    // leere Namen werden durch die Standardnamen ersetzt.
    public static string[] GetVisualizationNames(string UniqueID)
    {
      string[] rt = { "Schwarz-/Weiß-Fassung", "Farbfassung" };
      DataTable t = SCObjectsSQL("select VISUALISIERUNG1,VISUALISIERUNG2 from PROFILE where UNIQUEID=@p0", UniqueID);
      for (int i = 0; t.Rows.Count > 0 && i < 2; i++)
      {
        string s = t.Rows[0][i].ToString();
        if (s.Length > 0) rt[i] = s;
      }
      return rt;
    }

    public static void SetVisualizationNames(string UniqueID, string Name1, string Name2)
    {
      SCObjectsSQL("update PROFILE set VISUALISIERUNG1=@p1,VISUALISIERUNG2=@p2 where UNIQUEID=@p0", UniqueID, Name1, Name2);
    }

    // Beschreibung (INFO) des Objektprofils, leer wenn es das Profil nicht gibt
    public static string GetProfileDescription(string UniqueID)
    {
      DataTable t = SCObjectsSQL("select INFO from PROFILE where UNIQUEID=@p0", UniqueID);
      return t.Rows.Count > 0 ? t.Rows[0][0].ToString() : string.Empty;
    }

    // Objektbeschreibung (TYPUS) eines Objekts, leer wenn es das Objekt nicht gibt
    public static string GetObjectTypus(string UniqueID, string CodeNr)
    {
      DataTable t = SCObjectsSQL("select TYPUS from OBJEKTE where UNIQUEID=@p0 and CODE_NR=@p1", UniqueID, CodeNr);
      return t.Rows.Count > 0 ? t.Rows[0][0].ToString() : string.Empty;
    }

    // neuer, eindeutiger Name (ohne Endung) für die Vorschauzeichnung eines Objekts, z.B. 0101000000_07E4...
    public static string CreatePreviewFileName(string CodeNr)
    {
      return CodeNr + "_" + CreateUniqueID();
    }

    // ersetzt die Zeichen, die in einem Dateinamen nicht erlaubt sind, durch '_'
    public static string CheckFileName(string FileName)
    {
      foreach (char c in Path.GetInvalidFileNameChars().Concat("\\/:*?\"<>|"))
      {
        FileName = FileName.Replace(c, '_');
      }
      return FileName;
    }

    // trägt ein, ob die CAD beim Start die Signothek aufruft (HKCU\<REGISTRYKEY>\Extras, CallSignothekAtStart = "1"/"0")
    public static void CheckSignothekAtStartup(int CallAtStart)
    {
      using (RegistryKey rk = Registry.CurrentUser.CreateSubKey((GetUserSettingAsString("ALLGEMEIN", "REGISTRYKEY") + @"\Extras").TrimStart('\\')))
      {
        rk.SetValue("CallSignothekAtStart", CallAtStart.ToString());
      }
    }

    // Ist noch keine CAD-Plattform eingestellt, wird angeboten, den CAD-Plattform-Manager zu starten.
    public static void ChkCADPlatform()
    {
      string f = GetCADManagerFileName();
      if (GetUserSettingAsString("CAD", "PLATFORMNAME").Length == 0 && File.Exists(f) &&
          MessageBox.Show("Es ist noch keine CAD-Plattform eingestellt. Soll ich den CAD-Plattform-Manager starten?", "CAD-Plattform", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        Process.Start(f, "/MANAGER").WaitForExit();
      }
    }

    // der CAD-Plattform-Manager (SCCADManager.exe) liegt neben SCStandard.dll
    public static string GetCADManagerFileName()
    {
      return Path.Combine(Path.GetDirectoryName(typeof(SCStd).Assembly.Location), "SCCADManager.exe");
    }

    // zeigt das Hilfethema Topic aus der Hilfedatei (ALLGEMEIN/HILFEDATEI im PRG-Verzeichnis)
    public static void SCHelp(Control Parent, string Topic)
    {
      string f = Path.Combine(GetPRGDir(), GetUserSettingAsString("ALLGEMEIN", "HILFEDATEI"));
      if (File.Exists(f))
      {
        Help.ShowHelp(Parent, f, HelpNavigator.TopicId, Topic);
      }
    }

    public static void MigrateProjects(int Version, string SourceDir)
    {
      MigrateProjects(Version, SourceDir, 0);
    }

    // Übernimmt Gruppen, Projekte und Zeichnungen aus SourceDir\SCProjekte.db (ab Version 18) in die
    // aktuelle Projektdatenbank. Gruppen und Projekte der obersten Ebene kommen in die Gruppe
    // ParentGroupID, die IDs werden neu vergeben. Eine Gruppe mit gleichem Namen unter demselben
    // Elternteil wird weiterverwendet; Projekte, deren Name schon vorhanden ist, werden samt ihren
    // Zeichnungen übersprungen.
    public static void MigrateProjects(int Version, string SourceDir, int ParentGroupID)
    {
      string cSource = Path.Combine(SourceDir, "SCProjekte.db");
      if (Version < 18 || File.Exists(cSource) == false) return;
      using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(GetProjectDBDir(), "SCProjekte.db"))))
      {
        cn.Open();
        SQL(cn, "attach database @p0 as OLDDB", cSource);
        var Groups = new System.Collections.Generic.Dictionary<long, long> { { 0, ParentGroupID } };
        var Projects = new System.Collections.Generic.Dictionary<long, long>();
        DataTable t = SQL(cn, "select * from OLDDB.GRUPPEN");
        // Eltern vor den Kindern anlegen: so lange durchlaufen, bis keine Gruppe mehr dazukommt
        for (bool added = true; added;)
        {
          added = false;
          foreach (DataRow r in t.Rows)
          {
            long id = Convert.ToInt64(r["ID"]), parent = Convert.ToInt64(r["PARENT_ID"]);
            if (Groups.ContainsKey(id) || !Groups.ContainsKey(parent)) continue;
            DataTable f = SQL(cn, "select ID from main.GRUPPEN where NAME=@p0 and PARENT_ID=@p1", r["NAME"], Groups[parent]);
            Groups[id] = f.Rows.Count > 0 ? Convert.ToInt64(f.Rows[0][0]) : CopyRow(cn, "GRUPPEN", r, "PARENT_ID", Groups[parent]);
            added = true;
          }
        }
        foreach (DataRow r in SQL(cn, "select * from OLDDB.PROJEKTE where NAME not in (select NAME from main.PROJEKTE)").Rows)
        {
          long parent = Convert.ToInt64(r["PARENT_ID"]);
          Projects[Convert.ToInt64(r["ID"])] = CopyRow(cn, "PROJEKTE", r, "PARENT_ID", Groups.ContainsKey(parent) ? Groups[parent] : ParentGroupID);
        }
        foreach (DataRow r in SQL(cn, "select * from OLDDB.ZEICHNUNGEN").Rows)
        {
          if (long.TryParse(r["PROJEKT_ID"].ToString(), out long pid) && Projects.ContainsKey(pid))
          {
            CopyRow(cn, "ZEICHNUNGEN", r, "PROJEKT_ID", Projects[pid]);
          }
        }
        SQL(cn, "detach database OLDDB");
      }
    }

    // fügt die Zeile r in die Tabelle Table der Hauptdatenbank ein (alle Spalten, die beide Tabellen haben,
    // außer ID; Field bekommt Value) und liefert die neue ID
    private static long CopyRow(SQLiteConnection cn, string Table, DataRow r, string Field, long Value)
    {
      var cols = SQL(cn, "select NAME from pragma_table_info(@p0,'main')", Table).Rows.Cast<DataRow>().Select(c => (string)c[0])
        .Where(c => r.Table.Columns.Contains(c) && c.ToUpper() != "ID").ToList();
      object[] values = cols.Select(c => c.ToUpper() == Field ? Value : r[c]).ToArray();
      SQL(cn, "insert into main." + Table + " (" + string.Join(",", cols) + ") values (" + string.Join(",", cols.Select((c, i) => "@p" + i)) + ")", values);
      return cn.LastInsertRowId;
    }

    private static DataTable SCObjectsSQL(string Command, params object[] Values)
    {
      using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(GetDBKDir(), "SCObjects.db"))))
      {
        cn.Open();
        return SQL(cn, Command, Values);
      }
    }

    // führt Command mit den Parametern @p0, @p1 ... aus und liefert das Ergebnis (leer bei Befehlen ohne Ergebnis)
    private static DataTable SQL(SQLiteConnection cn, string Command, params object[] Values)
    {
      using (SQLiteCommand cmd = new SQLiteCommand(Command, cn))
      {
        for (int i = 0; i < Values.Length; i++)
        {
          cmd.Parameters.AddWithValue("@p" + i, Values[i]);
        }
        DataTable t = new DataTable();
        using (SQLiteDataReader r = cmd.ExecuteReader())
        {
          if (r.FieldCount > 0) t.Load(r);
        }
        return t;
      }
    }
  }
}
