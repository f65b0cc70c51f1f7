using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using braraVia.Controls;
using braraVia.SelraTix;

namespace Tests
{
  // 031's profile pickers on the shipped catalogue, shown under Xvfb.
  public class BraraViaControlsTests : IDisposable
  {
    readonly CatalogueEnv _env = new CatalogueEnv();
    readonly Form _form = new Form();

    public BraraViaControlsTests() => ObjectProfiles.Activate(CatalogueEnv.P1);

    public void Dispose() { _form.Dispose(); _env.Dispose(); }

    T Show<T>(T c) where T : Control { _form.Controls.Add(c); _form.Show(); Application.DoEvents(); return c; }

    [Fact]
    public void ObjectProfilesCombobox_ListsShippedProfiles()
    {
      var cb = Show(new ObjectProfilesCombobox());
      cb.FillList();
      Assert.Equal(new[] { "Bebauungsplan (Muster)", "Flächennutzungsplan (Muster)" }, cb.Items.Cast<ObjectProfile>().Select(p => p.Name));
      Assert.Equal(0, cb.SelectProfile());
      Assert.Equal(1, cb.SelectProfile(CatalogueEnv.P2));
      Assert.Equal(CatalogueEnv.P2, cb.SelectedProfileId);
    }

    // Known fault: the Profile setter loaded only while _IsInit was false, i.e. never after construction.
    [Fact]
    public void ScCodeTree_ProfileSetAfterConstruction_ShowsItsCodes()
    {
      var tree = Show(new ScCodeTree());
      tree.Profile = ObjectProfiles.Installed[CatalogueEnv.P1];
      Assert.Equal(CatalogueEnv.P1, tree.Profile.ID);
      Assert.Equal(new[] { "0100000000", "0200000000", "0300000000" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Name));
      Assert.Equal("0300020010", tree.Nodes["0300000000"].Nodes[1].Name);
      Assert.True(tree.SelectObject("0200020020"));
      Assert.Equal(3, tree.SelectedNode.ImageIndex);
    }

    // Known fault: the async load raised ObjectProfileLoaded when its worker ended, not after the rebuild it queued; from a thread
    // without the WinForms context (here none) the handlers saw the old tree.
    [Fact]
    public void ScCodeTree_LoadAsync_LoadedSeesTheNewTree()
    {
      var tree = Show(new ScCodeTree());
      string[] seen = null;
      tree.ObjectProfileLoaded += (s, e) => seen = tree.Nodes.Cast<TreeNode>().Select(n => n.Name).ToArray();
      var ctx = SynchronizationContext.Current;
      SynchronizationContext.SetSynchronizationContext(null);
      try { tree.LoadObjectProfileAsync(ObjectProfiles.Installed[CatalogueEnv.P1]); }
      finally { SynchronizationContext.SetSynchronizationContext(ctx); }
      for (int i = 0; i < 200 && seen == null; i++) { Application.DoEvents(); Thread.Sleep(20); }
      Assert.Equal(new[] { "0100000000", "0200000000", "0300000000" }, seen);
    }

    // A code typed into ScCodeInput (only digits stay) is picked in ScObjSelector, once it has loaded the profile.
    [Fact]
    public void ScObjSelector_PicksCodeFromScCodeInput()
    {
      var sel = Show(new ScObjSelector());
      var input = Show(new ScCodeInput());
      ScObjSelectorEventArgs loaded = null, picked = null;
      sel.SelectedProfileChanged += (s, e) => loaded = e;
      sel.SelectedObjectChanged += (s, e) => picked = e;
      sel.Initialize(CatalogueEnv.P2, null);
      for (int i = 0; i < 200 && loaded == null; i++) { Application.DoEvents(); Thread.Sleep(20); }
      Assert.Equal(CatalogueEnv.P2, loaded.SelectedProfile.ID);
      string code = sel.ScCodeTree.Objects.Last().Code;
      input.Text = "Nr. " + code;
      sel.Code = input.Value;
      Assert.Equal(code, input.Text);
      Assert.Equal(ScCode.GetComb(CatalogueEnv.P2, code), picked.SelectedObject.Comb);
      Assert.Equal(code, sel.Code);
    }

    // DBServer (031): the COM server through its ProgId SelraTix.DBServer.Application.18 -- created, probed, a table read, released.
    [Fact]
    public void DBServer_ReadsTableThroughServer()
    {
      var b = new byte[78];
      new byte[] { 3, 0, 0, 0, 2, 0, 0, 0, 65, 0, 6 }.CopyTo(b, 0);
      Encoding.ASCII.GetBytes("CODE").CopyTo(b, 32);
      b[43] = (byte)'C'; b[48] = 5; b[64] = 13;
      Encoding.ASCII.GetBytes(" 1000  2000 \x1A").CopyTo(b, 65);
      string dbf = Path.Combine(_env.Dir, "t.dbf");
      File.WriteAllBytes(dbf, b);
      Assert.True(DBServer.CreateInstance());
      object t = DBServer.OpenDb(dbf);
      var codes = new List<object>();
      for (DBServer.GoTop(t); DBServer.NotEOF(t); DBServer.Skip(t)) codes.Add(DBServer.ValueGet(t, "CODE"));
      DBServer.Close(t);
      DBServer.DestroyInstance();
      Assert.Equal(new object[] { "1000", "2000" }, codes);
      Assert.False(DBServer.Available);
    }
  }
}
