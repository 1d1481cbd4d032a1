/*
 * One persisted registry entry, with Key written as an XML attribute and Value as the element's
 * text. BaseRegistryService puts the encrypted key in Key and the dictionary's stored string in
 * Value.
 */
using System.Xml.Serialization;

namespace ObvaVex.Components.Services
{
    /// <summary>
    /// Represents a class used to serialize a <see cref="IRegistryService"/> item
    /// </summary>
    public class RegistryItem
    {
        /// <summary>
        /// Gets or sets the value key
        /// </summary>
        [XmlAttribute]
        public string Key { get; set; }
        /// <summary>
        /// Gets or sets the value
        /// </summary>
        [XmlText]
        public string Value { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create items when reading.
        /// </summary>
        public RegistryItem()
        {
        }
        public RegistryItem(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
