/*
 * Holds four XNamespace values, set once in the static constructor and read-only outside this
 * class, for building qualified XML names.
 */
using System.Xml.Linq;

namespace braraVia.SelraTix.XPlanGML.Schema
{
    static class Namespaces
    {
        public static XNamespace xsd { get; private set; }
        public static XNamespace xsi { get; private set; }
        public static XNamespace def { get; private set; }
        public static XNamespace xlink { get; private set; }

        static Namespaces()
        {
            xsd = "http://www.w3.org/2001/XMLSchema";
            xsi = "http://www.w3.org/2001/XMLSchema-instance";
            def = "http://www.interactive-instruments.de/ShapeChange/Definitions/0.5";
            xlink = "http://www.w3.org/1999/xlink";
        }
    }
}
