/*
 * Navigable view with no content of its own; when it appears it calls the view model's Logout
 * through TaskUtils.DoAction, labelled "OnAppear".
 */
using Rendarel.UI.ViewModels;
using ObvaVex.Mobile.Views.BaseClasses;
using ObvaVex.Utils;

namespace Rendarel.UI.Views
{
    public class LogoutView : FakeNavigableView<LogoutViewModel>
    {        
        protected override void OnAppear()
        {
            TaskUtils.DoAction(() =>
             {
                 ViewModel.Logout();
             }, "OnAppear");

        }
    }
}
