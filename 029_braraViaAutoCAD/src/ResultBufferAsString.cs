using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace braraVia.AutoCAD
{
	public static partial class ResultBufferExtension
	{
		/// <summary>
		/// The values as LISP-like text for the argument log (ScError.AddLisp), e.g. ("a" 1 (70 2)); a dotted pair is closed like a list.
		/// </summary>
		public static string AsString(this ResultBuffer rb)
		{
			return string.Join(" ", rb.AsArray().Select(tv =>
			{
				switch ((LispDataType)tv.TypeCode)
				{
					case LispDataType.ListBegin: return "(";
					case LispDataType.ListEnd:
					case LispDataType.DottedPair: return ")";
					case LispDataType.T_atom: return "T";
					case LispDataType.Nil: return "nil";
				}
				return tv.Value is string ? "\"" + tv.Value + "\"" : System.Convert.ToString(tv.Value);
			})).Replace("( ", "(").Replace(" )", ")");
		}
	}
}
