// Stand-in for the Windows Script Host object model (COM server "WScript.Shell", interop
// assembly IWshRuntimeLibrary): only the shortcut members that the project calls. Save writes a
// Shell Link (.lnk) file: the header, then the name, relative path (the target), working
// directory, arguments and icon location as Unicode string data.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string Description { get; set; }
        string WorkingDirectory { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    [ProgId("WScript.Shell")]
    public class WshShell
    {
        /// <summary>Returns a shortcut object for the given .lnk path; nothing is written before Save.</summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public class WshShortcut : IWshShortcut
    {
        private static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

        public WshShortcut(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }
        public string TargetPath { get; set; } = "";
        public string Arguments { get; set; } = "";
        public string Description { get; set; } = "";
        public string WorkingDirectory { get; set; } = "";
        public string IconLocation { get; set; } = "";

        public void Save()
        {
            // LinkFlags: HasName 0x04, HasRelativePath 0x08, HasWorkingDir 0x10, HasArguments 0x20,
            // HasIconLocation 0x40, IsUnicode 0x80.
            using (var w = new BinaryWriter(File.Create(FullName)))
            {
                w.Write(0x4C);
                w.Write(LinkClsid.ToByteArray());
                w.Write(0x04 | 0x08 | 0x10 | 0x20 | 0x40 | 0x80);
                w.Write(0);                    // file attributes
                w.Write(new byte[24]);         // creation, access, write times
                w.Write(0);                    // file size
                w.Write(IconIndex(IconLocation));
                w.Write(1);                    // SW_SHOWNORMAL
                w.Write((short)0);             // hot key
                w.Write(new byte[10]);         // reserved
                foreach (string s in new[] { Description, TargetPath, WorkingDirectory, Arguments, IconPath(IconLocation) })
                {
                    w.Write((ushort)s.Length);
                    w.Write(Encoding.Unicode.GetBytes(s));
                }
            }
        }

        // "file,index" as WSH takes it
        private static string IconPath(string location)
        {
            int comma = location.LastIndexOf(',');
            return comma < 0 ? location : location.Substring(0, comma);
        }

        private static int IconIndex(string location)
        {
            int comma = location.LastIndexOf(',');
            int index;
            return comma >= 0 && int.TryParse(location.Substring(comma + 1), out index) ? index : 0;
        }
    }
}
