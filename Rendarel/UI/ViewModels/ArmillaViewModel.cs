using System;
using System.Windows.Input;
using Applica.Resources;
using Rendarel.Services;
using ObvaVex;
using ObvaVex.Components;
using ObvaVex.Components.Commands;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using Unity;

namespace Rendarel.UI.ViewModels {

    /// <summary>
    /// Provides logic for the Armilla login screen.
    /// </summary>
    public class ArmillaViewModel : Rendarel.ViewModels.BaseClasses.BaseMobileNavigableViewModel {

        // Registry
        private readonly IRegistryService RegistryService = IoC.Instance.Resolve<IRegistryService>();

        // Control if login in progress or not
        private bool executingCommand = false;

        #region Login Credentials Visible

        private bool loginCredentialsEnabled = false;
        /// <summary>
        /// Show or hide the credentials cards for use or not with Armilla.
        /// </summary>
        public bool LoginCredentialsEnabled {
            get {
                return loginCredentialsEnabled;
            }

            set {
                SetProperty(ref loginCredentialsEnabled, value);
            }
        }

        #endregion

        #region IsLoginSucessful

        private bool isLoginSucessful = false;
        /// <summary>
        /// Get or set whether the login succeeded; on success the page is closed.
        /// </summary>
        public bool IsLoginSucessful {
            get {
                return isLoginSucessful;
            }

            set {
                SetProperty(ref isLoginSucessful, value);
                if (IsLoginSucessful == true) {
                    // Close login frame
                    Disappear();
                }
            }
        }
        #endregion

        #region Tenat, Username and Password

        private string tenant;
        /// <summary>
        /// Get or set the Tenant to use in login process
        /// </summary>
        public string Tenant {

            get {
                return tenant;
            }

            set {
                SetProperty(ref tenant, value.Trim());
            }
        }

        private string userName;
        /// <summary>
        /// Get or set the Username to use in login process
        /// </summary>
        public string UserName {

            get {
                return userName;
            }

            set {
                SetProperty(ref userName, value.Trim());
            }
        }

        private string password;
        /// <summary>
        /// Get or set the Password to use in login process
        /// </summary>
        public string Password {

            get {
                return password;
            }

            set {
                SetProperty(ref password, value.Trim());
            }
        }

        public string TenantPlaceHolder {
            get {
                return ApplicaStrings.Tenant + " (\"pribero.armilla.io\")";
            }
        }

        #endregion

        #region ButtonText (Login or Logout)

        public string ButtonText {
            get {

                // Get content token from registry service
                string contentToken;
                RegistryService.TryGetValue("ContentToken", out contentToken, (string)null);

                // Check if content token is empty
                LoginCredentialsEnabled = string.IsNullOrWhiteSpace(contentToken);

                // Get button text
                return string.IsNullOrWhiteSpace(contentToken) ? ApplicaStrings.Login : ApplicaStrings.Logout;
            }
        }

        #endregion

        #region Commands

        private DelegateCommand loginCommand;
        /// <summary>
        /// The command to login or logout
        /// </summary>
        public ICommand Login {
            get {
                return loginCommand ?? (loginCommand = new DelegateCommand(ExecuteCommand));
            }
        }

        #endregion

        public ArmillaViewModel() {

            // Show values already present on registry
            IsLoginSucessful = false;
            RegistryService.TryGetValue("ContentTenant", out string setTenant, string.Empty);
            Tenant = string.IsNullOrWhiteSpace(setTenant) ? "" : setTenant;
            RegistryService.TryGetValue("ContentUser", out string setUser, string.Empty);
            UserName = setUser;
            RegistryService.TryGetValue("ContentPassword", out string setPass, string.Empty);
            Password = setPass;

        }

        /// <summary>
        /// Executes the command logic.
        /// </summary>
        private void ExecuteCommand() {

            // Check if we are executing another Login/Logout
            if (executingCommand == true) {
                return;
            }

            //Enable executing
            executingCommand = true;

            // Run login or logout
            TaskUtils.DoAction(() => {
                try {
                    // Get content token from registry service
                    RegistryService.TryGetValue("ContentToken", out string contentToken, (string)null);

                    // Check if we use login or logout
                    if (string.IsNullOrWhiteSpace(contentToken)) {
                        // Login
                        DoLogin();
                    } else {
                        // Logout
                        DoLogout();
                    }

                } catch {
                    DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnknownError, DialogMessageType.Error));
                    return;
                } finally {
                    // Update button caption
                    OnPropertyChanged(nameof(ButtonText));

                    // Disable executing
                    executingCommand = false;
                }
            }, nameof(ExecuteCommand));

        }

        /// <summary>
        /// Login in Armilla
        /// </summary>
        private void DoLogin() {

            // Check if fields are filled
            if (string.IsNullOrWhiteSpace(Tenant) || string.IsNullOrWhiteSpace(UserName) || string.IsNullOrWhiteSpace(Password)) {
                DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.FillAllFields, DialogMessageType.Error));
                return;
            }

            // Show Operation Loader
            LoadingService.ExecuteOperation(new LoadingOperation(null, ApplicaStrings.CheckingAuth), () => {

                // Try to log in
                if (string.IsNullOrWhiteSpace(MobileWorkspace.ArmillaLogin(RegistryService, Tenant, UserName, Password))) {

                    // Login fail
                    DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.LoginFail, DialogMessageType.Error));
                    IsLoginSucessful = false;
                }
                else {
                    // Successful login
                    DialogService.ShowMessageAsync(new DialogMessageSettings(ApplicaStrings.LoginSucceeded, DialogMessageType.Success), 2000);
                    IsLoginSucessful = true;
                }

            });

        }

        /// <summary>
        /// Logout in Armilla
        /// </summary>
        private void DoLogout() {

            // Remove credentials values from registry
            RegistryService.Remove("ContentTenant");
            RegistryService.Remove("ContentUser");
            RegistryService.Remove("ContentPassword");
            RegistryService.Remove("ContentToken");
            RegistryService.Remove("ContentEnvironment");
            RegistryService.Remove("PriberoUserEnabled");

            // Clear tenat, username and password stored
            Tenant = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;

        }

    }

}
