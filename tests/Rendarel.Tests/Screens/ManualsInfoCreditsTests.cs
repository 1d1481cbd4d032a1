/*
 * The manuals, info and credits screens (ManualsListViewModel, HtmlManualViewModel, InfoViewModel,
 * CreditsViewModel) as the app opens them, on the mobile workspace of the controller stand-in with
 * the manuals of its package (Guide.pdf, help/index.htm).
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Applica.Resources;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.Resources;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Xunit;

namespace Rendarel.Tests.Screens
{
    /// <summary>
    /// Each test gets a new instance and so its own WorkspaceSession: the constructor opens the
    /// mobile workspace and Dispose closes it again.
    /// </summary>
    public sealed class ManualsInfoCreditsTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);

        /// <summary>
        /// A failed open fails the test here, before any screen model is resolved, because every
        /// test reads the open workspace.
        /// </summary>
        public ManualsInfoCreditsTests() => Assert.True(session.OpenMobile());

        public void Dispose()
        {
            // The mobile workspace is closed while the session it was opened on still exists, and
            // the session is disposed after it.
            session.CloseMobile();
            session.Dispose();
        }

        [Fact]
        public void TheManualsOfThePackageAreListed_AndAnHtmlManualShowsItsIndexPage()
        {
            var manuals = IoC.Instance.Resolve<ManualsListViewModel>();
            // Both sides are ordered by name, so the check holds whatever order the list model
            // gives: one document entry and one HTML entry.
            Assert.Equal(new[] { ("Guide", Manual.ManualType.Document), ("help", Manual.ManualType.Html) }, manuals.Manuals.Select(item => (item.Name, item.Manual.Type)).OrderBy(item => item.Name));
            var help = manuals.Manuals.Single(item => item.Name == "help");
            manuals.ExecuteOpenPDF(help);

            var page = IoC.Instance.Resolve<HtmlManualViewModel>();
            // The help entry's path is handed to the page model directly, as the list's open
            // command would do for an HTML manual.
            page.UpdateUrl(help.Manual.Path);
            Assert.False(page.ManageWebService);
            // WebContentUrl is a file URI here, and its local path must name a file that exists,
            // which fits ManageWebService being false.
            Assert.True(File.Exists(new Uri(page.WebContentUrl).LocalPath));
        }

        [Fact]
        public void TheInfoScreenShowsTheAppAndTheConnectedDevice_AndLeadsToTheCredits()
        {
            var info = IoC.Instance.Resolve<InfoViewModel>();
            Assert.Equal(ApplicaStrings.ApplicationInfo, info.PageTitle);
            // Looks a row up by its label; Single fails the test if the label is missing or
            // appears twice.
            string Device(string name) => info.DeviceInfos.Single(row => row.Name == name).Value;
            Assert.Equal(("0000000000ABCDEF", "M1", "Boiler package"), (Device(ApplicaStrings.SerialNumberAcu), Device(ApplicaStrings.MachineType), Device(ApplicaStrings.MeaningfulName)));
            Assert.Equal("1.0", info.ApplicaInfos.Single(row => row.Name == ApplicaStrings.Version).Value);

            // Switching to the device page must flip both selection flags and change the title.
            info.ChangePage.Execute(info.DevicePageIndex);
            Assert.True(info.IsDeviceInfoSelected && !info.IsApplicaInfoSelected);
            Assert.Equal(ApplicaStrings.DeviceInfo, info.PageTitle);
            // Only the click on the credits row is exercised; the test fails if it throws.
            info.ApplicaInfos.Single(row => row.Name == ComponentsStrings.Credits).OnClick();
        }
    }
}
