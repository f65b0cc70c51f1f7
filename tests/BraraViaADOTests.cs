/*
 * Tests the SQLite helper, the dBase reader and the registry lookup of the SelraTix data folder,
 * each against files in a temp folder that the class makes and deletes. SQLite tests build a fresh
 * t.db through Db, then check inserts, updates, selects, counts and how errors come back through
 * the out parameter, including batch rollback and pooled connections. The dBase test writes a
 * small dBase III file byte by byte and reads it back. The last test points the registry at the
 * temp folder, clears ScProduct's cached folders, then sets and checks an object management
 * password.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Win32;
using Xunit;
using braraVia.ADO;
using braraVia.Common;
using braraVia.SelraTix;

namespace Tests
{
  // braraVia.ADO (031: SQLite layer, dBase reader) and 042's ScProduct data path from the registry.
  public class BraraViaADOTests : IDisposable
  {
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own empty folder.
    /// </summary>
    readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bvado-" + Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>
    /// Creates t.db with one table and asserts an empty error, so a broken setup fails here instead
    /// of in a later step.
    /// </summary>
    string Db()
    {
      string db = Path.Combine(_dir, "t.db");
      SQLite.Create(db);
      SQLite.Execute(db, "CREATE TABLE Item (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name VARCHAR(20), Wert REAL)", out string err);
      Assert.Equal("", err);
      return db;
    }

    [Fact]
    public void SQLite_InsertUpdateSelect()
    {
      string db = Db();
      // The apostrophe in "Ab'c" must survive the insert; the returned Id is the key used by the
      // Update below.
      int id = SQLite.Insert(db, "Item", new DataRecord { { "Name", "Ab'c" }, { "Wert", 1.5 } }, out string err, true);
      SQLite.Insert(db, "Item", new[] { "Name" }, new object[] { "x" }, out err);
      // Update returns the number of rows changed: one, the row with that Id.
      Assert.Equal(1, SQLite.Update(db, "Item", "Id", id, "Wert", 2.25, out err));
      var t = SQLite.Select(db, "select Name, Wert from Item order by Id", out err);
      Assert.Equal("", err);
      Assert.Equal(new object[] { "Ab'c", 2.25 }, t.Rows[0].ItemArray);
      Assert.Equal(2, SQLite.Count(db, "Item", "1=1", out err));
      // An empty condition counts every row, the same as "1=1".
      Assert.Equal(2, SQLite.Count(db, "Item", "", out err));
    }

    // Known fault: keys kept their original case, so GetFieldNames (reading "NAME") failed.
    [Fact]
    public void SQLite_SelectWithUpperKeys_GetFieldNames()
    {
      string db = Db();
      // The select returns one row whose keys come back upper-cased, while GetFieldNames keeps the
      // case declared in CREATE TABLE.
      Assert.Equal(new[] { "ID", "NAME", "WERT" }, SQLite.SelectWithUpperKeys(db, "select * from Item where 0=1 union select 1, 'a', 2", out string err)[0].Keys);
      Assert.Equal(new[] { "Id", "Name", "Wert" }, SQLite.GetFieldNames(db, "Item", out err));
      Assert.Equal("", err);
    }

    [Fact]
    public void SQLite_Errors_ComeBackThroughOut()
    {
      string db = Db();
      SQLite.Execute(db, "INSERT INTO Nix VALUES (1)", out string err);
      Assert.Contains("no such table", err);
      Assert.True(SQLite.HasErrors);
      // A missing database file gives null and a message instead of a new file.
      Assert.Null(SQLite.Select(Path.Combine(_dir, "fehlt.db"), "select 1", out err));
      Assert.Equal("Databasefile not found", err);
      // A batch insert whose second row fails is rolled back and reports false.
      var recs = new DataRecords { new DataRecord { { "Name", "a" } }, new DataRecord { { "Nix", "b" } } };
      // The second record names the nonexistent column Nix, so the whole batch fails.
      Assert.False(SQLite.Insert(db, "Item", recs, out err, out var ids));
      Assert.Contains("aborted", err);
      // On a pooled database, a call after a failed one reports no error.
      Assert.True(SQLite.AddToPool(db));
      try
      {
        SQLite.Execute(db, "INSERT INTO Nix VALUES (1)", out err);
        SQLite.Execute(db, "INSERT INTO Item (Name) VALUES ('c')", out err);
        Assert.Equal("", err);
      }
      finally { SQLite.RemoveFromPool(db); }
    }

    // dBase III file: NAME C(10), WERT N(5,1); the second record is deleted.
    [Fact]
    public void dBase_ReadsDBaseIII()
    {
      var b = new List<byte> { 3, 126, 1, 1, 3, 0, 0, 0, 97, 0, 16, 0 };
      b.AddRange(new byte[20]);
      foreach (var (n, t, l, d) in new[] { ("NAME", 'C', 10, 0), ("WERT", 'N', 5, 1) })
      {
        var f = new byte[32];
        Encoding.ASCII.GetBytes(n).CopyTo(f, 0);
        f[11] = (byte)t; f[16] = (byte)l; f[17] = (byte)d;
        b.AddRange(f);
      }
      b.Add(0x0D);
      // Each record is 16 characters: a flag (space live, '*' deleted) plus NAME(10) and WERT(5);
      // 0x1A ends the data.
      b.AddRange(Encoding.ASCII.GetBytes(" Alpha       1.5*Beta        2.0 Gamma      12.5\x1A"));
      string dbf = Path.Combine(_dir, "t.dbf");
      File.WriteAllBytes(dbf, b.ToArray());

      Assert.Equal(new[] { "NAME", "WERT" }, dBase.GetFieldNames(dbf));
      var all = dBase.Select(dbf);
      // The deleted Beta is skipped, and WERT is parsed to a double.
      Assert.Equal(new object[] { "Alpha", 1.5, "Gamma", 12.5 }, all.SelectMany(r => new[] { r["NAME"], r["WERT"] }));
      // With true, the key match ignores case, so "gamma" finds Gamma.
      Assert.Equal(12.5, dBase.GetValue(dbf, "NAME", "gamma", true, "WERT"));
      // A deleted record cannot be found by its key.
      Assert.Null(dBase.GetValue(dbf, "NAME", "Beta", true, "WERT"));
      Assert.Equal(2, dBase.GetTable(dbf).Rows.Count);
      // Fields asked for in other case: sorted by the name given.
      Assert.Equal(new object[] { "Alpha", "Gamma" }, dBase.Select(dbf, new[] { "Name", "Wert" }, "Name").Select(r => r["Name"]));
    }

    // The data folder comes from HKLM ...\SelraTix18 DataDir (not %PROGRAMDATA%); the object management password lives in its DBK.
    [Fact]
    public void ScProduct_DataDirFromRegistry_OVPassword()
    {
      const string key = @"Software\Wow6432Node\braraVia\SelraTix\SelraTix18";
      // Clears ScProduct's cached folders so the next call rereads the registry; it also runs in
      // the finally so other tests see no stale folder.
      Action reset = () => { foreach (var f in new[] { "_DataDir", "_DbDir" }) typeof(ScProduct).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null); };
      string dbk = Directory.CreateDirectory(Path.Combine(_dir, "DBK")).FullName;
      using (var k = Registry.LocalMachine.CreateSubKey(key)) k.SetValue("DataDir", _dir);
      try
      {
        reset();
        Assert.True(OVPassword.Set("geheim"));
        Assert.True(File.Exists(Path.Combine(dbk, "OVINFO.INI")));
        Assert.True(OVPassword.Login("geheim"));
        Assert.False(OVPassword.Login("anders"));
        // An empty password removes OVINFO.INI instead of storing an empty one.
        Assert.True(OVPassword.Set(""));
        Assert.False(File.Exists(Path.Combine(dbk, "OVINFO.INI")));
      }
      finally
      {
        // With false, a missing key throws nothing.
        Registry.LocalMachine.DeleteSubKeyTree(key, false);
        reset();
      }
    }
  }
}
