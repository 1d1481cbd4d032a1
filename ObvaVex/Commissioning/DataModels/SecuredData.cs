/*
 * The file form of the product's data files (.stprofile, .stconfiguration, .stclone, cloning
 * Parameters.xml): the object's JSON document, either plain or secured. The secured form is the
 * base64 text of the JSON encrypted with AES-256 (CryptographyUtils) under the format's own key, so
 * that a file edited by hand is refused instead of giving wrong values to a device.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using ObvaVex.Utils;

namespace ObvaVex.Commissioning.DataModels
{
    public static class SecuredData<T> where T : class
    {
        private const string FORMAT_KEY = "ObvaVex.Commissioning.SecuredData";

        /// <summary>
        /// Reads the object from a plain or secured file; null if the file is missing or not valid
        /// </summary>
        public static T Load(string path)
        {
            try
            {
                return Parse(File.ReadAllText(path));
            }
            catch (IOException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the object from the content of a plain or secured file; null if it is not valid
        /// </summary>
        public static T Parse(string content)
        {
            try
            {
                string text = content.Trim();
                if (!text.StartsWith("{"))
                    text = CryptographyUtils.AesDecrypt(text, FORMAT_KEY);
                return JsonConvert.DeserializeObject<T>(text);
            }
            catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is System.Security.Cryptography.CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the object to a file, in the secured form or as plain JSON
        /// </summary>
        public static void Save(T data, string path, bool secured)
        {
            string text = JsonConvert.SerializeObject(data, Formatting.Indented);
            DirectoryUtils.CreateDirIfNeeded(Path.GetDirectoryName(path));
            File.WriteAllText(path, secured ? CryptographyUtils.AesEncrypt(text, FORMAT_KEY) : text);
        }
    }
}
