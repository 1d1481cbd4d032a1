/*
 * Triggers the view model's SetTime each time this view appears, handing the call to
 * TaskUtils.DoAction.
 */
using System.Xml.Serialization;
using ObvaVex.Mobile.Views;
using ObvaVex.Mobile.Views.BaseClasses;
using ObvaVex.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Rendarel.UI.ViewModels;

namespace Rendarel.UI.Views
{
  /// <summary>
  /// Fake view to execute "Synchronize Time"
  /// </summary>
  public class SetTimeView: FakeNavigableView<SetTimeViewModel>
  {
    protected override void OnAppear()
    {
      TaskUtils.DoAction(() =>
      {
        // No guard here, so each appearance repeats the call.
        ViewModel.SetTime();
      });
    }
  }
}
