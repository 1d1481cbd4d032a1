/*
 * The manifest of a product version's content package (manifest.json in the package), also the
 * shape of the package information kept beside the version folder after a download.
 */
using System.IO;
using Newtonsoft.Json;

namespace ObvaVex.Commissioning.DataModels
{
    /// <summary>
    /// Manifest of a content package.
    /// </summary>
    public class ProductManifest
    {
        public string OemID { get; set; }

        public string ProjectID { get; set; }

        public string ProjectVersion { get; set; }

        public string MachineCode { get; set; }

        /// <summary>
        /// Gets or sets the revision of the package (a whole number; a newer package has a greater one).
        /// </summary>
        public string PackageRevision { get; set; }

        /// <summary>
        /// Gets or sets the name of the package shown to the user.
        /// </summary>
        public string PackageMeaningufulName { get; set; }

        /// <summary>
        /// Loads a manifest (JSON) from a file.
        /// </summary>
        /// <param name="path">The path of the file.</param>
        /// <returns>The manifest, or null if the file is missing or is not a manifest.</returns>
        public static ProductManifest Load(string path)
        {
            try
            {
                return File.Exists(path) ? JsonConvert.DeserializeObject<ProductManifest>(File.ReadAllText(path)) : null;
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
