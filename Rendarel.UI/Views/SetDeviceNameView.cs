/*
 * On appearing, this view calls SetDeviceName on its view model inside TaskUtils.DoAction, tagged
 * "OnAppear".
 */
using Rendarel.UI.ViewModels;
using ObvaVex.Mobile.Views.BaseClasses;
using ObvaVex.Utils;

namespace Rendarel.UI.Views
{
    public class SetDeviceNameView : FakeNavigableView<SetDeviceNameViewModel>
    {        
        protected override void OnAppear()
        {
            TaskUtils.DoAction(() =>
            {
                ViewModel.SetDeviceName();
            }, "OnAppear");

        }
    }
}
