namespace ObvaVex.Commissioning.Resources {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class CommissioningStrings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal CommissioningStrings() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ObvaVex.Commissioning.Resources.CommissioningStrings", typeof(CommissioningStrings).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all resource lookups.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Access denied.
        /// </summary>
        public static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Checking the cloud content....
        /// </summary>
        public static string CheckingCloudContent {
            get {
                return ResourceManager.GetString("CheckingCloudContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration.
        /// </summary>
        public static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name of the configuration.
        /// </summary>
        public static string ConfigurationName {
            get {
                return ResourceManager.GetString("ConfigurationName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The content package could not be updated: {0} ({1}).
        /// </summary>
        public static string ContentPackageNotUpdated {
            get {
                return ResourceManager.GetString("ContentPackageNotUpdated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The download failed.
        /// </summary>
        public static string DownloadError {
            get {
                return ResourceManager.GetString("DownloadError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Downloading the content package.
        /// </summary>
        public static string DownloadingContentPackage {
            get {
                return ResourceManager.GetString("DownloadingContentPackage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open the device manager to download the content of the device..
        /// </summary>
        public static string GoToDeviceManager {
            get {
                return ResourceManager.GetString("GoToDeviceManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The content server gave no valid package revision.
        /// </summary>
        public static string InvalidPackageRevision {
            get {
                return ResourceManager.GetString("InvalidPackageRevision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Opening the device ({0}/{1}).
        /// </summary>
        public static string LoadWorkspaceTitle {
            get {
                return ResourceManager.GetString("LoadWorkspaceTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Login canceled..
        /// </summary>
        public static string LoginCanceled {
            get {
                return ResourceManager.GetString("LoginCanceled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The data needed to communicate with the device are missing..
        /// </summary>
        public static string MissingDataForTargetCommunication {
            get {
                return ResourceManager.GetString("MissingDataForTargetCommunication", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (None).
        /// </summary>
        public static string NoneTag {
            get {
                return ResourceManager.GetString("NoneTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open a profile.
        /// </summary>
        public static string OpenProfile {
            get {
                return ResourceManager.GetString("OpenProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Opening the monitor log....
        /// </summary>
        public static string OpeningMonitorLog {
            get {
                return ResourceManager.GetString("OpeningMonitorLog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Opening the workspace....
        /// </summary>
        public static string OpeningWorkspace {
            get {
                return ResourceManager.GetString("OpeningWorkspace", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The parameter is not in the workspace.
        /// </summary>
        public static string ParameterNotFound {
            get {
                return ResourceManager.GetString("ParameterNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Profile.
        /// </summary>
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The profile is not valid for the application of the device..
        /// </summary>
        public static string ProfileInvalidForApplication {
            get {
                return ResourceManager.GetString("ProfileInvalidForApplication", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the profile.
        /// </summary>
        public static string ProfileSelection {
            get {
                return ResourceManager.GetString("ProfileSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retrieving device information....
        /// </summary>
        public static string RetrieveDevInfo {
            get {
                return ResourceManager.GetString("RetrieveDevInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retrieving the device logs....
        /// </summary>
        public static string RetrievingDeviceLogs {
            get {
                return ResourceManager.GetString("RetrievingDeviceLogs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The configurations have changed. Save them?.
        /// </summary>
        public static string SaveChanges {
            get {
                return ResourceManager.GetString("SaveChanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  - .
        /// </summary>
        public static string Separator {
            get {
                return ResourceManager.GetString("Separator", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to open the workspace..
        /// </summary>
        public static string UnableToOpenWorkspace {
            get {
                return ResourceManager.GetString("UnableToOpenWorkspace", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device firmware must be updated before it can be opened..
        /// </summary>
        public static string UpdateFirmwareMandatory {
            get {
                return ResourceManager.GetString("UpdateFirmwareMandatory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device did not take the value.
        /// </summary>
        public static string ValueNotWritten {
            get {
                return ResourceManager.GetString("ValueNotWritten", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrong password..
        /// </summary>
        public static string WrongPassword {
            get {
                return ResourceManager.GetString("WrongPassword", resourceCulture);
            }
        }
    }
}
