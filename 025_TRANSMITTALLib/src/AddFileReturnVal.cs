namespace TRANSMITTALLib
{
    /// <summary>
    /// The TypeIdentifier ties this local enum to the COM type by GUID and name, so changing either
    /// breaks type equivalence with the interop assembly.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("2303C1B4-CF88-4A05-B7CC-9C73A1AEFB3E", "TRANSMITTALLib.AddFileReturnVal")]
    public enum AddFileReturnVal
    {
        /// <summary>
        /// The file was successfully added to the list of files in the current transmittal.
        /// </summary>
        eFileAdded,

        /// <summary>
        /// A new relationship record was created but no action was taken with the target file.
        /// </summary>
        eRelationshipAdded,

        /// <summary>
        /// The file was not added for some reason.
        /// </summary>
        eFileNotAdded,

        /// <summary>
        /// The file was not added to the transmittal because the addition would cause a cycle in the object graph.
        /// </summary>
        eFileNotAddedToPreventCycle,

        /// <summary>
        /// The file was not added to the transmittal for bad argument.
        /// </summary>
        eFileNotAddedBadArg,
        /// <summary>
        /// The file was already in the transmittal. Keep member order, since values are implicit
        /// and must match the COM enum.
        /// </summary>
        eFileAlreadyAdded
    }
}
