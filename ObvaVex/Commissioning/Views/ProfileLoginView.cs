/*
 * Asks the profile login through the dialog service when the view appears: the profile, when
 * there are several, then the password of a protected profile. Canceling either closes the dialog
 * with Cancel.
 */
using System.Linq;
using ObvaVex.Commissioning.Resources;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.Views.BaseClasses;
using ObvaVex.Utils;

namespace ObvaVex.Commissioning.Views
{
    /// <summary>
    /// View of the profile login dialog.
    /// </summary>
    public class ProfileLoginView : FakeNavigableView<ProfileLoginViewModel>
    {
        private readonly IDialogService dialogService = IoC.Instance.Resolve<IDialogService>();

        protected override void OnAppear()
            => TaskUtils.DoAction(() =>
               {
                   if (ViewModel.Profiles.Length > 1)
                   {
                       string name = dialogService.SelectInput(new DialogInputSettings(ViewModel.Title, ViewModel.SelectedProfile?.Name, ViewModel.Profiles.Select(item => item.Name)))?.FirstOrDefault();
                       ViewModel.SelectedProfile = ViewModel.Profiles.FirstOrDefault(item => item.Name == name);
                   }

                   if (ViewModel.SelectedProfile?.Password != null)
                   {
                       ViewModel.Password = dialogService.RequestInput(new DialogInputSettings(CommissioningStrings.Password, ViewModel.SelectedProfile.Name, DialogInputType.Password));
                   }

                   bool confirmed = ViewModel.SelectedProfile != null && (ViewModel.SelectedProfile.Password == null || ViewModel.Password != null);
                   (confirmed ? ViewModel.CmdConfirm : ViewModel.CmdCancel).Execute(null);
               }, nameof(OnAppear));
    }
}
