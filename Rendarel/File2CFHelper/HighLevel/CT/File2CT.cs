/*
 * A 2CT file: the translations of a 2CF application's texts, read as XML:
 *   <File2CT>
 *     <Language ISOName="en">
 *       <Key Name="SetPoint">                      (Name: the variable or text name)
 *         <Translation Id="short" Description="Set point"/>   (one or more, in file order)
 *       </Key>
 *     </Language>
 *   </File2CT>
 */
using System.Linq;
using System.Xml.Linq;

namespace File2CFHelper.HighLevel.CT
{
    /// <summary>
    /// Content of a 2CT file
    /// </summary>
    public class File2CT
    {
        /// <summary>
        /// Gets the languages of the file
        /// </summary>
        public LanguagesDefinition LanguagesDefinition { get; } = new LanguagesDefinition();

        /// <summary>
        /// Reads the file; a malformed one throws
        /// </summary>
        public void Load(string path)
        {
            LanguagesDefinition.Languages.Clear();
            foreach (var language in XDocument.Load(path).Root.Elements("Language"))
            {
                var definition = new LanguageDefinition { ISOName = (string)language.Attribute("ISOName") };
                foreach (var key in language.Elements("Key"))
                {
                    definition.Keys.Add((string)key.Attribute("Name"), new KeyDefinition
                    {
                        Name = (string)key.Attribute("Name"),
                        Translations = key.Elements("Translation").ToDictionary(t => (string)t.Attribute("Id") ?? string.Empty,
                            t => new TranslationDefinition { Description = (string)t.Attribute("Description") })
                    });
                }
                LanguagesDefinition.Languages.Add(definition.ISOName, definition);
            }
        }
    }
}
