using System;
using System.Drawing;

namespace braraVia.Common
{
    /// <summary>
    /// Umwandlungen, die System.Convert nicht kennt.
    /// </summary>
    public static class Convert
    {
        /// <summary>
        /// Ganzzahl aus einem Wert (z.B. einem Registry-Wert); ein fehlender Wert (null, DBNull) gibt 0.
        /// </summary>
        public static int ToInt(object oValue)
        {
            return oValue == null || oValue is DBNull ? 0 : System.Convert.ToInt32(oValue);
        }

        /// <summary>
        /// Zahl aus einem Wert (z.B. einer Katalogspalte); ein fehlender Wert (null, DBNull) gibt 0.
        /// </summary>
        public static double ToDouble(object oValue)
        {
            return oValue == null || oValue is DBNull ? 0 : System.Convert.ToDouble(oValue);
        }

        /// <summary>
        /// Zahl aus einem angezeigten Text (in der Schreibweise der Ländereinstellung oder mit Punkt, z.B. "12.5"); ein Text, der keine Zahl ist, gibt 0.
        /// </summary>
        public static double ToNumber(string strValue)
        {
            double dValue;
            if (double.TryParse(strValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out dValue)) return dValue;
            return double.TryParse(strValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dValue) ? dValue : 0;
        }

        /// <summary>
        /// Text eines Wertes; ein fehlender Wert (null, DBNull) gibt null, wenn lNull gesetzt ist, sonst "".
        /// </summary>
        public static string ToString(object oValue, bool lNull)
        {
            return oValue == null || oValue is DBNull ? (lNull ? null : "") : oValue.ToString();
        }

        /// <summary>
        /// true, wenn die Zahl gerade ist.
        /// </summary>
        public static bool IsEven(int nValue)
        {
            return nValue % 2 == 0;
        }

        /// <summary>
        /// Nachkommaanteil eines Wertes, z.B. 2.25 ergibt 0.25.
        /// </summary>
        public static double GetRemainder(double dblValue)
        {
            return dblValue - Math.Truncate(dblValue);
        }

        /// <summary>
        /// true, wenn beide Werte gleich sind oder denselben Text ergeben (z.B. 5 und "5"); null nur mit null.
        /// </summary>
        public static bool IsEqual(object oValue1, object oValue2)
        {
            return Equals(oValue1, oValue2) || (oValue1 != null && oValue2 != null && oValue1.ToString() == oValue2.ToString());
        }

        /// <summary>
        /// Vergleicht zwei Werte über ihren Text (zum Sortieren); null steht vor jedem Text.
        /// </summary>
        public static int CompareTo(object oValue1, object oValue2, bool lIgnoreCase = false)
        {
            return string.Compare(oValue1?.ToString(), oValue2?.ToString(), lIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        /// <summary>
        /// Bild eines Ressourcen-Symbols.
        /// </summary>
        public static Image RessourceImage(Icon oIcon)
        {
            return ImageFile.RessourceImage(oIcon);
        }
    }
}
