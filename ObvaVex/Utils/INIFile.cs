/*
 * A read-only INI file: [sections] of key = value lines (';' and '#' start comments).
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ObvaVex.Utils
{
    /// <summary>
    /// A read-only INI file
    /// </summary>
    public class INIFile
    {
        #region Fields / Attributes

        private readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructors

        /// <summary>
        /// Reads the INI file at <paramref name="path"/>
        /// </summary>
        public INIFile(string path)
        {
            var section = sections[""] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    var name = line.Substring(1, line.Length - 2).Trim();
                    if (!sections.TryGetValue(name, out section))
                        section = sections[name] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    continue;
                }
                var equal = line.IndexOf('=');
                if (equal > 0 && !line.StartsWith(";") && !line.StartsWith("#"))
                    section[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Trim();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the value of a key converted to <typeparamref name="T"/>, or the default when the
        /// section or the key is missing (booleans also read 1 and 0)
        /// </summary>
        public T GetField<T>(string section, string key, T defaultValue)
        {
            if (!sections.TryGetValue(section, out var keys) || !keys.TryGetValue(key, out var value))
                return defaultValue;
            if (typeof(T) == typeof(bool) && (value == "0" || value == "1"))
                return (T)(object)(value == "1");
            return value.ChangeType<T>();
        }

        #endregion
    }
}
