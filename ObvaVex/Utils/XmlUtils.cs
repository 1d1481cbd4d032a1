/*
 * XML serialization of plain data objects.
 */
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObvaVex.Utils
{
    public static class XmlUtils
    {
        /// <summary>
        /// Serializes the object to an XML document
        /// </summary>
        public static XDocument ToXml(object data)
        {
            var document = new XDocument();
            using (var writer = document.CreateWriter())
                new XmlSerializer(data.GetType()).Serialize(writer, data);
            return document;
        }

        /// <summary>
        /// Reads an object of the type from an XML file, or default if it is not one
        /// </summary>
        public static T FromXml<T>(string path)
        {
            try
            {
                using (var stream = File.OpenRead(path))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            catch (System.InvalidOperationException)
            {
                return default(T);
            }
        }
    }
}
