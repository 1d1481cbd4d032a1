/*
 * Maps a boolean to the localized Connected or NotConnected text, and maps that text back to a
 * boolean.
 */
using System;
using System.Globalization;
using Applica.Resources;
using Xamarin.Forms;

namespace Rendarel.UI.Converters
{
    public class BooleanToConnectedBLE : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-boolean value throws on this cast.
            if ((bool)value)
            {
                return ApplicaStrings.Connected;
            }

            return ApplicaStrings.NotConnected;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any string other than exactly the Connected text, null included, converts back to
            // false.
            if ((string)value == ApplicaStrings.Connected)
            {
                return true;
            }

            return false;
        }
    }
}
