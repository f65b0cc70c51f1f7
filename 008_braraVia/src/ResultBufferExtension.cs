using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
	public static partial class ResultBufferExtension
	{
		/// <summary>
		/// Die Werte des ResultBuffers als Array.
		/// </summary>
		public static TypedValue[] AsArray(this ResultBuffer rb) => rb.AsArray();
	}
}
