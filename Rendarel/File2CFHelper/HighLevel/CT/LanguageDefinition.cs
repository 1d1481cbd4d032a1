/*
 * One language of a 2CT file ("Language" element).
 */
using System.Collections.Generic;

namespace File2CFHelper.HighLevel.CT
{
    /// <summary>
    /// Texts of one language
    /// </summary>
    public class LanguageDefinition
    {
        /// <summary>
        /// Gets or sets the ISO name of the language (e.g. "en")
        /// </summary>
        public string ISOName { get; set; }

        /// <summary>
        /// Gets the translated keys, by name
        /// </summary>
        public Dictionary<string, KeyDefinition> Keys { get; } = new Dictionary<string, KeyDefinition>();
    }
}
