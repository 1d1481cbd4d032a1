/*
 * Gives the text colour of a bottom-bar tab from whether it is selected: App.xaml's LabelColor3
 * (white) when selected, BottomBarDisabled (grey) when not.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rendarel.UI.Converters
{
    public class BottomBarTabTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Color.FromHex("#FFFFFF") : Color.FromHex("#A8A8A8");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
