/*
 * The target definitions installed on the device: each *.tdef file of the targets folder is an INI
 * file whose [TARGET] section names the target.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObvaVex.Utils;

namespace ObvaVex.Targeting
{
    public static class TargetsInfoManager
    {
        /// <summary>
        /// Gets the installed targets by name, with the path of their definition
        /// </summary>
        public static IReadOnlyDictionary<string, string> Targets { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// Loads the definitions of the folder's targets
        /// </summary>
        public static void LoadTargetsInfo(string targetsDir)
        {
            Targets = (Directory.Exists(targetsDir) ? Directory.GetFiles(targetsDir, "*.tdef") : new string[0])
                .ToDictionary(path => new INIFile(path).GetField("TARGET", "Name", Path.GetFileNameWithoutExtension(path)));
        }
    }
}
