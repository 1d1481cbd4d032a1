/*
 * The content packages of the product versions, kept under the cloud cache folder: asks the content
 * manager (ContentManagerApi) for the newest package revision of a product version and downloads the
 * package into the version's folders. The manifest of the last download is kept in the package
 * information file beside the version folder; its revision is the local one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using ObvaVex.CloudServices;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Resources;
using ObvaVex.Components.Services;
using ObvaVex.Utils;

namespace ObvaVex.Commissioning
{
    /// <summary>
    /// Provides the content packages of the product versions.
    /// </summary>
    public static class WorkspacePackageProvider
    {
        public const string CATEGORY_CLONING = "cloning";
        public const string CATEGORY_CONFIGURATIONS = "configurations";
        public const string CATEGORY_CWEB = "cweb";
        public const string CATEGORY_DOCS = "docs";
        public const string CATEGORY_FIRMWARE = "firmware";
        public const string CATEGORY_I18N = "i18n";
        public const string CATEGORY_LOGO = "logo";
        public const string CATEGORY_MULTISTATE = "multistate";
        public const string CATEGORY_PROFILES = "profiles";
        public const string CATEGORY_VARIABLES_MODEL = "variables";

        /// <summary>
        /// Downloads the package of the product version into the paths' folders when the content server holds a newer revision
        /// than the local one, or always when forced.
        /// </summary>
        /// <param name="paths">The paths of the product version.</param>
        /// <param name="operation">The operation that shows the progress.</param>
        /// <param name="force">True to download even if the local package is up to date.</param>
        /// <param name="idiom">The device idiom (the cweb pages wanted).</param>
        /// <param name="categoryTarget">The application the content is for.</param>
        /// <param name="categories">The categories to download.</param>
        /// <param name="languages">The languages to download.</param>
        /// <param name="environment">The cloud environment.</param>
        /// <param name="tenant">The cloud tenant.</param>
        /// <param name="token">The access token.</param>
        /// <returns>The error text, or null on success.</returns>
        public static string EnsureWorkspacePackage(WorkspacePathsProvider paths, LoadingOperation operation, bool force, string idiom, string categoryTarget, string[] categories, string[] languages, string environment, string tenant, string token)
        {
            string error = GetCloudRevision(paths, environment, tenant, token, out int cloudRevision, out string packageInfo);
            if (error != null || (!force && cloudRevision <= GetLocalRevision(paths)))
            {
                return error;
            }

            operation?.PushState(null, CommissioningStrings.DownloadingContentPackage);
            try
            {
                using (HttpResponseMessage response = ContentManagerApi.GetPackage(paths, idiom, categoryTarget, categories, languages, environment, tenant, token).Result)
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        return string.Format(CommissioningStrings.ContentPackageNotUpdated, (int)response.StatusCode, response.ReasonPhrase);
                    }

                    Extract(Download(response, operation), paths.VersionFolder, categories);
                    File.WriteAllText(paths.PackageInfoFilePath, packageInfo);
                    return null;
                }
            }
            catch (Exception ex)
            {
                return string.Format(CommissioningStrings.ContentPackageNotUpdated, ex.GetType().Name, ex.GetBaseException().Message);
            }
            finally
            {
                operation?.PopState();
            }
        }

        /// <summary>
        /// Tells whether the content server holds a newer package of the product version than the local one.
        /// </summary>
        /// <param name="path">The paths of the product version.</param>
        /// <param name="cloudRevision">The revision on the content server (0 if unknown).</param>
        /// <param name="environment">The cloud environment.</param>
        /// <param name="tenant">The cloud tenant.</param>
        /// <param name="token">The access token.</param>
        /// <returns>True if a newer package is available.</returns>
        public static bool UpdateAvailable(WorkspacePathsProvider path, out int cloudRevision, string environment, string tenant, string token)
        {
            return GetCloudRevision(path, environment, tenant, token, out cloudRevision, out _) == null && cloudRevision > GetLocalRevision(path);
        }

        /// <summary>
        /// Gets the paths of the product versions whose packages are under the cloud cache folder.
        /// </summary>
        /// <returns>The paths, one per version folder.</returns>
        public static IEnumerable<WorkspacePathsProvider> GetAllLocalManagedPaths()
        {
            if (!Directory.Exists(CommissioningConstants.CloudCacheDir))
            {
                return Enumerable.Empty<WorkspacePathsProvider>();
            }

            return (from oem in Directory.GetDirectories(CommissioningConstants.CloudCacheDir)
                    from product in Directory.GetDirectories(oem)
                    from version in Directory.GetDirectories(product)
                    let parts = Path.GetFileName(version).Split(new[] { WorkspacePathsProvider.MACHINE_CODE_SEPARATOR }, 2)
                    select CreatePaths(Path.GetFileName(oem), Path.GetFileName(product), parts[0], parts.Length > 1 ? parts[1] : null)).ToList();
        }

        private static WorkspacePathsProvider CreatePaths(string oemId, string productId, string version, string machineCode)
        {
            var paths = new WorkspacePathsProvider { AppFolder = CommissioningConstants.CloudCacheDir };
            paths.SetProductPath(oemId, productId, version, machineCode);
            return paths;
        }

        // The revision of the last download, or -1 without one
        private static int GetLocalRevision(WorkspacePathsProvider paths)
        {
            ProductManifest manifest = ProductManifest.Load(paths.PackageInfoFilePath) ?? ProductManifest.Load(paths.ManifestFilePath);
            return int.TryParse(manifest?.PackageRevision, out int revision) ? revision : -1;
        }

        // Asks the content server for the package's manifest; gives the error text, or null
        private static string GetCloudRevision(WorkspacePathsProvider paths, string environment, string tenant, string token, out int revision, out string packageInfo)
        {
            revision = 0;
            packageInfo = null;
            using (HttpResponseMessage response = ContentManagerApi.GetPackageInfo(paths, environment, tenant, token).Result)
            {
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return string.Format(CommissioningStrings.ContentPackageNotUpdated, (int)response.StatusCode, response.ReasonPhrase);
                }

                packageInfo = response.Content.ReadAsStringAsync().Result;
                try
                {
                    return int.TryParse(JsonConvert.DeserializeObject<ProductManifest>(packageInfo)?.PackageRevision, out revision) ? null : CommissioningStrings.InvalidPackageRevision;
                }
                catch (JsonException)
                {
                    return CommissioningStrings.InvalidPackageRevision;
                }
            }
        }

        private static MemoryStream Download(HttpResponseMessage response, LoadingOperation operation)
        {
            long total = response.Content.Headers.ContentLength ?? 0;
            var package = new MemoryStream();
            using (Stream stream = response.Content.ReadAsStreamAsync().Result)
            {
                var chunk = new byte[81920];
                for (int read; (read = stream.Read(chunk, 0, chunk.Length)) > 0;)
                {
                    package.Write(chunk, 0, read);
                    operation?.UpdateProgress(package.Length, total);
                }
            }

            package.Position = 0;
            return package;
        }

        // The downloaded categories replace the local ones
        private static void Extract(Stream package, string versionFolder, string[] categories)
        {
            using (var archive = new ZipArchive(package, ZipArchiveMode.Read))
            {
                foreach (string category in categories ?? new string[0])
                {
                    string folder = PathUtils.Combine(versionFolder, category);
                    if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                    }
                }

                foreach (ZipArchiveEntry entry in archive.Entries.Where(entry => entry.Name.Length > 0))
                {
                    string file = PathUtils.Combine(versionFolder, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    using (Stream source = entry.Open())
                    using (FileStream target = File.Create(file))
                    {
                        source.CopyTo(target);
                    }
                }
            }
        }
    }
}
