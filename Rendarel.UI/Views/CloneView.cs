using ObvaVex.Mobile.Views.BaseClasses;
using ObvaVex.Utils;
using Rendarel.UI.ViewModels;

namespace Rendarel.UI.Views
{
  /// <summary>
  /// Fake view to execute "Clone"
  /// </summary>
  public class CloneView: FakeNavigableView<CloneViewModel>
  {
    protected override void OnAppear()
    {
      TaskUtils.DoAction(() =>
      {
        ViewModel.Clone();
      });
    }
  }
}
