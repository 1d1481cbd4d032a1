/*
 * Gives the colour of a value's text from whether it is read-only: App.xaml's LabelColor2 (grey)
 * when read-only, LabelColor1 when it can be changed.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rendarel.UI.Converters
{
    public class TextEnabledColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Color.FromHex("#999999") : Color.FromHex("#3B4961");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
