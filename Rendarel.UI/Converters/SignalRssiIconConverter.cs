/*
 * Gives the signal-strength icon of a Bluetooth device from its RSSI in dBm: five levels
 * (Constants.SIGNAL_STRENGTH_0 to 4) evenly over -100 dBm (none) to -55 dBm (full).
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rendarel.UI.Converters
{
    public class SignalRssiIconConverter : IValueConverter
    {
        private const int MinRssi = -100;
        private const int MaxRssi = -55;
        private static readonly string[] Icons =
        {
            Constants.SIGNAL_STRENGTH_0, Constants.SIGNAL_STRENGTH_1, Constants.SIGNAL_STRENGTH_2, Constants.SIGNAL_STRENGTH_3, Constants.SIGNAL_STRENGTH_4
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var rssi = System.Convert.ToInt32(value);
            if (rssi <= MinRssi)
                return Icons[0];
            if (rssi >= MaxRssi)
                return Icons[Icons.Length - 1];
            return Icons[(rssi - MinRssi) * (Icons.Length - 1) / (MaxRssi - MinRssi)];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
