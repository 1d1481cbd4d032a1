/*
 * Builds and caches the list of UI languages the app offers, then applies one of them as the UI
 * culture. The list holds en-US, the built-in languages whose prefix matches the system language,
 * and any entries from the EnableLanguages setting. SetLanguage reads this cached list, and
 * building it resolves a LanguageService through IoC. Such a service must therefore be registered
 * before the first use of the list.
 */
using ObvaVex;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Rendarel.Services
{
    /// <summary>
    /// Define the language service to use.
    /// </summary>
    public abstract class LanguageService
    {
        /// <summary>
        /// Lazily built cache shared by all callers. It maps a normalized culture name to its
        /// native display name and is never rebuilt once filled.
        /// </summary>
        private static Dictionary<string, string> managedLanguages = null;

        /// <summary>
        /// Returns the available managed languages.
        /// </summary>
        protected static Dictionary<string, string> ManagedLanguages
        {
            get
            {
                if (managedLanguages is null)
                {
                    managedLanguages = new Dictionary<string, string>();
                    // Only en-US and the entries sharing the system language's prefix survive the
                    // filter below. For example, a system language of "it-IT" leaves "en-US" and
                    // "it-IT".
                    var allManagedLanguages = new string[] { "en-US", "it-IT", "ru-RU", "pl-PL", "de-DE", "zh-CN", "es-ES", "fr-FR", "ko-KR", "pt-PT" };

                    //adapt the available languages to the current language
                    allManagedLanguages = allManagedLanguages.Where(l => l.Equals("en-US") || l.StartsWith(IoC.Instance.Resolve<LanguageService>().GetSystemLanguage().Split('-').First(), StringComparison.InvariantCultureIgnoreCase)).ToArray();

                    //merge with additional enabled languages
                    if (!string.IsNullOrWhiteSpace(Utils.RendareltionSettings.EnableLanguages))
                    {
                        // EnableLanguages is a comma-separated list of culture names. Duplicates
                        // it adds are dropped by the key check below.
                        allManagedLanguages = allManagedLanguages.Concat(Utils.RendareltionSettings.EnableLanguages.Split(',')).ToArray();
                    }

                    //add to the dictionary
                    foreach (var l in allManagedLanguages)
                    {
                        CultureInfo cultureInfo;
                        // A name that CultureInfo rejects is skipped and does not stop the loop.
                        try
                        {
                            cultureInfo = new CultureInfo(l);
                        }
                        catch { continue; }

                        // Keys use cultureInfo.Name, so spellings that differ only in case
                        // collapse to one entry.
                        if (!managedLanguages.Keys.Contains(cultureInfo.Name))
                        {
                            // The display text is the part of the native name before "(". For
                            // example, "English (United States)" becomes "English " with its
                            // trailing space.
                            managedLanguages.Add(cultureInfo.Name, cultureInfo.NativeName.Split('(').First());
                        }
                    }
                }
                return managedLanguages;
            }
        }
        /// <summary>
        /// Returns the languages available in the current Device.
        /// </summary>
        public static string[] ManagedLanguagesKeys
        {
            get
            {
                // Keys and Values are both sorted by display name, so the same index in each array
                // refers to the same language.
                return ManagedLanguages.OrderBy(item => item.Value).Select(item => item.Key).ToArray();
            }
        }
        /// <summary>
        /// Returns the languages available in the current Device.
        /// </summary>
        public static string[] ManagedLanguagesValues
        {
            get
            {
                return ManagedLanguages.OrderBy(item => item.Value).Select(item => item.Value).ToArray();
            }
        }
        /// <summary>
        /// Sets the culture used by the App. Falls back to EN-US.
        /// </summary>
        /// <param name="language"></param>
        public static void SetLanguage(string language)
        {
            // Number and date formatting always use en-US; only the UI culture follows the chosen
            // language.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            // An exact key match wins, then the first key sharing the language prefix, then en-US.
            // For example, "it-CH" picks "it-IT" and "ja-JP" falls back to "en-US". A null
            // language throws.
            CultureInfo.DefaultThreadCurrentUICulture = ManagedLanguagesKeys.Any(l => l.StartsWith(language.Split('-').First(), StringComparison.InvariantCultureIgnoreCase)) ?
                new CultureInfo(ManagedLanguagesKeys.FirstOrDefault(l => l.Equals(language)) ?? ManagedLanguagesKeys.FirstOrDefault(l => l.StartsWith(language.Split('-').First(), StringComparison.InvariantCultureIgnoreCase))) : new CultureInfo("en-US");
        }
        /// <summary>
        /// Implementations return a tag such as "it-IT"; only the part before "-" is used to filter
        /// the list.
        /// </summary>
        public abstract string GetSystemLanguage();
    }
}
