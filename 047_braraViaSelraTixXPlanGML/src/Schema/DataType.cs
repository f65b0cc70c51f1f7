using System;

namespace braraVia.SelraTix.XPlanGML.Schema
{
    /// <summary>
    /// Basis der Typen eines XPlanGML-Schemas (Featuretypen, Pläne, Wertelisten): Id und Name.
    /// </summary>
    public class DataType
    {
        public int Id { get; protected set; }
        public string Name { get; protected set; }

        /// <summary>
        /// true, wenn der Name ohne Beachtung der Groß-/Kleinschreibung gleich ist.
        /// </summary>
        public bool SimilarTo(string name)
        {
            return string.Equals(Name, name, StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
