/*
 * An INI file: [sections] of key = value lines (';' and '#' start comments), read from a file or
 * built, and written back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ObvaVex.Utils
{
    /// <summary>
    /// An INI file
    /// </summary>
    public class INIFile
    {
        #region Fields / Attributes

        private readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructors

        /// <summary>
        /// Makes an empty INI file
        /// </summary>
        public INIFile()
        {
        }

        /// <summary>
        /// Reads the INI file at <paramref name="path"/> (none: an empty INI file)
        /// </summary>
        public INIFile(string path)
        {
            if (path != null)
                Load(path);
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets or sets the encoding of the file
        /// </summary>
        public Encoding Encoding { get; set; } = Encoding.UTF8;

        #endregion

        #region Methods

        /// <summary>
        /// Reads the sections and keys of the file at <paramref name="path"/>
        /// </summary>
        public void Load(string path)
        {
            var section = Section("");
            foreach (var raw in File.ReadAllLines(path, Encoding))
            {
                var line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = Section(line.Substring(1, line.Length - 2).Trim());
                    continue;
                }
                var equal = line.IndexOf('=');
                if (equal > 0 && !line.StartsWith(";") && !line.StartsWith("#"))
                    section[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Trim();
            }
        }

        /// <summary>
        /// Adds a section, if the file has none of that name
        /// </summary>
        public void Add(string section) => Section(section);

        /// <summary>
        /// Sets a key of a section
        /// </summary>
        public void Add(string section, string key, string value) => Section(section)[key] = value;

        /// <summary>
        /// Writes the file to <paramref name="path"/>
        /// </summary>
        public void Save(string path)
        {
            var text = new StringBuilder();
            foreach (var section in sections.Where(item => item.Key != "" || item.Value.Count > 0))
            {
                if (section.Key != "")
                    text.AppendLine($"[{section.Key}]");
                foreach (var key in section.Value)
                    text.AppendLine($"{key.Key} = {key.Value}");
            }
            File.WriteAllText(path, text.ToString(), Encoding);
        }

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

        private Dictionary<string, string> Section(string name)
        {
            if (!sections.TryGetValue(name, out var section))
                section = sections[name] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            return section;
        }

        #endregion
    }
}
