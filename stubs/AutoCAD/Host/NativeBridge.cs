// Stand-in for the AutoCAD host program: connects the native entry points (libacadstub.so, built from stubs/AutoCAD/Native)
// to the managed stand-in.
//
// How the plug-ins' DllImport("acad.exe" / "AcCore.dll" / "AcDb18.dll" / "acblock.arx") reach the library (found by
// experiment with Mono 6.8):
// - Without a map, Mono fails with DllNotFoundException ("acad.exe").
// - A "<plugin>.dll.config" next to the plug-in works:
//     <configuration>
//       <dllmap dll="acad.exe" target="libacadstub.so" />
//       <dllmap dll="AcCore.dll" target="libacadstub.so">
//         <dllentry dll="libacadstub.so" name="?acedInitDialog@@YA_N_N@Z" target="acedInitDialog" />
//       </dllmap> ...
//     </configuration>
//   A target without a directory is found next to the plug-in or on LD_LIBRARY_PATH (not next to acad.exe); an absolute
//   path works from anywhere. Decorated MSVC entry names (?acedPostCommand@@YAHPEB_W@Z) cannot be ELF symbols ('@' marks
//   symbol versions), so each needs a <dllentry> that renames it to the plain export; <dllentry> only works nested inside
//   its <dllmap>.
// - Without any config, the host adds the same maps to Mono's global dll map at start-up (mono_dllmap_insert, exported by
//   the mono runtime and reached through "__Internal"); every assembly loaded afterwards uses them, wherever it lies.
//   That is what this class does, so plug-ins loaded by this host need no config of their own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Microsoft.Win32;

namespace AcadHost
{
    static class NativeBridge
    {
        const int RTNORM = 5100, RTERROR = -5001;
        static readonly string[] libraries = { "acad.exe", "AcCore.dll", "AcDb18.dll", "acblock.arx", "acadstub" };
        static readonly string[] decorated =
        {
            "?acedPostCommand@@YAHPB_W@Z", "?acedPostCommand@@YAHPEB_W@Z", "?acedPostCommand@@YA_NPPB_W@Z", "?acedPostCommand@@YA_NPEB_W@Z",
            "?acedInitDialog@@YAHH@Z", "?acedInitDialog@@YA_N_N@Z",
            "?acdbGetAdsName@@YA?AW4ErrorStatus@Acad@@AAY01JVAcDbObjectId@@@Z", "?acdbGetAdsName@@YA?AW4ErrorStatus@Acad@@AEAY01_JVAcDbObjectId@@@Z",
            "?acedGetSysvarList@@YAHPEB_WAEAVCStringArray@@@Z",
            "?acedRegisterFilterWinMsg@@YAHQ6AHPAUtagMSG@@@Z@Z", "?acedRegisterFilterWinMsg@@YAHQ6AHPEAUtagMSG@@@Z@Z",
            "?acedRemoveFilterWinMsg@@YAHQ6AHPAUtagMSG@@@Z@Z", "?acedRemoveFilterWinMsg@@YAHQ6AHPEAUtagMSG@@@Z@Z",
        };

        [DllImport("__Internal")]
        static extern void mono_dllmap_insert(IntPtr assembly, string dll, string func, string tdll, string tfunc);
        [DllImport("acadstub")]
        static extern void acadstub_init(IntPtr[] callbacks, int n);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int StrPtr(IntPtr a, IntPtr b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int Ptr(IntPtr a);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate IntPtr PtrRet(IntPtr a);
        static readonly List<Delegate> keep = new List<Delegate>();

        public static void Install()
        {
            string lib = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libacadstub.so");
            if (!File.Exists(lib)) { Console.Error.WriteLine("warning: " + lib + " is missing; native AutoCAD entry points are not available"); return; }
            try
            {
                foreach (var dll in libraries)
                {
                    mono_dllmap_insert(IntPtr.Zero, dll, null, lib, null);
                    foreach (var d in decorated) mono_dllmap_insert(IntPtr.Zero, dll, d, lib, d.Substring(1, d.IndexOf("@@") - 1));
                }
            }
            catch (EntryPointNotFoundException) { Console.Error.WriteLine("warning: not running on Mono; native AutoCAD entry points are not mapped"); return; }
            var fns = new Delegate[]
            {
                new StrPtr(GetSym), new StrPtr(PutSym), new StrPtr(Invoke), new Ptr(Cmd), new Ptr(QueueExpr), new Ptr(PostCommand),
                new StrPtr(GetAdsName), new PtrRet(EntGet), new StrPtr(GetEnv), new StrPtr(SetEnv), new Ptr(SysvarList),
            };
            keep.AddRange(fns);
            acadstub_init(fns.Select(Marshal.GetFunctionPointerForDelegate).ToArray(), fns.Length);
        }

        static int Guard(Func<int> f)
        {
            try { return f(); }
            catch (System.Exception ex) { Console.WriteLine("; error: " + ex.Message); return RTERROR; }
        }

        static int GetSym(IntPtr name, IntPtr result) => Guard(() =>
        {
            bool has = Host.Symbols.TryGetValue(Marshal.PtrToStringUni(name), out var v);
            Marshal.WriteIntPtr(result, has ? Resbuf.ToNative(v, IntPtr.Zero) : IntPtr.Zero);
            return has ? RTNORM : RTERROR;
        });

        static int PutSym(IntPtr name, IntPtr value) => Guard(() =>
        {
            var v = Resbuf.FromNative(value, false);
            string n = Marshal.PtrToStringUni(name);
            if (v.Length == 0 || v.Length == 1 && v[0].TypeCode == (int)LispDataType.Nil) Host.Symbols.Remove(n); else Host.Symbols[n] = v;
            return RTNORM;
        });

        static int Invoke(IntPtr args, IntPtr result) => Guard(() =>
        {
            var a = Resbuf.FromNative(args, false);
            Marshal.WriteIntPtr(result, IntPtr.Zero);
            if (a.Length == 0 || !Host.TryCallLisp(a[0].Value.ToString(), a.Skip(1).ToArray(), out object r)) return RTERROR;
            Marshal.WriteIntPtr(result, Resbuf.ToNative(Host.ToLisp(r), IntPtr.Zero));
            return RTNORM;
        });

        // (command ...) from native code: an RTNONE item stands for Enter.
        static int Cmd(IntPtr rb) => Guard(() =>
            Host.Command(Resbuf.FromNative(rb, false).Select(tv => tv.TypeCode == (int)LispDataType.None ? "" : Host.ToInput(tv))) ? RTNORM : RTERROR);

        static int QueueExpr(IntPtr expr) => Guard(() => { Host.Post(Marshal.PtrToStringUni(expr)); return RTNORM; });
        static int PostCommand(IntPtr expr) => Guard(() => { Host.Post(Marshal.PtrToStringUni(expr)); return 1; });

        static int GetAdsName(IntPtr name, IntPtr id)
        {
            Marshal.WriteIntPtr(name, id);
            Marshal.WriteIntPtr(name, IntPtr.Size, IntPtr.Zero);
            return 0;
        }

        static IntPtr EntGet(IntPtr name)
        {
            try
            {
                var id = new ObjectId(Marshal.ReadIntPtr(name));
                if (id.IsNull || id.IsErased) return IntPtr.Zero;
                using (var t = id.Database.TransactionManager.StartOpenCloseTransaction())
                {
                    var groups = new List<TypedValue> { new TypedValue(-1, id) };
                    groups.AddRange(Dxf.Groups(t.GetObject(id, OpenMode.ForRead)));
                    return Resbuf.ToNative(groups.ToArray(), IntPtr.Zero);
                }
            }
            catch (System.Exception ex) { Console.WriteLine("; error: " + ex.Message); return IntPtr.Zero; }
        }

        // Environment settings live where AutoCAD keeps them: HKCU\<product key>\FixedProfile\General.
        static string EnvKey => HostApplicationServices.Current.RegistryProductRootKey + "\\FixedProfile\\General";

        static int GetEnv(IntPtr name, IntPtr buffer) => Guard(() =>
        {
            string v;
            using (var k = Registry.CurrentUser.OpenSubKey(EnvKey)) v = k?.GetValue(Marshal.PtrToStringUni(name))?.ToString();
            if (v == null) { Marshal.WriteInt16(buffer, 0); return RTERROR; }
            var chars = (v.Length > 1023 ? v.Substring(0, 1023) : v).ToCharArray();
            Marshal.Copy(chars, 0, buffer, chars.Length);
            Marshal.WriteInt16(buffer, chars.Length * 2, 0);
            return RTNORM;
        });

        static int SetEnv(IntPtr name, IntPtr value) => Guard(() =>
        {
            using (var k = Registry.CurrentUser.CreateSubKey(EnvKey)) k.SetValue(Marshal.PtrToStringUni(name), Marshal.PtrToStringUni(value) ?? "");
            return RTNORM;
        });

        // The list comes as an MFC CStringArray in AutoCAD, which has no counterpart here.
        static int SysvarList(IntPtr names)
        {
            Marshal.WriteIntPtr(names, IntPtr.Zero);
            return RTERROR;
        }
    }
}
