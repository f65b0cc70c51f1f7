using System.Globalization;
using System.IO;
using System.Reflection;

namespace braraVia.SelraTix.XPlanGML.SQL
{
    /// <summary>
    /// Die SQL-Texte der XPlanGML-Dialoge (eingebettete Ressourcen braraVia.SelraTix.XPlanGML.SQL.&lt;Name&gt;.sql).
    /// </summary>
    internal static class ResourceHelper
    {
        /// <summary>
        /// Der SQL-Text mit den Werten an den Stellen {0}, {1}, ...: Zahlen mit Punkt, in Texten ist jedes ' verdoppelt
        /// (die Texte setzen Textwerte in '...').
        /// </summary>
        public static string GetSQL(string name, params object[] values)
        {
            string result;
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("braraVia.SelraTix.XPlanGML.SQL." + name + ".sql"))
            using (TextReader tr = new StreamReader(stream))
                result = tr.ReadToEnd();

            for (int value = 0; value < values.Length; value++)
                result = result.Replace("{" + value + "}", values[value] == null ? "" : System.Convert.ToString(values[value], CultureInfo.InvariantCulture).Replace("'", "''"));
            return result;
        }
    }
}
