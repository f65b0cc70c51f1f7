/*
 * Reads an embedded text resource from the running assembly and fills numbered placeholders such
 * as {0} and {1} with the supplied values.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace braraVia.Resources
{
    internal static class ResourceHelper
    {
        #region public methodes

        public static string GetString(string name, params object[] values)
        {
            string result = null;
           
            // The name must be the full manifest resource name of a resource embedded in this
            // assembly.
            using (Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            {
                using (TextReader reader = new StreamReader(resource))
                {
                    result = reader.ReadToEnd();
                    reader.Close();
                }
                resource.Close();
            }
            if (!string.IsNullOrEmpty(result) && values != null && values.Length > 0)
            {
                for (int i = 0; i < values.Length; ++i)
                {
                    // Placeholders with a null value are left as they are. With text "Hi {0}" and
                    // the value "A", the result is "Hi A".
                    if (values[i] != null)
                        result = result.Replace("{" + i + "}", values[i].ToString());
                }
            }

            return result;
        }

        #endregion
    }
}
