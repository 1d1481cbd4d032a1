/*
 * One translated text of a 2CT language ("Key" element).
 */
using System.Collections.Generic;

namespace File2CFHelper.HighLevel.CT
{
    /// <summary>
    /// A text and its translations
    /// </summary>
    public class KeyDefinition
    {
        /// <summary>
        /// Gets or sets the name of the text (e.g. the variable name)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the translations, by id, in file order
        /// </summary>
        public Dictionary<string, TranslationDefinition> Translations { get; set; }
    }
}
