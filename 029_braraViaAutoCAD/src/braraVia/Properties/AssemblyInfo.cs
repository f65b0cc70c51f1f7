using System.Reflection;

// ScAssembly.DllRegister writes the description as the plug-in's DESCRIPTION in the host's Applications key.
[assembly: AssemblyDescription("braraVia SelraTix")]
