using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.LTM.XML
{
    /// <summary>
    /// Group codes of the theme properties Xrecord, as Template reads them.
    /// </summary>
    public static class enumGroupCode
    {
        /// <summary>
        /// "1": the theme uses the xref layer groups (LTMExportFile.Import reads the same code 72).
        /// </summary>
        public const int cUseXref = 72;
    }

    /// <summary>
    /// Theme properties as Xrecord data.
    /// </summary>
    public static class LTMExportPropertiesExtension
    {
        /// <summary>
        /// The properties as a ResultBuffer: code 341 points at the given layer state, group names
        /// become the ids of the groups (see LTMExportProperties.AsTypedValues).
        /// </summary>
        public static ResultBuffer ToResultBuffer(this LTMExportProperties oProps, ObjectId nState, LayerGroupCollection lstGroups)
        {
            return oProps.AsTypedValues(nState, lstGroups);
        }
    }
}
