/*
 * Tests SCStandard helpers: reading hatch and line type names from pattern files, finding the
 * nearest ACI color, keeping a user setting list in order, and exporting a profile with previews.
 * The database-backed tests run through InDataDir, which points SCStd's private DataDir at a fresh
 * folder holding one prepared SQLite database.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using SCStandard;
using Xunit;

namespace Tests
{
  public class SCStandardTests
  {
    static string TempDir()
    {
      // Every call makes a new folder with a unique name, and nothing here deletes it.
      string d = Path.Combine(Path.GetTempPath(), "scstd_" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(d);
      return d;
    }

    [Fact]
    public void HatchHeadersGiveNamesAndFile()
    {
      string f = Path.Combine(TempDir(), "sc.pat");
      File.WriteAllLines(f, new[] { ";; Kommentar", "*ANSI31, ANSI Iron, Brick", "45, 0,0, 0,.125",
        "*SC_GRAS,Gras", "0, 0,0, 0,1", " *SC_PUNKT" });
      // Header lines start with '*' and the name ends at the first comma. ";;" lines and pattern
      // lines are skipped, and " *SC_PUNKT" still counts despite its leading space.
      var h = SCHatch.GetHatchesFromFile(f);
      Assert.Equal(new[] { "ANSI31", "SC_GRAS", "SC_PUNKT" }, h.ConvertAll(x => x.Name).ToArray());
      Assert.All(h, x => Assert.Equal(f, x.FileName));
    }

    [Fact]
    public void LineTypeHeadersGiveNamesAndFile()
    {
      string f = Path.Combine(TempDir(), "sc.lin");
      File.WriteAllLines(f, new[] { "*ZAUN,Zaun ---x---x---", "A,.5,-.2,[\"x\",STANDARD,S=.1],-.2",
        ";*KEIN,auskommentiert", "*STRICH,Strich __ __", "A,.5,-.25" });
      var l = SCLineType.GetLineTypesFromFile(f);
      Assert.Equal(new[] { "ZAUN", "STRICH" }, l.ConvertAll(x => x.Name).ToArray());
      Assert.Equal(f, l[1].FileName);
    }

    // Points SCStd's data folder at a new temporary folder whose DBK holds database db made by sql, runs test with the
    // folder, then puts the old data folder back.
    static void InDataDir(string db, string sql, Action<string> test)
    {
      // DataDir is private and static, so it is set through reflection.
      PropertyInfo dataDir = typeof(SCStd).GetProperty("DataDir", BindingFlags.NonPublic | BindingFlags.Static);
      object old = dataDir.GetValue(null);
      try
      {
        string d = TempDir();
        dataDir.SetValue(null, d);
        string dbk = SCStd.GetDBKDir();
        Directory.CreateDirectory(dbk);
        using (var cn = new SQLiteConnection("Data Source=" + Path.Combine(dbk, db)))
        {
          cn.Open();
          new SQLiteCommand(sql, cn).ExecuteNonQuery();
        }
        // Clearing the pools closes the setup connection, so the test starts without it still
        // holding the database file.
        SQLiteConnection.ClearAllPools();
        test(d);
      }
      finally
      {
        // Runs again even when the test fails, before DataDir gets its old value back.
        SQLiteConnection.ClearAllPools();
        dataDir.SetValue(null, old);
      }
    }

    [Fact]
    public void ColorIndexIsNearestAciWithinLimit()
    {
      InDataDir("SCSys.db", "create table ACI_COLORS (ACI integer, RED integer, GREEN integer, BLUE integer, NAME text);" +
        "insert into ACI_COLORS values (1,255,0,0,'rot'),(5,0,0,255,'blau'),(7,255,255,255,'weiss');", d =>
      {
        // Distances here are squared RGB differences: 250,10,10 lies 25+100+100=225 from red, and
        // 200,200,255 lies 3025+3025+0=6050 from white, against 80000 from blue.
        Assert.Equal(1, SCStd.GetColorIndexFromRGB("250,10,10"));
        Assert.Equal(7, SCStd.GetColorIndexFromRGB("200,200,255"));
        Assert.Equal(0, SCStd.GetColorIndexFromRGB("0,255,0")); // alle 130050 entfernt: über der Grenze 100000
      });
    }

    [Fact]
    public void SettingInListIsPutFirstAndReported()
    {
      InDataDir("SCUsers.db", "create table SETTINGS (ID integer primary key autoincrement, CATEGORIE text default '', NAME text default '', POSITION integer default 0, USERNAME text default '', VALUE text default '')", d =>
      {
        Assert.True(SCStd.SetUserSettingInList("LASTUSEDPROJECTS", "PROJECT", "Alt"));
        Assert.True(SCStd.SetUserSettingInList("LASTUSEDPROJECTS", "PROJECT", "Neu"));
        // The value set last comes first, and each call reports true.
        Assert.Equal(new[] { "Neu", "Alt" }, SCStd.GetUserSettingsAsList("LASTUSEDPROJECTS"));
      });
    }

    // Known fault: with two exported objects showing the same preview drawing the second copy threw, so no export was written.
    [Fact]
    public void ExportProfileTakesASharedPreviewOnce()
    {
      InDataDir("SCObjects.db", "create table OBJEKTE (UNIQUEID text, CODE_NR text, PREVIEW text);" +
        "insert into OBJEKTE values ('P','0100010010','HAUS'),('P','0100010020','HAUS');", d =>
      {
        string z = Path.Combine(d, "p.OEDX");
        // The single preview file both objects point to, in GFK\PREVIEWS under the profile's
        // folder.
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(d, @"GFK\PREVIEWS", "P")).FullName, "HAUS.DWG"), "v");
        using (new Boxes()) Assert.True(SCStd.ExportProfile("P", z, false));
        using (var a = ZipFile.OpenRead(z))
        using (var r = new StreamReader(a.GetEntry("OED_PREVIEW.TXT").Open()))
          Assert.Equal("HAUS.DWG", r.ReadToEnd().Trim());
      });
    }
  }
}
