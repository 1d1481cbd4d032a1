/*
 * The password of a protected NFC tag (NFCPasswordCheckView): shown when the NFC manager asks for
 * it, it authenticates the tag in the field with the typed password and runs the pending request
 * again; cancel drops the request.
 */
namespace Rendarel.UI.ViewModels
{
    using System.ComponentModel;
    using System.Windows.Input;
    using Rendarel.Resources;
    using ObvaVex.Components.Commands;
    using ObvaVex.Components.Services;
    using ObvaVex.Utils;

    /// <summary>
    /// ViewModel class providing the logic for the password of a protected NFC tag.
    /// </summary>
    /// <seealso cref="PasswordManagerViewModel" />
    public class NFCPasswordCheckViewModel : PasswordManagerViewModel, IDataErrorInfo
    {
        private string password;
        private ICommand savePasswordCommand;
        private ICommand cancelCommand;

        public NFCPasswordCheckViewModel()
        {
            IsModal = true;
        }

        public override string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        public ICommand SavePassword => savePasswordCommand ?? (savePasswordCommand = new DelegateCommand(ExecuteSavePassword));

        public ICommand Cancel => cancelCommand ?? (cancelCommand = new DelegateCommand(ExecuteCancel));

        public string Error => LenghtPasswordValidation(Password);

        public string this[string columnName] => columnName == nameof(Password) ? LenghtPasswordValidation(Password) : string.Empty;

        private void ExecuteSavePassword()
        {
            if (!ValidLenghtPassword(Password))
            {
                return;
            }
            TaskUtils.DoAction(() =>
            {
                if (NFCManager.Authenticate(Password))
                {
                    Disappear();
                    NFCManager.ManageRequest();
                }
                else
                {
                    DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.InvalidPassword, DialogMessageType.Error));
                }
            }, nameof(ExecuteSavePassword));
        }

        private void ExecuteCancel()
        {
            NFCManager.ClearPendingRequest();
            Disappear();
        }
    }
}
