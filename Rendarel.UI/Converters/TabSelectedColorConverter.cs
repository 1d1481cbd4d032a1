/*
 * Gives the colour that marks the selected tab: App.xaml's LabelColor3 (white) when selected, none
 * (transparent) when not.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rendarel.UI.Converters
{
    public class TabSelectedColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Color.FromHex("#FFFFFF") : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
