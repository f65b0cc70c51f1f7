/*
 * Holds fixed module and function names, and reads the host's registry product root key (Get) and
 * its Product string (Version) from HostApplicationServices.Current on each access, so values
 * always reflect the running host.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal;

namespace braraVia.AutoCAD
{
    internal static class AcadProductKey
    {
        public const string Core = "acad.exe";
        public const string AcDb = "AcDb18.dll";
        public const string Blocks = "acblock.arx";
        public const string acedCmd = "acedCmd";

        public static string Get
        {
            get { return HostApplicationServices.Current.RegistryProductRootKey; }
        }

        public static string Version
        {
            get { return HostApplicationServices.Current.Product; }
        }
    }
}
