namespace braraVia.SelraTix
{
    /// <summary>
    /// Sets which version shall be used to import (3 or 4).
    /// </summary>
    public enum XPlanVersion
    {
        /// <summary>
        /// Version 3 of XPlanGML/ XPlanGFS standard.
        /// </summary>
        Version3 = 3,

        /// <summary>
        /// Version 4 of XPlanGML/ XPlanGFS standard.
        /// </summary>
        Version4 = 4
    }
}
