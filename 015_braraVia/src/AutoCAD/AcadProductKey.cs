/*
 * Reads the host's registry product root key and major release number from the current host
 * application services.
 */
using Teigha.DatabaseServices;

namespace braraVia.AutoCAD
{
    internal static class AcadProductKey
    {
        public static string Get { get { return HostApplicationServices.Current.RegistryProductRootKey; } }
        public static string Version { get { return HostApplicationServices.Current.ReleaseMajorVersion.ToString(); } }
    }
}
