/*
 * When this view appears, it hands control to its view model's SetBlePassword, wrapped in
 * TaskUtils.DoAction with the label "OnAppear".
 */
using Rendarel.UI.ViewModels;
using ObvaVex.Mobile.Views.BaseClasses;
using ObvaVex.Utils;

namespace Rendarel.UI.Views
{
    public class SetBlePasswordView : FakeNavigableView<SetBlePasswordViewModel>
    {        
        protected override void OnAppear()
        {
            TaskUtils.DoAction(() =>
             {
                 ViewModel.SetBlePassword();
             }, "OnAppear");

        }
    }
}
