using System;
using System.Linq;

namespace braraVia.SelraTix.XPlanGML
{
    /// <summary>
    /// ToAttributeType returns default(XFeatureAttributeType), which is 0, when no member has the
    /// given value.
    /// </summary>
    public static class XFeatureAttributeTypeExtension
    {
		// Absicht: Zur Kompatibilität mit veraltetem Code wie dem der XPlanTool.Umring-Assembly
		public static int ToInt(this XFeatureAttributeType type) { return (int)type; }
		// Absicht: Zur Kompatibilität mit veraltetem Code wie dem der XPlanTool.Umring-Assembly
		public static XFeatureAttributeType ToAttributeType( this int type ) { return Enum.GetValues( typeof( XFeatureAttributeType ) ).Cast<XFeatureAttributeType>().FirstOrDefault( e => (int)e == type ); }
	}
}
