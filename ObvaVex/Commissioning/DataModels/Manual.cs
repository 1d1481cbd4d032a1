/*
 * A manual of the product found in its documents folder.
 */
namespace ObvaVex.Commissioning.DataModels
{
    public class Manual
    {
        public enum ManualType
        {
            PDF,
            HTML,

            // other spellings of the types above
            Document = PDF,
            Html = HTML,
        }

        public string Name { get; set; }

        /// <summary>
        /// The PDF file, or the folder of the HTML pages
        /// </summary>
        public string Path { get; set; }

        public ManualType Type { get; set; }
    }
}
