/*
 * Thin P/Invoke wrappers over shell32. They look up the program associated with a file, and delete
 * a path through the shell so that it goes to the Recycle Bin without prompts.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace HPClasses
{
    public class HPWin32API
    {
        // Findet den Namen der Anwendung, die mit der übergebenen Datei verknüpft ist
        [DllImport("shell32.dll", EntryPoint = "FindExecutable")]
        public static extern long FindExecutableA(string lpFile, string lpDirectory, StringBuilder lpResult);
        [DllImport("shell32.dll", EntryPoint = "FindExecutable")]
        private static extern IntPtr FindExecutableNative(string lpFile, string lpDirectory, StringBuilder lpResult);
        public static string FindExecutable(string pv_strFilename)
        {
            StringBuilder objResultBuffer = new StringBuilder(1024);
            long lngResult = 0;
            // Small return values are error codes. Below 32, the number is formatted into the
            // returned text, for example "Error: (2)", so callers receive a string in both cases
            // and must tell an error from a path.
            lngResult = FindExecutableNative(pv_strFilename, string.Empty, objResultBuffer).ToInt64();
            if (lngResult < 32)
            {
                return string.Format("Error: ({0})", lngResult);
            }
            return objResultBuffer.ToString();
        }

        // Löscht ein Verzeichnis oder eine Datei ins Recycling
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            [MarshalAs(UnmanagedType.U4)]
            public int wFunc;
            public string pFrom;
            public string pTo;
            public short fFlags;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern int SHFileOperation(ref SHFILEOPSTRUCT FileOp);

        private const int FO_DELETE = 3;
        private const int FOF_ALLOWUNDO = 0x40;
        private const int FOF_NOCONFIRMATION = 0x0010;

        // Löscht eine Datei oder einen Ordner
        public static void DeleteFileOrFolder(string path)
        {
            SHFILEOPSTRUCT fileop = new SHFILEOPSTRUCT();
            {
                fileop.wFunc = FO_DELETE;
                // pFrom is a list of paths ended by an extra null, hence the two terminators after
                // the single path.
                fileop.pFrom = path + '\0' + '\0';
                // ALLOWUNDO moves the item to the Recycle Bin instead of deleting it outright, and
                // NOCONFIRMATION suppresses the shell's prompt. The return value of
                // SHFileOperation is discarded, so failures are not reported to the caller.
                fileop.fFlags = FOF_ALLOWUNDO | FOF_NOCONFIRMATION;
            };
            SHFileOperation(ref fileop);
        }
    }
}
