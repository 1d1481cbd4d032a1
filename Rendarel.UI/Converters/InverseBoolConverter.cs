/*
 * Binds a flag to its opposite, both ways (e.g. a view hidden while a list is shown).
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rendarel.UI.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
