/*
 * Returns the default Java locale as language-country, such as "en-US"; a locale with no country
 * gives "en-".
 */
using Rendarel.Services;
using Android.Runtime;

namespace Rendarel.Droid.Services
{
    public class DroidLanguageService : LanguageService
    {

        public override string GetSystemLanguage()
        {
            var locale = Java.Util.Locale.Default;

            return locale.Language + "-" + locale.Country;
        }
    }
}
