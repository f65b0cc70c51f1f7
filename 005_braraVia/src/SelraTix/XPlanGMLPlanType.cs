namespace braraVia.SelraTix
{
    /// <summary>
    /// Sets which XPlanGML type to use.
    /// </summary>
    public enum XPlanGMLPlanType
    {
        /// <summary>
        /// Flaechennutzungsplan as to the XPlanGML Standard.
        /// </summary>
        FPlan = 1,
        /// <summary>
        /// Bebauungsplan as to the XPlanGML Standard.
        /// </summary>
        BPlan = 2,
        /// <summary>
        /// Ordnungsplanung as to the XPlanGML Standard.
        /// </summary>
        LPlan = 3,
        /// <summary>
        /// Raumordnungsplan as to the XPlanGML Standard.
        /// </summary>
        RPlan = 4,
        /// <summary>
        /// Sanierungsplanung as to the XPlanGML Standard.
        /// </summary>
        SoPlan = 5
    }
}
