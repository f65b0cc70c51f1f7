using System.Reflection;

[assembly: AssemblyTitle("SelraTix CAD-Plattform-Manager")]
[assembly: AssemblyProduct("SelraTix")]
// Build = Tage seit 01.01.2000, Revision = Sekunden seit Mitternacht / 2 (so liest es die Systeminformation).
[assembly: AssemblyVersion("18.0.*")]
