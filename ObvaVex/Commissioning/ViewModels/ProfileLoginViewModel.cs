namespace ObvaVex.Commissioning.ViewModels
{
    using ObvaVex.Commissioning.BusinessModels;
    using ObvaVex.Components.ViewModels;

    /// <summary>
    /// Profile login dialog view model: the profile chosen among those of the workspace, and the
    /// password typed for it.
    /// </summary>
    public class ProfileLoginViewModel : BaseDialogViewModel
    {
        private Profile[] profiles = new Profile[0];
        private Profile selectedProfile;
        private string password;

        /// <summary>
        /// Gets or sets the profiles to choose from.
        /// </summary>
        public Profile[] Profiles
        {
            get => profiles;
            set => SetProperty(ref profiles, value);
        }

        /// <summary>
        /// Gets or sets the chosen profile.
        /// </summary>
        public Profile SelectedProfile
        {
            get => selectedProfile;
            set => SetProperty(ref selectedProfile, value);
        }

        /// <summary>
        /// Gets or sets the password typed for the chosen profile.
        /// </summary>
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }
    }
}
