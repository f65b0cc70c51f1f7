/*
 * Runs the object compare program in-process on CatalogueEnv data by loading its executable by
 * path and invoking its non-public static Main through reflection. A Windows Forms timer started
 * before Main ticks inside the program's message loop, where it reads the object and field lists
 * and then closes the form so Main returns and the assertions can run. The other test deletes the
 * catalogue database first and expects a single message box. Dispose removes leftover wait screens
 * before the environment's files go.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
  // The object compare program (024 braraVia.Forms.Program, projects/ObjCompare) run through its Main on CAT's CatalogueEnv.
  public class ObjCompareTests : IDisposable
  {
    readonly CatalogueEnv _env = new CatalogueEnv();

    public void Dispose()
    {
      // Forms are matched by type name; the list is copied first so that disposing does not change
      // OpenForms while it is being enumerated.
      foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "ScWaitScreen").ToList()) f.Dispose();
      _env.Dispose();
    }

    /// <summary>
    /// The executable is found four folders above the test assembly's folder, and Main is invoked
    /// without arguments. The call blocks until the program's message loop ends.
    /// </summary>
    static void Main() =>
      Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(Tests.CatalogueEnv).Assembly.Location), "../../../../projects/ObjCompare/bin/Debug/net48/ObjCompare.exe"))
        .GetType("braraVia.Forms.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

    /// <summary>
    /// Item text and subitem texts joined with "|", e.g. "0100000000|Art der baulichen
    /// Nutzung|Bauflächen|TYPUS".
    /// </summary>
    static string Row(ListViewItem i) => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

    [Fact]
    public void Start_ComparesShippedProfiles()
    {
      string[] rows = null, fields = null, open = null;
      using (var t = new Timer { Interval = 300 })
      {
        // The Tick handler runs on the UI thread of the loop that Main starts, so the timer has to
        // be started before Main is called.
        t.Tick += (s, e) =>
        {
          // Stopping the timer first makes the handler run only once.
          t.Stop();
          Form f = Application.OpenForms.Cast<Form>().First(o => o.GetType().Name == "ScObjCompare");
          open = Application.OpenForms.Cast<Form>().Select(o => o.GetType().Name).ToArray();
          var lv = (ListView)f.Controls.Find("lvObjects", true)[0];
          rows = lv.Items.Cast<ListViewItem>().Select(Row).ToArray();
          lv.Items["0100010010"].Selected = true;
          // Read after the selection, so the assertion on fields depends on selecting the item
          // filling lvFields right away.
          fields = ((ListView)f.Controls.Find("lvFields", true)[0]).Items.Cast<ListViewItem>().Select(Row).ToArray();
          // Closing the form ends the loop, so Main returns.
          f.Close();
        };
        t.Start();
        Main();
      }
      Assert.Equal(new[] { "ScObjCompare" }, open); // the wait screen is closed
      Assert.Equal(11, rows.Length);
      Assert.Equal("0100000000|Art der baulichen Nutzung|Bauflächen|TYPUS", rows[0]);
      Assert.Equal("0300020020|Baum anzupflanzen||nur links", rows[10]);
      Assert.Contains("WERT1|0.4|0", fields);
    }

    [Fact]
    public void Start_WithoutCatalogue_ShowsError()
    {
      File.Delete(Path.Combine(_env.Dir, "DBK", "SCObjects.db"));
      using (var boxes = new Boxes())
      {
        Main();
        Assert.StartsWith("Installation nicht gefunden!|Ich kann die Installation von SelraTix 18 nicht finden", Assert.Single(boxes.Seen));
      }
    }
  }
}
