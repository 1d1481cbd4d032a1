/*
 * The parameter list (VariableListViewModel, FilterViewModel) as the app opens it, on the mobile
 * workspace of the controller stand-in: its rows' values, its search and its tag filter; and a
 * parameter hidden by one that an NFC tag does not hold.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObvaVex;
using ObvaVex.Mobile.NFC;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using Rendarel.NFC;
using Rendarel.Tests.Commissioning;
using Rendarel.Tests.NFC;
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

        /// <summary>The view model of the page on top of the app's navigation.</summary>
        public static object Shown() => WorkspaceSession.Shown.BindingContext;

        [Fact]
        public void TheParameterListIsSearchedAndFilteredByTag()
        {
            Assert.True(session.OpenMobile());
            VariableListViewModel list = MasterPageViewModel.ParametersListViewModelFactory();
            list.Appear();
            string[] Names() => list.FilteredParameters.Select(parameter => parameter.Name).ToArray();
            // The monitoring thread rebuilds the list too, when the visibility parameter's first value comes
            void Lists(params string[] names) => Assert.True(SpinWait.SpinUntil(() => names.SequenceEqual(Names()), 10000), string.Join(",", Names()));
            Assert.Contains("Level", Names());

            // A row shows the parameter's value, a boolean one as a switch
            var rows = ((ITemplatedItemsView<Cell>)((Grid)((ContentPage)WorkspaceSession.Shown).Content).Children.OfType<ListView>().Single()).TemplatedItems;
            object Value(string name)
            {
                View shown = ((Grid)((ViewCell)rows.Single(row => ((ObvaVex.Commissioning.BusinessModels.Parameter)row.BindingContext).Name == name)).View).Children.Single(view => view.IsVisible && Grid.GetColumn(view) == 1);
                return shown is Switch toggle ? toggle.IsToggled : ((Label)shown).Text;
            }
            Assert.True(SpinWait.SpinUntil(() => "1500 ".Equals(Value("Speed")) && true.Equals(Value("Show")), 10000), $"{Value("Speed")} {Value("Show")}");

            session.Mobile.SearchText = "spe"; // as the view's search field does
            Lists("Speed");
            session.Mobile.SearchText = "";

            list.OpenFiletersPage.Execute(null);
            Assert.IsType<FilterViewModel>(Shown());
            session.Mobile.AvailableTags.Single(tag => tag.Name == "Motor").Enabled = true; // a switch of the filter page
            Lists("Speed", "Mode");
        }

        [Fact]
        public void AParameterShownByOneThatTheTagDoesNotHoldIsHidden_AndTheListIsSearchedAgain()
        {
            Guid project = Guid.NewGuid();
            session.AddPackage(NfcTagImage.Oem, project, "1.2.3", NfcTagImage.MachineCode, new CommissioningInfo
            {
                Info = new ApplicationInfo { Guid = project, Version = "1.2.3" },
                Parameters = new[] { new ParameterInfo { Name = "Speed", DataKind = DataKind.INT }, new ParameterInfo { Name = "Level", DataKind = DataKind.INT, Visibility = "Show" }, new ParameterInfo { Name = "Show", DataKind = DataKind.BOOL } },
                Layouts = new[] { new CommissioningLayoutInfo { Type = CommissioningLayoutType.Variables, Crc = 0xCAFE, Size = 6, Parameters = new[] { new ParameterLayoutInfo { Name = "Speed" }, new ParameterLayoutInfo { Name = "Level", Offset = 4 } } } },
            }, "Operator");
            string tag = Path.Combine(Path.GetDirectoryName(session.Packages), "tag.bin");
            File.WriteAllBytes(tag, NfcTagImage.Tag(project, new byte[] { 0xD2, 0x04, 0x02, 0x5A, 0x07, 0x00 }));
            IoC.Instance.Resolve<BaseNFCManager>().SetNfcSource(new NFCFileSource(tag));
            IoC.Instance.Resolve<BaseNFCManager>().ReadRequest(); // the header: the device's workspace opens
            Assert.True(SpinWait.SpinUntil(() => session.Mobile.DataLoaded, 20000));
            Assert.Equal(new[] { "Speed" }, session.Mobile.VisibleParameters.Select(parameter => parameter.Name));

            session.Mobile.SearchText = "spe"; // as the view's search field does
            Assert.Equal(new[] { "Speed" }, session.Mobile.VisibleParameters.Select(parameter => parameter.Name));
        }
    }
}
