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
        /// Ganzzahl aus einem Wert (z.B. einem Registry-Wert); ein fehlender Wert (null) gibt 0.
        /// </summary>
        public static int ToInt(object oValue)
        {
            return oValue == null ? 0 : System.Convert.ToInt32(oValue);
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
        /// Bild eines Ressourcen-Symbols.
        /// </summary>
        public static Image RessourceImage(Icon oIcon)
        {
            return ImageFile.RessourceImage(oIcon);
        }
    }
}
