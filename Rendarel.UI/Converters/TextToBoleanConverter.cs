/*
 * Converts between text and a boolean, reading True in any casing as true and writing back
 * upper-case TRUE or FALSE.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rendarel.UI.Converters
{
    public class TextToBoleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null becomes empty text, which never equals True, so null and any other text convert
            // to false.
            string stringValue = value?.ToString() ?? string.Empty;
            return string.Compare(stringValue, bool.TrueString, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool cast && cast) return bool.TrueString.ToUpper();
            return bool.FalseString.ToUpper();
        }
    }
}
