/*
 * Test helper: writes the app's settings file (Rendareltion.ini, where RendareltionSettings reads
 * it) for a test, e.g. to point a client at a stand-in, and puts back what was there on Dispose.
 * The tests that write it share the "Settings" collection.
 */
using System;
using System.IO;
using ObvaVex.Commissioning.DataModels;

namespace Rendarel.Tests
{
    public sealed class SettingsFile : IDisposable
    {
        private readonly string path = WorkspacePathsProvider.RendareltionSettingsPath;
        private readonly string previous;

        public SettingsFile(string text)
        {
            previous = File.Exists(path) ? File.ReadAllText(path) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        public void Dispose()
        {
            if (previous == null)
                File.Delete(path);
            else
                File.WriteAllText(path, previous);
        }
    }
}
