// Namespace braraVia.DM.Info: DBServer.cs and ScObjDataXPlan.cs import it, but use none of its types; it is
// declared here so that their using lines resolve.
namespace braraVia.DM.Info
{
}
