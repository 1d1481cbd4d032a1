/*
 * Culture helpers for the editors of times.
 */
using System.Globalization;

namespace Applica.Core.Utils
{
    public static class CultureInfoExtensions
    {
        /// <summary>
        /// True when the culture writes times on a 24-hour clock (no AM/PM designator); the current culture is used for null
        /// </summary>
        public static bool Is24Hrs(this CultureInfo culture)
        {
            return !(culture ?? CultureInfo.CurrentCulture).DateTimeFormat.ShortTimePattern.Contains("t");
        }
    }
}
