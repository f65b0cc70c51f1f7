using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>Runs the AutoCAD host stand-in (acad.exe) from the test folder on a script and returns what it printed.</summary>
    static class AcadHost
    {
        public static readonly string Bin = Path.GetDirectoryName(typeof(AcadHost).Assembly.Location);

        /// <summary>Writes the lines (and QUIT) to <c>dir</c>/t.scr and runs <c>acad.exe args /b t.scr</c>, e.g. args "drawing.dxf /ld braraVia.dll".</summary>
        public static string Run(string dir, string args, params string[] lines)
        {
            string scr = Path.Combine(dir, "t.scr"), acad = Path.GetFullPath(Path.Combine(Bin, "../../../../stubs/AutoCAD/Host/bin/Debug/net48/acad.exe"));
            File.WriteAllLines(scr, lines.Concat(new[] { "QUIT" }));
            var p = Process.Start(new ProcessStartInfo("mono", "\"" + acad + "\" " + args + " /b \"" + scr + "\"") { WorkingDirectory = Bin, RedirectStandardOutput = true, UseShellExecute = false });
            string o = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return o.Replace("\r", "");
        }
    }

    /// <summary>A temp folder for a plug-in test, also %PROGRAMDATA%: ScError, which the plug-in's LISP functions log
    /// through, writes under it when the registry names no data folder.</summary>
    public class PlugInEnv : IDisposable
    {
        protected readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bv-" + Guid.NewGuid().ToString("N"))).FullName;
        readonly string _pd = Environment.GetEnvironmentVariable("PROGRAMDATA");

        public PlugInEnv() => Environment.SetEnvironmentVariable("PROGRAMDATA", _dir);

        public virtual void Dispose()
        {
            Environment.SetEnvironmentVariable("PROGRAMDATA", _pd);
            Directory.Delete(_dir, true);
        }
    }
}
