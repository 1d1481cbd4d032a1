/*
 * Stand-in for Mono.Android (not served by any registry here): the locale of the phone, which is
 * the current culture of the process that hosts it.
 */
using System.Globalization;

namespace Java.Util
{
    /// <summary>
    /// A language and country
    /// </summary>
    public class Locale : Lang.Object
    {
        #region Constructors

        private Locale(CultureInfo culture)
        {
            Language = culture.TwoLetterISOLanguageName;
            Country = culture.Name.Contains("-") ? new RegionInfo(culture.Name).TwoLetterISORegionName : string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The locale of the phone
        /// </summary>
        public static Locale Default => new Locale(CultureInfo.CurrentUICulture);

        /// <summary>
        /// The language code, e.g. "en"
        /// </summary>
        public string Language { get; }

        /// <summary>
        /// The country code, e.g. "US"
        /// </summary>
        public string Country { get; }

        #endregion
    }
}
