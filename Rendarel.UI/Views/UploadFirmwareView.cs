/*
 * When this view appears, it starts the view model's FullDownload through TaskUtils.DoAction,
 * passing "OnAppear" as the label.
 */
using Rendarel.UI.ViewModels;
using ObvaVex.Mobile.Views.BaseClasses;
using ObvaVex.Utils;

namespace Rendarel.UI.Views
{
    public class UploadFirmwareView : FakeNavigableView<UploadFirmwareViewModel>
    {        
        protected override void OnAppear()
        {
            TaskUtils.DoAction(() =>
            {              
                ViewModel.FullDownload();

            }, "OnAppear");

        }
    }
}
