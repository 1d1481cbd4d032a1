/*
 * Stand-in for Mono.Android (not served by any registry here): the app's compiled resources and package files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content.Res
{
    /// <summary>
    /// What an APK's resource table holds, read from the loaded assemblies: each assembly marked with
    /// <see cref="ResourceDesignerAttribute"/> brings its resource class (ids by type and name) and
    /// its resource files (embedded as res/&lt;type&gt;/&lt;name&gt;.xml or .png, names compared without case);
    /// the one marked as the application's also brings the package's other files (AndroidManifest.xml, assets/…).
    /// </summary>
    internal static class ResourceTable
    {
        #region Fields

        private static readonly object gate = new object();
        private static readonly HashSet<Assembly> read = new HashSet<Assembly>();
        private static readonly Dictionary<int, (Assembly Assembly, string Type, string Name)> byId = new Dictionary<int, (Assembly, string, string)>();
        private static readonly Dictionary<(string Type, string Name), int> byName = new Dictionary<(string, string), int>();
        private static Assembly application;

        #endregion

        #region Methods

        /// <summary>
        /// The XML of the resource <paramref name="id"/> of type <paramref name="type"/> (e.g. "layout").
        /// </summary>
        public static XDocument Xml(int id, string type)
        {
            using (var stream = Open(id, type, ".xml"))
                return XDocument.Load(stream);
        }

        /// <summary>
        /// The file of the resource <paramref name="id"/> of type <paramref name="type"/>, named with <paramref name="extension"/>.
        /// </summary>
        public static Stream Open(int id, string type, string extension)
        {
            var entry = Entry(id);
            if (!string.Equals(entry.Type, type, StringComparison.OrdinalIgnoreCase))
                throw new Resources.NotFoundException($"Resource ID #0x{id:x} is a {entry.Type}, not a {type}");
            string file = $"res/{type}/{entry.Name}{extension}";
            string resource = entry.Assembly.GetManifestResourceNames().FirstOrDefault(r => string.Equals(r, file, StringComparison.OrdinalIgnoreCase))
                ?? throw new Resources.NotFoundException($"File {file} of resource ID #0x{id:x} not found");
            return entry.Assembly.GetManifestResourceStream(resource);
        }

        /// <summary>
        /// The file <paramref name="name"/> of the app's package (its manifest, its assets/…), or null.
        /// </summary>
        public static Stream OpenPackageFile(string name)
        {
            Load();
            lock (gate)
                return application?.GetManifestResourceStream(name);
        }

        /// <summary>
        /// The id of the resource named by a reference such as "@+id/name" or "@layout/name".
        /// </summary>
        public static int Id(string reference)
        {
            var parts = reference.TrimStart('@', '+').Split('/');
            int id = Find(parts[1], parts[0]);
            return id != 0 ? id : throw new Resources.NotFoundException($"No resource {reference}");
        }

        /// <summary>
        /// The id of the resource <paramref name="name"/> of type <paramref name="type"/>, or 0.
        /// </summary>
        public static int Find(string name, string type)
        {
            Load();
            lock (gate)
                return byName.TryGetValue((type.ToLowerInvariant(), name.ToLowerInvariant()), out int id) ? id : 0;
        }

        /// <summary>
        /// The name of the resource <paramref name="id"/>, as its resource class writes it.
        /// </summary>
        public static string Name(int id) => Entry(id).Name;

        private static (Assembly Assembly, string Type, string Name) Entry(int id)
        {
            Load();
            lock (gate)
                return byId.TryGetValue(id, out var entry) ? entry : throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
        }

        internal static void Load()
        {
            lock (gate)
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && read.Add(a)))
                    foreach (var designer in assembly.GetCustomAttributes<ResourceDesignerAttribute>())
                    {
                        if (designer.IsApplication)
                            application = assembly;
                        foreach (var type in assembly.GetType(designer.FullName, true).GetNestedTypes())
                            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                                Add((int)field.GetValue(null), assembly, type.Name.ToLowerInvariant(), field.Name);
                    }
        }

        private static void Add(int id, Assembly assembly, string type, string name)
        {
            if (byId.TryGetValue(id, out var other) && (other.Type, other.Name) != (type, name))
                throw new InvalidOperationException($"Resource ID #0x{id:x} is both {other.Type}/{other.Name} and {type}/{name}");
            byId[id] = (assembly, type, name);
            byName[(type, name.ToLowerInvariant())] = id;
        }

        #endregion
    }
}
