/*
 * Stand-in for Mono.Android (not served by any registry here): the app's process.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.Content.Res;
using Android.OS;

namespace Android.App
{
    /// <summary>
    /// The application: its context, its manifest (the embedded AndroidManifest.xml of the assembly
    /// whose resources are marked as the application's) and those who follow its activities.
    /// </summary>
    public class Application : Content.Context
    {
        #region Fields

        private static readonly Lazy<Application> context = new Lazy<Application>(() => new Application());
        private static readonly Lazy<XDocument> manifest = new Lazy<XDocument>(ReadManifest);
        private readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        #endregion

        #region Constructors

        private Application()
        {
            // The phone gives each app its own folders, which exist from its start
            foreach (var folder in new[] { System.Environment.SpecialFolder.ApplicationData, System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolder.MyDocuments })
                System.Environment.GetFolderPath(folder, System.Environment.SpecialFolderOption.Create);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The context of the application.
        /// </summary>
        public static Content.Context Context => context.Value;

        public override Content.Context ApplicationContext => this;

        public override string PackageName => (string)Manifest?.Root.Attribute("package");

        /// <summary>
        /// The app's manifest, or null when no assembly is marked as the application.
        /// </summary>
        internal static XDocument Manifest => manifest.Value;

        #endregion

        #region Methods

        /// <summary>
        /// Lets <paramref name="callback"/> follow the activities of the app as they come and go.
        /// </summary>
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (callbacks)
                callbacks.Add(callback);
        }

        /// <summary>
        /// Tells the followers of the activities that <paramref name="activity"/> was created, came in
        /// front or was destroyed.
        /// </summary>
        internal void Notify(Activity activity, Action<IActivityLifecycleCallbacks, Activity> step)
        {
            IActivityLifecycleCallbacks[] all;
            lock (callbacks)
                all = callbacks.ToArray();
            foreach (var callback in all)
                step(callback, activity);
        }

        private static XDocument ReadManifest()
        {
            using (var stream = ResourceTable.OpenPackageFile("AndroidManifest.xml"))
                return stream == null ? null : XDocument.Load(stream);
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Follows the activities of the app.
        /// </summary>
        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityResumed(Activity activity);

            void OnActivityDestroyed(Activity activity);
        }

        #endregion
    }
}
