/*
 * Enumerates the outcome codes for adding a file, with members numbered implicitly from zero in
 * declaration order.
 */
using System.Runtime.InteropServices;

namespace TRANSMITTALLib
{
    /// <summary>
    /// TypeIdentifier enables COM type equivalence, matching this embedded enum to others sharing
    /// this GUID and name.
    /// </summary>
    [TypeIdentifier("a558b02a-7b0a-4405-9a1b-3080bbfdfdb3", "TRANSMITTALLib.AddFileReturnVal")]
    public enum AddFileReturnVal
    {
        eFileAdded,                   //0
        eRelationshipAdded,           //1
        eFileNotAdded,                //2
        eFileNotAddedToPreventCycle,  //3
        eFileNotAddedBadArg,          //4
        eFileAlreadyAdded,            //5
    }
}
