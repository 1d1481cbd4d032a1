/*
 * The parameter list (VariableListViewModel, FilterViewModel) as the app opens it, on the mobile
 * workspace of the controller stand-in: its rows' values, its search and its tag filter.
 */
using System;
using System.Linq;
using System.Threading;
using ObvaVex;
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
    }
}
