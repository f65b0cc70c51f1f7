// Stand-in for the Windows Explorer (explorer.exe <folder>), which the plug-in starts to show a folder (ScExplorerPrg,
// ScExplorerData). Mono finds it in the working folder (the plug-in's build copies it next to braraVia.dll). It shows the
// folder as text on the standard output: its path, then its subfolders (with a trailing "/") and files, one per line,
// sorted by name.
using System;
using System.IO;
using System.Linq;

static class Explorer
{
    static int Main(string[] args)
    {
        string dir = Path.GetFullPath(args.Length > 0 ? args[0] : ".");
        if (!Directory.Exists(dir))
        {
            Console.Error.WriteLine("explorer: " + dir + " not found");
            return 1;
        }
        Console.WriteLine("explorer: " + dir);
        foreach (string d in Directory.GetDirectories(dir).OrderBy(n => n, StringComparer.OrdinalIgnoreCase)) Console.WriteLine("  " + Path.GetFileName(d) + "/");
        foreach (string f in Directory.GetFiles(dir).OrderBy(n => n, StringComparer.OrdinalIgnoreCase)) Console.WriteLine("  " + Path.GetFileName(f));
        return 0;
    }
}
