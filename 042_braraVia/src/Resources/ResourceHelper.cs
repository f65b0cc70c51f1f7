/*
 * Reads a text resource embedded in the executing assembly and fills numbered placeholders such as
 * {0} and {1} by plain string replacement, not composite formatting. The name must be the full
 * manifest resource name: with no match the stream is null and the StreamReader constructor
 * throws.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace braraVia.Resources
{
    static internal class ResourceHelper
    {
        public static string GetString(string name, params object[] values)
        {
            string result = null;

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            {
                using (TextReader tr = new StreamReader(stream))
                {
                    result = tr.ReadToEnd();
                    tr.Close();
                }
                stream.Close();
            }

            // Example: text "a {0} b {1}" with values "x" and null gives "a x b {1}", because a
            // null value leaves its placeholder in place.
            if (!string.IsNullOrEmpty(result) && values != null && values.Length > 0)
            {
                for (int value = 0; value < values.Length; value++)
                {
                    if (values[value] != null)
                        result = result.Replace("{" + value + "}", values[value].ToString());
                }
            }

            return result;
        }
    }
}
