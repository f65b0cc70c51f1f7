/*
 * Turns a bound Dictionary<string, bool> into the single bool stored under the ConverterParameter
 * key, and turns a bool back into a new dictionary holding only that key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace braraVia.AutoCAD
{
    #region class ReleaseSupportedConverter

    [ValueConversion(typeof(Dictionary<string, bool>), typeof(bool))]
    public class ReleaseSupportedConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null value, or a null or empty parameter, gives false instead of throwing.
            if (!(parameter != null && !String.IsNullOrEmpty(parameter.ToString())) ||
                value == null)
                return false;

            string strMit = parameter.ToString();
            Dictionary<string, bool> oWerte = (Dictionary<string, bool>)value;
            if (!oWerte.ContainsKey(strMit))
                return false;
            
            // Example: value {"A": true} with parameter "A" gives true; parameter "B" already gave
            // false above.
            return oWerte[strMit];
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null ||
                parameter == null ||
                String.IsNullOrEmpty(parameter.ToString()))
                return null;

            // Only the parameter's key is in the result, so other entries of the bound dictionary
            // are not carried back.
            Dictionary<string, bool> oWerte = new Dictionary<string, bool>();
            oWerte.Add(parameter.ToString(), (bool)value);
            return oWerte;
        }


    }

    #endregion
}
