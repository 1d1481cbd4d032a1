/*
 * The content packages screen (PacketsManagerViewModel) as the app opens it: the product version in
 * the local cache, whose package on the content stand-in was never downloaded, is listed, downloaded
 * from its menu and deleted.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObvaVex;
using ObvaVex.Components.Resources;
using Rendarel.Resources;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Rendarel.ViewModels.DataModel;
using Xunit;

namespace Rendarel.Tests.Screens
{
    /// <summary>
    /// Unlike most screen tests, this one never opens a mobile workspace, so Dispose only disposes
    /// the session.
    /// </summary>
    public sealed class PacketsManagerTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);

        public void Dispose() => session.Dispose();

        [Fact]
        public void ALocalPackageIsListedWithItsUpdate_DownloadedFromItsMenu_AndDeleted()
        {
            var packages = IoC.Instance.Resolve<PacketsManagerViewModel>();
            // Each refresh replaces the row adapter, so Listed waits up to ten seconds for exactly
            // one row that is a different object from previous; with null, any single row counts.
            // On a timeout Single throws, or it returns the old row and the later asserts fail.
            ManifestPackageAdapter Listed(ManifestPackageAdapter previous)
            {
                SpinWait.SpinUntil(() => packages.PackageList.Count == 1 && packages.PackageList[0] != previous, 10000); // the list of the last refresh
                return packages.PackageList.Single();
            }
            // InitListAsync is not awaited; Listed polls the list for its result.
            packages.InitListAsync();
            ManifestPackageAdapter package = Listed(null);
            Assert.True(package.IsUpdateAvailable);
            // An update is available but there is no revision yet, because the package is listed
            // from the local cache and has never been downloaded.
            Assert.Null(package.Revision);
            Assert.Equal(new[] { ComponentsStrings.Download, RendarelStrings.Delete }, package.GetMenuActions(package).Keys);

            package.GetMenuActions(package)[ComponentsStrings.Download](package);
            package = Listed(package);
            // After the download, the new adapter carries revision "1" and no pending update.
            Assert.Equal("1", package.Revision);
            Assert.False(package.IsUpdateAvailable);
            Assert.Equal("Boiler package", package.Title);
            // The version folder is read before the delete so that its removal can be checked
            // afterwards.
            string folder = package.PackageAdapterList.Single().PathProvider.VersionFolder;
            Assert.True(File.Exists(Path.Combine(folder, "docs", "Guide.pdf")));

            package.GetMenuActions(package)[RendarelStrings.Delete](package);
            // The delete only proceeds once its confirmation dialog is answered.
            session.Confirm(RendarelStrings.DeleteConfirmation);
            Assert.True(SpinWait.SpinUntil(() => packages.PackageList.Count == 0 && !Directory.Exists(folder), 10000));
            // Beyond the version folder being gone, its parent folder must hold no leftover files.
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(folder)));
        }
    }
}
