using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
  // 020's ScStlbBau from the host: the StlbBau_* LISP functions against the nsHTMLBrowserFramework stand-in, whose
  // products and edit sessions come from the product file named by DBD_PRODUCTS.
  public class BraraViaStlbBauTests : IDisposable
  {
    readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bvstlb-" + Guid.NewGuid().ToString("N"))).FullName;
    readonly string _was = Environment.GetEnvironmentVariable("DBD_PRODUCTS");

    const string TE = "<Product GUID='{T1}' Type='TE' Name='STLB-Bau 2026'>", BT = "<Product GUID='{B1}' Type='BT' Name='BauTeil'>";
    const string S1 = "<Session><Item RNoPart='0010' Qty='12.5' QU='m2' ShortText='Innenwand'>KS 17,5</Item><Item RNoPart='0020' Qty='3' QU='St'>Sturz</Item></Session>";
    const string S2 = "<Session><Item RNoPart='0010' Qty='20' QU='m2'>KS 24</Item></Session>", Abort = "<Session UserAbort='Yes'/>";

    public BraraViaStlbBauTests() => Environment.SetEnvironmentVariable("DBD_PRODUCTS", Path.Combine(_dir, "p.xml"));

    public void Dispose()
    {
      Environment.SetEnvironmentVariable("DBD_PRODUCTS", _was);
      Directory.Delete(_dir, true);
    }

    // Writes the product file, runs the LISP lines from the host and returns each line's printed result.
    string[] Run(string products, params string[] lisp)
    {
      File.WriteAllText(Path.Combine(_dir, "p.xml"), "<ProductList>" + products + "</ProductList>");
      string o = AcadHost.Run(_dir, "/ld braraVia.dll", lisp);
      return o.Split(new[] { "Command: " }, StringSplitOptions.None).Skip(1).Take(lisp.Length).Select(c => c.TrimEnd('\n').Split('\n').Last()).ToArray();
    }

    [Fact]
    public void Products_InstalledTEAndBT()
    {
      var r = Run(TE + "</Product>" + BT + "</Product>", "(StlbBau_IsInstalled)", "(StlbBau_GetProductTE)", "(StlbBau_GetProductBT)");
      Assert.Equal("3", r[0]);
      Assert.Contains("{T1}", r[1]);
      Assert.DoesNotContain("{B1}", r[1]);
      Assert.Contains("Type=\\\"BT\\\"", r[2]);
    }

    // A product type counts as installed only when its list holds a Product; without one nothing connects or edits.
    [Fact]
    public void Products_NoneOfTheType_NoConnection()
    {
      var r = Run(BT + "</Product>", "(StlbBau_IsInstalled)", "(StlbBau_GetProductTE)", "(StlbBau_ConnectToStlbBau)", "(StlbBau_Positions_Create)", "(StlbBau_GetActiveConnection)");
      Assert.Equal(new[] { "2", "\"\"", "0", "nil", "\"\"" }, r);
    }

    [Fact]
    public void Connect_SwitchProductAndDisconnect()
    {
      var r = Run(TE + "</Product>" + BT + "</Product>", "(StlbBau_ConnectToStlbBau)", "(StlbBau_GetActiveConnection)",
        "(StlbBau_ConnectToBauTeil)", "(StlbBau_GetActiveConnection)", "(StlbBau_Disconnect)", "(StlbBau_GetActiveConnection)");
      Assert.Equal(new[] { "1", "\"TE\"", "1", "\"BT\"", "0", "\"\"" }, r);
    }

    // Create (T: clear first) returns the picked items as GAEB 3.1; Edit imports the GAEB given, edits it, returns it.
    [Fact]
    public void Positions_CreateClearAndEdit()
    {
      var r = Run(TE + S1 + S2 + "</Product>", "(setq lv (StlbBau_Positions_Create T))", "(StlbBau_Clear)", "(StlbBau_Positions_Edit lv)");
      Assert.Contains("<Version>3.1</Version>", r[0]);
      Assert.Contains("<Qty>12.500</Qty><QU>m2</QU>", r[0]);
      Assert.Contains("<span>Innenwand</span>", r[0]);
      Assert.Equal("\"\"", r[1]);
      Assert.Contains("<Qty>20.000</Qty>", r[2]);
      Assert.Contains("<span>Sturz</span>", r[2]);
    }

    // Known fault: the edit request's form was picked by the per-drawing _AktInterfaceType, so after a connection made
    // in another drawing STLB-Bau got a plain Edit and OneItemOnly was lost.
    [Fact]
    public void Positions_OneItemOnly_AfterConnectInOtherDrawing()
    {
      var r = Run(TE + S1 + "</Product>", "(StlbBau_ConnectToStlbBau)", "NEW", "(StlbBau_Positions_Create nil T)");
      Assert.Contains("0010", r[2]);
      Assert.DoesNotContain("0020", r[2]);
    }

    // A user abort, a non-string or non-GAEB argument give nil; a failed cost-element session gives "".
    [Fact]
    public void Abort_And_BadData()
    {
      var r = Run(TE + Abort + S2 + "</Product>" + BT + Abort + "</Product>", "(StlbBau_Positions_Create)", "(StlbBau_Positions_Edit 1)",
        "(StlbBau_Positions_Edit \"<x/>\")", "(StlbBau_Kostenelemente_Create)");
      Assert.Equal(new[] { "nil", "nil", "nil", "\"\"" }, r);
    }

    [Fact]
    public void Kostenelemente_Create()
    {
      var r = Run(BT + S2 + "</Product>", "(StlbBau_Kostenelemente_Create)");
      Assert.Contains("<Name>BauTeil</Name>", r[0]);
      Assert.Contains("<span>KS 24</span>", r[0]);
    }
  }
}
