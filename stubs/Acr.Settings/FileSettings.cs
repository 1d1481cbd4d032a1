/*
 * Stand-in for the platform store behind Acr.Settings (not served by any registry): every value is
 * kept as JSON under its key in one JSON file, read at each Get and rewritten at each Set, so a
 * value set before a restart is found after it.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Acr.Settings
{
    /// <summary>
    /// Settings kept in a JSON file
    /// </summary>
    public class FileSettings : ISettings
    {
        private readonly object sync = new object();
        private readonly string path;

        public FileSettings(string path)
        {
            this.path = path;
        }

        public T Get<T>(string key, T defaultValue = default(T))
        {
            lock (sync)
                return Read().TryGetValue(key, out var json) ? JsonConvert.DeserializeObject<T>(json) : defaultValue;
        }

        public void Set<T>(string key, T value)
        {
            lock (sync)
            {
                var values = Read();
                values[key] = JsonConvert.SerializeObject(value);
                File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        private Dictionary<string, string> Read()
        {
            return File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }
    }
}
