/*
 * The content packages through WorkspacePackageProvider (update check and download) and the extra
 * upload through ContentManagerApi, against the content server stand-in that the app's settings
 * file (at the path the app computes) points at.
 */
using System;
using System.IO;
using System.Net;
using ContentServer;
using Newtonsoft.Json;
using ObvaVex.CloudServices;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.Services;
using Xunit;

namespace Rendarel.Tests.Content
{
    /// <summary>
    /// xUnit runs tests in the "Settings" collection one at a time, since each one rewrites the
    /// app's settings file.
    /// </summary>
    [Collection("Settings")]
    public sealed class ContentTests : IDisposable
    {
        /// <summary>
        /// The settings path is static and belongs to the app, not the test. The constructor
        /// rewrites the file, and Dispose puts the earlier text back or deletes the file if there
        /// was none.
        /// </summary>
        private static readonly string Settings = WorkspacePathsProvider.RendareltionSettingsPath;
        private readonly string root = Directory.CreateTempSubdirectory("content").FullName;
        /// <summary>
        /// Field initializers run before the constructor body rewrites the file, so this holds the
        /// text from before the test, or null when no file existed.
        /// </summary>
        private readonly string savedSettings = File.Exists(Settings) ? File.ReadAllText(Settings) : null;
        private readonly ContentServerStandIn server;
        private readonly WorkspacePathsProvider paths = new WorkspacePathsProvider();

        public ContentTests()
        {
            // The server serves files from root/server and stores uploads under root/uploads. Both
            // sit inside the temporary root that Dispose deletes.
            server = new ContentServerStandIn(Path.Combine(root, "server"), Path.Combine(root, "uploads"), 0);
            // The settings hold only a CONTENT section whose BaseURL points at this server.
            WriteSettings($"[CONTENT]\nBaseURL = {server.BaseURL}\n");
            paths.AppFolder = Path.Combine(root, "app");
            // Publish builds the server folder from paths.OemId, paths.ProductId and the version
            // joined to the machine code, giving "1.2_X1".
            paths.SetProductPath(Guid.NewGuid(), Guid.NewGuid(), "1.2", "X1");
        }

        public void Dispose()
        {
            server.Dispose();
            if (savedSettings == null)
                File.Delete(Settings);
            else
                File.WriteAllText(Settings, savedSettings);
            Directory.Delete(root, true);
        }

        private static void WriteSettings(string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Settings));
            File.WriteAllText(Settings, text);
        }

        // Puts a revision of the product version's package on the server (environment TEST)
        private string Publish(int revision, params string[] files)
        {
            var folder = Path.Combine(root, "server", "TEST", paths.OemId, paths.ProductId, "1.2_X1");
            // The folder is cleared first, so a revision holds only the files passed. Publishing
            // revision 2 with a.stprofile alone therefore removes b.stprofile from the server.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            foreach (var file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                // Each file's text is "r" plus the revision, so the asserts can tell which
                // revision a downloaded file came from.
                File.WriteAllText(Path.Combine(folder, file), $"r{revision}");
            }
            File.WriteAllText(Path.Combine(folder, "manifest.json"), JsonConvert.SerializeObject(new ProductManifest { PackageRevision = revision.ToString(), MachineCode = "X1" }));
            return folder;
        }

        /// <summary>
        /// Requests the mobile UI, three categories and the "it" language from the TEST
        /// environment. The result is null on success and an error text otherwise.
        /// </summary>
        private string Ensure() => WorkspacePackageProvider.EnsureWorkspacePackage(paths, new LoadingOperation(), false, "mobile", "controlla",
            new[] { WorkspacePackageProvider.CATEGORY_PROFILES, WorkspacePackageProvider.CATEGORY_CWEB, WorkspacePackageProvider.CATEGORY_MULTISTATE },
            new[] { "it" }, "TEST", "tenant", "token");

        [Fact]
        public void ANewerRevisionOnTheServerIsReported_AndDownloadedIntoTheWorkspacePaths()
        {
            Publish(1, "profiles/a.stprofile", "profiles/b.stprofile", "cweb/mobile/index.htm", "cweb/desktop/index.htm",
                "multistate/descr.csv", "multistate/descr_it.csv", "multistate/descr_de.csv", "docs/manual.pdf");
            // Only the requested parts arrive: profiles, the mobile UI, and the base and Italian
            // multistate files. The desktop UI, the German file and the documents stay behind.
            Assert.Null(Ensure());
            Assert.Equal("r1", File.ReadAllText(Path.Combine(paths.ProfilesFolder, "a.stprofile")));
            Assert.True(File.Exists(Path.Combine(paths.UIMobileFolder, "index.htm")) && File.Exists(Path.Combine(paths.MultistateFolder, "descr_it.csv")));
            Assert.False(Directory.Exists(paths.UIDesktopFolder) || File.Exists(Path.Combine(paths.MultistateFolder, "descr_de.csv")) || Directory.Exists(paths.DocumentsFolder));
            // After the download the local revision equals the server's, so no update is reported.
            Assert.False(WorkspacePackageProvider.UpdateAvailable(paths, out var revision, "TEST", "tenant", "token"));

            Publish(2, "profiles/a.stprofile");
            Assert.True(WorkspacePackageProvider.UpdateAvailable(paths, out revision, "TEST", "tenant", "token"));
            Assert.Equal(2, revision);
            // Nothing is published under PROD, so the same revision is not reported there.
            Assert.False(WorkspacePackageProvider.UpdateAvailable(paths, out _, "PROD", "tenant", "token"));
            Assert.Null(Ensure());
            Assert.Equal("r2", File.ReadAllText(Path.Combine(paths.ProfilesFolder, "a.stprofile")));
            // b.stprofile is gone after the second download, so the profiles folder is replaced
            // rather than merged.
            Assert.False(File.Exists(Path.Combine(paths.ProfilesFolder, "b.stprofile")));
            // The package info file records the revision, and the manifest file keeps the machine
            // code from manifest.json.
            Assert.Equal("2", ProductManifest.Load(paths.PackageInfoFilePath).PackageRevision);
            Assert.Equal("X1", ProductManifest.Load(paths.ManifestFilePath).MachineCode);
            Assert.False(WorkspacePackageProvider.UpdateAvailable(paths, out _, "TEST", "tenant", "token"));
        }

        [Fact]
        public void AnExtraUploadIsStoredOnTheServer()
        {
            var file = Path.Combine(root, "crash.txt");
            File.WriteAllText(file, "stack");
            // Result blocks until the upload completes, and the using block disposes the response.
            using (var response = ContentManagerApi.ExtraUpload(file, "crash-logs/crash.txt").Result)
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                // On success the response echoes the remote path that was given.
                Assert.Equal("crash-logs/crash.txt", JsonConvert.DeserializeObject<ExtraUploadResponse>(response.Content.ReadAsStringAsync().Result).Success);
            }
            Assert.Equal("stack", File.ReadAllText(Path.Combine(root, "uploads", "crash-logs", "crash.txt")));
        }

        [Fact]
        public void WithoutAServerAddressOrAServer_AnErrorTextComesBack_AndNothingIsWritten()
        {
            Publish(1, "profiles/a.stprofile");
            WriteSettings("[CONTENT]\n");
            // With no BaseURL the error text names the missing key.
            Assert.Contains("BaseURL", Ensure());
            WriteSettings($"[CONTENT]\nBaseURL = {server.BaseURL}\n");
            // Once the server is stopped the address no longer answers, so both the download and
            // the update check fail.
            server.Dispose();
            Assert.NotNull(Ensure());
            Assert.False(WorkspacePackageProvider.UpdateAvailable(paths, out _, "TEST", "tenant", "token"));
            // VersionFolder is absent, so the failed attempts created no workspace files.
            Assert.False(Directory.Exists(paths.VersionFolder));
        }
    }
}
