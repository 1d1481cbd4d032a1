/*
 * Stand-in for Mono.Android (not served by any registry here): a language and country.
 */
using System.Globalization;

namespace Java.Util
{
    /// <summary>
    /// A language and country, such as it (Italian) and IT (Italy).
    /// </summary>
    public sealed class Locale : Lang.Object
    {
        #region Fields

        private static Locale current;

        #endregion

        #region Constructors

        public Locale(string language, string country)
        {
            Language = language;
            Country = country;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The device's language, set in its settings: at first the one of this machine's user
        /// (English of the United States when the machine has none).
        /// </summary>
        public static Locale Default
        {
            get => current ?? (current = FromCulture(CultureInfo.CurrentUICulture));
            set => current = value;
        }

        /// <summary>
        /// The ISO 639 language code, lower case.
        /// </summary>
        public string Language { get; }

        /// <summary>
        /// The ISO 3166 country code, upper case (empty when none).
        /// </summary>
        public string Country { get; }

        #endregion

        #region Methods

        private static Locale FromCulture(CultureInfo culture)
        {
            if (culture.Equals(CultureInfo.InvariantCulture))
                return new Locale("en", "US");
            string[] parts = culture.Name.Split('-');
            return new Locale(parts[0], parts.Length > 1 ? parts[parts.Length - 1].ToUpperInvariant() : "");
        }

        #endregion
    }
}
