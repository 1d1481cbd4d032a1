/*
 * The languages of a 2CT file.
 */
using System.Collections.Generic;

namespace File2CFHelper.HighLevel.CT
{
    /// <summary>
    /// Languages of a 2CT file
    /// </summary>
    public class LanguagesDefinition
    {
        /// <summary>
        /// Gets the languages, by ISO name
        /// </summary>
        public Dictionary<string, LanguageDefinition> Languages { get; } = new Dictionary<string, LanguageDefinition>();
    }
}
