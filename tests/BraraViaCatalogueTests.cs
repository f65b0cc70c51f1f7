/*
 * Points the SelraTix catalogue at a throwaway copy of the shipped databases and checks profile
 * listing and object queries against it. CatalogueEnv writes the DataDir registry value first and
 * then clears the cached paths, profiles and SQLite pool, so the next reads go through the new
 * folder. Dispose removes the key and clears the caches again before deleting the folder. xUnit
 * builds a new test class instance for each test, so each test gets its own CatalogueEnv and
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Xunit;
using braraVia.SelraTix;

namespace Tests
{
  /// <summary>
  /// The product's data folder (HKLM ...\SelraTix18 DataDir, cached by ScProduct) pointed at a temp copy of the shipped
  /// SCData/DBK (SCObjects.db from data/SCObjects.sql) for the time of a test; the catalogue caches are reset both ways.
  /// </summary>
  public sealed class CatalogueEnv : IDisposable
  {
    public const string P1 = "07E80115093000000ABCDEF01", P2 = "07E80115093100000ABCDEF02";
    /// <summary>
    /// The Wow6432Node path is the 32-bit view of HKLM, and writing it needs administrator rights.
    /// </summary>
    const string Key = @"Software\Wow6432Node\braraVia\SelraTix\SelraTix18";
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "bvcat-" + Guid.NewGuid().ToString("N"));

    public CatalogueEnv()
    {
      string dbk = Directory.CreateDirectory(Path.Combine(Dir, "DBK")).FullName;
      foreach (string f in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(ObjectManager).Assembly.Location), "SCData", "DBK"), "*.db"))
        File.Copy(f, Path.Combine(dbk, Path.GetFileName(f)));
      // This must run before Reset, so that the cleared caches are filled again from this value.
      using (var k = Registry.LocalMachine.CreateSubKey(Key)) k.SetValue("DataDir", Dir);
      Reset();
    }

    static void Reset()
    {
      // If a field is renamed, GetField returns null and SetValue throws NullReferenceException.
      foreach (var f in new[] { "_DataDir", "_DbDir" }) typeof(ScProduct).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
      foreach (var f in new[] { "_Installed", "_ActiveProfileID" }) typeof(ObjectProfiles).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
      braraVia.ADO.SQLite.ClearPool();
    }

    public void Dispose()
    {
      // Passing false means a key that is already gone raises no exception.
      Registry.LocalMachine.DeleteSubKeyTree(Key, false);
      Reset();
      // Lets finalizers release any handles still open on the copied .db files, which would
      // otherwise make Directory.Delete fail.
      GC.Collect();
      GC.WaitForPendingFinalizers();
      Directory.Delete(Dir, true);
    }
  }

  // The SelraTix object catalogue (031 SelraTix: ObjectProfiles, ObjectManager) on the shipped SCObjects.db.
  public class BraraViaCatalogueTests : IDisposable
  {
    readonly CatalogueEnv _env = new CatalogueEnv();

    public void Dispose() => _env.Dispose();

    [Fact]
    public void ObjectProfiles_ListsShippedProfiles()
    {
      // The database path lying under the temp folder shows the registry redirect took effect.
      Assert.Equal(Path.Combine(_env.Dir, "DBK", "SCObjects.db"), ObjectManager.Database);
      ObjectProfiles installed = ObjectProfiles.Installed;
      installed.SortByName();
      Assert.Equal(new[] { "Bebauungsplan (Muster)", "Flächennutzungsplan (Muster)" }, installed.Select(p => p.Name));
      // The lower-case id finds the same object as index 1, so lookup by id ignores case.
      Assert.Same(installed[1], installed[CatalogueEnv.P2.ToLower()]);
      Assert.True(ObjectProfiles.Exists(CatalogueEnv.P1));
      Assert.False(ObjectProfiles.Exists("0000"));
    }

    [Fact]
    public void ObjectManager_QueriesCodesAndFields()
    {
      string p = CatalogueEnv.P1;
      var rec = ObjectManager.FieldsGet(p, "0300020010", new[] { "FLAECHE", "typus", "INSEL_KENN" }, false);
      // "typus" in lower case still matches, and FLAECHE comes back as a long, not a string.
      Assert.Equal(new object[] { 3L, "0", "Baum zu erhalten" }, rec.Values);
      Assert.Equal("DASHED", ObjectManager.FieldGet(p, "0200020020", "L_S_LTP"));
      Assert.Equal(new object[] { "0300020010", "0300020020" }, ObjectManager.Query(p, "TYPUS", "Baum*", "CODE_NR"));
      Assert.Equal(new[] { "Straßenbegrenzungslinie", "Baugrenze" }, ObjectManager.Query(p, "FLAECHE", 2, new[] { "TYPUS" }).Select(r => r["TYPUS"]));
      Assert.Equal("0300000000", ObjectManager.RootOf(p, "0300020020"));
      // the tree: each group before its entries, Count = level, Icon = 0 group, 2 area, 3 line, 4 point
      var tree = ObjectManager.QueryTree(p);
      // Level-0 groups print no icon, so "0200000000/0" is a group and the two entries after it
      // are level 1.
      Assert.Equal("0200000000/0 0200010010/1/2 0200020010/1/3", string.Join(" ", tree.Skip(3).Take(3).Select(o => o.Code + "/" + o.Count + (o.Count > 0 ? "/" + o.Icon : ""))));
      Assert.Equal(4, tree.Last().Icon);
    }

    // No profile means the active one; unknown field names give null and never reach the SQL text.
    [Fact]
    public void ObjectManager_ActiveProfileAndUnknownFields()
    {
      Assert.True(ObjectProfiles.Activate(CatalogueEnv.P2));
      Assert.Equal("Fernmeldeanlage", ObjectManager.FieldGet(null, "0200020010", "TYPUS"));
      // A field name carrying SQL text makes the whole call return null.
      Assert.Null(ObjectManager.FieldsGet(CatalogueEnv.P1, "0100010010", new[] { "TYPUS", "TYPUS from PROFILE --" }, false));
      // A plain unknown name is dropped, leaving only TYPUS.
      Assert.Single(ObjectManager.FieldsGet(CatalogueEnv.P1, "0100010010", new[] { "TYPUS", "NOPE" }));
      Assert.Null(ObjectManager.Query(CatalogueEnv.P1, "1=1 or TYPUS", "x", new[] { "CODE_NR" }));
    }
  }
}
