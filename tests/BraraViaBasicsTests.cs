using System;
using System.IO;
using System.Linq;
using Xunit;
using braraVia.AutoCAD;

namespace Tests
{
  // braraVia.Common basics that jobs rest on.
  public class BraraViaBasicsTests : IDisposable
  {
    readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bvbas-" + Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    // Plot parameter files: the 60-byte header, then zlib data (78 9C, deflate, Adler-32) through Common.ZLIB.
    [Fact]
    public void PlotParam_ZlibRoundTrip_ChecksumChecked()
    {
      string src = Path.Combine(_dir, "a.txt"), pc3 = Path.Combine(_dir, "a.pc3");
      File.WriteAllText(src, "{\n meta{\n  user_defined=TRUE\n }\n}\n");
      Assert.True(Plot.CompressPlotParam(src, pc3));
      byte[] b = File.ReadAllBytes(pc3);
      Assert.Equal(new byte[] { 0x78, 0x9C }, b.Skip(60).Take(2));
      Assert.Equal(File.ReadAllText(src), Plot.DecompressPlotParam(pc3));
      b[b.Length - 1] ^= 1;
      File.WriteAllBytes(pc3, b);
      Assert.Null(Plot.DecompressPlotParam(pc3));
    }
  }
}
