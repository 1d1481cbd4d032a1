/*
 * One translation of a 2CT key ("Translation" element).
 */
namespace File2CFHelper.HighLevel.CT
{
    /// <summary>
    /// A translation of a text
    /// </summary>
    public class TranslationDefinition
    {
        /// <summary>
        /// Gets or sets the translated text
        /// </summary>
        public string Description { get; set; }
    }
}
