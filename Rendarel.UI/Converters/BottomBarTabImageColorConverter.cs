/*
 * Chooses a tab icon file name from a boolean and from the file name passed as the converter
 * parameter.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace Rendarel.UI.Converters
{
    public class BottomBarTabImageColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var imageName = parameter as string;
            // False inserts _disabled before the extension, so tab.png becomes tab_disabled.png;
            // any directory part of the parameter is dropped.
            return (bool)value ? imageName : Path.GetFileNameWithoutExtension(imageName) + "_disabled" + Path.GetExtension(imageName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
