// Stand-in for the AutoCAD host program (acad.exe): opens a drawing, loads plug-ins and runs their commands and LISP functions.
//
//   mono acad.exe [drawing.dxf] [/ld plugin.dll]... [/b script.scr]
//
// - drawing.dxf: opened as the active document (a binary .dwg cannot be read; a file of any name holding DXF text can);
//   without it a new drawing "Drawing1.dwg" is made.
// - /ld plugin.dll: a plug-in assembly to load (NETLOAD); plug-ins registered for load at start-up are loaded too:
//   HKCU and HKLM  <RegistryProductRootKey>\Applications\<name>  with MANAGED=1, LOADCTRLS bit 2 and LOADER=<path>;
//   so is an assembly that references the AutoCAD API and gets loaded later by a plug-in (Assembly.LoadFrom).
// - /b script.scr: input lines are read from the script instead of the standard input.
// For each plug-in, Initialize is called on its IExtensionApplication (named by [assembly: ExtensionApplication] or found
// by type scan), and its [CommandMethod]s and [LispFunction]s are registered. Then each input line is run:
//   COMMAND arg ...       a command; the remaining words (or the next lines) answer its prompts; "quoted words" keep spaces
//   (name arg ...)        a LISP function call; arguments: "strings", integers, reals, T, nil, lists ( ), points as (x y z),
//                         entity names as <Entity name: 2A> or (handent "2A"), nested calls; (setq sym value), !sym
//   ; comment             ignored
// and the result of a LISP call is printed AutoLISP-like. Built-in commands: SAVEAS file.dxf, SAVE, OPEN file.dxf, NEW,
// CLOSE, NETLOAD file.dll, REGEN/REDRAW (no display), CLASSICLAYER (the layer dialog: the next line names the current
// layer), QUIT, the menu commands CUILOAD, CUIUNLOAD, WSCURRENT and RIBBON (prints the ribbon) and the system variables
// (see Api/Customization/Menus.cs). The host ends at QUIT or at the end of the input.
// Commands run on the main (STA) thread; while waiting for input the WinForms message loop is pumped, so modeless forms work.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Microsoft.Win32;
using WF = System.Windows.Forms;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcadHost
{
    static class Program
    {
        static readonly List<IExtensionApplication> apps = new List<IExtensionApplication>();
        static readonly HashSet<string> loaded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        static bool quit;

        [STAThread]
        static int Main(string[] args)
        {
            string drawing = null, script = null;
            var plugins = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (a.Equals("/ld", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length) plugins.Add(args[++i]);
                else if (a.Equals("/b", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length) script = args[++i];
                else if (drawing == null) drawing = a;
                else { Console.Error.WriteLine("usage: acad.exe [drawing.dxf] [/ld plugin.dll]... [/b script.scr]"); return 2; }
            }
            NativeBridge.Install();
            StartReader(script);
            Host.ReadLine = ReadLine;
            AddBuiltins();
            try
            {
                if (drawing != null) AcApp.DocumentManager.Open(drawing);
                else AcApp.DocumentManager.Add("");
            }
            catch (System.Exception ex)
            {
                Console.Error.WriteLine("Cannot open " + drawing + ": " + ex.Message);
                return 1;
            }
            // Like AutoCAD, an AutoCAD plug-in assembly that gets loaded by any means (e.g. by another plug-in's
            // Assembly.LoadFrom) has its commands registered and its extension application initialized.
            AppDomain.CurrentDomain.AssemblyLoad += (s, e) =>
            {
                var asm = e.LoadedAssembly;
                if (!asm.IsDynamic && asm.Location.Length > 0 && asm.GetReferencedAssemblies().Any(n => n.Name == "Autodesk.AutoCAD")) Load(asm.Location);
            };
            // A plug-in's own .config (its binding redirects) is not read: an assembly that fails to bind (e.g. the
            // System.Resources.Extensions its resources name by an older version) is taken by name from the loaded
            // assemblies or from a loaded plug-in's folder.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string n = new AssemblyName(e.Name).Name;
                var asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == n);
                string f = loaded.Select(l => Path.Combine(Path.GetDirectoryName(l), n + ".dll")).FirstOrDefault(File.Exists);
                return asm ?? (f != null ? Assembly.LoadFrom(f) : null);
            };
            foreach (var p in RegisteredPlugins().Concat(plugins)) Load(p);
            Run();
            Console.WriteLine();
            Shutdown();
            return 0;
        }

        // Input lines come from a reader thread so that the main thread can pump window messages while it waits.
        static void StartReader(string script)
        {
            var reader = script != null ? new StreamReader(script) : Console.In;
            var t = new Thread(() =>
            {
                string l;
                while ((l = reader.ReadLine()) != null) lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true };
            t.Start();
        }

        static string ReadLine()
        {
            while (true)
            {
                if (lines.TryTake(out string l, WF.Application.OpenForms.Count > 0 ? 20 : 200)) return l;
                if (lines.IsCompleted) return null;
                if (WF.Application.OpenForms.Count > 0) WF.Application.DoEvents();
            }
        }

        static void Run()
        {
            while (!quit)
            {
                Autodesk.AutoCAD.ApplicationServices.Core.Application.RaiseIdle();
                string line;
                if (Host.Posted.Count > 0) line = Host.Posted.Dequeue();
                else
                {
                    if (AcApp.DocumentManager.MdiActiveDocument != null) Console.Write("\nCommand: ");
                    line = ReadLine();
                    if (line == null) break;
                    Console.Write(line);
                }
                Execute(line.Trim());
            }
        }

        internal static void Execute(string line)
        {
            if (line.Length == 0 || line.StartsWith(";")) return;
            try
            {
                if (line.StartsWith("(") || line.StartsWith("!"))
                {
                    var lisp = new Lisp(line.StartsWith("!") ? line.Substring(1) : line);
                    while (!lisp.AtEnd) Console.Write("\n" + Lisp.Print(lisp.Eval(lisp.Read())));
                }
                else Host.Command(Host.Tokens(line));
            }
            catch (System.Exception ex)
            {
                Console.Write("\n; error: " + ex.Message);
            }
        }

        static IEnumerable<string> RegisteredPlugins()
        {
            string root = HostApplicationServices.Current.RegistryProductRootKey + "\\Applications";
            foreach (var hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
                using (var key = hive.OpenSubKey(root))
                {
                    if (key == null) continue;
                    foreach (var name in key.GetSubKeyNames())
                        using (var app = key.OpenSubKey(name))
                        {
                            var loader = app?.GetValue("LOADER") as string;
                            if (loader != null && Convert.ToInt32(app.GetValue("MANAGED", 0)) == 1 && (Convert.ToInt32(app.GetValue("LOADCTRLS", 0)) & 2) != 0)
                                yield return loader;
                        }
                }
        }

        // NETLOAD: loads the assembly, registers its commands and LISP functions and initializes its extension application.
        static void Load(string path)
        {
            string full = Path.GetFullPath(path);
            if (!loaded.Add(full)) return;
            try
            {
                var asm = Assembly.LoadFrom(full);
                Host.Register(asm);
                var named = asm.GetCustomAttributes(typeof(ExtensionApplicationAttribute), false).Cast<ExtensionApplicationAttribute>().Select(a => a.Type).ToList();
                if (named.Count == 0)
                {
                    try { named = asm.GetTypes().Where(IsApp).ToList(); }
                    catch (ReflectionTypeLoadException ex) { named = ex.Types.Where(t => t != null && IsApp(t)).ToList(); }
                }
                // One plug-in assembly may hold several extension applications: one that fails to initialize does not stop the others.
                foreach (var t in named.Where(t => t != null))
                    try
                    {
                        var app = (IExtensionApplication)Activator.CreateInstance(t, true);
                        apps.Add(app);
                        app.Initialize();
                    }
                    catch (System.Exception ex)
                    {
                        var e = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                        Console.WriteLine("\n; error in Initialize of " + t.FullName + ": " + e.GetType().Name + ": " + e.Message);
                    }
            }
            catch (System.Exception ex)
            {
                var e = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Console.WriteLine("\nCannot load assembly \"" + full + "\": " + e.GetType().Name + ": " + e.Message);
            }
        }

        // A type that names an assembly missing here (WPF's PresentationFramework under Mono) is no extension application.
        static bool IsApp(Type t)
        {
            try { return typeof(IExtensionApplication).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract; }
            catch (System.Exception e) when (e is FileNotFoundException || e is TypeLoadException) { return false; }
        }

        static string Ask(string prompt)
        {
            var r = AcApp.DocumentManager.MdiActiveDocument?.Editor.GetString(new Autodesk.AutoCAD.EditorInput.PromptStringOptions(prompt) { AllowSpaces = true });
            if (r != null) return r.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK ? r.StringResult : null;
            string l = Host.Next(true);
            return string.IsNullOrEmpty(l) ? null : l;
        }

        static void AddBuiltins()
        {
            Host.Builtins["SAVEAS"] = () =>
            {
                var doc = AcApp.DocumentManager.MdiActiveDocument;
                string file = Ask("Save drawing as <" + doc.Name + ">: ");
                if (string.IsNullOrEmpty(file)) return;
                file = Path.GetFullPath(file);
                doc.Database.SaveAs(file, DwgVersion.Current);
                doc.Name = file;
            };
            Host.Builtins["SAVE"] = () => { var d = AcApp.DocumentManager.MdiActiveDocument; d.Database.SaveAs(d.Name, DwgVersion.Current); };
            Host.Builtins["QSAVE"] = Host.Builtins["SAVE"];
            Host.Builtins["OPEN"] = () => { string f = Ask("Enter name of drawing to open: "); if (f != null) AcApp.DocumentManager.Open(f); };
            Host.Builtins["NEW"] = () => AcApp.DocumentManager.Add("");
            Host.Builtins["CLOSE"] = () => { var d = AcApp.DocumentManager.MdiActiveDocument; if (d != null) d.CloseAndDiscard(); };
            Host.Builtins["NETLOAD"] = () => { string f = Ask("Assembly file name: "); if (f != null) Load(f); };
            foreach (var n in new[] { "REGEN", "REGENALL", "REDRAW", "REDRAWALL" }) Host.Builtins[n] = () => { };
            // _CLASSICLAYER, AutoCAD's classic layer dialog: the next line names the layer to make current (empty: keep it); left with OK.
            Host.Builtins["CLASSICLAYER"] = () => { string l = Ask("Current layer <" + AcApp.GetSystemVariable("CLAYER") + ">: "); if (l != null) AcApp.SetSystemVariable("CLAYER", l); };
            Host.Builtins["QUIT"] = () => quit = true;
            Host.Builtins["EXIT"] = Host.Builtins["QUIT"];
            Autodesk.AutoCAD.Customization.Menus.AddCommands(Host.Builtins, Ask);
        }

        static void Shutdown()
        {
            foreach (Document d in AcApp.DocumentManager) d.CloseAndDiscard();
            foreach (var a in apps)
                try { a.Terminate(); } catch (System.Exception ex) { Console.WriteLine("; error in Terminate: " + ex.Message); }
            foreach (WF.Form f in WF.Application.OpenForms.Cast<WF.Form>().ToList()) f.Dispose();
        }
    }
}
