/*
 * Tests that BaseRegistryService stores values through a subclass that keeps RegistryData as XML
 * in a temporary file, and that a fresh instance reading that file gets the values back with their
 * types. Path is static, so every FileRegistry in the test reads and writes one shared file. Saves
 * counts the Serialize calls, so the asserts can pin how many writes the set calls and the
 * BeginEdit/EndEdit pairs produce.
 */
using System.IO;
using System.Xml.Serialization;
using ObvaVex.Components.Services;
using Xunit;

namespace Rendarel.Tests.Components
{
    public class RegistryTests
    {
        /// <summary>Keeps the registry data in an XML file, as a device store would.</summary>
        private class FileRegistry : BaseRegistryService
        {
            public static string Path;
            public int Saves;
            private static readonly XmlSerializer Xml = new XmlSerializer(typeof(RegistryData));

            protected override RegistryData Deserialize()
            {
                // A missing file yields null, meaning an empty store rather than an error.
                if (!File.Exists(Path)) return null;
                using (var stream = File.OpenRead(Path)) return (RegistryData)Xml.Deserialize(stream);
            }
            protected override void Serialize(RegistryData data)
            {
                Saves++;
                using (var stream = File.Create(Path)) Xml.Serialize(stream, data);
            }
        }

        [Fact]
        public void StoresEncryptedValuesThatReloadTyped()
        {
            FileRegistry.Path = System.IO.Path.GetTempFileName();
            // GetTempFileName creates an empty file. Deleting it keeps the unique path with no
            // file, so the first Deserialize returns null instead of parsing empty XML, which
            // XmlSerializer rejects.
            File.Delete(FileRegistry.Path);
            var registry = new FileRegistry();
            Assert.True(registry.TrySetValue("Language", "it-IT"));
            registry.BeginEdit();
            registry.BeginEdit();
            registry.TrySetValue("Timeout", 1500);
            registry.TrySetValue("Remote", true);
            registry.EndEdit();
            Assert.Equal(1, registry.Saves);
            registry.EndEdit();
            Assert.Equal(2, registry.Saves);
            // Setting a key to the value it already holds returns false, and so does setting a
            // null value.
            Assert.False(registry.TrySetValue("Timeout", 1500));
            Assert.False(registry.TrySetValue<string>("Empty", null));

            // Neither the key nor the value appears in the raw file text, so entries are not
            // written to disk as plain text.
            string disk = File.ReadAllText(FileRegistry.Path);
            Assert.DoesNotContain("Language", disk);
            Assert.DoesNotContain("it-IT", disk);

            var reloaded = new FileRegistry();
            Assert.True(reloaded.TryGetValue("Language", out string language));
            Assert.Equal("it-IT", language);
            Assert.True(reloaded.TryGetValue("Timeout", out int timeout));
            Assert.Equal(1500, timeout);
            Assert.True(reloaded.TryGetValue("Remote", out bool remote) && remote);
            Assert.False(reloaded.TryGetValue("Missing", out int missing, 7));
            Assert.Equal(7, missing);
            // A value stored as a string, read back as int, fails and yields the given default of
            // -1. A missing key does the same with its default of 7.
            Assert.False(reloaded.TryGetValue("Language", out int wrongType, -1));
            Assert.Equal(-1, wrongType);
            Assert.True(reloaded.Remove("Language"));
            // A new instance reloading the file no longer finds the key, so Remove was written to
            // disk.
            Assert.False(new FileRegistry().TryGetValue("Language", out language));
        }
    }
}
