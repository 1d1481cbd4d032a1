/* Writes objects as JSON text or files (Newtonsoft.Json): indented, or compact with ToJson. */
using System.IO;
using Newtonsoft.Json;

namespace ObvaVex.Utils
{
    public static class JsonUtils
    {
        /// <summary>
        /// Gets the indented JSON of the object
        /// </summary>
        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.Indented);
        }

        /// <summary>
        /// Writes the indented JSON of the object to a file
        /// </summary>
        public static void SerializeObject(object value, string filePath)
        {
            File.WriteAllText(filePath, SerializeObject(value));
        }

        /// <summary>
        /// Gets the compact JSON of the object
        /// </summary>
        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.None);
        }

        /// <summary>
        /// Writes the compact JSON of the object to a file
        /// </summary>
        public static void ToJson(object value, string filePath)
        {
            File.WriteAllText(filePath, value.ToJson());
        }
    }
}
