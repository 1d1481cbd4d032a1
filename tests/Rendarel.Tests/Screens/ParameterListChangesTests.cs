/*
 * The parameter list and the changes list (VariableListViewModel, FilterViewModel, ChangesListViewModel)
 * as the app opens them: on the mobile workspace of the controller stand-in (search, tags), and on that
 * of an NFC tag, whose edited values wait for the changes list. The parameter dialog that edits a value
 * is the Android layer's (DroidDialogOpener): the person's edit is its call, SetParameterValue.
 */
using System;
using System.IO;
using System.Linq;
using ObvaVex;
using ObvaVex.Mobile.NFC;
using Rendarel.DataModels.NFC;
using Rendarel.NFC;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views;
using Xamarin.Forms;
using Xunit;

namespace Rendarel.Tests.Screens
{
    public sealed class ParameterListChangesTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);

        public void Dispose()
        {
            session.CloseMobile();
            session.Dispose();
        }

        /// <summary>The view model of the page on top of the app's navigation; the page on screen, as its renderer tells it.</summary>
        public static object Shown()
        {
            Page page = ((NavigationPage)((MainMasterDetailPage)Application.Current.MainPage).Detail).CurrentPage;
            ((IPageController)page).SendAppearing();
            return page.BindingContext;
        }

        [Fact]
        public void TheParameterListIsSearchedAndFilteredByTag()
        {
            Assert.True(session.OpenMobile());
            VariableListViewModel list = MasterPageViewModel.ParametersListViewModelFactory();
            list.Appear();
            string[] Names() => list.FilteredParameters.Select(parameter => parameter.Name).ToArray();
            Assert.Contains("Level", Names());

            session.Mobile.SearchText = "spe"; // as the view's search field does
            Assert.Equal(new[] { "Speed" }, Names());
            session.Mobile.SearchText = "";

            list.OpenFiletersPage.Execute(null);
            Assert.IsType<FilterViewModel>(Shown());
            session.Mobile.AvailableTags.Single(tag => tag.Name == "Motor").Enabled = true; // a switch of the filter page
            Assert.Equal(new[] { "Speed", "Mode" }, Names());
        }

        [Fact]
        public void EditedValuesAreListedAsChanges_RevertedOrWrittenToTheTag()
        {
            string tag = session.UseNfcTag();
            var nfc = IoC.Instance.Resolve<BaseNFCManager>();
            nfc.ReadRequest(); // the header: the device's workspace opens
            nfc.ReadRequest();
            VariableListViewModel list = MasterPageViewModel.ParametersListViewModelFactory();
            list.Appear();
            Shown();
            var level = session.Mobile.Workspace.GetParameter("Level");

            session.Mobile.SetParameterValue(level, "-2");
            Assert.True(System.Threading.SpinWait.SpinUntil(() => list.ApplyChangesImageSource == "ic_toolbar_apply_changes.png", 5000));
            list.ApplyChanges.Execute(null);
            var changes = Assert.IsType<ChangesListViewModel>(Shown());
            Assert.Equal(("Level", "7", "-2"), changes.Changes.Select(change => (change.Alias, change.OldValue, change.NewValue)).Single());
            changes.Revert.Execute(null);
            Assert.Equal(("7", false), (level.Value, level.IsModified));
            Assert.Equal("ic_toolbar_apply.png", list.ApplyChangesImageSource);

            session.Mobile.SetParameterValue(level, "-2");
            System.Threading.SpinWait.SpinUntil(() => level.IsModified, 5000);
            list.ApplyChanges.Execute(null);
            ((ChangesListViewModel)Shown()).WriteNfc.Execute(null);
            Assert.True(System.Threading.SpinWait.SpinUntil(() => File.ReadAllBytes(tag).Skip(NFCHeader.Size + 4).Take(2).SequenceEqual(new byte[] { 0xFE, 0xFF }), 5000));
        }
    }
}
