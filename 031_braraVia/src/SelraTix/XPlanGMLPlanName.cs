/*
 * Maps each plan type to its German display name, answering "Unbekannt" for any value outside the
 * five members.
 */
using braraVia.SelraTix;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Enumeration für die Arten von XPlanGML-Plänen
    /// </summary>
    public enum XPlanGMLPlanType
    {
        /// <summary>
        /// Numbering starts at 1, so default(XPlanGMLPlanType), which is 0, is not a member and
        /// NameOf reports it as "Unbekannt".
        /// </summary>
        FPlan = 1,
        BPlan = 2,
        LPlan = 3,
        RPlan = 4,
        SoPlan = 5
    }

    public static class XPlanGMLPlanName
    {
        public static string NameOf(XPlanGMLPlanType nType)
        {
            switch (nType)
            {
                case XPlanGMLPlanType.BPlan:
                    return "Bebauungsplan";

                case XPlanGMLPlanType.FPlan:
                    return "Flächennutzungsplan";

                case XPlanGMLPlanType.LPlan:
                    return "Landschaftsplan";

                case XPlanGMLPlanType.RPlan:
                    return "Regionalplan";

                case XPlanGMLPlanType.SoPlan:
                    return "Sonstige Planart";

                default:
                    return "Unbekannt";
            }
        }
    }
}
