/*
 * Stand-in for Plugin.Permissions (not served by any registry here): the Android side of the plug-in.
 */
using System.Collections.Generic;
using Android.Content.PM;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    /// <summary>
    /// The runtime permissions of the app on Android: the activity hands it the person's answers
    /// to each permission request, and it keeps them.
    /// </summary>
    public class PermissionsImplementation : IPermissions
    {
        #region Fields

        private readonly Dictionary<string, Permission> answers = new Dictionary<string, Permission>();

        #endregion

        #region Properties

        /// <summary>
        /// The plug-in of the app.
        /// </summary>
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        #endregion

        #region Methods

        /// <summary>
        /// Takes the answers to a permission request, from the activity's OnRequestPermissionsResult.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            lock (answers)
                for (int i = 0; i < permissions.Length && i < grantResults.Length; i++)
                    answers[permissions[i]] = grantResults[i];
        }

        #endregion
    }
}
