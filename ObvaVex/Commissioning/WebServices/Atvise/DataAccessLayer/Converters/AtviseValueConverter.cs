/*
 * Turns the values that web screens send into the ones of the app: a boolean may come as a JSON
 * boolean, a number (not 0 is true) or a text ("true", "on", "1", …).
 */
using System;
using System.Globalization;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Converters
{
    /// <summary>
    /// Converter of the values that the web services receive
    /// </summary>
    public static class AtviseValueConverter
    {
        /// <summary>
        /// Converts a boolean value of a web screen.
        /// </summary>
        /// <param name="value">The value as the request gives it.</param>
        /// <returns>The boolean.</returns>
        public static object ConvertAtviseBoolValue(object value)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim() ?? string.Empty;

            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
            {
                return number != 0;
            }

            return text.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) || text.Equals("on", StringComparison.OrdinalIgnoreCase);
        }
    }
}
