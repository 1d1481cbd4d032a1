using System.Xml.Serialization;

namespace ObvaVex.Components.Services
{
    /// <summary>
    /// Represents a class used to serialize registry data
    /// </summary>
    [XmlRoot("Registry")]
    public class RegistryData
    {
        /// <summary>
        /// Gets or sets the registry items
        /// </summary>
        [XmlElement("Item")]
        public RegistryItem[] Items { get; set; } = new RegistryItem[0];
    }
}
