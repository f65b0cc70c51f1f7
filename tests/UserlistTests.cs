/*
 * Tests Form1 against a temporary data folder whose path is registered under the machine registry
 * key; the constructor writes a licence.ini and registers the folder, and Dispose removes both.
 * Empty lock files named short name, underscore, suffix, ".net" in the DBK folder stand for taken
 * licences. The tests check that the tree lists the modules with their holders, that refresh
 * rereads the lock files, and that the close button ends the message loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Userlist;
using Xunit;

namespace Tests
{
  // Userlist (028): the licence usage tree from the registered data folder's DBK\licence.ini and lock files.
  public class UserlistTests : IDisposable
  {
    const string Key = @"Software\Wow6432Node\braraVia\SelraTix\SelraTix18";
    readonly string _dir = Path.Combine(Path.GetTempPath(), "userlist-" + Guid.NewGuid().ToString("N"));
    readonly string _dbk;

    public UserlistTests()
    {
      _dbk = Directory.CreateDirectory(Path.Combine(_dir, "DBK")).FullName;
      // Only the [KURZBEZEICHNUNG] entries are expected as modules; the [SONST] line must not
      // appear in the tree.
      File.WriteAllText(Path.Combine(_dbk, "licence.ini"), "[KURZBEZEICHNUNG]\r\nSC18CAD=SCCAD\r\nSC18MAP=SCMAP\r\n[SONST]\r\nX=Y\r\n");
      using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Key)) k.SetValue("SCLic_DataDir", _dir);
    }

    public void Dispose()
    {
      Registry.LocalMachine.DeleteSubKeyTree(Key, false);
      Directory.Delete(_dir, true);
    }

    /// <summary>
    /// The expected node text is built from the current user and the lock file's creation time.
    /// </summary>
    static string Holder(string lockFile) =>
      Environment.UserName + " (Lizenz belegt seit " + File.GetCreationTime(lockFile) + ")";

    [Fact]
    public void Start_ListsModulesWithLockHolders_RefreshReloads()
    {
      string cad = Path.Combine(_dbk, "SCCAD_pc1.net");
      File.WriteAllText(cad, "");
      using (var f = new Form1())
      {
        TreeNodeCollection mods = ((TreeView)f.Controls["treeView1"]).Nodes[0].Nodes;
        Assert.Equal(new[] { "SC18CAD", "SC18MAP" }, mods.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal(new[] { Holder(cad) }, mods[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        // SC18MAP has no lock file yet, so it has no holder nodes.
        Assert.Empty(mods[1].Nodes);

        string map = Path.Combine(_dbk, "SCMAP_pc2.net");
        File.WriteAllText(map, "");
        f.Show(); // a button clicks only when it can be selected
        ((Button)f.Controls["pbRefresh"]).PerformClick();
        Assert.Equal(new[] { Holder(map) }, mods[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
      }
    }

    [Fact]
    public void Close_EndsProgram()
    {
      var f = new Form1();
      int ticks = 0;
      using (var t = new Timer { Interval = 300 })
      {
        // first tick clicks "Beenden"; a second tick only comes if the form is still open
        t.Tick += (s, e) => { if (ticks++ == 0) ((Button)f.Controls["pbClose"]).PerformClick(); else f.Dispose(); };
        t.Start();
        Application.Run(f);
      }
      // A count of 1 shows that the close click ended Application.Run. Otherwise the second tick
      // disposes the form, and the count becomes 2.
      Assert.Equal(1, ticks);
      Assert.True(f.IsDisposed);
    }
  }
}
