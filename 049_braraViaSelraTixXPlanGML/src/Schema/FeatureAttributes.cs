using System.Collections.Generic;

namespace braraVia.SelraTix.XPlanGML.Schema
{
    /// <summary>
    /// Die Eigenschaften eines Featuretyps (Owner; null für eine freie Sammlung), mit Suche nach dem Namen.
    /// </summary>
    public class FeatureAttributes : List<FeatureAttribute>
    {
        public FeatureType Owner { get; private set; }

        public FeatureAttributes(FeatureType owner)
        {
            Owner = owner;
        }

        /// <summary>Die Eigenschaft mit dem Namen (ohne Beachtung der Groß-/Kleinschreibung); null, wenn es keine gibt</summary>
        public FeatureAttribute this[string name] { get { return Find(p => p.SimilarTo(name)); } }
    }
}
