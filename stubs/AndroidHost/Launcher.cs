/*
 * Stand-in host (the phone's part, not the app's): the phone's launcher, which finds the app's
 * launcher activity and starts it, as when the person taps the app's icon.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;

namespace AndroidHost
{
    /// <summary>
    /// Finds and starts the app's launcher activity.
    /// </summary>
    internal static class Launcher
    {
        #region Constants

        private const string AndroidNamespace = "{http://schemas.android.com/apk/res/android}";
        private const string CategoryLauncher = "android.intent.category.LAUNCHER";

        #endregion

        #region Methods

        /// <summary>
        /// The class name of the launcher activity of <paramref name="app"/>: the activity that its
        /// manifest gives the MAIN action and the LAUNCHER category, else the only one whose
        /// [Activity] attribute says MainLauncher; null when there is none or more than one.
        /// </summary>
        public static string Find(Assembly app)
        {
            using (var manifest = app.GetManifestResourceStream("AndroidManifest.xml"))
            {
                var declared = manifest == null ? null : XDocument.Load(manifest).Descendants("activity").FirstOrDefault(activity =>
                    activity.Descendants("action").Any(a => (string)a.Attribute(AndroidNamespace + "name") == Intent.ActionMain) &&
                    activity.Descendants("category").Any(c => (string)c.Attribute(AndroidNamespace + "name") == CategoryLauncher));
                if (declared != null)
                    return (string)declared.Attribute(AndroidNamespace + "name");
            }
            var marked = app.GetTypes().Where(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true).ToArray();
            return marked.Length == 1 ? marked[0].FullName : null;
        }

        /// <summary>
        /// Starts <paramref name="activity"/> with the MAIN action, as the launcher does.
        /// </summary>
        public static void Start(Type activity) =>
            Application.Context.StartActivity(new Intent(Application.Context, activity).SetAction(Intent.ActionMain));

        #endregion
    }
}
