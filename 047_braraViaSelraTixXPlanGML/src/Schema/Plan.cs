/*
 * Names a plan kind and links it to the feature type that serves as its base class.
 */
namespace braraVia.SelraTix.XPlanGML.Schema
{
    public class Plan : DataType
    {
        private static int _Id;
        // Absicht: Verweis auf die Basis-Klasse des Planeltements
        public FeatureType BaseType { get; private set; }

        public Plan(string name, FeatureType ftype)
        {
            // Each new plan takes the next value of one static counter, and ResetId restarts
            // numbering at 1.
            Id = _Id = _Id + 1;
            Name = name;
            BaseType = ftype;
        }

        internal static void ResetId() { _Id = 0; }
    }
}
